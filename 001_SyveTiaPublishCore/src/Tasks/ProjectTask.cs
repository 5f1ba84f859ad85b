/*
 * Runs a unit of project work on the calling thread and reports on it through three events in a
 * fixed order: BeforeTaskStart, then the run step, then Completed. Run sets the thread's UI
 * culture from the publisher preferences. It then creates one run-arguments object that every
 * handler and Cancel share, and copies the final status back into TaskStatus. Subclasses override
 * OnRunTask to do the work themselves; otherwise RunTask subscribers do it. Progress status and
 * percentage events are forwarded from an internal Progress object that the task owns and
 * disposes.
 */
using System;
using System.Threading;
using System.Globalization;
using System.Security.Permissions;

using SyveTia.Common;
using SyveTia.Common.Logging;

using SyveTia.Publish.Core.Project;
using SyveTia.Publish.Core.Resources;

namespace SyveTia.Publish.Core.Tasks {

    /// <summary>
    /// Base class for a project task that is run in the background.
    /// </summary>
    public class ProjectTask : SyveTia.Common.DisposableBase, IProjectTask
    {
        private bool m_SupportsCancel;
        private SyveTia.Publish.Core.Project.Project m_Project;
        private SyveTia.Common.Logging.Progress m_Progress;
        /// <summary>
        /// Each Run creates this anew, and it stays null before the first Run, which is why Result
        /// and Cancel check it for null.
        /// </summary>
        private ProjecTaskRunEventArgs m_RunEventArgs;
        private ProjectTaskStatus m_TaskStatus;

        public object Result
        {
            // Returns null until Run has started; afterwards it returns whatever the run step
            // stored, such as alert or exception text.
            get
            {
                object result = null;
                if(m_RunEventArgs != null) {
                    result = m_RunEventArgs.Result;
                }
                return result;
            }
        }

        public SyveTia.Publish.Core.Project.Project Project
        {
            get {
                return m_Project;
            }
        }
        public virtual string TaskTitle
        {
            get
            {
                return string.Empty;
            }
        }
        public bool SupportsCancel
        {
            get{
                return m_SupportsCancel;
            }
            set{ 
                m_SupportsCancel = value;
            }
        }

        /// <summary>
        /// Subscriptions are stored on the owned Progress object rather than on this task.
        /// </summary>
        public event StatusChangedHandler StatusChanged
        {
            add { m_Progress.StatusChanged += value; }
            remove { m_Progress.StatusChanged -= value; }
        }
        public event PercentageChangedHandler ProgressChanged
        {
            add { m_Progress.PercentageChanged += value; }
            remove { m_Progress.PercentageChanged -= value; }
        }

        public ProjectTaskStatus TaskStatus
        {
            get{ return m_TaskStatus; }
        }

        protected ProjectTask(SyveTia.Publish.Core.Project.Project project)
        {
            m_Project = project;
            m_Progress = new Progress();
        }

        private event ProjectTaskBeforeStartEventHandler m_BeforeTaskStart;
        private event ProjectTaskRunEventHandler m_TaskRunHandler;
        private event ProjectTaskCompletedEventHandler m_TaskCompleted;
        public event ProjectTaskBeforeStartEventHandler BeforeTaskStart
        {
            add { m_BeforeTaskStart += value; }
            remove { m_BeforeTaskStart -= value; }
        }
        public event ProjectTaskRunEventHandler RunTask
        {
            add { m_TaskRunHandler += value; }
            remove { m_TaskRunHandler -= value; }
        }
        public event ProjectTaskCompletedEventHandler Completed
        {
            add { m_TaskCompleted += value; }
            remove { m_TaskCompleted -= value; }
        }

        protected override void OnDispose(bool disposing)
        {
            if (disposing) {
                if(m_Progress != null) {
                    m_Progress.Dispose();
                }
            }
        }

        /// <summary>
        /// Runs synchronously on the calling thread. A BeforeTaskStart handler can set Cancel to
        /// skip the work, and the status then becomes Cancel. Completed is raised from the finally
        /// block, so it fires even if the run step throws; in that case TaskStatus keeps its
        /// previous value.
        /// </summary>
        public void Run()
        {   // we need to set the UI culture for the thread
            CultureInfo ci = new CultureInfo(SyveTiaContainerApplication.GetService<PublisherPreferences>().Language);
            Thread.CurrentThread.CurrentUICulture = ci;

            // The before-start handlers, the run step and Cancel all share this object, so a
            // cancel request made during the run is visible to the work.
            m_RunEventArgs = new ProjecTaskRunEventArgs(this, m_Progress);
            this.OnBeforeTaskStart();
            try {
                if (!m_RunEventArgs.Cancel) {
                    this.OnRunTask(m_RunEventArgs);
                } else {
                    m_RunEventArgs.TaskStatus = ProjectTaskStatus.Cancel;
                }
                m_TaskStatus = m_RunEventArgs.TaskStatus;
            } finally {
                this.OnTaskCompleted();
            }
        }

        private void OnBeforeTaskStart()
        {
            if (m_BeforeTaskStart != null) {
                // Each handler is called on its own and its exceptions are swallowed, so one
                // failing subscriber neither stops the others nor aborts Run.
                foreach (ProjectTaskBeforeStartEventHandler handler in m_BeforeTaskStart.GetInvocationList()) {
                    try {
                        handler(this, m_RunEventArgs);
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// Default work step: invokes each RunTask subscriber in turn and ignores their exceptions.
        /// An override replaces this and calls no subscribers unless it calls the base method.
        /// </summary>
        protected virtual void OnRunTask(ProjecTaskRunEventArgs runArgs)
        {
            if (m_TaskRunHandler != null) {
                foreach (ProjectTaskRunEventHandler handler in m_TaskRunHandler.GetInvocationList()) {
                    try {
                        handler(runArgs);
                    }
                    catch { }
                }
            }
        }

        private void OnTaskCompleted()
        {
            if (m_TaskCompleted != null) {
                foreach (ProjectTaskCompletedEventHandler handler in m_TaskCompleted.GetInvocationList()) {
                    try
                    {
                        // Each handler gets a new args object carrying the status and result as
                        // they stand on the run arguments at this point.
                        handler(new ProjectTaskCompletedEventArgs(this, m_RunEventArgs.TaskStatus, m_RunEventArgs.Result));
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// Sets the progress abort flag at once, and also sets the Cancel flag once run arguments
        /// exist. If Cancel is called before Run, only the abort flag is set, because Run then
        /// creates fresh run arguments with Cancel unset.
        /// </summary>
        public virtual void Cancel()
        {
            m_Progress.SetAbort(true);
            if (m_RunEventArgs != null) {
                m_RunEventArgs.Cancel = true;
            }
        }
    }

    /// <summary>
    /// Base event arguments that carry the task raising the event.
    /// </summary>
    public class ProjectTaskEventArgs : System.EventArgs
    {
        private IProjectTask m_Task;
        public IProjectTask Task
        {
            get{ return m_Task; }
        }

        public ProjectTaskEventArgs(IProjectTask task)
        {
            m_Task = task;
        }
    }
}
