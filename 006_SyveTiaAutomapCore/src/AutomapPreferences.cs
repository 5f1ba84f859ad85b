using System;
using System.Globalization;
using System.IO;
using SyveTia.Common;
using SyveTia.Publish.Core;

namespace SyveTia.Automap.Core
{
    /// <summary>
    /// This class contains all the preferences that are related to the Automap application.
    /// </summary>
    /// <example>
    /// The Automap preferences file would look like:
    /// <code>
    /// AutomapFramework
    /// {
    ///     StagingDirectory = C:\Temp
    ///     RemoveTempFiles = true
    /// }
    /// </code>
    /// </example>
    public class AutomapPreferences
    {
        public const string AdministratorPreferencesFileName = "AdminUI.prefs";

        #region Constructor

        /// <summary>
        /// Create an AutomapPreferences object.
        /// </summary>
        public AutomapPreferences()
        {
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Opened on first use and then kept for the life of this object, so every property below
        /// reads and writes the one store.
        /// </summary>
        private Preferences Prefs
        {
            get
            {
                if (sPrefs == null)
                {
                    // The file sits in the application preferences directory, so that directory
                    // must already be known on first use.
                    string fileName = Path.Combine(this.ApplicationPreferencesDirectoryPath, "AutoMap.prefs");
                    sPrefs = new LocalAppDataPathStore(fileName);
                }
                return sPrefs;
            }
        }

        //####################################################//
        private string ScriptFile
        {
            get
            {
                const string ScriptFileName = "ScriptVariables.xml";

                // A copy localised for the current UI language wins; for a language "fr" the file
                // is looked up in the "fr" folder under the executable's directory.
                string directoryPath = Common.FileUtil.GetDirectoryName(PublisherApplication.Application.ExecutablePath);
                string langResDir = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
                string resPath = Path.Combine(directoryPath, langResDir);
                resPath = Path.Combine(resPath, ScriptFileName);

                // When there is no localised copy, the file beside the executable is used, whether
                // or not it exists.
                if (!LongPathIO.FileExists(resPath))
                {
                    resPath = Path.Combine(directoryPath, ScriptFileName);
                }

                return resPath;
            }
        }

        /// <summary>
        /// This method gets the ScriptVariables as defined in the ScriptVariables file.
        /// </summary>
        public ScriptVariableList Variables
        {
            get
            {
                // Loaded once and cached; a file added later is not seen by this object.
                if (sVariables == null)
                {
                    string AutomapPath = this.ScriptFile;

                    if (LongPathIO.FileExists(AutomapPath))
                    {
                        sVariables = ScriptVariableList.Load(AutomapPath);
                    }
                    else
                    {
                        // A missing file gives an empty list rather than an error.
                        sVariables = new ScriptVariableList();
                    }
                }
                return sVariables;
            }
        }

        /// <summary>
        /// This method gets the default staging directory.
        /// </summary>
        /// <returns>The default staging directory</returns>
        public string DefaultStagingDirectory
        {
            get
            {
                return System.IO.Path.Combine(System.Environment.GetFolderPath(Environment.SpecialFolder.Personal), "SyveTia ePublisher AutoMap", "Staging");
            }
        }

        /// <summary>
        /// This method gets the default Jobs directory.
        /// </summary>
        /// <returns>The default Jobs directory</returns>
        public string DefaultJobsDirectory
        {
            get
            {
                return System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "SyveTia ePublisher AutoMap", "Jobs");
            }
        }

        /// <summary>
        /// The directory where Administrators recommend Authors save their jobs
        /// </summary>
        public string SavedJobsDirectory
        {
            get
            {
                // Opened fresh on every read, so a change an administrator saves is seen without
                // restarting.
                LocalAppDataPathStore store = new LocalAppDataPathStore(Path.Combine(ApplicationPreferencesDirectoryPath, AdministratorPreferencesFileName));
                // Falls back to the Jobs folder under the user's documents when the administrator
                // file has no value.
                return store.GetProperty(JobsDirectoryProperty, DefaultJobsDirectory);
            }
        }

        /// <summary>
        /// The family preferences directory provided by the publisher preferences.
        /// </summary>
        public string FamilyPreferencesDirectoryPath
        {
            get { return SyveTiaContainerApplication.GetService<PublisherPreferences>().FamilyPreferencesDirectory; }
        }

        /// <summary>
        /// The application preferences directory provided by the publisher preferences.
        /// </summary>
        public string ApplicationPreferencesDirectoryPath
        {
            get { return SyveTiaContainerApplication.GetService<PublisherPreferences>().ApplicationPreferencesDirectory; }
        }
        #endregion

        #region Public Methods

        //####################################################//
        /// <summary>
        /// Writes the preferences to their file.
        /// </summary>
        public void Flush()
        {
            // Prefs creates the store on first access, so this also opens the file when nothing
            // has been read yet.
            if (Prefs != null)
            {
                Prefs.Flush();
            }
        }
        #endregion

        #region Private Members
        public const string JobsDirectoryProperty = "JobsDirectory";
        private LocalAppDataPathStore sPrefs;
        private ScriptVariableList sVariables;

        #region Saved Search Users

        /// <summary>
        /// Temp files are kept unless the user has turned removal on.
        /// </summary>
        public bool DefaultRemoveTempFiles { get { return false; } }

        /// <summary>
        /// Should temp files be deleted?
        /// </summary>
        public bool RemoveTempFiles
        {
            get { return Prefs.GetProperty("RemoveTempFiles"  , DefaultRemoveTempFiles); }
            set { Prefs.SetProperty("RemoveTempFiles", value); }
        }

        /// <summary>
        /// Where should generated output be staged?
        /// </summary>
        public string StagingDirectory
        {
            get { return Prefs.GetProperty("StagingDirectory", DefaultStagingDirectory); }
            set { Prefs.SetProperty("StagingDirectory", value); }
        }
        #endregion
        #endregion
    }

    /// <summary>
    /// One named group of the jobs an author can see and open.
    /// The workspace with no name is the "Default" group, backed by the saved jobs directory
    /// and the staging directory in AutomapPreferences. Every other workspace is held in
    /// AutomapWorkspaceRegistry. Clone() copies.
    /// </summary>
    public sealed class AutomapWorkspace
    {
        private string mName = string.Empty;
        private string mJobsDirectory = string.Empty;
        private string mStagingDirectory = string.Empty;

        public AutomapWorkspace()
        {
        }

        public AutomapWorkspace(string name, string jobsDirectory, string stagingDirectory)
        {
            Name = name;
            JobsDirectory = jobsDirectory;
            StagingDirectory = stagingDirectory;
        }

        /// <summary>Its name; empty for the Default workspace.</summary>
        public string Name
        {
            get { return mName; }
            // Trimmed, so a name of only spaces becomes empty and makes the workspace the Default
            // one.
            set { mName = (value ?? string.Empty).Trim(); }
        }

        public string JobsDirectory
        {
            get { return mJobsDirectory; }
            // Null becomes empty; the folders are stored as given, and only comparisons normalise
            // them.
            set { mJobsDirectory = value ?? string.Empty; }
        }

        public string StagingDirectory
        {
            get { return mStagingDirectory; }
            set { mStagingDirectory = value ?? string.Empty; }
        }

        /// <summary>The Default workspace, which has no name.</summary>
        public bool IsDefault
        {
            // A workspace is Default by having no name, so an empty name can never be a named
            // workspace.
            get { return mName.Length == 0; }
        }

        /// <summary>The Default workspace has no name of its own; name it by what it is.</summary>
        public string DisplayName
        {
            get { return IsDefault ? SyveTia.Automap.Core.Resources.SpecialStrings.DefaultWorkspaceName : mName; }
        }

        /// <summary>An independent copy.</summary>
        public AutomapWorkspace Clone()
        {
            return new AutomapWorkspace(mName, mJobsDirectory, mStagingDirectory);
        }

        /// <summary>True when the given directory is this workspace's jobs directory or lies below it.</summary>
        public bool Contains(string path)
        {
            // Any positive length is a match; an empty or unresolvable path never matches.
            return MatchLength(path) > 0;
        }

        /// <summary>
        /// The length of this jobs directory if the path is inside it or equal to it; 0 when it is not.
        /// The matching choice picks the longest such match.
        /// </summary>
        internal int MatchLength(string path)
        {
            // Both sides are normalised, so "C:\Jobs\" and "c:\jobs" compare equal ignoring case.
            string root = NormalizeDirectory(mJobsDirectory);
            string candidate = NormalizeDirectory(path);
            if (root.Length == 0 || candidate.Length == 0)
            {
                return 0;
            }

            // The separator stops a sibling with a longer name from matching: root "C:\Jobs" does
            // not contain "C:\JobsOld" but does contain "C:\Jobs\A".
            string rootWithSeparator =
                root[root.Length - 1] == Path.DirectorySeparatorChar
                    ? root
                    : root + Path.DirectorySeparatorChar;

            // A drive root such as "C:\" already ends with a separator, so it is not doubled.
            if (string.Equals(root, candidate, StringComparison.OrdinalIgnoreCase) ||
                candidate.StartsWith(rootWithSeparator, StringComparison.OrdinalIgnoreCase))
            {
                // The root's length, not the candidate's, so the longest root among several
                // workspaces wins in FindForJobFile.
                return root.Length;
            }

            return 0;
        }

        /// <summary>
        /// A canonical directory for comparing two paths: surrounding whitespace removed, ".." and "." resolved,
        /// and a trailing separator removed unless the path is a drive root.
        /// Empty when the canonical form cannot be computed, which every validation rejects.
        /// </summary>
        public static string NormalizeDirectory(string path)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                return string.Empty;
            }
            try
            {
                // A relative path is resolved against the current directory of the process.
                string full = Path.GetFullPath(path.Trim());
                string root = Path.GetPathRoot(full);
                // "C:\" keeps its separator while "C:\Jobs\" loses its own.
                if (full.Length > root.Length)
                {
                    full = full.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
                }
                return full;
            }
            catch (Exception)
            {
                // An invalid path gives empty, which Validate reports as an invalid path.
                return string.Empty;
            }
        }

        /// <summary>True when the two paths name the same directory by NormalizeDirectory's rules.</summary>
        public static bool SameDirectory(string left, string right)
        {
            string l = NormalizeDirectory(left);
            // Two empty or unreadable paths never count as the same directory.
            return l.Length > 0 && string.Equals(l, NormalizeDirectory(right), StringComparison.OrdinalIgnoreCase);
        }
    }
}
