/*
 * Handles the "New Project" command by reporting it as enabled and, on execution, opening a
 * non-modal new-project form over the active form while turning off the project window's toolbar.
 */
using System;
using System.Windows.Forms;
using SyveTia.Common.CommandManager;
using SyveTia.Publish.Express.UserInterface.Dialogs;
using SyveTia.Publish.UserInterface.Dialogs;


namespace SyveTia.Publish.Express.Commands
{
	internal class NewProjectCommand : ICommandInvoker
	{
		private const string NewProjectKey = "New Project";
		private ProjectWindow mProjectWindow;

		public NewProjectCommand(ProjectWindow window)
		{
			mProjectWindow = window;
		}

		public void CreateNewProject()
		{
			NewProjectForm form = new NewProjectForm(mProjectWindow);
			// Show returns at once, so the toolbar is disabled while the form stays open.
			form.Show(Form.ActiveForm);

			mProjectWindow.ToolbarManager.Enabled = false;
		}

		#region ICommandInvoker Members

		private static String[] m_Commands = new String[] {"New Project"};
		public string[] Commands
		{
			get{return m_Commands;}
		}

		public void GetCommandStatus(CommandStatusEventArgs eventArgs)
		{
			// Status requests for any other key leave Enabled unchanged.
			if (eventArgs.Key == NewProjectKey)
			{
				eventArgs.Enabled = true;
			}
		}

		public void Execute(ICommand command)
		{
			if (command.Key == NewProjectKey)
			{
				CreateNewProject();
			}
		}

		#endregion
	}
}
