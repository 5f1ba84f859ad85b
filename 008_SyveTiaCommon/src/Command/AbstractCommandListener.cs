namespace SyveTia.Common.Command
{
	/// <summary>
	/// A listener that only lists options; the options themselves record their matches, so
	/// OptionMatched does nothing unless a subclass overrides it.
	/// </summary>
	public abstract class AbstractCommandListener : ICommandListener
	{
		public abstract string Description { get; }

		public abstract CommandOption[] Options { get; }

		public virtual void OptionMatched(CommandOption opt, string arg)
		{
		}
	}
}
