/*
 * Writes the engine's log entries and progress updates to a per-target engine.log file, and passes
 * each entry on to the base logger. The constructor creates the log directory, opens the file as
 * UTF-8 and subscribes three handlers to the progress object. OnDispose unsubscribes those same
 * stored delegates and closes the writer. Every write is flushed at once. After disposal the
 * writer is null, so any later Append or progress event would throw.
 */
using SyveTia.Common.Logging;
using SyveTia.Publish.Core.Resources;

namespace SyveTia.Publish.Core.Engine
{
    internal class EngineLog : Logger
    {
        #region Construction
        /// <summary>
        /// Opens engine.log afresh in the target's log directory and follows the progress of the
        /// generation.
        /// </summary>
        public EngineLog(IProgress progress, IEngineTarget engineTarget)
            : base("Engine", Audience.User)
        {
            string logDirectoryPath = engineTarget.ProjectTargetLogDirectoryPath;
            // CreateDirectory succeeds quietly when the directory already exists, so the file can
            // always be opened below.
            System.IO.Directory.CreateDirectory(logDirectoryPath);
            // Passing false for append truncates any earlier engine.log, so each generation starts
            // a fresh file.
            this.mLogStream = new System.IO.StreamWriter(System.IO.Path.Combine(logDirectoryPath, "engine.log"), false, System.Text.Encoding.UTF8);

            this.mProgress = progress;
            // The handlers are kept in fields so that OnDispose removes exactly the delegate
            // instances that were added.
            this.mAbortChangedHandler = new AbortChangedHandler(this.OnAbortChanged);
            this.mPercentageChangedHandler = new PercentageChangedHandler(this.OnPercentageChanged);
            this.mStatusChangedHandler = new StatusChangedHandler(this.OnStatusChanged);
            this.mProgress.AbortChanged += this.mAbortChangedHandler;
            this.mProgress.PercentageChanged += this.mPercentageChangedHandler;
            this.mProgress.StatusChanged += this.mStatusChangedHandler;
        }
        #endregion

        #region Implementation
        protected override void OnDispose(bool disposing)
        {
            base.OnDispose(disposing);

            if (disposing)
            {
                this.mProgress.AbortChanged -= this.mAbortChangedHandler;
                this.mProgress.PercentageChanged -= this.mPercentageChangedHandler;
                this.mProgress.StatusChanged -= this.mStatusChangedHandler;

                if (this.mLogStream != null)
                {
                    this.mLogStream.Close();
                }
            }
            this.mLogStream = null;
        }

        public override void Append(LogEntry logEntry)
        {
            // Null or empty messages are neither written to the file nor passed to the base
            // logger.
            if (!string.IsNullOrEmpty(logEntry.Message))
            {
                // Only Warn, Error and FatalError get a localized prefix and a space. For example,
                // a Warn entry "x" is written as the Messages.Warn text, a space, then "x". Other
                // severities are written bare.
                switch (logEntry.Severity)
                {
                case Severity.Warn:
                    this.mLogStream.Write(Messages.Warn);
                    this.mLogStream.Write(" ");
                    break;
                case Severity.Error:
                    this.mLogStream.Write(Messages.Error);
                    this.mLogStream.Write(" ");
                    break;
                case Severity.FatalError:
                    this.mLogStream.Write(Messages.Fatal);
                    this.mLogStream.Write(" ");
                    break;
                }

                this.mLogStream.WriteLine(logEntry.Message);
                // Flushing after each entry keeps the file current while generation is still
                // running.
                this.mLogStream.Flush();

                base.Append(logEntry);
            }
        }

        private void OnAbortChanged(bool abort)
        {
            // The flag's value is ignored, so a change to either true or false logs the same abort
            // line.
            this.mLogStream.WriteLine(Messages.LogAbort);
            this.mLogStream.Flush();
        }

        /// <summary>
        /// This handler is subscribed but writes nothing, so percentage changes leave no trace in
        /// the file.
        /// </summary>
        private void OnPercentageChanged(double percentage)
        {
        }

        private void OnStatusChanged(System.Collections.IList status)
        {
            // Only the newest status entry, the last in the list, is written; an empty list writes
            // nothing.
            if (status.Count > 0)
            {
                this.mLogStream.WriteLine(status[status.Count - 1]);
                this.mLogStream.Flush();
            }
        }
        #endregion

        #region Data
        private IProgress mProgress;
        private System.IO.StreamWriter mLogStream;
        private AbortChangedHandler mAbortChangedHandler;
        private PercentageChangedHandler mPercentageChangedHandler;
        private StatusChangedHandler mStatusChangedHandler;
        #endregion
    }
}
