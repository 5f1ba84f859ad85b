/*
 * Wraps kernel32 path, find and binary-type calls behind platform checks: each public wrapper
 * tests Platform.IsWindows and either forwards to its private DllImport or returns a fixed result,
 * so on other systems kernel32.dll is never loaded through these wrappers.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Win32.SafeHandles;

namespace SyveTia.Common.Windows
{
	/// <summary>
	/// kernel32 calls. Off Windows nothing is called: path names come back as given, FindFirstFileW
	/// finds nothing and GetBinaryType fails.
	/// </summary>
	public static class Kernel32
	{
		/// <summary>
		/// FindFirstFileW returns this handle when no entry is found, and always returns it off
		/// Windows; compare against it before reading findData or calling FindClose.
		/// </summary>
		public static readonly IntPtr INVALID_HANDLE_VALUE = new IntPtr(-1);

		public enum BinaryType : uint
		{
			SCS_32BIT_BINARY = 0,
			SCS_DOS_BINARY = 1,
			SCS_WOW_BINARY = 2,
			SCS_PIF_BINARY = 3,
			SCS_POSIX_BINARY = 4,
			SCS_OS216_BINARY = 5,
			SCS_64BIT_BINARY = 6
		}

		/// <summary>
		/// Off Windows the path is appended unchanged and its length returned, whatever
		/// bufferLength is; the native call instead returns the size needed when the buffer is too
		/// short, so compare the result with bufferLength.
		/// </summary>
		public static uint GetLongPathName(string path, StringBuilder buffer, int bufferLength)
		{
			if (!Platform.IsWindows)
			{
				buffer.Append(path);
				return (uint)path.Length;
			}
			return NativeGetLongPathName(path, buffer, bufferLength);
		}

		public static uint GetShortPathName(string path, StringBuilder buffer, int bufferLength)
		{
			if (!Platform.IsWindows)
			{
				buffer.Append(path);
				return (uint)path.Length;
			}
			return NativeGetShortPathName(path, buffer, bufferLength);
		}

		public static IntPtr FindFirstFileW(string fileName, out File.WIN32_FIND_DATAW findData)
		{
			if (!Platform.IsWindows)
			{
				findData = new File.WIN32_FIND_DATAW();
				return INVALID_HANDLE_VALUE;
			}
			return NativeFindFirstFileW(fileName, out findData);
		}

		public static bool FindClose(IntPtr findHandle)
		{
			if (!Platform.IsWindows)
			{
				return false;
			}
			return NativeFindClose(findHandle);
		}

		/// <summary>
		/// Has no platform branch, so it must only be called on Windows, where the returned
		/// SafeFileHandle closes the handle when disposed.
		/// </summary>
		[DllImport("kernel32.dll", EntryPoint = "CreateFileW", CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern SafeFileHandle CreateFileW(string fileName, uint desiredAccess, uint shareMode,
			IntPtr securityAttributes, uint creationDisposition, uint flagsAndAttributes, IntPtr templateFile);

		/// <summary>
		/// Off Windows returns false and leaves binaryType as passed in.
		/// </summary>
		public static bool GetBinaryType(string applicationName, ref BinaryType binaryType)
		{
			if (!Platform.IsWindows)
			{
				return false;
			}
			return NativeGetBinaryType(applicationName, ref binaryType);
		}

		/// <summary>
		/// The W entry points take UTF-16 strings, matching CharSet.Unicode.
		/// </summary>
		[DllImport("kernel32.dll", EntryPoint = "GetLongPathNameW", CharSet = CharSet.Unicode, SetLastError = true)]
		private static extern uint NativeGetLongPathName(string shortPath, StringBuilder longPath, int bufferLength);

		[DllImport("kernel32.dll", EntryPoint = "GetShortPathNameW", CharSet = CharSet.Unicode, SetLastError = true)]
		private static extern uint NativeGetShortPathName(string longPath, StringBuilder shortPath, int bufferLength);

		[DllImport("kernel32.dll", EntryPoint = "FindFirstFileW", CharSet = CharSet.Unicode, SetLastError = true)]
		private static extern IntPtr NativeFindFirstFileW(string fileName, out File.WIN32_FIND_DATAW findData);

		[DllImport("kernel32.dll", EntryPoint = "FindClose", SetLastError = true)]
		private static extern bool NativeFindClose(IntPtr findHandle);

		[DllImport("kernel32.dll", EntryPoint = "GetBinaryTypeW", CharSet = CharSet.Unicode, SetLastError = true)]
		private static extern bool NativeGetBinaryType(string applicationName, ref BinaryType binaryType);
	}
}
