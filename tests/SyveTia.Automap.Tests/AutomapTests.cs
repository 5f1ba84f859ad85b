using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Microsoft.Win32;
using SyveTia.Automap.Core.Notification;
using Xunit;

namespace SyveTia.Automap.Tests
{
  [Collection("Automap")]
  public class CommandLineTests
  {
    [Fact]
    public void VersionIsPrintedAlone()
    {
      Sample.Run run = Sample.Automap(Sample.NewFolder(), "--version");
      Assert.Equal(0, run.ExitCode);
      Assert.Matches(@"^\d+\.\d+\.\d+\s*$", run.Output);
    }

    // The one free argument is the job; a file that is not there, or an option the program does not
    // know taken for one, ends the run with exit code 1 after the banner and the licence check.
    [Theory]
    [InlineData("missing.waj")]
    [InlineData("--no-such-option")]
    public void AJobThatIsNotThereIsAnError(string argument)
    {
      Sample.Run run = Sample.Automap(Sample.NewFolder(), argument);
      Assert.Equal(1, run.ExitCode);
      Assert.StartsWith("AutoMap ", run.Output);
      Assert.Contains("the file does not appear to exist", run.ToString());
    }

    // A job named by its absolute path, run from another folder.
    [Fact]
    public void AnAbsolutePathIsTheJobAndNotAnOption()
    {
      string dir = Sample.NewFolder();
      Sample.WriteProject(dir, "site", "SyveTia Reverb", "Publish", "Guide");
      string job = Sample.WriteJob(dir, "site", "<Project path=\"site.wep\" />", "SyveTia Reverb", "Application", null, "Guide");
      Sample.Run run = Sample.Automap(Sample.NewFolder(), job, "-n", "-f");
      Assert.True(run.ExitCode == 0, run.ToString());
      Assert.Contains("Publishing job 'site' started", run.Output);
      Assert.True(File.Exists(Path.Combine(dir, "site-log.txt")));
    }
  }

  [Collection("Automap")]
  public class WorkspaceTests
  {
    [Fact]
    public void AWorkspaceIsAddedListedAndRemoved()
    {
      string dir = Sample.NewFolder();
      string name = "Team " + Path.GetRandomFileName();
      string jobs = Path.Combine(dir, "jobs");
      string staging = Path.Combine(dir, "staging");
      Sample.Run added = Sample.Automap(dir, "--addworkspace", name, "--workspacejobs", jobs, "--workspacestaging", staging);
      try
      {
        Assert.Equal(0, added.ExitCode);
        Assert.DoesNotContain("AutoMap ", added.Output);
        Assert.Contains(name + "\t" + jobs + "\t" + staging, Sample.Automap(dir, "--listworkspaces").Output);

        Sample.Run again = Sample.Automap(dir, "--addworkspace", name, "--workspacejobs", staging, "--workspacestaging", jobs);
        Assert.NotEqual(0, again.ExitCode);
      }
      finally
      {
        Assert.Equal(0, Sample.Automap(dir, "--removeworkspace", name).ExitCode);
      }
      Assert.DoesNotContain(name, Sample.Automap(dir, "--listworkspaces").Output);
    }

    [Fact]
    public void AddingAWorkspaceNeedsItsFolders()
    {
      string dir = Sample.NewFolder();
      Sample.Run run = Sample.Automap(dir, "--addworkspace", "Team " + Path.GetRandomFileName());
      Assert.NotEqual(0, run.ExitCode);
    }
  }

  [Collection("Automap")]
  public class JobTests
  {
    // Scan, generate and deploy to a folder, with the job's post-build script run by the shell and
    // given the script variables.
    [Fact]
    public void AProjectJobIsBuiltAndDeployedToAFolder()
    {
      string dir = Sample.NewFolder();
      // A document that is not on disk keeps the group in the generated site; the engine skips it.
      string guide = "Guide:" + Path.Combine(dir, "Guide.docx");
      Sample.WriteProject(dir, "site", "SyveTia Reverb", "Publish", guide);
      string job = Sample.WriteJob(dir, "site", "<Project path=\"site.wep\" />", "SyveTia Reverb", "Application",
        " <PostBuild script=\"echo ${JobName} ${BuildAction} &gt; post.txt\" />\n", guide);
      string deploy = Path.Combine(dir, "deploy");

      Sample.Run run = Sample.Automap(dir, job, "-d", deploy, "-f");

      Assert.True(run.ExitCode == 0, run.ToString());
      // No licence is held: the program says so and runs on in evaluation mode.
      Assert.Contains("The licensing information is missing.", run.Output);
      Assert.True(File.Exists(Path.Combine(deploy, "index.html")), run.ToString());
      Assert.True(File.Exists(Path.Combine(deploy, "Guide", "index.html")));
      Assert.Equal("site PostBuild", File.ReadAllText(Path.Combine(dir, "post.txt")).Trim());
      Assert.Contains("Publishing job 'site' finished", File.ReadAllText(Path.Combine(dir, "site-log.txt")));
    }

    // A pre-build script that fills its error pipe before its output ends lets the job run on.
    [Fact]
    public void AScriptWithMuchErrorOutputFinishes()
    {
      string dir = Sample.NewFolder();
      Sample.WriteProject(dir, "site", "SyveTia Reverb", "Publish", "Guide");
      string job = Sample.WriteJob(dir, "site", "<Project path=\"site.wep\" />", "SyveTia Reverb", "Application",
        " <PreBuild script=\"head -c 100000 /dev/zero | tr '\\0' e &gt;&amp;2; echo pre &gt; pre.txt\" />\n", "Guide");
      var run = System.Threading.Tasks.Task.Run(() => Sample.Automap(dir, job, "-n", "-f"));
      Assert.True(run.Wait(120000), "the job did not finish");
      Assert.True(run.Result.ExitCode == 0, run.Result.ToString());
      Assert.True(File.Exists(Path.Combine(dir, "pre.txt")));
    }

    // Without a licence the Word adapter refuses the document: the job reports the error and fails.
    [Fact]
    public void AWordDocumentIsRefusedWithoutALicence()
    {
      string dir = Sample.NewFolder();
      Sample.WriteDocx(dir, "intro.docx");
      Sample.WriteProject(dir, "site", "SyveTia Reverb", "Publish", "Guide:intro.docx");
      string job = Sample.WriteJob(dir, "site", "<Project path=\"site.wep\" />", "SyveTia Reverb", "Application", null, "Guide:intro.docx");
      string deploy = Path.Combine(dir, "deploy");

      Sample.Run run = Sample.Automap(dir, job, "-d", deploy, "-f");

      Assert.True(run.ExitCode == 1, run.ToString());
      Assert.Contains("not licensed", File.ReadAllText(Path.Combine(dir, "Logs", "Web", "engine.log")));
      Assert.False(Directory.Exists(deploy) && Directory.GetFiles(deploy, "*.html", SearchOption.AllDirectories).Length > 0);
    }

    // A project used as stationery: a new project is made under <staging>/<job name> with the job's
    // groups and targets, then built and deployed.
    [Fact]
    public void AStationeryJobIsBuiltInTheStagingFolder()
    {
      string dir = Sample.NewFolder();
      string guide = "Guide:" + Path.Combine(dir, "Guide.docx");
      Sample.WriteProject(dir, "site", "SyveTia Reverb", "Publish", guide);
      string job = Sample.WriteJob(dir, "stationery", "<Project path=\"site.wep\" useAsStationery=\"true\" />", "SyveTia Reverb", "Application", null, guide);
      string staging = Path.Combine(dir, "staging");
      string deploy = Path.Combine(dir, "deploy");

      Sample.Run run = Sample.Automap(dir, job, "-s", staging, "-d", deploy, "-f");

      Assert.True(run.ExitCode == 0, run.ToString());
      Assert.True(File.Exists(Path.Combine(staging, "stationery", "stationery.wrp")), run.ToString());
      Assert.True(File.Exists(Path.Combine(deploy, "Guide", "index.html")), run.ToString());
    }

    // Each member is built by the program started again for it, deploying to the composition's
    // destination (the shell its shell files, the parcel its groups); the shell's table of
    // contents then takes in the group found there.
    [Fact]
    public void ACompositionJobBuildsItsMembersAndComposesThem()
    {
      string dir = Sample.NewFolder();
      foreach (string member in new[] { "Shell", "Guide" })
      {
        string memberDir = Path.Combine(dir, member);
        string group = member + ":" + Path.Combine(memberDir, member + ".docx");
        Sample.WriteProject(memberDir, member, "SyveTia Reverb", "Publish", group);
        Sample.WriteJob(memberDir, member, "<Project path=\"" + member + ".wep\" />", "SyveTia Reverb", "Application", null, group);
      }
      string site = Path.Combine(dir, "site");
      string composition = Path.Combine(dir, "both.cmp");
      File.WriteAllText(composition,
        "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<CompositionJob name=\"both\" version=\"1.0\">\n" +
        " <Jobs target=\"Web\"><Job path=\"Shell/Shell.waj\" role=\"shell\" build=\"true\" /><Job path=\"Guide/Guide.waj\" role=\"parcel\" build=\"true\" /></Jobs>\n" +
        " <Destination name=\"site\"><DeploySettings><DeploySetting Name=\"site\" Action=\"file\"><Configuration Value=\"" + site + "\" /></DeploySetting></DeploySettings></Destination>\n" +
        "</CompositionJob>\n");

      Sample.Run run = Sample.Automap(dir, composition, "-f");

      Assert.True(run.ExitCode == 0, run.ToString());
      Assert.True(File.Exists(Path.Combine(dir, "Shell", "Shell-log.txt")));
      Assert.True(File.Exists(Path.Combine(dir, "Guide", "Guide-log.txt")));
      Assert.True(File.Exists(Path.Combine(site, "Guide", "index.html")));
      string index = File.ReadAllText(Path.Combine(site, "index.html"));
      Assert.Contains("Guide", index);
      Assert.DoesNotContain("data-group-title=\"Shell\"", index);
      Assert.Contains("1 group(s) composed", File.ReadAllText(Path.Combine(dir, "both-log.txt")));
    }
  }

  [Collection("Automap")]
  public class NotificationTests
  {
    const string NotificationKey = @"Software\Quaterix\SyveTia ePublisher AutoMap\Notification";

    // With notification on, the job's result goes by mail to the SMTP server of the notification
    // settings (the program's config gives the port), worded by notify.props beside the program.
    // The settings are the user's own, so they are put back afterwards.
    [Fact]
    public void TheJobResultIsMailed()
    {
      string dir = Sample.NewFolder();
      Sample.WriteProject(dir, "site", "SyveTia Reverb", "Publish", "Guide");
      string job = Sample.WriteJob(dir, "site", "<Project path=\"site.wep\" />", "SyveTia Reverb", "Application", null, "Guide");
      string mail = Path.Combine(dir, "mail");

      using (new SavedRegistryKey(NotificationKey))
      {
        EmailPrefs prefs = new EmailPrefs();
        prefs.SmtpServer = "127.0.0.1";
        prefs.FromEmail = "automap@example.org";
        prefs.ToEmail = "author@example.org";
        prefs.AttachLog = false;
        prefs.EnableNotificaton = true;
        Assert.True(prefs.Save());
        // Mono keeps registry values in memory until the key is flushed or the process ends.
        using (RegistryKey key = Registry.CurrentUser.OpenSubKey(NotificationKey, true))
          key.Flush();
        ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + Path.Combine(Sample.ProductBin, "SmtpSink.exe") + "\" --port 2525 --dir \"" + mail + "\"")
        { UseShellExecute = false, RedirectStandardOutput = true };
        using (Process sink = Process.Start(info))
        {
          try
          {
            sink.StandardOutput.ReadLine();
            Sample.Run run = Sample.AutomapInUserHome(dir, job, "-n");
            Assert.True(run.ExitCode == 0, run.ToString());
            string[] messages = Directory.GetFiles(mail, "*.eml");
            Assert.Single(messages);
            string message = File.ReadAllText(messages[0]);
            Assert.Contains("Subject: AutoMap job site: Successful", message);
            Assert.Contains("author@example.org", message);
          }
          finally
          {
            sink.Kill();
          }
        }
      }
    }
  }
}
