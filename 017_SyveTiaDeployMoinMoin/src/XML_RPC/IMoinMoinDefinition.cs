/*
 * Declares the MoinMoin XML-RPC methods this tool uses; each XmlRpcMethod attribute without a name
 * maps the C# method to the server method of the same name.
 */
using CookComputing.XmlRpc;

namespace SyveTia.Deploy.MoinMoin.XML_RPC
{
  public interface IMoinMoinDefinition
  {
    [XmlRpcMethod]
    int getRPCVersionSupported();
    
    [XmlRpcMethod]
    string getAuthToken(string username, string password);

    [XmlRpcMethod]
    string applyAuthToken(string authToken);

    [XmlRpcMethod]
    string[] getAllPages();

    [XmlRpcMethod]
    string getPage(string pagename);

    [XmlRpcMethod]
    bool putPage(string pagePath, string content);

    [XmlRpcMethod]
    string[] listAttachments(string pagePath);

    [XmlRpcMethod]
    byte[] getAttachment(string pagePath, string attachmentName);

    [XmlRpcMethod]
    bool putAttachment(string pagePath, string attachmentName, byte[] attachment);
}
}
