/*
 * Sorts grid cells by their job's last-run or next-run time, finding each cell's job in the shared
 * job manager through the row's list index.
 */
using System;
using System.Collections;
using SyveTia.Automap.Core;
using Infragistics.Win.UltraWinGrid;

namespace AutomapAdmin.UI
{
	public class DateComparer : IComparer
	{

		JobInfoPropertyID	mProperty;

		public DateComparer(JobInfoPropertyID property)
		{
			this.mProperty = property;
		}

		public int Compare(object x, object y)
		{
			UltraGridCell cellA, cellB;

			cellA = x as UltraGridCell;
			cellB = y as UltraGridCell;
			
			JobManager	jm = JobManager.Manager;

			// The row's list index must match the job's position in the manager's list.
			JobInfo		ja = jm[cellA.Row.ListIndex], 
				jb = jm[cellB.Row.ListIndex];

			DateTime dta, dtb;
			// Any property other than LastRun compares NextRun.
			dta = mProperty == JobInfoPropertyID.LastRun ? ja.LastRun : ja.NextRun;
			dtb = mProperty == JobInfoPropertyID.LastRun ? jb.LastRun : jb.NextRun;
			
			return System.DateTime.Compare(dta, dtb);

		}

	}
}
