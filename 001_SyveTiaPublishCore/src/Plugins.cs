/*
 * Finds import plugins beside the running executable by loading two fixed assembly files from that
 * folder and taking, from each, the first class that implements IImportPlugin. Results are cached
 * in a static array, so only the first GetImportPlugins call scans the disk or logs.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Reflection;
using System.Diagnostics;
using SyveTia.Common;
using SyveTia.Common.Util;
using SyveTia.Common.Logging;
using SyveTia.Common.Exceptions;
using SyveTia.Publish.Core.Resources;

namespace SyveTia.Publish.Core
{
	/// <summary>
	/// Locates the installed plugin assemblies.
	/// </summary>
	public sealed class Plugins
	{
        /// <summary>
        /// Stays null until the first scan; after that it holds the result, even an empty one, and
        /// is never rebuilt.
        /// </summary>
        private static ImportPluginInfo[] sImportPlugins = null;

        private Plugins()
        {
        }

		/// <summary>
		/// Returns the full-path to the directory in which tool adapter dlls are installed.
		/// </summary>
        public static string AdaptersPath
        {
			get { return FileUtil.GetDirectoryName( Assembly.GetEntryAssembly().Location ); }
        }

		/// <summary>
		/// Returns the full-path to the directory in which import dlls are installed.
		/// </summary>
        public static string ImportsPath
        {
            get { return FileUtil.GetDirectoryName( Assembly.GetEntryAssembly().Location ); }
        }

        /// <summary>
        /// Returns the import plugins supported on the executing system.
        /// </summary>
        public static ImportPluginInfo[] GetImportPlugins()
        {
            if (sImportPlugins != null)
            {
                return sImportPlugins;
            }

            ArrayList plugins = new ArrayList();

            string importsPath = ImportsPath;

            Log.User.Info( Strings.LoadingPlugins );

            // If the directory is missing, the loop is skipped and an empty array is cached.
            if (LongPathIO.DirectoryExists(importsPath))
            {
              string migrationFile = PathWithCaching.Combine(importsPath, "SyveTia.Migration.Publisher.dll" );
              string importFile = PathWithCaching.Combine(importsPath, "SyveTia.Import.dll");

              // Scanned in this order, so a migration plugin, when found, comes before the import
              // plugin in the result.
              string[] filesToImport = { migrationFile, importFile };

              foreach (string assemblyPath in filesToImport)
              {
                try
                {
                  if (!LongPathIO.FileExists(assemblyPath))
                  {
                    continue;
                  }

                  // Failures loading or scanning this assembly, including those from GetTypes,
                  // fall to the catches below and skip only this file.
                  Assembly pluginAssembly = Assembly.LoadFile(assemblyPath);
                  if (pluginAssembly != null)
                  {
                    Type pluginInterface = GetPluginInterface(pluginAssembly);
                    if (pluginInterface != null)
                    {
                      plugins.Add(new ImportPluginInfo(pluginInterface, assemblyPath));
                    }
                  }
                }
                catch (System.BadImageFormatException badImage)
                {
                  // Trace gets the message and file name of a file that isn't a valid assembly;
                  // any other exception skips the file silently.
                  Trace.WriteLine(badImage.Message);
                  Trace.WriteLine(badImage.FileName);
                }
                catch
                {
                }
              }
            }

            sImportPlugins = (ImportPluginInfo[])plugins.ToArray(typeof(ImportPluginInfo));
            return sImportPlugins;
        }

        private static Type GetPluginInterface(Assembly assembly)
        {
            Type pluginType = null;

            string pluginIntfName = typeof(SyveTia.Publish.PluginSDK.IImportPlugin).ToString();

            foreach (Type type in assembly.GetTypes())
            {
                // Matches the interface by its full name, ignoring case, not by type identity.
                if (type.IsClass && type.GetInterface(pluginIntfName, true) != null)
                {
                   pluginType = type;
                   // Only the first matching class is kept, so each assembly adds at most one
                   // plugin.
                   break;
                }
            }

            return pluginType;
        }
    }
}
