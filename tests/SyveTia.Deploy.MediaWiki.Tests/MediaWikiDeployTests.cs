/*
 * Runs the MediaWiki deploy tool end to end against a local wiki server started with mono from the
 * product bin folder. The constructor picks a free loopback port, starts the server with that port
 * and the test user and password, and waits for its ready line; Dispose kills the server and
 * deletes the temp folder. Each deploy test writes a settings file and a files-info list naming a
 * deploy manifest, runs SyveTia.Deploy.MediaWiki.exe with them, and checks its exit code and what
 * the wiki then serves. Other tests drive the Site client, the HTMLNode parser through reflection,
 * and the configuration dialog directly.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using System.Xml;
using SyveTia.Deploy.MediaWiki.Client;
using SyveTia.Deploy.MediaWiki.Configuration;
using SyveTia.Deploy.MediaWiki.UI;
using SyveTia.Deploy.Tests;
using Xunit;

namespace SyveTia.Deploy.MediaWiki.Tests
{
  /// <summary>
  /// xUnit shares one UserKeyFolder instance across the class, while each test gets its own server
  /// and folder through the constructor and Dispose.
  /// </summary>
  public class MediaWikiDeployTests : IClassFixture<UserKeyFolder>, IDisposable
  {
    const string User = "Bob";
    const string Password = "secret";
    const string PageText = "== Overview ==\nSee [[File:Logo.png]].\n";
    /// <summary>
    /// Attachment content; the download check compares it byte for byte.
    /// </summary>
    static readonly byte[] ImageBytes = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 1, 2, 3, 4 };

    /// <summary>
    /// Three levels above the test assembly's folder; both the server and the tool are started from
    /// here.
    /// </summary>
    static readonly string ProductBin = Path.GetFullPath(Path.Combine(
      Path.GetDirectoryName(typeof(MediaWikiDeployTests).Assembly.Location), "../../../bin"));

    readonly string mDir = Path.Combine(Path.GetTempPath(), "mediawiki-" + Path.GetRandomFileName());
    readonly Process mServer;
    readonly string mWiki;

    public MediaWikiDeployTests()
    {
      Directory.CreateDirectory(mDir);
      // Port 0 makes the OS pick a free port; the listener is stopped at once so the server can
      // bind that port itself.
      TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
      probe.Start();
      int port = ((IPEndPoint)probe.LocalEndpoint).Port;
      probe.Stop();
      mWiki = string.Format("http://127.0.0.1:{0}/wiki", port);
      mServer = Process.Start(new ProcessStartInfo("mono",
        string.Format("\"{0}\" {1} {2} {3}", Path.Combine(ProductBin, "MediaWikiServer.exe"), port, User, Password))
      {
        UseShellExecute = false,
        RedirectStandardOutput = true
      });
      // The server prints one line once it listens.
      mServer.StandardOutput.ReadLine();
    }

    public void Dispose()
    {
      // Kill on a process that has already ended throws, hence the HasExited check.
      if (!mServer.HasExited)
        mServer.Kill();
      mServer.Dispose();
      Directory.Delete(mDir, true);
    }

    // The settings file as the dialog writes it on OK.
    string Settings(string password)
    {
      string path = Path.Combine(mDir, "mediawiki.cfg");
      // Asserting Save's result stops the test here if the write fails, instead of it surfacing
      // later as a deploy failure.
      Assert.True(Configuration.Configuration.Save(
        new Configuration.Configuration(mWiki, "index.php", "api.php", true, User, password, string.Empty), path));
      return path;
    }

    // The files-info list the engine writes, naming a deploy manifest with one page and one attachment.
    string FilesInfo(string attachmentName)
    {
      File.WriteAllText(Path.Combine(mDir, "overview.txt"), PageText);
      File.WriteAllBytes(Path.Combine(mDir, attachmentName), ImageBytes);
      File.WriteAllText(Path.Combine(mDir, "deploy.xml"),
        "<Deploy xmlns=\"urn:SyveTia-Wiki-MediaWiki-Deployment-Schema\">" +
        "<Page source=\"" + Path.Combine(mDir, "overview.txt") + "\" name=\"Product Overview\">" +
        "<Attachment source=\"" + Path.Combine(mDir, attachmentName) + "\" name=\"" + attachmentName + "\" />" +
        "</Page></Deploy>");
      string path = Path.Combine(mDir, "files.xml");
      // The File entry carries the same type string that the deploy tests pass to Run as their
      // third argument.
      File.WriteAllText(path,
        "<Files xmlns=\"urn:SyveTia-Engine-Files-Schema\">" +
        "<File type=\"wiki-deploy\" path=\"" + Path.Combine(mDir, "deploy.xml") + "\" /></Files>");
      return path;
    }

    // Starts the tool the way the publisher does: its arguments, the output folder as working directory.
    int Run(params string[] args)
    {
      ProcessStartInfo info = new ProcessStartInfo("mono",
        "\"" + Path.Combine(ProductBin, "SyveTia.Deploy.MediaWiki.exe") + "\" " + string.Join(" ", args))
      {
        UseShellExecute = false,
        RedirectStandardOutput = true,
        RedirectStandardError = true,
        WorkingDirectory = mDir
      };
      using (Process process = Process.Start(info))
      {
        // Both redirected streams are drained before WaitForExit, so a child writing a lot of
        // output does not block on a full pipe.
        process.StandardOutput.ReadToEnd();
        process.StandardError.ReadToEnd();
        process.WaitForExit();
        // On Unix the exit code is one byte, so an exit of -1 reads back as 255, the value the
        // failure tests compare against.
        return process.ExitCode;
      }
    }

    // The current text of a page, read back through the wiki's api.php; null when there is none.
    string PageOnWiki(string title)
    {
      XmlDocument reply = new XmlDocument();
      using (WebClient client = new WebClient())
      {
        // The title is escaped so that spaces and colons survive in the query string.
        reply.LoadXml(client.DownloadString(mWiki + "/api.php?action=query&prop=revisions&rvprop=content&format=xml&titles=" + Uri.EscapeDataString(title)));
      }
      // No rev element means the page does not exist, giving null; a page with empty text gives an
      // empty string.
      XmlNode rev = reply.SelectSingleNode("/api/query/pages/page/revisions/rev");
      return rev == null ? null : rev.InnerText;
    }

    [Fact]
    public void DeployPutsPageAndImageOnTheWiki()
    {
      Assert.Equal(0, Run("deploy", Settings(Password), "wiki-deploy", FilesInfo("Logo.png")));

      Assert.Equal(PageText, PageOnWiki("Product Overview"));
      using (WebClient client = new WebClient())
      {
        Assert.Equal(ImageBytes, client.DownloadData(mWiki + "/images/Logo.png"));
      }
    }

    [Fact]
    public void WrongPasswordFailsAndWritesNothing()
    {
      // With a wrong password the tool exits 255 and the page is never created.
      Assert.Equal(255, Run("deploy", Settings("wrong"), "wiki-deploy", FilesInfo("Logo.png")));
      Assert.Null(PageOnWiki("Product Overview"));
    }

    // A file the wiki refuses fails the deploy; the page before it is still put.
    [Fact]
    public void RefusedFileFailsTheDeploy()
    {
      Assert.Equal(255, Run("deploy", Settings(Password), "wiki-deploy", FilesInfo("setup.exe")));
      Assert.Equal(PageText, PageOnWiki("Product Overview"));
    }

    // A page that is on the wiki with no text is written over like any other.
    [Fact]
    public void DeployWritesOverAnEmptyPage()
    {
      Uri wiki = new Uri(mWiki + "/");
      // Site is used directly to create the page with empty text before the tool runs over it.
      Site site = new Site(wiki, new Uri(wiki, "index.php"), new Uri(wiki, "api.php"), false, false);
      site.Login(User, Password, string.Empty);
      ((Page)site.Pages["Product Overview"]).Save(new Dictionary<string, string> { { "text", string.Empty } });
      // An empty string rather than null shows that the page exists with no text.
      Assert.Equal(string.Empty, PageOnWiki("Product Overview"));

      Assert.Equal(0, Run("deploy", Settings(Password), "wiki-deploy", FilesInfo("Logo.png")));
      Assert.Equal(PageText, PageOnWiki("Product Overview"));
    }

    // A title with further colons keeps all of them after its namespace.
    [Fact]
    public void PageTitleKeepsColonsAfterTheNamespace()
    {
      Uri wiki = new Uri(mWiki + "/");
      Site site = new Site(wiki, new Uri(wiki, "index.php"), new Uri(wiki, "api.php"), false, false);
      // Help is taken as the namespace and dropped, and everything after the first colon is kept
      // whole.
      Assert.Equal("Foo:Bar", ((Page)site.Pages["Help:Foo:Bar"]).PageTitle);
    }

    // Reading a form's input drops the slash of "/>" but keeps those in the value.
    [Fact]
    public void TagKeepsSlashesInItsAttributeValues()
    {
      // HTMLNode is looked up by its full name through reflection and built from a raw tag string.
      Type node = typeof(Site).Assembly.GetType("SyveTia.Deploy.MediaWiki.Client.HTMLNode");
      // The raw tag is <input name="wpEditToken" value="ab/cd+\"/>: the value ends in a backslash
      // just before its closing quote, and it must still end at that quote while keeping both the
      // slash and the backslash.
      object input = Activator.CreateInstance(node, "<input name=\"wpEditToken\" value=\"ab/cd+\\\"/>");
      Assert.Equal("ab/cd+\\", ((Dictionary<string, string>)node.GetProperty("Attributes").GetValue(input, null))["value"]);
    }

    /// <summary>
    /// Each row is either an unknown action or a known one with the wrong argument count: clean is
    /// unknown, deploy gets two arguments, configure gets one.
    /// </summary>
    [Theory]
    [InlineData("clean", "settings.cfg")]
    [InlineData("deploy", "settings.cfg", "wiki-deploy")]
    [InlineData("configure", "in.cfg")]
    public void UnknownActionOrWrongArgumentCountExitsMinusOne(params string[] args)
    {
      Assert.Equal(255, Run(args));
    }

    // OK in the dialog keeps every saved value, the domain among them.
    [Fact]
    public void DialogOkKeepsTheSavedSettings()
    {
      // A non-empty domain is used so the test sees whether OK drops it.
      Configuration.Configuration saved = new Configuration.Configuration(mWiki, "index.php", "api.php", true, User, Password, "CORP");
      ConfigurationUpdate update = new ConfigurationUpdate(saved);
      using (ConfigurationForm form = new ConfigurationForm(update))
      {
        // The form is shown first, since PerformClick raises Click only on a button that can be
        // selected.
        form.Show();
        ((Button)form.AcceptButton).PerformClick();
      }
      Assert.NotNull(update.Update);
      // Both configurations are compared through their ToString output.
      Assert.Equal(saved.ToString(), update.Update.ToString());
    }
  }
}
