/*
 * Keeps a keyed set of selected nodes and a flat list of documents built from them. Every change
 * that actually alters the selection rebuilds the flat list and raises SelectionChanged. The
 * attached GroupManager's NodeRemoved event is routed into Remove, so a node removed there also
 * leaves the selection. Swapping the GroupManager moves that subscription to the new manager and
 * empties both collections.
 */
using System;
using System.Collections.Generic;
using SyveTia.Publish.Core.Project.Documents;

namespace SyveTia.Publish.UserInterface
{
    class DocumentSelectionManager : IDocumentSelectionManager
    {
        private GroupManager m_GroupManager;
        public GroupManager GroupManager
        {
            get { return m_GroupManager; }
            set
            {
                // Assigning the same manager again does nothing, so the current selection
                // survives.
                if (!object.Equals(m_GroupManager, value))
                {
                    if (m_GroupManager != null)
                    {
                        // Detaching the old manager stops its removals from reaching this
                        // selection. A new delegate instance still unsubscribes, because delegates
                        // compare equal by target and method.
                        m_GroupManager.NodeRemoved -= new NodeEventHandler(GroupManger_NodeRemoved);
                    }
                    m_GroupManager = value;
                    if (value != null)
                    {
                        value.NodeRemoved += new NodeEventHandler(GroupManger_NodeRemoved);
                    }
                    // Both collections are cleared, since the nodes came from the previous
                    // manager. The event is raised even if the selection was already empty.
                    m_CurrentSelection.Clear();
                    m_SelectedDocuments.Clear();
                    RaiseSelectionChangedEvent();
                }
            }
        }
        private NodeCollection m_CurrentSelection;
        private NodeCollection m_SelectedDocuments;

        public DocumentSelectionManager()
        {
            m_CurrentSelection = new NodeCollection();
            m_SelectedDocuments = new NodeCollection();
        }

        private void RebuildFlatList()
        {
            // The flat list is filled by the selection's CollectDocuments into
            // m_SelectedDocuments, so it always follows m_CurrentSelection.
            m_CurrentSelection.CollectDocuments(true, m_SelectedDocuments);
        }

        private event DocumentSelectionChangedEventHandler mSelectionChanged;
        private void RaiseSelectionChangedEvent()
        {
            if (mSelectionChanged != null)
            {
                // Handlers receive the node selection, not the flat document list.
                mSelectionChanged(this, new DocumentSelectionChangedEventArgs(m_CurrentSelection));
            }
        }

        private void GroupManger_NodeRemoved(object sender, NodeEventArgs args)
        {
            this.Remove(args.Node);
        }

        #region IDocumentSelectionManager Members

        public INodeCollection CurrentSelection
        {
            get { return m_CurrentSelection; }
        }

        public INodeCollection SelectedDocuments
        {
            get { return m_SelectedDocuments; }
        }

        public event DocumentSelectionChangedEventHandler SelectionChanged
        {
            add { mSelectionChanged += value; }
            remove { mSelectionChanged -= value; }
        }


        public void Add(Node node)
        {
            if (!m_CurrentSelection.ContainsKey(node.Key)) //no duplication
            {
                m_CurrentSelection.Add(node);
                this.RebuildFlatList();
                this.RaiseSelectionChangedEvent();
            }
        }

        /// <summary>
        /// Rebuilds and raises at most once per batch. For example, with A already selected, adding
        /// [A, B, B] adds B once, and the second B is skipped because its key is now present.
        /// </summary>
        public void Add(Node[] nodes)
        {
            bool raiseEvent = false;
            foreach (Node node in nodes)
            {
                if (!m_CurrentSelection.ContainsKey(node.Key)) //no duplication
                {
                    m_CurrentSelection.Add(node);
                    raiseEvent = true;
                }
            }
            if (raiseEvent)
            {
                this.RebuildFlatList();
                this.RaiseSelectionChangedEvent();
            }
        }

        public void Remove(Node node)
        {
            if (m_CurrentSelection.ContainsKey(node.Key)) //confirm selection before removal (might already have been removed by GroupManger_NodeRemoved)
            {
                m_CurrentSelection.Remove(node.Key);
                this.RebuildFlatList();
                this.RaiseSelectionChangedEvent();
            }
        }

        /// <summary>
        /// Unlike Add and Remove, this raises SelectionChanged even when nothing was selected.
        /// </summary>
        public void Clear()
        {
            m_CurrentSelection.Clear();
            m_SelectedDocuments.Clear();
            this.RaiseSelectionChangedEvent();
        }

        #endregion
    }
}
