using System;
using SyveTia.Common.CommandManager;
using System.Windows.Forms;
using SyveTia.Publish.UserInterface.Dialogs;

namespace SyveTia.Publish.Express.Commands
{
    /// <summary>
    /// Displays a dialog in a modal fashion.
    /// </summary>
    public class DisplayDialogCommand : ICommandInvoker
    {
        private Type m_FormType;
        private string[] m_Commands;
        private ProjectWindow m_ProjectWindow;

        /// <summary>
        /// Initializes a new instance of <see cref="SyveTia.Publish.Express.Commands.DisplayDialogCommand"/>
        /// </summary>
        /// <param name="formType">The <see cref="System.Type"/> of the <see cref="System.Windows.Forms.Form"/> that
        /// should be displayed when the command is executed.</param> 
        /// <param name="command">The command to handle</param>
        public DisplayDialogCommand(Type formType, string command)
        {
            // The check is strict: a type equal to Form itself fails IsSubclassOf and is rejected,
            // as is any non-form type; a null formType throws here before this check.
            if (formType.IsSubclassOf(typeof(Form)) == false)
            {
                throw new ArgumentException("Type needs to be subclass of System.Windows.Form", "formType");
            }

            m_FormType = formType;
            // One instance handles exactly one command string; Commands always holds a single
            // element.
            m_Commands = new string[] { command };
        }

        /// <summary>
        /// Initializes a new instance of <see cref="SyveTia.Publish.Express.Commands.DisplayDialogCommand"/>
        /// </summary>
        /// <param name="formType">The <see cref="System.Type"/> of the <see cref="System.Windows.Forms.Form"/> that
        /// should be displayed when the command is executed.</param>
        /// <param name="command">The command to handle</param>
        /// <param name="projectWindow">The current <see cref="SyveTia.Publish.UserInterface.Dialogs.ProjectWindow"/> of the application</param>
        public DisplayDialogCommand(Type formType, string command, ProjectWindow projectWindow): this(formType, command)
        {
            // Only this constructor sets the project window, and the preferences branch of Execute
            // dereferences it, so that dialog must be registered through this overload.
            m_ProjectWindow = projectWindow;
        }

        /// <summary>
        /// The commands that will be handled by this command
        /// </summary>
        public string[] Commands
        {
            get { return m_Commands; }
        }

        /// <summary>
        /// Determines the current status of the command.  Used by the owning
        /// <see cref="SyveTia.Common.CommandManager.CommandManager"/> to change
        /// the enabled/disabled state of a menu item.
        /// </summary>
        /// <param name="eventArgs"><see cref="SyveTia.Common.CommandManager.CommandStatusEventArgs"/></param>
        public void GetCommandStatus(CommandStatusEventArgs eventArgs)
        {
            // The command is never disabled; the menu item stays enabled regardless of application
            // state.
            eventArgs.Enabled = true;
        }

        /// <summary>
        /// Executes the command.  The method creates an instance of <see cref="Type"/> and
        /// shows it as a modal dialog.
        /// </summary>
        /// <param name="command"><see cref="SyveTia.Common.CommandManager.ICommand"/></param>
        public void Execute(ICommand command)
        {
            Form dlg = null;
            try
            {
                dlg = Activator.CreateInstance(m_FormType) as Form;
                // Work around for showing ApplicationPreferencesDialog and Customization Dialog as non modal window
                if (dlg.GetType().BaseType == typeof(ApplicationPreferencesDialog))
                {
                    dlg.Show(m_ProjectWindow);
                    ((ApplicationPreferencesDialog)dlg).ProjectWindow = m_ProjectWindow;
                    // The toolbar is disabled here; the non-modal preferences dialog is left to
                    // re-enable it.
                    m_ProjectWindow.ToolbarManager.Enabled = false;
                }
                else
                {
                    dlg.ShowDialog(Form.ActiveForm);
                }

            }
            finally
            {
                // The non-modal dialog is still open after Show returns, so it must not be
                // disposed here; the same base-type test as above keeps the two branches in step.
                if ((dlg != null) && dlg.GetType().BaseType != typeof(ApplicationPreferencesDialog))
                    dlg.Dispose();
            }
        }
    }
}
