using System.Windows.Forms;

using SyveTia.Common.CommandManager;
using SyveTia.Publisher.UserInterface;
using SyveTia.Publisher.UserInterface.Dialogs;
using SyveTia.Publish.UserInterface.Dialogs;

namespace SyveTia.Publisher.Commands
{
    /// <summary>
    /// This command class handles the getting of settings for a tool.
    /// </summary>
    internal class ConfigureToolsCommand : ICommandInvoker
    {
        #region Constructors
        /// <summary>
        /// The window is kept so the dialog can be owned by it and can fill in tool paths, and its
        /// toolbar is disabled while the dialog is open; passing null makes Execute fail when it
        /// reaches the toolbar.
        /// </summary>
        public ConfigureToolsCommand(ProjectWindow projectWindow)
        {
            // NOTE: The new constructor using a ProjectWindow as a constructor argument is so
            // that when this dialog is opened from the Project Settings->
            // Output/Preview/Publish Options, via Edit Tools mode and Add Tool mode, the
            // correct tool path can be filled into the editing text box.
            mProjectWindow = projectWindow;
        }
        #endregion

        #region ICommandInvoker Members
        /// <summary>
        /// Gets the commands Keys which are handled by this class.
        /// </summary>
        public string[] Commands
        {
            get { return m_Commands; }
        }

        /// <summary>
        /// Determines the status of the key.
        /// </summary>
        /// <param name="eventArgs"></param>
        public void GetCommandStatus(CommandStatusEventArgs eventArgs)
        {
            // Always enabled, whatever key is asked about.
            eventArgs.Enabled = true;
        }

        /// <summary>
        /// Executes any of the keys.
        /// </summary>
        /// <param name="command"></param>
        public void Execute(ICommand command)
        {
            // Open the Editor Preferences dialog and open the Tools tab.
            AppPrefDialog appPrefDialog = new AppPrefDialog() { ProjectWindow = mProjectWindow };
            appPrefDialog.Show(mProjectWindow);
            // Show is modeless and returns at once, so the toolbar is turned off here to stop
            // other commands running while the dialog is up; nothing in this class turns it back
            // on.
            mProjectWindow.ToolbarManager.Enabled = false;     // STOP the toolbar.
            // The tab is chosen after Show so the dialog is already displayed when it switches to
            // the tools tab.
            appPrefDialog.DisplayTab(EditorPrefsTabKey);
        }

        #endregion

        #region Member Data
        /// <summary>
        /// The list of commands keys supported by this command handler
        /// </summary>
        static string[] m_Commands = { ConfigureToolsKey };
        private const string ConfigureToolsKey = "ConfigureTools";
        private const string EditorPrefsTabKey = "EditorPreferencesTab";
        private ProjectWindow mProjectWindow;
        #endregion
    }
}
