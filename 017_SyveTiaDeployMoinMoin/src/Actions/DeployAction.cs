/*
 * Publishes built pages and their attachments to a MoinMoin wiki over XML-RPC. A files-index XML
 * document is searched for the first File entry whose type matches the requested deploy-info type,
 * and its path leads to a deployment XML document. Each Page element there names a wiki page, an
 * optional source file and child Attachment elements. Execute walks the pages in document order,
 * writes each with putPage under the configured parent, then uploads its attachments. Ordinary
 * failures are logged and only make the overall result false, while an XML-RPC fault other than an
 * unchanged page aborts the remaining pages.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.XPath;
using CookComputing.XmlRpc;
using SyveTia.Deploy.MoinMoin.Configuration;
using SyveTia.Deploy.MoinMoin.Properties;
using SyveTia.Deploy.MoinMoin.XML_RPC;

namespace SyveTia.Deploy.MoinMoin.Actions
{
  public class DeployAction : IAction
  {
    /// <summary>
    /// Both shared expressions are compiled once with the wwdeploy prefix bound. The page
    /// expression is absolute from the root, while the attachment expression is relative and must
    /// be evaluated against a Page node.
    /// </summary>
    static DeployAction()
    {
      XmlNamespaceManager namespaceManager = new XmlNamespaceManager(new NameTable());
      namespaceManager.AddNamespace("wwdeploy", Deploy_Namespace);

      smPagesExpression = XPathExpression.Compile("/wwdeploy:Deploy/wwdeploy:Page", namespaceManager);
      smAttachmentsExpression = XPathExpression.Compile("wwdeploy:Attachment", namespaceManager);
    }

    static private XPathExpression PagesExpression
    {
      get { return smPagesExpression; }
    }

    static private XPathExpression AttachmentsExpression
    {
      get { return smAttachmentsExpression; }
    }

    /// <summary>
    /// Returns null for an empty or missing path instead of throwing, but malformed XML still
    /// throws from the XPathDocument constructor and is caught by Execute. Whitespace-only nodes
    /// are dropped while parsing.
    /// </summary>
    static XPathDocument LoadDocument(string path)
    {
      XPathDocument result = null;
      if (!string.IsNullOrEmpty(path) && File.Exists(path))
      {
        XmlReaderSettings settings = new XmlReaderSettings();
        settings.IgnoreWhitespace = true;
        settings.ValidationType = ValidationType.None;

        using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read, 1024))
        {
          using (XmlReader reader = XmlReader.Create(stream, settings))
          {
            result = new XPathDocument(reader);
            reader.Close();
            stream.Close();
          }
        }
      }

      return result;
    }

    /// <summary>
    /// Reads the whole page source as text using StreamReader's default UTF-8 decoding with
    /// byte-order-mark detection. A missing file gives null and an empty file gives an empty
    /// string, and Execute rejects both.
    /// </summary>
    static string LoadPageContent(string pagePath)
    {
      string result = null;
      if (!string.IsNullOrEmpty(pagePath) && File.Exists(pagePath))
      {
        using (FileStream stream = new FileStream(pagePath, FileMode.Open, FileAccess.Read, FileShare.Read, 1024))
        {
          using (TextReader reader = new StreamReader(stream))
          {
            result = reader.ReadToEnd();
            reader.Close();
            stream.Close();
          }
        }
      }

      return result;
    }

    /// <summary>
    /// Builds one exact-size array: each Read result is copied into its own trimmed chunk, and the
    /// chunks are then joined. For a 20000-byte file read in full blocks, the chunks are 8192, 8192
    /// and 3616 bytes, copied at offsets 0, 8192 and 16384.
    /// </summary>
    static byte[] ReadAsBytes(string path)
    {
      byte[] result = null;
      if (!string.IsNullOrEmpty(path) && File.Exists(path))
      {
        try
        {
          List<byte[]> buffers = new List<byte[]>();
          int totalBytesRead = 0;
          using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read, 8192))
          {
            byte[] buffer = new byte[8192];
            int bytesRead = stream.Read(buffer, 0, buffer.Length);
            while (bytesRead > 0)
            {
              byte[] pruned = new byte[bytesRead];
              Array.Copy(buffer, 0, pruned, 0, pruned.Length);
              buffers.Add(pruned);
              totalBytesRead += bytesRead;
              bytesRead = stream.Read(buffer, 0, buffer.Length);
            }
            stream.Close();
          }

          // An empty file leaves the total at zero, so null is returned and PutAttachments reports
          // it as a read failure.
          if (totalBytesRead > 0)
          {
            result = new byte[totalBytesRead];
            int transferStart = 0;
            foreach (byte[] buffer in buffers)
            {
              buffer.CopyTo(result, transferStart);
              transferStart += buffer.Length;
            }
          }
        }
        catch (Exception e)
        {
          // I/O errors are logged here and become a null result, so one unreadable attachment does
          // not stop the deployment.
          for (Exception i = e; i != null; i = i.InnerException)
            Console.Error.WriteLine(i.Message);
        }
      }

      return result;
    }

    public static bool InvokeAction(string configurationPath, string deployInfoType, string filesInfoPath)
    {
      bool result = false;
      try
      {
        Configuration.Configuration configuration = Configuration.Configuration.Load(configurationPath);
        if (configuration != null)
        {
          DeployAction action = new DeployAction(configuration, deployInfoType, filesInfoPath);
          result = action.Execute();
        }
      }
      catch (Exception e)
      {
        for (Exception i = e; i != null; i = i.InnerException)
          Console.Error.WriteLine(i.Message);
      }

      return result;
    }

    public DeployAction(Configuration.Configuration configuration, string deployInfoType, string filesInfoPath)
    {
      mConfiguration = configuration;
      mDeployInfoType = deployInfoType;
      mFilesInfoPath = filesInfoPath;
      mDeplyInfoExpression = null;
    }

    private XPathExpression DeployInfoExpression
    {
      get
      {
        if (mDeplyInfoExpression == null)
        {
          XmlNamespaceManager namespaceManager = new XmlNamespaceManager(new NameTable());
          namespaceManager.AddNamespace("wwfiles", Files_Namespace);

          string expression = String.Format("/wwfiles:Files/wwfiles:File[@type = '{0}']", mDeployInfoType);
          mDeplyInfoExpression = XPathExpression.Compile(expression, namespaceManager);
        }
        return mDeplyInfoExpression;
      }
    }

    /// <summary>
    /// Only the first matching File element is used. If its path attribute is empty or names a file
    /// that does not exist, null is returned even when a later match would be valid.
    /// </summary>
    String QueryDeploymentInfoPath(XPathDocument filesInfo)
    {
      string deploymentInfoPath = null;
      XPathNodeIterator nodes = filesInfo.CreateNavigator().Select(DeployInfoExpression);
      if (nodes.MoveNext())
      {
        string infoPath = nodes.Current.GetAttribute("path", "");
        if (!string.IsNullOrEmpty(infoPath) && File.Exists(infoPath))
        {
          deploymentInfoPath = infoPath;
        }
      }
      return deploymentInfoPath;
    }

    string LocateDeploymentInfoPath()
    {
      string infoPath = null;
      XPathDocument document = LoadDocument(mFilesInfoPath);
      if (document != null)
      {
        infoPath = QueryDeploymentInfoPath(document);
      }
      return infoPath;
    }

    /// <summary>
    /// Returns null when the files index, its matching entry or the deployment document cannot be
    /// found, which Execute reports as missing deploy information.
    /// </summary>
    XPathNodeIterator QueryPages()
    {
      XPathNodeIterator nodes = null;
      string deploymentInfoPath = LocateDeploymentInfoPath();
      if (!string.IsNullOrEmpty(deploymentInfoPath))
      {
        XPathDocument document = LoadDocument(deploymentInfoPath);
        if (document != null)
        {
          nodes = document.CreateNavigator().Select(PagesExpression);
        }
      }
      return nodes;
    }

    /// <summary>
    /// Uploads every Attachment child of one page and keeps trying the rest after a skip or
    /// refusal, but then returns false. A page with no attachments returns true. An XML-RPC fault
    /// is logged and rethrown, which ends the whole deployment in Execute's catch.
    /// </summary>
    private bool PutAttachments(XML_RPC.MoinMoin client, string wikiPageName, XPathNavigator pageNavigator)
    {
      bool result = true;
      XPathNodeIterator attachments = pageNavigator.Select(AttachmentsExpression);
      if (attachments.Count > 0)
      {
        while (attachments.MoveNext())
        {
          // Both the source file path and the wiki attachment name are required, and a missing one
          // is logged as invalid and counted as a failure.
          string buildAttachmentPath = attachments.Current.GetAttribute("source", "");
          string attachmentName = attachments.Current.GetAttribute("name", "");
          if (!string.IsNullOrEmpty(buildAttachmentPath) && !string.IsNullOrEmpty(attachmentName))
          {
            byte[] attachment = ReadAsBytes(buildAttachmentPath);
            if (attachment != null)
            {
              try
              {
                if (client.putAttachment(wikiPageName, attachmentName, attachment))
                {
                  Console.WriteLine(Resources.PutAttachmentSuccessFormat(wikiPageName, attachmentName));
                }
                else
                {
                  string error = Resources.PutAttachmentFailureFormat(wikiPageName, attachmentName);
                  Console.Error.WriteLine(error);
                  result = false;
                }
              }
              catch (XmlRpcFaultException e)
              {
                string error = Resources.PutAttachmentFailureFormat(wikiPageName, attachmentName);
                Console.Error.WriteLine(error);
                Console.Error.WriteLine("{0}: {1}", e.FaultCode, e.FaultString);
                throw (e);
              }
            }
            else
            {
              string error = Resources.AttachmentReadFailureFormat(buildAttachmentPath, attachmentName);
              Console.Error.WriteLine(error);
              result = false;
            }
          }
          else
          {
            string error = Resources.InvalidAttachmentSourceOrNameFormat(buildAttachmentPath, attachmentName);
            Console.Error.WriteLine(error);
            result = false;
          }
        }
      }
      return result;
    }

    public bool Execute()
    {
      bool result = false;
      try
      {
        XPathNodeIterator pages = QueryPages();
        if (pages != null)
        {
          // GetClient authenticates and checks the server's RPC version before any page is sent.
          XML_RPC.MoinMoin client = mConfiguration.GetClient();
          // The result becomes true once pages are found and is only lowered from here, so one
          // failing page marks the run failed without stopping later pages.
          result = true;
          while (pages.MoveNext())
          {
            string buildPagePath = pages.Current.GetAttribute("source", "");
            string pageName = pages.Current.GetAttribute("name", "");

            // A Page with out a source is a heading page..
            string pageContent;
            if (string.IsNullOrEmpty(buildPagePath))
            {
              // Generate the heading page..
              pageContent = String.Format("= {0} =", pageName);
            }
            else
            {
              pageContent = LoadPageContent(buildPagePath);
            }

            // This check comes after the heading case, so a heading page still needs a name, and a
            // source that is missing or empty is reported instead of uploaded.
            if (!string.IsNullOrEmpty(pageContent) && !string.IsNullOrEmpty(pageName))
            {
              // The page name is placed under the configured parent page: with parent Docs, Intro
              // becomes Docs/Intro.
              string fullName = mConfiguration.GetFullNameOfPage(pageName);
              bool result2;
              try
              {
                result2 = client.putPage(fullName, pageContent);
                if (result2)
                {
                  Console.WriteLine(Resources.PutPageSuccessFormat(pageName));
                }
                else
                {
                  string error = Resources.PutPageFailureFormat(pageName, buildPagePath, fullName);
                  Console.Error.WriteLine(error);
                  result = false;
                }
              }
              catch (XmlRpcFaultException ex)
              {
                // Fault code 1 is treated as an unchanged page: it counts as success and its
                // attachments are still uploaded. The server refuses a write with the same code
                // ("You are not allowed to edit this page"), and that is a failure.
                if (ex.FaultCode == 1 && ex.FaultString.IndexOf("not allowed", StringComparison.OrdinalIgnoreCase) < 0)
                {
                  // Issue with the change having no real change.
                  result2 = true;

                  Console.WriteLine(Resources.PutPageNoChangeFormat(pageName, buildPagePath, fullName));
                }
                else
                {
                  string error = Resources.PutPageFailureFormat(pageName, buildPagePath, fullName);
                  Console.Error.WriteLine(error);
                  Console.Error.WriteLine("{0}: {1}", ex.FaultCode, ex.FaultString);
                  result = false;
                  throw (ex);
                }
              }

              // Attachments go to the full wiki name, and only when the page write succeeded or
              // counted as unchanged; a refused putPage skips them.
              if (result2)
              {
                if (!PutAttachments(client, fullName, pages.Current))
                {
                  result = false;
                }
              }
            }
            else
            {
              string error = Resources.PutPageArgumentsInvalidFormat(pageName, buildPagePath);
              Console.Error.WriteLine(error);
              result = false;
            }
          }
        }
        else
        {
          string error = Resources.DeployInfoNotFound;
          Console.Error.WriteLine(error);
          result = false;
        }
      }
      catch (Exception e)
      {
        // Any exception, including a rethrown fault, stops the remaining pages; the whole
        // inner-exception chain is printed before returning false.
        for (Exception i = e; i != null; i = i.InnerException)
          Console.Error.WriteLine(i.Message);

        result = false;
      }

      return result;
    }

    #region Constants (Readonly)
    /// <summary>
    /// Namespace URIs bound to the wwfiles and wwdeploy prefixes; elements in the input XML must
    /// use these exact URIs to match.
    /// </summary>
    private static readonly string Files_Namespace = "urn:SyveTia-Engine-Files-Schema";
    private static readonly string Deploy_Namespace = "urn:SyveTia-Wiki-MoinMoin-Deployment-Schema";
    #endregion

    #region Statics
    private static XPathExpression smPagesExpression;
    private static XPathExpression smAttachmentsExpression;
    #endregion

    private Configuration.Configuration mConfiguration;
    private string mDeployInfoType;
    private string mFilesInfoPath;
    private XPathExpression mDeplyInfoExpression;
  }
}
