/*
 * Runs SyveTia.Deploy.Confluence.exe as a separate process and checks what the server stored on
 * disk under DataFolder/DOC/<title>. xUnit builds a new instance per test, so each test gets its
 * own folder and server, and Dispose stops the server and deletes the folder. A deploy test saves
 * a configuration with SaveConfiguration, writes a deploy manifest and a files-info file naming it
 * with WriteManifest, then checks the exit code. The dialog test drives the configure form through
 * Harness.RunDialog, filling controls by name and recording the message boxes shown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using SyveTia.Deploy.Tests;
using Xunit;
using ConfluenceConfiguration = SyveTia.Deploy.Confluence.Configuration.Configuration;

namespace SyveTia.Deploy.Confluence.Tests
{
  /// <summary>
  /// The Confluence tool as the publisher starts it (configure / deploy), against the stand-in
  /// Confluence server with user bob.
  /// </summary>
  public class ConfluenceTests : IClassFixture<UserKeyFolder>, IDisposable
  {
    private static readonly byte[] Image = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 1, 2, 3 };
    private const string Exe = "SyveTia.Deploy.Confluence.exe";

    private readonly string mFolder;
    private readonly StandInServer mServer;

    public ConfluenceTests()
    {
      mFolder = Harness.NewFolder();
      // The server accepts user bob with password secret. BadCredentialsFailTheDeploy shows that
      // another password is refused.
      mServer = new StandInServer("ConfluenceServer.exe", Path.Combine(mFolder, "wiki"), "--user", "bob", "--password", "secret");
    }

    public void Dispose()
    {
      mServer.Dispose();
      Directory.Delete(mFolder, true);
    }

    private string Location
    {
      get { return "http://127.0.0.1:" + mServer.Port; }
    }

    private string SaveConfiguration(string password)
    {
      string path = Path.Combine(mFolder, "confluence.cfg");
      // The values, in the order the dialog test fills them: wiki location, space key DOC, parent
      // page Home, sign-in on, user bob, and the given password.
      Assert.True(ConfluenceConfiguration.Save(new ConfluenceConfiguration(Location, "DOC", "Home", true, "bob", password), path));
      return path;
    }

    /// <summary>Writes the files-info and the deploy manifest holding the pages; returns the files-info path.</summary>
    private string WriteManifest(string pages)
    {
      string manifest = Path.Combine(mFolder, "confluence-deploy.xml");
      File.WriteAllText(manifest, "<Deploy xmlns=\"urn:SyveTia-Wiki-Confluence-Deployment-Schema\">" + pages + "</Deploy>");
      string filesInfo = Path.Combine(mFolder, "files.xml");
      // The tool finds the manifest through the File entry of type wiki, the same word passed on
      // the command line before the files-info path.
      File.WriteAllText(filesInfo, "<Files xmlns=\"urn:SyveTia-Engine-Files-Schema\"><File type=\"wiki\" path=\"" + manifest + "\"/></Files>");
      return filesInfo;
    }

    private string Stored(string title, string file)
    {
      // The server keeps each page in a folder named by space key and title. The folder holds
      // page.txt, parent.txt, labels.txt and an attachments folder.
      return Path.Combine(mServer.DataFolder, "DOC", title, file);
    }

    [Fact]
    public void DeployPutsPagesLabelsAndAttachmentsUnderTheirParents()
    {
      File.WriteAllText(Path.Combine(mFolder, "intro.txt"), "h1. Intro\n\n!logo.png!");
      File.WriteAllBytes(Path.Combine(mFolder, "logo.png"), Image);
      string filesInfo = WriteManifest(
        "<Page source=\"" + Path.Combine(mFolder, "intro.txt") + "\" name=\"Intro\" parent=\"Guide\" labels=\"manual\">" +
        "<Attachment source=\"" + Path.Combine(mFolder, "logo.png") + "\" name=\"logo.png\" mime-type=\"image/png\"/></Page>" +
        "<Page name=\"Chapter One\"/>");

      // The arguments are action, configuration, the type named in files-info, and the files-info
      // path; 0 is success.
      Assert.Equal(0, Harness.Run(mFolder, Exe, "deploy", SaveConfiguration("secret"), "wiki", filesInfo));

      Assert.Equal("h1. Intro\n\n!logo.png!", File.ReadAllText(Stored("Intro", "page.txt")));
      Assert.Equal(Image, File.ReadAllBytes(Stored("Intro", "attachments/logo.png")));
      Assert.Equal("manual", File.ReadAllText(Stored("Intro", "labels.txt")).Trim());
      // Intro is stored under the parent its Page element names, not under the configured one.
      Assert.Equal("Guide", File.ReadAllText(Stored("Intro", "parent.txt")));
      // A page without a source gets a heading; it and the created parent hang under the configured parent.
      Assert.Equal("= Chapter One =", File.ReadAllText(Stored("Chapter One", "page.txt")));
      Assert.Equal("Home", File.ReadAllText(Stored("Chapter One", "parent.txt")));
      Assert.Equal("Parent", File.ReadAllText(Stored("Home", "page.txt")));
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
    public void BadCredentialsFailTheDeploy()
    {
      string filesInfo = WriteManifest("<Page name=\"Intro\"/>");

      Assert.Equal(255, Harness.Run(mFolder, Exe, "deploy", SaveConfiguration("wrong"), "wiki", filesInfo));
      // No page folder exists, so the failed sign-in stopped the deploy before any page was put.
      Assert.False(Directory.Exists(Path.Combine(mServer.DataFolder, "DOC", "Intro")));
    }

    [Fact]
    public void APageTheServerRefusesFailsTheDeployButTheOthersArePut()
    {
      // The server faults on a title holding ':'.
      string filesInfo = WriteManifest("<Page name=\"Bad: Name\"/><Page name=\"Good\"/>");

      Assert.Equal(255, Harness.Run(mFolder, Exe, "deploy", SaveConfiguration("secret"), "wiki", filesInfo));
      // The refused page does not stop the others: Good is still stored, but the exit code reports
      // the failure.
      Assert.Equal("= Good =", File.ReadAllText(Stored("Good", "page.txt")));
    }

    [Fact]
    public void ConfigureTestsTheConnectionAndSavesTheSettingsOnOK()
    {
      string output = Path.Combine(mFolder, "out.cfg");
      List<string> messageBoxes = new List<string>();
      string testError = null;

      // The configure action gets a configuration path that was never written and the path where
      // OK saves the settings.
      int exitCode = Harness.RunDialog(typeof(ConfluenceConfiguration).Assembly, new[] { "configure", Path.Combine(mFolder, "none.cfg"), output }, dialog =>
      {
        Harness.Find<TextBox>(dialog, "mWikiLocationTextBox").Text = Location;
        Harness.Find<TextBox>(dialog, "mSpaceKeyTextBox").Text = "DOC";
        Harness.Find<TextBox>(dialog, "mParentPageTextBox").Text = "Home";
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
      // Exactly one message box appears, the one from the connection test.
      Assert.Equal(new[] { "Test SyveTia Publish to Confluence Connection" }, messageBoxes);
      ConfluenceConfiguration saved = ConfluenceConfiguration.Load(output);
      Assert.Equal(Location, saved.WikiLocation);
      Assert.Equal("Home", saved.ParentPage);
      Assert.True(saved.UseNameAndPassword);
      // The password is saved and loaded back as entered.
      Assert.Equal("secret", saved.UserPassword);
    }
  }
}
