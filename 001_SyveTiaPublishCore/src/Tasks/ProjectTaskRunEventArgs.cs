#region Using directives

using System;

using SyveTia.Publish.Core.Project;
using SyveTia.Common.Logging;

#endregion

namespace SyveTia.Publish.Core.Tasks
{
    /// <summary>
    /// Task Running Argument
    /// 
    /// <see cref="ProjectTask.RunTask"/>
    /// </summary>
    public class ProjecTaskRunEventArgs : ProjectTaskEventArgs
    {
        /// <summary>
        /// A per-instance lock guards Result, Cancel and TaskStatus, which the task thread and
        /// observers may read and write at the same time.
        /// </summary>
        private object SyncObject = new object();
        
        public ProjecTaskRunEventArgs(IProjectTask task, Progress progress) : base(task) 
        {
            m_Project = task.Project;
            m_Progress = progress;
        }

        /// <summary>
        /// <see cref="Progress"/> field.  Use to log progress and alert(s) from running the task
        /// </summary>        
        public Progress Progress
        {
            get{ return m_Progress; }
        }

        public SyveTia.Publish.Core.Project.Project Project
        {
            get
            {
                return m_Project;
            }
        }

        /// <summary>
        /// <see cref="Result"/> field.  Use to put any result from running the task.  For instance, if the task
        /// is validating a link, then the task can place the offending or exceptional link and reason here.
        /// </summary>
        public object Result
        {
            get
            {
                lock( SyncObject )
                {
                    return( m_Result );
                }
            }

            set
            {
                lock(SyncObject)
                {
                   m_Result = value; 
                }
            }
        }
        
        
        public bool Cancel
        {
            get
            {
                lock( SyncObject )
                {
                    return( m_Cancel );
                }
            }
            set
            {
                lock( SyncObject )
                {
                    m_Cancel = value; 
                }
            }
        }

        public ProjectTaskStatus TaskStatus
        {
            get
            {
                lock( SyncObject )
                {
                    return( m_TaskStatus );
                }
            }
            set
            {
                lock( SyncObject )
                {
                    m_TaskStatus = value; 
                }
            }
        }

        private ProjectTaskStatus m_TaskStatus;
        
        private object m_Result;
        
        private bool m_Cancel;
        
        private SyveTia.Publish.Core.Project.Project m_Project;

        private SyveTia.Common.Logging.Progress m_Progress;
    }// class ProjectTaskRunEventArgs
}// namespace SyveTia.Publish.Core
