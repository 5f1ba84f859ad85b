/*
 * Shows the license registration details (group ID, email, machine name) loaded from the publisher
 * application's license info file, checks each field, and writes them back on confirm. If the
 * trimmed group ID differs from the stored one, confirming first unregisters (when the stored
 * location is valid), deletes the license payload file, removes every license from the licensed
 * application and refreshes its licensed state. Only then are the new values saved. When a license
 * form is supplied, its grid and buttons are refreshed after saving. Help docks inside the project
 * window when one is given, and otherwise opens the help target through the shell.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;

using Infragistics.Win.Misc;

using SyveTia.Common;
using SyveTia.Common.InfragisticsNA.UltraWinGrid;
using SyveTia.Publish.Core;
using SyveTia.License;

namespace SyveTia.Publish.UserInterface.Dialogs
{
	/// <summary>
	/// Summary description for LicensingInfoForm.
	/// </summary>
	public class LicensingInfoForm : BaseWindow
	{
		private SyveTiaLicenseInfo mLicenseInfo;
		private string mLicenseInfoPath;
		private ProjectWindow mProjectWindow;
		private LicenseForm mLicenseForm;

		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.Label mTitleLabel;
		private System.Windows.Forms.Label mGroupIDLabel;
		private System.Windows.Forms.TextBox mGroupIDTextBox;
		private System.Windows.Forms.Label mEmailLabel;
		private System.Windows.Forms.TextBox mEmailTextBox;
		private System.Windows.Forms.Label mMachineNameLabel;
		private System.Windows.Forms.TextBox mMachineNameTextBox;
		private System.Windows.Forms.Button mConfirmButton;
		private System.Windows.Forms.Button mCancelButton;
		private System.Windows.Forms.ErrorProvider mErrorProvider;
        protected UltraButton mHelpButton;

		public LicensingInfoForm()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Add any constructor code after InitializeComponent call
			FormClosing += new FormClosingEventHandler(OnClosing);
			
			// Each validator sets Cancel on bad input, which makes ValidateChildren in the confirm
			// handler return false; the Cancel and Help buttons have CausesValidation off, so
			// invalid fields never block them.
			mGroupIDTextBox.Validating += new CancelEventHandler(ValidateGroupID);
			mEmailTextBox.Validating += new CancelEventHandler(ValidateEmail);
			mMachineNameTextBox.Validating += new CancelEventHandler(ValidateMachineName);

			// The path is read once and reused by Serialize on confirm, so edits go back to the
			// same file they were loaded from.
			mLicenseInfoPath = SyveTiaContainerApplication.GetService<IPublisherApplication>().LicenseInfoPath;
			mLicenseInfo = SyveTiaContainerApplication.GetService<IPublisherApplication>().CreateLicenseInfo();
			mLicenseInfo.Load( mLicenseInfoPath );
			mGroupIDTextBox.Text = mLicenseInfo.GroupID;
			mEmailTextBox.Text = mLicenseInfo.Email;
			mMachineNameTextBox.Text = mLicenseInfo.MachineName;
		}

		/// <summary>
		/// Chains to the parameterless constructor so loading and event wiring happen first; the
		/// confirm handler checks the license form for null, and closing and help check the project
		/// window.
		/// </summary>
		public LicensingInfoForm( ProjectWindow projectWindow, LicenseForm licenseForm):this()
		{
			mProjectWindow = projectWindow;
			mLicenseForm = licenseForm;
		}

		private void mConfirmButton_Click(object sender, System.EventArgs e)
		{
			// Clears markers left by an earlier failed attempt before validating again.
			mErrorProvider.Clear();
			// Runs all three Validating handlers; if any fails, nothing is cleared or saved and
			// the form stays open with the error icons shown.
			if( ValidateChildren() )
			{
				// if the groupID has changed then unregister serial number, 
				// remove payload file, remove all serial numbers
				if( mLicenseInfo.GroupID != mGroupIDTextBox.Text.Trim() )
				{
					// since the group ID has changed, this must be a new install
					if( mLicenseInfo.ValidLocation )				
						LicenseClientUI.Unregister( this );

					// The comparison above uses trimmed text, so stored "ABC" and entered " ABC "
					// count as the same ID and skip this whole block.
					IPublisherApplication publisher = SyveTiaContainerApplication.GetService<IPublisherApplication>();

					// This cleanup runs before the new values are written, so a changed group ID
					// always starts with no payload file and an empty license collection.
					if( LongPathIO.FileExists( publisher.LicensePayloadPath ) )
						LongPathIO.DeleteFile( publisher.LicensePayloadPath );
					
					ISyveTiaLicensedApplication licensedApp = SyveTiaContainerApplication.GetService<ISyveTiaLicensedApplication>();
					licensedApp.GetLicenseCollection().RemoveAll();
					licensedApp.UpdateLicensed();
				}
				// update new info
				mLicenseInfo.GroupID = mGroupIDTextBox.Text.Trim(); 
				mLicenseInfo.Email = mEmailTextBox.Text.Trim();
				mLicenseInfo.MachineName = mMachineNameTextBox.Text.Trim();
				// persist
				mLicenseInfo.Serialize( mLicenseInfoPath );	

				// Set before Close so a caller using ShowDialog sees OK; the cancel button's
				// designer setting gives Cancel instead.
				DialogResult = DialogResult.OK;	

				if( mLicenseForm != null )
				{
					// Columns are autosized after the grid is updated, so the widths fit the new
					// contents.
					mLicenseForm.UpdateGrid();
					UltraGridUtil.AutoSizeColumns( mLicenseForm.mGrid );
					mLicenseForm.UpdateButtons();
				}

				Close();			
				
			}
		}

		private void mCancelButton_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void OnClosing(object sender, FormClosingEventArgs args)
		{
			if( mProjectWindow != null )
			{
				mLicenseForm.Enabled = true;
			}
			// This handler never blocks closing, even when fields are invalid.
			args.Cancel = false;	
		}

		private void ValidateGroupID( Object sender, CancelEventArgs args )
		{
			// Trimmed like the values saved on confirm, so surrounding spaces neither fail the
			// check nor get stored; an empty error string removes the icon.
			if( SyveTiaLicenseInfo.ValidGroupIDString( mGroupIDTextBox.Text.Trim() ) )
			{
				mErrorProvider.SetError( mGroupIDTextBox, string.Empty );
			}
			else
			{
				// Cancel keeps focus in the box and makes ValidateChildren report failure.
				args.Cancel = true;
				mErrorProvider.SetError( mGroupIDTextBox, "Invalid Contract ID." );
			}	
		}

		private void ValidateEmail( Object sender, CancelEventArgs args )
		{
			if( SyveTiaLicenseInfo.ValidEmailString( mEmailTextBox.Text.Trim() ) )
			{
				mErrorProvider.SetError( mEmailTextBox, string.Empty );
			}
			else
			{
				args.Cancel = true ;
				mErrorProvider.SetError( mEmailTextBox, "Invalid email." );
			}
		}

		private void ValidateMachineName( Object sender, CancelEventArgs args )
		{
			if( SyveTiaLicenseInfo.ValidMachineNameString( mMachineNameTextBox.Text.Trim() ) )
			{
				mErrorProvider.SetError( mMachineNameTextBox, string.Empty );
			}
			else
			{
				args.Cancel = true;
				mErrorProvider.SetError( mMachineNameTextBox, "Invalid machine name." );
			}
		}

        private void Button_Click(object sender, EventArgs e)
        {
            // Help comes from the container application; if there is none, the button does
            // nothing.
            ISyveTiaHelp help = ((SyveTiaContainerApplication)PublisherApplication.Application).Help;

            if (help != null)
            {
                // Docked help needs the project window; without it, the topic's help target is
                // launched through the shell.
                if (mProjectWindow != null)
                {
                    ResourceUtil.DisplayDockableHelp(mProjectWindow, help, HelpTopics.LicenseInfo);
                }
                else
                {
                    SyveTia.Common.Windows.ShellOpen.Start(help.GetHelp(HelpTopics.LicenseInfo));
                }
            }
        }

		///<summary>
		/// Clean up any resources being used.
		///</summary>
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
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LicensingInfoForm));
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            this.mTitleLabel = new System.Windows.Forms.Label();
            this.mGroupIDLabel = new System.Windows.Forms.Label();
            this.mGroupIDTextBox = new System.Windows.Forms.TextBox();
            this.mEmailLabel = new System.Windows.Forms.Label();
            this.mEmailTextBox = new System.Windows.Forms.TextBox();
            this.mMachineNameLabel = new System.Windows.Forms.Label();
            this.mMachineNameTextBox = new System.Windows.Forms.TextBox();
            this.mConfirmButton = new System.Windows.Forms.Button();
            this.mCancelButton = new System.Windows.Forms.Button();
            this.mErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.mHelpButton = new Infragistics.Win.Misc.UltraButton();
            ((System.ComponentModel.ISupportInitialize)(this.mErrorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // mTitleLabel
            // 
            resources.ApplyResources(this.mTitleLabel, "mTitleLabel");
            this.mTitleLabel.Name = "mTitleLabel";
            // 
            // mGroupIDLabel
            // 
            resources.ApplyResources(this.mGroupIDLabel, "mGroupIDLabel");
            this.mGroupIDLabel.Name = "mGroupIDLabel";
            // 
            // mGroupIDTextBox
            // 
            resources.ApplyResources(this.mGroupIDTextBox, "mGroupIDTextBox");
            this.mGroupIDTextBox.Name = "mGroupIDTextBox";
            // 
            // mEmailLabel
            // 
            resources.ApplyResources(this.mEmailLabel, "mEmailLabel");
            this.mEmailLabel.Name = "mEmailLabel";
            // 
            // mEmailTextBox
            // 
            resources.ApplyResources(this.mEmailTextBox, "mEmailTextBox");
            this.mEmailTextBox.Name = "mEmailTextBox";
            // 
            // mMachineNameLabel
            // 
            resources.ApplyResources(this.mMachineNameLabel, "mMachineNameLabel");
            this.mMachineNameLabel.Name = "mMachineNameLabel";
            // 
            // mMachineNameTextBox
            // 
            resources.ApplyResources(this.mMachineNameTextBox, "mMachineNameTextBox");
            this.mMachineNameTextBox.Name = "mMachineNameTextBox";
            // 
            // mConfirmButton
            // 
            resources.ApplyResources(this.mConfirmButton, "mConfirmButton");
            this.mConfirmButton.Name = "mConfirmButton";
            this.mConfirmButton.UseVisualStyleBackColor = true;
            this.mConfirmButton.Click += new System.EventHandler(this.mConfirmButton_Click);
            // 
            // mCancelButton
            // 
            this.mCancelButton.CausesValidation = false;
            this.mCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.mCancelButton, "mCancelButton");
            this.mCancelButton.Name = "mCancelButton";
            this.mCancelButton.UseVisualStyleBackColor = true;
            this.mCancelButton.Click += new System.EventHandler(this.mCancelButton_Click);
            // 
            // mErrorProvider
            // 
            this.mErrorProvider.ContainerControl = this;
            // 
            // mHelpButton
            // 
            resources.ApplyResources(this.mHelpButton, "mHelpButton");
            appearance1.Image = resources.GetObject("appearance1.Image");
            appearance1.ImageHAlign = Infragistics.Win.HAlign.Center;
            appearance1.ImageVAlign = Infragistics.Win.VAlign.Middle;
            this.mHelpButton.Appearance = appearance1;
            this.mHelpButton.BackColorInternal = System.Drawing.Color.Transparent;
            this.mHelpButton.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Borderless;
            this.mHelpButton.CausesValidation = false;
            this.mHelpButton.Name = "mHelpButton";
            this.mHelpButton.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.mHelpButton.Click += new System.EventHandler(this.Button_Click);
            // 
            // LicensingInfoForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mHelpButton);
            this.Controls.Add(this.mCancelButton);
            this.Controls.Add(this.mConfirmButton);
            this.Controls.Add(this.mMachineNameTextBox);
            this.Controls.Add(this.mMachineNameLabel);
            this.Controls.Add(this.mEmailTextBox);
            this.Controls.Add(this.mEmailLabel);
            this.Controls.Add(this.mGroupIDTextBox);
            this.Controls.Add(this.mGroupIDLabel);
            this.Controls.Add(this.mTitleLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "LicensingInfoForm";
            ((System.ComponentModel.ISupportInitialize)(this.mErrorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

	}
}
