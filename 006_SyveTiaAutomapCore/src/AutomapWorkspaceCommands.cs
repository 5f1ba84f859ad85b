/*
 * Carries out the command-line add, remove and list operations on the named workspace list,
 * turning each outcome into a log message and an exit code of 0 or 1. Add and Remove hand a
 * callback to AutomapWorkspaceRegistry.Update, which runs it under the list's lock file and saves
 * only when the callback returns true. The callback reports its outcome through local variables
 * that are read after Update returns. An exception from locking, reading, creating a folder or
 * saving is logged by its message and becomes exit code 1.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SyveTia.Automap.Core.Resources;
using SyveTia.Common;
using SyveTia.Common.Logging;

namespace SyveTia.Automap.Core
{
    /// <summary>
    /// The workspace commands of the command line.
    /// </summary>
    public static class AutomapWorkspaceCommands
    {
        /// <summary>Add the workspace, or replace the folders of the one holding that name; 0 on success, 1 on failure.</summary>
        public static int Add(string name, string jobsDirectory, string stagingDirectory, bool replace, Logger logger)
        {
            // AutomapWorkspace.Name trims too, so "  Docs " and "Docs" name the same workspace,
            // and an all-blank name is rejected below.
            name = (name ?? string.Empty).Trim();
            if (name.Length == 0)
            {
                logger.User.Error("--addworkspace needs a workspace name: --addworkspace=<name>.");
                return 1;
            }
            if (string.IsNullOrWhiteSpace(jobsDirectory) || string.IsNullOrWhiteSpace(stagingDirectory))
            {
                logger.User.Error("--addworkspace needs both folders: --workspacejobs=<folder> and --workspacestaging=<folder>.");
                return 1;
            }

            // NormalizeDirectory returns empty for a path it cannot resolve; Validate then rejects
            // the candidate with InvalidPath before any folder is created.
            AutomapWorkspace candidate = new AutomapWorkspace(
                name, AutomapWorkspace.NormalizeDirectory(jobsDirectory), AutomapWorkspace.NormalizeDirectory(stagingDirectory));
            // These are set inside the Update callback; a non-null problem or unchangedName means
            // the callback returned false and nothing was saved.
            string problem = null;
            bool nameInUse = false;
            string unchangedName = null;
            bool replaced = false;
            try
            {
                // The Default workspace's folders come from AutomapPreferences, not from the list
                // file, so it is read outside the callback.
                AutomapWorkspace defaultWorkspace = AutomapWorkspaceRegistry.ReadDefault();
                AutomapWorkspaceRegistry.Update(named =>
                {
                    // Names match without regard to case, so "docs" finds a workspace stored as
                    // "Docs".
                    int index = named.FindIndex(other => string.Equals(other.Name, candidate.Name, StringComparison.OrdinalIgnoreCase));
                    AutomapWorkspace existing = index >= 0 ? named[index] : null;
                    // Adding the directories a workspace already has changes nothing, so it is not an error.
                    if (existing != null &&
                        AutomapWorkspace.SameDirectory(existing.JobsDirectory, candidate.JobsDirectory) &&
                        AutomapWorkspace.SameDirectory(existing.StagingDirectory, candidate.StagingDirectory))
                    {
                        unchangedName = existing.Name;
                        return false;
                    }
                    // An existing workspace's folders are only changed when replacing was asked for.
                    if (existing != null && !replace)
                    {
                        problem = Errors.WorkspaceNameInUseFormat(candidate.Name);
                        nameInUse = true;
                        return false;
                    }

                    // Every other workspace except the one being replaced: its own old folders are not a conflict.
                    List<AutomapWorkspace> others = new List<AutomapWorkspace>();
                    // The workspace being replaced stays in this list, but Validate skips it by
                    // originalName, so a replacement may keep its own old jobs folder while a
                    // folder held by any other workspace is still rejected.
                    others.Add(defaultWorkspace);
                    others.AddRange(named);
                    problem = AutomapWorkspaceRegistry.Validate(candidate, existing != null ? existing.Name : null, others);
                    if (problem != null)
                    {
                        return false;
                    }

                    // Create the folders.
                    foreach (string folder in new string[] { candidate.JobsDirectory, candidate.StagingDirectory })
                    {
                        // Folders are created only after validation passed and before the list
                        // itself changes.
                        if (!LongPathIO.DirectoryExists(folder))
                        {
                            LongPathIO.CreateDirectory(folder);
                        }
                    }

                    if (existing != null)
                    {
                        // The candidate keeps the name as typed, so replacing "Docs" by giving
                        // "docs" stores "docs".
                        named[index] = candidate;
                        replaced = true;
                    }
                    else
                    {
                        named.Add(candidate);
                    }
                    // Returning true makes Update save the list; every false path above leaves the
                    // file as it was.
                    return true;
                });
            }
            catch (Exception exp)
            {
                logger.User.Error(exp.Message);
                return 1;
            }
            if (problem != null)
            {
                logger.User.Error(problem);
                // Only the name-in-use case gets the --replaceworkspace hint; a shared or invalid
                // folder does not.
                if (nameInUse)
                {
                    logger.User.Info("To give that workspace these folders instead, run again with --replaceworkspace.");
                }
                return 1;
            }

            if (unchangedName != null)
            {
                logger.User.Info(string.Format("The '{0}' workspace is already registered with these folders; nothing changed.", unchangedName));
            }
            else
            {
                logger.User.Info(string.Format("{0} the '{1}' workspace: jobs folder {2}, staging folder {3}",
                    replaced ? "Replaced" : "Added", candidate.Name, candidate.JobsDirectory, candidate.StagingDirectory));
            }
            // Registering the same folders again also exits 0, so repeating an add is not an
            // error.
            return 0;
        }

        /// <summary>Remove the workspace holding that name; 0 whether or not it was registered, 1 on failure.</summary>
        public static int Remove(string name, Logger logger)
        {
            name = (name ?? string.Empty).Trim();
            if (name.Length == 0)
            {
                logger.User.Error("--removeworkspace needs a workspace name: --removeworkspace=<name>.");
                return 1;
            }

            string removedName = null;
            try
            {
                AutomapWorkspaceRegistry.Update(named =>
                {
                    // Matched without regard to case as in Add; removedName takes the stored
                    // spelling for the message.
                    AutomapWorkspace existing = named.Find(other => string.Equals(other.Name, name, StringComparison.OrdinalIgnoreCase));
                    if (existing == null)
                    {
                        return false;
                    }
                    removedName = existing.Name;
                    named.Remove(existing);
                    return true;
                });
            }
            catch (Exception exp)
            {
                logger.User.Error(exp.Message);
                return 1;
            }

            // An unknown name is reported as information and still exits 0.
            if (removedName == null)
            {
                logger.User.Info(string.Format("No workspace named '{0}' is registered; nothing changed.", name));
            }
            else
            {
                logger.User.Info(string.Format("Removed the '{0}' workspace. Its folders, jobs, and scheduled tasks are unchanged.", removedName));
            }
            return 0;
        }

        /// <summary>
        /// Write one line for each workspace to the output:
        /// tab separated name, jobs directory, staging directory.
        /// A tab cannot appear in a Windows path, so the fields split cleanly.
        /// </summary>
        public static int List(TextWriter output, Logger logger)
        {
            List<AutomapWorkspace> named;
            try
            {
                // Load reads without the lock file; a missing list is an empty list, which writes
                // no lines and exits 0.
                named = AutomapWorkspaceRegistry.Load();
            }
            catch (Exception exp)
            {
                logger.User.Error(exp.Message);
                return 1;
            }

            // Only named workspaces are written: Load skips nameless entries and the Default
            // workspace is not added here.
            foreach (AutomapWorkspace workspace in named)
            {
                // For example, a workspace "Docs" prints as Docs, a tab, its jobs folder, a tab,
                // its staging folder.
                output.WriteLine(string.Join("\t", workspace.Name, workspace.JobsDirectory, workspace.StagingDirectory));
            }
            output.Flush();
            return 0;
        }
    }
}
