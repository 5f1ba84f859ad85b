/*
 * Holds the fixed folder and file names the publisher core uses when it builds paths, as static
 * read-only strings. The private constructor keeps the class from being instantiated, so the names
 * are read only through the type.
 */
namespace SyveTia.Publish.Core.Common
{
	/// <summary>
	/// Publisher Core Global variables.
	/// </summary>
	public class Globals
	{
		private Globals()
		{
		}

		public static readonly string DataFolderName = "Data";
		public static readonly string FormatsFolderName = "Formats";
		public static readonly string TargetsFolderName = "Targets";
		public static readonly string PluginsFolderName = "Plugins";
		public static readonly string SchemasFolderName = "Schemas";
		public static readonly string StationeryFolderName = "Stationery";
		public static readonly string OutputFolderName = "Output";
		public static readonly string SupportFolderName = "Support";
		public static readonly string FilesFolderName = "Files";
		public static readonly string HelpFolderName = "Help";
		public static readonly string LogsFolderName = "Logs";
		public static readonly string ProjectsFolderName = "Projects";
		public static readonly string ReportsFolderName = "Reports";
		/// <summary>
		/// This one is a file name, not a folder name like the entries above it.
		/// </summary>
		public static readonly string InUseFileName = "__inuse__";
	}
}
