// Stand-in licence server for the SyveTia.License client (Client/Protocol.cs). A small HTTP server on
// 127.0.0.1 that speaks the client's protocol and always refuses: it holds no licence for any
// contract, so it answers every client as for an unlicensed product.
//
//   GET    alive/               200
//   GET    register             200, a registration token as the body
//   POST   register/{token}     403, no licence for the contract, so no Location is given
//   PUT    capabilities/{loc}   200, the Base64 capabilities are read and discarded
//   GET    payload/{loc}        200, an inactive payload with no keys
//   DELETE unregister/{loc}     200
//   anything else               404
//
// Usage: LicenseServer [<LicenseServerUri>]
// Without an argument the LicenseServerUri setting of LicenseServer.exe.config is used. Only the
// port and path of the URI are taken; the server always listens on 127.0.0.1. Each request is
// written to standard output as "<method> <path> -> <status>".
using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;

namespace LicenseServer
{
  static class Program
  {
    const string PAYLOAD_NAMESPACE = "urn:SyveTia-Licensing-Payload-Schema";
    const string REFUSAL_MESSAGE = "No license is held for this contract.";

    static int Main(string[] args)
    {
      string setting = (args.Length > 0) ? args[0] : ConfigurationManager.AppSettings["LicenseServerUri"];
      Uri serverUri;
      if (string.IsNullOrEmpty(setting) || !Uri.TryCreate(setting, UriKind.Absolute, out serverUri))
      {
        Console.Error.WriteLine("usage: LicenseServer [<LicenseServerUri>]");
        return 2;
      }

      string basePath = serverUri.AbsolutePath.EndsWith("/") ? serverUri.AbsolutePath : serverUri.AbsolutePath + "/";
      string prefix = string.Format("http://127.0.0.1:{0}{1}", serverUri.Port, basePath);

      HttpListener listener = new HttpListener();
      listener.Prefixes.Add(prefix);
      listener.Start();
      Console.WriteLine("Listening on {0}", prefix);

      while (true)
      {
        HttpListenerContext context = listener.GetContext();
        try
        {
          Handle(context, basePath);
        }
        catch (Exception e)
        {
          Console.Error.WriteLine(e.Message);
        }
        finally
        {
          context.Response.Close();
        }
      }
    }

    static void Handle(HttpListenerContext context, string basePath)
    {
      HttpListenerRequest request = context.Request;
      string path = request.Url.AbsolutePath;
      string relative = path.StartsWith(basePath) ? path.Substring(basePath.Length) : path;
      string method = request.HttpMethod;

      // Request bodies (the registration form, the capabilities) are read and dropped.
      using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
      {
        reader.ReadToEnd();
      }

      int status;
      string body = string.Empty;
      string contentType = "text/plain";

      if (method == "GET" && relative == "alive/")
      {
        status = 200;
        body = "alive";
      }
      else if (method == "GET" && relative == "register")
      {
        status = 200;
        body = Guid.NewGuid().ToString("N");
      }
      else if (method == "POST" && relative.StartsWith("register/"))
      {
        status = 403;
        body = REFUSAL_MESSAGE;
      }
      else if (method == "PUT" && relative.StartsWith("capabilities/"))
      {
        status = 200;
      }
      else if (method == "GET" && relative.StartsWith("payload/"))
      {
        status = 200;
        body = RefusalPayload();
        contentType = "text/xml; charset=utf-8";
      }
      else if (method == "DELETE" && relative.StartsWith("unregister/"))
      {
        status = 200;
      }
      else
      {
        status = 404;
      }

      Console.WriteLine("{0} {1} -> {2}", method, path, status);

      byte[] bytes = Encoding.UTF8.GetBytes(body);
      context.Response.StatusCode = status;
      context.Response.ContentType = contentType;
      context.Response.ContentLength64 = bytes.Length;
      context.Response.OutputStream.Write(bytes, 0, bytes.Length);
    }

    // The payload in the client's format (SyveTiaLicensePayload): not active, expiring today, and
    // no keys.
    static string RefusalPayload()
    {
      MemoryStream text = new MemoryStream();
      XmlWriterSettings settings = new XmlWriterSettings();
      settings.Indent = true;
      settings.Encoding = new UTF8Encoding(false);
      using (XmlWriter writer = XmlWriter.Create(text, settings))
      {
        string today = DateTime.Today.ToString("o");
        writer.WriteStartDocument();
        writer.WriteStartElement("Payload", PAYLOAD_NAMESPACE);
        writer.WriteAttributeString("version", "1");
        writer.WriteAttributeString("active", "false");
        writer.WriteAttributeString("expirationDate", today);
        writer.WriteAttributeString("extensionDate", today);
        writer.WriteStartElement("Keys", PAYLOAD_NAMESPACE);
        writer.WriteString(string.Empty);
        writer.WriteEndElement();
        writer.WriteStartElement("Message", PAYLOAD_NAMESPACE);
        writer.WriteAttributeString("xml", "space", null, "preserve");
        writer.WriteString(REFUSAL_MESSAGE);
        writer.WriteEndElement();
        writer.WriteEndElement();
        writer.WriteEndDocument();
      }
      return Encoding.UTF8.GetString(text.ToArray());
    }
  }
}
