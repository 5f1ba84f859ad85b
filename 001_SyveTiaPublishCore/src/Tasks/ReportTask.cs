/*
 * Builds a format target's reports as a project task by overriding the run step of ProjectTask.
 * The constructors fix the target, the documents to build (all project documents unless given) and
 * the format tasks to run. The run step passes these, together with the task's progress, to the
 * target manager's BuildTarget. Alerts or an exception chain become the task result, and the final
 * status is Cancel, Success or Failed.
 */
using System;
using System.Security.Permissions;

using SyveTia.Common;
using SyveTia.Common.Exceptions;
using SyveTia.Common.Logging;

using SyveTia.Publish.Core.Resources;
using SyveTia.Publish.Core.Format;
using SyveTia.Publish.Core.Project;
using SyveTia.Publish.Core.Project.Documents;

namespace SyveTia.Publish.Core.Tasks {
    /// <summary>
    /// Allows the background generation of a report.
    /// </summary>
    public class ReportTask : ProjectTask
    {
        private FormatTaskList mTaskList = new FormatTaskList();
        private INodeCollection mDocuments;
        private FormatTarget mTarget;

        public override string TaskTitle
        {
            get{ return Strings.RunningReports; }
        }

        public INodeCollection Documents
        {
            get { return mDocuments; }
        }
        public IFormatTaskList TaskList
        {
            get { return mTaskList; }
        }

        /// <summary>
        /// Takes the tasks of the format's task group keyed "reports" and every document from the
        /// project's group manager.
        /// </summary>
        public ReportTask(FormatTarget target) : base(target.Project)
        {
            mDocuments = target.Project.GroupManager.GetAllDocuments(true);
            mTarget = target;
            mTaskList.AddRange(target.Format.TaskGroups["reports"].Tasks);
        }
        public ReportTask(FormatTarget target, IFormatTaskList tasks) : base(target.Project)
        {
            mDocuments = target.Project.GroupManager.GetAllDocuments(true);
            mTarget = target;
            mTaskList.AddRange(tasks);
        }
        public ReportTask(FormatTarget target, INodeCollection documents, IFormatTaskList tasks) : base(target.Project)
        {
            mDocuments = documents;
            mTaskList.AddRange(tasks);
            mTarget = target;
        }

        #region OnRunTask
        /// <summary>
        /// Replaces the base run step, so RunTask subscribers are not called. A cancel request
        /// outranks the outcome: a cancelled run reports Cancel even if the build threw.
        /// </summary>
        protected override void OnRunTask(ProjecTaskRunEventArgs workEventArgs)
        {
            bool success = true;
            try {
                using (IProgressStep step1 = workEventArgs.Progress.CreateStep(1)) {
                    step1.Status = Strings.GenerateInProgress;
                    workEventArgs.Project.TargetManager.BuildTarget(false, mTarget, mDocuments, workEventArgs.Progress, mTaskList);
                }
                // A build that finishes with alerts still reports Success; the alerts text becomes
                // the result.
                if (workEventArgs.Progress.Alerts.Count > 0) {
                    workEventArgs.Result = workEventArgs.Progress.AlertsAsString;
                }
            } catch (Exception exc) {
                workEventArgs.Result = WWException.ExceptionChainToString(exc);
                success = false;
            } finally {
                if (workEventArgs.Cancel) {
                    workEventArgs.TaskStatus = ProjectTaskStatus.Cancel;
                } else {
                    workEventArgs.TaskStatus = (true == success ? ProjectTaskStatus.Success : ProjectTaskStatus.Failed);
                }
            }
        }
        #endregion OnRunTask

        /// <summary>
        /// Drops the document reference, then lets the base dispose the progress object.
        /// </summary>
        protected override void OnDispose(bool disposing)
        {
            if (disposing) {
                mDocuments = null;
            }
            base.OnDispose(disposing);
        }
    }
}
