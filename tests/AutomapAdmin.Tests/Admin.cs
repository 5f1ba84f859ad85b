using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using AutomapAdmin;
using AutomapAdmin.UI;
using AutomapAdmin.UI.Services;
using Infragistics.Win.UltraWinGrid;
using SyveTia.Automap.Core;
using SyveTia.Common;
using SyveTia.Publish.Core.Services;
using Xunit;
using Timer = System.Windows.Forms.Timer;

namespace AutomapAdmin.Tests
{
  /// <summary>
  /// The administrator as its Main sets it up (the application instance with the GUI's
  /// project conversion service, then the main window), with the user's preferences, the key for
  /// protected data and the scheduler's task store in a folder of the test run's own.
  /// The settings that stay machine-wide are put back afterwards by <see cref="AdminSession"/>.
  /// </summary>
  internal static class Admin
  {
    public static readonly string Root = Path.Combine(Path.GetTempPath(), "automapadmin-" + Path.GetRandomFileName());

    static Admin()
    {
      Directory.CreateDirectory(Root);
      Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Root, "data"));
      // Mono keeps the user's key for protected data (the notification password) there, for this
      // process and the jobs' processes alike.
      Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Root, "config"));
      Environment.SetEnvironmentVariable("TASKSCHEDULER_STORE", Path.Combine(Root, "tasks"));
      AutomapApplication application = AutomapApplication.Instance;
      application.Services.AddService(typeof(IProjectConversionService), GuiProjectConversionService.Instance);
    }

    /// <summary>
    /// The machine-wide files the administrator keeps its settings in: its own preferences (the
    /// jobs folder, the active workspace) and the workspace list.
    /// </summary>
    public static string[] MachineSettings
    {
      get
      {
        string folder = SyveTiaContainerApplication.GetService<AutomapPreferences>().ApplicationPreferencesDirectoryPath;
        return new[] { Path.Combine(folder, AutomapPreferences.AdministratorPreferencesFileName), AutomapWorkspaceRegistry.FilePath };
      }
    }

    public static string ProductBin
    {
      get { return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(Admin).Assembly.Location), "../../../bin")); }
    }

    /// <summary>A new jobs folder made the user's jobs folder, and the main window on it.</summary>
    public static JobsForm Open(out string jobsFolder)
    {
      jobsFolder = Path.Combine(Root, Path.GetRandomFileName());
      Directory.CreateDirectory(jobsFolder);
      return Open(jobsFolder);
    }

    public static JobsForm Open(string jobsFolder)
    {
      AutomapUIPrefs.JobDir = jobsFolder;
      JobsForm form = new JobsForm();
      form.Show();
      return form;
    }

    public static UltraGrid Grid(JobsForm form)
    {
      return form.Controls.OfType<UltraGrid>().Single();
    }

    public static List<string> Column(JobsForm form, string key)
    {
      List<string> values = new List<string>();
      foreach (UltraGridRow row in Grid(form).Rows)
        values.Add(Convert.ToString(row.Cells[key].Value));
      return values;
    }

    public static void Select(JobsForm form, string jobName)
    {
      foreach (UltraGridRow row in Grid(form).Rows)
        row.Selected = ((JobInfo)row.ListObject).Name == jobName;
    }

    /// <summary>Clicks the menu command found by its path of captions ("&amp;Job", "&amp;Run").</summary>
    public static void Menu(Form form, params string[] path)
    {
      ToolStripItemCollection items = form.MainMenuStrip.Items;
      ToolStripMenuItem item = null;
      foreach (string text in path)
      {
        item = items.OfType<ToolStripMenuItem>().Single(i => i.Text == text);
        items = item.DropDownItems;
      }
      Assert.True(item.Enabled, string.Join(" > ", path) + " is disabled");
      item.PerformClick();
    }

    /// <summary>
    /// Once a form of type T is shown (inside the modal loop of the command that opens it),
    /// runs the action on it.
    /// </summary>
    public static void When<T>(Action<T> action) where T : Form
    {
      When<T>(form => true, action);
    }

    public static void When<T>(Func<T, bool> match, Action<T> action) where T : Form
    {
      Timer timer = new Timer();
      timer.Interval = 100;
      timer.Tick += delegate
      {
        foreach (Form open in Application.OpenForms)
        {
          T form = open as T;
          if (form != null && form.Visible && match(form))
          {
            timer.Stop();
            timer.Dispose();
            action(form);
            return;
          }
        }
      };
      timer.Start();
    }

    /// <summary>Closes the next message box and keeps its text.</summary>
    public static void WhenMessage(StringBuilder text)
    {
      When<Form>(form => !(form is JobsForm) && !(form is LicenseForm), form =>
      {
        foreach (Control control in All(form))
          text.Append(control.Text).Append('\n');
        text.Append(MessageText(form));
        form.Close();
      });
    }

    private static string MessageText(Form form)
    {
      foreach (var field in form.GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic))
        if (field.FieldType == typeof(string))
          return Convert.ToString(field.GetValue(form));
      return string.Empty;
    }

    public static IEnumerable<Control> All(Control root)
    {
      foreach (Control control in root.Controls)
      {
        yield return control;
        foreach (Control child in All(control))
          yield return child;
      }
    }

    public static T Find<T>(Control root, string name) where T : Control
    {
      return (T)root.Controls.Find(name, true).Single();
    }

    public static void Press(Control root, string text)
    {
      ((IButtonControl)All(root).First(c => c is IButtonControl && c.Text == text)).PerformClick();
    }

    /// <summary>Pumps messages until the condition holds or the time runs out.</summary>
    public static bool Wait(Func<bool> condition, int seconds)
    {
      DateTime end = DateTime.Now.AddSeconds(seconds);
      while (!condition())
      {
        if (DateTime.Now > end)
          return false;
        Application.DoEvents();
        System.Threading.Thread.Sleep(200);
      }
      return true;
    }

    /// <summary>A project with one target, Web, and the groups named ("group:document:...").</summary>
    public static string WriteProject(string dir, string name, params string[] groups)
    {
      StringBuilder xml = new StringBuilder();
      xml.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?>\n");
      xml.Append("<Project Version=\"1.1.2.0\" ProjectID=\"P" + name + "\" ChangeID=\"C1\" RuntimeVersion=\"2026.1\" FormatVersion=\"{Current}\" xmlns=\"urn:SyveTia-Publish-Project\">\n");
      xml.Append(" <Formats><Format TargetName=\"Web\" Name=\"SyveTia Reverb\" Type=\"Publish\" TargetID=\"T1\"><OutputDirectory>Output/Web</OutputDirectory></Format></Formats>\n");
      xml.Append(" <Groups>\n");
      foreach (string entry in groups)
      {
        string[] parts = entry.Split(':');
        xml.Append("  <Group Name=\"" + parts[0] + "\" Type=\"normal\" Included=\"true\" GroupID=\"G" + parts[0] + "\" ChangeID=\"C1\">");
        for (int i = 1; i < parts.Length; i++)
          xml.Append("<Document Type=\"normal\" Included=\"true\" DocumentID=\"D" + i + "\" ChangeID=\"\" Path=\"" + parts[i] + "\" />");
        xml.Append("</Group>\n");
      }
      xml.Append(" </Groups>\n");
      xml.Append(" <FormatConfigurations><FormatConfiguration TargetID=\"T1\" ChangeID=\"C1\"><MergeSettings Title=\"\">");
      foreach (string entry in groups)
        xml.Append("<MergeGroup GroupID=\"G" + entry.Split(':')[0] + "\" />");
      xml.Append("</MergeSettings></FormatConfiguration></FormatConfigurations>\n</Project>\n");
      string path = Path.Combine(dir, name + ".wep");
      File.WriteAllText(path, xml.ToString());
      return path;
    }

    /// <summary>A .waj job in its own folder of the jobs folder, on the project, building its target Web.</summary>
    public static string WriteJob(string jobsFolder, string name, string project)
    {
      string dir = Path.Combine(jobsFolder, name);
      Directory.CreateDirectory(dir);
      string xml = "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<Job name=\"" + name + "\" version=\"1.0\">\n"
        + " <Project path=\"" + project + "\" />\n <Files>\n </Files>\n"
        + " <Targets><Target name=\"Web\" format=\"SyveTia Reverb\" formatType=\"Application\" build=\"true\" /></Targets>\n</Job>\n";
      string path = Path.Combine(dir, name + ".waj");
      File.WriteAllText(path, xml);
      return path;
    }
  }
}
