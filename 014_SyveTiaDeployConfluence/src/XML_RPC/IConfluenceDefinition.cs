/*
 * Maps Confluence XML-RPC methods in the confluence1 namespace onto typed C# calls through
 * XML-RPC.NET attributes; login yields a token that every other method takes as its first
 * argument.
 */
using CookComputing.XmlRpc;

namespace SyveTia.Deploy.Confluence.XML_RPC
{
	public interface IConfluenceDefinition
	{
		[XmlRpcMethod("confluence1.login")]
		string login(string username, string password);

		[XmlRpcMethod("confluence1.getServerInfo")]
		XmlRpcStruct getServerInfo(string token);

		[XmlRpcMethod("confluence1.getPages")]
		XmlRpcStruct[] getPages(string token, string spaceKey);

		[XmlRpcMethod("confluence1.storePage")]
		XmlRpcStruct storePage(string token, XmlRpcStruct page);

		/// <summary>
		/// The byte array travels as an XML-RPC base64 value.
		/// </summary>
		[XmlRpcMethod("confluence1.addAttachment")]
		XmlRpcStruct addAttachment(string token, string contentId, XmlRpcStruct attachment, byte[] data);

		[XmlRpcMethod("confluence1.addLabelByName")]
		bool addLabelByName(string token, string labels, string objectId);
	}
}
