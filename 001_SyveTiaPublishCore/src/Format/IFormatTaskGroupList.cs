using System.Collections;
using System.Collections.Generic;

namespace SyveTia.Publish.Core.Format
{
	/// <summary>
	/// Represents a FormatTaskGroupCollection object with custom IEnumerable information.
	/// </summary>
	public interface IFormatTaskGroupList : System.Collections.Generic.IEnumerable<FormatTaskGroup>
	{
		/// <summary>
		/// Task groups looked up by name.
		/// </summary>
		IFormatTaskGroup this[string name] {get;}
		bool ContainsKey(string name);
		int Count { get;}
	}
}
