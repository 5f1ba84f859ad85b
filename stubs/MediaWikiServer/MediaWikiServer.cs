// Stand-in MediaWiki server for the MediaWiki deploy tool (SyveTia.Deploy.MediaWiki). A small HTTP
// server on 127.0.0.1 that answers the api.php calls the client makes (login, query of site info,
// user info, page info, revisions and edit tokens, edit) in MediaWiki's XML format, and the upload
// form on index.php (Special:Upload) in HTML. One account, named on the command line, may write;
// anonymous visitors may only read. Pages and files are kept in memory while the server runs and
// can be read back through api.php (prop=revisions) and <wiki>/images/<file name>.
//
// Usage: MediaWikiServer <port> <user> <password>
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Xml;

namespace MediaWikiServer
{
  class WikiPage
  {
    public int Id;
    public int Revision;
    public string Text;
    public DateTime Timestamp;
  }

  class WikiFile
  {
    public byte[] Data;
    public string User;
    public DateTime Timestamp;
  }

  class Session
  {
    public string Id;
    public string User;
    public string LoginToken;
    // Anonymous visitors get MediaWiki's anonymous edit token.
    public string EditToken = "+\\";
  }

  static class Program
  {
    const string SESSION_COOKIE = "wiki_session";
    const string GENERATOR = "MediaWiki 1.16.0";
    const string INVALID_TITLE_CHARS = "#<>[]|{}";
    static readonly string[] FILE_EXTENSIONS = { "png", "gif", "jpg", "jpeg" };
    static readonly string[] USER_RIGHTS = { "read", "edit", "createpage", "upload", "reupload", "writeapi" };
    static readonly string[] ANON_RIGHTS = { "read", "createaccount", "writeapi" };

    static readonly SortedDictionary<int, string> NAMESPACES = new SortedDictionary<int, string> {
      { -2, "Media" }, { -1, "Special" }, { 0, "" }, { 1, "Talk" }, { 2, "User" }, { 3, "User talk" },
      { 4, "Project" }, { 5, "Project talk" }, { 6, "File" }, { 7, "File talk" }, { 8, "MediaWiki" },
      { 9, "MediaWiki talk" }, { 10, "Template" }, { 11, "Template talk" }, { 12, "Help" },
      { 13, "Help talk" }, { 14, "Category" }, { 15, "Category talk" } };

    static string smUser;
    static string smPassword;
    static int smNextId = 1;
    static readonly Dictionary<string, WikiPage> smPages = new Dictionary<string, WikiPage>();
    static readonly Dictionary<string, WikiFile> smFiles = new Dictionary<string, WikiFile>();
    static readonly Dictionary<string, Session> smSessions = new Dictionary<string, Session>();

    static int Main(string[] args)
    {
      if (args.Length != 3)
      {
        Console.Error.WriteLine("usage: MediaWikiServer <port> <user> <password>");
        return 2;
      }
      int port = Convert.ToInt32(args[0]);
      smUser = args[1];
      smPassword = args[2];

      HttpListener listener = new HttpListener();
      listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
      listener.Start();
      Console.WriteLine("MediaWiki stand-in listening on http://127.0.0.1:{0}/", port);
      while (true)
      {
        HttpListenerContext context = listener.GetContext();
        try
        {
          Handle(context);
        }
        catch (Exception ex)
        {
          Console.Error.WriteLine(ex);
          try { Reply(context, 500, "text/plain", Encoding.UTF8.GetBytes(ex.Message)); } catch { }
        }
      }
    }

    static void Handle(HttpListenerContext context)
    {
      HttpListenerRequest request = context.Request;
      string path = request.Url.AbsolutePath;
      Console.WriteLine("{0} {1}", request.HttpMethod, request.Url.PathAndQuery);

      byte[] body;
      using (MemoryStream buffer = new MemoryStream())
      {
        request.InputStream.CopyTo(buffer);
        body = buffer.ToArray();
      }
      Session session = GetSession(context);
      NameValueCollection args = HttpUtility.ParseQueryString(request.Url.Query);

      if (path.EndsWith("/api.php"))
      {
        if (request.ContentType != null && request.ContentType.StartsWith("application/x-www-form-urlencoded"))
        {
          args.Add(HttpUtility.ParseQueryString(Encoding.UTF8.GetString(body)));
        }
        string wikiBase = request.Url.GetLeftPart(UriPartial.Path);
        wikiBase = wikiBase.Substring(0, wikiBase.Length - "api.php".Length);
        Reply(context, 200, "text/xml; charset=utf-8", Encoding.UTF8.GetBytes(Api(args, session, wikiBase)));
      }
      else if (path.EndsWith("/index.php"))
      {
        string html;
        if (request.HttpMethod == "POST" && args["title"] == "Special:Upload")
        {
          html = Upload(request.ContentType, body, session);
        }
        else
        {
          // Every other index.php request, GET or POST, gets this one fixed page whatever title it
          // names, whereas MediaWiki renders the page asked for.
          html = "<html><head><title>Main Page - Wiki</title></head><body><h1>Main Page</h1></body></html>";
        }
        Reply(context, 200, "text/html; charset=utf-8", Encoding.UTF8.GetBytes(html));
      }
      else if (path.Contains("/images/"))
      {
        int ns;
        string name = Uri.UnescapeDataString(path.Substring(path.LastIndexOf("/images/") + "/images/".Length));
        string title = NormalizeTitle("File:" + name, out ns);
        WikiFile file;
        if (title != null && smFiles.TryGetValue(title, out file))
        {
          Reply(context, 200, "application/octet-stream", file.Data);
        }
        else
        {
          Reply(context, 404, "text/plain", Encoding.UTF8.GetBytes("Not found"));
        }
      }
      else
      {
        Reply(context, 404, "text/plain", Encoding.UTF8.GetBytes("Not found"));
      }
    }

    static void Reply(HttpListenerContext context, int status, string contentType, byte[] data)
    {
      context.Response.StatusCode = status;
      context.Response.ContentType = contentType;
      context.Response.ContentLength64 = data.Length;
      context.Response.OutputStream.Write(data, 0, data.Length);
      context.Response.Close();
    }

    /// <summary>
    /// The session named by the request's cookie; a request without a known one gets a new session
    /// and the cookie for it.
    /// </summary>
    static Session GetSession(HttpListenerContext context)
    {
      Cookie cookie = context.Request.Cookies[SESSION_COOKIE];
      Session session;
      if (cookie == null || !smSessions.TryGetValue(cookie.Value, out session))
      {
        session = new Session { Id = NewToken() };
        smSessions[session.Id] = session;
        context.Response.AppendCookie(new Cookie(SESSION_COOKIE, session.Id, "/"));
      }
      return session;
    }

    static string NewToken()
    {
      byte[] bytes = new byte[16];
      using (RandomNumberGenerator random = RandomNumberGenerator.Create())
      {
        random.GetBytes(bytes);
      }
      return BitConverter.ToString(bytes).Replace("-", string.Empty).ToLowerInvariant();
    }

    static string Timestamp(DateTime time)
    {
      return time.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ssZ");
    }

    /// <summary>
    /// MediaWiki's title rules: underscores read as spaces, a known namespace prefix ("Image" is
    /// an old name of "File") in its canonical form, the first letter of the name upper case.
    /// Returns null for a title MediaWiki refuses.
    /// </summary>
    static string NormalizeTitle(string raw, out int ns)
    {
      ns = 0;
      if (raw == null)
        return null;
      // Runs of spaces and underscores are kept as they are, while MediaWiki collapses each run
      // into one space, so "A__B" and "A B" are different pages here.
      string title = raw.Replace('_', ' ').Trim();
      if (title.StartsWith(":"))
        title = title.Substring(1).Trim();
      if (title.Length == 0 || title.IndexOfAny(INVALID_TITLE_CHARS.ToCharArray()) >= 0)
        return null;

      int colon = title.IndexOf(':');
      if (colon > 0)
      {
        string prefix = title.Substring(0, colon).Trim();
        string rest = title.Substring(colon + 1).Trim();
        if (string.Equals(prefix, "Image", StringComparison.OrdinalIgnoreCase))
          prefix = NAMESPACES[6];
        foreach (KeyValuePair<int, string> entry in NAMESPACES)
        {
          if (entry.Key != 0 && string.Equals(prefix, entry.Value, StringComparison.OrdinalIgnoreCase))
          {
            if (rest.Length == 0)
              return null;
            ns = entry.Key;
            return string.Format("{0}:{1}", entry.Value, UpperFirst(rest));
          }
        }
      }
      return UpperFirst(title);
    }

    static string UpperFirst(string text)
    {
      return text.Substring(0, 1).ToUpperInvariant() + text.Substring(1);
    }

    static XmlElement Add(XmlNode parent, string name, params string[] attributes)
    {
      XmlDocument document = parent as XmlDocument ?? parent.OwnerDocument;
      XmlElement element = document.CreateElement(name);
      for (int i = 0; i + 1 < attributes.Length; i += 2)
      {
        element.SetAttribute(attributes[i], attributes[i + 1]);
      }
      parent.AppendChild(element);
      return element;
    }

    static bool Has(string list, string value)
    {
      return Array.IndexOf((list ?? string.Empty).Split('|'), value) >= 0;
    }

    static string Api(NameValueCollection args, Session session, string wikiBase)
    {
      // The format argument is never read: the answer is always raw XML, while MediaWiki follows
      // format and, in this version, defaults to an HTML rendering of the XML.
      XmlDocument document = new XmlDocument();
      document.AppendChild(document.CreateXmlDeclaration("1.0", "utf-8", null));
      XmlElement api = Add(document, "api");
      switch (args["action"])
      {
        case "login":
          Login(args, session, api);
          break;
        case "query":
          Query(args, session, api, wikiBase);
          break;
        case "edit":
          Edit(args, session, api);
          break;
        default:
          Add(api, "error", "code", "unknown_action", "info", string.Format("Unrecognized value for parameter 'action': {0}", args["action"]));
          break;
      }
      return document.OuterXml;
    }

    /// <summary>
    /// Two steps: the first call gets a login token bound to the session, the second call sends it
    /// back with the name and password.
    /// </summary>
    static void Login(NameValueCollection args, Session session, XmlElement api)
    {
      string token = args["lgtoken"];
      string result;
      if (string.IsNullOrEmpty(args["lgname"]))
      {
        result = "NoName";
      }
      else if (token == null)
      {
        session.LoginToken = NewToken();
        Add(api, "login", "result", "NeedToken", "token", session.LoginToken, "cookieprefix", "wiki", "sessionid", session.Id);
        return;
      }
      else if (token != session.LoginToken)
      {
        result = "WrongToken";
      }
      else if (args["lgname"] != smUser)
      {
        result = "NotExists";
      }
      else if (args["lgpassword"] != smPassword)
      {
        result = "WrongPass";
      }
      else
      {
        session.User = smUser;
        session.EditToken = NewToken() + "+\\";
        Add(api, "login", "result", "Success", "lguserid", "1", "lgusername", smUser, "lgtoken", NewToken(), "cookieprefix", "wiki", "sessionid", session.Id);
        return;
      }
      Add(api, "login", "result", result);
    }

    static void Query(NameValueCollection args, Session session, XmlElement api, string wikiBase)
    {
      XmlElement query = Add(api, "query");
      if (args["titles"] != null)
      {
        XmlElement pages = Add(query, "pages");
        string prop = args["prop"];
        foreach (string raw in args["titles"].Split('|'))
        {
          int ns;
          string title = NormalizeTitle(raw, out ns);
          if (title == null)
          {
            Add(pages, "page", "title", raw, "invalid", string.Empty);
            continue;
          }
          XmlElement page = Add(pages, "page", "ns", ns.ToString(), "title", title);
          WikiPage stored;
          bool exists = smPages.TryGetValue(title, out stored);
          if (exists)
          {
            page.SetAttribute("pageid", stored.Id.ToString());
            page.SetAttribute("touched", Timestamp(stored.Timestamp));
            page.SetAttribute("lastrevid", stored.Revision.ToString());
            page.SetAttribute("length", Encoding.UTF8.GetByteCount(stored.Text).ToString());
          }
          else
          {
            page.SetAttribute("missing", string.Empty);
          }
          if (Has(prop, "info"))
          {
            if (Has(args["inprop"], "protection"))
              Add(page, "protection");
            if (args["intoken"] == "edit")
              page.SetAttribute("edittoken", session.EditToken);
          }
          if (ns == 6 && Has(prop, "imageinfo"))
          {
            WikiFile file;
            if (smFiles.TryGetValue(title, out file))
            {
              page.SetAttribute("imagerepository", "local");
              string name = title.Substring(title.IndexOf(':') + 1).Replace(' ', '_');
              string sha1;
              using (SHA1 hash = SHA1.Create())
              {
                sha1 = BitConverter.ToString(hash.ComputeHash(file.Data)).Replace("-", string.Empty).ToLowerInvariant();
              }
              // Files are served flat under images/<name>, whereas MediaWiki by default stores
              // them in hashed subfolders such as images/<x>/<xy>/<name>.
              Add(Add(page, "imageinfo"), "ii", "timestamp", Timestamp(file.Timestamp), "user", file.User,
                "size", file.Data.Length.ToString(), "url", wikiBase + "images/" + Uri.EscapeDataString(name), "sha1", sha1);
            }
            else
            {
              page.SetAttribute("imagerepository", string.Empty);
            }
          }
          if (exists && Has(prop, "revisions"))
          {
            XmlElement rev = Add(Add(page, "revisions"), "rev", "revid", stored.Revision.ToString(), "timestamp", Timestamp(stored.Timestamp));
            if (Has(args["rvprop"], "content"))
              rev.AppendChild(api.OwnerDocument.CreateTextNode(stored.Text));
          }
        }
      }

      string meta = args["meta"];
      if (Has(meta, "siteinfo"))
      {
        Add(query, "general", "mainpage", "Main Page", "sitename", "Wiki", "generator", GENERATOR, "writeapi", string.Empty);
        if (Has(args["siprop"], "namespaces"))
        {
          XmlElement namespaces = Add(query, "namespaces");
          foreach (KeyValuePair<int, string> entry in NAMESPACES)
          {
            XmlElement ns = Add(namespaces, "ns", "id", entry.Key.ToString());
            if (entry.Value.Length > 0)
              ns.AppendChild(api.OwnerDocument.CreateTextNode(entry.Value));
          }
        }
      }
      if (Has(meta, "userinfo"))
      {
        bool loggedIn = session.User != null;
        XmlElement userinfo = loggedIn ? Add(query, "userinfo", "id", "1", "name", session.User)
                                       : Add(query, "userinfo", "id", "0", "name", "127.0.0.1", "anon", string.Empty);
        string uiprop = args["uiprop"];
        if (Has(uiprop, "groups"))
        {
          XmlElement groups = Add(userinfo, "groups");
          Add(groups, "g").InnerText = "*";
          if (loggedIn)
            Add(groups, "g").InnerText = "user";
        }
        if (Has(uiprop, "rights"))
        {
          XmlElement rights = Add(userinfo, "rights");
          foreach (string right in loggedIn ? USER_RIGHTS : ANON_RIGHTS)
            Add(rights, "r").InnerText = right;
        }
      }
    }

    static void Edit(NameValueCollection args, Session session, XmlElement api)
    {
      int ns;
      string title = NormalizeTitle(args["title"], out ns);
      if (args["token"] != session.EditToken)
      {
        Add(api, "error", "code", "badtoken", "info", "Invalid token");
        return;
      }
      if (title == null)
      {
        Add(api, "error", "code", "invalidtitle", "info", string.Format("Bad title \"{0}\"", args["title"]));
        return;
      }
      if (session.User == null)
      {
        Add(api, "error", "code", "permissiondenied", "info", "You don't have permission to edit pages");
        return;
      }
      // Only text is read, so a request with just appendtext or prependtext still fails with
      // notext here, although MediaWiki accepts those.
      if (args["text"] == null)
      {
        Add(api, "error", "code", "notext", "info", "One of the text, appendtext and prependtext parameters must be set");
        return;
      }

      WikiPage stored;
      // Neither basetimestamp nor starttimestamp is read, so an edit here never ends in an edit
      // conflict, unlike in MediaWiki.
      if (smPages.TryGetValue(title, out stored) && stored.Text == args["text"])
      {
        Add(api, "edit", "result", "Success", "pageid", stored.Id.ToString(), "title", title, "nochange", string.Empty);
        return;
      }
      int oldRevision = stored != null ? stored.Revision : 0;
      if (stored == null)
      {
        stored = new WikiPage { Id = smNextId++ };
        smPages[title] = stored;
      }
      // Only the latest text is kept. Earlier revisions cannot be read back, whereas MediaWiki
      // keeps the page history.
      stored.Text = args["text"];
      // Page ids and revision ids both come from the one counter smNextId, so they interleave: the
      // first page gets id 1 and revision 2. MediaWiki counts page ids and revision ids
      // separately.
      stored.Revision = smNextId++;
      stored.Timestamp = DateTime.UtcNow;
      Add(api, "edit", "result", "Success", "pageid", stored.Id.ToString(), "title", title,
        "oldrevid", oldRevision.ToString(), "newrevid", stored.Revision.ToString(), "newtimestamp", Timestamp(stored.Timestamp));
    }

    /// <summary>
    /// The Special:Upload form. The answer is an HTML page; a refusal shows "Upload error" and the
    /// reason in an error span, as MediaWiki does.
    /// </summary>
    static string Upload(string contentType, byte[] body, Session session)
    {
      string fileName;
      Dictionary<string, byte[]> fields = ParseMultipart(contentType, body, out fileName);
      Func<string, string> field = name => fields.ContainsKey(name) ? Encoding.UTF8.GetString(fields[name]) : null;

      int ns;
      string destination = field("wpDestFile");
      string title = destination != null ? NormalizeTitle("File:" + destination, out ns) : null;
      string extension = Path.GetExtension(destination ?? string.Empty).TrimStart('.').ToLowerInvariant();
      string error = null;
      if (field("wpEditToken") != session.EditToken)
        error = "There seems to be a problem with your login session; this action has been canceled as a precaution against session hijacking.";
      else if (session.User == null)
        error = "You do not have permission to upload files.";
      else if (title == null)
        error = "Illegal file name.";
      else if (Array.IndexOf(FILE_EXTENSIONS, extension) < 0)
        error = string.Format("\".{0}\" is not a permitted file type. Permitted file types: {1}.", extension, string.Join(", ", FILE_EXTENSIONS));
      else if (!fields.ContainsKey("wpUploadFile") || fields["wpUploadFile"].Length == 0)
        error = "The file you uploaded seems to be empty.";

      if (error != null)
      {
        return string.Format("<html><head><title>Upload file - Wiki</title></head><body><h1>Upload file</h1>\n<h2>Upload error</h2>\n<span class=\"error\">{0}</span>\n</body></html>", HttpUtility.HtmlEncode(error));
      }

      // An existing file of the same name is replaced without the file-exists warning MediaWiki
      // gives unless warnings are ignored.
      smFiles[title] = new WikiFile { Data = fields["wpUploadFile"], User = session.User, Timestamp = DateTime.UtcNow };
      // The upload also writes the file's description page.
      WikiPage page;
      if (!smPages.TryGetValue(title, out page))
      {
        page = new WikiPage { Id = smNextId++ };
        smPages[title] = page;
      }
      // Every upload here overwrites the description page's text, whereas MediaWiki writes that
      // page only when the file is new and leaves it unchanged on a re-upload.
      page.Text = field("wpUploadDescription") ?? string.Empty;
      page.Revision = smNextId++;
      page.Timestamp = DateTime.UtcNow;
      return string.Format("<html><head><title>{0} - Wiki</title></head><body><h1>{0}</h1></body></html>", HttpUtility.HtmlEncode(title));
    }

    /// <summary>
    /// Splits a multipart/form-data body into its named parts. A closing delimiter met before the
    /// last part is passed over.
    /// </summary>
    static Dictionary<string, byte[]> ParseMultipart(string contentType, byte[] body, out string fileName)
    {
      Dictionary<string, byte[]> fields = new Dictionary<string, byte[]>();
      fileName = null;
      string boundary = contentType.Substring(contentType.IndexOf("boundary=") + "boundary=".Length).Trim('"');
      byte[] delimiter = Encoding.ASCII.GetBytes("\r\n--" + boundary);
      byte[] headerEnd = Encoding.ASCII.GetBytes("\r\n\r\n");
      // The first delimiter may open the body without a line break before it.
      byte[] data = new byte[body.Length + 2];
      data[0] = (byte)'\r';
      data[1] = (byte)'\n';
      Buffer.BlockCopy(body, 0, data, 2, body.Length);

      int position = IndexOf(data, delimiter, 0);
      while (position >= 0)
      {
        int start = position + delimiter.Length;
        int next = IndexOf(data, delimiter, start);
        if (next < 0)
          break;
        bool closing = start + 1 < data.Length && data[start] == '-' && data[start + 1] == '-';
        if (!closing)
        {
          int headersEnd = IndexOf(data, headerEnd, start);
          if (headersEnd < 0 || headersEnd > next)
            break;
          string headers = Encoding.UTF8.GetString(data, start, headersEnd - start);
          Match name = Regex.Match(headers, "[; ]name=\"([^\"]*)\"");
          Match file = Regex.Match(headers, "[; ]filename=\"([^\"]*)\"");
          int contentStart = headersEnd + headerEnd.Length;
          byte[] content = new byte[next - contentStart];
          Buffer.BlockCopy(data, contentStart, content, 0, content.Length);
          if (name.Success)
            fields[name.Groups[1].Value] = content;
          if (file.Success)
            fileName = file.Groups[1].Value;
        }
        position = next;
      }
      return fields;
    }

    static int IndexOf(byte[] data, byte[] pattern, int start)
    {
      for (int i = start; i <= data.Length - pattern.Length; i++)
      {
        int j = 0;
        while (j < pattern.Length && data[i + j] == pattern[j])
          j++;
        if (j == pattern.Length)
          return i;
      }
      return -1;
    }
  }
}
