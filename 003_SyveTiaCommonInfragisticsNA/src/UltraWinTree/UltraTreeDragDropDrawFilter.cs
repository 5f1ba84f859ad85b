using System;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinTree;

namespace SyveTia.Common.InfragisticsNA.UltraWinTree
{
	/// <summary>
	/// Works out where a dragged item would land on the node under the mouse: above it, on it or
	/// below it, and draws that drop position on the tree. Each node is asked through
	/// QueryStateAllowedForNode which positions it accepts; EdgeSensitivity is the height in pixels
	/// of the bands at the top and bottom of a node that mean above and below.
	/// </summary>
	public class UltraTreeDragDropDrawFilter : IUIElementDrawFilter
	{
		public delegate void QueryStateAllowedForNodeEventHandler(object sender, QueryStateAllowedForNodeEventArgs e);

		public class QueryStateAllowedForNodeEventArgs : EventArgs
		{
			public QueryStateAllowedForNodeEventArgs(UltraTreeNode node, DropLinePositionEnum statesAllowed)
			{
				Node = node;
				StatesAllowed = statesAllowed;
			}

			public UltraTreeNode Node { get; }

			public DropLinePositionEnum StatesAllowed { get; set; }
		}

		/// <summary>Raised when the drop position changes, so the tree can repaint.</summary>
		public event EventHandler Invalidate;

		public event QueryStateAllowedForNodeEventHandler QueryStateAllowedForNode;

		private UltraTreeNode mDropHighLightNode;
		private DropLinePositionEnum mDropLinePosition = DropLinePositionEnum.None;

		public UltraTreeNode DropHightLightNode
		{
			get { return mDropHighLightNode; }
		}

		public DropLinePositionEnum DropLinePosition
		{
			get { return mDropLinePosition; }
		}

		public int EdgeSensitivity { get; set; }

		/// <summary>The data being dragged, for QueryStateAllowedForNode handlers to look at.</summary>
		public IDataObject DragData { get; set; }

		/// <summary>
		/// Sets the drop position on the node from the point (tree client coordinates). Returns
		/// false, and clears the highlight, when the node accepts no drop there.
		/// </summary>
		public bool SetDropHighlightNode(UltraTreeNode node, Point point)
		{
			QueryStateAllowedForNodeEventArgs args = new QueryStateAllowedForNodeEventArgs(node, DropLinePositionEnum.All);
			QueryStateAllowedForNode?.Invoke(this, args);
			DropLinePositionEnum allowed = args.StatesAllowed;

			Rectangle bounds = node.Bounds;
			bool above = (allowed & DropLinePositionEnum.AboveNode) != 0;
			bool on = (allowed & DropLinePositionEnum.OnNode) != 0;
			bool below = (allowed & DropLinePositionEnum.BelowNode) != 0;

			DropLinePositionEnum position = DropLinePositionEnum.None;
			if (above && point.Y < bounds.Top + EdgeSensitivity)
				position = DropLinePositionEnum.AboveNode;
			else if (below && point.Y >= bounds.Bottom - EdgeSensitivity)
				position = DropLinePositionEnum.BelowNode;
			else if (on)
				position = DropLinePositionEnum.OnNode;
			else if (above && (!below || point.Y < bounds.Top + bounds.Height / 2))
				position = DropLinePositionEnum.AboveNode;
			else if (below)
				position = DropLinePositionEnum.BelowNode;

			if (position == DropLinePositionEnum.None)
			{
				ClearDropHighlight();
				return false;
			}
			SetDropHighlightNode(node, position);
			return true;
		}

		/// <summary>Sets the drop position on the node directly.</summary>
		public void SetDropHighlightNode(UltraTreeNode node, DropLinePositionEnum position)
		{
			if (!ReferenceEquals(node, mDropHighLightNode) || position != mDropLinePosition)
			{
				mDropHighLightNode = node;
				mDropLinePosition = position;
				OnInvalidate();
			}
		}

		public void ClearDropHighlight()
		{
			SetDropHighlightNode(null, DropLinePositionEnum.None);
		}

		private void OnInvalidate()
		{
			Invalidate?.Invoke(this, EventArgs.Empty);
		}

		#region IUIElementDrawFilter Members

		public DrawPhase GetPhasesToFilter(ref UIElementDrawParams drawParams)
		{
			// Only the element of the highlighted node is drawn over, after it has been drawn.
			if (mDropHighLightNode != null && drawParams.Element != null
				&& ReferenceEquals(drawParams.Element.GetContext(typeof(UltraTreeNode)), mDropHighLightNode))
				return DrawPhase.AfterDrawElement;
			return DrawPhase.None;
		}

		public bool DrawElement(DrawPhase drawPhase, ref UIElementDrawParams drawParams)
		{
			Rectangle rect = drawParams.Element.Rect;
			using (Pen pen = new Pen(SystemColors.Highlight, 2))
			{
				switch (mDropLinePosition)
				{
					case DropLinePositionEnum.OnNode:
						drawParams.Graphics.DrawRectangle(pen, rect.Left, rect.Top, rect.Width - 1, rect.Height - 1);
						break;
					case DropLinePositionEnum.AboveNode:
						drawParams.Graphics.DrawLine(pen, rect.Left, rect.Top, rect.Right, rect.Top);
						break;
					case DropLinePositionEnum.BelowNode:
						drawParams.Graphics.DrawLine(pen, rect.Left, rect.Bottom - 1, rect.Right, rect.Bottom - 1);
						break;
				}
			}
			return false;
		}

		#endregion
	}
}
