/*
 * Dispatches the first argument to the configure or deploy action and turns its result into the
 * exit code: 0 on success, -1 otherwise.
 */
using System;
using SyveTia.Deploy.Confluence.Actions;

namespace SyveTia.Deploy.Confluence
{
  static class Program
  {
    [STAThread]
    static void Main(string[] args)
    {
      bool success = false;
      int exitValue = -1;

      // Configure needs exactly three arguments and deploy needs four, with names matched
      // case-sensitively; any other count or name leaves success false.
      if (args.Length > 1)
      {
        string action = args[0];
        if (String.Compare(action, @"configure", StringComparison.Ordinal) == 0)
        {
          if (args.Length == 3)
          {
            success = ConfigureAction.InvokeAction(args[1], args[2]);
          }
        }
        else if ((String.Compare(action, @"deploy", StringComparison.Ordinal) == 0) && (args.Length == 4))
        {
          success = DeployAction.InvokeAction(args[1], args[2], args[3]);
        }
      }

      if (success)
      {
        exitValue = 0;
      }
      Environment.ExitCode = exitValue;
    }
  }
}
