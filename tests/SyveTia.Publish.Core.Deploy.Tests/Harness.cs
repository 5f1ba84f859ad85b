using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using SyveTia.Common;
using SyveTia.License;
using SyveTia.Publish.Core;
using SyveTia.Publish.Core.Format;
using SyveTia.Publish.Core.Project;
using SyveTia.Publish.Core.Services;
using SyveTia.Publish.Core.Tasks;

namespace SyveTia.Publish.Core.Deploy.Tests
{
  /// <summary>
  /// Disposed after the last test: the application is closed, and the test run's folder and the
  /// application's preferences are removed.
  /// </summary>
  public sealed class DeploySession : IDisposable
  {
    public void Dispose()
    {
      TestApplication.Close();
      try { Directory.Delete(Harness.Root, true); } catch { }
      try { Directory.Delete(TestApplication.PreferencesRoot, true); } catch { }
      // The folder above is the tests' own; it goes once no other run holds a folder in it.
      try { Directory.Delete(Path.GetDirectoryName(TestApplication.PreferencesRoot)); } catch { }
    }
  }

  /// <summary>
  /// The publisher application the tests run in (one per process), with the product's format library
  /// and its preferences in a folder of the run's own.
  /// </summary>
  internal sealed class TestApplication : PublisherApplication
  {
    private static TestApplication sInstance;
    private static readonly string sRoot = Path.Combine(Harness.Root, "app");
    private static readonly string sRelativeRoot = Path.Combine("SyveTiaDeployTests", Guid.NewGuid().ToString("N"));
    private ISyveTiaLicenseCollection mCapabilities;
    private ISyveTiaLicenseCollection mLicenses;

    private TestApplication() : base(false)
    {
      AddService(typeof(IWorkspaceManager), new WorkspaceManager(Path.Combine(sRoot, "Workspaces"), 20));
    }

    public static TestApplication Instance
    {
      get
      {
        lock (typeof(TestApplication))
        {
          if (sInstance == null)
          {
            Directory.CreateDirectory(sRoot);
            sInstance = new TestApplication();
          }
          return sInstance;
        }
      }
    }

    public static string Root { get { return sRoot; } }

    public static string PreferencesRoot
    {
      get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), sRelativeRoot); }
    }

    /// <summary>Disposes the instance, if one was made, which writes its preferences.</summary>
    public static void Close()
    {
      lock (typeof(TestApplication))
      {
        if (sInstance != null)
          sInstance.Dispose();
        sInstance = null;
      }
    }

    public override int ID { get { return 21; } }
    public override int Version { get { return 1; } }
    public override string FamilyPreferencesDirectoryPath { get { return GetService<PublisherPreferences>().FamilyPreferencesDirectory; } }
    public override string ApplicationPreferencesDirectoryPath { get { return GetService<PublisherPreferences>().ApplicationPreferencesDirectory; } }
    public override ISyveTiaHelp Help { get { return null; } }
    public override string RelativeFamilyPreferencesRootPath { get { return Path.Combine(sRelativeRoot, "Family"); } }
    public override string RelativeApplicationPreferencesRootPath { get { return Path.Combine(sRelativeRoot, "Application"); } }
    public override string RelativeExpressApplicationPreferencesRootPath { get { return Path.Combine(sRelativeRoot, "Express"); } }
    public override string VersionDirectoryName { get { return "2026.1"; } }
    public override string[] PreviousVersionDirectoryNames { get { return new[] { "2026.1" }; } }
    public override string RootInstallationDirectoryPath { get { return sRoot; } }
    public override string ApplicationName { get { return "Deploy tests"; } }
    public override bool AllowDocumentScans { get { return false; } }
    public override string DefaultApplicationFormatsPath { get { return Path.Combine(Harness.RepositoryRoot, "Formats"); } }
    public override Dictionary<string, string> LegacyFormatLibraryDirectoryPaths { get { return new Dictionary<string, string>(); } }
    // Nothing listens there: the licence client's calls are refused.
    public override Uri LicenseServerUri { get { return new Uri("http://127.0.0.1:9/"); } }
    public override string LicenseCapabilitiesPath { get { return Path.Combine(ApplicationPreferencesDirectoryPath, "SyveTia.liccap"); } }
    public override string LicenseInfoPath { get { return Path.Combine(ApplicationPreferencesDirectoryPath, "SyveTia.licinfo"); } }
    public override string LicensePayloadPath { get { return Path.Combine(ApplicationPreferencesDirectoryPath, "SyveTia.licpay"); } }
    public override string LicensePath { get { return Path.Combine(ApplicationPreferencesDirectoryPath, "SyveTia.lic"); } }
    public override SyveTiaLicenseInfo CreateLicenseInfo() { return new SyveTiaServerLicenseInfo(); }

    public override ISyveTiaLicenseCollection GetCapabilitiesCollection()
    {
      if (mCapabilities == null)
        mCapabilities = SyveTiaLicenseCollection.CreatePlainText(LicenseCapabilitiesPath);
      return mCapabilities;
    }

    public override ISyveTiaLicenseCollection GetLicenseCollection()
    {
      if (mLicenses == null)
        mLicenses = SyveTiaLicenseCollection.CreateEncrypted(LicensePath, "deploy-tests");
      return mLicenses;
    }

    public override void UpdateLicenseCollection(string keyFilePath) { }
    public override void OnRegistration(bool forceRefresh) { }
  }

  internal static class Harness
  {
    public const string FormatName = "SyveTia Reverb";
    public const string WikiActionID = "moinmoin";

    public static string ProductBin
    {
      get { return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(Harness).Assembly.Location), "../../../bin")); }
    }

    public static string RepositoryRoot
    {
      get { return Path.GetFullPath(Path.Combine(ProductBin, "..")); }
    }

    /// <summary>The test run's folder: the application's and the tests' folders.</summary>
    public static readonly string Root = Path.Combine(Path.GetTempPath(), "deploytest-" + Path.GetRandomFileName());

    public static string NewFolder()
    {
      string folder = Path.Combine(Root, Path.GetRandomFileName());
      Directory.CreateDirectory(folder);
      return folder;
    }

    /// <summary>
    /// A new project in a new folder with the groups Guide and Tutorial and one target of the shipped format,
    /// generated without converting a document: the shell, each group's entry page and descriptors, and the wiki manifest.
    /// </summary>
    public static FormatTarget NewGeneratedTarget()
    {
      TestApplication.Instance.ToString();
      string folder = NewFolder();
      SyveTia.Publish.Core.Project.Project project = ProjectManager.Instance.NewProject(Path.Combine(folder, "site.wep"));
      foreach (string name in new[] { "Guide", "Tutorial" })
      {
        SyveTia.Publish.Core.Project.Documents.Group group = project.GroupManager.NewGroup(project.GroupManager.Nodes, name);
        group.Name = name;
        // A document that is no longer on disk keeps the group in the generated project; the engine skips it.
        string document = Path.Combine(folder, name + ".docx");
        File.WriteAllText(document, name);
        group.AddFiles(new[] { document });
        File.Delete(document);
      }
      FormatTarget target = project.TargetManager.AddTarget("Site", new FormatInfo(FormatName, FormatType.Application));
      project.Save();

      using (GenerateTask task = new GenerateTask(target))
      {
        task.Run();
        if (task.TaskStatus != ProjectTaskStatus.Success)
          throw new InvalidOperationException("Generate failed: " + task.Result);
      }
      return target;
    }

    public static int FreePort()
    {
      TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
      probe.Start();
      int port = ((IPEndPoint)probe.LocalEndpoint).Port;
      probe.Stop();
      return port;
    }
  }

  /// <summary>
  /// s3rver (npm, installed in stubs/s3rver) on a free loopback port with one bucket; the S3 client is pointed at
  /// it through the SDK's own settings (AWS_ENDPOINT_URL_S3 and the credential variables).
  /// </summary>
  internal sealed class S3rver : IDisposable
  {
    private readonly Process mProcess;

    public S3rver(string bucket)
    {
      DataFolder = Harness.NewFolder();
      Port = Harness.FreePort();
      string program = Path.Combine(Harness.RepositoryRoot, "stubs", "s3rver", "node_modules", "s3rver", "bin", "s3rver.js");
      ProcessStartInfo info = new ProcessStartInfo("node",
        string.Format("\"{0}\" -d \"{1}\" -a 127.0.0.1 -p {2} --configure-bucket {3}", program, DataFolder, Port, bucket))
      { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
      mProcess = Process.Start(info);
      mProcess.StandardError.ReadToEndAsync();
      string line;
      while ((line = mProcess.StandardOutput.ReadLine()) != null && line.IndexOf("listening", StringComparison.OrdinalIgnoreCase) < 0)
      {
      }
      if (line == null)
        throw new InvalidOperationException("s3rver did not start");
      mProcess.StandardOutput.ReadToEndAsync();

      Url = "http://127.0.0.1:" + Port;
      Environment.SetEnvironmentVariable("AWS_ENDPOINT_URL_S3", Url);
      Environment.SetEnvironmentVariable("AWS_ACCESS_KEY_ID", "S3RVER");
      Environment.SetEnvironmentVariable("AWS_SECRET_ACCESS_KEY", "S3RVER");
      // No CloudFront here: a closed loopback port, so invalidation and distribution look-ups fail as unreachable.
      Environment.SetEnvironmentVariable("AWS_ENDPOINT_URL_CLOUDFRONT", "http://127.0.0.1:" + Harness.FreePort());
    }

    public int Port { get; private set; }
    public string Url { get; private set; }
    public string DataFolder { get; private set; }

    /// <summary>The object's content, or null when there is none.</summary>
    public string Get(string bucket, string key)
    {
      using (WebClient client = new WebClient())
      {
        try
        {
          return client.DownloadString(Url + "/" + bucket + "/" + key);
        }
        catch (WebException e)
        {
          HttpWebResponse response = e.Response as HttpWebResponse;
          if (response != null && response.StatusCode == HttpStatusCode.NotFound)
            return null;
          throw;
        }
      }
    }

    /// <summary>The keys in the bucket.</summary>
    public List<string> Keys(string bucket)
    {
      using (WebClient client = new WebClient())
      {
        string listing = client.DownloadString(Url + "/" + bucket + "?list-type=2");
        List<string> keys = new List<string>();
        foreach (Match match in Regex.Matches(listing, "<Key>([^<]*)</Key>"))
          keys.Add(WebUtility.HtmlDecode(match.Groups[1].Value));
        keys.Sort(StringComparer.Ordinal);
        return keys;
      }
    }

    public void Dispose()
    {
      if (!mProcess.HasExited)
        mProcess.Kill();
      mProcess.Dispose();
    }
  }
}
