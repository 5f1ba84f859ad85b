using System;

namespace SyveTia.Common.Util
{
	/// <summary>
	/// Memory limits of the generation engine. A 32 bit process has about 2 GB of address space,
	/// so its stages restart above 1 GB of managed memory; a 64 bit process allows 4 GB.
	/// </summary>
	public static class SystemUtil
	{
		private const long OneGigabyte = 1024L * 1024L * 1024L;

		/// <summary>
		/// Whether this is Windows XP (5.1) or a later Windows.
		/// </summary>
		public static bool IsWindowsXPOrAbove
		{
			get
			{
				return Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version >= new Version(5, 1);
			}
		}

		/// <summary>
		/// Managed memory, in bytes, above which a transform stage is restarted.
		/// </summary>
		public static long ApplicationEngineMemoryThreshold()
		{
			return Environment.Is64BitProcess ? 4 * OneGigabyte : OneGigabyte;
		}

		/// <summary>
		/// Bytes of memory pressure the engine adds to the collector while pipelines run, a quarter
		/// of the threshold.
		/// </summary>
		public static long ApplicationEngineMemoryPressure()
		{
			return ApplicationEngineMemoryThreshold() / 4;
		}
	}
}
