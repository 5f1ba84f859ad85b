using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace SyveTia.Deploy.Tests
{
  /// <summary>Runs the product's programs from bin/ and its stand-in servers.</summary>
  internal static class Harness
  {
    public static string ProductBin
    {
      get { return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(Harness).Assembly.Location), "../../../bin")); }
    }

    public static string NewFolder()
    {
      string folder = Path.Combine(Path.GetTempPath(), "wikitest-" + Path.GetRandomFileName());
      Directory.CreateDirectory(folder);
      return folder;
    }

    /// <summary>Runs bin/exe with the arguments in the folder, as the publisher does, and returns the exit code.</summary>
    public static int Run(string folder, string exe, params string[] args)
    {
      ProcessStartInfo info = new ProcessStartInfo("mono", Quote(Path.Combine(ProductBin, exe), args))
      {
        UseShellExecute = false,
        RedirectStandardOutput = true,
        RedirectStandardError = true,
        WorkingDirectory = folder
      };
      using (Process process = Process.Start(info))
      {
        process.StandardOutput.ReadToEndAsync();
        process.StandardError.ReadToEndAsync();
        if (!process.WaitForExit(120000))
        {
          process.Kill();
          throw new TimeoutException(exe);
        }
        return process.ExitCode;
      }
    }

    /// <summary>Calls the program's Main in this process; once its dialog is up, drive acts on it.
    /// Any further window (a message box) is closed as it appears and its caption added to captions.</summary>
    public static int RunDialog(Assembly program, string[] args, Action<Form> drive, System.Collections.Generic.List<string> captions)
    {
      int savedExitCode = Environment.ExitCode;
      Exception failure = null;
      Thread thread = new Thread(() =>
      {
        bool driven = false;
        EventHandler idle = (sender, e) =>
        {
          if (Application.OpenForms.Count == 0)
            return;
          Form dialog = Application.OpenForms[0];
          for (int i = 1; i < Application.OpenForms.Count; i++)
          {
            if (Application.OpenForms[i].Visible)
            {
              captions.Add(Application.OpenForms[i].Text);
              Application.OpenForms[i].Close();
            }
          }
          if (driven || !dialog.Visible)
            return;
          driven = true;
          try
          {
            drive(dialog);
          }
          catch (Exception ex)
          {
            failure = ex;
            dialog.Close();
          }
        };
        Application.Idle += idle;
        try
        {
          program.EntryPoint.Invoke(null, new object[] { args });
        }
        catch (Exception ex)
        {
          failure = ex;
        }
        Application.Idle -= idle;
      });
      thread.SetApartmentState(ApartmentState.STA);
      thread.Start();
      if (!thread.Join(120000))
        throw new TimeoutException("dialog");
      int exitCode = Environment.ExitCode;
      Environment.ExitCode = savedExitCode;
      if (failure != null)
        throw failure;
      return exitCode;
    }

    public static T Find<T>(Form form, string name) where T : Control
    {
      return (T)form.Controls.Find(name, true)[0];
    }

    private static string Quote(string exe, string[] args)
    {
      string line = "\"" + exe + "\"";
      foreach (string arg in args)
        line += " \"" + arg + "\"";
      return line;
    }
  }

  /// <summary>
  /// Made before the first test and disposed after the last: the tools' settings files are
  /// encrypted for the current user, whose key for protected data Mono keeps under XDG_CONFIG_HOME.
  /// That is set to a folder of the test run's own, for this process and the tools' processes
  /// alike, and the folder is removed at the end.
  /// </summary>
  public sealed class UserKeyFolder : IDisposable
  {
    private readonly string mFolder = Path.Combine(Path.GetTempPath(), "userkey-" + Path.GetRandomFileName());

    public UserKeyFolder()
    {
      Directory.CreateDirectory(mFolder);
      Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", mFolder);
    }

    public void Dispose()
    {
      try { Directory.Delete(mFolder, true); } catch { }
    }
  }

  /// <summary>A stand-in server from bin/ on a free loopback port, keeping what it is sent in DataFolder.</summary>
  internal sealed class StandInServer : IDisposable
  {
    private readonly Process mProcess;

    public StandInServer(string exe, string dataFolder, params string[] args)
    {
      TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
      probe.Start();
      Port = ((IPEndPoint)probe.LocalEndpoint).Port;
      probe.Stop();
      DataFolder = dataFolder;

      string line = String.Format("\"{0}\" --port {1} --data \"{2}\" {3}", Path.Combine(Harness.ProductBin, exe), Port, dataFolder, String.Join(" ", args));
      mProcess = Process.Start(new ProcessStartInfo("mono", line) { UseShellExecute = false, RedirectStandardOutput = true });
      // The first line is written once the server listens.
      if (mProcess.StandardOutput.ReadLine() == null)
        throw new InvalidOperationException(exe + " did not start");
      mProcess.StandardOutput.ReadToEndAsync();
    }

    public int Port { get; private set; }
    public string DataFolder { get; private set; }

    public void Dispose()
    {
      if (!mProcess.HasExited)
        mProcess.Kill();
      mProcess.Dispose();
    }
  }
}
