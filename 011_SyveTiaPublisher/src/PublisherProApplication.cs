/*
 * Configures the desktop publishing application: its preference and version paths, license
 * storage, help location, registered services and the commands given to each project window.
 * Before any instance exists, the static constructor builds a case-insensitive set of accepted
 * format library versions and scans sibling installation folders for older format libraries. The
 * constructor picks the help directory for the current UI language. OnInitializePreferences copies
 * trial projects and stationery out of archives on first run, and OnInitialize registers services
 * and subscribes to window creation so that windows opened afterwards receive the shared commands.
 * License collections are loaded lazily and cached per instance, and the encrypted one is keyed to
 * the current machine and user.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;

using SyveTia.Common;
using SyveTia.Common.CommandManager;
using SyveTia.Common.Util;
using SyveTia.Common.WinUI.Util;
using SyveTia.License;
using SyveTia.Publish.Core;
using SyveTia.Publish.Core.Common;
using SyveTia.Publish.Core.Format;
using SyveTia.Publish.Core.Project;
using SyveTia.Publish.Core.Resources;
using SyveTia.Publish.Core.Services;
using SyveTia.Publish.Express.Commands;
using SyveTia.Publish.UserInterface;
using SyveTia.Publish.UserInterface.Commands;
using SyveTia.Publish.UserInterface.Dialogs;
using SyveTia.Publish.UserInterface.Services;
using SyveTia.Publisher.Commands;
using SyveTia.Publisher.Properties;
using SyveTia.Publisher.UserInterface.Dialogs;
using SyveTia.Tools;

namespace SyveTia.Publisher
{

  /// <summary>
  /// Application object whose overrides and static tables feed the shared base application with
  /// paths, version lists, license files and services.
  /// </summary>
  public class PublisherProApplication : Publish.Core.PublisherApplication
  {

    #region Constructors
    public PublisherProApplication()
      : base(false)
    {
      // The help directory is chosen once, here, from the UI culture at construction time, so a
      // later culture change does not move it.
      InitializeHelp();
    }
    #endregion Constructors

    #region Overrides

    /// <summary>
    /// Case-insensitive lookup in the table filled by the static constructor, so "2025.1" is
    /// accepted but "2022.1" is not, even though it appears in PREVIOUS_VERSION_DIRECTORY_NAMES; a
    /// null argument makes the dictionary throw.
    /// </summary>
    public override bool SupportedFormatLibrary(string formatLibraryVersion)
    {
      return smSupportedFormatLibraryVersions.ContainsKey(formatLibraryVersion);
    }

    public override void OnRegistration(bool forceRefresh)
    {
      // Expand help file and format library helpers
      string helpersDirectoryPath = FormatFactory.HelpersDirectoryPath;
      // Each call passes the same directory as source and target, so archives are expanded in
      // place next to themselves; forceRefresh is handed through unchanged.
      ExpandApplicationWEZs(helpersDirectoryPath, helpersDirectoryPath, forceRefresh);
      string adapterDirectoryPath = ToolFactory.AdaptersDirectoryPath;
      ExpandApplicationWEZs(adapterDirectoryPath, adapterDirectoryPath, forceRefresh);
      ExpandApplicationWEZs(HelpDirectory, HelpDirectory, forceRefresh);
      // The transit help folder is optional, so it is expanded only when present, while the other
      // three folders are always processed.
      if (LongPathIO.DirectoryExists(TransitHelpDirectory))
      {
        ExpandApplicationWEZs(TransitHelpDirectory, TransitHelpDirectory, forceRefresh);
      }
    }

    /// <summary>
    /// Copies down the default eval project, express trial project, and stationery in case a user shows up who is
    /// not registered for the software.
    /// </summary>
    public void ResetEvaluationMaterials()
    {
      PublisherPreferences preferences = SyveTiaContainerApplication.GetService<PublisherPreferences>();

      // A failure to create the project folder is ignored so the stationery steps below still run;
      // the extraction that needs this folder is then left to fail inside its own try block.
      if (!LongPathIO.DirectoryExists(preferences.DefaultProjectLocation))
      {
        try
        {
          LongPathIO.CreateDirectory(preferences.DefaultProjectLocation);
        }
        catch
        {
        }
      }
      string designProjectPath = Path.Combine(preferences.DefaultProjectLocation,
                                               "ePublisher Designer Trial");
      // Any existing trial project is removed first so the extracted copy replaces it instead of
      // merging with edited files.
      if (LongPathIO.DirectoryExists(designProjectPath))
        FileUtil.DeleteDirectory(designProjectPath, true, false);

      try
      {
        string wepPath = Path.Combine(preferences.EvaluationFolder, "Exp_Design.wez");
        // A missing archive in the evaluation folder is not an error; that item is simply left
        // absent after the delete above.
        if (LongPathIO.FileExists(wepPath))
          ExtractEvaluationWEZ(wepPath, designProjectPath);
      }
      catch
      {
      }

      string expressProjectPath = Path.Combine(preferences.DefaultProjectLocation,
                                               "ePublisher Express Trial Project");
      if (LongPathIO.DirectoryExists(expressProjectPath))
        FileUtil.DeleteDirectory(expressProjectPath, true, false);

      try
      {
        string wrpPath = Path.Combine(preferences.EvaluationFolder, "Exp_ePub.wez");
        if (LongPathIO.FileExists(wrpPath))
          ExtractEvaluationWEZ(wrpPath, expressProjectPath);
      }
      catch
      {
      }

      // The same create, delete, extract sequence as the two projects, but rooted in the
      // stationery directory instead of the project location.
      if (!LongPathIO.DirectoryExists(preferences.DefaultStationeryDirectory))
      {
        try
        {
          LongPathIO.CreateDirectory(preferences.DefaultStationeryDirectory);
        }
        catch
        {
        }
      }
      string expressStationeryPath = Path.Combine(preferences.DefaultStationeryDirectory,
                                               "ePublisher Express Trial Stationery");
      if (LongPathIO.DirectoryExists(expressStationeryPath))
        FileUtil.DeleteDirectory(expressStationeryPath, true, false);

      try
      {
        string wspPath = Path.Combine(preferences.EvaluationFolder, "Exp_Stationery.wez");
        if (LongPathIO.FileExists(wspPath))
          ExtractEvaluationWEZ(wspPath, expressStationeryPath);
      }
      catch
      {
      }
    }

    protected override void OnInitializePreferences()
    {
      string userDocumentsFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
      PublisherPreferences preferences = SyveTiaContainerApplication.GetService<PublisherPreferences>();
      // Both default locations are recomputed from the user's Documents folder on every start,
      // regardless of the first-run flag below.
      preferences.DefaultProjectLocation = Path.Combine(userDocumentsFolder, Resources.SpecialStrings.ProjectsFolder);
      preferences.DefaultStationeryDirectory = Path.Combine(userDocumentsFolder, Strings.StationeryFolder);

      // On first run the trial materials are reset; the flag is set afterwards even if some copies
      // failed, so later starts leave the user's trial folders alone.
      if (!preferences.DefaultDirectoriesCreated)
      {
        ResetEvaluationMaterials();
        if (!LongPathIO.DirectoryExists(preferences.DefaultStationeryDirectory))
        {
          try
          {
            LongPathIO.CreateDirectory(preferences.DefaultStationeryDirectory);
          }
          catch
          {
          }
        }
        preferences.DefaultDirectoriesCreated = true;
      }
    }

    protected override void OnInitialize()
    {
      AddImages();

      // Each service is registered under a type key that later GetService calls look up; Dispose
      // relies on the message box service being found here.
      AddService(typeof(IDispatchService), Singleton<GuiDispatchService>.Instance);
      AddService(typeof(PublisherMessageBoxService), PublisherMessageBoxService.Instance);
      AddService(typeof(Publish.UserInterface.Services.ProjectTaskResultDisplay), Singleton<Publish.UserInterface.Services.ProjectTaskResultDisplay>.Instance);
      AddService(typeof(DefaultApplicationFormatFactory), DefaultApplicationFormatFactory.Instance);
      AddService(typeof(PreviewFormatFactory), PreviewFormatFactory.Instance);
      AddService(typeof(Publish.UserInterface.ProjectWindowList), Publish.UserInterface.ProjectWindowList.Instance);
      AddService(typeof(GuiProjectService), Singleton<GuiProjectService>.Instance);
      AddService(typeof(IProjectConversionService), Singleton<GuiProjectConversionService>.Instance);
      AddService(typeof(FileService), FileService.Instance);
      // The workspace root defaults to a SyveTia\ePublisher folder under the temp path. The
      // directory limit defaults to 20 unless it is configured.
      AddService(typeof(IWorkspaceManager), new WorkspaceManager(WORKSPACE_ROOT_PATH, WORKSPACE_DIRECTORY_LIMIT));

      // Only windows added after this subscription receive the menu commands, so it has to happen
      // before any project window is created.
      Publish.UserInterface.ProjectWindowList.Instance.WindowAdded +=
        new EventHandler<Publish.UserInterface.ProjectWindowEventArgs>(ProjectWindowAdded);

      // Register EPub related project handlers
      Publish.UserInterface.ProjectWindowBehaviorRegistry.Instance.Register(typeof(WepBehavior));
      // Behaviors are registered by type, not instance, for both project kinds whose icons
      // AddImages sets up.
      Publish.UserInterface.ProjectWindowBehaviorRegistry.Instance.Register(typeof(WrpHostBehavior));
    }

    public override SyveTiaLicenseInfo CreateLicenseInfo()
    {
      return new SyveTiaLicenseInfo();
    }

    public override ISyveTiaLicenseCollection GetCapabilitiesCollection()
    {
      // Loaded once from LicenseCapabilitiesPath and cached on this instance, so a later change to
      // the preferences directory does not reload it.
      if (mCapabilitiesCollection == null)
        mCapabilitiesCollection = SyveTiaLicenseCollection.CreatePlainText(LicenseCapabilitiesPath);
      return mCapabilitiesCollection;
    }

    public override ISyveTiaLicenseCollection GetLicenseCollection()
    {
      if (mLicenseCollection == null)
      {
        // The key is the machine ID and user ID joined by a colon, so the encrypted file opens
        // only for the same machine and user pair.
        string key = string.Format("{0}:{1}", SyveTiaLicenseInfo.MachineID, SyveTiaLicenseInfo.UserID);
        mLicenseCollection = SyveTiaLicenseCollection.CreateEncrypted(LicensePath, key);
      }
      return mLicenseCollection;
    }

    public override void UpdateLicenseCollection(string keyFilePath)
    {
      // The imported file is decrypted with the same machine and user key as the stored
      // collection, so a key file made for another machine or user fails here.
      string key = string.Format("{0}:{1}", SyveTiaLicenseInfo.MachineID, SyveTiaLicenseInfo.UserID);
      ISyveTiaLicenseCollection importedLicenseCollection =
        SyveTiaLicenseCollection.CreateEncrypted(keyFilePath, key);
      // The import is opened before RemoveAll, so a file that cannot be opened throws with the
      // existing licenses still in place.
      ISyveTiaLicenseCollection licenseCollection = GetLicenseCollection();
      licenseCollection.RemoveAll();
      // Each license is added on its own; one that is rejected is skipped and the rest are still
      // added. An empty import leaves the collection empty.
      foreach (ISyveTiaLicense license in importedLicenseCollection)
      {
        try
        {
          licenseCollection.AddLicense(this, license.KeyName, license.KeyValue);
        }
        catch
        {
        }
      }
    }
    #endregion Overrides

    #region Public Properties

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
        return RELATIVE_EXPRESS_APPLICATION_PREFERENCES_ROOT_PATH;
      }
    }

    public override string VersionDirectoryName
    {
      get
      {
        // The first entry of the version list is taken as the current version, giving "2026.1";
        // reordering that array changes this value and the guide link in AtAGlanceLinks.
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
        // Read from the preferences service on every access, so changes to the preferences are
        // seen without caching here.
        PublisherPreferences preferences = SyveTiaContainerApplication.GetService<PublisherPreferences>();
        return preferences.FamilyPreferencesDirectory;
      }
    }

    public override string ApplicationPreferencesDirectoryPath
    {
      get
      {
        PublisherPreferences preferences = SyveTiaContainerApplication.GetService<PublisherPreferences>();
        return preferences.ApplicationPreferencesDirectory;
      }
    }

    public override string RootInstallationDirectoryPath
    {
      get
      {
        // Computed once and shared by all instances. Path.Combine does not normalize, so the
        // result keeps the two ".." segments appended to ExecutablePath.
        if (smRootInstallationDirectoryPath == null)
          smRootInstallationDirectoryPath =
            Path.Combine(ExecutablePath,
                         Path.Combine("..", ".."));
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

    public override string LicenseCapabilitiesPath
    {
      get
      {
        // This and the three license paths below are rebuilt on each read from
        // ApplicationPreferencesDirectoryPath, so they follow it if it changes.
        return Path.Combine(ApplicationPreferencesDirectoryPath, "SyveTia.liccap");
      }
    }

    public override string LicenseInfoPath
    {
      get
      {
        return Path.Combine(ApplicationPreferencesDirectoryPath, "SyveTia.licinfo");
      }
    }

    public override string LicensePayloadPath
    {
      get
      {
        return Path.Combine(ApplicationPreferencesDirectoryPath, "SyveTia.licpay");
      }
    }

    public override string LicensePath
    {
      get
      {
        return Path.Combine(ApplicationPreferencesDirectoryPath, "SyveTia.lic");
      }
    }


    public string HelpDirectory
    {
      get
      {
        // A "Help" folder directly under the directory of ExecutablePath; InitializeHelp appends a
        // language folder to it.
        return Path.Combine(FileUtil.GetDirectoryName(ExecutablePath), "Help");
      }
    }

    public string TransitHelpDirectory
    {
      get
      {
        string path = mTransitHelpDirectory;
        // Built on first read and kept in the field, from the directory name of
        // ExecutableDirectory plus "Transit" and "Help".
        if (path == string.Empty)
          mTransitHelpDirectory = path = Path.Combine(Path.Combine(FileUtil.GetDirectoryName(ExecutableDirectory), "Transit"), "Help");
        return path;
      }
    }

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
        return 20;
      }
    }

    public override int Version
    {
      get
      {
        return 10;
      }
    }

    #endregion Public Properties

    #region Protected Properties

    public override string ApplicationName
    {
      get
      {
        return "SyveTia ePublisher Designer";
      }
    }

    public override bool AllowDocumentScans
    {
      get
      {
        return true;
      }
    }

    public override string DefaultApplicationFormatsPath
    {
      get
      {
        return smDefaultApplicationFormatsPath;
      }
    }

    public override Dictionary<string, string> LegacyFormatLibraryDirectoryPaths
    {
      get
      {
        return smLegacyFormatLibraryDirectoryPaths;
      }
    }

    public override List<KeyValuePair<Uri, string>> AtAGlanceLinks
    {
      get
      {
        // Both lists are built once and stored in static fields shared by all instances; only the
        // choice between them is made on each read.
        if ((smAtAGlanceEvaluationLinks == null) || (smAtAGlanceStandardLinks == null))
        {
          if (smAtAGlanceEvaluationLinks == null)
          {
            smAtAGlanceEvaluationLinks = new List<KeyValuePair<Uri, string>>();
            smAtAGlanceEvaluationLinks.Add(new KeyValuePair<Uri, string>(new Uri("https://www.vendor.example/company/contact"), Strings.AtAGlance_ContactUs));
            smAtAGlanceEvaluationLinks.Add(new KeyValuePair<Uri, string>(new Uri("https://www.vendor.example/products/epublisher"), Strings.AtAGlance_ScheduleDemo));
            smAtAGlanceEvaluationLinks.Add(new KeyValuePair<Uri, string>(new Uri("https://www.vendor.example/products/epublisher/designer"), Strings.AtAGlance_LearnAboutDesigner));
          }

          if (smAtAGlanceStandardLinks == null)
          {
            smAtAGlanceStandardLinks = new List<KeyValuePair<Uri, string>>();
            // The guide link and its label use VersionDirectoryName, so both carry "2026.1" with
            // the current version list.
            smAtAGlanceStandardLinks.Add(new KeyValuePair<Uri, string>(new Uri(string.Format("https://static.vendor.example/docs/epublisher/{0}/designer/trial", VersionDirectoryName)), Strings.AtAGlance_EvaluationGuideFormat(VersionDirectoryName)));
            smAtAGlanceStandardLinks.Add(new KeyValuePair<Uri, string>(OnlineDocumentationUri, Strings.ePublisherDocumentation));
            smAtAGlanceStandardLinks.Add(new KeyValuePair<Uri, string>(new Uri("https://static.vendor.example/docs/epublisher/latest/help/#context/" + HelpTopics.WhatsNew), Strings.AtAGlance_Whats_New));
          }
        }

        // EvaluationOnly is asked on every read, so a change in license state switches lists
        // without a rebuild; callers get the shared list itself.
        if (EvaluationOnly())
          return smAtAGlanceEvaluationLinks;
        return smAtAGlanceStandardLinks;
      }
    }

    #endregion Protected Properties

    #region Private Properties

    /// <summary>
    /// Holds the computed transit help path after the first read of TransitHelpDirectory.
    /// </summary>
    private string mTransitHelpDirectory = string.Empty;

    #endregion Private Properties

    #region Private

    /// <summary>
    /// Registers small and large icons for four file extensions: projects, express projects,
    /// stationery and standalone stationery.
    /// </summary>
    private void AddImages()
    {
      ImageListManager.AddFileIcon(Project.ProjectFileExtension,
        Properties.Resources.wep16, IconSize.Small);
      ImageListManager.AddFileIcon(Project.ProjectFileExtension,
        Properties.Resources.wep32, IconSize.Large);
      ImageListManager.AddFileIcon(Project.ExpressProjectExtension,
        Properties.Resources.wrp16, IconSize.Small);
      ImageListManager.AddFileIcon(Project.ExpressProjectExtension,
        Properties.Resources.wrp32, IconSize.Large);

      ImageListManager.AddFileIcon(Project.StationeryFileExtension,
        Properties.Resources.wsp16, IconSize.Small);
      ImageListManager.AddFileIcon(Project.StationeryFileExtension,
        Properties.Resources.wsp32, IconSize.Large);

      ImageListManager.AddFileIcon(Project.StandaloneStationeryExtension,
        Properties.Resources.wxsp16, IconSize.Small);
      ImageListManager.AddFileIcon(Project.StandaloneStationeryExtension,
        Properties.Resources.wxsp32, IconSize.Large);
    }

    private void ProjectWindowAdded(object sender, Publish.UserInterface.ProjectWindowEventArgs e)
    {
      // These four commands are made once, bound to the first window that arrives, and then added
      // to every later window as well.
      if (mAboutBoxCommand == null)
      {
        mAboutBoxCommand = new AboutCommand();
      }
      if (mNewProjectCommand == null)
      {
        // The cast throws InvalidCastException if the added window is not a ProjectWindow.
        mNewProjectCommand = new NewProjectCommand((ProjectWindow)e.Window);
      }
      if (mNewProjectFromStationeryCommand == null)
      {
        mNewProjectFromStationeryCommand = new NewProjectFromStationeryCommand((ProjectWindow)e.Window, "New Project From Stationery");
      }
      if (mConfigureToolsCommand == null)
      {
        mConfigureToolsCommand = new ConfigureToolsCommand((ProjectWindow)e.Window);
      }

      // Unlike the shared commands, a new preferences command is built for each window, so it is
      // bound to that window.
      DisplayDialogCommand preferencesCommand = new DisplayDialogCommand(typeof(AppPrefDialog), "Preferences", (ProjectWindow)e.Window);

      e.Window.CommandManager.AddInvoker(mAboutBoxCommand);
      e.Window.CommandManager.AddInvoker(preferencesCommand);
      e.Window.CommandManager.AddInvoker(mNewProjectCommand);
      e.Window.CommandManager.AddInvoker(mNewProjectFromStationeryCommand);
      e.Window.CommandManager.AddInvoker(mConfigureToolsCommand);
    }

    /// <summary>
    ///  Point the help to the help for the current locale, or to English.
    /// </summary>
    private void InitializeHelp()
    {
      CultureInfo culture = CultureInfo.CurrentUICulture;
      // For a UI culture such as German the folder is Help\de; the two-letter name drops the
      // region, so every variant of a language shares one folder.
      string localeHelpDirectory = Path.Combine(HelpDirectory, culture.TwoLetterISOLanguageName);

      if (!LongPathIO.DirectoryExists(localeHelpDirectory))
      {
        // The English folder is used without checking that it exists.
        localeHelpDirectory = Path.Combine(HelpDirectory, "en");
      }

      // mHelp is static, so the instance constructed last decides what Help returns for all
      // instances.
      mHelp = new Help(localeHelpDirectory, OnlineDocumentationUri);
    }
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        // save any changes to the PublisherMessageBoxService
        PublisherMessageBoxService msg = SyveTiaContainerApplication.GetService<PublisherMessageBoxService>();
        // The service may be absent if OnInitialize never ran, so settings are saved only when it
        // is found; base disposal runs in either case.
        if (msg != null)
        {
          msg.SaveSettings();
        }
      }

      base.Dispose(disposing);
    }
    #endregion Private

    #region Private Fields

    /// <summary>
    /// AppConfig may override the root through "WorkspaceDirectoryPath"; the value is resolved
    /// relative to the program.
    /// </summary>
    public static readonly string WORKSPACE_ROOT_PATH =
      AppConfig.GetProgramRelativeFullPath("WorkspaceDirectoryPath",
                                           Path.Combine(Path.GetTempPath(),
                                                        Path.Combine("SyveTia", "ePublisher"))
                                          );
    public static readonly int WORKSPACE_DIRECTORY_LIMIT = AppConfig.Get("WorkspaceDirectoryLimit", 20);

    /// <summary>
    /// Each version listed here is loaded into a case-insensitive dictionary with Add, so two
    /// entries differing only by case would throw in the static constructor.
    /// </summary>
    public static readonly string[] SUPPORTED_FORMAT_LIBRARY_VERSIONS = new string[]
    {
      "2026.1",
      "2025.1",
      "2024.1",
      "2023.1",
    };

    public static readonly string RELATIVE_FAMILY_PREFERENCES_ROOT_PATH = Path.Combine("SyveTia", "ePublisher Platform");
    public static readonly string RELATIVE_APPLICATION_PREFERENCES_ROOT_PATH = Path.Combine("SyveTia", "ePublisherPro");
    public static readonly string RELATIVE_EXPRESS_APPLICATION_PREFERENCES_ROOT_PATH = Path.Combine("SyveTia", "ePublisherExpress");

    /// <summary>
    /// Ordered newest first; index 0 is what VersionDirectoryName returns, and the whole array is
    /// exposed through PreviousVersionDirectoryNames.
    /// </summary>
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
      "9.0",
    };

    /// <summary>
    /// Defaults to the formats folder one level above the program directory unless
    /// "ApplicationFormatsDirectoryPath" is configured.
    /// </summary>
    private static readonly string smDefaultApplicationFormatsPath =
      AppConfig.GetProgramRelativeFullPath("ApplicationFormatsDirectoryPath",
                                           Path.Combine("..", Globals.FormatsFolderName));

    /// <summary>
    /// Defaults to two levels above the program directory; its subfolders are scanned for older
    /// format libraries.
    /// </summary>
    private static readonly string smLegacyVersionsContainerPath =
      AppConfig.GetProgramRelativeFullPath("LegacyVersionsContainerPath",
                                           Path.Combine("..", ".."));

    private static string smRootInstallationDirectoryPath = null;
    /// <summary>
    /// The configured value must be an absolute URI; otherwise the Uri constructor throws while the
    /// type is being initialized.
    /// </summary>
    private static readonly Uri smLicenseServerUri =
      new Uri(AppConfig.Get("LicenseServerUri", "https://license.vendor.example/"));

    /// <summary>
    /// Only the keys matter; the bool values are always true and serve as set membership for
    /// SupportedFormatLibrary.
    /// </summary>
    private static readonly Dictionary<string, bool> smSupportedFormatLibraryVersions =
      new Dictionary<string, bool>(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// Maps a sibling folder name, such as "2024.1", to its formats directory; filled by the static
    /// constructor and returned by LegacyFormatLibraryDirectoryPaths.
    /// </summary>
    private static readonly Dictionary<string, string> smLegacyFormatLibraryDirectoryPaths =
      new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

    private ISyveTiaLicenseCollection mCapabilitiesCollection;
    private ISyveTiaLicenseCollection mLicenseCollection;
    private AboutCommand mAboutBoxCommand = null;
    private NewProjectCommand mNewProjectCommand = null;
    private NewProjectFromStationeryCommand mNewProjectFromStationeryCommand = null;
    private ConfigureToolsCommand mConfigureToolsCommand = null;
    private static Help mHelp = null;

    #endregion Private Fields

    /// <summary>
    /// Runs after the static field initializers above, so the version array, the config paths and
    /// both dictionaries already exist.
    /// </summary>
    static PublisherProApplication()
    {
      foreach (string supportedFormatLibraryVersion in SUPPORTED_FORMAT_LIBRARY_VERSIONS)
      {
        smSupportedFormatLibraryVersions.Add(supportedFormatLibraryVersion, true);
      }

      // A missing or empty container path is skipped, leaving the legacy map empty.
      if (!string.IsNullOrEmpty(smLegacyVersionsContainerPath) &&
           LongPathIO.DirectoryExists(smLegacyVersionsContainerPath))
      {
        DirectoryInfo legacyContainerDirectory = new DirectoryInfo(smLegacyVersionsContainerPath);

        foreach (DirectoryInfo legacyVersionDirectory in legacyContainerDirectory.GetDirectories())
        {
          string legacyVersionLibraryPath = Path.Combine(legacyVersionDirectory.FullName, Globals.FormatsFolderName);
          // The current installation's own formats folder is excluded by a case-insensitive string
          // compare; since paths are not normalized, a differently written path to the same folder
          // is still added.
          if (LongPathIO.DirectoryExists(legacyVersionLibraryPath) &&
              (string.Compare(legacyVersionLibraryPath, smDefaultApplicationFormatsPath, StringComparison.OrdinalIgnoreCase) != 0))
          {
            // The indexer overwrites, so a repeated folder name, compared without regard to case,
            // keeps the last path found.
            smLegacyFormatLibraryDirectoryPaths[legacyVersionDirectory.Name] = legacyVersionLibraryPath;
          }
        }
      }
    }
  }
}
