/*
 * Saves the open project, asks for a destination path and whether to include documents, builds a
 * new project from the current one inside a progress dialog, and then offers to open it. The
 * sequence stops at the first failed save, cancelled dialog, or cancelled or failed creation.
 * Document configurations are checked on the source before creation, so the user can be told
 * afterwards that they were not carried over. The command is enabled only when the application is
 * licensed and a project is open that is not already an express project by file extension.
 */
using System;
using System.Windows.Forms;
using SyveTia.Common;
using SyveTia.Common.CommandManager;
using SyveTia.Common.Logging;
using SyveTia.Common.WinUI;
using SyveTia.License;
using SyveTia.Publish.Core.Project;
using SyveTia.Publish.UserInterface.Dialogs;
using SyveTia.Publish.UserInterface.Resources;

namespace SyveTia.Publish.UserInterface.Commands
{
    /// <summary>
    /// Saves the currently linked project as an Express Project.
    /// </summary>
    internal class SaveAsExpressProjectCommand : ProjectWindowCommand
    {
        private static readonly string[] m_Commands = new string[] { "Save as Express Project", };

        public SaveAsExpressProjectCommand(ProjectWindow window) : base(window) { }

        #region ICommandInvoker Members

        public override string[] Commands
        {
            get { return m_Commands; }
        }


        public override void GetCommandStatus(CommandStatusEventArgs eventArgs)
        {
            ISyveTiaLicensedApplication licenseManager = SyveTiaContainerApplication.GetService<ISyveTiaLicensedApplication>();
            eventArgs.Enabled = licenseManager.Licensed && Project != null && !IsExpressProject();
        }

        private bool IsExpressProject()
        {
            // The comparison ignores case, so an extension that differs from
            // ExpressProjectExtension only in letter case still counts as express.
            return Project != null && string.Compare(System.IO.Path.GetExtension(Project.Path), Project.ExpressProjectExtension, StringComparison.OrdinalIgnoreCase) == 0;
        }

        public override void Execute(ICommand command)
        {
            SaveAsExpressProject();
        }

        #endregion

        private void SaveAsExpressProject()
        {
            // Saving the Linked Project first prevents numerous potential problems, such as the destination
            // project path already being the source project.
            if (!SaveLinkedProject())
            {
                return;
            }

            string projectPath;
            bool includeDocuments;

            // The dialog's values are copied out before the dialog is disposed at the end of the
            // using block.
            using (SaveAsExpressProjectDialog form = new SaveAsExpressProjectDialog(Project))
            {
                if (form.ShowDialog(ProjectWindow) != DialogResult.OK)
                {
                    return;
                }

                projectPath = form.ProjectPath;
                includeDocuments = form.IncludeDocuments;
            }

            // Read from the source project before creation; the result only decides whether the
            // information message appears after a successful creation.
            bool hasDocumentConfigs = HasDocumentConfigurations(Project);

            if (!CreateExpressProject(projectPath, includeDocuments))
            {
                return;
            }

            if (hasDocumentConfigs)
            {
                MessageBoxUtil.Show(ProjectWindow, Strings.SaveAsExpressProjectDocumentOverridesDropped, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

            OfferToOpen(projectPath);
        }

        private bool SaveLinkedProject()
        {
            // Any exception from Save is shown to the user and turned into false, which ends
            // SaveAsExpressProject before the destination dialog opens.
            bool success = false;

            try
            {
                Project.Save();
                success = true;
            }
            catch (Exception e)
            {
                MessageBoxUtil.Show(ProjectWindow, e.Message, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return success;
        }

        private bool CreateExpressProject(string projectPath, bool includeDocuments)
        {
            ProjectManager pm = SyveTiaContainerApplication.GetService<ProjectManager>();
            Project expressProject = null;

            using (ProgressDialog progressDialog = new ProgressDialog())
            {
                progressDialog.Text = Strings.SaveAsExpressProjectCreating;
                // The callback runs under the progress dialog and sets expressProject through the
                // closure; if NewProject returns null it stays null, and the method later returns
                // false.
                progressDialog.Callback += delegate(IProgress progress)
                {
                    expressProject = pm.NewProject(Project.Path, projectPath, progress, false);

                    if (expressProject == null)
                    {
                        return;
                    }

                    try
                    {
                        // Groups and merge settings are copied only when documents were requested.
                        if (includeDocuments)
                        {
                            expressProject.GroupManager.CopyGroupsFrom(Project.GroupManager);
                            expressProject.TargetManager.CopyMergeSettingsFrom(Project.TargetManager);
                        }

                        expressProject.Save();
                    }
                    finally
                    {
                        // Close runs in finally, so the new project is released even if copying or
                        // saving throws; the open prompt afterwards loads it again by path.
                        expressProject.Close();
                    }
                };

                DialogResult result = progressDialog.ShowDialog(ProjectWindow);
                if (result == DialogResult.Cancel)
                {
                    return false;
                }

                // An error reported by the progress dialog returns false.
                // OperationCanceledException is treated as a quiet cancel; any other error is
                // shown as the creation error text, a blank line, then the exception message.
                if (progressDialog.Error is Exception)
                {
                    Exception e = progressDialog.Error as Exception;
                    if (!(e is OperationCanceledException))
                    {
                        string message = string.Format("{0}{1}{2}", ErrorsAndAlerts.ErrorCreatingProject, Environment.NewLine + Environment.NewLine, e.Message);
                        MessageBoxUtil.Show(ProjectWindow, message, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }

                    return false;
                }
            }

            // Reaching this line means there was no cancel and no error, so the result depends
            // only on whether NewProject produced a project.
            return expressProject != null;
        }

        private void OfferToOpen(string projectPath)
        {
            string message = Strings.SaveAsExpressProjectOpenPromptFormat(projectPath);
            DialogResult offerToOpenResult = MessageBoxUtil.Show(ProjectWindow, message, MessageBoxButtons.YesNo, MessageBoxIcon.Question);

            if (offerToOpenResult != DialogResult.Yes)
            {
                return;
            }

            SyveTiaContainerApplication.GetService<GuiProjectService>().OpenProject(projectPath);
        }

        /// <summary>
        /// True if the global target or any format target holds at least one document
        /// configuration; a null project gives false.
        /// </summary>
        private static bool HasDocumentConfigurations(Project project)
        {
            if (project == null)
            {
                return false;
            }

            if (project.TargetManager.GlobalTarget.DocumentConfigurations.Count > 0)
            {
                return true;
            }

            foreach (FormatTarget target in project.TargetManager.FormatTargets)
            {
                if (target.DocumentConfigurations.Count > 0)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
