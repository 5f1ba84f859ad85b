using System;
using System.Windows.Forms;

using SyveTia.Common.Util;
using SyveTia.Publish.Core.Resources;

namespace SyveTia.Automap.Core
{
    /// <summary>
    /// Writes the standard header and summary blocks around a job's log output.
    /// </summary>
    public sealed class JobLogFraming
    {
        /// <summary>
        /// Gives output such as "3:07:45 PM, 2024-01-31".
        /// </summary>
        private const string DateTimeFormat = "h:mm:ss tt, yyyy-MM-dd";

        private readonly string mKindLabel;
        private readonly string mJobName;
        private readonly DateTime mStarted;

        private JobLogFraming(string kindLabel, string jobName)
        {
            mKindLabel = kindLabel;
            mJobName = jobName;
            mStarted = DateTime.Now;
        }

        /// <summary>
        /// Emits the job-started line followed by the running-product/version line.
        /// </summary>
        public static JobLogFraming Begin(Action<string> writeLine, string kindLabel, string jobName)
        {
            JobLogFraming framing = new JobLogFraming(kindLabel, jobName);
            writeLine(string.Format("{0} job '{1}' started at {2}.", kindLabel, jobName, framing.mStarted.ToString(DateTimeFormat)));
            writeLine(Messages.RunningProductVersionFormat(Application.ProductName, VersionUtil.DisplayVersion(Application.ProductVersion)));
            return framing;
        }

        /// <summary>
        /// Emits the job-finished line followed by the total elapsed time, and the optional
        /// summary (skipped when null or empty).
        /// </summary>
        public void End(Action<string> writeLine, string summary)
        {
            DateTime finished = DateTime.Now;
            TimeSpan duration = finished - mStarted;
            writeLine(string.Format("{0} job '{1}' finished at {2}.", mKindLabel, mJobName, finished.ToString(DateTimeFormat)));
            // Hours come from TotalHours, so long runs go past 24 rather than wrapping. For
            // example, 26.5 hours is shown as 26:30:00.
            writeLine(Strings.TotalTimeFormat(string.Format("{0:D2}:{1:D2}:{2:D2}", Convert.ToInt32(Math.Floor(duration.TotalHours)), duration.Minutes, duration.Seconds)));
            if (!string.IsNullOrEmpty(summary))
            {
                writeLine(summary);
            }
        }
    }
}
