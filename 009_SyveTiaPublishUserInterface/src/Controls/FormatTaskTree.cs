/*
 * Shows the tasks of an IFormatTaskList as a flat list of check-box nodes and keeps CheckedList in
 * step with the boxes the user ticks. Each node carries its task in Tag, so a check change can add
 * or remove the task object itself.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTree;
using SyveTia.Publish.Core.Format;

namespace SyveTia.Publish.UserInterface.Controls
{
    public class FormatTaskTree : UltraTree
    {
        private IFormatTaskList m_FormatTaskList;
        private FormatTaskList m_CheckedTasks;

        [Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden) ]
        public IFormatTaskList FormatTaskList
        {
            get { return m_FormatTaskList; }
            set
            {
                // Assigning the same list again does nothing, so existing check marks survive. A
                // different list, or null, rebuilds the nodes and clears CheckedList.
                if (!object.Equals(m_FormatTaskList, value))
                {
                    m_FormatTaskList = value;
                    InitializeData(value);
                }
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IFormatTaskList CheckedList
        {
            get { return m_CheckedTasks; }
        }

        public FormatTaskTree()
        {
            m_CheckedTasks = new FormatTaskList();
            this.Override.NodeStyle = NodeStyle.CheckBox;
            this.Override.NodeSpacingBefore = 3;
            this.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.Override.Sort = SortType.None;
        }

        private void InitializeData(IFormatTaskList taskList)
        {
            this.Nodes.Clear();
            m_CheckedTasks.Clear();

            if (taskList == null)
                return;

            foreach (IFormatTask task in taskList)
            {
                // The node text is the task name, and the task object goes into Tag for
                // OnAfterCheck to read.
                this.Nodes.Add(task.Name).Tag = task;
            }
        }

        /// <summary>
        /// Indeterminate is treated like unchecked, so only fully checked nodes keep their task in
        /// CheckedList.
        /// </summary>
        protected override void OnAfterCheck(NodeEventArgs e)
        {
            if (e.TreeNode.CheckedState == CheckState.Checked)
            {
                m_CheckedTasks.Add(e.TreeNode.Tag as FormatTask);
            }
            else // == Unchecked or Indeterminate
            {
                m_CheckedTasks.Remove(e.TreeNode.Tag as FormatTask);
            }
            base.OnAfterCheck (e);
        }

        /// <summary>
        /// Each node is checked when its key is in selectionList and unchecked otherwise. A null
        /// list leaves every node as it was.
        /// </summary>
        public void SetSelectedTasks(IFormatTaskList selectionList)
        {
            if (selectionList != null)
            {
                foreach (UltraTreeNode node in this.Nodes)
                {
                    node.CheckedState = (selectionList.ContainsKey(node.Key)) ? CheckState.Checked : CheckState.Unchecked;
                }
            }
        }
    }
}
