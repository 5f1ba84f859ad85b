// Small replacement for the Infragistics control library over plain Windows Forms:
// UltraTree, a TreeView that shows a model of UltraTreeNode objects, with keys unique in the
// tree, multiple selection, lazy loading of children, label edit, delete, check boxes, sorting
// and the start of selection drags.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win;

namespace Infragistics.Win.UltraWinTree
{
	/// <summary>
	/// In this stub UltraTree is a Windows Forms TreeView that mirrors the UltraTreeNode model into
	/// TreeNodes. The library's UltraTree is its own control, not a TreeView, and draws its nodes
	/// itself. Here the TreeView members and events that are not hidden by new ones stay reachable
	/// on this class.
	/// </summary>
	public class UltraTree : TreeView, ISupportInitialize
	{
		private readonly TreeNodesCollection m_Nodes;
		private readonly SelectedNodesCollection m_Selected;
		private readonly Dictionary<string, UltraTreeNode> m_Keys = new Dictionary<string, UltraTreeNode>(StringComparer.OrdinalIgnoreCase);
		private readonly EventManager m_EventManager = new EventManager();
		private readonly AppearancesCollection m_Appearances = new AppearancesCollection();
		private readonly TreeUIElement m_UIElement;
		private readonly ImageList m_NodeImages = new ImageList { ColorDepth = ColorDepth.Depth32Bit, ImageSize = new Size(16, 16) };
		private readonly Dictionary<object, int> m_ImageIndexes = new Dictionary<object, int>();
		private Override m_Override;
		private ImageList m_UserImageList;
		private AppearanceBase m_Appearance = new Appearance();
		private UltraTreeNode m_Active;
		private UltraTreeNode m_Anchor;
		private UltraTreeNode m_MouseDownNode;
		private UltraTreeNode m_PendingSingle;
		private Point m_MouseDownPoint;
		private bool m_EditRequested;
		private bool m_InAfterSelect;
		private int m_Quiet;
		private int m_InKeyDown;

		public event AfterNodeSelectEventHandler AfterSelect;
		public new event BeforeNodeChangedEventHandler BeforeExpand;
		public new event AfterNodeChangedEventHandler AfterCheck;
		public event BeforeNodeDeleteChangedEventHandler BeforeDelete;
		public event EventHandler SelectionDragStart;

		public UltraTree()
		{
			m_Nodes = new TreeNodesCollection(this, null);
			m_Selected = new SelectedNodesCollection(this);
			m_UIElement = new TreeUIElement(this);
			Override = new Override();
		}

		#region Properties

		public new TreeNodesCollection Nodes => m_Nodes;

		public SelectedNodesCollection SelectedNodes => m_Selected;

		/// <summary>Settings for all nodes; nodes and collections can set their own.</summary>
		public Override Override
		{
			get { return m_Override; }
			set
			{
				if (m_Override != null)
					m_Override.Changed -= Override_Changed;
				m_Override = value ?? new Override();
				m_Override.Changed += Override_Changed;
				RefreshAll();
			}
		}

		public EventManager EventManager => m_EventManager;

		/// <summary>The node with the focus; the TreeView's selected node.</summary>
		public UltraTreeNode ActiveNode
		{
			get { return m_Active; }
			set
			{
				UltraTreeNode old = m_Active;
				m_Active = value != null && value.Control == this ? value : null;
				Quiet(() => base.SelectedNode = m_Active?.View);
				if (old != null)
					UpdateColors(old);
				if (m_Active != null)
					UpdateColors(m_Active);
			}
		}

		public new UltraTreeNode TopNode => FromView(base.TopNode);

		public new ImageList ImageList
		{
			get { return m_UserImageList; }
			set
			{
				m_UserImageList = value;
				m_ImageIndexes.Clear();
				m_NodeImages.Images.Clear();
				foreach (UltraTreeNode node in AllNodes())
					UpdateImage(node);
			}
		}

		public UIElement UIElement => m_UIElement;

		public UIElement ControlUIElement => m_UIElement;

		public AppearancesCollection Appearances => m_Appearances;

		/// <summary>
		/// Appearance, BorderStyle, NodeConnectorStyle and SelectionBehavior are only stored in
		/// this stub and change nothing on screen, unlike UltraTree, which draws its border,
		/// connectors and selection according to them.
		/// </summary>
		public AppearanceBase Appearance { get { return m_Appearance; } set { m_Appearance = value ?? new Appearance(); } }

		public new UIElementBorderStyle BorderStyle { get; set; }

		public NodeConnectorStyle NodeConnectorStyle { get; set; }

		public SelectionBehavior SelectionBehavior { get; set; }

		public UltraTreeColumnSettings ColumnSettings { get; } = new UltraTreeColumnSettings();

		/// <summary>Kept for callers; the TreeView draws its nodes itself.</summary>
		public IUIElementDrawFilter DrawFilter { get; set; }

		#endregion

		#region Public methods

		public UltraTreeNode GetNodeByKey(string key)
		{
			UltraTreeNode node;
			return key != null && m_Keys.TryGetValue(key, out node) ? node : null;
		}

		/// <summary>The node whose row contains the point (client coordinates), or null.</summary>
		public UltraTreeNode GetNodeFromPoint(Point point)
		{
			if (!ClientRectangle.Contains(point))
				return null;
			for (TreeNode view = base.TopNode; view != null; view = view.NextVisibleNode)
			{
				Rectangle b = view.Bounds;
				if (b.Top > ClientSize.Height)
					break;
				if (point.Y >= b.Top && point.Y < b.Bottom)
					return FromView(view);
			}
			return null;
		}

		public UltraTreeNode GetNodeFromPoint(int x, int y) => GetNodeFromPoint(new Point(x, y));

		public new void ExpandAll() => ExpandAll(ExpandAllType.OnlyNodesWithChildren);

		public void ExpandAll(ExpandAllType type)
		{
			foreach (UltraTreeNode node in m_Nodes.InnerNodes.ToArray())
				node.ExpandAll(type);
		}

		public void CollapseAll()
		{
			foreach (UltraTreeNode node in AllNodes())
				node.Expanded = false;
		}

		/// <summary>Does what the user could do with mouse or keys; shift and ctrl are the keys held.</summary>
		public bool PerformAction(UltraTreeAction action, bool shift, bool ctrl)
		{
			switch (action)
			{
				case UltraTreeAction.EnterEditMode:
				case UltraTreeAction.ActivateLabelEdit:
					if (m_Active == null || ResolveLabelEdit(m_Active) != DefaultableBoolean.True)
						return false;
					m_EditRequested = true;
					base.LabelEdit = true;
					m_Active.BringIntoView();
					m_Active.View.BeginEdit();
					return true;
				case UltraTreeAction.ExitEditMode:
					if (m_Active != null && m_Active.View.IsEditing)
						m_Active.View.EndEdit(false);
					return true;
				case UltraTreeAction.DeleteNode:
				case UltraTreeAction.DeleteSelectedNode:
				case UltraTreeAction.DeleteSelectedNodes:
				case UltraTreeAction.NodeDelete:
					return DeleteSelectedNodes();
				case UltraTreeAction.CollapseSelectedNodes:
					foreach (UltraTreeNode node in m_Selected.List.ToArray())
						node.Expanded = false;
					return true;
				case UltraTreeAction.ExpandNode:
				case UltraTreeAction.Expand:
					if (m_Active == null)
						return false;
					m_Active.Expanded = true;
					return true;
				case UltraTreeAction.CollapseNode:
					if (m_Active == null)
						return false;
					m_Active.Expanded = false;
					return true;
				case UltraTreeAction.DeselectAllNodesInternal:
					ClearSelection(true);
					return true;
				case UltraTreeAction.SelectOneNode:
					if (m_Active == null)
						return false;
					SelectOnly(new[] { m_Active });
					return true;
			}
			return false;
		}

		#endregion

		#region Overridable hooks

		protected virtual void OnAfterSelect(SelectEventArgs e)
		{
			AfterSelect?.Invoke(this, e);
		}

		protected virtual void OnBeforeExpand(CancelableNodeEventArgs e)
		{
			if (m_EventManager.AllEventsEnabled)
				BeforeExpand?.Invoke(this, e);
		}

		/// <summary>
		/// This hook is empty in this stub, and the class declares no AfterExpand event, so nothing
		/// is raised after an expand. In UltraTree, OnAfterExpand raises the AfterExpand event.
		/// </summary>
		protected virtual void OnAfterExpand(NodeEventArgs e)
		{
		}

		/// <summary>
		/// This hook is empty in this stub, and the class declares no AfterLabelEdit event, so
		/// handlers learn nothing of a finished edit. In UltraTree, OnAfterLabelEdit raises the
		/// AfterLabelEdit event.
		/// </summary>
		protected virtual void OnAfterLabelEdit(NodeEventArgs e)
		{
		}

		protected virtual void OnBeforeDelete(BeforeNodesDeletedEventArgs e)
		{
			BeforeDelete?.Invoke(this, e);
		}

		protected virtual void OnAfterCheck(NodeEventArgs e)
		{
			AfterCheck?.Invoke(this, e);
		}

		/// <summary>Called when the user starts dragging selected nodes.</summary>
		protected virtual void OnSelectionDragStart()
		{
			if (m_EventManager.AllEventsEnabled)
				SelectionDragStart?.Invoke(this, EventArgs.Empty);
		}

		protected virtual void OnBeginInit()
		{
		}

		protected virtual void OnEndInit()
		{
		}

		void ISupportInitialize.BeginInit() => OnBeginInit();

		void ISupportInitialize.EndInit() => OnEndInit();

		#endregion

		#region Model support (called by nodes and collections)

		internal static UltraTreeNode FromView(TreeNode view) => view?.Tag as UltraTreeNode;

		/// <summary>Makes a TreeNode collection hold exactly the given TreeNodes, in order.</summary>
		internal static void SyncViewNodes(UltraTree tree, TreeNodeCollection view, List<TreeNode> desired)
		{
			if (tree != null)
				tree.m_Quiet++;
			try
			{
				HashSet<TreeNode> wanted = new HashSet<TreeNode>(desired);
				for (int i = view.Count - 1; i >= 0; i--)
				{
					if (!wanted.Contains(view[i]))
						view.RemoveAt(i);
				}
				for (int i = 0; i < desired.Count; i++)
				{
					if (i < view.Count && view[i] == desired[i])
						continue;
					TreeNode node = desired[i];
					if (node.Parent != null || node.TreeView != null)
						node.Remove();
					view.Insert(i, node);
				}
			}
			finally
			{
				if (tree != null)
					tree.m_Quiet--;
			}
		}

		internal void SyncRootView(List<TreeNode> desired) => SyncViewNodes(this, base.Nodes, desired);

		/// <summary>Throws when the node or a node below it has a key already used in this tree.</summary>
		internal void CheckKeys(UltraTreeNode node)
		{
			HashSet<string> seen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
			foreach (UltraTreeNode n in node.SelfAndDescendants())
			{
				string key = n.Key;
				if (string.IsNullOrEmpty(key))
					continue;
				UltraTreeNode existing;
				if ((m_Keys.TryGetValue(key, out existing) && existing != n) || !seen.Add(key))
					throw new ArgumentException("Key already exists: " + key, "key");
			}
		}

		internal void RegisterKey(UltraTreeNode node)
		{
			string key = node.Key;
			if (string.IsNullOrEmpty(key))
				return;
			UltraTreeNode existing;
			if (m_Keys.TryGetValue(key, out existing) && existing != node)
				throw new ArgumentException("Key already exists: " + key, "key");
			m_Keys[key] = node;
		}

		internal void UnregisterKey(UltraTreeNode node)
		{
			string key = node.Key;
			UltraTreeNode existing;
			if (!string.IsNullOrEmpty(key) && m_Keys.TryGetValue(key, out existing) && existing == node)
				m_Keys.Remove(key);
		}

		internal void OnNodesAttached(UltraTreeNode node)
		{
			foreach (UltraTreeNode n in node.SelfAndDescendants())
			{
				RegisterKey(n);
				if (n.IsSelected && !m_Selected.List.Contains(n))
					m_Selected.List.Add(n);
				n.NodesIfAny?.SortIfNeeded();
				n.SyncChildren();
				UpdateImage(n);
				UpdateColors(n);
				bool check = n.CheckedState != CheckState.Unchecked;
				if (n.View.Checked != check)
					Quiet(() => n.View.Checked = check);
			}
			foreach (UltraTreeNode n in node.SelfAndDescendants())
			{
				if (n.Expanded && n.View.Nodes.Count > 0 && !n.View.IsExpanded)
					Quiet(() => n.View.Expand());
			}
		}

		/// <summary>Called before a node leaves the tree; a removed node leaves the selection too.</summary>
		internal void OnNodesDetaching(UltraTreeNode node, bool removed)
		{
			foreach (UltraTreeNode n in node.SelfAndDescendants())
			{
				UnregisterKey(n);
				if (removed)
				{
					if (n.IsSelected)
					{
						n.IsSelected = false;
						m_Selected.List.Remove(n);
						UpdateColors(n);
					}
					if (n == m_Active)
						m_Active = null;
					if (n == m_Anchor)
						m_Anchor = null;
				}
				else
				{
					m_Selected.List.Remove(n);
				}
			}
		}

		internal void OnSelectionMaybeChanged()
		{
		}

		internal void OnOverrideChanged(UltraTreeNode node)
		{
			node.NodesIfAny?.SortIfNeeded();
			node.SyncChildren();
			UpdateImage(node);
		}

		private void Override_Changed(object sender, EventArgs e) => RefreshAll();

		private void RefreshAll()
		{
			if (m_Nodes == null)
				return;
			NodeStyle style = m_Override.NodeStyle;
			Quiet(() =>
			{
				// Only the two check box styles turn on the TreeView's check boxes. OptionButton
				// nodes show no option button here, while UltraTree draws one for them.
				// CheckBoxTriState gets the TreeView's plain two-state boxes.
				base.CheckBoxes = style == NodeStyle.CheckBox || style == NodeStyle.CheckBoxTriState;
				base.LabelEdit = m_Override.LabelEdit == DefaultableBoolean.True;
			});
			m_Nodes.SortIfNeeded();
			foreach (UltraTreeNode node in AllNodes())
			{
				node.NodesIfAny?.SortIfNeeded();
				node.SyncChildren();
				UpdateImage(node);
			}
		}

		/// <summary>All nodes of the tree, parents before children.</summary>
		internal IEnumerable<UltraTreeNode> AllNodes()
		{
			foreach (UltraTreeNode root in m_Nodes.InnerNodes.ToArray())
			{
				foreach (UltraTreeNode n in root.SelfAndDescendants())
					yield return n;
			}
		}

		internal UIElement GetNodeElement(UltraTreeNode node)
		{
			if (node.View.TreeView != this || !node.View.IsVisible)
				return null;
			Rectangle b = node.View.Bounds;
			if (b.Height <= 0 || b.Bottom <= 0 || b.Top >= ClientSize.Height)
				return null;
			return new NodeClientAreaUIElement(m_UIElement, new Rectangle(0, b.Top, ClientSize.Width, b.Height), node);
		}

		internal void UpdateColors(UltraTreeNode node)
		{
			bool highlight = node.IsSelected && node != m_Active;
			Quiet(() =>
			{
				// Selected nodes get fixed system highlight colors and disabled nodes get gray
				// text. The Override's SelectedNodeAppearance and ActiveNodeAppearance are never
				// read here, unlike UltraTree, which paints selected and active nodes with those
				// appearances.
				node.View.BackColor = highlight ? SystemColors.Highlight : Color.Empty;
				node.View.ForeColor = !node.Enabled ? SystemColors.GrayText : highlight ? SystemColors.HighlightText : Color.Empty;
			});
		}

		internal void UpdateImage(UltraTreeNode node)
		{
			if (node.Control != this)
				return;
			object image = null;
			ImagesCollection left = node.LeftImages;
			if (left.Count > 0)
				image = left[0];
			if (image == null)
			{
				foreach (Override o in node.OverrideChain())
				{
					if (o.NodeImage != null)
					{
						image = o.NodeImage;
						break;
					}
				}
			}
			int index = ImageIndexFor(image);
			if (index < 0)
				return;
			Quiet(() =>
			{
				node.View.ImageIndex = index;
				node.View.SelectedImageIndex = index;
			});
		}

		/// <summary>The index in the TreeView's image list of an Image, or of an index or key in ImageList; 0 is blank.</summary>
		private int ImageIndexFor(object image)
		{
			Image picture = image as Image;
			object cacheKey = image;
			if (image is int && m_UserImageList != null && (int)image >= 0 && (int)image < m_UserImageList.Images.Count)
			{
				cacheKey = "#" + image;
				if (!m_ImageIndexes.ContainsKey(cacheKey))
					picture = m_UserImageList.Images[(int)image];
			}
			else if (image is string && m_UserImageList != null && m_UserImageList.Images.ContainsKey((string)image))
			{
				cacheKey = "$" + image;
				if (!m_ImageIndexes.ContainsKey(cacheKey))
					picture = m_UserImageList.Images[(string)image];
			}
			if (picture == null && (cacheKey == null || !m_ImageIndexes.ContainsKey(cacheKey)))
				return m_NodeImages.Images.Count > 0 ? 0 : -1;
			int index;
			if (m_ImageIndexes.TryGetValue(cacheKey, out index))
				return index;
			if (m_NodeImages.Images.Count == 0)
			{
				m_NodeImages.Images.Add(new Bitmap(16, 16));
				Quiet(() => base.ImageList = m_NodeImages);
				foreach (UltraTreeNode n in AllNodes())
				{
					if (n.View.ImageIndex < 0)
						Quiet(() => { n.View.ImageIndex = 0; n.View.SelectedImageIndex = 0; });
				}
			}
			m_NodeImages.Images.Add(picture);
			index = m_NodeImages.Images.Count - 1;
			m_ImageIndexes[cacheKey] = index;
			return index;
		}

		#endregion

		#region Selection

		private SelectType ResolveSelectionType(UltraTreeNode node)
		{
			foreach (Override o in node.OverrideChain())
			{
				if (o.SelectionType != SelectType.Default)
					return o.SelectionType;
			}
			return SelectType.Single;
		}

		private DefaultableBoolean ResolveLabelEdit(UltraTreeNode node)
		{
			foreach (Override o in node.OverrideChain())
			{
				if (o.LabelEdit != DefaultableBoolean.Default)
					return o.LabelEdit;
			}
			return DefaultableBoolean.False;
		}

		private bool ResolveAllowDelete(UltraTreeNode node)
		{
			foreach (Override o in node.OverrideChain())
			{
				if (o.AllowDelete != DefaultableBoolean.Default)
					return o.AllowDelete == DefaultableBoolean.True;
			}
			return false;
		}

		internal void SetNodeSelected(UltraTreeNode node, bool value)
		{
			if (node.IsSelected == value)
				return;
			if (value)
			{
				SelectType type = ResolveSelectionType(node);
				if (type == SelectType.Single || type == SelectType.SingleAutoDrag)
				{
					foreach (UltraTreeNode other in m_Selected.List.ToArray())
					{
						other.IsSelected = false;
						m_Selected.List.Remove(other);
						UpdateColors(other);
					}
				}
				node.IsSelected = true;
				m_Selected.List.Add(node);
			}
			else
			{
				node.IsSelected = false;
				m_Selected.List.Remove(node);
			}
			UpdateColors(node);
			RaiseAfterSelect();
		}

		internal void ClearSelection(bool raise)
		{
			if (m_Selected.List.Count == 0)
				return;
			foreach (UltraTreeNode node in m_Selected.List.ToArray())
			{
				node.IsSelected = false;
				UpdateColors(node);
			}
			m_Selected.List.Clear();
			if (raise)
				RaiseAfterSelect();
		}

		/// <summary>Makes the given nodes the selection; raises AfterSelect when it changed.</summary>
		private void SelectOnly(IList<UltraTreeNode> nodes)
		{
			if (m_Selected.List.Count == nodes.Count && m_Selected.List.All(nodes.Contains))
				return;
			foreach (UltraTreeNode node in m_Selected.List.ToArray())
			{
				if (!nodes.Contains(node))
				{
					node.IsSelected = false;
					m_Selected.List.Remove(node);
					UpdateColors(node);
				}
			}
			foreach (UltraTreeNode node in nodes)
			{
				if (!node.IsSelected)
				{
					node.IsSelected = true;
					m_Selected.List.Add(node);
					UpdateColors(node);
				}
			}
			RaiseAfterSelect();
		}

		private void RaiseAfterSelect()
		{
			if (!m_EventManager.AllEventsEnabled || m_InAfterSelect)
				return;
			m_InAfterSelect = true;
			try
			{
				OnAfterSelect(new SelectEventArgs((SelectedNodesCollection)m_Selected.Clone()));
			}
			finally
			{
				m_InAfterSelect = false;
			}
		}

		/// <summary>Selects as a click or arrow key on the node does, with the keys held now.</summary>
		private void ApplyUserSelect(UltraTreeNode node)
		{
			SelectType type = ResolveSelectionType(node);
			if (type == SelectType.None || !node.Enabled)
				return;
			bool extended = type == SelectType.Extended || type == SelectType.ExtendedAutoDrag;
			Keys keys = ModifierKeys;
			if (extended && (keys & Keys.Control) != 0)
			{
				m_Anchor = node;
				SetNodeSelected(node, !node.IsSelected);
			}
			else if (extended && (keys & Keys.Shift) != 0 && m_Anchor != null && m_Anchor.Control == this)
			{
				List<UltraTreeNode> range = new List<UltraTreeNode>();
				bool inRange = false;
				for (TreeNode view = base.Nodes.Count > 0 ? base.Nodes[0] : null; view != null; view = view.NextVisibleNode)
				{
					UltraTreeNode n = FromView(view);
					bool edge = n == m_Anchor || n == node;
					if (edge || inRange)
					{
						if (n != null && n.Enabled && ResolveSelectionType(n) != SelectType.None)
							range.Add(n);
					}
					if (edge && (inRange || m_Anchor == node))
						break;
					if (edge)
						inRange = true;
				}
				SelectOnly(range);
			}
			else if (MouseButtons == MouseButtons.Left && node.IsSelected && m_Selected.Count > 1)
			{
				m_PendingSingle = node;
			}
			else
			{
				m_Anchor = node;
				SelectOnly(new[] { node });
			}
		}

		#endregion

		#region Editing and deleting

		private bool DeleteSelectedNodes()
		{
			UltraTreeNode[] nodes = m_Selected.List.Where(ResolveAllowDelete).ToArray();
			if (nodes.Length == 0)
				return false;
			BeforeNodesDeletedEventArgs args = new BeforeNodesDeletedEventArgs(nodes, true);
			if (m_EventManager.AllEventsEnabled)
				OnBeforeDelete(args);
			if (args.Cancel)
				return false;
			if (args.DisplayPromptMsg)
			{
				string message = nodes.Length == 1 ? "Delete the selected node?" : "Delete the " + nodes.Length + " selected nodes?";
				if (MessageBox.Show(FindForm(), message, Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
					return false;
			}
			int before = m_Selected.Count;
			foreach (UltraTreeNode node in nodes)
			{
				if (node.Control == this)
					node.Remove();
			}
			if (m_Selected.Count != before)
				RaiseAfterSelect();
			return true;
		}

		internal void OnNodeCheckedStateSet(UltraTreeNode node)
		{
			bool check = node.CheckedState != CheckState.Unchecked;
			Quiet(() => node.View.Checked = check);
			if (m_EventManager.AllEventsEnabled)
				OnAfterCheck(new NodeEventArgs(node));
		}

		internal void SetNodeExpanded(UltraTreeNode node, bool value)
		{
			if (value)
			{
				if (!ExpandModel(node))
					return;
				if (node.View.Nodes.Count > 0)
					Quiet(() => node.View.Expand());
				if (m_EventManager.AllEventsEnabled)
					OnAfterExpand(new NodeEventArgs(node));
			}
			else
			{
				node.SetExpandedState(false);
				Quiet(() => node.View.Collapse());
				node.SyncChildren();
			}
		}

		/// <summary>Raises BeforeExpand (which may load the children); false when cancelled.</summary>
		private bool ExpandModel(UltraTreeNode node)
		{
			CancelableNodeEventArgs args = new CancelableNodeEventArgs(node);
			OnBeforeExpand(args);
			if (args.Cancel)
				return false;
			node.SetExpandedState(true);
			node.SyncChildren();
			return true;
		}

		#endregion

		#region TreeView overrides

		private void Quiet(Action action)
		{
			m_Quiet++;
			try
			{
				action();
			}
			finally
			{
				m_Quiet--;
			}
		}

		protected override void OnBeforeSelect(TreeViewCancelEventArgs e)
		{
			base.OnBeforeSelect(e);
			if (m_Quiet > 0 || e.Cancel)
				return;
			UltraTreeNode node = FromView(e.Node);
			if (node == null || !node.Enabled)
			{
				e.Cancel = true;
				return;
			}
			// Clicks select in OnMouseDown; a change the TreeView makes by itself (Unknown) only moves the active node.
			if (e.Action == TreeViewAction.ByKeyboard || m_InKeyDown > 0)
				ApplyUserSelect(node);
		}

		protected override void OnAfterSelect(TreeViewEventArgs e)
		{
			base.OnAfterSelect(e);
			if (m_Quiet > 0)
				return;
			UltraTreeNode old = m_Active;
			m_Active = FromView(e.Node);
			if (old != null)
				UpdateColors(old);
			if (m_Active != null)
				UpdateColors(m_Active);
		}

		protected override void OnBeforeExpand(TreeViewCancelEventArgs e)
		{
			base.OnBeforeExpand(e);
			if (m_Quiet > 0)
				return;
			UltraTreeNode node = FromView(e.Node);
			if (node == null)
				return;
			if (!ExpandModel(node))
			{
				e.Cancel = true;
			}
			else if (node.View.Nodes.Count == 0)
			{
				// Nothing to show: the node stays collapsed.
				node.SetExpandedState(false);
				node.SyncChildren();
				e.Cancel = true;
			}
		}

		protected override void OnAfterExpand(TreeViewEventArgs e)
		{
			base.OnAfterExpand(e);
			UltraTreeNode node = FromView(e.Node);
			if (m_Quiet > 0 || node == null)
				return;
			if (m_EventManager.AllEventsEnabled)
				OnAfterExpand(new NodeEventArgs(node));
		}

		protected override void OnAfterCollapse(TreeViewEventArgs e)
		{
			base.OnAfterCollapse(e);
			UltraTreeNode node = FromView(e.Node);
			if (m_Quiet > 0 || node == null)
				return;
			node.SetExpandedState(false);
			node.SyncChildren();
		}

		protected override void OnBeforeLabelEdit(NodeLabelEditEventArgs e)
		{
			base.OnBeforeLabelEdit(e);
			UltraTreeNode node = FromView(e.Node);
			if (node == null || (!m_EditRequested && ResolveLabelEdit(node) != DefaultableBoolean.True))
				e.CancelEdit = true;
			m_EditRequested = false;
		}

		protected override void OnAfterLabelEdit(NodeLabelEditEventArgs e)
		{
			base.OnAfterLabelEdit(e);
			Quiet(() => base.LabelEdit = m_Override.LabelEdit == DefaultableBoolean.True);
			UltraTreeNode node = FromView(e.Node);
			if (node == null || e.Label == null || e.CancelEdit)
				return;
			// The text is set here, so that what the handlers set stays.
			e.CancelEdit = true;
			node.Text = e.Label;
			if (m_EventManager.AllEventsEnabled)
				OnAfterLabelEdit(new NodeEventArgs(node));
		}

		protected override void OnBeforeCheck(TreeViewCancelEventArgs e)
		{
			base.OnBeforeCheck(e);
			if (m_Quiet == 0 && FromView(e.Node) == null)
				e.Cancel = true;
		}

		protected override void OnAfterCheck(TreeViewEventArgs e)
		{
			base.OnAfterCheck(e);
			UltraTreeNode node = FromView(e.Node);
			if (m_Quiet > 0 || node == null)
				return;
			// The TreeView check box has only two states, so a click gives Checked or Unchecked
			// and never Indeterminate. This holds even under CheckBoxTriState, where UltraTree
			// lets a click reach the third state.
			node.SetCheckedStateFromView(e.Node.Checked ? CheckState.Checked : CheckState.Unchecked);
			if (m_EventManager.AllEventsEnabled)
				OnAfterCheck(new NodeEventArgs(node));
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			m_InKeyDown++;
			try
			{
				base.OnKeyDown(e);
			}
			finally
			{
				m_InKeyDown--;
			}
			if (!e.Handled && e.KeyCode == Keys.Delete && e.Modifiers == Keys.None)
			{
				DeleteSelectedNodes();
				e.Handled = true;
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			// A click gives the tree the focus, as it does the control replaced. Mono moves the
			// focus on a click only inside a window that holds it, and with no window manager a
			// window never gets it back once a dialog has closed.
			if (!Focused)
				Focus();
			m_PendingSingle = null;
			m_MouseDownPoint = e.Location;
			UIElement element = m_UIElement.ElementFromPoint(e.Location);
			m_MouseDownNode = element != null && !(element is ExpansionIndicatorUIElement)
				? element.GetContext(typeof(UltraTreeNode)) as UltraTreeNode
				: null;
			if (m_MouseDownNode != null && e.Button == MouseButtons.Left && m_MouseDownNode.Control == this)
				ApplyUserSelect(m_MouseDownNode);
			base.OnMouseDown(e);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			UltraTreeNode node = m_MouseDownNode;
			if (node == null || (MouseButtons & MouseButtons.Left) == 0)
				return;
			Size drag = SystemInformation.DragSize;
			if (Math.Abs(e.X - m_MouseDownPoint.X) > drag.Width / 2 || Math.Abs(e.Y - m_MouseDownPoint.Y) > drag.Height / 2)
			{
				m_MouseDownNode = null;
				m_PendingSingle = null;
				if (node.IsSelected && ResolveSelectionType(node) != SelectType.None)
					OnSelectionDragStart();
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (m_PendingSingle != null && m_PendingSingle.Control == this)
			{
				m_Anchor = m_PendingSingle;
				SelectOnly(new[] { m_PendingSingle });
			}
			m_PendingSingle = null;
			m_MouseDownNode = null;
		}

		protected override void OnItemDrag(ItemDragEventArgs e)
		{
			// Drags of selected nodes start from OnMouseMove (OnSelectionDragStart).
		}

		#endregion

		/// <summary>The element of the whole tree; hit-tests nodes, their text and plus/minus signs.</summary>
		private sealed class TreeUIElement : ControlUIElementBase
		{
			private readonly UltraTree m_Tree;

			public TreeUIElement(UltraTree tree) : base(tree)
			{
				m_Tree = tree;
			}

			/// <summary>
			/// Elements are built anew on each hit test from the TreeView's node bounds. The
			/// plus/minus area is worked out from Indent and from assumed image and check box
			/// widths. UltraTree instead returns the elements of its own layout.
			/// </summary>
			public override UIElement ElementFromPoint(Point point, bool ignoreDisabled)
			{
				if (!Rect.Contains(point))
					return null;
				UltraTreeNode node = m_Tree.GetNodeFromPoint(point);
				if (node == null)
					return this;
				Rectangle b = node.View.Bounds;
				NodeClientAreaUIElement area = new NodeClientAreaUIElement(this, new Rectangle(0, b.Top, Rect.Width, b.Height), node);
				if (ignoreDisabled && !node.Enabled)
					return this;
				int imageWidth = m_Tree.m_NodeImages.Images.Count > 0 ? m_Tree.m_NodeImages.ImageSize.Width + 3 : 0;
				int checkWidth = m_Tree.CheckBoxes ? 16 : 0;
				int indicatorRight = b.Left - imageWidth - checkWidth;
				Rectangle indicator = new Rectangle(indicatorRight - m_Tree.Indent, b.Top, m_Tree.Indent, b.Height);
				TreeViewHitTestInfo hit = m_Tree.HitTest(point);
				if (node.View.Nodes.Count > 0 && (hit.Location == TreeViewHitTestLocations.PlusMinus || indicator.Contains(point)))
					return new ExpansionIndicatorUIElement(area, indicator, node);
				if (b.Contains(point))
					return new NodeTextUIElement(area, b, node);
				return area;
			}
		}
	}
}
