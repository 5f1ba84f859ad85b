/*
 * Tests the rules the project layer keeps for unusual input. File mappings follow the
 * application's tool adapters until the project sets its own. Projects saved by earlier versions
 * are upgraded, and the conversion service gets a single chance. Generation has to cope with a
 * target whose format is missing and a document that has gone from disk. The version test edits
 * the saved file's Version attribute as text, and the generate test reads the engine's log for the
 * target after the build.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SyveTia.Common;
using SyveTia.Common.Logging;
using SyveTia.Publish.Core.Format;
using SyveTia.Publish.Core.Project;
using SyveTia.Publish.Core.Project.Documents;
using SyveTia.Publish.Core.Services;
using Xunit;
using CoreProject = SyveTia.Publish.Core.Project.Project;

namespace SyveTia.Publish.Core.Tests
{
  // The conversion service a program registers; this one answers yes and counts the questions.
  class AgreeingConversionService : IProjectConversionService
  {
    /// <summary>
    /// The number of times AskConvert was called.
    /// </summary>
    public int Asked;

    /// <summary>
    /// Always agrees, so a failed open cannot come from the service saying no.
    /// </summary>
    public bool AskConvert(string projectFile)
    {
      Asked++;
      return true;
    }
  }

  [Collection("Application")]
  public class RuleTests
  {
    readonly ApplicationFixture mFixture;

    public RuleTests(ApplicationFixture fixture)
    {
      mFixture = fixture;
    }

    [Fact]
    public void FileMappings_FollowTheAdaptersUntilTheProjectHasItsOwn()
    {
      string dir = mFixture.NewDir("mappings");
      CoreProject project = ProjectManager.Instance.NewProject(Path.Combine(dir, "mappings.wep"));
      // Extensions are matched regardless of case. An extension no adapter claims gives an empty
      // string, not null.
      Assert.Equal("Microsoft Word", project.FileMappingManager.GetToolAdapterName(".DOCX"));
      Assert.Equal(string.Empty, project.FileMappingManager.GetToolAdapterName(".xyz"));

      FileMappingCollection own = new FileMappingCollection();
      own.Add(new FileMapping(".xyz", "Adobe FrameMaker"));
      // Use replaces the mappings rather than adding to them: after reopening, .docx no longer
      // maps to anything.
      project.FileMappingManager.Use(own);
      project.Save();
      string path = project.Path;
      project.Close();

      CoreProject reopened = ProjectManager.Instance.OpenProject(path, false);
      try
      {
        Assert.Equal("Adobe FrameMaker", reopened.FileMappingManager.GetToolAdapterName(".XYZ"));
        Assert.Equal(string.Empty, reopened.FileMappingManager.GetToolAdapterName(".docx"));
        // The application's own mappings are left as they were.
        Assert.False(SyveTiaContainerApplication.GetService<PublisherPreferences>().FileMappings.ContainsKey(".xyz"));
      }
      finally
      {
        reopened.Close();
      }
    }

    [Fact]
    public void ProjectOfAnEarlierVersion_IsUpgraded_ButAConversionThatChangesNothingIsRefusedOnce()
    {
      string dir = mFixture.NewDir("older");
      CoreProject project = ProjectManager.Instance.NewProject(Path.Combine(dir, "older.wep"));
      project.TargetManager.AddTarget("Web", new FormatInfo(ProjectTests.FormatName, FormatType.Application));
      project.Save();
      string path = project.Path;
      project.Close();
      // The attribute text as the current version saves it, with four parts. Replace changes the
      // file only if this exact text is in it.
      string current = "Version=\"" + CoreProject.CurrentVersion.ToString(4) + "\"";
      string saved = File.ReadAllText(path);

      // 1.1.0: the same layout, read as it is and written back as the current version.
      File.WriteAllText(path, saved.Replace(current, "Version=\"1.1.0.0\""));
      // A 1.1.0 file opens without a conversion service being registered.
      CoreProject reopened = ProjectManager.Instance.OpenProject(path, false);
      Assert.NotNull(reopened.TargetManager.FormatTargets["Web"]);
      reopened.Save();
      reopened.Close();
      // Saving writes the current version in place of 1.1.0.0.
      Assert.Contains(current, File.ReadAllText(path));

      // 1.0: needs the conversion; asked once, and when it leaves the file as it was the open
      // fails instead of asking again.
      File.WriteAllText(path, saved.Replace(current, "Version=\"1.0.0.0\""));
      AgreeingConversionService service = new AgreeingConversionService();
      // Registered only for the 1.0 case and removed in the finally block, so other tests open
      // projects without it.
      SyveTiaContainerApplication.AddService<IProjectConversionService>(service);
      try
      {
        Assert.Throws<ProjectConversionException>(() => ProjectManager.Instance.OpenProject(path, false));
        Assert.Equal(1, service.Asked);
        Assert.Contains("Version=\"1.0.0.0\"", File.ReadAllText(path));
      }
      finally
      {
        SyveTiaContainerApplication.RemoveService<IProjectConversionService>();
      }
    }

    [Fact]
    public void Generate_ReportsATargetWhoseFormatIsMissing_AndSkipsADocumentThatIsGone()
    {
      string dir = mFixture.NewDir("errors");
      CoreProject project = ProjectManager.Instance.NewProject(Path.Combine(dir, "errors.wep"));
      List<string> messages = new List<string>();
      // Collects every log message so the missing-format report can be checked.
      project.Logger.LogEntryAppended += delegate(LogEntry entry) { messages.Add(entry.Message); };
      try
      {
        // A target with a format name that is not known is still added, with a null Format.
        FormatTarget orphan = project.TargetManager.AddTarget("Orphan", new FormatInfo("No Such Format", FormatType.Application));
        Assert.Null(orphan.Format);
        using (Progress progress = new Progress())
        {
          // Building it with no documents logs the report and creates no output folder.
          project.TargetManager.BuildTarget(false, orphan, new NodeCollection(), progress);
        }
        Assert.Contains("Application format 'No Such Format' no longer exists.", messages);
        Assert.False(Directory.Exists(orphan.OutputPath));

        // A document removed from disk after it was added: left out with a warning, the rest of
        // the run goes on.
        FormatTarget web = project.TargetManager.AddTarget("Web", new FormatInfo(ProjectTests.FormatName, FormatType.Application));
        string document = Path.Combine(dir, "gone.docx");
        File.WriteAllText(document, "text");
        Group group = project.GroupManager.NewGroup(project.GroupManager.Nodes, "Group");
        group.AddFiles(new[] { document });
        project.Save();
        // Deleted after the save, so the project still lists the document but the build cannot
        // find it on disk.
        File.Delete(document);
        using (Progress progress = new Progress())
        {
          project.TargetManager.BuildTarget(false, web, project.GroupManager.GetAllDocuments(true), progress);
        }
        // The engine writes its own log under the target's log folder. The skip warning and the
        // closing line both being there show that the run went on past the missing file.
        string log = File.ReadAllText(Path.Combine(web.ProjectTargetLogDirectory, "engine.log"));
        Assert.Contains("Skipping file '" + document + "' because it was not found.", log);
        Assert.Contains("Generation finished", log);
      }
      finally
      {
        project.Close();
      }
    }
  }
}
