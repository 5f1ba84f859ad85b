/*
 * Mirrors the native find-data record field by field so FindFirstFileW can fill it in; sequential
 * layout and Unicode strings keep the managed copy byte-compatible.
 */
using System;
using System.Runtime.InteropServices;

namespace SyveTia.Common.Windows.File
{
	/// <summary>
	/// The entry FindFirstFileW reports; dwReserved0 holds the reparse tag of a reparse point.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	public struct WIN32_FIND_DATAW
	{
		public uint dwFileAttributes;
		public System.Runtime.InteropServices.ComTypes.FILETIME ftCreationTime;
		public System.Runtime.InteropServices.ComTypes.FILETIME ftLastAccessTime;
		public System.Runtime.InteropServices.ComTypes.FILETIME ftLastWriteTime;
		/// <summary>
		/// The size comes in two halves, size = nFileSizeHigh * 2^32 + nFileSizeLow, so high 1 and
		/// low 5 give 4294967301 bytes.
		/// </summary>
		public uint nFileSizeHigh;
		public uint nFileSizeLow;
		public uint dwReserved0;
		public uint dwReserved1;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
		public string cFileName;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 14)]
		public string cAlternateFileName;
	}
}
