using System;
using System.Collections.Generic;
using SyveTia.License;

namespace SyveTia.Publish.Core
{
	/// <summary>
	/// Encapsulates an instance of the currently running Publisher Application.
	/// </summary>
	public interface IPublisherApplication
	{
		/// <summary>
		/// Returns a file system path to the current application executable.
		/// </summary>
		string ExecutablePath{get;}

		/// <summary>
		/// Indicates if the library version is supported by the version of the application we are in.
		/// </summary>
		/// <param name="formatLibaryVersion">Format library version</param>
		/// <returns> 'true' if the format library version is supported otherwise 'false'</returns>
		bool SupportedFormatLibrary(string formatLibaryVersion);

		/// <summary>
		/// Relative path to the family preferences root directory.
		/// </summary>
		string RelativeFamilyPreferencesRootPath {get;}

		/// <summary>
		/// Relative path to the Application preferences root directory.
		/// </summary>
		string RelativeApplicationPreferencesRootPath {get;}

		/// <summary>
		/// Relative path to the Express Application preferences root directory.
		/// </summary>
		string RelativeExpressApplicationPreferencesRootPath {get;}

		/// <summary>
		/// Version for current version properties.
		/// </summary>
		string VersionDirectoryName {get;}

		/// <summary>
		/// Version for previous version properties.
		/// </summary>
		string[] PreviousVersionDirectoryNames {get;}
		/// <summary>
		/// The file system directory where the application will search for the settings.
		/// </summary>
		string FamilyPreferencesDirectoryPath {get;}
		/// <summary>
		/// The file system directory where the application will search for the settings.
		/// </summary>
		string ApplicationPreferencesDirectoryPath {get;}
		/// <summary>
		/// The root directory where this application is installed.
		/// </summary>
		string RootInstallationDirectoryPath {get;}
		/// <summary>
		/// Contains the name of the current application.
		/// </summary>
		string ApplicationName {get;}
		/// <summary>
		/// Allows the user to scan the document for other spelling errors
		/// when they have made a change to the document.
		/// </summary>
		bool AllowDocumentScans {get;}
		/// <summary>
		/// Contains the feed link.
		/// </summary>
		Uri FeedLink {get;}
		/// <summary>
		/// Contains the At-A-Glance links.
		/// </summary>
		List<KeyValuePair<Uri, string>> AtAGlanceLinks {get;}
		/// <summary>
		/// Contains the default format path for the application.
		/// </summary>
		string DefaultApplicationFormatsPath {get;}
		/// <summary>
		/// Represents the legacy format library paths for pre 4.0 formats.
		/// </summary>
		/// <remarks>
		/// Returns a dictionary of keys, representing a friendly name, and a path to that library.
		/// </remarks>
		Dictionary<string, string> LegacyFormatLibraryDirectoryPaths {get;}
		/// <summary>
		/// Represents the full path to the license capabilities.
		/// </summary>
		string LicenseCapabilitiesPath {get;}
		/// <summary>
		/// Represents the full path to the license information.
		/// </summary>
		string LicenseInfoPath {get;}
		/// <summary>
		/// Represents the full path to the license payload.
		/// </summary>
		string LicensePayloadPath {get;}
		/// <summary>
		/// Represents the full path to the license.
		/// </summary>
		string LicensePath {get;}
		/// <summary>
		/// Creates an instance of a SyveTiaLicenseInfo
		/// </summary>
		SyveTiaLicenseInfo CreateLicenseInfo();
	}
}
