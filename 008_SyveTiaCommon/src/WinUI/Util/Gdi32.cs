using System.Runtime.InteropServices;

namespace SyveTia.Common.WinUI.Util;

/// <summary>
/// Parent class for Gdi32 communication, containing some stuff.
/// </summary>
public sealed class Gdi32
{
    /// <summary>
    /// SetLastError lets Marshal.GetLastWin32Error report why a delete failed.
    /// </summary>
    [DllImport("gdi32.dll", SetLastError = true)]
    public static extern bool DeleteObject(nint hObject);
}
