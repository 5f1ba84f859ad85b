using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using SyveTia.Common;
using SyveTia.Common.Logging;
using SyveTia.Common.Xml.Resolver;
using SyveTia.Publish.Core.Resources;

namespace SyveTia.Publish.Core.Project
{
    /// <summary>
    /// Utilities related to publish format plugins.
    /// </summary>
    public class Plugins
    {
        #region · Fields ·

        /// <summary>
        /// Regular expression matching format trait names that represent plugins
        /// browsers.
        /// </summary>
        private static readonly Regex FTI_CLASS_PLUGINS_BROWSER_EXPRESSION =
            new Regex("^plugins-browser-(?<layer>[^-]+)$", RegexOptions.Singleline);

        /// <summary>
        /// Regular expression matching format setting names that represent
        /// plugins settings.
        /// </summary>
        private static readonly Regex FTI_SETTING_PLUGIN_EXPRESON =
            new Regex("^(?<prefix>[^-]+)-plugin-(?<layer>[^-]+)$", RegexOptions.Singleline);

        #endregion

        #region · Methods ·

        /// <summary>
        /// Determine if a format trait name represents a plugins browser.
        /// </summary>
        /// <param name="param_trait_name">Format trait name.</param>
        /// <returns>Result.</returns>
        public static bool IsPluginsBrowserTraitName(string param_trait_name)
        {
            // A trait name with a dash inside the layer part, such as "plugins-browser-a-b", does
            // not match because the layer group excludes dashes.
            return FTI_CLASS_PLUGINS_BROWSER_EXPRESSION.Match(param_trait_name).Success;
        }

        /// <summary>
        /// Return the layer specified in a format trait name.
        /// </summary>
        /// <param name="param_trait_name">Format trait name.</param>
        /// <returns>Layer or an empty value if no layer found.</returns>
        public static string PluginsBrowserTraitNameLayer(string param_trait_name)
        {
            // Starts empty so a name that does not match yields an empty layer rather than null.
            string retval = String.Empty;

            Match m = FTI_CLASS_PLUGINS_BROWSER_EXPRESSION.Match(param_trait_name);
            if (m.Success)
            {
                retval = m.Groups["layer"].Value;
            }

            return retval;
        }

        /// <summary>
        /// Determine if a format setting name represents a plugin setting.
        /// </summary>
        /// <param name="param_setting_name">Format setting name.</param>
        /// <returns>Result.</returns>
        public static bool IsPluginSetting(string param_setting_name)
        {
            // Exactly one dash-free prefix and one dash-free layer are required, e.g. "x-plugin-y"
            // matches with layer "y", while "a-b-plugin-y" does not.
            return FTI_SETTING_PLUGIN_EXPRESON.Match(param_setting_name).Success;
        }

        /// <summary>
        /// Return the layer specified in a format setting name.
        /// </summary>
        /// <param name="param_setting_name">Format setting name.</param>
        /// <returns>Layer or an empty value if no layer found.</returns>
        public static string PluginSettingLayer(string param_setting_name)
        {
            string retval = String.Empty;

            Match m = FTI_SETTING_PLUGIN_EXPRESON.Match(param_setting_name);
            if (m.Success)
            {
                retval = m.Groups["layer"].Value;
            }

            return retval;
        }

        /// <summary>
        /// Scan for plugin files in a directory. Returns a list of valid plugins.
        /// </summary>
        /// <param name="param_plugins_directory_path">Directory.</param>
        /// <returns>List.</returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed")]
        public static List<Plugin> Scan(string param_plugins_directory_path)
        {
            List<Plugin> retval = new List<Plugin>();

            // A missing directory yields an empty list rather than an exception.
            if (LongPathIO.DirectoryExists(param_plugins_directory_path))
            {
                DirectoryInfo plugins_dir = new DirectoryInfo(param_plugins_directory_path);

                List<Plugin> candidates = new List<Plugin>();
                Dictionary<string, Plugin> chosen_plugins = new Dictionary<string, Plugin>(StringComparer.OrdinalIgnoreCase);

                // Create Plugin objects for all plugin files in the plugins directory.
                foreach (FileInfo file in plugins_dir.GetFiles())
                {
                    // The extension comparison is ordinal and case-sensitive, so a file whose
                    // extension differs only in case from Plugin.EXTENSION is ignored.
                    if (file.Extension == Plugin.EXTENSION)
                    {
                        Plugin plugin = new Plugin(file.FullName);
                        if (plugin.Valid)
                        {
                            candidates.Add(plugin);
                            // Later files overwrite earlier entries for the same layer, so the
                            // winner depends on the order GetFiles returns, which is not
                            // guaranteed to be alphabetical.
                            chosen_plugins[plugin.Layer] = plugin;
                        }
                    }
                }

                // If there were two plugins for the same layer, use only the last
                // one.
                foreach (Plugin candidate in candidates)
                {
                    // The dictionary holds the last valid file seen per layer, case-insensitively,
                    // so only that candidate keeps its path match; earlier files for the same
                    // layer are dropped. Output order follows the directory listing order of the
                    // survivors.
                    if (chosen_plugins[candidate.Layer].Path == candidate.Path)
                    {
                        retval.Add(candidate);
                    }
                }
            }

            return retval;
        }

        /// <summary>
        /// Audit a list of plugins for version compatibility. Plugins that are incompatible
        /// with a format produce warnings.
        /// </summary>
        /// <param name="param_plugins">List of plugins.</param>
        /// <param name="param_format_version">Format version to which plugins should have
        /// a matching version.</param>
        public static void AuditVersion(List<Plugin> param_plugins, string param_format_version)
        {
            foreach (Plugin plugin in param_plugins)
            {
                // Versions are compared as exact ordinal strings, so "1.0" and "1.00" count as a
                // mismatch; a mismatch only warns and never removes the plugin from the list.
                if (String.Compare(plugin.Version, param_format_version, StringComparison.Ordinal) != 0)
                {
                    string warn_string = ErrorStrings.PluginVersionMismatch;
                    warn_string += ", " + ErrorStrings.PluginVersionMismatchTargetValueFormat(param_format_version);
                    warn_string += ", " + ErrorStrings.PluginVersionMismatchPluginValueFormat(plugin.Version);
                    Log.User.Warn(warn_string);
                }
            }
        }

        /// <summary>
        /// Synchronize a list of plugins with a target directory (in <c>.plugins</c>, presumably).
        /// </summary>
        /// <param name="param_plugins">Plugins.</param>
        /// <param name="param_target_directory_path">Target directory.</param>
        /// <param name="param_updated_plugins">Set to <c>true</c> if plugins were updated.</param>
        [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public static void Sync(List<Plugin> param_plugins, string param_target_directory_path, out bool param_updated_plugins)
        {
            // Reset first so the out value is defined on every path, including when nothing
            // changes.
            param_updated_plugins = false;

            // Look for plugins which have been updated, and install them in the proper
            // location.
            Dictionary<string, bool> cared_about_subdir_paths
                = new Dictionary<string, bool>(StringComparer.OrdinalIgnoreCase);
            foreach (Plugin plugin in param_plugins)
            {
                string plugin_target_directory_path
                    = Path.Combine(param_target_directory_path, plugin.Layer);
                // Every listed plugin's layer directory is recorded before the cleanup pass, so
                // installed directories for current plugins are never deleted as stale even when
                // they are already up to date.
                cared_about_subdir_paths[plugin_target_directory_path] = true;

                // Determine if the plugin is newer than the content currently installed.
                bool plugin_is_newer = !plugin.UpToDate(plugin_target_directory_path);

                if (plugin_is_newer)
                {
                    // Uninstalling first clears the old contents so files removed from the newer
                    // plugin do not linger next to the reinstalled ones.
                    plugin.Uninstall(plugin_target_directory_path);
                    plugin.Install(plugin_target_directory_path);
                    param_updated_plugins = true;
                }
            }

            // Look for directories in the target directory that we don't want; in other
            // words, plugins that were previously installed, but now don't exist (or
            // if they exist, now have different layer values).
            if (LongPathIO.DirectoryExists(param_target_directory_path))
            {
                DirectoryInfo plugins_dir = new DirectoryInfo(param_target_directory_path);
                foreach (DirectoryInfo subdir in plugins_dir.GetDirectories())
                {
                    // Keys are full paths built with Path.Combine, compared case-insensitively; a
                    // layer value that does not combine to the same form as DirectoryInfo.FullName
                    // would make its own directory look stale.
                    if (!cared_about_subdir_paths.ContainsKey(subdir.FullName))
                    {
                        try
                        {
                            // Any failure here is swallowed, and the updated flag is only set when
                            // both the directory and its checksum file were removed without an
                            // exception.
                            FileUtil.DeleteDirectory(subdir.FullName, true, false);

                            // Look for checksum file paths adjacent to the subdir.
                            string subdir_checksum_file_path = Plugin.GetChecksumPath(subdir.FullName);
                            if (LongPathIO.FileExists(subdir_checksum_file_path))
                            {
                                // The read-only flag is cleared first because deleting a read-only
                                // file fails.
                                FileUtil.UnsetReadOnly(subdir_checksum_file_path);
                                LongPathIO.DeleteFile(subdir_checksum_file_path);
                            }

                            param_updated_plugins = true;
                        }
                        catch
                        {
                            // Nonessential
                        }
                    }
                }

                // Clean up the plugins directory if it isn't empty.
                FileUtil.CleanupDirectory(param_target_directory_path);

                // Remove parent directories of the plugins directory.
                FileUtil.CleanupParentDirectories(param_target_directory_path);
            }
        }

        /// <summary>
        /// Determine the base directory for the <c>.plugins</c> directory for a particular
        /// format's plugins.
        /// </summary>
        /// <param name="param_uri_mapper">URI mapper.</param>
        /// <param name="param_layer">Layer.</param>
        /// <returns>Path.</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public static string DetermineFormatPluginsBaseDirectoryPath(IUriMapper param_uri_mapper,
                                                                     string param_layer)
        {
            string retval = String.Empty;

            ExtendedUrlResolver url_resolver = new MappingUrlResolver(param_uri_mapper, null);
            List<Uri> file_uris = url_resolver.PossibleResolvedUris("wwformat:dummy.component");
            // More than one candidate URI is required; the last one is taken as the format's own
            // base location, e.g. a resolved path of C:\Formats\X\dummy.component gives
            // C:\Formats\X and then C:\Formats\X.plugins.
            if (file_uris.Count > 1)
            {
                // Just the base directory path... no media, cfg, etc. subdirectory.
                string format_base_dir_path = FileUtil.GetDirectoryName(file_uris[file_uris.Count - 1].LocalPath);

                // The suffix is appended to the directory name itself, producing a sibling
                // directory rather than a subdirectory.
                string format_plugins_base_dir_path = format_base_dir_path + ".plugins";
                if (LongPathIO.DirectoryExists(format_plugins_base_dir_path))
                {
                    format_plugins_base_dir_path = Path.Combine(format_plugins_base_dir_path, param_layer);
                    // Both the .plugins directory and its layer subdirectory must already exist;
                    // otherwise the result stays empty and falls back to the desktop.
                    if (LongPathIO.DirectoryExists(format_plugins_base_dir_path))
                    {
                        retval = format_plugins_base_dir_path;
                    }
                }
            }

            // Desktop fallback
            if (String.IsNullOrEmpty(retval))
            {
                // The method therefore never returns an empty path to callers that use it as an
                // initial browse directory.
                retval = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            }

            return retval;
        }

        /// <summary>
        /// Show an open-file dialog to find a plugin file, validate the selected
        /// file's format and layer, and return the path to the selected file.
        /// </summary>
        /// <param name="param_initial_directory_path">Initial directory path.</param>
        /// <param name="param_format">Default publish format (for validation).</param>
        /// <param name="param_format_version">Default format version (for validation).</param>
        /// <param name="param_layer">Layer.</param>
        /// <param name="param_parent_form">Parent form.</param>
        /// <param name="param_plugin_path">Plugin path (output).</param>
        /// <returns>Result. <c>true</c> if a plugin was selected, <c>false</c> otherwise.</returns>
        [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public static bool Browse(string param_initial_directory_path,
                                  string param_format,
                                  string param_format_version,
                                  string param_layer,
                                  Form param_parent_form,
                                  out string param_plugin_path)
        {
            bool retval = false;

            param_plugin_path = String.Empty;

            // Reject calls where we don't have a layer... we can't make any decisions about
            // format compatibility unless we have a layer.
            if (!String.IsNullOrEmpty(param_layer))
            {
                OpenFileDialog open_file = new OpenFileDialog();
                open_file.CheckFileExists = true;
                open_file.Multiselect = false;
                open_file.Filter = String.Format("*{0}|*{0}", Plugin.EXTENSION);
                open_file.FilterIndex = 0;
                open_file.InitialDirectory = param_initial_directory_path;

                bool finished = false;
                // The dialog reopens after every rejected or invalid choice, so the loop ends only
                // on a compatible selection or when the user cancels.
                while (!finished)
                {
                    if (DialogResult.OK == open_file.ShowDialog(param_parent_form))
                    {
                        MessageBoxIcon alert_icon = MessageBoxIcon.None;
                        List<string> alert_strings = new List<string>();

                        Plugin plugin = new Plugin(open_file.FileName);
                        if (plugin.Valid)
                        {
                            // Format and layer comparisons use ordinal, case-sensitive string
                            // equality, unlike the case-insensitive layer handling in Scan and
                            // Sync.
                            if (plugin.Format == param_format &&
                                plugin.Layer == param_layer)
                            {
                                // Format and layer are compatible, but versions may still
                                // mismatch.
                                if (plugin.Version != param_format_version)
                                {
                                    alert_icon = MessageBoxIcon.Exclamation;
                                    alert_strings.Add(ErrorStrings.PluginVersionMismatch);
                                    alert_strings.Add(ErrorStrings.PluginVersionMismatchTargetValueFormat(param_format_version));
                                    alert_strings.Add(ErrorStrings.PluginVersionMismatchPluginValueFormat(plugin.Version));
                                }

                                param_plugin_path = open_file.FileName;
                                retval = true;
                                finished = true;
                            }
                            else
                            {
                                // Plugin was loaded, but it's format and layer are incompatible.
                                alert_icon = MessageBoxIcon.Stop;
                                if (plugin.Format != param_format)
                                {
                                    alert_strings.Add(ErrorStrings.PluginFormatMismatch);
                                    alert_strings.Add(ErrorStrings.PluginFormatMismatchTargetValueFormat(param_format));
                                    alert_strings.Add(ErrorStrings.PluginFormatMismatchPluginValueFormat(plugin.Format));
                                }

                                if (plugin.Layer != param_layer)
                                {
                                    alert_strings.Add(ErrorStrings.PluginLayerMismatch);
                                    alert_strings.Add(ErrorStrings.PluginLayerMismatchTargetValueFormat(param_layer));
                                    alert_strings.Add(ErrorStrings.PluginLayerMismatchPluginValueFormat(plugin.Layer));
                                }
                            }
                        }
                        else
                        {
                            // Plugin could not be loaded.
                            alert_icon = MessageBoxIcon.Stop;
                            alert_strings.Add(ErrorStrings.PluginInvalid);
                        }

                        // The icon check alone is not enough: a message is shown only when there
                        // is text to display.
                        if (MessageBoxIcon.None != alert_icon &&
                            alert_strings.Count > 0)
                        {
                            string message = String.Join(Environment.NewLine, alert_strings.ToArray());
                            string caption = Application.ProductName;

                            MessageBox.Show(param_parent_form,
                                            message,
                                            caption,
                                            MessageBoxButtons.OK,
                                            alert_icon);
                        }
                    }
                    else
                    {
                        // User aborted selection of plugin.
                        finished = true;
                    }
                }
            }

            return retval;
        }

        #endregion
    }
}
