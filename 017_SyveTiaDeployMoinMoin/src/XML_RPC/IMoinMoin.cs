using CookComputing.XmlRpc;

namespace SyveTia.Deploy.MoinMoin.XML_RPC
{
  /// <summary>
  /// The MoinMoin calls together with the endpoint they are sent to; XmlRpcProxyGen builds the
  /// client from it.
  /// </summary>
  public interface IMoinMoin : IMoinMoinDefinition, IXmlRpcProxy
  {
  }
}
