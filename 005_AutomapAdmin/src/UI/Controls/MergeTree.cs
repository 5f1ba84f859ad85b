using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using Infragistics.Win.UltraWinTree;
using SelectType = Infragistics.Win.UltraWinTree.SelectType;
using NodeEventArgs = Infragistics.Win.UltraWinTree.NodeEventArgs;
using Infragistics.Win;
using Infragistics.Shared;
using Infragistics.Win.UltraWinGrid;
using SyveTia.Common;
using SyveTia.Common.InfragisticsNA.UltraWinTree;
using SyveTia.Automap.Core;
using SyveTia.Automap.Core.Collections;
using SyveTia.Common.Collections;



namespace AutomapAdmin.UI.Controls
{
	/// <summary>
	/// Tree control that displays and edits the merge node hierarchy.
	/// </summary>
	public class MergeTree : UltraTree
	{
		private MergeNodeList mMergeNodeList = null;
		private MergeSettings mMergeSettings = null;
		private UltraTreeDragDropDrawFilter mDrawFilter = null;
		private ListChangedEventHandler mListChanged;
		private SubObjectPropertyChangedEventHandler mMergeNodesPropertyChangedHandler;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public MergeTree()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			mDrawFilter = new UltraTreeDragDropDrawFilter();
			mDrawFilter.Invalidate += new EventHandler(DrawFilter_Invalidate);
			mDrawFilter.QueryStateAllowedForNode += new UltraTreeDragDropDrawFilter.QueryStateAllowedForNodeEventHandler(QueryStateAllowedForNode);
			DrawFilter = mDrawFilter;

			Override.SelectionType = SelectType.Extended;
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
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
			components = new System.ComponentModel.Container();
		}
		#endregion

		protected override void OnAfterLabelEdit(NodeEventArgs e)
		{
			MergeNode mergeNode = e.TreeNode.Tag as MergeNode;
			if (mergeNode != null)
			{
				try
				{
					mergeNode.Text = e.TreeNode.Text;
				}
				catch (Exception)
				{
					// If the merge node rejects the new text, the label goes back to the stored
					// text so the tree and settings stay in step.
					e.TreeNode.Text = mergeNode.Text;
				}
			}
		}

		#region Public Properties

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public MergeSettings MergeSettings
		{
			get
			{
				return mMergeSettings;
			}
			set
			{
				Initialize(value);
			}
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Lazily created and cached so that the same delegate instance is used for both
		/// subscribing and unsubscribing in Initialize.
		/// </summary>
		private SubObjectPropertyChangedEventHandler MergeNodesPropertyChangedHandler 
		{
			get
			{
				if (mMergeNodesPropertyChangedHandler == null)
				{
					mMergeNodesPropertyChangedHandler = new SubObjectPropertyChangedEventHandler(MergeNodes_PropertyChanged);
				}
				return mMergeNodesPropertyChangedHandler;
			}
		}

		private ListChangedEventHandler ListChangedHandler 
		{
			get
			{
				if (mListChanged == null)
				{
					mListChanged = new ListChangedEventHandler(MergeNodes_ListChanged);
				}
				return mListChanged;
			}
		}

		/// <summary>
		/// Rebuilds the whole tree from the settings. Handlers on the old list are removed first so
		/// a replaced settings object no longer updates this tree; a null argument leaves the tree
		/// empty.
		/// </summary>
		private void Initialize(MergeSettings mergeSettings) 
		{

			Override.LabelEdit = DefaultableBoolean.True;
			Nodes.Clear();

			if (mMergeSettings  != null)
			{
				//Remove the previous event handlers explicitly.
				((KeyedObjectList<MergeNode>)mMergeNodeList).ListChanged -= ListChangedHandler;
				mMergeNodeList.SubObjectPropertyChanged -= MergeNodesPropertyChangedHandler;

				mMergeSettings = null;
				mMergeNodeList = null;
			}

			if (mergeSettings != null)
			{
				mMergeSettings = mergeSettings;
				mMergeNodeList = mergeSettings.Nodes;

				((KeyedObjectList<MergeNode>)mMergeNodeList).ListChanged += ListChangedHandler;
				mMergeNodeList.SubObjectPropertyChanged += MergeNodesPropertyChangedHandler;
			}

			if (mMergeNodeList == null)
				return;

			foreach (MergeNode mergeNode in mMergeNodeList)
			{
				AddNode(null, mergeNode);
			}
			// Children were added recursively by AddNode, so expanding once shows the whole
			// hierarchy.
			ExpandAll();
		}

        /// <summary>
        /// Appends at the end of the parent's children, or at the root when parentNode is null.
        /// </summary>
        private UltraTreeNode AddNode(UltraTreeNode parentNode, MergeNode node)
        {
            int index;
            if (parentNode != null)
                index = parentNode.Nodes.Count;
            else
                index = this.Nodes.Count;

            return AddNode(index, parentNode, node);
        }

		private UltraTreeNode AddNode(int index, UltraTreeNode parentNode, MergeNode node) 
		{
			//creqte the UltraTreeNode that will visually represent the MergeNode.
			UltraTreeNode uNode;
			if (parentNode != null)
				uNode = parentNode.Nodes.Insert(index, node.Key, node.Text);
			else
				uNode = this.Nodes.Insert(index, node.Key, node.Text);

			uNode.Tag = node;

			// Only nodes that can contain children are recursed into; the rest are output nodes,
			// shown with a fixed label and the output icon.
			if (node.CanContainChildren)
			{
				//If this node can contain children, assume it has them.
				uNode.Override.ShowExpansionIndicator = ShowExpansionIndicator.Always;
				//and add them.
				foreach (MergeNode child in node.Nodes)
				{
					AddNode(uNode, child);
				}
			}
			else
			{
				//If this node cannot contain children, it is the output node.
			
				//Disallow editing it in the tree.
				uNode.Override.LabelEdit = DefaultableBoolean.False;

				//Set the output icon
				uNode.LeftImages.Add(ResourceHelper.GetIcon(ResourceHelper.ImagesID.MergeOutputIcon));
			}
			return uNode;
		}

		public void AddTOCNode()
		{
			MergeNode tocNode = new TocMergeNode(ResourceHelper.GetString(ResourceHelper.Strings.NewTOCLabel));
			// A copy of the selection is taken because adding to the list changes the tree. Only
			// the first selected node decides where the new entry goes.
			SelectedNodesCollection selectedNodes = SelectedNodes.Clone() as SelectedNodesCollection;
		
			//If no nodes are selected just add it to the end.
			if (selectedNodes.Count == 0)
            {
				// The tree node is created by MergeNodes_ListChanged when the list raises
				// ItemAdded, not here.
				mMergeNodeList.Add(tocNode);
				return;
			}

			UltraTreeNode uNode = selectedNodes[0];
	
			//Is it a TOC node?
			if (IsTocNode(uNode))
			{
				//yes, add it as a child.
				((TocMergeNode)uNode.Tag as TocMergeNode).Nodes.Add(tocNode);
			}
			// Is it an output node?
			else if (IsGroupNode(uNode))
			{
				//yes, insert after current output node.
				MergeNode node = uNode.Tag as MergeNode;
				// Inserting at Index + 1 in the group's own collection makes the new entry its
				// next sibling.
				node.Collection.Insert(node.Index + 1, tocNode);
            }
		}


		public void DeleteSelected()
		{
			SelectedNodesCollection selectedNodes = SelectedNodes.Clone() as SelectedNodesCollection;
			// Only TOC nodes are deleted; group nodes in the selection are silently skipped.
			selectedNodes.SortByPosition();

			foreach(UltraTreeNode node in selectedNodes)
			{
				if (IsTocNode(node))
					((TocMergeNode)node.Tag as TocMergeNode).Delete();
			}
		}

		public bool IsGroupNode(UltraTreeNode node)
		{
			return node.Tag != null && node.Tag is GroupMergeNode;
		}

		public bool IsTocNode(UltraTreeNode node)
		{
			return node.Tag != null && node.Tag is TocMergeNode;
		}

		public MergeNode GetMergeNode(UltraTreeNode node)
		{
			return node.Tag as MergeNode;
		}

		#endregion

		#region Public Methods

		public bool IsGroupSelected()
		{
			foreach(UltraTreeNode node in SelectedNodes)
			{
				if (IsGroupNode(node))
					return true;
			}

			return false;
		}

		#endregion
		   
		#region Event handlers

		private void MergeNodes_PropertyChanged(PropertyChangeInfo changeInfo)
		{
			MergeNode mergeNode = changeInfo.Source as MergeNode;
			if (mergeNode != null)
			{
				if (changeInfo.PropertyID is MergeNodePropertyID)
				{
					if ((MergeNodePropertyID)changeInfo.PropertyID == MergeNodePropertyID.Parent)
					{
						// A null Collection means the node was detached from its list, so its tree
						// node is removed and disposed to match.
						if (mergeNode.Collection == null)
						{
							UltraTreeNode node = GetNodeByKey(mergeNode.Key);
							if (node != null)
							{
								node.Remove();
								node.Dispose();
							}
						}
		            
					}
				}
				else if (changeInfo.PropertyID is GroupMergeNodePropertyID)
				{
					//if the text property changed make sure the update the UI.
					if ((GroupMergeNodePropertyID)changeInfo.PropertyID == GroupMergeNodePropertyID.Title)
					{
						UltraTreeNode node = GetNodeByKey(mergeNode.Key);

						if (node != null)
						{
							node.Text = mergeNode.Text;
						}
					}
				}
			}
		}

		private void MergeNodes_ListChanged(object sender, ListChangedEventArgs e)
		{
			MergeNodeList nodeList = sender as MergeNodeList;

			//if a new item was added to the active node list, add it to the tree.
			if (e.ListChangedType == ListChangedType.ItemAdded)
			{
				// Assumes the sender is a MergeNodeList and NewIndex is valid for it; any other
				// sender makes nodeList null here.
				MergeNode newNode = nodeList[e.NewIndex];
				MergeNode parent = newNode.Parent;

				UltraTreeNode parentUltraTreeNode = null;
				if (parent != null)
					parentUltraTreeNode = GetNodeByKey(parent.Key);

				// Skip items that already have a tree node, such as nodes moved by an On drop, so
				// no duplicate key is inserted.
				if (GetNodeByKey(newNode.Key) == null)
					AddNode(newNode.Index, parentUltraTreeNode, newNode);
			}
		}

		private void DrawFilter_Invalidate(object sender, EventArgs e)
		{
			Invalidate();
		}

		private void QueryStateAllowedForNode(object sender, UltraTreeDragDropDrawFilter.QueryStateAllowedForNodeEventArgs e)
		{
			if (IsGroupNode(e.Node))
			{
				//Output nodes cannot contain other nodes.
				e.StatesAllowed = DropLinePositionEnum.Before | DropLinePositionEnum.After;
				// Half the height splits the node into only Before and After zones. For example, a
				// 20-pixel node gives a 10-pixel edge, leaving no middle On zone.
				mDrawFilter.EdgeSensitivity = e.Node.Bounds.Height/2;
			}
			else if (e.Node.Selected)
			{
				//Disallow dropping on ourselves.
				e.StatesAllowed = DropLinePositionEnum.Before | DropLinePositionEnum.After;
				mDrawFilter.EdgeSensitivity = e.Node.Bounds.Height/2;

			}
			else
			{
				//Everwhere else save the rest of the tree OK.
				e.StatesAllowed = DropLinePositionEnum.On | DropLinePositionEnum.Before 
					| DropLinePositionEnum.After;
				// A third of the height leaves a middle band for On. For example, an 18-pixel node
				// gives 6-pixel Before and After edges and a 6-pixel On zone between them.
				mDrawFilter.EdgeSensitivity = e.Node.Bounds.Height/3;
			}
		}

		protected override void OnDragDrop(DragEventArgs e)
		{
			base.OnDragDrop(e);

			UltraTreeNode destNode = mDrawFilter.DropHightLightNode;

			//retrieve the nodes that are currently selected from the DragDataObject
			SelectedNodesCollection selectedNodes = 
				(SelectedNodesCollection)e.Data.GetData(typeof(SelectedNodesCollection));

			// The drag data holds the live selection, which moving and disposing nodes changes;
			// cloning and sorting by position keeps the loop over a stable list in tree order.
			selectedNodes = selectedNodes.Clone() as SelectedNodesCollection;
			selectedNodes.SortByPosition();

			DropLinePositionEnum dropPosition = mDrawFilter.DropLinePosition;
			switch (dropPosition)
			{
				case DropLinePositionEnum.On:
				{
					for (int i = 0; i <= selectedNodes.Count -1; i++)
					{
						UltraTreeNode node = selectedNodes[i];
						// The tree node is moved directly here, and MergeNodes_ListChanged skips
						// adding it again because its key is already in the tree.
						node.Reposition(destNode.Nodes);

						((MergeNode)node.Tag).Remove();
						((MergeNode)destNode.Tag).Nodes.Add((MergeNode)node.Tag);

					}
					break;

				}
				case DropLinePositionEnum.After:
				{

					UltraTreeNode lastNode = destNode;

					for (int i = 0; i <= selectedNodes.Count -1; i++)
					{
						UltraTreeNode node = selectedNodes[i];

						//if the node that was selected was not the node that we are 
						//droping before then move it into the desired position (the index following
						//the node that it was dropped on ).
						
						if (node != destNode)
						{
							node.Remove();
							((MergeNode)node.Tag).Remove();
							
							
							// The source node was removed first, so destNode.Index already
							// reflects the shortened collection and +1 places the moved item
							// directly after the target.
							int newIndex = destNode.Index + 1;
							((MergeNode)destNode.Tag).Collection.Insert(newIndex, (MergeNode)node.Tag);

							// The insert raises ListChanged, which adds the tree node at newIndex;
							// the next dragged node then goes after this one, keeping the dragged
							// nodes in their original order.
							lastNode = destNode.ParentNodesCollection[newIndex] as UltraTreeNode;
							node.Dispose();
						}
						destNode = lastNode;
					}
					break;
				}
				
				case DropLinePositionEnum.Before:
				{
					for (int i = 0; i <= selectedNodes.Count -1; i++)
					{
						UltraTreeNode node = selectedNodes[i];

						//if the node that was selected was not the node that we are 
						//droping before then move it into the desired position (the index before 
						//the node that it was dropped on ).
					
						if (node != destNode)
						{
							node.Remove();
							((MergeNode)node.Tag).Remove();

							// Each node is inserted at the target's current index, which grows by
							// one per insert, so dragged nodes keep their original order ahead of
							// the target.
							int newIndex = Math.Max(0,destNode.Index);
							((MergeNode)destNode.Tag).Collection.Insert(newIndex, (MergeNode)node.Tag);
							node.Dispose();
						}
					}
					break;
				}

			}
		

			//Clear the drop highlights
			mDrawFilter.ClearDropHighlight();
		}

		protected override void OnDragLeave(EventArgs e)
		{
			//Clear the drop highlights
			mDrawFilter.ClearDropHighlight();

			base.OnDragLeave(e);
		}

		protected override void OnDragOver(DragEventArgs drgevent)
		{
			base.OnDragOver (drgevent);

			//Get the current position of the mouse in the tree
			UltraTreeNode node;
			Point point = PointToClient(new Point(drgevent.X, drgevent.Y));
		 
			//retrieve the element as the mouse is moved
			node = GetNodeFromPoint(point);

			//If we don't have a valid new parent then exit and diable drop.
			if (node == null)
			{
				drgevent.Effect = DragDropEffects.None;

				//Clear the drop highlights
				mDrawFilter.ClearDropHighlight();
				
				return;
			}

			//Special case for output nodes.
			//output nodes behave a little different.  You can drag something to the TOP of an output
			//node, but not in the middle or the bottom.  This makes sense since the output node should
			//be allways at the bottom.   The is a little awkward because the draw filter is not smart 
			//enough to allow each node to be different.

			// Is the node an output node?
			if (IsGroupNode(node))
			{
				// Within 2 pixels of the top or bottom edge a drop before or after the group is
				// still allowed; only the middle is refused.
				if (point.Y > node.Bounds.Top + 2) // We are not dropping before this node.
				{
					if (point.Y < node.Bounds.Bottom - 2) //We are not dropping after this node.
					{
						//Output nodes cannot contain other nodes.
						drgevent.Effect = DragDropEffects.None;
						//Clear the drop highlights
						mDrawFilter.ClearDropHighlight();
				
						return;
					}
				}
			}
			
			// Dropping onto a descendant of a selected node would move a node inside itself, so it
			// is refused.
			if (UltraTreeUtil.IsAnyParentSelected(node))
			{
				//the hitem is below the selection in the tree, return with DropTargetNode
				//set to nothing and bail out with the Drag-Drop effect set to None.
				drgevent.Effect = DragDropEffects.None;

				//Clear the drop highlights
				mDrawFilter.ClearDropHighlight();
		    
				return;
			}

			//draw the dragDrop image where the mouse is
			mDrawFilter.SetDropHighlightNode(node, point);
			drgevent.Effect = DragDropEffects.Move;		
		}

		protected override void OnQueryContinueDrag(QueryContinueDragEventArgs qcdevent)
		{
			base.OnQueryContinueDrag(qcdevent);

			if (qcdevent.EscapePressed == true)
			{
				qcdevent.Action = DragAction.Cancel;

				//Clear the drop highlights
				mDrawFilter.ClearDropHighlight();
			}
		}

		protected override void OnSelectionDragStart()
		{
			//Workaround for odd problem where if the user makes a multiple node selection and then
			//selects a specific node with a single click, this event still fires
			//causing the DoDragDrop flow to function (with only one node selected).
			this.PerformAction(UltraTreeAction.SelectOneNode, false, false);

			//User drag-dropped a selection of objects in the tree.  Start DragDrop operation
			//with selected nodes.
			DoDragDrop(this.SelectedNodes, DragDropEffects.Move);
		}

		#endregion
	}
}
