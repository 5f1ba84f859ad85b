namespace SyveTia.Common.Logging
{
	/// <summary>
	/// Raised once for each entry a logger receives.
	/// </summary>
	public delegate void LogEntryAppendedEventHandler(LogEntry logEntry);

	/// <summary>
	/// A sink for log entries that hands each entry on to its LogEntryAppended subscribers.
	/// </summary>
	public interface IEventLogger
	{
		void Append(LogEntry logEntry);

		event LogEntryAppendedEventHandler LogEntryAppended;
	}
}
