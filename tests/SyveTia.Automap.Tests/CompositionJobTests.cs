/*
 * Tests that a composition job file survives Save and Load, that its mode is worked out from the
 * merge settings in XML written by hand, and that a file with another root element is refused.
 * Each test writes into its own folder from Sample.NewFolder, under the test run's temporary root.
 */
using System.IO;
using SyveTia.Automap.Core;
using SyveTia.Publish.Core.Composition;
using Xunit;

namespace SyveTia.Automap.Tests
{
  /// <summary>
  /// Joining the "Automap" collection shares the AutomapSession fixture, which deletes Sample.Root
  /// after the last test, and xUnit runs the tests of one collection one at a time.
  /// </summary>
  [Collection("Automap")]
  public class CompositionJobTests
  {
    // The file the Administrator writes is read back whole: members relative to the file, the merge
    // spec, and the destination; what the run does follows from it.
    [Fact]
    public void ACompositionJobReadsBackAsWritten()
    {
      string dir = Sample.NewFolder();
      string path = Path.Combine(dir, "site" + CompositionJob.FileExtension);
      CompositionJob job = new CompositionJob();
      job.Name = "site";
      job.Path = path;
      job.OutputTargetName = "Web";
      job.Members.Add(new CompositionMember(Path.Combine(dir, "shell", "shell.waj"), CompositionRole.Shell, true, null));
      job.Members.Add(new CompositionMember(Path.Combine(dir, "guide", "guide.wep"), CompositionRole.Infer, false, "Pages"));
      job.HasMergeSettings = true;
      job.MergeTitle = "Manuals";
      CompositionSpecNode toc = CompositionSpecNode.Container("Books", null);
      toc.Children.Add(CompositionSpecNode.Group("Guide", "The guide"));
      job.Spec.Add(toc);
      job.DeployTargetName = "site";
      Assert.True(job.Save());
      // Member paths are stored relative to the job file's folder with forward slashes, so
      // dir/shell/shell.waj is written as "shell/shell.waj", while the check after Load expects
      // the full path again.
      Assert.Contains("path=\"shell/shell.waj\"", File.ReadAllText(path));

      CompositionJob read = CompositionJob.Load(path);
      Assert.Equal("site", read.Name);
      Assert.Equal("Web", read.OutputTargetName);
      Assert.Equal(2, read.Members.Count);
      Assert.Equal(Path.Combine(dir, "shell", "shell.waj"), read.Members[0].Path);
      Assert.Equal(CompositionRole.Shell, read.Members[0].Role);
      Assert.True(read.Members[0].Build);
      Assert.Equal(CompositionRole.Infer, read.Members[1].Role);
      Assert.False(read.Members[1].Build);
      Assert.Equal("Pages", read.Members[1].TargetName);
      Assert.Equal("Manuals", read.MergeTitle);
      // No mode is set on the job: merge settings with a spec and no discover attribute read back
      // as Spec.
      Assert.Equal(CompositionMode.Spec, read.Mode);
      Assert.True(read.Spec[0].IsContainer);
      Assert.Equal("Books", read.Spec[0].Title);
      Assert.Equal("The guide", read.Spec[0].Children[0].Title);
      Assert.Equal("site", read.DeployTargetName);
      // The log file is never set, yet it reads back as the job's name plus "-log.txt" beside the
      // job file, so "site" gives dir/site-log.txt.
      Assert.Equal(Path.Combine(dir, "site-log.txt"), read.LogFile);
    }

    // Without MergeSettings every deployed group is composed; discover="true" adds them to the spec;
    // the destination may still be written the older way.
    [Theory]
    [InlineData("", CompositionMode.Discovery)]
    [InlineData("<MergeSettings discover=\"true\"><Group name=\"Guide\" /></MergeSettings>", CompositionMode.Hybrid)]
    public void TheModeFollowsTheMergeSettings(string mergeSettings, CompositionMode mode)
    {
      string path = Path.Combine(Sample.NewFolder(), "site" + CompositionJob.FileExtension);
      // The XML is written by hand, so these element and attribute names are the ones the loader
      // must accept, including DeployTarget as the older way of naming the destination.
      File.WriteAllText(path, "<CompositionJob name=\"site\" version=\"1.0\"><Jobs><Job path=\"a.waj\" /></Jobs>" + mergeSettings +
        "<DeployTarget name=\"old\" /></CompositionJob>");
      // The constructor that takes a path reads the file, as Load does in the other tests.
      CompositionJob job = new CompositionJob(path);
      Assert.Equal(mode, job.Mode);
      Assert.Equal("old", job.DeployTargetName);
    }

    [Fact]
    public void AnotherFileIsNotACompositionJob()
    {
      string path = Path.Combine(Sample.NewFolder(), "site" + CompositionJob.FileExtension);
      File.WriteAllText(path, "<Job name=\"site\" />");
      // The root element here is Job rather than CompositionJob, and the load throws
      // InvalidDataException instead of returning an empty job.
      Assert.Throws<InvalidDataException>(() => CompositionJob.Load(path));
    }
  }
}
