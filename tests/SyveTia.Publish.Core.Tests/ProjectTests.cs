using System;
using System.IO;
using System.Linq;
using SyveTia.Common.Logging;
using SyveTia.Publish.Core.Format;
using SyveTia.Publish.Core.Project;
using SyveTia.Publish.Core.Project.Documents;
using SyveTia.Publish.Core.Services;
using Xunit;
using CoreProject = SyveTia.Publish.Core.Project.Project;

namespace SyveTia.Publish.Core.Tests
{
  [Collection("Application")]
  public class ProjectTests
  {
    public const string FormatName = "SyveTia Reverb";

    readonly ApplicationFixture mFixture;

    public ProjectTests(ApplicationFixture fixture)
    {
      mFixture = fixture;
    }

    static string[] WriteDocuments(string dir, params string[] names)
    {
      return names.Select(name =>
      {
        string path = Path.Combine(dir, name);
        File.WriteAllText(path, "text of " + name);
        return path;
      }).ToArray();
    }

    static CoreProject Reopen(CoreProject project)
    {
      string path = project.Path;
      project.Close();
      return ProjectManager.Instance.OpenProject(path, false);
    }

    [Fact]
    public void NewProjectWithTwoDocumentsInAGroup_SavedAndReopened_HasThem()
    {
      string dir = mFixture.NewDir("two-documents");
      string[] documents = WriteDocuments(dir, "one.docx", "two.docx");
      CoreProject project = ProjectManager.Instance.NewProject(Path.Combine(dir, "two.wep"));
      Group group = project.GroupManager.NewGroup(project.GroupManager.Nodes, "Group");
      group.AddFiles(documents);
      project.Save();

      CoreProject reopened = Reopen(project);
      try
      {
        Group found = GroupManager.GetGroupByName(reopened.GroupManager.Nodes, group.Name);
        Assert.NotNull(found);
        foreach (string document in documents)
        {
          Document node = reopened.GroupManager.GetDocumentByPath(document);
          Assert.NotNull(node);
          Assert.Same(found, node.Group);
        }
      }
      finally
      {
        reopened.Close();
      }
    }

    [Fact]
    public void AddedTarget_SavedAndReopened_KeepsItsFormat()
    {
      string dir = mFixture.NewDir("target");
      CoreProject project = ProjectManager.Instance.NewProject(Path.Combine(dir, "target.wep"));
      FormatTarget target = project.TargetManager.AddTarget("Web", new FormatInfo(FormatName, FormatType.Application));
      Assert.NotNull(target);
      Assert.Null(project.TargetManager.AddTarget("Web", new FormatInfo(FormatName, FormatType.Application)));
      project.Save();

      CoreProject reopened = Reopen(project);
      try
      {
        FormatTarget found = reopened.TargetManager.FormatTargets["Web"];
        Assert.NotNull(found);
        Assert.Equal(FormatName, found.FormatInfo.Name);
        Assert.Equal(Path.Combine(dir, "Output", "Web"), found.OutputPath);
      }
      finally
      {
        reopened.Close();
      }
    }

    [Fact]
    public void Stationery_SavedFromAProject_GivesANewProjectWithItsTargets()
    {
      string dir = mFixture.NewDir("stationery");
      CoreProject project = ProjectManager.Instance.NewProject(Path.Combine(dir, "source", "source.wep"));
      project.TargetManager.AddTarget("Web", new FormatInfo(FormatName, FormatType.Application));
      project.Save();

      StationeryBuilderSettings settings = new StationeryBuilderSettings();
      settings.File = Path.Combine(dir, "stationery", "stationery.wsp");
      settings.Targets.AddRange(project.TargetManager.FormatTargets);
      using (Progress progress = new Progress())
      {
        new StationeryBuilder(project, settings).Save(progress);
      }
      project.Close();
      Assert.True(File.Exists(settings.File));
      Assert.True(File.Exists(Path.ChangeExtension(settings.File, ".manifest")));

      CoreProject created;
      using (Progress progress = new Progress())
      {
        created = ProjectManager.Instance.NewProject(settings.File, Path.Combine(dir, "created", "created.wep"), progress, false);
      }
      try
      {
        Assert.True(File.Exists(Path.Combine(dir, "created", "created.wep")));
        Assert.NotNull(created.TargetManager.FormatTargets["Web"]);
        Assert.Equal(settings.File, created.Origin.File);
      }
      finally
      {
        created.Close();
      }
    }
  }
}
