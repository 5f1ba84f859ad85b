/*
 * Wraps a generated XML-RPC proxy so that every wiki call carries authentication. Each data method
 * sends a two-entry multicall, applyAuthToken with a freshly retrieved token followed by the real
 * call, and returns the second entry's result. The token comes from a stored delegate. Until
 * getAuthToken is called it gives an empty string; afterwards it makes a new getAuthToken round
 * trip with the saved name and password, so each data call costs one extra request.
 */
using CookComputing.XmlRpc;

namespace SyveTia.Deploy.MoinMoin.XML_RPC
{
  public class MoinMoin : IMoinMoinDefinition
  {
    public MoinMoin(string connectionUrl)
    {
      mConnectionUrl = connectionUrl;

      // Setup client.
      mClient = XmlRpcProxyGen.Create<IMoinMoin>();
      mClient.Url = connectionUrl;
      // InvokeMultiCall is reached through the proxy's XmlRpcClientProtocol base, so the same
      // object is kept under both types.
      mClientProtocol = mClient as XmlRpcClientProtocol;
      mClientProtocol.Url = connectionUrl;

      // Setup default auth-token retriever.
      mRetrieveAuthToken = () => string.Empty;
    }

    public int getRPCVersionSupported()
    {
      return mClient.getRPCVersionSupported();
    }

    public string getAuthToken(string username, string password)
    {
      // Capturing the credentials lets later calls fetch a fresh token without asking for them
      // again.
      mRetrieveAuthToken = () => mClient.getAuthToken(username, password);
      return mRetrieveAuthToken();
    }

    /// <summary>
    /// The argument is not used; a token is fetched again through the stored delegate and then
    /// applied.
    /// </summary>
    public string applyAuthToken(string ignore_authToken)
    {
      string authToken = mRetrieveAuthToken();
      return mClient.applyAuthToken(authToken);
    }

    public string[] getAllPages()
    {
      CallEntry[] ce = new CallEntry[]
        {
          new CallEntry(this, "applyAuthToken", mRetrieveAuthToken()),
          new CallEntry(this, "getAllPages")
       };
      // Element 0 of the multicall result belongs to applyAuthToken and is discarded.
      return (string[])((object[])mClientProtocol.InvokeMultiCall(ce))[1];
    }

    public string getPage(string pagename)
    {
      CallEntry[] ce = new CallEntry[]
        {
          new CallEntry(this, "applyAuthToken", mRetrieveAuthToken()),
          new CallEntry(this, "getPage", pagename)
       };
      return (string)((object[])mClientProtocol.InvokeMultiCall(ce))[1];
    }

    public bool putPage(string pagePath, string content)
    {
      CallEntry[] ce = new CallEntry[]
        {
          new CallEntry(this, "applyAuthToken", mRetrieveAuthToken()),
          new CallEntry(this, "putPage", pagePath, content)
       };
      return (bool)((object[])mClientProtocol.InvokeMultiCall(ce))[1];
    }

    public string[] listAttachments(string pagePath)
    {
      CallEntry[] ce = new CallEntry[]
        {
          new CallEntry(this, "applyAuthToken", mRetrieveAuthToken()),
          new CallEntry(this, "listAttachments", pagePath)
       };
      return (string[])((object[])mClientProtocol.InvokeMultiCall(ce))[1];
    }

    public byte[] getAttachment(string pagePath, string attachmentName)
    {
      CallEntry[] ce = new CallEntry[]
        {
          new CallEntry(this, "applyAuthToken", mRetrieveAuthToken()),
          new CallEntry(this, "getAttachment", pagePath, attachmentName)
       };
      return (byte[])((object[])mClientProtocol.InvokeMultiCall(ce))[1];
    }

    public bool putAttachment(string pagePath, string attachmentName, byte[] attachment)
    {
      CallEntry[] ce = new CallEntry[]
        {
          new CallEntry(this, "applyAuthToken", mRetrieveAuthToken()),
          new CallEntry(this, "putAttachment", pagePath, attachmentName, attachment)
       };
      return (bool)((object[])mClientProtocol.InvokeMultiCall(ce))[1];
    }

    private delegate string RetrieveAuthToken();

    private string mConnectionUrl;
    private IMoinMoin mClient;
    private XmlRpcClientProtocol mClientProtocol;
    private RetrieveAuthToken mRetrieveAuthToken;
  }
}
