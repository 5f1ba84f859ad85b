// Stand-in for a Confluence server, for the Confluence deploy tool: answers the confluence1.* XML-RPC
// calls the tool makes (login, getServerInfo, getPages, storePage, addLabelByName, addAttachment) at
// http://127.0.0.1:<port>/rpc/xmlrpc, and keeps the pages, labels and attachments it is sent. Each is
// also written to the data folder so that a deploy can be read back:
//   <data>/<space>/<page title>/page.txt, labels.txt and attachments/<file name>
// Start: mono ConfluenceServer.exe [--port 8090] [--data folder] [--space KEY]... [--user name --password secret]
// Without --space the one space is DOC. With --user every call needs the token that login returns;
// without it the server takes anonymous calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using CookComputing.XmlRpc;

namespace ConfluenceServer
{
  internal class Fault : Exception
  {
    public Fault(int code, string message) : base(message)
    {
      Code = code;
    }

    public int Code { get; private set; }
  }

  internal class Page
  {
    public string Id;
    public string Space;
    public string Title;
    public string ParentId = "0";
    public string Content = String.Empty;
    public int Version;
    public SortedSet<string> Labels = new SortedSet<string>();
    public Dictionary<string, XmlRpcStruct> Attachments = new Dictionary<string, XmlRpcStruct>();
  }

  internal static class Program
  {
    private static readonly char[] TitleDisallowed = { ':', '@', '/', '\\', '|', '^', '#', ';', '[', ']', '{', '}', '<', '>' };

    private static string smDataFolder = "confluence-data";
    private static string smUser;
    private static string smPassword;
    private static string smBaseUrl;
    private static readonly HashSet<string> smSpaces = new HashSet<string>(StringComparer.Ordinal);
    /// <summary>
    /// Tokens are never removed, so a session never expires. Confluence's remote API tokens time
    /// out.
    /// </summary>
    private static readonly HashSet<string> smTokens = new HashSet<string>();
    /// <summary>
    /// Pages are kept only in memory, and nothing reads back the files under the data folder, so
    /// each start begins with no pages. A real Confluence keeps its pages across restarts.
    /// </summary>
    private static readonly Dictionary<string, Page> smPages = new Dictionary<string, Page>();
    private static int smNextId = 1000;

    private static int Main(string[] args)
    {
      int port = 8090;
      for (int i = 0; i + 1 < args.Length; i += 2)
      {
        switch (args[i])
        {
          case "--port": port = Int32.Parse(args[i + 1]); break;
          case "--data": smDataFolder = args[i + 1]; break;
          case "--space": smSpaces.Add(args[i + 1]); break;
          case "--user": smUser = args[i + 1]; break;
          case "--password": smPassword = args[i + 1]; break;
          default:
            Console.Error.WriteLine("usage: ConfluenceServer [--port N] [--data folder] [--space KEY]... [--user name --password secret]");
            return 2;
        }
      }
      if (smSpaces.Count == 0)
        smSpaces.Add("DOC");

      smBaseUrl = String.Format("http://127.0.0.1:{0}", port);
      HttpListener listener = new HttpListener();
      listener.Prefixes.Add(smBaseUrl + "/");
      listener.Start();
      Console.WriteLine("Confluence stand-in listening on {0}/rpc/xmlrpc, data in {1}", smBaseUrl, Path.GetFullPath(smDataFolder));
      Console.Out.Flush();

      while (true)
      {
        HttpListenerContext context = listener.GetContext();
        try
        {
          Serve(context);
        }
        catch (Exception ex)
        {
          Console.Error.WriteLine(ex);
        }
        finally
        {
          context.Response.Close();
        }
      }
    }

    private static void Serve(HttpListenerContext context)
    {
      if (context.Request.HttpMethod != "POST" || !context.Request.Url.AbsolutePath.EndsWith("/rpc/xmlrpc", StringComparison.Ordinal))
      {
        context.Response.StatusCode = 404;
        return;
      }

      string methodName;
      object[] args = XmlRpcSerializer.ReadMethodCall(context.Request.InputStream, out methodName);
      byte[] reply;
      try
      {
        reply = XmlRpcSerializer.WriteMethodResponse(Dispatch(methodName, args));
        Console.WriteLine("{0}: ok", methodName);
      }
      catch (Fault fault)
      {
        reply = XmlRpcSerializer.WriteFault(fault.Code, fault.Message);
        Console.WriteLine("{0}: fault {1} {2}", methodName, fault.Code, fault.Message);
      }
      catch (Exception ex)
      {
        reply = XmlRpcSerializer.WriteFault(0, ex.GetType().Name + ": " + ex.Message);
        Console.WriteLine("{0}: fault 0 {1}", methodName, ex.Message);
      }
      context.Response.ContentType = "text/xml";
      context.Response.ContentLength64 = reply.Length;
      context.Response.OutputStream.Write(reply, 0, reply.Length);
    }

    private static object Dispatch(string methodName, object[] args)
    {
      if (methodName == "confluence1.login")
        return Login((string)args[0], (string)args[1]);

      CheckToken((string)args[0]);
      switch (methodName)
      {
        case "confluence1.getServerInfo": return GetServerInfo();
        case "confluence1.getPages": return GetPages((string)args[1]);
        case "confluence1.storePage": return StorePage((XmlRpcStruct)args[1]);
        case "confluence1.addLabelByName": return AddLabelByName((string)args[1], (string)args[2]);
        case "confluence1.addAttachment": return AddAttachment((string)args[1], (XmlRpcStruct)args[2], (byte[])args[3]);
        // Any confluence1 method other than these six gives this fault, including logout and
        // getPage, which Confluence offers.
        default: throw new Fault(0, "No such method: " + methodName);
      }
    }

    private static string Login(string user, string password)
    {
      if (smUser == null || user != smUser || password != smPassword)
        throw new Fault(0, "Attempt to log in user '" + user + "' failed - incorrect username/password combination.");
      string token = Guid.NewGuid().ToString("N");
      smTokens.Add(token);
      return token;
    }

    private static void CheckToken(string token)
    {
      if (smUser != null && !smTokens.Contains(token ?? String.Empty))
        throw new Fault(0, "User not authenticated or session expired. Call login() to open a new session");
    }

    private static XmlRpcStruct GetServerInfo()
    {
      XmlRpcStruct info = new XmlRpcStruct();
      // The version is always reported as 2.10.0, whereas a real server reports its own version.
      info["majorVersion"] = "2";
      info["minorVersion"] = "10";
      info["patchLevel"] = "0";
      info["baseUrl"] = smBaseUrl;
      return info;
    }

    private static void CheckSpace(string space)
    {
      if (space == null || !smSpaces.Contains(space))
        throw new Fault(0, "No space with key '" + space + "' found.");
    }

    private static object[] GetPages(string space)
    {
      CheckSpace(space);
      List<object> pages = new List<object>();
      foreach (Page page in smPages.Values)
      {
        if (page.Space == space)
          pages.Add(Summary(page));
      }
      return pages.ToArray();
    }

    private static XmlRpcStruct StorePage(XmlRpcStruct sent)
    {
      string space = sent["space"] as string;
      string title = sent["title"] as string;
      string id = sent["id"] as string;
      string parentId = sent["parentId"] as string;
      CheckSpace(space);
      if (String.IsNullOrEmpty(title) || title.IndexOfAny(TitleDisallowed) >= 0 || title.StartsWith("$") || title.StartsWith("..") || title.StartsWith("~"))
        throw new Fault(0, "Page title '" + title + "' is invalid.");
      if (!String.IsNullOrEmpty(parentId) && parentId != "0" && !smPages.ContainsKey(parentId))
        throw new Fault(0, "No parent page with id " + parentId);

      Page page;
      if (!String.IsNullOrEmpty(id))
      {
        // An update ignores the version sent and always increments the stored one. Confluence
        // refuses a storePage whose version is not the page's current version.
        if (!smPages.TryGetValue(id, out page))
          throw new Fault(0, "No page with id " + id);
      }
      else
      {
        foreach (Page other in smPages.Values)
        {
          if (other.Space == space && String.Equals(other.Title, title, StringComparison.OrdinalIgnoreCase))
            throw new Fault(0, "A page already exists with the title '" + title + "' in the space with key " + space);
        }
        page = new Page { Id = (smNextId++).ToString(), Space = space };
        smPages[page.Id] = page;
      }
      page.Title = title;
      page.ParentId = String.IsNullOrEmpty(parentId) ? "0" : parentId;
      page.Content = sent["content"] as string ?? String.Empty;
      page.Version++;
      Save(page);

      XmlRpcStruct stored = Summary(page);
      stored["content"] = page.Content;
      stored["version"] = page.Version.ToString();
      return stored;
    }

    private static bool AddLabelByName(string labels, string objectId)
    {
      Page page = Find(objectId);
      foreach (string label in labels.Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries))
        page.Labels.Add(label.ToLowerInvariant());
      Save(page);
      return true;
    }

    private static XmlRpcStruct AddAttachment(string contentId, XmlRpcStruct attachment, byte[] data)
    {
      Page page = Find(contentId);
      string fileName = attachment["fileName"] as string;
      if (String.IsNullOrEmpty(fileName) || fileName.IndexOfAny(new char[] { '/', '\\' }) >= 0 || fileName == "." || fileName == "..")
        throw new Fault(0, "Invalid attachment file name '" + fileName + "'");

      XmlRpcStruct stored = new XmlRpcStruct();
      stored["id"] = (smNextId++).ToString();
      stored["pageId"] = page.Id;
      stored["title"] = fileName;
      stored["fileName"] = fileName;
      stored["contentType"] = attachment["contentType"] as string ?? String.Empty;
      stored["comment"] = attachment["comment"] as string ?? String.Empty;
      stored["fileSize"] = data.Length.ToString();
      stored["url"] = String.Format("{0}/download/attachments/{1}/{2}", smBaseUrl, page.Id, Uri.EscapeDataString(fileName));
      // A second attachment with the same file name replaces the first, under a new id. Confluence
      // keeps it as a new version of the same attachment.
      page.Attachments[fileName] = stored;

      string folder = Path.Combine(PageFolder(page), "attachments");
      Directory.CreateDirectory(folder);
      File.WriteAllBytes(Path.Combine(folder, fileName), data);
      return stored;
    }

    private static Page Find(string id)
    {
      Page page;
      if (id == null || !smPages.TryGetValue(id, out page))
        throw new Fault(0, "No page with id " + id);
      return page;
    }

    private static XmlRpcStruct Summary(Page page)
    {
      XmlRpcStruct summary = new XmlRpcStruct();
      summary["id"] = page.Id;
      summary["space"] = page.Space;
      summary["title"] = page.Title;
      summary["parentId"] = page.ParentId;
      summary["url"] = String.Format("{0}/pages/viewpage.action?pageId={1}", smBaseUrl, page.Id);
      summary["permissions"] = "0";
      return summary;
    }

    private static string PageFolder(Page page)
    {
      return Path.Combine(Path.Combine(smDataFolder, page.Space), page.Title);
    }

    private static void Save(Page page)
    {
      string folder = PageFolder(page);
      Directory.CreateDirectory(folder);
      File.WriteAllText(Path.Combine(folder, "page.txt"), page.Content);
      File.WriteAllLines(Path.Combine(folder, "labels.txt"), page.Labels);
      File.WriteAllText(Path.Combine(folder, "parent.txt"), page.ParentId == "0" ? String.Empty : smPages[page.ParentId].Title);
    }
  }
}
