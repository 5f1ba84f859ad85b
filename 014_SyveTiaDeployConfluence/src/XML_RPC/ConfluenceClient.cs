using System;
using System.Security.Cryptography.X509Certificates;

using CookComputing.XmlRpc;

using SyveTia.Deploy.Confluence.Log;

namespace SyveTia.Deploy.Confluence.XML_RPC
{
   /// <summary>
   /// This is the main Confluence Client Wrapper and concentrator of most actual communication
   /// </summary>
   internal class ConfluenceClient
   {
      /// <summary>
      /// Construction requires initializating the XMLRPC library, Connecting to the server,
      /// then Logging in and retrieving a local copy of the server data to prevent multiple requests for the same values
      /// </summary>
      /// <param name="wikiLocation"></param>
      /// <param name="spaceKey"></param>
      /// <param name="parentPage"></param>
      /// <param name="username"></param>
      /// <param name="password"></param>
      /// <param name="useNameAndPassword"></param>
      public ConfluenceClient(string wikiLocation, string spaceKey, string parentPage, string username, string password, bool useNameAndPassword)
      {
         // Check the keyword and build the URI
         this.mSpaceKey = spaceKey;
         // The endpoint path is appended verbatim, so a location ending in a slash yields a double
         // slash; a malformed location throws UriFormatException out of the constructor.
         Uri serverURI = new Uri(string.Format("{0}/rpc/xmlrpc", wikiLocation));

         // Construct a client builder
         mClient = XmlRpcProxyGen.Create<IConfluence>();
         // The proxy only knows where to send calls once Url is set, so this must precede any
         // login or page request.
         mClient.Url = serverURI.AbsoluteUri;

         // Without name and password no token is obtained, and every later call passes a null
         // token to the server.
         if (useNameAndPassword)
         {
            Login(username, password);
         }
      }

      /// <summary>
      /// Login failures are logged and swallowed, so construction still succeeds; the first remote
      /// call then runs with a null token and reports the real failure.
      /// </summary>
      private void Login(string username, string password)
      {
         try
         {
            mToken = mClient.login(username, password);
            // Server info is fetched right after login with the fresh token and kept so later code
            // need not ask the server again.
            mServerInfo = mClient.getServerInfo(mToken);
         }
         catch (Exception ex)
         {
            // Walks the whole InnerException chain because XML-RPC faults often carry the useful
            // message in a nested exception.
            for (Exception currEx = ex; currEx != null; currEx = currEx.InnerException)
            {
               Console.Error.WriteLine(currEx.Message);
               Logger.Error(currEx.Message);
            }
         }
      }

      /// <summary>
      /// Retrieve All Pages for this space
      /// </summary>
      public XmlRpcStruct[] GetAllPages()
      {
         // Any failure here propagates to the caller, which is what lets a page listing serve as a
         // connection test.
         return mClient.getPages(mToken, mSpaceKey);
      }

      /// <summary>
      /// Store a Page struct on the server
      /// </summary>
      /// <param name="page"></param>
      /// <returns></returns>
      public XmlRpcStruct StorePage(XmlRpcStruct page)
      {
         return mClient.storePage(mToken, page);
      }

      /// <summary>
      /// Add an Attachment to the page, providing a byte array as the file contents
      /// </summary>
      /// <param name="contentId">Where is it getting added</param>
      /// <param name="attachment">Meta data describing the atachment</param>
      /// <param name="data">File contents as a byte array</param>
      /// <returns>Updated Attachment Meta data</returns>
      public XmlRpcStruct AddAttachment(string contentId, XmlRpcStruct attachment, Byte[] data)
      {
         return mClient.addAttachment(mToken, contentId, attachment, data);
      }

      /// <summary>
      /// Call to add label names to the page
      /// </summary>
      /// <param name="labels">Label names as a string</param>
      /// <param name="objectId">the DocID of the content (can get from the STUB)</param>
      /// <returns></returns>
      public bool AddLabelByName(string labels, string objectId)
      {
         // The label string is passed through unchanged as a single argument; any splitting into
         // several labels is left to the server.
         return mClient.addLabelByName(mToken, labels, objectId);
      }

      /// <summary>
      /// This is the RPC interface object used to communicate with the server
      /// </summary>
      private IConfluence mClient;

      /// <summary>
      /// Info about the server itself
      /// </summary>
      private XmlRpcStruct mServerInfo;

      /// <summary>
      /// Token returned by a login() call.
      /// This is kind of like a session, and it is used by most other RPC methods
      /// It expires, though, and has hard caps per user / accounts
      /// </summary>
      private string mToken;

      /// <summary>
      /// String contianing the Target Confluence KeySpace
      /// </summary>
      private string mSpaceKey;
   }
}
