/*
 * Forwards each appended entry to every subscribed handler; the capture classes subscribe
 * Logger.Append to it.
 */
namespace SyveTia.Common.Logging
{
	internal class MultiLogger : IEventLogger
	{
		private event LogEntryAppendedEventHandler mLogEntryAppended;

		// Used to sync this object
		private readonly object mSyncRoot = new object();

		public MultiLogger()
		{
		}

		public event LogEntryAppendedEventHandler LogEntryAppended
		{
			add
			{
				lock (mSyncRoot)
				{
					mLogEntryAppended += value;
				}
			}
			remove
			{
				lock (mSyncRoot)
				{
					mLogEntryAppended -= value;
				}
			}
		}

		/// <summary>
		/// Handlers run while mSyncRoot is held, so a subscribe or unsubscribe from another thread
		/// waits until the whole invocation ends.
		/// </summary>
		public void Append(LogEntry logEntry)
		{
			lock (mSyncRoot)
			{
				if (mLogEntryAppended != null)
				{
					mLogEntryAppended.Invoke(logEntry);		// Raise LogEntryAppendedEventHandler event
				}
			}
		}
	}
}
