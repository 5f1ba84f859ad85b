/*
 * Holds a fixed set of named string values as public static readonly fields, read by field name
 * and never changed here. The class has no instance members and cannot be created, so it serves
 * only as a container for these values.
 */
namespace SyveTia.Publish.Core
{
	public sealed class HelpTopics
	{
		/// <summary>
		/// Private so that no instance can be made; every member is static.
		/// </summary>
		private HelpTopics()
		{
		}

		/// <summary>
		/// These are static readonly rather than const, so other assemblies read the values at run
		/// time instead of copying them in when they are compiled.
		/// </summary>
		public static readonly string ProjectWindow = "main_window";
		public static readonly string License = "license";
		public static readonly string LicenseInfo = "license_info";
		public static readonly string DocumentManager = "document_manager";
		public static readonly string OutputExplorer = "output_explorer";
		public static readonly string DocumentDesigner = "document_designer";
		public static readonly string Preview = "preview";
		public static readonly string NewProjectWindow = "new_project";
		public static readonly string Stationery = "stationery";
		public static readonly string SyncStationery = "sync_stationery";
		public static readonly string PrefsGeneral = "prefs_general";
		public static readonly string PrefsDeploy = "prefs_deploy";
		public static readonly string PrefsEditor = "prefs_editor";
		public static readonly string PrefsDiff = "prefs_diff";
		public static readonly string PrefsLog = "prefs_log";
		public static readonly string ManagerTargets = "manage_targets";
		public static readonly string ProjectSettings = "project_settings";
		public static readonly string Conditions = "conditions";
		public static readonly string Variables = "variables";
		public static readonly string CrossReference = "cross_refs";
		public static readonly string FormatSettings = "format_settings";
		public static readonly string StyleDesigner = "style_designer";
		public static readonly string FileMappings = "file_mapping";
		public static readonly string MergeSettings = "merge_settings";

		public static readonly string WhatsNew = "whats_new";
        public static readonly string ReleaseNotes = "epub-release-notes";
    }
}
