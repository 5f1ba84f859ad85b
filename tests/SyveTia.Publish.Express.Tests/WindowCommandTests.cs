using SyveTia.Common;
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
    // As Program makes them: the application (its help recording the address it gives), then at
    // start-up the .wrp window behaviours and, with no project to open, a blank window.
    protected override PublisherApplication CreateApplication()
    {
      return new HelpRecordingApplication();
    }

    /// <summary>The address the program's help last gave a command.</summary>
    public string HelpAsked
    {
      get { return RecordingHelp.Asked; }
    }

    protected override ProjectWindow CreateWindow()
    {
      ProjectWindowBehaviorRegistry.Instance.Register(typeof(WrpBehavior));
      ProjectWindowBehaviorRegistry.Instance.Register(typeof(WrtpBehavior));
      return new ProjectWindow(Project.ExpressProjectExtension);
    }
  }

  // The program's application; its help gives what the program's help gives, and records it.
  public class HelpRecordingApplication : RedstoneApplication
  {
    public override ISyveTiaHelp Help
    {
      get { return new RecordingHelp(base.Help); }
    }
  }

  public class RecordingHelp : ISyveTiaHelp
  {
    public static string Asked;
    readonly ISyveTiaHelp mHelp;

    public RecordingHelp(ISyveTiaHelp help)
    {
      mHelp = help;
    }

    public string BaseUrl
    {
      get { return mHelp.BaseUrl; }
    }

    public string GetHelp()
    {
      return Asked = mHelp.GetHelp();
    }

    public string GetHelp(string topic)
    {
      return Asked = mHelp.GetHelp(topic);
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

    [Fact]
    public void NewProjectFromStationery_ShowsTheStationeryForm()
    {
      Assert.Equal(typeof(NewProjectFromStationeryForm).FullName, mFixture.OpenAndClose("New Project From Stationery").Type);
    }

    // Help > Index opens the help's start page, as Help > Contents does.
    [Fact]
    public void HelpIndex_OpensTheHelp()
    {
      mFixture.Driver.OpenAndClose("HelpIndex");
      Assert.EndsWith("/index.html", mFixture.Driver.HelpAsked);
    }
  }
}
