using System;

namespace SyveTia.Common.Windows
{
	/// <summary>
	/// Tells the native wrappers whether the Win32 libraries are there to call.
	/// </summary>
	internal static class Platform
	{
		public static readonly bool IsWindows =
			Environment.OSVersion.Platform == PlatformID.Win32NT ||
			Environment.OSVersion.Platform == PlatformID.Win32Windows;
	}
}
