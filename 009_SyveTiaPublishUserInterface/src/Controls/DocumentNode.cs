/*
 * Represents a project document as a tree node that shows the file's shell icon, holds five fixed
 * category children (navigation, pages, images, reports and printable reports) and opens the
 * document file with the shell on double-click. Refreshing those children comes from
 * GroupManagerNode, which passes a FilesInfoSearcher down to each FileCategoryNode.
 */
using System.Diagnostics;
using System.Drawing;
using Infragistics.Win.UltraWinTree;
using SyveTia.Common;
using SyveTia.Common.WinUI;
using SyveTia.Common.WinUI.Util;
using SyveTia.Publish.Core.Files;
using SyveTia.Publish.Core.Project.Documents;

namespace SyveTia.Publish.UserInterface.Controls
{
    internal class DocumentNode : GroupManagerNode<IDocument>
    {
        #region Declarations
        private FileCategoryNode m_NavigationNode;
        private FileCategoryNode m_FilesNode;
        private FileCategoryNode m_ImagesNode;
        private FileCategoryNode m_ReportsNode;
        private FileCategoryNode m_ReportsPrintableNode;
        #endregion

        public string Path
        {
            get { return Node.Path; }
        }

        public DocumentNode(IDocument node)
            : base(node)
        {
            Initialize(node);
        }

        #region Methods
        /// <summary>
        /// Navigation is searched for the document's group, while the other four categories are
        /// searched for the document itself, so the navigation child lists group-level output
        /// rather than output of this document alone.
        /// </summary>
        private void Initialize(IDocument doc)
        {
            Image image = ResourceUtil.GetFileIcon(doc.Path, IconSize.Small);
            if (image != null)
                this.LeftImages.Add(image);

            m_NavigationNode = new FileCategoryNode(doc.Group, FileCategory.Navigation);
            this.Nodes.Add(m_NavigationNode);
            m_FilesNode = new FileCategoryNode(doc, FileCategory.Pages);
            this.Nodes.Add(m_FilesNode);
            m_ImagesNode = new FileCategoryNode(doc, FileCategory.Images);
            this.Nodes.Add(m_ImagesNode);
            m_ReportsNode = new FileCategoryNode(doc, FileCategory.Report);
            this.Nodes.Add(m_ReportsNode);
            m_ReportsPrintableNode = new FileCategoryNode(doc, FileCategory.ReportPrintable);
            this.Nodes.Add(m_ReportsPrintableNode);
        }

        public override void OnDoubleClick()
        {
            DisplayFile();
        }

        /// <summary>
        /// Opens the file only when it exists on disk. The object returned by ShellOpen.Start is
        /// disposed at once, and any exception is swallowed, so a failure shows no message and
        /// leaves the tree unchanged.
        /// </summary>
        private void DisplayFile()
        {
            try
            {
                if (LongPathIO.FileExists(this.Path))
                {
                    using (SyveTia.Common.Windows.ShellOpen.Start(new ProcessStartInfo(this.Path)))
                    {
                    }
                }
            }
            catch
            {
                return;
            }
        }
        #endregion
    }
}
