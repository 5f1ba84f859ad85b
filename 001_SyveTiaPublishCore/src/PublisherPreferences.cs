using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using SyveTia.Common;
using SyveTia.Common.Collections;
using SyveTia.Common.Util;
using SyveTia.Common.Windows;
using SyveTia.License;
using SyveTia.Publish.Core.Common;
using SyveTia.Publish.Core.Deployment;
using SyveTia.Publish.Core.Project;
using SyveTia.Tools;

namespace SyveTia.Publish.Core
{
	/// <summary>
	/// PublisherPreferences handles the user of appplication (an administrator) preferences, which are common
	/// to all projects.  The file preferences.prefs contains such information as the current default
	/// directory for new projects etc.
	/// </summary>
	public class PublisherPreferences
	{
		#region Private member variables
		/// <summary>
		/// True when the preferences of the server version are used
		/// </summary>
		private bool mServerPreferences;

		/// <summary>
		/// The family preferences which are shared by all versions are stored here.
		/// Typically non-critical information and size hogs are stored here,
		/// such as license keys, log file locations, recent projects etc.
		/// </summary>
		private string sFamilyPreferencesDirectory = null;

		/// <summary>
		/// The os directory for for the preferences
		/// Typically critical information which needs to be synchronized with a current
		/// version is stored here, such as file mappings.
		/// </summary>
		private string sApplicationPreferencesDirectory = null;

		/// <summary>
		/// the file mapping objects
		/// </summary>
		private FileMappingCollection sFileMappings = null;
		/// <summary>
		/// The timestamp starts at construction time, so the first check within two seconds never
		/// reloads, and a file whose write time equals this value is treated as current.
		/// </summary>
		private DateTime sFileMappingsLastWriteTime = DateTime.UtcNow;

		/// <summary>
		/// the deployment setting objects 
		/// </summary>
		private DeploySettingCollection sDeploySettings = null;
		private DateTime sDeploySettingsLastWriteTime = DateTime.UtcNow;
		/// <summary>
		/// Holds the message from the last failed load, and null after a successful one;
		/// TryGetDeploySettings reports it even when no exception is rethrown.
		/// </summary>
		private string sDeploySettingsReadError = null;

		
		#region pref variables

		/// <summary>
		/// Space-separated extension lists used as defaults when no value has been stored.
		/// </summary>
		private string smDefaultTextExtensions = ".txt .htm .html .asp .css .js .xml .xsl .fti .wwfmt";
		private string smDefaultImageExtensions = ".jpg .jpeg .gif .svg .png .bmp";
		
		/// <summary>
		/// local application data path-based preferences
		/// </summary>
		private LocalAppDataPathStore sPreferences = null;

		#endregion pref variables

		private string mDefaultSettingsFolder;
		private string mEvalutionFolder;

		private const string DefaultSettingsKey = "DefaultSettings";
		private const string DefaultSettingsFolderName = "Default Settings";
		private const string EvaluationPathKey = "EvaluationPath";
		private const string EvaluationFolderName = "Evaluation";

		#endregion Private member variables

		#region Public Member Variables
		/// <summary>
		/// The list of all current file mappings For a tool
		/// </summary>
		public FileMappingCollection FileMappings
		{
			get
			{
				// When the file on disk changed, it is re-read into a fresh collection and copied
				// over the cached one only if it yielded entries, so an emptied or unreadable file
				// keeps the previous mappings.
				if (!PreferenceInfoUpToDate(FileMappingsPath, ref sFileMappingsLastWriteTime))
				{
					FileMappingCollection m = new FileMappingCollection();
					m.Deserialize(FileMappingsPath);
					if (m.Count > 0)
						m.CopyTo(sFileMappings);
				}
				return sFileMappings;
			}
		}

		/// <summary>
		/// The list of all current deployment settings that are global to a SyveTia Publisher
		/// </summary>
		public DeploySettingCollection DeploySettings
		{
			get
			{
				// An up-to-date file that has since been deleted clears a stale read error and the
				// cached settings, so callers see an empty, error-free collection instead of the
				// last failure.
				if (PreferenceInfoUpToDate(DeploymentSettingsPath, ref sDeploySettingsLastWriteTime))
				{
					if (sDeploySettingsReadError != null && !LongPathIO.FileExists(DeploymentSettingsPath))
					{
						sDeploySettings.Clear();
						sDeploySettingsReadError = null;
					}
				}
				else
				{
					// The cache is cleared before reloading, so if the load throws, the collection
					// stays empty and the error text is kept for TryGetDeploySettings.
					sDeploySettings.Clear();
					this.LoadDeploySettings();
				}
				return sDeploySettings;
			}
		}

		/// <summary>
		/// The filename of the file mapping pref file
		/// </summary>
		private string FileMappingsPath
		{
			get
			{
				return Path.Combine(FamilyPreferencesDirectory, "filemapping.prefs");
			}
		}

		/// <summary>
		/// The filename of the deployment settings pref file
		/// </summary>
		public string DeploymentSettingsPath
		{
			get
			{
				return Path.Combine(FamilyPreferencesDirectory, "deploy.prefs");  
			}
		}

		/// <summary>
		/// Default seetings folder
		/// </summary>
		public string DefaultSettingsFolder
		{
			get { return mDefaultSettingsFolder; }
		}

		/// <summary>
		/// Evalutaion Folder
		/// </summary>
		public string EvaluationFolder
		{
			get { return mEvalutionFolder; }
		}

		/// <summary>
		/// Folder name for evaluation projects
		/// </summary>
		public string EvalutionProjectsFolder
		{
			get { return Globals.ProjectsFolderName; }
		}

		/// <summary>
		/// Folder name for evaluation stationary files
		/// </summary>
		public string EvaluationStationeryFolder
		{
			get { return Globals.StationeryFolderName; }
		}

		/// <summary>
		/// Determine whether SyveTia Publisher displays the preview window on import
		/// </summary>
		public bool DisplayPreviewOnImport
		{
			get
			{
				bool preference;
				// A stored value that is not "True" or "False" falls back to true, the same as the
				// default.
				if (!bool.TryParse(GetApplicationPref("DisplayPreviewOnImport", bool.TrueString), out preference))
				{
					preference = true;
				}
				return preference;
			}
			set
			{
				this.SetApplicationPref("DisplayPreviewOnImport", value);
			}
		}

		/// <summary>
		/// Determine whether SyveTia Publisher displays the preview window or performs double-click action
		/// </summary>
		public bool DisplayPreviewOnDoubleClick
		{
			get
			{
				bool preference;
				if (!bool.TryParse(GetApplicationPref("DisplayPreviewOnDoubleClick", bool.TrueString), out preference))
				{
					preference = true;
				}
				return preference;
			}
			set
			{
				this.SetApplicationPref("DisplayPreviewOnDoubleClick", value);
			}
		}

		/// <summary>
		/// External diff program for tracked changes
		/// </summary>
		public string DiffProgram
		{
			get
			{
				return GetApplicationPref("DiffProgram", String.Empty);
			}
			set
			{
				this.SetApplicationPref("DiffProgram", value);
			}
		}

		/// <summary>
		/// External diff command for tracked changes
		/// </summary>
		public string DiffCommand
		{
			get
			{
				return GetApplicationPref("DiffCommand", String.Empty);
			}
			set
			{
				this.SetApplicationPref("DiffCommand", value);
			}
		}

		/// <summary>
		/// Text editor program to use for editing text files
		/// </summary>
		public string TextEditor
		{
			get
			{
				return GetApplicationPref("TextEditor", String.Empty);
			}
			set
			{
				this.SetApplicationPref("TextEditor", value);
			}
		}

		/// <summary>
		/// Whether the Windows default text editor is used for editing text files
		/// </summary>
		public bool UseWindowsTextEditor
		{
			get
			{
				bool preference;
				if (!bool.TryParse(GetApplicationPref("UseWindowsTextEditor", bool.TrueString), out preference))
				{
					preference = true;
				}
				return preference;
			}

			set
			{
				SetApplicationPref("UseWindowsTextEditor", value);
			}
		}

		/// <summary>
		/// File extensions to use for editing text file
		/// </summary>
		public string TextEditorFileExtensions
		{
			get
			{
				return GetApplicationPref("TextEditorFileExtensions", smDefaultTextExtensions);
			}
			set
			{
				this.SetApplicationPref("TextEditorFileExtensions", value);
			}
		}

		/// <summary>
		/// Image editor program to use for editing image files
		/// </summary>
		public string ImageEditor
		{
			get
			{
				return GetApplicationPref("ImageEditor", String.Empty);
			}
			set
			{
				this.SetApplicationPref("ImageEditor", value);
			}
		}

		/// <summary>
		/// File extensions to use for editing image file
		/// </summary>
		public string ImageEditorFileExtensions
		{
			get
			{
				return GetApplicationPref("ImageEditorFileExtensions", smDefaultImageExtensions);
			}
			set
			{
				this.SetApplicationPref("ImageEditorFileExtensions", value);
			}
		}

		/// <summary>
		/// Whether the Windows default image editor is used for editing image files
		/// </summary>
		public bool UseWindowsImageEditor
		{
			get
			{
				bool preference;
				if (!bool.TryParse(GetApplicationPref("UseWindowsImageEditor", bool.TrueString), out preference))
				{
					preference = true;
				}
				return preference;
			}

			set
			{
				SetApplicationPref("UseWindowsImageEditor", value);
			}
		}

		/// <summary>
		/// Foreground color preference for the build output
		/// </summary>
		public string LogForegroundColor
		{
			get
			{
				return GetApplicationPref("LogForegroundColor", "Black");
			}
			set
			{
				this.SetApplicationPref("LogForegroundColor", value);
			}
		}

		/// <summary>
		/// Background color preference for the build output
		/// </summary>
		public string LogBackgroundColor
		{
			get
			{
				return GetApplicationPref("LogBackgroundColor", "Control");
			}
			set
			{
				this.SetApplicationPref("LogBackgroundColor", value);
			}
		}

		/// <summary>
		/// Warning color preference for the build output
		/// </summary>
		public string LogWarningColor
		{
			get
			{
				return GetApplicationPref("LogWarningColor", "ForestGreen");
			}
			set
			{
				this.SetApplicationPref("LogWarningColor", value);
			}
		}

		/// <summary>
		/// Error color preference for the build output
		/// </summary>
		public string LogErrorColor
		{
			get
			{
				return GetApplicationPref("LogErrorColor", "Red");
			}
			set
			{
				this.SetApplicationPref("LogErrorColor", value);
			}
		}

		/// <summary>
		/// Word wrap preference for the build output
		/// </summary>
		public bool LogWordWrap
		{
			get
			{
				bool preference;
				// The default is false, but an unparsable stored value yields true.
				if (!bool.TryParse(GetApplicationPref("LogWordWrap", bool.FalseString), out preference))
				{
					preference = true;
				}
				return preference;
			}
			set
			{
				this.SetApplicationPref("LogWordWrap", value);
			}
		}

		/// <summary>
		/// FOnt name preference for the build output
		/// </summary>
		public string LogFontName
		{
			get
			{
				return GetApplicationPref("LogFontName", "Tahoma");
			}
			set
			{
				this.SetApplicationPref("LogFontName", value);
			}
		}

		/// <summary>
		/// Font size preference for the build output
		/// </summary>
		public float LogFontSize
		{
			get
			{
				float preference;
				// Commas are turned into dots and the value is parsed with invariant culture, so
				// "8,25" saved under a comma-decimal locale still reads as 8.25.
				if (!float.TryParse(GetApplicationPref("LogFontSize", "8.25").Replace(',', '.'), NumberStyles.Float, NumberFormatInfo.InvariantInfo, out preference))
				{
					preference = 8.25f;
				}
				return preference;
			}
			set
			{
				// Written with invariant formatting so the getter can parse it back regardless of
				// the current culture.
				string text = Convert.ToString(value, NumberFormatInfo.InvariantInfo);
				this.SetApplicationPref("LogFontSize", text);
			}
		}

		/// <summary>
		/// Base directory preference for the new projects
		/// </summary>
		public string DefaultProjectLocation
		{
			get
			{
				string myDocuments = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
				return GetApplicationPref("DefaultProjectLocation", myDocuments);
			}
			set
			{
				this.SetApplicationPref("DefaultProjectLocation", value);
			}
		}

		public string DefaultStationeryDirectory
		{
			get
			{
				// Defaults to the stationery folder beside the entry executable; GetEntryAssembly
				// can return null when hosted from unmanaged code.
				string path = Path.Combine(
					FileUtil.GetDirectoryName(Assembly.GetEntryAssembly().Location),
					Globals.StationeryFolderName);
				return GetApplicationPref("DefaultStationeryDirectory", path);
			}
			set
			{
				this.SetApplicationPref("DefaultStationeryDirectory", value);
			}
		}

		#region Advanced

		/// <summary>
		/// Gets preferences
		/// </summary>
		public SyveTia.Common.Preferences Preferences
		{
			get
			{
				// Created lazily because the file path depends on ApplicationPreferencesDirectory,
				// which throws until Initialize has run.
				if (this.sPreferences == null)
					this.sPreferences = new LocalAppDataPathStore(this.GeneralPrefFile);
				return this.sPreferences;
			}
		}

		public SyveTia.Common.Preferences GeneralPrefs
		{
			get
			{
				return Preferences.GetUserNode("General");
			}
		}

		/// <summary>
		/// Family preferences are shared by all versions
		/// </summary>
		public string FamilyPreferencesDirectory
		{
			get 
			{
				// Set only by Initialize through SetPreferencesDirectoryPaths; every path derived
				// from it throws before that.
				if (sFamilyPreferencesDirectory == null)
				{
					throw new Exception("Preferences not initialized.");
				}
				return sFamilyPreferencesDirectory; 
			}
		}

		/// <summary>
		/// The directory for version-specific preferences and critical information which needs to stay in synch with the version.
		/// </summary>
		public string ApplicationPreferencesDirectory
		{
			get 
			{
				if (sApplicationPreferencesDirectory == null)
				{
					throw new Exception("Preferences not initialized.");
				}
				return sApplicationPreferencesDirectory; 
			}
		}

		/// <summary>
		/// General preferences
		/// </summary>
		private string GeneralPrefFile
		{
			get { return Path.Combine(ApplicationPreferencesDirectory, "Preferences.xml"); }
		}

		public string Language
		{
			get { return this.Preferences.GetProperty("Language", GetDefaultLanguage()); }
			set { this.Preferences.SetProperty("Language", value); }
		}

		public readonly string[] Languages = { "en", "de", "fr", "ja" };
		public readonly string DefaultLanguage = "en";

		private string GetDefaultLanguage()
		{
			// Uses the UI culture's two-letter code when it is one of the supported languages,
			// otherwise "en"; for example a "de-AT" UI gives "de" and "es-ES" gives "en".
			string isoLanguageName = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
			if (Array.IndexOf(this.Languages, isoLanguageName) < 0)
				isoLanguageName = this.DefaultLanguage;
			return isoLanguageName;
		}

		#endregion Advanced

		/// <summary>
		/// Determine whether the production default directories have been set
		/// </summary>
		public bool DefaultDirectoriesCreated
		{
			get
			{
				bool created;
				// Default is false, but an unparsable stored value is taken as true so the default
				// folders are not created again.
				if (!bool.TryParse(GetApplicationPref("DefaultDirectoriesCreated", bool.FalseString), out created))
				{
					created = true;
				}
				return created;
			}

			set
			{
				SetApplicationPref("DefaultDirectoriesCreated", value);
			}
		}


		#endregion Public Member Variables
		#region Public Methods

		/// <summary>
		/// preferences for the server version are stored in a different place than client versions
		/// </summary>
		public PublisherPreferences( bool serverPreferences )
		{
			this.mServerPreferences = serverPreferences;

			// Both folders are resolved from the application configuration, with the folder names
			// as fallbacks.
			mDefaultSettingsFolder = AppConfig.GetProgramRelativeFullPath(DefaultSettingsKey, DefaultSettingsFolderName);
			mEvalutionFolder = AppConfig.GetProgramRelativeFullPath(EvaluationPathKey, EvaluationFolderName);
		}
		
		/// <summary>
		/// Tries reading the deployment settings
		/// </summary>
		public bool TryGetDeploySettings(out DeploySettingCollection settings, out string error)
		{
			// Reading DeploySettings can rethrow a load failure; it is caught here and turned into
			// an error string, and settings still receives the (possibly cleared) cached
			// collection.
			try
			{
				settings = this.DeploySettings;
				error = sDeploySettingsReadError;
			}
			catch (Exception exp)
			{
				settings = sDeploySettings;
				error = sDeploySettingsReadError ?? DescribeDeploySettingsReadError(exp);
			}
			return error == null;
		}
		private void LoadDeploySettings()
		{
			try
			{
				sDeploySettings.Load(DeploymentSettingsPath);
				sDeploySettingsReadError = null;
			}
			catch (Exception exp)
			{
				sDeploySettingsReadError = DescribeDeploySettingsReadError(exp);
				// Rethrown after recording the message so Initialize fails visibly while
				// TryGetDeploySettings can still report the text.
				throw;
			}
		}
		private string DescribeDeploySettingsReadError(Exception exp)
		{
			return String.Format("Unable to read '{0}': {1}",
				DeploymentSettingsPath, exp.Message);
		}

		/// <summary>
		/// Tests to see if the preference collection in memory is in synch with the current version on disk
		/// </summary>
		private bool PreferenceInfoUpToDate( string filePath, ref DateTime lastWriteTimeUtc )
		{
			bool upToDate = true;
			// Throttles disk checks: within two seconds of the last recorded time, the cache is
			// always reported as current.
			TimeSpan ts = DateTime.UtcNow.Subtract(lastWriteTimeUtc);

			// check out of date only every 2 seconds to minimize hits on file system
			if (ts.TotalSeconds > 2 && LongPathIO.FileExists(filePath) )
			{
				DateTime fileLastWriteTime = LongPathIO.GetLastWriteTimeUtc(filePath);
				// Any difference, newer or older, counts as a change, and the stored time is
				// advanced so the same write is not reloaded twice.
				if (DateTime.Compare(fileLastWriteTime, lastWriteTimeUtc ) != 0)
				{
					upToDate = false;
					lastWriteTimeUtc = fileLastWriteTime;
				}
			}
			return upToDate;
		}

		private string DetermineFamilyPreferencesRootPath( string relativeFamilyPreferencesRootPath )
		{
			return Path.Combine( Environment.GetFolderPath( Environment.SpecialFolder.LocalApplicationData ), relativeFamilyPreferencesRootPath );
		}

		public static string DetermineApplicationPreferencesRootPath( bool server, string relativeApplicationPreferencesRootPath )
		{
			string rootFolder;
			if ( server )
			{
				// On Vista, this is not writeable by default... need to create a folder under this
				rootFolder = Environment.GetFolderPath( Environment.SpecialFolder.CommonApplicationData );  // Vista: c:\programdata 
			}
			else
			{
				rootFolder = Environment.GetFolderPath( Environment.SpecialFolder.LocalApplicationData );  // Vista: c:\Users\username\AppData\Local
			}
			return Path.Combine( rootFolder, relativeApplicationPreferencesRootPath );
		}

		private string DetermineApplicationPreferencesRootPath( string relativeApplicationPreferencesRootPath )
		{
			return DetermineApplicationPreferencesRootPath( mServerPreferences, relativeApplicationPreferencesRootPath );
		}

		private void MigrateFiles( string sourceDirectoryPath, string targetDirectoryPath, string[] fileNamesToCopy )
		{
			// Skips migration when source and target are the same folder, compared
			// case-insensitively like Windows paths.
			if( String.Compare( sourceDirectoryPath, targetDirectoryPath, StringComparison.OrdinalIgnoreCase ) != 0 &&
				LongPathIO.DirectoryExists( sourceDirectoryPath ) )
			{
				foreach ( string sourcePath in LongPathIO.GetFiles( sourceDirectoryPath, "*.*" ) )
				{
					string sourceFileName = Path.GetFileName( sourcePath );
					bool foundFileToCopy = false;
					foreach ( string fileName in fileNamesToCopy )
					{
						if ( String.Compare( sourceFileName, fileName, StringComparison.OrdinalIgnoreCase ) == 0 )
						{
							foundFileToCopy = true;
							break;
						}
					}
					if (foundFileToCopy)
					{
						string targetPath = Path.Combine( targetDirectoryPath, sourceFileName );
						// Existing files in the new version folder are never overwritten, so
						// migration only fills gaps and running it repeatedly is harmless.
						if ( !LongPathIO.FileExists( targetPath ) )
						{
							LongPathIO.CopyFile( sourcePath, targetPath );
						}
					}
				}
			}
		}

		private void MigratePreferences( string familyPreferencesRootPath, string applicationPreferencesRootPath, string versionDirectoryName, string[] previousVersionDirectoryNames )
		{
			string versionFamilyPreferencesDirectoryPath = Path.Combine( familyPreferencesRootPath, versionDirectoryName );
			string[] familyPreferencesFileNames = new string[] { "deploy.prefs", "filemapping.prefs" };
			string versionApplicationPreferencesDirectoryPath = Path.Combine( applicationPreferencesRootPath, versionDirectoryName );
			string[] applicationPreferencesFileNames = new string[] { "Preferences.xml", "RecentProjects.pref", "SyveTia.licinfo", "AdminUI.prefs", "AutoMap.prefs", "Workspaces.prefs", "toolbar-wep.pref", "dockstate-wep.pref", "toolbar-wrp.pref", "dockstate-wrp.pref", "toolbar-wrtp.pref", "dockstate-wrtp.pref" };
			// Every listed earlier version is visited in order; since files are never overwritten,
			// the first version that has a file wins.
			foreach ( string previousVersionDirectoryName in previousVersionDirectoryNames )
			{
				if ( String.Compare( previousVersionDirectoryName, versionDirectoryName, StringComparison.OrdinalIgnoreCase ) != 0 )
				{
					string previousFamilyPreferencesDirectoryPath = Path.Combine( familyPreferencesRootPath, previousVersionDirectoryName );
					string previousApplicationPreferencesDirectoryPath = Path.Combine( applicationPreferencesRootPath, previousVersionDirectoryName );
					this.MigrateFiles( previousFamilyPreferencesDirectoryPath, versionFamilyPreferencesDirectoryPath, familyPreferencesFileNames );
					// Check application preferences root for accidental placements from earlier versions.
					this.MigrateFiles( previousApplicationPreferencesDirectoryPath, versionFamilyPreferencesDirectoryPath, familyPreferencesFileNames );
					this.MigrateFiles( previousApplicationPreferencesDirectoryPath, versionApplicationPreferencesDirectoryPath, applicationPreferencesFileNames );
				}
			}
		}

		public void SetPreferencesDirectoryPaths( string relativeFamilyPreferencesRootPath, string relativeApplicationPreferencesRootPath, string relativeExpressApplicationPreferencesRootPath, string versionDirectoryName, string[] previousVersionDirectoryNames, out string out_familyPreferencesDirectoryPath, out string out_applicationPreferencesDirectoryPath )
		{
			string familyPreferencesRootPath = this.DetermineFamilyPreferencesRootPath( relativeFamilyPreferencesRootPath );
			out_familyPreferencesDirectoryPath = Path.Combine( familyPreferencesRootPath, versionDirectoryName );
			string applicationPreferencesRootPath = this.DetermineApplicationPreferencesRootPath( relativeApplicationPreferencesRootPath );
			out_applicationPreferencesDirectoryPath = Path.Combine( applicationPreferencesRootPath, versionDirectoryName );
			string expressApplicationPreferencesRootPath = DetermineApplicationPreferencesRootPath( false, relativeExpressApplicationPreferencesRootPath );
			string expressApplicationPreferencesDirectoryPath = Path.Combine( expressApplicationPreferencesRootPath, versionDirectoryName );

			try
			{
				if ( !LongPathIO.DirectoryExists( out_familyPreferencesDirectoryPath ) )
				{
					LongPathIO.CreateDirectory( out_familyPreferencesDirectoryPath );
				}
				if ( !LongPathIO.DirectoryExists( out_applicationPreferencesDirectoryPath ) )
				{
					LongPathIO.CreateDirectory( out_applicationPreferencesDirectoryPath );
				}
				if ( this.mServerPreferences )
				{
					// On Vista, this is not writeable by default... need to create a folder under this to be safe... 
					try
					{
						string rootFolder = Environment.GetFolderPath( Environment.SpecialFolder.CommonApplicationData );  // Vista: c:\programdata 

						// Find the root portion of our path without the "version" directory (e.g., Pub/9.2.0).
						string currentPath = FileUtil.RelativePath( rootFolder, FileAttributes.Directory, out_applicationPreferencesDirectoryPath, FileAttributes.Directory );
						string rootPath = null;
						do
						{
							rootPath = currentPath;
							currentPath = FileUtil.GetDirectoryName( currentPath );
						}
						while ( !string.IsNullOrEmpty( currentPath ) );

						if ( rootPath != null )
						{
							string wwFolder = Path.Combine( rootFolder, rootPath );
							string tempFolder = Path.Combine( rootFolder, "SyveTia" );
							// The access rule is applied to the "SyveTia" folder under common
							// application data, not to wwFolder.
							System.Security.AccessControl.DirectorySecurity ds = LongPathIO.GetAccessControl( tempFolder, System.Security.AccessControl.AccessControlSections.All );

							// Add the FileSystemAccessRule to the security settings.
							System.Security.AccessControl.FileSystemAccessRule fsar = new System.Security.AccessControl.FileSystemAccessRule(
								new System.Security.Principal.SecurityIdentifier( System.Security.Principal.WellKnownSidType.BuiltinUsersSid, null ),
								System.Security.AccessControl.FileSystemRights.FullControl,
								System.Security.AccessControl.InheritanceFlags.ContainerInherit | System.Security.AccessControl.InheritanceFlags.ObjectInherit,
								System.Security.AccessControl.PropagationFlags.None,
								System.Security.AccessControl.AccessControlType.Allow );
							bool modified;
							// ModifyAccessRule with Add merges into a matching rule; AddAccessRule
							// is the fallback when nothing was modified.
							ds.ModifyAccessRule( System.Security.AccessControl.AccessControlModification.Add, fsar, out modified );
							if ( !modified )
							{
								ds.AddAccessRule( fsar );
							}


							// Set the new access control back to the file.
							LongPathIO.SetAccessControl( tempFolder, ds );
						}
					}
					catch
					{
					}
				}

				// A named wait handle keyed on the family root path serialises migration across
				// processes; colons, backslashes and slashes are replaced because they are not allowed in
				// such names.
				using ( new WaitHandleClass( "preferences-" + familyPreferencesRootPath.Replace( ':', '.' ).Replace( '\\', '.' ).Replace( '/', '.' ) ) )
				{
					this.MigratePreferences( familyPreferencesRootPath, applicationPreferencesRootPath, versionDirectoryName, previousVersionDirectoryNames );

					string applicationLicInfoPath = Path.Combine( out_applicationPreferencesDirectoryPath, "SyveTia.licinfo" );
					string expressApplicationLicInfoPath = Path.Combine( expressApplicationPreferencesDirectoryPath, "SyveTia.licinfo" );
					// Only for client preferences, when no licence info exists yet but the express
					// copy does; group, email and machine name are carried over, but not the key.
					if ( !this.mServerPreferences && !LongPathIO.FileExists( applicationLicInfoPath ) && LongPathIO.FileExists( expressApplicationLicInfoPath ) )
					{
						// If we don't already have a licinfo file in the user application path ( applicationPreferencesDirectoryPath ) and we aren't the server version then
						// let's try to create a new license info file based on the one in the express user application path (if it exists) in the user application path minus
						// the actual license key.
						try
						{
							SyveTiaLicenseInfo expressLicInfo = new SyveTiaLicenseInfo();
							expressLicInfo.Load( expressApplicationLicInfoPath );
							new SyveTiaLicenseInfo
							{
								GroupID = expressLicInfo.GroupID,
								Email = expressLicInfo.Email,
								MachineName = expressLicInfo.MachineName
							}.Serialize( applicationLicInfoPath );
						}
						catch
						{
						}
					}
				}

			}
			catch
			{
			}
		}

		/// <summary>
		///  Initialized prefernces directory data as well as reading in the file mappings,
		///  deployment settings etc.
		/// </summary>
		public void Initialize( string relativeFamilyPreferencesRootPath, string relativeApplicationPreferencesRootPath, string relativeExpressApplicationPreferencesRootPath, string versionDirectoryName, string[] previousVersionDirectoryNames )
		{
			// Must run first: every other preference path throws until these two directories are
			// set.
			this.SetPreferencesDirectoryPaths( relativeFamilyPreferencesRootPath, relativeApplicationPreferencesRootPath, relativeExpressApplicationPreferencesRootPath, versionDirectoryName, previousVersionDirectoryNames, out this.sFamilyPreferencesDirectory, out this.sApplicationPreferencesDirectory );

			// Tool adapters are loaded before the file mappings so LoadFileMappings can add
			// extensions of newly registered tools.
			ToolFactory.Instance.LoadAdapters( PublisherApplication.Application );

			// read in deployment settings
			sDeploySettings = new DeploySettingCollection();
			// A failure here propagates out of Initialize, and the file mappings are then not
			// loaded.
			this.LoadDeploySettings();

			// read file mappings
			LoadFileMappings();
		}

		/// <summary>
		/// Norml Pref flush
		/// </summary>
		public void Flush()
		{
			if(this.sPreferences != null)
				((SyveTia.Common.Preferences)this.sPreferences).Flush();
		}

		/// <summary>
		/// Reads a directory path stored in the preference register, but, the driectory might have been deleted, so we use the
		/// optional second parameter to insure that the direcory exists.
		/// </summary>
		public string GetDirectoryPathFromPrefs( string pref, string defaultLoc )
		{
			// A stored directory that no longer exists falls back to the default, which is
			// returned even if it does not exist either.
			string prefLoc = GeneralPrefs.GetProperty(pref, defaultLoc);
			if (!LongPathIO.DirectoryExists( prefLoc ) )
			{
				prefLoc = defaultLoc;
			}
			return prefLoc;
		}

		/// <summary>
		/// Saves a preference to the prefs file.
		/// </summary>
		public void SetApplicationPref( string pref, object value )
		{
			GeneralPrefs.SetProperty( pref, value );
		}

		/// <summary>
		/// Get a preference from the GeneralPrefs file.
		/// </summary>
		public string GetApplicationPref( string pref, string defaultValue )
		{
			return GeneralPrefs.GetProperty( pref.ToString(), defaultValue );
		}

		/// <summary>
		/// get the prefs object of this project
		/// </summary>
		public SyveTia.Common.Preferences GetProjectPrefs( Project.Project project )
		{
			// Project settings are kept per ProjectID, so renaming or moving a project keeps them.
			return Preferences.GetUserNode("ProjectPrefs").GetSubnode(project.ProjectID);
		}

		/// <summary>
		/// Write the preferences file for the current tool choices, overwriting any existing file.
		/// </summary>
		public void SaveFileMappings()
		{
			string mappingPath = FileMappingsPath;
			sFileMappings.Serialize( mappingPath );
		}
		#endregion Public Methods

		#region Private Methods
		/// <summary>
		/// Read in the pref file that maps file extensions to programs.
		/// </summary>
		private void LoadFileMappings()
		{
			bool setToDefaults;
			string path = FileMappingsPath;

			// A missing or empty file gives an empty collection, which is then filled from the
			// tool adapters.
			sFileMappings = new FileMappingCollection();
			sFileMappings.Deserialize( path );
			
			// check to new tools list... update mapping if needed
			setToDefaults = false;
			foreach ( ToolAdapterInfo info in ToolFactory.Instance )
			{
				foreach ( ToolAdapterExtensionAttribute attr in info.ExtensionAttributes )
				{
					foreach ( string extension in attr.Extensions )
					{			
						// Only unmapped extensions are added, so mappings chosen by the user are
						// kept; the file is rewritten only when something was added.
						if (!sFileMappings.ContainsKey(extension)  )
						{
							sFileMappings.Add(
								new FileMapping( extension, info.ToolName ) );

							setToDefaults = true;
						}
					}
				}
			}
			if (setToDefaults)
				SaveFileMappings();
		}

		#endregion Private Methods
	}
}
