using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

using SyveTia.Common;
using SyveTia.Common.Logging;
using SyveTia.Common.Util;
using SyveTia.Common.Xml;
using SyveTia.Common.Xml.Resolver;
using SyveTia.Publish.Core.FormatTraitInfo;
using SyveTia.Publish.Core.Files;
using SyveTia.Publish.Core.Format;
using SyveTia.Publish.Core.Project.Documents;
using SyveTia.Publish.Core.Project;
using SyveTia.Publish.Core.Resources;
using SyveTia.Tools;
using Group = SyveTia.Publish.Core.Project.Documents.Group;

namespace SyveTia.Publish.Core.Engine
{
    /// <summary>
    /// An Engine Target Format instance is used to generate the contents of a format target
    /// </summary>
    public class EngineTargetFormat : IEngineTarget
    {
        #region Interface
        /// <summary>
        /// The mappers form a chain: the format's own mapper, then format plugins, then target
        /// plugins, then the mapper the transform manager uses. A lookup can fall through the chain
        /// to the format's mapper, so the plugin mappers must exist before UpdatePlugins fills
        /// them.
        /// </summary>
        internal EngineTargetFormat(FormatTarget formatTarget)
        {
            IUriMapper base_uri_mapper;
            if (formatTarget.Format != null)
            {
                base_uri_mapper = formatTarget.Format.UriMapper;
            }
            else
            {
                // Without a format, the chain ends in a mapper with no parent.
                base_uri_mapper = new UriSchemeMapper(null);
            }

            this.mFormatPluginsUriMapper = new UriSchemeMapper(base_uri_mapper);
            this.mTargetPluginsUriMapper = new UriSchemeMapper(this.mFormatPluginsUriMapper);
            UriSchemeMapper uri_scheme_mapper = new UriSchemeMapper(this.mTargetPluginsUriMapper);

            this.mFormatTarget = formatTarget;
            this.mTransformManager = new TransformManager(uri_scheme_mapper);
            this.mFormatTraitInfo = null;

            // UpdatePlugins reads this.Project through mFormatTarget, so mFormatTarget must be
            // assigned above this call.
            this.UpdatePlugins();
            // The project schemes and the override directory are registered on the outermost
            // mapper. Plugin directories sit on the inner mappers.
            this.RegisterSingletonSchemeBaseUris(uri_scheme_mapper);
            this.RegisterSchemeBaseUris(uri_scheme_mapper, this.ProjectTargetOverrideDirectoryPath);
        }

        /// <summary>
        /// A synchronization object for the engine
        /// </summary>
        public object SyncRoot
        {
            get { return this.mSyncRoot; }
        }

        /// <summary>
        /// The transform mananger for this instance of the engine
        /// </summary>
        public ITransformManager TransformManager
        {
            get { return this.mTransformManager; }
        }

        /// <summary>
        /// The format trait information for the format associated with this instance of the engine
        /// </summary>
        public FormatTraitInfo.FormatTraitInfo FormatTraitInfo
        {
            // The first read creates the object and then loads it. UpdateFormatTraitInfo does
            // nothing while the field is null, so the order matters.
            get
            {
                if (this.mFormatTraitInfo == null)
                {
                    this.mFormatTraitInfo = new FormatTraitInfo.FormatTraitInfo();
                    UpdateFormatTraitInfo();
                }
                return this.mFormatTraitInfo;
            }
        }

        /// <summary>
        /// The Project instance associated with this instance of the engine
        /// </summary>
        public Project.Project Project
        {
            get { return this.mFormatTarget.TargetManager.Project; }
        }

        /// <summary>
        /// The Format instance associated with this instance of the engine
        /// </summary>
        public IFormat Format
        {
            get { return this.mFormatTarget.Format; }
        }

        /// <summary>
        /// The Format Target instance being built my this instance of the engine
        /// </summary>
        public FormatTarget FormatTarget
        {
            get { return this.mFormatTarget; }
        }

        /// <summary>
        /// The fully qualified path to the file information file for this instance of the engine
        /// </summary>
        public string FilesInfoPath
        {
            get { return this.mFormatTarget.FilesInfoPath; }
        }

        /// <summary>
        /// The fully qualified path to the project files directory for this instance of the engine
        /// </summary>
        public string ProjectFilesDirectoryPath
        {
            get { return this.mFormatTarget.TargetManager.Project.UserFilesDirectory; }
        }

        /// <summary>
        /// The fully qualified path to the project format directory for this instance of the engine
        /// </summary>
        public string ProjectFormatDirectoryPath
        {
            get { return this.mFormatTarget.ProjectFormatDirectory; }
        }

        /// <summary>
        /// The fully qualified path to the project target override directory for this instance of the engine
        /// </summary>
        public string ProjectTargetOverrideDirectoryPath
        {
            get { return this.mFormatTarget.ProjectTargetOverrideDirectory; }
        }

        /// <summary>
        /// The fully qualified path to the project target data directory for this instance of the engine
        /// </summary>
        public string ProjectTargetLogDirectoryPath
        {
            get { return this.mFormatTarget.ProjectTargetLogDirectory; }
        }

        /// <summary>
        /// The fully qualified path to the target output directory for this instance of the engine
        /// </summary>
        public string OutputDirectoryPath
        {
            get { return this.mFormatTarget.OutputPath; }
        }

        /// <summary>
        /// The fully qualified path to the target reports directory for this instance of the engine
        /// </summary>
        public string ReportsDirectoryPath
        {
            get { return this.mFormatTarget.ReportsDirectoryPath; }
        }

        /// <summary>
        /// The fully qualified path to the target data directory for this instance of the engine
        /// </summary>
        public string DataDirectoryPath
        {
            get { return this.mFormatTarget.DataDirectory; }
        }

        /// <summary>
        /// The configuration name for this instance of the engine
        /// </summary>
        public string ConfigurationName
        {
            get { return this.mFormatTarget.Name; }
        }

        /// <summary>
        /// The configuration ID for this instance of the engine
        /// </summary>
        public string ConfigurationID
        {
            get { return this.mFormatTarget.Configuration.ID; }
        }

        /// <summary>
        /// The configuration change ID for this instance of the engine
        /// </summary>
        public string ConfigurationChangeID
        {
            get { return this.mFormatTarget.Configuration.ChangeID; }
        }

        /// <summary>
        /// The configuration variables for this instance of the engine
        /// </summary>
        public Hashtable ConfigurationVariables
        {
            // A new table is built on every read. Variables that take their value from the
            // document are left out. A repeated name would make Hashtable.Add throw.
            get
            {
                Hashtable variables = new Hashtable();
                foreach (Variable variable in this.mFormatTarget.Configuration.Variables)
                {
                    if (variable.UseDocumentValue == false)
                    {
                        variables.Add(variable.Name, variable.Value);
                    }
                }
                return variables;
            }
        }

        /// <summary>
        /// The configuration conditions for this instance of the engine
        /// </summary>
        public Hashtable ConfigurationConditions
        {
            get
            {
                Hashtable conditions = new Hashtable();
                foreach (Condition condition in this.mFormatTarget.Configuration.Conditions)
                {
                    if (condition.UseDocumentValue == false)
                    {
                        conditions.Add(condition.Name, condition.Value);
                    }
                }
                return conditions;
            }
        }

        /// <summary>
        /// The table holds either the single key "UseClassicConditions" or the configuration
        /// expression keyed to false. It is empty when the expression comes from the document.
        /// </summary>
        public Hashtable ConfigurationConditionExpressions
        {
            get
            {
                Hashtable expressions = new Hashtable();
                if (this.mFormatTarget.Configuration.Conditions.UseClassicConditions)
                {
                    expressions.Add("UseClassicConditions", true);
                }
                else
                {
                    if (this.mFormatTarget.Configuration.Conditions.UseDocumentExpression == false)
                    {
                        expressions.Add(this.mFormatTarget.Configuration.Conditions.Expression, this.mFormatTarget.Configuration.Conditions.UseDocumentExpression);
                    }
                }
                return expressions;
            }
        }

        /// <summary>
        /// Register URI's so the engine can retrieve contents from the project scheme - wwprojfile:\
        /// </summary>
        private void RegisterSingletonSchemeBaseUris(UriSchemeMapper uriMapper)
        {
            List<Uri> list = new List<Uri>();

            // The base URI points at a file placeholder inside the directory, so relative scheme
            // paths resolve against that directory rather than its parent.
            list.Add(new Uri(PathWithCaching.Combine(this.Project.UserFilesDirectory, "dummy.component")));
            uriMapper.RegisterSchemeBaseUris("wwprojfile", list);

            list = new List<Uri>();
            list.Add(new Uri(PathWithCaching.Combine(this.mFormatTarget.OutputPath,  "dummy.component"))); 
            uriMapper.RegisterSchemeBaseUris("wwprojoutput", list);

            list = new List<Uri>();
            list.Add(new Uri(PathWithCaching.Combine(this.mFormatTarget.DataDirectory, "dummy.component")));
            uriMapper.RegisterSchemeBaseUris("wwprojdata", list);
        }

        /// <summary>
        /// Update the uri's for the format resolver scheme mappings
        /// </summary>
        /// <remarks>
        /// The engine needs two resolvers - one for the format pipelines, and one for the individual targets.
        /// The target resolvers are chained to the two format resolvers starting in this class (and
        /// format specific schemes can be mapped into multiple shared schemes). The project resolver and the
        /// internal format specific schemes are added to the target xml resolvers.
        /// 
        /// The values that we need to fill in are in the target list.
        /// </remarks>
        private void RegisterSchemeBaseUris(UriSchemeMapper uriMapper, params string[] reference_directory_paths)
        {
            List<Uri> list;

            list = new List<Uri>();
            // Each directory adds one base URI per scheme, in the order given. With two plugin
            // directories, "wwtransform" gets two bases, one under each directory's shared
            // transforms folder.
            foreach (string path in reference_directory_paths)
            {
                list.Add(new Uri(PathWithCaching.Combine(path, "dummy.component")));
            }
            uriMapper.RegisterSchemeBaseUris("wwformat", list);

            list = new List<Uri>();
            foreach (string path in reference_directory_paths)
            {
                list.Add(new Uri(PathWithCaching.Combine(path, PathWithCaching.Combine(FormatLibraryInfo.SharedTransformsDirectoryName, "dummy.component"))));
            }
            uriMapper.RegisterSchemeBaseUris("wwtransform", list);

            list = new List<Uri>();
            foreach (string path in reference_directory_paths)
            {
                list.Add(new Uri(PathWithCaching.Combine(path, PathWithCaching.Combine(FormatLibraryInfo.HelpersDirectoryName, "dummy.component"))));
            }
            uriMapper.RegisterSchemeBaseUris("wwhelper", list);

            list = new List<Uri>();
            foreach (string path in reference_directory_paths)
            {
                list.Add(new Uri(PathWithCaching.Combine(path, PathWithCaching.Combine(ToolFactory.AdaptersDirectoryName, "dummy.component"))));
            }
            uriMapper.RegisterSchemeBaseUris("wwadapter", list);
        }

        private void UnregisterSchemeBaseUris(UriSchemeMapper uriMapper)
        {
            uriMapper.UnregisterSchemeBaseUris("wwformat");
            uriMapper.UnregisterSchemeBaseUris("wwtransform");
            uriMapper.UnregisterSchemeBaseUris("wwhelper");
            uriMapper.UnregisterSchemeBaseUris("wwadapter");
        }

        private void UpdatePluginSchemeBaseUris(UriSchemeMapper uri_scheme_mapper, string expanded_plugins_directory_path)
        {
            // Old bases are removed first, so removed plugins stop resolving. When the directory
            // is missing, the schemes end up registered with empty lists.
            this.UnregisterSchemeBaseUris(uri_scheme_mapper);

            List<string> reference_directory_paths = new List<string>();
            if (LongPathIO.DirectoryExists(expanded_plugins_directory_path))
            {
                DirectoryInfo expanded_plugins_directory = new DirectoryInfo(expanded_plugins_directory_path);
                foreach (DirectoryInfo expanded_plugin_directory in expanded_plugins_directory.GetDirectories())
                {
                    reference_directory_paths.Add(expanded_plugin_directory.FullName);
                }
            }

            this.RegisterSchemeBaseUris(uri_scheme_mapper, reference_directory_paths.ToArray());
        }

        /// <summary>
        /// Update the engines knowledge of the available plugins
        /// </summary>
        /// <remarks>
        /// This method is called when the engine is created and also by the GUI at any time that the user may
        /// have changed the installed plugins (since the engine is already created at that point). The method
        /// scan and synchronizes the contents of the plugins directory into the expanded_plugins directory.
        /// At that point it then resets the uri mapper to include the new plugins (if any plugins have been
        /// installed, updated, or removed) and then resets the TransformAnalyzer file to include all new and
        /// changed information for all plugins (if any plugins have been installed, updated, or removed).
        /// </remarks>
        public void UpdatePlugins()
        {
            bool update_uri_mapper = false;
            // When the project is on the current format version, the runtime version is audited
            // instead.
            string version = this.Project.FormatVersion;
            if (String.Compare(version, SyveTia.Publish.Core.Project.Project.
                FormatVersionValueCurrent, StringComparison.Ordinal) == 0)
            {
                version = this.Project.RuntimeVersion;
            }

            bool unused;
            List<SyveTia.Publish.Core.Project.Plugin> plugins =
                SyveTia.Publish.Core.Project.Plugins.Scan(this.mFormatTarget.FormatPluginsDirectory);

            // only engine versions which match the app will mean plugins are copied to the right version directory
            if (PublisherApplication.Application.ID == 10 ||
                PublisherApplication.Application.ID == 20)
            {
                SyveTia.Publish.Core.Project.Plugins.AuditVersion(plugins, version);
            }

            SyveTia.Publish.Core.Project.Plugins.Sync(plugins,
                this.mFormatTarget.FormatExpandedPluginsDirectory, out unused);

            // Remapping happens when plugins exist but the mapper has never been filled, or when
            // Sync reports a change through its out flag.
            if (plugins.Count > 0 && this.mFormatPluginsUriMapper.Empty)
            {
                update_uri_mapper = true;
            }
            else if (unused)
            {
                update_uri_mapper = true;
            }

            plugins =
                SyveTia.Publish.Core.Project.Plugins.Scan(this.mFormatTarget.TargetPluginsDirectory);

            // only engine versions which match the app will mean plugins are copied to the right version directory
            if (PublisherApplication.Application.ID == 10 ||
                PublisherApplication.Application.ID == 20)
            {
                SyveTia.Publish.Core.Project.Plugins.AuditVersion(plugins, version);
            }

            SyveTia.Publish.Core.Project.Plugins.Sync(plugins,
                this.mFormatTarget.TargetExpandedPluginsDirectory, out unused);

            if (plugins.Count > 0 && this.mTargetPluginsUriMapper.Empty)
            {
                update_uri_mapper = true;
            }
            else if (unused)
            {
                update_uri_mapper = true;
            }

            if (update_uri_mapper == true)
            {
                // Trait info is reloaded after the plugin mappers are rebuilt, so it resolves
                // against the new plugin bases.
                this.UpdatePluginSchemeBaseUris(this.mFormatPluginsUriMapper, this.mFormatTarget.FormatExpandedPluginsDirectory);
                this.UpdatePluginSchemeBaseUris(this.mTargetPluginsUriMapper, this.mFormatTarget.TargetExpandedPluginsDirectory);
                this.UpdateFormatTraitInfo();
            }
        }

        private void UpdateFormatTraitInfo()
        {
            // The lock is on the same object that Generate holds, so traits are never cleared in
            // the middle of a build.
            lock (this.SyncRoot)
            {
                // Stays a no-op until the FormatTraitInfo property has created the object.
                if (this.mFormatTraitInfo != null)
                {
                    this.mFormatTraitInfo.Clear();

                    // Load classes format trait info
                    const string classes_fti_path = "wwtransform:common/classes.fti";
                    Uri uri = this.mTransformManager.UriMapper.MapUri(classes_fti_path);
                    if (uri != null && uri.IsFile == true)
                    {
                        string classes_filename = uri.LocalPath;
                        if (LongPathIO.FileExists(classes_filename))
                        {
                            this.mFormatTraitInfo.Load(classes_filename);
                        }
                        else
                        {
                            string message = ErrorStrings.UnableToAccessFile;
                            Log.User.Warn(String.Format(message, classes_filename));
                        }
                    }
                    else
                    {
                        string message = ErrorStrings.UnableToAccessFile;
                        Log.User.Warn(String.Format(message, classes_fti_path));
                    }

                    if (this.mFormatTarget != null)
                    {
                        if (this.mFormatTarget.Format != null)
                        {
                            // Load stage format trait info
                            foreach (Pipeline pipeline in this.Format.Pipelines)
                            {
                                foreach (IStage stage in pipeline.Stages)
                                {
                                    try
                                    {
                                        // The last extension of the stage action is swapped for
                                        // ".fti". For example, "wwtransform:a/b.xsl" becomes
                                        // "wwtransform:a/b.fti". A dot at index 0, or no dot at
                                        // all, skips the stage.
                                        int dot_index = stage.Action.LastIndexOf('.');
                                        if (dot_index > 0)
                                        {
                                            string action = stage.Action.Substring(0, dot_index) + ".fti";
                                            uri = this.mTransformManager.UriMapper.MapUri(action);
                                            if ((uri != null) && (uri.IsFile))
                                            {
                                                string filename = uri.LocalPath;
                                                if (LongPathIO.FileExists(filename))
                                                {
                                                    this.mFormatTraitInfo.Load(filename);
                                                }
                                            }
                                        }
                                    }
                                    catch (OutOfMemoryException)
                                    {
                                        throw;
                                    }
                                    catch (Exception ex)
                                    {
                                        Log.User.Warn(Messages.FormatTraitInfoGetFailedFormat(stage.Action));
                                        Log.User.Warn(ex.Message);
                                        while (ex.InnerException != null)
                                        {
                                            ex = ex.InnerException;
                                            Log.User.Warn(ex.Message);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Return whether a condition value should be treated as a pass-through (external) condition
        /// </summary>
        public bool GetConfigurationConditionIsPassThrough(string conditionName)
        {
            bool passthrough = false;

            Condition cond = this.mFormatTarget.Configuration.Conditions.GetByKey(conditionName);
            if (cond != null)
            {
                passthrough = cond.Passthrough;
            }

            return passthrough;
        }

        /// <summary>
        /// Return the hash values for the xref formats
        /// </summary>
        public ArrayList GetConfigurationXRefFormats(string type)
        {
            ArrayList list = new ArrayList();

            foreach(XRefFormat format in this.mFormatTarget.Configuration.XRefFormats.GetXRefFormats(type))
            {
                if (format.UseDocumentValue == false)
                {
                    list.Add(new XRefReplacement(format.Key, format.Value));
                }
            }

            return list;
        }

        /// <summary>
        /// Return the default file conversion traits associated with the active format information file
        /// </summary>
        public IRuleTraitSet GetDefaultRuleTraits(string ruleType)
        {
            lock (this.SyncRoot)
            {
                IRuleTraitSet ruleTraits = null;
                // This reads the trait info held by the format target, not this engine's own
                // FormatTraitInfo.
                if (this.mFormatTarget.FormatTraitInfo.RuleTraitSets.Contains(ruleType))
                {
                    ruleTraits = this.mFormatTarget.FormatTraitInfo.RuleTraitSets[ruleType];
                }
                return ruleTraits;
            }
        }

        /// <summary>
        /// Generate the concatenated output for a specified list of documents
        /// </summary>
        /// <param name="progress">progress object to show progress</param>
        /// <param name="requestedDocumentsToGenerate">Documents or Groups to generate contents for</param>
        /// <param name="taskList">Tasks to execute</param>
        /// <remarks>To build the entire output, specify a list with the empty group node</remarks>
        internal void Generate(IProgress progress, INodeCollection requestedDocumentsToGenerate, IFormatTaskList taskList)
        {
            this.Generate(progress, requestedDocumentsToGenerate, taskList, false);
        }

        /// <summary>
        /// Generate the concatenated output for a specified list of documents
        /// </summary>
        /// <param name="progress">progress object to show progress</param>
        /// <param name="requestedDocumentsToGenerate">Documents or Groups to generate contents for</param>
        /// <param name="taskList">Tasks to execute</param>
        /// <param name="skipReports">Skip processing build reports</param>
        /// <remarks>To build the entire output, specify a list with the empty group node</remarks>
        internal void Generate(IProgress progress, INodeCollection requestedDocumentsToGenerate, IFormatTaskList taskList, bool skipReports)
        {
            lock (this.SyncRoot)
            {
                if (this.mFormatTarget != null)
                {
                    if (this.mFormatTarget.Format != null)
                    {
                        // Nothing is generated when there is no format.
                        Engine.Generate(progress, this, requestedDocumentsToGenerate, taskList, skipReports);
                    }
                }
            }
        }

        /// <summary>
        /// Delete all generated files (and intermediate files)
        /// </summary>
        public void DeleteGeneratedFiles(SyveTia.Common.Logging.IProgress progress)
        {
            lock (this.SyncRoot)
            {
                if (this.mFormatTarget != null)
                {
                    if (this.mFormatTarget.Format != null)
                    {
                        Engine.DeleteGeneratedFiles(progress, this);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the decoded path to the entry point file for this instance of the engine
        /// </summary>
        public string GetEntryPoint()
        {
            string entry_point = string.Empty;

            // our default entrypoint will be blank, let's just return that if
            // we don't have one
            if (this.mFormatTarget.Format == null)
            {
                return entry_point;
            }

            IFormatTask task = this.mFormatTarget.Format.GetGenerateTask();
            if (task != null)
            {
                if (task.EntryPoints.Count > 0)
                {
                    // Even though the Project scope is requested, the returned scope decides the
                    // search. Each later step runs when its scope matches or when no entry point
                    // has been found yet.
                    IFormatTaskEntryPoint format_task_entrypoint = task.GetEntryPoint(EntryPointScope.Project);
                    if (format_task_entrypoint != null)
                    {
                        FileCategory file_category = format_task_entrypoint.Category;
                        string file_type = format_task_entrypoint.Type;

                        // if they want the project level and that is what we have, return that since
                        // it is the highest order of importance
                        if (format_task_entrypoint.Scope == EntryPointScope.Project)
                        {
                            List<Files.FileInfoEntry> entries = this.mFormatTarget.FilesInfoSearcher.GetEntryPoint(string.Empty, string.Empty, file_type, file_category);
                            if (entries.Count > 0)
                            {
                                entry_point = entries[0].Path;
                                return entry_point;
                            }
                        }

                        if (format_task_entrypoint.Scope == EntryPointScope.Group ||
                            (format_task_entrypoint.Scope != EntryPointScope.Group && string.IsNullOrEmpty(entry_point)))
                        {
                            // Only the first top-level group is checked.
                            Group group = this.Project.GroupManager.Nodes.Find(delegate(INode node) { return node is Group; }) as Group;
                            if (group != null)
                            {
                                entry_point = group.GetEntryPoint(this.mFormatTarget);
                                if (string.IsNullOrEmpty(entry_point) == false)
                                {
                                    return entry_point;
                                }
                            }
                        }

                        if (format_task_entrypoint.Scope == EntryPointScope.Document ||
                            (format_task_entrypoint.Scope != EntryPointScope.Document && string.IsNullOrEmpty(entry_point)))
                        {
                            // This takes the first non-container document, at any depth, that is
                            // both processed and included for this target. Its entry point is
                            // returned even when it is empty.
                            Document document = this.Project.GroupManager.Nodes.FindRecursive(delegate(INode node)
                                                 {
                                                     bool found = false;

                                                     if (node is Document)
                                                     {
                                                         Document search_node = node as Document;
                                                         if (search_node.IsContainer == false)
                                                         {
                                                             if (search_node.Process(this.mFormatTarget) &&
                                                                search_node.IsIncluded(this.mFormatTarget))
                                                             {
                                                                 found = true;
                                                             }
                                                         }
                                                     }

                                                     return found;
                                                 }) as Document;
                            if (document != null)
                            {
                                entry_point = document.GetEntryPoint(this.mFormatTarget);
                                return entry_point;
                            }
                        }
                    }
                }
            }

            return string.Empty;
        }
        #endregion

        #region Data

        /// <summary>
        /// The synchronization object for the engine
        /// </summary>
        private readonly object mSyncRoot = new object();

        /// <summary>
        /// The current format target object that is being built by this instance
        /// </summary>
        private FormatTarget mFormatTarget;

        /// <summary>
        /// The xml resolver to be used for any format transforms (base for the target xml resolver)
        /// </summary>
        private UriSchemeMapper mFormatPluginsUriMapper;

        /// <summary>
        /// The xml resolver to be used for any target transforms (chains to the format xml resolver)
        /// </summary>
        private UriSchemeMapper mTargetPluginsUriMapper;

        /// <summary>
        /// The transform mananger to be used for any transforms performed by the engine
        /// </summary>
        protected ITransformManager mTransformManager;

        /// <summary>
        /// The format trait info to be used for masters and variables
        /// </summary>
        private FormatTraitInfo.FormatTraitInfo mFormatTraitInfo;

        #endregion
    }
}
