using System;
using System.Runtime.InteropServices;

namespace SyveTia.Common.Windows
{
	/// <summary>
	/// The shell's list of recently used documents. Off Windows there is no such list and nothing is added.
	/// </summary>
	public static class RecentDocuments
	{
		private const uint SHARD_PATHW = 0x00000003;

		public static void Add(string path)
		{
			if (Platform.IsWindows)
			{
				SHAddToRecentDocs(SHARD_PATHW, path);
			}
		}

		[DllImport("shell32.dll", CharSet = CharSet.Unicode)]
		private static extern void SHAddToRecentDocs(uint flags, string path);
	}
}
