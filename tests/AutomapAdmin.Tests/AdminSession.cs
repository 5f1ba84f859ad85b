using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SyveTia.Automap.Tests;

namespace AutomapAdmin.Tests
{
  /// <summary>
  /// Made before the first test and disposed after the last: the tests start without the
  /// administrator's machine-wide settings (so with Default the active workspace), which are put
  /// back as they were at the end, as are the user's recent files; Mono's file dialog is kept from
  /// writing its settings, and the test run's folder is removed.
  /// </summary>
  public sealed class AdminSession : IDisposable
  {
    readonly SavedFiles mSettings;

    public AdminSession()
    {
      // Mono's file dialog adds the file chosen in it to the user's recent files.
      string recentFiles = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), ".recently-used");
      mSettings = new SavedFiles(Admin.MachineSettings.Concat(new[] { recentFiles }).ToArray());
      foreach (string file in Admin.MachineSettings)
        File.Delete(file);
      KeepFileDialogSettings();
    }

    public void Dispose()
    {
      mSettings.Dispose();
      try { Directory.Delete(Admin.Root, true); } catch { }
    }

    /// <summary>
    /// Mono's file dialog keeps its settings (last folder, file names, size) in the user's
    /// ~/.mono/mwf_config, written when the object holding them is finalized: that is called off.
    /// </summary>
    static void KeepFileDialogSettings()
    {
      Type config = typeof(Form).Assembly.GetType("System.Windows.Forms.MWFConfig");
      FieldInfo instance = config == null ? null : config.GetField("Instance", BindingFlags.NonPublic | BindingFlags.Static);
      object settings = instance == null ? null : instance.GetValue(null);
      if (settings != null)
        GC.SuppressFinalize(settings);
    }
  }
}
