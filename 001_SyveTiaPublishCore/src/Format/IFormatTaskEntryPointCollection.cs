using System.Collections;
using System.Collections.Generic;

namespace SyveTia.Publish.Core.Format
{
	/// <summary>
	/// Represents a FormatTaskEntryPointCollection object with custom IEnumerable information.
	/// </summary> 
	public interface IFormatTaskEntryPointCollection : System.Collections.Generic.IEnumerable<FormatTaskEntryPoint>
	{
		/// <summary>
		/// Holds at most one entry point per scope; check with Contains before indexing.
		/// </summary>
		int Count { get;}
		FormatTaskEntryPoint this[EntryPointScope scope]{ get;}
		bool Contains(EntryPointScope scope);
	}
}
