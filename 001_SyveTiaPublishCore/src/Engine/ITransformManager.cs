/*
 * Returns transforms by path and exposes a URI mapper and a lock object.
 */
using SyveTia.Common.Xml.Resolver;

namespace SyveTia.Publish.Core.Engine
{
	public interface ITransformManager
	{
		object SyncRoot{get;}
		IUriMapper UriMapper { get; }
		ITransform GetTransform(string ParamPath);
	}
}
