using System;
using System.IO;

namespace SyveTia.Common.Util
{
	/// <summary>
	/// Reads entries of INI files ("[Section]" lines followed by "key=value" lines). Section and
	/// key names are matched without regard to case, lines starting with ';' are comments, and the
	/// first matching entry wins.
	/// </summary>
	public static class IniFile
	{
		/// <summary>
		/// The entry's value with surrounding spaces removed, or defaultValue when the file, the
		/// section or the key is missing.
		/// </summary>
		public static string GetEntry(string filePath, string section, string key, string defaultValue)
		{
			if (!LongPathIO.FileExists(filePath))
			{
				return defaultValue;
			}

			bool inSection = false;
			foreach (string rawLine in System.IO.File.ReadAllLines(LongPathIO.AddPrefixIfNeeded(filePath)))
			{
				string line = rawLine.Trim();
				if (line.Length == 0 || line.StartsWith(";"))
				{
					continue;
				}

				if (line.StartsWith("[") && line.EndsWith("]"))
				{
					inSection = string.Equals(line.Substring(1, line.Length - 2).Trim(), section, StringComparison.OrdinalIgnoreCase);
					continue;
				}

				int equals = line.IndexOf('=');
				if (inSection && equals > 0 && string.Equals(line.Substring(0, equals).Trim(), key, StringComparison.OrdinalIgnoreCase))
				{
					return line.Substring(equals + 1).Trim();
				}
			}

			return defaultValue;
		}
	}
}
