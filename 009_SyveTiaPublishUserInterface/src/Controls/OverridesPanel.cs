/*
 * Shows a tree of the files a user can customize for the active target, either format files or
 * target overrides, and keeps it in step with an override directory on disk. Tree nodes are keyed
 * by paths relative to that directory. Children are built lazily from the base-file registry when
 * the tree asks for its roots or a node is about to expand, and files that appear on disk are
 * added through a file-system watcher whose callbacks are marshalled onto the UI thread.
 * DecorateNode turns each node's disk and registry state into styling, and the context menu reads
 * that styling back to decide which actions to enable, so the two must change together. The edit,
 * diff, create, super-create and remove actions copy, write or delete files under the override
 * directory and then restyle the nodes they touched.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DiffPlex.DiffBuilder.Model;
using Infragistics.Win;
using Infragistics.Win.UltraWinTree;
using SyveTia.Common;
using SyveTia.Common.InfragisticsNA.Controls;
using SyveTia.Common.Util;
using SyveTia.Common.WinUI;
using SyveTia.Common.WinUI.Util;
using SyveTia.Common.Xml.Resolver;
using SyveTia.Publish.Core;
using SyveTia.Publish.Core.Project;
using SyveTia.Publish.UserInterface.Dialogs;
using SyveTia.Publish.UserInterface.Resources;
using SyveTia.Publish.UserInterface.Services;

namespace SyveTia.Publish.UserInterface.Controls
{
    /// <summary>
    /// Implements IDocumentUI so the project window can host, activate, focus and close the panel
    /// like any other document.
    /// </summary>
    public class OverridesPanel : Form, IDocumentUI
    {
        /// <summary>
        /// Absolute URI of the override directory. Its LocalPath is the root that every node key is
        /// combined with, and the watcher handlers use it as the prefix for filtering events.
        /// </summary>
        private Uri                  mOverrideDirectoryUri;
        /// <summary>
        /// Registry of base files for the override directory. A non-null Find(key) means the node
        /// has a base file, and that drives bold styling, copy-on-edit, the diff action and the
        /// plugin test.
        /// </summary>
        private BaseFilesRegistry    mBaseFilesRegistry;
        private ProjectWindow        mProjectWindow;
        private MappingUrlResolver   mResolver;
        private Project              mProject;
        /// <summary>
        /// Picks which directory the panel shows. Plugin handling in styling, the menu, editing and
        /// explore-to is turned on only for Format.
        /// </summary>
        private OverrideType         mOverrideType;
        /// <summary>
        /// Set in MouseDown when the press lands on any tree element, and reset in MouseUp when a
        /// node is selected.
        /// </summary>
        private bool                 mIsMouseDownInNodeArea;
        /// <summary>
        /// Node under the most recent mouse press, or null when the press missed every node. The
        /// menu actions and keyboard shortcuts act on this node rather than on the tree's own
        /// selection, and only mouse presses change it.
        /// </summary>
        private UltraTreeNode        mSelectedNode;
        private TreeNodeCompare      mTreeNodeCompare;
        private OverrideExplorerTree mBaseView;
        private System.Windows.Forms.MenuItem mCreateCustomizationOption;
        private System.Windows.Forms.MenuItem mCreateSuperCustomizationOption;
        private System.Windows.Forms.MenuItem mRemoveCustomizationOption;
        private System.Windows.Forms.ContextMenu mContextMenu;
        private System.Windows.Forms.MenuItem mExploreToOption;
        private System.Windows.Forms.MenuItem mViewFileDifferences;
        private System.Windows.Forms.MenuItem mEditFile;
        private System.Windows.Forms.MenuItem mItemSeparator;
        private System.Windows.Forms.MenuItem mConfigureToolsMenuSeparator;
        private System.Windows.Forms.MenuItem mConfigureTools;
        /// <summary>
        /// Watches the parent of the override directory, including subdirectories, so that deleting
        /// the override directory itself is reported. The handlers drop paths outside the override
        /// prefix.
        /// </summary>
        private FileSystemWatcher    mFileSystemWatcher;

        /// <summary>
        /// Wiring order matters. InitializeComponent creates mBaseView and the menu before handlers
        /// are attached, and the override path is read from the window's active target before the
        /// registry, the tree root and the watcher use it.
        /// </summary>
        public OverridesPanel(ProjectWindow window,
                              Project      project,
                              MappingUrlResolver resolver,
                              OverrideType overrideType)
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();

            mProjectWindow               = window;
            mResolver                    = resolver;
            mProject                     = project;
            mOverrideType                = overrideType;
            mIsMouseDownInNodeArea       = false;
            mSelectedNode                = null;
            mTreeNodeCompare             = new TreeNodeCompare();

            // Popup sets only some items in some branches; for example, the plugin branch leaves
            // edit and diff alone. This reset on collapse is what keeps such items disabled until
            // the next Popup decides again.
            this.mContextMenu.Collapse += new EventHandler(ContextMenu_Collapse);

            this.mBaseView.ContextMenu = mContextMenu;
            this.mBaseView.CreateRootNodesEvent +=
                new OverrideExplorerTree.CreateRootNodesEventHandler(this.BaseView_CreateNodeNodesEvent);
            this.mBaseView.BeforeExpand +=
                new BeforeNodeChangedEventHandler(this.BaseView_BeforeExpand);
            this.mBaseView.MouseDown +=
                new MouseEventHandler(this.BaseView_MouseDown);
            this.mBaseView.MouseUp +=
                new MouseEventHandler(this.BaseView_MouseUp);
            this.mBaseView.DoubleClick +=
                new EventHandler(this.BaseView_DoubleClick);
            this.mBaseView.DragDrop +=
                new DragEventHandler(this.BaseView_DragDrop);
            this.mBaseView.DragOver +=
                new DragEventHandler(this.BaseView_DragOver);
            this.mBaseView.KeyPress +=
                new KeyPressEventHandler(this.BaseView_KeyPress);
            this.mBaseView.KeyDown +=
                new KeyEventHandler(this.BaseView_KeyDown);

            string overridePath;

            // A Format panel shows the project format directory, and every other override type
            // shows the target override directory.
            if (mOverrideType == OverrideType.Format)
            {
                overridePath = mProjectWindow.ActiveTarget.ProjectFormatDirectory;
            }
            else
            {
                overridePath = mProjectWindow.ActiveTarget.ProjectTargetOverrideDirectory;
            }

            mOverrideDirectoryUri = new Uri(overridePath);

            // The directory is created up front so that the registry, the tree root and the
            // watcher all start from a root that exists.
            if (!LongPathIO.DirectoryExists(mOverrideDirectoryUri.LocalPath))
            {
                LongPathIO.CreateDirectory(mOverrideDirectoryUri.LocalPath);
            }

            mBaseFilesRegistry            = new BaseFilesRegistry(mOverrideDirectoryUri, mResolver);
            // The tree is told where its files live, but node keys stay relative. For example, key
            // "Pages\page.xsl" means RootPath\Pages\page.xsl.
            mBaseView.RootPath            = overridePath;

            mFileSystemWatcher                     = new FileSystemWatcher(FileUtil.GetDirectoryName(mOverrideDirectoryUri.LocalPath));
            mFileSystemWatcher.IncludeSubdirectories = true;
            mFileSystemWatcher.Deleted            += new FileSystemEventHandler(FileSystemWatcher_Deleted);
            mFileSystemWatcher.Created            += new FileSystemEventHandler(FileSystemWatcher_Created);
            mFileSystemWatcher.Changed            += new FileSystemEventHandler(FileSystemWatcher_Changed);
            mFileSystemWatcher.Renamed            += new RenamedEventHandler(FileSystemWatcher_Renamed);
            // From here on, events can arrive on worker threads. Each handler re-enters itself
            // through Invoke, which needs this form's window handle.
            mFileSystemWatcher.EnableRaisingEvents = true;
        }

        /// <summary>
        /// All cleanup runs inside the mBaseView null check, so a second dispose call skips
        /// straight to the base class.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing && mBaseView != null )
            {
                mBaseView.Dispose();
                // Mono disposes a closed MDI child twice; the cleared field stops the second pass.
                mBaseView = null;
                // Raising events is switched off before disposal and before the directory cleanup
                // below. The cleanup's own deletions then cannot reach the handlers of a form that
                // is being torn down.
                mFileSystemWatcher.EnableRaisingEvents = false;
                mFileSystemWatcher.Dispose();

                FileUtil.CleanupDirectory(mOverrideDirectoryUri.LocalPath);
                FileUtil.CleanupParentDirectories(mOverrideDirectoryUri.LocalPath);
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Designer-generated layout. The menu Index values 0 to 8 fix the order: explore, edit,
        /// diff, separator, create, super-create, remove, separator, configure tools. Texts and
        /// sizes come from the resource file.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.UltraWinTree.UltraTreeColumnSet ultraTreeColumnSet1 = new Infragistics.Win.UltraWinTree.UltraTreeColumnSet();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OverridesPanel));
            this.mBaseView = new OverrideExplorerTree();
            this.mCreateCustomizationOption = new System.Windows.Forms.MenuItem();
            this.mCreateSuperCustomizationOption = new System.Windows.Forms.MenuItem();
            this.mRemoveCustomizationOption = new System.Windows.Forms.MenuItem();
            this.mContextMenu = new System.Windows.Forms.ContextMenu();
            this.mExploreToOption = new System.Windows.Forms.MenuItem();
            this.mEditFile = new System.Windows.Forms.MenuItem();
            this.mViewFileDifferences = new System.Windows.Forms.MenuItem();
            this.mItemSeparator = new System.Windows.Forms.MenuItem();
            this.mConfigureToolsMenuSeparator = new System.Windows.Forms.MenuItem();
            this.mConfigureTools = new System.Windows.Forms.MenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.mBaseView)).BeginInit();
            this.SuspendLayout();
            //
            // mBaseView
            //
            this.mBaseView.AllowDrop = true;
            this.mBaseView.BorderStyle = Infragistics.Win.UIElementBorderStyle.InsetSoft;
            this.mBaseView.ColumnSettings.RootColumnSet = ultraTreeColumnSet1;
            resources.ApplyResources(this.mBaseView, "mBaseView");
            this.mBaseView.FileFilter = null;
            this.mBaseView.Name = "mBaseView";
            this.mBaseView.SelectedPath = "";
            //
            // mCreateCustomizationOption
            //
            resources.ApplyResources(this.mCreateCustomizationOption, "mCreateCustomizationOption");
            this.mCreateCustomizationOption.Index = 4;
            this.mCreateCustomizationOption.Click += new System.EventHandler(this.CreateOverrideOption_Click);
            //
            // mCreateSuperCustomizationOption
            //
            resources.ApplyResources(this.mCreateSuperCustomizationOption, "mCreateSuperCustomizationOption");
            this.mCreateSuperCustomizationOption.Index = 5;
            this.mCreateSuperCustomizationOption.Click += new System.EventHandler(this.CreateSuperOverrideOption_Click);
            //
            // mRemoveCustomizationOption
            //
            resources.ApplyResources(this.mRemoveCustomizationOption, "mRemoveCustomizationOption");
            this.mRemoveCustomizationOption.Index = 6;
            this.mRemoveCustomizationOption.Click += new System.EventHandler(this.RemoveOverrideOption_Click);
            //
            // mContextMenu
            //
            this.mContextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mExploreToOption,
            this.mEditFile,
            this.mViewFileDifferences,
            this.mItemSeparator,
            this.mCreateCustomizationOption,
            this.mCreateSuperCustomizationOption,
            this.mRemoveCustomizationOption,
            this.mConfigureToolsMenuSeparator,
            this.mConfigureTools});
            this.mContextMenu.Popup += new System.EventHandler(this.ContextMenu_Popup);
            //
            // mExploreToOption
            //
            resources.ApplyResources(this.mExploreToOption, "mExploreToOption");
            this.mExploreToOption.Index = 0;
            this.mExploreToOption.Click += new System.EventHandler(this.ExploreToOption_Click);
            //
            // mEditFile
            //
            resources.ApplyResources(this.mEditFile, "mEditFile");
            this.mEditFile.Index = 1;
            this.mEditFile.Click += new System.EventHandler(this.EditFile_Click);
            //
            // mViewFileDifferences
            //
            resources.ApplyResources(this.mViewFileDifferences, "mViewFileDifferences");
            this.mViewFileDifferences.Index = 2;
            this.mViewFileDifferences.Click += new System.EventHandler(this.ViewFileDifferences_Click);
            //
            // mItemSeparator
            //
            this.mItemSeparator.Index = 3;
            resources.ApplyResources(this.mItemSeparator, "mItemSeparator");
            //
            // mConfigureToolsMenuSeparator
            //
            this.mConfigureToolsMenuSeparator.Index = 7;
            resources.ApplyResources(this.mConfigureToolsMenuSeparator, "mConfigureToolsMenuSeparator");
            //
            // mConfigureTools
            //
            this.mConfigureTools.Index = 8;
            resources.ApplyResources(this.mConfigureTools, "mConfigureTools");
            this.mConfigureTools.Click += new System.EventHandler(this.ConfigureTools_Click);
            //
            // OverridesPanel
            //
            this.BackColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.mBaseView);
            this.Name = "OverridesPanel";
            ((System.ComponentModel.ISupportInitialize)(this.mBaseView)).EndInit();
            this.ResumeLayout(false);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            System.Drawing.Drawing2D.GraphicsState state;

            state = e.Graphics.Save();

            e.Graphics.Restore(state);
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
        }

        /// <summary>
        /// Styles every node once the form has loaded, so nodes created before the handle existed
        /// get their bold, color and text.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            DecorateNodes();
        }

        public OverrideType Type
        {
            get
            {
                return mOverrideType;
            }
        }

        public UltraTreeNode SelectedNode
        {
            get
            {
                return mSelectedNode;
            }
        }

        /// <summary>
        /// Absolute path of the selected node's override file, or an empty string when no node is
        /// selected. For example, key "Pages\page.xsl" is combined onto the override directory's
        /// LocalPath.
        /// </summary>
        public string OverridePath
        {
            get
            {
                string overridePath = string.Empty;

                if(mSelectedNode != null)
                {
                    overridePath = System.IO.Path.Combine(mOverrideDirectoryUri.LocalPath, mSelectedNode.Key);
                }

                return overridePath;
            }
        }

        public string DisplayText
        {
            get
            {
                return Strings.StartPage;
            }
        }

        public string Path
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// The override type is appended so that a Format panel and a target-override panel have
        /// different keys: PanelKey, then ":", then the enum name, such as "Format".
        /// </summary>
        public string Key
        {
            get
            {
                return PanelKey + ":" + mOverrideType.ToString();
            }
        }

        System.Windows.Forms.Control IDocumentUI.Control
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// Activation and closing act on the form returned by FindForm.
        /// </summary>
        void IDocumentUI.Activate()
        {
            FindForm().Activate();
        }

        void IDocumentUI.Focus()
        {
            Focus();
        }

        /// <summary>
        /// Returns true once the close has been requested; whether the form actually closed is not
        /// checked.
        /// </summary>
        bool IDocumentUI.Close()
        {
            FindForm().Close();

            return true;
        }

        private void FileSystemWatcher_Deleted(object sender, FileSystemEventArgs e)
        {
            // File System Watcher is executing these callbacks in arbitrary threads
            // Calling this.Invoke ensures this is running on the UI thread
            if(InvokeRequired)
            {
                this.Invoke(new FileSystemEventHandler(FileSystemWatcher_Deleted), new object[]{sender, e});
                return;
            }
            try
            {
                // The watcher covers the parent directory, so events outside the override tree are
                // dropped here. The prefix test ignores case, as Windows paths do.
                if(e.FullPath.StartsWith(mOverrideDirectoryUri.LocalPath, StringComparison.OrdinalIgnoreCase))
                {
                    // We may have deleted a whole hierarchy to so lets clean up any orphaned directories
                    FileUtil.CleanupDirectory(mOverrideDirectoryUri.LocalPath);

                    // Delete of the override directory
                    if(string.Compare(e.FullPath, mOverrideDirectoryUri.LocalPath, true) == 0)
                    {
                        // When the root itself goes, every node is checked again against the
                        // registry and the disk, and the survivors are restyled.
                        this.AuditNodes();
                        this.DecorateNodes();
                    }
                    else
                    {
                        // Turns the absolute path into a tree key. For example,
                        // root\Pages\page.xsl becomes Pages\page.xsl.
                        string deletedFileRelativePath = FileUtil.RelativePath(mOverrideDirectoryUri.LocalPath,
                                                                               FileAttributes.Directory,
                                                                               e.FullPath,
                                                                               FileAttributes.Normal);
                        UltraTreeNode deletedNode = mBaseView.GetNodeByKey(deletedFileRelativePath);

                        if(deletedNode != null)
                        {
                            // The parent is captured before the audit because AuditNode may remove
                            // the node from the tree.
                            UltraTreeNode parentNode = deletedNode.Parent;

                            // True means the node still has a base entry or still exists on disk,
                            // so it stays and is restyled both ways, for instance losing its bold.
                            // False means it was removed, and only its former ancestors need
                            // restyling.
                            if(AuditNode(deletedNode))
                            {
                                DecorateNode(deletedNode, DecorateEnum.Children);
                                DecorateNode(deletedNode, DecorateEnum.Parents);
                            }
                            else
                            {
                                DecorateNode(parentNode, DecorateEnum.Parents);
                            }
                        }
                    }
                }
            }
            catch(Exception error)
            {
                HandleException(error);
            }
        }

        private void FileSystemWatcher_Created(object sender, FileSystemEventArgs e)
        {
            // File System Watcher is executing these callbacks in arbitrary threads
            // Calling this.Invoke ensures this is running on the UI thread
            if(InvokeRequired)
            {
                this.Invoke(new FileSystemEventHandler(FileSystemWatcher_Created), new object[]{sender, e});
                return;
            }
            try
            {
                if(e.FullPath.StartsWith(mOverrideDirectoryUri.LocalPath, StringComparison.OrdinalIgnoreCase))
                {
                    // Adds the node, plus the full contents when a directory was created, and
                    // returns the node for the created path. It returns null if the path no longer
                    // exists by the time this runs on the UI thread.
                    UltraTreeNode selectedNode = SyncOverridePath(e.FullPath);

                    if(selectedNode != null)
                    {
                        // The subtree is restyled downward first, then the chain of ancestors
                        // upward.
                        DecorateNode(selectedNode, DecorateEnum.Children);
                        DecorateNode(selectedNode, DecorateEnum.Parents);
                    }
                }
            }
            catch(Exception error)
            {
                HandleException(error);
            }
        }

        private void FileSystemWatcher_Changed(object sender, FileSystemEventArgs e)
        {
            // File System Watcher is executing these callbacks in arbitrary threads
            // Calling this.Invoke ensures this is running on the UI thread
            if(InvokeRequired)
            {
                this.Invoke(new FileSystemEventHandler(FileSystemWatcher_Changed), new object[]{sender, e});
                return;
            }
            try
            {
                // Only nodes already in the tree are restyled; a change event never adds nodes.
                string changedFileRelativePath = FileUtil.RelativePath(mOverrideDirectoryUri.LocalPath,
                                                                       FileAttributes.Directory,
                                                                       e.FullPath,
                                                                       FileAttributes.Normal);
                UltraTreeNode changedNode = mBaseView.GetNodeByKey(changedFileRelativePath);

                if(changedNode != null)
                {
                    // Restyling upward from the changed node recomputes the unchanged marker,
                    // which compares file contents, after every edit.
                    DecorateNode(changedNode, DecorateEnum.Parents);
                }
            }
            catch(Exception error)
            {
                HandleException(error);
            }
        }

        private void FileSystemWatcher_Renamed(object sender, RenamedEventArgs e)
        {
            // File System Watcher is executing these callbacks in arbitrary threads
            // Calling this.Invoke ensures this is running on the UI thread
            if(InvokeRequired)
            {
                this.Invoke(new RenamedEventHandler(FileSystemWatcher_Renamed), new object[]{sender, e});
                return;
            }
            try
            {
                string oldRelativePath = FileUtil.RelativePath(mOverrideDirectoryUri.LocalPath,
                                                               FileAttributes.Directory,
                                                               e.OldFullPath,
                                                               FileAttributes.Normal);
                string relativePath    = FileUtil.RelativePath(mOverrideDirectoryUri.LocalPath,
                                                               FileAttributes.Directory,
                                                               e.FullPath,
                                                               FileAttributes.Normal);
                // Everything hinges on the old key. If the old name has no node, the rename is
                // ignored, including the new name.
                UltraTreeNode oldNode     = GetNodeByKey(oldRelativePath);

                if(oldNode != null)
                {
                    UltraTreeNode parentNode = oldNode.Parent;

                    // Same keep-or-remove decision as in the Deleted handler, applied to the old
                    // name.
                    if(AuditNode(oldNode))
                    {
                        DecorateNode(oldNode, DecorateEnum.Children);
                        DecorateNode(oldNode, DecorateEnum.Parents);
                    }
                    else
                    {
                        DecorateNode(parentNode, DecorateEnum.Parents);
                    }

                    // The node for the new name is created, along with any missing parent
                    // directories, as a directory or a file depending on what now exists at the
                    // new path.
                    UltraTreeNode newNode = CreateAndAddNodeHierarchy(relativePath, LongPathIO.DirectoryExists(e.FullPath));

                    if(newNode != null)
                    {
                        DecorateNode(newNode, DecorateEnum.Children);
                        DecorateNode(newNode, DecorateEnum.Parents);
                    }
                }
            }
            catch(Exception error)
            {
                HandleException(error);
            }
        }

        /// <summary>
        /// Adds a node for each registry child of the container key, so only entries known to the
        /// registry appear on expansion. Files that exist only on disk come from the watcher.
        /// CreateAndAddNodeHierarchy reuses existing nodes, so expanding again does not duplicate
        /// them. With an empty container, Path.Combine returns just the child name, which gives
        /// root-level keys.
        /// </summary>
        private void BaseView_EnsureNodesExist(string paramContainerPath, TreeNodesCollection paramContainerNodes)
        {
            List<HierarchyEntry> childEntries = mBaseFilesRegistry.AllChildren(paramContainerPath);

            if(childEntries.Count > 0)
            {
                foreach(HierarchyEntry childEntry in childEntries)
                {
                    string childPath = System.IO.Path.Combine(paramContainerPath, childEntry.FSInfo.Name);

                    CreateAndAddNodeHierarchy(childPath, childEntry.IsDirectory);
                }
            }
        }

        /// <summary>
        /// Raised when the tree builds its roots. The empty key stands for the top level, and the
        /// whole tree is styled afterwards.
        /// </summary>
        private void BaseView_CreateNodeNodesEvent(object sender, CreateRootNodesEventArgs e)
        {
            try
            {
                BaseView_EnsureNodesExist(string.Empty, mBaseView.Nodes);

                DecorateNodes();
            }
            catch(Exception error)
            {
                this.HandleException(error);
            }
        }

        /// <summary>
        /// Builds the children just before the node opens, then styles the node and its subtree so
        /// the new children show their override state.
        /// </summary>
        private void BaseView_BeforeExpand(object sender, CancelableNodeEventArgs e)
        {
            try
            {
                BaseView_EnsureNodesExist(e.TreeNode.Key, e.TreeNode.Nodes);
                DecorateNode(e.TreeNode, DecorateEnum.Children);
            }
            catch(Exception error)
            {
                this.HandleException(error);
            }
        }

        private void BaseView_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                // Runs the form's own mouse-up handling before the tree-specific logic.
                base.OnMouseUp(e);

                if(mIsMouseDownInNodeArea && mBaseView.SelectedNodes.Count > 0)
                {
                    UltraTreeNode selectedNode = mBaseView.SelectedNodes[0];

                    mIsMouseDownInNodeArea = false;
                }
            }
            catch(Exception error)
            {
                HandleException(error);
            }
        }

        private void BaseView_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                // Cleared first so that a press which hits no element leaves the flag false.
                mIsMouseDownInNodeArea = false;
                base.OnMouseDown(e);
                UIElement MouseDownElement;
                MouseDownElement = this.mBaseView.UIElement.ElementFromPoint(new Point(e.X, e.Y));
                // Updated on every press, left or right. A press on empty space sets it to null,
                // and Popup then disables all item actions.
                mSelectedNode = mBaseView.GetNodeFromPoint(new Point(e.X, e.Y));

                if(MouseDownElement != null)
                {
                    // A press on an expansion indicator only toggles the node and does not select
                    // it.
                    if(!(MouseDownElement is Infragistics.Win.UltraWinGrid.ExpansionIndicatorUIElement))
                    {
                        // check if mouse down event happened in the node area
                        if(null != MouseDownElement.GetAncestor(typeof(NodeClientAreaUIElement)))
                        {
                            // check if mouse down event actually happen on a node
                            if(mSelectedNode != null)
                            {
                                mSelectedNode.Selected       = true;
                                mBaseView.ActiveNode          = mSelectedNode;
                                // Tree doesn't seem to fire context menu when right click is done on a node
                                ContextMenu_Popup(null, null);
                            }
                        }
                    }

                    // Set for any element hit, including expansion indicators and areas outside
                    // nodes.
                    mIsMouseDownInNodeArea = true;
                }
            }
            catch(Exception error)
            {
                HandleException(error);
            }
        }

        /// <summary>
        /// Double-click and Enter both open the file selected by the last mouse press.
        /// </summary>
        private void BaseView_DoubleClick(object sender, EventArgs e)
        {
            EditFile();
        }

        private void BaseView_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Character 13 is the carriage return that the Enter key produces.
            if(e.KeyChar == (char)13)
            {
                EditFile();
            }
        }

        private void BaseView_KeyDown(object sender, KeyEventArgs e)
        {
            // The Delete key removes the override of the node chosen by the last mouse press.
            // RemoveCustomization asks for confirmation first. Moving the selection with the
            // keyboard does not change which node is affected.
            if(e.KeyCode == Keys.Delete)
            {
                RemoveCustomization();
            }
        }

        /// <summary>
        /// Only restyles the node under the drop point and its subtree. Nodes for any new files
        /// come from the watcher's Created events.
        /// </summary>
        private void BaseView_DragDrop(object sender, DragEventArgs e)
        {
            try
            {
                // check to see if the data associated with this 
                // event is a filename
                if(e.Data.GetDataPresent(DataFormats.FileDrop))
                {
                    UltraTreeNode dropNode;
                    Point         treeViewPoint;

                    treeViewPoint = mBaseView.PointToClient(new Point(e.X, e.Y));
                    // GetNodeFromPoint may return null over empty space; DecorateNode ignores a
                    // null node.
                    dropNode      = mBaseView.GetNodeFromPoint(treeViewPoint);

                    DecorateNode(dropNode, DecorateEnum.Children);
                }
            }
            catch(Exception error)
            {
                this.HandleException(error);
            }
        }

        private void BaseView_DragOver(object sender, DragEventArgs e)
        {
            try
            {
                // check to see if the data associated with this 
                // event is a filename
                if(e.Data.GetDataPresent(DataFormats.FileDrop))
                {
                    UltraTreeNode overNode;
                    Point         treeViewPoint;

                    treeViewPoint = mBaseView.PointToClient(new Point(e.X, e.Y));
                    overNode      = mBaseView.GetNodeFromPoint(treeViewPoint);

                    // Visually show the member that we're over
                    if(overNode != null)
                    {
                        // Selecting the node under the pointer is the only feedback given; the
                        // drop effect is left unchanged here.
                        overNode.Selected = true;
                    }
                }
            }
            catch(Exception error)
            {
                this.HandleException(error);
            }
        }

        private void EditFile_Click(object sender, EventArgs e)
        {
            EditFile();
        }

        private void ViewFileDifferences_Click(object sender, EventArgs e)
        {
            ViewFileDifferences();
        }

        private void CreateOverrideOption_Click(object sender, EventArgs e)
        {
            CreateCustomization();
        }

        private void CreateSuperOverrideOption_Click(object sender, EventArgs e)
        {
            CreateSuperCustomization();
        }

        private void RemoveOverrideOption_Click(object sender, EventArgs e)
        {
            RemoveCustomization();
        }

        private void ConfigureTools_Click(object sender, EventArgs e)
        {
            ConfigureTools();
        }

        /// <summary>
        /// Turns every item action off. Separators and Configure Tools are not touched, so they
        /// stay usable.
        /// </summary>
        private void ContextMenu_Collapse(object sender, EventArgs e)
        {
            mExploreToOption.Enabled            = false;
            mEditFile.Enabled                   = false;
            mViewFileDifferences.Enabled        = false;
            mCreateCustomizationOption.Enabled  = false;
            mCreateSuperCustomizationOption.Enabled = false;
            mRemoveCustomizationOption.Enabled  = false;
        }

        private void ContextMenu_Popup(object sender, EventArgs e)
        {
            try
            {
                if(mSelectedNode != null)
                {
                    // Is the file a Plugin
                    if(mOverrideType == OverrideType.Format && IsPluginFile(mSelectedNode))
                    {
                        // For a plugin file, create and super-create stay off. Remove is enabled
                        // only when the node is bold, meaning an override exists over the plugin's
                        // base file.
                        mExploreToOption.Enabled           = true;
                        mCreateCustomizationOption.Enabled = false;
                        mCreateSuperCustomizationOption.Enabled = false;

                        if(mSelectedNode.Override.NodeAppearance.FontData.Bold == DefaultableBoolean.True)
                        {
                            // Is overridden cannot open
                            mRemoveCustomizationOption.Enabled = true;
                        }
                    }
                    // Is the file overridden (files only)
                    else if((mSelectedNode.Override.NodeAppearance.FontData.Bold == DefaultableBoolean.True ||
                             mSelectedNode.Override.NodeAppearance.ForeColor     == Color.Blue) &&
                            mSelectedNode.Override.ShowExpansionIndicator == ShowExpansionIndicator.Never)
                    {
                        mExploreToOption.Enabled = true;
                        mCreateCustomizationOption.Enabled = false;
                        mCreateSuperCustomizationOption.Enabled = false;
                        mRemoveCustomizationOption.Enabled = true;
                        mViewFileDifferences.Enabled       = true;

                        // Check if file exists first
                        if(LongPathIO.FileExists(OverridePath))
                        {
                            mEditFile.Enabled = true;
                        }
                    }
                    else
                    {
                        // Not overridden. Create is offered only for files, and super-create only
                        // when the key ends in ".xsl". The extension comparison is exact, so
                        // ".XSL" does not qualify.
                        mExploreToOption.Enabled = true;

                        if(mSelectedNode.Override.ShowExpansionIndicator == ShowExpansionIndicator.Never)
                        {
                            mCreateCustomizationOption.Enabled = true;
                        }

                        if (System.IO.Path.GetExtension(mSelectedNode.Key) == ".xsl")
                        {
                            mCreateSuperCustomizationOption.Enabled = true;
                        }

                        mEditFile.Enabled            = false;
                        mViewFileDifferences.Enabled = false;
                        mRemoveCustomizationOption.Enabled = false;
                    }
                }
                else
                {
                    // With no node under the last press, every item action is turned off.
                    mExploreToOption.Enabled            = false;
                    mEditFile.Enabled                   = false;
                    mViewFileDifferences.Enabled        = false;
                    mCreateCustomizationOption.Enabled  = false;
                    mCreateSuperCustomizationOption.Enabled = false;
                    mRemoveCustomizationOption.Enabled  = false;
                }
            }
            catch(Exception error)
            {
                HandleException(error);
            }
        }

        private void ExploreToOption_Click(object sender, EventArgs e)
        {
            ExploreTo();
        }

        /// <summary>
        /// Starts at No, so if the message box cannot be shown the failure counts as a refusal and
        /// nothing is overwritten.
        /// </summary>
        private DialogResult WarnOverwrite(string targetPath)
        {
            DialogResult result = DialogResult.No;

            try
            {
                result = MessageBox.Show(Strings.OverwriteCustomizationWarningFormat(targetPath),
                                         Strings.OverwriteCustomizationWarningTitle,
                                         MessageBoxButtons.YesNo,
                                         MessageBoxIcon.Warning);
            }
            catch(Exception error)
            {
                HandleException(error);
            }

            return result;
        }

        /// <summary>
        /// Starts at No, so if the message box cannot be shown the removal is not carried out.
        /// </summary>
        private DialogResult WarnRemove(string targetPath)
        {
            DialogResult result = DialogResult.No;

            try
            {
                result = MessageBox.Show(Strings.RemoveCustomizationWarningFormat(targetPath),
                                         Strings.RemoveCustomizationWarningTitle,
                                         MessageBoxButtons.YesNo,
                                         MessageBoxIcon.Warning);
            }
            catch(Exception error)
            {
                HandleException(error);
            }

            return result;
        }

        /// <summary>
        /// Iterates backwards because AuditNode may remove nodes, and going from the end keeps the
        /// remaining indexes valid.
        /// </summary>
        public void AuditNodes()
        {
            for(int i = mBaseView.Nodes.Count - 1; i >= 0; i--)
            {
                AuditNode(mBaseView.Nodes[i]);
            }
        }

        /// <summary>
        /// Depth-first. Children are checked before their parent, and a node is kept when the
        /// registry knows its key or its path exists on disk. The return value reflects only this
        /// node, not its children.
        /// </summary>
        private bool AuditNode(UltraTreeNode node)
        {
            bool auditedGood = false;

            try
            {
                if(node != null)
                {
                    if(node.HasNodes)
                    {
                        for(int i = node.Nodes.Count - 1; i >= 0; i--)
                        {
                            AuditNode(node.Nodes[i]);
                        }
                    }

                    // A registry entry keeps the node even when no override file exists, because
                    // the base file is still there to be customized.
                    if(mBaseFilesRegistry.Find(node.Key) != null)
                    {
                        auditedGood = true;
                    }
                    else
                    {
                        //Removing nodes if Override file and previouse default file is missing
                        string fullPath = System.IO.Path.Combine(mOverrideDirectoryUri.LocalPath,
                                                   node.Key);
                        // An override-only node stays only while its file or directory exists.
                        auditedGood = LongPathIO.FileExists(fullPath) || LongPathIO.DirectoryExists(fullPath);

                        if(!auditedGood) 
                        {
                            //remove node    
                            node.Remove();
                        }
                    }
                }
            }
            catch(Exception error)
            {
                HandleException(error);
            }

            return auditedGood;
        }

        /// <summary>
        /// Styles each root node and, through Children, its whole subtree.
        /// </summary>
        public void DecorateNodes()
        {
            foreach(UltraTreeNode currentNode in mBaseView.Nodes)
            {
                DecorateNode(currentNode, DecorateEnum.Children);
            }
        }

        /// <summary>
        /// Derives bold, color and text from disk and registry state. For example, key
        /// "Pages\page.xsl" with an override that has identical content to its base file becomes
        /// bold and black, with its text passed through OverrideFileUnchangedFormat. An override
        /// with no base entry is blue, not bold, with the plain name. A node with no override is
        /// black, or gray for a plugin file, and not bold.
        /// </summary>
        private void DecorateNode(UltraTreeNode node, DecorateEnum decorate)
        {
            try
            {
                if(node != null)
                {
                    string absPath = System.IO.Path.Combine(mOverrideDirectoryUri.LocalPath, node.Key);
                    DefaultableBoolean isCache  = DefaultableBoolean.False;
                    Color fileColor    = Color.Black;

                    // Was the file provided by a plugin
                    if(mOverrideType == OverrideType.Format && IsPluginFile(node))
                    {
                        fileColor = Color.Gray;
                        node.Enabled = false;
                    }

                    // The text is reset to the bare file name on each pass, so the unchanged
                    // marker disappears once the contents differ.
                    string cachedFileText = System.IO.Path.GetFileName(node.Key);

                    // determine if file exists
                    if(LongPathIO.FileExists(absPath) ||
                       LongPathIO.DirectoryExists(absPath))
                    {
                        HierarchyEntry baseEntry = mBaseFilesRegistry.Find(node.Key);

                        // did the file exist from a base location?
                        if(baseEntry != null)
                        {
                            // yes, show it in bold
                            isCache = DefaultableBoolean.True;
                            // Only files are compared. A directory with a base entry is bold but
                            // keeps its plain name.
                            if (LongPathIO.FileExists(absPath) && baseEntry.IsFile && FileUtil.FilesEqual(baseEntry.FSInfo.FullName, absPath))
                            {
                               cachedFileText = Strings.OverrideFileUnchangedFormat(cachedFileText);
                            }
                        }
                        else
                        {
                            // no colour it blue
                            fileColor = Color.Blue;
                        }
                    }
                    // Each property is assigned only when it differs from the value already on the
                    // node.
                    if(node.Override.NodeAppearance.FontData.Bold != isCache)
                    {
                        node.Override.NodeAppearance.FontData.Bold = isCache;
                    }

                    if(node.Override.NodeAppearance.ForeColor != fileColor)
                    {
                        node.Override.NodeAppearance.ForeColor = fileColor;
                    }

                    if(node.Text != cachedFileText)
                    {
                        node.Text = cachedFileText;
                    }

                    // Node styles just this node. Children recurses down the subtree, and Parents
                    // walks up one ancestor at a time to the root.
                    if(decorate != DecorateEnum.Node)
                    {
                        if(decorate == DecorateEnum.Children)
                        {
                            if(node.HasNodes)
                            {
                                foreach(UltraTreeNode currentNode in node.Nodes)
                                {
                                    DecorateNode(currentNode, decorate);
                                }
                            }
                        }
                        else if(decorate == DecorateEnum.Parents)
                        {
                            if(node.Parent != null)
                            {
                                DecorateNode(node.Parent, decorate);
                            }
                        }
                    }
                }
            }
            catch(Exception error)
            {
                HandleException(error);
            }
        }

        /// <summary>
        /// Copy-on-edit. The first edit of a base file copies it into the override directory,
        /// creating parent folders as needed, and then opens the override copy rather than the
        /// base. When no node is selected, the key lookup throws and the error is only logged.
        /// </summary>
        public void EditFile()
        {
            //preventing showing file if it is plugin file
            if(mOverrideType != OverrideType.Format || !IsPluginFile(mSelectedNode))
            {
                try
                {
                    // determine if file has to be copied to the override
                    // directory
                    HierarchyEntry baseEntry   = mBaseFilesRegistry.Find(mSelectedNode.Key);
                    string         overridePath = System.IO.Path.Combine(mOverrideDirectoryUri.LocalPath, mSelectedNode.Key);

                    if(baseEntry != null && baseEntry.IsFile)
                    {
                        if(!LongPathIO.FileExists(overridePath))
                        {
                            // check if directory exists
                            if(!LongPathIO.DirectoryExists(FileUtil.GetDirectoryName(overridePath)))
                            {
                                LongPathIO.CreateDirectory(FileUtil.GetDirectoryName(overridePath));
                            }

                            LongPathIO.CopyFile(baseEntry.FSInfo.FullName, overridePath, true);
                            // The copy carries the source's attributes, so read-only is cleared to
                            // make the override editable.
                            FileUtil.UnsetReadOnly(overridePath);
                        }
                    }

                    // Restyles the node and its ancestors right away. The watcher's Created event
                    // for the copy arrives later.
                    DecorateNode(mSelectedNode, DecorateEnum.Parents);

                    if(LongPathIO.FileExists(overridePath))
                    {
                        try
                        {
                            // open it up with a text editor
                            var publisherPreferences = SyveTiaContainerApplication.GetService<PublisherPreferences>();
                            string fileExtension = System.IO.Path.GetExtension(overridePath);

                            // The preferences hold space-separated extension lists. A match needs
                            // a list entry equal to the lowercased extension, including its dot,
                            // such as ".xsl".
                            string[] textEditorTypes = publisherPreferences.TextEditorFileExtensions.Split(' ');
                            bool isTextFile = false;
                            foreach (string t in textEditorTypes)
                            {
                                if (fileExtension.ToLower() == t)
                                {
                                    isTextFile = true;
                                    break;
                                }
                            }

                            string[] imageEditorTypes = publisherPreferences.ImageEditorFileExtensions.Split(' ');
                            bool isImageFile = false;
                            foreach (string t in imageEditorTypes)
                            {
                                if (fileExtension.ToLower() == t)
                                {
                                    isImageFile = true;
                                    break;
                                }
                            }

                            // The text list is checked first, so an extension found in both lists
                            // opens in the text editor.
                            if (isTextFile)
                            {
                                //Check if user wants to use the Windows Text Editor or one specified in the Preferences
                                if (publisherPreferences.UseWindowsTextEditor)
                                {
                                    SyveTia.Common.Windows.ShellOpen.Start(overridePath);
                                }
                                else
                                {
                                    if (LongPathIO.FileExists(publisherPreferences.TextEditor))
                                    {
                                        Process aProcess = new Process();
                                        aProcess.StartInfo.FileName = publisherPreferences.TextEditor;
                                        // The path is wrapped in quotes so that spaces in it stay
                                        // within one argument. With UseShellExecute off, the
                                        // editor executable is started directly.
                                        aProcess.StartInfo.Arguments = "\"" + overridePath + "\"";
                                        aProcess.StartInfo.UseShellExecute = false;
                                        aProcess.Start();
                                    }
                                    else // should never happen, but if it does...
                                    {
                                        SyveTia.Common.Windows.ShellOpen.Start(overridePath);
                                    }
                                }
                            }
                            else if (isImageFile)
                            {
                                //Check if user wants to use the Windows Image Editor or one specified in the Preferences
                                if (publisherPreferences.UseWindowsImageEditor)
                                {
                                    SyveTia.Common.Windows.ShellOpen.Start(overridePath);
                                }
                                else
                                {
                                    if (LongPathIO.FileExists(publisherPreferences.ImageEditor))
                                    {
                                        Process aProcess = new Process();
                                        aProcess.StartInfo.FileName = publisherPreferences.ImageEditor;
                                        aProcess.StartInfo.Arguments = "\"" + overridePath + "\"";
                                        aProcess.StartInfo.UseShellExecute = false;
                                        aProcess.Start();
                                    }
                                    else // should never happen, but if it does...
                                    {
                                        SyveTia.Common.Windows.ShellOpen.Start(overridePath);
                                    }
                                }
                            }
                            else
                            {
                                // assume binary type, so open it with system default program association
                                SyveTia.Common.Windows.ShellOpen.Start(overridePath);
                            }
                        }
                        catch (System.ComponentModel.Win32Exception)
                        {
                            // Suppress this exception silently.
                            // If the user picked a file type that doesn't
                            // have a default system program association, .Net throws 
                            // this exception.
                        }
                    }
                }
                catch(Exception error)
                {
                    HandleException(error);
                }
            }
        }

        /// <summary>
        /// Compares the base file with its override, and does so only when both a base file and an
        /// override file exist. Any failure is shown in a warning box rather than logged.
        /// </summary>
        public void ViewFileDifferences()
        {
            try
            {
                string      nodeKey        = mSelectedNode.Key;
                HierarchyEntry baseEntry     = mBaseFilesRegistry.Find(nodeKey);
                string      overridePath = System.IO.Path.Combine(mOverrideDirectoryUri.LocalPath,
                                                        nodeKey);

                if(baseEntry != null && baseEntry.IsFile && LongPathIO.FileExists(overridePath))
                {
                    var publisherPreferences = SyveTiaContainerApplication.GetService<PublisherPreferences>();
                    string userDiffCommand = publisherPreferences.DiffCommand;
                    if (!string.IsNullOrEmpty(userDiffCommand))
                    {
                        // A configured diff command is written to a temporary batch file and run
                        // from there. For example, diff "${BaseFile}" "${OverrideFile}" becomes
                        // diff followed by the two full paths. The paths are inserted as they are,
                        // so any quoting comes from the command text.
                        string tempPath = SyveTia.Common.IO.Path.Unique.GetUniqueTempFilePath() + ".bat";
                        using (var writer = new StreamWriter(tempPath))
                        {
                            string replaceBaseFile = userDiffCommand.Replace("${BaseFile}",
                                                                         baseEntry.FSInfo.FullName);
                            string replaceOverride = replaceBaseFile.Replace("${OverrideFile}",
                                                                             overridePath);
                            writer.Write(replaceOverride);
                        }

                        var type = new Process();
                        // Exited is raised only with EnableRaisingEvents on, and that handler
                        // deletes the temporary batch file once the command ends.
                        type.EnableRaisingEvents = true;
                        type.Exited += delegate(System.Object sender, EventArgs e)
                        {
                            if (LongPathIO.FileExists(tempPath))
                            {
                                LongPathIO.DeleteFile(tempPath);
                            }
                        };
                        type.StartInfo.FileName = tempPath;
                        // Runs the batch file without a console window.
                        type.StartInfo.CreateNoWindow = true;
                        type.StartInfo.UseShellExecute = false; 
                        type.Start();
                    }
                    else
                    {
                        // With no command configured, the built-in diff dialog opens modeless,
                        // owned by the containing form.
                        var differencePlexDialog = new FileDiffViewerDialog(baseEntry.FSInfo.FullName, overridePath);
                        differencePlexDialog.Show(FindForm());
                    }
                }
            }
            catch (System.Exception error)
            {
                System.Windows.Forms.MessageBox.Show(error.Message, "Diff Exception",
                                                     System.Windows.Forms.MessageBoxButtons.OK,
                                                     System.Windows.Forms.MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Copies the base file over the override path. If an override already exists, it is
        /// replaced only after the user confirms. If a directory sits at that path, nothing is
        /// copied. Otherwise the parent folders are created and the file is copied.
        /// </summary>
        public void CreateCustomization()
        {
            try
            {
                string        nodeKey        = mSelectedNode.Key;
                HierarchyEntry baseEntry     = mBaseFilesRegistry.Find(nodeKey);
                string        overridePath = System.IO.Path.Combine(mOverrideDirectoryUri.LocalPath, nodeKey);

                if(baseEntry != null && baseEntry.IsFile)
                {
                    if(LongPathIO.FileExists(overridePath))
                    {
                        // Ask to overwrite
                        if(WarnOverwrite(overridePath) == DialogResult.Yes)
                        {
                            // Cannot create a customisation of a customisation that is read only
                            FileUtil.UnsetReadOnly(overridePath);

                            LongPathIO.CopyFile(baseEntry.FSInfo.FullName, overridePath, true);
                            
                            // The above LongPathIO.CopyFile copies the attributes of
                            // baseEntry.FSInfo.FullName, which is the plugin's value.
                            // This will make our customization a readonly, which we don't want.
                            FileUtil.UnsetReadOnly(overridePath);
                       }
                    }
                    else if(!LongPathIO.DirectoryExists(overridePath))
                    {
                        // check if directory exists
                        string absoluteDirectory = FileUtil.GetDirectoryName(overridePath);

                        if(!LongPathIO.DirectoryExists(absoluteDirectory))
                        {
                            LongPathIO.CreateDirectory(absoluteDirectory);
                        }

                        LongPathIO.CopyFile(baseEntry.FSInfo.FullName, overridePath, true);
                        FileUtil.UnsetReadOnly(overridePath);
                    }

                    // Only this node is restyled. Its ancestors are updated by the watcher's
                    // Created or Changed handling.
                    DecorateNode(mSelectedNode, DecorateEnum.Node);

                    // Sets the menu to the overridden state directly, so it matches before the
                    // next popup recomputes it.
                    mExploreToOption.Enabled           = true;
                    mCreateCustomizationOption.Enabled = false;
                    mCreateSuperCustomizationOption.Enabled = false;
                    mRemoveCustomizationOption.Enabled = true;
                }
            }
            catch(Exception error)
            {
                HandleException(error);
            }
        }

        /// <summary>
        /// Same flow as CreateCustomization, but instead of copying the base file it writes the
        /// skeleton stylesheet in smSuperContent.
        /// </summary>
        public void CreateSuperCustomization()
        {
            try
            {
                string nodeKey = mSelectedNode.Key;
                HierarchyEntry baseEntry = mBaseFilesRegistry.Find(nodeKey);
                string overridePath = System.IO.Path.Combine(mOverrideDirectoryUri.LocalPath, nodeKey);

                if (baseEntry != null && baseEntry.IsFile)
                {
                    if (LongPathIO.FileExists(overridePath))
                    {
                        // Ask to overwrite
                        if (WarnOverwrite(overridePath) == DialogResult.Yes)
                        {
                            // Read-only is cleared before opening the file for writing, because
                            // StreamWriter cannot open a read-only file.
                            FileUtil.UnsetReadOnly(overridePath);
                            
                            // StreamWriter with only a path replaces the file's contents and
                            // writes UTF-8, which matches the encoding the skeleton declares.
                            using (var writer = new StreamWriter(overridePath))
                            {
                                writer.Write(smSuperContent);
                            }
                            FileUtil.UnsetReadOnly(overridePath);
                        }
                    }
                    else if (!LongPathIO.DirectoryExists(overridePath))
                    {
                        // check if directory exists
                        string absoluteDirectory = FileUtil.GetDirectoryName(overridePath);

                        if (!LongPathIO.DirectoryExists(absoluteDirectory))
                        {
                            LongPathIO.CreateDirectory(absoluteDirectory);
                        }

                        using (var writer = new StreamWriter(overridePath))
                        {
                            writer.Write(smSuperContent);
                        }
                    }

                    DecorateNode(mSelectedNode, DecorateEnum.Node);

                    mExploreToOption.Enabled = true;
                    mCreateCustomizationOption.Enabled = false;
                    mCreateSuperCustomizationOption.Enabled = false;
                    mRemoveCustomizationOption.Enabled = true;
                }
            }
            catch (Exception error)
            {
                HandleException(error);
            }
        }

        /// <summary>
        /// Skeleton XSL override that imports wwtransform:super and defines no templates. Under
        /// XSLT import precedence, any template the user adds here outranks the imported one with
        /// the same match.
        /// </summary>
        static readonly string smSuperContent =
@"<?xml version=""1.0"" encoding=""UTF-8""?>
<xsl:stylesheet version=""1.0"" xmlns=""http://www.w3.org/1999/xhtml""
                              xmlns:html=""http://www.w3.org/1999/xhtml""
                              xmlns:xsl=""http://www.w3.org/1999/XSL/Transform""
                              xmlns:wwmode=""urn:SyveTia-Engine-Mode""
                              xmlns:wwdoc=""urn:SyveTia-Document-Schema""
                              xmlns:wwsplits=""urn:SyveTia-Engine-Splits-Schema""
                              xmlns:wwproject=""urn:SyveTia-Publish-Project""
                              xmlns:wwlog=""urn:SyveTia-XSLT-Extension-Log""
                              xmlns:wwprojext=""urn:SyveTia-XSLT-Extension-Project""
                              exclude-result-prefixes=""xsl wwmode wwdoc wwproject wwlog wwprojext""
>
 <xsl:import href=""wwtransform:super"" />

 <!-- Write templates here -->
 <!--                      -->
</xsl:stylesheet>
";

        /// <summary>
        /// Only a file can be removed, and only after confirmation. Once the file is deleted, a
        /// node that has a base entry stays and falls back to plain styling, while a node with no
        /// base entry is removed from the tree.
        /// </summary>
        public void RemoveCustomization()
        {
            try
            {
                string        nodeKey        = mSelectedNode.Key;
                HierarchyEntry baseEntry     = mBaseFilesRegistry.Find(nodeKey);
                string        overridePath = System.IO.Path.Combine(mOverrideDirectoryUri.LocalPath, nodeKey);
                bool          fileDeleted  = false;

                if(LongPathIO.FileExists(overridePath))
                {
                    // Ask to remove
                    if (WarnRemove(overridePath) == DialogResult.Yes)
                    {
                        try
                        {
                            LongPathIO.DeleteFile(overridePath);

                            // update decoration if file was removed
                            DecorateNode(mSelectedNode, DecorateEnum.Node);

                            fileDeleted = true;
                        }
                        catch (Exception deleteError)
                        {
                            // A failed delete shows its message, and fileDeleted stays false, so
                            // the node is kept.
                            MessageBox.Show(deleteError.Message, "", MessageBoxButtons.RetryCancel);
                        }
                    }
                }

                // A file without a base file disappears from the tree once deleted
                if (baseEntry == null && fileDeleted) 
                {
                   // remove node    
                   mSelectedNode.Remove(); 
                }
            }
            catch(Exception error)
            {
                HandleException(error);
            }
        }

        /// <summary>
        /// Tries the locations in order: the override file, the override directory, then, for
        /// Format panels only, the plugin skin file, and finally the base entry. Errors from
        /// opening a folder are ignored.
        /// </summary>
        public void ExploreTo()
        {
            try
            {
                string overridePath = System.IO.Path.Combine(mOverrideDirectoryUri.LocalPath,
                                                   mSelectedNode.Key);
                if(LongPathIO.FileExists(overridePath))
                {
                    FileService.Instance.DisplayFileLocation(overridePath);
                }
                else if(LongPathIO.DirectoryExists(overridePath))
                {
                    try
                    {
                        SyveTia.Common.Windows.ShellOpen.Start(overridePath);
                    }
                    catch
                    {
                    }
                }
                else if(mOverrideType == OverrideType.Format  && IsPluginFile(mSelectedNode))
                {
                    // The plugin copy lives at
                    // WorkspaceDirectory\Plugins\Targets\<TargetID>\skin\<key>, the same layout
                    // IsPluginFile checks.
                    string pluginsDirectory = mProject.WorkspaceDirectory;
                    string targetID = ((Target)mProjectWindow.ActiveTarget).TargetID.ToString();
                    string pluginlFilePath = System.IO.Path.Combine(
                        new string[] { pluginsDirectory, "Plugins", 
                            "Targets", targetID, "skin",
                            mSelectedNode.Key}
                        );

                    if(LongPathIO.FileExists(pluginlFilePath))
                    {
                        FileService.Instance.DisplayFileLocation(pluginlFilePath);
                    }
                }
                else
                {
                    HierarchyEntry baseEntry = mBaseFilesRegistry.Find(mSelectedNode.Key);

                    if(baseEntry != null)
                    {
                        if(baseEntry.IsFile)
                        {
                            FileService.Instance.DisplayFileLocation(baseEntry.FSInfo.FullName);
                        }
                        else
                        {
                            try
                            {
                                SyveTia.Common.Windows.ShellOpen.Start(baseEntry.FSInfo.FullName);
                            }
                            catch
                            {
                            }
                        }
                    }
                }
            }
            catch(Exception error)
            {
                HandleException(error);
            }
        }

        public void ConfigureTools()
        {
            try
            {
                // Runs the command registered as ConfigureTools in the active project window. Any
                // failure, including a missing command, is ignored.
                ProjectWindow.ActiveProjectWindow.CommandManager.Commands["ConfigureTools"].Execute();
            }
            catch{}
        }

        /// <summary>
        /// The key is the relative path and the text is the file name. Folder appearances are
        /// cloned so that DecorateNode's per-node bold and color changes do not affect the shared
        /// appearance. File nodes get no expansion indicator, and Popup relies on that to tell
        /// files from folders. Returns null if creation fails.
        /// </summary>
        private UltraTreeNode CreateNode(string path, bool isDirectory)
        {
            UltraTreeNode createdNode = null;

            try
            {
                createdNode = new UltraTreeNode(path, System.IO.Path.GetFileName(path));

                if(isDirectory)
                {
                    AppearanceBase childNodeAppearance       = null;
                    AppearanceBase activeChildNodeAppearance = null;
                    
                    childNodeAppearance       = mBaseView.Appearances["SystemFolder"];
                    activeChildNodeAppearance = mBaseView.Appearances["SystemFolderExpanded"];

                    createdNode.Override.NodeAppearance       = (AppearanceBase)childNodeAppearance.Clone();
                    createdNode.Override.ActiveNodeAppearance = (AppearanceBase)activeChildNodeAppearance.Clone();
                    createdNode.Nodes.Override.Sort           = SortType.None;
                    createdNode.Nodes.Override.SortComparer   = mBaseView.Override.SortComparer;
                }
                else
                {
                    Image fileIcon = ImageListManager.AddFileIcon(path, IconSize.small);

                    if(fileIcon != null)
                    {
                        createdNode.LeftImages.Add(fileIcon);
                    }

                    createdNode.Override.ShowExpansionIndicator = ShowExpansionIndicator.Never;
                }
            }
            catch(Exception error)
            {
                HandleException(error);
            }

            return createdNode;
        }

        /// <summary>
        /// Creates any missing ancestors as directory nodes, working down from the root. For
        /// example, "A\B\c.xsl" on an empty tree recurses to "A", adds it at the root, then adds
        /// "A\B" under it and "c.xsl" under that. An existing node is returned as it is, even if
        /// isDirectory differs.
        /// </summary>
        private UltraTreeNode CreateAndAddNodeHierarchy(string path, bool isDirectory)
        {
            UltraTreeNode createdNode  = null;
            UltraTreeNode existingNode = mBaseView.GetNodeByKey(path);

            if(existingNode != null)
            {
                createdNode = existingNode;
            }
            else
            {
                string sourceFileParentPath = FileUtil.GetDirectoryName(path);

                // No parent part means the path belongs at the root level of the tree.
                if(string.IsNullOrEmpty(sourceFileParentPath))
                {
                    existingNode = CreateNode(path, isDirectory);
                    mBaseView.Nodes.Add(existingNode);
                }
                else
                {
                    UltraTreeNode parentNode = CreateAndAddNodeHierarchy(sourceFileParentPath, true);

                    if(parentNode != null)
                    {
                        existingNode = CreateNode(path, isDirectory);
                        parentNode.Nodes.Add(existingNode);
                    }
                }

                createdNode = existingNode;
            }

            return createdNode;
        }

        /// <summary>
        /// Adds a node for a path under the override directory. For a directory, it recurses into
        /// every entry, so a folder tree copied in at once shows up in full. Returns the node for
        /// the given path, or null when the path is outside the root or no longer exists.
        /// </summary>
        private UltraTreeNode SyncOverridePath(string fileSystemPath)
        {
            UltraTreeNode createdNode = null;

            if(fileSystemPath.StartsWith(mOverrideDirectoryUri.LocalPath, StringComparison.OrdinalIgnoreCase))
            {
                string relativePath = FileUtil.RelativePath(mOverrideDirectoryUri.LocalPath,
                                                            FileAttributes.Directory,
                                                            fileSystemPath,
                                                            FileAttributes.Normal);

                if(LongPathIO.FileExists(fileSystemPath))
                {
                    createdNode = CreateAndAddNodeHierarchy(relativePath, false);
                }
                else if(LongPathIO.DirectoryExists(fileSystemPath))
                {
                    createdNode = CreateAndAddNodeHierarchy(relativePath, true);
                    
                    var directory = new DirectoryInfo(fileSystemPath);
                    foreach(var entry in directory.GetFileSystemInfos())
                    {
                        SyncOverridePath(entry.FullName);
                    }
                }
            }

            return createdNode;
        }

        private UltraTreeNode GetNodeByKey(string key)
        {
            return mBaseView.GetNodeByKey(key);
        }

        /// <summary>
        /// True when the registry has a base entry for the path.
        /// </summary>
        private bool IsOverrideOfBase(string path)
        {
            HierarchyEntry baseEntry = mBaseFilesRegistry.Find(path);

            return baseEntry != null;
        }

        /// <summary>
        /// A node counts as a plugin file when its base entry is a file and the same relative path
        /// exists under the target's plugin skin folder. Callers check for Format before asking.
        /// </summary>
        private bool IsPluginFile(UltraTreeNode node)
        {
            bool plugin = false;
            if(node != null)
            {
                HierarchyEntry baseEntry = mBaseFilesRegistry.Find(node.Key);

                if(baseEntry != null && baseEntry.IsFile)
                {
                    string pluginsDirectory = mProject.WorkspaceDirectory;
                    string targetID = ((Target)mProjectWindow.ActiveTarget).TargetID.ToString();
                    string pluginlFilePath = System.IO.Path.Combine(
                        new string[] { pluginsDirectory, "Plugins", 
                            "Targets", targetID, "skin",
                            node.Key}
                        );

                    if(LongPathIO.FileExists(pluginlFilePath))
                    {
                        plugin = true;
                    }
                }
            }
            return plugin;
        }

        /// <summary>
        /// Writes the outer exception's stack trace, then the message of each exception in the
        /// inner chain, to the console. Nothing is shown to the user, and the calling handler
        /// carries on.
        /// </summary>
        private void HandleException(Exception error)
        {
            Console.WriteLine("---- Call stack ----");
            Console.WriteLine();
            Console.WriteLine(error.StackTrace);
            Console.WriteLine();
            Console.WriteLine("---- Messages ----");
            Console.WriteLine();

            while( error != null )
            {
                Console.Write("OverridesPanel Exception: ");
                Console.WriteLine(error.Message);
                error = error.InnerException;
            }
        }

        /// <summary>
        /// Sets how far DecorateNode spreads from a node: Node styles only that node, Children
        /// styles it and everything below, and Parents styles it and every ancestor up to the root.
        /// </summary>
        private enum DecorateEnum
        {
            Node,
            Children,
            Parents
        }

        /// <summary>
        /// Prefix shared by every overrides panel key; Key appends the override type to it.
        /// </summary>
        public static readonly string PanelKey = "{ePublisherOverridesPage}";
    }
}
