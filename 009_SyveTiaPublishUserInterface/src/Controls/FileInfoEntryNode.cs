/*
 * Represents one generated file in the inspector tree as a leaf node whose caption and icon depend
 * on its category, and opens that file on double-click. Reports open inside the application as MDI
 * ReportForm documents, reusing one that is already open. Every other category, printable reports
 * included, is handed to the shell.
 */
using System.Diagnostics;
using System.Drawing;
using System.IO;
using Infragistics.Win.UltraWinTree;
using SyveTia.Common;
using SyveTia.Common.WinUI;
using SyveTia.Common.WinUI.Util;
using SyveTia.Publish.Core.Files;
using SyveTia.Publish.Core.Resources;
using SyveTia.Publish.UserInterface.Dialogs;

namespace SyveTia.Publish.UserInterface.Controls
{
    internal class FileInfoEntryNode : UltraTreeNode, IDoubleClickable
    {
        private string m_FilePath;
        private FileCategory m_Category;

        public string FilePath
        {
            get { return m_FilePath; }
        }

        public FileCategory Category
        {
            get { return m_Category; }
        }

        public FileInfoEntryNode(FileInfoEntry entry, FileCategory category)
        {
            m_Category = category;
            Initialize(entry);
        }

        private void Initialize(FileInfoEntry entry)
        {
            this.Text = GetCaption(entry);
            m_FilePath = entry.Path;
            SetImage();
            this.Override.ShowExpansionIndicator = ShowExpansionIndicator.Never;
        }

        /// <summary>
        /// Both report categories use fixed icons. Other files get the icon the shell associates
        /// with the path, and no image is added if none is found.
        /// </summary>
        private void SetImage()
        {                
            Image image;
            if (m_Category == FileCategory.Report)
            {
                image = Publish.UserInterface.Properties.Resources.ReportSmall;
            }
            else if (m_Category == FileCategory.ReportPrintable)
            {
                image = Publish.UserInterface.Properties.Resources.ReportPrintableSmall;
            }
            else
            {
                image = ResourceUtil.GetFileIcon(m_FilePath, IconSize.Small);
            }
            if (image != null)
                this.LeftImages.Add(image);
        }

        /// <summary>
        /// The entry's DisplayName is used when set. When it is null or empty, the file name from
        /// the path is used instead, so "C:\out\index.htm" shows as "index.htm".
        /// </summary>
        private string GetCaption(FileInfoEntry entry)
        {
            string caption;
            if (string.IsNullOrEmpty(entry.DisplayName))
                caption = Path.GetFileName(entry.Path);
            else
                caption = entry.DisplayName;
            return caption;
        }

        public void OnDoubleClick()
        {
            if (m_Category == FileCategory.Report)
            {
                DisplayReport();
            }
            else
            {
                DisplayFile();
            }
        }

        /// <summary>
        /// The process starts with the file's own folder as its working directory. A missing file
        /// is ignored, and any exception is swallowed without a message.
        /// </summary>
        private void DisplayFile()
        {
            try
            {
                if (LongPathIO.FileExists(m_FilePath))
                {
                    ProcessStartInfo fileLoad = new ProcessStartInfo(m_FilePath);
                    fileLoad.WorkingDirectory = FileUtil.GetDirectoryName(m_FilePath);
                    using (SyveTia.Common.Windows.ShellOpen.Start(fileLoad))
                    {
                    }
                }
            }
            catch
            {
                return;
            }
        }

        /// <summary>
        /// An open report window is found by the key that ReportForm derives from the file path, so
        /// the same file is activated rather than opened twice. A new form takes this node's
        /// caption as its title and the project window as its MDI parent. A file that is neither
        /// open nor on disk produces an error box, and nothing happens if the node is not in an
        /// InspectorTree that has a GroupManager.
        /// </summary>
        private void DisplayReport()
        {
            InspectorTree tree = this.Control as InspectorTree;
            if (tree != null && tree.GroupManager != null)
            {
                SyveTia.Publish.Core.Project.Project project = tree.GroupManager.Project;
                IProjectWindow projectWindow = ProjectWindowList.Instance[project];
                IDocumentUI doc = projectWindow.Documents[ReportForm.GetKeyForFile(m_FilePath)];
                if (doc != null)
                {
                    doc.Activate();
                }
                else if (LongPathIO.FileExists(m_FilePath))
                {
                    //Creates new report form document and sets
                    //the title to the report title that is displayed in 
                    //the inspector tree.
                    new ReportForm(m_FilePath, project)
                    {
                        Text = this.Text,
                        MdiParent = projectWindow as System.Windows.Forms.Form
                    }.Show();
                }
                else
                {
                    MessageBoxUtil.Show(tree.FindForm(), ErrorStrings.ReportNotFound, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                }
            }
        }
    }
}
