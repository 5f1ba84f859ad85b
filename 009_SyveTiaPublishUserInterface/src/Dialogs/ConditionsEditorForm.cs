/*
 * Hosts a tabbed editor for the active target's conditions and the project's cached expressions,
 * driven by a single ConditionsController. The project-window constructor builds the controls,
 * then gives the controller the conditions collection, the expressions and the conditions editor
 * as its first view. Switching tabs swaps the controller's view between the conditions and
 * expressions editors. OK validates the child controls and only then asks the controller to apply
 * its data. Closing re-enables the toolbar and saves the window position under the same key the
 * conditions tab uses.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTabControl;
using SyveTia.Common;
using SyveTia.Publish.Core.Project;
using SyveTia.Publish.UserInterface.Controllers;
using SyveTia.Publish.UserInterface.Controls;
using SyveTia.Publish.UserInterface.Resources;

namespace SyveTia.Publish.UserInterface.Dialogs
{
	/// <summary>
	/// Displays the Conditions Editor form
	/// </summary>
	[WindowSetting(WindowSettingKey)]
	public class ConditionsEditorForm : BaseDialog
	{
		#region Constants
		/// <summary>
		/// One key has three roles: the WindowSetting attribute, the WindowKey and saved position,
		/// and the key of the conditions tab that the tab-change handler matches.
		/// </summary>
		private const string WindowSettingKey = "Conditions";
		#endregion

		#region Fields
		private IProjectWindow mProjectWindow;

		private UltraTabControl mTabControl;
		private UltraTabPageControl mConditionsPage;
		private UltraTabPageControl mExpressionsPage;

		private ExpressionsEditor mExpressionsEditor;
		/// <summary>
		/// This is the page of a third tab that has no key and is hidden in InitializeComponent.
		/// </summary>
		private UltraTabPageControl ultraTabPageControl2;
		private UltraTabSharedControlsPage mSharedControlsPage;
		private ConditionsEditor mConditionsEditor;
      private ConditionsController mConditionsController;
		private ToolTip mToolTip;
		private IContainer components;

      #endregion

      #region Public interface

      // ************************* Properties **********************************//
      public string SelectedTab
      {
         get
         {
            // An empty string is returned when no tab is selected.
            string selectedTabKey = string.Empty;
            if (mTabControl.SelectedTab != null)
            {
               selectedTabKey = mTabControl.SelectedTab.Key;
            }
            return selectedTabKey;
         }
         set
         {
            // Keys not in the tab collection are ignored; a known key marks its tab both selected
            // and active.
            if (mTabControl.Tabs.IndexOf(value) >= 0)
            {
               UltraTab tab = mTabControl.Tabs[value];
               tab.Selected = true;
               tab.Active = true;
            }            
         }
      }

      //************************* Constructors ***********************************//       
		/// <summary>
		/// Initializes a new instance of the ConditionsEditorForm class.
		/// </summary>
		public ConditionsEditorForm()
		{
			// With this constructor the project window and the controller stay unset, and the
			// ConditionsEditor is built with a null project window.
			InitializeComponent();
		}

      /// <summary>
      /// Initializes a new instance of the ConditionsEditorForm class belonging
      /// to a parent
      /// </summary>
      /// <param name="projectWindow">The parent project window</param>
      public ConditionsEditorForm(IProjectWindow projectWindow)
      {
         // This must come before InitializeComponent, because InitializeComponent passes
         // mProjectWindow into the ConditionsEditor constructor.
         mProjectWindow = projectWindow;
         InitializeComponent();

         // Get Conditions from the project
         ConditionCollection conditions = ((Target)projectWindow.ActiveTarget).Configuration.Conditions;

         // Create controller and pass collections, editor view for Conditions Editor
         mConditionsController = new ConditionsController();
         // Conditions come from the active target's configuration, while expressions come from the
         // project cache rather than the target.
         mConditionsController.Collection = conditions;
         mConditionsController.Expressions = projectWindow.Project.GetCache().Expressions;
         // The conditions editor is the first view because the conditions tab is the first tab
         // added.
         mConditionsController.View = mConditionsEditor;

         // The title is set after InitializeComponent, so it replaces any text applied from
         // resources.
         this.Text = Strings.Conditions;
      }

      #endregion

		/// <summary>
		/// Cleans up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if (components != null)
					components.Dispose();

            // Clean up (sometimes the designer will still be running after 
            // this form is disposed, and it appears that when
            // disposing, the label tries to paint itself.
            if (mConditionsController != null)
               mConditionsController.Collection = null;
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConditionsEditorForm));
			Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinTabControl.UltraTab ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
			Infragistics.Win.UltraWinTabControl.UltraTab ultraTab3 = new Infragistics.Win.UltraWinTabControl.UltraTab();
			mConditionsPage = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
			mConditionsEditor = new SyveTia.Publish.UserInterface.Controls.ConditionsEditor(mProjectWindow);
			mExpressionsPage = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
			mExpressionsEditor = new SyveTia.Publish.UserInterface.Controls.ExpressionsEditor();
			ultraTabPageControl2 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
			mTabControl = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
			mSharedControlsPage = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
			mToolTip = new System.Windows.Forms.ToolTip(components);
			mConditionsPage.SuspendLayout();
			mExpressionsPage.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(mTabControl)).BeginInit();
			mTabControl.SuspendLayout();
			SuspendLayout();
			// 
			// mCancelButton
			// 
			mCancelButton.CausesValidation = false;
			resources.ApplyResources(mCancelButton, "mCancelButton");
			// 
			// mOKButton
			// 
			resources.ApplyResources(mOKButton, "mOKButton");
			// 
			// mHelpButton
			// 
			resources.ApplyResources(mHelpButton, "mHelpButton");
			// 
			// mConditionsPage
			// 
			mConditionsPage.Controls.Add(mConditionsEditor);
			resources.ApplyResources(mConditionsPage, "mConditionsPage");
			mConditionsPage.Name = "mConditionsPage";
			// 
			// mConditionsEditor
			// 
			resources.ApplyResources(mConditionsEditor, "mConditionsEditor");
			mConditionsEditor.Name = "mConditionsEditor";
			// 
			// mExpressionsPage
			// 
			mExpressionsPage.Controls.Add(mExpressionsEditor);
			resources.ApplyResources(mExpressionsPage, "mExpressionsPage");
			mExpressionsPage.Name = "mExpressionsPage";
			// 
			// mExpressionsEditor
			// 
			resources.ApplyResources(mExpressionsEditor, "mExpressionsEditor");
			mExpressionsEditor.BackColor = System.Drawing.SystemColors.ControlLightLight;
			mExpressionsEditor.Name = "mExpressionsEditor";
			// 
			// ultraTabPageControl2
			// 
			resources.ApplyResources(ultraTabPageControl2, "ultraTabPageControl2");
			ultraTabPageControl2.Name = "ultraTabPageControl2";
			// 
			// mTabControl
			// 
			resources.ApplyResources(mTabControl, "mTabControl");
			mTabControl.Controls.Add(mSharedControlsPage);
			mTabControl.Controls.Add(mConditionsPage);
			mTabControl.Controls.Add(mExpressionsPage);
			mTabControl.Controls.Add(ultraTabPageControl2);
			mTabControl.Name = "mTabControl";
			mTabControl.SharedControlsPage = mSharedControlsPage;
			mTabControl.TabPageMargins.Bottom = 0;
			mTabControl.TabPageMargins.Left = 0;
			mTabControl.TabPageMargins.Right = 0;
			mTabControl.TabPageMargins.Top = 0;
			appearance1.Image = resources.GetObject("appearance1.Image");
			appearance1.ImageHAlign = Infragistics.Win.HAlign.Center;
			appearance1.ImageVAlign = Infragistics.Win.VAlign.Middle;
			ultraTab1.Appearance = appearance1;
			ultraTab1.Key = WindowSettingKey;
			ultraTab1.TabPage = mConditionsPage;
			resources.ApplyResources(ultraTab1, "ultraTab1");
			ultraTab1.ForceApplyResources = "";
			ultraTab2.Key = "Expressions";
			ultraTab2.TabPage = mExpressionsPage;
			resources.ApplyResources(ultraTab2, "ultraTab2");
			ultraTab2.ForceApplyResources = "";
			ultraTab3.TabPage = ultraTabPageControl2;
			resources.ApplyResources(ultraTab3, "ultraTab3");
			ultraTab3.Visible = false;
			ultraTab3.ForceApplyResources = "";
			mTabControl.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab1,
            ultraTab2,
            ultraTab3});
			mTabControl.SelectedTabChanged += new Infragistics.Win.UltraWinTabControl.SelectedTabChangedEventHandler(mTabControl_SelectedTabChanged);
			// 
			// mSharedControlsPage
			// 
			resources.ApplyResources(mSharedControlsPage, "mSharedControlsPage");
			mSharedControlsPage.Name = "mSharedControlsPage";
			// 
			// $this
			// 
			resources.ApplyResources(this, "$this");
			Controls.Add(mTabControl);
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "ConditionsEditorForm";
			SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			WindowKey = WindowSettingKey;
			Controls.SetChildIndex(mHelpButton, 0);
			Controls.SetChildIndex(mOKButton, 0);
			Controls.SetChildIndex(mCancelButton, 0);
			Controls.SetChildIndex(mTabControl, 0);
			mConditionsPage.ResumeLayout(false);
			mExpressionsPage.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(mTabControl)).EndInit();
			mTabControl.ResumeLayout(false);
			ResumeLayout(false);

		}
		#endregion

		#region Base Dialog overrides

		protected override void HandleHelp(ISyveTiaHelp help, HelpEventArgs hevent)
		{
			// The help topic is shown and the event marked handled before the base HandleHelp
			// still runs.
			ResourceUtil.DisplayDockableHelp((ProjectWindow)mProjectWindow, help, SyveTia.Publish.Core.HelpTopics.Conditions);
			hevent.Handled = true;
			base.HandleHelp(help, hevent);
		}


		protected override void OnClosing(CancelEventArgs e)
		{
			((ProjectWindow)mProjectWindow).ToolbarManager.Enabled = true;
			// The position is saved under the same key that the WindowSetting attribute and
			// WindowKey use.
			SaveWindowPosition(WindowSettingKey);
			base.OnClosing(e);
		}

      ///<summary>
      /// Closes the dialog and applies changes
      ///</summary>
      protected override bool OnOKClicked()
		{
			// ValidateChildren raises Validating on the child controls. The Cancel button has
			// CausesValidation set to false, so only OK goes through this check. If any check
			// fails, false is returned and ApplyData is skipped.
			bool validated =  this.ValidateChildren();
         if (validated)
			{
            mConditionsController.ApplyData();
			}

         return validated;
      }
      #endregion
      
      #region Event handlers
      private void mTabControl_SelectedTabChanged(object sender, SelectedTabChangedEventArgs e)
		{
         // A tab whose key matches neither check leaves the controller's current view unchanged.
         if (e.Tab.Key == WindowSettingKey)
         {
            mConditionsController.View = mConditionsEditor;
         }
         
         if (e.Tab.Key == "Expressions")
         {
            mConditionsController.View = mExpressionsEditor;
         }
      }
		#endregion
	}
}
