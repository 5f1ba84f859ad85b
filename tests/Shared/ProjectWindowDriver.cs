/*
 * Runs the application and all its windows on one single-threaded-apartment thread with its own
 * message loop, and drives the project window's main menu the way a user would. WindowThread makes
 * a hidden control on that thread, and Run uses it to marshal each test step there and rethrow
 * whatever the step raised. ProjectWindowMenus finds the chain of popup menu keys leading to a
 * tool key, opens each menu on that chain to reach the item, clicks it, and closes each new
 * non-MDI form on a timer and once more after the click returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Infragistics.Win.UltraWinToolbars;
using SyveTia.Publish.Core;
using SyveTia.Publish.UserInterface;
using SyveTia.Publish.UserInterface.Dialogs;
using Xunit;
using Timer = System.Windows.Forms.Timer;

namespace SyveTia.Designer.Tests
{
  /// <summary>
  /// Windows Forms wants one thread for its windows: the application and every window live on this
  /// thread, which runs a message loop; tests hand their steps to it.
  /// </summary>
  public class WindowThread : IDisposable
  {
    readonly Thread mThread;
    /// <summary>
    /// Created on the window thread so that Invoke on it runs delegates there; Run needs it, so no
    /// step may be run before the constructor has returned.
    /// </summary>
    Control mMarshal;
    Exception mStartError;

    public WindowThread(Func<PublisherApplication> createApplication)
    {
      ManualResetEvent ready = new ManualResetEvent(false);
      mThread = new Thread(delegate ()
      {
        try
        {
          mMarshal = new Control();
          mMarshal.CreateControl();
          // Reading Handle makes the window handle exist now, on this thread; Invoke needs a
          // handle, and it ties the control to the thread that created it.
          IntPtr handle = mMarshal.Handle;
          Application = createApplication();
        }
        catch (Exception e)
        {
          mStartError = e;
        }
        // Set even when startup failed, so the constructor's wait always ends; the message loop is
        // entered only when the application was made.
        ready.Set();
        if (mStartError == null)
          System.Windows.Forms.Application.Run();
      });
      // The apartment state can only be set before the thread starts.
      mThread.SetApartmentState(ApartmentState.STA);
      // A background thread does not keep the test process alive if the loop is never ended.
      mThread.IsBackground = true;
      mThread.Start();
      ready.WaitOne();
      if (mStartError != null)
        throw new Exception("The application did not start", mStartError);
    }

    public PublisherApplication Application { get; private set; }

    public T Run<T>(Func<T> step)
    {
      T result = default(T);
      Exception error = null;
      // Invoke blocks until the step has run on the window thread; the exception is caught there
      // and rethrown here, with the original kept as the inner exception.
      mMarshal.Invoke(new MethodInvoker(delegate
      {
        try { result = step(); }
        catch (Exception e) { error = e; }
      }));
      if (error != null)
        throw new Exception(error.Message, error);
      return result;
    }

    public void Run(Action step)
    {
      Run<object>(delegate { step(); return null; });
    }

    public virtual void Dispose()
    {
      try
      {
        Run(delegate
        {
          foreach (ProjectWindow window in new List<ProjectWindow>(ProjectWindowList.Instance.OfType<ProjectWindow>()))
            window.Dispose();
          Application.Dispose();
          // Ends the message loop that Application.Run started, so the thread can finish.
          System.Windows.Forms.Application.ExitThread();
        });
      }
      catch { }
    }
  }

  /// <summary>The project window's menus, driven as a user drives them.</summary>
  public static class ProjectWindowMenus
  {
    // The menu item the window's menu bar or a context menu shows for a tool key.
    public static IEnumerable<ToolStripItem> MenuItems(ToolStripItemCollection items)
    {
      // Depth first, each item before its children: a bar holding File, with Open under it, yields
      // File and then Open.
      foreach (ToolStripItem item in items)
      {
        yield return item;
        ToolStripDropDownItem dropDown = item as ToolStripDropDownItem;
        if (dropDown != null)
          foreach (ToolStripItem child in MenuItems(dropDown.DropDownItems))
            yield return child;
      }
    }

    public static IEnumerable<ToolStrip> ToolStrips(Control control)
    {
      foreach (Control child in control.Controls)
      {
        // A strip's own child controls are searched as well.
        if (child is ToolStrip)
          yield return (ToolStrip)child;
        foreach (ToolStrip strip in ToolStrips(child))
          yield return strip;
      }
    }

    public static IEnumerable<Control> AllControls(Control control)
    {
      foreach (Control child in control.Controls)
      {
        yield return child;
        foreach (Control grandChild in AllControls(child))
          yield return grandChild;
      }
    }

    // The menu item of a tool key, reached as a user reaches it: down the menu bar, opening each
    // menu on the way (a menu fills its items as it opens).
    public static ToolStripItem MenuItem(ProjectWindow window, string key)
    {
      // Single throws unless exactly one toolbar is the main menu bar.
      UltraToolbar menuBar = window.ToolbarManager.Toolbars.Cast<UltraToolbar>().Single(toolbar => toolbar.IsMainMenuBar);
      // The keys from the top menu down to the key itself; for a tool Save inside popup File this
      // is File, then Save.
      List<string> path = MenuPath(menuBar.Tools.Cast<ToolBase>(), key, new HashSet<string>());
      if (path == null)
        return null;
      ToolStripItemCollection items = window.MainMenuStrip.Items;
      ToolStripItem item = null;
      foreach (string step in path)
      {
        // Items are matched by the tool in their Tag, not by their text.
        item = items.Cast<ToolStripItem>().FirstOrDefault(candidate => candidate.Tag is ToolBase && ((ToolBase)candidate.Tag).Key == step);
        // The target itself is never opened as a menu; a step with no item ends the walk with
        // null.
        if (item == null || step == key)
          break;
        ToolStripDropDownItem menu = (ToolStripDropDownItem)item;
        menu.ShowDropDown();
        items = menu.DropDownItems;
      }
      return item;
    }

    /// <summary>
    /// Searches depth first and returns the first match in tool order; seen keeps a popup that
    /// appears under itself or in several places from being searched again, and the result is null
    /// when the key is in no menu.
    /// </summary>
    static List<string> MenuPath(IEnumerable<ToolBase> tools, string key, HashSet<string> seen)
    {
      foreach (ToolBase tool in tools)
      {
        if (tool.Key == key)
          return new List<string> { key };
        PopupMenuTool menu = tool as PopupMenuTool;
        if (menu != null && seen.Add(menu.Key))
        {
          List<string> rest = MenuPath(menu.Tools.Cast<ToolBase>(), key, seen);
          if (rest != null)
          {
            rest.Insert(0, menu.Key);
            return rest;
          }
        }
      }
      return null;
    }

    public static void CloseMenus(ProjectWindow window)
    {
      foreach (ToolStripDropDownItem menu in window.MainMenuStrip.Items.OfType<ToolStripDropDownItem>())
        menu.HideDropDown();
    }

    // Clicks the menu item of the key, and closes (Cancel) each dialog the command brings up, modal
    // or not; returns the dialogs that came up. A document window (MDI child) it opens stays open.
    public static List<Form> ClickMenu(ProjectWindow window, string key, Action<Form> inDialog = null)
    {
      // Refreshes command states so that Enabled below is current.
      window.CommandManager.UpdateCommands();
      ToolStripItem item = MenuItem(window, key);
      Assert.True(item != null, "no menu item for " + key);
      Assert.True(item.Enabled, key + " is disabled");
      // Forms open before the click never count as dialogs.
      List<Form> before = Application.OpenForms.Cast<Form>().ToList();
      List<Form> dialogs = new List<Form>();
      Action closeNewDialogs = delegate
      {
        foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
        {
          // The dialogs list keeps a form from being handled twice by the timer and the final
          // call.
          if (before.Contains(form) || dialogs.Contains(form) || !form.Visible || form.IsMdiChild)
            continue;
          dialogs.Add(form);
          // Runs before the form is closed, so it can still read the dialog's state.
          if (inDialog != null)
            inDialog(form);
          if (!form.IsDisposed && form.Visible)
          {
            form.DialogResult = DialogResult.Cancel;
            form.Close();
          }
        }
      };
      Timer timer = new Timer();
      timer.Interval = 200;
      // A modal dialog runs its own loop inside PerformClick, so only a timer tick in that loop
      // can close it; the call after DoEvents catches modeless ones.
      timer.Tick += delegate { closeNewDialogs(); };
      timer.Start();
      try
      {
        item.PerformClick();
        Application.DoEvents();
        closeNewDialogs();
      }
      finally
      {
        timer.Stop();
        timer.Dispose();
        // In finally, so menus opened on the way are closed even when the click throws.
        CloseMenus(window);
      }
      return dialogs;
    }
  }
}
