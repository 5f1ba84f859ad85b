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
  /// <summary>The publisher application the tests run in (one per process), with its own format library.</summary>
  internal sealed class TestApplication : PublisherApplication
  {
    private static TestApplication sInstance;
    private static readonly string sRoot = Path.Combine(Path.GetTempPath(), "deploytest-app-" + Process.GetCurrentProcess().Id);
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
            Harness.WriteFormatLibrary(Path.Combine(sRoot, "Formats"));
            sInstance = new TestApplication();
          }
          return sInstance;
        }
      }
    }

    public static string Root { get { return sRoot; } }

    public override int ID { get { return 21; } }
    public override int Version { get { return 1; } }
    public override string FamilyPreferencesDirectoryPath { get { return GetService<PublisherPreferences>().FamilyPreferencesDirectory; } }
    public override string ApplicationPreferencesDirectoryPath { get { return GetService<PublisherPreferences>().ApplicationPreferencesDirectory; } }
    public override ISyveTiaHelp Help { get { return null; } }
    public override string RelativeFamilyPreferencesRootPath { get { return Path.Combine("SyveTiaDeployTests", "Family"); } }
    public override string RelativeApplicationPreferencesRootPath { get { return Path.Combine("SyveTiaDeployTests", "Application"); } }
    public override string RelativeExpressApplicationPreferencesRootPath { get { return Path.Combine("SyveTiaDeployTests", "Express"); } }
    public override string VersionDirectoryName { get { return "2026.1"; } }
    public override string[] PreviousVersionDirectoryNames { get { return new[] { "2026.1" }; } }
    public override string RootInstallationDirectoryPath { get { return sRoot; } }
    public override string ApplicationName { get { return "Deploy tests"; } }
    public override bool AllowDocumentScans { get { return false; } }
    public override string DefaultApplicationFormatsPath { get { return Path.Combine(sRoot, "Formats"); } }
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
    public const string FormatName = "Deploy Test";
    public const string WikiActionID = "moinmoin";
    public const string WikiInfoType = "wiki";

    public static string ProductBin
    {
      get { return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(Harness).Assembly.Location), "../../../bin")); }
    }

    public static string RepositoryRoot
    {
      get { return Path.GetFullPath(Path.Combine(ProductBin, "..")); }
    }

    public static string NewFolder()
    {
      string folder = Path.Combine(Path.GetTempPath(), "deploytest-" + Path.GetRandomFileName());
      Directory.CreateDirectory(folder);
      return folder;
    }

    /// <summary>
    /// A format that generates without documents: a shell (index.html, the compose descriptors) and the pages of
    /// the groups Guide and Tutorial, each page marked for deployment, plus the wiki deployer's manifest.
    /// </summary>
    public static void WriteFormatLibrary(string formatsDirectory)
    {
      string formatDirectory = Path.Combine(formatsDirectory, FormatName);
      Directory.CreateDirectory(Path.Combine(formatDirectory, "Transforms"));
      // The engine looks for its python helper (wwhelper:python/...) for every stage.
      Directory.CreateDirectory(Path.Combine(formatsDirectory, "Helpers", "python"));
      string deployer = MakeRelativeUri(formatDirectory + "/", Path.Combine(ProductBin, "SyveTia.Deploy.MoinMoin.exe"));
      File.WriteAllText(Path.Combine(formatDirectory, "format.wwfmt"),
@"<?xml version=""1.0"" encoding=""utf-8""?>
<Format xmlns=""urn:SyveTia-Engine-Format-Schema"" version=""1.0"">
  <Capabilities>
    <Capability name=""generate-empty-project"" value=""true"" />
    <Capability name=""deployment-action-id"" value=""" + WikiActionID + @""" />
    <Capability name=""deployment-action-uri"" value=""wwformat:" + deployer + @""" />
    <Capability name=""deployment-info-type"" value=""" + WikiInfoType + @""" />
    <Capability name=""composition-transform"" value=""wwformat:Transforms/compose.xsl"" />
    <Capability name=""composition-descriptor"" value=""wwcomposition.xml"" />
    <Capability name=""composition-shell-descriptor"" value=""wwcomposition-shell.xml"" />
  </Capabilities>
  <TaskGroups>
    <TaskGroup name=""generate""><Task name=""Generate"" pipeline="""" /></TaskGroup>
    <TaskGroup name=""reports""><Task name=""Links"" pipeline=""Pages"" /></TaskGroup>
  </TaskGroups>
  <Pipelines>
    <Pipeline name=""Pages"">
      <Stage type=""xsl"" action=""wwformat:Transforms/site.xsl"" />
    </Pipeline>
  </Pipelines>
</Format>");
      File.WriteAllText(Path.Combine(formatDirectory, "Transforms", "site.xsl"), SiteXsl);
      File.WriteAllText(Path.Combine(formatDirectory, "Transforms", "compose.xsl"), ComposeXsl);
    }

    private static string MakeRelativeUri(string fromDirectory, string toFile)
    {
      return new Uri(fromDirectory).MakeRelativeUri(new Uri(toFile)).ToString();
    }

    private const string SiteXsl = @"<?xml version=""1.0"" encoding=""UTF-8""?>
<xsl:stylesheet version=""1.0"" xmlns:xsl=""http://www.w3.org/1999/XSL/Transform""
  xmlns:wwfiles=""urn:SyveTia-Engine-Files-Schema""
  xmlns:wwexsldoc=""urn:SyveTia-XSLT-Extension-Document""
  xmlns:wwprojext=""urn:SyveTia-XSLT-Extension-Project""
  xmlns:wwfilesystem=""urn:SyveTia-XSLT-Extension-FileSystem""
  xmlns:msxsl=""urn:schemas-microsoft-com:xslt""
  exclude-result-prefixes=""wwexsldoc wwprojext wwfilesystem msxsl"">
 <xsl:param name=""GlobalInput"" />
 <xsl:param name=""GlobalPipelineName"" />
 <xsl:param name=""GlobalProject"" />
 <xsl:param name=""GlobalFiles"" />
 <xsl:variable name=""Out"" select=""wwprojext:GetTargetOutputDirectoryPath()"" />
 <xsl:template name=""page"">
  <xsl:param name=""path"" />
  <xsl:param name=""content"" />
  <xsl:param name=""type"" select=""'page'"" />
  <xsl:param name=""deploy"" select=""'true'"" />
  <xsl:param name=""method"" select=""'html'"" />
  <xsl:variable name=""full"" select=""wwfilesystem:Combine($Out, $path)"" />
  <xsl:value-of select=""wwexsldoc:Document(msxsl:node-set($content), $full, 'utf-8', $method)"" />
  <wwfiles:File path=""{$full}"" type=""{$type}"" checksum="""" groupID="""" documentID="""" deploy=""{$deploy}"" />
 </xsl:template>
 <xsl:template match=""/"">
  <wwfiles:Files version=""1.0"">
   <xsl:call-template name=""page"">
    <xsl:with-param name=""path"" select=""'index.html'"" />
    <xsl:with-param name=""content""><html><body><div id=""toc""><ul role=""tree""><li>shell</li></ul></div></body></html></xsl:with-param>
   </xsl:call-template>
   <xsl:call-template name=""page"">
    <xsl:with-param name=""path"" select=""'wwcomposition-shell.xml'"" />
    <xsl:with-param name=""content""><ShellDescriptor xmlns=""urn:SyveTia-Reverb-Composition-Schema"" formatName=""Deploy Test""><EntryFile name=""index.html"" /><SpliceAnchor parcelsContainerID=""toc"" treeRole=""tree"" /><ComposeOutputs><File path=""index.html"" /></ComposeOutputs><InvalidationSurface><File path=""index.html"" /></InvalidationSurface></ShellDescriptor></xsl:with-param>
    <xsl:with-param name=""method"" select=""'xml'"" />
   </xsl:call-template>
   <xsl:call-template name=""group""><xsl:with-param name=""name"" select=""'Guide'"" /></xsl:call-template>
   <xsl:call-template name=""group""><xsl:with-param name=""name"" select=""'Tutorial'"" /></xsl:call-template>
   <xsl:call-template name=""page"">
    <xsl:with-param name=""path"" select=""'wiki/page.txt'"" />
    <xsl:with-param name=""content""><text>= Deployed =</text></xsl:with-param>
    <xsl:with-param name=""deploy"" select=""'false'"" />
    <xsl:with-param name=""method"" select=""'text'"" />
   </xsl:call-template>
   <xsl:call-template name=""page"">
    <xsl:with-param name=""path"" select=""'wiki/deploy.xml'"" />
    <xsl:with-param name=""content""><Deploy xmlns=""urn:SyveTia-Wiki-MoinMoin-Deployment-Schema""><Page name=""Deployed"" source=""{wwfilesystem:Combine($Out, 'wiki/page.txt')}"" /></Deploy></xsl:with-param>
    <xsl:with-param name=""method"" select=""'xml'"" />
    <xsl:with-param name=""type"" select=""'wiki'"" />
    <xsl:with-param name=""deploy"" select=""'false'"" />
   </xsl:call-template>
  </wwfiles:Files>
 </xsl:template>
 <xsl:template name=""group"">
  <xsl:param name=""name"" />
  <xsl:call-template name=""page"">
   <xsl:with-param name=""path"" select=""concat($name, '/page.html')"" />
   <xsl:with-param name=""content""><html><body><xsl:value-of select=""$name"" /></body></html></xsl:with-param>
  </xsl:call-template>
  <xsl:call-template name=""page"">
   <xsl:with-param name=""path"" select=""concat($name, '/wwcomposition.xml')"" />
   <xsl:with-param name=""content""><Descriptor xmlns=""urn:SyveTia-Reverb-Composition-Schema"" groupName=""{$name}"" groupID=""{$name}-id"" groupTitle=""{$name}"" formatName=""Deploy Test"" entryHref=""{$name}/page.html"" /></xsl:with-param>
   <xsl:with-param name=""method"" select=""'xml'"" />
  </xsl:call-template>
  <xsl:call-template name=""page"">
   <xsl:with-param name=""path"" select=""concat($name, '/wwcomposition-manifest.html')"" />
   <xsl:with-param name=""content""><li data-group-title=""{$name}""><a class=""ww_skin_toc_entry_title"" href=""{$name}/page.html"" title=""{$name}""><xsl:value-of select=""$name"" /></a></li></xsl:with-param>
  </xsl:call-template>
 </xsl:template>
</xsl:stylesheet>";

    // Renders the merge settings as nested lists, each placed group as the leaf placeholder the engine fills
    // from the group's manifest.
    private const string ComposeXsl = @"<?xml version=""1.0"" encoding=""UTF-8""?>
<xsl:stylesheet version=""1.0"" xmlns:xsl=""http://www.w3.org/1999/XSL/Transform""
  xmlns:wwproject=""urn:SyveTia-Publish-Project""
  xmlns:wwcompose=""urn:SyveTia-Reverb-Composition-Render""
  exclude-result-prefixes=""wwproject wwcompose"">
 <xsl:output method=""html"" />
 <xsl:param name=""ParameterComposeSpec"" />
 <xsl:param name=""ParameterToggleTooltip"" />
 <xsl:param name=""ParameterTOCIconPosition"" />
 <xsl:template match=""/"">
  <ul><xsl:apply-templates select=""$ParameterComposeSpec/wwcompose:ComposeInput/wwproject:MergeSettings/*"" /></ul>
 </xsl:template>
 <xsl:template match=""wwproject:TOC"">
  <li><xsl:value-of select=""@Name"" /><ul><xsl:apply-templates select=""*"" /></ul></li>
 </xsl:template>
 <xsl:template match=""wwproject:MergeGroup"">
  <wwcomposeleaf manifest=""{@wwcompose:manifest}"" title=""{@Title}""></wwcomposeleaf>
 </xsl:template>
</xsl:stylesheet>";

    /// <summary>A new project in a new folder with the groups Guide and Tutorial and one target of the test format, generated.</summary>
    public static FormatTarget NewGeneratedTarget()
    {
      TestApplication.Instance.ToString();
      string folder = NewFolder();
      SyveTia.Publish.Core.Project.Project project = ProjectManager.Instance.NewProject(Path.Combine(folder, "site.wep"));
      foreach (string name in new[] { "Guide", "Tutorial" })
      {
        SyveTia.Publish.Core.Project.Documents.Group group = project.GroupManager.NewGroup(project.GroupManager.Nodes, name);
        group.Name = name;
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
