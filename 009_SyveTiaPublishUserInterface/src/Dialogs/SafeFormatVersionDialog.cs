/*
 * Asks the user to choose a format version for a project, showing a message with a warning icon,
 * and writes the choice to the project only when OK is accepted. There is no cancel path:
 * CancelButton is null and the system menu's Close item is greyed. On load the combo is filled and
 * preselected; each selection turns the text red when the format library is unsupported, and OK
 * asks for a Yes/No confirmation for such a version. Closing by any route re-enables the project
 * window's toolbar.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using SyveTia.Common;
using SyveTia.Common.WinUI;
using SyveTia.Common.Windows;
using SyveTia.Publish.Core;
using SyveTia.Publish.Core.Project;
using SyveTia.Publish.UserInterface.Resources;

namespace SyveTia.Publish.UserInterface.Dialogs
{
	/// <summary>
	/// This dialog should not be opened modally by the forms framework - 
	/// the user must confirm by clicking OK, but the keyboard can change control focus.
	/// If they close the dialog by anything other than clicking OK, we act as if they
	/// had clicked Cancel. There should be no 'Cancel' button on the form.
	/// </summary>
	public class SafeFormatVersionDialog : BaseDialog
	{
		private readonly Project mProject;

		#region Controls

		private UltraComboEditor mFormatVersionCombo;
		private UltraGroupBox mFormatConfigurationGroup;
		private UltraLabel mMessage;
		private PictureBox mIcon;
		private UltraLabel mFormatVersionLabel;
		/// <summary>
		/// Used for help and, without a null check, in OnClosing.
		/// </summary>
		private ProjectWindow mProjectWindow;
		#endregion

		public SafeFormatVersionDialog(Project project, string message, ProjectWindow activeProjectWindow)
		{
			mProject = project;
            mProjectWindow = activeProjectWindow;
			InitializeComponent();
			// Runs after InitializeComponent; reading Handle creates the window handle if it does
			// not exist yet.
			DisableCloseButton();
			mMessage.Text = message;
			mIcon.BackgroundImageLayout = ImageLayout.Center;
			mIcon.BackgroundImage = SystemIcons.Warning.ToBitmap();
		}

		#region InitializeComponent
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SyveTia.Publish.UserInterface.Dialogs.SafeFormatVersionDialog));
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            this.mFormatConfigurationGroup = new Infragistics.Win.Misc.UltraGroupBox();
            this.mFormatVersionLabel = new Infragistics.Win.Misc.UltraLabel();
            this.mFormatVersionCombo = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.mMessage = new Infragistics.Win.Misc.UltraLabel();
            this.mIcon = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.mFormatConfigurationGroup)).BeginInit();
            this.mFormatConfigurationGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mFormatVersionCombo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mIcon)).BeginInit();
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
            // mFormatConfigurationGroup
            // 
            this.mFormatConfigurationGroup.Controls.Add(this.mFormatVersionLabel);
            this.mFormatConfigurationGroup.Controls.Add(this.mFormatVersionCombo);
            resources.ApplyResources(this.mFormatConfigurationGroup, "mFormatConfigurationGroup");
            this.mFormatConfigurationGroup.Name = "mFormatConfigurationGroup";
            // 
            // mFormatVersionLabel
            // 
            resources.ApplyResources(appearance1, "appearance1");
            this.mFormatVersionLabel.Appearance = appearance1;
            resources.ApplyResources(this.mFormatVersionLabel, "mFormatVersionLabel");
            this.mFormatVersionLabel.Name = "mFormatVersionLabel";
            // 
            // mFormatVersionCombo
            // 
            this.mFormatVersionCombo.DropDownStyle = Infragistics.Win.DropDownStyle.DropDown;
            this.mFormatVersionCombo.LimitToList = true;
            resources.ApplyResources(this.mFormatVersionCombo, "mFormatVersionCombo");
            this.mFormatVersionCombo.Name = "mFormatVersionCombo";
            // 
            // mMessage
            // 
            resources.ApplyResources(appearance2, "appearance2");
            this.mMessage.Appearance = appearance2;
            resources.ApplyResources(this.mMessage, "mMessage");
            this.mMessage.Name = "mMessage";
            // 
            // mIcon
            // 
            resources.ApplyResources(this.mIcon, "mIcon");
            this.mIcon.Name = "mIcon";
            this.mIcon.TabStop = false;
            // 
            // SafeFormatVersionDialog
            // 
            resources.ApplyResources(this, "$this");
            this.CancelButton = null;
            this.Controls.Add(this.mFormatConfigurationGroup);
            this.Controls.Add(this.mMessage);
            this.Controls.Add(this.mIcon);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SafeFormatVersionDialog";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Controls.SetChildIndex(this.mIcon, 0);
            this.Controls.SetChildIndex(this.mMessage, 0);
            this.Controls.SetChildIndex(this.mFormatConfigurationGroup, 0);
            this.Controls.SetChildIndex(this.mCancelButton, 0);
            this.Controls.SetChildIndex(this.mHelpButton, 0);
            this.Controls.SetChildIndex(this.mOKButton, 0);
            ((System.ComponentModel.ISupportInitialize)(this.mFormatConfigurationGroup)).EndInit();
            this.mFormatConfigurationGroup.ResumeLayout(false);
            this.mFormatConfigurationGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mFormatVersionCombo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mIcon)).EndInit();
            this.ResumeLayout(false);
		}
		#endregion

		#region Event Handling

		protected void DisableCloseButton()
		{
			// Passing false gets the live system menu, so Close is greyed in the actual window
			// menu.
			User32.EnableMenuItem(User32.GetSystemMenu(this.Handle, /*bRevert*/false),
				User32.SC_CLOSE, (int)User32.MenuItemFlags.MF_GRAYED);
		}

		protected override void HandleHelp( ISyveTiaHelp help, HelpEventArgs hevent)
		{
            // Help always opens the project settings topic and is marked handled before the base
            // handler runs.
            ResourceUtil.DisplayDockableHelp(mProjectWindow, help, global::SyveTia.Publish.Core.HelpTopics.ProjectSettings);
			hevent.Handled = true;
			base.HandleHelp (help, hevent);
		}

		#endregion

		protected override void OnLoad(System.EventArgs e)
		{
			this.Text = Strings.SafeUpgradeDialogTitle;
			// Attached before populating, so any selection change the fill makes also runs the
			// colour check.
			this.mFormatVersionCombo.SelectionChanged += new System.EventHandler(mFormatVersionCombo_SelectionChanged);
			// When the project's format version equals the "current" value, the runtime version is
			// preselected instead.
			ProjectSettingsDialog.PopulateFormatVersionCombo(
				(mProject.FormatVersion == Project.FormatVersionValueCurrent) ? mProject.RuntimeVersion : mProject.FormatVersion, mFormatVersionCombo);
			base.OnLoad(e);
		}

		private void mFormatVersionCombo_SelectionChanged(object sender, System.EventArgs e)
		{
			string textFormatVersion = mFormatVersionCombo.Value as string;
			// The "current" value resolves to the application's own version directory; any other
			// value is used as the directory name.
			string versionDirectoryName = (textFormatVersion == Project.FormatVersionValueCurrent) ? 
				PublisherApplication.Application.VersionDirectoryName : textFormatVersion;
			if (PublisherApplication.Application.SupportedFormatLibrary(versionDirectoryName))
			{
				// Color.Empty returns the text to its default colour.
				mFormatVersionCombo.Appearance.ForeColor = Color.Empty;
			}
			else
			{
				mFormatVersionCombo.Appearance.ForeColor = Color.Red;
			}
		}

		private bool ValidateData()
		{
			bool valid = true;
			string textFormatVersion = mFormatVersionCombo.Value as string;
			string versionDirectoryName = (textFormatVersion == Project.FormatVersionValueCurrent) ?
				PublisherApplication.Application.VersionDirectoryName : textFormatVersion;
			if (!PublisherApplication.Application.SupportedFormatLibrary(versionDirectoryName))
			{
				string fmt = Strings.UseUnsupportedFormatLibraryVersionFormat(versionDirectoryName);
				// An unsupported version is accepted only if the user answers Yes.
				valid = (DialogResult.Yes == MessageBoxUtil.Show(this, fmt, MessageBoxButtons.YesNo, MessageBoxIcon.Warning));
			}
			return valid;
		}

		protected override bool OnOKClicked()
		{
			var result = ValidateData();
			if (result)
			{
				// Stores the combo value itself, so choosing the "current" value stores that
				// value, not the resolved directory name.
				mProject.FormatVersion = mFormatVersionCombo.Value as string;
			}
			return result;
		}

        protected override void OnClosing(CancelEventArgs e)
        {
            // Runs for every close, so the toolbar is re-enabled however the dialog ends.
            mProjectWindow.ToolbarManager.Enabled = true;
            base.OnClosing(e);
        }
	}
}
