using System.Collections.Generic;

namespace SyveTia.Publish.Core.Format
{
	/// <summary>
	/// Represents a Parameters object with custom IEnumerable information.
	/// </summary>
	public interface IParameters : System.Collections.Generic.IEnumerable<Parameter>
	{
		/// <summary>
		/// Number of parameters.
		/// </summary>
		int Count{get;}
	}
}
