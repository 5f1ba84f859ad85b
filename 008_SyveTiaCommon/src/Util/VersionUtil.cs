using System;

namespace SyveTia.Common.Util
{
	/// <summary>
	/// Versions as shown to users: major.minor.build, without the revision.
	/// </summary>
	public static class VersionUtil
	{
		public static string DisplayVersion(Version version)
		{
			return (version.Build >= 0) ? version.ToString(3) : version.ToString(2);
		}

		/// <summary>
		/// Text that is not a version is shown as it is.
		/// </summary>
		public static string DisplayVersion(string version)
		{
			Version parsed;
			return Version.TryParse(version, out parsed) ? DisplayVersion(parsed) : version;
		}
	}
}
