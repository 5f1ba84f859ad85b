/*
 * Shows merge settings as an editable tree whose edits stay on clones, so the real settings change
 * only when ApplyChanges runs. Setting MergeSettings clones each top-level node into mNodeListCopy
 * and builds one tree node per MergeNode, recursively, with the MergeNode kept in Tag. Renames,
 * drag-and-drop moves, TOC additions and TOC deletions update both the tree node and its tagged
 * MergeNode. Property changes reported by the copy list, or AddTOCNode, set mDirty, and
 * ApplyChanges then replaces the settings' node list with the root tree nodes' MergeNodes. Drop
 * feedback and drop positions come from an UltraTreeDragDropDrawFilter.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTree;
using Infragistics.Shared;
using SyveTia.Publish.Core.Project;
using System.Collections.Generic;
using SyveTia.Common;
using SyveTia.Common.Collections;
using SyveTia.Common.InfragisticsNA.UltraWinTree;

namespace SyveTia.Publish.UserInterface.Controls
{
    public class MergeTree : UltraTree
    {
        #region Data Members

        /// <summary>
        /// Set by property changes reported from mNodeListCopy and by AddTOCNode, and cleared by
        /// Initialize and ApplyChanges; ApplyChanges does nothing while it is false.
        /// </summary>
        private bool mDirty;

        private MergeSettings mMergeSettings;
        /// <summary>
        /// Working list of clones of the settings' top-level nodes; the tree's Tag values point
        /// into these clones, so edits do not reach mMergeSettings until ApplyChanges.
        /// </summary>
        private MergeNodeList mNodeListCopy;

        private UltraTreeDragDropDrawFilter mDrawFilter;
        private System.ComponentModel.Container components;

        #endregion


        #region Properties

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public MergeSettings MergeSettings
        {
            get { return mMergeSettings; }
            set
            {
                // Assigning rebuilds the whole tree from the new settings and drops any pending
                // edits; null leaves the tree empty.
                Initialize(value);
            }
        }

        #endregion

        #region Constructor

        public MergeTree()
        {
            InitializeComponent();

            // Extended selection lets several nodes be selected and dragged together; OnDragDrop
            // sorts them by position before moving them.
            this.Override.SelectionType = SelectType.Extended;

            mDrawFilter = new UltraTreeDragDropDrawFilter();
            // The filter raises Invalidate when its drop highlight changes, so the tree repaints,
            // and asks QueryStateAllowedForNode which drop positions each node accepts.
            mDrawFilter.Invalidate += new EventHandler(this.DrawFilter_Invalidate);
            mDrawFilter.QueryStateAllowedForNode += new UltraTreeDragDropDrawFilter.QueryStateAllowedForNodeEventHandler(this.QueryStateAllowedForNode);

            this.DrawFilter = mDrawFilter;

            mDirty = false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                mMergeSettings = null;
                mNodeListCopy = null;
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }

        protected override void OnAfterLabelEdit(NodeEventArgs e)
        {
            // The edited label is pushed into the tagged MergeNode; if that node refuses the
            // rename with ReadOnlyException, the tree text is set back to the node's current text
            // so the two stay equal.
            MergeNode mergeNode = e.TreeNode.Tag as MergeNode;
            if (mergeNode != null)
            {
                // Don't let the rename throw an exception.
                try
                {
                    mergeNode.Text = e.TreeNode.Text;
                }
                catch (ReadOnlyException)
                {
                    e.TreeNode.Text = mergeNode.Text;
                }
            }
        }

        #endregion


        #region Public and Internal Methods

        void Initialize(MergeSettings mergeSettings)
        {
            // Label editing is enabled for the whole tree here; AddNode turns it off again for
            // each node that cannot contain children.
            Override.LabelEdit = Infragistics.Win.DefaultableBoolean.True;

            Nodes.Clear();

            mMergeSettings = mergeSettings;
            if (mMergeSettings == null)
            {
                return;
            }

            // Each top-level node is cloned, and the clone, not the original, goes into both the
            // copy list and the tree.
            mNodeListCopy = new MergeNodeList(mMergeSettings.Nodes.Count);
            foreach (MergeNode node in mMergeSettings.Nodes)
            {
                MergeNode clone = node.Clone() as MergeNode;
                mNodeListCopy.Add(clone);
                AddNode(null, clone);
            }

            // The handler is attached only after the tree is built, and mDirty is reset
            // afterwards, so loading does not count as an edit.
            mNodeListCopy.SubObjectPropertyChanged += new SubObjectPropertyChangedEventHandler(NodeListCopy_SubObjectPropertyChanged);

            mDirty = false;
        }

        /// <summary>
        /// Creates a tree node for node under parentNode, or at the root when parentNode is null,
        /// keyed by node.Key with node in Tag, and recurses into the children of container nodes.
        /// </summary>
        UltraTreeNode AddNode(UltraTreeNode parentNode, MergeNode node)
        {
            UltraTreeNode newNode = (parentNode != null ? parentNode.Nodes : Nodes).Add(node.Key, node.Text);
            newNode.Tag = node;

            if (node.CanContainChildren)
            {
                // Containers always show an expander, even before they have children, and get the
                // TOC image; leaf nodes get the output icon and cannot be renamed.
                newNode.Override.ShowExpansionIndicator = ShowExpansionIndicator.Always;
                newNode.LeftImages.Add(SyveTia.Publish.UserInterface.Properties.Resources.TOCEntry);

                foreach (MergeNode child in node.Nodes)
                {
                    AddNode(newNode, child);
                }
            }
            else
            {
                newNode.Override.LabelEdit = Infragistics.Win.DefaultableBoolean.False;
                newNode.LeftImages.Add(Resources.Icons.MergeOutput);
            }

            return newNode;
        }

        public void ApplyChanges()
        {
            if (!mDirty)
            {
                return;
            }

            // The settings' current nodes are copied into newList first, so Delete is called while
            // walking that copy rather than mMergeSettings.Nodes itself.
            MergeNodeList newList = new MergeNodeList(mMergeSettings.Nodes.Count);
            newList.AddRange(mMergeSettings.Nodes);
            foreach (MergeNode node in newList)
            {
                node.Delete();
            }

            newList.Clear();

            newList.AddRange(mMergeSettings.Nodes);
            foreach (MergeNode node in newList)
            {
                node.Delete();
            }

            // Each root tree node's MergeNode is detached from its current collection and appended
            // to mMergeSettings.Nodes, so the settings end up in the root order shown in the tree.
            foreach (UltraTreeNode node in Nodes)
            {
                MergeNode mergeNode = node.Tag as MergeNode;
                if (mergeNode != null)
                {
                    mergeNode.Remove();
                    mMergeSettings.Nodes.Add(mergeNode);
                }
            }

            mDirty = false;
        }

        /// <summary>
        /// Appends a new TOC container at the root, in both the copy list and the tree, and marks
        /// the tree dirty directly.
        /// </summary>
        public void AddTOCNode()
        {
            MergeNode defaultTocNode = new TocMergeNode(Resources.Strings.NewTOCLabel);
            mNodeListCopy.Add(defaultTocNode);
            AddNode(null, defaultTocNode);

            mDirty = true;
        }

        public void DeleteSelected()
        {
            // Only TOC nodes in the selection are deleted; other selected nodes are skipped. The
            // loop walks a sorted clone of the selection rather than the live SelectedNodes while
            // tree nodes are removed.
            SelectedNodesCollection selNodesClone = SelectedNodes.Clone() as SelectedNodesCollection;
            selNodesClone.SortByPosition();
            foreach (UltraTreeNode node in selNodesClone)
            {
                if (IsTocNode(node))
                {
                    TocMergeNode tocNode = node.Tag as TocMergeNode;

                    MergeNodeList groupNodes = new MergeNodeList();
                    // The TOC's group entries are collected before it is removed and are then
                    // re-added one level up: under the TOC's parent tree node and its MergeNode,
                    // or at the root and in mNodeListCopy when the TOC had no parent.
                    tocNode.GetGroupNodes(groupNodes);

                    UltraTreeNode parentNode = node.Parent;

                    node.Remove();
                    node.Dispose();
                    tocNode.Remove();

                    // Add back in the sub-entries.
                    foreach (MergeNode mn in groupNodes)
                    {
                        // Each entry is detached from its old collection before being added, so it
                        // is not left in the removed TOC.
                        mn.Remove();
                        AddNode(parentNode, mn);
                        (parentNode != null ? ((MergeNode)parentNode.Tag).Nodes : mNodeListCopy).Add(mn);
                    }
                }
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

        /// <summary>
        /// Returns null when the tree node's Tag is not a MergeNode.
        /// </summary>
        public MergeNode GetMergeNode(UltraTreeNode node)
        {
            return node.Tag as MergeNode;
        }

        /// <summary>
        /// True as soon as any selected node holds a GroupMergeNode; false for an empty selection.
        /// </summary>
        public bool IsGroupSelected()
        {
            foreach (UltraTreeNode node in SelectedNodes)
            {
                if (IsGroupNode(node))
                {
                    return true;
                }
            }

            return false;
        }

        #endregion

        #region Event Handlers

        private void NodeListCopy_SubObjectPropertyChanged(PropertyChangeInfo changeInfo)
        {
            mDirty = true;
        }

        private void DrawFilter_Invalidate(object sender, EventArgs e)
        {
            Invalidate();
        }

        private void QueryStateAllowedForNode(object sender, UltraTreeDragDropDrawFilter.QueryStateAllowedForNodeEventArgs e)
        {
            // Group nodes and nodes that are themselves selected only take drops above or below,
            // with an edge zone of half the row height, 9 pixels on an 18 pixel row. Other nodes
            // also accept OnNode, with a third of the height, 6 pixels on that row.
            if (IsGroupNode(e.Node) )
            {
                e.StatesAllowed = DropLinePositionEnum.AboveNode | DropLinePositionEnum.BelowNode;
                mDrawFilter.EdgeSensitivity = e.Node.Bounds.Height / 2;
            }
            else if (e.Node.Selected)
            {
                e.StatesAllowed = DropLinePositionEnum.AboveNode | DropLinePositionEnum.BelowNode;
                mDrawFilter.EdgeSensitivity = e.Node.Bounds.Height / 2;
            }
            else
            {
                e.StatesAllowed = DropLinePositionEnum.OnNode | DropLinePositionEnum.AboveNode | DropLinePositionEnum.BelowNode;
                mDrawFilter.EdgeSensitivity = e.Node.Bounds.Height / 3;
            }
        }

        protected override void OnDragDrop(DragEventArgs e)
        {
            base.OnDragDrop(e);

            // Target and position come from the draw filter's last highlight, set in OnDragOver,
            // not from the drop point. The dragged collection is cloned and sorted so nodes move
            // in their on-screen order.
            UltraTreeNode dropNode = mDrawFilter.DropHightLightNode;
            SelectedNodesCollection sourceNodes = (SelectedNodesCollection)e.Data.GetData(typeof(SelectedNodesCollection));
            sourceNodes = sourceNodes.Clone() as SelectedNodesCollection;
            sourceNodes.SortByPosition();

            switch (mDrawFilter.DropLinePosition)
            {
                case DropLinePositionEnum.OnNode:
                    {
                        // Each item is appended to the target's children in sorted order, both in
                        // the tree and in the target MergeNode's Nodes.
                        for (int i = 0; i <= sourceNodes.Count - 1; ++i)
                        {
                            UltraTreeNode item = sourceNodes[i];
                            item.Reposition(dropNode.Nodes);
                            ((MergeNode)item.Tag).Remove();
                            ((MergeNode)dropNode.Tag).Nodes.Add((MergeNode)item.Tag);
                        }
                    }
                    break;
                case DropLinePositionEnum.BelowNode:
                    {
                        for (int i = 0; i <= sourceNodes.Count - 1; ++i)
                        {
                            UltraTreeNode item = sourceNodes[i];
                            if (item != dropNode)
                            {
                                // After Reposition, item.Index is the item's new place among its
                                // siblings, so its MergeNode is inserted at that same index in the
                                // collection holding the drop node's MergeNode, keeping model and
                                // tree in step.
                                item.Reposition(dropNode, NodePosition.Next);
                                ((MergeNode)item.Tag).Remove();
                                ((MergeNode)dropNode.Tag).Collection.Insert(item.Index, (MergeNode)item.Tag);
                            }
                            // The next item goes below this one, so A and B dropped below D end as
                            // D, A, B.
                            dropNode = item;
                        }
                    }
                    break;
                case DropLinePositionEnum.AboveNode:
                    {
                        for (int i = 0; i <= sourceNodes.Count - 1; ++i)
                        {
                            UltraTreeNode item = sourceNodes[i];
                            if (item != dropNode)
                            {
                                // Every item goes just before the same dropNode; with items in
                                // sorted order, A and B dropped above D end as A, B, D.
                                item.Reposition(dropNode, NodePosition.Previous);
                                ((MergeNode)item.Tag).Remove();
                                ((MergeNode)dropNode.Tag).Collection.Insert(item.Index, (MergeNode)item.Tag);
                            }
                        }
                    }
                    break;
            }

            mDrawFilter.ClearDropHighlight();
        }

        protected override void OnDragLeave(EventArgs e)
        {
            mDrawFilter.ClearDropHighlight();
            base.OnDragLeave(e);
        }

        protected override void OnDragOver(DragEventArgs drgevent)
        {
            base.OnDragOver(drgevent);

            // Drag coordinates arrive in screen space and are converted to client space to find
            // the node under the pointer.
            Point pt = PointToClient(new Point(drgevent.X, drgevent.Y));
            UltraTreeNode node = GetNodeFromPoint(pt);
            if (node == null)
            {
                drgevent.Effect = DragDropEffects.None;
                mDrawFilter.ClearDropHighlight();
                return;
            }

            // A group node refuses drops except within 2 pixels of its top or bottom edge: with
            // Top 100 and Bottom 118, Y up to 102 or from 116 passes, while Y 103 to 115 is
            // refused.
            if (IsGroupNode(node) && pt.Y > (node.Bounds.Top + 2) && pt.Y < (node.Bounds.Bottom - 2))
            {
                drgevent.Effect = DragDropEffects.None;
                mDrawFilter.ClearDropHighlight();
                return;
            }

            if (UltraTreeUtil.IsAnyParentSelected(node))
            {
                drgevent.Effect = DragDropEffects.None;
                mDrawFilter.ClearDropHighlight();
                return;
            }

            // Only accepted targets get a highlight, and that highlight is the node and position
            // OnDragDrop later uses.
            mDrawFilter.SetDropHighlightNode(node, pt);

            drgevent.Effect = System.Windows.Forms.DragDropEffects.Move;
        }

        protected override void OnQueryContinueDrag(QueryContinueDragEventArgs qcdevent)
        {
            base.OnQueryContinueDrag(qcdevent);

            // Escape cancels the drag and clears the drop highlight.
            if (qcdevent.EscapePressed)
            {
                qcdevent.Action = System.Windows.Forms.DragAction.Cancel;
                mDrawFilter.ClearDropHighlight();
            }
        }

        protected override void OnSelectionDragStart()
        {
            // Selected nodes are collapsed before dragging; the SelectedNodes collection itself is
            // the drag data that OnDragDrop reads back by type.
            this.PerformAction(UltraTreeAction.CollapseSelectedNodes, false, false);

            DoDragDrop(this.SelectedNodes, System.Windows.Forms.DragDropEffects.Move);
        }
        #endregion
    }
}
