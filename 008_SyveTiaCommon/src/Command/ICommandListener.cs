namespace SyveTia.Common.Command
{
	/// <summary>
	/// Hands a set of options to a CommandParser and hears of each one that matches.
	/// </summary>
	public interface ICommandListener
	{
		string Description { get; }

		CommandOption[] Options { get; }

		void OptionMatched(CommandOption opt, string arg);
	}
}
