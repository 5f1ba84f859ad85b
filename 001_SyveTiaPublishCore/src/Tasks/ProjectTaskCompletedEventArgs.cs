using System.Security.Permissions;

namespace SyveTia.Publish.Core.Tasks {
    /// <summary>
    /// Event Args used to report on whether a ProjectTask has finished processing.
    /// </summary>
    public class ProjectTaskCompletedEventArgs : ProjectTaskEventArgs
    {
        private ProjectTaskStatus m_TaskStatus;
        private object m_Result;
        
        public object Result
        {
            get{ return m_Result; }
        }
        public ProjectTaskStatus TaskStatus
        {
            get{ return m_TaskStatus; }
        }

        /// <summary>
        /// Captures status and result by value when raised, so later changes to the task do not
        /// show up here.
        /// </summary>
        public ProjectTaskCompletedEventArgs(IProjectTask task, ProjectTaskStatus status, object result) : base(task)
        {
            m_TaskStatus = status;
            m_Result = result;
        }
    }
}
