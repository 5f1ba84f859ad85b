using System;
using System.Collections.Generic;
using System.Globalization;

namespace SyveTia.Common.Util
{
	/// <summary>
	/// Names of the length units Units.Convert knows.
	/// </summary>
	public static class Unit
	{
		public const string POINT = "pt";
		public const string PICA = "pc";
		public const string INCH = "in";
		public const string CENTIMETER = "cm";
		public const string MILLIMETER = "mm";
		public const string Q = "Q";
		public const string DIDOT = "dd";
		public const string CICERO = "cc";
		public const string PIXEL = "px";
		public const string TWIP = "twip";
	}

	/// <summary>
	/// A unit Units knows, under the name Unit gives it.
	/// </summary>
	public class UnitInfo
	{
		private readonly string mUnit;
		private readonly double mPoints;

		internal UnitInfo(string unit, double points)
		{
			mUnit = unit;
			mPoints = points;
		}

		/// <summary>
		/// The unit's name, one of the Unit constants.
		/// </summary>
		public string Unit
		{
			get { return mUnit; }
		}

		/// <summary>
		/// How many points one of this unit is.
		/// </summary>
		public double Points
		{
			get { return mPoints; }
		}
	}

	/// <summary>
	/// Lengths written as a number followed by units ("12pt", "-0.5in").
	/// </summary>
	public static class Units
	{
		// Points per unit.
		private static readonly Dictionary<string, double> smPoints = new Dictionary<string, double>(StringComparer.OrdinalIgnoreCase)
		{
			{ Unit.POINT, 1.0 },
			{ Unit.PICA, 12.0 },
			{ Unit.INCH, 72.0 },
			{ Unit.CENTIMETER, 72.0 / 2.54 },
			{ Unit.MILLIMETER, 72.0 / 25.4 },
			{ Unit.Q, 72.0 / 25.4 / 4.0 },
			{ Unit.DIDOT, 72.0 / 25.4 * 0.376065 },
			{ Unit.CICERO, 72.0 / 25.4 * 0.376065 * 12.0 },
			{ Unit.PIXEL, 72.0 / 96.0 },
			{ Unit.TWIP, 1.0 / 20.0 },
		};

		private static int PrefixLength(string value)
		{
			int length = 0;
			while (length < value.Length && (char.IsDigit(value[length]) || value[length] == '.' || value[length] == '-' || value[length] == '+'))
			{
				++length;
			}
			return length;
		}

		/// <summary>
		/// The number at the start of value ("12" of "12pt"), without surrounding spaces.
		/// </summary>
		public static string NumericPrefix(string value)
		{
			string trimmed = value.Trim();
			return trimmed.Substring(0, PrefixLength(trimmed));
		}

		/// <summary>
		/// What follows the number ("pt" of "12pt"), without surrounding spaces.
		/// </summary>
		public static string UnitsSuffix(string value)
		{
			string trimmed = value.Trim();
			return trimmed.Substring(PrefixLength(trimmed)).Trim();
		}

		/// <summary>
		/// Converts a length from one unit to another; unknown units throw ArgumentException.
		/// </summary>
		public static double Convert(double sourceValue, string sourceUnits, string targetUnits)
		{
			return sourceValue * PointsPer(sourceUnits) / PointsPer(targetUnits);
		}

		/// <summary>
		/// The unit a suffix names ("pt", "IN"), or null for an empty or unknown suffix.
		/// </summary>
		public static UnitInfo GetUnitInfo(string suffix)
		{
			if (suffix == null)
			{
				return null;
			}
			foreach (KeyValuePair<string, double> entry in smPoints)
			{
				if (string.Equals(entry.Key, suffix.Trim(), StringComparison.OrdinalIgnoreCase))
				{
					return new UnitInfo(entry.Key, entry.Value);
				}
			}
			return null;
		}

		private static double PointsPer(string units)
		{
			double points;
			if (units == null || !smPoints.TryGetValue(units.Trim(), out points))
			{
				throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Unknown units '{0}'.", units), "units");
			}
			return points;
		}
	}
}
