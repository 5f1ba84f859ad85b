using System;
using System.Globalization;
using System.Collections;

namespace SyveTia.Common.Util
{
	/// <summary>
	/// Compares CultureInfo objects by their English name.
	/// </summary>
	public class CultureInfoComparer : IComparer
	{
		public CultureInfoComparer()
		{
		}

		// IComparer interface ---------------------
		public int Compare(object x, object y)
		{
			CultureInfo first = (CultureInfo) x;
			CultureInfo second = (CultureInfo) y;

			// Uses the current culture's comparison rules; a null or non-CultureInfo argument
			// throws.
			return ( String.Compare( first.EnglishName, second.EnglishName ) );
		}
	}
}
