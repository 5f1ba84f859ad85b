using System;
using System.Drawing;
using System.Reflection;
using SyveTia.Common;
using SyveTia.Common.Util;
using SyveTia.Common.WinUI.Util;

namespace AutomapAdmin
{
	/// <summary>
	/// Handles loading resources from Resources.cs and executing assembly.  
	/// This will hold string and image resources used mostly for app-specific functionality.
	/// </summary>
	internal class ResourceHelper : ResourcesBase
	{
        public const string STRING_RES_KEY = "AutomapAdmin.Resources.Strings";
        public const string ERRORALERT_RES_KEY = "AutomapAdmin.Resources.ErrorsAndAlert";
        public const string IMAGES_RES_KEY = "AutomapAdmin.Resources.Images";

		/// <summary>
		/// Loads the resources once for all users of this class.
		/// </summary>
		static ResourceHelper()
		{
			// Runs once, before the first static member is used, so every later lookup finds the
			// string tables and the preloaded images already registered.
			LoadResources();
		}

		/// <summary>
		/// Uses the resource manager to get the image based on the name of the image
		/// </summary>
		/// <param name="resourceName">The name of the image to get</param>
		/// <returns>A resource</returns>
		public static Image GetImage( string resourceName )
		{
			Image image = null;

			if( ImageListManager.HasImage(resourceName) )
			{
				image = ImageListManager.GetImage(resourceName);
			}
			else
			{
				string actualResourceName = string.Format( "{0}.{1}", IMAGES_RES_KEY, resourceName );
				// Registers the image on first use under the short name, so later calls for the
				// same name take the cached branch above. For "foo.png" the embedded name becomes
				// "AutomapAdmin.Resources.Images.foo.png".
				image = ImageListManager.AddImage( resourceName, actualResourceName, Assembly.GetExecutingAssembly() );
			}

			return image;
		} // GetImage()


		/// <summary>
		/// Get file's icon that iss already stored and cached by ImageListManager.  Otherwise, will add the icon, store and cache it, and return image back in similar
		/// fashion as GetImage.
		/// </summary>
		public static Image GetFileIcon(string path)
		{
			Image image;

			// A path that does not exist gets the preloaded placeholder instead of being handed on
			// to AddFileIcon.
			if (LongPathIO.FileExists(path))
			{
				// Icons are always requested at the small size, to match the small placeholder
				// used for missing files.
				image = SyveTia.Common.Util.ImageListManager.AddFileIcon(path, IconSize.Small);
			}
			else
			{
				// display special icon indicating the file is not there
				image = GetIcon(ImagesID.MissingFileIcon);
			}
			
			return image;
		}

		public static Image GetIcon( ImagesID rsrcID )
		{
			// Uses the enum member name as the image key, so renaming a member must be matched in
			// LoadResources or in the embedded file name.
			return GetIcon( rsrcID.ToString() );
		}

		/// <summary>
		/// Uses the resource manager to get the image based on the name of the image
		/// </summary>
		/// <param name="resourceName">The name of the image to get</param>
		/// <returns>A resource</returns>
		public static Image GetIcon( string resourceName )
		{
			Image image = null;

			if ( ImageListManager.HasImage(resourceName) )
			{
				image = ImageListManager.GetImage(resourceName);
			}
			else
			{
				// Builds the embedded name from the short name exactly as GetImage does, so both
				// methods share one cache entry per image name.
				string actualResourceName = string.Format( "{0}.{1}", IMAGES_RES_KEY, resourceName );
				image = ImageListManager.AddImage( resourceName, actualResourceName, Assembly.GetExecutingAssembly() );
			}


			return image;
		} // GetIcon()

		/// <summary>
		/// Gets a string based on the resource id
		/// </summary>
		/// <param name="resourceID">The string ID defined in the resource strings.</param>
		/// <returns>the string resource based on the ID</returns>
		public static string GetString( string resourceID )
		{
			return ResourceManager.LoadString( STRING_RES_KEY, resourceID );
		}

		/// <summary>
		/// Gets a string based on the resource id
		/// </summary>
		/// <param name="resourceID">The string ID defined in the resource strings.</param>
		/// <returns>the string resource based on the ID</returns>
		public static string GetString( Strings resourceID )
		{
			// Uses the enum member name as the resource ID, so each member must match a key in the
			// strings resource exactly; renaming one breaks the lookup.
			return ResourceManager.LoadString( STRING_RES_KEY, resourceID.ToString() );
		} // GetString()

		/// <summary>
		/// Gets an error or alert string based on the resource id
		/// </summary>
		/// <param name="resourceID">The string ID defined in the error and alert resources.</param>
		/// <returns>the string resource based on the ID</returns>
		public static string GetErrorAlert( ErrorsAndAlerts resourceID )
		{
			// Uses the enum member name as the key in the ErrorsAndAlert resource, so each member
			// needs an entry with the same name there.
			return ResourceManager.LoadString( ERRORALERT_RES_KEY, resourceID.ToString() );
		} // GetErrorAlert()

		/// <summary>
		/// Sets up the resource file(s) resource manager. Since we have multiple resource
		/// files we need to load them up all at one point.
		/// </summary>
		private static void LoadResources()
		{
			// load "normal" resources based on resource Identifiers
			Assembly callingAssembly = Assembly.GetCallingAssembly();
			// Both string tables use their resource key as the name they are registered under and
			// as the embedded resource base name, so GetString and GetErrorAlert can look them up
			// by the same constant.
			ResourceManager.LoadResourceFile( STRING_RES_KEY, STRING_RES_KEY, callingAssembly );
			ResourceManager.LoadResourceFile( ERRORALERT_RES_KEY, ERRORALERT_RES_KEY, callingAssembly );

			// load images (actually populates ImageListManager) that are used by application
			ImageListManager.AddImage( ImagesID.GroupIcon.ToString(), "AutomapAdmin.Resources.Images.group.png", callingAssembly );
			ImageListManager.AddImage( ImagesID.MergeOutputIcon.ToString(), "AutomapAdmin.Resources.Images.merge.output.small.png", callingAssembly );
			ImageListManager.AddImage( ImagesID.MissingFileIcon.ToString(), "AutomapAdmin.Resources.Images.missing.file.small.png", callingAssembly );
			ImageListManager.AddImage( ImagesID.ProjectIcon.ToString(), "AutomapAdmin.Resources.Images.project.png", callingAssembly );
			ImageListManager.AddImage( ImagesID.StationeryIcon.ToString(), "AutomapAdmin.Resources.Images.stationery.png", callingAssembly );
		} // LoadResources()

		/// <summary>
		/// Member names are resource keys, not numeric IDs; the order can change freely but
		/// spelling cannot.
		/// </summary>
		internal enum ErrorsAndAlerts
		{
			DuplicateJob,
			EmptyJobName,
			EmptyProjectName,
			EmptyDisplayName ,
			NoProjectsDefined,
			NameEmpty,
			InvalidPath,
			InvalidEmailAddress,
			EmptyUserName,
			EmptyPath,
			EmptyPassword,
			FromEmailAddressEmpty,
			ToEmailAddressEmpty,
			SelectOutputLocation,
			EmptyTemplate,
			DuplicateOutputLocationName,
			TaskPermissionsError,
			NoLogFile,
			DeleteJobsConfirm,
			ScriptRunError,
			InvalidTOCGrouping,
			NoDocuments,
			EmptyGetFileScript,
			EmptyLicServerAddress,
			EmptyPortAddress,
			LicenseManagerInfoNotFound,
			InvalidTemplatePath,
			LicServerNotFound,
			DeleteProjectsConfirm,
			FileDeleteConfirm,
			DeleteTargetOutputsConfirm,
			EmptyOutputName,
			InvalidTemplateFile,
			UnableToCreateDirectory,
			UnableToCreateSchedule,
			FileManagerDelete,
			ErrorLaunchingAssocDocApp,
			InvalidDeploySettingName,
			DuplicateDeploySettingName,
			InvalidFileExtension,
			FileExtensionExists,
			SpecifyToolAdapter,
			RenameFailed,
			DuplicateFailed,
			PreviewOutputFailed,
			PreviewTargetNotFound,
			PreviewUnsupportedTransport,
			PreviewFolderNotFound,
			PreviewEntryDocumentNotFound,
			PreviewBucketUriInvalid,
			PreviewNoDistributionConfigured,
			PreviewDistributionLookupFailed,
			PreviewNoRegionConfigured,
			PreviewWebsiteEndpointNotAvailable,
			PreviewObjectsNotPublic,
			PreviewProbeFailed,
			PreviewGroupsScopeNoEntryDocument,
			PreviewGroupsScopeParcelEntryNotFound
		}

		internal enum ImagesID
		{
			GroupIcon,
			MergeOutputIcon,
			MissingFileIcon,
			StationeryIcon,
			ProjectIcon
		}

		/// <summary>
		/// NoString is pinned to zero so a default-valued field maps to it. Every other member name
		/// is looked up as a key in the strings resource.
		/// </summary>
		internal enum Strings
		{
			NoString = 0,
			Name,
			Status,
			LastRun,
			NextRun,
			Scheduled,
			LastResult,
			Yes,
			No,
			Never,
			Ready,
			Running,
			Documents,
			InputSource,
			ScriptGenerated,
			Property,
			Value,
			Next,
			Finish,
			Type,
			Location,
			OK,
			InvalidArguments,
			Warnings,
			Error,
			DeployError,
			Aborted,
			LicenseError,
			NewJobWizardTitle,
			EditJobTitle,
			JobsDirSelect,
			StageDirSelect,
			TemplateDirSelect,
			EditTargetOuputTitle,
			NewTargetOutputTitle,
			SelectDirectory,
			FileSystem,
			JobsGridStatusText,
			JobsGridStatusPluralText,
			Template,
			SourceType,
			Report,
			SuspendJob,
			ResumeJob,
			Suspended,
			UntitledProjectNum,
			Untitled,
			ScanningDocuments,
			RetrievingDocuments,
			ScriptReportedNumDocs,
			ValidatingServer,
			SearchingForServer,
			PublisherProjectFilter,
			PublisherStationeryFilter,
			Format,
			JobInfo,
			Build,
			TargetName,
			Reset,
			DefaultRule,
			Setting,
			TargetSelection,
			Visible,
			NewTOCLabel,
			Folder,
			FileExtension,
			Adapter,
			ChooseProject,
			ChooseStationery,
			LicenseInfo,
			Expired,
			Unlimited,
			Version,
			GroupName,
			FileListPath,
			FileListName,
			Copyright,
			PublisherProject,
			PublisherStationery,
			TargetConfiguration,
			NoDeplyTargetsFound,
			FolderDeployEditor,
			PublisherStationeryOrProjectFilter,
			TargetNotGeneratedFormat
		}
	}
}
