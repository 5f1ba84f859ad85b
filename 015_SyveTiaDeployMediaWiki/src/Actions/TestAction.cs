/*
 * Checks that a configuration can actually be used to deploy. First both the index and API scripts
 * must answer an HTTP GET with status 200. Then a Site is created, with login when credentials are
 * configured, and its rights must include writeapi, createpage and edit, checked in that order.
 * Execute returns the verdict, and ExecuteMessage holds the reason for the first check that
 * failed, or stays empty on success.
 */
using System;
using System.Net;
using System.Configuration;
using SyveTia.Deploy.MediaWiki.Configuration;
using SyveTia.Deploy.MediaWiki.Client;
using Properties = SyveTia.Deploy.MediaWiki.Properties;

namespace SyveTia.Deploy.MediaWiki.Actions {
  public class TestAction : IAction {
    private const string CONFIG_DEBUGAPI = "DebugApi";
    private const string USER_RIGHT_WRITE_API = "writeapi";
    private const string USER_RIGHT_CREATE_PAGE = "createpage";
    private const string USER_RIGHT_EDIT = "edit";

    private Configuration.Configuration mConfiguration;
    private string mExecuteMessage;
    /// <summary>
    /// Any status other than 200, or any exception from the request, counts as the script not
    /// existing. The response is closed so its connection is released.
    /// </summary>
    private static bool UriExists(Uri targetUri) {
      bool ret = false;
      try {
        HttpConnector connector = new HttpConnector(false);
        HttpWebResponse response = connector.Get(targetUri);
        if (response.StatusCode == HttpStatusCode.OK) {
          ret = true;
        }
        response.Close();
      }
      catch { }
      return ret;
    }

    public TestAction(Configuration.Configuration configuration) {
      mConfiguration = configuration;
      mExecuteMessage = string.Empty;
    }

    public string ExecuteMessage {
      get {
        return mExecuteMessage;
      }
    }

    public bool Execute() {
      bool ret = false;
      // Cleared on each run so a repeated Execute never shows a previous failure.
      mExecuteMessage = string.Empty;
      try {
        bool debug;
        if (!bool.TryParse(ConfigurationManager.AppSettings[CONFIG_DEBUGAPI], out debug)) {
          debug = false;
        }
        Uri baseUri = new Uri(mConfiguration.WikiLocation);
        if (!baseUri.PathAndQuery.EndsWith("/")) {
          baseUri = new Uri(string.Format("{0}/", baseUri.ToString()));
        }
        Uri indexUri = new Uri(baseUri, mConfiguration.SiteIndex);
        bool exists = UriExists(indexUri);
        if (exists) {
          Uri apiUri = new Uri(baseUri, mConfiguration.SiteApi);
          exists = UriExists(apiUri);
          if (exists) {
            Site site;
            if (mConfiguration.UseNameAndPassword) {
              site = new Site(baseUri, indexUri, apiUri, false, debug);
              site.Login(mConfiguration.UserName, mConfiguration.UserPassword, mConfiguration.UserDomain);
            }
            else {
              site = new Site(baseUri, indexUri, apiUri, true, debug);
            }
            // Only the first missing right is reported. A user lacking both createpage and edit
            // sees only the createpage message.
            if (site.Rights.Contains(USER_RIGHT_WRITE_API)) {
              if (site.Rights.Contains(USER_RIGHT_CREATE_PAGE)) {
                if (site.Rights.Contains(USER_RIGHT_EDIT)) {
                  ret = true;
                }
                else {
                  mExecuteMessage = Properties.Resources.Rights_EditMissing;
                }
              }
              else {
                mExecuteMessage = Properties.Resources.Rights_CreatePageMissing;
              }
            }
            else {
              mExecuteMessage = Properties.Resources.Rights_WriteApiMissing;
            }
          }
          else {
            mExecuteMessage = Properties.Resources.SiteFile_MissingFormat(apiUri.ToString());
          }
        }
        else {
          mExecuteMessage = Properties.Resources.SiteFile_MissingFormat(indexUri.ToString());
        }
      }
      catch (Exception exIn) {
        // Exceptions from URI parsing, connection or login are gathered into one message: a fixed
        // header, a blank line, then each exception's text down the inner-exception chain, one per
        // line.
        string failureMessage = string.Format("{0}\n\n", Properties.Resources.ConnectionOrAuthenticationFailure);
        for (Exception ex = exIn; ex != null; ex = ex.InnerException) {
          failureMessage += string.Format("{0}\n", ex.Message);
          Console.Error.WriteLine(ex.Message);
        }
        mExecuteMessage = failureMessage;
      }
      return ret;
    }
  }
}
