/*
 * Shows the documents and groups in the current document selection as tree nodes and fills them
 * with file data from the window's active format target. Two inputs drive it. SelectionManager
 * rebuilds the tree whenever the selection changes. GroupManager subscribes it to the window's
 * active target changes and to the project's generate-complete event. Handlers for those two
 * events marshal onto the UI thread before refreshing. The control also reports the single
 * selected path as status text, and it exposes selected document and file paths as an
 * IFileContainer.
 */
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTree;
using SyveTia.Common;
using SyveTia.Common.Collections;
using SyveTia.Publish.Core.Files;
using SyveTia.Publish.Core.Project;
using SyveTia.Publish.Core.Project.Documents;
using SyveTia.Publish.UserInterface.Dialogs;

namespace SyveTia.Publish.UserInterface.Controls
{
  public class InspectorTree : 
    Infragistics.Win.UltraWinTree.UltraTree,
    IStatusReporter,
    IFileContainer
  {
    public InspectorTree(IProjectWindow projectWindow)
      : base()
    {
      mProjectWindow = projectWindow;

      // The delegates are kept in fields so the same instances can be detached later and re-posted
      // through Invoke.
      mActiveTargetChangedHandler = new TargetEventHandler(TargetManager_ActiveTargetChanged);
      mGenerateCompleteHandler    = new TargetEventHandler(EngineTarget_GenerateComplete);
      
      mCurrentFileManagerSelection = new KeyedObjectCollection<Node>();
      // Tracks the model nodes that are currently shown; its sub-object change event keeps tree
      // node captions in step with renames.
      mCurrentFileManagerSelection.SubObjectPropertyChanged += CurrentSelection_SubObjectPropertyChanged;
    }

    #region Properties

    internal IProjectWindow ProjectWindow
    {
      get { return mProjectWindow; }
    }

    public IDocumentSelectionManager SelectionManager
    {
      set
      {
        // Reassigning the same manager does nothing, which avoids a second subscription. A new
        // non-null manager rebuilds the tree at once; null only detaches.
        if (!object.Equals(value, m_DocumentSelectionManager))
        {
          if (m_DocumentSelectionManager != null)
          {
            m_DocumentSelectionManager.SelectionChanged -= DocumentSelectionChanged;
          }

          m_DocumentSelectionManager = value;

          if (m_DocumentSelectionManager != null)
          {
            m_DocumentSelectionManager.SelectionChanged += DocumentSelectionChanged;
            SyncWithFileManager();
          }
        }
      }
    }
  
    public GroupManager GroupManager
    {
      get { return mGroupManager; }
      set
      {
        if (mGroupManager != value)
        {
          // The old handlers are removed through the old manager's project before the field is
          // replaced.
          if (mGroupManager != null)
          {
            mProjectWindow.ActiveTargetChanged -= mActiveTargetChangedHandler;
            mGroupManager.Project.TargetManager.GenerateComplete -= mGenerateCompleteHandler;
          }

          // Rebuilding with no target clears the tree; a new manager then takes the window's
          // current active target.
          SetCurrentTarget(null);
          mGroupManager = value;

          if (mGroupManager != null)
          {
            SetCurrentTarget(mProjectWindow.ActiveTarget);
            mProjectWindow.ActiveTargetChanged += mActiveTargetChangedHandler;
            mGroupManager.Project.TargetManager.GenerateComplete += mGenerateCompleteHandler;
          }
        }
      }
    }

    #endregion

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        // Setting both properties to null detaches the handlers from the selection manager, the
        // window and the target manager.
        SelectionManager = null;
        GroupManager = null;
        SetCurrentTarget(null);
      }
      base.Dispose(disposing);
    }
    
    private UltraTreeNode GetNodeUnderMouse()
    {
      Point pt = PointToClient(MousePosition);
      return GetNodeFromPoint(pt);
    }

    public void UpdateContent()
    {
      // The tree is cleared only when nothing is tracked. Otherwise each top-level node is
      // refreshed in place, so every top-level node must implement IDataNode.
      if (mCurrentFileManagerSelection.Count == 0)
      {
        Clear();
      }

      if (mCurrentTarget != null)
      {
        FilesInfoSearcher searcher = mCurrentTarget.FilesInfoSearcher;
        foreach (IDataNode node in Nodes)
        {
          node.UpdateData(searcher);
        }
      }
    }

    private void Update(INodeCollection nodeCollection)
    {
      Clear();
      CreateFolders(nodeCollection);
    }

    private void CreateFolders(INodeCollection nodeCollection)
    {
      // Tracking is reset first. With no target, the tree stays empty and nothing is tracked.
      mCurrentFileManagerSelection.Clear();

      if (mCurrentTarget == null)
      {
        return;
      }

      // Clear drops the merge node, so each rebuild recreates it hidden as the first top-level
      // node.
      if (m_MergeNode == null)
      {
        m_MergeNode = new MergeCategoryNode();
        m_MergeNode.Visible = false;
        Nodes.Add(m_MergeNode);
      }

      FilesInfoSearcher searcher  = mCurrentTarget.FilesInfoSearcher;
      m_MergeNode.UpdateData(searcher);

      // Nodes that are neither Document nor Group get no tree node but are still tracked.
      foreach (Node node in nodeCollection)
      {
        if (node is Document)
        {
          Nodes.Add(new DocumentNode(node as Document));
        }
        else if (node is Group)
        {
          Nodes.Add(new GroupNode(node as Group));
        }

        mCurrentFileManagerSelection.Add(node);
      }

      // With a single selected item, its node (after the hidden merge node) is refreshed, made
      // active and fully expanded.
      if (nodeCollection.Count == 1 && Nodes.Count > 1)
      {
        (Nodes[1] as IDataNode).UpdateData(searcher);
        ActiveNode = Nodes[1];
        ExpandAll(ExpandAllType.Always);
      }
    }

    private void Clear()
    {
      Nodes.Clear();
      m_MergeNode = null;
    }

    private void SyncWithFileManager()
    {
      if (m_DocumentSelectionManager != null)
      {
        Update(m_DocumentSelectionManager.CurrentSelection);
      }
    }

    private void DocumentSelectionChanged(object sender, DocumentSelectionChangedEventArgs args)
    {
      Update(args.NewSelectionList);
    }

    /// <summary>
    /// Reacts only to Name changes. It finds the tree node whose key equals the model node's Key.
    /// </summary>
    private void CurrentSelection_SubObjectPropertyChanged(PropertyChangeInfo changeInfo)
    {
      if (changeInfo.Source is Node &&
       Equals(changeInfo.PropertyID, NodePropertyID.Name))
      {
        Node node = changeInfo.Source as Node;
        GetNodeByKey(node.Key).Text = node.Name;
      }
    }
    
    private void TargetManager_ActiveTargetChanged(object sender, TargetEventArgs args)
    {
      // On a non-UI thread, the same handler is run synchronously on the UI thread, and this call
      // returns.
      if (InvokeRequired)
      {
        Invoke(mActiveTargetChangedHandler, new object[] { sender, args });
        return;
      }

      // SetCurrentTarget rebuilds from the current selection; UpdateContent then refreshes the
      // node data.
      SetCurrentTarget(mProjectWindow.ActiveTarget);
      UpdateContent();
    }

    private void SetCurrentTarget(FormatTarget target)
    {
      mCurrentTarget = target;
      SyncWithFileManager();
    }

    private void EngineTarget_GenerateComplete(object sender, TargetEventArgs e)
    {
      if (InvokeRequired)
      {
        Invoke(mGenerateCompleteHandler, new object[] {sender, e});
        return;
      }

      // Generation of any other target leaves the tree unchanged.
      if (e.Target == mCurrentTarget)
      {
        UpdateContent();
      }
    }

    /// <summary>
    /// Gives the path of a single selected document, or of a file entry whose category is known.
    /// Multiple selection and other node kinds give an empty string.
    /// </summary>
    private string GetStatusText()
    {
      string status = string.Empty;

      if (SelectedNodes.Count == 1)
      {
        UltraTreeNode node = SelectedNodes[0];
        if (node != null)
        {
          if (node is FileInfoEntryNode)
          {
            FileInfoEntryNode fileNode = node as FileInfoEntryNode;
            if (fileNode.Category != FileCategory.Unknown)
            {
              if (fileNode.Category == FileCategory.Assets)
              {
                status =  fileNode.FilePath;
              }
              else
              {
                status = fileNode.FilePath;
              }
            }
          }
          else if (node is DocumentNode)
          {
            status = (node as DocumentNode).Path;
          }
        }
      }
      return status;
    }

    private void OnStatusChanged(string status)
    {
      if (mStatusChangedEvent != null)
      {
        StatusChangedEventArgs args = new StatusChangedEventArgs(status);
        mStatusChangedEvent(this, args);
      }
    }

    /// <summary>
    /// Visits the selected nodes in SelectedNodes order. Documents pass their Path and
    /// known-category file entries pass their FilePath; all other nodes are skipped.
    /// </summary>
    private void ForEachSelectedDocument(System.Action<string> action)
    {
      foreach (UltraTreeNode node in SelectedNodes)
      {
        if (node is DocumentNode)
        {
          DocumentNode dNode = node as DocumentNode;
          action(dNode.Path);
        }
        else if (node is FileInfoEntryNode)
        {
          FileInfoEntryNode fNode = node as FileInfoEntryNode;
          if (fNode.Category != FileCategory.Unknown)
          {
            if (fNode.Category == FileCategory.Assets)
            {
              action(fNode.FilePath);
            }
            else
            {
              action(fNode.FilePath);
            }
          }
        }
      }
    }

    #region Overrides

    protected override void OnAfterSelect(SelectEventArgs e)
    {
      // The base call runs first, so the status is computed from the updated selection.
      base.OnAfterSelect(e);
      OnStatusChanged(GetStatusText());
    }

    protected override void OnBeforeExpand(CancelableNodeEventArgs e)
    {
      // With no target, the base handler is not called either.
      if (mCurrentTarget == null)
      {
        return;
      }

      // Category nodes fill their children on the first expansion that finds them empty.
      if (e.TreeNode.Nodes.Count == 0 &&
       e.TreeNode is FileCategoryNode)
      {
        (e.TreeNode as FileCategoryNode).UpdateData();
      }

      base.OnBeforeExpand(e);
    }

    protected override void OnDoubleClick(System.EventArgs e)
    {
      base.OnDoubleClick(e);

      // The node is found from the cursor position at the time of the double-click, not from the
      // selection.
      UltraTreeNode node = GetNodeUnderMouse();
      if (node != null && node is IDoubleClickable)
      {
        (node as IDoubleClickable).OnDoubleClick();
      }
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
      base.OnMouseUp(e);

      Point pt = new Point(e.X, e.Y);
      // Right-clicking an unselected node makes it the only selected and active node;
      // right-clicking a node already selected keeps a multiple selection.
      if (e.Button == MouseButtons.Right)
      {
        UltraTreeNode node = GetNodeFromPoint(pt);
        if (node != null && node.Selected == false)
        {
          SelectedNodes.Clear();
          node.Selected = true;
          ActiveNode = node;
        }
      }
    }

    protected override void OnLostFocus(System.EventArgs e)
    {
      // Selected nodes are drawn in muted colours while the tree is unfocused; OnGotFocus restores
      // the highlight colours.
      Override.SelectedNodeAppearance.BackColor = System.Drawing.SystemColors.ControlLight;
      Override.SelectedNodeAppearance.ForeColor = System.Drawing.SystemColors.ControlText;

      base.OnLostFocus(e);
    }

    protected override void OnGotFocus(System.EventArgs e)
    {
      Override.SelectedNodeAppearance.BackColor = System.Drawing.SystemColors.Highlight;
      Override.SelectedNodeAppearance.ForeColor = System.Drawing.SystemColors.HighlightText;

      base.OnGotFocus(e);
    }

    #endregion Overrides

    #region Event Handlers

    event StatusChangedHandler IStatusReporter.StatusChanged
    {
      add
      {
        mStatusChangedEvent += value;
      }
      remove
      {
        mStatusChangedEvent -= value;
      }
    }

    #endregion

    #region IFileContainer

    public int SelectedCount
    {
      get
      {
        // Counts with the same filter ForEach uses, so the count equals the number of times the
        // action is called.
        int count = 0;
        ForEachSelectedDocument((s) => { ++count; });
        return count;
      }
    }

    public void ForEach(System.Action<string> action)
    {
      ForEachSelectedDocument(action);
    }

    #endregion

    #region Fields

    private SyveTia.Publish.UserInterface.Dialogs.IProjectWindow mProjectWindow;
    private IDocumentSelectionManager m_DocumentSelectionManager;
    private GroupManager mGroupManager;
    private FormatTarget mCurrentTarget;
    private KeyedObjectCollection<Node> mCurrentFileManagerSelection;
    private TargetEventHandler mActiveTargetChangedHandler;
    private TargetEventHandler mGenerateCompleteHandler;
    private MergeCategoryNode m_MergeNode;
    private event StatusChangedHandler mStatusChangedEvent;

    #endregion
  }
}
