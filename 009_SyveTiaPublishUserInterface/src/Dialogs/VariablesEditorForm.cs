/*
 * Edits the variables of the active target's configuration in a single-tab dialog. The
 * project-window constructor connects a VariablesController between the VariablesEditor view and
 * the configuration's Variables collection. Edits are applied only when OK passes child
 * validation. Closing re-enables the project window toolbar and saves the window position under
 * "Variables", and disposing detaches the controller from the collection.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinTabControl;

using SyveTia.Publish.Core;
using SyveTia.Common;
using SyveTia.Publish.Core.Project;
using SyveTia.Publish.UserInterface.Controllers;
using SyveTia.Publish.UserInterface.Controls;
using SyveTia.Publish.UserInterface.Resources;

namespace SyveTia.Publish.UserInterface.Dialogs
{
	/// <summary>
	/// Summary description for VariablesEditorForm.
	/// </summary>
	public class VariablesEditorForm : BaseDialog
	{
		private VariablesController mVariablesController;
		private IProjectWindow mProjectWindow;
		private const string WindowSettingKey = "Variables";

		private UltraTabControl mTabControl;
		private UltraTabPageControl mVariablesPage;
		private UltraTabSharedControlsPage mSharedControlsPage;
		private SyveTia.Publish.UserInterface.Controls.VariablesEditor mVariablesEditor;
		private System.Windows.Forms.ToolTip mToolTip;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Returns an empty string when no tab is selected. Setting a key that is not in the tab
		/// collection is ignored: "Variables" selects and activates the one tab, while any other
		/// key leaves the selection unchanged.
		/// </summary>
		public string SelectedTab
		{
			get
			{
				string tabKey = string.Empty;
				if( this.mTabControl.SelectedTab != null)
				{
					tabKey = this.mTabControl.SelectedTab.Key;
				}
				return tabKey;
			}
			set
			{
				if( this.mTabControl.Tabs.IndexOf( value ) >= 0 )
				{
					UltraTab selectedTab = this.mTabControl.Tabs[ value ];
					selectedTab.Selected = true;
					selectedTab.Active = true;
				}
			}
		}

		public VariablesEditorForm()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		public VariablesEditorForm(  IProjectWindow projectWindow ) : this()
		{
			// ActiveTarget is cast to Target to reach the Configuration whose Variables the
			// controller edits.
			Configuration config = ((Target)projectWindow.ActiveTarget).Configuration;

			mVariablesController = new VariablesController();
			mVariablesController.View = mVariablesEditor;
			mVariablesController.Collection = config.Variables;

			mProjectWindow = projectWindow;

			this.Text = Strings.Variables;
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}

				// break bindings to model
				mVariablesController.Collection = null;
				mProjectWindow = null;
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VariablesEditorForm));
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            this.mVariablesPage = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.mVariablesEditor = new SyveTia.Publish.UserInterface.Controls.VariablesEditor();
            this.mTabControl = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
            this.mSharedControlsPage = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this.mToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.mVariablesPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mTabControl)).BeginInit();
            this.mTabControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // mCancelButton
            // 
            this.mCancelButton.CausesValidation = false;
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
            // mVariablesPage
            // 
            this.mVariablesPage.Controls.Add(this.mVariablesEditor);
            resources.ApplyResources(this.mVariablesPage, "mVariablesPage");
            this.mVariablesPage.Name = "mVariablesPage";
            // 
            // mVariablesEditor
            // 
            resources.ApplyResources(this.mVariablesEditor, "mVariablesEditor");
            this.mVariablesEditor.Name = "mVariablesEditor";
            // 
            // mTabControl
            // 
            resources.ApplyResources(this.mTabControl, "mTabControl");
            this.mTabControl.Controls.Add(this.mSharedControlsPage);
            this.mTabControl.Controls.Add(this.mVariablesPage);
            this.mTabControl.Name = "mTabControl";
            this.mTabControl.SharedControlsPage = this.mSharedControlsPage;
            this.mTabControl.TabPageMargins.Bottom = 0;
            this.mTabControl.TabPageMargins.Left = 0;
            this.mTabControl.TabPageMargins.Right = 0;
            this.mTabControl.TabPageMargins.Top = 0;
            appearance1.Image = resources.GetObject("appearance1.Image");
            appearance1.ImageHAlign = Infragistics.Win.HAlign.Left;
            appearance1.ImageVAlign = Infragistics.Win.VAlign.Middle;
            ultraTab1.Appearance = appearance1;
            ultraTab1.Key = "Variables";
            ultraTab1.TabPage = this.mVariablesPage;
            resources.ApplyResources(ultraTab1, "ultraTab1");
            ultraTab1.ForceApplyResources = "";
            this.mTabControl.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab1});
            // 
            // mSharedControlsPage
            // 
            resources.ApplyResources(this.mSharedControlsPage, "mSharedControlsPage");
            this.mSharedControlsPage.Name = "mSharedControlsPage";
            // 
            // VariablesEditorForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.mTabControl);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "VariablesEditorForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.WindowKey = "Variables";
            this.Controls.SetChildIndex(this.mHelpButton, 0);
            this.Controls.SetChildIndex(this.mOKButton, 0);
            this.Controls.SetChildIndex(this.mCancelButton, 0);
            this.Controls.SetChildIndex(this.mTabControl, 0);
            this.mVariablesPage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.mTabControl)).EndInit();
            this.mTabControl.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Marks the request as handled after showing the Variables topic docked in the project
		/// window, then lets the base dialog run.
		/// </summary>
		protected override void HandleHelp( ISyveTiaHelp help, HelpEventArgs hevent )
		{
			ResourceUtil.DisplayDockableHelp( (ProjectWindow)mProjectWindow, help, HelpTopics.Variables );
			hevent.Handled = true;
			
			base.HandleHelp (help, hevent);
		}

		/// <summary>
		/// Runs on every close, whether by OK, Cancel or the window frame, so the toolbar is
		/// re-enabled and the position saved on each path.
		/// </summary>
		protected override void OnClosing(CancelEventArgs e)
		{
			// Re-enable the the project window
			((ProjectWindow)mProjectWindow).ToolbarManager.Enabled = true;

			// Save the window size so it can be restored later.
			SaveWindowPosition(WindowSettingKey);
			base.OnClosing(e);
		}

		protected override bool OnOKClicked()
		{
			// ApplyData writes the edits back only when every child control validates; the same
			// flag is returned to the base dialog.
			bool validated = this.ValidateChildren();
			if( validated )
			{
				mVariablesController.ApplyData();
			}
			return validated;
		}

	}
}
