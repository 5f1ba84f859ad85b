using System.Collections.Generic;

namespace SyveTia.Publish.Core.Format
{
	/// <summary>
	/// Represents a FormatTaskCollection object with custom IEnumerable information.
	/// </summary>
	public interface IFormatTaskList : System.Collections.Generic.IEnumerable<FormatTask>
	{
		/// <summary>
		/// Tasks by position or by name; ContainsKey checks a name first.
		/// </summary>
		int Count {get;}
		FormatTask this[int index]{ get;}
		FormatTask this[string taskName] {get;}
		bool ContainsKey(string taskName);
		void CopyTo(FormatTask[] array);
		void CopyTo(FormatTask[] array, int index);
	}
}
