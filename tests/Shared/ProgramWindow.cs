using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinToolbars;
using SyveTia.Common;
using SyveTia.Publish.Core;
using SyveTia.Publish.Core.Project;
using SyveTia.Publish.UserInterface;
using SyveTia.Publish.UserInterface.Dialogs;

namespace SyveTia.Designer.Tests
{
  /// <summary>A dialog a command brought up: its type, the tab it showed (if it has tabs), whether it is still shown, whether it lay within the screen.</summary>
  [Serializable]
  public class OpenedDialog
  {
    public string Type;
    public string Tab;
    public bool Shown;
    public bool FitsScreen;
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

    /// <summary>The project window's title, once the work the last command posted has run.</summary>
    public string Title()
    {
      return mThread.Run(delegate
      {
        Application.DoEvents();
        return mWindow.Text;
      });
    }

    /// <summary>
    /// Opens the project as the program opens one named on its command line, chooses Project >
    /// Reports > All in its window and answers (OK) each box the run brings up, until the run has
    /// ended; returns the windows that came up (Shown: still open).
    /// </summary>
    public OpenedDialog[] RunAllReports(string path)
    {
      try
      {
        return mThread.Run(delegate
        {
          Project project = GuiProjectService.Instance.OpenProject(path);
          ProjectWindow window = (ProjectWindow)ProjectWindowList.Instance[project];
          List<Form> before = Application.OpenForms.Cast<Form>().ToList();
          Dictionary<Form, bool> windows = new Dictionary<Form, bool>();
          bool answered = false;
          Timer timer = new Timer { Interval = 200 };
          timer.Tick += delegate
          {
            foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => !before.Contains(f) && !windows.ContainsKey(f) && f.Visible).ToList())
            {
              windows[form] = Screen.FromControl(form).WorkingArea.Contains(form.Bounds);
              if (!(form is ProjectProgressDialog))
              {
                form.DialogResult = DialogResult.OK;
                form.Close();
                answered = true;
              }
            }
          };
          timer.Start();
          try
          {
            window.CommandManager.UpdateCommands();
            ToolStripDropDownItem reports = (ToolStripDropDownItem)ProjectWindowMenus.MenuItem(window, "Reports");
            reports.ShowDropDown();
            reports.DropDownItems.Cast<ToolStripItem>().Single(item => item.Tag is ToolBase && ((ToolBase)item.Tag).Key == "AllReports").PerformClick();
            ProjectWindowMenus.CloseMenus(window);
            for (DateTime end = DateTime.Now.AddMinutes(2); DateTime.Now < end && !(answered && !project.TaskQueue.Busy); System.Threading.Thread.Sleep(50))
              Application.DoEvents();
            for (int i = 0; i < 20; i++, System.Threading.Thread.Sleep(50))
              Application.DoEvents();
          }
          finally
          {
            timer.Dispose();
          }
          return windows.Select(w => new OpenedDialog { Type = w.Key.GetType().FullName, Shown = Application.OpenForms.Cast<Form>().Contains(w.Key), FitsScreen = w.Value }).ToArray();
        });
      }
      catch (Exception e)
      {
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
