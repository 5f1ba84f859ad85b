using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Windows.Forms;
using AutomapAdmin.Resources;
using AutomapAdmin.UI.Wizard.Panel;
using SyveTia.Automap.Core;
using SyveTia.Common;
using SyveTia.Publish.Core;
using SyveTia.Publish.Core.Deployment;

namespace AutomapAdmin.UI
{
    /// <summary>
    /// The deployment-destinations list plus the rules that decide what it shows, what can
    /// be edited and where the edits are stored. A workspace's destinations are saved into
    /// the workspace manifest in its jobs folder.
    /// </summary>
    public sealed class WorkspaceDestinationsEditor
    {
        private readonly DeployTargetsWizardPage mList;
        private readonly Label mNote;

        /// <summary>The jobs folder the list currently shows the destinations for.</summary>
        private string mShownJobsFolder;

        /// <summary>The jobs folder whose destinations the list last received, so that
        /// switching back does not replace edits the user has not saved.</summary>
        private string mLoadedJobsFolder;

        /// <summary>The folder the user has agreed to create manifests in during this
        /// session, so that they are asked once rather than for every edit.</summary>
        private string mConfirmedJobsFolder;

        private bool mEdited;

        /// <summary>The destinations as loaded, in order, keyed by reference so that a
        /// rename -- which replaces the collection entry -- is still recognised as the
        /// same destination.</summary>
        private readonly List<KeyValuePair<IDeploySetting, string>> mLoaded
            = new List<KeyValuePair<IDeploySetting, string>>();

        private Dictionary<string, string> mRenames = new Dictionary<string, string>(StringComparer.Ordinal);
        private List<string> mAdded = new List<string>();

        public WorkspaceDestinationsEditor()
        {
            mList = new DeployTargetsWizardPage(new DeploySettingCollection(), string.Empty);
            mList.SettingsChanged += delegate { mEdited = true; };
            mList.AddingDestination += List_AddingDestination;

            mNote = new Label();
        }

        public DeployTargetsWizardPage List
        {
            get { return mList; }
        }

        /// <summary>Shows where the current destinations come from: a file the folder's
        /// manifest refers to, or a manifest further up.</summary>
        public Label Note
        {
            get { return mNote; }
        }

        /// <summary>The names the last successful Save renamed, from the old name to the
        /// new one, so that the caller can offer to update the files that reference them.</summary>
        public IDictionary<string, string> Renames
        {
            get { return mRenames; }
        }

        /// <summary>The names the last successful Save added entirely.</summary>
        public ICollection<string> AddedNames
        {
            get { return mAdded; }
        }

        /// <summary>
        /// Shows the destinations stored in the manifest of the given jobs folder, and notes
        /// where else destinations come from when a settings file or a manifest further up
        /// provides them.
        /// </summary>
        public void ShowJobsFolder(string jobsFolder)
        {
            // The same folder, compared without regard to case, is not reloaded, so leaving the
            // jobs field without changing it keeps the list and note as they are.
            if (mShownJobsFolder != null && string.Equals(jobsFolder, mShownJobsFolder, StringComparison.OrdinalIgnoreCase))
            {
                return;
            }
            mShownJobsFolder = jobsFolder;
            mNote.Text = string.Empty;

            DeploySettingCollection settings = new DeploySettingCollection();
            // An empty jobs folder shows an empty list with no note and looks up no manifest.
            if (jobsFolder.Length > 0)
            {
                try
                {
                    string manifestPath = ManifestPath(jobsFolder);
                    AutomapWorkspaceManifest found = AutomapWorkspaceManifest.FindForDirectory(jobsFolder);
                    if (found != null)
                    {
                        // Only a manifest in this very folder supplies editable destinations; one
                        // found further up only sets the note, and the list stays empty.
                        if (string.Equals(found.Path, manifestPath, StringComparison.OrdinalIgnoreCase))
                        {
                            settings = found.InlineDeploySettings.Clone();
                            if (found.HasDeploySettingsFile)
                            {
                                // The folder's own manifest also refers to a settings file.
                                mNote.Text = Strings.WorkspaceDestinationsFromFileFormat(
                                    found.DeploySettingsPath, found.Path,
                                    WorkspaceDestinationWriter.JoinNames(found.LoadDeploySettingsFile()));
                            }
                        }
                        else if (found.HasDeploySettings)
                        {
                            // The destinations are inherited from a manifest further up.
                            mNote.Text = Strings.WorkspaceDestinationsInheritedFormat(
                                found.Path, WorkspaceDestinationWriter.JoinNames(found.LoadDeploySettings()), manifestPath);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A manifest that cannot be read still lets the list load, empty, with the
                    // error shown in the note.
                    mNote.Text = ErrorsAndAlert.WorkspaceSettingsInvalidFormat(ex.Message);
                }
            }

            // After an edit the list is never reloaded, so moving to another folder carries the
            // unsaved edits along; mLoadedJobsFolder then still names the folder they came from.
            if (!mEdited)
            {
                mList.LoadSettings(settings);
                mLoadedJobsFolder = jobsFolder;
                mLoaded.Clear();
                foreach (System.Collections.DictionaryEntry entry in settings)
                {
                    // Keyed by the setting object rather than its name so that FindChanges can
                    // match a renamed entry by reference.
                    mLoaded.Add(new KeyValuePair<IDeploySetting, string>((IDeploySetting)entry.Value, (string)entry.Key));
                }
            }
            // Once edited, leave the list alone; Save checks what the destination allows.
        }

        /// <summary>
        /// Copies one destination into the list, asking first when the name is already
        /// taken by a different definition.
        ///
        /// Adding counts as an edit, so the copies are written together with the rest of
        /// the list when it is saved.
        /// </summary>
        public bool AddCopy(IWin32Window owner, string name, IDeploySetting setting)
        {
            DeploySettingCollection settings = mList.Settings;
            IDeploySetting existing = settings[name];
            if (existing != null)
            {
                // An identical definition under the same name is already present, so nothing is
                // asked and the list is left unchanged.
                if (!InlineDeploySettings.ContentDiffers(existing, setting))
                {
                    return true;
                }
                if (MessageBox.Show(owner, ErrorsAndAlert.WorkspaceListReplaceFormat(name),
                        Application.ProductName, MessageBoxButtons.YesNo,
                        MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
                {
                    return false;
                }
            }
            else if (!ConfirmCreate(owner, mShownJobsFolder))
            {
                return false;
            }

            settings[name] = setting;
            mList.LoadSettings(settings);
            mEdited = true;
            return true;
        }

        /// <summary>
        /// Writes the current list into the given folder's manifest, confirming the
        /// consequences first. Returns false when the user backs out or the write fails.
        /// </summary>
        public bool Save(IWin32Window owner, string jobsFolder)
        {
            // Reset before any early return so that a caller never sees the results of an earlier
            // save.
            mRenames = new Dictionary<string, string>(StringComparer.Ordinal);
            mAdded = new List<string>();

            if (!mEdited)
            {
                return true;
            }

            string manifestPath = ManifestPath(jobsFolder);
            DeploySettingCollection existing = LongPathIO.FileExists(manifestPath)
                ? AutomapWorkspaceManifest.Load(manifestPath).InlineDeploySettings
                : new DeploySettingCollection();
            DeploySettingCollection settings = mList.Settings;

            // Nothing differs from what is on disk, so neither the manifest nor any job is
            // touched, even if the list was edited and then restored.
            if (SameDestinations(existing, settings))
            {
                return true;
            }

            // Renames and removals are only meaningful against the list loaded from this same
            // folder; edits carried over from another folder are treated as a replacement.
            bool forThisFolder = string.Equals(jobsFolder, mLoadedJobsFolder, StringComparison.OrdinalIgnoreCase);

            // Saving edits from one folder over another folder's existing destinations overwrites
            // them, so that is confirmed with No as the default.
            if (existing.Count > 0 && !forThisFolder &&
                MessageBox.Show(owner, ErrorsAndAlert.WorkspaceDestinationsReplaceConfirmFormat(
                        manifestPath, WorkspaceDestinationWriter.JoinNames(existing)),
                        Application.ProductName, MessageBoxButtons.YesNo,
                        MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
            {
                return false;
            }

            // Creating the manifest is the first time something is saved into this
            // folder, so it is the moment that hides a settings file above from then on.
            if (!LongPathIO.FileExists(manifestPath) && mList.Settings.Count > 0 && !ConfirmCreate(owner, jobsFolder))
            {
                return false;
            }

            Dictionary<string, string> renames = new Dictionary<string, string>(StringComparer.Ordinal);
            List<string> removed = new List<string>();
            if (forThisFolder)
            {
                // Only computed for the loaded folder; otherwise no job is rewritten and no
                // removal is reported.
                FindChanges(renames, removed);
            }

            // The affected jobs are confirmed and checked for writability before anything
            // is saved, so that a locked file holds up the save instead of losing it.
            List<WorkspaceDestinationUsers.JobFile> renamedUsers = new List<WorkspaceDestinationUsers.JobFile>();
            if (renames.Count > 0 || removed.Count > 0)
            {
                if (!ConfirmJobChanges(owner, jobsFolder, manifestPath, renames, removed, renamedUsers))
                {
                    return false;
                }
            }

            // Written before the jobs are updated; a job that then fails to update is reported but
            // does not undo the manifest.
            AutomapWorkspaceManifest.SetInlineDeploySettings(manifestPath, mList.Settings);
            UpdateJobs(owner, renamedUsers, renames);

            mRenames = renames;
            foreach (System.Collections.DictionaryEntry entry in settings)
            {
                string name = (string)entry.Key;
                // A renamed entry appears under a new name but is not counted as added, so the
                // caller treats it as a rename only.
                if (!existing.ContainsKey(name) && !renames.ContainsValue(name))
                {
                    mAdded.Add(name);
                }
            }

            // The saved list is now what this folder holds, so later edits are measured from it.
            mEdited = false;
            mLoadedJobsFolder = jobsFolder;
            mLoaded.Clear();
            foreach (System.Collections.DictionaryEntry entry in settings)
            {
                mLoaded.Add(new KeyValuePair<IDeploySetting, string>((IDeploySetting)entry.Value, (string)entry.Key));
            }
            return true;
        }

        /// <summary>
        /// Finds the loaded destinations that the edit renamed and the ones it removed.
        /// </summary>
        private void FindChanges(Dictionary<string, string> renames, List<string> removed)
        {
            DeploySettingCollection current = mList.Settings;
            foreach (KeyValuePair<IDeploySetting, string> entry in mLoaded)
            {
                // A name still present counts as kept even if its definition was replaced.
                if (current.ContainsKey(entry.Value))
                {
                    continue;
                }
                string newName = null;
                foreach (System.Collections.DictionaryEntry pair in current)
                {
                    // Reference comparison: the same setting object under another name is a
                    // rename, anything else missing is a removal.
                    if (pair.Value == entry.Key)
                    {
                        newName = (string)pair.Key;
                        break;
                    }
                }
                if (newName != null)
                {
                    renames[entry.Value] = newName;
                }
                else
                {
                    removed.Add(entry.Value);
                }
            }
        }

        /// <summary>
        /// Asks about every changed destination whose jobs are affected, lists the jobs
        /// that could not be checked, and verifies that each job to be rewritten is
        /// writable -- so that a read-only or locked file holds up the save rather than
        /// failing after the settings have already been overwritten.
        /// </summary>
        private bool ConfirmJobChanges(IWin32Window owner, string jobsFolder, string manifestPath,
            Dictionary<string, string> renames, List<string> removed,
            List<WorkspaceDestinationUsers.JobFile> renamedUsers)
        {
            List<string> changed = new List<string>(renames.Keys);
            changed.AddRange(removed);
            // Sorted so the prompt lists destinations in a stable order.
            changed.Sort(AutomapWorkspaceManifest.CompareDestinationNames);

            List<string> unlisted = new List<string>();
            List<WorkspaceDestinationUsers.JobFile> users =
                WorkspaceDestinationUsers.Find(jobsFolder, changed, unlisted);
            if (users.Count == 0 && unlisted.Count == 0)
            {
                return true;
            }

            StringBuilder text = new StringBuilder(ErrorsAndAlert.WorkspaceDestinationChanges);
            bool someJobsLoseDefinition = false;
            foreach (string name in changed)
            {
                List<string> affected = new List<string>();
                foreach (WorkspaceDestinationUsers.JobFile user in users)
                {
                    if (user.Destinations.Contains(name))
                    {
                        affected.Add(user.Unlisted ? user.Name + " (" + user.Path + ")" : user.Name);
                        // Only jobs using a renamed name are rewritten; a job using several
                        // renamed names is collected once.
                        if (renames.ContainsKey(name) && !renamedUsers.Contains(user))
                        {
                            renamedUsers.Add(user);
                        }
                    }
                }
                if (affected.Count == 0)
                {
                    continue;
                }

                string heading;
                string replacement;
                if (renames.TryGetValue(name, out replacement))
                {
                    heading = ErrorsAndAlert.WorkspaceDestinationRenamedFormat(name, replacement);
                }
                else
                {
                    string fallback = FallbackDefinition(name, jobsFolder, manifestPath);
                    if (fallback == null)
                    {
                        heading = ErrorsAndAlert.WorkspaceDestinationRemovedFailsFormat(name);
                        // When a removal leaves some jobs with no definition at all, No becomes
                        // the default answer.
                        someJobsLoseDefinition = true;
                    }
                    else if (fallback.Length == 0)
                    {
                        heading = ErrorsAndAlert.WorkspaceDestinationRemovedUsesLocalFormat(name);
                    }
                    else
                    {
                        heading = ErrorsAndAlert.WorkspaceDestinationRemovedUsesFileFormat(name, fallback);
                    }
                }
                AppendList(text, heading, affected);
            }

            if (unlisted.Count > 0)
            {
                AppendList(text, ErrorsAndAlert.WorkspaceJobsNotChecked, unlisted);
            }
            // Example of the layout: a heading line, then each job indented by four spaces, blocks
            // separated by a blank line, ending with the question.
            text.Append(Environment.NewLine).Append(Environment.NewLine).Append(ErrorsAndAlert.WorkspaceDestinationChangesQuestion);

            if (MessageBox.Show(owner, text.ToString(), Application.ProductName, MessageBoxButtons.YesNo,
                    MessageBoxIcon.Warning, someJobsLoseDefinition
                        ? MessageBoxDefaultButton.Button2 : MessageBoxDefaultButton.Button1) != DialogResult.Yes)
            {
                return false;
            }

            // Only the jobs the rename rewrites need to be writable.
            List<string> readOnly = new List<string>();
            foreach (WorkspaceDestinationUsers.JobFile user in renamedUsers)
            {
                string denial = WorkspaceDestinationUsers.CheckWritable(user.Path);
                if (denial != null)
                {
                    readOnly.Add(user.Path + ": " + denial);
                }
            }
            if (readOnly.Count > 0)
            {
                MessageBox.Show(owner, ErrorsAndAlert.WorkspaceJobsNotWritableFormat(JoinLines(readOnly)),
                    Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return false;
            }
            return true;
        }

        /// <summary>
        /// What a removed destination falls back to, for the prompt that explains what a
        /// removal means: the path of the settings file or manifest that still defines it,
        /// "" when the publisher's own preferences carry it, or null when nothing provides
        /// the name at all -- in which case publishing those jobs fails.
        /// </summary>
        private string FallbackDefinition(string name, string jobsFolder, string manifestPath)
        {
            try
            {
                // Reads the manifest as it is on disk, before this save writes it.
                AutomapWorkspaceManifest existing = LongPathIO.FileExists(manifestPath)
                    ? AutomapWorkspaceManifest.Load(manifestPath) : null;
                if (existing != null && existing.HasDeploySettingsFile)
                {
                    DeploySettingCollection file = existing.LoadDeploySettingsFile();
                    if (file != null && file.ContainsKey(name))
                    {
                        return existing.DeploySettingsPath;
                    }
                }

                // An emptied list leaves the folder without destinations of its own, so
                // what it falls back to has to be asked of the manifests above.
                if (mList.Settings.Count == 0 && (existing == null || !existing.HasDeploySettingsFile))
                {
                    string parent = Path.GetDirectoryName(jobsFolder);
                    AutomapWorkspaceManifest above = string.IsNullOrEmpty(parent)
                        ? null : AutomapWorkspaceManifest.FindForDirectory(parent);
                    DeploySettingCollection inherited = above == null ? null : above.LoadDeploySettings();
                    if (inherited != null && inherited.ContainsKey(name))
                    {
                        return above.Path;
                    }
                }
            }
            catch (Exception)
            {
                // This only shapes the wording of a question.
            }

            // The publisher's preferences are the last fallback; empty string marks them, distinct
            // from null meaning nothing defines the name.
            PublisherPreferences preferences = SyveTiaContainerApplication.GetService<PublisherPreferences>();
            DeploySettingCollection settings;
            string path;
            if (preferences != null && preferences.TryGetDeploySettings(out settings, out path) &&
                settings != null && settings[name] != null)
            {
                return string.Empty;
            }
            return null;
        }

        /// <summary>
        /// Records the new names in every affected job file and reports what could not be
        /// updated.
        /// </summary>
        private static void UpdateJobs(IWin32Window owner,
            List<WorkspaceDestinationUsers.JobFile> users, IDictionary<string, string> renames)
        {
            List<string> failures = new List<string>();
            foreach (WorkspaceDestinationUsers.JobFile user in users)
            {
                try
                {
                    // Each job is attempted independently; one failure does not stop the others.
                    WorkspaceDestinationUsers.Rename(user, renames);
                }
                catch (Exception ex)
                {
                    failures.Add(user.Path + ": " + ex.Message);
                }
            }
            if (failures.Count > 0)
            {
                MessageBox.Show(owner, ErrorsAndAlert.WorkspaceJobsNotUpdatedFormat(JoinLines(failures)),
                    Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void List_AddingDestination(object sender, CancelEventArgs e)
        {
            // Cancelling the event keeps the new entry out of the list when the user declines.
            if (!ConfirmCreate(mList.FindForm(), mShownJobsFolder))
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Asks, once per jobs folder, whether the folder's own manifest may hide a
        /// settings file above it.
        /// </summary>
        private bool ConfirmCreate(IWin32Window owner, string jobsFolder)
        {
            // Only the last confirmed folder is remembered, so switching folders and back asks
            // again.
            if (string.Equals(jobsFolder, mConfirmedJobsFolder, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            if (!WorkspaceDestinationWriter.ConfirmHidingFileAbove(owner, jobsFolder))
            {
                return false;
            }
            mConfirmedJobsFolder = jobsFolder;
            return true;
        }

        private static string ManifestPath(string jobsFolder)
        {
            return Path.Combine(jobsFolder, "automap-workspace.xml");
        }

        private static void AppendList(StringBuilder message, string heading, List<string> items)
        {
            message.Append(Environment.NewLine).Append(Environment.NewLine).Append(heading);
            foreach (string item in items)
            {
                message.Append(Environment.NewLine).Append("    ").Append(item);
            }
        }

        private static string JoinLines(List<string> lines)
        {
            return string.Join(Environment.NewLine, lines.ToArray());
        }

        private static bool SameDestinations(DeploySettingCollection left, DeploySettingCollection right)
        {
            // Counts must match first; then every left entry having an equal right entry means the
            // sets are the same.
            if (left.Count != right.Count)
            {
                return false;
            }
            foreach (System.Collections.DictionaryEntry entry in left)
            {
                IDeploySetting other = right[(string)entry.Key];
                if (other == null || InlineDeploySettings.ContentDiffers((IDeploySetting)entry.Value, other))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
