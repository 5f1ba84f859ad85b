/*
 * Looks up localized tool strings by resource ID. The static constructor loads the
 * "SyveTia.Tools.strings" resource file under one key before any member is first used. Both
 * GetString overloads then read from that same key.
 */
using System;
using System.Reflection;
using SyveTia.Common;

namespace SyveTia.Tools
{
	// ------------------------------------------------------------------------
	internal class Resources : ResourcesBase
	{
		/// <summary>
		/// Each member's name serves as its resource ID, so renaming a member changes which string
		/// is fetched.
		/// </summary>
		internal enum Strings
		{
			MSWordDocs,
			MSWordMLDocs,
			TextFiles,
			FrameMakerDocs,
			FrameMakerBooks,
			RTFDocs,
			WordLicenseException,
			FrameLicenseException,
			FrameApiCommunicationError,
			ErrorInstantiatingWord,
			AllFilesDialogFilter,
			AdapterFailedInMethodAtStep,
			LoadingAdapters,
			FrameVersionUnsupported,
			FrameVersionDeprecated,
			WordVersionUnsupported,
			WordVersionDeprecated,
			RasterizerPrinterUnavailable,
			CreatingImages,
			CreatedSomeImages,
			WordMacrosPossiblyBlocked,
			DocumentsPerWordSessionInvalid,
			WordCouldNotPrepareDocument,
			WordStoppedUnexpectedly,
			WordDialogBlockedConversion,
			WordDialogBlockedConversionWithText,
			WordExternalReferencesNotUpdated,
			WordLinkedPictureNotStoredWeb,
			WordLinkedPictureNotFound,
			WordAttachedTemplateDetached,
			WordAttachedTemplateDetachedStyles,
			WordMailMergeSourceDetached,
			WordLinkedPictureMoved,
			WordLinkedPictureMovedAmbiguous
		}

		/// <summary>
		/// Loading and every lookup use this one key, so they must stay in step.
		/// </summary>
		private const String StringsKey = "ToolAdapter Strings";

		static Resources()
		{
			LoadResources();
		}

		// --------------------------------------------------------------------
		public static String GetString(String resourceID)
		{
			return ResourceManager.LoadString(StringsKey, resourceID);
		}

		// --------------------------------------------------------------------
		public static String GetString(Resources.Strings resourceID)
		{
			// Converts the enum to its member name, e.g. Strings.LoadingAdapters looks up
			// "LoadingAdapters".
			return ResourceManager.LoadString(StringsKey, resourceID.ToString());
		}

		// --------------------------------------------------------------------
		private static void LoadResources()
		{
			Assembly assemblyResources = Assembly.GetCallingAssembly();
			ResourceManager.LoadResourceFile(StringsKey, "SyveTia.Tools.strings", assemblyResources);
		}
	}
}
