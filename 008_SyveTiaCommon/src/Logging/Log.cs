namespace SyveTia.Common.Logging
{
	public class Log
	{
		/// <summary>
		/// These default audiences write to the capture multi-loggers, not to any one named logger.
		/// </summary>
		private static AudienceClass smUser = new AudienceClass(Audience.User);
		private static AudienceClass smDebug = new AudienceClass(Audience.Debug);

		public static AudienceClass User
		{
			get
			{
				return smUser;					// Specific to the type of publishing. In SyveTia publishing logs this would normally be a singleton per thread.
			}
		}

		public static AudienceClass Debug
		{
			get
			{
				return smDebug;					// Specific to the type of publishing. In SyveTia publishing logs this would normally be a singleton per thread.
			}
		}

		public static void Append(LogEntry logEntry)
		{
			CaptureProcessLogEvents.smMultiLogger.Append(logEntry);

			// Null on threads with no CaptureThreadLogEvents, so only process-wide capture sees
			// the entry.
			if (CaptureThreadLogEvents.smMultiLogger != null)
			{
				CaptureThreadLogEvents.smMultiLogger.Append(logEntry);
			}
		}

		public static void Append(string loggerName, LogEntry logEntry)
		{
			Logger logger = Logger.GetLogger(loggerName);
			// An unknown name drops the entry.
			if (logger != null)
			{
				logger.Append(logEntry);
			}
		}
	}
}
