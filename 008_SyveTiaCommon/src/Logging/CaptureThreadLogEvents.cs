/*
 * Does the same work as CaptureProcessLogEvents, but the name table and the multi-logger are
 * thread-static. A capture therefore subscribes its logger only to entries that are appended on
 * the thread that constructed it, and each thread keeps its own one-subscription-per-name rule.
 */
using System;
using System.Collections;

namespace SyveTia.Common.Logging
{
	public class CaptureThreadLogEvents : DisposableBase
	{
		/// <summary>
		/// Each thread starts with these fields null; the constructor creates them on first use, so
		/// readers such as Log.Append and AudienceClass have to treat null as no capture on this
		/// thread.
		/// </summary>
		[ThreadStatic]
		internal static Hashtable		smLoggerNames;
		[ThreadStatic]
		internal static MultiLogger		smMultiLogger;
		private Logger					mLogger;
		private LogEntryAppendedEventHandler mLogEntryAppended;

		public CaptureThreadLogEvents(Logger logger)
		{
			mLogger = logger;
			mLogEntryAppended = null;

			if (smLoggerNames == null)
			{
				smLoggerNames = new Hashtable();
			}

			if (smMultiLogger == null)
			{
				smMultiLogger = new MultiLogger();
			}

			// Same duplicate-name rule as the process-wide capture, but the check covers only the
			// current thread's table.
			if (smLoggerNames.Contains(mLogger.Name) == false)
			{
				smLoggerNames.Add(mLogger.Name, 1);
				mLogEntryAppended = new LogEntryAppendedEventHandler(logger.Append);
				smMultiLogger.LogEntryAppended += mLogEntryAppended;
			}
		}

		private readonly object mSyncRoot = new object();

		protected override void OnDispose(bool disposing)
		{
			if (disposing)
			{
				lock (mSyncRoot)
				{
					if (mLogEntryAppended != null)
					{
						smLoggerNames.Remove(mLogger.Name);
						smMultiLogger.LogEntryAppended -= mLogEntryAppended;
					}
				}
			}
		}
	}
}
