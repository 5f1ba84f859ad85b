/*
 * Shows an open-file dialog for project files and passes the chosen path to the GUI project
 * service. The constructor joins the filter strings once into the dialog's Filter. The dialog
 * starts in the last browsed folder stored in GuiPreferences, and after an open that folder is
 * updated to the chosen file's directory.
 */
using System.Text;
using System.Windows.Forms;
using SyveTia.Common;
using SyveTia.Common.CommandManager;
using SyveTia.Publish.UserInterface.Dialogs;

namespace SyveTia.Publish.UserInterface.Commands
{
    public class OpenCommand : ProjectWindowCommand
    {
        private static string[] m_Commands = new string[] { "Open", };

        private string m_Filter;
        private string m_ProjectExtension;

        public OpenCommand(ProjectWindow projectWindow, string projectExtension, params string[] filters)
            : base(projectWindow)
        {
            m_ProjectExtension = projectExtension;
            m_Filter = GetFilterString(filters);
        }

        /// <summary>
        /// Joins the entries with "|" and adds no leading or trailing bar, e.g. {"Projects|*.xml",
        /// "All|*.*"} becomes "Projects|*.xml|All|*.*". Each entry must itself be a
        /// description|pattern pair for the dialog to accept the result.
        /// </summary>
        private string GetFilterString(string[] filters)
        {
            StringBuilder filterString = new StringBuilder();

            foreach (string filter in filters)
            {
                if (filterString.Length > 0)
                {
                    filterString.Append("|");
                }

                filterString.Append(filter);
            }

            return filterString.ToString();
        }

        public void BrowseForProject()
        {
            DialogResult result;
            string projectFile = null;

            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.InitialDirectory = GuiPreferences.LastBrowseForProjectPath;
                dialog.DefaultExt = m_ProjectExtension;
                dialog.Filter = m_Filter;

                result = dialog.ShowDialog(ProjectWindow);

                // The file name is read inside the using block because the dialog is disposed once
                // the block ends.
                if (result != DialogResult.Cancel)
                {
                    projectFile = dialog.FileName;
                }
            }

            if (result != DialogResult.Cancel && projectFile != null)
            {
                SyveTiaContainerApplication.GetService<GuiProjectService>().OpenProject(projectFile);
                // The stored folder changes only after OpenProject returns, so an exception thrown
                // by the open leaves the previous folder in place.
                GuiPreferences.LastBrowseForProjectPath = FileUtil.GetDirectoryName(projectFile);
            }
        }

        #region ICommandInvoker Members
        public override string[] Commands
        {
            get
            {
                return m_Commands;
            }
        }

        public override void GetCommandStatus(CommandStatusEventArgs eventArgs)
        {
            eventArgs.Enabled = true;
        }

        public override void Execute(ICommand command)
        {
            if (command.Key == "Open")
            {
                BrowseForProject();
            }
        }
        #endregion
    }

}
