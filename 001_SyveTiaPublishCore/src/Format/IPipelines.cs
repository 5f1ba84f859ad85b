using System.Collections;
using System.Collections.Generic;
using SyveTia.Common.Serialization;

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
