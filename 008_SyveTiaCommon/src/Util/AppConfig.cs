/*
 * Reads appSettings values as strings, booleans, integers or paths, falling back to
 * caller-supplied defaults when a key is missing. Relative path settings are resolved either
 * against a caller-supplied default directory or against the folder of the executing assembly.
 */
namespace SyveTia.Common.Util
{
    using System;
    using System.Configuration;
    using System.IO;
    using System.Reflection;

    public static class AppConfig
    {
        #region Public Methods

        /// <summary>
        /// Builds the path of exeName inside the directory named by the setting. Any exception, or
        /// a candidate that is not an existing file, falls back to defaultPath plus exeName.
        /// Example: setting .\tools, defaultPath C:\app and exeName x.exe give C:\app\.\tools\x.exe
        /// if that file exists, otherwise C:\app\x.exe.
        /// </summary>
        public static string GetSettingPath(string setting, string exeName, string defaultPath)
        {
            string path;
            try
            {
                path = ConfigurationManager.AppSettings.Get(setting);
                if (path != null && path.Length > 0)
                {
                    if (path[0] == '.') // if the setting starts with a '.', append the default path to it
                    {
                        path = Path.Combine(defaultPath, path);
                    }
                    path = Path.Combine(path, exeName); // append the exe name, the setting specifies the directory
                }

                if (path == null || !LongPathIO.FileExists(path))
                {
                    path = Path.Combine(defaultPath, exeName);
                }
            }
            catch
            {
                path = Path.Combine(defaultPath, exeName);
            }
            return FileUtil.GetAbsoluteFrom(path, Environment.CurrentDirectory, FileAttributes.Directory);
        }

        public static string Get(string paramName)
        {
            return ConfigurationManager.AppSettings[paramName];
        }

        /// <summary>
        /// Only a missing key takes the default; a key present with an empty value returns the
        /// empty string.
        /// </summary>
        public static string Get(string name, string defaultValue)
        {
            string value = Get(name);
            if (value == null)
            {
                value = defaultValue;
            }
            return value;
        }

        public static bool Get(string name, bool defaultValue)
        {
            bool value = defaultValue;
            string param = Get(name);
            if (!String.IsNullOrEmpty(param))
            {
                // A malformed setting yields false, not defaultValue, because TryParse overwrites
                // value on failure; only a missing or empty setting keeps the default.
                bool.TryParse(param, out value);
            }
            return value;
        }

        public static int Get(string name, int defaultValue)
        {
            int value = defaultValue;
            string param = Get(name);
            if (!String.IsNullOrEmpty(param))
            {
                // Same rule as the bool overload: malformed text yields 0.
                int.TryParse(param, out value);
            }
            return value;
        }

        private static string ProgramRelativeFullPath(string path)
        {
            // Rooted paths are only canonicalized; relative ones are combined with the executing
            // assembly's folder, so the current directory does not matter.
            if (Path.IsPathRooted(path))
            {
                return FileUtil.Canonicalize(path);
            }
            FileInfo fileInfo = new FileInfo(Assembly.GetExecutingAssembly().Location);
            return FileUtil.Canonicalize(Path.Combine(fileInfo.Directory.FullName, path));
        }

        public static string GetProgramRelativeFullPath(string name)
        {
            string path = null;
            string configPath = Get(name);
            if (configPath != null)
            {
                path = ProgramRelativeFullPath(configPath);
            }
            return path;
        }

        public static string GetProgramRelativeFullPath(string name, string defaultPath)
        {
            // A relative defaultPath is resolved the same way, against the assembly folder.
            return ProgramRelativeFullPath(Get(name, defaultPath));
        }
        #endregion
    }
}
