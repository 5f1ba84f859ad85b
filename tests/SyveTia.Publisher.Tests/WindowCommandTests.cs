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

    OpenedDialog OpenAndClose(string key)
    {
      OpenedDialog[] dialogs = mFixture.Driver.OpenAndClose(key);
      Assert.True(dialogs.Length > 0, key + " opened no dialog");
      Assert.All(dialogs, dialog => Assert.False(dialog.Shown, key + ": " + dialog.Type + " still shown"));
      return dialogs[0];
    }

    [Fact]
    public void About_ShowsTheAboutBox()
    {
      Assert.Equal("SyveTia.Publish.Express.UserInterface.Dialogs.AboutBox", OpenAndClose("About").Type);
    }

    [Fact]
    public void Preferences_ShowsThePreferencesDialog()
    {
      Assert.Equal(AppPrefDialog, OpenAndClose("Preferences").Type);
    }

    [Fact]
    public void ConfigureTools_ShowsThePreferencesOnTheEditorTab()
    {
      OpenedDialog dialog = OpenAndClose("ConfigureTools");
      Assert.Equal(AppPrefDialog, dialog.Type);
      Assert.Equal("EditorPreferencesTab", dialog.Tab);
    }

    [Fact]
    public void NewProject_ShowsTheNewProjectForm()
    {
      Assert.Equal(typeof(SyveTia.Publisher.UserInterface.Dialogs.NewProjectForm).FullName, OpenAndClose("New Project").Type);
    }

    [Fact]
    public void NewProjectFromStationery_ShowsTheStationeryForm()
    {
      Assert.Equal(typeof(NewProjectFromStationeryForm).FullName, OpenAndClose("New Project From Stationery").Type);
    }
  }
}
