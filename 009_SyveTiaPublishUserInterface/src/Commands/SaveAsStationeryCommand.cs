/*
 * Shows the save-stationery dialog for the current project as a modeless window owned by the
 * project window, and disables the window's toolbar while the dialog is open. It uses the same
 * enabling rule as saving as an express project: the application is licensed, a project is open,
 * and that project is not an express project by extension.
 */
using SyveTia.Common;
using SyveTia.Common.CommandManager;
using SyveTia.License;
using SyveTia.Publish.Core.Project;
using SyveTia.Publish.UserInterface.Dialogs;

namespace SyveTia.Publish.UserInterface.Commands
{
    internal class SaveAsStationeryCommand : ProjectWindowCommand
    {
        #region Fields
        private static string[] m_Commands = new string[] { "Save as Stationery", };
        #endregion

        #region Constructors
        public SaveAsStationeryCommand(ProjectWindow window) : base(window) { }
        #endregion

        #region Methods
        /// <summary>
        /// Saves the current project as stationery
        /// </summary>
        private void SaveAsStationery()
        {
            SaveStationeryDialog saveStationery = new SaveStationeryDialog(Project, ProjectWindow);
            saveStationery.Show(ProjectWindow);
            // Show returns at once, so the toolbar is disabled just after the dialog appears, and
            // this class never enables it again.
            ProjectWindow.ToolbarManager.Enabled = false;
        }
        #endregion

        #region ICommandInvoker Members

        public override string[] Commands
        {
            get { return m_Commands; }
        }

        public override void GetCommandStatus(CommandStatusEventArgs eventArgs)
        {
            ISyveTiaLicensedApplication licenseManager = SyveTiaContainerApplication.GetService<ISyveTiaLicensedApplication>();
            eventArgs.Enabled = licenseManager.Licensed && Project != null && !IsExpressProject();
        }

        private bool IsExpressProject()
        {
            return Project != null && string.Compare(System.IO.Path.GetExtension(Project.Path), Project.ExpressProjectExtension, System.StringComparison.OrdinalIgnoreCase) == 0;
        }

        public override void Execute(ICommand command)
        {
            SaveAsStationery();
        }

        #endregion
    }
}
