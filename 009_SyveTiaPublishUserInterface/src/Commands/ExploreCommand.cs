/*
 * Opens the location of files in a file container through FileService's DisplayFileLocation. The
 * command is enabled only when the container is a focused Control with at least one selected item.
 */
using SyveTia.Common.CommandManager;
using SyveTia.Publish.UserInterface.Services;
using System.Windows.Forms;
using SyveTia.Common;

namespace SyveTia.Publish.UserInterface.Commands
{
    public class ExploreCommand : ICommandInvoker
    {
        private static string[] s_Commands = new string[] {"ExploreLocation"};
        IFileContainer m_FileContainer;

        public ExploreCommand(IFileContainer container)
        {
            m_FileContainer = container;
        }

        #region ICommandInvoker Members

        public string[] Commands
        {
            get
            {
                return s_Commands;
            }
        }

        public void GetCommandStatus(CommandStatusEventArgs eventArgs)
        {
            eventArgs.Enabled = false;
            if (m_FileContainer is Control)
            {
                Control control = m_FileContainer as Control;
                eventArgs.Enabled = control.Focused && m_FileContainer.SelectedCount > 0;    
            }
        }

        public void Execute(ICommand command)
        {
            FileService fileService = FileService.Instance;
            // Execute does not recheck focus or selection; it passes DisplayFileLocation to the
            // container's ForEach, which decides which files are visited.
            m_FileContainer.ForEach(fileService.DisplayFileLocation);
        }
        #endregion
    }
}
