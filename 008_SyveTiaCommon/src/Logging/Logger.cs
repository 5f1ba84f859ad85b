using System.Collections;

namespace SyveTia.Common.Logging
{
	/// <summary>
	/// Named logger registered in a process-wide table so it can be found by name; it raises
	/// LogEntryAppended for each entry.
	/// </summary>
	public class Logger : DisposableBase, IEventLogger
	{
		private static Hashtable			smLoggers = new Hashtable();

		internal static Logger GetLogger(string loggerName)
		{
			Logger logger = null;

			// A null name throws from Hashtable.ContainsKey rather than returning null.
			if (smLoggers.ContainsKey(loggerName))
			{
				logger = smLoggers[loggerName] as Logger;
			}

			return logger;
		}

		private string mName;
		private Audience mAudienceFilter;

		public Logger(string name, Audience audienceFilter)
		{
			mName = name;
			mAudienceFilter = audienceFilter;

			// When the name is already registered the earlier logger stays; this one is not found
			// by name, yet disposing it removes the name from the table.
			if (smLoggers.ContainsKey(mName) == false)
			{
				smLoggers.Add(mName, this);
			}
		}
	
		private event LogEntryAppendedEventHandler mLogEntryAppended;

		// Used to sync this object
		private readonly object mSyncRoot = new object();

		protected override void OnDispose(bool disposing)
		{
			if (disposing)
			{
				lock (mSyncRoot)
				{
					smLoggers.Remove(mName);
				}
			}
		}

		public string Name
		{
			get
			{
				return mName;
			}
		}

		public Audience AudienceFilter
		{
			get
			{
				lock (mSyncRoot)
				{
					return mAudienceFilter;
				}
			}
			set
			{
				lock (mSyncRoot)
				{
					mAudienceFilter = value;
				}
			}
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

		public AudienceClass User						// Specific to the type of publishing. In SyveTia publishing logs this would normally be a singleton per thread.
		{
			get
			{
				// A new wrapper on each call, bound to this logger rather than to the
				// multi-loggers.
				return new AudienceClass(this, Audience.User);
			}
		}

		public AudienceClass Debug						// Specific to the type of publishing. In SyveTia publishing logs this would normally be a singleton per thread.
		{
			get
			{
				return new AudienceClass(this, Audience.Debug);
			}
		}

		public virtual void	Append(LogEntry logEntry)
		{
			// AudienceFilter is not applied here; every entry goes to every subscriber.
			if (mLogEntryAppended != null)
				mLogEntryAppended.Invoke(logEntry);		// Raise LogEntryAppendedEventHandler event
		}
	}
}
