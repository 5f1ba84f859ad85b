/*
 * Queues a deployment of the project window's active target. Deploy looks up the target's deploy
 * setting key in the publisher preferences, and shows an error and stops if no setting is found.
 * It then builds a folder, S3 or custom deploy target depending on the setting's Action. The
 * resulting DeployTask goes onto the project's task queue instead of running here.
 */
using System;

using SyveTia.Common.CommandManager;
using SyveTia.Common.WinUI;
using SyveTia.Publish.Core;
using SyveTia.Publish.Core.Deployment;
using SyveTia.Publish.Core.Project;
using SyveTia.Publish.Core.Resources;
using SyveTia.Publish.Core.Tasks;
using SyveTia.Publish.UserInterface.Controls;
using SyveTia.Publish.UserInterface.Dialogs;
using SyveTia.Publish.UserInterface.Resources;
using SyveTia.Common;

namespace SyveTia.Publish.UserInterface.Commands
{
    /// <summary>
    /// Schedule the deployment of an output Target
    /// </summary>
    internal class DeployCommand : ProjectWindowCommand
    {
        private static string[] m_Commands = new string[] { "Deploy" };

        #region Constructors
        public DeployCommand(ProjectWindow projectWindow)
            : base(projectWindow)
        {
        }
        #endregion
        #region Deployment
        private void Deploy()
        {
            var preferences = SyveTiaContainerApplication.GetService<PublisherPreferences>();

            // Assumes an active target exists; the command is enabled only when ActiveTarget is
            // non-null.
            var target = ProjectWindow.ActiveTarget;

            // Find the deployment settings
            IDeploySetting setting = preferences.DeploySettings[target.DeploySettingKey];

            if (setting == null)
            {
                // If the setting doesn't exist, we cannot deploy
                string message;
                // An empty or null key means no setting was chosen, which gets a different message
                // from a key that names a missing setting.
                if (string.IsNullOrEmpty(target.DeploySettingKey))
                    message = ErrorStrings.DeploySettingNotSpecified;
                else
                    message = ErrorStrings.DeploySettingNotFoundFormat(target.DeploySettingKey);

                MessageBoxUtil.Show(ProjectWindow, message, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return;
            }

            // Create a deployment target
            IDeployTarget deployTarget = null;
            // Only these three Actions produce a deploy target; any other Action leaves
            // deployTarget null, and Deploy returns without queueing anything or showing a
            // message.
            if (setting.Action == FolderDeploySetting.ACTION)
            {
                var folderSetting = setting as FolderDeploySetting;

                // A setting with the folder Action that is not a FolderDeploySetting is built from
                // its raw Configuration, without the target's deploy scope.
                if (folderSetting != null)
                    deployTarget = new FolderDeployTarget(folderSetting, target.DeployScope);
                else
                    deployTarget = new FolderDeployTarget(setting.Configuration);
            }
            else if (setting.Action == S3DeploySetting.ACTION)
            {
                var s3Setting = setting as S3DeploySetting;
                // There is no fallback here: an S3 Action on any other setting type leaves
                // deployTarget null, so nothing is queued.
                if (s3Setting != null)
                {
                    deployTarget = new S3DeployTarget(s3Setting, target.DeployScope);
                }
            }
            else if (setting.Action == target.Format.Capabilities.DeploymentActionID)
            {
                // It is a custom deployment
                deployTarget = new CustomDeployTarget(setting.Configuration);
            }

            // make sure we have a deployment target
            if (deployTarget != null)
            {
                // Just queue the task
                DeployTask task = new DeployTask(deployTarget, target);
                this.Project.TaskQueue.QueueTask(task);
            }
        }
        #endregion

        #region ICommandInvoker Implementation

        public override string[] Commands
        {
            get
            {
                return m_Commands;
            }
        }

        public override void GetCommandStatus(CommandStatusEventArgs eventArgs)
        {
            // Enabled depends only on an active target, not on whether its deploy setting exists;
            // that check happens in Deploy.
            eventArgs.Enabled = (ProjectWindow.ActiveTarget != null);
        }

        public override void Execute(ICommand command)
        {
            if (command.Key == "Deploy")
            {
                Deploy();
            }
        }

        #endregion
    }
}
