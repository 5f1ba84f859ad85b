/*
 * Wraps user32 window, menu and icon calls; each public method checks Platform.IsWindows and
 * either forwards to its private DllImport or answers from WinForms. Off Windows a handle only
 * means something if Control.FromHandle maps it to a control of this process, so other windows
 * look absent, hidden and nameless.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace SyveTia.Common.Windows
{
	/// <summary>
	/// user32 calls. Off Windows nothing is called: window focus goes through the WinForms control
	/// of the handle, there is no system menu and no other window to enumerate, and icon calls fail.
	/// </summary>
	public static class User32
	{
		/// <summary>
		/// Meant for GetSystemMenu plus EnableMenuItem: passing SC_CLOSE with MF_GRAYED greys out
		/// the window's close command.
		/// </summary>
		public const int SC_CLOSE = 0xF060;
		public const int MF_GRAYED = 0x1;

		/// <summary>
		/// MF_ENABLED and MF_BYCOMMAND are both zero and add nothing when combined; MF_GRAYED |
		/// MF_BYPOSITION gives 0x401.
		/// </summary>
		[Flags]
		public enum MenuItemFlags
		{
			MF_ENABLED = 0x0,
			MF_GRAYED = 0x1,
			MF_DISABLED = 0x2,
			MF_BYCOMMAND = 0x0,
			MF_BYPOSITION = 0x400
		}

		/// <summary>
		/// Filled by GetIconInfo; on Windows hbmMask and hbmColor are new bitmaps the caller must
		/// delete.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		public struct ICONINFO
		{
			public bool fIcon;
			public int xHotspot;
			public int yHotspot;
			public IntPtr hbmMask;
			public IntPtr hbmColor;
		}

		/// <summary>
		/// The callback returns false to stop EnumWindows early.
		/// </summary>
		public delegate bool EnumWindowsProc(IntPtr hWnd, IntPtr lParam);

		/// <summary>
		/// Off Windows only the handle of a Form in this process can be activated; any other handle
		/// returns false.
		/// </summary>
		public static bool SetForegroundWindow(IntPtr hWnd)
		{
			if (!Platform.IsWindows)
			{
				Form form = Control.FromHandle(hWnd) as Form;
				if (form == null)
				{
					return false;
				}
				form.Activate();
				return true;
			}
			return NativeSetForegroundWindow(hWnd);
		}

		/// <summary>
		/// Off Windows always returns IntPtr.Zero, so the previously focused window is never
		/// reported there.
		/// </summary>
		public static IntPtr SetFocus(IntPtr hWnd)
		{
			if (!Platform.IsWindows)
			{
				Control control = Control.FromHandle(hWnd);
				if (control != null)
				{
					control.Focus();
				}
				return IntPtr.Zero;
			}
			return NativeSetFocus(hWnd);
		}

		public static IntPtr GetSystemMenu(IntPtr hWnd, bool revert)
		{
			if (!Platform.IsWindows)
			{
				return IntPtr.Zero;
			}
			return NativeGetSystemMenu(hWnd, revert);
		}

		/// <summary>
		/// Off Windows returns -1, the same value the native call gives when the menu item does not
		/// exist.
		/// </summary>
		public static int EnableMenuItem(IntPtr hMenu, int idEnableItem, int enable)
		{
			if (!Platform.IsWindows)
			{
				return -1;
			}
			return NativeEnableMenuItem(hMenu, idEnableItem, enable);
		}

		/// <summary>
		/// Off Windows the callback is never invoked and false is returned.
		/// </summary>
		public static bool EnumWindows(EnumWindowsProc enumProc, IntPtr lParam)
		{
			if (!Platform.IsWindows)
			{
				return false;
			}
			return NativeEnumWindows(enumProc, lParam);
		}

		/// <summary>
		/// Off Windows both the returned thread id and processId are 0.
		/// </summary>
		public static uint GetWindowThreadProcessId(IntPtr hWnd, out uint processId)
		{
			if (!Platform.IsWindows)
			{
				processId = 0;
				return 0;
			}
			return NativeGetWindowThreadProcessId(hWnd, out processId);
		}

		public static bool IsWindowVisible(IntPtr hWnd)
		{
			if (!Platform.IsWindows)
			{
				Control control = Control.FromHandle(hWnd);
				return control != null && control.Visible;
			}
			return NativeIsWindowVisible(hWnd);
		}

		public static int GetClassName(IntPtr hWnd, StringBuilder className, int maxCount)
		{
			if (!Platform.IsWindows)
			{
				return 0;
			}
			return NativeGetClassName(hWnd, className, maxCount);
		}

		/// <summary>
		/// Off Windows appends the control's whole Text, ignoring maxCount, and returns its length,
		/// so Text "Publish" gives 7; natively at most maxCount - 1 characters are copied.
		/// </summary>
		public static int GetWindowText(IntPtr hWnd, StringBuilder text, int maxCount)
		{
			if (!Platform.IsWindows)
			{
				Control control = Control.FromHandle(hWnd);
				if (control == null)
				{
					return 0;
				}
				text.Append(control.Text);
				return control.Text.Length;
			}
			return NativeGetWindowText(hWnd, text, maxCount);
		}

		/// <summary>
		/// Off Windows returns false with every field of iconInfo zeroed.
		/// </summary>
		public static bool GetIconInfo(IntPtr hIcon, out ICONINFO iconInfo)
		{
			if (!Platform.IsWindows)
			{
				iconInfo = new ICONINFO();
				return false;
			}
			return NativeGetIconInfo(hIcon, out iconInfo);
		}

		/// <summary>
		/// Off Windows returns false without touching the handle.
		/// </summary>
		public static bool DestroyIcon(IntPtr hIcon)
		{
			if (!Platform.IsWindows)
			{
				return false;
			}
			return NativeDestroyIcon(hIcon);
		}

		[DllImport("user32.dll", EntryPoint = "SetForegroundWindow")]
		private static extern bool NativeSetForegroundWindow(IntPtr hWnd);

		[DllImport("user32.dll", EntryPoint = "SetFocus")]
		private static extern IntPtr NativeSetFocus(IntPtr hWnd);

		[DllImport("user32.dll", EntryPoint = "GetSystemMenu")]
		private static extern IntPtr NativeGetSystemMenu(IntPtr hWnd, bool revert);

		[DllImport("user32.dll", EntryPoint = "EnableMenuItem")]
		private static extern int NativeEnableMenuItem(IntPtr hMenu, int idEnableItem, int enable);

		[DllImport("user32.dll", EntryPoint = "EnumWindows")]
		private static extern bool NativeEnumWindows(EnumWindowsProc enumProc, IntPtr lParam);

		[DllImport("user32.dll", EntryPoint = "GetWindowThreadProcessId")]
		private static extern uint NativeGetWindowThreadProcessId(IntPtr hWnd, out uint processId);

		[DllImport("user32.dll", EntryPoint = "IsWindowVisible")]
		private static extern bool NativeIsWindowVisible(IntPtr hWnd);

		[DllImport("user32.dll", EntryPoint = "GetClassNameW", CharSet = CharSet.Unicode)]
		private static extern int NativeGetClassName(IntPtr hWnd, StringBuilder className, int maxCount);

		[DllImport("user32.dll", EntryPoint = "GetWindowTextW", CharSet = CharSet.Unicode)]
		private static extern int NativeGetWindowText(IntPtr hWnd, StringBuilder text, int maxCount);

		[DllImport("user32.dll", EntryPoint = "GetIconInfo")]
		private static extern bool NativeGetIconInfo(IntPtr hIcon, out ICONINFO iconInfo);

		[DllImport("user32.dll", EntryPoint = "DestroyIcon", SetLastError = true)]
		private static extern bool NativeDestroyIcon(IntPtr hIcon);
	}
}
