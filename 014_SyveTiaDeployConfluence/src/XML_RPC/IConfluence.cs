using CookComputing.XmlRpc;

namespace SyveTia.Deploy.Confluence.XML_RPC
{
	/// <summary>
	/// The Confluence calls together with the endpoint they are sent to; XmlRpcProxyGen builds the
	/// client from it.
	/// </summary>
	public interface IConfluence : IConfluenceDefinition, IXmlRpcProxy
	{
	}
}
