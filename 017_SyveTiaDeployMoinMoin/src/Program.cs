/*
 * Routes a "configure" or "deploy" command-line action to its handler and reports the outcome only
 * through the process exit code.
 */
using System;
using SyveTia.Deploy.MoinMoin.Actions;

namespace SyveTia.Deploy.MoinMoin
{
    internal static class Program
    {
        /// <summary>
        ///  The main entry point for the application.
        /// </summary>
        [STAThread]
        private static void Main(string[] args)
        {
            bool success = false;
            // Stays -1 for unknown actions, wrong argument counts or a false result from the
            // action.
            int exitCode = -1;

            if (args.Length > 1)
            {
                string action = args[0];

                // Ordinal comparison is case-sensitive, so "Configure" matches neither action.
                if (string.Compare(action, "configure", StringComparison.Ordinal) == 0)
                {
                    // Exactly two arguments must follow the action name; any other count leaves
                    // success false.
                    if (args.Length == 3)
                        success = ConfigureAction.InvokeAction(args[1], args[2]);
                }
                else if (string.Compare(action, "deploy", StringComparison.Ordinal) == 0)
                {
                    // Deploy needs exactly three arguments after the action name.
                    if (args.Length == 4)
                        success = DeployAction.InvokeAction(args[1], args[2], args[3]);
                }
            }

            if (success)
                exitCode = 0;

            // Main returns normally, and the runtime exits with this code.
            Environment.ExitCode = exitCode;
        }
    }
}
