using System;
using System.ComponentModel;
using SyveTia.Common.WinUI.Controls;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinDock;
using System.Management;
using System.Collections;
using SyveTia.Common.WinUI.Util;
using SyveTia.Common.Exceptions;
using SyveTia.Common.InfragisticsNA.UltraWinTree;
using Infragistics.Win.UltraWinScrollBar;
using Path = System.IO.Path;
using FileAttributes = System.IO.FileAttributes;

namespace SyveTia.Common.InfragisticsNA.Controls
{
    public class OverrideExplorerTree : UltraTree
    {
        public delegate void CreateRootNodesEventHandler(object sender, CreateRootNodesEventArgs args);
        public event CreateRootNodesEventHandler mCreateRootNodesEvent;

        private bool mIsInitialized;
        private ImageList mImageListDirectory;
        private IContainer components;

        // Mouse flags
        private bool mIsMouseDownInNodeArea;

        // Display variables
        private bool mDisplayRootNodes = false;
        private bool mAutoSelectNode = false;

        // Filter
        private String[] mFileFilterList = null;
        private UltraTreeDragDropDrawFilter mDragDropDrawFilter;

        #region AppearanceKeys
        private const string FolderAppearanceKey = "SystemFolder";
        private const string CdAppearanceKey = "SystemCD";
        private const string FloppyAppearanceKey = "SystemRemovable";
        private const string LocalDiskAppearanceKey = "SystemLocalDisk";
        private const string NetworkAppearanceKey = "SystemNetworkDisk";
        private const string ExpandedFolderAppearanceKey = "SystemFolderExpanded";
        private const string RemovableHardDiskAppearanceKey = "SystemRemovableDisk";
        #endregion

        #region Properties
        public String[] FileFilter
        {
            get { return mFileFilterList; }
            set { mFileFilterList = value; }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public new bool ShouldSerializeNodes() {
            return false;
        }

        private string mRootPath = String.Empty;
        [DefaultValue("")]
        public string RootPath
        {
            get { return mRootPath; }
            set {
                if (mRootPath != value) {
                    mRootPath = value;
                    Initialize();
                    CreateRootNodes();
                }
            }
        }

        [Browsable(false)]
        public bool IsRootPathDeclared
        {
            get {
                return mRootPath != null && mRootPath != String.Empty;
            }
        }

        private bool mDisplayFiles = true;
        [DefaultValue(true)]
        public bool DisplayFiles {
            get { return mDisplayFiles; }
            set {
                if (mDisplayFiles != value) {
                    mDisplayFiles = value;
                    Reload();
                }
            }
        }

        [DefaultValue(false)]
        public bool DisplayRootNodes {
            get { return mDisplayRootNodes; }
            set {
                if (mDisplayRootNodes != value) {
                    mDisplayRootNodes = value;
                    Reload();
                }
            }
        }

        [Browsable(true)]
        public string SelectedPath {
            get { return GetSelectedPath(true); }
            set { SelectPath(value); }
        }

        [Browsable(true)]
        [DefaultValue(false)]
        public new bool AutoSelectNode {
            get { return mAutoSelectNode; }
            set { mAutoSelectNode = value; }
        }

        private bool mAllowFolderSelection = true;
        [DefaultValue(true)]
        public bool AllowFolderSelection
        {
            get { return mAllowFolderSelection; }
            set {
                mAllowFolderSelection = value;
                Reload();
            }
        }
        #endregion

        #region Events

        public event CreateRootNodesEventHandler CreateRootNodesEvent {
            add { mCreateRootNodesEvent += value;}
            remove { mCreateRootNodesEvent -= value;}
        }

        [Category("Path")]
        public event SelectedPathChangedEventHandler SelectedPathChanged;

        #endregion

        #region Constructor

        public OverrideExplorerTree( ) : base( )
        {
            InitializeComponent();

            // add draw filter 
            mDragDropDrawFilter = new UltraTreeDragDropDrawFilter();
            mDragDropDrawFilter.QueryStateAllowedForNode += new UltraTreeDragDropDrawFilter.QueryStateAllowedForNodeEventHandler(DragDropDrawFilter_QueryStateAllowedForNode);
            mDragDropDrawFilter.Invalidate += new EventHandler(DragDropDrawFilter_Invalidate);
            this.DrawFilter = mDragDropDrawFilter;

        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(OverrideExplorerTree));
            this.mImageListDirectory = new System.Windows.Forms.ImageList(this.components);
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // 
            // ilDirectory
            // 
            this.mImageListDirectory.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.mImageListDirectory.ImageSize = new System.Drawing.Size(16, 16);
            this.mImageListDirectory.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilDirectory.ImageStream")));
            this.mImageListDirectory.TransparentColor = System.Drawing.Color.Lime;
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
        }
        #endregion

        #region Local Methods
        private void Initialize( )
        {
            if( mIsInitialized || DesignMode)
                return;

            mIsInitialized = true;

            Override.SelectionType = SelectType.SingleAutoDrag;
            Override.AllowCopy = DefaultableBoolean.False;
            Override.AllowCut = DefaultableBoolean.False;
            Override.AllowDelete = DefaultableBoolean.False;
            Override.AllowPaste = DefaultableBoolean.False;
            Override.ShowExpansionIndicator = ShowExpansionIndicator.CheckOnExpand;
            this.ImageList = mImageListDirectory;

            CreateAppearances();

            // create the sort comparer
            OverrideExplorerTreeComparer c = new OverrideExplorerTreeComparer();
            this.Override.Sort = SortType.Ascending;
            this.Override.SortComparer = c;

            // create the root nodes
            CreateRootNodes();
        }

        private void CreateRootNodes( ) {

            Nodes.Clear();
            Nodes.Override.Sort = SortType.Ascending;
            Nodes.Override.SortComparer = Override.SortComparer;
            try
            {
                if( IsRootPathDeclared )
                    CreateNodes( null, mRootPath );
                else if( mDisplayRootNodes )
                    // WMI lists the drives on Windows; elsewhere the one root is the file system's.
                    Nodes.AddRange(System.IO.Path.DirectorySeparatorChar == '/'
                        ? new UltraTreeNode[] { new UltraTreeNode("/", "/") } : CreateRootNodesViaManagement());
            }
            catch
            {}

            if( mCreateRootNodesEvent != null )
                mCreateRootNodesEvent( this, new CreateRootNodesEventArgs() );
        }

        private void CreateAppearances( ) {
            CreateAppearance( 0, OverrideExplorerTree.FloppyAppearanceKey);
            CreateAppearance( 1, OverrideExplorerTree.LocalDiskAppearanceKey );
            CreateAppearance( 2, OverrideExplorerTree.FolderAppearanceKey );
            CreateAppearance( 3, OverrideExplorerTree.CdAppearanceKey );
            CreateAppearance( 4, OverrideExplorerTree.NetworkAppearanceKey );	
            CreateAppearance( 5, OverrideExplorerTree.ExpandedFolderAppearanceKey );
            CreateAppearance( 6, OverrideExplorerTree.RemovableHardDiskAppearanceKey );
        }

        private void CreateAppearance(int imageIndex, string key) {
            if (Appearances.IndexOf(key) >= 0) return;
            Infragistics.Win.Appearance a = new Infragistics.Win.Appearance(key);
            a.Image = imageIndex;
            Appearances.Add(a);
        }

        private UltraTreeNode[] CreateRootNodesViaManagement( ) {
        
            ManagementObjectSearcher moSearch = null;
            ManagementObjectCollection moCollection = null;		
            ArrayList nodes = new ArrayList(13);
        
            try
            {
                // Get Logical Device Collection
                moSearch = new System.Management.ManagementObjectSearcher(new System.Management.ManagementScope(System.Management.ManagementPath.DefaultPath),
                    new SelectQuery("SELECT Name,DriveType,MediaType FROM Win32_LogicalDisk"));
                moCollection = moSearch.Get();

                // Parse throgh the logical devices.
                foreach (System.Management.ManagementObject mo in moCollection)
                {
                    string path = (string)mo["Name"];
                    DriveType type = (DriveType)Enum.ToObject(typeof(DriveType), mo["DriveType"]);

                    // Create the node.
                    UltraTreeNode node = new UltraTreeNode(path, path);

                    // Get the correct image for the node.
                    switch (type)
                    {
                        case DriveType.CompactDisk:
                            node.Override.NodeAppearance = Appearances[OverrideExplorerTree.CdAppearanceKey];
                            break;
                        case DriveType.LocalDisk:
                            node.Override.NodeAppearance = Appearances[OverrideExplorerTree.LocalDiskAppearanceKey];
                            break;
                        case DriveType.NetworkDisk:
                            node.Override.NodeAppearance = Appearances[OverrideExplorerTree.NetworkAppearanceKey];
                            break;
                        case DriveType.RemoveableDisk:
                            // Get the Media type
                            if (mo["MediaType"] != null)
                            {
                                uint mediaType = 0;
                                mediaType = (uint)(mo["MediaType"]);
                                if( mediaType >= 0x2 && mediaType <= 0x5 )
                                    node.Override.NodeAppearance = Appearances[OverrideExplorerTree.FloppyAppearanceKey];
                                else if( mediaType == 0xC)
                                    node.Override.NodeAppearance = Appearances[OverrideExplorerTree.RemovableHardDiskAppearanceKey];
                            }
                            else
                                node.Override.NodeAppearance = Appearances[OverrideExplorerTree.RemovableHardDiskAppearanceKey];
                            break;
                    }
                    nodes.Add(node);
                }
            }
            finally
            {
                moCollection.Dispose();
                moSearch.Dispose();
            }
            nodes.TrimToSize();
            return (UltraTreeNode[])nodes.ToArray(typeof(UltraTreeNode));
        }

        private bool IsDirectory(UltraTreeNode node)
        {
            bool isDirectory = false;

            if (node != null)
            {
                isDirectory = (node.Override.ShowExpansionIndicator != ShowExpansionIndicator.Never);
            }

            return isDirectory;
        }

        private UltraTreeNode CreateNode(String path, bool isDirectory) {
            UltraTreeNode node = new UltraTreeNode(path, Path.GetFileName(path));
            if (isDirectory) {
                AppearanceBase app1 = null;
                AppearanceBase app2 = null;
                
                app1 = Appearances[OverrideExplorerTree.FolderAppearanceKey];
                app2 = Appearances[OverrideExplorerTree.ExpandedFolderAppearanceKey];
                                
                node.Override.NodeAppearance = (AppearanceBase)app1.Clone();
                node.Override.ActiveNodeAppearance = (AppearanceBase)app2.Clone();

                // extra stuff
                node.Nodes.Override.Sort = SortType.Ascending;
                node.Nodes.Override.SortComparer = Override.SortComparer;
                if( !AllowFolderSelection )
                    node.Override.SelectionType = SelectType.None;
            } else {
                // check for and add a file icon to the node
                Image icon = SyveTia.Common.Util.ImageListManager.AddFileIcon(path, IconSize.Small);
                if (icon != null) {
                    node.LeftImages.Add(icon);
                }
                node.Override.ShowExpansionIndicator = ShowExpansionIndicator.Never;
            }
            return node;
        }

        private void CreateNodes( UltraTreeNode node, string path ) 
        {
            if( IsRootPathDeclared )
                path = Path.Combine(mRootPath, path);
            
            if (LongPathIO.DirectoryExists(path)) {
                try {
                    if( !path.EndsWith("\\") )
                        path += "\\";
                    // directories
                    String[] dirs = LongPathIO.GetDirectories(path);
                    TreeNodesCollection parent;
                    if (node != null) {
                        node.Nodes.Override.Sort = SortType.Ascending;
                        node.Nodes.Override.SortComparer = Override.SortComparer;
                        parent = node.Nodes;
                    } else {
                        parent = Nodes;
                    }
                    for (int i = 0; i < dirs.Length; i++) {
                        String relativePath = FileUtil.RelativePath(mRootPath, FileAttributes.Directory, dirs[i], FileAttributes.Directory);
                        UltraTreeNode node2 = CreateNode(relativePath, true);
                        // by default sort on all dynamic nodes
                        node2.Nodes.Override.Sort = SortType.Ascending;
                        node2.Nodes.Override.SortComparer = Override.SortComparer;
                        parent.Add(node2);
                    }
                    
                    // Add the files
                    if( mDisplayFiles )
                    {
                        foreach( string file in LongPathIO.GetFiles(path) )
                        {
                            if( FileAllowed(file) )
                            {
                                String relativePath = FileUtil.RelativePath(mRootPath, FileAttributes.Directory, file, FileAttributes.Normal);
                                UltraTreeNode node2 = CreateNode(relativePath, false);
                                parent.Add(node2);
                            }
                        }
                    }
                } catch( System.UnauthorizedAccessException )
                {
                    // User is not authorized to view this let it go 
                } 
                catch( System.IO.IOException )
                {
                    // IOException resulting from excessively long directory name
                }
            }
        }

        private bool FileAllowed( string file )
        {
            bool isAllowed = false;
            if( mFileFilterList == null || mFileFilterList.Length == 0 )
                isAllowed = true;
            else 
            {
                string fileExtension = System.IO.Path.GetExtension( file );
                foreach( string allowedFileExtension in mFileFilterList )
                {
                    isAllowed = (String.Compare( allowedFileExtension, fileExtension, true ) == 0) ? true : false;
                    if( isAllowed )
                        break;
                }
            }
            return isAllowed;
        }

        private void SelectNearestNode(System.Drawing.Point pt)
        {
            // check the selected node first
            if(this.SelectedNodes.Count > 0)
            {
                Infragistics.Win.UIElement nodeElem = this.SelectedNodes[0].UIElement;
                if(nodeElem != null)
                {
                    if((pt.Y >= nodeElem.Rect.Top)
                    && (pt.Y <= nodeElem.Rect.Bottom))
                    {
                        this.ActiveNode = this.SelectedNodes[0];
                        return;
                    }
                }
            }
            
            Infragistics.Win.UIElement nextElem = null;

            // traverse the nodes to find the closest node based on the y point.
            for(UltraTreeNode node = this.TopNode; node != null; node = node.NextVisibleNode)
            {
                nextElem = node.UIElement;
                if(nextElem == null)
                    break;
                if((pt.Y >= nextElem.Rect.Top)
                && (pt.Y <= nextElem.Rect.Bottom))
                {
                    this.SelectedNodes.Clear();
                    node.Selected = true;
                    this.ActiveNode = node;
                    return;
                }
                
            }
        }

        private bool IsOverScrollBar( )
        {
            UIElement element = this.ControlUIElement.LastElementEntered;
            if (null == element) 
                return false;
            if (element is ScrollBarUIElement)
                return true;
            return element.GetAncestor(typeof(ScrollBarUIElement)) != null;
        }

        #endregion

        #region Public Methods
        
        public void SelectPath(string path) {
            if( IsRootPathDeclared )
            {
                // check for rooted path that contains our root
                if(System.IO.Path.IsPathRooted(path) && path.StartsWith(mRootPath))
                {
                    path = path.Substring(mRootPath.Length);
                    path = path.TrimStart(new char[]{'\\'});
                }
            }

            UltraTreeNode node = FindClosestNode(path);
            if (node != null) 
            {
                if (!node.Selected) 
                {
                    this.SelectedNodes.Clear();                
                    node.Selected = true;
                    this.ActiveNode = node;
                    RaiseSelectedPathChanged();
                }

                node.BringIntoView( false );
            }
        }

        public void Reload( )
        {
            if( mIsInitialized )
            {
                string selectedPath = SelectedPath;
                CreateRootNodes();
                SelectPath( selectedPath );
            }
        }

        private UltraTreeNode FindClosestNode(string path) {

            // Initialize this in case OnCreateControl fails as this could cause the app to crash
            if( !mIsInitialized ) { 
                Initialize();
            }

            if( Nodes.Count == 0 )
                return null;

            // Check for empty path
            if( 0 == (path == null ? 0 : path.Length) )
            {
                if( Nodes[0].Visible )
                    return Nodes[0];
                else 
                    return Nodes[0].NextVisibleNode;
            }

            // split up directories and navigate
            string[] dirs = path.Split( new char[]{'\\'} );
            UltraTreeNode node = FindChild(Nodes, dirs[0]);
            if (node == null) return null;
            for (int i=1; i<dirs.Length; i++) {
                UltraTreeNode n = FindChild(node, dirs[i]);
                if (n == null) return node;
                node = n;
            }
            return node;
        }

        private UltraTreeNode FindChild(UltraTreeNode node, String directory) {
            if (node == null) return null;
            bool collapseWhenDone = false;
            if (node.HasExpansionIndicator && !node.HasNodes) {
                node.Expanded = true;
                collapseWhenDone = true;
            }
            UltraTreeNode child = FindChild(node.Nodes, directory);
            if (child == null && collapseWhenDone) node.Expanded = false;
            return child;
        }

        private UltraTreeNode FindChild(TreeNodesCollection nodes, String directory) {
            if (nodes == null || nodes.Count == 0) return null;
            foreach (UltraTreeNode node in nodes) {
                if (node.Text == directory) return node;
            }
            return null;
        }

        public string GetSelectedPath( bool absolute )
        {
            string path = string.Empty;
            if (SelectedNodes.Count > 0)
                path = SelectedNodes[0].Key;

            if( absolute && IsRootPathDeclared )
                path = Path.Combine(mRootPath, path);
            
            return path;
        }

        private void RaiseSelectedPathChanged() {

            string path = GetSelectedPath( true );
            if (SelectedPathChanged != null) {
                SelectedPathChanged( this, new SelectedPathChangedEventArgs( path ) );
            }
        }

        private void CopyFiles(UltraTreeNode node, string[] files, string path) {
            try {
                for( int j = 0; j < files.Length; j++ ) {
                    bool isCopied = false;
                    string fileName = Path.GetFileName(files[j]);
					string destination = Path.Combine(path, fileName);
                    // Check for directory
                    if( LongPathIO.DirectoryExists(files[j]) && String.Compare(files[j].TrimEnd('\\'), destination.TrimEnd('\\'), true) != 0 ) {
                        if(LongPathIO.DirectoryExists(destination))
                        {
                            LongPathIO.DeleteDirectory(destination, true);
                        }
                        FileUtil.CopyDirectory( files[j], destination, true);
					    isCopied = true;
                    } else if( LongPathIO.FileExists(files[j]) ) {
                        if (!LongPathIO.DirectoryExists(FileUtil.GetDirectoryName(destination))) LongPathIO.CreateDirectory(FileUtil.GetDirectoryName(destination));
                        LongPathIO.CopyFile( files[j], destination, true);
					    isCopied = true;
					}
                    // Add the dragged node
                    FileAttributes fileAttrib = FileUtil.IsDirectory(destination) ? FileAttributes.Directory : FileAttributes.Normal;
                    String relativePath = FileUtil.RelativePath(mRootPath, FileAttributes.Directory, destination, fileAttrib);

					if (isCopied && this.GetNodeByKey(relativePath) == null) {
						if (node != null && node.Expanded) {
							UltraTreeNode childNode = CreateNode(relativePath, FileUtil.IsDirectory(destination));
							node.Nodes.Add(childNode);
						}
						else if (node == null) {
							UltraTreeNode childNode = CreateNode(relativePath, FileUtil.IsDirectory(destination));
							Nodes.Add(childNode);
						}
					}
                }
            } catch( System.Exception e) {
                SyveTia.Common.WinUI.MessageBoxUtil.Show( this.FindForm(), e.Message, MessageBoxButtons.OK, MessageBoxIcon.Error); 
            }
		}


        #endregion

        #region Control Event Methods
        protected override void OnBeforeExpand(CancelableNodeEventArgs e)
        {
            // check for unexplored node
            if (e.TreeNode.HasExpansionIndicator) {
                if (e.TreeNode.Nodes.Count == 0) {
                    CreateNodes( e.TreeNode, e.TreeNode.Key);
                }
            }
            base.OnBeforeExpand(e);
        }


        protected override void OnBeginInit()
        {
            base.OnBeginInit();
        }

        protected override void OnEndInit() 
        {
            base.OnEndInit();
            Reload();
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            Initialize( );
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
		    base.OnMouseUp(e);

		    if (mIsMouseDownInNodeArea && SelectedNodes.Count > 0)
		    {
			    mIsMouseDownInNodeArea = false;
			    RaiseSelectedPathChanged();
		    }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
		    mIsMouseDownInNodeArea = false;

		    base.OnMouseDown(e);

		    // check for node area hit
		    var element = UIElement.ElementFromPoint( new Point( e.X, e.Y ) );
		    if( null != element  &&
			    false == (element is ExpansionIndicatorUIElement) &&
			    null != element.GetAncestor(typeof(NodeClientAreaUIElement)))
		    {
			    mIsMouseDownInNodeArea = true;
		    }
        }

        protected override void OnMouseMove(MouseEventArgs e)
		{
            base.OnMouseMove( e );

            if (mAutoSelectNode && !IsOverScrollBar()) {
                SelectNearestNode(new Point(e.X, e.Y));
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
		    if( e.KeyData == Keys.Return && SelectedNodes.Count > 0)
		    {
			    RaiseSelectedPathChanged();
                e.Handled = true;
		    }

            if( !e.Handled )
                base.OnKeyDown( e );
        }

        #region Draw Drag Drop Methods
        // when the draw filter gets invalidated just invalidate as it has to be refreshed
        private void DragDropDrawFilter_Invalidate(object sender, System.EventArgs e)
        {
            this.Invalidate();
        }

        // determines the allowed state of a node for the filter
        private void DragDropDrawFilter_QueryStateAllowedForNode(object sender, UltraTreeDragDropDrawFilter.QueryStateAllowedForNodeEventArgs e)
        {
            if( IsDirectory(e.Node) )
            {
                e.StatesAllowed = DropLinePositionEnum.OnNode;
                // set the edge sensitivity to 1/2 the height of the node
                mDragDropDrawFilter.EdgeSensitivity = e.Node.Bounds.Height / 2;
            }
            else
                e.StatesAllowed = DropLinePositionEnum.None;
        }

        protected override void OnQueryContinueDrag(System.Windows.Forms.QueryContinueDragEventArgs e)
        {
            base.OnQueryContinueDrag (e);

            if ( e.EscapePressed )
            {
                e.Action = DragAction.Cancel;
                mDragDropDrawFilter.ClearDropHighlight();
            }
        }
        
        //start the dragging process     
        protected override void OnSelectionDragStart()
        {
            base.OnSelectionDragStart();

            // sort out the selection
            this.SelectedNodes.SortByPosition();

            DoDragDrop(this.SelectedNodes.Clone(), DragDropEffects.Move );
        }

        protected override void OnDragDrop(DragEventArgs e)
        {
            try
            {
                if ( e.Data.GetDataPresent(DataFormats.FileDrop))
                {
                    UltraTreeNode node = mDragDropDrawFilter.DropHightLightNode;
                    string path = mRootPath;
                    if( node != null )
                        path = System.IO.Path.Combine(mRootPath,node.Key);

                    string[] files = (string[])mDragDropDrawFilter.DragData.GetData(DataFormats.FileDrop);
                    if (files.Length > 0) 
                        CopyFiles( node, files, path );
                }
            }
            finally
            {
                mDragDropDrawFilter.ClearDropHighlight();
            }

            base.OnDragDrop( e );
        }

        // process the on drag enter
        protected override void OnDragEnter(DragEventArgs e)
        {
            base.OnDragEnter (e);

            if ( e.Data.GetDataPresent(DataFormats.FileDrop))
                e.Effect = DragDropEffects.Copy;
            else 
                e.Effect = DragDropEffects.None;
        }

        // process the on drag over
        protected override void OnDragOver(DragEventArgs e)
        {
            base.OnDragOver (e);

            // we need to pass the drag data to the draw filter
            mDragDropDrawFilter.DragData = e.Data;

            // determine what we are dragging over
            System.Drawing.Point ptClientLocation = PointToClient(new Point(e.X, e.Y));
            UltraTreeNode node = GetNodeFromPoint( ptClientLocation );

            if( node != null)
            {
                if( !IsDirectory(node) )
                    e.Effect = DragDropEffects.None;

                else if ( e.Data.GetDataPresent(DataFormats.FileDrop))
                    e.Effect = DragDropEffects.Copy;
            }

            // if everything is ok set the highlight
            if( e.Effect != DragDropEffects.None && node != null )
                mDragDropDrawFilter.SetDropHighlightNode(node, ptClientLocation);
            else {
                // clear the highlight node
                if (Nodes.Count>0) mDragDropDrawFilter.ClearDropHighlight();
            }
        }

        // process the on drag leave
        protected override void OnDragLeave(EventArgs e)
        {
            base.OnDragLeave (e);
            
            // clear the drop highlight
            mDragDropDrawFilter.ClearDropHighlight();
        }


        #endregion
        #endregion
    }
}
