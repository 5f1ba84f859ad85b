using System;
using System.Collections.Generic;

namespace SyveTia.Common
{
	/// <summary>
	/// Orders versions field by field. A field the version leaves out (Build or Revision of -1)
	/// counts as 0, so 1.1 and 1.1.0.0 are equal. A null version comes before any other.
	/// </summary>
	public class VersionComparer : IComparer<Version>
	{
		public static readonly VersionComparer Default = new VersionComparer();

		public int Compare(Version x, Version y)
		{
			int result = CompareMajorMinor(x, y);
			if (result == 0 && x != null && y != null)
			{
				result = Math.Max(x.Build, 0).CompareTo(Math.Max(y.Build, 0));
				if (result == 0)
				{
					result = Math.Max(x.Revision, 0).CompareTo(Math.Max(y.Revision, 0));
				}
			}
			return result;
		}

		/// <summary>
		/// Compares only the major and minor numbers.
		/// </summary>
		public int CompareMajorMinor(Version x, Version y)
		{
			if (x == null || y == null)
			{
				return (x == null ? 0 : 1) - (y == null ? 0 : 1);
			}
			int result = x.Major.CompareTo(y.Major);
			if (result == 0)
			{
				result = x.Minor.CompareTo(y.Minor);
			}
			return result;
		}
	}
}
