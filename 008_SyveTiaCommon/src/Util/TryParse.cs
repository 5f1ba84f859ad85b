using System.Globalization;

namespace SyveTia.Common.Util
{
	/// <summary>
	/// Reads numbers written in documents and settings, in the invariant culture ("1.5", never
	/// "1,5"), without throwing; each method returns whether the text was a number.
	/// </summary>
	public static class TryParse
	{
		public static bool ParseInt32(string value, out int result)
		{
			return int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result);
		}

		public static bool ParseDouble(string value, out double result)
		{
			return double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out result);
		}

		/// <summary>
		/// Leaves result as it was when value is not a number.
		/// </summary>
		public static bool ParseSingle(string value, ref float result)
		{
			float parsed;
			if (float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out parsed))
			{
				result = parsed;
				return true;
			}
			return false;
		}
	}
}
