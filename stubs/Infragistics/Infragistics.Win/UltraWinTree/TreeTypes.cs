// Small replacement for the Infragistics control library over plain Windows Forms:
// enumerations, event arguments, settings and element types of the tree (UltraTree).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using Infragistics.Win;

namespace Infragistics.Win.UltraWinTree
{
	public enum ExpandAllType { Always, OnlyNodesWithChildren }
	public enum NodePosition { First, Last, Next, Previous }
	public enum NodeConnectorStyle { Default, None, Dotted, Dashed, Solid, Inset }
	public enum NodeDoubleClickAction { Default, None, ToggleExpansion, ExpandOnly }
	public enum NodeStyle { Default, Standard, CheckBox, CheckBoxTriState, OptionButton, Synchronized }
	public enum SelectType { Default, None, Single, Extended, SingleAutoDrag, ExtendedAutoDrag }
	public enum SelectionBehavior { Default, ExtendedSelect, RowSelect }
	public enum ShowExpansionIndicator { Default, Always, Never, CheckOnExpand, CheckOnDisplay }
	public enum SortType { Default, None, Ascending, Descending }
	public enum TipStyleNode { Default, Hide, Show }
	public enum UltraTreeAction { ExpandNode, CollapseNode, ExitEditMode, EnterEditMode, ActivateLabelEdit, CollapseSelectedNodes, DeleteNode, DeleteSelectedNode, DeleteSelectedNodes, DeselectAllNodesInternal, Expand, NodeDelete, SelectOneNode }

	public delegate void AfterNodeSelectEventHandler(object sender, SelectEventArgs e);
	public delegate void BeforeNodeDeleteChangedEventHandler(object sender, BeforeNodesDeletedEventArgs e);
	public delegate void BeforeNodeChangedEventHandler(object sender, CancelableNodeEventArgs e);
	public delegate void AfterNodeChangedEventHandler(object sender, NodeEventArgs e);

	public class NodeEventArgs : EventArgs
	{
		public NodeEventArgs(UltraTreeNode node)
		{
			TreeNode = node;
		}

		public UltraTreeNode TreeNode { get; }
	}

	public class CancelableNodeEventArgs : CancelEventArgs
	{
		public CancelableNodeEventArgs(UltraTreeNode node)
		{
			TreeNode = node;
		}

		public UltraTreeNode TreeNode { get; }
	}

	public class SelectEventArgs : EventArgs
	{
		public SelectEventArgs(SelectedNodesCollection newSelections)
		{
			NewSelections = newSelections;
		}

		public SelectedNodesCollection NewSelections { get; }
	}

	public class BeforeNodesDeletedEventArgs : CancelEventArgs
	{
		public BeforeNodesDeletedEventArgs(UltraTreeNode[] nodes, bool displayPromptMsg)
		{
			Nodes = nodes;
			DisplayPromptMsg = displayPromptMsg;
		}

		public UltraTreeNode[] Nodes { get; }

		/// <summary>When true (the default) the user is asked before the nodes are deleted.</summary>
		public bool DisplayPromptMsg { get; set; }
	}

	/// <summary>Turns the tree's events on and off while code changes the tree.</summary>
	public class EventManager
	{
		public bool AllEventsEnabled { get; set; } = true;
	}

	public class UltraTreeColumnSet
	{
		public string Key { get; set; }
	}

	public class UltraTreeColumnSettings
	{
		public UltraTreeColumnSet RootColumnSet { get; set; }
	}

	/// <summary>
	/// Settings that can be made on the tree, on a nodes collection or on a node. A node's own
	/// setting wins over its collection's, which wins over the tree's. Sort settings of a node
	/// apply to its child nodes.
	/// </summary>
	public class Override
	{
		private SortType m_Sort;
		private IComparer m_SortComparer;
		private ShowExpansionIndicator m_ShowExpansionIndicator;
		private SelectType m_SelectionType;
		private NodeStyle m_NodeStyle;
		private DefaultableBoolean m_LabelEdit;
		private AppearanceBase m_NodeAppearance;
		private AppearanceBase m_SelectedNodeAppearance;
		private AppearanceBase m_ActiveNodeAppearance;

		/// <summary>Raised when a setting that changes how nodes are shown or ordered changes.</summary>
		internal event EventHandler Changed;

		private void OnChanged() => Changed?.Invoke(this, EventArgs.Empty);

		public SortType Sort { get { return m_Sort; } set { m_Sort = value; OnChanged(); } }
		public IComparer SortComparer { get { return m_SortComparer; } set { m_SortComparer = value; OnChanged(); } }
		public ShowExpansionIndicator ShowExpansionIndicator { get { return m_ShowExpansionIndicator; } set { m_ShowExpansionIndicator = value; OnChanged(); } }
		public SelectType SelectionType { get { return m_SelectionType; } set { m_SelectionType = value; } }
		public NodeStyle NodeStyle { get { return m_NodeStyle; } set { m_NodeStyle = value; OnChanged(); } }
		public DefaultableBoolean LabelEdit { get { return m_LabelEdit; } set { m_LabelEdit = value; OnChanged(); } }
		public DefaultableBoolean AllowDelete { get; set; }
		public DefaultableBoolean AllowCopy { get; set; }
		public DefaultableBoolean AllowCut { get; set; }
		public DefaultableBoolean AllowPaste { get; set; }
		public NodeDoubleClickAction NodeDoubleClickAction { get; set; }
		public int NodeSpacingBefore { get; set; }
		public int NodeSpacingAfter { get; set; }
		public int MaxLabelHeight { get; set; }
		public TipStyleNode TipStyleNode { get; set; }
		public UIElementBorderStyle BorderStyleNode { get; set; }

		/// <summary>The node's appearance; its Image is the node's icon.</summary>
		public AppearanceBase NodeAppearance
		{
			get { return m_NodeAppearance ?? (m_NodeAppearance = new Appearance()); }
			set { m_NodeAppearance = value; OnChanged(); }
		}

		public AppearanceBase SelectedNodeAppearance
		{
			get { return m_SelectedNodeAppearance ?? (m_SelectedNodeAppearance = new Appearance()); }
			set { m_SelectedNodeAppearance = value; }
		}

		public AppearanceBase ActiveNodeAppearance
		{
			get { return m_ActiveNodeAppearance ?? (m_ActiveNodeAppearance = new Appearance()); }
			set { m_ActiveNodeAppearance = value; }
		}

		internal object NodeImage => m_NodeAppearance?.Image;
	}

	/// <summary>Images shown left of a node's text.</summary>
	public class ImagesCollection : IEnumerable
	{
		private readonly List<object> m_Images = new List<object>();

		internal event EventHandler Changed;

		public int Count => m_Images.Count;

		public object this[int index] => m_Images[index];

		public int Add(Image image) => Add((object)image);

		/// <summary>Adds an Image, or the index or key of an image in the tree's image list.</summary>
		public int Add(object image)
		{
			m_Images.Add(image);
			Changed?.Invoke(this, EventArgs.Empty);
			return m_Images.Count - 1;
		}

		public void Clear()
		{
			m_Images.Clear();
			Changed?.Invoke(this, EventArgs.Empty);
		}

		public IEnumerator GetEnumerator() => m_Images.GetEnumerator();
	}

	/// <summary>The area of a node's row.</summary>
	public class NodeClientAreaUIElement : UIElement
	{
		public NodeClientAreaUIElement(UIElement parent, Rectangle rect, UltraTreeNode node) : base(parent, rect, node)
		{
		}
	}

	/// <summary>The plus/minus sign of a node.</summary>
	public class ExpansionIndicatorUIElement : UIElement
	{
		public ExpansionIndicatorUIElement(UIElement parent, Rectangle rect, UltraTreeNode node) : base(parent, rect, node)
		{
		}
	}

	/// <summary>The text of a node.</summary>
	public class NodeTextUIElement : UIElement
	{
		public NodeTextUIElement(UIElement parent, Rectangle rect, UltraTreeNode node) : base(parent, rect, node)
		{
		}
	}
}
