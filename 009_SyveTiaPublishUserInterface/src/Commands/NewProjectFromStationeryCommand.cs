/*
 * Binds one command key, "New Project" by default, to a modeless form that creates a project from
 * stationery. The second constructor lets the same class be registered under StationeryCommandKey
 * or any other key. GetCommandStatus and Execute answer only that key; any other key leaves the
 * event args untouched and runs nothing.
 */
using System.Windows.Forms;
using SyveTia.Common;
using SyveTia.Common.CommandManager;
using SyveTia.Publish.UserInterface.Dialogs;

namespace SyveTia.Publish.UserInterface.Commands
{
    /// <summary>
    /// Wizard to create a new project from a stationery
    /// </summary>
    public class NewProjectFromStationeryCommand : ICommandInvoker
    {
        public const string DefaultCommandKey = "New Project";
        public const string StationeryCommandKey = "New Project From Stationery";

        #region Fields
        private string[] mCommands;
        private string mCommandKey;
        private ProjectWindow mProjectWindow;
        #endregion

        #region Constructor
        public NewProjectFromStationeryCommand(ProjectWindow window)
            : this(window, DefaultCommandKey)
        {
        }

        public NewProjectFromStationeryCommand(ProjectWindow window, string commandKey)
        {
            mProjectWindow = window;
            mCommandKey = commandKey;
            // Commands returns this one-entry array, so the invoker advertises exactly the key it
            // was built with.
            mCommands = new string[] { commandKey };
        }
        #endregion

        /// <summary>
        /// Displays the new project form to create a new project from a selected stationery
        /// </summary>
        public void CreateNewProject()
        {
            NewProjectFromStationeryForm newProjectFromStationery = new NewProjectFromStationeryForm(mProjectWindow);
            // The form is owned by whichever form is active at that moment, not necessarily the
            // project window. The project window's toolbar stays disabled while the form is open,
            // and nothing in this class enables it again.
            newProjectFromStationery.Show(Form.ActiveForm);
            mProjectWindow.ToolbarManager.Enabled = false;
        }

        #region ICommandInvoker Members

        public string[] Commands
        {
            get
            {
                return mCommands;
            }
        }

        public void GetCommandStatus(CommandStatusEventArgs eventArgs)
        {
            if (eventArgs.Key == mCommandKey)
            {
                eventArgs.Enabled = true;
            }
        }

        public void Execute(ICommand command)
        {
            if (command.Key == mCommandKey)
            {
                CreateNewProject();
            }
        }

        #endregion
    }
}
