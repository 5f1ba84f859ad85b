using System;
using System.Reflection;
using System.IO;
using System.Globalization;
using System.Collections.Generic;
using SyveTia.Publish.Core;
using SyveTia.Publish.Core.Format;
using SyveTia.Common;
using SyveTia.Common.Logging;
using SyveTia.Common.Util;
using SyveTia.Common.Windows;
using SyveTia.Tools;
using SyveTia.License;
using SyveTia.License.Client;
using SyveTia.Automap.Core.Resources;
using SyveTia.Publish.Core.Services;
using IoPath = SyveTia.Common.IO.Path;

namespace SyveTia.Automap.Core
{
   //<summary>AutomapApplication represents the GridAutomap application itself fitting together many
   //components of Publish including Registration, Format, Toolset, Transform, and other needed
   //pieces. Use this class and an instance of AutomapCLI to configure, load, and execute command
   //line requests.</summary>
   public class AutomapApplication : PublisherApplication, IPublisherApplication
   {
      //<summary>Defines the top-level folder of the default application formats.</summary>
      private static readonly string smDefaultApplicationFormatsPath = AppConfig.GetProgramRelativeFullPath
         (
            "ApplicationFormatsDirectoryPath",
            Path.Combine("..", SyveTia.Publish.Core.Common.Globals.FormatsFolderName)
         );
      //<summary>Defines the top-level folder containing legacy version containers.</summary>
      private static readonly string smLegacyVersionsContainerPath = AppConfig.GetProgramRelativeFullPath
         (
            "LegacyVersionsContainerPath",
            Path.Combine("..", "..")
         );

      //<summary>Defines the user-specific application preferences root relative to the current platform user.
      //Used when no custom root is provided.</summary>
      public static readonly string RELATIVE_FAMILY_PREFERENCES_ROOT_PATH = Path.Combine("SyveTia", "ePublisher Platform");

      //<summary>Defines the user-specific application preferences root relative to the current user.
      //Used when no custom root is provided.</summary>
      public static readonly string RELATIVE_APPLICATION_PREFERENCES_ROOT_PATH = Path.Combine("SyveTia", "ePublisher AutoMap");

      //<summary>Defines the user-specific application preferences root relative to the current user.
      //Used when no custom root is provided.</summary>
      public static readonly string RELATIVE_EXPRESS_APPLICATION_PREFERENCES_ROOT_PATH = Path.Combine("SyveTia", "ePublisherExpress");

      //<summary>Defines the top-level folder for all AutoMap workspaces.</summary>
      public static readonly string WORKSPACE_ROOT_PATH = AppConfig.GetProgramRelativeFullPath
         (
            "WorkspaceDirectoryPath",
            Path.Combine(Path.GetTempPath(), Path.Combine("SyveTia", "ePublisher"))
         );

      //<summary>Determines how many recent workspace subdirectories are kept.</summary>
      public static readonly int WORKSPACE_DIRECTORY_LIMIT = AppConfig.Get("WorkspaceDirectoryLimit", 20);

      //<summary>Defines the lookup of previous directory paths in order from newest to oldest. This is
      //used to lookup license file locations as well as previous formats.</summary>
      public static readonly string[] PREVIOUS_VERSION_DIRECTORY_NAMES = new string[]
      {
         "2026.1",
         "2025.1",
         "2024.1",
         "2023.1",
         "2022.1",
         "2021.1",
         "2020.1",
         "2019.2",
         "2019.1",
         "2018.2",
         "2018.1",
         "2017.1",
         "2016.1",
         "2015.1",
         "2014.1",
         "2013.3",
         "2013.2",
         "2013.1",
         "2012.4",
         "2012.3",
         "2012.2",
         "2012.1",
         "2011.4",
         "2011.3",
         "2011.2",
         "2011.1",
         "2010.4",
         "2010.3",
         "2010.2",
         "2010.1",
         "2009.4",
         "2009.3",
         "2009.2",
         "2009.1",
         "2008.4",
         "2008.3",
         "2008.2",
         "2008.1",
         "9.3",
         "9.0"
      };

      //<summary>Stores the path to the installation root directory.</summary>
      private static string smRootInstallationDirectoryPath = null;

      //<summary>Stores the License server to register against.</summary>
      private static readonly Uri smLicenseServerUri = new Uri(AppConfig.Get("LicenseServerUri", "https://license-server.example/"));

      //<summary>Stores the paths to legacy (application) directories.</summary>
      private static Dictionary<string, string> smLegacyFormatLibraryDirectoryPaths = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

      /// <summary>
      /// Each subfolder of the legacy container that holds a formats folder is recorded under the
      /// subfolder's name. The current application's own formats folder is excluded, so it is never
      /// listed as a legacy library.
      /// </summary>
      static AutomapApplication()
      {
         // When the container path is empty or missing, the dictionary stays empty and no legacy
         // libraries are offered.
         if (!String.IsNullOrEmpty(smLegacyVersionsContainerPath) && LongPathIO.DirectoryExists(smLegacyVersionsContainerPath))
         {
            DirectoryInfo legacyDI = new DirectoryInfo(smLegacyVersionsContainerPath);
            foreach (DirectoryInfo di in legacyDI.GetDirectories())
            {
               string legacyFormatsDirectoryPath = Path.Combine(di.FullName, SyveTia.Publish.Core.Common.Globals.FormatsFolderName);
               // The comparison is on the path strings as combined, so an equivalent path spelled
               // differently, such as one containing "..", is not excluded.
               if (LongPathIO.DirectoryExists(legacyFormatsDirectoryPath)
                  && (String.Compare(legacyFormatsDirectoryPath, smDefaultApplicationFormatsPath, StringComparison.OrdinalIgnoreCase) != 0))
               {
                  // Keys are compared ignoring case, so folder names that differ only in case
                  // overwrite each other, and the last one enumerated wins.
                  smLegacyFormatLibraryDirectoryPaths[di.Name] = legacyFormatsDirectoryPath;
               }
            }
         }
      }

      #region Paths

      #region IPublisherApplication Members

      //<summary>The User-specific application preferences root relative to the current platform user.
      //Used when no custom root is provided.</summary>
      public override string RelativeFamilyPreferencesRootPath
      {
         get { return AutomapApplication.RELATIVE_FAMILY_PREFERENCES_ROOT_PATH; }
      }

      //<summary>The User-specific application preferences root relative to the current user.
      //Used when no custom root is provided.</summary>
      public override string RelativeApplicationPreferencesRootPath
      {
         get { return AutomapApplication.RELATIVE_APPLICATION_PREFERENCES_ROOT_PATH; }
      }

      //<summary>The User-specific application preferences root relative to the current user.
      //Used when no custom root is provided.</summary>
      public override string RelativeExpressApplicationPreferencesRootPath
      {
         get { return AutomapApplication.RELATIVE_EXPRESS_APPLICATION_PREFERENCES_ROOT_PATH; }
      }

      //<summary>Stores the version directory. This is important for normalizing
      //lookups and especially for backwards compatibility.</summary>
      public override string VersionDirectoryName
      {
         // The first entry is treated as the current version, so the array must stay ordered from
         // newest to oldest.
         get { return AutomapApplication.PREVIOUS_VERSION_DIRECTORY_NAMES[0]; }
      }

      //<summary>Stores the lookup of previous directory paths in order from newest to oldest. This is
      //used to lookup license file locations as well as previous formats.</summary>
      public override string[] PreviousVersionDirectoryNames
      {
         get { return AutomapApplication.PREVIOUS_VERSION_DIRECTORY_NAMES; }
      }
      #endregion

      //<summary>Stores the path to the User-Local Settings Directory.</summary>
      public override string FamilyPreferencesDirectoryPath
      {
         get
         {
            return SyveTiaContainerApplication.GetService<PublisherPreferences>().FamilyPreferencesDirectory;
         }
      }

      //<summary>Stores the application settings directory</summary>
      public override string ApplicationPreferencesDirectoryPath
      {
         get
         {
            return SyveTiaContainerApplication.GetService<PublisherPreferences>().ApplicationPreferencesDirectory;
         }
      }

      //<summary>Returns the root installation directory path.</summary>
      public override string RootInstallationDirectoryPath
      {
         get
         {
            // The path is worked out once from ExecutablePath, two levels up, and cached for every
            // later call.
            if (smRootInstallationDirectoryPath == null)
            {
               smRootInstallationDirectoryPath = Path.Combine(ExecutablePath, Path.Combine("..", ".."));
            }
            return smRootInstallationDirectoryPath;
         }
      }

      #endregion

      #region Helper Methods

      //<summary>Determines the path to the licensing capabilities.</summary>
      public override string LicenseCapabilitiesPath
      {
         get { return Path.Combine(ApplicationPreferencesDirectoryPath, "SyveTia.liccap"); }
      }

      //<summary>Determines the path to the license information file.</summary>
      public override string LicenseInfoPath
      {
         get { return Path.Combine(ApplicationPreferencesDirectoryPath, "SyveTia.licinfo"); }
      }

      //<summary>Determines the path to the license payload file.</summary>
      public override string LicensePayloadPath
      {
         get { return Path.Combine(ApplicationPreferencesDirectoryPath, "SyveTia.licpay"); }
      }

      //<summary>Determines the path to the license file.</summary>
      public override string LicensePath
      {
         get { return Path.Combine(ApplicationPreferencesDirectoryPath, "SyveTia.lic"); }
      }

      //<summary>Returns the License server to register against.</summary>
      public override Uri LicenseServerUri
      {
         get { return AutomapApplication.smLicenseServerUri; }
      }

      //<summary>Returns an instance of this applications's <see cref="SyveTia.License.SyveTiaLicenseInfo"/>.</summary>
      public override SyveTiaLicenseInfo CreateLicenseInfo()
      {
         return new SyveTiaServerLicenseInfo();
      }

      #endregion

      #region Class Implementation

      //<summary>Stores a reference to the Command Line Interface instance.</summary>
      public AutomapCLI AutomapCLI
      {
         get { return mAutomapCLI; }
      }

      //<summary>Static instance of the AutomapApplication.</summary>
      public static AutomapApplication Instance
      {
         get
         {
            // The instance is created lazily without locking, so the first access is expected to
            // happen on a single thread.
            if (sAutomapApp == null)
            {
               sAutomapApp = new AutomapApplication();
            }
            return sAutomapApp;
         }
      }

      //<summary>Returns the path to the help directory.</summary>
      public string HelpDirectory
      {
         get { return Path.Combine(FileUtil.GetDirectoryName(ExecutablePath), "Help"); }
      }

      //<summary>Constructs a new instance of the AutomapApplication class.</summary>
      private AutomapApplication() : base(true)
      {
         AutomapPreferences automapPreferences = new AutomapPreferences();
         AddService(typeof(AutomapPreferences), automapPreferences);

         mAutomapCLI = new AutomapCLI();

         // The culture is set after AutomapPreferences is registered, because it reads the
         // language from the preferences service.
         SetGuiCulture();
      }

      //<summary>Runs the Automap engine with the given arguments.</summary>
      public void Run(string[] args)
      {
         // Workspace commands skip the banner and the license refresh; every other command
         // contacts the license server before AutomapCLI runs.
         if (!AutomapCLI.IsWorkspaceCommand(args))
         {
            Console.Write(ApplicationName);
            Console.Write(" ");
            Console.WriteLine(VersionUtil.DisplayVersion(Assembly.GetExecutingAssembly().GetName().Version));
            Console.WriteLine();
            RefreshLicenseKeys();
         }

         AutomapCLI.Run(args);

         // The CLI is disposed once the command finishes, so Run is meant to be called only once
         // per instance.
         AutomapCLI.Dispose();
      }

      private void RefreshLicenseKeys()
      {
         using (IProgress progress = new Progress())
         {
            StatusChangedHandler handler = delegate(System.Collections.IList status)
            {
               // Only the newest status entry is printed, and only when it is a string; other
               // entry types are ignored.
               if (status.Count > 0)
               {
                  if (status[status.Count - 1] is String message)
                  {
                     Console.Out.WriteLine(message);
                  }
               }
            };
            progress.StatusChanged += handler;

            ISyveTiaLicensedApplication syveTiaLicensedApplication = SyveTiaContainerApplication.GetService<ISyveTiaLicensedApplication>();
            IPublisherApplication app = SyveTiaContainerApplication.GetService<IPublisherApplication>();
            // Because an H: file might be in LicensePayloadPath, need to change ':' to '.'.
            string licensingMutexName = "licensing-" + app.LicensePayloadPath.Replace(':', '.').Replace('\\', '.');

            Client client = new Client(syveTiaLicensedApplication.LicenseServerUri,
               syveTiaLicensedApplication.ID.ToString(),
               app.CreateLicenseInfo,
               app.LicenseCapabilitiesPath,
               app.LicenseInfoPath,
               app.LicensePayloadPath);
            // The refreshed keys are written to a unique temp file first and only then merged into
            // the application collection; the finally block deletes it whether or not the refresh
            // succeeded.
            String tempDestinationPath = IoPath.Unique.GetUniqueTempFilePath();
            try
            {
               // The refresh runs only while this named handle is held, so two concurrent runs
               // cannot write the license files at the same time. The wait is bounded, so a held
               // lock surfaces as an exception below instead of hanging the tool.
               using (WaitHandleClass wait = new WaitHandleClass(licensingMutexName, WaitHandleClass.DefaultBoundedWait))
               {
                  ClientResult shouldRefreshKeys = client.ShouldRefreshKeys();
                  if (!shouldRefreshKeys.Success)
                  {
                     // This branch is hit when not online - the user has no access to the server.
                     Console.Out.WriteLine(shouldRefreshKeys.Message);
                  }
                  else
                  {
                     ClientResult result = client.RefreshKeys(progress, tempDestinationPath);
                     if(result.Success)
                     {
                        // Update the license.
                        syveTiaLicensedApplication.UpdateLicenseCollection(tempDestinationPath);

                        // Update the application's license status.
                        syveTiaLicensedApplication.UpdateLicensed();

                        // A successful download can still leave the application unlicensed, for
                        // example when the keys are for another version, so the status is checked
                        // again before reporting success.
                        if (syveTiaLicensedApplication.Licensed)
                        {
                           Console.Out.WriteLine(result.Message);
                        }
                        else
                        {
                           Console.Error.WriteLine(SyveTiaLicenseStatus.NotLicensedForVersionMessage(ApplicationName, VersionDirectoryName));
                        }
                     }
                     else
                     {
                        // The server may ask for the local keys to be revoked; this is the only
                        // path here that clears the collection without replacing it.
                        if (result.RemoveKeys)
                        {
                           syveTiaLicensedApplication.GetLicenseCollection().RemoveAll();
                        }
                        Console.Error.WriteLine(result.Message);
                     }
                  }
               }
            }
            catch (Exception ex)
            {
               // Basically ignore an inability to refresh licenses
               for (Exception i = ex; i != null; i = i.InnerException)
               {
                  Console.Error.WriteLine(i.Message);
               }
            }
            finally
            {
               if (LongPathIO.FileExists(tempDestinationPath))
               {
                  LongPathIO.DeleteFile(tempDestinationPath);
               }
            }

            // The handler is detached before the progress object is disposed, so no status line is
            // written once the refresh has ended.
            progress.StatusChanged -= handler;
         }
      }

      //<summary>Event handler called upon registration of this Application instance. This method
      //is responsible for ensuring that any expansion of libraries is up-to-date.</summary>
      public override void OnRegistration(bool forceRefresh)
      {
         // Each directory is passed as both source and destination, so packages are unpacked in
         // place; forceRefresh is passed on to control re-expansion.
         String helpersPackageNamesFile = FormatFactory.HelpersDirectoryPath;
         ExpandApplicationWEZs(helpersPackageNamesFile, helpersPackageNamesFile, forceRefresh);

         String adaptersDirectory = ToolFactory.AdaptersDirectoryPath;
         ExpandApplicationWEZs(adaptersDirectory, adaptersDirectory, forceRefresh);

         ExpandApplicationWEZs(HelpDirectory, HelpDirectory, forceRefresh);
      }

      //<summary>Extracts the tool evaluation materials into the given directory
      //and returns true if there were no errors.</summary>
      public bool ExtractEvaluationMaterials(String workspaceDirectory)
      {
         string evaluationWezFile = Path.Combine(SyveTiaContainerApplication.GetService<PublisherPreferences>().EvaluationFolder, "Exp_AutoMap.wez");

         // A missing package counts as failure and nothing is extracted.
         if (!LongPathIO.FileExists(evaluationWezFile))
         {
            return false;
         }

         ExtractEvaluationWEZ(evaluationWezFile, workspaceDirectory);
         // Success depends on the sentinel files being present after extraction, not on whether
         // the extraction call returned normally.
         return EvaluationMaterials.HasSentinels(workspaceDirectory);
      }
      #region Virtual method overrides

      protected override void OnInitializePreferences()
      {
         PublisherPreferences prefs = SyveTiaContainerApplication.GetService<PublisherPreferences>();

         // The flag is set on the first run only, so later runs keep the choices made then.
         if(!prefs.DefaultDirectoriesCreated)
         {
            // overwrite and create as needed on the first run of the program.
            // any subsequent runs of the program will not change first-run choices.
            prefs.DefaultDirectoriesCreated = true;
         }
      }

      protected override void OnInitialize()
      {
         // depending upon the user's current culture, initialize the help system.
         // default to English if no valid culture subdirectory exists
         System.Globalization.CultureInfo currentCulture = CultureInfo.CurrentUICulture;

         string currentCultureHelpDirectory = Path.Combine(HelpDirectory, currentCulture.TwoLetterISOLanguageName);
         // Help is loaded from the folder named by the two-letter language code; for example, "de"
         // for German falls back to "en" when no "de" folder exists.
         if (!LongPathIO.DirectoryExists(currentCultureHelpDirectory))
         {
            currentCultureHelpDirectory = Path.Combine(HelpDirectory, "en");
         }

         s_Help = new Help(currentCultureHelpDirectory, OnlineDocumentationUri);

         AddService(typeof(DefaultApplicationFormatFactory), DefaultApplicationFormatFactory.Instance);
         // The workspace manager keeps at most WORKSPACE_DIRECTORY_LIMIT recent workspace folders
         // under WORKSPACE_ROOT_PATH (20 unless configured).
         AddService(typeof(IWorkspaceManager), new WorkspaceManager(WORKSPACE_ROOT_PATH, WORKSPACE_DIRECTORY_LIMIT));
      }
      #endregion

      //<summary>Sets the GUI culture based on the current user's application preferences settings.</summary>
      private void SetGuiCulture()
      {
         try
         {
            String cultureString = SyveTiaContainerApplication.GetService<PublisherPreferences>().Language;
            // An unknown or empty language name throws and is ignored, leaving the current UI
            // culture unchanged.
            System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(cultureString);
         }
         catch
         {
            // noop
         }
      }
      #endregion
      
      #region IDisposable Members

      //<summary>Performs object disposal logic.</summary>
      protected override void Dispose(bool disposing)
      {
         base.Dispose(disposing);
      }
      #endregion

      #region Variables

      //<summary>Stores a reference to the Command Line Interface which executes
      //transform batches based on the command line.</summary>
      private AutomapCLI mAutomapCLI = null;
      #endregion

      #region IPublisherApplication Members

      //<summary>The application name as it should appear in UI. This should typically be a
      //capitilized version of the ApplicationName.</summary>
      public override string ApplicationName
      {
         get { return SpecialStrings.ProductName; }
      }

      public override bool AllowDocumentScans
      {
         get { return false; }
      }

      //<summary>Stores the deafult user formats path.</summary>
      public override string DefaultApplicationFormatsPath
      {
         get { return AutomapApplication.smDefaultApplicationFormatsPath; }
      }

      //<summary>Stores the paths to legacy directories, e.g. where the application-related formats are stored.
      //The keys are the names of the legacy version directories.</summary>
      public override Dictionary<string, string> LegacyFormatLibraryDirectoryPaths
      {
         get { return AutomapApplication.smLegacyFormatLibraryDirectoryPaths; }
      }

      //<summary>Stores the Application's setup ID indicating which active version of ePublisher 
      //it syncs its format library with if updated at all.</summary>
      public override int ID { get { return 21; } }

      //<summary>Stores the Application's version used for license restriction checking.</summary>
      public override int Version { get { return 10; } }

      //<summary>Returns a collection of capabilities for this <see cref="SyveTia.Publish.Core.PublisherApplication"/>.</summary>
      public override ISyveTiaLicenseCollection GetCapabilitiesCollection()
      {
         // Created on first use and cached, so later calls return the same collection even if the
         // capabilities file changes on disk.
         if (mCapabilitiesCollection == null)
         {
            mCapabilitiesCollection = SyveTiaLicenseCollection.CreatePlainText(LicenseCapabilitiesPath);
         }
         return mCapabilitiesCollection;
      }
      //<summary>Returns a collection of licenses for this <see cref="SyveTia.Publish.Core.PublisherApplication"/>.</summary>
      public override ISyveTiaLicenseCollection GetLicenseCollection()
      {
         if (mLicenseCollection == null)
         {
            // The password is the machine ID repeated around a colon, so the encrypted file opens
            // only on the machine that wrote it. It must match the format in
            // UpdateLicenseCollection, or downloaded keys cannot be read.
            String password = string.Format("{0}:{1}", SyveTiaLicenseInfo.MachineID, SyveTiaLicenseInfo.MachineID);
            mLicenseCollection = SyveTiaLicenseCollection.CreateEncrypted(LicensePath, password);
         }
         return mLicenseCollection;
      }

      //<summary>Symmetrically copies all licenses into the application license collection.</summary>
      public override void UpdateLicenseCollection(string keyFilePath)
      {
         // Same password format as GetLicenseCollection, because the downloaded key file is
         // encrypted the same way.
         String password = string.Format("{0}:{1}", SyveTiaLicenseInfo.MachineID, SyveTiaLicenseInfo.MachineID);
         ISyveTiaLicenseCollection coll = SyveTiaLicenseCollection.CreateEncrypted(keyFilePath, password);

         ISyveTiaLicenseCollection applicationLicenseCollection = GetLicenseCollection();
         // The application collection is emptied before the copy, so after this call it holds only
         // the keys from keyFilePath that pass validation; an empty or fully invalid file leaves
         // no licenses.
         applicationLicenseCollection.RemoveAll();
         foreach (ISyveTiaLicense license in coll)
         {
            try
            {
               // A license that fails validation throws, and it is skipped so the remaining keys
               // are still copied.
               applicationLicenseCollection.AddLicense(this, license.KeyName, license.KeyValue);
            }
            catch
            {
               // Publish.AddLicense will throw an exception from KeyValidator if the license doesn't validate.
            }
         }
      }
      #endregion


      #region AutomapApplication Members

      //<summary>Stores the License, if present, for the machine-local user.</summary>
      private ISyveTiaLicenseCollection mLicenseCollection = null;

      //<summary>Stores the Capabilities, if present.</summary>
      private ISyveTiaLicenseCollection mCapabilitiesCollection = null;
      #endregion
      #region SyveTiaContainerApplication Members

      public override ISyveTiaHelp Help
      {
         get { return s_Help; }
      }
      #endregion
      private Help s_Help;
      #region internal fields
      //<summary>Static instance of the AutomapApplication.</summary>
      private static AutomapApplication sAutomapApp;
      #endregion
   }
}
