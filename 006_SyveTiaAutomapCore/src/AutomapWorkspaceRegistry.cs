using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Xml;
using SyveTia.Automap.Core.Resources;
using SyveTia.Common;

namespace SyveTia.Automap.Core
{
    /// <summary>
    /// Reads and writes the list of named workspaces.
    /// The default workspace points at the saved jobs and staging directories held in AutomapPreferences,
    /// so this file holds only the named workspaces.
    /// Several processes may edit the list at once, so a lock file in the same directory
    /// brackets every update.
    /// </summary>
    public static class AutomapWorkspaceRegistry
    {
        /// <summary>The file name, written in ApplicationPreferencesDirectoryPath.</summary>
        public const string FileName = "Workspaces.prefs";

        /// <summary>The lock file written beside the list, the list's file name plus ".lock".</summary>
        private const string LockFileExtension = ".lock";

        /// <summary>How long a caller waits for another process to release the lock.</summary>
        private const int LockTimeoutMilliseconds = 10000;

        /// <summary>How long a save waits for an antivirus scan, backup, or sync tool holding the file open.</summary>
        private const int ReplaceTimeoutMilliseconds = 2000;

        /// <summary>
        /// The pause between attempts for both the lock and the file replace.
        /// </summary>
        private const int RetryMilliseconds = 50;

        /// <summary>ERROR_SHARING_VIOLATION, the file is open in another process.</summary>
        private const int ErrorSharingViolation = 32;

        /// <summary>ERROR_LOCK_VIOLATION, another process holds a byte range of the file.</summary>
        private const int ErrorLockViolation = 33;

        private const string WorkspacesElement = "Workspaces";
        private const string WorkspaceElement = "Workspace";
        private const string VersionAttribute = "version";
        private const string NameAttribute = "name";
        private const string JobsAttribute = "jobs";
        private const string StagingAttribute = "staging";
        private const string CurrentVersion = "1.0";

        public static string FilePath
        {
            get
            {
                return Path.Combine(
                    SyveTiaContainerApplication.GetService<AutomapPreferences>().ApplicationPreferencesDirectoryPath, FileName);
            }
        }

        /// <summary>
        /// The named workspaces in the list.
        /// A missing file is an empty list.
        /// </summary>
        public static List<AutomapWorkspace> Load()
        {
            return Load(FilePath);
        }

        public static List<AutomapWorkspace> Load(string path)
        {
            List<AutomapWorkspace> workspaces = new List<AutomapWorkspace>();
            // A missing file is an empty list, not an error; the first save creates it.
            if (!LongPathIO.FileExists(path))
            {
                return workspaces;
            }

            XmlDocument document = new XmlDocument();
            try
            {
                // Read without taking the lock.
                using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
                {
                    document.Load(stream);
                }
            }
            catch (Exception exp)
            {
                // Every read failure, including a malformed document, reaches callers as
                // InvalidDataException.
                throw new InvalidDataException(string.Format("Unable to read the workspace list '{0}': {1}", path, exp.Message), exp);
            }

            XmlElement root = document.DocumentElement;
            if (root == null || root.Name != WorkspacesElement)
            {
                throw new InvalidDataException(string.Format("Unable to read the workspace list '{0}': the root element is not <{1}>.", path, WorkspacesElement));
            }

            foreach (object node in root.ChildNodes)
            {
                XmlElement element = node as XmlElement;
                if (element == null || element.Name != WorkspaceElement)
                {
                    // Other elements and comments are ignored, so unknown content is read past but
                    // is not kept on the next save.
                    continue;
                }
                AutomapWorkspace workspace = new AutomapWorkspace(
                    element.GetAttribute(NameAttribute),
                    element.GetAttribute(JobsAttribute),
                    element.GetAttribute(StagingAttribute));
                // An entry with an empty name would be the Default workspace, which the file never
                // holds.
                if (!workspace.IsDefault)
                {
                    workspaces.Add(workspace);
                }
            }
            return workspaces;
        }

        /// <summary>The Default workspace, from the saved jobs and staging directories in AutomapPreferences.</summary>
        public static AutomapWorkspace ReadDefault()
        {
            AutomapPreferences preferences = SyveTiaContainerApplication.GetService<AutomapPreferences>();
            return new AutomapWorkspace(string.Empty, preferences.SavedJobsDirectory, preferences.StagingDirectory);
        }

        /// <summary>
        /// Read the list, let change change it, and write it back only when change returned true.
        /// Returns the named workspaces as they are after change ran.
        /// </summary>
        public static List<AutomapWorkspace> Update(Func<List<AutomapWorkspace>, bool> change)
        {
            return Update(FilePath, change);
        }

        public static List<AutomapWorkspace> Update(string path, Func<List<AutomapWorkspace>, bool> change)
        {
            // The lock covers the whole read, change and write, so two processes cannot each save
            // a change made to the same older list.
            using (AcquireLock(path))
            {
                List<AutomapWorkspace> named = Load(path);
                // Anything change sets besides the list, such as the commands' flags, is set while
                // the lock is held.
                if (change(named))
                {
                    Save(path, named);
                }
                return named;
            }
        }

        /// <summary>
        /// Open the lock file sharing None so no one else can;
        /// the returned stream releases it when disposed, and so does closing the process.
        /// Waits out any other process holding it.
        /// </summary>
        private static FileStream AcquireLock(string path)
        {
            // The lock file needs its folder to exist before it can be created.
            string directory = Path.GetDirectoryName(path);
            if (!LongPathIO.DirectoryExists(directory))
            {
                LongPathIO.CreateDirectory(directory);
            }

            Stopwatch wait = Stopwatch.StartNew();
            while (true)
            {
                try
                {
                    // The lock file is never deleted; holding it open without sharing is the lock.
                    return new FileStream(path + LockFileExtension, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None);
                }
                catch (IOException exp) when (IsSharingViolation(exp))
                {
                    // Only sharing and lock violations are retried, for about 10 seconds in 50 ms
                    // steps; any other error throws at once.
                    if (wait.ElapsedMilliseconds >= LockTimeoutMilliseconds)
                    {
                        throw new IOException(Errors.WorkspaceListBusyFormat(path), exp);
                    }
                    Thread.Sleep(RetryMilliseconds);
                }
            }
        }

        /// <summary>
        /// Another program holds the file for just a moment.
        /// Any other I/O exception is not transient and is not retried.
        /// </summary>
        private static bool IsSharingViolation(IOException exp)
        {
            // The low 16 bits of the HResult hold the Win32 error code.
            int win32Error = exp.HResult & 0xFFFF;
            return win32Error == ErrorSharingViolation || win32Error == ErrorLockViolation;
        }

        private static void Save(string path, IEnumerable<AutomapWorkspace> workspaces)
        {
            string directory = Path.GetDirectoryName(path);
            if (!LongPathIO.DirectoryExists(directory))
            {
                LongPathIO.CreateDirectory(directory);
            }

            // The list is written to a temporary file first so a failed write never leaves the
            // real list half written.
            string temporaryPath = path + ".tmp";
            XmlWriterSettings settings = new XmlWriterSettings();
            // UTF-8 without a byte order mark.
            settings.Encoding = new System.Text.UTF8Encoding(false);
            settings.Indent = true;
            using (XmlWriter writer = XmlWriter.Create(temporaryPath, settings))
            {
                writer.WriteStartDocument();
                writer.WriteStartElement(WorkspacesElement);
                writer.WriteAttributeString(VersionAttribute, CurrentVersion);
                foreach (AutomapWorkspace workspace in workspaces)
                {
                    // The Default workspace is skipped here as well, so it is never written even
                    // if a caller passes it in.
                    if (workspace.IsDefault)
                    {
                        continue;
                    }
                    writer.WriteStartElement(WorkspaceElement);
                    writer.WriteAttributeString(NameAttribute, workspace.Name);
                    writer.WriteAttributeString(JobsAttribute, workspace.JobsDirectory);
                    writer.WriteAttributeString(StagingAttribute, workspace.StagingDirectory);
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
                writer.WriteEndDocument();
            }

            // Retry briefly while another program holds the file open.
            Stopwatch deadline = Stopwatch.StartNew();
            while (true)
            {
                try
                {
                    // File.Replace needs an existing target, so the first save moves the file
                    // instead.
                    if (LongPathIO.FileExists(path))
                    {
                        File.Replace(temporaryPath, path, null);
                    }
                    else
                    {
                        File.Move(temporaryPath, path);
                    }
                    break;
                }
                catch (IOException exp) when (IsSharingViolation(exp) && deadline.ElapsedMilliseconds < ReplaceTimeoutMilliseconds)
                {
                    Thread.Sleep(RetryMilliseconds);
                }
            }
        }

        /// <summary>
        /// The message explaining why the candidate cannot be saved among these workspaces, or null when it can.
        /// Rejects a duplicate name except the replaced workspace's original name, and any staging folder or
        /// jobs directory shared with another workspace.
        /// </summary>
        public static string Validate(AutomapWorkspace workspace, string originalName, IEnumerable<AutomapWorkspace> workspaces)
        {
            // A named workspace may not take the reserved Default name, either as localised or as
            // "Default".
            if (!workspace.IsDefault &&
                (string.Equals(workspace.Name, SpecialStrings.DefaultWorkspaceName, StringComparison.OrdinalIgnoreCase) ||
                 string.Equals(workspace.Name, "Default", StringComparison.OrdinalIgnoreCase)))
            {
                return Errors.WorkspaceNameInUseFormat(workspace.Name);
            }
            // An unreadable or empty folder is rejected before any comparison.
            if (AutomapWorkspace.NormalizeDirectory(workspace.JobsDirectory).Length == 0 ||
                AutomapWorkspace.NormalizeDirectory(workspace.StagingDirectory).Length == 0)
            {
                return Errors.InvalidPath;
            }

            foreach (AutomapWorkspace other in workspaces)
            {
                // The workspace being replaced keeps its own folders out of the comparison below.
                if (originalName != null && string.Equals(other.Name, originalName, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                // The Default workspace has no name, so it is never refused for a duplicate name.
                if (!workspace.IsDefault && string.Equals(other.Name, workspace.Name, StringComparison.OrdinalIgnoreCase))
                {
                    return Errors.WorkspaceNameInUseFormat(workspace.Name);
                }
                // Neither jobs directory may be inside or equal to the other.
                if (other.Contains(workspace.JobsDirectory) || workspace.Contains(other.JobsDirectory))
                {
                    return Errors.WorkspaceJobsFolderInUseFormat(other.DisplayName);
                }
                // Staging folders only clash when they are equal; nesting is allowed.
                if (AutomapWorkspace.SameDirectory(other.StagingDirectory, workspace.StagingDirectory))
                {
                    return Errors.WorkspaceStagingFolderInUseFormat(other.DisplayName);
                }
            }
            return null;
        }

        /// <summary>
        /// The workspace whose jobs directory most specifically covers the file, or null when
        /// none does.
        /// </summary>
        public static AutomapWorkspace FindForJobFile(IEnumerable<AutomapWorkspace> workspaces, string jobFile)
        {
            AutomapWorkspace best = null;
            int bestLength = 0;
            // A null list or an empty job path gives null instead of throwing.
            if (workspaces == null || string.IsNullOrEmpty(jobFile))
            {
                return null;
            }
            // A relative job path is resolved against the current directory of the process first.
            string directory = Path.GetDirectoryName(Path.GetFullPath(jobFile));
            foreach (AutomapWorkspace workspace in workspaces)
            {
                int matchLength = workspace.MatchLength(directory);
                // Strictly greater, so on an equal length the earlier workspace wins.
                if (matchLength > bestLength)
                {
                    bestLength = matchLength;
                    best = workspace;
                }
            }
            return best;
        }
    }
}
