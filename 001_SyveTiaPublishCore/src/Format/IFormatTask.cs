using System.Collections.Generic;
using System.Collections;
using SyveTia.Publish.Core.Files;

namespace SyveTia.Publish.Core.Format
{
	/// <summary>
	/// Represents a FormatTask object with custom IEnumerable information.
	/// </summary>
	public interface IFormatTask
	{
		/// <summary>
		/// A task runs one pipeline and offers an entry point for each supported scope.
		/// </summary>
		string Name { get;}
		string Pipeline { get;}
		IFormatTaskEntryPointCollection EntryPoints{get;}
		IFormatTaskEntryPoint GetEntryPoint(EntryPointScope scope);
	}
}
