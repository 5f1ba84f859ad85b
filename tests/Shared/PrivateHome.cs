using System;
using System.Collections.Generic;
using System.IO;

namespace SyveTia.Designer.Tests
{
  /// <summary>
  /// A home folder of the test run's own for an application made in the test process: the user's
  /// preferences (and the licence store beside them) go there, not to the user's. Mono reads HOME
  /// for Documents once, when the process starts: that is the test host's own (ProjectWindow.targets).
  /// The variables are set before the application is made, and put back afterwards.
  /// </summary>
  public sealed class PrivateHome : IDisposable
  {
    static readonly string[] Names = { "HOME", "XDG_DATA_HOME", "XDG_CONFIG_HOME" };
    readonly Dictionary<string, string> mSaved = new Dictionary<string, string>();

    public PrivateHome(string name)
    {
      Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), name + "-" + System.IO.Path.GetRandomFileName());
      Directory.CreateDirectory(Path);
      foreach (string variable in Names)
        mSaved[variable] = Environment.GetEnvironmentVariable(variable);
      Environment.SetEnvironmentVariable("HOME", Path);
      Environment.SetEnvironmentVariable("XDG_DATA_HOME", System.IO.Path.Combine(Path, ".local", "share"));
      Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", System.IO.Path.Combine(Path, ".config"));
    }

    public string Path { get; private set; }

    public void Dispose()
    {
      foreach (KeyValuePair<string, string> saved in mSaved)
        Environment.SetEnvironmentVariable(saved.Key, saved.Value);
      try { Directory.Delete(Path, true); } catch { }
    }
  }
}
