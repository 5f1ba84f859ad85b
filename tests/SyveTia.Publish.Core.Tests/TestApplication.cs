/*
 * Supplies the host application that the core tests run against, and the xUnit fixture that
 * creates and disposes it. TestApplication places every preferences path in a per-run folder under
 * local application data, named from a fresh GUID. It resolves the formats and installation paths
 * relative to the test assembly's folder. ApplicationFixture builds one host plus a temporary work
 * folder, and ApplicationCollection makes xUnit share that single fixture across the "Application"
 * collection. Dispose then removes both folders and, if it is empty, their common parent.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SyveTia.Common;
using SyveTia.License;
using SyveTia.Publish.Core.Format;
using SyveTia.Publish.Core.Services;
using Xunit;

namespace SyveTia.Publish.Core.Tests
{
  // The engine's host, set up the way the programs set up theirs (006 AutomapApplication, 011
  // PublisherProApplication): preferences in their own folder, the licence store beside them (no
  // key, so the application runs as an evaluation), the application format library and a workspace
  // manager registered in OnInitialize.
  class TestApplication : PublisherApplication
  {
    /// <summary>
    /// Folder of the test assembly. The installation root and the Formats folder are resolved one
    /// level above it, so the build must place them there.
    /// </summary>
    public static readonly string TestDir = Path.GetDirectoryName(typeof(TestApplication).Assembly.Location);
    /// <summary>
    /// Static, so it is computed once per process. The "N" format gives 32 hex digits without
    /// hyphens, and each run gets its own folder under "SyveTia.Publish.Core.Tests".
    /// </summary>
    static readonly string RelativeRoot = Path.Combine("SyveTia.Publish.Core.Tests", Guid.NewGuid().ToString("N"));

    public TestApplication() : base(false)
    {
    }

    /// <summary>
    /// Absolute form of RelativeRoot. The workspace manager is placed under it, and the fixture
    /// deletes it at teardown.
    /// </summary>
    public static string PreferencesRoot
    {
      get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), RelativeRoot); }
    }

    public override string RelativeFamilyPreferencesRootPath { get { return Path.Combine(RelativeRoot, "Family"); } }
    public override string RelativeApplicationPreferencesRootPath { get { return Path.Combine(RelativeRoot, "Publisher"); } }
    public override string RelativeExpressApplicationPreferencesRootPath { get { return Path.Combine(RelativeRoot, "Express"); } }
    public override string VersionDirectoryName { get { return "10.0"; } }
    public override string[] PreviousVersionDirectoryNames { get { return new string[] { "10.0" }; } }
    /// <summary>
    /// Both preferences folders are read from the PublisherPreferences service on every access. The
    /// licence file paths below therefore follow wherever that service puts the application
    /// preferences folder.
    /// </summary>
    public override string FamilyPreferencesDirectoryPath { get { return GetService<PublisherPreferences>().FamilyPreferencesDirectory; } }
    public override string ApplicationPreferencesDirectoryPath { get { return GetService<PublisherPreferences>().ApplicationPreferencesDirectory; } }
    /// <summary>
    /// GetFullPath collapses the "..", so a TestDir of C:\build\Tests gives C:\build.
    /// </summary>
    public override string RootInstallationDirectoryPath { get { return Path.GetFullPath(Path.Combine(TestDir, "..")); } }
    public override string ApplicationName { get { return "Publisher"; } }
    public override bool AllowDocumentScans { get { return true; } }
    public override string DefaultApplicationFormatsPath { get { return Path.GetFullPath(Path.Combine(TestDir, "..", "Formats")); } }
    public override Dictionary<string, string> LegacyFormatLibraryDirectoryPaths { get { return new Dictionary<string, string>(); } }
    public override int ID { get { return ApplicationID.SyveTiaPublisherPro; } }
    public override int Version { get { return 10; } }
    public override ISyveTiaHelp Help { get { return null; } }

    // Nothing listens here: the licence client gets a refused connection.
    public override Uri LicenseServerUri { get { return new Uri("http://127.0.0.1:1/"); } }
    public override string LicenseCapabilitiesPath { get { return Path.Combine(ApplicationPreferencesDirectoryPath, "SyveTia.liccap"); } }
    public override string LicenseInfoPath { get { return Path.Combine(ApplicationPreferencesDirectoryPath, "SyveTia.licinfo"); } }
    public override string LicensePayloadPath { get { return Path.Combine(ApplicationPreferencesDirectoryPath, "SyveTia.licpay"); } }
    public override string LicensePath { get { return Path.Combine(ApplicationPreferencesDirectoryPath, "SyveTia.lic"); } }
    public override SyveTiaLicenseInfo CreateLicenseInfo() { return new SyveTiaLicenseInfo(); }
    public override ISyveTiaLicenseCollection GetCapabilitiesCollection() { return SyveTiaLicenseCollection.CreatePlainText(LicenseCapabilitiesPath); }
    public override ISyveTiaLicenseCollection GetLicenseCollection()
    {
      // The encrypted licence store is opened with a password made of the machine ID on both sides
      // of a colon.
      string password = string.Format("{0}:{1}", SyveTiaLicenseInfo.MachineID, SyveTiaLicenseInfo.MachineID);
      return SyveTiaLicenseCollection.CreateEncrypted(LicensePath, password);
    }
    public override void UpdateLicenseCollection(string keyFilePath) { }
    public override void OnRegistration(bool forceRefresh) { }

    /// <summary>
    /// Registers the services the engine looks up by type: the shared instances of both format
    /// factories, and a workspace manager. The workspace folder sits inside PreferencesRoot, so the
    /// fixture's teardown removes it too.
    /// </summary>
    protected override void OnInitialize()
    {
      AddService(typeof(DefaultApplicationFormatFactory), DefaultApplicationFormatFactory.Instance);
      AddService(typeof(PreviewFormatFactory), PreviewFormatFactory.Instance);
      AddService(typeof(IWorkspaceManager), new WorkspaceManager(Path.Combine(PreferencesRoot, "Workspaces"), 20));
    }
  }

  public class ApplicationFixture : IDisposable
  {
    public ApplicationFixture()
    {
      Application = new TestApplication();
      // Each fixture gets its own "publishcore-" folder under the temp path, so concurrent runs do
      // not collide.
      WorkDir = Path.Combine(Path.GetTempPath(), "publishcore-" + Guid.NewGuid().ToString("N"));
      Directory.CreateDirectory(WorkDir);
    }

    internal TestApplication Application { get; private set; }
    public string WorkDir { get; private set; }

    /// <summary>
    /// Returns WorkDir\name and creates it if needed. CreateDirectory does not fail on an existing
    /// folder, so two calls with the same name share one folder.
    /// </summary>
    public string NewDir(string name)
    {
      string dir = Path.Combine(WorkDir, name);
      Directory.CreateDirectory(dir);
      return dir;
    }

    public void Dispose()
    {
      // The host is disposed before its folders are deleted. Each deletion sits in its own
      // try/catch, so a locked or missing folder neither fails teardown nor stops the next
      // deletion.
      Application.Dispose();
      try { Directory.Delete(WorkDir, true); } catch { }
      try { Directory.Delete(TestApplication.PreferencesRoot, true); } catch { }
      // The folder above is the tests' own; it goes once no other run holds a folder in it.
      try { Directory.Delete(Path.GetDirectoryName(TestApplication.PreferencesRoot)); } catch { }
    }
  }

  /// <summary>
  /// Binds the "Application" name used by the test classes to one ApplicationFixture, which xUnit
  /// creates once and disposes after the last test in the collection.
  /// </summary>
  [CollectionDefinition("Application")]
  public class ApplicationCollection : ICollectionFixture<ApplicationFixture>
  {
  }
}
