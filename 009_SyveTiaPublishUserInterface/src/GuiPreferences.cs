using System;
using SyveTia.Common;
using SyveTia.Publish.Core;
using SyveTia.Publish.Core.Project;

namespace SyveTia.Publish.UserInterface
{
    /// <summary>
    /// Common agent for accessing GUI-specific preferences or settings.
    /// </summary>
    public static class GuiPreferences
    {
        /// <summary>
        /// Set/Get if the GUI has a start-page.
        /// </summary>
        public static bool DisplayStartPage
        {
            get { return GuiPreferences.Preferences.GetProperty("DisplayStartPage", true); }
            set { GuiPreferences.SetPreference("DisplayStartPage", value); }
        }

        /// <summary>
        /// Get/Set the last directory from which a user browsed for project stationery
        /// </summary>
        public static string LastBrowseStationeryDirectory
        {
            get
            {
                PublisherPreferences pubPrefs =
                    SyveTiaContainerApplication.GetService<PublisherPreferences>();
                return pubPrefs.GetDirectoryPathFromPrefs("LastBrowseStationeryDirectory",
                    pubPrefs.DefaultStationeryDirectory);
            }
            set
            {
                SyveTiaContainerApplication.GetService<PublisherPreferences>().SetApplicationPref("LastBrowseStationeryDirectory", value);
            }
        }

        /// <summary>
        /// Get the Scan documents setting
        /// </summary>
        public static ScanSetting ScanDocuments
        {
            get
            {
                PublisherPreferences prefs =
                    SyveTiaContainerApplication.GetService<PublisherPreferences>();
                // A stored value that is missing or cannot be parsed falls back to
                // ScanSetting.Always, and the parse ignores case.
                string val = prefs.GetApplicationPref("ScanDocumentsSetting", ScanSetting.Always.ToString());
                ScanSetting setting = ScanSetting.Always;
                try
                {
                    setting = (ScanSetting)System.Enum.Parse(typeof(ScanSetting), val, true);
                }
                catch
                {
                }
                return setting;
            }
            set
            {
                PublisherPreferences prefs =
                    SyveTiaContainerApplication.GetService<PublisherPreferences>();
                prefs.SetApplicationPref("ScanDocumentsSetting", value.ToString());
            }
        }

        /// <summary>
        /// Get/Set the last look-up location for finding documents to convert.
        /// </summary>
        public static string LastBrowseForDocument
        {
            get
            {
                PublisherPreferences prefs =
                    SyveTiaContainerApplication.GetService<PublisherPreferences>();

                // When no path has been saved, the default is the user's Documents folder.
                string defaultValue =
                    Environment.GetFolderPath(
                        Environment.SpecialFolder.Personal);

                return prefs.GetDirectoryPathFromPrefs(
                    "LastBrowseForDocument",
                    defaultValue);
            }
            set
            {
                SyveTiaContainerApplication.GetService<PublisherPreferences>().SetApplicationPref("LastBrowseForDocument", value);
            }
        }

        /// <summary>
        /// Set/Get the last location that the user browsed for a <see cref="Project"/> object.
        /// </summary>
        public static string LastBrowseForProjectPath
        {
            get
            {
                PublisherPreferences prefs =
                    SyveTiaContainerApplication.GetService<PublisherPreferences>();
                string defaultValue = prefs.DefaultProjectLocation;

                string lastSavedPath =
                    prefs.GetDirectoryPathFromPrefs(
                        "LastBrowseForProjectPath",
                        defaultValue);

                // confirm the default (or other) existance before providing a path
                if (!LongPathIO.DirectoryExists(lastSavedPath))
                {
                    // try to remedy
                    try
                    {
                        LongPathIO.CreateDirectory(lastSavedPath);
                    }
                    catch
                    {
                    }
                }

                return lastSavedPath;
            }
            set
            {
                SyveTiaContainerApplication.GetService<PublisherPreferences>().SetApplicationPref("LastBrowseForProjectPath", value);
            }
        }

        /// <summary>
        /// Set/Get the last <see cref="Rule"/> filter index the user selected from a <see cref="BrowseDialog"/>
        /// </summary>
        public static int LastBrowseFilterIndex
        {
            // The value is parsed without a fallback, so a non-numeric stored value throws
            // FormatException. The default is 1.
            get { return Int32.Parse(GuiPreferences.GetPreference("LastBrowseFilterIndex", "1")); }
            set { GuiPreferences.SetPreference("LastBrowseFilterIndex", value); }
        }

        /// <summary>
        /// Get the preferences node for the GUI specific user settings
        /// </summary>
        public static Preferences Preferences
        {
            // GUI preferences live in the "GUI" user node of the shared PublisherPreferences
            // service.
            get { return SyveTiaContainerApplication.GetService<PublisherPreferences>().Preferences.GetUserNode("GUI");  }
        }

        /// <summary>
        /// the last location that the user created a project at during this session
        /// </summary>
        public static string LastProjectLocation
        {
            get
            {
                string defaultValue =
                    SyveTiaContainerApplication.GetService<PublisherPreferences>().
                    DefaultProjectLocation;

                // the last location the user was working with:
                string lastSavedPath =
                    GuiPreferences.GetPreference("LastProjectLocation",
                    defaultValue);

                // If the remembered folder has since been deleted, the default location is
                // returned instead, and the stored value is left unchanged.
                if (!LongPathIO.DirectoryExists(lastSavedPath))
                {
                    // reset the location
                    return defaultValue;
                }
                else
                {
                    return lastSavedPath;
                }
            }
            set
            {
                GuiPreferences.SetPreference("LastProjectLocation", value);
            }
        }

        /// <summary>
        /// GetPref
        /// </summary>
        /// <param name="property"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public static string GetPreference(string property, string defaultValue)
        {
            return GuiPreferences.Preferences.GetProperty(property, defaultValue);
        }

        /// <summary>
        /// SetPref
        /// </summary>
        /// <param name="property"></param>
        /// <param name="value"></param>
        public static void SetPreference(string property, object value)
        {
            GuiPreferences.Preferences.SetProperty(property, value);
        }

        /// <summary>
        /// Save a project specific preference/setting
        /// </summary>
        /// <param name="project"></param>
        /// <param name="property"></param>
        /// <param name="value"></param>
        public static void SaveProjectGuiPref(Project project, string property, string value)
        {
            GuiPreferences.GetProjectPreferences(project).SetProperty(property, value);
        }

        /// <summary>
        /// Get the GUI settings for the desired project
        /// </summary>
        public static Preferences GetProjectPreferences(Project project)
        {
            // Per-project GUI settings live in the "GUI" subnode of that project's preferences.
            return SyveTiaContainerApplication.GetService<PublisherPreferences>().
                GetProjectPrefs(project).GetSubnode("GUI");
        }
    }
}
