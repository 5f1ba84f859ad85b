using System;

namespace SyveTia.Publish.Core.Files
{
	/// <summary>
	/// Indicates file type using Flag Enumeration.
	/// </summary>
	[Flags]
	public enum FileCategory
	{
		/// <summary>
		/// Unknown file type.
		/// </summary>
		Unknown = 0,
		/// <summary>
		/// Image file type.
		/// </summary>
		Images = 1,
		/// <summary>
		/// Page file type.
		/// </summary>
		Pages = 2,
		/// <summary>
		/// Table of Contents file type.
		/// </summary>
		TOC = 4,
		/// <summary>
		/// Index file type.
		/// </summary>
		Index = 8,
		/// <summary>
		/// Navigation file type.
		/// </summary>
		Navigation = 16,
		/// <summary>
		/// Report file type.
		/// </summary>
		Report = 32,
		/// <summary>
		/// Printable report file type.
		/// </summary>
		ReportPrintable = 64,
		/// <summary>
		/// Merge file type.
		/// </summary>
		Merge = 128,
		/// <summary>
		/// Includes all file types.
		/// </summary>
		All = 255,
		/// <summary>
		/// Stylesheet, script, fragment and asset files, listed under each group in the user interface.
		/// </summary>
		Stylesheet = 256,
		Script = 512,
		Fragment = 1024,
		Assets = 2048
	}
}
