/*
 * Decides whether walked files and directories pass by matching only the last name in each path
 * against include and exclude glob lists. A name passes when it matches its include list and does
 * not match its exclude list. Each list is compiled once into a single case-insensitive regex made
 * of anchored alternatives. Compiled regexes and scratch builders are kept per thread, so the
 * static helpers use no locks.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;
using SyveTia.Common.Cache;


namespace SyveTia.Common.IO
{
	public class GlobFilter : IWalkFilter
	{
		#region Fields
		/// <summary>
		/// ThreadStatic fields start out null on every thread, which is why each one is created
		/// lazily by its getter and not by an initializer.
		/// </summary>
		[ThreadStatic ()]
		static StringBuilder smBuffer									= null;
		[ThreadStatic ()]
		static StringBuilder smExpressionBuffer							= null;
		[ThreadStatic ()]
		static StringArrayToRegexCache smGlobPatternsToExpressionCache	= null;

		/// <summary>
		/// Patterns are split on single spaces, and empty entries are removed, so "*.cs  *.txt"
		/// yields two patterns.
		/// </summary>
		static char[] smSplitCharacters									= new char[] {' '};

		Regex mIncludeDirectoryExpression								= null;
		Regex mExcludeDirectoryExpression								= null;
		Regex mIncludeFileExpression									= null;
		Regex mExcludeFileExpression									= null;
		#endregion

		#region Constructors
		public GlobFilter (
			string includeDirectoryGlobPatterns,
			string excludeDirectoryGlobPatterns,
			string includeFileGlobPatterns,
			string excludeFileGlobPatterns
		)
			: this (
				includeDirectoryGlobPatterns.Split (smSplitCharacters, StringSplitOptions.RemoveEmptyEntries),
				excludeDirectoryGlobPatterns.Split (smSplitCharacters, StringSplitOptions.RemoveEmptyEntries),
				includeFileGlobPatterns.Split (smSplitCharacters, StringSplitOptions.RemoveEmptyEntries),
				excludeFileGlobPatterns.Split (smSplitCharacters, StringSplitOptions.RemoveEmptyEntries)
			)
		{
		}

		public GlobFilter (
			string[] includeDirectoryGlobPatterns,
			string[] excludeDirectoryGlobPatterns,
			string[] includeFileGlobPatterns,
			string[] excludeFileGlobPatterns
		)
		{
			mIncludeDirectoryExpression		= GlobPatternsToExpression (includeDirectoryGlobPatterns);
			mExcludeDirectoryExpression		= GlobPatternsToExpression (excludeDirectoryGlobPatterns);
			mIncludeFileExpression			= GlobPatternsToExpression (includeFileGlobPatterns);
			mExcludeFileExpression			= GlobPatternsToExpression (excludeFileGlobPatterns);
		}
		#endregion

		#region Private Methods
		static StringBuilder GetBuffer ()
		{
			if (smBuffer == null) {
				smBuffer = new StringBuilder ();
			}
			return smBuffer;
		}

		static StringBuilder GetExpressionBuffer ()
		{
			if (smExpressionBuffer == null) {
				smExpressionBuffer = new StringBuilder ();
			}
			return smExpressionBuffer;
		}

		static StringArrayToRegexCache GetGlobPatternsToExpressionCache ()
		{
			if (smGlobPatternsToExpressionCache == null) {
				smGlobPatternsToExpressionCache = new StringArrayToRegexCache (256);
			}
			return smGlobPatternsToExpressionCache;
		}

		/// <summary>
		/// Translates one glob into an anchored regex. '*' becomes ".*", '?' becomes ".", and every
		/// other character is escaped one at a time, so "*.cs" becomes "^.*\.cs$". An empty glob
		/// yields an empty string, which the caller drops. The shared buffer is reset on entry, so
		/// the result is read out through ToString before the next call.
		/// </summary>
		public static string GlobPatternToExpressionString (string globPattern)
		{
			StringBuilder buffer = GetExpressionBuffer ();
			buffer.Length = 0;

			if (globPattern.Length > 0) {
				buffer.Append ("^");
				for (int index = 0; index < globPattern.Length; index++) {
					switch (globPattern[index]) {
					case '*':
						buffer.Append (".*");
						break;
					case '?':
						buffer.Append (".");
						break;
					default:
						buffer.Append (Regex.Escape (globPattern.Substring (index, 1)));
						break;
					}
				}
				buffer.Append ("$");
			}

			return buffer.ToString ();
		}

		/// <summary>
		/// The cache is checked first, and a miss builds the alternation and stores it. For
		/// example, ["*.cs", "a?"] gives "^.*\.cs$|^a.$". When no pattern yields text, "^$" is
		/// used, and it matches only an empty name. So an empty include list rejects every real
		/// name, and an empty exclude list excludes none.
		/// </summary>
		internal static Regex GlobPatternsToExpression (string[] globPatterns)
		{
			Regex regex;
			StringArrayToRegexCache cache = GetGlobPatternsToExpressionCache ();
			if (cache.ContainsKey (globPatterns)) {
				regex = cache[globPatterns];
			} else {
				// This uses a different buffer from GlobPatternToExpressionString, because that
				// method clears its own buffer on each loop pass and would wipe the partial
				// alternation.
				StringBuilder buffer = GetBuffer ();
				buffer.Length = 0;

				foreach (string globPattern in globPatterns) {
					string expressionString = GlobPatternToExpressionString (globPattern);
					if (expressionString.Length > 0) {
						if (buffer.Length > 0) {
							buffer.Append ('|');
						}
						buffer.Append (expressionString);
					}
				}

				if (buffer.Length == 0) {
					buffer.Append ("^$");
				}

				regex = new Regex (buffer.ToString (), RegexOptions.IgnoreCase);
				cache.Add (globPatterns, regex);
			}

			return regex;
		}
		#endregion

		#region Public
		/// <summary>
		/// Only the final path component is tested, so "src\obj" is matched as "obj". A path ending
		/// in a separator has an empty name, and that name is tested as it is.
		/// </summary>
		public bool AllowDirectory (string directoryPath)
		{
			bool allow;
			string directoryName = System.IO.Path.GetFileName (directoryPath);
			if (mIncludeDirectoryExpression.IsMatch (directoryName)) {
				allow = mExcludeDirectoryExpression.IsMatch (directoryName) ? false : true;
			} else {
				allow = false;
			}
			return allow;
		}

		/// <summary>
		/// Uses the same include-then-exclude rule as AllowDirectory, applied to the file name with
		/// the file expressions.
		/// </summary>
		public bool AllowFile (string filePath)
		{
			bool allow;
			string fileName = System.IO.Path.GetFileName (filePath);
			if (mIncludeFileExpression.IsMatch (fileName)) {
				allow = mExcludeFileExpression.IsMatch (fileName) ? false : true;
			} else {
				allow = false;
			}
			return allow;
		}
		#endregion
	}
}
