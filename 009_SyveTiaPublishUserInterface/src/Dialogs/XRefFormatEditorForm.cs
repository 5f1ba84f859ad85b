/*
 * Shows one cross-reference editor for each tool adapter and output variant, chosen from a
 * drop-down list that drives a wizard-style tab control. On load, each tool name from ToolFactory
 * yields two entries, the plain name and the name followed by " (PDF)". Each entry gets a tab
 * holding an XRefEditor built with the same adapter info. The list then restores the last selected
 * index from GUI preferences. Changing the selection stores the index and selects the tab whose
 * key equals the entry text; OK applies changes in every tab's editor, and closing re-enables the
 * toolbar.
 */
using System;
using System.Windows.Forms;
using Infragistics.Win.UltraWinEditors;
using SyveTia.Common;
using SyveTia.Publish.UserInterface.Controls;
using SyveTia.Publish.UserInterface.Resources;
using SyveTia.Tools;

namespace SyveTia.Publish.UserInterface.Dialogs
{
   /// <summary>
	/// This dialog displays the cross reference format editor
	/// </summary>
	[WindowSetting("XRefFormatForm")]
	public class XRefFormatEditorForm : BaseDialog
	{
		private Infragistics.Win.Misc.UltraLabel ultraLabel1;
		private UltraComboEditor mAdaptersCombo;
		private Infragistics.Win.UltraWinTabControl.UltraTabControl mTabControl;
		private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
		private IProjectWindow mProjectWindow;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Constructor
		/// </summary>
		public XRefFormatEditorForm()
		{
         // This call is required by the Windows Form Designer.
         InitializeComponent();
         // The title is set after InitializeComponent, so it replaces any text applied from
         // resources.
         this.Text = Strings.XRefsEditor;
      }
      
      /// <summary>
      /// Constructor 
      /// </summary>
      /// <param name="projectWindow">The MDI Project Window</param>
      public XRefFormatEditorForm(IProjectWindow projectWindow) : this()
      {
         // This is set after this() has run InitializeComponent; AddTab later reads ActiveTarget
         // from it during OnLoad.
         mProjectWindow = projectWindow;
      }

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(XRefFormatEditorForm));
      Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
      this.mAdaptersCombo = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
      this.mTabControl = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
      this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
      this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
      ((System.ComponentModel.ISupportInitialize)(this.mAdaptersCombo)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.mTabControl)).BeginInit();
      this.mTabControl.SuspendLayout();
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
      // mAdaptersCombo
      // 
      resources.ApplyResources(this.mAdaptersCombo, "mAdaptersCombo");
      this.mAdaptersCombo.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
      this.mAdaptersCombo.Name = "mAdaptersCombo";
      this.mAdaptersCombo.ValueChanged += new System.EventHandler(this.AdaptersCombo_ValueChanged);
      // 
      // mTabControl
      // 
      resources.ApplyResources(this.mTabControl, "mTabControl");
      this.mTabControl.Controls.Add(this.ultraTabSharedControlsPage1);
      this.mTabControl.Name = "mTabControl";
      this.mTabControl.SharedControlsPage = this.ultraTabSharedControlsPage1;
      this.mTabControl.Style = Infragistics.Win.UltraWinTabControl.UltraTabControlStyle.Wizard;
      // 
      // ultraTabSharedControlsPage1
      // 
      resources.ApplyResources(this.ultraTabSharedControlsPage1, "ultraTabSharedControlsPage1");
      this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
      // 
      // ultraLabel1
      // 
      resources.ApplyResources(this.ultraLabel1, "ultraLabel1");
      resources.ApplyResources(appearance1, "appearance1");
      this.ultraLabel1.Appearance = appearance1;
      this.ultraLabel1.Name = "ultraLabel1";
      // 
      // XRefFormatEditorForm
      // 
      this.AcceptButton = null;
      resources.ApplyResources(this, "$this");
      this.Controls.Add(this.mTabControl);
      this.Controls.Add(this.mAdaptersCombo);
      this.Controls.Add(this.ultraLabel1);
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "XRefFormatEditorForm";
      this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
      this.WindowKey = "XRefFormatForm";
      this.Controls.SetChildIndex(this.ultraLabel1, 0);
      this.Controls.SetChildIndex(this.mHelpButton, 0);
      this.Controls.SetChildIndex(this.mAdaptersCombo, 0);
      this.Controls.SetChildIndex(this.mTabControl, 0);
      this.Controls.SetChildIndex(this.mOKButton, 0);
      this.Controls.SetChildIndex(this.mCancelButton, 0);
      ((System.ComponentModel.ISupportInitialize)(this.mAdaptersCombo)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.mTabControl)).EndInit();
      this.mTabControl.ResumeLayout(false);
      this.ResumeLayout(false);
      this.PerformLayout();

		}
      
		#endregion

		#region Base Dialog overrides
		protected override void HandleHelp(ISyveTiaHelp help, HelpEventArgs hevent)
		{
			ResourceUtil.DisplayDockableHelp((ProjectWindow)mProjectWindow, help, SyveTia.Publish.Core.HelpTopics.CrossReference);
			hevent.Handled = true;
			base.HandleHelp(help, hevent);
		}

      protected override void OnLoad(EventArgs e)
      {
         // In design mode no tools are queried and no tabs are built.
         if (!this.DesignMode)
         {            
            ToolFactory factory = ToolFactory.Instance;
            foreach (string toolName in factory.GetToolNames())
            {
               ToolAdapterInfo adapterInfo = factory.GetAdapterInfo(toolName);
               // Each list item's text is also its tab's key, which lets
               // AdaptersCombo_ValueChanged find the tab by text. For example, a tool named Foo
               // yields items Foo and Foo (PDF) at consecutive indexes.
               mAdaptersCombo.Items.Add(toolName).Tag = adapterInfo;
               AddTab(adapterInfo, toolName);

               string name = String.Format("{0} (PDF)", toolName);
               mAdaptersCombo.Items.Add(name).Tag = adapterInfo;
               AddTab(adapterInfo, name);
            }
            
            if (mAdaptersCombo.Items.Count > 0)
            {
               // A saved index outside the list falls back to 0: with 4 items, a saved 7 becomes
               // 0. Setting SelectedIndex raises ValueChanged, which selects the tab and writes
               // the index back.
               int adapterToShow = GuiPreferences.Preferences.GetProperty("XRefLastSelectedAdapter", 0);
               if (adapterToShow < 0 || adapterToShow >= mAdaptersCombo.Items.Count)
               {
                  adapterToShow = 0;
               }
               mAdaptersCombo.SelectedIndex = adapterToShow;
            }            
         }
         base.OnLoad(e);
      }

      #endregion
      
      private void AdaptersCombo_ValueChanged(object sender, EventArgs e)
      {
         // The index is stored on every change, including the one made during OnLoad.
         GuiPreferences.Preferences.SetProperty("XRefLastSelectedAdapter", mAdaptersCombo.SelectedIndex);
         mTabControl.Tabs[mAdaptersCombo.Text].Selected = true;
      }

      private bool AddTab(ToolAdapterInfo adapterInfo, string storeAs)
      {
         // The storeAs name is what separates the PDF variant from the plain entry, since both
         // share the same adapter info.
         XRefEditor editor = new XRefEditor(mProjectWindow.ActiveTarget, adapterInfo, storeAs); 
         if (editor != null)
         {
            editor.Dock = DockStyle.Fill;

            Infragistics.Win.UltraWinTabControl.UltraTab tab = mTabControl.Tabs.Add(storeAs);            
            tab.TabPage.Controls.Add(editor);
            tab.Tag = editor;
         }
         return editor != null;
      }

      protected override bool OnOKClicked()
      {
         // Every tab's editor applies its changes, not only the visible one, and tabs without an
         // XRefEditor in their Tag are skipped; the dialog then reports success.
         foreach (Infragistics.Win.UltraWinTabControl.UltraTab tab in mTabControl.Tabs)
         {
            XRefEditor editor = tab.Tag as XRefEditor;
            if (editor != null)
            {
               editor.ApplyChanges();
            }
         }
         
         return true;
      }

      /// <summary>
      /// This runs on every close, whether by OK, Cancel or the close box, so the project window's
      /// toolbar is re-enabled each time.
      /// </summary>
      protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
      {
         ((ProjectWindow)mProjectWindow).ToolbarManager.Enabled = true;
         base.OnClosing(e);
      }
   }
}
