using System;
using SyveTia.Deploy.MediaWiki.Actions;

namespace SyveTia.Deploy.MediaWiki {
	static class Program {
		/// <summary>
		/// "configure inputConfiguration outputConfiguration" shows the settings dialog;
		/// "deploy configuration deployInfoType filesInfoPath" publishes without a window.
		/// </summary>
		[STAThread]
		static void Main(string[] args) {
			bool success = false;
			// An unknown action or a wrong argument count leaves the exit code at -1.
			int exitValue = -1;

			if (args.Length > 1) {
				string action = args[0];
				if (String.Compare(action, @"configure", StringComparison.Ordinal) == 0) {
					if (args.Length == 3) {
						success = ConfigureAction.InvokeAction(args[1], args[2]);
					}
				}
				else if ((String.Compare(action, @"deploy", StringComparison.Ordinal) == 0) && (args.Length == 4)) {
					success = DeployAction.InvokeAction(args[1], args[2], args[3]);
				}
			}

			if (success) {
				exitValue = 0;
			}
			Environment.ExitCode = exitValue;
		}
	}
}
