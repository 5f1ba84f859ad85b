/*
 * Runs real processes through Exec and through the XSL extension's Exec, using /bin/sh, /bin/sleep
 * and /usr/bin/printf. It checks captured stdout and stderr, the exit code, a timeout, and
 * arguments ending in a backslash. Output arrives through the AppendOutputEvent and
 * AppendErrorEvent delegates as buffer and length pairs.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Xml.XPath;
using SyveTia.Common.Logging;
using SyveTia.Common.Util;
using Xunit;

namespace SyveTia.Common.Tests
{
	public class ExecTests
	{
		[Fact]
		public void OutputAndExitCodeAreCaptured()
		{
			Exec exec = new Exec();
			StringBuilder output = new StringBuilder();
			StringBuilder error = new StringBuilder();
			exec.AppendOutputEvent += delegate(char[] buffer, int length) { output.Append(buffer, 0, length); };
			exec.AppendErrorEvent += delegate(char[] buffer, int length) { error.Append(buffer, 0, length); };

			using (Progress progress = new Progress())
			{
				int exitCode = exec.ExecuteCommandWithStringArguments(progress, 60, Path.GetTempPath(), "/bin/sh", "-c \"echo out; echo err >&2; exit 3\"");

				Assert.Equal(3, exitCode);
			}
			Assert.Equal("out", output.ToString().Trim());
			Assert.Equal("err", error.ToString().Trim());
		}

		[Fact]
		public void ATimeoutKillsTheWholeProcessTree()
		{
			Exec exec = new Exec();
			StringBuilder output = new StringBuilder();
			// The handler locks the builder, and so does the read after the timeout, so the
			// child's id is never read in the middle of an append.
			exec.AppendOutputEvent += delegate(char[] buffer, int length) { lock (output) output.Append(buffer, 0, length); };

			Stopwatch watch = Stopwatch.StartNew();
			using (Progress progress = new Progress())
			{
				// The timeout is 1 second. The shell prints the id of a background 30-second sleep
				// and waits for it. Exec must return -1 and end the sleep as well, which the /proc
				// check below confirms.
				int exitCode = exec.ExecuteCommandWithStringArguments(progress, 1, Path.GetTempPath(), "/bin/sh", "-c \"/bin/sleep 30 & echo $!; wait\"");

				Assert.Equal(-1, exitCode);
			}
			// The limit is well under the 30 seconds the sleep would take, so the wait did not run
			// to its end.
			Assert.True(watch.Elapsed < TimeSpan.FromSeconds(20));

			int childId;
			lock (output)
				childId = int.Parse(output.ToString().Trim());
			// On Linux, /proc/<pid>/stat exists only while the process does, and its state field
			// reads Z for a zombie.
			string stat = "/proc/" + childId + "/stat";
			// The killed child is gone, or left as a zombie for its new parent to reap.
			Assert.True(!File.Exists(stat) || File.ReadAllText(stat).Contains(") Z "));
		}

		private static string Output(XPathNodeIterator result)
		{
			Assert.True(result.MoveNext());
			// Reads the grandchild element whose name attribute is Output; it carries the
			// command's printed text.
			return result.Current.SelectSingleNode("*/*[@name = 'Output']").Value;
		}

		[Fact]
		public void ArgumentsEndingInABackslashArePassedAsGiven()
		{
			using (Progress progress = new Progress())
			{
				SyveTia.Common.Xsl.Extension.Exec xslExec = new SyveTia.Common.Xsl.Extension.Exec(progress, Path.GetTempPath(), 60);
				// Both forms must hand printf the argument dir\ unchanged: an argument array, and
				// one command string with the backslash escaped inside quotes.
				Assert.Equal(@"[dir\][next]", Output(xslExec.ExecuteCommand("/usr/bin/printf", "[%s]", @"dir\", "next")));
				Assert.Equal(@"[dir\][next]", Output(xslExec.Execute(@"/usr/bin/printf [%s] ""dir\\"" next")));

				Exec exec = new Exec();
				StringBuilder output = new StringBuilder();
				exec.AppendOutputEvent += delegate(char[] buffer, int length) { output.Append(buffer, 0, length); };
				Assert.Equal(0, exec.ExecuteCommandWithArguments(progress, 60, Path.GetTempPath(), "/usr/bin/printf", "[%s]", @"dir\", "next"));
				Assert.Equal(@"[dir\][next]", output.ToString());
			}
		}
	}
}
