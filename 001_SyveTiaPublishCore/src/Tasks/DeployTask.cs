using System;
using SyveTia.Publish.Core.Deployment;
using SyveTia.Publish.Core.Project;

namespace SyveTia.Publish.Core.Tasks
{
    /// <summary>
    /// DeployTask runs the deployment provided by the DeployTarget passed in
    /// to the constructor.
    /// </summary>
    public class DeployTask : ProjectTask
    {
        private readonly IDeployTarget mDeployTarget;
        private readonly FormatTarget  mTarget;

        public override string TaskTitle
        {
            get{ return Resources.Strings.DeployingFiles; }
        }
        
        public FormatTarget Target { get { return mTarget; } }

        /// <summary>
        /// Reads target.Project before the fields are set, so a null target throws
        /// NullReferenceException here.
        /// </summary>
        public DeployTask(IDeployTarget deployTarget, FormatTarget target) : base(target.Project)
        {
            mDeployTarget = deployTarget;
            mTarget = target;
        }

        /// <summary>
        /// Cleans the deployment environment.  This typically removes files or
        /// a database that was created during previous deployment operations.
        /// </summary>
        /// <returns><b>true</b> if clean is successful</returns>
        public bool Clean()
        {
            bool success;
            // Runs with a new, separate progress, so Clean's alerts never reach a task's progress
            // dialog.
            using (SyveTia.Common.Logging.IProgress progress = new SyveTia.Common.Logging.Progress())
            {
                success = mDeployTarget.Clean(progress, mTarget);
            }
            return success;
        }


        /// <summary>
        /// See base class overview.
        /// </summary>
        protected override void OnRunTask(ProjecTaskRunEventArgs workEventArgs)
        {
            bool success = false;
            try
            {
                using ( var step = workEventArgs.Progress.CreateStep(1) )
                {
                    success = mDeployTarget.Deploy(workEventArgs.Progress, mTarget);
                }

                // Deployment alerts are not consumable, they get piped back into the progress
                // dialog
                if (workEventArgs.Progress.Alerts.Count > 0)
                {
                    // Alerts take precedence over the generic failure text and are reported even
                    // when deploy succeeds.
                    workEventArgs.Result = workEventArgs.Progress.AlertsAsString;
                }

                if (!success && workEventArgs.Result == null)
                {
                    // There were no alerts, but something failed, so at least give a generic message.
                    workEventArgs.Result = Publish.Core.Resources.ErrorStrings.DeployFailed;
                }
            }
            catch(Exception e)
            {
                // Exceptions are caught and turned into the result, but success stays false, so
                // the task is reported as Failure.
                workEventArgs.Result = SyveTia.Common.Exceptions.WWException.ExceptionChainToString(e);
            }
            finally
            {
                // Cancel is checked first, so a cancelled run reads as Canceled even if it failed
                // or succeeded.
                workEventArgs.TaskStatus = workEventArgs.Cancel ? ProjectTaskStatus.Canceled : success ? ProjectTaskStatus.Success : ProjectTaskStatus.Failure;
            }
        }
    }// class DeployTask
}// namespace SyveTia.Publish.Core
