/*
 * A counted, enumerable sequence of Stage objects.
 */
namespace SyveTia.Publish.Core.Format
{
	public interface IStages : System.Collections.Generic.IEnumerable<Stage>
	{
		int Count{get;}
	}
}
