namespace SyveTia.Common.Logging
{
	/// <summary>
	/// Who a log entry is meant for. UserInfo is the user audience under the name the command
	/// line uses for its filter.
	/// </summary>
	public enum Audience
	{
		User,
		Debug,
		UserInfo = User,
		External,
		Internal
	}

	/// <summary>
	/// How serious a log entry is. Warning, Message and FatalError are the names some callers use
	/// for Warn, Info and Fatal.
	/// </summary>
	public enum Severity
	{
		Info,
		Warn,
		Error,
		Fatal,
		Message = Info,
		Warning = Warn,
		FatalError = Fatal
	}
}
