/*
 * Shows a project's tree of groups and documents as an Infragistics tree, keeps it in step with
 * that model and turns user actions into model calls. Setting GroupManager unhooks the previous
 * model, then builds one tree node per model node, with the model key as the tree key and the
 * model object in Tag. It also subscribes to add, move, remove, rename and property events, which
 * patch the tree in place on the UI thread. Every selection change rebuilds two cached collections
 * and restarts a 350 ms timer whose expiry raises SelectionChanged once. Drags inside the tree
 * reposition model nodes, while files dropped from outside are held until a second timer fires and
 * are then inserted, scanned, deduplicated and optionally previewed.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Timers;
using System.Windows.Forms;
using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.UltraWinTree;
using SyveTia.Common;
using SyveTia.Common.Collections;
using SyveTia.Common.InfragisticsNA.UltraWinTree;
using SyveTia.Common.WinUI;    //MessageBoxUtil
using SyveTia.Common.WinUI.Util;
using SyveTia.Publish.Core;
using SyveTia.Publish.Core.Project.Documents; 
using SyveTia.Publish.Core.Tasks;
using File = System.IO.File;
using NodeEventHandler = SyveTia.Publish.Core.Project.Documents.NodeEventHandler;

namespace SyveTia.Publish.UserInterface.Controls
{
    public class FileManagerTree : UltraTree, IStatusReporter, IDocumentSelectionManager, IFileContainer
    {
        //members
        private Dialogs.IProjectWindow mProjectWindow;
        /// <summary>
        /// True only while OnSelectionDragStart is inside DoDragDrop, so OnDragOver and the draw
        /// filter query can tell a drag from this tree from one that started elsewhere.
        /// </summary>
        private bool mIsDragging;
        /// <summary>
        /// The model shown by the tree; null means the tree is empty and AllowDrop is off.
        /// </summary>
        private GroupManager mGroupManager;
        /// <summary>
        /// Documents gathered recursively from mCurrentSelection by RebuildSelections, so a
        /// selected group contributes the documents beneath it.
        /// </summary>
        private NodeCollection mSelectedDocuments;
        /// <summary>
        /// The model Node from the Tag of each selected tree node, in SelectedNodes order;
        /// UpdateSelectedNodes refills it and SelectionChanged handlers receive it.
        /// </summary>
        private NodeCollection mCurrentSelection;
        /// <summary>
        /// Files dropped from outside, with their target group and index, kept from OnDragDrop
        /// until mDragDropTimer fires; HandleExplorerDrop reads it and then sets it back to null.
        /// </summary>
        private DragDropInfo mDragDropInfo;
        private StatusChangedHandler mStatusChangedEvent;
        /// <summary>
        /// One stored delegate instance, so that Initialize can unsubscribe the same delegate it
        /// subscribed and the handler can re-invoke itself through Invoke.
        /// </summary>
        private SubObjectPropertyChangedEventHandler mNodesPropertyChangedHandler;
        private DocumentSelectionChangedEventHandler mSelectionChanged;
        /// <summary>
        /// Decides which drop positions each node allows and paints the drop line; OnDragDrop reads
        /// its highlighted node and line position back.
        /// </summary>
        private UltraTreeDragDropDrawFilter mDragDropDrawFilter;
        private PublisherPreferences mPublisherPreferences;

        /// <summary>
        /// Debounces SelectionChanged: it is restarted on every selection change and fires 350 ms
        /// after the last one, on the UI thread because SynchronizingObject is this control.
        /// </summary>
        private System.Timers.Timer mSelectionTimer;
        /// <summary>
        /// Has no Interval set, so the System.Timers default of 100 ms applies; it runs
        /// HandleExplorerDrop after OnDragDrop has already returned.
        /// </summary>
        private System.Timers.Timer mDragDropTimer;
        private System.ComponentModel.Container components = null;

        internal Dialogs.IProjectWindow ProjectWindow
        {
            get { return mProjectWindow; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public GroupManager GroupManager
        {
            get{ return mGroupManager; }
            // Initialize runs even for null, which unhooks and clears the tree; OnRestoreState
            // runs only after a non-null model has been loaded into the tree.
            set
            {
                Initialize(value);
                if( value != null )
                    OnRestoreState();
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public INodeCollection SelectedDocuments
        {
            get{ return mSelectedDocuments; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public INodeCollection SelectedItems
        {
            get{ return mCurrentSelection; }
        }

        [Browsable(false)]
        public int SelectionCount
        {
            // Counts the tree's own SelectedNodes rather than the cached mCurrentSelection.
            get{ return SelectedNodes.Count; }
        }

        /// <summary>
        /// This event and the IDocumentSelectionManager event share mSelectionChanged, so a handler
        /// added through either one receives every raise.
        /// </summary>
        public event DocumentSelectionChangedEventHandler SelectionChanged
        {
            add{ mSelectionChanged += value; }
            remove{ mSelectionChanged -= value; }
        }

        event StatusChangedHandler IStatusReporter.StatusChanged
        {
            add{ mStatusChangedEvent += value; }
            remove{ mStatusChangedEvent -= value; }
        }

        void IDocumentSelectionManager.Clear()
        {
            SelectedNodes.Clear();
        }

        void IDocumentSelectionManager.Add(Node node)
        {
            // Keeps the current selection (clearSelected is false), but SelectNode still makes
            // this node active and scrolls it into view.
            SelectNode(node.Key, false);
        }

        void IDocumentSelectionManager.Add(Node[] nodes)
        {
            // Passes addToSelection as true, so earlier selections survive and one
            // SelectionChanged follows through the timer restart in SelectNodes.
            SelectNodes(nodes, true);
        }

        void IDocumentSelectionManager.Remove(Node node)
        {
            // A model node with no tree node for its key is ignored.
            UltraTreeNode treeNode = GetNodeByKey(node.Key);
            if( treeNode != null )
                treeNode.Selected = false;
        }

        INodeCollection IDocumentSelectionManager.CurrentSelection
        { 
            get{ return mCurrentSelection; } 
        }

        event DocumentSelectionChangedEventHandler IDocumentSelectionManager.SelectionChanged
        {
            add{ mSelectionChanged += value; }
            remove{ mSelectionChanged -= value; }
        }

        public FileManagerTree( Dialogs.IProjectWindow projectWindow )
        {
            // Creates and wires both timers before any field is set.
            InitializeComponent();

            mProjectWindow      = projectWindow;
            mPublisherPreferences = SyveTiaContainerApplication.GetService<PublisherPreferences>();
            mSelectedDocuments  = new NodeCollection();
            mCurrentSelection   = new NodeCollection();
            mIsDragging         = false;

            // Bound to the model's node collection in Initialize, not here.
            mNodesPropertyChangedHandler = new SubObjectPropertyChangedEventHandler( GroupManagerNodes_SubObjectPropertyChanged );

            mDragDropDrawFilter = new UltraTreeDragDropDrawFilter();
            mDragDropDrawFilter.QueryStateAllowedForNode += new UltraTreeDragDropDrawFilter.QueryStateAllowedForNodeEventHandler( DragDropDrawFilter_QueryStateAllowedForNode );
            mDragDropDrawFilter.Invalidate += new EventHandler( DragDropDrawFilter_Invalidate );
            // Installing the filter as DrawFilter lets it paint the drop line and raise
            // QueryStateAllowedForNode during drags over this tree.
            DrawFilter      = mDragDropDrawFilter;

            // Extended selection allows the Ctrl and Shift multi-selection that the selection,
            // move and delete code handles as a list.
            Override.SelectionType = SelectType.Extended;
        }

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

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.mSelectionTimer = new System.Timers.Timer();
            this.mDragDropTimer = new System.Timers.Timer();
            ((System.ComponentModel.ISupportInitialize)(this.mSelectionTimer)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mDragDropTimer)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // 
            // mSelectionTimer
            // 
            this.mSelectionTimer.Interval = 350;
            this.mSelectionTimer.SynchronizingObject = this;
            this.mSelectionTimer.Elapsed += new System.Timers.ElapsedEventHandler(this.SelectionTimer_Elapsed);
            // 
            // mDragDropTimer
            // 
            this.mDragDropTimer.SynchronizingObject = this;
            this.mDragDropTimer.Elapsed += new System.Timers.ElapsedEventHandler(this.SelectionTimer_Elapsed);
            ((System.ComponentModel.ISupportInitialize)(this.mSelectionTimer)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mDragDropTimer)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();

        }
        #endregion

        /// <summary>
        /// Called from the GroupManager setter after a non-null model has been built into the tree;
        /// it is empty here.
        /// </summary>
        protected virtual void OnRestoreState()
        {
        }

        /// <summary>
        /// Called by Initialize just before the previous model's tree nodes are cleared; it is
        /// empty here.
        /// </summary>
        protected virtual void OnSaveState()
        {
        }

        /// <summary>
        /// Called by AddGroupManagerNode after the node is inserted, tagged and given its icon, and
        /// before its children are added.
        /// </summary>
        protected virtual void OnNodeAdded( UltraTreeNode node )
        {
        }

        /// <summary>
        /// Refreshes the icon, enabled state and border of every tree node, depth first.
        /// </summary>
        public void UpdateNodes()
        {
            UpdateNodes( Nodes );
        }

        private void UpdateNodes( TreeNodesCollection treeNodes )
        {
            foreach( UltraTreeNode node in treeNodes )
            {
                UpdateNodeIcon( node );
                if( node.HasNodes == true )
                    UpdateNodes( node.Nodes );
            }
        }

        /// <summary>
        /// Refreshes one node and its whole subtree; SetIncludeValue uses it because an include
        /// change can alter how descendants are drawn.
        /// </summary>
        private void UpdateNodes( UltraTreeNode treeNode )
        {
            UpdateNodeIcon( treeNode );
            if( treeNode.HasNodes == true )
                UpdateNodes( treeNode.Nodes );
        }

        /// <summary>
        /// Requires the active node to be selected as well. A group node yields itself, a document
        /// node yields its containing group, and anything else yields null, which makes callers
        /// like BrowseForFile stop.
        /// </summary>
        public SyveTia.Publish.Core.Project.Documents.Group GetGroupForActiveNode()
        {
            UltraTreeNode activeTreeNode = this.ActiveNode;
            SyveTia.Publish.Core.Project.Documents.Group group = null;
            if( activeTreeNode != null && activeTreeNode.Selected )
            {
                if( IsGroupNode( activeTreeNode ) == true )
                    group = activeTreeNode.Tag as Core.Project.Documents.Group;
                else if( IsDocumentNode( activeTreeNode ) == true )
                    group = (activeTreeNode.Tag as Core.Project.Documents.Document).Group;
            }
            return group;
        }

        /// <summary>
        /// Looks the node up by model key, since tree keys equal model keys; returns false and
        /// leaves the selection alone when the key has no tree node.
        /// </summary>
        public bool SelectNode( string key, bool clearSelected )
        {
            bool foundNode = false;
            UltraTreeNode treeNode = GetNodeByKey( key );
            if( treeNode != null )
            {
                if( clearSelected == true )
                    SelectedNodes.Clear();
                treeNode.Selected = true;
                // Making the node active also makes it the reference point for GetInsertionPoint
                // and GetGroupForActiveNode.
                ActiveNode = treeNode;
                treeNode.BringIntoView();
                foundNode = true;
            }
            return foundNode;
        }

        /// <summary>
        /// Selects model nodes by key as one batch; nodes missing from the tree are skipped by
        /// SelectNode.
        /// </summary>
        public void SelectNodes( SyveTia.Publish.Core.Project.Documents.Node[] nodes, bool addToSelection )
        {
            if( nodes == null || nodes.Length == 0 )
                return;

            if( addToSelection == false ) 
                this.SelectedNodes.Clear();

            // Tree events are switched off so that OnAfterSelect does not run once per node; the
            // caches are rebuilt once below instead.
            this.EventManager.AllEventsEnabled = false;
            foreach( Core.Project.Documents.Node node in nodes )
                SelectNode( node.Key, false );            
            this.EventManager.AllEventsEnabled = true;
            RebuildSelections();
            // Stopping and then starting resets the countdown, so exactly one SelectionChanged
            // goes out 350 ms later.
            mSelectionTimer.Stop();
            mSelectionTimer.Start();
        }

        public void CreateNewGroup()
        {
            // Inside a group the new group goes at the insertion point; with no usable active node
            // it is appended at the root.
            SyveTia.Publish.Core.Project.Documents.Group parentGroup = GetGroupForActiveNode();
            SyveTia.Publish.Core.Project.Documents.Group newGroup;
            string name = SyveTia.Publish.UserInterface.Resources.Strings.Untitled;
            if( parentGroup != null )
            {
                int insertionPoint = GetInsertionPoint( parentGroup );
                newGroup = mGroupManager.NewGroup( insertionPoint, parentGroup.Nodes, name );
            }
            else
            {
                newGroup = mGroupManager.NewGroup( mGroupManager.Nodes, name );
            }
            // The new group's tree node comes from the NodeAdded handler, so SelectNode finds it
            // by key here; the label editor is then opened so the user can rename the Untitled
            // group at once.
            if( newGroup != null && SelectNode( newGroup.Key, true ) == true )
            {
                this.Focus();
                PerformAction( UltraTreeAction.ActivateLabelEdit, false, false );
            }
        }

        /// <summary>
        /// Adds one or more chosen files to the group of the active node, then scans them against
        /// the active target.
        /// </summary>
        public void BrowseForFile()
        {
            Core.Project.Documents.Group group = GetGroupForActiveNode();
            // Nothing happens unless a group can be found from the selected active node.
            if( group == null ) 
                return;

            using( OpenFileDialog dlg = new OpenFileDialog() )
            {
                // The last filter index and folder are reused so that the dialog opens where the
                // previous browse ended.
                int lastFilterIndex = GuiPreferences.LastBrowseFilterIndex;
                dlg.InitialDirectory = GuiPreferences.LastBrowseForDocument;
                dlg.Filter      = SyveTia.Tools.ToolFactory.Instance.FilterString;
                dlg.Multiselect = true;
                dlg.FilterIndex = lastFilterIndex;

                try
                {
                    if( dlg.ShowDialog( this ) != DialogResult.Cancel )
                    {
                        INodeCollection addedFilesAndDirectories = null;
                        GuiPreferences.LastBrowseFilterIndex = dlg.FilterIndex;
                        // The folder of the first chosen file is remembered for the next browse.
                        GuiPreferences.LastBrowseForDocument = SyveTia.Common.FileUtil.GetDirectoryName( dlg.FileName );

                        // Computed after the dialog closes, from whichever node is active at that
                        // moment.
                        int insertionPoint = GetInsertionPoint( group );
                        addedFilesAndDirectories = group.InsertFiles( insertionPoint, dlg.FileNames );

                        if( addedFilesAndDirectories != null )
                        {
                            // The scan may report completion on another thread, so the UI work is
                            // posted through BeginInvoke when needed and run directly otherwise.
                            ProjectTaskCompletedEventHandler scanCompleteDelegate =
                                delegate( ProjectTaskCompletedEventArgs eventArgs )
                                {
                                    if( InvokeRequired )
                                    {
                                        BeginInvoke(new MethodInvoker(() =>
                                        {
                                            Expand( group.Key );
                                            // Previews the first added node only.
                                            if( mPublisherPreferences.DisplayPreviewOnImport ) 
                                                DisplayPreviewForDocument(addedFilesAndDirectories[0]);
                                        }));
                                    }
                                    else
                                    {
                                        Expand( group.Key );
                                        if (mPublisherPreferences.DisplayPreviewOnImport) 
                                            DisplayPreviewForDocument(addedFilesAndDirectories[0]);
                                    }
                                  };
                            // The scan runs against the project and its active target; the
                            // delegate above runs when it completes.
                            NodeCollectionUtils.ScanNodes( mProjectWindow.Project, mProjectWindow.ActiveTarget, addedFilesAndDirectories, false, scanCompleteDelegate );
                        }
                    }
                }
                catch( InvalidOperationException ioe )
                {
                    // InvalidOperationException from the dialog or the insert is shown to the
                    // user; other exceptions propagate.
                    MessageBoxUtil.Show( FindForm(), ioe.Message, MessageBoxButtons.OK, MessageBoxIcon.Error );
                }
            }
        }

        public void RemoveSelected()
        {
            // Goes through the tree's delete action so that OnBeforeDelete handles the prompt and
            // the real removal.
            PerformAction( UltraTreeAction.NodeDelete, false, false );
        }

        /// <summary>
        /// Writes the include value for the active target on every selected model node, then
        /// redraws that node's subtree because the red excluded border depends on it.
        /// </summary>
        private void SetIncludeValue( string includeValue )
        {
            foreach( UltraTreeNode treeNode in SelectedNodes )
            {
                // A selected tree node with no model Node in its Tag is skipped.
                Core.Project.Documents.Node node = treeNode.Tag as Core.Project.Documents.Node;
                if( node != null )
                {
                    node.SetIncludeValue( mProjectWindow.ActiveTarget, includeValue );
                    UpdateNodes( treeNode );
                }
            }
       }

        public void SetDocumentValue()
        {
            SetIncludeValue( "document" );
        }

        public void SetInclude()
        {
            SetIncludeValue( "true" );
        }

        public void SetExclude()
        {
            SetIncludeValue( "false" );
        }

        /// <summary>
        /// A missing key is ignored.
        /// </summary>
        private void Expand( string key )
        {
            UltraTreeNode node = GetNodeByKey( key );
            if( node != null )
                node.Expanded = true;
        }

        /// <summary>
        /// Chooses where new nodes go inside group. For a group with 5 children: when the active
        /// node is that group itself, its own child count is used, so 5 appends; when the active
        /// node is a document at index 2, the result is 3, just after it; an active sub-component
        /// leaves the default of 5.
        /// </summary>
        private int GetInsertionPoint( Core.Project.Documents.Group group )
        {
            int insertionPoint = group.Nodes.Count;
            UltraTreeNode activeTreeNode = this.ActiveNode;
            if( activeTreeNode != null )
            {
                if( IsGroupNode( activeTreeNode ) && !IsSubComponentNode( activeTreeNode ) && object.Equals( group, activeTreeNode.Tag ) )
                    insertionPoint = activeTreeNode.Nodes.Count;
                else if( !IsSubComponentNode( activeTreeNode ) )
                    insertionPoint = activeTreeNode.Index + 1;
            }
            return insertionPoint;
        }

        #region Searching for missing Documents

        /// <summary>
        /// Lets the user point a missing document at a new file, then rescans it and may preview
        /// it.
        /// </summary>
        private void SearchForDocument( UltraTreeNode node )
        {
            INodeCollection updatedDocuments;

            // Only document and sub-component nodes are handled.
            if( IsDocumentNode( node ) == false && IsSubComponentNode( node) == false )
                return;
            
            Core.Project.Documents.Document document = node.Tag as Core.Project.Documents.Document;
            try
            {
                using( OpenFileDialog dlg = new OpenFileDialog() )
                {
                    int lastFilterIndex = GuiPreferences.LastBrowseFilterIndex;
                    dlg.InitialDirectory = GuiPreferences.LastBrowseForDocument;
                    dlg.Filter      = SyveTia.Tools.ToolFactory.Instance.FilterString;
                    dlg.Multiselect = false;
                    dlg.FilterIndex = lastFilterIndex;

                    if( dlg.ShowDialog( this ) != DialogResult.Cancel )
                    {
                        GuiPreferences.LastBrowseFilterIndex = dlg.FilterIndex;
                        GuiPreferences.LastBrowseForDocument = SyveTia.Common.FileUtil.GetDirectoryName( dlg.FileName );
                        
                        // The model document takes the new path before the scan, so the scan sees
                        // the new file.
                        document.Path = dlg.FileName;

                        // Wrapped in a one-item collection because ScanNodes and the preview
                        // callback work on collections.
                        updatedDocuments = new NodeCollection();
                        updatedDocuments.Add(document);
                        
                        ProjectTaskCompletedEventHandler scanCompleteDelegate =
                            delegate( ProjectTaskCompletedEventArgs eventArgs )
                                {
                                    if( InvokeRequired )
                                    {
                                        BeginInvoke(new MethodInvoker(() =>
                                        {
                                            if (mPublisherPreferences.DisplayPreviewOnImport) 
                                                DisplayPreviewForDocument(updatedDocuments[0]);
                                        }));
                                    }
                                    else
                                        if (mPublisherPreferences.DisplayPreviewOnImport) 
                                            DisplayPreviewForDocument(updatedDocuments[0]);
                                  };
                        NodeCollectionUtils.ScanNodes( mProjectWindow.Project, mProjectWindow.ActiveTarget, updatedDocuments, false, scanCompleteDelegate );
                    }
                }
            }
            catch( Exception e )
            {
                // Any failure is written to the trace and otherwise ignored.
                Trace.WriteLine(e.Message);
                // Don't do anything.  If there is a problem with the dialog box we 
                // don't want to distrupt workflow
            }
        }

        #endregion

        /// <summary>
        /// Creates the tree node for a model node at the same index the model uses, under
        /// parentTreeNode or at the root, and optionally adds the whole subtree below it.
        /// </summary>
        private UltraTreeNode AddGroupManagerNode( Node node, UltraTreeNode parentTreeNode, bool includeSubNodes )
        {
            string name = node.Name;

            Document document = node as Document; 
            // The model key becomes the tree key, which every GetNodeByKey lookup in this class
            // depends on.
            UltraTreeNode treeNode = (parentTreeNode != null ? parentTreeNode.Nodes : Nodes).Insert( node.Index, node.Key, name );
            treeNode.Tag = node;

            UpdateNodeIcon( treeNode );

            // Document labels cannot be edited; only groups are renamed through OnAfterLabelEdit.
            if( document != null )
                treeNode.Override.LabelEdit = DefaultableBoolean.False;

            OnNodeAdded( treeNode );

            if( includeSubNodes == true )
            {
                foreach( Node child in node.Nodes )
                    AddGroupManagerNode( child, treeNode, includeSubNodes );
            }
            return treeNode;
        }

        /// <summary>
        /// Sets the icon, enabled state and border for one node from its model object and the
        /// active target.
        /// </summary>
        private void UpdateNodeIcon( UltraTreeNode treeNode )
        {
            Image image;
            // Documents use the shell icon for their path, other root-level nodes use the output
            // icon, and deeper nodes use the group icon.
            if( IsDocumentNode( treeNode ) )
                image = ResourceUtil.GetFileIcon( (treeNode.Tag as Core.Project.Documents.Document).Path, IconSize.Small );
            else if( treeNode.Level == 0 )
                image = Resources.Icons.MergeOutput;
            else
                image = Resources.Icons.Group;

            if( image != null )
            {
                treeNode.LeftImages.Clear();
                treeNode.LeftImages.Add( image );

                // A document that is not a container is disabled when Process returns false for
                // the active target; with no active target its enabled state is left unchanged.
                if( IsDocumentNode( treeNode ) == true )
                {
                    Core.Project.Documents.Document document = treeNode.Tag as Core.Project.Documents.Document;
                    if( document.IsContainer == false && mProjectWindow.ActiveTarget != null )
                        treeNode.Enabled = document.Process( mProjectWindow.ActiveTarget );
                }
            }

            // Excluded nodes get a red dashed border and included nodes a transparent one; both
            // branches set the same alphas.
            if( IsIncluded( treeNode ) )
            {
                // set edge color = Color.Transparent
                treeNode.Override.BorderStyleNode = UIElementBorderStyle.Dashed;
                treeNode.Override.NodeAppearance.BorderColor = Color.Transparent;
                
                treeNode.Override.NodeAppearance.BorderAlpha = Infragistics.Win.Alpha.Transparent;
                treeNode.Override.NodeAppearance.ForegroundAlpha = Infragistics.Win.Alpha.Transparent;
            }
            else
            {
                // set edge color to red
                treeNode.Override.BorderStyleNode = UIElementBorderStyle.Dashed;
                treeNode.Override.NodeAppearance.BorderColor = Color.Red;

                treeNode.Override.NodeAppearance.BorderAlpha = Infragistics.Win.Alpha.Transparent;
                treeNode.Override.NodeAppearance.ForegroundAlpha = Infragistics.Win.Alpha.Transparent;
            }
        }

        /// <summary>
        /// Rebuilds mCurrentSelection from the Tags of the tree's selected nodes; a Tag that is not
        /// a Node is added as null.
        /// </summary>
        private void UpdateSelectedNodes()
        {
            mCurrentSelection.Clear();
            foreach( UltraTreeNode treeNode in SelectedNodes )
            {
                mCurrentSelection.Add( treeNode.Tag as Core.Project.Documents.Node );
            }
        }

        /// <summary>
        /// Order matters: mCurrentSelection must be refreshed first, because mSelectedDocuments is
        /// collected from it.
        /// </summary>
        private void RebuildSelections()
        {
            UpdateSelectedNodes();
            mSelectedDocuments.Clear();
            mCurrentSelection.CollectDocuments( true, mSelectedDocuments );
        }

        /// <summary>
        /// Switches the tree to a new model, or to none.
        /// </summary>
        protected virtual void Initialize( GroupManager groupManager )
        {
            // The old model's handlers are removed first, so its later events no longer reach this
            // tree.
            if( mGroupManager != null )
            {
                // remove handlers
                mGroupManager.NodeAdded             -= new NodeEventHandler( GroupManager_NodeAdded );
                mGroupManager.NodeMoved             -= new NodeEventHandler( GroupManager_NodeMoved );
                mGroupManager.NodeRemoved           -= new NodeEventHandler( GroupManager_NodeRemoved );
                mGroupManager.NodeRenamed           -= new NodeEventHandler( GroupManager_NodeRenamed );
                mGroupManager.Nodes.SubObjectPropertyChanged -= mNodesPropertyChangedHandler;

                OnSaveState();

                // Clearing the nodes here means that a null model leaves an empty tree.
                Nodes.Clear();
            }

            mGroupManager = groupManager;

            if( mGroupManager != null )
            {
                // add handlers
                mGroupManager.NodeAdded             += new NodeEventHandler( GroupManager_NodeAdded );
                mGroupManager.NodeMoved             += new NodeEventHandler( GroupManager_NodeMoved );
                mGroupManager.NodeRemoved           += new NodeEventHandler( GroupManager_NodeRemoved );
                mGroupManager.NodeRenamed           += new NodeEventHandler( GroupManager_NodeRenamed );
                mGroupManager.Nodes.SubObjectPropertyChanged += mNodesPropertyChangedHandler;

                // Builds the full tree from the model's root nodes, recursing into every level.
                foreach( Node node in groupManager.Nodes )
                    AddGroupManagerNode( node, null, true );
            }

            // Drops are accepted only while a model is loaded.
            AllowDrop = (mGroupManager != null);
        }

        /// <summary>
        /// Returns the tree collection that should hold node: its parent's children, or the root
        /// nodes for a top-level node. It returns null when the parent has no tree node yet.
        /// </summary>
        protected TreeNodesCollection GetNodeCollection( Node node )
        {
            TreeNodesCollection nodeCollection = null;
            if( node.ParentNode != null )
            {
                UltraTreeNode parentNode = GetNodeByKey( node.ParentNode.Key );
                if( parentNode != null )
                    nodeCollection = parentNode.Nodes;
            }
            else
            {
                nodeCollection = Nodes;
            }
            return nodeCollection;
        }

        /// <summary>
        /// Deletes every model node in the current selection; any exception is shown in a message
        /// box and stops the remaining deletions.
        /// </summary>
        protected virtual void InternalRemoveSelected()
        {
            try
            {
                // The loop walks a copy, because RebuildSelections clears and refills
                // mCurrentSelection whenever the tree reports a removal.
                Node[] nodes = new Node[mCurrentSelection.Count];
                mCurrentSelection.CopyTo( nodes, 0 );

                foreach( Node node in nodes )
                {
                    node.Delete();
                }   
            }
            catch( Exception exception )
            {
                MessageBoxUtil.Show( FindForm(), exception.Message, MessageBoxButtons.OK, MessageBoxIcon.Error );
            }
        }

        /// <summary>
        /// Repositions the dragged model nodes into targetCollection starting at position, keeping
        /// their order. In the same collection A,B,C,D,E with D and E moved to 1: D came from 3,
        /// which is above 1, so the point becomes 2; E came from 4, which is above 2, so the point
        /// becomes 3. The result is A,D,E,B,C.
        /// </summary>
        protected void MoveNodes( SelectedNodesCollection list, NodeCollection targetCollection, int position )
        {
            int insertionPoint = position;
            foreach( UltraTreeNode treeNode in list )
            {
                Node node = treeNode.Tag as Core.Project.Documents.Node;
                // In the same collection the point only advances when the node came from below it,
                // because taking a node from above it shifts later indexes down by one.
                if( node.Collection.Equals( targetCollection ) )
                {
                    int oldIndex = node.Index;
                    node.Reposition( insertionPoint );
                    if( oldIndex > insertionPoint )
                        insertionPoint++;
                }
                else
                {
                    node.Reposition( targetCollection, insertionPoint );     
                    // Across collections the point advances only while it stays inside the target,
                    // so nodes after the end keep appending.
                    if( insertionPoint < targetCollection.Count )
                        insertionPoint++;
                }
                // The moved node's icon and border are recomputed, since these can depend on its
                // level and its new group.
                UpdateNodeIcon( treeNode );
            }
        }

        protected UltraTreeNode GetNodeUnderMouse()
        {
            // Converts the screen cursor position into client coordinates before the hit test.
            Point client = this.PointToClient(Control.MousePosition );
            return GetNodeFromPoint( client );
        }

        /// <summary>
        /// Nodes at level 0 never count as documents, even when their Tag is a Document.
        /// </summary>
        protected bool IsDocumentNode( UltraTreeNode node )
        {
            return ( node.Level > 0 && node.Tag is Core.Project.Documents.Document );
        }

        /// <summary>
        /// A Tag that is not an INode is never a sub-component.
        /// </summary>
        protected bool IsSubComponentNode( UltraTreeNode node )
        {
            return( node.Tag is INode && ((INode)node.Tag).IsSubComponent );
        }

        /// <summary>
        /// A group is only a group node when it is not also a sub-component.
        /// </summary>
        protected bool IsGroupNode( UltraTreeNode node )
        {
            bool isGroupNode = false;
            if( node.Tag is Core.Project.Documents.Group )
                isGroupNode = (!(IsSubComponentNode( node )));
            return isGroupNode;
        }

        /// <summary>
        /// Without an active target, and for Tags that are neither groups nor documents, this
        /// returns true.
        /// </summary>
        protected bool IsIncluded( UltraTreeNode treeNode )
        {
            bool include = true;
            if( treeNode.Tag is Core.Project.Documents.Group )
            {
                Core.Project.Documents.Group group = treeNode.Tag as Core.Project.Documents.Group;
                if( mProjectWindow.ActiveTarget != null )
                    include = group.IsIncluded( mProjectWindow.ActiveTarget );
            }
            else if( treeNode.Tag is Core.Project.Documents.Document )
            {
                Core.Project.Documents.Document document = treeNode.Tag as Core.Project.Documents.Document;
                if( mProjectWindow.ActiveTarget != null )
                    include = document.IsIncluded( mProjectWindow.ActiveTarget ); 
            }
            return include;
        }

        /// <summary>
        /// Stops at the first document node it finds.
        /// </summary>
        protected bool CollectionContainsDocuments( SelectedNodesCollection list )
        {
            bool containsDocuments = false;
            foreach( UltraTreeNode node in list )
            {
                if( IsDocumentNode( node ) )
                {
                    containsDocuments = true;
                    break;
                }
            }
            return containsDocuments;
        }

        #region  Events

        /// <summary>
        /// Raised with an empty string when there is nothing to show, so listeners can clear the
        /// text.
        /// </summary>
        private void OnStatusChanged( string status )
        {
            if( mStatusChangedEvent != null )
            {
                StatusChangedEventArgs args = new StatusChangedEventArgs( status );
                mStatusChangedEvent( this, args );
            }
        }

        #region  Overrides
        
        /// <summary>
        /// The tree's own delete is always cancelled and its prompt suppressed: removal goes
        /// through the model, and the tree follows through GroupManager_NodeRemoved. If any
        /// sub-component node is in the batch, the delete is dropped without a prompt.
        /// </summary>
        protected override void OnBeforeDelete( BeforeNodesDeletedEventArgs e )
        {
            e.DisplayPromptMsg = false;
            e.Cancel = true;
            foreach( UltraTreeNode node in e.Nodes )
            {
                if( IsSubComponentNode( node ) )
                    return;
            }

            string mesg = Resources.ErrorsAndAlerts.FileManagerDelete;
            // The selection is removed only when the user answers Yes.
            if( MessageBoxUtil.Show( FindForm(), mesg, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation ) == DialogResult.Yes )
                InternalRemoveSelected();

            base.OnBeforeDelete( e );
        }

        protected override void OnAfterExpand( Infragistics.Win.UltraWinTree.NodeEventArgs e )
        {
            base.OnAfterExpand( e );

            // Holding Ctrl while expanding opens the whole subtree.
            if( Control.ModifierKeys == Keys.Control )
            {
                // expand all nodes
                e.TreeNode.ExpandAll();
            }
        }

        /// <summary>
        /// Refreshes the caches, restarts the debounce timer and reports a status text for the new
        /// selection.
        /// </summary>
        protected override void OnAfterSelect( SelectEventArgs e )
        {
            // Stopping first makes the Start below a full restart of the 350 ms countdown.
            if( mSelectionTimer.Enabled )
                mSelectionTimer.Stop();

            base.OnAfterSelect( e );

            // Hack here since base.SelectedNodes wasn't accurate when we were getting faulty selection events
            RebuildSelections();

            mSelectionTimer.Start();

            // One selected document shows its path, several selected nodes show a count, and a
            // single group or no selection shows an empty string.
            string status = string.Empty;
            if( SelectedNodes.Count == 1 && IsDocumentNode( SelectedNodes[ 0 ] ) )
                status = ((SelectedNodes[ 0 ].Tag as Core.Project.Documents.Document)).Path;
            else if( SelectedNodes.Count > 1 )
                status = string.Format( Resources.Strings.ItemsSelected, SelectedNodes.Count );
            OnStatusChanged( status );
        }

        /// <summary>
        /// A right-click on a node that is not selected replaces the selection with that node, so
        /// later commands act on it; right-clicking inside an existing selection keeps it.
        /// </summary>
        protected override void OnMouseUp( MouseEventArgs e )
        {
            base.OnMouseUp( e );

            Point point = new Point( e.X, e.Y );
            if( e.Button == MouseButtons.Right )
            {
                UltraTreeNode treeNode = GetNodeFromPoint( point );
                if( treeNode != null && treeNode.Selected == false )
                {
                    this.SelectedNodes.Clear();
                    treeNode.Selected = true;
                    this.ActiveNode = treeNode;
                }
            }
        }

        /// <summary>
        /// Double-clicking a document opens it in its associated program, with a preview first if
        /// the preferences ask for one, or starts a search when its file is missing. Clicks on an
        /// expansion indicator, and on anything other than a document node, fall through to the
        /// base behaviour.
        /// </summary>
        protected override void OnDoubleClick( System.EventArgs e )
        {
            Point containerMouse = PointToClient( Control.MousePosition );
            UltraTreeNode node = GetNodeUnderMouse();
            UIElement element = this.UIElement.ElementFromPoint(containerMouse);
            if( (element is ExpansionIndicatorUIElement) == false && node != null && IsDocumentNode( node ) ) 
            {
                Core.Project.Documents.Document document = node.Tag as Core.Project.Documents.Document;
                if( document != null )
                {
                    if( document.Exists )
                    {
                        try 
                        {
                            if ( mPublisherPreferences.DisplayPreviewOnDoubleClick )
                                DisplayPreviewForDocument( node.Tag as Core.Project.Documents.INode );
                            
                            // The process handle is disposed at once; the opened program keeps
                            // running.
                            using( var process = SyveTia.Common.Windows.ShellOpen.Start( new ProcessStartInfo( document.Path ) ) )
                            {
                            }
                        }
                        catch( Exception ex ) 
                        {
                            Trace.WriteLine( ex.Message);
                            string mesg = Resources.ErrorsAndAlerts.ErrorLaunchingAssocDocApp;
                            MessageBoxUtil.Show( FindForm(), mesg, MessageBoxButtons.OK, MessageBoxIcon.Hand );
                        }
                    }
                    else
                    {
                        SearchForDocument( node ); // Search for missing documents
                    }
                }
            }
            else
            {
                base.OnDoubleClick( e );
            }
        }

        /// <summary>
        /// Pushes a new group label into the model. The model may change the name, so the label is
        /// copied back from group.Name; if setting it throws, the old name is restored and the
        /// error is shown.
        /// </summary>
        protected override void OnAfterLabelEdit( Infragistics.Win.UltraWinTree.NodeEventArgs e )
        {
            base.OnAfterLabelEdit( e );

            Core.Project.Documents.Group group = e.TreeNode.Tag as Core.Project.Documents.Group;
            try
            {
                if( group != null )
                {
                    group.Name = e.TreeNode.Text;

                    // e.g., if the user’s new name was a PROH value
                    if( e.TreeNode.Text != group.Name )
                    {
                        e.TreeNode.Text = group.Name;
                    }
                }
            }
            catch( Exception exc )
            {
                e.TreeNode.Text = group.Name;
                MessageBoxUtil.Show( FindForm(), exc.Message, MessageBoxButtons.OK, MessageBoxIcon.Error );
            }
        }

        /// <summary>
        /// Selected nodes turn grey while the tree lacks focus and return to the system highlight
        /// colours when it regains focus.
        /// </summary>
        protected override void OnLostFocus( System.EventArgs e )
        {
            Override.SelectedNodeAppearance.BackColor = SystemColors.ControlLight;
            Override.SelectedNodeAppearance.ForeColor = SystemColors.ControlText;
            base.OnLostFocus( e );
        }

        protected override void OnGotFocus( System.EventArgs e )
        {
            Override.SelectedNodeAppearance.BackColor = SystemColors.Highlight;
            Override.SelectedNodeAppearance.ForeColor = SystemColors.HighlightText;
            base.OnGotFocus( e );
        }
        #endregion

        #region  GroupManager event handlers

        /// <summary>
        /// Model events may arrive on another thread, so each handler re-calls itself through the
        /// synchronous Invoke and does the tree work only on the UI thread.
        /// </summary>
        protected virtual void GroupManager_NodeAdded( object sender, Core.Project.Documents.NodeEventArgs args )
        {
            if( InvokeRequired )
                Invoke( new NodeEventHandler( GroupManager_NodeAdded ), new object[] { sender, args } );
            else
            {
                UltraTreeNode parent = null;
                if( args.Node.ParentNode != null )
                    parent = GetNodeByKey( args.Node.ParentNode.Key );
                // Only the new node itself is added, not its children; it is then selected and
                // scrolled into view, and the caches are rebuilt.
                UltraTreeNode node = AddGroupManagerNode( args.Node, parent, false );
                node.Selected = true;
                node.BringIntoView( false );
                RebuildSelections();
            }
        }

        protected virtual void GroupManager_NodeMoved( object sender, Core.Project.Documents.NodeEventArgs args )
        {
            if( InvokeRequired )
                Invoke( new NodeEventHandler( GroupManager_NodeMoved ), new object[] { sender, args } );
            else
            {
                // The existing tree node is moved rather than rebuilt, so its subtree, Tag and
                // expansion stay the same.
                UltraTreeNode node = GetNodeByKey( args.Node.Key );
                if( node != null )
                {
                    node.Remove();
                    // It is reinserted at the model's new index in the collection of its model
                    // parent.
                    GetNodeCollection( args.Node ).Insert( args.Node.Index, node );
                    RebuildSelections();
                }
            }
        }

        protected virtual void GroupManager_NodeRemoved( object sender, Core.Project.Documents.NodeEventArgs args )
        {
            if( InvokeRequired )
                Invoke( new NodeEventHandler( GroupManager_NodeRemoved ), new object[] { sender, args } );
            else
            {
                UltraTreeNode node = GetNodeByKey( args.Node.Key );
                if( node != null )
                {
                    // Tag is cleared before disposal so that the removed tree node no longer
                    // refers to the model node.
                    node.Remove();
                    node.Tag = null;
                    node.Dispose();
                    RebuildSelections();
                }
            }
        }

        protected virtual void GroupManager_NodeRenamed( object sender, Core.Project.Documents.NodeEventArgs args )
        {
            if( InvokeRequired )
                Invoke( new NodeEventHandler( GroupManager_NodeRenamed ), new object[] { sender, args } );
            else
            {
                UltraTreeNode node = GetNodeByKey( args.Node.Key );
                if( node != null )
                    node.Text = args.Node.Name;
            }
        }

        /// <summary>
        /// Only a change to a document's Feature property triggers a redraw, because it can alter
        /// the icon and the enabled state of that document's node.
        /// </summary>
        private void GroupManagerNodes_SubObjectPropertyChanged( PropertyChangeInfo changeInfo )
        {
            if( InvokeRequired )
            {
                // Re-enters through the stored delegate on the UI thread and returns, so the body
                // below runs only once.
                Invoke( mNodesPropertyChangedHandler, new object[]{ changeInfo } );
                return;
            }

            if( ( changeInfo.Source is Document ) && 
                ( changeInfo.PropertyID is DocumentPropertyID ) && 
                ( (DocumentPropertyID)changeInfo.PropertyID == DocumentPropertyID.Feature ) )
            {
                Document document = changeInfo.Source as Document;
                UltraTreeNode node = GetNodeByKey( document.Key );
                if( node != null )
                    UpdateNodeIcon( node );
            }
        }
        #endregion

        #region  TreeDragDropDrawFilter event handlers

        private void DragDropDrawFilter_Invalidate( object sender, EventArgs e )
        {
            this.Invalidate();
        }

        /// <summary>
        /// Tells the draw filter where a drop may go for the node under the cursor. Sub-components
        /// take no drop. Documents, and groups that are part of this tree's own drag, take Before
        /// or After with a half-height edge; for an 18 pixel row that means the top 9 pixels are
        /// Before and the bottom 9 pixels are After.
        /// </summary>
        private void DragDropDrawFilter_QueryStateAllowedForNode( object sender, UltraTreeDragDropDrawFilter.QueryStateAllowedForNodeEventArgs e )
        {
            bool isGroupNode = IsGroupNode( e.Node );
            if( IsSubComponentNode( e.Node ) )
            {
                e.StatesAllowed = DropLinePositionEnum.None;
            }
            else if( (!isGroupNode) || ( isGroupNode && e.Node.Selected && mIsDragging ) )
            {
                e.StatesAllowed = DropLinePositionEnum.Before | DropLinePositionEnum.After;
                mDragDropDrawFilter.EdgeSensitivity = e.Node.Bounds.Height / 2;
            }
            else if( isGroupNode )
            {
                bool containsDocuments = false;
                // Only root-level groups are limited, and only when the dragged data holds
                // documents or existing files.
                if( e.Node.Level == 0 )
                {
                    if( mDragDropDrawFilter.DragData.GetDataPresent( typeof( SelectedNodesCollection ) ) )
                    {
                        SelectedNodesCollection nodesToBeDragged = (SelectedNodesCollection)mDragDropDrawFilter.DragData.GetData( typeof( SelectedNodesCollection ) );
                        containsDocuments = CollectionContainsDocuments( nodesToBeDragged );
                    }
                    else if( mDragDropDrawFilter.DragData.GetDataPresent( DataFormats.FileDrop ) )
                    {
                        string[] files = (string[])mDragDropDrawFilter.DragData.GetData( DataFormats.FileDrop );
                        containsDocuments = ContainsFiles( files );
                    }
                }

                if( containsDocuments == true )
                {
                    // Such content can only go inside the root group; with an edge of 0, no Before
                    // or After zone exists.
                    e.StatesAllowed = DropLinePositionEnum.OnNode;
                    mDragDropDrawFilter.EdgeSensitivity = 0;
                }
                else
                {
                    e.StatesAllowed = DropLinePositionEnum.OnNode | DropLinePositionEnum.Before | DropLinePositionEnum.After;
                    // For other groups a third of the height at each edge places the drop before
                    // or after the group, and the middle places it inside; for 18 pixels that is a
                    // 6 pixel edge.
                    mDragDropDrawFilter.EdgeSensitivity = e.Node.Bounds.Height / 3;
                }
            }
        }

        #endregion

        protected override void OnQueryContinueDrag( QueryContinueDragEventArgs e )
        {
            base.OnQueryContinueDrag( e );
            // Escape ends the drag and removes the drop highlight.
            if( e.EscapePressed == true )
            {
                e.Action = DragAction.Cancel;
                mDragDropDrawFilter.ClearDropHighlight();
            }
        }

        /// <summary>
        /// Starts a move drag of the selected nodes when at least one of them is not a
        /// sub-component.
        /// </summary>
        protected override void OnSelectionDragStart()
        {
            base.OnSelectionDragStart();

            // Sort selected nodes by position so we don't scramble them when doing a
            // multi-select move operation.
            this.SelectedNodes.SortByPosition();

            // Counts the selected nodes that can move; if all of them are sub-components, no drag
            // starts.
            int count = 0;
            foreach( UltraTreeNode node in SelectedNodes )
            {
                if( !IsSubComponentNode( node ) )
                {
                    count++;
                }
            }
            if( count > 0 )
            {
                mIsDragging = true;
                try
                {
                    PerformAction( UltraTreeAction.DeselectAllNodesInternal, false, false );
                    // The payload is a copy of the selection collection, and DoDragDrop does not
                    // return until the drop ends. Exceptions are ignored, and mIsDragging is
                    // always reset in finally.
                    DoDragDrop( SelectedNodes.Clone(), DragDropEffects.Move );
                }
                catch
                {
                    // do nothing
                }
                finally
                {
                    mIsDragging = false;
                }
            }
        }

        /// <summary>
        /// Works out the target group and index from the draw filter's highlight, then moves tree
        /// nodes at once or queues files from outside for the timer.
        /// </summary>
        protected override void OnDragDrop(DragEventArgs e)
        {
            base.OnDragDrop(e);
            if (mGroupManager == null) 
                return;
            try
            {
                // tree node being dropped upon
                UltraTreeNode dropNode = mDragDropDrawFilter.DropHightLightNode;
                bool dropIsGroup = false;

                Core.Project.Documents.Group targetGroup = null;
                int targetIndex = 0;
                if (dropNode != null)
                {
                    // On a group: an OnNode drop targets the group itself, while Before or After
                    // targets the group's parent group, which is null at the root. On a document,
                    // its containing group is the target.
                    if (IsGroupNode(dropNode))
                    {
                        if (mDragDropDrawFilter.DropLinePosition == DropLinePositionEnum.OnNode)
                        {
                            dropIsGroup = true;
                            targetGroup = dropNode.Tag as Core.Project.Documents.Group;
                        }
                        else
                        {
                            targetGroup = (dropNode.Tag as Core.Project.Documents.Group).ParentNode as Core.Project.Documents.Group;
                        }
                    }
                    else
                    {
                        targetGroup = (dropNode.Tag as Core.Project.Documents.Document).Group;
                    }
                    if (dropNode != null)
                    {
                        if (dropIsGroup && mDragDropDrawFilter.DropLinePosition == DropLinePositionEnum.OnNode)
                        {
                            // A drop onto a group appends at the end of its children; otherwise
                            // the index is the highlighted node's own index, plus one for After.
                            targetIndex = targetGroup.Nodes.Count;
                        }
                        else
                        {
                            targetIndex = mDragDropDrawFilter.DropLinePosition == DropLinePositionEnum.After ? dropNode.Index + 1 : dropNode.Index;
                        }
                    }
                }


                // A null target group means the root collection of the model.
                NodeCollection targetCollection = (targetGroup == null) ? mGroupManager.Nodes : targetGroup.Nodes;
                // An internal move needs a highlighted node; a file drop onto an empty tree has
                // none and goes to the root.
                if (dropNode != null && e.Data.GetDataPresent(typeof(SelectedNodesCollection)))
                {
                    // move from FMT to FMT
                    SelectedNodesCollection list = (SelectedNodesCollection)e.Data.GetData(typeof(SelectedNodesCollection));
                    HandleTreeDrop(list, targetCollection, dropNode, dropIsGroup);
                    if (dropIsGroup == true)
                        Expand(dropNode.Key);
                }
                else if (e.Data.GetDataPresent(DataFormats.FileDrop))
                {
                    string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);
                    // File insertion is deferred to mDragDropTimer, so it runs after the drag-drop
                    // callback has finished.
                    mDragDropInfo = new DragDropInfo(files, targetIndex, targetGroup);
                    mDragDropTimer.Start();
                }

            }
            catch (Exception fsex)
            {
                MessageBoxUtil.Show(FindForm(), fsex.Message, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // The highlight is cleared whether the drop succeeded, failed or did nothing.
                mDragDropDrawFilter.ClearDropHighlight();
            }
        }

        #region  Nested Class

        /// <summary>
        /// A plain holder for one queued file drop: the dropped paths and where to insert them.
        /// </summary>
        protected class DragDropInfo
        {
            public string[] Files;
            public int TargetIndex;
            public Core.Project.Documents.Group TargetGroup;
            public DragDropInfo(string[] files, int targetIndex, Core.Project.Documents.Group targetGroup)
            {
                this.Files = files;
                this.TargetIndex = targetIndex;
                this.TargetGroup = targetGroup;
            }
        }
        #endregion

        /// <summary>
        /// Inserts a queued file drop. With a target group the paths are inserted at the stored
        /// index and the group is expanded. At the root, each dropped directory becomes a new group
        /// named after the folder and filled with its entries, and plain files are skipped.
        /// </summary>
        private void HandleExplorerDrop()
        {
            INodeCollection addedFilesAndDirectories = null;

            if (mDragDropInfo == null)
                return;

            if (mDragDropInfo.TargetGroup != null)
            {
                addedFilesAndDirectories = mDragDropInfo.TargetGroup.InsertFiles(mDragDropInfo.TargetIndex, mDragDropInfo.Files);
                Expand(mDragDropInfo.TargetGroup.Key);
            }
            else
            {
                foreach (string file in mDragDropInfo.Files)
                {
                    if (FileUtil.IsDirectory(file))
                    {
                        Core.Project.Documents.Group newGroup = mGroupManager.NewGroup(mDragDropInfo.TargetIndex, mGroupManager.Nodes, Path.GetFileName(file));
                        // addedFilesAndDirectories holds the entries of the most recently
                        // processed directory when the scan starts.
                        addedFilesAndDirectories = newGroup.AddFiles(LongPathIO.GetFileSystemEntries(file));
                    }
                }
            }
            // Cleared before the scan starts, so a later drop can queue new data.
            mDragDropInfo = null;

            if (addedFilesAndDirectories != null)
            {
                ProjectTaskCompletedEventHandler scanCompleteDelegate =
                delegate(ProjectTaskCompletedEventArgs eventArgs)
                {
                    if (InvokeRequired)
                    {
                        BeginInvoke(new MethodInvoker(() =>
                        {
                            // Duplicates are removed after scanning, and then the first added node
                            // is previewed if the preferences ask for it.
                            EliminateDuplicateNodes(addedFilesAndDirectories);
                            
                            if (mPublisherPreferences.DisplayPreviewOnImport) 
                                DisplayPreviewForDocument(addedFilesAndDirectories[0]);
                        }));
                    }
                    else
                    {
                        EliminateDuplicateNodes(addedFilesAndDirectories);

                        if (mPublisherPreferences.DisplayPreviewOnImport)
                            DisplayPreviewForDocument(addedFilesAndDirectories[0]);
                    }
                    
                };
                NodeCollectionUtils.ScanNodes(mProjectWindow.Project, mProjectWindow.ActiveTarget, addedFilesAndDirectories, false, scanCompleteDelegate);
            }
        }

        private delegate void EliminateDuplicateNodesDelegate(INodeCollection nodes);

        private delegate void ExpandDelegate(string key);

        /// <summary>
        /// Deletes newly added documents that already exist elsewhere with the same type and name
        /// path. Candidates are the documents under each added group, and each candidate is
        /// searched for in the subtrees gathered by CollectBooks from the added nodes; the first
        /// match deletes it.
        /// </summary>
        private void EliminateDuplicateNodes(INodeCollection nodes)
        {
            NodeCollection candidateDocumentNodes = new NodeCollection();
            foreach (INode node in nodes)
            {
                if (node is Core.Project.Documents.Group)
                    node.CollectDocuments(false, candidateDocumentNodes);
                else
                {
                    /*
                     * Sorry: No Documents added to the top FMT using "Add Folder" or the Explorer FMT.
                     */
                }
            }

            NodeCollection untouchableTargetCollectionsIncludingSelf = new NodeCollection();
            nodes.CollectBooks(false, untouchableTargetCollectionsIncludingSelf);

            // Each candidate is taken from the front of the list and checked once; the break stops
            // the search after its deletion.
            while (candidateDocumentNodes.Count > 0)
            {
                INode candidateDocumentNode = candidateDocumentNodes[0];
                candidateDocumentNodes.RemoveAt(0);
                foreach(INode checkDN in untouchableTargetCollectionsIncludingSelf)
                {
                    if (checkDN.Nodes.FindRecursive(node => ( candidateDocumentNode.EqualsTypeAndNamePath(node) ) ) != null)
                    {
                        candidateDocumentNode.Delete();
                        break;
                    }
                }
            }

            // Scrolls to the first added node that still has a tree node, since deletions may have
            // removed some.
            foreach( var nodeItem in nodes )
            {
                UltraTreeNode node = GetNodeByKey(nodeItem.Key);

                if(node != null)
                {
                    node.BringIntoView();
                    break;
                }
            }
        }

        /// <summary>
        /// Maps the drop line to a move position: the end of the group for OnNode, after the drop
        /// node for After, and at its index for Before. An OnNode drop on anything other than a
        /// group moves nothing.
        /// </summary>
        private void HandleTreeDrop( SelectedNodesCollection selectedNodes, NodeCollection targetCollection, UltraTreeNode dropNode, bool dropIsGroup)
        {
            switch (mDragDropDrawFilter.DropLinePosition)
            {
                case DropLinePositionEnum.OnNode:
                    if (dropIsGroup)
                    {
                        MoveNodes(selectedNodes, targetCollection, targetCollection.Count);
                    }
                    break;
                case DropLinePositionEnum.After:
                    MoveNodes(selectedNodes, targetCollection, dropNode.Index + 1);
                    break;
                case DropLinePositionEnum.Before:
                    MoveNodes(selectedNodes, targetCollection, dropNode.Index);
                    break;
            }
        }

        /// <summary>
        /// True when at least one path is an existing file; a list of directories alone returns
        /// false, so the root-group restriction in the draw filter query does not apply to it.
        /// </summary>
        private bool ContainsFiles( string[] list )
        {
            foreach( string path in list )
            {
                if( LongPathIO.FileExists(path) )
                    return true;
            }
            return false;
        }

        protected override void OnDragEnter( DragEventArgs e )
        {
            base.OnDragEnter( e );

            // Files from outside are copied in and tree nodes are moved; any other data is
            // refused.
            if( e.Data.GetDataPresent( DataFormats.FileDrop ) )
                e.Effect = DragDropEffects.Copy;
            else if( e.Data.GetDataPresent( typeof( SelectedNodesCollection ) ) )
                e.Effect = DragDropEffects.Move;
            else
                e.Effect = DragDropEffects.None;
        }

        /// <summary>
        /// Rejects the drag over empty space when the tree has nodes, over sub-components, and over
        /// a node below a selected parent during this tree's own drag, so a node cannot go into its
        /// own subtree. Otherwise it asks the draw filter to highlight the node.
        /// </summary>
        protected override void OnDragOver( DragEventArgs e )
        {
            base.OnDragOver( e );

            // The filter needs the dragged data so its QueryStateAllowedForNode call can examine
            // files or nodes.
            mDragDropDrawFilter.DragData    = e.Data;

            // check to see if we can drop - if we're over a subcomponent node
            // do not permit drop
            Point mouse = PointToClient( new Point( e.X, e.Y ) );
            UltraTreeNode node = GetNodeFromPoint( mouse );
            if( ( node == null && Nodes.Count > 0 ) || 
                ( node != null && ( IsSubComponentNode( node ) || 
                    ( mIsDragging &&  UltraTreeUtil.IsAnyParentSelected( node ) ) ) ) )
            {
                e.Effect = DragDropEffects.None;
                mDragDropDrawFilter.ClearDropHighlight();
                return;
            }

            if( e.Data.GetDataPresent( DataFormats.FileDrop ) )
                e.Effect = DragDropEffects.Copy;
            else if( e.Data.GetDataPresent( typeof( SelectedNodesCollection ) ) )
            {
                // unselectable if the node under the mouse is a sub-component node
                // A document may be dragged into a group even if it has subcomponents.
                if( node == null || IsSubComponentNode( node ) || UltraTreeUtil.IsAnyParentSelected( node ) )
                {
                    e.Effect = DragDropEffects.None;
                    mDragDropDrawFilter.ClearDropHighlight();
                    return;
                }

                e.Effect = DragDropEffects.Move;
            }

            if( node != null && e.Effect != DragDropEffects.None )
            {
                // The filter returns false when the cursor position allows no drop state for this
                // node.
                if( mDragDropDrawFilter.SetDropHighlightNode( node, mouse ) == false )
                {
                    e.Effect = DragDropEffects.None;
                    return;
                }
            }
            else if( Nodes.Count > 0 )
                mDragDropDrawFilter.ClearDropHighlight();
        }

        protected override void OnDragLeave( EventArgs e )
        {
            base.OnDragLeave( e );
            mDragDropDrawFilter.ClearDropHighlight();
        }

        #endregion

        /// <summary>
        /// SelectionTimer_Elapsed - To generate a selection event, which gets captured
        /// by the containers that are listening to fire commands, etc.  This approach
        /// seldom misses selection events as peer SelectionChanged approaches sometimes do.
        ///
        ///  See also OnAfterSelect
        ///  
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SelectionTimer_Elapsed( object sender, ElapsedEventArgs e )
        {
            // Both timers share this handler, so the sender selects the work; each timer is
            // stopped first so that it fires only once per Start.
            if (sender == mSelectionTimer)
            {
                mSelectionTimer.Stop();
                if (mSelectionChanged != null)
                    mSelectionChanged( this, new DocumentSelectionChangedEventArgs( mCurrentSelection ) );
            }
            else if (sender == mDragDropTimer)
            {
                mDragDropTimer.Stop();
                HandleExplorerDrop();
            } 
        }

        #region  IFileContainer

        int IFileContainer.SelectedCount
        {
            get
            {
                // Reports 1 when any selected node is a document and 0 otherwise, not the number
                // of documents.
                return( CollectionContainsDocuments( this.SelectedNodes ) ? 1 : 0 );
            }
        }

        void IFileContainer.ForEach( Action<string> action )
        {
            ForEachSelectedDocument(action);
        }

        #endregion

        /// <summary>
        /// Passes the path of each selected document node to action, in selection order; groups and
        /// root-level nodes are skipped.
        /// </summary>
        private void ForEachSelectedDocument( Action<string> action)
        {
            foreach( UltraTreeNode treeNode in SelectedNodes )
            {
                if( IsDocumentNode( treeNode ) )
                {
                    Core.Project.Documents.Document snode = treeNode.Tag as Core.Project.Documents.Document;
                    action.Invoke( snode.Path );
                }
            }
        }

        /// <summary>
        /// Makes node the only selection and refreshes mCurrentSelection before running the preview
        /// command, so the command sees this node; any failure of the command is ignored.
        /// </summary>
        private void DisplayPreviewForDocument( INode node )
        {
            this.SelectedNodes.Clear();
            SelectNode( node.Key, true );
            UpdateSelectedNodes();
            try
            {
                mProjectWindow.CommandManager.Commands[ "Display Preview" ].Execute();
            }
            catch {}
        }
    }
}
