/*
 * Holds boxed values that Word interop calls take by reference: omitted optional arguments,
 * boolean flags, the do-not-save close option, and save format codes.
 */
using System.Reflection;
using Microsoft.Office.Interop.Word;

namespace SyveTia.Tools
{
	#region WordConstants Class

	/// <summary>
	/// Microsoft Word-specific constants.
	/// </summary>
	internal class WordConstants
	{
		/// <summary>
		/// Missing.Value makes COM interop use the parameter's default. These fields must not be
		/// readonly, because readonly statics cannot be passed by ref.
		/// </summary>
		public static object MISSING = System.Reflection.Missing.Value;
		public static object TRUE = true;
		public static object FALSE = false;
		public static object WDDONOTSAVECHANGES = WdSaveOptions.wdDoNotSaveChanges;
		public static object WDFORMATDOCUMENT = 0;
		public static object WDFORMATXMLDOCUMENT = 12;
	}

	#endregion
}
