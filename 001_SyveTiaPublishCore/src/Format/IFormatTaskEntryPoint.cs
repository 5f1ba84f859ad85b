using SyveTia.Publish.Core.Files;

namespace SyveTia.Publish.Core.Format
{
	/// <summary>
	/// Represents an entry point of a format task.
	/// </summary>
	public interface IFormatTaskEntryPoint
	{
		/// <summary>
		/// Entry point of a task for one scope, with its file category.
		/// </summary>
		EntryPointScope Scope { get;}
		string Type { get;}
		FileCategory Category { get;}
	}
}
