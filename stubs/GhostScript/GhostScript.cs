// Stand-in for the Pelagon.GhostScript wrapper, which can't be had: CallGSDll hands the caller's
// Ghostscript argument list on to the gs program (Debian's ghostscript package), each entry as one
// argument. argv[0] is the program name and is not passed on. -dBATCH and -dNOPAUSE are added when
// the list lacks them, and standard input is closed, so gs never waits at its interactive prompt.
// A non-zero exit code is reported as an exception, as the wrapper does for a failed call.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;

namespace Pelagon
{
	public class GhostScript
	{
		/// <summary>Runs Ghostscript with argv[1..]; throws when it fails.</summary>
		public static void CallGSDll(string[] argv)
		{
			List<string> args = new List<string>();
			if (Array.IndexOf(argv, "-dBATCH") < 0)
			{
				args.Add("-dBATCH");
			}
			if (Array.IndexOf(argv, "-dNOPAUSE") < 0)
			{
				args.Add("-dNOPAUSE");
			}
			for (int i = 1; i < argv.Length; i++)
			{
				args.Add(argv[i]);
			}

			StringBuilder commandLine = new StringBuilder();
			foreach (string arg in args)
			{
				// Double quotes, with backslash and quote escaped, keep each entry one argument.
				commandLine.Append(commandLine.Length > 0 ? " \"" : "\"");
				commandLine.Append(arg.Replace("\\", "\\\\").Replace("\"", "\\\""));
				commandLine.Append('"');
			}

			ProcessStartInfo startInfo = new ProcessStartInfo("gs", commandLine.ToString());
			startInfo.UseShellExecute = false;
			startInfo.CreateNoWindow = true;
			startInfo.RedirectStandardInput = true;
			startInfo.RedirectStandardOutput = true;
			startInfo.RedirectStandardError = true;

			StringBuilder output = new StringBuilder();
			using (Process process = new Process())
			{
				process.StartInfo = startInfo;
				process.OutputDataReceived += (sender, e) => { if (e.Data != null) { lock (output) { output.AppendLine(e.Data); } } };
				process.ErrorDataReceived += (sender, e) => { if (e.Data != null) { lock (output) { output.AppendLine(e.Data); } } };
				process.Start();
				process.StandardInput.Close();
				process.BeginOutputReadLine();
				process.BeginErrorReadLine();
				process.WaitForExit();
				if (process.ExitCode != 0)
				{
					throw new ApplicationException(string.Format("Ghostscript failed with code {0}: {1}", process.ExitCode, output.ToString().Trim()));
				}
			}
		}
	}
}
