/*
 * Runs SyveTia.Deploy.MoinMoin.exe as a separate process against a server bound to a new folder,
 * both made per test instance and removed in Dispose. A deploy test saves a configuration and
 * writes a deploy manifest listed in a files-info file. It then checks the tool's exit code and
 * the files the server stored. Pages are put under the configured parent, so My Intro is stored as
 * Docs/My Intro. Other cases are a repeated deploy of unchanged text, a write refused for a wrong
 * password, bad command lines, and the configure dialog.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using SyveTia.Deploy.Tests;
using Xunit;
using MoinMoinConfiguration = SyveTia.Deploy.MoinMoin.Configuration.Configuration;

namespace SyveTia.Deploy.MoinMoin.Tests
{
  /// <summary>
  /// The MoinMoin tool as the publisher starts it (configure / deploy), against the stand-in
  /// MoinMoin server where only user bob may write.
  /// </summary>
  public class MoinMoinTests : IClassFixture<UserKeyFolder>, IDisposable
  {
    private static readonly byte[] Image = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 1, 2, 3 };
    private const string Exe = "SyveTia.Deploy.MoinMoin.exe";

    private readonly string mFolder;
    private readonly StandInServer mServer;

    public MoinMoinTests()
    {
      mFolder = Harness.NewFolder();
      mServer = new StandInServer("MoinMoinServer.exe", Path.Combine(mFolder, "wiki"), "--user", "bob", "--password", "secret");
    }

    public void Dispose()
    {
      mServer.Dispose();
      Directory.Delete(mFolder, true);
    }

    private string Location
    {
      // The wiki lives at the URL path /wiki on the server's port, and the tool is given that full
      // location.
      get { return "http://127.0.0.1:" + mServer.Port + "/wiki"; }
    }

    private string SaveConfiguration(string password)
    {
      string path = Path.Combine(mFolder, "moinmoin.cfg");
      // The values are wiki location, parent page Docs, sign-in on, user bob and the given
      // password. Unlike Confluence, there is no space key.
      Assert.True(MoinMoinConfiguration.Save(new MoinMoinConfiguration(Location, "Docs", true, "bob", password), path));
      return path;
    }

    /// <summary>Writes the files-info and a manifest with one page and its image; returns the files-info path.</summary>
    private string WriteManifest()
    {
      File.WriteAllText(Path.Combine(mFolder, "intro.txt"), "= Intro =\n\n{{attachment:logo.png}}");
      File.WriteAllBytes(Path.Combine(mFolder, "logo.png"), Image);
      // The page body refers to the attachment by name, and the attachment is listed inside its
      // Page element.
      return WriteManifest("<Page source=\"" + Path.Combine(mFolder, "intro.txt") + "\" name=\"My Intro\">" +
        "<Attachment source=\"" + Path.Combine(mFolder, "logo.png") + "\" name=\"logo.png\"/></Page>");
    }

    private string WriteManifest(string pages)
    {
      string manifest = Path.Combine(mFolder, "moinmoin-deploy.xml");
      File.WriteAllText(manifest, "<Deploy xmlns=\"urn:SyveTia-Wiki-MoinMoin-Deployment-Schema\">" + pages + "</Deploy>");
      string filesInfo = Path.Combine(mFolder, "files.xml");
      File.WriteAllText(filesInfo, "<Files xmlns=\"urn:SyveTia-Engine-Files-Schema\"><File type=\"wiki\" path=\"" + manifest + "\"/></Files>");
      return filesInfo;
    }

    /// <summary>Where the server keeps a page's files.</summary>
    private string Stored(string pageName, string file)
    {
      // Uri.EscapeDataString turns "Docs/My Intro" into "Docs%2FMy%20Intro", so a page under its
      // parent is one folder, not two nested ones.
      return Path.Combine(mServer.DataFolder, "pages", Uri.EscapeDataString(pageName), file);
    }

    [Fact]
    public void DeployPutsThePageAndItsAttachmentUnderTheParent()
    {
      Assert.Equal(0, Harness.Run(mFolder, Exe, "deploy", SaveConfiguration("secret"), "wiki", WriteManifest()));

      // The page name reaches the wiki as written, not percent-escaped.
      Assert.Equal("= Intro =\n\n{{attachment:logo.png}}", File.ReadAllText(Stored("Docs/My Intro", "text")));
      // The attachment bytes come back unchanged under the page's attachments folder.
      Assert.Equal(Image, File.ReadAllBytes(Stored("Docs/My Intro", "attachments/logo.png")));
    }

    [Theory]
    [InlineData("publish", "a.cfg", "wiki", "files.xml")]
    [InlineData("clean", "a.cfg")]
    [InlineData("deploy", "a.cfg", "wiki")]
    [InlineData("configure", "a.cfg")]
    public void UnknownActionOrWrongArgumentCountExitsWithMinusOne(params string[] args)
    {
      // Publish is an unknown action; the others are clean, or deploy or configure with too few
      // arguments. All end with 255, which is -1 reduced to an 8-bit Unix exit status.
      Assert.Equal(255, Harness.Run(mFolder, Exe, args));
    }

    [Fact]
    public void AnUnchangedPageCountsAsDeployed()
    {
      string configuration = SaveConfiguration("secret");
      string filesInfo = WriteManifest();
      // The first deploy stores the page; the second reuses the same configuration and files.
      Assert.Equal(0, Harness.Run(mFolder, Exe, "deploy", configuration, "wiki", filesInfo));

      // The server answers the second put of the same text with fault 1.
      Assert.Equal(0, Harness.Run(mFolder, Exe, "deploy", configuration, "wiki", filesInfo));
    }

    [Fact]
    public void AWriteRefusedForBadCredentialsFailsTheDeploy()
    {
      // With a wrong password the token is empty, and the server refuses the anonymous write (fault 1).
      Assert.Equal(255, Harness.Run(mFolder, Exe, "deploy", SaveConfiguration("wrong"), "wiki", WriteManifest("<Page name=\"Intro\"/>")));
      // No text file exists for Docs/Intro, so the refused write left no page behind.
      Assert.False(File.Exists(Stored("Docs/Intro", "text")));
    }

    [Fact]
    public void ConfigureTestsTheConnectionAndSavesTheSettingsOnOK()
    {
      string output = Path.Combine(mFolder, "out.cfg");
      List<string> messageBoxes = new List<string>();
      string testError = null;

      // The configure action gets a configuration path that was never written and the path where
      // OK saves the settings.
      int exitCode = Harness.RunDialog(typeof(MoinMoinConfiguration).Assembly, new[] { "configure", Path.Combine(mFolder, "none.cfg"), output }, dialog =>
      {
        Harness.Find<TextBox>(dialog, "mWikiLocationTextBox").Text = Location;
        Harness.Find<TextBox>(dialog, "mParentPageTextBox").Text = "Docs";
        Harness.Find<CheckBox>(dialog, "mUseNameAndPasswordCheckbox").Checked = true;
        Harness.Find<TextBox>(dialog, "mUserNameTextBox").Text = "bob";
        Harness.Find<TextBox>(dialog, "mUserPasswordTextBox").Text = "secret";

        Button test = Harness.Find<Button>(dialog, "mTestButton");
        test.PerformClick();
        // The test result is read by reflection from the form's private ErrorProvider. An empty
        // error on the test button is taken as a working connection and login.
        ErrorProvider errors = (ErrorProvider)dialog.GetType().GetField("mErrorProvider", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog);
        testError = errors.GetError(test);
        Harness.Find<Button>(dialog, "mOKButton").PerformClick();
      }, messageBoxes);

      Assert.Equal(0, exitCode);
      Assert.Equal("", testError);
      // Exactly one message box appears, the one the test button shows while it verifies the
      // settings.
      Assert.Equal(new[] { "Verifying the wiki server connection and login settings." }, messageBoxes);
      MoinMoinConfiguration saved = MoinMoinConfiguration.Load(output);
      Assert.Equal(Location, saved.WikiLocation);
      Assert.Equal("Docs", saved.ParentPage);
      // The password is saved and loaded back as entered.
      Assert.Equal("secret", saved.UserPassword);
    }
  }
}
