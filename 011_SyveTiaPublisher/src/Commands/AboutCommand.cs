using SyveTia.Common.CommandManager;
using SyveTia.Publisher.UserInterface;
using SyveTia.Publisher.UserInterface.Dialogs;
using SyveTia.Publish.Express.UserInterface.Dialogs;

namespace SyveTia.Publisher.Commands
{
    /// <summary>
    /// This command class handles the display of the About dialog
    /// for the ePublisherDesigner application
    /// </summary>
    internal class AboutCommand : ICommandInvoker
    {
        #region ICommandInvoker Members
        /// <summary>
        /// Gets the commands supported by this class
        /// </summary>
        public string[] Commands
        {
            get { return m_Commands; }
        }

        /// <summary>
        /// This method handles the Getting of the Command button status
        /// </summary>
        /// <param name="eventArgs"></param>
        public void GetCommandStatus(CommandStatusEventArgs eventArgs)
        {
            // Always enabled; there is no state that can make About unavailable.
            eventArgs.Enabled = true;
        }

        /// <summary>
        /// This method handles the Execution of the Command Button
        /// </summary>
        /// <param name="command"></param>
        public void Execute(ICommand command)
        {
            // Only the About key does anything; other keys reaching this handler are ignored.
            if (command.Key == AboutKey)
            {
                // Display the AboutDialog dialog.
                using (AboutBox aboutBox = new AboutBox())
                {
                    // Lets the user close the box by clicking it.
                    aboutBox.AllowClickClose = true;
                    // ShowDialog is modal, so the using block disposes the box only after it has
                    // been closed.
                    aboutBox.ShowDialog();
                }
            }
        }
        #endregion

        #region Member Data
        /// <summary>
        /// The list of command keys supported by this command handler
        /// </summary>
        static string[] m_Commands = { AboutKey };
        private const string AboutKey = "About";
        #endregion
    }
}
