/*
 * Abstract base for command invokers tied to one project window. It keeps the window passed to the
 * constructor and exposes that window and its current project. Subclasses supply the key list, the
 * status logic and the execution.
 */
using SyveTia.Common.CommandManager;
using SyveTia.Publish.Core.Project;
using SyveTia.Publish.UserInterface.Dialogs;

namespace SyveTia.Publish.UserInterface.Commands
{
    public abstract class ProjectWindowCommand : ICommandInvoker
    {
        private ProjectWindow m_ProjectWindow;

        #region ICommandInvoker Members

        public abstract string[] Commands
        {
            get;
        }

        public abstract void GetCommandStatus(CommandStatusEventArgs eventArgs);
        public abstract void Execute(ICommand command);

        #endregion

        public ProjectWindow ProjectWindow
        {
            get
            {
                return m_ProjectWindow;
            }
        }

        public Project Project
        {
            get
            {
                // Read through the window on every access, so it always reflects the project the
                // window holds now; subclasses test it for null before using it.
                return m_ProjectWindow.Project;
            }
        }

        public ProjectWindowCommand(ProjectWindow projectWindow)
        {
            m_ProjectWindow = projectWindow;
        }
    }
}
