using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace SyveTia.Tools
{
	// ------------------------------------------------------------------------
	/// <summary>
	/// ole32/user32 calls used to find running documents and to bring a program window to the
	/// front. Off Windows there is no running object table and no foreign window to show: nothing
	/// is called and each call reports failure.
	/// </summary>
	internal static class Win32
	{
		public const int SW_RESTORE = 9;

		private static readonly bool smIsWindows =
			Environment.OSVersion.Platform == PlatformID.Win32NT ||
			Environment.OSVersion.Platform == PlatformID.Win32Windows;

		/// <summary>True where ole32 and user32 are there to call.</summary>
		public static bool IsWindows
		{
			get { return smIsWindows; }
		}

		public static int CreateBindCtx(int reserved, out IBindCtx ppbc)
		{
			if (!smIsWindows)
			{
				ppbc = null;
				// E_NOTIMPL
				return unchecked((int)0x80004001);
			}
			return NativeCreateBindCtx(reserved, out ppbc);
		}

		public static bool IsIconic(IntPtr hWnd)
		{
			return smIsWindows && NativeIsIconic(hWnd);
		}

		public static bool ShowWindow(IntPtr hWnd, int nCmdShow)
		{
			return smIsWindows && NativeShowWindow(hWnd, nCmdShow);
		}

		public static bool ShowWindowAsync(IntPtr hWnd, int nCmdShow)
		{
			return smIsWindows && NativeShowWindowAsync(hWnd, nCmdShow);
		}

		public static bool SetForegroundWindow(IntPtr hWnd)
		{
			return smIsWindows && NativeSetForegroundWindow(hWnd);
		}

		[DllImport("ole32.dll", EntryPoint = "CreateBindCtx")]
		private static extern int NativeCreateBindCtx(int reserved, out IBindCtx ppbc);

		[DllImport("user32.dll", EntryPoint = "IsIconic")]
		private static extern bool NativeIsIconic(IntPtr hWnd);

		[DllImport("user32.dll", EntryPoint = "ShowWindow")]
		private static extern bool NativeShowWindow(IntPtr hWnd, int nCmdShow);

		[DllImport("user32.dll", EntryPoint = "ShowWindowAsync")]
		private static extern bool NativeShowWindowAsync(IntPtr hWnd, int nCmdShow);

		[DllImport("user32.dll", EntryPoint = "SetForegroundWindow")]
		private static extern bool NativeSetForegroundWindow(IntPtr hWnd);
	}
}
