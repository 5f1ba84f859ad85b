/*
 * Base tree node for any project INode: it takes its key and text from that node and refreshes its
 * file category children from the active format target.
 */
using Infragistics.Win.UltraWinTree;
using SyveTia.Common.WinUI;
using SyveTia.Publish.Core.Files;
using SyveTia.Publish.Core.Project;
using SyveTia.Publish.Core.Project.Documents;

namespace SyveTia.Publish.UserInterface.Controls
{
    internal class GroupManagerNode<T> : UltraTreeNode, IDoubleClickable, IDataNode where T : INode
    {
        private T m_Node;

        public T Node
        {
            get { return m_Node; }
        }

        /// <summary>
        /// Null when the owning InspectorTree has no project window or no active target.
        /// </summary>
        protected FormatTarget Target
        {
            get
            {
                FormatTarget activeTarget = null;
                if ((this.Control as InspectorTree).ProjectWindow != null && (this.Control as InspectorTree).ProjectWindow.ActiveTarget != null)
                {
                    activeTarget = (this.Control as InspectorTree).ProjectWindow.ActiveTarget;
                }
                return activeTarget;
            }
        }

        public GroupManagerNode(T node)
            : base(node.Key, node.Name)
        {
            m_Node = node;
        }

        /// <summary>
        /// Skips the refresh entirely when no target is active.
        /// </summary>
        public void UpdateData()
        {
            FormatTarget target = this.Target;
            if (target != null)
                UpdateData(target.FilesInfoSearcher);
        }

        /// <summary>
        /// Does nothing here; subclasses such as DocumentNode override it.
        /// </summary>
        public virtual void OnDoubleClick()
        {
        }

        /// <summary>
        /// Only FileCategoryNode children are refreshed; other child node types are left untouched.
        /// </summary>
        public void UpdateData(FilesInfoSearcher searcher)
        {
            foreach (UltraTreeNode node in this.Nodes)
            {
                if (node is FileCategoryNode)
                {
                    (node as FileCategoryNode).UpdateData(searcher);
                }
            }
        }
    }
}
