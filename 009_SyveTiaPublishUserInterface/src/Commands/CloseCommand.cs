/*
 * Closes the project window's active MDI child when the "Close" command runs, and enables that
 * command only while such a child exists.
 */
using SyveTia.Common.CommandManager;
using SyveTia.Publish.UserInterface.Dialogs;
using System.Windows.Forms;

namespace SyveTia.Publish.UserInterface.Commands
{
	public class CloseCommand : ProjectWindowCommand
	{
		private string[] m_Commands = new string[] {"Close"};
		#region Constructors
		public CloseCommand(ProjectWindow window) : base(window)
		{				
		}
		#endregion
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
            if (eventArgs.Key == "Close")
            {
                // Keys other than "Close" leave Enabled untouched, so their status stays whatever
                // the caller set.
                eventArgs.Enabled = ProjectWindow.ActiveMdiChild != null;
            }
		}

		public override void Execute(ICommand command)
		{
			Form currentDocument = ProjectWindow.ActiveMdiChild;
			if (currentDocument!=null)
			{
				currentDocument.Close();
			}
			
		}
		#endregion
	}
}
