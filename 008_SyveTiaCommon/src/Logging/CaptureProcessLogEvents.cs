/*
 * Subscribes a Logger to the process-wide multi-logger while this object is alive, so every entry
 * appended there also reaches that logger. A shared table of logger names limits each name to one
 * subscription at a time, and disposing the object removes that subscription.
 */
using System;
using System.Collections;

namespace SyveTia.Common.Logging
{
	public class CaptureProcessLogEvents : DisposableBase
	{
		internal static Hashtable			smLoggerNames = new Hashtable();
		internal static MultiLogger			smMultiLogger = new MultiLogger();
		private Logger						mLogger;
		private LogEntryAppendedEventHandler mLogEntryAppended;

		public CaptureProcessLogEvents(Logger logger)
		{
			mLogger = logger;
			mLogEntryAppended = null;

			// A second capture for a name that is already registered leaves mLogEntryAppended
			// null, so the logger receives nothing twice, and disposing that capture does not
			// remove the first one.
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
