/*
 * Event data carrying a JobInfo and its name. The name is copied at construction, so a later
 * rename does not change Name.
 */
using System;

using SyveTia.Common;

namespace SyveTia.Automap.Core
{
	public class JobInfoChangedEventArgs : EventArgs
	{
		private string mJobName;
		private JobInfo mJobInfo;

		public string Name
		{
			get { return this.mJobName; }
		}

		public JobInfo Info
		{
			get { return this.mJobInfo; }
		}

		public JobInfoChangedEventArgs(JobInfo info)
		{
			mJobName = info.Name;
			mJobInfo = info;
		}
	}
}
