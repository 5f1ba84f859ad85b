using System.Collections;
using System.Collections.Generic;

namespace SyveTia.Publish.Core.Format
{
	/// <summary>
	/// Represents a PipelineCollection object with custom IEnumerable information.
	/// </summary>
	public interface IPipelines : System.Collections.Generic.IEnumerable<Pipeline>
	{
		/// <summary>
		/// Number of pipelines.
		/// </summary>
		int Count{ get;}
	}
}
