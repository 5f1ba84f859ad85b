using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace SyveTia.Designer.Tests
{
  /// <summary>
  /// The refusing licence-server stand-in at the address the program's config names. When the port
  /// is already held (another test run's stand-in), that one answers instead.
  /// </summary>
  public sealed class LicenseServer : IDisposable
  {
    readonly Process mProcess;

    public LicenseServer()
    {
      ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + Path.Combine(Desktop.ProductBin, "LicenseServer.exe") + "\" http://127.0.0.1:8099/")
      {
        UseShellExecute = false,
        RedirectStandardOutput = true,
        RedirectStandardError = true
      };
      ManualResetEvent listening = new ManualResetEvent(false);
      mProcess = new Process { StartInfo = info, EnableRaisingEvents = true };
      mProcess.OutputDataReceived += (sender, e) => { if (e.Data != null && e.Data.StartsWith("Listening")) listening.Set(); };
      mProcess.Exited += (sender, e) => listening.Set();
      mProcess.Start();
      mProcess.BeginOutputReadLine();
      mProcess.BeginErrorReadLine();
      listening.WaitOne(TimeSpan.FromSeconds(30));
    }

    public void Dispose()
    {
      Desktop.Stop(mProcess);
      mProcess.Dispose();
    }
  }
}
