/*
 * Provides the tree node for one category of generated files (pages, images, reports, printable
 * reports, navigation or merge output) under a document or group. The node keeps the owning INode
 * and the category. UpdateData asks the active format target's FilesInfoSearcher for matching
 * entries and rebuilds the node's children as FileInfoEntryNode items. A label and an icon are
 * chosen from the category when the node is built.
 */
using System.Drawing;
using Infragistics.Shared;
using Infragistics.Win.UltraWinTree;
using SyveTia.Publish.Core.Files;
using SyveTia.Publish.Core.Project;
using SyveTia.Publish.Core.Project.Documents;
using SyveTia.Publish.UserInterface.Resources;

namespace SyveTia.Publish.UserInterface.Controls
{    
    internal class FileCategoryNode : UltraTreeNode, IDataNode
    {
        private INode m_Parent;
        private FileCategory m_Category;

        public INode ParentNode
        {
            get { return m_Parent; }
        }

        public FileCategory Category
        {
            get { return m_Category; }
        }

        /// <summary>
        /// Used directly, this constructor leaves ParentNode null; the INode constructor below
        /// chains here and then sets it. Children are not sorted, and the expansion indicator
        /// appears only if the node has children when it is drawn.
        /// </summary>
        public FileCategoryNode(string text, FileCategory category)
            : base()
        {
            this.Override.Sort = SortType.None;
            this.Override.ShowExpansionIndicator = ShowExpansionIndicator.CheckOnDisplay;
            m_Category = category;
            Text = text;
            SetImage(category);
        }

        private void SetImage(FileCategory category)
        {
            Image image = GetImageForCategory(category);
            if (image != null)
                this.LeftImages.Add(image);
        }

        /// <summary>
        /// Categories with no case here, such as Merge, get no image, so SetImage adds nothing for
        /// them.
        /// </summary>
        private Image GetImageForCategory(FileCategory category)
        {
            Image image = null;
            switch (category)
            {
                case FileCategory.Images:
                    image = Publish.UserInterface.Properties.Resources.ImagesGroupSmall;
                    break;

                case FileCategory.Navigation:
                    image = Publish.UserInterface.Properties.Resources.NavigationSmall;
                    break;

                case FileCategory.Report:
                    image = Publish.UserInterface.Properties.Resources.ReportsGroupSmall;
                    break;

                case FileCategory.ReportPrintable:
                    image = Publish.UserInterface.Properties.Resources.ReportsPrintableGroupSmall;
                    break;

                case FileCategory.Pages:
                    image = Publish.UserInterface.Properties.Resources.FilesGroupSmall;
                    break;

            }
            return image;
        }

        public FileCategoryNode(INode parent, FileCategory type)
            : this(GetLabelForCategory(type), type)
        {
            m_Parent = parent;
        }

        /// <summary>
        /// A category not listed here falls back to the enum member's name as its label.
        /// </summary>
        private static string GetLabelForCategory(FileCategory type)
        {
            string label;
            switch (type)
            {
                case FileCategory.Images:
                    label = Strings.Images;
                    break;
                case FileCategory.Report:
                    label = Strings.Reports;
                    break;
                case FileCategory.ReportPrintable:
                    label = Strings.ReportsPrintable;
                    break;
                case FileCategory.Navigation:
                    label = Strings.Navigation;
                    break;
                case FileCategory.Pages:
                    label = Strings.Files;
                    break;
                case FileCategory.Merge:
                    label = Strings.MergeOutput;
                    break;
                default:
                    label = type.ToString();
                    break;
            }
            return label;
        }

        protected override void OnDispose()
        {
            m_Parent = null;
            base.OnDispose();
        }

        /// <summary>
        /// Existing children are replaced by the search results for this parent and category. A
        /// node that was empty and now has entries is expanded fully so the new results are visible
        /// at once, while a node that already had children keeps its current expansion.
        /// </summary>
        public void UpdateData(FilesInfoSearcher searcher)
        {
            //Save the number of children so we know if the node was empty before
            int oldCount = this.Nodes.Count;
            System.Collections.Generic.List<FileInfoEntry> searchResults = searcher.SearchForNode(m_Parent, m_Category);
            AddResults(searchResults);
            OnDataUpdated();
            //If there were no children before and nodes were added,
            //then expand all to show the new nodes
            if (oldCount == 0 && this.Nodes.Count > 0)
            {
                ExpandAll(ExpandAllType.OnlyNodesWithChildren);
            }
        }

        /// <summary>
        /// Refreshes from the active target of the tree's project window, and does nothing when
        /// there is no window or no active target. The node must belong to an InspectorTree.
        /// </summary>
        public void UpdateData()
        {
            if ((this.Control as InspectorTree).ProjectWindow != null && (this.Control as InspectorTree).ProjectWindow.ActiveTarget != null)
            {
                FormatTarget activeTarget = (this.Control as InspectorTree).ProjectWindow.ActiveTarget;
                UpdateData(activeTarget.FilesInfoSearcher);
            }
        }

        /// <summary>
        /// Hook for subclasses, called after the children are rebuilt and before the auto-expand
        /// check.
        /// </summary>
        protected virtual void OnDataUpdated()
        {
        }

        private void AddResults(System.Collections.Generic.List<FileInfoEntry> searchResults)
        {
            Nodes.Clear();
            foreach (FileInfoEntry entry in searchResults)
            {
                FileInfoEntryNode node = new FileInfoEntryNode(entry, m_Category);
                this.Nodes.Add(node);
            }
        }
    }
}
