/*
 * Opens Automap Administrator help through the shell, using a help service that the static
 * constructor fetches once from the application container. Each method asks that service for a
 * location, either for a topic or with no topic, and passes the result to ShellOpen. When the
 * service is null, every method quietly does nothing. Topics holds the topic identifiers that
 * callers pass to ContextHelp.
 */
using SyveTia.Common;

namespace AutomapAdmin
{
	/// <summary>
	/// Contextual White and Web Help for Automap Administrator.
	/// </summary>
	public static class Help
	{
		/// <summary>
		/// Set once for the life of the process. A null value turns every help method into a no-op.
		/// </summary>
		private static ISyveTiaHelp sValraZo;
		
		static Help()
		{
			sValraZo = SyveTiaContainerApplication.GetService<ISyveTiaApplication>().Help;
		}
		
		public static void ContextHelp(string topic)
		{
			if (sValraZo != null)
			{
				SyveTia.Common.Windows.ShellOpen.Start(sValraZo.GetHelp(topic));
			}
		}
		
		public static void DisplayHelpIndex()
		{
			if (sValraZo != null)
			{
				SyveTia.Common.Windows.ShellOpen.Start(sValraZo.GetHelp());
			}
		}
		
		/// <summary>
		/// This makes the same call as DisplayHelpIndex, so the contents and the index open the
		/// same page.
		/// </summary>
		public static void DisplayHelpContents()
		{
			if (sValraZo != null)
			{
				SyveTia.Common.Windows.ShellOpen.Start(sValraZo.GetHelp());
			}
		}
		
		/// <summary>
		/// These strings are the topic values passed to ContextHelp, which forwards them unchanged
		/// to GetHelp.
		/// </summary>
		public sealed class Topics
		{
			public static readonly string MainWindow = "main_window_automap";
			public static readonly string License = "license";
			
			public static readonly string GeneralPrefs = "prefs_general_automap";
			public static readonly string MappingPrefs = "prefs_mappings";
			public static readonly string OutputPrefs = "prefs_output";
			public static readonly string NotificationPrefs = "prefs_notification";
			
			public static readonly string NewProject = "new_project_job";
			public static readonly string ProjectInfo = "job_info_project";
			public static readonly string ProjectTarget = "target_project";
			
			public static readonly string NewStationery = "new_stationery_job";
			public static readonly string NewComposition = "new_composition_job";
			public static readonly string CompositionEditor = "job_info_composition";
			public static readonly string JobDeployTargets = "job_deploy_targets";
			public static readonly string StationeryInfo = "job_info_stationery";
			public static readonly string StationeryTarget = "target_stationery";
			public static readonly string StationeryDocs = "documents_stationery";
			
			public static readonly string TargetConfigInfo = "config_info";
			public static readonly string TargetConfigConditions = "config_conditions";
			public static readonly string TargetConfigVariables = "config_variables";
			public static readonly string TargetConfigSettings = "config_formatsettings";
			public static readonly string TargetConfigMerge = "config_merge";
		}
	}
}
