using System;
using System.IO;
using System.Windows.Forms;
using AutomapAdmin.Resources;
using Automap=SyveTia.Automap.Core;
using Common=SyveTia.Common;
using Deployment=SyveTia.Publish.Core.Deployment;
using Preferences=SyveTia.Common.Preferences;

namespace AutomapAdmin.UI
{
    /// <summary>
    /// Writes deployment destinations into the workspace that applies to the open job.
    /// </summary>
    public static partial class WorkspaceDestinationWriter
    {
        /// <summary>
        /// Adds or replaces a named destination in the "automap-workspace.xml" that applies to the
        /// job being created.
        /// </summary>
        /// <param name="owner">The dialog to centre any message on.</param>
        /// <param name="workspace">Where the job it is written for lives.</param>
        /// <param name="name">The destination's name.</param>
        /// <param name="setting">What the destination does.</param>
        /// <returns>True when the destination was written, or already held identical content.</returns>
        public static bool Add(IWin32Window owner, Automap.AutomapWorkspace workspace,
            string name, Deployment.IDeploySetting setting)
        {
            // Any other destination type is refused with a message, and nothing is written.
            if (!(setting is Deployment.FolderDeploySetting)
                && !(setting is Deployment.S3DeploySetting))
            {
                // Only folder and Amazon S3 destinations may be written to a workspace.
                MessageBox.Show(owner, ErrorsAndAlert.WorkspaceTransportNotAllowed,
                    Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            string jobs = Automap.AutomapWorkspace.NormalizeDirectory(
                workspace.JobsDirectory);
            try
            {
                string manifest = Path.Combine(jobs, "automap-workspace.xml");
                // With no manifest, the settings start empty and the file is created when written.
                Deployment.DeploySettingCollection settings =
                    Common.LongPathIO.FileExists(manifest)
                    ? Automap.AutomapWorkspaceManifest.Load(manifest).InlineDeploySettings
                    : new Deployment.DeploySettingCollection();
                Deployment.IDeploySetting current = settings[name];
                if (current != null)
                {
                    // Identical content counts as success, with no prompt and no write.
                    if (!Deployment.InlineDeploySettings.ContentDiffers(current, setting))
                    {
                        return true;
                    }
                    // Replacing a different definition asks first, with No as the default.
                    if (MessageBox.Show(owner,
                        ErrorsAndAlert.WorkspaceDestinationReplaceFormat(name, manifest),
                        Application.ProductName, MessageBoxButtons.YesNo,
                        MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2)
                        != DialogResult.Yes)
                    {
                        return false;
                    }
                }
                else if (!ConfirmHidingFileAbove(owner, jobs))
                {
                    return false;
                }
                settings[name] = setting;
                Automap.AutomapWorkspaceManifest.SetInlineDeploySettings(manifest, settings);
                return true;
            }
            catch (Exception e)
            {
                // Any failure in loading or writing is shown and reported as false.
                MessageBox.Show(owner,
                    ErrorsAndAlert.WorkspaceDestinationsSaveFailedFormat(e.Message),
                    Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// Asks before a workspace file is created in a jobs folder that has none while a
        /// workspace file above it defines destinations. Returns false when the user declines.
        /// </summary>
        public static bool ConfirmHidingFileAbove(IWin32Window owner, string jobsFolder)
        {
            // With no folder there is no local file to create and nothing above to hide.
            if (string.IsNullOrEmpty(jobsFolder))
            {
                return true;
            }
            string local = Path.Combine(jobsFolder, "automap-workspace.xml");
            if (Common.LongPathIO.FileExists(local))
            {
                return true;
            }
            string above;
            string names;
            try
            {
                Automap.AutomapWorkspaceManifest found =
                    Automap.AutomapWorkspaceManifest.FindForDirectory(jobsFolder);
                // There is nothing to hide when no file lies above or it defines no destinations.
                if (found == null || !found.HasDeploySettings)
                {
                    return true;
                }
                above = found.Path;
                names = JoinNames(found.LoadDeploySettings());
            }
            catch (Exception e)
            {
                // If reading the file above fails, the user is still asked, with the error text
                // shown in place of the names.
                above = Automap.AutomapWorkspaceManifest.FindPath(jobsFolder);
                names = e.Message;
            }
            // No is the default, so pressing Enter declines.
            return MessageBox.Show(owner,
                ErrorsAndAlert.WorkspaceHidesFileAboveFormat(local, above, names),
                Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Warning,
                MessageBoxDefaultButton.Button2) == DialogResult.Yes;
        }
    }
}
