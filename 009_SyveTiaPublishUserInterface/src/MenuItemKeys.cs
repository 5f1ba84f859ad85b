/*
 * Holds the string keys that identify menu commands. Commands return these values from their
 * Commands arrays and match command.Key and eventArgs.Key against them in switch statements. So it
 * is the string value, not the constant's name, that ties a menu item to its handler. ScanCommands
 * handles ScanAll and ScanSelected, and SynchronizeCommand handles SyncStationery. Each value must
 * stay distinct from all the others, since two keys with the same string could not be told apart.
 */
namespace SyveTia.Publish.UserInterface
{
	internal static class MenuItemKeys
	{
		/// <summary>
		/// A switch on a string compares ordinally and case-sensitively, so changing a value's
		/// spelling or case changes the key everywhere the constant is used.
		/// </summary>
		public const string Open = "Open";
		public const string Close = "Close";
		public const string Save = "Save";
		public const string Exit = "Exit";
		public const string Undo = "Undo";
		public const string Copy = "Copy";
		public const string Paste = "Paste";
		public const string Preferences = "Preferences";
		/// <summary>
		/// Many values contain spaces and differ from their names; for example, AddDocument is the
		/// key "Add Document", and code matching on keys sees only the value.
		/// </summary>
		public const string AddDocument = "Add Document";
		public const string SelectItem = "Select Item";
		public const string RemoveSelected = "Remove Selected";
		public const string NewGroup = "New Group";
		public const string ProjectSettings = "Project Settings";
	    public const string StyleDesigner = "Style Designer";
        public const string NewProject = "New Project";
		public const string NewProjectFromStationery = "New Project From Stationery";
		public const string Generate = "Generate";
		public const string DisplayPreview = "Display Preview";

		public const string FormatMenu = "Format Menu";
		public const string ProjectMenu = "Project Menu";

		public const string RecentProjects = "Recent Projects";
		public const string EditTargets = "Edit Format Targets";
        public const string FormatSettings = "Format Settings";
		public const string WindowList = "Window List";
		public const string View = "View";
		/// <summary>
		/// This value has no space, unlike most multi-word keys above it.
		/// </summary>
		public const string ActiveTarget = "ActiveTarget";
		public const string CloseProject = "Close Project";
        
		public const string Import = "Import";

		/// <summary>
		/// ScanCommands returns exactly these two keys from Commands. Its status check enables
		/// "Scan All Documents" only when there is an active target, while "Scan Selected
		/// Documents" depends on what is selected.
		/// </summary>
		public const string ScanAll = "Scan All Documents";
		public const string ScanSelected = "Scan Selected Documents";
		public const string ViewOutput = "View Output Directory";
		public const string Regenerate = "Regenerate";

		public const string Variables = "Variables";
		public const string Conditions = "Conditions";
		public const string SaveAsStationery = "Save as Stationery";
		public const string SaveAsExpressProject = "Save as Express Project";
		public const string Deploy = "Deploy";
		/// <summary>
		/// EditMenu and FileMenu use the short values "Edit" and "File", not their constant names.
		/// </summary>
		public const string EditMenu = "Edit";
		public const string FileMenu = "File";
		public const string LocalDeployTargets = "Local Deploy Targets";
		public const string ClearDocOverrides = "Clear Document Overrides";
        public const string GenerateAll = "Generate All";
        /// <summary>
        /// UserFiles has the key "Baggage Files"; handlers see the value, not the name.
        /// </summary>
        public const string UserFiles = "Baggage Files";
		public const string MergeSettings = "Merge Settings";
		public const string XRefRules = "Cross Reference Rules";

		public const string MigrateMenu = "MigrateMenu";

		// Options
		public const string LicenseKeys = "License Keys";

		//Help
		public const string StartPage = "Start Page";
		public const string AboutBox = "About";

		/// <summary>
		/// Handled by SynchronizeCommand, which enables it whenever a project is loaded.
		/// </summary>
		public const string SyncStationery = "SyncStationery";

        public const string Reports = "Reports";

		/// <summary>
		/// From ExploreLocation through IncludeExcludeExclude, each value is identical to its
		/// constant name.
		/// </summary>
		public const string ExploreLocation = "ExploreLocation";
		public const string ProjectDirectory = "ProjectDirectory";
		public const string LogDirectory = "LogDirectory";
		public const string DataDirectory = "DataDirectory";
        public const string DockableHelp = "DockableHelp";

		public const string FormatOverrideDirectory = "FormatOverrideDirectory";
		public const string TargetOverrideDirectory = "TargetOverrideDirectory";

		public const string ManageFormatCustomizations = "ManageFormatCustomizations";
		public const string ManageTargetCustomizations = "ManageTargetCustomizations";
		public const string ExploreToCustomization = "ExploreToCustomization";
		public const string CreateCustomization = "CreateCustomization";
        public const string CreateSuperCustomization = "CreateSuperCustomization";
		public const string RemoveCustomization = "RemoveCustomization";
		public const string EditCustomizationFile = "EditCustomizationFile";
		public const string ViewFileDifferences = "ViewFileDifferences";

		public const string ConfigureTools = "ConfigureTools";
		public const string CloseFormatOverridesPanel = "CloseFormatOverridesPanel";
		public const string CloseTargetOverridesPanel = "CloseTargetOverridesPanel";
		public const string IncludeExcludeDocumentValue = "IncludeExcludeDocumentValue";
		public const string IncludeExcludeInclude = "IncludeExcludeInclude";
		public const string IncludeExcludeExclude = "IncludeExcludeExclude";

		// Help
		public const string ContextHelp = "ContextHelp";
		public const string HelpContent = "HelpContent";
		public const string HelpIndex = "HelpIndex";
		public const string HelpSearch = "HelpSearch";
		public const string Tutorial = "Tutorial";
		/// <summary>
		/// The value differs from the constant name, and handlers compare against the value.
		/// </summary>
		public const string WWOnline = "SyveTia Online";
		public const string TechnicalSupport = "Technical Support";
		public const string UpdateCenter = "Update Center";

		// Window
		public const string DisplayFileManager = "File Manager";
		/// <summary>
		/// DisplayOutputExplorer has the key "Selection Inspector", so a search by key text finds
		/// it under that value, not under the constant's name.
		/// </summary>
		public const string DisplayOutputExplorer = "Selection Inspector";
		public const string DisplayDocumentRuleEditor = "Document Rule Editor";
		public const string DisplayLogWindow = "Log Window";

        public const string DocumentManagerContextMenu = "DocumentManagerContextMenu";
        public const string InspectorContextMenu = "InspectorContextMenu";
    }
}
