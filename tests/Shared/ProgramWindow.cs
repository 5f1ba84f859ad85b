using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTabControl;
using SyveTia.Common;
using SyveTia.Publish.Core;
using SyveTia.Publish.UserInterface;
using SyveTia.Publish.UserInterface.Dialogs;

namespace SyveTia.Designer.Tests
{
  /// <summary>A dialog a command brought up: its type, the tab it showed (if it has tabs), whether it is still shown.</summary>
  [Serializable]
  public class OpenedDialog
  {
    public string Type;
    public string Tab;
    public bool Shown;
  }

  /// <summary>
  /// The program's application class, made as the program's Main makes it, in a home folder of its
  /// own, and the project window the program opens when it is given no project; the window gets
  /// the commands the application joins to each window. Runs in the domain of ProgramWindow.
  /// </summary>
  public abstract class ProgramWindowDriver : MarshalByRefObject
  {
    PrivateHome mHome;
    WindowThread mThread;
    ProjectWindow mWindow;

    protected abstract PublisherApplication CreateApplication();
    protected abstract ProjectWindow CreateWindow();

    public void Start(string homeName)
    {
      mHome = new PrivateHome(homeName);
      mThread = new WindowThread(CreateApplication);
      mWindow = mThread.Run(delegate
      {
        ProjectWindow window = CreateWindow();
        window.Show();
        Application.DoEvents();
        return window;
      });
    }

    /// <summary>Opens the project as the program opens one it is handed: the blank window takes it.</summary>
    public void OpenProject(string path)
    {
      mThread.Run(delegate
      {
        SyveTiaContainerApplication.GetService<GuiProjectService>().OpenProject(path);
        Application.DoEvents();
      });
    }

    /// <summary>Clicks the menu item of the key, and closes each dialog that comes up.</summary>
    public OpenedDialog[] OpenAndClose(string key)
    {
      try
      {
        return mThread.Run(delegate
        {
          Dictionary<Form, string> tabs = new Dictionary<Form, string>();
          List<Form> dialogs = ProjectWindowMenus.ClickMenu(mWindow, key, delegate (Form form)
          {
            UltraTabControl tabControl = ProjectWindowMenus.AllControls(form).OfType<UltraTabControl>().FirstOrDefault();
            tabs[form] = (tabControl == null || tabControl.SelectedTab == null) ? null : tabControl.SelectedTab.Key;
          });
          return dialogs.Select(form => new OpenedDialog { Type = form.GetType().FullName, Tab = tabs[form], Shown = form.Visible }).ToArray();
        });
      }
      catch (Exception e)
      {
        // Only the text crosses back to the test's domain.
        throw new InvalidOperationException(e.ToString());
      }
    }

    public void Stop()
    {
      if (mThread != null)
        mThread.Dispose();
      if (mHome != null)
        mHome.Dispose();
    }

    public override object InitializeLifetimeService()
    {
      return null;
    }
  }

  /// <summary>
  /// An application domain whose entry assembly is the program, as when the program runs (its
  /// libraries read their paths and version from the entry assembly), with the program's own
  /// config; the driver runs the program's application and window in it.
  /// </summary>
  public class ProgramWindow<TDriver> : IDisposable where TDriver : ProgramWindowDriver
  {
    readonly AppDomain mDomain;

    public ProgramWindow(string program)
    {
      string bin = Path.GetDirectoryName(typeof(TDriver).Assembly.Location);
      string exe = Path.Combine(bin, program);
      AppDomainSetup setup = new AppDomainSetup { ApplicationBase = bin, ConfigurationFile = exe + ".config" };
      mDomain = AppDomain.CreateDomain(Path.GetFileNameWithoutExtension(program), null, setup);
      // The domain's entry assembly is the first one it executes: the program, asked only for
      // its version (which it prints and ends).
      mDomain.ExecuteAssembly(exe, new string[] { "--version" });
      Driver = (TDriver)mDomain.CreateInstanceAndUnwrap(typeof(TDriver).Assembly.FullName, typeof(TDriver).FullName);
      Driver.Start(Path.GetFileNameWithoutExtension(program) + "-window");
    }

    public TDriver Driver { get; private set; }

    /// <summary>Clicks the menu item of the key; the first dialog it brought up, once every one is closed.</summary>
    public OpenedDialog OpenAndClose(string key)
    {
      OpenedDialog[] dialogs = Driver.OpenAndClose(key);
      Xunit.Assert.True(dialogs.Length > 0, key + " opened no dialog");
      Xunit.Assert.All(dialogs, dialog => Xunit.Assert.False(dialog.Shown, key + ": " + dialog.Type + " still shown"));
      return dialogs[0];
    }

    public void Dispose()
    {
      Driver.Stop();
      try { AppDomain.Unload(mDomain); } catch { }
    }
  }
}
