/*
 * Brings a target project in line with a source project: first the files on disk, then the
 * in-memory configuration. Synchronize runs five progress steps in a fixed order: file sync,
 * global styles, format targets, the format version, and adapter configurations. File sync
 * compares the source manifest with the copy kept in the target directory. It flows through
 * UpdateFiles, CopyMissingFiles and DeleteExtraFiles into CopyEntry and DeleteEntry, which log
 * each path and return false on error. A failed file sync ends the run before any configuration
 * work.
 */
using System;
using System.Collections.Generic;
using System.Text;
using SyveTia.Common;
using SyveTia.Publish.Core.Resources;

namespace SyveTia.Publish.Core.Project.Synchronization
{
    internal class ProjectSynchronization
    {
        private Project m_Source;
        private Project m_Target;
        /// <summary>
        /// Taken from the target project, so every message of a run goes to the target's user log.
        /// </summary>
        private SyveTia.Common.Logging.Logger m_Logger;
        /// <summary>
        /// Shared by every method; each one opens nested CreateStep scopes on it, sized to the
        /// number of child steps it opens (five in Synchronize, four in SyncDirectories, one per
        /// entry in the list methods).
        /// </summary>
        private SyveTia.Common.Logging.IProgress m_Progress;

        public ProjectSynchronization(Project source, Project target, SyveTia.Common.Logging.IProgress progress)
        {
            m_Source = source;
            m_Target = target;
            m_Logger = target.Logger;
            m_Progress = progress;
        }

        public void Synchronize(ProjectSynchronizationSettings settings)
        {
            using (SyveTia.Common.Logging.IProgressStep steps = m_Progress.CreateStep(5))
            {
                steps.Status = Strings.SynchronizationProject;

                // SyncDirectories returns false when the source manifest file is absent, which
                // would end the run here, so a missing manifest is created first.
                if (!m_Source.ManifestExists)
                    StationeryBuilder.CreateManifest(m_Source.ManifestFile);

                // A false result returns at once, so no configuration is synced and the completion
                // message is not logged.
                using (m_Progress.CreateStep(1))
                    if (!this.SyncDirectories()) return;

                using (m_Progress.CreateStep(1))
                    this.SyncStyles(settings);

                using (m_Progress.CreateStep(1))
                    this.SyncTargets(settings);

                using (m_Progress.CreateStep(1))
                    this.SyncFormats(settings);

                using (m_Progress.CreateStep(1))
                    m_Target.AdapterConfigurations.Sync(m_Source.AdapterConfigurations);
            }

            m_Logger.User.Info(Environment.NewLine);
            m_Logger.User.Info(Strings.SynchronizationComplete);
        }

        /// <summary>
        /// Reconciles format targets in up to three passes: delete targets the source lacks, create
        /// or update targets from the source, then remap target-ID references in settings.
        /// </summary>
        private void SyncTargets(ProjectSynchronizationSettings settings)
        {
            if (!settings.TargetSettings.SynchronizeTargets) return;
            TargetManager thisTm = m_Target.TargetManager;
            TargetManager thatTm = m_Source.TargetManager;
            FormatTargetCollection thisTargets = thisTm.FormatTargets;
            FormatTargetCollection thatTargets = thatTm.FormatTargets;

            //first remove any targets that exist here but not in there.
            if (settings.TargetSettings.Delete)
            {
                // Walks backwards so that, if Delete removes the target from the collection,
                // entries not yet visited keep their indexes.
                for (int count = thisTargets.Count - 1; count >= 0; count--)
                {
                    FormatTarget thisTarget = thisTargets[count];
                    // Matching is by name only here, so a same-named local target of a different
                    // format is kept.
                    FormatTarget thatTarget = thatTargets[thisTarget.Name];
                    if (settings.TargetSettings.Delete && thatTarget == null)
                    {
                        m_Logger.User.Info(Strings.DeletingTargetFormat(thisTarget.Name));
                        thisTarget.Delete();
                    }
                }
            }

            if (settings.TargetSettings.Create || settings.TargetSettings.Update)
            {
                for (int count = 0; count < thatTargets.Count; count++)
                {
                    FormatTarget thatTarget = thatTargets[count];
                    FormatTarget thisTarget = FindTarget(thatTarget, thisTargets);

                    if (settings.TargetSettings.Create)
                    {
                        // FindTarget can return a same-named target of another format, so the
                        // format test sends that case to creation too. Example: source "Web" of
                        // format X against local "Web" of format Y (and no "Web1" of format X)
                        // creates a new target, named "Web1" if that name is free.
                        if (thisTarget == null || (thisTarget != null && !Object.Equals(thatTarget.FormatInfo, thisTarget.FormatInfo)))
                        {
                            //We need to create a target if either a target with the right name doesn't exist, or one
                            //of a different format exists with the same name
                            string name = GetTargetName(thatTarget.Name, thisTm.FormatTargets);
                            m_Logger.User.Info(Strings.CreatingTargetFormat(name));
                            FormatTarget newTarget = thisTm.AddTarget(name, thatTarget.FormatInfo);
                            // The new target is filled using fresh settings objects whose defaults
                            // enable every part, so the user's target and style choices do not
                            // limit it; continue then skips the update block.
                            SyncConfigurations(thatTarget.FormatConfiguration, newTarget.FormatConfiguration, new TargetSynchronizationSettings());
                            this.SyncStyles(thatTarget.FormatConfiguration, newTarget.FormatConfiguration, new StyleSynchronizationSettings());
                            continue;
                        }
                    }

                    if (thisTarget != null && settings.TargetSettings.Update && Object.Equals(thatTarget.FormatInfo, thisTarget.FormatInfo))
                    {
                        //We are here if the target exists on both sides with the same format
                        //and updating was requested, so we need to sync its values.
                        m_Logger.User.Info(Strings.UpdatingTargetFormat(thisTarget.Name));
                        // sourceConfig holds this project's target and targetConfig the source
                        // project's; the calls below take their source argument first, so values
                        // flow from the source project into this one.
                        FormatConfiguration sourceConfig = thisTarget.FormatConfiguration;
                        FormatConfiguration targetConfig = thatTarget.FormatConfiguration;

                        //Synchronize all the conditions, variables, xrefs.
                        SyncConfigurations(targetConfig, sourceConfig, settings.TargetSettings);

                        //Synchronize all the styles
                        this.SyncStyles(targetConfig, sourceConfig, settings.StyleSettings);
                    }
                }

                //Synchronize all the format target IDs
                for (int count = 0; count < thatTargets.Count; count++)
                {
                    // A separate pass after all creations, so a dependency can resolve to a target
                    // that the first loop created later than the target referring to it.
                    FormatTarget thatTarget = thatTargets[count];
                    FormatTarget thisTarget = FindTarget(thatTarget, thisTargets);

                    if (thisTarget != null)
                    {
                        FormatConfiguration sourceConfig = thisTarget.FormatConfiguration;

                        SyncConfigurationTargetIDs(thatTarget.FormatConfiguration, sourceConfig, settings.TargetSettings);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the same-named target, or a numbered one made by GetTargetName, whose format
        /// matches; otherwise the same-named target (or null).
        /// </summary>
        private static FormatTarget FindTarget(FormatTarget thatTarget, FormatTargetCollection targets)
        {
            // Tries Name, Name1, Name2 and so on, stopping at the first name that is missing or
            // has a matching format. Example: with local "Web" of format Y and "Web1" of format X,
            // a source "Web" of format X returns "Web1". Without "Web1" the loop ends at null and
            // the plain "Web" is returned.
            FormatTarget found = targets.GetByName(thatTarget.Name);
            int count = 1;
            while (found != null && !Object.Equals(thatTarget.FormatInfo, found.FormatInfo))
            {
                found = targets.GetByName(thatTarget.Name + count);
                count++;
            }
            return found ?? targets.GetByName(thatTarget.Name);
        }

        /// <summary>
        /// Returns targetName if no target has that name, else the first free name with a numeric
        /// suffix; with "Web" and "Web1" taken it returns "Web2". The builder is cleared each round
        /// so the suffix replaces the last one rather than stacking.
        /// </summary>
        private static string GetTargetName(string targetName, FormatTargetCollection targets)
        {
            StringBuilder name = new StringBuilder(targetName);
            int count = 1;
            while (targets.GetByName(name.ToString()) != null)
            {
                name.Length = 0;
                name.AppendFormat("{0}{1}", targetName, count);
                count++;
            }
            return name.ToString();
        }

        /// <summary>
        /// Copies from sourceConfig into targetConfig, each part behind its own flag. Conditions,
        /// variables and cross-references get their own create/update/delete settings. With
        /// SynchronizeTargets off nothing is copied, whatever the other flags say.
        /// </summary>
        private static void SyncConfigurations(FormatConfiguration sourceConfig, FormatConfiguration targetConfig, TargetSynchronizationSettings settings)
        {
            if (!settings.SynchronizeTargets) return;

            if (settings.SynchronizeConditions)
                targetConfig.Conditions.Sync(sourceConfig.Conditions, settings.ConditionSettings);

            if (settings.SynchronizeVariables)
                targetConfig.Variables.Sync(sourceConfig.Variables, settings.VariableSettings);

            if (settings.SynchronizeCrossReferences)
                targetConfig.XRefFormats.Sync(sourceConfig.XRefFormats, settings.CrossReferenceSettings);

            if (settings.UpdateFormatSettings)
                targetConfig.Settings.SyncPreservingExistingValues(sourceConfig.Settings);
        }

        /// <summary>
        /// The pdf-target-dependency value is a target ID that is only meaningful in its own
        /// project. It is resolved to a target name in the source config's project, then to the
        /// same-named target in the target config's project, whose ID is stored. If either lookup
        /// fails, the setting is removed. Nothing happens unless both configurations already hold
        /// the key.
        /// </summary>
        private static void SyncConfigurationTargetIDs(FormatConfiguration sourceConfig, FormatConfiguration targetConfig, TargetSynchronizationSettings settings)
        {
            if (settings.UpdateFormatSettings)
            {
                string settingKey = "pdf-target-dependency";

                if (sourceConfig.Settings.ContainsKey(settingKey) && targetConfig.Settings.ContainsKey(settingKey))
                {
                    ConfigurationSetting sourceSetting = sourceConfig.Settings[settingKey];
                    ConfigurationSetting targetSetting = targetConfig.Settings[settingKey];

                    TargetID pdfTargetID = new TargetID(sourceSetting.Value);

                    if (sourceConfig.Target.TargetManager.FormatTargets.ContainsKey(pdfTargetID))
                    {
                        string pdfTargetName = sourceConfig.Target.TargetManager.FormatTargets.GetByKey(pdfTargetID).Name;
                        FormatTarget targetPdfTarget = targetConfig.Target.TargetManager.FormatTargets.GetByName(pdfTargetName);

                        if (targetPdfTarget != null)
                        {
                            targetSetting.Value = targetPdfTarget.TargetID.ToString();
                        }
                        else
                        {
                            targetConfig.Settings.Remove(targetSetting);
                        }
                    }
                    else
                    {
                        targetConfig.Settings.Remove(targetSetting);
                    }
                }
            }
        }

        /// <summary>
        /// Runs RuleSynchronization once per RuleType value, skipping any type for which the target
        /// configuration returns no rule collection.
        /// </summary>
        private void SyncStyles(Configuration sourceConfig, Configuration targetConfig, StyleSynchronizationSettings settings)
        {
            if (!settings.SynchronizeStyles) return;

            foreach (RuleType type in Enum.GetValues(typeof(RuleType)))
            {
                RuleCollection targetRules = targetConfig.GetRuleCollection(type);
                if (targetRules != null)
                    RuleSynchronization.Sync(sourceConfig.GetRuleCollection(type), targetRules, settings);
            }
        }

        /// <summary>
        /// Covers only the two global target configurations; per-target styles are synced inside
        /// SyncTargets.
        /// </summary>
        private void SyncStyles(ProjectSynchronizationSettings settings)
        {
            Configuration sourceConfig = m_Source.TargetManager.GlobalTarget.Configuration;
            Configuration targetConfig = m_Target.TargetManager.GlobalTarget.Configuration;

            this.SyncStyles(sourceConfig, targetConfig, settings.StyleSettings);
        }

        private bool SyncDirectories()
        {
            // The target's manifest is the source manifest copied on the last successful sync; it
            // lives in the target directory under the stationery manifest name.
            string myManifest = System.IO.Path.Combine(m_Target.Directory, Project.StationeryManifestFilename);

            if (LongPathIO.FileExists(m_Source.ManifestFile))
            {
                SyveTia.Common.IO.Path.Manifest thatMan = new SyveTia.Common.IO.Path.Manifest();
                thatMan.LoadAsXml(m_Source.ManifestFile);
                SyveTia.Common.IO.Path.Manifest thisMan = new SyveTia.Common.IO.Path.Manifest();
                // Without a target manifest, thisMan stays empty, so every source entry counts as
                // missing and is copied.
                if (LongPathIO.FileExists(myManifest)) thisMan.LoadAsXml(myManifest);

                using (m_Progress.CreateStep(4))
                {
                    using (m_Progress.CreateStep(1))
                        if (!this.UpdateFiles(thatMan, thisMan))
                        {
                            // On any failure the target manifest is deleted, so the next run
                            // compares against an empty manifest and copies everything again.
                            LongPathIO.DeleteFile(myManifest);
                            return false;
                        }

                    using (m_Progress.CreateStep(1))
                        if (!this.CopyMissingFiles(thatMan, thisMan))
                        {
                            LongPathIO.DeleteFile(myManifest);
                            return false;
                        }

                    using (m_Progress.CreateStep(1))
                        if (!this.DeleteExtraFiles(thatMan, thisMan))
                        {
                            LongPathIO.DeleteFile(myManifest);
                            return false;
                        }

                    using (m_Progress.CreateStep(1))
                    {
                        // Runs only after all three file steps succeed, so the copied manifest
                        // describes a completed sync; a read-only flag is cleared first so the
                        // overwrite can proceed.
                        if (LongPathIO.FileExists(myManifest) && FileUtil.IsReadOnly(myManifest)) FileUtil.UnsetReadOnly(myManifest);
                        LongPathIO.CopyFile(m_Source.ManifestFile, myManifest, true);
                    }
                }
                return true;
            }

            return false;
        }

        private void SyncFormats(ProjectSynchronizationSettings settings)
        {
            // The whole step is gated by SynchronizeFormats, and the version copy also by
            // SynchronizeFormatVersions.
            if (!settings.FormatSettings.SynchronizeFormats) return;
            Configuration sourceConfig = m_Source.TargetManager.GlobalTarget.Configuration;
            Configuration targetConfig = m_Target.TargetManager.GlobalTarget.Configuration;

            if (settings.FormatSettings.SynchronizeFormatVersions)
                SyncFormatVersions(sourceConfig, targetConfig, settings);
        }

        /// <summary>
        /// Sets the target project's format version string to the source's when the two differ; the
        /// configurations serve only to reach their projects.
        /// </summary>
        private void SyncFormatVersions(Configuration sourceConfig, Configuration targetConfig, ProjectSynchronizationSettings settings)
        {
            string sourceFormatVersion = sourceConfig.Project.FormatVersion;
            string targetFormatVersion = targetConfig.Project.FormatVersion;

            if (sourceFormatVersion != targetFormatVersion)
            {
                targetConfig.Project.FormatVersion = sourceConfig.Project.FormatVersion;
            }
        }

        /// <summary>
        /// Creates the parent folder of path, not path itself, so a file can then be written there.
        /// </summary>
        private void EnsureDirectoryExists(string path)
        {
            string dir = FileUtil.GetDirectoryName(path);
            if (!LongPathIO.DirectoryExists(dir))
            {
                LongPathIO.CreateDirectory(dir);
            }
        }

        /// <summary>
        /// Copies one entry to the same relative path under the target directory, as one progress
        /// step. A file entry whose source file is missing returns false, which stops the caller's
        /// loop, and copy exceptions are logged and returned as false. A directory entry is only
        /// created; its contents come from their own entries.
        /// </summary>
        private bool CopyEntry(SyveTia.Common.IO.Path.ManifestEntry entry)
        {
            using (m_Progress.CreateStep(1))
            {
                string srcEntryFullPath = this.GetEntryPath(entry, m_Source.Directory);
                string destEntryFullPath = this.GetEntryPath(entry, m_Target.Directory);

                if (entry.IsFile)
                {
                    if (LongPathIO.FileExists(srcEntryFullPath))
                    {
                        m_Logger.User.Info(srcEntryFullPath);
                        EnsureDirectoryExists(destEntryFullPath);
                        // Overwriting a read-only file would fail, so the flag is cleared first.
                        if (LongPathIO.FileExists(destEntryFullPath) && FileUtil.IsReadOnly(destEntryFullPath)) FileUtil.UnsetReadOnly(destEntryFullPath);
                        try
                        {
                            LongPathIO.CopyFile(srcEntryFullPath, destEntryFullPath, true);
                        }
                        catch (Exception ex)
                        {
                            m_Logger.User.Error(ex.Message);
                            return false;
                        }
                    }
                    else return false;
                }
                else
                {
                    m_Logger.User.Info(srcEntryFullPath);
                    LongPathIO.CreateDirectory(destEntryFullPath);
                }
            }

            return true;
        }

        /// <summary>
        /// Chooses file or directory from what exists on disk under the target directory, not from
        /// the entry. A path that exists as neither counts as success, so entries already gone do
        /// not stop the run.
        /// </summary>
        private bool DeleteEntry(SyveTia.Common.IO.Path.ManifestEntry entry)
        {
            using (m_Progress.CreateStep(1))
            {
                string fullpath = this.GetEntryPath(entry, m_Target.Directory);

                //Determine if the path is a directory or a file
                if (LongPathIO.FileExists(fullpath))
                {
                    m_Logger.User.Info(fullpath);
                    FileUtil.UnsetReadOnly(fullpath);
                    try
                    {
                        LongPathIO.DeleteFile(fullpath);
                    }
                    catch (Exception ex)
                    {
                        m_Logger.User.Error(ex.Message);
                        return false;
                    }
                }
                else if (LongPathIO.DirectoryExists(fullpath))
                {
                    m_Logger.User.Info(fullpath);
                    try
                    {
                        FileUtil.DeleteDirectory(fullpath, true, false);
                    }
                    catch (Exception ex)
                    {
                        m_Logger.User.Error(ex.Message);
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Copies each entry that Modified reports between the two manifests, stopping at the first
        /// CopyEntry failure; with no changes it opens no step and returns true.
        /// </summary>
        private bool UpdateFiles(SyveTia.Common.IO.Path.Manifest sourceManifest, SyveTia.Common.IO.Path.Manifest targetManifest)
        {
            SyveTia.Common.IO.Path.Manifest modified = sourceManifest.Modified(targetManifest);
            if (modified.Count > 0)
            {
                using (SyveTia.Common.Logging.IProgressStep step = m_Progress.CreateStep(modified.Count))
                {
                    step.Status = Strings.UpdatingModifiedFiles;
                    m_Logger.User.Info(Strings.UpdatingModifiedFiles);
                    foreach (SyveTia.Common.IO.Path.ManifestEntry entry in modified)
                    {
                        if (!this.CopyEntry(entry))
                        {
                            m_Logger.User.Error(Strings.SyncError);
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        private bool CopyMissingFiles(SyveTia.Common.IO.Path.Manifest sourceManifest, SyveTia.Common.IO.Path.Manifest targetManifest)
        {
            // Difference in this direction yields entries listed in the source manifest but not in
            // the target's.
            SyveTia.Common.IO.Path.Manifest difference = sourceManifest.Difference(targetManifest);
            if (difference.Count > 0)
            {
                using (SyveTia.Common.Logging.IProgressStep steps = m_Progress.CreateStep(difference.Count))
                {
                    steps.Status = Strings.CopyingNewFiles;
                    m_Logger.User.Info(Strings.CopyingNewFiles);
                    foreach (SyveTia.Common.IO.Path.ManifestEntry entry in difference)
                    {
                        if (!this.CopyEntry(entry))
                        {
                            m_Logger.User.Error(Strings.SyncError);
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        private bool DeleteExtraFiles(SyveTia.Common.IO.Path.Manifest sourceManifest, SyveTia.Common.IO.Path.Manifest targetManifest)
        {
            // The reverse direction: entries in the target manifest that the source no longer
            // lists, which are deleted.
            SyveTia.Common.IO.Path.Manifest difference = targetManifest.Difference(sourceManifest);
            if (difference.Count > 0)
            {
                using (SyveTia.Common.Logging.IProgressStep steps = m_Progress.CreateStep(difference.Count))
                {
                    steps.Status = Strings.DeletingStaleFiles;
                    m_Logger.User.Info(Strings.DeletingStaleFiles);
                    foreach (SyveTia.Common.IO.Path.ManifestEntry entry in difference)
                    {
                        if (!this.DeleteEntry(entry))
                        {
                            m_Logger.User.Error(Strings.SyncError);
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        private string GetEntryPath(SyveTia.Common.IO.Path.ManifestEntry entry, string path)
        {
            // By Path.Combine's rules, a rooted entry path would be returned unchanged instead of
            // being placed under the base directory.
            return System.IO.Path.Combine(path, entry.Path);
        }
    }
}
