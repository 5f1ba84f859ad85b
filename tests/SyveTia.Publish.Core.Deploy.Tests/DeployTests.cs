/*
 * Drives the publisher's deployment through folder, S3 bucket and custom wiki targets, and
 * composes deployed groups into a shell, each time on freshly generated output from Harness. All
 * classes join the "publisher" collection, which stops them running in parallel and shares the
 * DeploySession and UserKeyFolder fixtures. A deploy is a DeployTask run, and it counts only when
 * TaskStatus is Success. Cleaning uses a new task with the same target, and DeployPreview.Resolve
 * turns a setting into an entry page location or a list of failure reasons. The composition tests
 * resolve a ComposeDestination from a deploy setting and run CompositionEngine in discovery or
 * spec mode. Messages go to a ComposeLog, whose text is the assertion message when a run fails.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SyveTia.Publish.Core.Composition;
using SyveTia.Publish.Core.Deployment;
using SyveTia.Publish.Core.Format;
using SyveTia.Publish.Core.Project;
using SyveTia.Publish.Core.Tasks;
using StandInServer = SyveTia.Deploy.Tests.StandInServer;
using UserKeyFolder = SyveTia.Deploy.Tests.UserKeyFolder;
using Xunit;
using MoinMoinConfiguration = SyveTia.Deploy.MoinMoin.Configuration.Configuration;

namespace SyveTia.Publish.Core.Deploy.Tests
{
  /// <summary>
  /// DisableParallelization keeps these tests from running at the same time as each other.
  /// </summary>
  [CollectionDefinition("publisher", DisableParallelization = true)]
  public class PublisherCollection : ICollectionFixture<DeploySession>, ICollectionFixture<UserKeyFolder> { }

  [Collection("publisher")]
  public class FolderDeployTests
  {
    /// <summary>
    /// Success is the only status that counts as a deployed target; the task is disposed whatever
    /// the outcome.
    /// </summary>
    private static bool Deploy(IDeployTarget deployTarget, FormatTarget target)
    {
      using (DeployTask task = new DeployTask(deployTarget, target))
      {
        task.Run();
        return task.TaskStatus == ProjectTaskStatus.Success;
      }
    }

    [Fact]
    public void DeploysTheGeneratedFilesMarkedForDeploymentAndCleans()
    {
      FormatTarget target = Harness.NewGeneratedTarget();
      string destination = Path.Combine(Harness.NewFolder(), "site");
      FolderDeploySetting setting = new FolderDeploySetting();
      setting.Configuration = destination;

      Assert.True(Deploy(new FolderDeployTarget(setting), target));
      Assert.True(File.Exists(Path.Combine(destination, "index.html")));
      Assert.True(File.Exists(Path.Combine(destination, "Guide", "index.html")));
      // The full deploy copies the generated pages but must not copy wiki/deploy.xml.
      Assert.False(File.Exists(Path.Combine(destination, "wiki", "deploy.xml")));

      using (DeployTask task = new DeployTask(new FolderDeployTarget(setting), target))
        Assert.True(task.Clean());
      // Clean empties the destination but leaves the folder itself, which can still be listed.
      Assert.Empty(Directory.GetFileSystemEntries(destination));
    }

    [Fact]
    public void GroupsAndShellScopesDeployAndCleanOnlyTheirSlice()
    {
      FormatTarget target = Harness.NewGeneratedTarget();
      string destination = Harness.NewFolder();
      FolderDeploySetting setting = new FolderDeploySetting();
      setting.Configuration = destination;

      // Groups scope deploys only the group folders, such as Tutorial, and leaves out the root
      // index.html.
      Assert.True(Deploy(new FolderDeployTarget(setting, DeployScope.Groups), target));
      Assert.True(File.Exists(Path.Combine(destination, "Tutorial", "index.html")));
      Assert.False(File.Exists(Path.Combine(destination, "index.html")));

      // Shell scope adds the root index.html on top of the groups deployed before.
      Assert.True(Deploy(new FolderDeployTarget(setting, DeployScope.Shell), target));
      Assert.True(File.Exists(Path.Combine(destination, "index.html")));

      // Cleaning with Groups scope removes the group folders and keeps the shell's index.html.
      using (DeployTask task = new DeployTask(new FolderDeployTarget(setting, DeployScope.Groups), target))
        Assert.True(task.Clean());
      Assert.False(Directory.Exists(Path.Combine(destination, "Tutorial")));
      Assert.True(File.Exists(Path.Combine(destination, "index.html")));
    }

    [Fact]
    public void PreviewGivesTheEntryPageOrWhyNot()
    {
      FormatTarget target = Harness.NewGeneratedTarget();
      string destination = Harness.NewFolder();
      FolderDeploySetting setting = new FolderDeploySetting();
      setting.Configuration = destination;

      // Before any deploy the folder has no entry page, so the preview gives no location and
      // EntryDocumentNotFound.
      PreviewResult before = DeployPreview.Resolve(setting);
      Assert.Null(before.Location);
      Assert.Equal(PreviewFailureReason.EntryDocumentNotFound, before.Failures[0].Reason);

      Assert.True(Deploy(new FolderDeployTarget(setting), target));
      Assert.Equal(Path.Combine(destination, "index.html"), DeployPreview.Resolve(setting).Location);
      // With Groups scope and the group "Guide", the preview points at that group's own index
      // page.
      Assert.Equal(Path.Combine(destination, "Guide", "index.html"),
        DeployPreview.Resolve(setting, DeployScope.Groups, new[] { "Guide" }).Location);

      // A configured folder that does not exist is reported as FolderNotFound.
      setting.Configuration = Path.Combine(destination, "missing");
      Assert.Equal(PreviewFailureReason.FolderNotFound, DeployPreview.Resolve(setting).Failures[0].Reason);
    }
  }

  [Collection("publisher")]
  public class S3DeployTests : IDisposable
  {
    private const string Bucket = "docs-bucket";
    /// <summary>
    /// xUnit builds a new instance for each test, so each test gets its own S3 server and disposes
    /// it afterwards.
    /// </summary>
    private readonly S3rver mServer = new S3rver(Bucket);

    public void Dispose()
    {
      mServer.Dispose();
    }

    private static S3DeploySetting Setting(string uri, bool dryRun)
    {
      S3DeploySetting setting = new S3DeploySetting();
      setting.BucketUri = uri;
      setting.DryRun = dryRun;
      return setting;
    }

    private static bool Deploy(IDeployTarget deployTarget, FormatTarget target)
    {
      using (DeployTask task = new DeployTask(deployTarget, target))
      {
        task.Run();
        return task.TaskStatus == ProjectTaskStatus.Success;
      }
    }

    [Fact]
    public void DeploysUnderThePrefixRemovesWhatIsGoneAndCleans()
    {
      FormatTarget target = Harness.NewGeneratedTarget();
      // Keys are the output paths under the prefix, e.g. Guide/index.html becomes
      // docs/v1/Guide/index.html.
      S3DeploySetting setting = Setting("s3://" + Bucket + "/docs/v1/", false);
      Assert.True(Deploy(new S3DeployTarget(setting), target));
      Assert.Contains("Guide", mServer.Get(Bucket, "docs/v1/Guide/index.html"));
      Assert.Contains("docs/v1/index.html", mServer.Keys(Bucket));
      Assert.DoesNotContain("docs/v1/wiki/deploy.xml", mServer.Keys(Bucket));

      // A file the output no longer has is removed by the next full deploy.
      File.Delete(Path.Combine(target.OutputPath, "Tutorial", "index.html"));
      // A second full deploy after Tutorial/index.html is deleted from the output must delete that
      // key from the bucket.
      Assert.True(Deploy(new S3DeployTarget(setting), target));
      Assert.Null(mServer.Get(Bucket, "docs/v1/Tutorial/index.html"));

      // The preview gives a path-style address made of the server's port, the bucket and the
      // prefixed key.
      Assert.Equal("http://127.0.0.1:" + mServer.Port + "/" + Bucket + "/docs/v1/index.html", DeployPreview.Resolve(setting).Location);

      using (DeployTask task = new DeployTask(new S3DeployTarget(setting), target))
        Assert.True(task.Clean());
      // Clean removes every key under the prefix, which leaves this bucket empty.
      Assert.Empty(mServer.Keys(Bucket));
    }

    [Fact]
    public void DryRunChangesNothing()
    {
      FormatTarget target = Harness.NewGeneratedTarget();
      // A real deploy with Shell scope records the bucket's keys to compare against.
      Assert.True(Deploy(new S3DeployTarget(Setting("s3://" + Bucket + "/docs", false), DeployScope.Shell), target));
      List<string> deployed = mServer.Keys(Bucket);

      S3DeploySetting dry = Setting("s3://" + Bucket + "/docs", true);
      // Deploying and cleaning with DryRun both still report success, yet the bucket's keys are
      // unchanged.
      Assert.True(Deploy(new S3DeployTarget(dry), target));
      using (DeployTask task = new DeployTask(new S3DeployTarget(dry), target))
        Assert.True(task.Clean());
      Assert.Equal(deployed, mServer.Keys(Bucket));
    }

    [Fact]
    public void BadBucketUriAndUnreachableCloudFrontFail()
    {
      FormatTarget target = Harness.NewGeneratedTarget();
      // An https address is not accepted as a bucket URI: the deploy fails and the preview gives
      // BucketUriInvalid.
      S3DeploySetting bad = Setting("https://" + Bucket + "/docs", false);
      Assert.False(Deploy(new S3DeployTarget(bad), target));
      Assert.Equal(PreviewFailureReason.BucketUriInvalid, DeployPreview.Resolve(bad).Failures[0].Reason);

      // The files land, but the invalidation cannot reach CloudFront, so the deploy reports failure.
      S3DeploySetting withDistribution = Setting("s3://" + Bucket + "/cdn", false);
      withDistribution.DistributionId = "E123EXAMPLE";
      Assert.False(Deploy(new S3DeployTarget(withDistribution), target));
      Assert.NotNull(mServer.Get(Bucket, "cdn/index.html"));
      // The preview gives DistributionLookupFailed for that same distribution.
      Assert.Equal(PreviewFailureReason.DistributionLookupFailed, DeployPreview.Resolve(withDistribution).Failures[0].Reason);
    }

    [Fact]
    public void ComposesDeployedGroupsIntoTheShellAtTheBucket()
    {
      FormatTarget target = Harness.NewGeneratedTarget();
      S3DeploySetting setting = Setting("s3://" + Bucket + "/site", false);
      Assert.True(Deploy(new S3DeployTarget(setting), target));

      ComposeLog log = new ComposeLog();
      // Resolve gives a destination for this deployed S3 setting; for unusable settings it gives
      // null, as the composition tests below show.
      ComposeDestination destination = ComposeDestination.Resolve(setting, "bucket", Harness.NewFolder(), "job",
        "wwcomposition-shell.xml", "wwcomposition.xml", CompositionEngine.CompositionManifestFileName, log);
      Assert.NotNull(destination);
      CompositionEngine engine = new CompositionEngine();
      // Discovery mode finds both deployed groups, so two parcels are composed and the bucket's
      // index links to both.
      Assert.True(engine.Run(destination, CompositionMode.Discovery, null, new FormatContext(target), log), log.Text);
      Assert.Equal(2, engine.ComposedParcelCount);
      string index = mServer.Get(Bucket, "site/index.html");
      Assert.Contains("Guide/index.html", index);
      Assert.Contains("Tutorial/index.html", index);
    }
  }

  [Collection("publisher")]
  public class CompositionTests
  {
    [Fact]
    public void ComposesTwoDeployedGroupsIntoTheShellAtAFolder()
    {
      FormatTarget target = Harness.NewGeneratedTarget();
      string destination = Harness.NewFolder();
      FolderDeploySetting setting = new FolderDeploySetting();
      setting.Configuration = destination;
      // This deploy's status is not checked; the composition assertions below depend on its
      // output.
      using (DeployTask task = new DeployTask(new FolderDeployTarget(setting), target))
        task.Run();

      List<CompositionSpecNode> spec = new List<CompositionSpecNode>();
      // One container, "Manuals", holds two groups: Tutorial with the title "Getting started", and
      // Guide with a null title.
      CompositionSpecNode manuals = CompositionSpecNode.Container("Manuals", "Manuals");
      manuals.Children.Add(CompositionSpecNode.Group("Tutorial", "Getting started"));
      manuals.Children.Add(CompositionSpecNode.Group("Guide", null));
      spec.Add(manuals);

      ComposeLog log = new ComposeLog();
      ComposeDestination compose = ComposeDestination.Resolve(setting, "site", destination, "job",
        "wwcomposition-shell.xml", "wwcomposition.xml", CompositionEngine.CompositionManifestFileName, log);
      CompositionEngine engine = new CompositionEngine();
      Assert.True(engine.Run(compose, CompositionMode.Spec, spec, new FormatContext(target), log), log.Text);
      Assert.Equal(2, engine.ComposedParcelCount);

      string index = File.ReadAllText(Path.Combine(destination, "index.html"));
      Assert.Contains("<li>Manuals<ul>", index);
      Assert.Contains(">Getting started</a>", index);
      // The index must list the groups in spec order, Tutorial first, and the container as a
      // nested list.
      Assert.True(index.IndexOf("Tutorial/index.html") < index.IndexOf("Guide/index.html"));
      // The shell's own entries are replaced, not added to.
      Assert.Equal(index.IndexOf("Guide/index.html"), index.LastIndexOf("Guide/index.html"));
    }

    [Fact]
    public void UnknownOrUnusableDestinationsAreRefused()
    {
      ComposeLog log = new ComposeLog();
      FolderDeploySetting missing = new FolderDeploySetting();
      missing.Configuration = Path.Combine(Harness.NewFolder(), "none");
      // A missing folder and a custom wiki setting both give null, and each logs one error, hence
      // ErrorCount 2.
      Assert.Null(ComposeDestination.Resolve(missing, "site", Harness.NewFolder(), "job", "s.xml", "d.xml", "m.html", log));
      Assert.Null(ComposeDestination.Resolve(new CustomDeploySetting(Harness.WikiActionID), "wiki", Harness.NewFolder(), "job", "s.xml", "d.xml", "m.html", log));
      Assert.Equal(2, log.ErrorCount);

      // A destination name that is in neither the job's definitions nor deploy.prefs.
      FormatTarget target = Harness.NewGeneratedTarget();
      using (PublisherAppCLI cli = new PublisherAppCLI())
      {
        List<string> errors = new List<string>();
        // Collects only messages of Error severity, so the assertion sees the failure for the
        // unknown destination name.
        cli.Logger.LogEntryAppended += entry => { if (entry.Severity == SyveTia.Common.Logging.Severity.Error) errors.Add(entry.Message); };
        cli.Run(new[] { "--destination", "nosuch", target.Project.Path });
        Assert.Contains(errors, message => message.Contains("nosuch"));
      }
    }
  }

  [Collection("publisher")]
  public class CustomDeployTests
  {
    [Fact]
    public void DeploysThroughTheFormatsWikiDeployerToItsServer()
    {
      FormatTarget target = Harness.NewGeneratedTarget();
      string folder = Harness.NewFolder();
      // The wiki server is started with a data folder and the user name and password that the
      // saved configuration also holds.
      using (StandInServer server = new StandInServer("MoinMoinServer.exe", Path.Combine(folder, "wiki"), "--user", "bob", "--password", "secret"))
      {
        string configurationPath = Path.Combine(folder, "wiki.cfg");
        Assert.True(MoinMoinConfiguration.Save(new MoinMoinConfiguration("http://127.0.0.1:" + server.Port + "/wiki", "Docs", true, "bob", "secret"), configurationPath));
        // The saved configuration's text is what CustomDeployTarget is given.
        string configuration = File.ReadAllText(configurationPath);

        // The format must list the wiki deployment action, or the custom target would have no
        // deployer to run.
        Assert.Contains(Harness.WikiActionID, target.Format.Capabilities.DeploymentActions);
        using (DeployTask task = new DeployTask(new CustomDeployTarget(configuration), target))
        {
          task.Run();
          Assert.Equal(ProjectTaskStatus.Success, task.TaskStatus);
          // The wiki deployer has no clean action: the program's failure comes back as false.
          Assert.False(task.Clean());
        }

        // The deploy must have made exactly one page folder whose name holds "Guide", and its text
        // must hold the "= Guide =" heading.
        string[] pages = Directory.GetDirectories(Path.Combine(server.DataFolder, "pages"), "*Guide*");
        Assert.Single(pages);
        Assert.Contains("= Guide =", File.ReadAllText(Path.Combine(pages[0], "text")));
      }
    }
  }

  /// <summary>
  /// Gives the composition engine the format and the format name of a generated target.
  /// </summary>
  internal sealed class FormatContext : IComposeFormatContext
  {
    private readonly FormatTarget mTarget;

    public FormatContext(FormatTarget target)
    {
      mTarget = target;
    }

    public IFormat Format { get { return mTarget.Format; } }
    public string FormatName { get { return mTarget.FormatInfo.Name; } }
  }

  /// <summary>
  /// Keeps every message in order in Text and counts warnings and errors apart; info messages are
  /// not counted.
  /// </summary>
  internal sealed class ComposeLog : IComposeLog
  {
    private readonly System.Text.StringBuilder mText = new System.Text.StringBuilder();
    public void Info(string message) { mText.AppendLine(message); }
    public void Warn(string message) { mText.AppendLine(message); WarningCount++; }
    public void Error(string message) { mText.AppendLine(message); ErrorCount++; }
    public int ErrorCount { get; private set; }
    public int WarningCount { get; private set; }
    public string Text { get { return mText.ToString(); } }
  }
}
