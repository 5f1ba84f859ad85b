using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using SyveTia.Common;
using SyveTia.Publish.Core.Deployment;

namespace SyveTia.Automap.Core
{
    /// <summary>
    /// The evaluation workspace: the jobs extracted from the evaluation package (Exp_AutoMap.wez)
    /// into a "Quantum Sync Trial" folder holding a Jobs and a Staging folder. The seeded jobs are
    /// the job files found under its Jobs folder.
    /// </summary>
    public static class EvaluationMaterials
    {
        public const string WorkspaceName = "Quantum Sync Trial";
        private const string JobsFolderName = "Jobs";
        private const string StagingFolderName = "Staging";

        public static string DefaultWorkspaceDirectory
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "SyveTia ePublisher AutoMap", WorkspaceName); }
        }

        /// <summary>The names of the jobs seeded into the default workspace directory.</summary>
        public static IEnumerable<string> SeededJobNames
        {
            get
            {
                List<string> names = new List<string>();
                foreach (string file in FindJobFiles(DefaultWorkspaceDirectory))
                {
                    names.Add(Path.GetFileNameWithoutExtension(file));
                }
                return names;
            }
        }

        /// <summary>
        /// The extracted package is in place when its Jobs folder holds at least one job file.
        /// </summary>
        public static bool HasSentinels(string workspaceDirectory)
        {
            return FindJobFiles(workspaceDirectory).Count > 0;
        }

        public static AutomapWorkspace CreateWorkspace(string workspaceDirectory)
        {
            return new AutomapWorkspace(WorkspaceName,
                Path.Combine(workspaceDirectory, JobsFolderName),
                Path.Combine(workspaceDirectory, StagingFolderName));
        }

        /// <summary>A seeded job's file: Jobs/&lt;name&gt;/&lt;name&gt;.waj.</summary>
        public static string GetSeededJobFile(string workspaceDirectory, string name)
        {
            return Path.Combine(Path.Combine(Path.Combine(workspaceDirectory, JobsFolderName), name), name + Job.FileExtension);
        }

        /// <summary>
        /// The trial workspace is made active only when the user has no named workspace of their
        /// own and the default jobs folder holds no jobs.
        /// </summary>
        public static bool ShouldActivate(IEnumerable<AutomapWorkspace> all, string defaultJobsDirectory)
        {
            foreach (AutomapWorkspace workspace in all)
            {
                if (!workspace.IsDefault && !string.Equals(workspace.Name, WorkspaceName, StringComparison.OrdinalIgnoreCase))
                {
                    return false;
                }
            }
            return !LongPathIO.DirectoryExists(defaultJobsDirectory) || FindJobFiles(defaultJobsDirectory, true).Count == 0;
        }

        /// <summary>
        /// The packaged jobs name their folder destinations relative to the job file; each is
        /// rewritten as an absolute path, so the job deploys to the same place wherever it runs.
        /// </summary>
        public static void AbsolutizeFolderDestinations(string workspaceDirectory)
        {
            foreach (string file in FindJobFiles(workspaceDirectory))
            {
                if (!string.Equals(Path.GetExtension(file), Job.FileExtension, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                Job job = new Job(file);
                bool changed = false;
                if (job.InlineDeploySettings != null)
                {
                    foreach (DictionaryEntry entry in job.InlineDeploySettings)
                    {
                        FolderDeploySetting folder = entry.Value as FolderDeploySetting;
                        if (folder != null && !string.IsNullOrEmpty(folder.Path) && !Path.IsPathRooted(folder.Path))
                        {
                            folder.Path = Path.GetFullPath(Path.Combine(FileUtil.GetDirectoryName(file), folder.Path));
                            changed = true;
                        }
                    }
                }
                if (changed)
                {
                    job.Save();
                }
                job.Close();
            }
        }

        /// <summary>Deletes the Jobs and Staging folders the evaluation package seeded.</summary>
        public static void DeleteSeededMaterials(string workspaceDirectory)
        {
            foreach (string folder in new string[] { JobsFolderName, StagingFolderName })
            {
                string path = Path.Combine(workspaceDirectory, folder);
                if (LongPathIO.DirectoryExists(path))
                {
                    FileUtil.DeleteDirectory(path, true, false);
                }
            }
        }

        private static List<string> FindJobFiles(string workspaceDirectory)
        {
            return FindJobFiles(Path.Combine(workspaceDirectory, JobsFolderName), true);
        }

        private static List<string> FindJobFiles(string jobsDirectory, bool recurse)
        {
            List<string> files = new List<string>();
            if (LongPathIO.DirectoryExists(jobsDirectory))
            {
                SearchOption option = recurse ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;
                files.AddRange(Directory.GetFiles(jobsDirectory, "*" + Job.FileExtension, option));
                files.AddRange(Directory.GetFiles(jobsDirectory, "*" + CompositionJob.FileExtension, option));
            }
            return files;
        }
    }
}
