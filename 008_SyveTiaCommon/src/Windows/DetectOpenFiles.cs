using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace SyveTia.Common.Windows
{
	/// <summary>
	/// Finds the processes that hold a file open, from the open file descriptors each process
	/// lists under /proc. Where there is no /proc (Windows) no process is found.
	/// </summary>
	public static class DetectOpenFiles
	{
		public static List<Process> GetProcessesUsingFile(string path)
		{
			List<Process> processes = new List<Process>();
			string fullPath = System.IO.Path.GetFullPath(path);

			if (!Directory.Exists("/proc"))
			{
				return processes;
			}

			foreach (string processDirectory in Directory.GetDirectories("/proc"))
			{
				int processId;
				if (!int.TryParse(System.IO.Path.GetFileName(processDirectory), out processId))
				{
					continue;
				}

				try
				{
					foreach (string descriptor in Directory.GetFiles(System.IO.Path.Combine(processDirectory, "fd")))
					{
						string target = ReadLink(descriptor);
						if (target == fullPath)
						{
							processes.Add(Process.GetProcessById(processId));
							break;
						}
					}
				}
				catch (Exception)
				{
					// Processes of other users cannot be read; they are skipped.
				}
			}

			return processes;
		}

		private static string ReadLink(string linkPath)
		{
			byte[] buffer = new byte[4096];
			int length = readlink(linkPath, buffer, buffer.Length);
			return (length > 0) ? System.Text.Encoding.UTF8.GetString(buffer, 0, length) : null;
		}

		[System.Runtime.InteropServices.DllImport("libc", SetLastError = true)]
		private static extern int readlink(string path, byte[] buffer, int bufferSize);
	}
}
