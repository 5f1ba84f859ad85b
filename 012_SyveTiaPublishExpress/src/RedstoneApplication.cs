/*
 * Supplies the settings and startup hooks that the PublisherApplication base class consults:
 * preference and license file locations, format and workspace paths, help folders, and the link
 * lists for the at-a-glance view. Static fields read optional overrides from the application
 * configuration, falling back to defaults written here, once per process. Initialization registers
 * file icons, builds help for the current UI culture, registers shared services, and subscribes to
 * new project windows so it can attach About, Preferences and new-project commands to each one.
 * Preference initialization points the default project and stationery folders at the user's
 * documents folder and extracts the trial materials only on the first run. License collections are
 * opened lazily and cached, and an update replaces every stored key with the keys read from a
 * given key file.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using SyveTia.Common;
using SyveTia.Common.Util;
using SyveTia.Common.WinUI;
using SyveTia.Common.WinUI.Util;
using SyveTia.License;
using SyveTia.Tools;
using SyveTia.Publish.Core;
using SyveTia.Publish.Core.Format;
using SyveTia.Publish.Core.Project;
using SyveTia.Publish.Core.Services;
using SyveTia.Publish.UserInterface;
using SyveTia.Publish.UserInterface.Commands;
using SyveTia.Publish.UserInterface.Dialogs;
using SyveTia.Publish.UserInterface.Services;
using SyveTia.Publish.Express.Commands;
using SyveTia.Publish.Express.Resources;
using SyveTia.Publish.Express.UserInterface.Dialogs;

namespace SyveTia.Publish.Express
{
    /// <summary>
    /// Program builds one instance in its constructor and disposes it when the application context
    /// is disposed.
    /// </summary>
    public class RedstoneApplication : PublisherApplication
    {
        #region Private Static Fields

        /// <summary>
        /// Evaluated once when the class is first used. Either the configured value or the fallback
        /// folder one level above the program is passed through AppConfig's program-relative
        /// resolution.
        /// </summary>
        private static readonly string smDefaultApplicationFormatsPath = AppConfig.GetProgramRelativeFullPath("ApplicationFormatsDirectoryPath", Path.Combine("..", Core.Common.Globals.FormatsFolderName));

        /// <summary>
        /// These relative roots are joined under the preference directories. The family root is
        /// shared, while the application root is returned both as the application root and as the
        /// express application root.
        /// </summary>
        public static readonly string RELATIVE_FAMILY_PREFERENCES_ROOT_PATH = Path.Combine("SyveTia", "ePublisher Platform");
        public static readonly string RELATIVE_APPLICATION_PREFERENCES_ROOT_PATH = Path.Combine("SyveTia", "ePublisherExpress");

        /// <summary>
        /// The default sits under the system temp folder. This value and the limit below go only to
        /// the WorkspaceManager that OnInitialize registers.
        /// </summary>
        public static readonly string WORKSPACE_ROOT_PATH = AppConfig.GetProgramRelativeFullPath("WorkspaceDirectoryPath", Path.Combine(Path.GetTempPath(), Path.Combine("SyveTia", "ePublisher")));
        /// <summary>
        /// Falls back to 20 when the configuration has no WorkspaceDirectoryLimit entry.
        /// </summary>
        public static readonly int WORKSPACE_DIRECTORY_LIMIT = AppConfig.Get("WorkspaceDirectoryLimit", 20);

        // list of version names used by this version to search for installed formats
        public static readonly string[] PREVIOUS_VERSION_DIRECTORY_NAMES = {
            "2026.1", "2025.1", "2024.1", "2023.1", "2022.1", "2021.1", "2020.1", 
            "2019.2", "2019.1", "2018.2", "2018.1", "2017.1", "2016.1", "2015.1", 
            "2014.1", "2013.3", "2013.2", "2013.1", "2012.4", "2012.3", "2012.2", 
            "2012.1", "2011.4", "2011.3", "2011.2", "2011.1", "2010.4", "2010.3", "2010.2", 
            "2010.1", "2009.4", "2009.3", "2009.2", "2009.1", "2008.4", "2008.3", 
            "2008.2", "2008.1", "9.3", "1.0" };

        /// <summary>
        /// Static cache that RootInstallationDirectoryPath fills on its first read. Every instance
        /// in the process shares it.
        /// </summary>
        private static string smRootInstallationDirectoryPath = null;

        /// <summary>
        /// The Uri constructor throws on a malformed configured value. The exception would then
        /// surface as a type initialization failure the first time this class is used.
        /// </summary>
        private static readonly Uri smLicenseServerUri = new Uri(AppConfig.Get("LicenseServerUri", "https://license.vendor.example/"));

        /// <summary>
        /// Keys compare ordinally and ignore case. The dictionary is exposed by reference through
        /// LegacyFormatLibraryDirectoryPaths.
        /// </summary>
        private static Dictionary<string, string> smLegacyFormatLibraryDirectoryPaths = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        #endregion

        #region RedstoneApplication Private Members

        /// <summary>
        /// An empty string means the value has not been computed yet. The matching getter fills it
        /// on first access and returns the cached value afterwards.
        /// </summary>
        private string mHelpDirectory = string.Empty;
        private string mTransitHelpDirectory = string.Empty;
        /// <summary>
        /// Both collections stay null until their Get method first runs, and are reused after that.
        /// </summary>
        private ISyveTiaLicenseCollection mCapabilitiesCollection = null;
        private ISyveTiaLicenseCollection mLicenseCollection = null;
        private AboutCommand mAboutBoxCommand = null;
        private NewProjectFromStationeryCommand mNewProjectCommand = null;
        /// <summary>
        /// Static, so the Help built by InitializeHelp is shared by all instances. Help returns
        /// null until OnInitialize has run.
        /// </summary>
        private static Help mHelp;

        #endregion

        #region RedstoneApplication Constructors

        public RedstoneApplication()
            : base(false)
        {
        }

        #endregion

        #region RedstoneApplication Destructor

        /// <summary>
        /// Saves the message box service's settings before base disposal tears down services.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The lookup can return null if the service was never registered, for example when
                // startup stopped before OnInitialize. The null check skips saving in that case.
                PublisherMessageBoxService messageBoxService = this.GetService(typeof(PublisherMessageBoxService)) as PublisherMessageBoxService;
                if (messageBoxService != null)
                {
                    messageBoxService.SaveSettings();
                }
            }

            base.Dispose(disposing);
        }

        #endregion

        #region RedstoneApplication Properties

        public override ISyveTiaHelp Help
        {
            get
            {
                return mHelp;
            }
        }

        public override int ID
        {
            get
            {
                return 24;
            }
        }

        public override int Version
        {
            get
            {
                return 10;
            }
        }

        public override string ApplicationName
        {
            get
            {
                return Strings.ApplicationName;
            }
        }

        public override bool AllowDocumentScans
        {
            get
            {
                return true;
            }
        }

        public override string RelativeFamilyPreferencesRootPath
        {
            get
            {
                return RELATIVE_FAMILY_PREFERENCES_ROOT_PATH;
            }
        }

        public override string RelativeApplicationPreferencesRootPath
        {
            get
            {
                return RELATIVE_APPLICATION_PREFERENCES_ROOT_PATH;
            }
        }

        public override string RelativeExpressApplicationPreferencesRootPath
        {
            get
            {
                return RELATIVE_APPLICATION_PREFERENCES_ROOT_PATH;
            }
        }

        /// <summary>
        /// Entry zero of the version list doubles as the current version name, so the list must
        /// stay ordered newest first.
        /// </summary>
        public override string VersionDirectoryName
        {
            get
            {
                return PREVIOUS_VERSION_DIRECTORY_NAMES[0];
            }
        }

        public override string[] PreviousVersionDirectoryNames
        {
            get
            {
                return PREVIOUS_VERSION_DIRECTORY_NAMES;
            }
        }

        public override string FamilyPreferencesDirectoryPath
        {
            get
            {
                // Read fresh from preferences on every call, so a changed preference takes effect
                // without restarting.
                PublisherPreferences pref = GetService<PublisherPreferences>();
                string directory = pref.FamilyPreferencesDirectory;
                return directory;
            }
        }

        public override string ApplicationPreferencesDirectoryPath
        {
            get
            {
                PublisherPreferences pref = GetService<PublisherPreferences>();
                string directory = pref.ApplicationPreferencesDirectory;
                return directory;
            }
        }

        /// <summary>
        /// Computed once and cached in the static field. Path.Combine does not collapse the "..",
        /// so the returned string keeps both segments literally.
        /// </summary>
        public override string RootInstallationDirectoryPath
        {
            get
            {
                if (smRootInstallationDirectoryPath == null)
                {
                    smRootInstallationDirectoryPath = Path.Combine(this.ExecutablePath, Path.Combine("..", ".."));
                }
                return smRootInstallationDirectoryPath;
            }
        }

        public override Uri LicenseServerUri
        {
            get
            {
                return smLicenseServerUri;
            }
        }
                
        /// <summary>
        /// Each of the four license file paths is rebuilt on every read from
        /// ApplicationPreferencesDirectoryPath. All four therefore follow a change to that
        /// preference.
        /// </summary>
        public override string LicenseCapabilitiesPath
        {
            get
            {
                string path = Path.Combine(this.ApplicationPreferencesDirectoryPath, "SyveTia.liccap");
                return path;
            }
        }

        public override string LicenseInfoPath
        {
            get
            {
                string path = Path.Combine(this.ApplicationPreferencesDirectoryPath, "SyveTia.licinfo");
                return path;
            }
        }

        public override string LicensePayloadPath
        {
            get
            {
                string path = Path.Combine(this.ApplicationPreferencesDirectoryPath, "SyveTia.licpay");
                return path;
            }
        }

        /// <summary>
        /// GetLicenseCollection reads this path only on its first call. A later change to the
        /// preference directory does not move an already opened collection.
        /// </summary>
        public override string LicensePath
        {
            get
            {
                string path = Path.Combine(this.ApplicationPreferencesDirectoryPath, "SyveTia.lic");
                return path;
            }
        }

        public override string DefaultApplicationFormatsPath
        {
            get
            {
                return smDefaultApplicationFormatsPath;
            }
        }

        /// <summary>
        /// Resolves once to a "Help" folder next to the directory that FileUtil.GetDirectoryName
        /// returns for the executable path. InitializeHelp and OnRegistration both use it.
        /// </summary>
        public string HelpDirectory
        {
            get
            {
                if (mHelpDirectory == string.Empty)
                {
                    string dir = Path.Combine(FileUtil.GetDirectoryName(this.ExecutablePath), "Help");
                    mHelpDirectory = dir;
                }

                return mHelpDirectory;
            }
        }

        public override Uri FeedLink
        {
            get
            {
                return base.FeedLink;
            }
        }

        /// <summary>
        /// Both static lists are built once and then reused. Each list is filled only while it is
        /// still null, so one can be built without rebuilding the other.
        /// </summary>
        public override List<KeyValuePair<Uri, string>> AtAGlanceLinks
        {
            get
            {
                if (smAtAGlanceEvaluationLinks == null || smAtAGlanceStandardLinks == null)
                {
                    // Evaluation Link
                    if (smAtAGlanceEvaluationLinks == null)
                    {
                        smAtAGlanceEvaluationLinks = new List<KeyValuePair<Uri, string>>();
                        smAtAGlanceEvaluationLinks.Add(new KeyValuePair<Uri, string>(new Uri("https://www.vendor.example/company/contact"), Core.Resources.Strings.AtAGlance_ContactUs));
                        smAtAGlanceEvaluationLinks.Add(new KeyValuePair<Uri, string>(new Uri("https://www.vendor.example/products/epublisher"), Core.Resources.Strings.AtAGlance_ScheduleDemo));
                        smAtAGlanceEvaluationLinks.Add(new KeyValuePair<Uri, string>(new Uri("https://www.vendor.example/products/epublisher/designer"), Core.Resources.Strings.AtAGlance_LearnAboutDesigner));
                    }

                    // Standard Link
                    if (smAtAGlanceStandardLinks == null)
                    {
                        smAtAGlanceStandardLinks = new List<KeyValuePair<Uri, string>>();
                        // VersionDirectoryName is inserted into both the guide address and its
                        // label. Both therefore follow the first entry of the version list.
                        smAtAGlanceStandardLinks.Add(new KeyValuePair<Uri, string>(new Uri(string.Format("https://static.vendor.example/docs/epublisher/{0}/express/trial", VersionDirectoryName)), Core.Resources.Strings.AtAGlance_EvaluationGuideFormat(VersionDirectoryName)));
                        smAtAGlanceStandardLinks.Add(new KeyValuePair<Uri, string>(this.OnlineDocumentationUri, Core.Resources.Strings.ePublisherDocumentation));
                        smAtAGlanceStandardLinks.Add(new KeyValuePair<Uri, string>(new Uri("https://static.vendor.example/docs/epublisher/latest/help/#context/" + HelpTopics.WhatsNew), Core.Resources.Strings.AtAGlance_Whats_New));
                    }
                }

                // The choice between the two lists is made on every call. A change in evaluation
                // status changes the result without rebuilding either list.
                List<KeyValuePair<Uri, string>> atAGlanceLinks;

                // Determine which links to show
                if (this.EvaluationOnly())
                {
                    atAGlanceLinks = smAtAGlanceEvaluationLinks;
                }
                else
                {
                    atAGlanceLinks = smAtAGlanceStandardLinks;
                }

                return atAGlanceLinks;
            }
        }

        /// <summary>
        /// Built from FileUtil.GetDirectoryName of ExecutableDirectory plus "Transit" and "Help",
        /// and cached after the first read.
        /// </summary>
        public string TransitHelpDirectory
        {
            get
            {
                if (mTransitHelpDirectory == string.Empty)
                {
                    string dir = Path.Combine(Path.Combine(FileUtil.GetDirectoryName(this.ExecutableDirectory), "Transit"), "Help");
                    mTransitHelpDirectory = dir;
                }

                return mTransitHelpDirectory;
            }
        }

        #endregion

        #region RedstoneApplication Public Methods

        /// <summary>
        /// Program calls this for the register option and passes its update flag as forceRefresh.
        /// Each archive folder is expanded into itself, in order: helpers, adapters, then help.
        /// </summary>
        public override void OnRegistration(bool forceRefresh)
        {
            string path = FormatFactory.HelpersDirectoryPath;
            this.ExpandApplicationWEZs(path, path, forceRefresh);

            path = ToolFactory.AdaptersDirectoryPath;
            this.ExpandApplicationWEZs(path, path, forceRefresh);
            this.ExpandApplicationWEZs(this.HelpDirectory, this.HelpDirectory, forceRefresh);

            // Transit help is optional. When its folder is absent, it is skipped instead of being
            // treated as an error.
            if (LongPathIO.DirectoryExists(this.TransitHelpDirectory))
            {
                this.ExpandApplicationWEZs(this.TransitHelpDirectory, this.TransitHelpDirectory, forceRefresh);
            }
        }

        /// <summary>
        /// Recreates the trial project and the trial stationery from archives in the evaluation
        /// folder. Each existing trial folder is deleted first, so files from an earlier extraction
        /// do not mix with the new ones.
        /// </summary>
        public void ResetEvaluationMaterials()
        {
            PublisherPreferences pref = GetService<PublisherPreferences>();

            //Make sure that the default project location exist
            if (!LongPathIO.DirectoryExists(pref.DefaultProjectLocation))
            {
                // A failure to create the folder is ignored. The extraction below then runs inside
                // its own try, so its failure is swallowed too.
                try { LongPathIO.CreateDirectory(pref.DefaultProjectLocation); }
                catch { }
            }

            //Extract the evaluation project
            string evaluationProjectDir = Path.Combine(pref.DefaultProjectLocation, "ePublisher Express Trial Project");
            if (LongPathIO.DirectoryExists(evaluationProjectDir))
            {
                // This deletion sits outside the try blocks, so anything it throws reaches the
                // caller. OnInitializePreferences then leaves its first-run flag unset.
                FileUtil.DeleteDirectory(evaluationProjectDir, true, false); //just to be safe
            }
            try
            {
                string path = Path.Combine(pref.EvaluationFolder, "Exp_ePub.wez");
                // If the archive is missing, the folder stays deleted and nothing reports it.
                if (LongPathIO.FileExists(path))
                {
                    this.ExtractEvaluationWEZ(path, evaluationProjectDir);
                }
            }
            catch { }

            //Make sure that the stationery directory exists
            if (!LongPathIO.DirectoryExists(pref.DefaultStationeryDirectory))
            {
                try { LongPathIO.CreateDirectory(pref.DefaultStationeryDirectory); }
                catch { }
            }

            //Extract the evaluation stationery
            string evaluationStationeryDir = Path.Combine(pref.DefaultStationeryDirectory, "ePublisher Express Trial Stationery");
            if (LongPathIO.DirectoryExists(evaluationStationeryDir))
            {
                FileUtil.DeleteDirectory(evaluationStationeryDir, true, false); //just to be safe
            }
            try
            {
                // ePublisher Express Trial Stationery
                string path = Path.Combine(pref.EvaluationFolder, "Exp_Stationery.wez");
                // The same pattern as the project archive: a missing stationery archive or an
                // extraction failure leaves no trial stationery and raises no error.
                if (LongPathIO.FileExists(path))
                {
                    this.ExtractEvaluationWEZ(path, evaluationStationeryDir);
                }
            }
            catch { }
        }

        #endregion

        #region RedstoneApplication Protected Methods

        /// <summary>
        /// The default project and stationery locations are rewritten from the documents folder on
        /// every start. Only the trial extraction is limited to the first run.
        /// </summary>
        protected override void OnInitializePreferences()
        {
            string docDir = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            PublisherPreferences pref = GetService<PublisherPreferences>();
            pref.DefaultProjectLocation = Path.Combine(docDir, Resources.SpecialStrings.ProjectsFolder);
            pref.DefaultStationeryDirectory = Path.Combine(docDir, Core.Resources.Strings.StationeryFolder);

            // The flag is set only after ResetEvaluationMaterials returns. If the reset throws,
            // the flag stays false and the next start tries again.
            if (!pref.DefaultDirectoriesCreated)
            {
                this.ResetEvaluationMaterials();
                pref.DefaultDirectoriesCreated = true;
            }
        }

        /// <summary>
        /// Icons and help are set up before any window exists. The window list handler is attached
        /// before the services are registered, so it is already listening by the time the first
        /// project window is added.
        /// </summary>
        protected override void OnInitialize()
        {
            AddIcons();
            this.InitializeHelp();

            // this is the container for all ProjectWindows used in an application.
            ProjectWindowList windowList = ProjectWindowList.Instance;
            windowList.WindowAdded +=ProjectWindowAdded;

            // create services now so we can talk to them later
            this.AddService(typeof(IDispatchService), Singleton<GuiDispatchService>.Instance);
            this.AddService(typeof(PublisherMessageBoxService), PublisherMessageBoxService.Instance);
            // The same list instance that ProjectWindowAdded listens to is registered as a
            // service, so any code that asks for ProjectWindowList gets that instance.
            this.AddService(typeof(ProjectWindowList), windowList);
            this.AddService(typeof(GuiProjectService), Singleton<GuiProjectService>.Instance);
            this.AddService(typeof(IProjectConversionService), Singleton<GuiProjectConversionService>.Instance);
            this.AddService(typeof(ProjectTaskResultDisplay), Singleton<ProjectTaskResultDisplay>.Instance);
            this.AddService(typeof(FileService), FileService.Instance);
            this.AddService(typeof(IWorkspaceManager), new WorkspaceManager(WORKSPACE_ROOT_PATH, WORKSPACE_DIRECTORY_LIMIT));
        }

        // ui objects go here, things like commands and icons
        private static void AddIcons()
        {
            // icons for .wrp
            ImageListManager.AddFileIcon(Core.Project.Project.ExpressProjectExtension, Properties.Resources.wrp16, IconSize.Small);
            // Each extension gets one small and one large image, because ImageListManager keeps
            // them per icon size.
            ImageListManager.AddFileIcon(Core.Project.Project.ExpressProjectExtension, Properties.Resources.wrp32, IconSize.Large);

            // icons for .wxsp
            ImageListManager.AddFileIcon(Core.Project.Project.StandaloneStationeryExtension, Properties.Resources.wxsp16, IconSize.Small);
            ImageListManager.AddFileIcon(Core.Project.Project.StandaloneStationeryExtension, Properties.Resources.wxsp32, IconSize.Large);
        }

        /// <summary>
        /// Runs for every project window added. The About and new-project commands are created for
        /// the first window and shared by all later ones, so the shared new-project command keeps
        /// the first window it was given. The Preferences command is built fresh for each window.
        /// </summary>
        private void ProjectWindowAdded(object sender, ProjectWindowEventArgs e)
        {
            if (mAboutBoxCommand == null)
            {
                mAboutBoxCommand = new AboutCommand();
            }

            if (mNewProjectCommand == null)
            {
                mNewProjectCommand = 
                    new NewProjectFromStationeryCommand((ProjectWindow)e.Window);
            }
            
            // Opens ApplicationPrefDialog under the name "Preferences" for this window only.
            DisplayDialogCommand _ddc = new DisplayDialogCommand(typeof(ApplicationPrefDialog), "Preferences", (ProjectWindow)e.Window);

            e.Window.CommandManager.AddInvoker(mAboutBoxCommand);
            e.Window.CommandManager.AddInvoker(_ddc);
            // Each window gets two new-project invokers: the shared default one and one built for
            // this window with the stationery command key.
            e.Window.CommandManager.AddInvoker(mNewProjectCommand);
            // File > New Project from Stationery opens the same wizard as New Project.
            e.Window.CommandManager.AddInvoker(new NewProjectFromStationeryCommand((ProjectWindow)e.Window, NewProjectFromStationeryCommand.StationeryCommandKey));
        }

        #endregion

        #region RedstoneApplication Private Methods

        /// <summary>
        /// Chooses a help folder by the two-letter language of the current UI culture; for example,
        /// fr-FR gives Help\fr. If that folder is missing, it falls back to Help\en without
        /// checking that the fallback exists.
        /// </summary>
        private void InitializeHelp()
        {
            CultureInfo culture = CultureInfo.CurrentUICulture;
            string localHelpDirectory = Path.Combine(this.HelpDirectory, culture.TwoLetterISOLanguageName);
            if (!LongPathIO.DirectoryExists(localHelpDirectory))
            {
                localHelpDirectory = Path.Combine(this.HelpDirectory, "en");
            }
            mHelp = new Help(localHelpDirectory, this.OnlineDocumentationUri);
        }

        #endregion

        /// <summary>
        /// Evaluation-only users see the evaluation title; everyone else sees the base name, which
        /// keeps it in step with AtAGlanceLinks.
        /// </summary>
        public override string AtAGlanceName
        {
            get
            {
                if (!this.EvaluationOnly())
                {
                    return base.AtAGlanceName;
                }
                else
                {
                    return Strings.AtAGlance_Evaluation;
                }
            }
        }

        #region ISyveTiaLicensedApplication Members

        public override Dictionary<string, string> LegacyFormatLibraryDirectoryPaths
        {
            get { return smLegacyFormatLibraryDirectoryPaths; }
        }

        public override SyveTiaLicenseInfo CreateLicenseInfo()
        {
            return new SyveTiaLicenseInfo();
        }

        /// <summary>
        /// The plain-text capabilities file is opened on the first call and cached.
        /// </summary>
        public override ISyveTiaLicenseCollection GetCapabilitiesCollection()
        {
            if (mCapabilitiesCollection == null)
            {
                mCapabilitiesCollection = SyveTiaLicenseCollection.CreatePlainText(LicenseCapabilitiesPath);
            }

            return mCapabilitiesCollection;
        }

        /// <summary>
        /// The key is the machine ID and the user ID joined by a colon, so the stored file is read
        /// with a key tied to that machine and user pair. The collection is cached after the first
        /// call.
        /// </summary>
        public override ISyveTiaLicenseCollection GetLicenseCollection()
        {
            if (mLicenseCollection == null)
            {
                string password = string.Format("{0}:{1}", SyveTiaLicenseInfo.MachineID, SyveTiaLicenseInfo.UserID);
                mLicenseCollection = SyveTiaLicenseCollection.CreateEncrypted(LicensePath, password);
            }

            return mLicenseCollection;
        }

        /// <summary>
        /// Reads the key file with the same machine and user key, then replaces the current
        /// licenses. The new collection is created before RemoveAll, so an exception while opening
        /// the key file leaves the existing licenses in place.
        /// </summary>
        public override void UpdateLicenseCollection(string keyFilePath)
        {
            string password = string.Format("{0}:{1}", SyveTiaLicenseInfo.MachineID, SyveTiaLicenseInfo.UserID);
            ISyveTiaLicenseCollection newLicenses = SyveTiaLicenseCollection.CreateEncrypted(keyFilePath, password);
            ISyveTiaLicenseCollection licenses = GetLicenseCollection();
            licenses.RemoveAll();

            foreach (ISyveTiaLicense license in newLicenses)
            {
                // A license that fails to add is skipped silently. The result can therefore hold
                // fewer licenses than the key file, and could even be empty.
                try
                {
                    licenses.AddLicense(this, license.KeyName, license.KeyValue);
                }
                catch { }
            }
        }

        #endregion
    }
}
