/*
 * Closes the loaded project, both on the "Close Project" command and when the project window
 * itself is closing. Both paths go through CloseProject. It refuses while any open PreviewControl
 * is generating, asks about unsaved changes, saves on Yes, and closes the project unless the
 * result is Cancel. The window's Closing handler turns a Cancel result into cancelling the window
 * close, so the window stays open if the user backs out or the save fails.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using SyveTia.Common;
using SyveTia.Common.CommandManager;
using SyveTia.Common.WinUI;
using SyveTia.Publish.UserInterface.Controls;
using SyveTia.Publish.UserInterface.Dialogs;
using SyveTia.Publish.UserInterface.Resources;

namespace SyveTia.Publish.UserInterface.Commands
{
	internal class CloseProjectCommand : ProjectWindowCommand
	{
		private static string[] m_Commands = new string[] { "Close Project" };
        #region Constructors
        public CloseProjectCommand(ProjectWindow projectWindow) : base(projectWindow)
		{
			// Hooking the window's Closing event means the save prompt also runs when the whole
			// window closes, not only on the menu command.
			projectWindow.Closing += new CancelEventHandler(ProjectWindow_Closing);			
		}
		#endregion
		#region CloseProject Command Execute
		private bool IsPreviewInProgress()
		{
			// True when any open document is a PreviewControl whose Generating flag is set; Find
			// returns null when none matches.
			return ProjectWindow.Documents.Find (
				delegate(IDocumentUI docUI) 
				{
					return (docUI is PreviewControl) && ((docUI as PreviewControl).Generating);
				}) != null;
		}

        private DialogResult CloseProject()
        {
            // Don't allow closing the project while a preview is being generated
            if (IsPreviewInProgress())
            {
                MessageBoxUtil.Show(ProjectWindow, ErrorsAndAlerts.CloseProjPreview,
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return DialogResult.Cancel;
            }

            //Prompt to ask whether we need to save the project
            var project = ProjectWindow.Project;
            if (project == null)
            {
                return DialogResult.OK;
            }

            DialogResult result;
            // Result mapping: No leaves DialogResult.No, and the project closes without saving.
            // Yes becomes OK if the save succeeds and Cancel if it fails. Cancel stays Cancel, and
            // nothing closes.
            if (project.Dirty)
            {
                result = MessageBoxUtil.Show(ProjectWindow, ErrorsAndAlerts.UnsavedChanges,
                                                                MessageBoxButtons.YesNoCancel,
                                                                MessageBoxIcon.Question);
                if (result == DialogResult.Yes)
                {
                    result = (SaveProject() ? DialogResult.OK : DialogResult.Cancel);
                }
            }
            else
            {
                result = DialogResult.OK;
            }

            // close the project if we didn't cancel
            if (result != DialogResult.Cancel)
            {
                project.Close();
            }
            return result;
        }

		private bool SaveProject()
		{
			// Returns false both when there is no project and when Save throws; the exception's
			// message is shown to the user instead of propagating.
			bool projectSaved = false;
            try
            {
                if (ProjectWindow.Project != null)
                {
                    ProjectWindow.Project.Save();
                    projectSaved = true;
                }
            }
            catch (Exception ex)
			{
                MessageBoxUtil.Show(ProjectWindow, ex.Message, MessageBoxButtons.OK, MessageBoxIcon.Error);				
			}

			return projectSaved;
		}
		#endregion

		private void ProjectWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			e.Cancel = (this.CloseProject() == DialogResult.Cancel);
		}

		public override string[] Commands
		{
			get
			{
				return m_Commands;
			}
		}

		public override void GetCommandStatus(CommandStatusEventArgs eventArgs)
		{
			bool projectLoaded = (Project != null);
			// A busy task queue disables the command, so the project cannot be closed from the
			// menu while queued work is pending.
			bool closing = projectLoaded && Project.TaskQueue.Busy;

            if (eventArgs.Key == "Close Project")
			{
				eventArgs.Enabled = projectLoaded && !closing;
			}
		}

		public override void Execute(ICommand command)
		{
			if (command.Key == "Close Project")
			{
				CloseProject();
			}
		}
	}
}
