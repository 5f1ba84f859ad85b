using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using SyveTia.Designer.Tests;
using SyveTia.Publish.Core;
using SyveTia.Publish.Core.Project;
using SyveTia.Publish.UserInterface.Dialogs;
using Xunit;

namespace SyveTia.Publisher.Tests
{
  public class PublisherDriver : ProgramWindowDriver
  {
    // As Program.Run makes them: the application, and with no project to open a blank window.
    protected override PublisherApplication CreateApplication()
    {
      return new PublisherProApplication();
    }

    protected override ProjectWindow CreateWindow()
    {
      return new ProjectWindow(Project.ProjectFileExtension);
    }
  }

  public class PublisherWindow : ProgramWindow<PublisherDriver>
  {
    public PublisherWindow() : base("SyveTia.Publisher.exe")
    {
    }
  }

  [CollectionDefinition("PublisherWindow")]
  public class PublisherWindowCollection : ICollectionFixture<PublisherWindow>
  {
  }

  // The commands PublisherProApplication joins to each project window, each clicked on the
  // window's menu: the dialog it brings up, closed again.
  [Collection("PublisherWindow")]
  public class WindowCommandTests
  {
    const string AppPrefDialog = "SyveTia.Publisher.UserInterface.Dialogs.AppPrefDialog";

    readonly PublisherWindow mFixture;

    public WindowCommandTests(PublisherWindow fixture)
    {
      mFixture = fixture;
    }

    [Fact]
    public void About_ShowsTheAboutBox()
    {
      Assert.Equal("SyveTia.Publish.Express.UserInterface.Dialogs.AboutBox", mFixture.OpenAndClose("About").Type);
    }

    [Fact]
    public void Preferences_ShowsThePreferencesDialog()
    {
      Assert.Equal(AppPrefDialog, mFixture.OpenAndClose("Preferences").Type);
    }

    [Fact]
    public void ConfigureTools_ShowsThePreferencesOnTheEditorTab()
    {
      OpenedDialog dialog = mFixture.OpenAndClose("ConfigureTools");
      Assert.Equal(AppPrefDialog, dialog.Type);
      Assert.Equal("EditorPreferencesTab", dialog.Tab);
    }

    [Fact]
    public void NewProject_ShowsTheNewProjectForm()
    {
      Assert.Equal(typeof(SyveTia.Publisher.UserInterface.Dialogs.NewProjectForm).FullName, mFixture.OpenAndClose("New Project").Type);
    }

    [Fact]
    public void NewProjectFromStationery_ShowsTheStationeryForm()
    {
      Assert.Equal(typeof(NewProjectFromStationeryForm).FullName, mFixture.OpenAndClose("New Project From Stationery").Type);
    }

    // View > Log Directory on an opened project hands the target's log folder to the desktop's
    // opener: here a recording xdg-open first on PATH.
    [Fact]
    public void LogDirectory_HandsTheTargetsLogFolderToXdgOpen()
    {
      string home = Desktop.NewHome();
      string project = Desktop.WriteProject(Path.Combine(home, "Guide"), "Guide.wep", "SyveTia Reverb", "Application", "Chapters", "intro.docx");
      string opened = Path.Combine(home, "opened");
      File.WriteAllText(Path.Combine(home, "xdg-open"), "#!/bin/sh\necho \"$1\" > \"" + opened + "\"\n");
      Process.Start("chmod", "+x " + Path.Combine(home, "xdg-open")).WaitForExit();
      string path = Environment.GetEnvironmentVariable("PATH");
      Environment.SetEnvironmentVariable("PATH", home + ":" + path);
      try
      {
        mFixture.Driver.OpenProject(project);
        mFixture.Driver.OpenAndClose("LogDirectory");
      }
      finally
      {
        Environment.SetEnvironmentVariable("PATH", path);
        mFixture.Driver.OpenAndClose("Close Project");
      }
      for (int i = 0; i < 100 && !(File.Exists(opened) && new FileInfo(opened).Length > 0); i++)
        Thread.Sleep(100);
      Assert.Equal(Path.Combine(home, "Guide", "Logs", "Web") + "\n", File.ReadAllText(opened));
    }

    // View > Style Designer on an opened project opens the designer as the document shown: the
    // window's title names it.
    [Fact]
    public void StyleDesigner_ShowsTheDesignerAsTheActiveDocument()
    {
      string project = Desktop.WriteProject(Path.Combine(Desktop.NewHome(), "Guide"), "Guide.wep", "SyveTia Reverb", "Application", "Chapters", "intro.docx");
      string title;
      try
      {
        mFixture.Driver.OpenProject(project);
        mFixture.Driver.OpenAndClose("Style Designer");
        title = mFixture.Driver.Title();
      }
      finally
      {
        mFixture.Driver.OpenAndClose("Close Project");
      }
      Assert.EndsWith("[Style Designer: Guide]", title);
    }

    // A report the Word adapter refuses (no licence key): the box that tells of it fits the screen,
    // and the progress window closes as after a report that succeeds.
    [Fact]
    public void AFailedReport_ClosesItsProgressWindow()
    {
      string project = Desktop.WriteProject(Path.Combine(Desktop.NewHome(), "Guide"), "Guide.wep", "SyveTia Reverb", "Application", "Chapters", "intro.docx");
      OpenedDialog[] windows;
      try
      {
        windows = mFixture.Driver.RunAllReports(project);
      }
      finally
      {
        mFixture.Driver.OpenAndClose("Close Project");
      }
      Assert.Contains(windows, w => w.Type == typeof(ProjectProgressDialog).FullName);
      Assert.Contains(windows, w => w.Type != typeof(ProjectProgressDialog).FullName);
      Assert.All(windows, w => Assert.False(w.Shown, w.Type + " is still open"));
      Assert.All(windows, w => Assert.True(w.FitsScreen, w.Type + " does not fit the screen"));
    }
  }
}
