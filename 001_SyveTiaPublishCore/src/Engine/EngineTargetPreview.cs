using System;
using System.Collections;
using System.Collections.Generic;
using SyveTia.Common;
using SyveTia.Common.Logging;
using SyveTia.Common.Util;
using SyveTia.Common.Xml.Resolver;
using SyveTia.Publish.Core.FormatTraitInfo;
using SyveTia.Publish.Core.Format;
using SyveTia.Publish.Core.Project.Documents;
using SyveTia.Publish.Core.Project;
using SyveTia.Tools;

namespace SyveTia.Publish.Core.Engine
{
    /// <summary>
    /// A preview engine with no configuration. Every directory path is the folder that holds the
    /// files-info file, and the build operations do nothing.
    /// </summary>
    public class EngineTargetPreview : IEngineTarget
    {
        #region Interface

        internal EngineTargetPreview(FormatTarget activeFormatTarget, FormatTarget formatTarget, string filesInfoPath)
        {
            UriSchemeMapper base_uri_mapper;

            if (formatTarget.Format != null)
            {
                // Unlike the format engine, this wraps the format's mapper, so registrations here
                // do not touch the format's own mapper.
                base_uri_mapper = new UriSchemeMapper(formatTarget.Format.UriMapper);
            }
            else
            {
                // Without a format, the mapper has no parent.
                base_uri_mapper = new UriSchemeMapper(null);
            }

            this.mActiveFormatTarget = activeFormatTarget;
            this.mFormatTarget = formatTarget;
            this.mFilesInfoPath = filesInfoPath;
            this.mTransformManager = new TransformManager(base_uri_mapper);
            this.mFormatTraitInfo = null;

            this.RegisterSchemeBaseUris(base_uri_mapper);
        }

        /// <summary>
        /// A synchronization object for the engine
        /// </summary>
        public object SyncRoot
        {
            get { return mSyncRoot; }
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
            get
            {
                // The object is created empty and never loaded, so preview has no trait data.
                if (this.mFormatTraitInfo == null)
                {
                    this.mFormatTraitInfo = new FormatTraitInfo.FormatTraitInfo();
                }
                return this.mFormatTraitInfo;
            }
        }

        /// <summary>
        /// The Project instance associated with this instance of the engine
        /// </summary>
        public Project.Project Project
        {
            get { return this.mFormatTarget.Project; }
        }

        /// <summary>
        /// The Format instance associated with this instance of the engine
        /// </summary>
        public IFormat Format
        {
            get { return this.mFormatTarget.Format; }
        }

        /// <summary>
        /// The active Format Target instance being built my this instance of the engine
        /// </summary>
        public FormatTarget ActiveFormatTarget
        {
            get { return this.mActiveFormatTarget; }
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
            get { return this.mFilesInfoPath; }
        }

        /// <summary>
        /// The fully qualified path to the project files directory for this instance of the engine
        /// </summary>
        public string ProjectFilesDirectoryPath
        {
            get { return this.mFormatTarget.Project.UserFilesDirectory; }
        }

        /// <summary>
        /// The fully qualified path to the project format directory for this instance of the engine
        /// </summary>
        public string ProjectFormatDirectoryPath
        {
            // All the project and target directory properties map to this same directory.
            get { return FileUtil.GetDirectoryName(this.mFilesInfoPath); }
        }

        /// <summary>
        /// The fully qualified path to the project target override directory for this instance of the engine
        /// </summary>
        public string ProjectTargetOverrideDirectoryPath
        {
            get { return FileUtil.GetDirectoryName(this.mFilesInfoPath); }
        }

        /// <summary>
        /// The fully qualified path to the project target data directory for this instance of the engine
        /// </summary>
        public string ProjectTargetLogDirectoryPath
        {
            get { return FileUtil.GetDirectoryName(this.mFilesInfoPath); }
        }

        /// <summary>
        /// The fully qualified path to the target output directory for this instance of the engine
        /// </summary>
        public string OutputDirectoryPath
        {
            get { return FileUtil.GetDirectoryName(this.mFilesInfoPath); }
        }

        /// <summary>
        /// The fully qualified path to the target reports directory for this instance of the engine
        /// </summary>
        public string ReportsDirectoryPath
        {
            get { return FileUtil.GetDirectoryName(this.mFilesInfoPath); }
        }

        /// <summary>
        /// The fully qualified path to the target data directory for this instance of the engine
        /// </summary>
        public string DataDirectoryPath
        {
            get { return FileUtil.GetDirectoryName(this.mFilesInfoPath); }
        }

        /// <summary>
        /// The configuration name for this instance of the engine
        /// </summary>
        public string ConfigurationName
        {
            // The configuration values are empty strings, and the tables are new and empty on each
            // read, so callers can use them without null checks.
            get { return ""; }
        }

        /// <summary>
        /// The configuration ID for this instance of the engine
        /// </summary>
        public string ConfigurationID
        {
            get { return ""; }
        }

        /// <summary>
        /// The configuration change ID for this instance of the engine
        /// </summary>
        public string ConfigurationChangeID
        {
            get { return ""; }
        }

        public Hashtable ConfigurationVariables
        {
            get { return new Hashtable(); }
        }

        public Hashtable ConfigurationConditions
        {
            get { return new Hashtable(); }
        }

        public Hashtable ConfigurationConditionExpressions
        {
            get { return new Hashtable(); }
        }

        /// <summary>
        /// Register URI's so the engine can retrieve contents fromt the help root scheme - wwhelproot:\
        /// </summary>
        private void RegisterSchemeBaseUris(UriSchemeMapper uriMapper)
        {
            List<Uri> list;

            list = new List<Uri>();
            // Only the override directory of the target is used as the base, with no plugin
            // directories, so plugin content does not resolve in preview.
            list.Add(new Uri(PathWithCaching.Combine(mFormatTarget.ProjectTargetOverrideDirectory, "dummy.component")));
            uriMapper.RegisterSchemeBaseUris("wwformat", list);

            list = new List<Uri>();
            list.Add(new Uri(PathWithCaching.Combine(mFormatTarget.ProjectTargetOverrideDirectory, PathWithCaching.Combine(FormatLibraryInfo.SharedTransformsDirectoryName, "dummy.component"))));
            uriMapper.RegisterSchemeBaseUris("wwtransform", list);

            list = new List<Uri>();
            list.Add(new Uri(PathWithCaching.Combine(mFormatTarget.ProjectTargetOverrideDirectory, PathWithCaching.Combine(FormatLibraryInfo.HelpersDirectoryName, "dummy.component"))));
            uriMapper.RegisterSchemeBaseUris("wwhelper", list);

            list = new List<Uri>();
            list.Add(new Uri(PathWithCaching.Combine(mFormatTarget.ProjectTargetOverrideDirectory, PathWithCaching.Combine(ToolFactory.AdaptersDirectoryName, "dummy.component"))));
            uriMapper.RegisterSchemeBaseUris("wwadapter", list);

            list = new List<Uri>();
            // The project, output and data schemes point at the previewed target's directories,
            // not the active target's.
            list.Add(new Uri(PathWithCaching.Combine(this.Project.UserFilesDirectory, "dummy.component")));
            uriMapper.RegisterSchemeBaseUris("wwprojfile", list);

            list = new List<Uri>();
            list.Add(new Uri(PathWithCaching.Combine(mFormatTarget.OutputPath, "dummy.component")));
            uriMapper.RegisterSchemeBaseUris("wwprojoutput", list);

            list = new List<Uri>();
            list.Add(new Uri(PathWithCaching.Combine(mFormatTarget.DataDirectory, "dummy.component")));
            uriMapper.RegisterSchemeBaseUris("wwprojdata", list);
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
        }

        /// <summary>
        /// Return whether a condition value should be treated as a pass-through (external) condition
        /// </summary>
        public bool GetConfigurationConditionIsPassThrough(string conditionName)
        {
            bool passthrough = false;

            // No condition is ever treated as pass-through.
            return passthrough;
        }

        /// <summary>
        /// Return the hash values for the xref formats
        /// </summary>
        public ArrayList GetConfigurationXRefFormats(string type)
        {
            ArrayList list = new ArrayList();

            return list;
        }

        /// <summary>
        /// Return the default file conversion traits associated with the active format information file
        /// </summary>
        public IRuleTraitSet GetDefaultRuleTraits(string ruleType)
        {
            // The lock guards nothing, and null is always returned.
            lock (this.SyncRoot)
            {
                IRuleTraitSet ruleTraits = null;

                return ruleTraits;
            }
        }

        /// <summary>
        /// Generate the concatenated output for a specified list of documents
        /// </summary>
        /// <param name="progress">progress object to show progress</param>
        /// <param name="requestedDocumentsToGenerate">Documents or Groups to generate contents for</param>
        /// <param name="tasks">Tasks to execute</param>
        /// <remarks>To build the entire output, specify a list with the empty group node</remarks>
        internal void Generate(IProgress progress, INodeCollection requestedDocumentsToGenerate, IFormatTaskList tasks)
        {
        }

        /// <summary>
        /// Delete all generated files (and intermediate files)
        /// </summary>
        public void DeleteGeneratedFiles(IProgress progress)
        {
        }

        #endregion

        #region Data
        /// <summary>
        /// The synchronization object for the engine
        /// </summary>
        private readonly object mSyncRoot = new object();

        /// <summary>
        /// The transform mananger to be used for any transforms performed by the engine
        /// </summary>
        protected ITransformManager mTransformManager;

        /// <summary>
        /// The format trait info to be used for masters and variables
        /// </summary>
        private FormatTraitInfo.FormatTraitInfo mFormatTraitInfo;

        /// <summary>
        /// The format target associated with the target being previewed
        /// </summary>
        private FormatTarget mActiveFormatTarget;

        /// <summary>
        /// The target format used to preview the active format target
        /// </summary>
        private FormatTarget mFormatTarget;

        /// <summary>
        /// The fully qualified path to the file information file being previewed
        /// </summary>
        private string mFilesInfoPath;
        #endregion
    }
}
