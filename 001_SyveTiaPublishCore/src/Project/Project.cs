using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Permissions;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.XPath;
using SyveTia.Common;
using SyveTia.Common.Collections;
using SyveTia.Common.IO;
using SyveTia.Common.Logging;
using SyveTia.Common.Util;
using SyveTia.Tools;
using SyveTia.Publish.Core.Project.Documents;
using SyveTia.Publish.Core.Project.Cache;
using SyveTia.Publish.Core.Resources;
using SyveTia.Publish.Core.Services;
using SyveTia.Publish.Core.Project.Synchronization;
using SyveTia.Publish.Core.Project.Xml;
using SyveTia.Publish.Core.Format;
using SyveTia.Publish.Core.Common;

namespace SyveTia.Publish.Core.Project
{
	/// <summary>
	/// Class representing the logical data model for a SyveTia Publish project.
	/// </summary>
	public class Project
	{
		private static readonly Dictionary<string,bool> smProjectExtensions;
		private static readonly Dictionary<string,bool> smProjectFolders;

		private string										mPath;
		private string										mDirectory;
		private string										mProjectName;
		private string										mProjectFormatsDirectory;
		private string										mProjectTargetsDirectory;
		private string										mProjectPluginsDirectory;
		private string										mUserFilesDirectory;
		private string										mLogsDirectory;
		private string										mReportsDirectory;
		private string										mWorkspaceDirectory;
		private string										mDataDirectory;
		private string										m_ManifestFile;
    public static System.Version                        CurrentVersion = new System.Version(1, 1, 2, 0);
		private string										mProjectID;
		private string										mChangeID;
		private string										mRuntimeVersion;
		private string										mFormatVersion;
		private string										mIdentityRoot;
		private bool										mIsDirty;
		private bool										mEventsSuspended;
		private bool										mIsStationery = false;
		private GroupManager								mGroupManager;
		private TargetManager								mTargetManager;
		private FileMappingManager							mFileMappingManager;
		private AdapterConfigurations						mAdapterConfigurations;
		private ProjectSettingCollection					mProjectSettings;
		private event ProjectEventHandler					mDirtyChanged;		
		private event ProjectEventHandler					mProjectClosing;
		private event ProjectEventHandler					mProjectLoaded;
		private event ProjectEventHandler					mFormatVersionChanged;
		private Logger										mLog;
		private bool										mSynchronizing = false;
		private TaskQueue									mTaskQueue;
		private bool										mIsLoading = false;
    public static readonly string RuntimeVersionValueUnknown = "{Unknown}";
		public static readonly string FormatVersionValueCurrent  = "{Current}";
		private ProjectCache								mProjectCache;
		private ProjectOrigin								mOrigin;

		#region + Extensions and Folders

		/// <summary>
		/// Gets the project file extensions.
		/// </summary>
		/// <value>
		/// The project file extensions.
		/// </value>
		public static string ProjectFileExtension      { get { return ".wep"; } }
		/// <summary>
		/// Gets the stationery file extensions.
		/// </summary>
		/// <value>
		/// The stationery file extensions.
		/// </value>
		public static string StationeryFileExtension   { get { return ".wsp"; } }

		/// <summary>
		/// Gets the Express project file extensions.
		/// </summary>
		/// <value>
		/// The Express project file extensions.
		/// </value>
		public static string ExpressProjectExtension { get { return ".wrp"; } }
		/// <summary>
		/// Gets the Express temporary project extension.
		/// </summary>
		/// <value>
		/// The Express temporary project file extensions.
		/// </value>
		public static string ExpressTempProjectExtension { get { return ".wrtp"; } }

		/// <summary>
		/// Gets the standalone stationery extensions.
		/// </summary>
		/// <value>
		/// The standalone stationery extension.
		/// </value>
		public static string StandaloneStationeryExtension { get { return ".wxsp"; } }

		/// <summary>
		/// Gets the information manifest extension.
		/// </summary>
		/// <value>
		/// The information manifest extension.
		/// </value>
		public static string	ManifestFileExtension    { get { return ".manifest";       } }

		/// <summary>
		/// Stationery manifest filename (no path).
		/// </summary>
		public static string	StationeryManifestFilename    { get { return "stationery.manifest";       } }

		/// <summary>
		/// Gets the manifest file path.
		/// </summary>
		/// <value>
		/// The manifest file path.
		/// </value>
		public string ManifestFile
		{
			get { return m_ManifestFile; }
		}

		/// <summary>
		/// Checks to see if the manifest file exists.
		/// </summary>
		/// <value>
		/// True if the manifest exists, otherwise false.
		/// </value>
		public bool ManifestExists
		{
			get { return LongPathIO.FileExists(m_ManifestFile); }
		}

		#endregion

		#region + Properties

		/// <summary>
		/// Gets a value indicating whether this instance is a project created with SyveTia Publisher Pro.
		/// </summary>
		/// <value><c>true</c> if this instance is pro project; otherwise, <c>false</c>.</value>
		public bool IsProProject
		{
			get { return IsProProjectFile(this.Path); }
		}

		/// <summary>
		/// Gets a value indicating whether this instance is a stationery file.
		/// </summary>
		/// <value><c>true</c> if this instance is stationery; otherwise, <c>false</c>.</value>
		public bool IsStationery
		{
			get { return mIsStationery; }
		}

		/// <summary>
		/// Gets a value indicating whether this instance is a standalone stationery.
		/// </summary>
		/// <value><c>true</c> if this instance is standalone stationery; otherwise, <c>false</c>.</value>
		public bool IsStandalone
		{
			// The extension is checked only when the project is stationery. Ordinal
			// case-insensitive suffix matching means that for a path ending in ".WXSP", the last 5
			// characters match ".wxsp".
			get 
			{
				bool isStandalone = false;
				if (mIsStationery)
				{
					int extLength = StandaloneStationeryExtension.Length;
					if (mPath.Length >= extLength)
					{
						isStandalone = String.Compare(mPath, mPath.Length - extLength, StandaloneStationeryExtension, 0, extLength, StringComparison.OrdinalIgnoreCase) == 0;
					}
				}
				return isStandalone; 
			}
		}

		/// <summary>
		/// Indicates whether unique IDs are to be updated.
		/// </summary>
		public bool UpdateUniqueIDs
		{
			// An unset value defaults to true. A stored value that is not true or false makes
			// bool.Parse throw.
			get { return bool.Parse(mProjectSettings.GetSettingValue("UpdateUniqueIDs", bool.TrueString)); }
			set 
			{ 
				ProjectSetting setting = mProjectSettings["UpdateUniqueIDs"];
				
				if(setting == null)
				{
					// Adds the setting the first time it is written, so later reads find the
					// stored value.
					setting = new ProjectSetting("UpdateUniqueIDs", string.Empty);
					mProjectSettings.Add(setting);
				}
				
				setting.Value = value.ToString(); 
			}
		}

		/// <summary>
		/// Settings that extend the base project information.
		/// </summary>
		public ProjectSettingCollection Settings
		{
			get { return mProjectSettings; }
		}

		/// <summary>
		/// Gets the project ID, a unique ID assigned to this project on creation.
		/// </summary>
		/// <value>
		/// The project ID, a unique ID assigned to this project on creation.
		/// </value>
		public string ProjectID
		{
			get { return mProjectID; }
		}

		/// <summary>
		/// Gets the change ID. The change ID changes each time a change is made to the project.
        /// </summary>
        /// <value>
		/// The change ID. The change ID changes each time a change is made to the project.
		/// </value>
		internal string ChangeID
		{
			get { return mChangeID; }
		}

		/// <summary>
		/// Gets or sets the runtime version.
		/// </summary>
		/// <value>
		/// The runtime version.
		/// </value>
		public string RuntimeVersion
		{
			get { return mRuntimeVersion; }
			set 
			{
				// Null, empty or unchanged values are ignored, so only a real change bumps the
				// change ID.
				if (!String.IsNullOrEmpty(value) && mRuntimeVersion != value)
				{
					mRuntimeVersion = value;
					IncrementChangeID();
				} 
			}
		}

		/// <summary>
		/// Gets or sets the file format version.
		/// </summary>
		/// <value>
		/// The file format version.
		/// </value>
		public string FormatVersion
		{
			get { return mFormatVersion; }
			set 
			{ 
				// Any value other than {Current}, a legacy library key or a supported library is
				// dropped without an error.
				if (String.IsNullOrEmpty(value)) return;

				if (
					String.Compare(value, FormatVersionValueCurrent, StringComparison.OrdinalIgnoreCase) != 0 
					&& 
					!PublisherApplication.Application.LegacyFormatLibraryDirectoryPaths.ContainsKey(value)
					&&
					!PublisherApplication.Application.SupportedFormatLibrary(value)
					) 
						return;

				// A real change notifies listeners, resets all targets, resyncs plugins and marks
				// the project dirty, in that order.
				if (mFormatVersion != value)
				{
					mFormatVersion = value; 
					if (mFormatVersionChanged != null)
						mFormatVersionChanged(new ProjectEventArgs(this));
					this.TargetManager.ResetTargets();
					Compatibility_Plugins();
					IncrementChangeID();
				}
			}
		}

		/// <summary>
		/// Gets or sets the identity root.
		/// </summary>
		/// <value>The identity root.</value>
		public string IdentityRoot
		{
			get { return mIdentityRoot; }
			set 
			{
				// Null is stored as empty. The comparison ignores case, so changing only the
				// letter case does not update the value.
				string identityRoot = value ?? string.Empty;
				if (String.Compare(mIdentityRoot, identityRoot, StringComparison.OrdinalIgnoreCase) != 0)
				{
					mIdentityRoot = identityRoot;
					IncrementChangeID();
				}
			}
		}

		/// <summary>
		/// Gets the <see cref="TargetManager"/> for this <see cref="Project"/> object.
		/// </summary>
		/// <value>
		/// The <see cref="TargetManager"/> for this <see cref="Project"/> object.
		/// </value>
		public TargetManager TargetManager
		{
			get { return mTargetManager; }
		}

		/// <summary>
		/// Gets the <see cref="GroupManager"/> for this <see cref="Project"/> object.
		/// </summary>
		/// <value>
		/// The <see cref="GroupManager"/> for this <see cref="Project"/> object.
		/// </value>
		public GroupManager GroupManager
		{
			get { return mGroupManager; }
		}
	
		/// <summary>
		/// Indicates whether the project file exists on disk.
		/// </summary>
		/// <value>
		/// Returns true if the project file exists on disk; otherwise returns false.
		/// </value>
		public bool IsOnDisk
		{
			get { return mPath != null && mPath != String.Empty && LongPathIO.FileExists(mPath); }
		}
		
		/// <summary>
		/// Indicates whether the project is dirty, i.e. has changes that have not been saved.
		/// </summary>
		public bool Dirty
		{
			get { return mIsDirty;  }
		}
		
		/// <summary>
		/// The name of the project (the name of the project file, without the extension).
		/// </summary>
		public string Name
		{
			get { return mProjectName; }
		}
		
		/// <summary>
		/// Contains the full path to the project.
		/// </summary>
		public string Path
		{
			get { return mPath; }
		}
		
		/// <summary>
		/// The directory that contains the project file.
		/// </summary>
		public string Directory
		{
			get { return mDirectory; }		
		}

		/// <summary>
		/// The directory that contains the targets reports.
		/// </summary>
		public string ReportsDirectory
		{
			get { return mReportsDirectory; }
		}

		/// <summary>
		/// The directory that contains the workspace.
		/// </summary>
		public string WorkspaceDirectory
		{
			get { return mWorkspaceDirectory; }
		}
		/// <summary>
		/// The data directory for this project.
		/// </summary>
		/// <value>The data directory for this project.</value>
		public string DataDirectory
		{
			get { return mDataDirectory; }
		}

		/// <summary>
		/// The files directory that contains the user files for a project.
		/// </summary>
		public string UserFilesDirectory
		{
			get { return mUserFilesDirectory; }
		}
		
		/// <summary>
		/// Location of the project's formats folder.
		/// </summary>
		public string ProjectFormatsDirectory
		{
			get { return mProjectFormatsDirectory; }
		}
		
		/// <summary>
		/// Location of the project's targets folder.
		/// </summary>
		public string ProjectTargetsDirectory
		{
			get { return mProjectTargetsDirectory; }
		}

		/// <summary>
		/// Gets the directory fot the project plugins.
		/// </summary>
		/// <value>
		/// The directory for the project plugins.
		/// </value>
		public string ProjectPluginsDirectory
		{
			get { return mProjectPluginsDirectory; }
		}

		/// <summary>
		/// Gets the directory for the project logs.
		/// </summary>
		/// <value>
		/// The directory for the project logs.
		/// </value>
		public string LogsDirectory
		{
			get { return mLogsDirectory; }
		}

		/// <summary>
		/// Gets a value indicating whether project-level property change events are suspended.
		/// </summary>
		/// <value><c>true</c> if project-level property change events are suspended; otherwise, <c>false</c>.</value>
		internal bool EventsSuspended
		{
			get { return mEventsSuspended; }
		}

		/// <summary>
		/// Gets a value indicating whether the project is loading.
		/// </summary>
		public bool IsLoading
		{
			get { return mIsLoading; }
			internal set
			{
				bool wasLoading = mIsLoading == true && value == false;
				mIsLoading = value;
				if (wasLoading)
				{
					OnProjectLoaded();
				}
			}
		}

		/// <summary>
		/// Project file mapping management. 
		/// </summary>
		public FileMappingManager FileMappingManager
		{
			get { return mFileMappingManager; }
		}

		/// <summary>
		/// Adapter Configurations.
		/// </summary>
		public AdapterConfigurations AdapterConfigurations
		{
			get { return mAdapterConfigurations; }
		}

		/// <summary>
		/// Gets the project cache.
		/// </summary>
		/// <value>The project cache.</value>
		internal ProjectCache Cache
		{
			get { return mProjectCache; }
		}

		/// <summary>
		/// Gets the Logger
		/// </summary>
		public Logger Logger
		{
			get
			{
				if (mLog == null)
				{
					Guid temp = Guid.Empty;

					// Guid.NewGuid is retried until the result is non-empty, so the log name is
					// never the all-zero GUID.
					while (temp == Guid.Empty)
					{
						temp = Guid.NewGuid();
					}

					mLog = new Logger(temp.ToString(), Audience.User);
				}

				return mLog;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this instance is busy performing tasks or other actions.
		/// </summary>
		/// <value><c>true</c> if this instance is busy; otherwise, <c>false</c>.</value>
		public bool Busy
		{
			get 
			{ 
				bool busy = false;

				if (mTaskQueue.Busy)
				{
					busy = true;
				}
				else if (mSynchronizing)
				{
					busy = true;
				}

				return busy;
			}
		}
		/// <summary>
		/// Gets the project task queue.
		/// </summary>
		/// <value>The project task queue.</value>
		public TaskQueue TaskQueue 
		{
			get { return mTaskQueue; }
		}

		/// <summary>
		/// Gets the project origin. Used when a project is based on a stationery file.
		/// </summary>
		/// <value>The origin.</value>
		public ProjectOrigin Origin
		{
			get { return mOrigin; }
		}

		/// <summary>
		/// Gets a value indicating whether this project needs synchronization with its stationery.
		/// </summary>
		/// <value><c>true</c> if [needs synchronization]; otherwise, <c>false</c>.</value>
		public bool NeedsSynchronization
		{
			get
			{
				bool needs = false;

				// Checks run from cheapest to most expensive. Any one of them being true means
				// synchronization is needed.
				if (!mOrigin.IsSet)
				{
					needs = true;
				}
				else if (!mOrigin.Exists)
				{
					needs = true;
				}
				else if (mOrigin.ProjectsDiffer())
				{
					needs = true;
				}
				else if (mOrigin.ProjectContentsDiffer())
				{
					needs = true;
				}

				return needs;
			}
		}

		#endregion

		#region + Events

		/// <summary>
		/// Dispatched by a <see cref="Project"/> object when the project is closing.
		/// </summary>
		public event ProjectEventHandler ProjectClosing
		{
			add
			{
				mProjectClosing += value;
			}
			remove 
			{
				mProjectClosing -= value;
			}
		}
		
		/// <summary>
		/// Dispatched by a <see cref="Project"/> object when the dirty status of the project changes, 
		/// i.e. when a change has been made to the project.
		/// </summary>
		public event ProjectEventHandler DirtyChanged
		{
			add
			{
				mDirtyChanged += value;		
			}
			remove
			{
				mDirtyChanged -= value;
			}
		}

		/// <summary>
		/// Dispatched by a <see cref="Project"/> object when the project loading has completed.
		/// </summary>
		public event ProjectEventHandler ProjectLoaded
		{
			add
			{
				mProjectLoaded += value;		
			}
			remove
			{
				mProjectLoaded -= value;
			}
		}

		/// <summary>
		/// Dispatched by a <see cref="Project"/> object when the file format version has been changed.
		/// </summary>
		public event ProjectEventHandler FormatVersionChanged
		{
			add
			{
				mFormatVersionChanged += value;
			}
			remove
			{
				mFormatVersionChanged -= value;
			}
		}

		#endregion
		
		#region + Constructors

		/// <summary>
		/// Both lookups ignore case, so ".WEP" or "files" match as well.
		/// </summary>
		static Project()
		{
			smProjectExtensions = new Dictionary<string, bool>(StringComparer.OrdinalIgnoreCase);
			smProjectExtensions.Add(ProjectFileExtension, true);
			smProjectExtensions.Add(StationeryFileExtension, true);
			smProjectExtensions.Add(ExpressProjectExtension, true);
			smProjectExtensions.Add(ExpressTempProjectExtension, true);
			smProjectExtensions.Add(StandaloneStationeryExtension, true);

			smProjectFolders = new Dictionary<string, bool>(StringComparer.OrdinalIgnoreCase);
			smProjectFolders.Add(Globals.FilesFolderName, true);
			smProjectFolders.Add(Globals.FormatsFolderName, true);
			smProjectFolders.Add(Globals.LogsFolderName, true);
			smProjectFolders.Add(Globals.PluginsFolderName, true);
			smProjectFolders.Add(Globals.ReportsFolderName, true);
			smProjectFolders.Add(Globals.TargetsFolderName, true);
		}
		
		private Project()
		{
			mIsStationery = false;
			mIsLoading = false;
			mPath = String.Empty;
			mProjectName = String.Empty;
			mProjectFormatsDirectory = String.Empty;
			mProjectTargetsDirectory = String.Empty;
			mProjectPluginsDirectory = String.Empty;
			mUserFilesDirectory = String.Empty;
			mLogsDirectory = String.Empty;
			mWorkspaceDirectory = String.Empty;
			mDataDirectory = String.Empty;
			mIsDirty = false;
			mEventsSuspended = false;
			mChangeID = String.Empty;
			// A fresh strong ID is issued before any path is set, because the workspace location
			// is derived from it.
			mProjectID = Utilities.GenerateStrongID();
			mRuntimeVersion = PublisherApplication.Application.VersionDirectoryName;
			mFormatVersion = FormatVersionValueCurrent;
			mIdentityRoot = String.Empty;
			mProjectSettings = new ProjectSettingCollection();
			mProjectSettings.SubObjectPropertyChanged += new SubObjectPropertyChangedEventHandler(ProjectSettings_SubObjectPropertyChanged);
			mGroupManager = new GroupManager(this);
			mTargetManager = new TargetManager(this);
			mProjectCache = new ProjectCache(this);
			mFileMappingManager = new FileMappingManager(this);
			mAdapterConfigurations = new AdapterConfigurations(this);
			mSynchronizing = false;
			mTaskQueue = new TaskQueue(this);
			mOrigin = new ProjectOrigin(this);
		}

		private Project(string path):this()
		{
			SetPath(path);
		}

			/// <summary>
		/// Used for New Project from the StartPage
		/// </summary>
		/// <param name="path">The file path for the project.</param>
		/// <param name="targetInfo">The target to add to the project as default format and target.</param>
		private Project(string path, TargetInfo targetInfo):this()
		{
			SetPath(path);
			mTargetManager.AddTarget(targetInfo.TargetName, targetInfo.FormatInfo);
		}

		#endregion

		#region + Save and Load

		internal void Serialize(XmlWriter writer, SaveSettings settings)
		{
			writer.WriteStartDocument();
			writer.WriteStartElement(ProjectElements.Project, ProjectElements.Namespace);
			writer.WriteAttributeString(ProjectElements.Version, CurrentVersion.ToString(4));

			// Stationery leaves out the project ID, change ID, identity root, origin, groups and
			// settings, so projects made from it do not share identity.
			if (settings.SaveAsStationery == false)
			{
				writer.WriteAttributeString(ProjectElements.ProjectID, mProjectID);
			}
			
			if (settings.SaveAsStationery == false)
			{
				writer.WriteAttributeString(ProjectElements.ChangeID, mChangeID.ToString());
			}

			// The version of the running application is written, not the stored runtime version,
			// so every save stamps the current runtime.
			writer.WriteAttributeString(ProjectElements.RuntimeVersion, PublisherApplication.Application.VersionDirectoryName);
			writer.WriteAttributeString(ProjectElements.FormatVersion, mFormatVersion);
			
			if (settings.SaveAsStationery == false && !String.IsNullOrEmpty(mIdentityRoot))
			{
				writer.WriteAttributeString(ProjectElements.IdentityRoot, mIdentityRoot);
			}

			if (settings.SaveAsStationery == false)
			{
				mOrigin.Serialize(writer);
			}

			this.mTargetManager.SerializeFormats(writer, settings);
			
			if (settings.SaveAsStationery == false)
			{
				this.mGroupManager.Serialize(writer, settings);
			}

			mTargetManager.SerializeConfigurations(writer, settings);
			mFileMappingManager.Serialize(writer, settings);
			mAdapterConfigurations.Serialize(writer);
			
			if (settings.SaveAsStationery == false)
			{
				mProjectSettings.Serialize(writer);
			}

			writer.WriteEndElement(); // end Project element
			writer.WriteEndDocument();
		}

		private void LoadProject(string projectFile)
		{
			// While IsLoading is true, IncrementChangeID and SetDirtyFlag do nothing, so reading
			// the sections cannot mark the project dirty.
			IsLoading = true;

			this.mEventsSuspended = true;

      // Relative paths are resolved against the process's current directory. The workspace path
      // and the derived folders are all built from this absolute path.
      projectFile = SyveTia.Common.FileUtil.GetAbsoluteFrom(
        projectFile,
        Environment.CurrentDirectory,
        FileAttributes.Directory
      );

			// The first SetPath runs before the project ID is read, so it uses the ID generated in
			// the constructor. The call to UpdateProjectInformation after loading recomputes the
			// workspace with the stored ID.
			SetPath(projectFile);

			mIsStationery = Project.IsStationeryFile(projectFile);

			string fileDescription = ResourceHelper.GetStringForExtension(System.IO.Path.GetExtension(projectFile));
			
			Version projectVersion;
			XPathDocument document;
			try
			{
				using(FileStream fs = new FileStream(projectFile, FileMode.Open, FileAccess.Read, FileShare.Read))
				{
					using(XmlTextReader reader = new XmlTextReader(fs))
					{
						// With no resolver, external entities and DTDs referenced by the file are
						// not fetched while it is parsed.
						reader.XmlResolver = null;
						document = new XPathDocument(reader, XmlSpace.Default);
						// A missing version attribute gives a null version here. The comparison
						// below then decides how such a file is treated.
						projectVersion = Project.GetProjectVersion(document);
						reader.Close();
					}
				}
			}
			catch(XmlException ex)
			{
				throw new InvalidProjectException(ErrorStrings.InvalidProjectFormat(fileDescription), projectFile, ex);
			}

			XPathExpression expProject = Expressions.sProject.Clone();
			expProject.SetContext(ProjectElements.DynamicContext);

			XPathNavigator nav = document.CreateNavigator();
			XPathNodeIterator iter = nav.Select(expProject);

			try
			{
				if(iter.MoveNext())
				{
					// Only major and minor are compared. For example, a 1.0.x file raises a
					// conversion request, a 1.2.x file is rejected as too new, and 1.1.0 or 1.1.1
					// passes and is upgraded by the cutoff steps further down.
					int versionCompare = VersionComparer.Default.CompareMajorMinor(projectVersion, CurrentVersion);
					if(versionCompare < 0) 
					{
						throw new ProjectConversionException(projectFile, projectVersion);
					}
					else if(versionCompare > 0)
					{
						throw new IncompatibleProjectException(ErrorStrings.IncompatibleProjectFormat(PublisherApplication.Application.ApplicationName));
					}

					// The stored change ID is taken as is. It only changes later through
					// IncrementChangeID.
					mChangeID = iter.Current.GetAttribute(ProjectElements.ChangeID, String.Empty);

					mProjectID = iter.Current.GetAttribute(ProjectElements.ProjectID, String.Empty);
					if(mProjectID == String.Empty)
					{
						// Generating an id here to preserve the assumption when saving that once a project
						// is loaded it has a valid id. We need it to calculate the workspace privately.
						mProjectID = Utilities.GenerateStrongID();
					}
					
					// An absent runtime version becomes the {Unknown} marker rather than empty, so
					// the RuntimeVersion setter's empty check never has to deal with it.
					mRuntimeVersion = iter.Current.GetAttribute(ProjectElements.RuntimeVersion, String.Empty);
					if (String.IsNullOrEmpty(mRuntimeVersion))
					{
						mRuntimeVersion = RuntimeVersionValueUnknown;
					}

					// An absent format version means the file follows the current format library.
					mFormatVersion = iter.Current.GetAttribute(ProjectElements.FormatVersion, String.Empty);
					if (String.IsNullOrEmpty(mFormatVersion))
					{
						mFormatVersion = FormatVersionValueCurrent;
					}

					mIdentityRoot = iter.Current.GetAttribute(ProjectElements.IdentityRoot, String.Empty);
				}
				else
				{
					// A document without the root project element counts as an invalid project.
					// The general catch below wraps this exception.
					throw new Exception(ErrorStrings.InvalidProjectFormat(fileDescription));
				}

				// Origin
				XPathExpression expOrigin = Expressions.sOrigin.Clone();
				expOrigin.SetContext(ProjectElements.DynamicContext);
				XPathNavigator navOrigin = nav.SelectSingleNode(expOrigin);
				if (navOrigin != null)
				{
					mOrigin.Deserialize(navOrigin);
				}

				// Groups
				mGroupManager.Load(nav);

				// Targets
				mTargetManager.Load(nav);
				
				// File mappings
				XPathExpression expFileMappings = Expressions.sFileMappings.Clone();
				expFileMappings.SetContext(ProjectElements.DynamicContext);
				iter = nav.Select(expFileMappings);
				if (iter.MoveNext())
				{
					mFileMappingManager.Deserialize(iter.Current);
				}

				// Adapter configurations
				XPathExpression expAdapterConfigurations = Expressions.sAdapterConfigurations.Clone();
				expAdapterConfigurations.SetContext(ProjectElements.DynamicContext);
				iter = nav.Select(expAdapterConfigurations);
				if (iter.MoveNext())
				{
					mAdapterConfigurations.Load(iter.Current);
				}

				// Project settings
				XPathExpression expProjectSettings = Expressions.sProjectSettings.Clone();
				expProjectSettings.SetContext(ProjectElements.DynamicContext);
				iter = nav.Select(expProjectSettings);
				if (iter.MoveNext())
				{
					mProjectSettings.Load(iter.Current);
				}

				// Events resume before IsLoading is cleared, because clearing IsLoading raises
				// ProjectLoaded.
				this.mEventsSuspended = false;


				// This is the true-to-false transition, so it raises ProjectLoaded once. From here
				// on, IncrementChangeID marks the project dirty again.
				IsLoading = false;
				// Recomputes the workspace now that the stored project ID is known. It releases
				// the in-use flag and the empty workspace made from the generated ID.
				UpdateProjectInformation();

				// Load the cache after everything else.
				mProjectCache.Load();

				Version cutoffVersion = new Version(1, 1, 1, 0);
				if (VersionComparer.Default.Compare(projectVersion, cutoffVersion) < 0)
				{
					RemoveLegacyDataDirectory(projectFile);
					IncrementChangeID();
				}

				cutoffVersion = new Version(1, 1, 2, 0);
				if (VersionComparer.Default.Compare(projectVersion, cutoffVersion) < 0)
				{
					MigrateGlobalDocumentRulesToTargetDocumentRules(this);
				}

				EnsureUserFilesDirectoryExists();

				// Runs after the targets are loaded, because it walks their plugin directories.
				Compatibility_Plugins();
			}
			catch(ProjectConversionException)
			{
				throw;
			}
			catch(IncompatibleProjectException)
			{
				throw;
			}
			catch(IOException)
			{
				throw;
			}
			catch(UnauthorizedAccessException)
			{
				throw;
			}
			catch(Exception ex)
			{
				Trace.WriteLine(ex.Message, "Project");
				throw new InvalidProjectException(ErrorStrings.InvalidProjectFormat(fileDescription), projectFile, ex);
			}
		}

		/// <summary>
		/// Gets the project version.
		/// </summary>
		/// <param name="projectFile">The project file.</param>
		/// <returns>The project version, or null if the project version could not be found.</returns>
		internal static System.Version GetProjectVersion(string projectFile)
		{
			return Project.GetProjectVersion(new XPathDocument(projectFile));
		}

		/// <summary>
		/// Gets the project version.
		/// </summary>
		/// <param name="document">The document.</param>
		/// <returns>The project version, or null if the project version could not be found.</returns>
		internal static System.Version GetProjectVersion(XPathDocument document)
		{
			XPathNavigator nav = document.CreateNavigator();

			XPathExpression expFileVersion = Expressions.sVersion.Clone();
			expFileVersion.SetContext(ProjectElements.DynamicContext);
			nav = nav.SelectSingleNode(expFileVersion);
			if (nav != null)
			{
				return new System.Version(nav.Value);
			}
			
			return null;
		}

		/// <summary>
		/// Determines whether the project is compatible.
		/// </summary>
		/// <param name="projectFile">The project file.</param>
		/// <returns><c>true</c> if the project is compatible, otherwise, <c>false</c>.</returns>
		internal static bool IsCompatible(string projectFile)
		{
			return Project.IsCompatible(new XPathDocument(projectFile));
		}

		/// <summary>
		/// Determines whether the project is compatible.
		/// </summary>
		/// <param name="document">The document.</param>
		/// <returns><c>true</c> if the project is compatible, otherwise, <c>false</c>.</returns>
		internal static bool IsCompatible(XPathDocument document)
		{
			System.Version version = Project.GetProjectVersion(document);
			return VersionComparer.Default.Compare(version, Project.CurrentVersion) <= 0;
		}

		/// <summary>
		/// Determines whether a project requires conversion.
		/// </summary>
		/// <param name="projectFile">The project file.</param>
		/// <returns><c>true</c> if the project requires conversion, otherwise, <c>false</c>.</returns>
		internal static bool RequiresConvesion(string projectFile)
		{
			return Project.RequiresConvesion(new XPathDocument(projectFile));
		}

		/// <summary>
		/// Determines whether a project requires conversion.
		/// </summary>
		/// <param name="document">The document.</param>
		/// <returns><c>true</c> if the project requires conversion, otherwise, <c>false</c>.</returns>
		internal static bool RequiresConvesion(XPathDocument document)
		{
			System.Version version = Project.GetProjectVersion(document);
			return VersionComparer.Default.Compare(version, Project.CurrentVersion) < 0;
		}

		/// <summary>
		/// Gets a value indicating whether the specified file is a project file.
		/// </summary>
		/// <param name="file">The file.</param>
		/// <returns><c>true</c> if the specified file is a project file; otherwise, <c>false</c>.</returns>
		public static bool IsProjectFile(string file)
		{
			string extension = System.IO.Path.GetExtension(file);
			return !String.IsNullOrEmpty(extension) &&
				(String.Compare(extension, ProjectFileExtension, StringComparison.OrdinalIgnoreCase) == 0
				||
				String.Compare(extension, ExpressProjectExtension, StringComparison.OrdinalIgnoreCase) == 0
				||
				String.Compare(extension, ExpressTempProjectExtension, StringComparison.OrdinalIgnoreCase) == 0				
				);
		}

		/// <summary>
		/// Gets a value indicating whether the specified file is a SyveTia Publisher Pro project file.
		/// </summary>
		/// <param name="file">The file.</param>
		/// <returns><c>true</c> if the specified file is a project file; otherwise, <c>false</c>.</returns>
		public static bool IsProProjectFile(string file)
		{
			string extension = System.IO.Path.GetExtension(file);
			return !String.IsNullOrEmpty(extension) && String.Compare(extension, ProjectFileExtension, StringComparison.OrdinalIgnoreCase) == 0;
		}

		/// <summary>
		/// Gets a value indicating whether the specified file is a stationery file.
		/// </summary>
		/// <param name="file">The file/</param>
		/// <returns><c>true</c> if the specified file is a stationery file; otherwise, <c>false</c>.</returns>
		public static bool IsStationeryFile(string file)
		{
			string extension = System.IO.Path.GetExtension(file);
			return !String.IsNullOrEmpty(extension) &&
				(String.Compare(extension, StationeryFileExtension, StringComparison.OrdinalIgnoreCase) == 0
				||
				String.Compare(extension, StandaloneStationeryExtension, StringComparison.OrdinalIgnoreCase) == 0);
		}

		/// <summary>
		/// Gets a value indicating whether the specified file is a standalone stationery file.
		/// </summary>
		/// <param name="file">The file/</param>
		/// <returns><c>true</c> if the specified file is a standalone stationery file; otherwise, <c>false</c>.</returns>
		public static bool IsStandaloneStationeryFile(string file)
		{
			string extension = System.IO.Path.GetExtension(file);
			return !String.IsNullOrEmpty(extension) 
				&& String.Compare(extension, StandaloneStationeryExtension, StringComparison.OrdinalIgnoreCase) == 0;
		}

		/// <summary>
		/// Checks if a directory contains project or stationery files. This can be
		/// used to protect against situations where projects are created within projects.
		/// </summary>
		/// <param name="directoryPath">The directory path.</param>
		/// <returns><c>true</c> if the directory contains project files or stationery files; 
		/// otherwise, <c>false</c>.</returns>
		public static bool DirectoryContainsProjectsOrStationery(string directoryPath, params string[] exclusionPaths)
		{
			bool containsProjects = false;

			if (LongPathIO.DirectoryExists(directoryPath))
			{
				Dictionary <string,bool> exclusions = new Dictionary<string,bool>(StringComparer.OrdinalIgnoreCase);
				foreach (string path in exclusionPaths)
				{
					exclusions[path] = true;
				}

				DirectoryInfo di = new DirectoryInfo(directoryPath);
				// Only files directly in the directory are checked. Subdirectories are not
				// searched, and files in exclusionPaths are ignored.
				foreach (FileInfo fi in di.GetFiles())
				{
					if (exclusions.ContainsKey(fi.FullName) == false && Project.smProjectExtensions.ContainsKey(fi.Extension))
					{
						containsProjects = true;
						break;
					}
				}
			}

			return containsProjects;
		}

		/// <summary>
		/// Verifies that a directory is okay, i.e. can be used for a project location.
		/// </summary>
		/// <param name="directoryPath">The directory path.</param>
		/// <param name="message">Receives a message describing the reason the directory is not acceptable.</param>
		/// <returns><c>true</c> if the directory is okay, <c>false</c> if not.</returns>
		public static bool DirectoryOkay(string directoryPath, out string message, params string[] exclusionPaths)
		{
			bool okay = false;
			message = String.Empty;

			Dictionary<string, bool> exclusions = new Dictionary<string, bool>(StringComparer.OrdinalIgnoreCase);
			foreach (string path in exclusionPaths)
			{
				exclusions[path] = true;
			}
	
			// Verify the directory does contain project files.
			if (LongPathIO.DirectoryExists(directoryPath))
			{
				// An existing directory is acceptable only if it holds no project or stationery
				// file. A directory that does not exist yet is acceptable.
				okay = Project.DirectoryContainsProjectsOrStationery(directoryPath, exclusionPaths) == false;
			}
			else
			{
				okay = true;
			}

			// OK so far, guard against creating directories within project or project owned directories.
			if (okay)
			{
				string directory = directoryPath;
				// Walks up from the path to its root. If any part is named like a project folder,
				// for example Files, and its parent holds a project, the path is refused and the
				// message names that part.
				while (!string.IsNullOrEmpty(directory) & okay)
				{
					// If we encounter any part of the path that is a clone of an existing project directory, then
					// check the parent of that directory for projects.
					if (exclusions.ContainsKey(directory) == false)
					{
						string directoryName = System.IO.Path.GetFileName(directory);
						if (Project.smProjectFolders.ContainsKey(directoryName))
						{
							string parent = System.IO.Path.GetDirectoryName(directory);
							if (!string.IsNullOrEmpty(parent))
							{
								okay = Project.DirectoryContainsProjectsOrStationery(parent) == false;
							}
						}
					}

					if (okay)
					{
						directory = System.IO.Path.GetDirectoryName(directory);
					}
				}

				if (!okay)
				{
					message = Messages.CannotUseSpecialProjectDirectoryFormat(directory);
				}
			}
			else
			{
				message = Messages.DirectoryContainsProjectOrStationeryFormat(directoryPath);
			}
			
			return okay;
		}

		/// <summary>
		/// Removes the data folder beside the project file, including its contents.
		/// </summary>
		private static void RemoveLegacyDataDirectory(string projectFile)
		{
			string path = System.IO.Path.Combine(SyveTia.Common.FileUtil.GetDirectoryName(projectFile), Globals.DataFolderName);
			if (LongPathIO.DirectoryExists(path))
			{
				FileUtil.DeleteDirectory(path, true, false);
			}
		}

		/// <summary>
		/// For each global document configuration and every rule type, the global rules are merged
		/// into the matching document configuration of every format target. A target rule keeps its
		/// own parent key, properties and options, and only missing ones are copied. The global
		/// configuration is cleared afterwards, so running this twice copies nothing new.
		/// </summary>
		private static void MigrateGlobalDocumentRulesToTargetDocumentRules(Project project)
		{
			// Create document rules for each target using the rules we are using in the global target.
			foreach (DocumentConfiguration globalDocConfig in project.TargetManager.GlobalTarget.GlobalConfiguration.DocumentConfigurations)
			{
				foreach (RuleType ruleType in Enum.GetValues(typeof(RuleType)))
				{
					RuleCollection globalRules = globalDocConfig.GetRuleCollection(ruleType);
					if (globalRules != null)
					{
						foreach (Rule globalRule in globalRules)
						{
							foreach (FormatTarget formatTarget in project.TargetManager.FormatTargets)
							{
								// Targets without a configuration for this document ID are
								// skipped.
								DocumentConfiguration docConfig = formatTarget.DocumentConfigurations[globalDocConfig.ID];
								if (docConfig != null)
								{
									RuleCollection rules = docConfig.GetRuleCollection(ruleType);
									Rule rule;
									if (rules.ContainsKey(globalRule.Name))
									{
										rule = rules[globalRule.Name];
									}
									else
									{
										rule = rules.Add(globalRule.Name);
									}

									// An empty parent key on the target rule is filled from the
									// global rule. A set key is left as it is.
									if (string.IsNullOrEmpty(rule.ParentRuleKey))
									{
										rule.ParentRuleKey = globalRule.ParentRuleKey;
									}

									foreach (Property globalProperty in globalRule.Properties)
									{
										if (rule.Properties.ContainsKey(globalProperty.Key) == false)
										{
											Property property = new Property(globalProperty);
											rule.Properties.Add(property);
										}
									}

									foreach (Option globalOption in globalRule.Options)
									{
										if (rule.Options.ContainsKey(globalOption.Key) == false)
										{
											Option option = new Option(globalOption);
											rule.Options.Add(option);
										}
									}
								}
							}
						}
					}
				}

				globalDocConfig.Clear();
			}
		}

		#endregion

		public IProjectCache GetCache()
		{
			return mProjectCache;
		}

		#region + Project Creation and Loading

		/// <summary>
		/// Loads a project from a file.
		/// </summary>
		/// <param name="path">The file path.</param>
		/// <param name="askToConvert">Pass true to ask for conversion from and older version to current version, 
		/// otherwise false indicates the project should always be converted.</param>
		/// <returns>A <see cref="Project"/> object if the project is loaded, otherwise, <c>null</c> if 
		/// the project is not loaded.</returns>
		/// <exception cref="IncompatibleProjectException">Thrown if the project is from a later version.</exception>
		/// <exception cref="InvalidProjectException">Thrown if the project is invalid and cannot be loaded.</exception>
		internal static Project Load(string path, bool askToConvert)
		{
			// This code attempts to catch ProjectConversionExceptions, and based on
			// what the user tells us, to convert the project file in question.  If
			// the user tells us to convert, the load is retried.
			Project project = new Project();
			// Runs the load again after a successful conversion. Without conversion the loop runs
			// only once.
			bool recurse;
			do
			{
				recurse = false;
				try
				{
					project.LoadProject(path);
				}
				catch (ProjectConversionException ex)
				{
					IProjectConversionService svc = SyveTiaContainerApplication.GetService<IProjectConversionService>();
					if (svc == null)
						throw;					
					// With askToConvert false, the user is never asked and the file is always
					// converted. If no conversion service is registered, the original exception is
					// rethrown. A file the conversion leaves unchanged is not loaded again.
					recurse = askToConvert ? svc.AskConvert(path) : true;
					if (recurse)
						recurse = ProjectConversionHelper.Convert(path, ex.Version);
					if (!recurse)
						throw new ProjectConversionException(Strings.ProjectNotConverted, path, ex.Version);
				}
				catch (Exception)
				{
					project.Close();
					throw;
				}
			} while (recurse);

			return project;
		}

		/// <summary>
		/// Creates a new project.
		/// </summary>
		/// <param name="projectFilePath"></param>
		/// <returns>A new project.</returns>
		internal static Project NewProject(string projectFilePath, TargetInfo targetInfo)
		{
			Project project = null;
			
			try
			{
        projectFilePath = SyveTia.Common.FileUtil.GetAbsoluteFrom(
          projectFilePath,
          Environment.CurrentDirectory,
          FileAttributes.Directory
        );

				string directory = SyveTia.Common.FileUtil.GetDirectoryName(projectFilePath);
				if (!LongPathIO.DirectoryExists(directory))
				{
					LongPathIO.CreateDirectory(directory);
				}

				if (targetInfo != null)
				{
					// A target is added only when targetInfo is given. Otherwise the project
					// starts with no format target.
					project = new Project(projectFilePath, targetInfo);
				}
				else
				{
					project = new Project(projectFilePath);
				}
				
				// The project is saved before the adapter configurations are added below, so those
				// entries exist in memory only until the next save.
				project.Save();

				project.EnsureUserFilesDirectoryExists();

				// A new project never goes through LoadProject, so ProjectLoaded is raised here
				// directly.
				project.OnProjectLoaded();
			}
			catch( Exception )
			{
				// On failure the half-built project is closed to drop its in-use flag. The target
				// directory created above is left in place.
				if (project != null)
				{
					project.Close();
					project = null;
				}

				throw;
			}

			// Add the default configuration of each installed tool adapter.
			Dictionary<string, string> props = new Dictionary<string, string>();
			foreach (ToolAdapterInfo info in ToolFactory.Instance)
			{
        using (IToolAdapter adapter = ToolFactory.Instance.Create(info.ToolName, props, false))
        {
          // Each configuration is added to the collection before its entries are filled from the
          // adapter's defaults.
          AdapterConfiguration ac = new AdapterConfiguration(project.AdapterConfigurations.Entries);
          ac.Name = adapter.Name;

          project.AdapterConfigurations.Entries.Add(ac);
          // Get default configuration
          foreach (KeyValuePair<string, string> dpair in adapter.DefaultConfiguration)
          {
            ac.Entries.Add(new AdapterConfigurationEntry(ac.Entries, dpair.Key, dpair.Value));
          }
        }
      }

			return project;
		}

		/// <summary>
		/// Builds a project folder from stationery in six progress steps: Files, Formats, Targets
		/// and Plugins folders, then the manifest and project file, then load and save. Abort is
		/// checked between steps. Any failure deletes the whole target directory.
		/// </summary>
		internal static Project NewProjectFromStationery(string stationeryFile, string projectFilePath, SyveTia.Common.Logging.IProgress progress)
		{
			Project project = null;
			string directory = string.Empty;

			try
			{
				string sourceDirectory = SyveTia.Common.FileUtil.GetDirectoryName(stationeryFile);
				directory = SyveTia.Common.FileUtil.GetDirectoryName(projectFilePath);

				// Create the parent directory
				if (!LongPathIO.DirectoryExists(directory))
				{
					LongPathIO.CreateDirectory(directory);
				}

				// The outer step count of 6 covers the six inner steps below.
				using (progress.CreateStep(6))
				{
					using (IProgressStep step = progress.CreateStep(1))
					{
						// Copy the files folder.
						string sourceFilesFolder = System.IO.Path.Combine(sourceDirectory, Globals.FilesFolderName);
						if (LongPathIO.DirectoryExists(sourceFilesFolder))
						{
							step.Status = Strings.CopyingFilesFolder;
							FileHelper.CopyDirectory(sourceFilesFolder, System.IO.Path.Combine(directory, Globals.FilesFolderName), true, progress);
						}
					}

					if (progress.Abort)
					{
						throw new OperationCanceledException();
					}

					using (IProgressStep step = progress.CreateStep(1))
					{
						// Copy the probably empty formats folder.
						string sourceFormatsDirectory = System.IO.Path.Combine(sourceDirectory, Globals.FormatsFolderName);
						if (LongPathIO.DirectoryExists(sourceFormatsDirectory))
						{
							step.Status = Strings.CopyingFormatsFolder;
							FileHelper.CopyDirectory(sourceFormatsDirectory, System.IO.Path.Combine(directory, Globals.FormatsFolderName), true, progress);
						}
					}

					if (progress.Abort)
					{
						throw new OperationCanceledException();
					}

					using (IProgressStep step = progress.CreateStep(1))
					{	
						// Copy the targets folder if it exists.
						string stationeryTargets = System.IO.Path.Combine(sourceDirectory, Globals.TargetsFolderName);
						if (LongPathIO.DirectoryExists(stationeryTargets))
						{
							step.Status = Strings.CopyingTargetsFolder;
							FileHelper.CopyDirectory(stationeryTargets, System.IO.Path.Combine(directory, Globals.TargetsFolderName), true, progress);
						}
					}

					if (progress.Abort)
					{
						throw new OperationCanceledException();
					}

					using (IProgressStep step = progress.CreateStep(1))
					{	
						// Copy the plugins folder if it exists.
						string stationeryPlugins = System.IO.Path.Combine(sourceDirectory, Globals.PluginsFolderName);
						if (LongPathIO.DirectoryExists(stationeryPlugins))
						{
							step.Status = Strings.CopyingPluginsFolder;
							FileHelper.CopyDirectory(stationeryPlugins, System.IO.Path.Combine(directory, Globals.PluginsFolderName), true, progress);
						}
					}

					if (progress.Abort)
					{
						throw new OperationCanceledException();
					}

					using (IProgressStep step = progress.CreateStep(1))
					{
						// Copy manifest if exists
						string stationeryManifest = StationeryBuilder.GetManifestName(stationeryFile);
						if (LongPathIO.FileExists(stationeryManifest))
						{
							// The manifest is always written under the fixed stationery manifest
							// name, whatever the source file was called.
							string manifest = System.IO.Path.Combine(directory, StationeryManifestFilename);
							LongPathIO.CopyFile(stationeryManifest, manifest);
							FileUtil.UnsetReadOnly(manifest);
						}

						// Copy the stationery in
						if (IsStationeryFile(stationeryFile))
						{
							// A stationery source is copied byte for byte. The read-only flag is
							// cleared so the project can be saved over it.
							LongPathIO.CopyFile(stationeryFile, projectFilePath);
							FileUtil.UnsetReadOnly(projectFilePath);
						}
						else
						{
							// Load the project and save as stationery.
							Project sourceProject = Project.Load(stationeryFile, true);
							try
							{
								SaveSettings settings = new SaveSettings();
								settings.SaveAsStationery = true;
								settings.Targets.AddRange(sourceProject.TargetManager.FormatTargets);
								using (FileStream stream = LongPathIO.OpenFile(projectFilePath, FileMode.Create))
								{
									sourceProject.SaveAs(stream, settings);
								}
								FileUtil.UnsetReadOnly(projectFilePath);
							}
							finally
							{
								// The source project is always closed, even when writing fails, so
								// its workspace lock is released.
								sourceProject.Close();
							}
						}
					}

					if (progress.Abort)
					{
						throw new OperationCanceledException();
					}

					using (IProgressStep step = progress.CreateStep(1))
					{
						step.Status = Strings.LoadingProject1;
						// The copy is loaded without asking, so an out-of-date file is converted
						// silently. Conversion errors are reported below against the stationery
						// file.
						project = Project.Load(projectFilePath, false);
						// Recording the origin before saving is what links the new project to its
						// stationery for later synchronization.
						project.mOrigin.File = stationeryFile;
						project.Save();
					}
				}
			}
			catch (Exception ex)
			{
				// The cleanup deletes the whole target directory, including anything that was in
				// it before this call.
				if (LongPathIO.DirectoryExists(directory))
				{
					FileUtil.DeleteDirectory(directory, false, false);
				}
				project = null;
				if (ex is ProjectConversionException)
				{
					ProjectConversionException exception = ex as ProjectConversionException;
					throw new ProjectConversionException(ErrorStrings.StationeryUpdateRequired, stationeryFile, exception.Version);
				}

				if (ex is IncompatibleProjectException)
					throw new IncompatibleProjectException(ErrorStrings.IncompatibleStationeryFormat(PublisherApplication.Application.ApplicationName));

				throw;
			}

			return project;
		}

		#endregion

		#region + Close and Save

		/// <summary>
		/// Closes the project.
		/// </summary>
		public void Close()
		{
			OnProjectClosing();
			
			if (mLog != null)
			{
				mLog.Dispose();
				mLog = null;
			}

			if (mProjectCache != null)
			{
				mProjectCache.Dispose();
				mProjectCache = null;
			}

			if (mGroupManager != null)
			{
				mGroupManager.Dispose();
				mGroupManager = null;
			}

			// The target manager is only dropped and not disposed.
			if (mTargetManager != null)
				mTargetManager = null;

			// Remove the in-use flag
			try
			{
        string inUse = System.IO.Path.Combine(mWorkspaceDirectory, Globals.InUseFileName);
			  if (LongPathIO.FileExists(inUse))
			  {
			    LongPathIO.DeleteFile(inUse);
			  }
			}
			catch
			{
			}
			// Clears the name and the derived folder paths. The directory and workspace path
			// values are kept.
			SetPath(null);
		}
		
		/// <summary>
		/// Saves the project.
		/// </summary>
		public void Save()
		{
			SaveAs(mPath);
			
			mProjectCache.Save();
			
			SetDirtyFlag(false);
		}

		private void SaveAs(string path)
		{
			// FileMode.Create truncates any existing file, so a failure while serializing can
			// leave a partial file behind.
			using (FileStream writer = LongPathIO.OpenFile(path, FileMode.Create))
			{
        SaveSettings settings = new SaveSettings();
        settings.SaveAsStationery = mIsStationery;
        settings.Targets.AddRange(mTargetManager.FormatTargets);
			  SaveAs(writer, settings);

				// Stationery gets its manifest regenerated on every save.
				if (settings.SaveAsStationery)
				{
					StationeryBuilder.CreateManifest(path);
				}
			}
		}

		internal void SaveAs(Stream stream, SaveSettings settings)
		{
			using (XmlTextWriter writer = new XmlTextWriter(stream, Encoding.UTF8))
			{
				writer.Formatting = System.Xml.Formatting.Indented;

				Serialize(writer, settings);

				writer.Flush();
			}
		}

		/// <summary>
		/// Sets the project path. A null or empty path leaves the directory unchanged and clears
		/// the derived paths.
		/// </summary>
		private void SetPath(string path)
		{
			// --path
			mPath = path;
			if (!string.IsNullOrEmpty(mPath))
			{
				mDirectory = SyveTia.Common.FileUtil.GetDirectoryName(mPath);
			}
			UpdateProjectInformation();
		}

		/// <summary>
		/// Derives every per-project path from mPath and mDirectory. It also moves the in-use flag
		/// from the previous workspace to the new one, which depends on both the path and the
		/// project ID.
		/// </summary>
		private void UpdateProjectInformation()
		{
			// The previous workspace gives up its lock and is deleted only if it is completely
			// empty. Errors during that cleanup are ignored.
			if (!string.IsNullOrEmpty(mWorkspaceDirectory))
			{
				// We are changing path, let's give up the lock on the last workspace.
        string inUse = System.IO.Path.Combine(mWorkspaceDirectory, Globals.InUseFileName);
			  if (LongPathIO.FileExists(inUse))
			  {
			    LongPathIO.DeleteFile(inUse);
			  }

				// Clean it up.
				try
				{
					DirectoryInfo dir = new DirectoryInfo(mWorkspaceDirectory);
					if (dir.GetDirectories().Length == 0 && dir.GetFiles().Length == 0)
					{
						FileUtil.DeleteDirectory(mWorkspaceDirectory, false, false);
					}
				}
				catch
				{
				}
			}

			if (!string.IsNullOrEmpty(mPath))
			{
				// --name
				mProjectName = System.IO.Path.GetFileNameWithoutExtension(mPath);
				mUserFilesDirectory = System.IO.Path.Combine(mDirectory, Globals.FilesFolderName);
				mProjectFormatsDirectory = System.IO.Path.Combine(mDirectory, Globals.FormatsFolderName);
				mProjectTargetsDirectory = System.IO.Path.Combine(mDirectory, Globals.TargetsFolderName);
				mProjectPluginsDirectory = System.IO.Path.Combine(mDirectory, Globals.PluginsFolderName);
				mLogsDirectory = System.IO.Path.Combine(mDirectory, Globals.LogsFolderName);
				mReportsDirectory = System.IO.Path.Combine(mDirectory, Globals.ReportsFolderName);

				// --datadirectory (workspace)
				IWorkspaceManager workspaceManager = SyveTiaContainerApplication.GetService<IWorkspaceManager>();
				// The workspace manager maps the path and project ID to a workspace folder. This
				// is why a project needs an ID before its path is set.
				mWorkspaceDirectory = workspaceManager.GetWorkspaceDirectoryPath(this.mPath, this.mProjectID);
				if (!LongPathIO.DirectoryExists(mWorkspaceDirectory))
				{
					LongPathIO.CreateDirectory(mWorkspaceDirectory);
				}
				// Writing this file marks the workspace as in use. Close and the next path change
				// delete it.
				using (StreamWriter sw = LongPathIO.CreateTextFile(System.IO.Path.Combine(mWorkspaceDirectory, Globals.InUseFileName)))
				{
					sw.WriteLine("inuse");
				}

				mDataDirectory = System.IO.Path.Combine(mWorkspaceDirectory, Globals.DataFolderName);

				// --manifestfile
				m_ManifestFile = StationeryBuilder.GetManifestName(mPath);

				// --filesdirectory
				try
				{
					if (!LongPathIO.DirectoryExists(mUserFilesDirectory))
					{
						LongPathIO.CreateDirectory(mUserFilesDirectory);
					}
				}
				catch
				{
				}
			}
			else
			{
				m_ManifestFile = null;
				mProjectName = null;
				mUserFilesDirectory = null;
				mProjectFormatsDirectory = null;
				mProjectTargetsDirectory = null;
				mProjectPluginsDirectory = null;
				mLogsDirectory = null;
				mReportsDirectory = null;
				mDataDirectory = null;
			}
		}


		#endregion

		#region + Other Project Functions

		/// <summary>
		/// Does nothing while loading or when the value does not change, so DirtyChanged fires only
		/// on real transitions.
		/// </summary>
		internal void SetDirtyFlag(bool dirty)
		{
			if (!IsLoading && mIsDirty != dirty)
			{
				mIsDirty = dirty;

				OnDirtyStatusChanged();
			}
		}

		/// <summary>
		/// Every model change marks the project dirty and gets a new change ID. Both are skipped
		/// while loading.
		/// </summary>
		internal void IncrementChangeID()
		{
			if (!IsLoading)
			{
				SetDirtyFlag(true);
				mChangeID = Utilities.GenerateID();
			}
		}

		/// <summary>
		/// Suspends project-level events from occuring.
		/// </summary>
		public void SuspendEvents()
		{
			if (!mEventsSuspended)
			{
				mEventsSuspended = true;
			}
		}

		/// <summary>
		/// Resumes project-level events from occuring.
		/// </summary>
		public void ResumeEvents()
		{
			if (mEventsSuspended)
			{
				mEventsSuspended = false;
			}
		}

		private void EnsureUserFilesDirectoryExists()
		{
			string directory = this.UserFilesDirectory;

			if (!LongPathIO.DirectoryExists(directory))
			{
				LongPathIO.CreateDirectory(directory);
			}
		}

		#endregion

		#region + Protected On Methods

		/// <summary>
		/// Called by internal objects when a dirty status change happens.
		/// </summary>
		protected void OnDirtyStatusChanged()
		{
			if(!mEventsSuspended)
			{
				if(mDirtyChanged != null)
					mDirtyChanged(new ProjectEventArgs(this));
			}
		}

		/// <summary>
		/// Handlers run once, then the list is cleared. Subscribers added after loading must attach
		/// again to hear a later load.
		/// </summary>
		private void OnProjectLoaded()
		{
			if(mProjectLoaded != null)
			{
				mProjectLoaded(new ProjectEventArgs(this));
				mProjectLoaded = null;
			}
		}
		/// <summary>
		/// Called when the project is closing so clients can get a last chance to save settings etc.
		/// </summary>
		protected void OnProjectClosing()
		{
			if(mProjectClosing != null)
				mProjectClosing(new ProjectEventArgs(this));
		}

		#endregion

		#region + Project Event Handler Implementations

		/// <summary>
		/// Makes the project as being dirty.
		/// </summary>
		private void ProjectSettings_SubObjectPropertyChanged(PropertyChangeInfo changeInfo)
		{
			SetDirtyFlag(true);
		}
				
		#endregion

		#region + Synchronization Methods

		/// <summary>
		/// Synchronizes this project with the specified stationery file.
		/// </summary>
		/// <param name="stationeryFile">The stationery file.</param>
		/// <param name="settings">The synchronization settings.</param>
		public void Synchronize(string stationeryFile, ProjectSynchronizationSettings settings, SyveTia.Common.Logging.IProgress progress)
		{
			Synchronize(stationeryFile, settings, progress, this.Logger);
		}

		/// <summary>
		/// Synchronizes this project with the specified stationery file.
		/// </summary>
		/// <param name="stationeryFile">The stationery file.</param>
		/// <param name="settings">The synchronization settings.</param>
		public void Synchronize(string stationeryFile, ProjectSynchronizationSettings settings, SyveTia.Common.Logging.IProgress progress, Logger logger)
		{
			//Pre-2.5 code did not put the project in an synchronized state.  We are failing silently because we do not want
			//to prevent the opening of the project.
			//When pre-2.5 format is encountered we do want to Q&A the user to convert the stationery... but project open does
			//not allow it.
			//New projects may encounter pre-2.5 stationery through the direct open/run of the stationery.
			try
			{
				// Busy reports true while this flag is set. The finally block clears it on every
				// exit.
				mSynchronizing = true;
				if (LongPathIO.FileExists(stationeryFile))
				{
					// Passing true means the user may be asked to convert the stationery.
					// Declining throws the conversion exception that is swallowed below.
					Project project = Project.Load(stationeryFile, true);
					if (project != null)
					{
						ProjectSynchronization synchronization = new ProjectSynchronization(project, this, progress);
						synchronization.Synchronize(settings);
						mOrigin.File = stationeryFile;
						project.Close();
						project = null;
					}
				}
				else
				{
					logger.User.Warn(Messages.LogWarnFormat(Messages.UnableToSyncStationeryNotFoundFormat(stationeryFile)));
				}
			}
			catch (ProjectConversionException)
			{
				return;
			}
			finally
			{
				mSynchronizing = false;
			}
		}

		/// <summary>
		/// A missing directory counts as compatible. Otherwise any file the glob filter lets
		/// through makes the overrides incompatible.
		/// </summary>
		private static bool OverridesAreCompatible(string overrideDirectoryPath)
		{
			// Traverse the override directory to make sure there are not any include or script conflicts, which SyveTia Publish Core
			// no longer supports.
			bool compatible;
			if (LongPathIO.DirectoryExists(overrideDirectoryPath))
			{
				compatible = true;
				// The glob filter arguments decide which files count as conflicts, and the
				// delegate flags the first file it is called with. The traversal still finishes
				// after that.
				IWalkFilter filter = new GlobFilter("*", "", "format.wwfmt *.asp *.scss *.xsl *.js", "");
				Walk.Traverse(overrideDirectoryPath, filter, delegate(string filePath) { compatible = false; }, delegate(string directoryPath) { });
			}
			else
			{
				compatible = true;
			}
			return compatible;
		}

		/// <summary>
		/// Determines whether the project has overrides that are compatible with the current version of SyveTia Publish Core.
		/// </summary>
		/// <returns><c>true</c> if the overrides are compatible, otherwise, <c>false</c>.</returns>
		/// <remarks>
		/// Prior to SyveTia Publish Core format files and skins could reference external files defined by absolute and relative paths
		/// which required no additional definition. To improve security and make definitions more explicit the use of reference
		/// paths and tokens is required. Such paths include root, includes, and script categories.
		/// </remarks>
		public bool OverridesAreCompatible()
		{
			bool formatOverrides = OverridesAreCompatible(this.ProjectFormatsDirectory);
			bool targetOverrides = OverridesAreCompatible(this.ProjectTargetsDirectory);

			return formatOverrides && targetOverrides;
		}

		#endregion

		#region + Compatibility methods

		/// <summary>
		/// Adds an explicit toc-level of none to every paragraph rule that lacks one, walking child
		/// rules depth first. Rules that already have a value are not changed.
		/// </summary>
		private void Compatibility_TOCAutoDetect(RuleCollection paragraphRules)
		{
			foreach (Rule rule in paragraphRules)
			{
				if (!rule.Options.ContainsKey("toc-level"))
				{
					Option option = new Option("toc-level", "none", ValueSource.Explicit);
					rule.Options.Add(option);
				}
				Compatibility_TOCAutoDetect(rule.ChildRules);
			}
		}
		public void Compatibility_TOCAutoDetect()
		{
			RuleCollection paragraphRules = this.TargetManager.GlobalTarget.Configuration.GetRuleCollection(RuleType.Paragraph);
			this.Compatibility_TOCAutoDetect(paragraphRules);
		}

		/// <summary>
		/// Same walk as the TOC fix, adding an explicit split-priority of none where it is missing.
		/// </summary>
		private void Compatibility_SplitPriorityUseTOCLevel(RuleCollection paragraphRules)
		{
			foreach (Rule rule in paragraphRules)
			{
				if (!rule.Options.ContainsKey("split-priority"))
				{
					Option option = new Option("split-priority", "none", ValueSource.Explicit);
					rule.Options.Add(option);
				}
				Compatibility_SplitPriorityUseTOCLevel(rule.ChildRules);
			}
		}
		public void Compatibility_SplitPriorityUseTOCLevel()
		{
			RuleCollection paragraphRules = this.TargetManager.GlobalTarget.Configuration.GetRuleCollection(RuleType.Paragraph);
			this.Compatibility_SplitPriorityUseTOCLevel(paragraphRules);
		}

		/// <summary>
		/// Only targets whose format name is one of the two Reverb names get the search setting. An
		/// existing value is kept.
		/// </summary>
		public void Compatibility_ReverbSearch()
		{
			foreach (FormatTarget target in this.TargetManager.FormatTargets)
			{
				if (String.Compare(target.FormatInfo.Name, "SyveTia Reverb", StringComparison.OrdinalIgnoreCase) == 0
					|| String.Compare(target.FormatInfo.Name, "SyveTia Reverb 2.0", StringComparison.OrdinalIgnoreCase) == 0)
				{
					if (!target.Configuration.Settings.ContainsKey("search-implementation"))
					{
						ConfigurationSetting setting = new ConfigurationSetting("search-implementation", "search-implementation-google");
						target.Configuration.Settings.Add(setting);
					}
				}
			}
		}

		/// <summary>
		/// Compatibility API for copying plugins from the runtime install back to the project.
		/// </summary>
		private void Compatibility_Plugins_Process(FormatTarget param_format_target, List<Plugin> param_plugins, string param_format_version)
		{
			foreach (Plugin l_plugin in param_plugins)
			{
				try
				{
					// Check to see if this plugin needs to be synced.
					if (String.Compare(l_plugin.Version, param_format_version, StringComparison.Ordinal) != 0)
					{
						// Compute private path
						String l_private_path = System.IO.Path.Combine(Plugins.DetermineFormatPluginsBaseDirectoryPath(param_format_target.EngineTarget.TransformManager.UriMapper, l_plugin.Layer), System.IO.Path.GetFileName(l_plugin.Path));

						// Check to see if a private copy exists.
						if (LongPathIO.FileExists(l_private_path) && String.Compare((new Plugin(l_private_path)).Version, param_format_version, StringComparison.Ordinal) == 0)
						{
							// Copy the private plugin to here.
							FileUtil.CopyIfDifferent(l_private_path, l_plugin.Path, false, false);
						}
					}
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Brings plugin copies in line with the format version. {Current} means the project's
		/// runtime version, for example 2024.1 instead of the marker text.
		/// </summary>
		public void Compatibility_Plugins()
		{
			// Decide which version we are syncing from.
			string param_format_version = this.FormatVersion;
			// The marker is compared case-sensitively here, while the FormatVersion setter
			// compares it without case.
			if (String.Compare(param_format_version, Project.FormatVersionValueCurrent, StringComparison.Ordinal) == 0)
			{
				param_format_version = this.RuntimeVersion;
			}

			// Iterate format and target targets
			foreach (FormatTarget l_format_target in this.TargetManager.FormatTargets)
			{
				// Guard against non-Reverb formats because it may not support version numbers.
				if (String.Compare(l_format_target.FormatInfo.Name, "SyveTia Reverb", StringComparison.OrdinalIgnoreCase) == 0
					|| String.Compare(l_format_target.FormatInfo.Name, "SyveTia Reverb 2.0", StringComparison.OrdinalIgnoreCase) == 0)
				{
					// Iterate format plugins
					List<Plugin> l_format_plugins = Plugins.Scan(l_format_target.FormatPluginsDirectory);
					Compatibility_Plugins_Process(l_format_target, l_format_plugins, param_format_version);

					// Iterate target plugins				
					l_format_plugins = Plugins.Scan(l_format_target.TargetPluginsDirectory);
					Compatibility_Plugins_Process(l_format_target, l_format_plugins, param_format_version);
				}
			}
		}

		#endregion
	}
}
