// Small replacement for the Infragistics control library over plain Windows Forms:
// the tree's node model (UltraTreeNode and its collections). Each node keeps a
// System.Windows.Forms.TreeNode that shows it in the UltraTree (a TreeView).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Shared;
using Infragistics.Win;

namespace Infragistics.Win.UltraWinTree
{
	public class UltraTreeNode : KeyedSubObjectBase
	{
		internal readonly TreeNode View;
		private TreeNode m_Placeholder;
		private TreeNodesCollection m_Nodes;
		internal TreeNodesCollection ParentCollection;
		private Override m_Override;
		private ImagesCollection m_LeftImages;
		private bool m_Expanded;
		internal bool ExpandedOnce;
		private bool m_Visible = true;
		private bool m_Enabled = true;
		private CheckState m_CheckedState;
		internal bool IsSelected;

		public UltraTreeNode() : this(null, null)
		{
		}

		public UltraTreeNode(string key) : this(key, null)
		{
		}

		public UltraTreeNode(string key, string text) : base(key)
		{
			View = new TreeNode(text ?? string.Empty) { Tag = this };
		}

		/// <summary>The tree this node is in, or null.</summary>
		public UltraTree Control => ParentCollection?.Tree;

		public override string Key
		{
			get { return base.Key; }
			set
			{
				UltraTree tree = Control;
				tree?.UnregisterKey(this);
				base.Key = value;
				tree?.RegisterKey(this);
			}
		}

		public string Text
		{
			get { return View.Text; }
			set
			{
				View.Text = value ?? string.Empty;
				ParentCollection?.OnChildTextChanged();
			}
		}

		public UltraTreeNode Parent => ParentCollection?.ParentNode;

		public TreeNodesCollection ParentNodesCollection => ParentCollection;

		public TreeNodesCollection Nodes => m_Nodes ?? (m_Nodes = new TreeNodesCollection(null, this));

		public bool HasNodes => m_Nodes != null && m_Nodes.Count > 0;

		public int Index => ParentCollection != null ? ParentCollection.IndexOf(this) : -1;

		public int Level => Parent == null ? 0 : Parent.Level + 1;

		public string FullPath
		{
			get
			{
				string separator = Control?.PathSeparator ?? "\\";
				return Parent == null ? Text : Parent.FullPath + separator + Text;
			}
		}

		public Override Override
		{
			get
			{
				if (m_Override == null)
				{
					m_Override = new Override();
					m_Override.Changed += (s, e) => Control?.OnOverrideChanged(this);
				}
				return m_Override;
			}
		}

		internal Override OverrideIfAny => m_Override;

		/// <summary>Images shown left of the text; the first one is the node's icon.</summary>
		public virtual ImagesCollection LeftImages
		{
			get
			{
				if (m_LeftImages == null)
				{
					m_LeftImages = new ImagesCollection();
					m_LeftImages.Changed += (s, e) => Control?.UpdateImage(this);
				}
				return m_LeftImages;
			}
		}

		internal ImagesCollection LeftImagesIfAny => m_LeftImages;

		public bool Selected
		{
			get { return IsSelected; }
			set
			{
				UltraTree tree = Control;
				if (tree != null)
					tree.SetNodeSelected(this, value);
				else
					IsSelected = value;
			}
		}

		public bool Expanded
		{
			get { return m_Expanded; }
			set
			{
				if (m_Expanded == value)
					return;
				UltraTree tree = Control;
				if (tree != null)
				{
					tree.SetNodeExpanded(this, value);
				}
				else
				{
					m_Expanded = value;
					if (value)
						ExpandedOnce = true;
				}
			}
		}

		internal void SetExpandedState(bool value)
		{
			m_Expanded = value;
			if (value)
				ExpandedOnce = true;
		}

		/// <summary>A hidden node stays in its collection but is not shown.</summary>
		public bool Visible
		{
			get { return m_Visible; }
			set
			{
				if (m_Visible == value)
					return;
				m_Visible = value;
				if (ParentCollection != null)
					ParentCollection.SyncView();
			}
		}

		/// <summary>A disabled node is shown grey and cannot be selected by the user.</summary>
		public bool Enabled
		{
			get { return m_Enabled; }
			set
			{
				m_Enabled = value;
				Control?.UpdateColors(this);
			}
		}

		public CheckState CheckedState
		{
			get { return m_CheckedState; }
			set
			{
				if (m_CheckedState == value)
					return;
				m_CheckedState = value;
				UltraTree tree = Control;
				if (tree != null)
					tree.OnNodeCheckedStateSet(this);
				else
					View.Checked = value != CheckState.Unchecked;
			}
		}

		internal void SetCheckedStateFromView(CheckState state) => m_CheckedState = state;

		/// <summary>The rectangle of the node's image and text in tree coordinates.</summary>
		public Rectangle Bounds => View.Bounds;

		/// <summary>The element of the node's row, or null when the node is not on screen.</summary>
		public UIElement UIElement => Control?.GetNodeElement(this);

		public UltraTreeNode NextVisibleNode => UltraTree.FromView(View.NextVisibleNode);

		/// <summary>Whether the node shows a plus/minus sign.</summary>
		public bool HasExpansionIndicator
		{
			get
			{
				switch (ResolveShowExpansionIndicator())
				{
					case ShowExpansionIndicator.Never:
						return false;
					case ShowExpansionIndicator.Always:
						return true;
					case ShowExpansionIndicator.CheckOnExpand:
					case ShowExpansionIndicator.CheckOnDisplay:
						return HasVisibleNodes || !ExpandedOnce;
					default:
						return HasVisibleNodes;
				}
			}
		}

		private bool HasVisibleNodes => m_Nodes != null && m_Nodes.Cast<UltraTreeNode>().Any(n => n.Visible);

		internal ShowExpansionIndicator ResolveShowExpansionIndicator()
		{
			foreach (Override o in OverrideChain())
			{
				if (o.ShowExpansionIndicator != ShowExpansionIndicator.Default)
					return o.ShowExpansionIndicator;
			}
			return ShowExpansionIndicator.Default;
		}

		/// <summary>The node's own override, its collection's, then the tree's.</summary>
		internal IEnumerable<Override> OverrideChain()
		{
			if (m_Override != null)
				yield return m_Override;
			if (ParentCollection?.OverrideIfAny != null)
				yield return ParentCollection.OverrideIfAny;
			UltraTree tree = Control;
			if (tree != null)
				yield return tree.Override;
		}

		/// <summary>Shows the children (or a placeholder that gives the plus sign for children not loaded yet).</summary>
		internal void SyncChildren()
		{
			List<TreeNode> desired = new List<TreeNode>();
			if (m_Nodes != null)
			{
				foreach (UltraTreeNode child in m_Nodes.InnerNodes)
				{
					if (child.Visible)
						desired.Add(child.View);
				}
			}
			if (desired.Count == 0 && !m_Expanded && HasExpansionIndicator)
			{
				if (m_Placeholder == null)
					m_Placeholder = new TreeNode(string.Empty);
				desired.Add(m_Placeholder);
			}
			UltraTree.SyncViewNodes(Control, View.Nodes, desired);
		}

		internal bool ShowsPlaceholderOnly => View.Nodes.Count == 1 && m_Placeholder != null && View.Nodes[0] == m_Placeholder;

		public void Remove()
		{
			ParentCollection?.Remove(this);
		}

		/// <summary>Moves the node next to another node.</summary>
		public void Reposition(UltraTreeNode target, NodePosition position)
		{
			TreeNodesCollection collection = target.ParentCollection;
			if (collection == null)
				return;
			switch (position)
			{
				case NodePosition.First:
					Reposition(collection, 0);
					break;
				case NodePosition.Last:
					Reposition(collection);
					break;
				case NodePosition.Previous:
				case NodePosition.Next:
					UltraTree tree = Control;
					SelectionKeeper keep = new SelectionKeeper(this);
					ParentCollection?.RemoveForMove(this);
					int index = collection.IndexOf(target);
					collection.Insert(position == NodePosition.Next ? index + 1 : index, this);
					keep.Restore();
					break;
			}
		}

		/// <summary>Moves the node to the end of a collection.</summary>
		public void Reposition(TreeNodesCollection collection)
		{
			if (ReferenceEquals(collection, ParentCollection))
				Reposition(collection, collection.Count - 1);
			else
				Reposition(collection, collection.Count);
		}

		/// <summary>Moves the node to a position in a collection.</summary>
		public void Reposition(TreeNodesCollection collection, int index)
		{
			SelectionKeeper keep = new SelectionKeeper(this);
			ParentCollection?.RemoveForMove(this);
			index = Math.Max(0, Math.Min(index, collection.Count));
			collection.Insert(index, this);
			keep.Restore();
		}

		/// <summary>Keeps a moved node's selection.</summary>
		private struct SelectionKeeper
		{
			private readonly UltraTreeNode m_Node;
			private readonly bool m_Selected;

			public SelectionKeeper(UltraTreeNode node)
			{
				m_Node = node;
				m_Selected = node.IsSelected;
			}

			public void Restore()
			{
				if (m_Selected && !m_Node.IsSelected && m_Node.Control != null)
					m_Node.Control.SetNodeSelected(m_Node, true);
			}
		}

		public void BringIntoView() => BringIntoView(false);

		/// <summary>
		/// The alignAtTop argument is ignored; EnsureVisible only scrolls as far as needed. In
		/// Infragistics, true scrolls the node to the top of the tree.
		/// </summary>
		public void BringIntoView(bool alignAtTop)
		{
			for (UltraTreeNode p = Parent; p != null; p = p.Parent)
			{
				if (!p.Expanded)
					p.Expanded = true;
			}
			if (View.TreeView != null)
				View.EnsureVisible();
		}

		public void ExpandAll() => ExpandAll(ExpandAllType.OnlyNodesWithChildren);

		public void ExpandAll(ExpandAllType type)
		{
			if (type == ExpandAllType.Always || HasNodes)
				Expanded = true;
			if (m_Nodes != null)
			{
				foreach (UltraTreeNode child in m_Nodes.InnerNodes.ToArray())
					child.ExpandAll(type);
			}
		}

		public bool IsAnyParentSelected()
		{
			for (UltraTreeNode p = Parent; p != null; p = p.Parent)
			{
				if (p.Selected)
					return true;
			}
			return false;
		}

		/// <summary>A copy of the node (key, text, tag, images, check state and child nodes), in no collection.</summary>
		public UltraTreeNode Clone()
		{
			UltraTreeNode copy = new UltraTreeNode(Key, Text);
			copy.Tag = Tag;
			copy.m_Visible = m_Visible;
			copy.m_Enabled = m_Enabled;
			copy.m_CheckedState = m_CheckedState;
			copy.View.Checked = View.Checked;
			if (m_LeftImages != null)
			{
				foreach (object image in m_LeftImages)
					copy.LeftImages.Add(image);
			}
			if (m_Override != null)
			{
				copy.Override.ShowExpansionIndicator = m_Override.ShowExpansionIndicator;
				copy.Override.SelectionType = m_Override.SelectionType;
				copy.Override.Sort = m_Override.Sort;
				copy.Override.SortComparer = m_Override.SortComparer;
				copy.Override.AllowDelete = m_Override.AllowDelete;
				copy.Override.LabelEdit = m_Override.LabelEdit;
				copy.Override.NodeAppearance = m_Override.NodeAppearance;
			}
			if (m_Nodes != null)
			{
				foreach (UltraTreeNode child in m_Nodes.InnerNodes)
					copy.Nodes.Add(child.Clone());
			}
			return copy;
		}

		/// <summary>This node and all nodes below it.</summary>
		internal IEnumerable<UltraTreeNode> SelfAndDescendants()
		{
			yield return this;
			if (m_Nodes != null)
			{
				foreach (UltraTreeNode child in m_Nodes.InnerNodes.ToArray())
				{
					foreach (UltraTreeNode n in child.SelfAndDescendants())
						yield return n;
				}
			}
		}

		internal TreeNodesCollection NodesIfAny => m_Nodes;

		public override string ToString() => Text;
	}

	/// <summary>Enumerates nodes.</summary>
	public class NodeEnumerator : IEnumerator, IDisposable
	{
		private readonly UltraTreeNode[] m_Nodes;
		private int m_Index = -1;

		internal NodeEnumerator(UltraTreeNode[] nodes)
		{
			m_Nodes = nodes;
		}

		public UltraTreeNode Current => m_Nodes[m_Index];

		object IEnumerator.Current => Current;

		public bool MoveNext() => ++m_Index < m_Nodes.Length;

		public void Reset() => m_Index = -1;

		public void Dispose()
		{
		}
	}

	/// <summary>The child nodes of a tree or of a node. Keys are unique in the whole tree.</summary>
	public class TreeNodesCollection : KeyedSubObjectsCollectionBase
	{
		private readonly UltraTree m_Tree;
		private Override m_Override;

		internal TreeNodesCollection(UltraTree tree, UltraTreeNode parentNode)
		{
			m_Tree = tree;
			ParentNode = parentNode;
		}

		/// <summary>The node that owns this collection (null for the tree's root nodes).</summary>
		public UltraTreeNode ParentNode { get; }

		internal UltraTree Tree => m_Tree ?? ParentNode?.Control;

		internal IEnumerable<UltraTreeNode> InnerNodes => InnerList.Cast<UltraTreeNode>();

		public Override Override
		{
			get
			{
				if (m_Override == null)
				{
					m_Override = new Override();
					m_Override.Changed += (s, e) =>
					{
						SortIfNeeded();
						SyncView();
					};
				}
				return m_Override;
			}
		}

		internal Override OverrideIfAny => m_Override;

		public UltraTreeNode this[int index] => (UltraTreeNode)GetItem(index);

		public UltraTreeNode this[string key] => (UltraTreeNode)GetItem(key);

		public new NodeEnumerator GetEnumerator() => new NodeEnumerator(InnerNodes.ToArray());

		public UltraTreeNode Add() => Add(new UltraTreeNode());

		public UltraTreeNode Add(string key) => Add(new UltraTreeNode(key, key));

		public UltraTreeNode Add(string key, string text) => Add(new UltraTreeNode(key, text));

		public UltraTreeNode Add(UltraTreeNode node)
		{
			Insert(Count, node);
			return node;
		}

		public void AddRange(UltraTreeNode[] nodes)
		{
			foreach (UltraTreeNode node in nodes)
				Add(node);
		}

		public UltraTreeNode Insert(int index, string key, string text) => Insert(index, new UltraTreeNode(key, text));

		public UltraTreeNode Insert(int index, UltraTreeNode node)
		{
			if (node.ParentCollection != null)
				throw new ArgumentException("The node is already in a collection; remove it first.");
			UltraTree tree = Tree;
			tree?.CheckKeys(node);
			node.ParentCollection = this;
			try
			{
				InternalInsert(index, node);
			}
			catch
			{
				node.ParentCollection = null;
				throw;
			}
			if (!ReferenceEquals(node.ParentCollection, this))
				return node;
			if (!SortIfNeeded())
				SyncView();
			tree?.OnNodesAttached(node);
			return node;
		}

		public void Remove(UltraTreeNode node)
		{
			if (!ReferenceEquals(node.ParentCollection, this))
				return;
			UltraTree tree = Tree;
			tree?.OnNodesDetaching(node, true);
			InternalRemove(node);
			node.ParentCollection = null;
			node.View.Remove();
			SyncView();
			tree?.OnSelectionMaybeChanged();
		}

		internal void RemoveForMove(UltraTreeNode node)
		{
			UltraTree tree = Tree;
			tree?.OnNodesDetaching(node, false);
			InternalRemove(node);
			node.ParentCollection = null;
			node.View.Remove();
			SyncView();
		}

		public void RemoveAt(int index) => Remove(this[index]);

		public void Clear()
		{
			if (Count == 0)
				return;
			UltraTree tree = Tree;
			foreach (UltraTreeNode node in InnerNodes.ToArray())
			{
				tree?.OnNodesDetaching(node, true);
				node.ParentCollection = null;
			}
			InternalClear();
			SyncView();
			tree?.OnSelectionMaybeChanged();
		}

		internal void OnChildTextChanged()
		{
			SortIfNeeded();
		}

		private SortType ResolveSort(out IComparer comparer)
		{
			comparer = null;
			SortType sort = SortType.Default;
			foreach (Override o in SortOverrides())
			{
				if (comparer == null)
					comparer = o.SortComparer;
				if (sort == SortType.Default && o.Sort != SortType.Default)
					sort = o.Sort;
			}
			return sort;
		}

		private IEnumerable<Override> SortOverrides()
		{
			if (m_Override != null)
				yield return m_Override;
			if (ParentNode?.OverrideIfAny != null)
				yield return ParentNode.OverrideIfAny;
			UltraTree tree = Tree;
			if (tree != null)
				yield return tree.Override;
		}

		/// <summary>Orders the nodes when a sort is set; true when the view was brought up to date.</summary>
		internal bool SortIfNeeded()
		{
			IComparer comparer;
			SortType sort = ResolveSort(out comparer);
			if (sort != SortType.Ascending && sort != SortType.Descending)
				return false;
			Comparison<UltraTreeNode> compare = comparer != null
				? (Comparison<UltraTreeNode>)((a, b) => comparer.Compare(a, b))
				: (a, b) => string.Compare(a.Text, b.Text, StringComparison.CurrentCultureIgnoreCase);
			if (sort == SortType.Descending)
			{
				Comparison<UltraTreeNode> ascending = compare;
				compare = (a, b) => ascending(b, a);
			}
			bool inOrder = true;
			for (int i = 1; i < InnerList.Count && inOrder; i++)
				inOrder = compare((UltraTreeNode)InnerList[i - 1], (UltraTreeNode)InnerList[i]) <= 0;
			if (!inOrder)
			{
				List<UltraTreeNode> sorted = InnerNodes.OrderBy(n => n, Comparer<UltraTreeNode>.Create(compare)).ToList();
				InnerList.Clear();
				InnerList.AddRange(sorted);
			}
			SyncView();
			return true;
		}

		/// <summary>Brings the shown TreeNodes in line with the collection.</summary>
		internal void SyncView()
		{
			if (ParentNode != null)
			{
				ParentNode.SyncChildren();
			}
			else if (m_Tree != null)
			{
				List<TreeNode> desired = InnerNodes.Where(n => n.Visible).Select(n => n.View).ToList();
				m_Tree.SyncRootView(desired);
			}
		}
	}

	/// <summary>The selected nodes of a tree (or a copy of them).</summary>
	public class SelectedNodesCollection : IEnumerable
	{
		private readonly UltraTree m_Tree;
		internal readonly List<UltraTreeNode> List = new List<UltraTreeNode>();

		internal SelectedNodesCollection(UltraTree tree)
		{
			m_Tree = tree;
		}

		public int Count => List.Count;

		public UltraTreeNode this[int index] => List[index];

		/// <summary>Deselects all nodes (a copy is only emptied).</summary>
		public void Clear()
		{
			if (m_Tree != null)
				m_Tree.ClearSelection(true);
			else
				List.Clear();
		}

		public void CopyTo(UltraTreeNode[] array, int index) => List.CopyTo(array, index);

		/// <summary>Orders the nodes as they stand in the tree, top to bottom.</summary>
		public void SortByPosition()
		{
			List<UltraTreeNode> sorted = List.OrderBy(n => n, Comparer<UltraTreeNode>.Create(ComparePosition)).ToList();
			List.Clear();
			List.AddRange(sorted);
		}

		internal static int ComparePosition(UltraTreeNode a, UltraTreeNode b)
		{
			List<int> pa = PositionPath(a), pb = PositionPath(b);
			for (int i = 0; i < Math.Min(pa.Count, pb.Count); i++)
			{
				if (pa[i] != pb[i])
					return pa[i].CompareTo(pb[i]);
			}
			return pa.Count.CompareTo(pb.Count);
		}

		private static List<int> PositionPath(UltraTreeNode node)
		{
			List<int> path = new List<int>();
			for (UltraTreeNode n = node; n != null; n = n.Parent)
				path.Insert(0, n.Index);
			return path;
		}

		/// <summary>A copy of the selection that does not change with the tree.</summary>
		public object Clone()
		{
			SelectedNodesCollection copy = new SelectedNodesCollection(null);
			copy.List.AddRange(List);
			return copy;
		}

		public NodeEnumerator GetEnumerator() => new NodeEnumerator(List.ToArray());

		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}
}
