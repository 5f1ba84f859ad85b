using System;
using System.IO;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Management;
using Infragistics.Win;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinDock;
using SyveTia.Common.InfragisticsNA.UltraWinTree;
using SyveTia.Common.Util;
using mbs = SyveTia.Common.WinUI.MessageBoxUtil;

namespace SyveTia.Common.InfragisticsNA.Controls
{
	public class UltraExplorerTree : UltraTree
	{
		private const string FolderAppearanceKey ="SystemFolder";
		private const string CdAppearanceKey ="SystemCD";
		private const string FloppyAppearanceKey ="SystemRemovable";
		private const string LocalDiskAppearanceKey ="SystemLocalDisk";
		private const string NetworkAppearanceKey ="SystemNetworkDisk";
		private const string ExpandedFolderAppearanceKey ="SystemFolderExpanded";
		private const string RemovableHardDiskAppearanceKey = "SystemRemovableDisk";

		#region Event Handling
		// Raised when the selectpath changes
		private event SelectedPathChangedEventHandler mSelectedPathChanged;
		#endregion Event Handling
		/// <summary>
		/// Gets/Sets the file filter list
		/// 
		/// If this list is empty all files are displayed
		/// </summary>
		public string[] FileFilter
		{
			get {return mFileFilterList;}
			set{ mFileFilterList = value;}
		}
		#region Designer Specific Properties
		/// <summary>
		/// Needed to stop designer serialization of the nodes collection
		/// </summary>
		/// <returns></returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
		public bool ShouldSerializeNodes()
		{
			return false;
		}

		/// <summary>
		/// If this is null or "" a virtual list of all of the nodes on the computer is generated.
		/// If this is not empty it is used for the root of the tree
		/// </summary>
		[System.ComponentModel.DefaultValue("")]
		public string RootPath
		{
			get{return mRootPath;}
			set 
			{
				if (mRootPath != value)
				{
					// A new root rebuilds the whole tree. Initialize does nothing if it has
					// already run, so CreateRootNodes is called directly as well.
					mRootPath = value;
					Initialize();
					CreateRootNodes();
				}
			}
		}
		[System.ComponentModel.Browsable(false)]
		public bool IsRootPathDeclared
		{
			get{return mRootPath!=null && mRootPath != string.Empty;}
		}
		[System.ComponentModel.DefaultValue(true)]
		public bool DisplayFiles
		{
			get{return mDisplayFiles;}
			set 
			{
				if (mDisplayFiles != value)
				{
					mDisplayFiles = value;
					Reload();
				}
			}
		}
		[System.ComponentModel.DefaultValue(true)]
		public bool DisplayRootNodes
		{
			get{return mDisplayRootNodes;}
			set 
			{
				if (mDisplayRootNodes != value)
				{
					mDisplayRootNodes = value;
					Reload();
				}
			}
		}
		#endregion Designer Specific Properties
		#region General Properties
		[System.ComponentModel.Browsable( true )]
		public string SelectedPath
		{
			get
			{
				return GetSelectedPath( true );
			}
			set
			{
				SelectPath( value );
			}
		}
		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.DefaultValue(false)]
		public bool AutoSelectNode
		{
			get{return mAutoSelectNode;}
			set { mAutoSelectNode = value; }
		}
		[System.ComponentModel.DefaultValue(true)]
		public bool AllowFolderSelection
		{
			get{return mAllowFolderSelection;}
			set 
			{
				mAllowFolderSelection = value;
				Reload();
			}
		}
		/// <summary>
		/// Called when the selected path changes as a result of a user selection
		/// </summary>
		[System.ComponentModel.Category("Path")]
		public event SelectedPathChangedEventHandler SelectedPathChanged
		{
			add
			{
				mSelectedPathChanged += value;
			}
			remove
			{
				mSelectedPathChanged -= value;
			}
		}
		#endregion General Properties
		#region Member Variables
		private string mRootPath = String.Empty;
		private System.ComponentModel.IContainer components;
		private bool mDisplayFiles = true;
		private bool mDisplayRootNodes = true;
		private bool mAllowFolderSelection = true;
		private ImageList mImageListDirectory;
		// The initialize method does "deferred" initialization. Because of the complex initialization
		// process, the designer writes code into the OnCreateControl method if it's been otherwise
		// empty. That causes us to get our initilization called before the control is "created"
		// and then we get called again because the beginupdate and endupdate are called when
		// the designer places the default node into the new ultratree using code at design-time. 
		// If we initialize in beginupdate, endupdate, and oncreatecontrol we will wind up adding 
		// all of those nodes repeatedly.
		private bool mIsInitialized;
		/// <summary>
		/// This is checked when the mouse up happens. We need to decide if someone is trying to
		/// select a node. We can't just check to see if we are in node area because if we are
		/// over the expansion indicator we expand and this causes us to still be in the node area.
		/// </summary>
		private bool mIsMouseDownInNodeArea;
		private bool mAutoSelectNode;
		private string[] mFileFilterList;
		// This is used to handle drawing based upon source and destination nodes
		private UltraTreeDragDropDrawFilter mDragDropDrawFilter;

		#endregion Member Variables

		public UltraExplorerTree() : base()
		{
			InitializeComponent();

			// Create the draw filter and set the properties
			mDragDropDrawFilter = new UltraTreeDragDropDrawFilter();
			mDragDropDrawFilter.QueryStateAllowedForNode += new UltraTreeDragDropDrawFilter.QueryStateAllowedForNodeEventHandler(this.DragDropDrawFilter_QueryStateAllowedForNode);
			mDragDropDrawFilter.Invalidate += new EventHandler(this.DragDropDrawFilter_Invalidate);
			this.DrawFilter = mDragDropDrawFilter;
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(UltraExplorerTree));
			this.mImageListDirectory = new System.Windows.Forms.ImageList(this.components);
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			// 
			// mImageListDirectory
			// 
			this.mImageListDirectory.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.mImageListDirectory.ImageSize = new System.Drawing.Size(16, 16);
			this.mImageListDirectory.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilDirectory.ImageStream")));
			this.mImageListDirectory.TransparentColor = System.Drawing.Color.Lime;
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();

		}

		#region Initialization
		private void Initialize()
		{
			// Runs at most once, and never in design mode. OnCreateControl and FindClosestNode can
			// both call it, and without this guard the root nodes would be added more than once.
			if (mIsInitialized || this.DesignMode)
				return;
			
			mIsInitialized = true;
			// Set up the override properties
			this.Override.SelectionType = SelectType.Single;
			this.Override.AllowCopy =
				Infragistics.Win.DefaultableBoolean.False;
			this.Override.AllowCut =
				Infragistics.Win.DefaultableBoolean.False;
			this.Override.AllowDelete =
				Infragistics.Win.DefaultableBoolean.False;
			this.Override.AllowPaste =
				Infragistics.Win.DefaultableBoolean.False;
			this.Override.ShowExpansionIndicator 
				= ShowExpansionIndicator.CheckOnDisplay;
			this.ImageList = mImageListDirectory;
			CreateAppearances();
			CreateRootNodes();
		}

		private void CreateRootNodes()
		{
			// Any failure while listing drives or the root folder leaves the tree empty instead of
			// throwing.
			this.Nodes.Clear();
			try
			{
				if (IsRootPathDeclared)
				{
					CreateNodes(null, mRootPath);
				}
				else if (mDisplayRootNodes)
				{
					// WMI lists the drives on Windows; elsewhere the one root is the file system's.
					this.Nodes.AddRange(System.IO.Path.DirectorySeparatorChar == '/'
						? new UltraTreeNode[] { new UltraTreeNode("/", "/") } : CreateRootNodesViaManagement());
				}
			}
			catch(Exception)
			{}
		}
		private void CreateAppearances()
		{
			CreateAppearance(0, FloppyAppearanceKey);
			CreateAppearance(1, LocalDiskAppearanceKey);
			CreateAppearance(2, FolderAppearanceKey);
			CreateAppearance(3, CdAppearanceKey);
			CreateAppearance(4, NetworkAppearanceKey);
			CreateAppearance(5, ExpandedFolderAppearanceKey);
			CreateAppearance(6, RemovableHardDiskAppearanceKey);
		}
		private void CreateAppearance(int imageIndex, string key)
		{
			if (this.Appearances.IndexOf(key)>=0) return;
			// Set up the nodes for image display
			Infragistics.Win.Appearance appearance = new Infragistics.Win.Appearance(key);
			appearance.Image = imageIndex;

			this.Appearances.Add(appearance);
		}
		#endregion Initialization

		#region Misc methods
		private UltraTreeNode[] CreateRootNodesViaManagement()
		{
			ManagementObjectSearcher  query =null;
			ManagementObjectCollection queryCollection =null;
			// The list starts with room for 13 entries and grows if there are more drives.
			// TrimToSize then drops any unused room.
			ArrayList nodes = new ArrayList(13);
			try
			{
				query = new ManagementObjectSearcher(new ManagementScope(ManagementPath.DefaultPath),
					new SelectQuery("SELECT Name,DriveType,MediaType FROM Win32_LogicalDisk"));

				queryCollection = query.Get();
				
				foreach ( ManagementObject mo in queryCollection )
				{
					string name = (string)mo["Name"];
					// DriveType here is the enum from the imported namespace, not
					// System.IO.DriveType. The WMI DriveType number is converted to it by value.
					DriveType type = (DriveType)Enum.ToObject(typeof(DriveType), mo["DriveType"]);
					UltraTreeNode node = new UltraTreeNode(name, name);
					switch(type)
					{
						case DriveType.CompactDisk:
							node.Override.NodeAppearance  = Appearances[CdAppearanceKey];
							break;
						case DriveType.LocalDisk:
							node.Override.NodeAppearance  = Appearances[LocalDiskAppearanceKey];
							break;
						case DriveType.NetworkDisk:
							node.Override.NodeAppearance  = Appearances[NetworkAppearanceKey];
							break;
						case DriveType.RemoveableDisk:
						{
							// If a removable drive reports no MediaType, it gets the
							// removable-disk icon. Media types that are not listed get no drive
							// appearance at all.
							if (mo["MediaType"] == null)
							{
								node.Override.NodeAppearance  = Appearances[RemovableHardDiskAppearanceKey];
							}
							else
							{
								// The MediaType value is unboxed directly as uint, so its boxed
								// type must be exactly uint.
								uint mediaType = (uint)mo["MediaType"];
								switch (mediaType)
								{
									case 2:
									case 3:
									case 4:
									case 5:
										node.Override.NodeAppearance  = Appearances[FloppyAppearanceKey];
										break;
									case 12:
										node.Override.NodeAppearance  = Appearances[RemovableHardDiskAppearanceKey];
										break;
								}
							}

							break;
						}
					}
					nodes.Add(node);
				}
			}
			finally
			{
				// If the searcher constructor or Get() throws, these fields are still null.
				// Dispose would then throw, and that exception replaces the original one.
				queryCollection.Dispose();
				query.Dispose();
			}
			nodes.TrimToSize();
			return(UltraTreeNode[])nodes.ToArray(typeof(UltraTreeNode));
		}
		/// <summary>
		/// Used to determine if a node has an expansion indicator
		/// </summary>
		/// <param name="node"></param>
		/// <returns></returns>
		private bool IsDirectory(UltraTreeNode node)
		{
			bool isDirectory = false;
			if (node != null )
			{
				// Only file nodes set the expansion indicator to Never, so any other node counts
				// as a directory. This includes drive nodes.
				isDirectory=(node.Override.ShowExpansionIndicator!=ShowExpansionIndicator.Never);
			}
			return isDirectory;
		}
		/// <summary>
		/// Determines if this is a file we want to display
		/// </summary>
		/// <param name="file"></param>
		/// <returns></returns>
		private bool FileAllowed(string file)
		{
			bool shouldInclude = false;
			if (mFileFilterList == null || mFileFilterList.Length == 0) 
			{
				//If there's no filter list, we show the file
				shouldInclude = true;
			}
			else
			{
				string extension = Path.GetExtension(file);
				// Filters are compared, ignoring case, with the result of Path.GetExtension, which
				// keeps the leading dot. A filter therefore needs the form ".txt", not "txt" or
				// "*.txt".
				for(int i=0; i < mFileFilterList.Length; ++i)
				{
					shouldInclude = (string.Compare(mFileFilterList[i], extension, true)==0);
					if (shouldInclude)	break;
				}
			}
			return shouldInclude;
		}
		/// <summary>
		/// Determines which node to auto-select based on the given point
		/// </summary>
		/// <param name="pt"></param>
		private void SelectNearestNode(Point pt)
		{
			UIElement element;
			if (this.SelectedNodes.Count>0)
			{
				// If the pointer is still over the node already selected, that node is only made
				// active. This avoids clearing and reselecting it on every mouse move.
				element=this.SelectedNodes[0].UIElement;
				if (element!=null)
				{
					if (pt.Y>=element.Rect.Top && pt.Y<=element.Rect.Bottom)
					{
						this.ActiveNode=this.SelectedNodes[0];
						return;
					}
				}
			}
			element=null;
			for (UltraTreeNode node=this.TopNode;node!=null;node=node.NextVisibleNode)
			{
				element=node.UIElement;
				// We have fallen off the end of the visible list
				if (element==null)	break;
				if (pt.Y>=element.Rect.Top && pt.Y<=element.Rect.Bottom)
				{
					this.SelectedNodes.Clear();
					node.Selected=true;
					this.ActiveNode=node;
					return;
				}
			}
		}
		/// <summary>
		/// Used when auto-selecting nodes. We don't want to do it in the scrollbar.
		/// </summary>
		/// <returns></returns>
		private bool IsOverScrollBar()
		{
			UIElement element = this.ControlUIElement.LastElementEntered;
			if (element==null)	return false;
			if (element is Infragistics.Win.UltraWinScrollBar.ScrollBarUIElement)
				return true;
			return element.GetAncestor(typeof(Infragistics.Win.UltraWinScrollBar.ScrollBarUIElement))!=null;
		}

		public void SelectPath(string path)
		{
			// A rooted path under the declared root is turned into a path relative to that root,
			// to match the node texts. For example, root "D:\Work" and path "D:\Work\a\b.txt"
			// become "a\b.txt". The prefix test is case-sensitive.
			if(IsRootPathDeclared && Path.IsPathRooted(path) && path.StartsWith(mRootPath))
			{
				path = path.Substring(mRootPath.Length);
				path = path.TrimStart('\\');
			}
			UltraTreeNode node = FindClosestNode(path);
			if (node!=null)
			{
				// The event is raised only when the selection actually changes. Selecting the node
				// that is already selected just scrolls it into view.
				if (!node.Selected)
				{
					this.SelectedNodes.Clear();
					node.Selected=true;
					this.ActiveNode=node;
					RaiseSelectedPathChanged();
				}
				node.BringIntoView(false);
			}
		}
		public void Reload()
		{
			// Before the first Initialize, property setters do not build any nodes. This avoids
			// filling the tree several times while the designer is initializing it.
			if (mIsInitialized)
			{
				// Remember the absolute selected path before the nodes are rebuilt, so the same
				// node can be selected again afterwards. The event fires only if that node was not
				// still selected after the rebuild.
				string path = SelectedPath;
				CreateRootNodes();
				SelectPath(path);
			}
		}
		#endregion Misc Methods

		#region Node handling methods
		private UltraTreeNode FindClosestNode(string path)
		{
			if (!mIsInitialized)
				Initialize();
			if (Nodes.Count == 0)
				return null;
			if (path == null || path.Length == 0)
			{
				// The top visible node may not be the first one
				if (Nodes[0].Visible)
					return Nodes[0];
				return Nodes[0].NextVisibleNode;
			}
			string [] dirList = path.Split('\\');
			UltraTreeNode node = FindChild(Nodes, dirList[0]);
			if (node == null)
				return null;
			// If a segment has no match, the deepest node matched so far is returned, not null.
			// For example, "C:\Data\Missing" selects "Data" when "Missing" is not there.
			for (int i = 1; i < dirList.Length; ++i)
			{
				UltraTreeNode child = FindChild(node, dirList[i]);
				if (child == null)
					return node;
				node = child;
			}
			return node;
		}

		/// <summary>
		/// This is used to find the child which matches the directory given the hierarchy required
		/// to get to it.
		/// 
		/// The basic reason this one is so required is because we don't know really if a node
		/// is a file or a directory until we expand it - because its icon is giving its "expandable"
		/// property. To keep this clean, we look in each node as we expand it and we also expand
		/// each node during the search so that we can tell if its a directory or not.
		/// 
		/// This all could be simplified if we just removed the expansion indicator, but I imagine
		/// some use will want to see the plus for nodes which have not been expanded yet.
		/// </summary>
		/// <param name="node"></param>
		/// <param name="directory"></param>
		/// <returns></returns>
		private UltraTreeNode FindChild(UltraTreeNode node, string directory)
		{
			// This means the directory implied by the path does not exist
			if (node == null)
				return null;
			bool expanded = false;
			// Checking expandable also checks recursivly through sub-lists
			// If we don't have any nodes we should expand it just to check the subnodes
			if (node.HasExpansionIndicator  && 
				node.HasNodes == false)
			{
				node.Expanded = true;
				expanded = true;
			}
			UltraTreeNode subChild = FindChild(node.Nodes, directory);
			// If we just found no children we should pop out so we don't waste time
			if (subChild ==null && expanded)
				node.Expanded = false;
			return subChild;
		}
		/// <summary>
		/// This is used to find the child which matches the directory given a collection of possible siblings
		/// </summary>
		/// <param name="nodes"></param>
		/// <param name="directory"></param>
		/// <returns></returns>
		private UltraTreeNode FindChild(TreeNodesCollection nodes, string directory)
		{
			if (nodes == null || nodes.Count == 0)
				return null;
			foreach(UltraTreeNode node in nodes)
			{
				if(node.Text == directory)
					return node;
			}
			return null;
		}

		/// <summary>
		/// Returns the full path of the first selected node.
		/// </summary>
		/// <returns></returns>
		public string GetSelectedPath( bool absolute )
		{
			string sPath = string.Empty;
			if( SelectedNodes.Count > 0 )
				sPath = SelectedNodes[0].FullPath;
			// FullPath is relative to the declared root, so the root is put in front of it here.
			// Without a declared root, FullPath already starts with the drive, for example
			// "C:\Temp".
			if( absolute && IsRootPathDeclared )
				sPath = Path.Combine( mRootPath, sPath );
			return sPath;
		}

		private void RaiseSelectedPathChanged()
		{
			string path = GetSelectedPath( true );
			if( mSelectedPathChanged != null )
				mSelectedPathChanged( this, new SelectedPathChangedEventArgs( path ) );
		}

		/// <summary>
		/// Used for drag and drop
		/// </summary>
		/// <param name="node"></param>
		/// <param name="files"></param>
		/// <param name="path"></param>
		private void CopyFiles(UltraTreeNode node, string[] files, string path)
		{
			try
			{
				foreach(string sourceFile in files)
				{
					bool copied = false;
					string fname = Path.GetFileName(sourceFile);
					string destFile = Path.Combine(path, fname);
					// An item dropped on the folder that already holds it stays where it is.
					if (string.Compare(sourceFile.TrimEnd('\\'), destFile, true) == 0)
						continue;
					// A folder that is already at the destination is deleted first and then copied
					// again. A file that is already there is overwritten.
					if (LongPathIO.DirectoryExists(sourceFile))
					{
						if (LongPathIO.DirectoryExists(destFile))
							LongPathIO.DeleteDirectory(destFile, true);
						FileUtil.CopyDirectory(sourceFile, destFile, true);
						copied = true;
					}
					else if (LongPathIO.FileExists(sourceFile))
					{
						LongPathIO.CopyFile(sourceFile,destFile,true);
						copied = true;
					}
					// Now repaint the destination tree to get things correct
					if ( copied && GetNodeByKey( destFile )== null )
					{
						if (node!=null && node.Expanded)
						{
							UltraTreeNode newNode = CreateNode(destFile, FileUtil.IsDirectory(destFile));
							node.Nodes.Add(newNode);
						}
						else if (node == null)
						{
							UltraTreeNode newNode = CreateNode(destFile, FileUtil.IsDirectory(destFile));
							Nodes.Add(newNode);
						}
					}
				}
			}
			catch(Exception e)
			{
				mbs.Show(FindForm(),e.Message, MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}

		private UltraTreeNode CreateNode(string path, bool isDirectory)
		{
			// The key is the full path and the text is just the name. Drops use the key as the
			// destination folder.
			UltraTreeNode node = new UltraTreeNode(path,
				Path.GetFileName(path));
			if (isDirectory)
			{
				AppearanceBase FolderAppearance = null;
				AppearanceBase ExpandedFolderAppearance = null;
				FolderAppearance = Appearances[FolderAppearanceKey];
				ExpandedFolderAppearance = Appearances[ExpandedFolderAppearanceKey];
				node.Override.NodeAppearance = FolderAppearance;
				node.Override.ActiveNodeAppearance = ExpandedFolderAppearance;
				if (!AllowFolderSelection)
				{
					node.Override.SelectionType = SelectType.None;
				}
			}
			else 
			{
				// Files get a shell icon as a left image. Their expansion indicator is set to
				// Never, and that is the marker IsDirectory relies on.
				Image image = ImageListManager.AddFileIcon(path,WinUI.Util.IconSize.Small);
				if(image != null)
					node.LeftImages.Add(image);
				node.Override.ShowExpansionIndicator
					= ShowExpansionIndicator.Never;
			}
			return node;
		}
		private void CreateNodes(UltraTreeNode node, string path)
		{
			// Root-level calls and OnBeforeExpand pass a path relative to the declared root, or an
			// absolute one when there is none.
			if (IsRootPathDeclared)
				path = Path.Combine(mRootPath, path);
			try
			{
				// A trailing backslash is added so that a drive such as "C:" is listed as the
				// drive's root, not the current folder on that drive.
				if (!path.EndsWith("\\"))
					path += "\\";
				// Add all sub dirs in alphabetical order
				String[] directoryList =
					LongPathIO.GetDirectories(path);
				TreeNodesCollection nodeCollection;
				if (node != null)
				{
					// Only child collections sort by name. Top-level nodes under a declared root
					// keep the order folders first, then files.
					node.Override.Sort = SortType.Ascending;
					nodeCollection = node.Nodes;
				}
				else
				{
					nodeCollection = this.Nodes;
				}
				foreach (string directory in directoryList)
				{
					UltraTreeNode child = CreateNode(directory, true);
					nodeCollection.Add(child);
				}
				if (mDisplayFiles)
				{
					// Now add all files in alphabetical order.
					string[] fileList =
						LongPathIO.GetFiles(path);
					foreach (string file in fileList)
					{
						if (FileAllowed(file))
						{
							UltraTreeNode child = CreateNode(file, false);
							nodeCollection.Add(child);
						}
					}
				}
			}
			catch (UnauthorizedAccessException)
			{
			}
			catch (IOException)
			{
			}
		}
		#endregion Node Handling Methods

		#region Event Handling

		protected override void OnBeforeExpand(CancelableNodeEventArgs e)
		{
			// Children are loaded lazily, the first time a node with a plus sign is expanded.
			if (e.TreeNode.HasExpansionIndicator  && e.TreeNode.Nodes.Count == 0)
			{
				CreateNodes(e.TreeNode, e.TreeNode.FullPath);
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
			Initialize();
		}
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			// The path event fires on mouse-up only if the press began on a node's client area.
			// Clicks on the expansion indicator are excluded, even though expanding moves the node
			// under the pointer.
			if (mIsMouseDownInNodeArea && this.SelectedNodes.Count>0)
			{
				mIsMouseDownInNodeArea = false;
				RaiseSelectedPathChanged();
			}
		}
		protected override void OnMouseDown(MouseEventArgs e)
		{
			mIsMouseDownInNodeArea=false;
			base.OnMouseDown(e);
			UIElement element = ((UIElement)this.UIElement).ElementFromPoint(new Point(e.X, e.Y));
			if (element!=null && !(element is ExpansionIndicatorUIElement) && 
				element.GetAncestor(typeof(NodeClientAreaUIElement))!=null)
			{
				mIsMouseDownInNodeArea=true;
			}
		}
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove (e);
			if( mAutoSelectNode && !IsOverScrollBar() )
				SelectNearestNode( new Point( e.X, e.Y ) );
		}
		protected override void OnKeyDown(KeyEventArgs e)
		{
			// Enter confirms the current selection and is not passed on to the base tree.
			if (e.KeyData==Keys.Enter && this.SelectedNodes.Count>0)
			{
				RaiseSelectedPathChanged();
				e.Handled=true;
			}
			if (!e.Handled)
				base.OnKeyDown (e);
		}
		#endregion Event Handling

		#region Event Handling for Drag and Drop
		private void DragDropDrawFilter_Invalidate(object sender, System.EventArgs e)
		{
			this.Invalidate();
		}
		private void DragDropDrawFilter_QueryStateAllowedForNode(object sender, UltraTreeDragDropDrawFilter.QueryStateAllowedForNodeEventArgs e)
		{
			if ( IsDirectory( e.Node ) )
			{
				e.StatesAllowed = DropLinePositionEnum.OnNode;
				// For directories make the edges half of the height so we can get it.
				mDragDropDrawFilter.EdgeSensitivity = e.Node.Bounds.Height / 2;
			}
			else 
			{
				e.StatesAllowed = DropLinePositionEnum.None;
			}
		}

		protected override void OnQueryContinueDrag(QueryContinueDragEventArgs e)
		{
			base.OnQueryContinueDrag (e);
			// Look for escape and if we are trying to escape, clear the highlight from the draw filter
			if (e.EscapePressed)
			{
				e.Action = DragAction.Cancel;
				mDragDropDrawFilter.ClearDropHighlight();
			}
		}
		protected override void OnSelectionDragStart()
		{
			base.OnSelectionDragStart ();
			// Make sure the list of nodes is in the correct order
			SelectedNodes.SortByPosition();
			this.DoDragDrop(SelectedNodes.Clone(), DragDropEffects.Move);
		}
		protected override void OnDragDrop(DragEventArgs e)
		{
			try
			{
				if (e.Data.GetDataPresent(DataFormats.FileDrop))
				{
					UltraTreeNode node = mDragDropDrawFilter.DropHightLightNode;
					// A drop that misses every node goes to the root folder. If no root is
					// declared, that is an empty path.
					string destinationPath = (node != null) ? node.Key : mRootPath;
					// A drive key such as "C:" needs a trailing backslash to mean the drive's root.
					if (destinationPath != null && destinationPath.EndsWith(":"))
						destinationPath += "\\";
					// The file list is read from the data saved during OnDragOver, not from
					// e.Data.
					string[] files =
						(string[])mDragDropDrawFilter.DragData.GetData(DataFormats.FileDrop);
					// Try the copy
					if (destinationPath != null && destinationPath.Length > 0)
						CopyFiles(node,files, destinationPath);
				}
			}
			finally
			{
				// Make sure to remove the highlight
				mDragDropDrawFilter.ClearDropHighlight();
			}
			base.OnDragDrop(e);
		}

		protected override void OnDragEnter(DragEventArgs e)
		{
			base.OnDragEnter (e);
			// Make sure we only do filenames
			if (e.Data.GetDataPresent(DataFormats.FileDrop))
				e.Effect = DragDropEffects.Copy;
			else
				e.Effect = DragDropEffects.None;
		}

		protected override void OnDragOver(DragEventArgs e)
		{
			base.OnDragOver (e);
			// Set the Drag and drop drawfilter's data
			mDragDropDrawFilter.DragData = e.Data;
			Point pt = PointToClient(new Point(e.X, e.Y));
			UltraTreeNode node = GetNodeFromPoint(pt);
			if (node!=null)
			{
				// Dont allow drag/drop on leaf nodes
				if (!IsDirectory(node))
					e.Effect = DragDropEffects.None;
				else if (e.Data.GetDataPresent(DataFormats.FileDrop))
					e.Effect = DragDropEffects.Copy;
			}
			// Highlighting is cleared whenever the node under the pointer cannot accept the drop.
			if (e.Effect != DragDropEffects.None && node!=null)
			{
				// Set the current drag state of the draw filter
				mDragDropDrawFilter.SetDropHighlightNode(node, pt);
			}
			else if (Nodes.Count>0)
			{
				// Clear the current hightlighting
				mDragDropDrawFilter.ClearDropHighlight();
			}
		}

		protected override void OnDragLeave(EventArgs e)
		{
			base.OnDragLeave (e);
			//Clear the current hightlighting
			mDragDropDrawFilter.ClearDropHighlight();
		}
		#endregion Event Handling for Drag and Drop

	}

	public class SelectedPathChangedEventArgs : EventArgs
	{
		private string mPath;

		public string Path
		{
			get
			{
				return mPath;
			}
		}

		public SelectedPathChangedEventArgs(string path)
		{
			mPath = path;
		}
	}
}
