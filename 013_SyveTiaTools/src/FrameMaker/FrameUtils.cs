using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;

using Microsoft.Win32;

using System.Xml;
using System.Xml.XPath;

using SyveTia;
using SyveTia.Common;
using SyveTia.Common.Logging;
using SyveTia.Common.Util;
using SyveTia.Common.Windows;

namespace SyveTia.Tools.FrameMaker
{
    /// <summary>
    /// This class contains useful methods for the Frame adapter.
    /// </summary>
    public sealed class FrameUtils
    {
        /// <summary>
        /// This constructor is declared as private since all the methods in this class are static,
        /// and the class is sealed. It cannot be instanciated.
        /// </summary>
        private FrameUtils()
        {
        }

        /// <summary>
        /// Returns the path of the latest compatible Maker found through the file associations,
        /// or else through the application associations.
        /// </summary>
        public static string GetDefaultApplicationPath() {
            // Empty string, not null, means not found at every step of this search.
            string path = FrameFileAssociation();
            if (path == string.Empty) {
                path = FrameApplicationAssociation();
            }
            return path;
        }

        public static string GetXRefMapFileName(string filePath)
        {
            string xrefMap;
            string directoryName = FileUtil.GetDirectoryName(filePath);
            string fileName = Path.GetFileName(filePath);
            // The full file name is kept, extension included, e.g. book.fm gives book.fm.xrefmap
            // beside it.
            xrefMap = Path.Combine(directoryName, string.Format("{0}.xrefmap", fileName));
            return xrefMap;
        }

        /// <summary>
        /// Find a Frame path in HKEY_CLASSESROOT\FM##.FrameMaker.Document.
        /// </summary>
        /// <param name="frameKeyString">
        /// The string under HKEY_CLASSESROOT that should have a shell\open\command registry entry.
        /// </param>
        /// <returns>The path to a Frame application or string.Empty if it cannot be found.</returns>
        private static string QueryFrameFileAssociation(string frameKeyString)
        {
            string path = string.Empty;

            try
            {
                using (RegistryKey classesRoot = Registry.ClassesRoot)
                {
                    using (RegistryKey app = classesRoot.OpenSubKey(frameKeyString, false))
                    {
                        if (app != null)
                        {
                            using (RegistryKey shell = app.OpenSubKey("Shell", false))
                            {
                                if (shell != null)
                                {
                                    using (RegistryKey open = shell.OpenSubKey("Open", false))
                                    {
                                        if (open != null)
                                        {
                                            using (RegistryKey cmd = open.OpenSubKey("Command", false))
                                            {
                                                if (cmd != null)
                                                {
                                                    string tmp = cmd.GetValue("").ToString();
                                                    tmp = tmp.Remove(0, 1);
                                                    // The command is expected as "C:\Dir\app.exe" "%1".
                                                    // Dropping the leading quote and the six characters
                                                    // of closing quote, space and quoted %1 leaves
                                                    // C:\Dir\app.exe. Any other layout yields a path
                                                    // that fails the compatibility check below. A value
                                                    // too short to trim throws, and the empty catch
                                                    // turns that into an empty result.
                                                    tmp = tmp.Remove(tmp.Length - 6, 6);
                                                    // Only an executable of the same bitness as this
                                                    // process is accepted. When a newer install has the
                                                    // other bitness, the next older key is tried.
                                                    if (IsClientCompatible(tmp))
                                                    {
                                                        path = tmp;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }

            return path;
        }

        /// <summary>
        /// Uses the registry to find a file association for all supported versions of FrameMaker Maker files
        /// in HKEY_CLASSESROOT\FM##.FrameMaker.Document.
        /// </summary>
        /// <returns>The path to a Frame application or string.Empty if it cannot be found.</returns>
        private static string FrameFileAssociation()
        {
            string path = string.Empty;

            // Versions are tried newest first, and the first compatible hit wins; the
            // version-neutral key comes last.
            if (path == string.Empty)
                path = QueryFrameFileAssociation("FM18.FrameMaker.Document");

            if (path == string.Empty)
                path = QueryFrameFileAssociation("FM17.FrameMaker.Document");

            if (path == string.Empty)
                path = QueryFrameFileAssociation("FM16.FrameMaker.Document");

            if (path == string.Empty)
                path = QueryFrameFileAssociation("FM15.FrameMaker.Document");

            if (path == string.Empty)
                path = QueryFrameFileAssociation("FM14.FrameMaker.Document");

            if (path == string.Empty)
                path = QueryFrameFileAssociation("FM13.FrameMaker.Document");
            
            if (path == string.Empty)
                path = QueryFrameFileAssociation("FM12.FrameMaker.Document");

            if (path == string.Empty)
                path = QueryFrameFileAssociation("FM11.FrameMaker.Document");

            if (path == string.Empty)
                path = QueryFrameFileAssociation("FM10.FrameMaker.Document");

            if (path == string.Empty)
                path = QueryFrameFileAssociation("FM9.FrameMaker.Document");

            if (path == string.Empty)
                path = QueryFrameFileAssociation("FM80.FrameMaker.Document");

            if (path == string.Empty)
                path = QueryFrameFileAssociation("FM72.FrameMaker.Document");

            // The following key is not a version specific key. Using it as a last resort
            if (path == string.Empty)
                path = QueryFrameFileAssociation("FrameMaker.Document");
                
            return path;
        }

        /// <summary>
        /// Finds the entry under HKEY_CLASSESROOT\Applications.
        /// Assumes that a Maker exe is installed.
        /// </summary>
        /// <returns>The path to a Frame application or string.Empty if it cannot be found.</returns>
        private static string FrameApplicationAssociation()
        {
            string path = string.Empty;
            try
            {
                // No key is null-checked here. A missing key throws, and the empty catch leaves
                // path empty, which sends the search on to the current user's keys. Unlike the
                // file-association search, only the file's existence is checked here, not its
                // bitness.
                using (RegistryKey classesRoot = Registry.ClassesRoot)
                {
                    using (RegistryKey app = classesRoot.OpenSubKey("applications", false))
                    {
                        using (RegistryKey frameMaker = app.OpenSubKey("FrameMaker.exe", false))
                        {
                            using (RegistryKey shell = frameMaker.OpenSubKey("Shell", false))
                            {
                                using (RegistryKey open = shell.OpenSubKey("Open", false))
                                {
                                    using (RegistryKey cmd = open.OpenSubKey("Command", false))
                                    {
                                        string tmp = cmd.GetValue("").ToString();
                                        tmp = tmp.Remove(0, 1);
                                        tmp = tmp.Remove(tmp.Length - 6, 6);
                                        if (tmp.Length > 0 && LongPathIO.FileExists(tmp))
                                        {
                                            path = tmp;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }

            if (path == string.Empty)
            {
                try
                {
                    using (RegistryKey currentUser = Registry.CurrentUser)
                    {
                        using (RegistryKey app = currentUser.OpenSubKey("applications", false))
                        {
                            using (RegistryKey frameMaker = app.OpenSubKey("FrameMaker.exe", false))
                            {
                                using (RegistryKey shell = frameMaker.OpenSubKey("Shell", false))
                                {
                                    using (RegistryKey open = shell.OpenSubKey("Open", false))
                                    {
                                        using (RegistryKey cmd = open.OpenSubKey("Command", false))
                                        {
                                            string tmp = cmd.GetValue("").ToString();
                                            // Same command layout is assumed as in the
                                            // classes-root lookup.
                                            tmp = tmp.Remove(0, 1);
                                            tmp = tmp.Remove(tmp.Length - 6, 6);
                                            if (tmp.Length > 0 && LongPathIO.FileExists(tmp))
                                            {
                                                path = tmp;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch
                {
                }
            }

            return path;
        }

        /// <summary>
        /// This method queries the registry for the FrameMaker.exe path name of any installed FrameMaker applications.
        /// </summary>
        /// <returns>A list of FrameAppInfo objects that represents the available installs on the machine.</returns>
        public static FrameAppInfoCollection GetAvailableFrameInstalls() {
            // supported versions of maker
            string[] versions = new string[] { "18", "18.0", "17", "17.0", "16", "16.0", "15", "15.0", "14", "14.0", "13", "13.0", "12", "12.0", "11", "11.0", 
                "10", "10.0", "9", "9.0" };

            string productNameBase = "FrameMaker ";
            FrameAppInfoCollection appList = new FrameAppInfoCollection();

            try {
                // Registry.LocalMachine opens the registry view matching this process's bitness,
                // so on 64-bit Windows a 32-bit process sees the redirected 32-bit keys.
                using (RegistryKey hklm = Registry.LocalMachine) {
                    using (RegistryKey software = hklm.OpenSubKey("SOFTWARE", false)) {
                        using (RegistryKey adobe = software.OpenSubKey("Adobe", false)) {
                            if (adobe != null) {
                                using (RegistryKey frame = adobe.OpenSubKey("FrameMaker", false)) {
                                    if (frame != null) {
                                        // Both the whole-number and ".0" form of each key are
                                        // tried, so an install registered either way is found; one
                                        // with both keys is listed twice. The list comes out
                                        // newest first.
                                        foreach (string version in versions) {
                                            // Each version has its own try, so an unreadable key
                                            // or a missing FMHome value skips only that version.
                                            try {
                                                RegistryKey versionKey = frame.OpenSubKey(version, false);
                                                if (versionKey != null) {
                                                    string fmHome = versionKey.GetValue("FMHome").ToString();
                                                    string fmExePath = Path.Combine(fmHome, "FrameMaker.exe");
                                                    if (LongPathIO.FileExists(fmExePath)) {
                                                        string product;
                                                        // The newer whole-number keys map to a release
                                                        // label. ".0" keys and older versions use
                                                        // productNameBase followed by the key text itself,
                                                        // such as "12.0".
                                                        if (version == "18") {
                                                            product = productNameBase + "2026";
                                                        } else if (version == "17") {
                                                            product = productNameBase + "2022";
                                                        } else if (version == "16") {
                                                            product = productNameBase + "2020";
                                                        } else if (version == "15") {
                                                            product = productNameBase + "2019";
                                                        } else if (version == "14") {
                                                            product = productNameBase + "2017";
                                                        } else if (version == "13") {
                                                            product = productNameBase + "2015";
                                                        } else {
                                                            product = productNameBase + version;
                                                        }
                                                        FrameAppInfo appInfo = new FrameAppInfo(product, fmExePath, fmHome, new ModuleVersion(version));
                                                        appList.Add(appInfo);
                                                    }
                                                }
                                            } catch {
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            } catch {
            }

            return appList;
        }

        /// <summary>
        /// Enumerate through all supported versions of Maker and copies the FDK client .APXs
        /// to the fminit\Plugins folder.
        /// </summary>
        /// <param name="clientListFile">The name of the index file containing the available clients.</param>
        public static void InstallClients(string clientListFile) {
            // Loads the file clientList
            FrameClientInfoList fclClients = FrameClientInfoList.Load(clientListFile);
            // Null from Load means no usable list, so nothing is installed and no error is raised.
            if (fclClients == null) {
                return;
            }
            //  Find out which versions of Maker are available
            FrameAppInfoCollection versionList = GetAvailableFrameInstalls();

            string directoryToClientListFile = FileUtil.GetDirectoryName(clientListFile);
            foreach (FrameAppInfo app in versionList) {
                FrameClientInfo fcl = fclClients.GetClientForVersion(app.Version);
                if (fcl != null) {
                    // The same relative client path names both the source beside the list file and
                    // the target under fminit\Plugins.
                    string path = Path.Combine(directoryToClientListFile, fcl.Path);
                    string targetPath = Path.Combine(Path.Combine(app.FMHome, "fminit"), "Plugins");
                    targetPath = Path.Combine(targetPath, fcl.Path);

                    try {
                        // This is where the client dll is copied to
                        InstallClientsFileCopy(path, targetPath);
                    }

                    catch (Exception ex) {
                        // A failure for one install is logged with its inner exceptions, and the
                        // loop moves on to the next.
                        Log.User.Warn("Error Copying Client to: " + targetPath);
                        for (Exception e = ex; e != null; e = e.InnerException) {
                            Log.User.Warn(e.Message);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Connects and then quits a running Frame adapter.
        /// </summary>
        /// <remarks>
        /// This method works around a Maker FDK issue with multiple connections
        ///  in the same application domain.
        /// </remarks>
        public static void InitializeFDKConnections()
        {
            List<string> versions = FrameAdapterInfo.GetVersions();
            foreach (string version in versions)
            {
                try
                {
                    // Each version is started, probed and quit in turn. Any failure is ignored, so
                    // the remaining versions are still tried.
                    FrameApplication makerApp = new FrameApplication();
                    makerApp.Start(version, null);
                    makerApp.IsActive();
                    makerApp.Quit(true);
                }
                catch
                {
                }
            }
        }

        private static void InstallClientsFileCopy(string sourceFile, string destinationFile)
        {
            bool copyFile = false;

            try
            {
                // A fresh install copies without comparison; an existing file is replaced only by
                // a newer one.
                if (!LongPathIO.FileExists(destinationFile))
                {
                    LongPathIO.CopyFile(sourceFile, destinationFile);
                    if (Path.GetFileName(destinationFile) == "SyveTia.FrameMaker9.Client.dll")
                    {
                        // Once the new client is in place, the older-named client in the same
                        // folder is removed, so only one of the two remains.
                        string oldFile = Path.Combine(FileUtil.GetDirectoryName(destinationFile), "SyveTia.FrameMaker.Client.dll");
                        if (LongPathIO.FileExists(oldFile))
                        {
                            LongPathIO.DeleteFile(oldFile);
                        }
                    }
                }
                else
                {
                    FileVersionInfo sourceFileVersion = FileVersionInfo.GetVersionInfo(sourceFile);
                    FileVersionInfo destinationFileVersion = FileVersionInfo.GetVersionInfo(destinationFile);

                    if (sourceFileVersion.FileMajorPart > destinationFileVersion.FileMajorPart)
                    {
                        copyFile = true;
                    }
                    else if (sourceFileVersion.FileMajorPart == destinationFileVersion.FileMajorPart)
                    {
                        if (sourceFileVersion.FileMinorPart > destinationFileVersion.FileMinorPart)
                        {
                            copyFile = true;
                        }
                        else if (sourceFileVersion.FileMinorPart == destinationFileVersion.FileMinorPart)
                        {
                            if (sourceFileVersion.FileBuildPart > destinationFileVersion.FileBuildPart)
                            {
                                copyFile = true;
                            }
                            else if (sourceFileVersion.FileBuildPart == destinationFileVersion.FileBuildPart)
                            {
                                if (sourceFileVersion.FilePrivatePart > destinationFileVersion.FilePrivatePart)
                                {
                                    copyFile = true;
                                }
                                else if (sourceFileVersion.FilePrivatePart == destinationFileVersion.FilePrivatePart)
                                {
                                    // Identical versions fall back to creation time in UTC. Only a
                                    // strictly newer source is copied, so equal times keep the
                                    // existing file.
                                    DateTime sourceDate = LongPathIO.GetCreationTimeUtc(sourceFile);
                                    DateTime destinationDate = LongPathIO.GetCreationTimeUtc(destinationFile);
                                    if (sourceDate.CompareTo(destinationDate) > 0)
                                    {
                                        copyFile = true;
                                    }
                                }
                            }
                        }
                    }
                }

                if (copyFile)
                {
                    LongPathIO.CopyFile(sourceFile, destinationFile, true);
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so the caller's own catch does not see copy
                // failures.
                Log.User.Warn("Error comparing and/or copying '" + sourceFile + "' to '" + destinationFile + "'");
                for (Exception e = ex; e != null; e = e.InnerException)
                {
                    Log.User.Warn(e.Message);
                }
            }
        }

        /// <summary>
        /// Enumerate through all supported versions of Maker and removes the client .APXs
        /// from the fminit\Plugins folder.
        /// </summary>
        /// <param name="clientListFile">The name of the index file containing known clients.</param>
        public static void UninstallClients(string clientListFile)
        {
            //  Loads the file clientList
            FrameClientInfoList fclClients = FrameClientInfoList.Load(clientListFile);
            if (fclClients == null)
            {
                return;
            }
            // Find out which versions of Maker are available
            FrameAppInfoCollection versionList = GetAvailableFrameInstalls();

            foreach (FrameAppInfo app in versionList)
            {
                FrameClientInfo fcl = fclClients.GetClientForVersion(app.Version);
                if (fcl != null)
                {
                    // Builds the same target as InstallClients. Only installs still present in the
                    // registry with their executable are cleaned up.
                    string targetPath = Path.Combine(app.FMHome, @"fminit\Plugins");
                    targetPath = Path.Combine(targetPath, fcl.Path);

                    try
                    {
                        LongPathIO.DeleteFile(targetPath);
                    }
                    catch (Exception ex)
                    {
                        Log.User.Warn("Error Removing Client from: " + targetPath);
                        for (Exception e = ex; e != null; e = e.InnerException)
                        {
                            Log.User.Warn(e.Message);
                        }
                    }
                }
            }
        }

        public static bool IsClientInstalled(string iniFile, string key)
        {
            bool result = false;

            if (LongPathIO.FileExists(iniFile))
            {
                // The empty default makes an absent entry count as not installed; a missing file
                // also gives false.
                string keyString = IniFile.GetEntry(iniFile, "APIClients", key, "");
                if (keyString.Trim().Length > 0)
                {
                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// This method will verify if a given path is compatible with the adapter/converter.
        /// </summary>
        /// <param name="path">An absolute path.</param>
        /// <returns>True if the path and the adapter/converter match. False otherwise.</returns>
        public static bool IsClientCompatible(string path)
        {
            bool isCompatible = false;
            // This value only fills the ref argument; it is read only after GetBinaryType
            // succeeds.
            Kernel32.BinaryType type = Kernel32.BinaryType.SCS_32BIT_BINARY;

            // path must not be null. A missing file, a failed GetBinaryType call or any other
            // binary type gives false.
            if (path.Length > 0 && LongPathIO.FileExists(path))
            {
                if (Kernel32.GetBinaryType(path, ref type))
                {
                    if (Environment.Is64BitProcess && type == Kernel32.BinaryType.SCS_64BIT_BINARY)
                    {
                        isCompatible = true;
                    }
                    else if (!Environment.Is64BitProcess && type == Kernel32.BinaryType.SCS_32BIT_BINARY)
                    {
                        isCompatible = true;
                    }
                }
            }

            return isCompatible;
        }

        /// <summary>
        /// Returns the Frame enum encoding value from the given encoding string value.
        /// </summary>
        /// <param name="encodingValue">The encoding value.</param>
        /// <returns>The Frame encoding value.</returns>
        public static FrameEncoding GetFrameEncoding(string encodingValue)
        {
            FrameEncoding encoding = FrameEncoding.FrameRoman;
            string[] names = Enum.GetNames(typeof(FrameEncoding));
            // Matches each member's Description text, or its name when it has none, ignoring case.
            // No match falls back to FrameRoman.
            foreach (string name in names)
            {
                FrameEncoding enumValue = (FrameEncoding)Enum.Parse(typeof(FrameEncoding), name);
                FieldInfo fi = enumValue.GetType().GetField(enumValue.ToString());
                DescriptionAttribute[] da = (DescriptionAttribute[])fi.GetCustomAttributes(typeof(DescriptionAttribute), false);
                string description = (da.Length > 0) ? da[0].Description : enumValue.ToString();
                if (String.Compare(description, encodingValue, true) == 0)
                {
                    encoding = enumValue;
                    break;
                }
            }

            return encoding;
        }

        /// <summary>
        /// Determines if the adapter is in a debug state.
        /// </summary>
        public static bool IsAdapterInDebug()
        {
            // Only the exact lower-case "true" enables debug; "True" or "1" leave it off.
            return (AppConfig.Get("DebugFrameAdapter", "false") == "true");
        }

        /// <summary>
        /// Determines if the adapter should allow to use Unicode as a target encoding.
        /// </summary>
        public static bool AllowUnicodeEncoding()
        {
            // Defaults to allowed when the setting is absent; any value other than exactly "true"
            // turns it off.
            return (AppConfig.Get("FrameAllowUnicodeEncoding", "true") == "true");
        }

        /// <summary>
        /// Saves the given Xml document in the specified file name.
        /// </summary>
        /// <param name="documentInstance">The Xml document to save.</param>
        /// <param name="fileName">The name of the file.</param>
        public static void SaveXml(XmlDocument documentInstance, string fileName)
        {
            XmlTextWriter writer = null;

            try
            {
                // Encoding.UTF8 writes a byte-order mark at the start of the file. Exceptions from
                // creating or saving propagate, but finally still closes the writer.
                writer = new XmlTextWriter(fileName, System.Text.Encoding.UTF8);
                writer.Formatting = Formatting.Indented;
                documentInstance.Save(writer);
            }
            finally
            {
                if (writer != null)
                {
                    writer.Close();
                }
            }
        }

        /// <summary>
        /// Converts an hexadecimal character into its decimal corresponding number.
        /// </summary>
        /// <param name="hexCharacter">The hexadecimal character to convert.</param>
        /// <returns>The decimal number of the specified character.</returns>
        public static int HexToDecimal(char hexCharacter)
        {
            int number;
            // Works on UTF-16 code values. '0' to '9' give 0 to 9, and 'A' to 'F' or 'a' to 'f'
            // give 10 to 15; for example, 'b' gives 11. Any other character returns -1 rather than
            // throwing, so callers must check for it.
            switch (Convert.ToInt32(hexCharacter))
            {
                case 48:        // 0
                    number = 0;
                    break;
                case 49:        // 1
                    number = 1;
                    break;
                case 50:        // 2
                    number = 2;
                    break;
                case 51:        // 3
                    number = 3;
                    break;
                case 52:        // 4
                    number = 4;
                    break;
                case 53:        // 5
                    number = 5;
                    break;
                case 54:        // 6
                    number = 6;
                    break;
                case 55:        // 7
                    number = 7;
                    break;
                case 56:        // 8
                    number = 8;
                    break;
                case 57:        // 9
                    number = 9;
                    break;
                case 65:        // A
                case 97:        // a
                    number = 10;
                    break;
                case 66:        // B
                case 98:        // b
                    number = 11;
                    break;
                case 67:        // C
                case 99:        // c
                    number = 12;
                    break;
                case 68:        // D
                case 100:       // d
                    number = 13;
                    break;
                case 69:        // E
                case 101:       // e
                    number = 14;
                    break;
                case 70:        // F
                case 102:       // f
                    number = 15;
                    break;
                default:
                    number = -1;
                    break;
            }

            return number;
        }

        /// <summary>
        /// Converts the specified numeric string value into its corresponding double value.
        /// </summary>
        /// <param name="numericString">The string value to be converted.</param>
        /// <returns>A double representation of the specified string value. -1 indicates a failure to convert.</returns>
        public static double StringToDouble(string numericString)
        {
            double value = -1;
            if ((numericString != null) && (numericString != string.Empty))
            {
                // A fixed format with "." for decimals and "," for groups makes parsing
                // independent of the thread culture. For example, "1,234.5" gives 1234.5 even
                // where the culture uses a comma for decimals. Null, empty or unparsable input
                // returns -1; a parse failure is logged first.
                System.Globalization.NumberFormatInfo numberFormat = new System.Globalization.NumberFormatInfo();
                numberFormat.NumberDecimalSeparator = ".";
                numberFormat.NumberGroupSeparator = ",";
                numberFormat.NumberGroupSizes = new int[] { 3 };
                try
                {
                    value = Convert.ToDouble(numericString, numberFormat);
                }
                catch (Exception ex)
                {
                    for (Exception e = ex; e != null; e = e.InnerException)
                    {
                        Log.User.Warn(e.Message);
                    }
                }
            }
            return value;
        }

        /// <summary>
        /// Converts the specified numeric string value into its corresponding float value.
        /// </summary>
        /// <param name="numericString">The string value to be converted.</param>
        /// <returns>A float representation of the specified string value. -1 indicates a failure to convert.</returns>
        public static float StringToFloat(string numericString)
        {
            float value = -1;
            if ((numericString != null) && (numericString != string.Empty))
            {
                // Same fixed format as StringToDouble. On .NET Framework a value beyond the float
                // range throws OverflowException and so returns -1.
                System.Globalization.NumberFormatInfo numberFormat = new System.Globalization.NumberFormatInfo();
                numberFormat.NumberDecimalSeparator = ".";
                numberFormat.NumberGroupSeparator = ",";
                numberFormat.NumberGroupSizes = new int[] { 3 };
                try
                {
                    value = Convert.ToSingle(numericString, numberFormat);
                }
                catch (Exception ex)
                {
                    for (Exception e = ex; e != null; e = e.InnerException)
                    {
                        Log.User.Warn(e.Message);
                    }
                }
            }
            return value;
        }

        /// <summary>
        /// Converts the specified numeric string value into its corresponding int value.
        /// </summary>
        /// <param name="numericString">The string value to be converted.</param>
        /// <returns>An int representation of the specified string value. -1 indicates a failure to convert.</returns>
        public static int StringToInt32(string numericString)
        {
            int value = -1;
            if ((numericString != null) && (numericString != string.Empty))
            {
                // Convert.ToInt32 with a format provider parses as NumberStyles.Integer.
                // Surrounding white space and a sign are allowed, but group and decimal separators
                // are not. So "1,000" and "2.0" return -1, as does anything beyond the Int32
                // range.
                System.Globalization.NumberFormatInfo numberFormat = new System.Globalization.NumberFormatInfo();
                numberFormat.NumberDecimalSeparator = ".";
                numberFormat.NumberGroupSeparator = ",";
                numberFormat.NumberGroupSizes = new int[] { 3 };
                try
                {
                    value = Convert.ToInt32(numericString, numberFormat);
                }
                catch (Exception ex)
                {
                    for (Exception e = ex; e != null; e = e.InnerException)
                    {
                        Log.User.Warn(e.Message);
                    }
                }
            }
            return value;
        }

        /// <summary>
        /// Converts the value of a specified double number to its equivalent string representation
        /// using a period as the decimal separator.
        /// </summary>
        /// <param name="number">The double value to be convert.</param>
        /// <returns>The string representation of the number.</returns>
        public static string ConvertToString(double number)
        {
            string result = string.Empty;

            // Convert.ToString uses the general format, which writes no group separators: 1234.5
            // gives "1234.5" whatever the thread culture.
            System.Globalization.NumberFormatInfo numberFormat = new System.Globalization.NumberFormatInfo();
            numberFormat.NumberDecimalSeparator = ".";
            numberFormat.NumberGroupSeparator = ",";
            numberFormat.NumberGroupSizes = new int[] { 3 };
            try
            {
                result = Convert.ToString(number, numberFormat);
            }
            catch (Exception ex)
            {
                for (Exception e = ex; e != null; e = e.InnerException)
                {
                    Log.User.Warn(e.Message);
                }
            }
            return result;
        }

        /// <summary>
        /// Gets an attribute value from an element.
        /// </summary>
        /// <param name="xmlNode">The XML document that contains the element.</param>
        /// <param name="elementName">The name of the element.</param>
        /// <param name="elementAttributeName">Specifies the name of the element attribute to search.</param>
        /// <returns>The retrieved attribute value.</returns>
        internal static string GetElementAttributeValue(System.Xml.XmlNode xmlNode, string elementName, string elementAttributeName)
        {
            string elementAttributeValue = null;
            if (xmlNode != null)
            {
                try
                {
                    // The element is looked up as a direct child, using the shared default prefix
                    // and namespace manager. A null node, no such element or an XPath error gives
                    // null. An element without the attribute gives the empty string.
                    string fullyQualifiedElementName = MifWifConstants.m_DefaultNameSpacePrefix + ":" + elementName;
                    XmlElement attributeElement = xmlNode.SelectSingleNode(fullyQualifiedElementName,
                        MifWifConstants.sm_NamespaceManager) as XmlElement;
                    if (attributeElement != null)
                    {
                        elementAttributeValue = attributeElement.GetAttribute(elementAttributeName);
                    }
                }
                catch (Exception ex)
                {
                    for (Exception e = ex; e != null; e = e.InnerException)
                    {
                        Log.User.Warn(e.Message);
                    }
                }
            }

            return elementAttributeValue;
        }

        /// <summary>
        /// Sets the value of an element attribute.
        /// </summary>
        /// <param name="xmlNode">The XML document that contains the element.</param>
        /// <param name="elementName">The name of the element.</param>
        /// <param name="elementAttributeName">Specifies the name of the element attribute to search.</param>
        /// <param name="elementAttributeValue">Specifies the value to be set on the element attribute.</param>
        internal static void SetElementAttributeValue(System.Xml.XmlNode xmlNode, string elementName, string elementAttributeName, string elementAttributeValue)
        {
            if (xmlNode != null)
            {
                try
                {
                    string fullyQualifiedElementName = MifWifConstants.m_DefaultNameSpacePrefix + ":" + elementName;
                    XmlElement attributeElement = xmlNode.SelectSingleNode(fullyQualifiedElementName, 
                        MifWifConstants.sm_NamespaceManager) as XmlElement;
                    // A missing element is not created, so the call then changes nothing.
                    if (attributeElement != null)
                    {
                        attributeElement.SetAttribute(elementAttributeName, elementAttributeValue);
                    }
                }
                catch (Exception ex)
                {
                    for (Exception e = ex; e != null; e = e.InnerException)
                    {
                        Log.User.Warn(e.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the Maker Encoding string value.
        /// </summary>
        /// <param name="makerEncodingAsString">An encoding (as it's represented in Frame) as a string value.</param>
        /// <returns>The corresponding FrameEncoding instance.</returns>
        public static FrameEncoding GetMakerEncoding(string makerEncodingAsString)
        {
            FrameEncoding encoding;
            
            // Names must match exactly, case included. Anything else, null among them, falls back
            // to FrameRoman. Unlike GetFrameEncoding, no Description lookup takes place.
            if (string.CompareOrdinal(makerEncodingAsString, "FrameRoman") == 0)
            {
                encoding = FrameEncoding.FrameRoman;
            }
            else if (string.CompareOrdinal(makerEncodingAsString, "JISX0208.ShiftJIS") == 0)
            {
                encoding = FrameEncoding.ShiftJIS;
            }
            else if (string.CompareOrdinal(makerEncodingAsString, "BIG5") == 0)
            {
                encoding = FrameEncoding.BIG5;
            }
            else if (string.CompareOrdinal(makerEncodingAsString, "GB2312-80.EUC") == 0)
            {
                encoding = FrameEncoding.GB2312;
            }
            else if (string.CompareOrdinal(makerEncodingAsString, "KSC5601-1992") == 0)
            {
                encoding = FrameEncoding.KSC5601;
            }
            else
            {
                encoding = FrameEncoding.FrameRoman;
            }

            return encoding;
        }
    }
}
