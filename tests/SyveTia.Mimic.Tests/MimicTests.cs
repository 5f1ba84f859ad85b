/*
 * Checks that Mimic forwards to the program its config names. A copy of the Mimic executable named
 * Front.exe gets a config whose MimicExecutable setting points at a shell script, is run under
 * mono with two arguments, and must return the script's standard output, standard error and exit
 * code.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Xml;
using Xunit;

namespace SyveTia.Mimic.Tests
{
  public class MimicTests : IDisposable
  {
    readonly string mDir = Path.Combine(Path.GetTempPath(), "mimic-" + Path.GetRandomFileName());

    public void Dispose()
    {
      Directory.Delete(mDir, true);
    }

    // Mimic fronts the program its config names: a copy of Mimic whose config names a small child
    // program must hand on the arguments, the child's output and its exit code.
    [Fact]
    public void PassesOutputAndExitCodeThrough()
    {
      string dir = mDir;
      Directory.CreateDirectory(dir);
      string mimic = Path.Combine(Path.GetDirectoryName(typeof(MimicTests).Assembly.Location), "SyveTia.Mimic.exe");
      // The copy is renamed so that its config file is Front.exe.config, the name saved below.
      File.Copy(mimic, Path.Combine(dir, "Front.exe"));
      XmlDocument config = new XmlDocument();
      config.Load(mimic + ".config");
      ((XmlElement)config.SelectSingleNode("//add[@key='MimicExecutable']")).SetAttribute("value", "child.sh");
      config.Save(Path.Combine(dir, "Front.exe.config"));
      string child = Path.Combine(dir, "child.sh");
      // The script echoes its first two arguments, writes "err" to standard error and exits with
      // 7.
      File.WriteAllText(child, "#!/bin/sh\necho \"out $1 $2\"\necho err >&2\nexit 7\n");
      // The script must be executable for it to be started.
      Process.Start("chmod", "+x " + child).WaitForExit();

      // "b c" is quoted so it arrives as one argument: the script then prints "out a b c", whereas
      // split into "b" and "c" it would print "out a b".
      ProcessStartInfo info = new ProcessStartInfo("mono", Path.Combine(dir, "Front.exe") + " a \"b c\"")
      {
        UseShellExecute = false,
        RedirectStandardOutput = true,
        RedirectStandardError = true,
        WorkingDirectory = dir
      };
      using (Process process = Process.Start(info))
      {
        string output = process.StandardOutput.ReadToEnd();
        string error = process.StandardError.ReadToEnd();
        process.WaitForExit();
        Assert.Equal(7, process.ExitCode);
        Assert.Contains("out a b c", output);
        Assert.Contains("err", error);
      }
    }
  }
}
