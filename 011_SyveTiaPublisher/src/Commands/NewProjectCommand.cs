using System.Windows.Forms;

using SyveTia.Common.CommandManager;
using SyveTia.Publisher.UserInterface;
using SyveTia.Publisher.UserInterface.Dialogs;

namespace SyveTia.Publisher.Commands
{
    /// <summary>
    /// This command class handles the creation of a new project
    /// </summary>
    internal class NewProjectCommand : ICommandInvoker
    {
        #region Constructors
        /// <summary>
        /// Creates a new instance of the NewProjectCommand class
        /// </summary>
        /// <param name="window">The application window that this 
        /// class will use for create the new project</param>
        public NewProjectCommand(global::SyveTia.Publish.UserInterface.Dialogs.ProjectWindow window)
        {
            mProjectWindow = window;
        }
        #endregion
        #region Methods
        /// <summary>
        /// Creates a new project
        /// </summary>
        public void CreateNewProject()
        {
            NewProjectForm frm = new NewProjectForm(mProjectWindow);
            // Owned by whichever form is active now; if none is active, ActiveForm is null and the
            // form is shown without an owner.
            frm.Show(Form.ActiveForm);
            // Show is modeless, so the toolbar is turned off after the form appears to keep other
            // commands from running while a project is being set up; nothing in this class turns
            // it back on.
            mProjectWindow.ToolbarManager.Enabled = false;     // STOP the toolbar.

        }
        #endregion
        #region ICommandInvoker Members

        /// <summary>
        /// Gets the command keys supplied by this class
        /// </summary>
        public string[] Commands
        {
            get { return m_Commands; }
        }

        /// <summary>
        /// Gets the status of the command
        /// </summary>
        /// <param name="eventArgs"></param>
        public void GetCommandStatus(CommandStatusEventArgs eventArgs)
        {
            // Only the New Project key is set to enabled; for any other key the status is left
            // unchanged.
            if (eventArgs.Key == NewProjectKey)
            {
                eventArgs.Enabled = true;
            }
        }

        /// <summary>
        /// Executes a specified command
        /// </summary>
        /// <param name="command"></param>
        public void Execute(ICommand command)
        {
            if (command.Key == NewProjectKey)
            {
                CreateNewProject();
            }
        }
        #endregion

        #region Member Data
        /// <summary>
        /// The list of command keys supported by this command handler
        /// </summary>
        static string[] m_Commands = { NewProjectKey };
        /// <summary>
        /// The key contains a space and must match the command key exactly, including case.
        /// </summary>
        private const string NewProjectKey = "New Project";
        private SyveTia.Publish.UserInterface.Dialogs.ProjectWindow mProjectWindow;
        #endregion
    }
}
