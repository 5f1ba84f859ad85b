/*
 * A two-page wizard dialog for creating a new project. The first page collects the project name,
 * folder, target name and output format. The second page collects an optional list of source
 * documents. Every Next press goes through ButtonClick, which runs ValidateInfo; only a fully
 * valid form advances a page or, on the last page, runs OnLasPage to create, save and scan the
 * project. GetPath builds the project file path from the name and folder, and both the existence
 * check and project creation use it. GuiPreferences remembers the last project folder, document
 * folder and filter between uses.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using IO=System.IO;

using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinTabControl;

using SyveTia.Common;
using SyveTia.Common.Windows;
using SyveTia.Common.WinUI;
using SyveTia.Common.Collections;
using SyveTia.Common.Logging;

using ResourcesStrings = SyveTia.Publisher.Resources.SpecialStrings;
using SyveTia.Publish.UserInterface.Resources;
using WWR=SyveTia.Publish.UserInterface.Resources.Strings;
using SyveTia.Publish.Core;
using SyveTia.Publish.Core.Format;
using SyveTia.Publish.Core.Project;
using SyveTia.Publish.Core.Project.Documents;
using SyveTia.Publish.Core.Tasks;
using SyveTia.Publish.UserInterface;
using SyveTia.Publish.UserInterface.Dialogs;
using SyveTia.Publish.UserInterface.Controls;
using PublishDialogs = SyveTia.Publish.UserInterface.Dialogs;
using SyveTia.Tools;

using Infragistics.Win.UltraWinTree;

namespace SyveTia.Publisher.UserInterface.Dialogs
{
    /// <summary>
    /// Summary description for NewProjectForm.
    /// </summary>
    public class NewProjectForm : SyveTia.Publish.UserInterface.Dialogs.BaseWindow
    {
        private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox1;
        private Infragistics.Win.Misc.UltraLabel mProjectNameLabel;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor mProjectNameTextEdit;
        private Infragistics.Win.Misc.UltraButton mCancelButton;
        private SyveTia.Common.InfragisticsNA.Controls.PathEditControl mPathControl;
        private Infragistics.Win.Misc.UltraLabel mLocationLabel;
        private Infragistics.Win.Misc.UltraLabel mNewProjectLabel;
        private SyveTia.Publish.UserInterface.Controls.FormatsCombo mFormatCombo;
        protected Infragistics.Win.Misc.UltraButton mHelpButton;
        private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl1;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl2;
        private Infragistics.Win.Misc.UltraButton mNextButton;
        private Infragistics.Win.Misc.UltraButton mBackButton;
        private Infragistics.Win.UltraWinTree.UltraTree mFileTree;
        private Infragistics.Win.Misc.UltraButton mAddFilesButton;
        private Infragistics.Win.Misc.UltraButton mRemoveFilesButton;
        private Infragistics.Win.Misc.UltraLabel mSourceDocumentsLabel;
        private Infragistics.Win.UltraWinTabControl.UltraTabControl mTabControl;
        private System.Windows.Forms.ErrorProvider mErrorProvider;
        private Infragistics.Win.Misc.UltraLabel mFormatLabel;
        private Infragistics.Win.Misc.UltraLabel mTargetNameLabel;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor mTargetNameTextEdit;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Window the dialog belongs to; help is docked in it and OnClosing re-enables its toolbar
        /// manager, so it must not be null by the time the form closes.
        /// </summary>
        private ProjectWindow mProjectWindow = null;

        public string FilePath
        {
            get
            {
                // The getter returns GetPath's result, which nests a folder named after the
                // project, so it does not return the string last given to the setter.
                return this.GetPath();
            }
            set
            {
                // The setter splits a full path: its directory goes to the location control and
                // its last segment becomes the project name text.
                mPathControl.Path = FileUtil.GetDirectoryName(value);
                mProjectNameTextEdit.Text = IO.Path.GetFileName(value);
            }
        }

        public string TargetName
        {
            get { return mTargetNameTextEdit.Text; }
        }

        public SyveTia.Publish.Core.Format.FormatInfo FormatInfo
        {
            get { return mFormatCombo.FormatInfo; }
        }

        public string[] Files
        {
            get
            {
                // One entry per top-level tree node, in tree order; an empty tree yields an empty
                // array, and each read builds a new array.
                String[] files = new string[mFileTree.Nodes.Count];
                for (int i = 0; i < mFileTree.Nodes.Count; ++i)
                {
                    files[i] = mFileTree.Nodes[i].Text;
                }

                return files;
            }
        }

        private bool OnLastPage
        {
            // True when the selected tab is the last visible one; with the two tabs built in
            // InitializeComponent, that is visible index 1.
            get { return mTabControl.SelectedTab.VisibleIndex == mTabControl.VisibleTabs.Count - 1; }
        }

        private bool OnFirstPage
        {
            get { return mTabControl.SelectedTab.VisibleIndex == 0; }
        }

        public NewProjectForm(ProjectWindow projectWindow)
        {
            // Stored before InitializeComponent so that handlers wired there can reach the window.
            mProjectWindow = projectWindow;
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent(); 
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Only a managed dispose releases the designer container, which owns the error
            // provider.
            if( disposing )
            {
                if( components != null )
                    components.Dispose();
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
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewProjectForm));
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTree.Override _nodeDialogOverride = new Infragistics.Win.UltraWinTree.Override();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            this.ultraTabPageControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.mTargetNameLabel = new Infragistics.Win.Misc.UltraLabel();
            this.mTargetNameTextEdit = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.mFormatLabel = new Infragistics.Win.Misc.UltraLabel();
            this.mProjectNameTextEdit = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.mProjectNameLabel = new Infragistics.Win.Misc.UltraLabel();
            this.mPathControl = new SyveTia.Common.InfragisticsNA.Controls.PathEditControl();
            this.mFormatCombo = new SyveTia.Publish.UserInterface.Controls.FormatsCombo();
            this.mLocationLabel = new Infragistics.Win.Misc.UltraLabel();
            this.ultraTabPageControl2 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.mSourceDocumentsLabel = new Infragistics.Win.Misc.UltraLabel();
            this.mAddFilesButton = new Infragistics.Win.Misc.UltraButton();
            this.mFileTree = new Infragistics.Win.UltraWinTree.UltraTree();
            this.mRemoveFilesButton = new Infragistics.Win.Misc.UltraButton();
            this.ultraGroupBox1 = new Infragistics.Win.Misc.UltraGroupBox();
            this.mTabControl = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
            this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this.mHelpButton = new Infragistics.Win.Misc.UltraButton();
            this.mNewProjectLabel = new Infragistics.Win.Misc.UltraLabel();
            this.mCancelButton = new Infragistics.Win.Misc.UltraButton();
            this.mNextButton = new Infragistics.Win.Misc.UltraButton();
            this.mBackButton = new Infragistics.Win.Misc.UltraButton();
            this.mErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.ultraTabPageControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mTargetNameTextEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mProjectNameTextEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mFormatCombo)).BeginInit();
            this.ultraTabPageControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mFileTree)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).BeginInit();
            this.ultraGroupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mTabControl)).BeginInit();
            this.mTabControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mErrorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // ultraTabPageControl1
            // 
            this.ultraTabPageControl1.Controls.Add(this.mTargetNameLabel);
            this.ultraTabPageControl1.Controls.Add(this.mTargetNameTextEdit);
            this.ultraTabPageControl1.Controls.Add(this.mFormatLabel);
            this.ultraTabPageControl1.Controls.Add(this.mProjectNameTextEdit);
            this.ultraTabPageControl1.Controls.Add(this.mProjectNameLabel);
            this.ultraTabPageControl1.Controls.Add(this.mPathControl);
            this.ultraTabPageControl1.Controls.Add(this.mFormatCombo);
            this.ultraTabPageControl1.Controls.Add(this.mLocationLabel);
            resources.ApplyResources(this.ultraTabPageControl1, "ultraTabPageControl1");
            this.ultraTabPageControl1.Name = "ultraTabPageControl1";
            // 
            // mTargetNameLabel
            // 
            appearance1.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance1.BackColor2 = System.Drawing.SystemColors.Control;
            resources.ApplyResources(appearance1, "appearance1");
            this.mTargetNameLabel.Appearance = appearance1;
            resources.ApplyResources(this.mTargetNameLabel, "mTargetNameLabel");
            this.mTargetNameLabel.Name = "mTargetNameLabel";
            // 
            // mTargetNameTextEdit
            // 
            this.mTargetNameTextEdit.AlwaysInEditMode = true;
            resources.ApplyResources(this.mTargetNameTextEdit, "mTargetNameTextEdit");
            this.mTargetNameTextEdit.Name = "mTargetNameTextEdit";
            // 
            // mFormatLabel
            // 
            appearance2.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance2.BackColor2 = System.Drawing.SystemColors.Control;
            resources.ApplyResources(appearance2, "appearance2");
            this.mFormatLabel.Appearance = appearance2;
            resources.ApplyResources(this.mFormatLabel, "mFormatLabel");
            this.mFormatLabel.Name = "mFormatLabel";
            // 
            // mProjectNameTextEdit
            // 
            this.mProjectNameTextEdit.AlwaysInEditMode = true;
            resources.ApplyResources(this.mProjectNameTextEdit, "mProjectNameTextEdit");
            this.mProjectNameTextEdit.Name = "mProjectNameTextEdit";
            this.mProjectNameTextEdit.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ProjectName_KeyPress);
            // 
            // mProjectNameLabel
            // 
            appearance3.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance3.BackColor2 = System.Drawing.SystemColors.Control;
            resources.ApplyResources(appearance3, "appearance3");
            this.mProjectNameLabel.Appearance = appearance3;
            resources.ApplyResources(this.mProjectNameLabel, "mProjectNameLabel");
            this.mProjectNameLabel.Name = "mProjectNameLabel";
            // 
            // mPathControl
            // 
            resources.ApplyResources(this.mPathControl, "mPathControl");
            this.mPathControl.BackColor = System.Drawing.Color.Transparent;
            this.mPathControl.BrowseButtonStyle = Infragistics.Win.UIElementButtonStyle.Flat;
            this.mPathControl.Name = "mPathControl";
            appearance4.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.mPathControl.TextControlAppearance = appearance4;
            this.mPathControl.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            // 
            // mFormatCombo
            // 
            this.mFormatCombo.AlwaysInEditMode = true;
            appearance5.BackColor = System.Drawing.Color.White;
            this.mFormatCombo.Appearance = appearance5;
            this.mFormatCombo.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.mFormatCombo, "mFormatCombo");
            this.mFormatCombo.Name = "mFormatCombo";
            this.mFormatCombo.ReadOnly = true;
            // 
            // mLocationLabel
            // 
            appearance6.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance6.BackColor2 = System.Drawing.SystemColors.Control;
            resources.ApplyResources(appearance6, "appearance6");
            this.mLocationLabel.Appearance = appearance6;
            resources.ApplyResources(this.mLocationLabel, "mLocationLabel");
            this.mLocationLabel.Name = "mLocationLabel";
            // 
            // ultraTabPageControl2
            // 
            this.ultraTabPageControl2.Controls.Add(this.mSourceDocumentsLabel);
            this.ultraTabPageControl2.Controls.Add(this.mAddFilesButton);
            this.ultraTabPageControl2.Controls.Add(this.mFileTree);
            this.ultraTabPageControl2.Controls.Add(this.mRemoveFilesButton);
            resources.ApplyResources(this.ultraTabPageControl2, "ultraTabPageControl2");
            this.ultraTabPageControl2.Name = "ultraTabPageControl2";
            // 
            // mSourceDocumentsLabel
            // 
            resources.ApplyResources(appearance7, "appearance7");
            this.mSourceDocumentsLabel.Appearance = appearance7;
            this.mSourceDocumentsLabel.BackColorInternal = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.mSourceDocumentsLabel, "mSourceDocumentsLabel");
            this.mSourceDocumentsLabel.Name = "mSourceDocumentsLabel";
            // 
            // mAddFilesButton
            // 
            resources.ApplyResources(this.mAddFilesButton, "mAddFilesButton");
            this.mAddFilesButton.Name = "mAddFilesButton";
            this.mAddFilesButton.Click += new System.EventHandler(this.ButtonClick);
            // 
            // mFileTree
            // 
            appearance8.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.mFileTree.Appearance = appearance8;
            resources.ApplyResources(this.mFileTree, "mFileTree");
            this.mFileTree.Name = "mFileTree";
            _nodeDialogOverride.AllowDelete = Infragistics.Win.DefaultableBoolean.True;
            _nodeDialogOverride.NodeDoubleClickAction = Infragistics.Win.UltraWinTree.NodeDoubleClickAction.ToggleExpansion;
            _nodeDialogOverride.NodeSpacingAfter = 2;
            _nodeDialogOverride.SelectionType = Infragistics.Win.UltraWinTree.SelectType.Single;
            this.mFileTree.Override = _nodeDialogOverride;
            this.mFileTree.ShowRootLines = false;
            this.mFileTree.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.FileTree_AfterSelect);
            this.mFileTree.BeforeDelete += new Infragistics.Win.UltraWinTree.BeforeNodeDeleteChangedEventHandler(this.FileTree_BeforeDelete);
            // 
            // mRemoveFilesButton
            // 
            resources.ApplyResources(this.mRemoveFilesButton, "mRemoveFilesButton");
            this.mRemoveFilesButton.Name = "mRemoveFilesButton";
            this.mRemoveFilesButton.Click += new System.EventHandler(this.ButtonClick);
            // 
            // ultraGroupBox1
            // 
            appearance9.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance9.BackColor2 = System.Drawing.SystemColors.Control;
            this.ultraGroupBox1.Appearance = appearance9;
            this.ultraGroupBox1.BorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.IDE;
            this.ultraGroupBox1.Controls.Add(this.mTabControl);
            this.ultraGroupBox1.Controls.Add(this.mHelpButton);
            this.ultraGroupBox1.Controls.Add(this.mNewProjectLabel);
            this.ultraGroupBox1.Controls.Add(this.mCancelButton);
            this.ultraGroupBox1.Controls.Add(this.mNextButton);
            this.ultraGroupBox1.Controls.Add(this.mBackButton);
            resources.ApplyResources(this.ultraGroupBox1, "ultraGroupBox1");
            this.ultraGroupBox1.Name = "ultraGroupBox1";
            // 
            // mTabControl
            // 
            appearance10.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance10.BackColor2 = System.Drawing.SystemColors.Control;
            this.mTabControl.Appearance = appearance10;
            this.mTabControl.Controls.Add(this.ultraTabSharedControlsPage1);
            this.mTabControl.Controls.Add(this.ultraTabPageControl1);
            this.mTabControl.Controls.Add(this.ultraTabPageControl2);
            resources.ApplyResources(this.mTabControl, "mTabControl");
            this.mTabControl.Name = "mTabControl";
            this.mTabControl.SharedControlsPage = this.ultraTabSharedControlsPage1;
            this.mTabControl.Style = Infragistics.Win.UltraWinTabControl.UltraTabControlStyle.VisualStudio2003;
            ultraTab1.TabPage = this.ultraTabPageControl1;
            resources.ApplyResources(ultraTab1, "ultraTab1");
            ultraTab1.ForceApplyResources = "";
            ultraTab2.TabPage = this.ultraTabPageControl2;
            resources.ApplyResources(ultraTab2, "ultraTab2");
            ultraTab2.ForceApplyResources = "";
            this.mTabControl.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab1,
            ultraTab2});
            this.mTabControl.TabStop = false;
            // 
            // ultraTabSharedControlsPage1
            // 
            resources.ApplyResources(this.ultraTabSharedControlsPage1, "ultraTabSharedControlsPage1");
            this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
            // 
            // mHelpButton
            // 
            resources.ApplyResources(this.mHelpButton, "mHelpButton");
            appearance11.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance11.BackColor2 = System.Drawing.SystemColors.Control;
            appearance11.Image = resources.GetObject("appearance11.Image");
            appearance11.ImageHAlign = Infragistics.Win.HAlign.Center;
            appearance11.ImageVAlign = Infragistics.Win.VAlign.Middle;
            this.mHelpButton.Appearance = appearance11;
            this.mHelpButton.BackColorInternal = System.Drawing.Color.Transparent;
            this.mHelpButton.ButtonStyle = Infragistics.Win.UIElementButtonStyle.ButtonSoft;
            this.mHelpButton.Name = "mHelpButton";
            this.mHelpButton.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.mHelpButton.Click += new System.EventHandler(this.ButtonClick);
            // 
            // mNewProjectLabel
            // 
            appearance12.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance12.BackColor2 = System.Drawing.SystemColors.Control;
            appearance12.FontData.Name = resources.GetString("resource.Name");
            appearance12.FontData.SizeInPoints = ((float)(resources.GetObject("resource.SizeInPoints")));
            appearance12.Image = resources.GetObject("appearance12.Image");
            resources.ApplyResources(appearance12, "appearance12");
            this.mNewProjectLabel.Appearance = appearance12;
            this.mNewProjectLabel.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.None;
            this.mNewProjectLabel.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.Etched;
            resources.ApplyResources(this.mNewProjectLabel, "mNewProjectLabel");
            this.mNewProjectLabel.Name = "mNewProjectLabel";
            this.mNewProjectLabel.Padding = new System.Drawing.Size(4, 0);
            // 
            // mCancelButton
            // 
            resources.ApplyResources(this.mCancelButton, "mCancelButton");
            this.mCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.mCancelButton.Name = "mCancelButton";
            this.mCancelButton.Click += new System.EventHandler(this.ButtonClick);
            // 
            // mNextButton
            // 
            resources.ApplyResources(this.mNextButton, "mNextButton");
            this.mNextButton.Name = "mNextButton";
            this.mNextButton.Click += new System.EventHandler(this.ButtonClick);
            // 
            // mBackButton
            // 
            resources.ApplyResources(this.mBackButton, "mBackButton");
            this.mBackButton.Name = "mBackButton";
            this.mBackButton.Click += new System.EventHandler(this.ButtonClick);
            // 
            // mErrorProvider
            // 
            this.mErrorProvider.ContainerControl = this;
            // 
            // NewProjectForm
            // 
            this.AcceptButton = this.mNextButton;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.mCancelButton;
            this.Controls.Add(this.ultraGroupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NewProjectForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.NewProjectForm_Load);
            this.ultraTabPageControl1.ResumeLayout(false);
            this.ultraTabPageControl1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mTargetNameTextEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mProjectNameTextEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mFormatCombo)).EndInit();
            this.ultraTabPageControl2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.mFileTree)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).EndInit();
            this.ultraGroupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.mTabControl)).EndInit();
            this.mTabControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.mErrorProvider)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        protected override void HandleHelp(ISyveTiaHelp help, HelpEventArgs hevent)
        {
            // Display UltraWindow (dockable) help
            ResourceUtil.DisplayDockableHelp(mProjectWindow, help, HelpTopics.NewProjectWindow);
            // Marked handled before the base call, after the dockable help has already been shown.
            hevent.Handled = true;
            base.HandleHelp(help, hevent);
        }
        private void NewProjectForm_Load(object sender, System.EventArgs e)
        {
            // Starts in the folder used for the last project created; ButtonClick writes this
            // preference only after a successful Finish.
            mPathControl.Path = GuiPreferences.LastProjectLocation;
            DefaultApplicationFormatFactory factory = SyveTiaContainerApplication.GetService< DefaultApplicationFormatFactory >();
            // Without the factory service, the format list is not loaded here and the combo keeps
            // whatever formats it already has.
            if(factory != null)
            {
                mFormatCombo.Formats = factory.GetFormatInfoCollection();
            }
            // Default names are put in on every load, so any FilePath set before showing the form
            // is overwritten for the name field.
            mProjectNameTextEdit.Text = ResourcesStrings.DefaultProjectName;
            mTargetNameTextEdit.Text = ResourcesStrings.DefaultTargetName;
            
            if(mFormatCombo.Formats.Count > 0)
            {
                // By default we want to select the SyveTia Reverb
                mFormatCombo.FormatInfo = mFormatCombo.Formats[0];
                // The first format is preselected as a fallback; the loop replaces it with the
                // format whose name equals the fixed string, if one exists.
                foreach(FormatInfo formatInfo in mFormatCombo.Formats)
                {
                    if(formatInfo.Name == "SyveTia Reverb 2.0")
                    {
                        mFormatCombo.FormatInfo = formatInfo;
                        break;
                    }
                }
            }
            // Puts the caret in the project name, the first field ValidateInfo checks.
            mProjectNameTextEdit.Focus();
        }
		        
        private bool ValidateInfo()
        {
            // Each check below either sets or clears its own control's error, so one pass shows
            // every problem at once and clears errors that were fixed. An empty string clears an
            // ErrorProvider message.
            bool validated = true;
            
            // Whitespace-only names count as empty.
            if(mProjectNameTextEdit.Text.Trim().Length == 0)
            {
                mErrorProvider.SetError(mProjectNameTextEdit, String.Format(ErrorsAndAlerts.InvalidProjectName, mProjectNameTextEdit.Text));
                validated = false;
            }
            else
            {
                mErrorProvider.SetError(mProjectNameTextEdit, String.Empty);
            }

            if(mTargetNameTextEdit.Text.Trim().Length == 0)
            {
                mErrorProvider.SetError(mTargetNameTextEdit, ErrorsAndAlerts.InvalidTargetName);
                validated = false;
            }
            else
            {
                mErrorProvider.SetError(mTargetNameTextEdit, String.Empty);
            }

            string error = String.Empty;
            // If the path check gives no message of its own, a generic invalid-directory message
            // is used. Project.DirectoryOkay only runs once the path itself is valid.
            if(! FileUtil.IsPathValid(mPathControl.Path, out error))
            {
                mErrorProvider.SetError(mPathControl, error != String.Empty ? error : ErrorsAndAlerts.InvalidProjectDirectory);
                validated = false;
            }
            else if (!Project.DirectoryOkay(mPathControl.Path, out error))
            {
                mErrorProvider.SetError(mPathControl, error);
                validated = false;
            }
            else
            {
                mErrorProvider.SetError(mPathControl, String.Empty);
            }
            
            if ( mFormatCombo.FormatInfo == null )
            {
                mErrorProvider.SetError( mFormatCombo, ErrorsAndAlerts.SelectFormat );
                validated = false;
            }
            else
            {
                mErrorProvider.SetError( mFormatCombo, String.Empty );
            }

            // The existence check runs only after every field passed, because GetPath needs a
            // usable name and folder.
            if(validated)
            {
                try
                {
                    string filePath = this.GetPath();
                    // Rejects the name if the project's own folder (the directory part of GetPath)
                    // already exists, or the project file itself does.
                    if(LongPathIO.DirectoryExists(FileUtil.GetDirectoryName(filePath)) || LongPathIO.FileExists(filePath))
                    {
                        mErrorProvider.SetError(mProjectNameTextEdit, ErrorsAndAlerts.ProjectAlreadyExists);
                        validated = false;
                    }
                }
                catch(ArgumentException argEx)
                {
                    mErrorProvider.SetError(mProjectNameTextEdit, argEx.Message);
                    validated = false;
                }
                catch(System.IO.PathTooLongException pathEx)
                {
                    mErrorProvider.SetError(mPathControl, pathEx.Message);
                    validated = false;
                }
                catch(Exception ex)
                {
                    mErrorProvider.SetError(mProjectNameTextEdit, ex.Message);
                    mErrorProvider.SetError(mPathControl, ex.Message);
                    validated = false;
                }
            }

            return validated;
        }

        private bool FileIsValid( string path )
        {
            // False for a null path, an invalid path, a missing file, or any exception raised
            // while checking.
            bool fileIsValid = false;

            // if we have a path
            if ( path != null )
            {
                try
                {
                    // validate the path and make sure the file exists
                    fileIsValid = FileUtil.IsPathValid( path ) &&
                                  LongPathIO.FileExists( path );
                }
                catch // ignore any exceptions
                {
                }
            }

            return fileIsValid;
        }

        private void ButtonClick(object sender, System.EventArgs e)
        {
            if(sender == mHelpButton)
            {
                HandleHelp(PublisherApplication.Application.Help, new HelpEventArgs(Control.MousePosition));
            }
            else if(sender == mCancelButton)
            {
                Close();
            }
            else if (sender == mNextButton)
            {
                // Validation runs on every Next press, including moving from page one to page two,
                // so first-page errors block reaching the document list.
                if (ValidateInfo())
                {
                    if (OnLastPage)
                    {
                        // The folder is remembered before creation starts, and DialogResult is
                        // already OK when OnLasPage runs, so the caller sees OK even if OnLasPage
                        // returns early after a cancel or error.
                        GuiPreferences.LastProjectLocation = mPathControl.Path;
                        DialogResult = DialogResult.OK;

                        OnLasPage();

                        Close();
                    }
                    else
                    {
                        // Not on the last page, so Next only advances the tab; nothing is created
                        // yet.
                        MoveNextPage();
                    }
                }
            }
            else if(sender == mBackButton)
            {
                MovePreviousPage();
            }
            else if(sender == mAddFilesButton)
            {
                AddFiles(); 
            }
            else if(sender == mRemoveFilesButton)
            {
                RemoveFiles();
            }
        }

        private void OnLasPage()
        {
            // Read once before the progress dialog opens, so the callback uses a fixed path.
            string newProjectPath = this.FilePath;
            ProjectManager pm = SyveTiaContainerApplication.GetService< ProjectManager >();
            Project newProject = null;
            using (ProgressDialog dialog = new ProgressDialog())
            {
                // Create the project
                dialog.Text = Publish.Core.Resources.Strings.CreatingProjectFormat(newProjectPath);
                // The project is created inside the progress dialog's callback, and the captured
                // local receives the result. It stays null if the callback never assigns it.
                dialog.Callback +=
                delegate(IProgress progress)
                {
                    newProject = pm.NewProject(newProjectPath,
                        new TargetInfo(this.TargetName, this.FormatInfo));
                };

                // Cancelling the progress dialog abandons creation without saving anything.
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.Cancel)
                {
                    return;
                }

                object obj = dialog.Error;
                // If the create operation gave us back an error, then tell the user
                if (obj != null)
                {
                    // Only an Exception is reported and stops the method; a non-Exception error
                    // object falls through to the save below.
                    if (obj is Exception)
                    {
                        Exception ex = obj as Exception;

                        string exception = ex.Message;
                        string error = string.Format("{0}{1}{2}", ErrorsAndAlerts.ErrorCreatingProject,
                            Environment.NewLine + Environment.NewLine, exception);
                        MessageBoxUtil.Show(null, error, MessageBoxButtons.OK, MessageBoxIcon.Error);

                        return;
                    }
                }
            }
            // First save, right after creation, before any group or files are added.
            newProject.Save();


            //   We may have a default group but in case the user deleted it, create a new group.
            if (!GroupManager.GroupNameExists(newProject.GroupManager.Nodes, newProject.Name))
            {
                INodeCollection listFilesUnderGroup = null;

                // The group gets the project's name. The project is saved once the group is added
                // and again when the scan finishes. Files chosen on the second page are attached
                // only here, that is, only when no group with the project's name already exists.
                Group group = new Group(newProject.Name, "normal", true);
                newProject.GroupManager.Nodes.Add(group);
                newProject.Save();

                if (Files.Length != 0)
                {
                    listFilesUnderGroup = (group).AddFiles(this.Files);
                }

                if (listFilesUnderGroup != null)
                {
                    // Only the first format target is scanned; with no targets, the files stay
                    // attached but unscanned.
                    FormatTarget targetToScan = (newProject.TargetManager.FormatTargets.Count > 0) ? newProject.TargetManager.FormatTargets[0] : null;
                    //kick off the scan and save the project after the scan.
                    if (targetToScan != null)
                    {
                        ProjectTaskCompletedEventHandler callback = delegate(ProjectTaskCompletedEventArgs eventArgs)
                        {
                            newProject.Save();
                        };
                        // The scan completes asynchronously through the callback, which saves the
                        // project a third time with the scan results.
                        NodeCollectionUtils.ScanNodes(newProject, targetToScan, listFilesUnderGroup, true, callback);
                    }
                }
            }
        }

        private string GetPath()
        {
            // Worked example: folder C:\Projects and name Demo give C:\Projects\Demo\Demo plus the
            // project extension. A name that already ends in the extension (case-insensitive) is
            // kept as is, so Demo plus the extension is used for both the folder and the file.
            string fileName = mProjectNameTextEdit.Text;
            string extensionOnFileName = System.IO.Path.GetExtension(fileName);
             
            // The folder part is combined before the extension is added, so the project subfolder
            // carries the name exactly as typed.
            string filePath = System.IO.Path.Combine(mPathControl.Path, fileName);
            if (String.Compare(extensionOnFileName, Project.ProjectFileExtension, true) != 0)
            {
                fileName = fileName + Project.ProjectFileExtension;
            }

            filePath = System.IO.Path.Combine(filePath, fileName);
            // A relative location is resolved against the process's current directory, not against
            // the dialog's last folder.
            if (!System.IO.Path.IsPathRooted(filePath))
            {
                filePath = System.IO.Path.Combine(System.Environment.CurrentDirectory, filePath);
            }
            return filePath;
        }

        private void ProjectName_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // only allow valid filename characters in the project name
            // the backslash is necessary to allow the tab and carriage 
            // return characters
            if (!FileUtil.ValidFilenameCharacter(e.KeyChar) && 
                 e.KeyChar != '\r'    &&
                 e.KeyChar != '\t'    &&
                 e.KeyChar != '\b')
            {
                // Handled drops the keystroke before it reaches the editor, and the error beep
                // tells the user why nothing appeared.
                e.Handled = true;
                
                Sound.MessageBeep(Sound.MessageBeepType.Error);
            }
        }

        private void MoveNextPage()
        {
            // The tab switches first, so the OnLastPage and OnFirstPage checks below see the new
            // page.
            mTabControl.PerformAction(UltraTabControlAction.SelectNextTabPage);

            if (OnLastPage)
            {
                // On the last page Next becomes Finish, which makes the next validated press run
                // OnLasPage.
                mNextButton.Text = WWR.Finish;
            }

            if (!OnFirstPage)
            {
                mBackButton.Enabled = true;
            }
        }

        private void MovePreviousPage()
        {
            // The button text is restored before the tab moves, because afterwards OnLastPage
            // would no longer be true.
            if (OnLastPage)
            {
                mNextButton.Text = String.Format("{0} >", WWR.Next);
            }
            mTabControl.PerformAction(UltraTabControlAction.SelectPriorTabPage);            

            if (OnFirstPage)
            {
                // Back is disabled again on the first page, so MovePreviousPage is never asked to
                // go before it.
                mBackButton.Enabled = false;
            }
        }

        private void AddFiles()
        {
            try
            {
                using (System.Windows.Forms.OpenFileDialog ofd = new System.Windows.Forms.OpenFileDialog())
                {
                    // Opens in the last folder and filter used for browsing documents, and stores
                    // both again after a successful pick.
                    ofd.InitialDirectory = GuiPreferences.LastBrowseForDocument;
                    ofd.Filter = ToolFactory.Instance.FilterString;
                    ofd.Multiselect = true;
                    ofd.FilterIndex = GuiPreferences.LastBrowseFilterIndex;

                    if (ofd.ShowDialog(this) != System.Windows.Forms.DialogResult.Cancel)
                    {
                        // FileName is the first selected file, so its folder becomes the
                        // remembered browse folder.
                        GuiPreferences.LastBrowseForDocument = FileUtil.GetDirectoryName(ofd.FileName);
                        GuiPreferences.LastBrowseFilterIndex = ofd.FilterIndex;

                        // One root node is added per selected file, with no duplicate check; the
                        // Files property later reads these node texts back.
                        foreach (string fileName in ofd.FileNames)
                            mFileTree.Nodes.Add().Text = fileName;
                    }
                }
            }
            catch (InvalidOperationException ioe)
            {
                // An InvalidOperationException raised while setting up or showing the file dialog
                // is reported in a message box instead of ending the wizard.
                MessageBoxUtil.Show(FindForm(), ioe.Message, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void RemoveFiles()
        {
            // Deletes the single selected node; FileTree_BeforeDelete suppresses the confirmation
            // prompt.
            mFileTree.PerformAction(UltraTreeAction.DeleteSelectedNode, false, false);
        }

        private void FileTree_AfterSelect(object sender, Infragistics.Win.UltraWinTree.SelectEventArgs e)
        {
            // The Remove button follows the tree's single-selection state.
            mRemoveFilesButton.Enabled = mFileTree.SelectedNodes.Count > 0;
        }

        private void FileTree_BeforeDelete(object sender, Infragistics.Win.UltraWinTree.BeforeNodesDeletedEventArgs e)
        {
            e.DisplayPromptMsg = false;
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            // Runs on every way of closing, whether Finish, Cancel or the window's close box, so
            // the owning window's toolbar manager is always turned back on.
            mProjectWindow.ToolbarManager.Enabled = true;
            base.OnClosing(e);
        }
    }
}
