/*
 * Wraps SHGetFileInfoW with a platform check so icon lookups fail quietly off Windows instead of
 * loading shell32.dll.
 */
using System;
using System.Runtime.InteropServices;

namespace SyveTia.Common.Windows
{
	/// <summary>
	/// shell32 icon lookup. Off Windows nothing is called and no icon is found.
	/// </summary>
	public static class Shell32
	{
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		public struct SHFILEINFO
		{
			public IntPtr hIcon;
			public int iIcon;
			public uint dwAttributes;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
			public string szDisplayName;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
			public string szTypeName;
		}

		[Flags]
		public enum FileInfoFlags : uint
		{
			/// <summary>
			/// Zero, so it is the default whenever SHGFI_SMALLICON is not set, and a bitwise AND
			/// can never detect it.
			/// </summary>
			SHGFI_LARGEICON = 0x000000000,
			SHGFI_SMALLICON = 0x000000001,
			SHGFI_OPENICON = 0x000000002,
			SHGFI_USEFILEATTRIBUTES = 0x000000010,
			SHGFI_ICON = 0x000000100,
			SHGFI_LINKOVERLAY = 0x000008000
		}

		[Flags]
		public enum FileAttributeFlags : uint
		{
			FILE_ATTRIBUTE_DIRECTORY = 0x00000010,
			FILE_ATTRIBUTE_NORMAL = 0x00000080
		}

		/// <summary>
		/// Off Windows clears hIcon and returns zero, the value that also signals failure on
		/// Windows; when SHGFI_ICON is passed and a handle comes back, the caller owns hIcon and
		/// frees it with User32.DestroyIcon.
		/// </summary>
		public static IntPtr SHGetFileInfo(string path, uint fileAttributes, ref SHFILEINFO fileInfo, uint fileInfoSize, uint flags)
		{
			if (!Platform.IsWindows)
			{
				fileInfo.hIcon = IntPtr.Zero;
				return IntPtr.Zero;
			}
			return NativeSHGetFileInfo(path, fileAttributes, ref fileInfo, fileInfoSize, flags);
		}

		[DllImport("shell32.dll", EntryPoint = "SHGetFileInfoW", CharSet = CharSet.Unicode)]
		private static extern IntPtr NativeSHGetFileInfo(string path, uint fileAttributes, ref SHFILEINFO fileInfo, uint fileInfoSize, uint flags);
	}
}
