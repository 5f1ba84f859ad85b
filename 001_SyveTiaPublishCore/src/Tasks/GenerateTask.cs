/*
 * Runs a generate of one FormatTarget as a project task, either for every document in the project
 * or for a given set. OnRunTask asks the project's TargetManager to build the target and copies
 * any progress alerts into the event's Result. It sets TaskStatus in a finally block, so the
 * status is set even after an exception. PerformClean and SkipReports are plain flags read when
 * the task runs, so set them before it starts.
 */
using System;
using SyveTia.Common.Logging;
using SyveTia.Publish.Core.Project;
using SyveTia.Publish.Core.Project.Documents;
using SyveTia.Publish.Core.Resources;
using SyveTia.Publish.Core.Format;

namespace SyveTia.Publish.Core.Tasks
{
    public class GenerateTask : ProjectTask
    {
        private INodeCollection mDocuments;
        private FormatTarget    mTarget;

        /// <summary>
        /// Run a clean generate?
        /// </summary>
        private bool mPerformClean;

        /// <summary>
        /// Skip reports during generate?
        /// </summary>
        private bool mSkipReports = false;

        private GenerateTaskType mGenerateType;
                
        public FormatTarget Target { get { return mTarget; } }
        
        public override string TaskTitle { get { return Resources.Strings.GenerateInProgress; } }

        public INodeCollection Documents { get { return mDocuments; } }

        public bool PerformClean 
        {
            get { return mPerformClean; }
            set { mPerformClean = value; }
        }

        public bool SkipReports 
        {
            get { return mSkipReports; }
            set { mSkipReports = value; }
        }

        public GenerateTaskType Type { get { return mGenerateType; } }

        public GenerateTask(FormatTarget target) : base(target.Project) 
        {
            // GetAllDocuments(true) supplies the whole project and the type is All; the other
            // constructor takes an explicit set and marks it Documents.
            mDocuments     = target.Project.GroupManager.GetAllDocuments(true);
            mTarget        = target;
            mPerformClean  = false;
            mGenerateType  = GenerateTaskType.All;
        }

        public GenerateTask(FormatTarget target, INodeCollection documents) : base(target.Project)
        {
            mDocuments    = documents;
            mTarget       = target;
            mPerformClean = false;
            mGenerateType = GenerateTaskType.Documents;
        }

        protected override void OnRunTask(ProjecTaskRunEventArgs workEventArgs)
        {
            bool success = true;
            
            try
            {
                // VSP-2307 Generate an empty project (i.e. no selected topics)
                // only if the format trait allows it:

                bool projectHasNoTopics = mTarget.Format != null && mTarget.Format.Capabilities.GenerateEmptyProject;

                // Builds only with at least one document or when the format allows an empty
                // project; otherwise nothing is built and, with no alert or exception, the task
                // still ends as Success.
                if (mDocuments.Count > 0 || projectHasNoTopics)
                {
                    using (var step = workEventArgs.Progress.CreateStep(1))
                    {
                        if (mSkipReports)
                        {
                            workEventArgs.Project.Logger.User.Info(CLIStrings.SkippingReportsByUserRequest);
                        }

                        // A fresh FormatTaskList is passed on each run, along with the clean and
                        // skip-reports flags.
                        workEventArgs.Project.TargetManager.BuildTarget(mPerformClean, mTarget, mDocuments, workEventArgs.Progress, new FormatTaskList(), mSkipReports);
                    }
                }

                if (workEventArgs.Progress.Alerts.Count > 0)
                {
                    workEventArgs.Result = workEventArgs.Progress.AlertsAsString;
                }
            }
            catch (Exception e)
            {
                // An exception replaces any earlier Result with the generate error text, two line
                // breaks and the exception chain, and marks failure.
                workEventArgs.Result = Publish.Core.Resources.Strings.ErrorDuringGenerate + Environment.NewLine + Environment.NewLine +
                    SyveTia.Common.Exceptions.WWException.ExceptionChainToString(e);
                success = false;
            }
            finally
            {
                // Cancel takes priority, so a cancelled run reports Canceled even if the build
                // succeeded or threw.
                workEventArgs.TaskStatus = workEventArgs.Cancel ? ProjectTaskStatus.Canceled : success ? ProjectTaskStatus.Success : ProjectTaskStatus.Failure;
            }
        }

        protected override void OnDispose(bool disposing)
        {
            if (disposing)
            {
                // Drops the document collection reference only on explicit disposal.
                mDocuments = null;
            }

            base.OnDispose(disposing);
        }
    }
}
