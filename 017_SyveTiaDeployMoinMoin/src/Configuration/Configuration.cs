/*
 * Holds the wiki connection settings and turns them into a working XML-RPC client. The five fields
 * are saved as newline-separated text, encrypted through DPAPI with a fixed salt string, and read
 * back in the same order. The static validators check dialog input one field at a time and return
 * a message for display. GetClient builds the xmlrpc2 endpoint from the wiki location and
 * authenticates when asked, and GetFullNameOfPage places deployed pages beneath the parent page.
 */
using System;
using System.IO;
using System.Text;
using SyveTia.Deploy.MoinMoin.Properties;
using SyveTia.Deploy.MoinMoin.XML_RPC;

namespace SyveTia.Deploy.MoinMoin.Configuration
{
  public class Configuration
  {
    private static readonly string SYVETIA_SALT = "SyveTia.Deploy.MoinMoin";

    /// <summary>
    /// Any failure is printed and gives null instead of an exception, whether it is a missing file,
    /// a decryption error or a malformed boolean line. The salt returned by Decrypt is not used.
    /// </summary>
    public static Configuration Load(string path)
    {
      Configuration result = null;
      try
      {
        using (FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read, 1024))
        {
          using (TextReader textReader = new StreamReader(fileStream))
          {
            string serializedConfiguration = textReader.ReadToEnd();
            textReader.Close();

            string salt;
            result = new Configuration(com.obviex.DPAPI.Decrypt(serializedConfiguration, SYVETIA_SALT, out salt));
          }
        }
      }
      catch (Exception e)
      {
        for (Exception i = e; i != null; i = i.InnerException)
          Console.Error.WriteLine(i.Message);
      }

      return result;
    }

    /// <summary>
    /// Creates or overwrites the file at path; if encryption or writing fails, the error chain is
    /// printed and false is returned.
    /// </summary>
    public static bool Save(Configuration configuration, string path)
    {
      bool result = false;
      try
      {
        string serializedConfiguration = configuration.ToString();
        string encryptedConfiguration = com.obviex.DPAPI.Encrypt(com.obviex.DPAPI.KeyType.UserKey, serializedConfiguration, SYVETIA_SALT);

        using (FileStream fileStream = new FileStream(path, FileMode.Create))
        {
          using (TextWriter textWriter = new StreamWriter(fileStream))
          {
            textWriter.Write(encryptedConfiguration);
            textWriter.Close();
          }
        }

        result = true;
      }
      catch (Exception e)
      {
        for (Exception i = e; i != null; i = i.InnerException)
          Console.Error.WriteLine(i.Message);
      }

      return result;
    }

    /// <returns><i>true</i> if the transforming wiki-location is a well-formed HTTP URI, else <i>false</i>.</returns>
    public static bool ValidateWikiLocation(string wikiLocation, out string validationMessage)
    {
      // The argument must not be null. Text that is not an absolute URI, such as a bare wiki,
      // throws UriFormatException and its message is returned. An ftp location parses but fails
      // the scheme check, and only http or https pass.
      bool result;
      if (wikiLocation.Length > 0)
      {
        try
        {
          Uri uri = new Uri(wikiLocation);
          if (uri.Scheme == Uri.UriSchemeHttp)
          {
            result = true;
            validationMessage = string.Empty;
          }
          else if (uri.Scheme == Uri.UriSchemeHttps)
          {
            result = true;
            validationMessage = string.Empty;
          }
          else
          {
            result = false;
            validationMessage = Resources.WikiLocation_InvalidScheme;
          }
        }
        catch (UriFormatException e)
        {
          result = false;
          validationMessage = e.Message;
        }
      }
      else
      {
        result = false;
        validationMessage = Resources.WikiLocation_Empty;
      }

      return result;
    }

    public static bool ValidateParentPage(string parentPage, out string validationMessage)
    {
      bool result;
      if (parentPage.Length == 0)
      {
        result = true;
        validationMessage = string.Empty;
      }
      else
      {
        // The path is resolved against a placeholder host and must come back unchanged. Docs/Sub
        // gives /Docs/Sub and round-trips. ../Docs collapses to Docs, /Docs loses its leading
        // slash and Docs?x gains a query, so all three are rejected.
        try
        {
          Uri parentPageUri = new Uri(new Uri("http://wiki.example/"), parentPage);
          if (parentPageUri.PathAndQuery.Length > 0 && parentPageUri.Query.Length == 0)
          {
            string expectedParentPage = Uri.UnescapeDataString(parentPageUri.PathAndQuery.Substring(1));
            if (String.Compare(expectedParentPage, parentPage, StringComparison.Ordinal) == 0)
            {
              result = true;
              validationMessage = string.Empty;
            }
            else
            {
              result = false;
              validationMessage = Resources.ParentPage_InvalidPath;
            }
          }
          else
          {
            result = false;
            validationMessage = Resources.ParentPage_InvalidPath;
          }
        }
        catch (UriFormatException e)
        {
          result = false;
          validationMessage = e.Message;
        }
      }

      return result;
    }

    public static bool ValidateUserName(bool useNameAndPassword, string userName, out string validationMessage)
    {
      bool result;
      // A name is only required when name-and-password login is on; otherwise any value, including
      // empty, passes, and the password validator below follows the same rule.
      if (useNameAndPassword)
      {
        if (userName.Length > 0)
        {
          result = true;
          validationMessage = string.Empty;
        }
        else
        {
          result = false;
          validationMessage = Resources.UserName_Empty;
        }
      }
      else
      {
        result = true;
        validationMessage = string.Empty;
      }

      return result;
    }

    public static bool ValidateUserPassword(bool useNameAndPassword, string userPassword, out string validationMessage)
    {
      bool result;
      if (useNameAndPassword)
      {
        if (userPassword.Length > 0)
        {
          result = true;
          validationMessage = string.Empty;
        }
        else
        {
          result = false;
          validationMessage = Resources.UserPassword_Empty;
        }
      }
      else
      {
        result = true;
        validationMessage = string.Empty;
      }

      return result;
    }

    public Configuration()
    {
      mWikiLocation = string.Empty;
      mParentPage = string.Empty;
      mUseNameAndPassword = false;
      mUserName = string.Empty;
      mUserPassword = string.Empty;
    }

    public Configuration(string wikiLocation, string parentPage, bool useNameAndPassword, string userName, string userPassword)
    {
      mWikiLocation = wikiLocation;
      mParentPage = parentPage;
      mUseNameAndPassword = useNameAndPassword;
      mUserName = userName;
      mUserPassword = userPassword;
    }

    public Configuration(string serializedConfiguration)
    {
      FromString(serializedConfiguration);
    }

    public String WikiLocation
    {
      get { return mWikiLocation; }
    }

    public String ParentPage
    {
      get { return mParentPage; }
    }

    public bool UseNameAndPassword
    {
      get { return mUseNameAndPassword; }
    }

    public String UserName
    {
      get { return mUserName; }
    }

    public String UserPassword
    {
      get { return mUserPassword; }
    }

    /// <summary>
    /// Writes one field per line in the fixed order that FromString reads back, with the boolean as
    /// True or False. A value containing a line break would shift every later field.
    /// </summary>
    public override string ToString()
    {
      StringBuilder serialized = new StringBuilder();
      serialized.AppendLine(mWikiLocation);
      serialized.AppendLine(mParentPage);
      serialized.AppendLine(mUseNameAndPassword.ToString());
      serialized.AppendLine(mUserName);
      serialized.AppendLine(mUserPassword);
      return serialized.ToString();
    }

    private void FromString(string serializedConfiguration)
    {
      using (StringReader stringReader = new StringReader(serializedConfiguration))
      {
        mWikiLocation = stringReader.ReadLine();
        mParentPage = stringReader.ReadLine();
        string useNameAndPassword = stringReader.ReadLine();
        // Convert.ToBoolean accepts True or False in any case. A missing line reads as null and
        // gives false, while any other text throws, which Load catches.
        mUseNameAndPassword = Convert.ToBoolean(useNameAndPassword);
        mUserName = stringReader.ReadLine();
        mUserPassword = stringReader.ReadLine();
      }
    }

    public XML_RPC.MoinMoin GetClient()
    {
      // The endpoint is the wiki location with the xmlrpc2 action as its query, so a location
      // ending in /wiki ends in /wiki?action=xmlrpc2.
      Uri uri = new Uri(String.Format("{0}?action=xmlrpc2", WikiLocation));
      XML_RPC.MoinMoin client = new XML_RPC.MoinMoin(uri.AbsoluteUri);
      if (UseNameAndPassword)
      {
        // The token is fetched and applied once here, and the client also keeps the credentials so
        // it can fetch a token again for each later call.
        string authToken;
        authToken = client.getAuthToken(UserName, UserPassword);
        client.applyAuthToken(authToken);
      }

      int rpcVersion = client.getRPCVersionSupported();
      // A server reporting version 1 or lower is rejected: the message is printed and null is
      // returned instead of a client.
      if (rpcVersion < 2)
      {
        Console.Error.WriteLine(Resources.Unsupported_XML_RPC_VersionFormat(rpcVersion));
        client = null;
      }

      return client;
    }

    /// <summary>
    /// Builds the page's wiki name by URI resolution under a placeholder host. The parent gets a
    /// trailing slash so it is kept as a folder: Docs with Intro resolves to /Docs/Intro and
    /// returns Docs/Intro, whereas without the slash Intro would replace Docs. The result is
    /// unescaped, so names with spaces come back unchanged.
    /// </summary>
    public string GetFullNameOfPage(string pageName)
    {
      Uri location = new Uri("http://wiki.example/");
      Uri parentPageUri;
      if (ParentPage.Length > 0)
      {
        string parentLocation;
        if (!ParentPage.EndsWith("/"))
        {
          parentLocation = String.Format("{0}/", ParentPage);
        }
        else
        {
          parentLocation = ParentPage;
        }
        parentPageUri = new Uri(location, parentLocation);
      }
      else
      {
        parentPageUri = location;
      }
      Uri full = new Uri(parentPageUri, pageName);
      return Uri.UnescapeDataString(full.PathAndQuery.Substring(1));
    }

    private string mWikiLocation;
    private string mParentPage;
    private bool mUseNameAndPassword;
    private string mUserName;
    private string mUserPassword;
  }
}
