using System;
using System.Text;
using SyveTia.Common;
using SyveTia.Common.Util;
using SyveTia.Publish.Core.Deployment;
using SyveTia.Publish.UserInterface.Resources;
using SyveTia.Publish.UserInterface.Dialogs;
using SyveTia.Common.WinUI.Util;

namespace SyveTia.Publish.UserInterface
{
    /// <summary>
    /// Common utility class to provide services for resource access
    /// </summary>
    public static class ResourceUtil
    {
        #region Resources
        /// <summary>
        /// Get the display string for the desired deploy action
        /// </summary>
        /// <param name="action">The name of the action (i.e. File, Folder, S3...). Use the static strings on DeploySetting objects</param>
        /// <returns>Localized string if found, otherwise returns the action itself.</returns>
        public static string GetActionDisplayString(string action)
        {
            string ret = action;
            // Folder and S3 have fixed names, and any other action is looked up as a
            // "CustomDeployment_" resource, so action "Ftp" is looked up under
            // "CustomDeployment_Ftp".
            if (action == FolderDeploySetting.ACTION)
                ret = Strings.Folder;
            else if (action == S3DeploySetting.ACTION)
                ret = "Amazon S3";
            else
            {
                // if none of the above, try and lookup the existing custom actions
                try
                {
                    string string_id = string.Format("CustomDeployment_{0}", action);
                    ret = Strings.ResourceManager.GetString(string_id, Strings.Culture);
                    // A missing resource or a failed lookup falls back to the raw action name, so
                    // the result is never null unless action was null.
                    if (ret == null)
                        ret = action;
                }
                catch (Exception)
                {
                    ret = action;
                }
            }
            return ret;
        }

        /// <summary>
        /// Get an "icon" representation or snapshot for the specified path
        /// </summary>
        /// <param name="path">File path</param>
        /// <param name="size">Size of the icon desired</param>
        /// <returns>Image of a snapshot of the image</returns>
        public static System.Drawing.Image GetFileIcon(string path, IconSize size)
        {
            if (LongPathIO.FileExists(path))
            {
                return ImageListManager.AddFileIcon(path, size);
            }
            // A path that no longer exists gets a placeholder image instead of a call into the
            // image list.
            return Icons.MissingFile;
        }
        #endregion

        #region Help
        /// <summary>
        /// Perform the default, dockable help launch.
        /// </summary>
        /// <param name="projectWindow"></param>
        /// <param name="help"></param>
		public static void DisplayDockableHelp(ProjectWindow projectWindow, SyveTia.Common.ISyveTiaHelp help)
		{
			ResourceUtil.LaunchHelp(help.GetHelp());
		}

        /// <summary>
        /// Perform the default, dockable help launch.
        /// </summary>
        /// <param name="projectWindow"></param>
        /// <param name="help"></param>
        /// <param name="topic"></param>
        public static void DisplayDockableHelp(ProjectWindow projectWindow, SyveTia.Common.ISyveTiaHelp help, string topic)
        {
            ResourceUtil.LaunchHelp(help.GetHelp(topic));
        }

        private static void LaunchHelp(string uri)
        {
			// A null or empty uri from the help provider means there is no page to open, so
			// nothing is launched.
			if (!string.IsNullOrEmpty(uri))
			{
				try
				{
					// Process.Start hands the uri to the shell, so the registered handler opens
					// it, which is usually a browser for a web address.
					SyveTia.Common.Windows.ShellOpen.Start(uri);
				}
				catch
				{
					// nothing an end-user can do that will save the situation...
				}
			}
        }
        #endregion
    }
}
