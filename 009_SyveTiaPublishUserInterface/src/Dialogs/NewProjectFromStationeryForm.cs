/*
 * Runs a two-page wizard dialog: the first page takes a project name, a parent directory and a
 * stationery or project source file, and the second page takes an optional list of documents.
 * Every Next press runs ValidateInfo over the first page's fields. On the last page, Next stores
 * the browse preferences, sets the result to OK and calls OnLasPage. OnLasPage creates the project
 * through ProjectManager under a progress dialog, adds a group holding the chosen documents and
 * saves the project. Closing the dialog by any route re-enables the owning project window's
 * toolbar.
 */
using System;
using System.IO;
using System.Windows.Forms;
using SyveTia.Tools;
using SyveTia.Common;
using SyveTia.Common.WinUI;
using SyveTia.Common.Logging;
using SyveTia.Common.InfragisticsNA.Controls;
using SyveTia.Common.Windows;
using SyveTia.Publish.Core;
using SyveTia.Publish.Core.Project;
using SyveTia.Publish.Core.Project.Documents;
using SyveTia.Publish.Core.Tasks;
using ErrorsAndAlerts = SyveTia.Publish.UserInterface.Resources.ErrorsAndAlerts;
using Strings = SyveTia.Publish.UserInterface.Resources.Strings;
using CoreStrings = SyveTia.Publish.Core.Resources.Strings;

namespace SyveTia.Publish.UserInterface.Dialogs
{
    /// <summary>
    /// Dialog for creating a new project.
    /// </summary>
    public class NewProjectFromStationeryForm : BaseWindow
    {
        #region Controls

        private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox1;
        private Infragistics.Win.Misc.UltraLabel ultraLabel1;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor mProjectNameTextEdit;
        private Infragistics.Win.Misc.UltraButton mCancelButton;
        private PathEditControl mPathControl;
        private Infragistics.Win.Misc.UltraLabel ultraLabel3;
        private Infragistics.Win.Misc.UltraLabel ultraLabel4;
        private PathEditControl mStationeryPath;
        protected Infragistics.Win.Misc.UltraButton mHelpButton;
        private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl1;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl2;
        private Infragistics.Win.Misc.UltraButton mNextButton;
        private Infragistics.Win.Misc.UltraButton mBackButton;
        private Infragistics.Win.UltraWinTree.UltraTree mFileTree;
        private Infragistics.Win.Misc.UltraButton mAddFilesButton;
        private Infragistics.Win.Misc.UltraButton mRemoveFilesButton;
        private Infragistics.Win.Misc.UltraLabel ultraLabel2;
        private Infragistics.Win.UltraWinTabControl.UltraTabControl mTabControl;
        private Infragistics.Win.Misc.UltraLabel ultraLabel5;
        private System.Windows.Forms.ErrorProvider mErrorProvider;
        private System.ComponentModel.IContainer components;

        #endregion

        #region Data Members

        /// <summary>
        /// Owning window, used as the host for help and to re-enable its toolbar in OnClosing.
        /// </summary>
        private ProjectWindow mProjectWindow;
        /// <summary>
        /// Applied to the stationery control in the Load handler, and only when it is not null or
        /// empty.
        /// </summary>
        private string mInitialStationeryPath;

        #endregion

        #region Properties

        /// <summary>
        /// The getter rebuilds the path through GetPath and does not return the assigned string.
        /// Setting C:\Work\Report.ext puts C:\Work in the directory control and Report.ext in the
        /// name box.
        /// </summary>
        public string FilePath
        {
            get => GetPath();
            set
            {
                mPathControl.Path = FileUtil.GetDirectoryName(value);
                mProjectNameTextEdit.Text = Path.GetFileName(value);
            }
        }

        public string StationeryPath => mStationeryPath.Path;
        /// <summary>
        /// Returns the tree's root node texts in display order, as a new array on each read. It is
        /// empty when no documents were added. Duplicates are kept because AddFiles does not filter
        /// them.
        /// </summary>
        public string[] Files
        {
            get
            {
                string[] list = new string[mFileTree.Nodes.Count];
                for (int i = 0; i < mFileTree.Nodes.Count; i++)
                {
                    list[i] = mFileTree.Nodes[i].Text;
                }
                return list;
            }
        }

        /// <summary>
        /// Uses visible indexes, so with the two tabs here it is true when the second tab is
        /// selected.
        /// </summary>
        bool OnLastPage => mTabControl.SelectedTab.VisibleIndex == mTabControl.VisibleTabs.Count - 1;

        bool OnFirstPage => mTabControl.SelectedTab.VisibleIndex == 0;

        #endregion

        #region Constructor

        public NewProjectFromStationeryForm(ProjectWindow projectWindow) : this(projectWindow, null)
        { }

        /// <summary>
        /// The stationery path is only stored here; the Load handler copies it into the control.
        /// </summary>
        public NewProjectFromStationeryForm(ProjectWindow projectWindow, string stationeryPath)
        {
            mProjectWindow = projectWindow;
            mInitialStationeryPath = stationeryPath;
            InitializeComponent();
        }

        #endregion

        #region Dispose

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(NewProjectFromStationeryForm));
            var appearance1 = new Infragistics.Win.Appearance();
            var appearance2 = new Infragistics.Win.Appearance();
            var appearance3 = new Infragistics.Win.Appearance();
            var appearance4 = new Infragistics.Win.Appearance();
            var appearance5 = new Infragistics.Win.Appearance();
            var appearance6 = new Infragistics.Win.Appearance();
            var appearance7 = new Infragistics.Win.Appearance();
            var override1 = new Infragistics.Win.UltraWinTree.Override();
            var appearance8 = new Infragistics.Win.Appearance();
            var appearance9 = new Infragistics.Win.Appearance();
            var ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            var ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            var appearance10 = new Infragistics.Win.Appearance();
            var appearance11 = new Infragistics.Win.Appearance();
            this.ultraTabPageControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.mProjectNameTextEdit = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
            this.mPathControl = new SyveTia.Common.InfragisticsNA.Controls.PathEditControl();
            this.mStationeryPath = new SyveTia.Common.InfragisticsNA.Controls.PathEditControl();
            this.ultraLabel5 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel3 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraTabPageControl2 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ultraLabel2 = new Infragistics.Win.Misc.UltraLabel();
            this.mAddFilesButton = new Infragistics.Win.Misc.UltraButton();
            this.mFileTree = new Infragistics.Win.UltraWinTree.UltraTree();
            this.mRemoveFilesButton = new Infragistics.Win.Misc.UltraButton();
            this.ultraGroupBox1 = new Infragistics.Win.Misc.UltraGroupBox();
            this.mTabControl = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
            this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this.mHelpButton = new Infragistics.Win.Misc.UltraButton();
            this.ultraLabel4 = new Infragistics.Win.Misc.UltraLabel();
            this.mCancelButton = new Infragistics.Win.Misc.UltraButton();
            this.mNextButton = new Infragistics.Win.Misc.UltraButton();
            this.mBackButton = new Infragistics.Win.Misc.UltraButton();
            this.mErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.ultraTabPageControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mProjectNameTextEdit)).BeginInit();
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
            this.ultraTabPageControl1.Controls.Add(this.mProjectNameTextEdit);
            this.ultraTabPageControl1.Controls.Add(this.ultraLabel1);
            this.ultraTabPageControl1.Controls.Add(this.mPathControl);
            this.ultraTabPageControl1.Controls.Add(this.mStationeryPath);
            this.ultraTabPageControl1.Controls.Add(this.ultraLabel5);
            this.ultraTabPageControl1.Controls.Add(this.ultraLabel3);
            resources.ApplyResources(this.ultraTabPageControl1, "ultraTabPageControl1");
            this.ultraTabPageControl1.Name = "ultraTabPageControl1";
            // 
            // mProjectNameTextEdit
            // 
            this.mProjectNameTextEdit.AlwaysInEditMode = true;
            resources.ApplyResources(this.mProjectNameTextEdit, "mProjectNameTextEdit");
            this.mProjectNameTextEdit.Name = "mProjectNameTextEdit";
            this.mProjectNameTextEdit.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ProjectName_KeyPress);
            // 
            // ultraLabel1
            // 
            appearance1.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance1.BackColor2 = System.Drawing.SystemColors.Control;
            appearance1.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance1.BackGradientStyle = Infragistics.Win.GradientStyle.VerticalBump;
            resources.ApplyResources(appearance1, "appearance1");
            this.ultraLabel1.Appearance = appearance1;
            resources.ApplyResources(this.ultraLabel1, "ultraLabel1");
            this.ultraLabel1.Name = "ultraLabel1";
            // 
            // mPathControl
            // 
            resources.ApplyResources(this.mPathControl, "mPathControl");
            this.mPathControl.BackColor = System.Drawing.Color.Transparent;
            this.mPathControl.BrowseButtonStyle = Infragistics.Win.UIElementButtonStyle.Office2007RibbonButton;
            this.mPathControl.Name = "mPathControl";
            appearance2.TextTrimming = Infragistics.Win.TextTrimming.EllipsisPath;
            this.mPathControl.TextControlAppearance = appearance2;
            this.mPathControl.TextTrimming = Infragistics.Win.TextTrimming.EllipsisPath;
            // 
            // mStationeryPath
            // 
            this.mStationeryPath.AllowFiles = true;
            resources.ApplyResources(this.mStationeryPath, "mStationeryPath");
            this.mStationeryPath.BackColor = System.Drawing.Color.Transparent;
            this.mStationeryPath.BrowseButtonStyle = Infragistics.Win.UIElementButtonStyle.Office2007RibbonButton;
            this.mStationeryPath.Name = "mStationeryPath";
            appearance3.TextTrimming = Infragistics.Win.TextTrimming.EllipsisPath;
            this.mStationeryPath.TextControlAppearance = appearance3;
            this.mStationeryPath.TextTrimming = Infragistics.Win.TextTrimming.EllipsisPath;
            // 
            // ultraLabel5
            // 
            appearance4.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance4.BackColor2 = System.Drawing.SystemColors.Control;
            appearance4.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.VerticalBump;
            resources.ApplyResources(appearance4, "appearance4");
            this.ultraLabel5.Appearance = appearance4;
            resources.ApplyResources(this.ultraLabel5, "ultraLabel5");
            this.ultraLabel5.Name = "ultraLabel5";
            // 
            // ultraLabel3
            // 
            appearance5.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance5.BackColor2 = System.Drawing.SystemColors.Control;
            appearance5.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance5.BackGradientStyle = Infragistics.Win.GradientStyle.VerticalBump;
            resources.ApplyResources(appearance5, "appearance5");
            this.ultraLabel3.Appearance = appearance5;
            resources.ApplyResources(this.ultraLabel3, "ultraLabel3");
            this.ultraLabel3.Name = "ultraLabel3";
            // 
            // ultraTabPageControl2
            // 
            this.ultraTabPageControl2.Controls.Add(this.ultraLabel2);
            this.ultraTabPageControl2.Controls.Add(this.mAddFilesButton);
            this.ultraTabPageControl2.Controls.Add(this.mFileTree);
            this.ultraTabPageControl2.Controls.Add(this.mRemoveFilesButton);
            resources.ApplyResources(this.ultraTabPageControl2, "ultraTabPageControl2");
            this.ultraTabPageControl2.Name = "ultraTabPageControl2";
            // 
            // ultraLabel2
            // 
            resources.ApplyResources(appearance6, "appearance6");
            this.ultraLabel2.Appearance = appearance6;
            this.ultraLabel2.BackColorInternal = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.ultraLabel2, "ultraLabel2");
            this.ultraLabel2.Name = "ultraLabel2";
            // 
            // mAddFilesButton
            // 
            resources.ApplyResources(this.mAddFilesButton, "mAddFilesButton");
            this.mAddFilesButton.Name = "mAddFilesButton";
            this.mAddFilesButton.Click += new System.EventHandler(this.ButtonClick);
            // 
            // mFileTree
            // 
            appearance7.TextTrimming = Infragistics.Win.TextTrimming.EllipsisPath;
            this.mFileTree.Appearance = appearance7;
            resources.ApplyResources(this.mFileTree, "mFileTree");
            this.mFileTree.Name = "mFileTree";
            override1.AllowDelete = Infragistics.Win.DefaultableBoolean.True;
            override1.NodeDoubleClickAction = Infragistics.Win.UltraWinTree.NodeDoubleClickAction.None;
            override1.NodeSpacingAfter = 2;
            override1.SelectionType = Infragistics.Win.UltraWinTree.SelectType.Extended;
            this.mFileTree.Override = override1;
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
            appearance8.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance8.BackColor2 = System.Drawing.SystemColors.Control;
            appearance8.BackGradientStyle = Infragistics.Win.GradientStyle.VerticalBump;
            this.ultraGroupBox1.Appearance = appearance8;
            this.ultraGroupBox1.BorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.RectangularSolid;
            this.ultraGroupBox1.Controls.Add(this.mTabControl);
            this.ultraGroupBox1.Controls.Add(this.mHelpButton);
            this.ultraGroupBox1.Controls.Add(this.ultraLabel4);
            this.ultraGroupBox1.Controls.Add(this.mCancelButton);
            this.ultraGroupBox1.Controls.Add(this.mNextButton);
            this.ultraGroupBox1.Controls.Add(this.mBackButton);
            resources.ApplyResources(this.ultraGroupBox1, "ultraGroupBox1");
            this.ultraGroupBox1.Name = "ultraGroupBox1";
            // 
            // mTabControl
            // 
            appearance9.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance9.BackColor2 = System.Drawing.SystemColors.Control;
            appearance9.BackGradientStyle = Infragistics.Win.GradientStyle.VerticalBump;
            this.mTabControl.Appearance = appearance9;
            this.mTabControl.Controls.Add(this.ultraTabSharedControlsPage1);
            this.mTabControl.Controls.Add(this.ultraTabPageControl1);
            this.mTabControl.Controls.Add(this.ultraTabPageControl2);
            resources.ApplyResources(this.mTabControl, "mTabControl");
            this.mTabControl.Name = "mTabControl";
            this.mTabControl.SharedControlsPage = this.ultraTabSharedControlsPage1;
            this.mTabControl.Style = Infragistics.Win.UltraWinTabControl.UltraTabControlStyle.Wizard;
            ultraTab1.TabPage = this.ultraTabPageControl1;
            ultraTab2.TabPage = this.ultraTabPageControl2;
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
            appearance10.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance10.BackColor2 = System.Drawing.SystemColors.Control;
            appearance10.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance10.BackGradientStyle = Infragistics.Win.GradientStyle.VerticalBump;
            appearance10.Image = resources.GetObject("appearance10.Image");
            appearance10.ImageHAlign = Infragistics.Win.HAlign.Right;
            appearance10.ImageVAlign = Infragistics.Win.VAlign.Bottom;
            this.mHelpButton.Appearance = appearance10;
            this.mHelpButton.BackColorInternal = System.Drawing.Color.Transparent;
            this.mHelpButton.ButtonStyle = Infragistics.Win.UIElementButtonStyle.WindowsXPButton;
            this.mHelpButton.Name = "mHelpButton";
            this.mHelpButton.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.mHelpButton.Click += new System.EventHandler(this.ButtonClick);
            // 
            // ultraLabel4
            // 
            appearance11.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance11.BackColor2 = System.Drawing.SystemColors.Control;
            appearance11.BackGradientStyle = Infragistics.Win.GradientStyle.VerticalBump;
            appearance11.FontData.Name = resources.GetString("resource.Name");
            appearance11.FontData.SizeInPoints = ((float)(resources.GetObject("resource.SizeInPoints")));
            appearance11.Image = global::SyveTia.Publish.UserInterface.Properties.Resources.wrp16;
            resources.ApplyResources(appearance11, "appearance11");
            this.ultraLabel4.Appearance = appearance11;
            this.ultraLabel4.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.Solid;
            this.ultraLabel4.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.Etched;
            resources.ApplyResources(this.ultraLabel4, "ultraLabel4");
            this.ultraLabel4.Name = "ultraLabel4";
            this.ultraLabel4.Padding = new System.Drawing.Size(4, 0);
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
            // NewProjectFromStationeryForm
            // 
            this.AcceptButton = this.mNextButton;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.mCancelButton;
            this.Controls.Add(this.ultraGroupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NewProjectFromStationeryForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.NewProjectFromStationeryForm_Load);
            this.ultraTabPageControl1.ResumeLayout(false);
            this.ultraTabPageControl1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mProjectNameTextEdit)).EndInit();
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

        /// <summary>
        /// Shows the new-project topic docked to the project window and marks the event handled
        /// before the base class sees it.
        /// </summary>
        protected override void HandleHelp(ISyveTiaHelp help, HelpEventArgs hevent)
        {
            ResourceUtil.DisplayDockableHelp(mProjectWindow, help,
                Core.HelpTopics.NewProjectWindow);
            hevent.Handled = true;
            base.HandleHelp(help, hevent);
        }

        #region GUI Callbacks

        /// <summary>
        /// Seeds the directory and the stationery browse start from saved preferences and limits
        /// the picker to stationery or project files.
        /// </summary>
        private void NewProjectFromStationeryForm_Load(object sender, EventArgs e)
        {
            string directory = GuiPreferences.LastProjectLocation;
            mPathControl.Path = directory;
            mStationeryPath.FileFilter = Strings.StationeryOrDesignerProjectFilter;
            mStationeryPath.InitialBrowsePath = GuiPreferences.LastBrowseStationeryDirectory;
            if (!string.IsNullOrEmpty(mInitialStationeryPath))
            {
                mStationeryPath.Path = mInitialStationeryPath;
            }
            mProjectNameTextEdit.Focus();
        }

        /// <summary>
        /// Runs every check instead of stopping at the first failure, so all bad fields are flagged
        /// at once. Each check sets or clears its own error marker, so a corrected field loses a
        /// stale marker. The existence check runs only when all three fields pass, because GetPath
        /// needs a usable name and directory.
        /// </summary>
        private bool ValidateInfo()
        {
            bool ret = true;

            if (mProjectNameTextEdit.Text.Trim().Length == 0)
            {
                mErrorProvider.SetError(mProjectNameTextEdit, string.Format(ErrorsAndAlerts.InvalidProjectName, mProjectNameTextEdit.Text));
                ret = false;
            }
            else
            {
                mErrorProvider.SetError(mProjectNameTextEdit, string.Empty);
            }

            {
                string error = string.Empty;
                // An empty error text from the path check falls back to the generic
                // invalid-directory message.
                if (!FileUtil.IsPathValid(mPathControl.Path, out error))
                {
                    mErrorProvider.SetError(mPathControl,
                        error != string.Empty ? error : ErrorsAndAlerts.InvalidProjectDirectory);
                    ret = false;
                }
                else
                {
                    mErrorProvider.SetError(mPathControl, string.Empty);
                }
            }

            if (!FileIsValid(mStationeryPath.Path))
            {
                mErrorProvider.SetError(mStationeryPath, ErrorsAndAlerts.SelectStationery);
                ret = false;
            }
            else
            {
                mErrorProvider.SetError(mStationeryPath, string.Empty);
            }

            if (ret)
            {
                try
                {
                    string projectPath = GetPath();

                    // For directory C:\Work and name Report, the path is C:\Work\Report\Report
                    // plus the express extension. An existing C:\Work\Report folder is rejected
                    // even when the project file itself is absent.
                    if (LongPathIO.DirectoryExists(FileUtil.GetDirectoryName(projectPath))
                        || LongPathIO.FileExists(projectPath))
                    {
                        mErrorProvider.SetError(mProjectNameTextEdit,
                            ErrorsAndAlerts.ProjectAlreadyExists);
                        ret = false;
                    }
                }
                catch (ArgumentException ex)
                {
                    // An ArgumentException from building the path is treated as a bad name.
                    mErrorProvider.SetError(mProjectNameTextEdit, ex.Message);
                    ret = false;
                }
                catch (PathTooLongException ex)
                {
                    // Overlong paths are attributed to the directory control.
                    mErrorProvider.SetError(mPathControl, ex.Message);
                    ret = false;
                }
                catch (Exception ex)
                {
                    // Any other failure can't be tied to one field, so both fields are marked.
                    mErrorProvider.SetError(mProjectNameTextEdit, ex.Message);
                    mErrorProvider.SetError(mPathControl, ex.Message);
                    ret = false;
                }
            }

            return ret;
        }

        /// <summary>
        /// True only for a non-null path that is valid, exists and has a stationery or project
        /// extension. Any exception is swallowed and yields false.
        /// </summary>
        private bool FileIsValid(string path)
        {
            bool isValid = false;

            try
            {
                if (path != null)
                {
                    isValid =
                        FileUtil.IsPathValid(path) &&
                        LongPathIO.FileExists(path) &&
                        IsStationerySource(path);
                }
            }
            catch
            {
                // ignored
            }

            return isValid;
        }


        /// <summary>
        /// Compares the extension case-insensitively against the standalone stationery extension
        /// and the project file extension. A path with no extension returns false.
        /// </summary>
        private static bool IsStationerySource(string path)
        {
            string extension = Path.GetExtension(path);
            return !string.IsNullOrEmpty(extension) && (
                string.Compare(extension, Project.StandaloneStationeryExtension, StringComparison.OrdinalIgnoreCase) == 0
                || string.Compare(extension, Project.ProjectFileExtension, StringComparison.OrdinalIgnoreCase) == 0);
        }

        /// <summary>
        /// Shared click handler for all six buttons, dispatched on the sender.
        /// </summary>
        private void ButtonClick(object sender, EventArgs e)
        {
            if (sender == mHelpButton)
            {
                HandleHelp(PublisherApplication.Application.Help, new HelpEventArgs(MousePosition));
            }
            else if (sender == mCancelButton)
            {
                // The designer also gives this button DialogResult.Cancel, so a modal caller sees
                // Cancel.
                Close();
            }
            else if (sender == mNextButton)
            {
                if (ValidateInfo())
                {
                    if (OnLastPage)
                    {
                        // Preferences are saved before the project is created, so they persist
                        // even if creation is cancelled or fails.
                        GuiPreferences.LastProjectLocation = mPathControl.Path;
                        GuiPreferences.LastBrowseStationeryDirectory =
                            FileUtil.GetDirectoryName(mStationeryPath.Path);
                        // Set before OnLasPage, so the dialog still closes with OK when OnLasPage
                        // returns early on cancel or error.
                        DialogResult = DialogResult.OK;
                        OnLasPage();
                        Close();
                    }
                    else
                    {
                        MoveNextPage();
                    }
                }
            }
            else if (sender == mBackButton)
            {
                MovePreviousPage();
            }
            else if (sender == mAddFilesButton)
            {
                AddFiles();
            }
            else if (sender == mRemoveFilesButton)
            {
                RemoveFiles();
            }
        }

        /// <summary>
        /// For name Report and directory C:\Work, this returns C:\Work\Report\Report plus the
        /// express extension. If the name already ends in that extension, ignoring case, the name
        /// is used unchanged for both the folder and the file. A relative directory is made
        /// absolute against the current directory.
        /// </summary>
        private string GetPath()
        {
            string path = mProjectNameTextEdit.Text;

            string extension = Path.GetExtension(path);
            string projectPath = Path.Combine(mPathControl.Path, path);

            // The third argument true makes the comparison ignore case.
            if (string.Compare(extension, Project.ExpressProjectExtension, true) != 0)
            {
                path += Project.ExpressProjectExtension;
            }

            projectPath = Path.Combine(projectPath, path);

            if (!Path.IsPathRooted(projectPath))
            {
                projectPath = Path.Combine(Environment.CurrentDirectory, projectPath);
            }

            return projectPath;
        }

        /// <summary>
        /// Rejects keystrokes that are invalid in file names and beeps. Enter, Tab and Backspace
        /// pass through so the accept button, focus movement and deletion still work.
        /// </summary>
        private void ProjectName_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!FileUtil.ValidFilenameCharacter(e.KeyChar)
                && e.KeyChar != '\r' && e.KeyChar != '\t' && e.KeyChar != '\b')
            {
                e.Handled = true;
                Sound.MessageBeep(Sound.MessageBeepType.Beep);
            }
        }

        /// <summary>
        /// After advancing, relabels Next as Finish on the last page and enables Back once past the
        /// first page.
        /// </summary>
        private void MoveNextPage()
        {
            mTabControl.PerformAction(Infragistics.Win.UltraWinTabControl.UltraTabControlAction.SelectNextVisibleTab);

            if (OnLastPage)
            {
                mNextButton.Text = Strings.Finish;
            }
            if (!OnFirstPage)
            {
                mBackButton.Enabled = true;
            }
        }

        /// <summary>
        /// The last-page check must come before the move, because after moving back OnLastPage is
        /// false and the Finish label would remain.
        /// </summary>
        private void MovePreviousPage()
        {
            if (OnLastPage)
            {
                mNextButton.Text = string.Format("{0} >", Strings.Next);
            }
            mTabControl.PerformAction(Infragistics.Win.UltraWinTabControl.UltraTabControlAction.SelectPrevVisibleTab);
            if (OnFirstPage)
            {
                mBackButton.Enabled = false;
            }
        }

        /// <summary>
        /// Multi-select file picker whose start folder and filter index come from preferences. Any
        /// result other than Cancel stores the new folder and filter and adds each chosen file as a
        /// root node.
        /// </summary>
        private void AddFiles()
        {
            using (OpenFileDialog openFileDialog = new OpenFileDialog())
            {
                openFileDialog.InitialDirectory = GuiPreferences.LastBrowseForDocument;
                openFileDialog.Filter = ToolFactory.Instance.FilterString;
                openFileDialog.Multiselect = true;
                openFileDialog.FilterIndex = GuiPreferences.LastBrowseFilterIndex;

                if (openFileDialog.ShowDialog(this) != DialogResult.Cancel)
                {
                    GuiPreferences.LastBrowseForDocument = FileUtil.GetDirectoryName(openFileDialog.FileName);
                    GuiPreferences.LastBrowseFilterIndex = openFileDialog.FilterIndex;
                    foreach (string file in openFileDialog.FileNames)
                    {
                        mFileTree.Nodes.Add().Text = file;
                    }
                }
            }
        }

        private void RemoveFiles()
        {
            // Deletes the selected nodes. FileTree_BeforeDelete suppresses the confirmation
            // prompt.
            mFileTree.PerformAction(Infragistics.Win.UltraWinTree.UltraTreeAction.DeleteNode, false, false);
        }


        private void FileTree_AfterSelect(object sender, Infragistics.Win.UltraWinTree.SelectEventArgs e)
        {
            // Keeps Remove enabled only while at least one node is selected.
            mRemoveFilesButton.Enabled = mFileTree.SelectedNodes.Count > 0;
        }

        private void FileTree_BeforeDelete(object sender, Infragistics.Win.UltraWinTree.BeforeNodesDeletedEventArgs e)
        {
            e.DisplayPromptMsg = false;
        }

        #endregion

        /// <summary>
        /// Runs ProjectManager.NewProject inside the progress dialog's callback, which assigns the
        /// captured newProject local. Cancelling the progress dialog, or an Exception error,
        /// returns before anything is added or saved.
        /// </summary>
        private void OnLasPage()
        {
            string newProjectPath = FilePath;
            var projectManager = SyveTiaContainerApplication.GetService<ProjectManager>();
            Project newProject = null;

            using (var progressDialog = new ProgressDialog())
            {
                progressDialog.Text = CoreStrings.CreatingProjectFromStationery;
                progressDialog.Callback += delegate (IProgress progress)
                {
                    newProject = projectManager.NewProject(StationeryPath, newProjectPath, progress);
                };

                // A cancelled progress dialog returns without adding a group or saving.
                if (progressDialog.ShowDialog() == DialogResult.Cancel)
                {
                    return;
                }

                if (progressDialog.Error != null)
                {
                    object error = progressDialog.Error;
                    if (error is Exception)
                    {
                        // The shown message is the generic creation error, a blank line, then the
                        // exception's own message.
                        string errorMessage = ((Exception)error).Message;
                        string message =
                            string.Format("{0}{1}{2}", ErrorsAndAlerts.ErrorCreatingProject,
                            Environment.NewLine + Environment.NewLine, errorMessage);

                        MessageBoxUtil.Show(null, message, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                        return;
                    }
                }
            }

            // A group named after the project is created only when no group of that name exists
            // yet. In that branch, when documents are scanned, the save happens from the scan's
            // completion callback, so the project is written only after they have been scanned.
            if (!GroupManager.GroupNameExists(newProject.GroupManager.Nodes, newProject.Name))
            {
                INodeCollection addedNodes = null;
                // The group takes the project's name, which is the name the existence check above
                // looked for.
                Group newGroup = new Group(newProject.Name, "normal", true);
                newProject.GroupManager.Nodes.Add(newGroup);

                // With no documents chosen, addedNodes stays null and the project is saved
                // immediately.
                if (Files.Length > 0)
                {
                    addedNodes = newGroup.AddFiles(Files);
                }

                if (addedNodes != null)
                {
                    // Only the first format target is used for scanning; with none, the save
                    // happens without a scan.
                    FormatTarget target =
                        newProject.TargetManager.FormatTargets.Count > 0
                        ? newProject.TargetManager.FormatTargets[0]
                        : null;

                    if (target != null)
                    {
                        // Passes a completion callback to ScanNodes, which is where this branch's
                        // save is placed.
                        NodeCollectionUtils.ScanNodes(newProject, target, addedNodes, false,
                            delegate (ProjectTaskCompletedEventArgs eventArgs)
                            {
                                newProject.Save();
                            });
                    }
                    else
                    {
                        newProject.Save();
                    }
                }
                else
                {
                    newProject.Save();
                }
            }
            else
            {
                newProject.Save();
            }
        }

        /// <summary>
        /// Re-enables the project window's toolbar on every close, whether by Cancel, Finish or the
        /// window's close box.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            mProjectWindow.ToolbarManager.Enabled = true;
            base.OnClosing(e);
        }
    }
}
