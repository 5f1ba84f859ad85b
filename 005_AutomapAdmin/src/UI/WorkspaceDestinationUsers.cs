/*
 * Finds job and composition files under a jobs folder that refer by name to given deployment
 * destinations, and rewrites those references when the destinations are renamed. Find scans the
 * subfolders and then the folder itself. It keeps only files whose workspace file, as resolved
 * from their own folder, is the one in the jobs folder, then checks one level of composition
 * members the scan did not reach. A reference counts only when the file's own inline deploy
 * settings do not define that name. Files that fail to load go into the caller's list instead of
 * stopping the search. CheckWritable lets a caller test a file before Rename rewrites it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using AutomapAdmin.Resources;
using Automap=SyveTia.Automap.Core;
using Deployment=SyveTia.Publish.Core.Deployment;
using LongPathIO=SyveTia.Common.LongPathIO;
using Utils=SyveTia.Common.FileUtil;

namespace AutomapAdmin.UI
{
    /// <summary>
    /// Finds the job files under a workspace's jobs folder that address a deployment destination
    /// by name, and renames the destinations they use.
    /// </summary>
    public static class WorkspaceDestinationUsers
    {
        /// <summary>
        /// A job file and the destination names it uses.
        /// </summary>
        public sealed class JobFile
        {
            /// <summary>
            /// Full path of the file as found; Rename reloads the file from it.
            /// </summary>
            public readonly string Path;
            public readonly string Name;
            /// <summary>
            /// Decides which loader Rename uses.
            /// </summary>
            public readonly bool IsComposition;
            /// <summary>
            /// True when the file was reached only as a member of a composition.
            /// </summary>
            public readonly bool Unlisted;
            /// <summary>
            /// A plain job lists each name once, and a composition lists at most its single deploy
            /// target.
            /// </summary>
            public readonly List<string> Destinations = new List<string>();

            public JobFile(string path, string name, bool isComposition, bool unlisted)
            {
                this.Path = path;
                this.Name = name;
                this.IsComposition = isComposition;
                this.Unlisted = unlisted;
            }
        }

        /// <returns>
        /// The job files that resolve through the workspace in <paramref name="jobsFolder"/> and
        /// use any of <paramref name="names"/>, including the members of its compositions.
        /// </returns>
        public static List<JobFile> Find(string jobsFolder, ICollection<string> names,
            List<string> unreadable)
        {
            // The workspace file each candidate must resolve to, made absolute so it compares with
            // resolved paths.
            string settingsFile = Path.GetFullPath(
                Path.Combine(jobsFolder, "automap-workspace.xml"));
            List<JobFile> users = new List<JobFile>();
            List<string> members = new List<string>();
            // Compares paths without case, so a member path that differs only in case from a
            // scanned file is not checked twice.
            HashSet<string> scanned = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (string path in JobFilesIn(jobsFolder))
            {
                scanned.Add(path);
                if (ResolvesThrough(path, settingsFile))
                {
                    // Top-level files collect their composition members into members for the
                    // second pass.
                    Check(path, false, names, users, unreadable, members);
                }
            }
            // One level down: the job files that compositions name as members.
            foreach (string path in members)
            {
                // Add returns false for a path already scanned or already queued by another
                // composition, so each file is checked once. Members belonging to another
                // workspace are skipped.
                if (!scanned.Add(path) || !ResolvesThrough(path, settingsFile))
                {
                    continue;
                }
                // Passing null for members stops at one level: members of member compositions are
                // not followed.
                Check(path, true, names, users, unreadable, null);
            }
            return users;
        }

        /// <summary>
        /// Whether the workspace file found for a job file's folder is <paramref name="settingsFile"/>.
        /// </summary>
        private static bool ResolvesThrough(string jobPath, string settingsFile)
        {
            // Resolved from the file's own folder, so a job in a subfolder with its own workspace
            // file is left out.
            string resolved = Automap.AutomapWorkspaceManifest.FindPath(
                Path.GetDirectoryName(jobPath));
            // A folder with no workspace file counts as not resolving.
            return resolved != null && string.Equals(Path.GetFullPath(resolved), settingsFile,
                StringComparison.OrdinalIgnoreCase);
        }

        /// <returns>The job and composition files in the subfolders of
        /// <paramref name="jobsFolder"/>, then in the folder itself.</returns>
        private static List<string> JobFilesIn(string jobsFolder)
        {
            List<string> paths = new List<string>();
            string[] patterns = new string[] {
                "*" + Automap.Job.FileExtension,
                "*" + Automap.CompositionJob.FileExtension };
            // A missing folder yields an empty list instead of an error.
            if (!LongPathIO.DirectoryExists(jobsFolder))
            {
                return paths;
            }
            List<string> folders = new List<string>(LongPathIO.GetDirectories(jobsFolder));
            // Subfolders and each folder's files are sorted case-insensitively, so results come
            // out in a stable order.
            folders.Sort(StringComparer.OrdinalIgnoreCase);
            // Added after sorting so the jobs folder's own files come last.
            folders.Add(jobsFolder);
            foreach (string folder in folders)
            {
                foreach (string pattern in patterns)
                {
                    List<string> found = new List<string>(LongPathIO.GetFiles(folder, pattern));
                    found.Sort(StringComparer.OrdinalIgnoreCase);
                    paths.AddRange(found);
                }
            }
            return paths;
        }

        private static void Check(string path, bool unlisted, ICollection<string> names,
            List<JobFile> users, List<string> unreadable, List<string> members)
        {
            JobFile user;
            try
            {
                // The extension alone decides whether the file is loaded as a composition.
                if (string.Equals(Path.GetExtension(path), Automap.CompositionJob.FileExtension,
                    StringComparison.OrdinalIgnoreCase))
                {
                    Automap.CompositionJob job = Automap.CompositionJob.Load(path);
                    user = new JobFile(path, job.Name, true, unlisted);
                    if (Uses(job.DeployTargetName, job.InlineDeploySettings, names))
                    {
                        user.Destinations.Add(job.DeployTargetName);
                    }
                    if (members != null)
                    {
                        foreach (Automap.CompositionMember source in job.Members)
                        {
                            // Member paths are made absolute relative to the composition file
                            // before they are queued.
                            string member = Utils.GetAbsoluteFrom(source.Path, path,
                                FileAttributes.Normal);
                            // Members without a job or composition extension are not queued.
                            if (IsJobFile(member))
                            {
                                members.Add(member);
                            }
                        }
                    }
                }
                else
                {
                    Automap.Job job = Automap.Job.Load(path);
                    user = new JobFile(path, job.Info.Name, false, unlisted);
                    foreach (Automap.Target t in job.Targets)
                    {
                        // Several targets can share a destination; the Contains check keeps each
                        // name once.
                        if (Uses(t.DeployTarget, job.InlineDeploySettings, names)
                            && !user.Destinations.Contains(t.DeployTarget))
                        {
                            user.Destinations.Add(t.DeployTarget);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any load failure is recorded as "path: message", and the file is left out of the
                // results.
                unreadable.Add(string.Format("{0}: {1}", path, e.Message));
                return;
            }
            // Files that use none of the names are dropped, but any members they had are still
            // queued.
            if (user.Destinations.Count > 0)
            {
                users.Add(user);
            }
        }

        private static bool IsJobFile(string path)
        {
            string extension = Path.GetExtension(path);
            return string.Equals(extension, Automap.Job.FileExtension,
                       StringComparison.OrdinalIgnoreCase)
                || string.Equals(extension, Automap.CompositionJob.FileExtension,
                       StringComparison.OrdinalIgnoreCase);
        }

        /// <returns>True when <paramref name="destination"/> is one of <paramref name="names"/>
        /// and <paramref name="ownDefinitions"/>, the job's own definitions, do not define it.</returns>
        private static bool Uses(string destination, Deployment.DeploySettingCollection ownDefinitions,
            ICollection<string> names)
        {
            // Example: with names {"prod"}, a target "prod" counts unless the job's own inline
            // settings also define "prod".
            return !string.IsNullOrEmpty(destination) && names.Contains(destination)
                && (ownDefinitions == null || !ownDefinitions.ContainsKey(destination));
        }

        /// <returns>Null when <paramref name="path"/> opens for write, else the failure's
        /// message.</returns>
        public static string CheckWritable(string path)
        {
            try
            {
                // Opens the file for read and write and closes it at once, which tests access
                // without changing it. FileShare.ReadWrite lets the test succeed while others also
                // have the file open.
                using (LongPathIO.OpenFile(path, FileMode.Open, FileAccess.ReadWrite,
                    FileShare.ReadWrite))
                {
                }
                return null;
            }
            catch (Exception e)
            {
                return e.Message;
            }
        }

        /// <param name="renames">Old destination name to new.</param>
        public static void Rename(JobFile user, IDictionary<string, string> renames)
        {
            string renamed;
            if (user.IsComposition)
            {
                Automap.CompositionJob job = Automap.CompositionJob.Load(user.Path);
                // The ?? guard keeps a null target name out of TryGetValue. The Uses check skips
                // names the composition defines itself, as Find did.
                if (renames.TryGetValue(job.DeployTargetName ?? string.Empty, out renamed)
                    && Uses(job.DeployTargetName, job.InlineDeploySettings, renames.Keys))
                {
                    job.DeployTargetName = renamed;
                }
                // A false return from Save becomes an IOException that names the file.
                if (!job.Save())
                {
                    throw new IOException(ErrorsAndAlert.JobFileNotSavedFormat(user.Path));
                }
                return;
            }
            Automap.Job plain = Automap.Job.Load(user.Path);
            foreach (Automap.Target t in plain.Targets)
            {
                // Each target is looked up on its own, so targets naming different old
                // destinations all change in one save.
                if (renames.TryGetValue(t.DeployTarget ?? string.Empty, out renamed)
                    && Uses(t.DeployTarget, plain.InlineDeploySettings, renames.Keys))
                {
                    t.DeployTarget = renamed;
                }
            }
            // The job is saved even when no target changed.
            plain.Save();
        }
    }
}
