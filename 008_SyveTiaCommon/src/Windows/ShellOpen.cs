using System.Diagnostics;

namespace SyveTia.Common.Windows
{
	/// <summary>
	/// Opens a folder, file or URL in the desktop's program for it. On Windows the shell does it
	/// (Process.Start); elsewhere the path is handed to the freedesktop opener, xdg-open.
	/// </summary>
	public static class ShellOpen
	{
		public static Process Start(string path)
		{
			return Start(new ProcessStartInfo(path));
		}

		public static Process Start(ProcessStartInfo info)
		{
			if (!Platform.IsWindows)
			{
				info.Arguments = "\"" + info.FileName + "\"";
				info.FileName = "xdg-open";
				info.UseShellExecute = false;
			}
			return Process.Start(info);
		}
	}
}
