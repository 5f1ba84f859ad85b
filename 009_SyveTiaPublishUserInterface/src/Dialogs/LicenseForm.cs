/*
 * A license dialog that lists the installed keys in a grid and has two modes. When licensing is
 * offline, the user types or deletes keys by hand. When it is online, the user can fetch keys,
 * unregister, and read the server message. UpdateButtons reloads the license info file, shows or
 * hides controls by mode, reads the payload file and then calls UpdateStatus. UpdateGrid rebuilds
 * the rows from the license collection. Most button actions end with UpdateGrid and then
 * UpdateButtons, so the grid and the controls follow the collection.
 */
using System;
using System.Windows.Forms;
using SyveTia.Common;
using SyveTia.Publish.Core;
using SyveTia.Publish.UserInterface.Resources;
using SyveTia.License;
using SyveTia.Common.WinUI;
using SyveTia.Common.InfragisticsNA.UltraWinGrid;

namespace SyveTia.Publish.UserInterface.Dialogs
{
	public class LicenseForm : BaseWindow
	{
		/// <summary>
		/// Hidden grid column holding the key value; an empty value marks the placeholder row,
		/// which cannot be deleted.
		/// </summary>
		private const string KeyColumn = "Key";

		private Infragistics.Win.Misc.UltraLabel ultraLabel1;
		private Infragistics.Win.Misc.UltraButton mOKButton;
		private Infragistics.Win.UltraWinDataSource.UltraDataSource mDataSource;
		internal Infragistics.Win.UltraWinGrid.UltraGrid mGrid;
		private Infragistics.Win.Misc.UltraButton mDeleteKey;
		private Infragistics.Win.Misc.UltraButton mAddKey;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor mTextEdit;
		private Infragistics.Win.Misc.UltraLabel mKeyLabel;
		private Infragistics.Win.Misc.UltraButton mInfoButton;
		private Infragistics.Win.Misc.UltraButton mUpdateButton;
		private System.Windows.Forms.TextBox mUpdateMessageTextBox;
		private System.Windows.Forms.Label mUpdateMessageLabel;
		private System.ComponentModel.IContainer components;
		private Infragistics.Win.Misc.UltraButton mUnregisterButton;
		private System.Windows.Forms.Label mContractLabel;
		private System.Windows.Forms.Label mStatusLabel;
		private System.Windows.Forms.Label mStatusDetailLabel;
		/// <summary>
		/// Used as the owner of the info form, as the help host, and to re-enable its toolbar on
		/// close.
		/// </summary>
		private ProjectWindow mProjectWindow;
		private string mLicenseInfoFilePath;
		private SyveTiaLicenseInfo mLicenseInfo;
		protected Infragistics.Win.Misc.UltraButton mHelpButton;
		/// <summary>
		/// Non-warning color for the message box, so UpdateButtons can undo the pink after a
		/// payload becomes active again.
		/// </summary>
		private System.Drawing.Color mUpdateMessageTextBoxDefaultBackColor;

		public LicenseForm(ProjectWindow projectWindow )
		{
			InitializeComponent();

			mProjectWindow = projectWindow;

			this.Text = string.Format( "{0} {1}", System.Windows.Forms.Application.ProductName, Strings.LicenseInfo );
			ultraLabel1.Text = SyveTiaLicenseStatus.HeaderText( SyveTiaContainerApplication.GetService<IPublisherApplication>().ApplicationName, System.Windows.Forms.Application.ProductVersion );

			mUpdateMessageLabel.Text = SyveTiaLicenseStatus.ServerMessageLabel;

			// make status label font bold
			mStatusLabel.Font = new System.Drawing.Font( mStatusLabel.Font, System.Drawing.FontStyle.Bold );
			
			// license file
			mLicenseInfoFilePath = SyveTiaContainerApplication.GetService<IPublisherApplication>().LicenseInfoPath;
			// Starts unloaded; UpdateButtons fills it from mLicenseInfoFilePath each time it runs.
			mLicenseInfo = SyveTiaContainerApplication.GetService<IPublisherApplication>().CreateLicenseInfo();

			// Must be read before the UpdateButtons call below, which uses it as the color to
			// restore.
			mUpdateMessageTextBoxDefaultBackColor = mUpdateMessageTextBox.BackColor;

			UpdateButtons();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LicenseForm));
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn1 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("Expires");
			Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn2 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn(KeyColumn);
			Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn3 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("Product");
			Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand1 = new Infragistics.Win.UltraWinGrid.UltraGridBand("Keys", -1);
			Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn1 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Expires");
			Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn2 = new Infragistics.Win.UltraWinGrid.UltraGridColumn(KeyColumn);
			Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn3 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Product");
			Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
			this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
			this.mOKButton = new Infragistics.Win.Misc.UltraButton();
			this.mDataSource = new Infragistics.Win.UltraWinDataSource.UltraDataSource(this.components);
			this.mGrid = new Infragistics.Win.UltraWinGrid.UltraGrid();
			this.mDeleteKey = new Infragistics.Win.Misc.UltraButton();
			this.mAddKey = new Infragistics.Win.Misc.UltraButton();
			this.mTextEdit = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			this.mKeyLabel = new Infragistics.Win.Misc.UltraLabel();
			this.mInfoButton = new Infragistics.Win.Misc.UltraButton();
			this.mUpdateButton = new Infragistics.Win.Misc.UltraButton();
			this.mUpdateMessageTextBox = new System.Windows.Forms.TextBox();
			this.mUpdateMessageLabel = new System.Windows.Forms.Label();
			this.mUnregisterButton = new Infragistics.Win.Misc.UltraButton();
			this.mHelpButton = new Infragistics.Win.Misc.UltraButton();
			this.mContractLabel = new System.Windows.Forms.Label();
			this.mStatusLabel = new System.Windows.Forms.Label();
			this.mStatusDetailLabel = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.mDataSource)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.mGrid)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.mTextEdit)).BeginInit();
			this.SuspendLayout();
			// 
			// ultraLabel1
			// 
			resources.ApplyResources(this.ultraLabel1, "ultraLabel1");
			appearance1.BackColor = System.Drawing.SystemColors.ControlLightLight;
			appearance1.BackColor2 = System.Drawing.SystemColors.Control;
			appearance1.FontData.Name = resources.GetString("resource.Name");
			appearance1.FontData.SizeInPoints = ((float)(resources.GetObject("resource.SizeInPoints")));
			appearance1.TextVAlign = Infragistics.Win.VAlign.Middle;
			this.ultraLabel1.Appearance = appearance1;
			this.ultraLabel1.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.Raised;
			this.ultraLabel1.CausesValidation = false;
			this.ultraLabel1.Name = "ultraLabel1";
			// 
			// mOKButton
			// 
			resources.ApplyResources(this.mOKButton, "mOKButton");
			appearance2.FontData.Name = resources.GetString("resource.Name1");
			this.mOKButton.Appearance = appearance2;
			this.mOKButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.mOKButton.Name = "mOKButton";
			this.mOKButton.Click += new System.EventHandler(this.Button_Click);
			// 
			// mDataSource
			// 
			ultraDataColumn1.DefaultValue = "";
			ultraDataColumn2.DefaultValue = "";
			ultraDataColumn3.DefaultValue = "";
			this.mDataSource.Band.Columns.AddRange(new object[] {
																	ultraDataColumn1,
																	ultraDataColumn2,
																	ultraDataColumn3});
			this.mDataSource.Band.Key = "Keys";
			// 
			// mGrid
			// 
			resources.ApplyResources(this.mGrid, "mGrid");
			this.mGrid.DataMember = "Keys";
			this.mGrid.DataSource = this.mDataSource;
			appearance3.BackColor = System.Drawing.Color.White;
			this.mGrid.DisplayLayout.Appearance = appearance3;
			this.mGrid.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
			ultraGridColumn1.Header.VisiblePosition = 1;
			ultraGridColumn1.Width = 182;
			ultraGridColumn2.Header.VisiblePosition = 2;
			ultraGridColumn2.Hidden = true;
			ultraGridColumn2.Width = 201;
			ultraGridColumn3.Header.VisiblePosition = 0;
			ultraGridColumn3.Width = 341;
			ultraGridBand1.Columns.AddRange(new object[] {
															 ultraGridColumn1,
															 ultraGridColumn2,
															 ultraGridColumn3});
			this.mGrid.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
			this.mGrid.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Raised;
			this.mGrid.DisplayLayout.MaxColScrollRegions = 1;
			this.mGrid.DisplayLayout.MaxRowScrollRegions = 1;
			this.mGrid.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
			this.mGrid.DisplayLayout.Override.AllowColMoving = Infragistics.Win.UltraWinGrid.AllowColMoving.NotAllowed;
			this.mGrid.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
			this.mGrid.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.True;
			this.mGrid.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.False;
			this.mGrid.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Solid;
			this.mGrid.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Solid;
			this.mGrid.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
			this.mGrid.DisplayLayout.Override.ColumnAutoSizeMode = Infragistics.Win.UltraWinGrid.ColumnAutoSizeMode.AllRowsInBand;
			appearance4.TextHAlign = Infragistics.Win.HAlign.Left;
			this.mGrid.DisplayLayout.Override.HeaderAppearance = appearance4;
			this.mGrid.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortSingle;
			this.mGrid.DisplayLayout.Override.MergedCellStyle = Infragistics.Win.UltraWinGrid.MergedCellStyle.Always;
			appearance5.BackColor = System.Drawing.Color.WhiteSmoke;
			this.mGrid.DisplayLayout.Override.RowAlternateAppearance = appearance5;
			this.mGrid.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
			this.mGrid.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.None;
			this.mGrid.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
			this.mGrid.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Single;
			this.mGrid.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToLastItem;
			this.mGrid.Name = "mGrid";
			this.mGrid.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.Grid_InitializeRow);
			this.mGrid.AfterSelectChange += new Infragistics.Win.UltraWinGrid.AfterSelectChangeEventHandler(this.Grid_AfterSelectChange);
			// 
			// mDeleteKey
			// 
			resources.ApplyResources(this.mDeleteKey, "mDeleteKey");
			appearance6.FontData.Name = resources.GetString("resource.Name2");
			this.mDeleteKey.Appearance = appearance6;
			this.mDeleteKey.Name = "mDeleteKey";
			this.mDeleteKey.Click += new System.EventHandler(this.Button_Click);
			// 
			// mAddKey
			// 
			resources.ApplyResources(this.mAddKey, "mAddKey");
			appearance7.FontData.Name = resources.GetString("resource.Name3");
			this.mAddKey.Appearance = appearance7;
			this.mAddKey.Name = "mAddKey";
			this.mAddKey.Click += new System.EventHandler(this.Button_Click);
			// 
			// mTextEdit
			// 
			this.mTextEdit.AlwaysInEditMode = true;
			resources.ApplyResources(this.mTextEdit, "mTextEdit");
			appearance8.FontData.Name = resources.GetString("resource.Name4");
			this.mTextEdit.Appearance = appearance8;
			this.mTextEdit.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
			this.mTextEdit.Name = "mTextEdit";
			this.mTextEdit.ValueChanged += new System.EventHandler(this.KeyTextEdit_ValueChanged);
			// 
			// mKeyLabel
			// 
			resources.ApplyResources(this.mKeyLabel, "mKeyLabel");
			appearance9.FontData.Name = resources.GetString("resource.Name5");
			appearance9.TextHAlign = Infragistics.Win.HAlign.Right;
			appearance9.TextVAlign = Infragistics.Win.VAlign.Middle;
			this.mKeyLabel.Appearance = appearance9;
			this.mKeyLabel.Name = "mKeyLabel";
			// 
			// mInfoButton
			// 
			resources.ApplyResources(this.mInfoButton, "mInfoButton");
			appearance10.FontData.Name = resources.GetString("resource.Name6");
			this.mInfoButton.Appearance = appearance10;
			this.mInfoButton.CausesValidation = false;
			this.mInfoButton.Name = "mInfoButton";
			this.mInfoButton.Click += new System.EventHandler(this.Button_Click);
			// 
			// mUpdateButton
			// 
			resources.ApplyResources(this.mUpdateButton, "mUpdateButton");
			appearance11.FontData.Name = resources.GetString("resource.Name7");
			this.mUpdateButton.Appearance = appearance11;
			this.mUpdateButton.CausesValidation = false;
			this.mUpdateButton.Name = "mUpdateButton";
			this.mUpdateButton.Click += new System.EventHandler(this.Button_Click);
			// 
			// mUpdateMessageTextBox
			// 
			resources.ApplyResources(this.mUpdateMessageTextBox, "mUpdateMessageTextBox");
			this.mUpdateMessageTextBox.Name = "mUpdateMessageTextBox";
			this.mUpdateMessageTextBox.ReadOnly = true;
			// 
			// mUpdateMessageLabel
			// 
			resources.ApplyResources(this.mUpdateMessageLabel, "mUpdateMessageLabel");
			this.mUpdateMessageLabel.Name = "mUpdateMessageLabel";
			// 
			// mUnregisterButton
			// 
			resources.ApplyResources(this.mUnregisterButton, "mUnregisterButton");
			appearance12.FontData.Name = resources.GetString("resource.Name8");
			this.mUnregisterButton.Appearance = appearance12;
			this.mUnregisterButton.CausesValidation = false;
			this.mUnregisterButton.Name = "mUnregisterButton";
			this.mUnregisterButton.Click += new System.EventHandler(this.Button_Click);
			// 
			// mHelpButton
			// 
			resources.ApplyResources(this.mHelpButton, "mHelpButton");
			appearance13.Image = ((object)(resources.GetObject("appearance13.Image")));
			appearance13.ImageHAlign = Infragistics.Win.HAlign.Center;
			appearance13.ImageVAlign = Infragistics.Win.VAlign.Middle;
			this.mHelpButton.Appearance = appearance13;
			this.mHelpButton.BackColor = System.Drawing.Color.Transparent;
			this.mHelpButton.ButtonStyle = Infragistics.Win.UIElementButtonStyle.WindowsXPPushButton;
			this.mHelpButton.CausesValidation = false;
			this.mHelpButton.Name = "mHelpButton";
			this.mHelpButton.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.mHelpButton.Click += new System.EventHandler(this.Button_Click);
			// 
			// mContractLabel
			// 
			resources.ApplyResources(this.mContractLabel, "mContractLabel");
			this.mContractLabel.Name = "mContractLabel";
			// 
			// mStatusLabel
			// 
			resources.ApplyResources(this.mStatusLabel, "mStatusLabel");
			this.mStatusLabel.Name = "mStatusLabel";
			// 
			// mStatusDetailLabel
			// 
			resources.ApplyResources(this.mStatusDetailLabel, "mStatusDetailLabel");
			this.mStatusDetailLabel.Name = "mStatusDetailLabel";
			// 
			// LicenseForm
			// 
			this.AcceptButton = this.mOKButton;
			resources.ApplyResources(this, "$this");
			this.CancelButton = this.mOKButton;
			this.Controls.Add(this.mStatusDetailLabel);
			this.Controls.Add(this.mStatusLabel);
			this.Controls.Add(this.mContractLabel);
			this.Controls.Add(this.mHelpButton);
			this.Controls.Add(this.mUnregisterButton);
			this.Controls.Add(this.mUpdateMessageLabel);
			this.Controls.Add(this.mUpdateMessageTextBox);
			this.Controls.Add(this.mUpdateButton);
			this.Controls.Add(this.mInfoButton);
			this.Controls.Add(this.mKeyLabel);
			this.Controls.Add(this.mTextEdit);
			this.Controls.Add(this.mDeleteKey);
			this.Controls.Add(this.mGrid);
			this.Controls.Add(this.mOKButton);
			this.Controls.Add(this.ultraLabel1);
			this.Controls.Add(this.mAddKey);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "LicenseForm";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.Load += new System.EventHandler(this.LicenseForm_Load);
			((System.ComponentModel.ISupportInitialize)(this.mDataSource)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.mGrid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.mTextEdit)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		internal void UpdateButtons()
		{
			// Stays the default unless an inactive payload is read below.
			System.Drawing.Color updateMessageBackColor = mUpdateMessageTextBoxDefaultBackColor;

			// load license file in case it's been changed since app startup
			if( LongPathIO.FileExists( mLicenseInfoFilePath ) ){
				// ignore load errors
				try
				{
					// A failed load is ignored, and mLicenseInfo keeps whatever it held before.
					mLicenseInfo.Load( mLicenseInfoFilePath );
				}
				catch
				{
				}
			}
			
			// determine if offline or online
			bool isOnline = mLicenseInfo.Online;
			bool isOffline = !mLicenseInfo.Online;

			// manual key entry
			mKeyLabel.Enabled = isOffline;
			mKeyLabel.Visible = isOffline;
			mAddKey.Enabled = isOffline;
			mAddKey.Visible = isOffline;
			mTextEdit.Enabled = isOffline;
			mTextEdit.Visible = isOffline;
			// The placeholder row has an empty key, so Delete stays disabled while it is selected.
			mDeleteKey.Enabled = isOffline && SelectedRowHasKey();
			mDeleteKey.Visible = isOffline;

			// online settings
			mUnregisterButton.Enabled = (mLicenseInfo.Online && mLicenseInfo.ValidLocation) ? isOnline : false;
			mUnregisterButton.Visible = isOnline;
			mUpdateMessageLabel.Enabled = isOnline;
			mUpdateMessageLabel.Visible = isOnline;
			// Fetching keys needs valid user info on top of online mode.
			mUpdateButton.Enabled = mLicenseInfo.ValidUserInfo ? isOnline : false;
			mUpdateButton.Visible = isOnline;
			mUpdateMessageTextBox.Enabled = isOnline;
			mUpdateMessageTextBox.Visible = isOnline;

			string message = string.Empty;
			SyveTiaLicensePayload payload = null;
			if (isOnline)
			{
				string payloadPath = SyveTiaContainerApplication.GetService<IPublisherApplication>().LicensePayloadPath;
				if (LongPathIO.FileExists(payloadPath))
				{
					try
					{
						// Failures are ignored; if the constructor throws, payload stays null and
						// the text box is cleared.
						payload = new SyveTiaLicensePayload(payloadPath);
						message = payload.Message;

						if (!payload.Active)
						{
							updateMessageBackColor = System.Drawing.Color.LightPink;
						}
					}
					catch
					{
					}
				}
			}

			mUpdateMessageTextBox.Text = message;
			if (mUpdateMessageTextBox.BackColor != updateMessageBackColor)
			{
				mUpdateMessageTextBox.BackColor = updateMessageBackColor;
			}

			// Receives null when offline or when the payload file is missing or unreadable.
			UpdateStatus(payload);
		}

		private void UpdateStatus(SyveTiaLicensePayload payload)
		{
			mContractLabel.Text = SyveTiaLicenseStatus.ContractIDText(mLicenseInfo.GroupID);

			SyveTiaLicenseStatus status = SyveTiaLicenseStatus.Create(SyveTiaContainerApplication.GetService<ISyveTiaLicensedApplication>(),
				SyveTiaContainerApplication.GetService<IPublisherApplication>().VersionDirectoryName,
				mLicenseInfo, payload);

			mStatusLabel.Text = status.StatusText;
			// Dark red flags the unlicensed state.
			mStatusLabel.ForeColor = status.IsLicensed ? System.Drawing.SystemColors.ControlText : System.Drawing.Color.DarkRed;
			mStatusDetailLabel.Text = status.DetailText;
		}


		private void Button_Click(object sender, System.EventArgs e)
		{
			// The dialog closes with OK only when AddKey succeeds or there is no text to add; an
			// add error leaves that step unreached.
			if( sender == mOKButton )
			{
				// enter put any value in the add key textEdit into the list of keys
				if( AddKey() )
				{
					// close dialog
					DialogResult = System.Windows.Forms.DialogResult.OK;
					Close();
				}
			}
			else if( sender == mDeleteKey )
			{
				// delete currently selected row
				if( mGrid.Selected.Rows.Count > 0 )
				{
					// A row whose key is empty, such as the placeholder row, is not removed.
					string keyValue = mGrid.Selected.Rows[0].Cells[KeyColumn].Text;
					if( !string.IsNullOrEmpty( keyValue ) )
					{
						SyveTiaContainerApplication.GetService<ISyveTiaLicensedApplication>().GetLicenseCollection().RemoveLicense( keyValue );
						// Refreshes the application's licensed state after the collection changes.
						PublisherApplication.Application.UpdateLicensed();

						Infragistics.Win.UltraWinGrid.UltraGridRow row = mGrid.Selected.Rows[0];
						// Index is captured before Delete so that selection can move to the row
						// now at that position; Delete(false) skips the confirmation prompt.
						int index = row.Index;
						row.Delete( false );
						// Removing the last real key leaves no rows, so the grid is rebuilt to
						// show the placeholder row.
						if( mGrid.Rows.Count == 0 )
						{
							UpdateGrid();
						}
						else
						{
							UltraGridUtil.SelectGridItem( mGrid, index );
						}

						UpdateButtons();
					}
				}
			}
			else if( sender == mAddKey )
			{
				AddKey();
			}
			else if( sender == mUnregisterButton )
			{
				// The server call is left to LicenseClientUI; the form only refreshes the grid,
				// column sizes and controls afterwards.
				LicenseClientUI.Unregister( this );
				UpdateGrid();
				UltraGridUtil.AutoSizeColumns( mGrid );
				UpdateButtons();
			}
			else if( sender == mUpdateButton )
			{
				LicenseClientUI.GetKeys( this );
				UpdateGrid();
				UltraGridUtil.AutoSizeColumns( mGrid );
				UpdateButtons();
			}
			else if( sender == mInfoButton )
			{
				this.Enabled = false;
				// Keys are fetched again only when the info form returns OK.
				using( LicensingInfoForm licensingInfoForm = new LicensingInfoForm( mProjectWindow, this ) )
				{
					// show info form
					if( licensingInfoForm.ShowDialog( this ) == System.Windows.Forms.DialogResult.OK )
					{
						// get updated keys
						LicenseClientUI.GetKeys( this );
						UpdateGrid();
						UltraGridUtil.AutoSizeColumns( mGrid );
						UpdateButtons();
					}
				}
			}
			else if( sender == mHelpButton )
			{
				// Help is shown at the current mouse position.
				HandleHelp( PublisherApplication.Application.Help, new System.Windows.Forms.HelpEventArgs( System.Windows.Forms.Control.MousePosition ) );
			}
		}

		private bool AddKey()
		{
			// Stays true when there is nothing to add, so OK can still close with an empty text
			// box.
			bool result = true;

			// add the license key to the collection
			if( mTextEdit.Enabled && mTextEdit.Text.Trim().Length > 0 ){
				try {
					// The untrimmed text goes to AddLicense; the editor upper-cases input as it is
					// typed.
					SyveTiaContainerApplication.GetService<ISyveTiaLicensedApplication>().GetLicenseCollection().AddLicense(PublisherApplication.Application, string.Empty, mTextEdit.Text);
					PublisherApplication.Application.UpdateLicensed();

					UpdateGrid();

					UltraGridUtil.SelectGridItem(mGrid, mGrid.Rows.Count - 1);
					mTextEdit.Text = string.Empty;

					// Columns are resized only when the collection holds exactly one key, for
					// example when a first key replaces the placeholder row.
					if (mGrid.Rows.Count == 1)
					{
						UltraGridUtil.AutoSizeColumns(mGrid);
					}

					// An exception from any step above shows its message and makes the method
					// return false.
					UpdateButtons();
				}
				catch( Exception x )
				{
					MessageBoxUtil.Show( this, x.Message, MessageBoxButtons.OK, MessageBoxIcon.Error );
					result = false;
				}
			}

			return result;
		}

		private void LicenseForm_Load(object sender, System.EventArgs e)
		{
			// The constructor's UpdateButtons ran before any rows existed, so Delete starts
			// disabled until a row is selected.
			UpdateGrid();
			UltraGridUtil.AutoSizeColumns( mGrid );
		}

		internal void UpdateGrid()
		{
			// Full rebuild, so the rows always mirror the current license collection.
			mDataSource.Rows.Clear();

			foreach (ISyveTiaLicense license in SyveTiaContainerApplication.GetService<ISyveTiaLicensedApplication>().GetLicenseCollection())
			{
				// convert expiration to string
				string expires;
				// Temporary keys that have not expired show the short date ("d", current culture),
				// expired ones show Strings.Expired, and permanent keys show Strings.Unlimited.
				if( license.IsTemporary )
				{
					if( !license.IsExpired )
					{
						expires = license.ExpirationDate.ToString( "d" );
					}
					else
					{
						expires = Strings.Expired;
					}
				}
				else
				{
					expires = Strings.Unlimited;
				}

				string product = PublisherApplication.Application.GetPluginName(license.PluginID);
				// Falls back to the key name when no plugin name is found for the PluginID.
				if (string.IsNullOrEmpty(product))
				{
					product = license.KeyName;
				}

				// add Evaluation Keyword
				if (license.IsEvaluationKey)
				{
					product = Strings.EvaluationLicenseFormat(product);
				}

				mDataSource.Rows.Add(new object[] {
													  expires,
													  license.KeyValue,
													  product
												  });
			}
			
			// add a "no key blank row
			if( mDataSource.Rows.Count == 0 ){
				// Placeholder row with an empty key; Grid_InitializeRow grays it and
				// SelectedRowHasKey rejects it.
				mDataSource.Rows.Add( new object[] {
													   string.Empty,
													   string.Empty,
													   SyveTiaLicenseStatus.NoLicenseKeysForVersion
												   } );
			}
		}

		private void Grid_InitializeRow(object sender, Infragistics.Win.UltraWinGrid.InitializeRowEventArgs e)
		{
			// if no key, make this a gray dummy row
			if( string.IsNullOrEmpty( e.Row.Cells[KeyColumn].Text ) )
			{
				e.Row.Appearance.ForeColor = System.Drawing.SystemColors.GrayText;
			}
		}

		private bool SelectedRowHasKey()
		{
			// Checks only the first selected row; the grid allows single row selection.
			return (mGrid.Selected.Rows.Count > 0) && !string.IsNullOrEmpty(mGrid.Selected.Rows[0].Cells[KeyColumn].Text);
		}

		private void Grid_AfterSelectChange(object sender, Infragistics.Win.UltraWinGrid.AfterSelectChangeEventArgs e)
		{
			// enable or disable delete button
			mDeleteKey.Enabled = SelectedRowHasKey();
		}

		private void KeyTextEdit_ValueChanged(object sender, System.EventArgs e)
		{
			// enable or disable add key button
			mAddKey.Enabled = mTextEdit.Text.Trim().Length > 0;
		}

		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			// Re-enables the project window toolbar whenever the dialog closes, whatever the
			// result.
			mProjectWindow.ToolbarManager.Enabled = true;
			base.OnClosing(e);
		}

		protected override void HandleHelp(ISyveTiaHelp help, System.Windows.Forms.HelpEventArgs hevent)
		{
			ResourceUtil.DisplayDockableHelp(mProjectWindow, help, HelpTopics.License);
			// Marked handled before the base call, after the dockable help topic is shown.
			hevent.Handled = true;
			base.HandleHelp(help, hevent);
		}
	}
}
