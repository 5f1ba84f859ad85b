/*
 * Lets the user edit the active target's merge settings: an overall title, plus a tree of groups
 * and table-of-contents containers in which a single selected group's title and context are edited
 * through data binding. The constructor takes the settings object from the project window's active
 * target and hands the same object to the tree. The load handler then limits what can be edited
 * according to the target format's capabilities, and each tree selection rebinds the two group
 * editors. Nothing is written back until OK is clicked, when the title is copied into the settings
 * and the tree applies its pending changes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Resources;
using System.Windows.Forms;

using SyveTia.Common;
using SyveTia.Common.Windows;
using SyveTia.Common.Logging;
using SyveTia.Publish.Core;
using SyveTia.Publish.Core.Project;
using SyveTia.Publish.Core.Tasks;
using SyveTia.Publish.Core.Format;
using SyveTia.Publish.UserInterface.Controls;
using SyveTia.Publish.UserInterface.Resources;
using SyveTia.Publish.UserInterface.Properties;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinTree;

using uint16 = System.UInt16;

namespace SyveTia.Publish.UserInterface.Dialogs
{
	public class MergeSettingsForm : BaseDialog
	{
		/// <summary>
		/// Capability flags start true in the constructor and are replaced from the format in
		/// MergeSettingsForm_Load; the selection handler reads them to decide which editors and
		/// buttons to enable.
		/// </summary>
		private bool mSupportsContext;
		private bool mSupportsTocEntries;
		private bool mSupportsMergeTitle;
		private MergeSettings mMergeSettings;
		private FormatTarget mFormatTarget;
		private IProjectWindow mProjectWindow;

		private MergeTree mMergeTree;
		private UltraLabel ultraLabel1;
		private Infragistics.Win.Misc.UltraLabel ultraLabel3;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor mTitleEdit;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor mContextEdit;
		private Infragistics.Win.Misc.UltraButton mAddTOCButton;
		private Infragistics.Win.Misc.UltraButton mDeleteTOCButton;
		private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox1;
		private UltraTextEditor mGroupTitleTextEdit;
		private Infragistics.Win.Misc.UltraLabel ultraLabel2;
		private System.ComponentModel.IContainer components;

		public MergeSettingsForm(IProjectWindow projectWindow) : base()
		{
			InitializeComponent();
			// Runs after InitializeComponent so the buttons exist and the designer's container, if
			// any, can be reused.
			InitTOCButtonToolTips();

			mProjectWindow = projectWindow;
			mMergeSettings = projectWindow.ActiveTarget.FormatConfiguration.MergeSettings;
			mFormatTarget = projectWindow.ActiveTarget;

			mMergeTree.MergeSettings = this.mMergeSettings;
			mTitleEdit.Text = mMergeSettings.Title;
			// These defaults stay in force when the target has no format, because the load handler
			// then returns before reading capabilities.
			mSupportsContext = true;
			mSupportsTocEntries = true;
			mSupportsMergeTitle = true;

			Text = Strings.MergeSettings;
		}

		private void InitTOCButtonToolTips()
		{
			System.ComponentModel.ComponentResourceManager resources = new ComponentResourceManager(typeof(MergeSettingsForm));

			// A container is created when the designer made none, so the tooltip still has an
			// owner that Dispose releases with the form.
			if (components == null)
			{
				components = new Container();
			}

			System.Windows.Forms.ToolTip toolTip = new ToolTip(components);

			toolTip.SetToolTip(mAddTOCButton, GetStringWithFallback(resources, "mAddTOCButton.ToolTip", "Add new container"));
			toolTip.SetToolTip(mDeleteTOCButton, GetStringWithFallback(resources, "mDeleteTOCButton.ToolTip", "Delete selected container"));
		}

		/// <summary>
		/// Falls back both when the key yields null or empty text and when the resource set itself
		/// cannot be found; for example, a missing "mAddTOCButton.ToolTip" gives "Add new
		/// container".
		/// </summary>
		private static string GetStringWithFallback(System.ComponentModel.ComponentResourceManager resources, string key, string fallback)
		{
			try
			{
				string value = resources.GetString(key);

				return string.IsNullOrEmpty(value) ? fallback : value;
			}
			catch (MissingManifestResourceException)
			{
				return fallback;
			}
		}

		#region Component Designer Generated Code

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MergeSettingsForm));
            Infragistics.Win.UltraWinTree.Override _override1 = new Infragistics.Win.UltraWinTree.Override();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            this.mMergeTree = new global::SyveTia.Publish.UserInterface.Controls.MergeTree();
            this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel3 = new Infragistics.Win.Misc.UltraLabel();
            this.mTitleEdit = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.mContextEdit = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.mAddTOCButton = new Infragistics.Win.Misc.UltraButton();
            this.mDeleteTOCButton = new Infragistics.Win.Misc.UltraButton();
            this.ultraGroupBox1 = new Infragistics.Win.Misc.UltraGroupBox();
            this.mGroupTitleTextEdit = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.ultraLabel2 = new Infragistics.Win.Misc.UltraLabel();
            ((System.ComponentModel.ISupportInitialize)(this.mMergeTree)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mTitleEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mContextEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).BeginInit();
            this.ultraGroupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mGroupTitleTextEdit)).BeginInit();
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
            // mMergeTree
            // 
            this.mMergeTree.AllowDrop = true;
            resources.ApplyResources(this.mMergeTree, "mMergeTree");
            this.mMergeTree.HideSelection = false;
            this.mMergeTree.Name = "mMergeTree";
            _override1.NodeSpacingAfter = 1;
            _override1.NodeSpacingBefore = 1;
            _override1.SelectionType = Infragistics.Win.UltraWinTree.SelectType.Extended;
            this.mMergeTree.Override = _override1;
            this.mMergeTree.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.MergeTree_AfterSelect);
            // 
            // ultraLabel1
            // 
            resources.ApplyResources(appearance1, "appearance1");
            this.ultraLabel1.Appearance = appearance1;
            resources.ApplyResources(this.ultraLabel1, "ultraLabel1");
            this.ultraLabel1.Name = "ultraLabel1";
            // 
            // ultraLabel3
            // 
            resources.ApplyResources(this.ultraLabel3, "ultraLabel3");
            resources.ApplyResources(appearance2, "appearance2");
            this.ultraLabel3.Appearance = appearance2;
            this.ultraLabel3.Name = "ultraLabel3";
            // 
            // mTitleEdit
            // 
            resources.ApplyResources(this.mTitleEdit, "mTitleEdit");
            this.mTitleEdit.Name = "mTitleEdit";
            // 
            // mContextEdit
            // 
            resources.ApplyResources(this.mContextEdit, "mContextEdit");
            this.mContextEdit.Name = "mContextEdit";
            this.mContextEdit.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.EditControl_KeyPress);
            // 
            // mAddTOCButton
            // 
            resources.ApplyResources(this.mAddTOCButton, "mAddTOCButton");
            appearance3.Image = global::SyveTia.Publish.UserInterface.Properties.Resources.NewTOCEntrySmall;
            appearance3.ImageHAlign = Infragistics.Win.HAlign.Center;
            appearance3.ImageVAlign = Infragistics.Win.VAlign.Middle;
            this.mAddTOCButton.Appearance = appearance3;
            this.mAddTOCButton.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Button3D;
            this.mAddTOCButton.Name = "mAddTOCButton";
            this.mAddTOCButton.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.mAddTOCButton.Click += new System.EventHandler(this.Button_Click);
            // 
            // mDeleteTOCButton
            // 
            resources.ApplyResources(this.mDeleteTOCButton, "mDeleteTOCButton");
            appearance4.Image = ((object)(resources.GetObject("appearance4.Image")));
            appearance4.ImageHAlign = Infragistics.Win.HAlign.Center;
            appearance4.ImageVAlign = Infragistics.Win.VAlign.Middle;
            this.mDeleteTOCButton.Appearance = appearance4;
            this.mDeleteTOCButton.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Button3D;
            this.mDeleteTOCButton.Name = "mDeleteTOCButton";
            this.mDeleteTOCButton.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.mDeleteTOCButton.Click += new System.EventHandler(this.Button_Click);
            // 
            // ultraGroupBox1
            // 
            resources.ApplyResources(this.ultraGroupBox1, "ultraGroupBox1");
            this.ultraGroupBox1.Controls.Add(this.mMergeTree);
            this.ultraGroupBox1.Controls.Add(this.mContextEdit);
            this.ultraGroupBox1.Controls.Add(this.mAddTOCButton);
            this.ultraGroupBox1.Controls.Add(this.mDeleteTOCButton);
            this.ultraGroupBox1.Controls.Add(this.ultraLabel3);
            this.ultraGroupBox1.Controls.Add(this.mGroupTitleTextEdit);
            this.ultraGroupBox1.Controls.Add(this.ultraLabel2);
            this.ultraGroupBox1.Name = "ultraGroupBox1";
            // 
            // mGroupTitleTextEdit
            // 
            resources.ApplyResources(this.mGroupTitleTextEdit, "mGroupTitleTextEdit");
            this.mGroupTitleTextEdit.Name = "mGroupTitleTextEdit";
            // 
            // ultraLabel2
            // 
            resources.ApplyResources(this.ultraLabel2, "ultraLabel2");
            resources.ApplyResources(appearance5, "appearance5");
            this.ultraLabel2.Appearance = appearance5;
            this.ultraLabel2.Name = "ultraLabel2";
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.ultraGroupBox1);
            this.Controls.Add(this.mTitleEdit);
            this.Controls.Add(this.ultraLabel1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MergeSettingsForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.WindowKey = "MergeSettingForm";
            this.Load += new System.EventHandler(this.MergeSettingsForm_Load);
            this.Controls.SetChildIndex(this.ultraLabel1, 0);
            this.Controls.SetChildIndex(this.mCancelButton, 0);
            this.Controls.SetChildIndex(this.mOKButton, 0);
            this.Controls.SetChildIndex(this.mTitleEdit, 0);
            this.Controls.SetChildIndex(this.mHelpButton, 0);
            this.Controls.SetChildIndex(this.ultraGroupBox1, 0);
            ((System.ComponentModel.ISupportInitialize)(this.mMergeTree)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mTitleEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mContextEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).EndInit();
            this.ultraGroupBox1.ResumeLayout(false);
            this.ultraGroupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mGroupTitleTextEdit)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}

		#endregion

		protected override void OnLoad(EventArgs e)
		{
			// The tree is expanded before base.OnLoad raises Load, so it is already expanded when
			// MergeSettingsForm_Load adjusts the controls.
			mMergeTree.ExpandAll();

			base.OnLoad(e);
		}

		protected override bool OnOKClicked()
		{
			// Changes are applied only when validation passes; the base result is returned in both
			// cases.
			if (ValidateData())
			{
				ApplyData();
			}

			return base.OnOKClicked();
		}

		protected override void OnClosing(CancelEventArgs e)
		{
			((ProjectWindow)mProjectWindow).ToolbarManager.Enabled = true;

			base.OnClosing(e);
		}

		private bool ValidateData()
		{
			return true;
		}

		private void ApplyData()
		{
			// The title is stored first, then the tree pushes its pending node changes into the
			// same settings object.
			mMergeSettings.Title = mTitleEdit.Text;
			mMergeTree.ApplyChanges();
		}

		private void Button_Click(object sender, EventArgs e)
		{
			if (sender == mAddTOCButton)
			{
				mMergeTree.AddTOCNode();
			}
			else if (sender == mDeleteTOCButton)
			{
				mMergeTree.DeleteSelected();
			}
		}

		private void MergeTree_AfterSelect(object sender, SelectEventArgs e)
		{
			// Delete needs a non-empty selection that contains no group, and the format must
			// support TOC entries.
			bool isGroupSelected = mMergeTree.IsGroupSelected();
			
			mDeleteTOCButton.Enabled = !isGroupSelected && mSupportsTocEntries && mMergeTree.SelectedNodes.Count > 0;			

			// The bindings to the previously selected node are removed before the editors are
			// blanked.
			mContextEdit.DataBindings.Clear();
			mContextEdit.Text = string.Empty;
			mGroupTitleTextEdit.DataBindings.Clear();
			mGroupTitleTextEdit.Text = string.Empty;

			// Only a single selected group gets the editors; several selected nodes, or a
			// non-group selection, disable both editors.
			if (isGroupSelected && (mMergeTree.SelectedNodes.Count == 1))
			{
				GroupMergeNode node = mMergeTree.GetMergeNode(mMergeTree.SelectedNodes[0]) as GroupMergeNode;
				mGroupTitleTextEdit.Enabled = mSupportsMergeTitle;
				if (mSupportsMergeTitle)
				{
					mGroupTitleTextEdit.DataBindings.Add("Text", node, "Title");
				}

				mContextEdit.Enabled = mSupportsContext;
				// The cast with as can give null, in which case the context editor is enabled but
				// left unbound.
				if (mSupportsContext && node != null)
				{
					mContextEdit.DataBindings.Add("Text", node, "Context");
				}
			}
			else
			{
				mContextEdit.Enabled = false;
				mGroupTitleTextEdit.Enabled = false;
			}
		}

		protected override void HandleHelp(ISyveTiaHelp help, HelpEventArgs hevent)
		{
			ResourceUtil.DisplayDockableHelp((ProjectWindow)mProjectWindow, help, HelpTopics.MergeSettings);

			// Marks the request as handled once the dockable help topic has been shown.
			hevent.Handled = true;

			base.HandleHelp(help, hevent);
		}


        private void MergeSettingsForm_Load(object sender, EventArgs e)
		{
			IFormat format = mFormatTarget.Format;
			if (format == null)
			{
				// Without a format, the constructor's defaults remain and every control stays
				// enabled.
				return;
			}

			mSupportsMergeTitle = format.Capabilities.MergeTitle;
			this.mTitleEdit.Enabled = mSupportsMergeTitle;

			// This flag is not applied to a control here; it only takes effect at the next tree
			// selection.
			this.mSupportsContext = (format.Capabilities.MergeContext);

            mSupportsTocEntries = format.Capabilities.MergeTOCEntries;
			mAddTOCButton.Enabled = mSupportsTocEntries;

			// The tree's own enabled state depends only on the general Merge capability, apart
			// from the other three flags.
			this.mMergeTree.Enabled = format.Capabilities.Merge;
		}


        private void EditControl_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Disallow certain special characters. 
			//  1) Disallow special characters (with the exception of KeyChar 8, which is the backspace key)
			if (e.KeyChar != 8 && !char.IsDigit(e.KeyChar) && e.KeyChar != '_')
			{
				// Digits, underscore and ASCII letters pass. Anything else, such as '-' or a
				// non-ASCII letter whose lower case falls outside 'a' to 'z', is swallowed with a
				// beep.
				if (char.ToLower(e.KeyChar) < 'a' || char.ToLower(e.KeyChar) > 'z')
				{
					e.Handled = true;
					Sound.MessageBeep(Sound.MessageBeepType.IconHand);
				}
			}
		}
	}
}
