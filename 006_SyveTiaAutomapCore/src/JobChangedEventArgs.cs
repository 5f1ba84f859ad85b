/*
 * Event data for a job that was added, deleted or renamed. The two-name constructor always
 * produces Renamed, while the other constructor leaves OldName empty.
 */
using System;

namespace SyveTia.Automap.Core
{
	public class JobChangedEventArgs : EventArgs
	{
		public enum JobAction
		{
			Added,
			Deleted,
			Renamed,
		}

		// Variables
		private string mJobName = string.Empty;
		private string mOldJobName = string.Empty;
		private JobAction mAction;

		public string Name
		{
			get { return this.mJobName; }
		}

		public string OldName
		{
			get { return this.mOldJobName;  }
		}

		public JobAction Action
		{
			get { return this.mAction; }
		}

		public JobChangedEventArgs(string jobName, JobAction action)
		{
			this.mJobName = jobName;
			this.mAction = action;
		}
		
		public JobChangedEventArgs(string oldName, string newName)
		{
			this.mJobName = newName;
			this.mOldJobName = oldName;
			this.mAction = JobAction.Renamed;
		}
	}
}
