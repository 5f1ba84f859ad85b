/*
 * Plugin contract for one link protocol: Protocol names it, and Navigate receives the link's
 * key-value data.
 */
using SyveTia.Common;
using SyveTia.Publish.Core.Project.Documents;
using SyveTia.Publish.Core.Reports;

namespace SyveTia.Publish.Core.PluginSDK
{
	public interface IProtocolHandler
	{
		// Properties
		string Protocol { get; }

		// Methods
		void Navigate(ILinkDataCollection data);
	}
}
