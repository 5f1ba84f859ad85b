/*
 * Shows and edits the settings of the project window's active format target: the output path, the
 * deployment setting, the deploy scope, and a grid whose contents are handled by
 * FormatSettingsGridController. The constructor builds the designer controls and widens the deploy
 * button if its text would clip. It then creates the controller, fills the path and deploy combo
 * from the target, and adds the deploy scope label and combo at run time. On OK the output path is
 * validated first; only if it passes are the grid data, path, deploy key and deploy scope written
 * back to the target. The deploy editor button lends the target to DeployEditorForm through the
 * service container and reloads the combo afterwards.
 */
using System;
using System.Collections;
using System.ComponentModel;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.Misc;
using SyveTia.Common;
using SyveTia.Publish.UserInterface.Controllers;
using Infragistics.Win.UltraWinEditors;
using SyveTia.Publish.Core.Project;
using SyveTia.Publish.Core.Deployment;
using System.Collections.Generic;
using SyveTia.Publish.Core;
using System.Windows.Forms;
using System.Resources;
using SyveTia.Publish.UserInterface.Properties;

namespace SyveTia.Publish.UserInterface.Dialogs
{
	/// <summary>
	/// Summary description for FormatSettingsForm.
	/// </summary>
	public class FormatSettingsForm : BaseDialog
	{
		#region Fields

		/// <summary>
		/// Binds the grid to the project window; created in the constructor and disposed in
		/// Dispose, and also the route back to the ProjectWindow for help and closing.
		/// </summary>
		private FormatSettingsGridController							mController;
		/// <summary>
		/// Taken from ActiveTarget once at construction; every read on load and every write on OK
		/// goes to this one target.
		/// </summary>
		private FormatTarget    										mTarget;
		
		#endregion

		#region Controls

		private UltraGrid mFormatSettingsGrid;
		private SyveTia.Common.InfragisticsNA.Controls.PathEditControl mOutputPath;
		private System.Windows.Forms.ErrorProvider mErrorProvider;
		private UltraLabel ultraLabel1;
      private Infragistics.Win.UltraWinEditors.UltraComboEditor mDeployCombo;
		private System.Windows.Forms.Button mEditDeployTargets;
      private UltraLabel ultraLabel2;
		private System.ComponentModel.IContainer components;

		#endregion

		#region Constructor/destructor

		public FormatSettingsForm(ProjectWindow projectWindow)
		{
			InitializeComponent();

			// Ensure the 'Configure Deployment...' button is sized OK to avoid clipping problems with locales
			int iWidthToFit = System.Windows.Forms.TextRenderer.MeasureText(this.mEditDeployTargets.Text, mEditDeployTargets.Font).Width + 16;

			// Example: text width 90 gives 106 to fit; a 100-wide button grows by 6, moves 6 left
			// and shrinks the combo by 6, so the button's right edge stays in place.
			if (mEditDeployTargets.Width < iWidthToFit)
			{
				int iIncreaseSize = iWidthToFit - mEditDeployTargets.Width;

				// expand button to the left
				this.mEditDeployTargets.Left -= iIncreaseSize;
				this.mEditDeployTargets.Width = iWidthToFit;
				// shrink the combo box
				this.mDeployCombo.Width -= iIncreaseSize;
			}

			// Must follow InitializeComponent, since the grid it binds is created there.
			mController = new FormatSettingsGridController(projectWindow, mFormatSettingsGrid);
			// Assigned before LoadDeploySettings and InitDeployScopeControl, which both read it.
			mTarget = projectWindow.ActiveTarget;

			// Fill in controls.
			this.mOutputPath.Path = this.mTarget.OutputPath;

			// Load deploy setting combo.
			LoadDeploySettings();

			// Deploy scope: only enabled when the target's format declares a
			// composition transform.
			InitDeployScopeControl();

			//Ensures that the grid is always enabled
			this.mFormatSettingsGrid.Enabled = true;

			// Only the columns of the first band are sized, measured on visible rows.
			foreach ( Infragistics.Win.UltraWinGrid.UltraGridColumn col in this.mFormatSettingsGrid.DisplayLayout.Bands[0].Columns )
			{
				col.PerformAutoResize( Infragistics.Win.UltraWinGrid.PerformAutoSizeType.VisibleRows );
			}

			// Set form's title.
			Text = string.Format( "{0}: {1}", SyveTia.Publish.UserInterface.Resources.Strings.FormatSettings, mTarget.Name );
		}

		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
				// The controller is disposed only on an explicit dispose, together with the
				// designer components.
				mController.Dispose();
			}
			base.Dispose( disposing );
		}

		#endregion
			
		#region Component Designer generated code
		private void InitializeComponent()
		{
         this.components = new System.ComponentModel.Container();
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormatSettingsForm));
         Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
         Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
         Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
         Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
         Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
         this.mFormatSettingsGrid = new Infragistics.Win.UltraWinGrid.UltraGrid();
         this.mOutputPath = new SyveTia.Common.InfragisticsNA.Controls.PathEditControl();
         this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
         this.mErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
         this.ultraLabel2 = new Infragistics.Win.Misc.UltraLabel();
         this.mDeployCombo = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
         this.mEditDeployTargets = new System.Windows.Forms.Button();
         ((System.ComponentModel.ISupportInitialize)(this.mFormatSettingsGrid)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.mErrorProvider)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.mDeployCombo)).BeginInit();
         this.SuspendLayout();
         // 
         // mCancelButton
         // 
         resources.ApplyResources(this.mCancelButton, "mCancelButton");
         // 
         // mOKButton
         // 
         resources.ApplyResources(this.mOKButton, "mOKButton");
         // 
         // mHelpButton
         // 
         resources.ApplyResources(this.mHelpButton, "mHelpButton");
         // 
         // mFormatSettingsGrid
         // 
         resources.ApplyResources(this.mFormatSettingsGrid, "mFormatSettingsGrid");
         appearance1.BackColor = System.Drawing.Color.White;
         this.mFormatSettingsGrid.DisplayLayout.Appearance = appearance1;
         this.mFormatSettingsGrid.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
         this.mFormatSettingsGrid.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Etched;
         this.mFormatSettingsGrid.DisplayLayout.MaxRowScrollRegions = 1;
         this.mFormatSettingsGrid.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
         this.mFormatSettingsGrid.DisplayLayout.Override.AllowColMoving = Infragistics.Win.UltraWinGrid.AllowColMoving.NotAllowed;
         this.mFormatSettingsGrid.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
         this.mFormatSettingsGrid.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.None;
         this.mFormatSettingsGrid.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.None;
         this.mFormatSettingsGrid.DisplayLayout.Override.ColumnAutoSizeMode = Infragistics.Win.UltraWinGrid.ColumnAutoSizeMode.AllRowsInBand;
         this.mFormatSettingsGrid.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
         appearance2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
         this.mFormatSettingsGrid.DisplayLayout.Override.RowAlternateAppearance = appearance2;
         this.mFormatSettingsGrid.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
         this.mFormatSettingsGrid.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
         this.mFormatSettingsGrid.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToLastItem;
         this.mFormatSettingsGrid.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
         this.mFormatSettingsGrid.Name = "mFormatSettingsGrid";
         this.mFormatSettingsGrid.UpdateMode = Infragistics.Win.UltraWinGrid.UpdateMode.OnCellChange;
         // 
         // mOutputPath
         // 
         this.mOutputPath.AllowDrop = true;
         resources.ApplyResources(this.mOutputPath, "mOutputPath");
         this.mOutputPath.BrowseButtonStyle = Infragistics.Win.UIElementButtonStyle.WindowsXPCommandButton;
         this.mOutputPath.Name = "mOutputPath";
         appearance3.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
         this.mOutputPath.TextControlAppearance = appearance3;
         this.mOutputPath.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
         // 
         // ultraLabel1
         // 
         resources.ApplyResources(appearance4, "appearance4");
         this.ultraLabel1.Appearance = appearance4;
         resources.ApplyResources(this.ultraLabel1, "ultraLabel1");
         this.ultraLabel1.Name = "ultraLabel1";
         // 
         // mErrorProvider
         // 
         this.mErrorProvider.ContainerControl = this;
         // 
         // ultraLabel2
         // 
         resources.ApplyResources(appearance5, "appearance5");
         this.ultraLabel2.Appearance = appearance5;
         resources.ApplyResources(this.ultraLabel2, "ultraLabel2");
         this.ultraLabel2.Name = "ultraLabel2";
         // 
         // mDeployCombo
         // 
         resources.ApplyResources(this.mDeployCombo, "mDeployCombo");
         this.mDeployCombo.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
         this.mDeployCombo.Name = "mDeployCombo";
         // 
         // mEditDeployTargets
         // 
         resources.ApplyResources(this.mEditDeployTargets, "mEditDeployTargets");
         this.mEditDeployTargets.Name = "mEditDeployTargets";
         this.mEditDeployTargets.UseVisualStyleBackColor = true;
         this.mEditDeployTargets.Click += new System.EventHandler(this.mEditDeployTargets_Click);
         // 
         // $this
         // 
         resources.ApplyResources(this, "$this");
         this.Controls.Add(this.mEditDeployTargets);
         this.Controls.Add(this.mDeployCombo);
         this.Controls.Add(this.ultraLabel1);
         this.Controls.Add(this.mOutputPath);
         this.Controls.Add(this.mFormatSettingsGrid);
         this.Controls.Add(this.ultraLabel2);
         this.MinimizeBox = false;
         this.Name = "FormatSettingsForm";
         this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
         this.WindowKey = "Format Settings";
         this.Controls.SetChildIndex(this.mHelpButton, 0);
         this.Controls.SetChildIndex(this.ultraLabel2, 0);
         this.Controls.SetChildIndex(this.mOKButton, 0);
         this.Controls.SetChildIndex(this.mCancelButton, 0);
         this.Controls.SetChildIndex(this.mFormatSettingsGrid, 0);
         this.Controls.SetChildIndex(this.mOutputPath, 0);
         this.Controls.SetChildIndex(this.ultraLabel1, 0);
         this.Controls.SetChildIndex(this.mDeployCombo, 0);
         this.Controls.SetChildIndex(this.mEditDeployTargets, 0);
         ((System.ComponentModel.ISupportInitialize)(this.mFormatSettingsGrid)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.mErrorProvider)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.mDeployCombo)).EndInit();
         this.ResumeLayout(false);
         this.PerformLayout();

      }
		#endregion

		#region Other functions

		/// <summary>
		/// Opens formatSettings help.
		/// </summary>
		/// <param name="help"></param>
		/// <param name="hevent"></param>
		protected override void HandleHelp( ISyveTiaHelp help, HelpEventArgs hevent )
		{
			// The help pane is shown for the project window, and the event is marked handled
			// before the base call.
			ResourceUtil.DisplayDockableHelp( (ProjectWindow)mController.ProjectWindow, help, SyveTia.Publish.Core.HelpTopics.FormatSettings );
			hevent.Handled = true;

			base.HandleHelp( help, hevent );
		}
		#region Deploy scope control

		/// <summary>
		/// Adds a "Deploy:" label + a combo with the three deploy scopes (Everything /
		/// Groups / Shell) above the grid. Only enabled when the
		/// target's format declares a federated parcel composition transform.
		/// </summary>
		private Label mDeployScopeLabel;
		/// <summary>
		/// Created at run time rather than by the designer, so both stay null until
		/// InitDeployScopeControl runs; OnOKClicked checks for null.
		/// </summary>
		private ComboBox mDeployScopeCombo;

		private void InitDeployScopeControl()
		{
			// True only when the target has a format whose capabilities give a non-empty
			// CompositionTransformUri.
			bool composingFormat = this.mTarget.Format != null &&
				!string.IsNullOrEmpty( this.mTarget.Format.Capabilities.CompositionTransformUri );

			ComponentResourceManager resources = new ComponentResourceManager( typeof( FormatSettingsForm ) );

			// Place the label+combo at the top of the grid and shift the grid
			// down so the controls don't overlap.
			int comboDist  = this.mDeployCombo.Top - this.mOutputPath.Top;
			// The grid is moved down by the gap between the output path row and the deploy row and
			// shrunk by the same amount, so its bottom edge stays put. Example: gap 30, top 100,
			// height 200 becomes top 130, height 170, and the new controls sit in the freed band
			// at the old top.
			int gridTop    = this.mFormatSettingsGrid.Top;
			int gridHeight = this.mFormatSettingsGrid.Height;

			this.SuspendLayout();

			this.mFormatSettingsGrid.Top    = gridTop + comboDist;
			this.mFormatSettingsGrid.Height = gridHeight - comboDist;

			this.mDeployScopeLabel = new Label();
			this.mDeployScopeLabel.AutoSize = false;
			this.mDeployScopeLabel.Anchor   = AnchorStyles.Top | AnchorStyles.Left;
			this.mDeployScopeLabel.Location = new System.Drawing.Point(
				this.ultraLabel2.Left,
				gridTop + 3 );
			// The label spans from the left of the existing deploy label to 2 pixels short of the
			// deploy combo.
			this.mDeployScopeLabel.Size = new System.Drawing.Size(
				this.mDeployCombo.Left - this.ultraLabel2.Left - 2,
				this.ultraLabel2.Height );
			this.mDeployScopeLabel.Text = GetString( resources, "DeployScopeLabel", "Deploy:" );

			this.mDeployScopeCombo = new ComboBox();
			this.mDeployScopeCombo.DropDownStyle = ComboBoxStyle.DropDownList;
			this.mDeployScopeCombo.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.mDeployScopeCombo.Location = new System.Drawing.Point( this.mDeployCombo.Left, gridTop + 1 );
         this.mDeployScopeCombo.Size   = new System.Drawing.Size( this.mDeployCombo.Width, this.mDeployCombo.Height );
			this.mDeployScopeCombo.Items.Add( GetString( resources, "DeployScopeEverything", "Everything (complete site)" ) );
			this.mDeployScopeCombo.Items.Add( GetString( resources, "DeployScopeGroups",     "Groups (content only)" ) );
			this.mDeployScopeCombo.Items.Add( GetString( resources, "DeployScopeShell",      "Shell (site files only)" ) );
			// Item order must match DeployScopeToIndex and IndexToDeployScope, which map positions
			// 0, 1, 2 to Everything, Groups, Shell.
			this.mDeployScopeCombo.SelectedIndex = DeployScopeToIndex( this.mTarget.DeployScope );
			// A disabled combo still shows the target's scope, but OnOKClicked will not write it
			// back.
			this.mDeployScopeCombo.Enabled = composingFormat;

			if ( !composingFormat )
			{
				string tooltip = GetString( resources, "DeployScopeUnsupportedTooltip",
					"The format for this target does not declare support for federated parcel composition." );
				// Registered with components so the tooltip is disposed with the form.
				ToolTip info = new ToolTip( this.components ) { ShowAlways = true };
				info.SetToolTip( this.mDeployScopeLabel, tooltip );
				info.SetToolTip( this.mDeployScopeCombo, tooltip );
			}

			this.Controls.Add( this.mDeployScopeLabel );
			this.Controls.Add( this.mDeployScopeCombo );

			// Index 0 brings both controls to the front of the z-order.
			this.Controls.SetChildIndex( this.mDeployScopeLabel, 0 );
			this.Controls.SetChildIndex( this.mDeployScopeCombo, 0 );

			this.ResumeLayout( true );
		}

		/// <summary>
		/// Everything and any value not listed map to 0.
		/// </summary>
		private static int DeployScopeToIndex( DeployScope scope )
		{
			switch ( scope )
			{
				case DeployScope.Groups: return 1;
				case DeployScope.Shell:  return 2;
				default:                            return 0; // DeployScope.Everything
			}
		}

		/// <summary>
		/// Any index other than 1 or 2, including -1 for no selection, maps to Everything.
		/// </summary>
		private static DeployScope IndexToDeployScope( int index )
		{
			switch ( index )
			{
				case 1:  return DeployScope.Groups;
				case 2:  return DeployScope.Shell;
				default: return DeployScope.Everything;
			}
		}

		/// <summary>
		/// Returns the fallback text when the key yields null or an empty string, or when the
		/// resource manifest is missing.
		/// </summary>
		private static string GetString( ComponentResourceManager resources, string key, string fallback )
		{
			try
			{
				string value = resources.GetString( key );
				return string.IsNullOrEmpty( value ) ? fallback : value;
			}
			catch ( MissingManifestResourceException )
			{
				return fallback;
			}
		}

		#endregion

		/// <summary>
		/// Load deployment settings
		/// </summary>
		private void LoadDeploySettings()
		{
			// Deploy settings defined on this computer, keyed by name, come from the preferences
			// service.
			PublisherPreferences prefs = SyveTiaContainerApplication.GetService<PublisherPreferences>();
			DeploySettingCollection allSettings = prefs.DeploySettings;
			FormatTarget target = (FormatTarget)mTarget;

			List<String> possibleSettings;
			// With no format the list is empty, so only "(none)" and an undefined recorded key can
			// be offered.
			if ( target.Format != null )
				possibleSettings = target.Format.Capabilities.DeploymentActions;
			else
				possibleSettings = new List<string>();

			// The current selection is captured before clearing so that a reload after the deploy
			// editor keeps it.
			object prevSelectedSetting = this.mDeployCombo.Value;
			this.mDeployCombo.Items.Clear();

			ComponentResourceManager resources = new ComponentResourceManager( typeof(FormatSettingsForm) );
			// The "(none)" item stores an empty string, which is what OK writes as the deploy key.
			this.mDeployCombo.Items.Add( string.Empty, GetString( resources, "DeployTargetNone", "(none)" ) );

			foreach ( DictionaryEntry entry in allSettings )
			{
				// A setting is listed only if its action is among the format's DeploymentActions;
				// its display is the key plus the action's display name.
				IDeploySetting currentSetting = entry.Value as IDeploySetting;

				// check to see if the target supports deploy settings with this action
				if ( possibleSettings.Contains( currentSetting.Action ) )
				{
					string display = string.Format( "{0} ({1})", entry.Key, ResourceUtil.GetActionDisplayString( currentSetting.Action ) );
					AddDeployComboItem( (string)entry.Key, display, currentSetting );
				}
			}

			// A deploy setting recorded on the target that isn't defined on this
			// computer stays selectable, so a save doesn't erase the reference.
			string keyChosen = prevSelectedSetting as string;

			// On the first load the combo has no value yet, so the target's recorded key is used
			// instead.
			if ( !( prevSelectedSetting is string ) )
				keyChosen = this.mTarget.DeploySettingKey;

			// A recorded key with no matching item is added under the generic deploy icon so it
			// can still be selected.
			if ( !string.IsNullOrEmpty( keyChosen ) && !DeployComboContainsKey( keyChosen ) )
			{
				string undefinedText = GetString( resources, "DeployTargetUndefined", "{0} (not defined on this computer)" );
				this.mDeployCombo.Items.Add( keyChosen, string.Format( undefinedText, keyChosen ) ).Appearance.Image = SyveTia.Publish.UserInterface.Properties.Resources.Deploy;
			}

			if ( prevSelectedSetting != null )
				this.mDeployCombo.Value = prevSelectedSetting;
			else
				this.mDeployCombo.Value = this.mTarget.DeploySettingKey;

		}

		/// <summary>
		/// Determines if the deploy combo contains an item with the given key
		/// </summary>
		private bool DeployComboContainsKey( string key )
		{
			foreach ( Infragistics.Win.ValueListItem item in this.mDeployCombo.Items )
			{
				// Ordinal, case-sensitive match; items whose data value is not a string never
				// match.
				if ( string.Equals( item.DataValue as string, key, StringComparison.Ordinal ) )
					return true;
			}

			return false;
		}

		private void AddDeployComboItem( string key, string display, IDeploySetting setting )
		{
			Infragistics.Win.ValueListItem item = this.mDeployCombo.Items.Add( key, display );

			// The icon is chosen by action: folder, S3, or the generic deploy image for any other.
			if ( setting.Action == FolderDeploySetting.ACTION )
				item.Appearance.Image = SyveTia.Publish.UserInterface.Properties.Resources.FolderSmall;
			else if ( setting.Action == S3DeploySetting.ACTION )
				item.Appearance.Image = SyveTia.Publish.UserInterface.Properties.Resources.S3Deploy;
			else
				item.Appearance.Image = SyveTia.Publish.UserInterface.Properties.Resources.Deploy;
		}

		/// <summary>
		/// Validates the output path. Displays invalid indicator and error
		/// message if invalid.
		/// Returns true if the data is valid; false otherwise.
		/// </summary>
		/// <returns></returns>
		private bool ValidateData()
		{
			// The path syntax is checked first; only a well-formed path goes on to
			// Project.DirectoryOkay, and success clears any earlier error mark.
			bool allValid = true;

			// validate that the output directory is a valid path
			if ( !FileUtil.IsPathValid( this.mOutputPath.Path ) )
			{
				this.mErrorProvider.SetError( this.mOutputPath, SyveTia.Publish.UserInterface.Resources.ErrorsAndAlerts.InvalidPath );
				allValid = false;
			}
			else
			{
				string outputError;

				if ( !Project.DirectoryOkay( this.mOutputPath.Path, out outputError ) )
				{
					this.mErrorProvider.SetError( this.mOutputPath, outputError );
					allValid = false;
				}
				else
				{
					this.mErrorProvider.SetError( this.mOutputPath, string.Empty );
				}
			}

			return allValid;
		}

		#endregion

		#region Overrides

		/// <summary>
		/// Called when ok button clicked in order to close the form.
		/// </summary>
		/// <returns></returns>
		protected override bool OnOKClicked() 
		{
			if ( this.ValidateData() )
			{
				// Runs only after validation passes, so a bad path leaves both the grid data and
				// the target unchanged.
				this.mController.ApplyData();
				this.mTarget.OutputPath = this.mOutputPath.Path;
				this.mTarget.DeploySettingKey = (string)this.mDeployCombo.Value;
				// Scope is saved only when the combo exists and is enabled, so a non-composing
				// format keeps the target's previous scope.
				if ( this.mDeployScopeCombo != null && this.mDeployScopeCombo.Enabled )
				{
					this.mTarget.DeployScope = IndexToDeployScope( this.mDeployScopeCombo.SelectedIndex );
				}
				return true;
			}
			return false;
		}

		protected override void OnClosing(CancelEventArgs e)
		{
			((ProjectWindow)mController.ProjectWindow).ToolbarManager.Enabled = true;
			base.OnClosing(e);
		}

		#endregion

		private void mEditDeployTargets_Click(object sender, EventArgs e)
		{
			// since the deployment window physically manipulates the target settings
			// we have to add it the service container
			SyveTiaContainerApplication.RemoveService<FormatTarget>();
			SyveTiaContainerApplication.AddService<FormatTarget>( this.mTarget );

			DeployEditorForm dialog = new DeployEditorForm();

			if ( dialog.ShowDialog( this.FindForm() ) == DialogResult.OK )
			{
				// refresh the deploy combo
				LoadDeploySettings();
				
				// After the reload, a setting picked in the editor replaces the kept selection.
				if ( !string.IsNullOrEmpty( dialog.SelectedDeploymentSettings ) )
				{
					this.mDeployCombo.Value = dialog.SelectedDeploymentSettings;
				}
			}

			SyveTiaContainerApplication.RemoveService<FormatTarget>();
		}
	}
}
