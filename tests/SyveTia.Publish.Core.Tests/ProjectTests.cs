/*
 * Tests the project model through the shared application fixture. Each test makes a project in a
 * folder of its own, changes it and saves it. Where a test checks what was kept, it closes the
 * project and opens the file again through ProjectManager. The tests cover groups and their
 * documents, targets and their output paths, building stationery and making a project from it, and
 * how the task queue behaves after a task fails. Projects a test opens are closed again, most of
 * them in finally blocks, so later tests in the collection do not find them still open.
 */
using System;
using System.IO;
using System.Linq;
using SyveTia.Common.Logging;
using SyveTia.Publish.Core.Format;
using SyveTia.Publish.Core.Project;
using SyveTia.Publish.Core.Project.Documents;
using SyveTia.Publish.Core.Services;
using SyveTia.Publish.Core.Tasks;
using Xunit;
using CoreProject = SyveTia.Publish.Core.Project.Project;

namespace SyveTia.Publish.Core.Tests
{
  /// <summary>
  /// Tests in the same xunit collection share one ApplicationFixture and do not run in parallel
  /// with each other; RuleTests joins the same collection.
  /// </summary>
  [Collection("Application")]
  public class ProjectTests
  {
    /// <summary>
    /// Public so that RuleTests can use the same format name for its targets.
    /// </summary>
    public const string FormatName = "SyveTia Reverb";

    readonly ApplicationFixture mFixture;

    public ProjectTests(ApplicationFixture fixture)
    {
      mFixture = fixture;
    }

    /// <summary>
    /// Writes each named file into dir with a short text and returns the full paths in the order of
    /// the names given.
    /// </summary>
    static string[] WriteDocuments(string dir, params string[] names)
    {
      return names.Select(name =>
      {
        string path = Path.Combine(dir, name);
        File.WriteAllText(path, "text of " + name);
        return path;
      }).ToArray();
    }

    /// <summary>
    /// The path is read before Close. The object returned is a new one loaded from the saved file,
    /// so assertions on it check what was written, not what was held in memory.
    /// </summary>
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
        // The group is looked up by name in the reopened project, and each document node must then
        // point to that same group object.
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
      // A second target with a name already in use gives null rather than throwing, and the first
      // target stays.
      Assert.Null(project.TargetManager.AddTarget("Web", new FormatInfo(FormatName, FormatType.Application)));
      project.Save();

      CoreProject reopened = Reopen(project);
      try
      {
        FormatTarget found = reopened.TargetManager.FormatTargets["Web"];
        Assert.NotNull(found);
        Assert.Equal(FormatName, found.FormatInfo.Name);
        // With no output path set, the output goes to the project's folder, then Output, then the
        // target's name: for example dir/Output/Web.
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
      // Every target of the source project, here only Web, goes into the stationery.
      settings.Targets.AddRange(project.TargetManager.FormatTargets);
      using (Progress progress = new Progress())
      {
        new StationeryBuilder(project, settings).Save(progress);
      }
      // The source is closed before the new project is made, so only the stationery files on disk
      // carry its targets.
      project.Close();
      Assert.True(File.Exists(settings.File));
      // Save writes the stationery file and a .manifest beside it with the same base name.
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
        // The new project records the stationery it came from as its Origin.
        Assert.Equal(settings.File, created.Origin.File);
      }
      finally
      {
        created.Close();
      }
    }

    [Fact]
    public void Stationery_IntoAnExistingFolderWithoutReplace_FailsAndKeepsTheFolder()
    {
      string dir = mFixture.NewDir("stationery-existing");
      CoreProject project = ProjectManager.Instance.NewProject(Path.Combine(dir, "source", "source.wep"));
      // Makes the stationery's folder before Save and puts a file in it. Save, with replace not
      // set, must then throw and leave that file in place.
      string kept = Path.Combine(mFixture.NewDir(Path.Combine("stationery-existing", "stationery")), "kept.txt");
      File.WriteAllText(kept, "earlier stationery");

      StationeryBuilderSettings settings = new StationeryBuilderSettings();
      settings.File = Path.Combine(dir, "stationery", "stationery.wsp");
      try
      {
        using (Progress progress = new Progress())
        {
          Assert.Throws<InvalidOperationException>(() => new StationeryBuilder(project, settings).Save(progress));
        }
      }
      finally
      {
        project.Close();
      }
      Assert.True(File.Exists(kept));
    }

    class QueuedTask : IProjectTask
    {
      readonly CoreProject mProject;
      readonly bool mFails;
      public bool Ran;

      public QueuedTask(CoreProject project, bool fails)
      {
        mProject = project;
        mFails = fails;
      }

      public object Result { get { return null; } }
      public CoreProject Project { get { return mProject; } }
      public bool SupportsCancel { get { return false; } }
      public ProjectTaskStatus TaskStatus { get { return mFails ? ProjectTaskStatus.Failure : ProjectTaskStatus.Success; } }
      public string TaskTitle { get { return "queued"; } }
      public event StatusChangedHandler StatusChanged { add { } remove { } }
      public event PercentageChangedHandler ProgressChanged { add { } remove { } }
      public event ProjectTaskCompletedEventHandler Completed { add { } remove { } }

      public void Run()
      {
        Ran = true;
        if (mFails)
        {
          throw new InvalidOperationException("task failed");
        }
      }

      public void Cancel() { }
      public void Dispose() { }
    }

    [Fact]
    public void TaskQueue_AfterATaskFails_RunsTheNextTaskOnTheNextRun()
    {
      string dir = mFixture.NewDir("task-queue");
      CoreProject project = ProjectManager.Instance.NewProject(Path.Combine(dir, "tasks.wep"));
      try
      {
        QueuedTask failing = new QueuedTask(project, true);
        QueuedTask next = new QueuedTask(project, false);
        // Order matters: the failing task comes first, so the next task is still waiting when
        // RunAll throws.
        project.TaskQueue.QueueTasks(new IProjectTask[] { failing, next });

        // The task's exception comes out of RunAll, and the queue must not stay Busy afterwards.
        Assert.Throws<InvalidOperationException>(() => project.TaskQueue.RunAll());
        Assert.False(project.TaskQueue.Busy);
        Assert.False(next.Ran);

        // This second run does not throw, so the failed task is not run again, and it must have
        // left the queue. Count is 0 once next has run.
        project.TaskQueue.RunAll();
        Assert.True(next.Ran);
        Assert.Equal(0, project.TaskQueue.Count);
      }
      finally
      {
        project.Close();
      }
    }
  }
}
