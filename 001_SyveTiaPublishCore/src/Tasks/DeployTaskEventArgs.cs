namespace SyveTia.Publish.Core.Tasks
{
    /// <summary>
    /// This class provides event arguments for the DeployTaskList.BeforeDeploy and .AfterDeploy events.
    /// </summary>
    public class DeployTaskEventArgs : System.EventArgs
    {
        private DeployTask mTask;
        private bool mHandled;
        private bool mSuccess;

#region public properties

        /// <summary>
        /// Indicates whether a subscriber of the event has handled the event.
        /// 
        /// Handling an event requires that the deployment task has been at least
        ///  partially performed. For example, handling the AfterDeploy event
        ///  might require that the Deploy has at least been started - setting this 
        ///  property to true will let the original caller know that the initial
        ///  Deploy doesn't need to be executed.
        /// </summary>
        public  bool Handled
        {
            get { return mHandled; }
            set { mHandled = value; }
        }

        /// <summary>
        /// Indicates whether deployment successfully completed.
        /// </summary>
        public  bool Success
        {
            get { return mSuccess; }
            set { mSuccess = value; }
        }

        /// <summary>
        /// Gets the deployment task associated with the event.
        /// </summary>
        public DeployTask Task
        {
            get { return mTask; }
        }

#endregion

        /// <summary>
        /// Create a new DeployTaskEventArgs object.
        /// </summary>
        /// <param name="task">The DeployTask object that the event corresponds to.</param>
        public DeployTaskEventArgs(DeployTask task) : base()
        {
            this.Handled = false;
            // Starts as success and not handled. A subscriber must clear Success to report
            // failure.
            this.Success = true;

            this.mTask = task;
        }

    }// class DeployTaskEventArgs
}// namespace SyveTia.Publish.Core
