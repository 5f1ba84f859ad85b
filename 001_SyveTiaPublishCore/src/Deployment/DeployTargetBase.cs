/*
 * Provides the common base for deploy targets: subclasses implement Clean and Deploy for a
 * FormatTarget, GetFiles gathers the files to deploy through FilesInfoSearcher, and
 * DeployScopeLabel gives a short text label for a DeployScope.
 */
using System;
using System.Collections.Generic;
using SyveTia.Common.Logging;
using SyveTia.Publish.Core.Files;
using SyveTia.Publish.Core.Project;

namespace SyveTia.Publish.Core.Deployment
{
    /*************************************************************************
    * Defines a base class for defining handlers (agent/managed collaborators) that conduct the deployment (or cleaning) of files
    * post publishing process
    *************************************************************************/
    public abstract class DeployTargetBase : IDeployTarget
    {
        #region IDeployTarget Members

        public abstract bool Clean(IProgress progress, FormatTarget formatTarget);

        public abstract bool Deploy(IProgress progress, FormatTarget formatTarget);

        #endregion


        /// <summary>
        /// Each call builds a new searcher, so the list reflects the output as it is at the time of
        /// the call.
        /// </summary>
        protected List<FileInfoEntry> GetFiles(FormatTarget formatTarget)
        {
            FilesInfoSearcher infoSearcher = new FilesInfoSearcher(formatTarget);
            return infoSearcher.GetDeploymentFiles();
        }

        protected static string DeployScopeLabel(DeployScope scope)
        {
            switch (scope)
            {
                case DeployScope.Groups: return "groups";
                case DeployScope.Shell: return "shell";
                // Everything and any other value fall through to this default label.
                default: return "everything";
            }
        }

    }
}
