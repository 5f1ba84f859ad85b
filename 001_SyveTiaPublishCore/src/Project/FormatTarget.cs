/*
 * FormatTarget is a project target tied to one format. It holds the format identity, the output
 * path, the deploy key and scope, and a set of per-target directories under the project and its
 * workspace. Load rebuilds a target from a project XML element, and Serialize writes the same
 * attributes back out. The constructors resolve paths and then call OnTargetNameChanged, which
 * sets the override, log and reports directories; later renames move those directories on disk.
 * Format and EngineTarget are created on first use and cleared by ResetTarget. Generate checks
 * that the format resolves and, if so, hands the work to the engine target between the
 * GenerateStarted and GenerateCompleted events.
 */
using System;
using System.Xml;
using System.Xml.XPath;
using System.Collections.Generic;

using SyveTia.Common;
using SyveTia.Common.Collections;
using SyveTia.Common.Logging;

using SyveTia.Publish.Core.Deployment;
using SyveTia.Publish.Core.Engine;
using SyveTia.Publish.Core.Files;
using SyveTia.Publish.Core.FormatTraitInfo;
using SyveTia.Publish.Core.Project;
using SyveTia.Publish.Core.Project.Documents;
using SyveTia.Publish.Core.Format;
using SyveTia.Publish.Core.Common;
using SyveTia.Publish.Core.Resources;

namespace SyveTia.Publish.Core.Project
{
    public class FormatTarget : Target
    {
        //*************************************************************************
        // Constructor: FormatTarget()
        //*************************************************************************
        private FormatTarget(string targetName, string formatName, string outputPath,
                            FormatType formatType, TargetID targetID, TargetManager manager)
            : base(targetName, targetID, manager)
        {
            // Used only by Load: the stored output path is passed through SetOutputPath, so
            // relative or driveless paths from the project file become absolute.
            mDeploySettingKey = string.Empty;
            mDeployScope = DeployScope.Everything;
            mFormatInfo = new FormatInfo(formatName, formatType);

            // Project comes from the manager passed to the base constructor, so it is available
            // here; the format directory is the project formats directory plus the format name.
            mFormatDirectory = System.IO.Path.Combine(
                this.Project.ProjectFormatsDirectory, mFormatInfo.Name);

            // An empty or missing stored path falls back to DefaultOutputDirectory, which depends
            // on Name already being set by the base constructor.
            SetOutputPath(outputPath);
            mFormatConfig = new FormatConfiguration(this);

            // OnTargetNameChanged recomputes this same path; because the old and new values are
            // equal, its reports-directory move is skipped.
            mReportsDirectoryPath = System.IO.Path.Combine(Project.ReportsDirectory, targetName);

            // The override and log fields are still null here, so this call mainly computes their
            // paths from the current name; the plugin move is skipped because the old name is
            // empty, and any exception from probing a null path is swallowed after the field is
            // assigned.
            OnTargetNameChanged(string.Empty);

            // Created last so the tracker sees a target whose paths are already set.
            m_FilesInfoTracker = new FilesInfoTracker(this);
        }

        //*************************************************************************
        // Constructor: FormatTarget()
        //*************************************************************************
        /// <summary>
        /// This constructor is to be used when creating a new FormatTarget.
        /// This target will not share information about itself with any other target.
        /// </summary>
        public FormatTarget(string targetName, FormatInfo formatInfo, TargetManager manager)
            : base(targetName, new TargetID(Utilities.GenerateStrongID()), manager)
        {
            // Checked before mFormatInfo is used to build the format directory.
            if (formatInfo == null)
                throw new ArgumentNullException("formatInfo", "FormatInfo can not be null");

            mDeploySettingKey = string.Empty;
            mDeployScope = DeployScope.Everything;
            mFormatInfo = formatInfo;

            mFormatDirectory = System.IO.Path.Combine(
                this.Project.ProjectFormatsDirectory, mFormatInfo.Name);

            // A new target gets the default output path directly, without going through
            // SetOutputPath; that path is already absolute.
            mOutputPath = DefaultOutputDirectory;
            mFormatConfig = new FormatConfiguration(this);
            mReportsDirectoryPath = System.IO.Path.Combine(Project.ReportsDirectory, targetName);

            OnTargetNameChanged(string.Empty);

            m_FilesInfoTracker = new FilesInfoTracker(this);
        }

        //*************************************************************************
        // Method: Load()
        //*************************************************************************
        public static FormatTarget Load(XPathNavigator xPathNav, TargetManager targetManager)
        {
            string targetID = string.Empty;
            string formatName = string.Empty;
            string formatTypeStr = string.Empty;
            string outDir = string.Empty;
            string targetName = string.Empty;
            string deploySettingsKey = string.Empty;
            string deployScope = string.Empty;

            targetName = xPathNav.GetAttribute(Xml.ProjectElements.TargetName, string.Empty);
            formatName = xPathNav.GetAttribute(Xml.ProjectElements.FormatName, string.Empty);
            formatTypeStr = xPathNav.GetAttribute(Xml.ProjectElements.FormatType, string.Empty);
            targetID = xPathNav.GetAttribute(Xml.ProjectElements.TargetID, string.Empty);
            deploySettingsKey = xPathNav.GetAttribute(Xml.ProjectElements.DeployKey, string.Empty);
            deployScope = xPathNav.GetAttribute(Xml.ProjectElements.DeployScope, string.Empty);

            // A missing or blank format name, format type or target ID makes the element unusable,
            // so callers must handle a null result.
            if (formatName.Trim().Length == 0 || formatTypeStr.Trim().Length == 0 || targetID.Trim().Length == 0)
                return null;

            // A target saved without a name takes the format name.
            if (targetName.Trim().Length == 0)
                targetName = formatName;

            // Matching ignores case; a value that is not a FormatType member throws from
            // Enum.Parse instead of returning null.
            FormatType formatType = (FormatType)Enum.Parse(
                                        typeof(FormatType), formatTypeStr, true);

            // get the output directory
            XPathNodeIterator iter = xPathNav.SelectChildren(
                Xml.ProjectElements.OutputDirectory, Xml.ProjectElements.Namespace);
            // Only the first OutputDirectory child is read; if there is none, outDir stays empty
            // and the constructor uses the default output directory.
            if (iter.MoveNext())
                outDir = iter.Current.Value;

            // The object initializer runs the property setters after construction, so non-default
            // deploy values can raise property-changed notifications; an empty deploy key matches
            // the initial empty value and raises none.
            return new FormatTarget(targetName, formatName, outDir, formatType, new TargetID(targetID), targetManager)
            {
                DeploySettingKey = deploySettingsKey,
                DeployScope = ParseDeployScope(deployScope)
            };
        }

        /// <summary>
        /// The comparison ignores case, and any other value, including empty, maps to Everything;
        /// this is why Serialize writes no scope attribute for Everything.
        /// </summary>
        private static DeployScope ParseDeployScope(string value)
        {
            if (string.Equals(value, Xml.ProjectElements.DeployScopeGroups, StringComparison.OrdinalIgnoreCase))
                return DeployScope.Groups;
            if (string.Equals(value, Xml.ProjectElements.DeployScopeShell, StringComparison.OrdinalIgnoreCase))
                return DeployScope.Shell;
            return DeployScope.Everything;
        }

        //*************************************************************************
        // Method: Serialize()
        //*************************************************************************
        public void Serialize(XmlWriter writer)
        {
            // The attribute set mirrors what Load reads, so a written target can be loaded again.
            writer.WriteStartElement(Xml.ProjectElements.Format);
            writer.WriteAttributeString(Xml.ProjectElements.TargetName, Name);
            writer.WriteAttributeString(Xml.ProjectElements.FormatName, mFormatInfo.Name);
            writer.WriteAttributeString(Xml.ProjectElements.FormatType, mFormatInfo.Type.ToString());
            writer.WriteAttributeString(Xml.ProjectElements.TargetID, mTargetID.ToString());

            // The key is written only when it is non-empty; Load reads a missing attribute as
            // empty, which gives the same value back.
            if (mDeploySettingKey != null && mDeploySettingKey != string.Empty)
                writer.WriteAttributeString(Xml.ProjectElements.DeployKey, mDeploySettingKey);

            // Everything is the default and is not written.
            if (mDeployScope == DeployScope.Groups)
                writer.WriteAttributeString(Xml.ProjectElements.DeployScope, Xml.ProjectElements.DeployScopeGroups);
            else if (mDeployScope == DeployScope.Shell)
                writer.WriteAttributeString(Xml.ProjectElements.DeployScope, Xml.ProjectElements.DeployScopeShell);

            writer.WriteStartElement(Xml.ProjectElements.OutputDirectory);
            // The path is stored relative to the project directory; Load resolves it back to an
            // absolute path through SetOutputPath.
            writer.WriteString(RelativeOutputPath);
            writer.WriteEndElement();

            writer.WriteEndElement();
        }

        //*************************************************************************
        // Method: ResetTarget()
        //*************************************************************************
        public void ResetTarget()
        {
            // Only want to remove objects instantiated from the project.
            mFormat = null;
            // The next access to Format or EngineTarget builds a new instance through their lazy
            // getters.
            mEngineTarget = null;
        }

        internal void SetFormatCollection(FormatTargetCollection collection)
        {
            // CollectTargetDependencies looks up dependent targets here; while this is null, it
            // collects nothing.
            mTargetCollection = collection;
        }

        public void Delete()
        {
            // Any exception ends the remaining deletions silently. Unregistering and the Deleted
            // event below still happen, and the output directory is never removed here.
            try
            {
                if (LongPathIO.DirectoryExists(mReportsDirectoryPath))
                    FileUtil.DeleteDirectory(mReportsDirectoryPath, true, false);

                if (LongPathIO.DirectoryExists(DataDirectory))
                    FileUtil.DeleteDirectory(DataDirectory, true, false);

                if (LongPathIO.DirectoryExists(mLogDirectory))
                    FileUtil.DeleteDirectory(mLogDirectory, true, false);

                if (LongPathIO.DirectoryExists(TargetPluginsDirectory))
                    FileUtil.DeleteDirectory(TargetPluginsDirectory, true, false);
                
                if (LongPathIO.DirectoryExists(TargetExpandedPluginsDirectory))
                    FileUtil.DeleteDirectory(TargetExpandedPluginsDirectory, true, false);
            }
            catch (Exception)
            {

            }

            // This runs after the on-disk cleanup, whether or not that cleanup succeeded.
            mTargetManager.RemoveTarget(mTargetID);

            if (m_FormatDeleted != null)
                m_FormatDeleted(this, new FormatTargetEventArgs(this));
        }

        //*************************************************************************
        // Method: SetOutputPath()
        //*************************************************************************
        private void SetOutputPath(string outputPath)
        {
            // Null or empty gives the default. A rooted path with no drive borrows the project's
            // drive: "\Builds\Web" with project "D:\Proj" becomes "D:" + "\Builds\Web" =
            // "D:\Builds\Web". Any other absolute path is kept as it is.
            if (outputPath != null && outputPath != string.Empty)
            {
                // Relative paths are joined to the project directory and then canonicalized, e.g.
                // "Output\Web" with project "C:\Proj" becomes "C:\Proj\Output\Web".
                if (FileUtil.IsRelative(outputPath))
                {
                    string tmp = System.IO.Path.Combine(this.Project.Directory, outputPath);
                    mOutputPath = FileUtil.Canonicalize(tmp);
                }
                else
                {
                    // if rooted and driveless...
                    if (System.IO.Path.IsPathRooted(outputPath) &&
                        System.IO.Path.GetPathRoot(outputPath) ==
                            System.IO.Path.DirectorySeparatorChar.ToString())
                    {
                        // add project drive
                        mOutputPath = System.IO.Path.GetPathRoot(Project.Directory).TrimEnd(
                                        System.IO.Path.DirectorySeparatorChar) + outputPath;
                    }
                    else
                        mOutputPath = outputPath;
                }
            }
            else
                mOutputPath = DefaultOutputDirectory;
        }

        //*************************************************************************
        // Method: CollectTargetDependencies()
        //*************************************************************************
        public void CollectTargetDependencies(List<FormatTarget> targetDependencies, bool recurse)
        {
            // Only the exact lowercase string "false" turns collection off; a missing setting, or
            // any other value, lets it run.
            string rule = GetActiveFormatSetting("connect-groups-generate");
            if (rule == "false")
                return;

            if (mTargetCollection != null)
            {
                foreach (ConfigurationSetting configSetting in Configuration.Settings)
                {
                    // Each setting whose key ends with the dependency suffix holds a target ID as
                    // its value.
                    if (configSetting.Key.EndsWith(TARGET_DEPENDENCY_SUFFIX))
                    {
                        TargetID dependentTargetID = new TargetID(configSetting.Value);

                        // IDs that name no target in the collection are skipped.
                        if (mTargetCollection.ContainsKey(dependentTargetID))
                        {
                            FormatTarget dependentTarget =
                                        mTargetCollection[dependentTargetID];

                            // This check prevents duplicates and also ends cycles: if A depends on
                            // B and B on A, A adds B, B adds A, and the second visit to A finds B
                            // already listed and stops. The list can therefore end up containing
                            // the starting target.
                            if (!targetDependencies.Contains(dependentTarget))
                            {
                                targetDependencies.Add(dependentTarget);

                                // Without recurse, only direct dependencies are added.
                                if (recurse)
                                    dependentTarget.CollectTargetDependencies(
                                                    targetDependencies, recurse);
                            }
                        }
                    }
                }
            }
        }

        internal void Generate(IProgress progress, INodeCollection documents,
                               IFormatTaskList taskList)
        {
            // Report generation is included by default.
            Generate(progress, documents, taskList, false);
        }

        internal void Generate(IProgress progress, INodeCollection documents,
                               IFormatTaskList taskList, bool skipReports)
        {
            // Reading Format triggers lazy creation through the factory. A null result means the
            // format could not be created, so an error is logged and no generate events are
            // raised.
            if (Format == null)
            {
                string errorText;
                // For application formats, the installed formats path is checked so that a missing
                // format library is reported differently from a single missing format.
                if (mFormatInfo.Type == FormatType.Application)
                {
                    string path = PublisherApplication.Application.DefaultApplicationFormatsPath;
                    if (string.IsNullOrEmpty(path) || !LongPathIO.DirectoryExists(path))
                    {
                        errorText = ErrorStrings.FormatLibraryNotInstalledFormat(mFormatInfo.Name, path);
                    }
                    else
                    {
                        errorText = ErrorStrings.ApplicationFormatNotFoundFormat(mFormatInfo.Name);
                    }
                }
                else
                {
                    errorText = ErrorStrings.UserFormatNotFoundFormat(mFormatInfo.Name);
                }

                this.Project.Logger.User.Error(errorText);
                return;
            }

            // GenerateCompleted is raised in the finally block, so it follows every
            // GenerateStarted, even when the engine or a start handler throws.
            try
            {
                OnGenerateStarted();
                EngineTarget.Generate(progress, documents, taskList, skipReports);
            }
            finally
            {
                OnGenerateCompleted();
            }
        }

        private void OnGenerateStarted()
        {
            if (GenerateStarted != null)
                GenerateStarted(this, EventArgs.Empty);
        }

        private void OnGenerateCompleted()
        {
            if (GenerateCompleted != null)
                GenerateCompleted(this, EventArgs.Empty);
        }

        public void DeleteGeneratedFiles(IProgress progress)
        {
            // Goes through the lazy EngineTarget property, so it works even if nothing has been
            // generated yet.
            EngineTarget.DeleteGeneratedFiles(progress);
        }

        protected override void OnTargetNameChanged(string oldName)
        {
            string targetName = Name;
            string dir;

            // Move the target override directory
            try
            {
                // Each section follows the same pattern: keep the old path, assign the new path
                // built from the current name, then move any existing directory. The field is
                // updated even if the move throws, because failures are swallowed.
                dir = mTargetOverrideDirectory;
                mTargetOverrideDirectory = System.IO.Path.Combine(
                    Project.ProjectTargetsDirectory, targetName);

                if (LongPathIO.DirectoryExists(dir))
                    LongPathIO.MoveDirectory(dir, mTargetOverrideDirectory);

                // The plugins directory is derived from Name, so its old location is rebuilt by
                // putting the old name in the last path segment.
                if (!String.IsNullOrEmpty(oldName))
                {
                    dir = System.IO.Path.Combine(FileUtil.GetDirectoryName(TargetPluginsDirectory), oldName);
                    if (LongPathIO.DirectoryExists(dir))
                        LongPathIO.MoveDirectory(dir, TargetPluginsDirectory);
                }
            }
            catch { }

            // Move the log directory
            try
            {
                dir = mLogDirectory;
                mLogDirectory = System.IO.Path.Combine(Project.LogsDirectory, targetName);

                if (LongPathIO.DirectoryExists(dir))
                    LongPathIO.MoveDirectory(dir, mLogDirectory);
            }
            catch { }

            // Move the reports directory
            try
            {
                dir = mReportsDirectoryPath;
                mReportsDirectoryPath = System.IO.Path.Combine(Project.ReportsDirectory, targetName);

                // When called from the constructor, the old and new reports paths are equal, and
                // this comparison avoids moving a directory onto itself.
                if (dir != mReportsDirectoryPath && LongPathIO.DirectoryExists(dir))
                    LongPathIO.MoveDirectory(dir, mReportsDirectoryPath);
            }
            catch { }

            // Move the output directory
            if (mOutputPath != null && mOutputPath != String.Empty &&
                !String.IsNullOrEmpty(FileUtil.GetDirectoryName(mOutputPath)))
            {
                string newPath = System.IO.Path.Combine(
                    FileUtil.GetDirectoryName(mOutputPath), targetName);

                // The output path is renamed only when its last segment matches the old name,
                // ignoring case. For example, "C:\Proj\Output\Web" renamed to "Mobile" becomes
                // "C:\Proj\Output\Mobile", while a custom path such as "D:\Builds\Release" is left
                // alone.
                if (String.Compare(System.IO.Path.GetFileName(mOutputPath), oldName, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // Try to move the directory on disk
                    try
                    {
                        if (LongPathIO.DirectoryExists(mOutputPath))
                            LongPathIO.MoveDirectory(mOutputPath, newPath);
                    }
                    catch { }

                    // The path is updated even if the move on disk failed. Calling SetOutputPath
                    // directly raises no OutputDirectory property-changed notification.
                    SetOutputPath(newPath);
                }
            }
        }

        public string GetEntryPoint()
        {
            return this.mEngineTarget.GetEntryPoint();
        }

        /// <summary>
        /// Returns null when the format cannot be created or the configuration has no entry for the
        /// name; Format is read first, which may trigger its creation.
        /// </summary>
        public string GetFormatSetting(string name)
        {
            string value = null;
            if (this.Format != null)
                if (this.FormatConfiguration.Settings.ContainsKey(name))
                    value = this.FormatConfiguration.Settings[name].Value;
            return value;
        }

        /// <summary>
        /// Reads the format's trait defaults through EngineTarget, which creates the engine target
        /// if needed; returns null for an unknown setting.
        /// </summary>
        public string GetDefaultFormatSetting(string name)
        {
            String defaultValue = null;
            if (this.FormatTraitInfo.Settings.Contains(name))
                defaultValue = this.FormatTraitInfo.Settings[name].DefaultValue;
            return defaultValue;
        }

        /// <summary>
        /// A configured value wins, including an empty string; otherwise the trait default is used;
        /// otherwise the result is null. For example, with no configured "connect-groups-generate"
        /// and a default of "false", the result is "false".
        /// </summary>
        public string GetActiveFormatSetting(string name)
        {
            String value = null;
            String tempValue = GetFormatSetting(name);
            if (tempValue != null)
                value = tempValue;
            else
            {
                tempValue = GetDefaultFormatSetting(name);
                if (tempValue != null)
                    value = tempValue;
            }

            return value;

        }
        public FormatInfo FormatInfo { get { return mFormatInfo; } }

        /// <summary>
        /// If the factory returns null, nothing is cached, and the factory is asked again on the
        /// next access.
        /// </summary>
        public IFormat Format
        {
            get
            {
                if (mFormat == null)
                {
                    mFormat = mTargetManager.FormatFactory.Create(mFormatInfo);
                }
                return mFormat;
            }
        }

        public string DeploySettingKey
        {
            get { return mDeploySettingKey; }
            set
            {
                // A null value is ignored, and a notification is raised only when the key actually
                // changes.
                if (value != null && value != mDeploySettingKey)
                {
                    mDeploySettingKey = value;
                    NotifyPropertyChanged(TargetPropertyID.DeployKey);
                }
            }
        }

        public DeployScope DeployScope
        {
            get { return mDeployScope; }
            set
            {
                // Notification is raised only on an actual change, so setting the current scope is
                // silent.
                if (value != mDeployScope)
                {
                    mDeployScope = value;
                    NotifyPropertyChanged(TargetPropertyID.DeployScope);
                }
            }
        }

        //*********************************************************************
        // Property: Project
        //*********************************************************************
        public Project Project { get { return mTargetManager.Project; } }

        //*************************************************************************
        // Property: Configuration
        //*************************************************************************
        public override Configuration Configuration { get { return mFormatConfig; } }

        /// <summary>
        /// Returns the same object as Configuration, typed as FormatConfiguration for callers that
        /// need format-specific members.
        /// </summary>
        public FormatConfiguration FormatConfiguration { get { return mFormatConfig; } }

        //*************************************************************************
        // Property: DocumentConfigurations
        //*************************************************************************
        public DocumentConfigurationCollection DocumentConfigurations
        {
            get { return mFormatConfig.DocumentConfigurations; }
        }
        
        //*************************************************************************
        // Property: TargetCollection
        //*************************************************************************
        public FormatTargetCollection TargetCollection { get { return mTargetCollection; } }

        //*********************************************************************
        // Property: ProjectFormatDirectory
        //*********************************************************************
        public string ProjectFormatDirectory { get { return mFormatDirectory; } }

        //*********************************************************************
        // Property: ProjectTargetOverrideDirectory
        //*********************************************************************
        public string ProjectTargetOverrideDirectory { get { return mTargetOverrideDirectory; } }

        //*********************************************************************
        // Property: ProjectTargetLogDirectory
        //*********************************************************************
        public string ProjectTargetLogDirectory { get { return mLogDirectory; } }

        //*********************************************************************
        // Property: ReportsDirectoryPath
        //*********************************************************************
        public string ReportsDirectoryPath { get { return mReportsDirectoryPath; } }

        //*********************************************************************
        // Property: DataDirectory
        //*********************************************************************
        public string DataDirectory
        {
            get
            {
                // Keyed by target ID rather than name, so renaming a target does not move its data
                // directory; OnTargetNameChanged leaves it alone.
                return System.IO.Path.Combine(Project.DataDirectory, mTargetID.ToString()); 
            }
        }

        //*********************************************************************
        // Property: FormatPluginsDirectory
        //*********************************************************************
        public string FormatPluginsDirectory
        {
            get
            {
                // Project directory, then the plugins folder, then the formats folder, then the
                // format name.
                return System.IO.Path.Combine(System.IO.Path.Combine(
                        System.IO.Path.Combine(Project.Directory,
                        Globals.PluginsFolderName), Globals.FormatsFolderName),
                        FormatInfo.Name);
            }
        }

        //*********************************************************************
        // Property: TargetPluginsDirectory
        //*********************************************************************
        public string TargetPluginsDirectory
        {
            get
            {
                // Keyed by the target name, which is why OnTargetNameChanged moves this directory
                // on rename.
                return System.IO.Path.Combine(System.IO.Path.Combine(
                    System.IO.Path.Combine(Project.Directory,
                    Globals.PluginsFolderName), Globals.TargetsFolderName),
                    Name);
            }
        }

        //*********************************************************************
        // Property: FormatExpandedPluginsDirectory
        //*********************************************************************
        public string FormatExpandedPluginsDirectory
        {
            get
            {
                // Same layout as FormatPluginsDirectory, but rooted at the project workspace
                // directory.
                return System.IO.Path.Combine(System.IO.Path.Combine(
                        System.IO.Path.Combine(Project.WorkspaceDirectory,
                        Globals.PluginsFolderName), Globals.FormatsFolderName),
                        FormatInfo.Name);
            }
        }

        //*********************************************************************
        // Property: TargetExpandedPluginsDirectory
        //*********************************************************************
        public string TargetExpandedPluginsDirectory
        {
            get
            {
                // Keyed by target ID, so it keeps its path across renames.
                return System.IO.Path.Combine(System.IO.Path.Combine(
                    System.IO.Path.Combine(Project.WorkspaceDirectory,
                    Globals.PluginsFolderName), Globals.TargetsFolderName),
                    TargetID.ToString());
            }
        }

        internal string FilesInfoPath
        {
            // Lives inside DataDirectory, so it is removed when Delete removes the data directory.
            get { return System.IO.Path.Combine(DataDirectory, "files.info"); }
        }

        public FilesInfoSearcher FilesInfoSearcher
        {
            get { return m_FilesInfoTracker.GetSearcher(); }
        }

        public FormatTraitInfo.FormatTraitInfo FormatTraitInfo
        {
            // Reading this creates the engine target if none exists.
            get { return EngineTarget.FormatTraitInfo; }
        }

        internal string RelativeOutputPath
        {
            get
            {
                // Gives mOutputPath relative to the project directory, both treated as
                // directories; Serialize stores this form.
                return FileUtil.RelativePath(Project.Directory, System.IO.FileAttributes.Directory,
                    mOutputPath, System.IO.FileAttributes.Directory);
            }
        }

        public string OutputPath
        {
            get { return mOutputPath; }
            set
            {
                // The comparison is against the stored absolute path. For example, setting
                // "Output\Web" when the stored path is "C:\Proj\Output\Web" counts as a change,
                // resolves to the same path and still raises a notification.
                if (value != mOutputPath)
                {
                    SetOutputPath(value);
                    NotifyPropertyChanged(TargetPropertyID.OutputDirectory);
                }
            }
        }

        public string DefaultOutputDirectory
        {
            get
            {
                // Project directory, then the output folder, then the target name; this is the
                // layout the output-path rename in OnTargetNameChanged recognizes.
                return System.IO.Path.Combine(
                    System.IO.Path.Combine(Project.Directory, Globals.OutputFolderName), Name);
            }
        }

        public EngineTargetFormat EngineTarget
        {
            get
            {
                if (mEngineTarget == null)
                {
                    // Created on first use, and dropped again by ResetTarget.
                    mEngineTarget = new EngineTargetFormat(this);
                }
                return mEngineTarget;
            }
        }

        private FormatInfo mFormatInfo;
        /// <summary>
        /// Created lazily by the Format getter and cleared by ResetTarget.
        /// </summary>
        private IFormat mFormat;
        private FormatConfiguration mFormatConfig;
        /// <summary>
        /// Assigned through SetFormatCollection and used to resolve dependency target IDs.
        /// </summary>
        private FormatTargetCollection mTargetCollection;
        /// <summary>
        /// Always kept absolute by SetOutputPath or the default directory.
        /// </summary>
        private string mOutputPath;
        private EngineTargetFormat mEngineTarget;
        private string mDeploySettingKey;
        private DeployScope mDeployScope;
        private string mFormatDirectory;
        /// <summary>
        /// Null until the first OnTargetNameChanged call, which the constructors make.
        /// </summary>
        private string mTargetOverrideDirectory;
        private string mLogDirectory;
        private string mReportsDirectoryPath;
        public static readonly string TARGET_DEPENDENCY_RULE = "target-dependency-rule";
        /// <summary>
        /// Suffix that marks a configuration setting whose value is the ID of a dependent target.
        /// </summary>
        public static readonly string TARGET_DEPENDENCY_SUFFIX = "-target-dependency";

        /// <summary>
        /// Created in both constructors after the paths are set; it supplies the files-info
        /// searcher.
        /// </summary>
        private FilesInfoTracker m_FilesInfoTracker;

        //***********************************************************************
        //  Event: Deleted Event
        //***********************************************************************
        /// <summary>
        /// Notifies listeners that the target has been deleted.
        /// </summary>
        public event FormatTargetEventHandler Deleted
        {
            add { m_FormatDeleted += value; }
            remove { m_FormatDeleted -= value; }
        }
        /// <summary>
        /// Backing delegate for the public Deleted event; Delete invokes it after the target has
        /// been removed from the manager.
        /// </summary>
        private event FormatTargetEventHandler m_FormatDeleted = null;

        /// <summary>
        /// Raised by Generate around the engine run, and only when the format could be created.
        /// </summary>
        internal event EventHandler GenerateStarted;
        internal event EventHandler GenerateCompleted;
    }
}
