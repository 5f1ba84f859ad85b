// Stand-in for a MoinMoin wiki, for the MoinMoin deploy tool: answers WikiRPC version 2 over XML-RPC
// (POST <any path>?action=xmlrpc2 on 127.0.0.1) with system.multicall, getRPCVersionSupported,
// getAuthToken, applyAuthToken, getAllPages, getPage, putPage, listAttachments, getAttachment and
// putAttachment, and keeps the pages and attachments it is sent. Each is also written to the data
// folder so that a deploy can be read back:
//   <data>/pages/<page name, percent-escaped>/text and attachments/<attachment name>
// Start: mono MoinMoinServer.exe [--port 8091] [--data folder] [--user name --password secret]
// With --user only that user (after applyAuthToken) may write; without it anyone may. An empty token
// is taken as anonymous.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using CookComputing.XmlRpc;

namespace MoinMoinServer
{
  internal class Fault : Exception
  {
    public Fault(object code, string message) : base(message)
    {
      Code = code;
    }

    public object Code { get; private set; }
  }

  internal class Page
  {
    public string Text;
    public SortedDictionary<string, byte[]> Attachments = new SortedDictionary<string, byte[]>(StringComparer.Ordinal);
  }

  internal static class Program
  {
    private static string smDataFolder = "moinmoin-data";
    private static string smUser;
    private static string smPassword;
    private static readonly HashSet<string> smTokens = new HashSet<string>();
    private static readonly SortedDictionary<string, Page> smPages = new SortedDictionary<string, Page>(StringComparer.Ordinal);

    // The user of the request being served, set by applyAuthToken; null is anonymous.
    private static string smRequestUser;

    private static int Main(string[] args)
    {
      int port = 8091;
      for (int i = 0; i + 1 < args.Length; i += 2)
      {
        switch (args[i])
        {
          case "--port": port = Int32.Parse(args[i + 1]); break;
          case "--data": smDataFolder = args[i + 1]; break;
          case "--user": smUser = args[i + 1]; break;
          case "--password": smPassword = args[i + 1]; break;
          default:
            Console.Error.WriteLine("usage: MoinMoinServer [--port N] [--data folder] [--user name --password secret]");
            return 2;
        }
      }

      string baseUrl = String.Format("http://127.0.0.1:{0}/", port);
      HttpListener listener = new HttpListener();
      listener.Prefixes.Add(baseUrl);
      listener.Start();
      Console.WriteLine("MoinMoin stand-in listening on {0}, data in {1}", baseUrl, Path.GetFullPath(smDataFolder));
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
      if (context.Request.HttpMethod != "POST" || context.Request.QueryString["action"] != "xmlrpc2")
      {
        context.Response.StatusCode = 404;
        return;
      }

      smRequestUser = null;
      string methodName;
      object[] args = XmlRpcSerializer.ReadMethodCall(context.Request.InputStream, out methodName);
      byte[] reply;
      try
      {
        reply = XmlRpcSerializer.WriteMethodResponse(Dispatch(methodName, args));
      }
      catch (Fault fault)
      {
        reply = XmlRpcSerializer.WriteFault(fault.Code, fault.Message);
      }
      catch (Exception ex)
      {
        reply = XmlRpcSerializer.WriteFault(0, ex.GetType().Name + ": " + ex.Message);
      }
      context.Response.ContentType = "text/xml";
      context.Response.ContentLength64 = reply.Length;
      context.Response.OutputStream.Write(reply, 0, reply.Length);
    }

    private static object Dispatch(string methodName, object[] args)
    {
      if (methodName == "system.multicall")
        return MultiCall((object[])args[0]);

      object result;
      try
      {
        result = Call(methodName, args);
        Console.WriteLine("{0}: ok", methodName);
      }
      catch (Fault fault)
      {
        Console.WriteLine("{0}: fault {1} {2}", methodName, fault.Code, fault.Message);
        throw;
      }
      catch (Exception ex)
      {
        Console.WriteLine("{0}: fault 0 {1}", methodName, ex.Message);
        throw new Fault(0, ex.GetType().Name + ": " + ex.Message);
      }
      return result;
    }

    /// <summary>Runs each call in turn; a result goes back as [value], a fault as its struct.</summary>
    private static object[] MultiCall(object[] calls)
    {
      object[] results = new object[calls.Length];
      for (int i = 0; i < calls.Length; i++)
      {
        XmlRpcStruct call = (XmlRpcStruct)calls[i];
        try
        {
          results[i] = new object[] { Dispatch((string)call["methodName"], (object[])call["params"]) };
        }
        catch (Fault fault)
        {
          XmlRpcStruct faultStruct = new XmlRpcStruct();
          faultStruct["faultCode"] = fault.Code;
          faultStruct["faultString"] = fault.Message;
          results[i] = faultStruct;
        }
      }
      return results;
    }

    private static object Call(string methodName, object[] args)
    {
      switch (methodName)
      {
        case "getRPCVersionSupported": return 2;
        case "getAuthToken": return GetAuthToken((string)args[0], (string)args[1]);
        case "applyAuthToken": return ApplyAuthToken((string)args[0]);
        case "getAllPages": return new List<string>(smPages.Keys).ToArray();
        case "getPage": return Find((string)args[0]).Text;
        case "putPage": return PutPage((string)args[0], (string)args[1]);
        case "listAttachments": return new List<string>(Find((string)args[0]).Attachments.Keys).ToArray();
        case "getAttachment": return GetAttachment((string)args[0], (string)args[1]);
        case "putAttachment": return PutAttachment((string)args[0], (string)args[1], (byte[])args[2]);
        default: throw new Fault(0, "No such method: " + methodName);
      }
    }

    private static string GetAuthToken(string user, string password)
    {
      if (smUser == null || user != smUser || password != smPassword)
        return String.Empty;
      string token = Guid.NewGuid().ToString("N");
      smTokens.Add(token);
      return token;
    }

    private static string ApplyAuthToken(string token)
    {
      if (String.IsNullOrEmpty(token))
      {
        smRequestUser = null;
        return "SUCCESS";
      }
      if (!smTokens.Contains(token))
        throw new Fault("INVALID", "Invalid token.");
      smRequestUser = smUser;
      return "SUCCESS";
    }

    /// <summary>
    /// Write rights depend only on whether --user was given and a valid token was applied in this
    /// request; MoinMoin itself also checks each page's access control lists, which this stub does
    /// not have.
    /// </summary>
    private static void CheckWrite()
    {
      if (smUser != null && smRequestUser == null)
        throw new Fault(1, "You are not allowed to edit this page");
    }

    private static Page Find(string pageName)
    {
      Page page;
      if (!smPages.TryGetValue(pageName, out page))
        throw new Fault("NOT_EXIST", "No such page was found.");
      return page;
    }

    /// <summary>
    /// Only the latest text is kept, in memory and in the single text file; MoinMoin stores each
    /// saved text as a new revision of the page.
    /// </summary>
    private static bool PutPage(string pageName, string text)
    {
      if (String.IsNullOrEmpty(pageName))
        throw new Fault("INVALID", "pagename can't be empty");
      CheckWrite();
      Page page;
      if (!smPages.TryGetValue(pageName, out page))
      {
        page = new Page();
        smPages[pageName] = page;
      }
      else if (page.Text == text)
      {
        throw new Fault(1, "You did not change the page content, not saved!");
      }
      page.Text = text;

      string folder = PageFolder(pageName);
      Directory.CreateDirectory(folder);
      File.WriteAllText(Path.Combine(folder, "text"), text);
      return true;
    }

    private static byte[] GetAttachment(string pageName, string attachmentName)
    {
      byte[] data;
      if (!Find(pageName).Attachments.TryGetValue(attachmentName, out data))
        throw new Fault("NOT_EXIST", "Attachment not found");
      return data;
    }

    private static bool PutAttachment(string pageName, string attachmentName, byte[] data)
    {
      if (String.IsNullOrEmpty(attachmentName) || attachmentName.IndexOfAny(new char[] { '/', '\\' }) >= 0 || attachmentName == "." || attachmentName == "..")
        throw new Fault("INVALID", "Invalid attachment name");
      CheckWrite();
      Page page;
      if (!smPages.TryGetValue(pageName, out page))
      {
        page = new Page();
        smPages[pageName] = page;
      }
      page.Attachments[attachmentName] = data;

      string folder = Path.Combine(PageFolder(pageName), "attachments");
      Directory.CreateDirectory(folder);
      File.WriteAllBytes(Path.Combine(folder, attachmentName), data);
      return true;
    }

    private static string PageFolder(string pageName)
    {
      return Path.Combine(Path.Combine(smDataFolder, "pages"), Uri.EscapeDataString(pageName));
    }
  }
}
