/*
 * An immutable record of one log message with its audience and severity, passed from AudienceClass
 * and Log to loggers and then on to LogEntryAppended handlers.
 */
using System;

namespace SyveTia.Common.Logging
{
	public class LogEntry : ICloneable
	{
		private Audience	mAudience;		// Audience
		private Severity	mSeverity;		// Severity (Info, Warning, Error or Fatal)
		private string		mMessage;		// Message

		public LogEntry(Audience audience, Severity severity, string message)
		{
			mAudience = audience;
			mSeverity = severity;
			mMessage = message;
		}

		public Audience Audience
		{
			get
			{
				return mAudience;
			}
		}

		public Severity Severity
		{
			get
			{
				return mSeverity;
			}
		}

		public string Message
		{
			get
			{
				return mMessage;
			}
		}

		/// <summary>
		/// Builds a new entry from the three getters; because strings are immutable, sharing the
		/// message reference is enough.
		/// </summary>
		public object Clone()
		{
			return new LogEntry(this.Audience, this.Severity, this.Message);
		}
	}
}
