using System.Collections;

namespace SyveTia.Publish.Core.Format
{
	/// <summary>
	/// Represents a Dependencies object with custom IEnumerable information.
	/// </summary>
	public interface IDependencies : System.Collections.Generic.IEnumerable<Depends>
	{
		/// <summary>
		/// Number of dependencies in the set.
		/// </summary>
		int Count { get;}
	}
}
