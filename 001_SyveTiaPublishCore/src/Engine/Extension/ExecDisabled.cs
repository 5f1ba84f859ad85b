/*
 * Turns off command execution for XSLT extension calls. The overridden method runs nothing: it
 * logs an error naming the command and arguments, then returns an empty node iterator. The timeout
 * and directory arguments are accepted but ignored.
 */
using System.Xml.XPath;

using SyveTia.Common.Logging;
using SyveTia.Common.Xsl.Extension;
using SyveTia.Publish.Core.Resources;
using Log = SyveTia.Common.Logging.Log;

namespace SyveTia.Publish.Core.Engine.Extension
{
    public class ExecDisabled : Exec
    {
        public ExecDisabled(IProgress progress, string defaultExecuteInDirectoryPath, string targetLogDirectoryPath, long defaultTimeoutInSeconds) : base(progress, defaultExecuteInDirectoryPath, targetLogDirectoryPath, defaultTimeoutInSeconds)
        {
        }

        // override this to prevent anything from being executed
        protected override XPathNodeIterator ExecuteCommandWithArgumentsWithTimeout(
          long timeoutInSeconds,
          string directoryPath,
          string command,
          string arguments)
        {
            // Clones the shared static empty iterator so each caller gets its own cursor and never
            // moves the shared instance.
            XPathNodeIterator commandResults = (XPathNodeIterator)SyveTia.Common.Xsl.Extension.Exec.smEmptyXPathNodeIterator.Clone();
            string message = Messages.EvaluationExecuteDisabledFormat(command, arguments);
            Log.User.Error(message);
            return commandResults;
        }
    }
}
