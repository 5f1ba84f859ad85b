using SyveTia.Designer.Tests;
using SyveTia.Publish.Core;
using SyveTia.Publish.Core.Project;
using SyveTia.Publish.Express.UserInterface.Dialogs;
using SyveTia.Publish.UserInterface;
using SyveTia.Publish.UserInterface.Dialogs;
using Xunit;

namespace SyveTia.Publish.Express.Tests
{
  public class ExpressDriver : ProgramWindowDriver
  {
    // As Program makes them: the application, then at start-up the .wrp window behaviours and,
    // with no project to open, a blank window.
    protected override PublisherApplication CreateApplication()
    {
      return new RedstoneApplication();
    }

    protected override ProjectWindow CreateWindow()
    {
      ProjectWindowBehaviorRegistry.Instance.Register(typeof(WrpBehavior));
      ProjectWindowBehaviorRegistry.Instance.Register(typeof(WrtpBehavior));
      return new ProjectWindow(Project.ExpressProjectExtension);
    }
  }

  public class ExpressWindow : ProgramWindow<ExpressDriver>
  {
    public ExpressWindow() : base("SyveTia.Publish.Express.exe")
    {
    }
  }

  [CollectionDefinition("ExpressWindow")]
  public class ExpressWindowCollection : ICollectionFixture<ExpressWindow>
  {
  }

  // The commands RedstoneApplication joins to each project window, each clicked on the window's
  // menu: the dialog it brings up, closed again.
  [Collection("ExpressWindow")]
  public class WindowCommandTests
  {
    readonly ExpressWindow mFixture;

    public WindowCommandTests(ExpressWindow fixture)
    {
      mFixture = fixture;
    }

    [Fact]
    public void About_ShowsTheAboutBox()
    {
      Assert.Equal(typeof(AboutBox).FullName, mFixture.OpenAndClose("About").Type);
    }

    [Fact]
    public void Preferences_ShowsThePreferencesDialog()
    {
      Assert.Equal(typeof(ApplicationPrefDialog).FullName, mFixture.OpenAndClose("Preferences").Type);
    }

    [Fact]
    public void NewProject_ShowsTheStationeryForm()
    {
      Assert.Equal(typeof(NewProjectFromStationeryForm).FullName, mFixture.OpenAndClose("New Project").Type);
    }
  }
}
