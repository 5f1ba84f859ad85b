
/*
 * Exposes a single pipeline name string for a dependency entry.
 */
namespace SyveTia.Publish.Core.Format
{
	public interface IDepends
	{
		string Pipeline { get;}
	}
}
