/*
 * Turns a message into a LogEntry that carries a fixed audience and a chosen severity, then passes
 * it to a logger. If an instance was built with a logger, its entries go only to that logger. If
 * it was built without one, its entries go to both the process-wide multi-logger and the current
 * thread's multi-logger. The overloads that take a logger name look up a registered Logger by that
 * name instead, and a null target drops the entry without any error.
 */
namespace SyveTia.Common.Logging
{
	public class AudienceClass
	{
		private IEventLogger	mEventLogger;
		private Audience		mAudience;

		internal AudienceClass(IEventLogger eventLogger, Audience audience)
		{
			mEventLogger = eventLogger;
			mAudience = audience;
		}

		/// <summary>
		/// The static Log.User and Log.Debug use this constructor; leaving the logger null makes
		/// Append send each entry to both shared multi-loggers.
		/// </summary>
		internal AudienceClass(Audience audience)
		{
			mEventLogger = null;
			mAudience = audience;
		}

		private void Append(IEventLogger eventLogger, Audience audience, Severity severity, string message)
		{
			if (eventLogger != null)
			{
				eventLogger.Append(new LogEntry(audience, severity, message));
			}
		}

		/// <summary>
		/// On a thread where no CaptureThreadLogEvents has been created, the thread-static
		/// multi-logger is still null, so only the process-wide one receives the entry.
		/// </summary>
		private void Append(Audience audience, Severity severity, string message)
		{
			if (mEventLogger != null)
			{
				Append(mEventLogger, audience, severity, message);
			}
			else
			{
				// log to both the multi-threaded and single-threaded loggers
				Append((IEventLogger)CaptureProcessLogEvents.smMultiLogger, audience, severity, message);
				Append((IEventLogger)CaptureThreadLogEvents.smMultiLogger, audience, severity, message);
			}
		}

		/// <summary>
		/// This route ignores mEventLogger; a name that is not registered makes GetLogger return
		/// null, and the entry is dropped.
		/// </summary>
		private void Append(string loggerName, Audience audience, Severity severity, string message)
		{
			Append((IEventLogger)Logger.GetLogger(loggerName), audience, severity, message);
		}

		public void Info(string message)
		{
			Append(mAudience, Severity.Info, message);
		}

		public void Warn(string message)
		{
			Append(mAudience, Severity.Warn, message);
		}

		public void Error(string message)
		{
			Append(mAudience, Severity.Error, message);
		}

		public void Fatal(string message)
		{
			Append(mAudience, Severity.Fatal, message);
		}

		public void Info(string loggerName, string message)
		{
			Append(loggerName, mAudience, Severity.Info, message);
		}

		public void Warn(string loggerName, string message)
		{
			Append(loggerName, mAudience, Severity.Warn, message);
		}

		public void Error(string loggerName, string message)
		{
			Append(loggerName, mAudience, Severity.Error, message);
		}

		public void Fatal(string loggerName, string message)
		{
			Append(loggerName, mAudience, Severity.Fatal, message);
		}
	}
}
