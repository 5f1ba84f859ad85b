using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32.SafeHandles;
using SyveTia.Common.Logging;
using SyveTia.Common.Resources;
using SyveTia.Common.Windows;
using File = SyveTia.Common.Windows.File;

namespace SyveTia.Common
{
    /// <summary>
    /// Utility methods for path handling and file operations.
    /// </summary>
    public static class FileUtil
    {
        /// <summary>
        /// File-name characters rejected by IsValidFileName and escaped by MakeValidFileName. The
        /// order matters only for IsPathValid, which skips the two slashes.
        /// </summary>
        private static readonly char[] InvalidChars = { '\\', '/', '?', '\"', '<', '>', '|', '*', ':', '\0' };
        /// <summary>
        /// Maps each invalid character to "_" plus its two-digit lowercase hex code, so '?' (63)
        /// becomes "_3f" and ':' (58) becomes "_3a".
        /// </summary>
        private static readonly Dictionary<char, string> smInvalidCharactersMap;
        
        /// <summary>
        /// One buffer per thread, so callers on different threads never share builder state. Every
        /// user resets Length to 0 before appending and copies the result out with ToString before
        /// returning.
        /// </summary>
        [ThreadStatic]
        private static StringBuilder smBuffer;

        private const int ERROR_ACCESS_DENIED = 5;
        private const int ERROR_FILE_NOT_FOUND = 2;
        private const int ERROR_PATH_NOT_FOUND = 3;
        private const int ERROR_SHARING_VIOLATION = 32;
        private const int ERROR_LOCK_VIOLATION = 33;
        private const int ERROR_FILE_EXISTS = 80;
        private const int ERROR_DIR_NOT_EMPTY = 145;
        private const int ERROR_ALREADY_EXISTS = 183;
        private const int ERROR_DELETE_PENDING = 303;

        /// <summary>
        /// Default attempt count for RetryWhileHeldOpen and ReplaceFile. With the default delay, a
        /// path held open the whole time fails after ten attempts and nine waits, about 2.25
        /// seconds of sleeping.
        /// </summary>
        public const int HeldOpenRetryCount = 10;
        public const int HeldOpenRetryDelayMilliseconds = 250;

        static FileUtil()
        {
            // Setup invalid characters mapping
            smInvalidCharactersMap = 
                new Dictionary<char, string>(InvalidChars.Length);

            foreach (char invalidChar in InvalidChars)
            {
                // "{0:x2}" pads to at least two hex digits, so '\0' maps to "_00".
                smInvalidCharactersMap[invalidChar] =
                    string.Format("_{0:x2}", Convert.ToInt32(invalidChar));
            }
        }

        /// <summary>
        /// Lazily creates the per-thread buffer, because a thread-static initializer would run only
        /// on the first thread. A value returned by one caller stays valid only until the next call
        /// on the same thread, which is why callers return sb.ToString() and not the builder.
        /// </summary>
        private static StringBuilder GetBuffer()
        {
            if (smBuffer == null)
            {
                smBuffer = new StringBuilder(256);
            }

            return smBuffer;
        }

        public static bool ValidFilenameCharacter(char c)
        {
            return Array.IndexOf(InvalidChars, c) < 0;
        }

		/// <summary>
		/// Returns whether or not the character at the given index is a directory separator ('\') 
		/// or alternate directory separator ('/').
		/// </summary>
		/// <param name="path">A path.</param>
		/// <param name="index">The index of the character within the path.</param>
		/// <returns>Returns <b>true</b> if the character at the given index is a directory separator or 
		/// alternate directory separator; otherwise, <b>false</b>.</returns>
		private static bool CharAtIndexIsPathSeparator(string path, int index)
		{
			bool result = false;

			// Out-of-range indexes, including any index into an empty string, return false instead
			// of throwing. This lets Canonicalize probe index 0 of a string that may already be
			// empty.
			if (index >= 0 && index < path.Length && path.Length > 0)
			{
				result = path[index] == Path.DirectorySeparatorChar;
				if (result == false)
				{
					result = path[index] == Path.AltDirectorySeparatorChar;
				}
			}

			return result;
		}

        /// <summary>
        /// Returns the root of the given path.
        /// </summary>
        /// <param name="path">path</param>
        /// <returns>path root</returns>
        public static string GetPathRoot(string path)
        {
            return Path.GetPathRoot(path);
        }

		/// <summary>
		/// Returns a substring of <paramref name="path"/> with the file name portion removed.
		/// </summary>
		/// <param name="path">A path.</param>
		/// <returns>A path without the file name.</returns>
		public static string GetDirectoryName(string path)
		{
			return Path.GetDirectoryName(path);
		}

        /// <summary>
        /// Returns whether or not the given path is valid by first ensuring that the path is valid
        /// for the NTFS file system and then ensuring that the MS .NET Framework also deems the path valid.
        /// 
        /// Passing in null or an empty path will return false.
        /// </summary>
        /// <param name="path">path to check</param>
        /// <returns>true if the path is valid; false otherwise</returns>
        public static bool IsPathValid(string path)
        {
            string msg;
            // Overload for callers that only need the yes/no answer and discard the reason.
            return IsPathValid(path, out msg);
        }

        /// <summary>
        /// Returns whether or not the given path is valid by first ensuring that the path is valid
        /// for the NTFS file system and then ensuring that the MS .NET Framework also deems the path valid.
        /// 
        /// Passing in null or an empty path will return false.
        /// </summary>
        /// <param name="path">path to check</param>
        /// <param name="msg">message indicating why the path is not valid; empty string otherwise</param>
        /// <returns>true if the path is valid; false otherwise</returns>
        public static bool IsPathValid(string path, out string msg)
        {
            // msg stays empty on success, as the documentation promises.
            msg = string.Empty;
            if (string.IsNullOrEmpty(path))
            {
                msg = Strings.PathEmpty;
                return false;
            }

            bool result = true;
            try
            {
                // First trim off the path root if present.
                if (Path.IsPathRooted(path))
                {
                    string pathRoot = Path.GetPathRoot(path);
                    // The root (for example "c:\" or "\\server\share") is removed first, so the
                    // colon after a drive letter does not count as an invalid character.
                    path = path.Substring(pathRoot.Length);
                }

                // Then check for invalid characters.
                foreach (char c in InvalidChars)
                {
                    // Slashes aren't checked.
                    if (c != Path.DirectorySeparatorChar && 
                        c != Path.AltDirectorySeparatorChar && 
                        (path.IndexOf(c) >= 0))
                    {
                        msg = Strings.PathInvalidCharacters;
                        result = false;
                        break;
                    }
                }
            }
            // Handle exceptions.
            catch (ArgumentException ae)
            {
                // Path.IsPathRooted and GetPathRoot throw on characters the framework rejects. The
                // framework's message is passed back to the caller.
                msg = ae.Message;
                result = false;
            }
            catch (PathTooLongException ptle)
            {
                msg = ptle.Message;
                result = false;
            }
            catch (NotSupportedException nse)
            {
                msg = nse.Message;
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Returns whether or not the given file name is valid by checking to see if the name contains any 
        /// characters invalid for file names such as colons, question marks, pipes, and double quotes.
        /// </summary>
        /// <param name="fileName">file name to check</param>
        /// <returns>true if the file name is a valid file name; false otherwise</returns>
        public static bool IsValidFileName(string fileName)
        {
            // Stops at the first invalid character found. The slashes count here, so "a/b" is not
            // a valid file name. A null fileName throws NullReferenceException, because IndexOf is
            // called on it.
            bool result = false;

            foreach (char c in InvalidChars)
            {
                result = fileName.IndexOf(c) >= 0;
                if (result)
                {
                    break;
                }
            }

            return !result;
        }

        /// <summary>
        /// Creates a valid file name from the provided seed.
        /// </summary>
        /// <param name="fileNameSeed">seed to turn into a valid file name</param>
        /// <returns>valid file name</returns>
        public static string MakeValidFileName(string fileNameSeed)
        {
            // The shared per-thread buffer is reused, so this method must not call anything else
            // that calls GetBuffer before ToString.
            StringBuilder sb = GetBuffer();
            sb.Length = 0;

            // Characters are escaped one at a time. For example "a:b?" becomes "a_3ab_3f". The
            // mapping is not reversible if the seed already contains text like "_3a".
            for (int i = 0; i < fileNameSeed.Length; ++i)
            {
                char c = fileNameSeed[i];
                if (smInvalidCharactersMap.ContainsKey(c))
                {
                    sb.Append(smInvalidCharactersMap[c]);
                }
                else
                {
                    sb.Append(c);
                }
            }

            // A copy is returned because the buffer is overwritten by the next GetBuffer user on
            // this thread.
            return sb.ToString ();
        }

        /// <summary>
        /// Returns a path for a temporary file. If <code>pathToFile</code> already exists,
        /// the returned path will have a suffix appended to make it unique
        /// (for example, "c:\junk\myfile0.txt").
        /// </summary>
        /// <param name="pathToFile">path to the file to create</param>
        /// <returns>path to temporary file</returns>
        public static string GetTempFile(string pathToFile)
        {
            string result = pathToFile;
            // An existing path is returned unchanged if no file exists there. Only an existing
            // file triggers the numbered suffix.
            if (SyveTia.Common.LongPathIO.FileExists(pathToFile))
            {
                string fileDir = Path.GetDirectoryName(pathToFile);
                string filename = Path.GetFileNameWithoutExtension(pathToFile);
                string extension = Path.GetExtension(pathToFile);

                int i = 0;
                StringBuilder sb = GetBuffer();
                sb.Length = 0;
                
                // Tries name0, name1, ... until a name is taken by neither a file nor a directory.
                // For example, when "c:\junk\myfile.txt" exists, the first candidate is
                // "c:\junk\myfile0.txt". The name is not reserved, so another process can still
                // create it before the caller does.
                do
                {
                    sb.Length = 0;
                    sb.Append(fileDir);
                    sb.Append(Path.DirectorySeparatorChar);
                    // The counter goes between the base name and the extension, keeping the
                    // extension last.
                    sb.AppendFormat("{0}{1}{2}", filename, i, extension);

                    result = sb.ToString();
                    ++i;
                }while ((SyveTia.Common.LongPathIO.FileExists(result)) || (SyveTia.Common.LongPathIO.DirectoryExists(result)));
            }

            return result;
        }

        /// <summary>
        /// Returns whether the path is relative (true) or absolute (false). Throws an exception
        /// if the path is empty since empty paths are neither relative nor absolute.
        /// </summary>
        /// <param name="path">path to check</param>
        /// <returns>true if relative; false if absolute</returns>
        public static bool IsRelative(string path)
        {
            // An empty path is treated as an error rather than classed as relative.
            if ((path == null) || (path.Length <= 0))
            {
                throw new ArgumentException(
                    string.Format("Invalid path passed to IsRelative: {0}", path));
            }

            return !Path.IsPathRooted(path);
        }

        /// <param name="title">title of the dialog</param>
        /// <param name="filter">file filter string (i.e.: "Cascading Style Sheets (*.css)|*.css|All Files (*.*)|*.*')</param>
        /// <param name="filterIndex">index of filter to use (i.e.: 0)</param>
        /// <param name="multiSelect">whether to allow the user to pick more than one file</param>
        /// <param name="owner">owner of the dialog</param>
        /// <returns>files that were selected or null if the Cancel button was clicked</returns>
        public static string[] OpenFiles(string title, string filter, int filterIndex, bool multiSelect, IWin32Window owner)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = filter;
            dialog.Title = title;
            dialog.FilterIndex = filterIndex;
            dialog.Multiselect = multiSelect;

            // The dialog result is the only way to tell a cancel from a choice. Cancel maps to
            // null, never to an empty array.
            if (dialog.ShowDialog(owner) == DialogResult.OK)
            {
                return dialog.FileNames;
            }

            return null;
        }

        /// <summary>
        /// Returns whether the given path is a subdirectory of <code>directoryPath</code>.
        /// 
        /// For example: if <code>directoryPath</code> is "c:\a\b\c" then
        /// "c:\a\b\c\foo.txt" is a subdirectory and "c:\a" is not.
        /// </summary>
        /// <param name="directoryPath">path of directory to check containment for</param>
        /// <param name="path">path to check to see if it lives in the directory path</param>
        /// <returns>Returns whether the given path is a subdirectory of <code>directoryPath</code></returns>
        public static bool IsSubdirectory(string directoryPath, string path)
		{
			bool result = false;

			// First check that both paths are absolute paths
			if (Path.IsPathRooted(directoryPath) && Path.IsPathRooted(path))
			{
				// Generate regular FileInfo objects to compare against.
				FileInfo directoryPathInfo = new FileInfo(directoryPath);
				FileInfo pathInfo = new FileInfo(path);

				// If the path is shorter than the directory path, it cannot possibly be
				// a subdirectory. Also, if the subdir length is longer, then check for the
				// existence of a \ or / after the directory path. This is to prevent the
				// case where the paths are "c:\foo\bar\child" and "c:\foo\bar\children".
				if (directoryPathInfo.FullName.Length < pathInfo.FullName.Length)
				{
					string commonPrefix = CommonPathPrefix(directoryPathInfo.FullName, pathInfo.FullName);
                    bool isSubdir = false;

					// The common prefix must be the whole directory path. A prefix that stops
					// inside a name, like "c:\foo\bar\child" against "c:\foo\bar\children", gives
					// "c:\foo\bar", so the result is false.
					if (string.Compare(commonPrefix, directoryPathInfo.FullName, StringComparison.OrdinalIgnoreCase) == 0)
					{
                        isSubdir = true;
                    }
                    else if (string.Compare(commonPrefix + Path.DirectorySeparatorChar, directoryPathInfo.FullName, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        isSubdir = true;    
                    }
                    else if (string.Compare(commonPrefix + Path.AltDirectorySeparatorChar, directoryPathInfo.FullName, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        isSubdir = true;
                    }

                    result = isSubdir;
				}	
			}

			return result;
        }

        /// <summary>
        /// Calculates the common path prefix for the given two paths.
        /// 
        /// For example, given '\a\b\c1' and '\a\b\c2' we will return '\a\b'.
        /// </summary>
        /// <param name="alphaPath">first path to generate the common path for</param>
        /// <param name="betaPath">second path to generate the common path for</param>
        /// <returns>the common path prefix; empty string if no path exists</returns>
        public static string CommonPathPrefix(string alphaPath, string betaPath)
        {
            // Paths on different roots share no prefix, so they give the empty string.
            string result = "";

            // Complex comparison
            if (string.Compare(alphaPath, betaPath, StringComparison.OrdinalIgnoreCase) == 0)
            {
                result = alphaPath;
            }
            else
            {
                // If drive roots are the same, do the comparison. Otherwise, return nothing.
                string rootAlpha = Path.GetPathRoot(alphaPath);
                string rootBeta = Path.GetPathRoot(betaPath);
                if (string.Compare(rootAlpha, rootBeta, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    result = rootAlpha; //drive root..  "c:\"

					//modify it to all lower case, since substring index doesn't
					//account for CultureInfo.
					string shortString;
					string longString;
					// The paths are lowercased so the index arithmetic below works on strings of
					// matching length. The case-insensitive prefix test then becomes an
					// ordinal-like test on the lowered text.
					if (alphaPath.Length < betaPath.Length)
					{
						shortString = alphaPath.ToLower();
						longString = betaPath.ToLower();
					}
					else
					{
						shortString = betaPath.ToLower();
						longString = alphaPath.ToLower();
					}

					// The loop shrinks index until longString's first index characters are a
					// prefix of shortString. Afterwards, index is the length of the longest shared
					// leading text, not yet cut at a directory boundary.
					int index = shortString.Length;

					//find index of first difference
					while (index > 0)
					{
						// StartsWith here is culture-sensitive, because no StringComparison is
						// given.
						if (shortString.StartsWith(longString.Substring(0, index)))
							break;
						index--;
					}

					//find prefix as greatest leading part of alphaPath that ends
					//at a directory boundary
					while (index > 0)
					{
						//if the whole short path matches the leading part of the long path
						//and the long path continues with a separator, this is the prefix
						if ((index == shortString.Length) &&
							((longString[index] == Path.DirectorySeparatorChar) ||
							(longString[index] == Path.AltDirectorySeparatorChar)))
						{
							result = alphaPath.Substring(0, index); 
							break;
						}

						// Otherwise the prefix is cut back to the last separator inside the shared
						// text. For example "\a\b\c1" and "\a\b\c2" share "\a\b\c", which is cut
						// to "\a\b".
						if ((alphaPath[index-1] == Path.DirectorySeparatorChar) ||
                            (alphaPath[index - 1] == Path.AltDirectorySeparatorChar))
						{
							result = alphaPath.Substring(0, index - 1);  //this discards the trailing directory separator char
							break;
						}

						index--;
					}

				    // Correct for when the last directory coincides in name to the root.
				    // E.g.: c:\windows matches with c:\ since both have common root as "c".
				    // In this case, the result will be match to "c".
				    // So correct for this by only allowing result to be larger in length
				    // than the root.
                    if (result.Length < rootAlpha.Length)
                    {
                        result = rootAlpha;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Returns a relative path of <paramref name="pathTo"/> based on <paramref name="pathFrom"/>
        /// If <paramref name="pathTo"/> cannot be made relative, it is returned unchanged.
        /// The FileAttributes values tell whether each path is a directory, which is required
        /// for paths that do not exist.
        /// </summary>
		/// <param name="pathFrom">A path from which to make the relative path from.</param>
		/// <param name="pathFromType">The FileAttributes value for the path from.</param>
		/// <param name="pathTo">A path from which to make the relative path to.</param> 
		/// <param name="pathToType">The FileAttributes value for the path to.</param>
		/// <returns>A relative path.</returns>
		public static string RelativePath(string pathFrom, FileAttributes pathFromType, string pathTo, FileAttributes pathToType)
		{
			// Save this off
			string originalPathTo = pathTo;

			// First, if pathTo is rooted, we need to make sure that pathFrom is also rooted,
			// otherwise it is not possible to create a relative path from an absolute path.
			if (Path.IsPathRooted(pathTo) && Path.IsPathRooted(pathFrom))
			{
    			// Get the canonicalized forms of both paths.
                pathTo = Canonicalize(pathTo);
                // Both paths are canonicalized first, so "." and ".." segments do not defeat the
                // prefix and equality checks below.
                pathFrom = Canonicalize(pathFrom);

                // If we get the same paths, return.
                if (string.Compare(pathFrom, pathTo, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // The same path gives "." for a directory, or for a file its own name, which
                    // is relative to its containing folder.
                    if (pathToType == System.IO.FileAttributes.Directory)
                    {
                        originalPathTo = ".";
                    }
                    else
                    {
                        originalPathTo = Path.GetFileName(pathTo);
                    }
                }
                else
                {
                	// Otherwise, determine the common prefix between the two paths.
                    string commonPrefix = CommonPathPrefix(pathFrom, pathTo);

                    // Split both by the common prefix, and if they split, produce 
                    // a path.
                    if ((commonPrefix.Length > 0) &&
                        (string.Compare(commonPrefix.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar),
                                        Path.GetPathRoot(commonPrefix).TrimEnd(Path.DirectorySeparatorChar,
                                                                                Path.AltDirectorySeparatorChar),
                                        StringComparison.OrdinalIgnoreCase) != 0))
                    {
                        // Handle case where one is directory, and one isn't. If the directory is the
                        // search target, then it does not have a trailing '\', so we need to treat it
                        // slightly differently.
                        string relPath = "";
                        string searchPath = Path.GetFileName(pathFrom);
                        string parentDir;

                        // An empty file name means pathFrom ends in a separator, so it names a
                        // directory. GetDirectoryName then strips just that separator.
                        if (searchPath.Length == 0)
                        {
                            parentDir = Path.GetDirectoryName(pathFrom);
                        }
                        else if (pathFromType == FileAttributes.Directory)
                        {
                            parentDir = pathFrom;
                        }
                        else
                        {
                            parentDir = Path.GetDirectoryName(pathFrom);
                        }

                        // Adds one ".." for each level from parentDir up to the common prefix. For
                        // example, from file "c:\a\b\c\f.txt" to "c:\a\x\y.txt" with prefix
                        // "c:\a", it walks "c:\a\b\c" and "c:\a\b", giving "..\..".
                        while ((parentDir != null) && (parentDir.Length > 0) && 
                               (string.Compare(parentDir, commonPrefix, StringComparison.OrdinalIgnoreCase) != 0))
                        {
                            searchPath = Path.GetFileName(parentDir);
                            if ((searchPath.Length > 0) && (string.Compare(searchPath, ".")!= 0) )
                            {
                                relPath = Path.Combine("..", relPath);
                            }

                            parentDir = Path.GetDirectoryName(parentDir);
                        }

                        string remainder;

                        // When the prefix is only a root it already ends in its separator, so no
                        // extra character is skipped. This root case is unreachable for plain
                        // drive roots because of the check above. It can still matter for roots
                        // that do not trim to the same text.
                        if (string.Compare(commonPrefix, Path.GetPathRoot(commonPrefix), StringComparison.Ordinal) == 0)
						{
							// Prevent substring index error when commonPrefix only contains root path i.e., "c:" or "c$," etc.
							remainder = pathTo.Substring(commonPrefix.Length);
						}
						else if ((commonPrefix.Length+1) < pathTo.Length)
						{

							// The +1 skips the separator after the prefix. For example
							// "c:\a\x\y.txt" after prefix "c:\a" leaves "x\y.txt", and the
							// combined result is "..\..\x\y.txt".
							remainder = pathTo.Substring(commonPrefix.Length + 1);
						}
						else
						{
							//We are enclosing the file or the folder within the commonPrefix
							//So the relative path will only contain the file/foldername
							remainder = string.Empty;

						}

						// When relPath and remainder are both empty, the result is an empty
						// string.
						originalPathTo = Path.Combine(relPath, remainder);
					}
                }
            }

            return originalPathTo;
        }

        /// <summary>
        /// Converts a relative path into an absolute based on the absolute path of its directory.
        /// Returns the input path if not relative.
        /// This version of GetAbsoluteFrom() uses the reference's file type to determine if it is
        /// a directory or file.
        /// </summary>
		/// <param name="relativePath">The relative path.</param>
		/// <param name="referencePath">The absolute path of the reference of relativePath.</param>
		/// <param name="referencePathType">The FileAttributes value of the reference path.</param>
		/// <returns>An absolute file path.</returns>
		public static string GetAbsoluteFrom(string relativePath, string referencePath, FileAttributes referencePathType)
		{
			// Save this off
			String absolutePath = relativePath;

			// Make sure the path we're given is absolute. We cannot calculate an
			// absolute path from a relative path.
			if (Path.IsPathRooted(referencePath))
			{
				// The relative path could also be absolute.
				if (Path.IsPathRooted(relativePath))
				{
					// Canonicalize it
					absolutePath = Canonicalize(relativePath);
				}
				else
				{
					string parentDirPath;

					// If this is a directory itself, then we need to use that path only.
					if (referencePathType == System.IO.FileAttributes.Directory)
					{
						parentDirPath = referencePath;
					}
					else
					{
						parentDirPath = Path.GetDirectoryName(referencePath);
					}

					// Combine the absolute path with the relative path and canonicalize it
					absolutePath = Canonicalize(Path.Combine(parentDirPath, relativePath));
				}
			}

			return absolutePath;
		}

        /// <summary>
        /// Canonicalizes any path by resolving its "." and ".." segments.
        /// </summary>
		/// <param name="path">A path.</param>
		/// <returns>A canonicalized path.</returns>
		public static string Canonicalize(string path)
		{
			// We're going to try and resolve the path to make it as canonicalized
			// as possible
			string outputPath;
			string drive;
			string pathMinusDrive;
			string tempPath;

			// Determine if this is a rooted path.
			if (Path.IsPathRooted(path))
			{
				// The root is kept verbatim and only the rest is tokenized, so ".." can never
				// climb above the drive.
				drive = Path.GetPathRoot(path);
				pathMinusDrive = path.Substring(drive.Length);

				// Strip off any leading '/' or '\' characters for the canonicalization
				// process.
				while (CharAtIndexIsPathSeparator(pathMinusDrive, 0))
				{
					if (pathMinusDrive.Length > 0)
					{
						pathMinusDrive = pathMinusDrive.Substring(1);
					}
					else
					{
						break;
					}
				}
			}
			else
			{
				drive = string.Empty;
				pathMinusDrive = path;
			}

			List<string> tokenList = new List<string>();

			//---- split the path into tokenList, last token first ----//
			while ((pathMinusDrive != null) && (pathMinusDrive.Length > 0))
			{
				// Path segments are collected from the last one back to the first. For example
				// "a\b\..\c" gives c, .., b, a.
				tempPath = Path.GetFileName(pathMinusDrive);
				tokenList.Add(tempPath);
				pathMinusDrive = Path.GetDirectoryName(pathMinusDrive);
			}

			List<string> outTokenList = new List<string>();

			//---- Walk the reverse-order tokenList forward and save the result
			// into outTokenList ----//
			for (int i = tokenList.Count - 1; i >= 0; i--)
			{
				tempPath = tokenList[i];

				// Empty segments (from doubled separators) and "." are dropped.
				if ((tempPath.Length == 0) || (string.Compare(tempPath, ".") == 0))
				{
					//---- outTokenList keep unchanged ----//
				}
				else if (string.Compare(tempPath, "..") == 0)
				{
					//---- if it's not the first token.we can delete the last token of the 
					//		outTokenList.if the last token of the outTokenList is ".." or
					//		the list is empty,then we add "..".for example: ../a/../
					//		we first get .. then a  delete .. then add ..  the list's object
					//		is ..   ----//
					if (outTokenList.Count > 0)
					{
						// ".." cancels the previous real segment. A run of ".." is kept only for
						// relative paths. For example "..\a\..\.." gives "..\..".
						if (string.Compare(outTokenList[outTokenList.Count - 1], "..") != 0)
						{
							//---- if the last isn't ".." just delete it  ----//
							outTokenList.RemoveAt(outTokenList.Count - 1);
						}
						else if (drive == string.Empty)
						{
							//---- if the last is ".." can't delete it ----//
							//---- we MUST add ".." ----//
							outTokenList.Add(tempPath);
						}
					}
					else if (drive == string.Empty)
					{
						//---- if token list is empty and we needn't add the drive info, 
						//		this is the first token, just add it.----//
						outTokenList.Add(tempPath);
					}
				}
				else
				{
					//---- Anything isn't on the special cases above will be added into 
					//		the outTokenList ----//
					outTokenList.Add(tempPath);
				}
			}

			//---- We get the folder with outTokenList ----//
			outputPath = drive;

			// Path.Combine rebuilds the path with the platform separator, so '/' in the input
			// comes out as '\'.
			for (int i = 0; i < outTokenList.Count; i++)
			{
				tempPath = outTokenList[i];
				outputPath = Path.Combine(outputPath, tempPath);
			}

			//---- this will handle the case if path = "blah" and outputpath = ""  then we
			//		get  output path "."   ----//
			if ((path.Length > 0) && (outputPath.Length == 0))
			{
				outputPath = ".";
			}

			return outputPath;
        }

        /// <summary>
        /// Returns the long path name equivalent of the given short path name.
        /// </summary>
        /// <param name="path">short path name</param>
        /// <returns>long path name</returns>
        public static string GetLongPathName(string path)
        {
            // The shared per-thread buffer is used as the output buffer for the native call. Its
            // capacity must be at least what is passed as the buffer length.
            StringBuilder buff = GetBuffer();
            buff.Length = 0;

            if (buff.Capacity < 255)
            {
                buff.Capacity = 255;
            }

            // The native return value is ignored. On failure, or when the result needs more than
            // 255 characters, the returned string may be empty or incomplete.
            Kernel32.GetLongPathName(path, buff, buff.Capacity);

            return buff.ToString();
        }

        /// <summary>
        /// Returns the short path name equivalent of the given long path name
        /// </summary>
        /// <param name="path">long path name</param>
        /// <returns>short path name</returns>
        public static string GetShortPathName(string path)
        {
            StringBuilder buff = GetBuffer();
            buff.Length = 0;

            if (buff.Capacity < 255) 
            {
                buff.Capacity = 255;
            }

            Kernel32.GetShortPathName(path, buff, buff.Capacity);

            return buff.ToString();
        }

        /// <summary>
        /// Returns whether or not the given path represents a directory.
        /// </summary>
        /// <param name="path">path to check</param>
        /// <returns>true if path is a directory; false otherwise</returns>
        public static bool IsDirectory(string path)
        {
			// GetFileAttributes failures follow LongPathIO's behaviour, and this method applies no
			// existence check of its own.
			return (LongPathIO.GetFileAttributes(path) & FileAttributes.Directory) == FileAttributes.Directory;
        }

        /// <summary>
        /// Returns whether or not the given path is set to read-only or not.
        /// </summary>
        /// <param name="path">path to check</param>
        /// <returns>true if path is set to read-only; false otherwise</returns>
        public static bool IsReadOnly(string path)
        {
			return (LongPathIO.GetFileAttributes(path) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly;
		}

        /// <summary>
        /// Sets the read-only flag for the given path.
        /// </summary>
        /// <param name="path">file whose read-only flag should be set</param>
        public static void SetReadOnly(string path)
        {
            FileAttributes attributes = LongPathIO.GetFileAttributes(path);
            if ((attributes & FileAttributes.ReadOnly) != FileAttributes.ReadOnly)
            {
                attributes |= FileAttributes.ReadOnly;
                LongPathIO.SetFileAttributes(path, attributes); 
            }
        }

        /// <summary>
        /// Clears the read-only flag for the given path.
        /// </summary>
        /// <param name="path">file whose read-only flag should be cleared</param>
        public static void UnsetReadOnly(string path)
        {
            // A missing target is not an error here. CopyFile calls this before the target exists.
            if (SyveTia.Common.LongPathIO.FileExists(path))
            {
                FileAttributes attributes = LongPathIO.GetFileAttributes(path);
                if ((attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                {
                    // Subtracting the flag is correct only because the check above proves the bit
                    // is set.
                    attributes -= FileAttributes.ReadOnly;
                    LongPathIO.SetFileAttributes(path, attributes);
                }
            }
        }

        /// <summary>
        /// Gets a simple string-based checksum for the given file that is fairly quick to
        /// compute instead of reading in the entire file.
        /// </summary>
        /// <param name="path">path to file to get checksum for</param>
        /// <returns>string-based checksum for the given file</returns>
        public static string GetChecksum(string path)
        {
            string result = string.Empty;

            // If the path is empty, just return an empty checksum string
            if (path.Length > 0)
            {
                FileInfo fi = new FileInfo(path);
                if (fi.Exists)
                {
                    result = string.Format("{0}:{1}", fi.LastWriteTimeUtc.Ticks, fi.Length);
                }
            }

            return result;
        }

        /// <summary>
        /// Compares the given check sum to the check sum of the given file to see if the given
        /// file is up-to-date or not.
        /// </summary>
        /// <param name="path">path to file to do the check</param>
        /// <param name="checksum">checksum to validate against; if empty string, then returns false</param>
        /// <returns>true if the file is up-to-date; false otherwise</returns>
        public static bool ChecksumUpToDate(string path, string checksum)
        {
            bool result = false;

            string pathChecksum = GetChecksum(path);
            // A missing file gives an empty checksum, which never counts as up to date even when
            // the stored checksum is also empty.
            if ((pathChecksum.Length > 0) && pathChecksum.Equals(checksum))
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Copies the source directory to the destination directory. If recurse is true, any subdirectories
        /// found also get copied over.
        /// </summary>
        /// <param name="sourcePath">path to source directory to copy from</param>
        /// <param name="destinationPath">path to destination directory to copy to</param>
        /// <param name="recurse">whether or not to copy subdirectories as well</param>
        public static void CopyDirectory(string sourcePath, string destinationPath, bool recurse)
        {
            // A missing source throws. A missing destination is created, together with any missing
            // parents, before any file is copied.
            if (!SyveTia.Common.LongPathIO.DirectoryExists(sourcePath))
            {
                throw new DirectoryNotFoundException(sourcePath);
            }

            if (!SyveTia.Common.LongPathIO.DirectoryExists(destinationPath))
            {
                LongPathIO.CreateDirectory(destinationPath);
            }

            string[] fileNames = SyveTia.Common.LongPathIO.GetFiles(sourcePath);
            foreach (string filePath in fileNames)
            {
                string destinationFilePath = Path.Combine(destinationPath, Path.GetFileName(filePath));

                // Overwrite the file if it exists
                LongPathIO.CopyFile(filePath, destinationFilePath, true);
            }

            if (recurse)
            {
                string[] dirNames = LongPathIO.GetDirectories(sourcePath);
                foreach (string directoryPath in dirNames)
                {
                    string destinationSubdirectoryPath = Path.Combine(destinationPath, Path.GetFileName(directoryPath));

                    // Recursion follows directory links as well.
                    CopyDirectory(directoryPath, destinationSubdirectoryPath, recurse);
                }
            }
        }

        /// <summary>
        /// Computes the size of the given directory (including all files and subdirs in it).
        /// </summary>
        /// <param name="path">path of directory to compute size for</param>
        /// <returns>size of the directory</returns>
        public static long DirectorySize(string path)
        {
            long dirSize = 0;
            // Uses DirectoryInfo directly rather than LongPathIO, so it is subject to the
            // framework's normal path limits. Any access error stops the whole total.
            DirectoryInfo directoryInfo = new DirectoryInfo(path);

            // Add in all of the files in the current directory
            FileInfo[] fileInfoList = directoryInfo.GetFiles();
            foreach (FileInfo fileInfo in fileInfoList)
            {
                dirSize += fileInfo.Length;
            }

            // Add in the contents of all subdirectories
            DirectoryInfo[] directoryInfoList = directoryInfo.GetDirectories();
            foreach (DirectoryInfo subdirectoryInfo in directoryInfoList)
            {
                string subdirectoryPath = Path.Combine(path, subdirectoryInfo.Name);
                dirSize += DirectorySize(subdirectoryPath);
            }

            return dirSize;
        }

        /// <summary>
        /// Deletes the specified file, if it exists.
        /// The exceptions to this are:
        ///		ReadOnly files - If they are not to be deleted, nothing is done.
        ///		Open files - We'll fail silently on deletion because it
        ///		the most convenient.  Alternatively, this could throw an exception.
        /// </summary>
        /// <param name="filePath"></param>
		/// <param name="deleteReadOnlyFiles"></param>
		/// <param name="propagateExceptions">Errors are silently handled at the lowest level.
		///		Choose to propagate them un-handled to the caller.</param>
		public static void DeleteFile(string filePath, bool deleteReadOnlyFiles, bool propagateExceptions)
		{
			// Without retries, a file held open fails on the first attempt.
			DeleteFile(filePath, deleteReadOnlyFiles, propagateExceptions, false);
		}

		/// <summary>
		/// Deletes the specified file, if it exists.
		/// The exceptions to this are:
		///		ReadOnly files - If they are not to be deleted, nothing is done.
		///		Open files - We'll fail silently on deletion because it
		///		the most convenient.  Alternatively, this could throw an exception.
		/// </summary>
		/// <param name="filePath"></param>
		/// <param name="deleteReadOnlyFiles"></param>
		/// <param name="propagateExceptions">Errors are silently handled at the lowest level.
		///		Choose to propagate them un-handled to the caller.</param>
		/// <param name="retryWhileHeldOpen"></param>
		public static void DeleteFile(string filePath, bool deleteReadOnlyFiles, bool propagateExceptions,
			bool retryWhileHeldOpen)
		{
			try
			{
				// A missing file is a no-op. FullName is passed so retry messages show the
				// absolute path.
				if (LongPathIO.FileExists(filePath))
				{
					FileInfo fileInfo = new FileInfo(filePath);
					// With retries on, a held-open failure is retried only when it propagates out
					// of the inner delete. With propagateExceptions false, the inner DeleteFile
					// swallows the error, so nothing is retried.
					RunDeleteStep(fileInfo.FullName, retryWhileHeldOpen,
						() => { DeleteFile(fileInfo, deleteReadOnlyFiles, propagateExceptions); });
				}
			}
			catch
			{
				// If exceptions are not propagated, just do our best.
				if (propagateExceptions)
				{
					throw;
				}
			}
		}

		public static void DeleteFile(FileInfo fileInfo, bool deleteReadOnlyFiles, bool propagateExceptions)
		{
			try
			{
				// Unset read-only
				if (deleteReadOnlyFiles &&
					(fileInfo.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
				{
					// Subtracting the flag is valid only because the bit was just checked to be
					// set.
					fileInfo.Attributes -= FileAttributes.ReadOnly;
				}

				// If it's not read-only, delete it no matter what
				if ((fileInfo.Attributes & FileAttributes.ReadOnly) != FileAttributes.ReadOnly)
				{
					fileInfo.Delete();
				}
			}
			catch
			{
				// If exceptions are not propagated, just do our best.
				if (propagateExceptions)
				{
					throw;
				}
			}
		}

		/// <summary>
		/// Determines whether the exception indicates that the file or directory is temporarily held open by a
		/// third party such as Subversion, Microsoft Defender, an indexer, or a shell handle.
		/// </summary>
		/// <param name="exception">The exception to inspect.</param>
		/// <returns><c>true</c> if the operation could succeed after a short delay, otherwise <c>false</c>.</returns>
		public static bool IsHeldOpenError(Exception exception)
		{
			bool isHeldOpenError = false;

			// Every UnauthorizedAccessException is treated as retryable, even a permanent
			// access-denied. Callers therefore wait the full retry budget before such a failure
			// surfaces.
			if (exception is UnauthorizedAccessException)
			{
				isHeldOpenError = true;
			}
			else if (exception is IOException &&
				!(exception is FileNotFoundException) &&
				!(exception is DirectoryNotFoundException) &&
				!(exception is PathTooLongException) &&
				!(exception is DriveNotFoundException))
			{
				// The low 16 bits of an HRESULT built from a Win32 error hold that error code. For
				// example, a sharing violation, 0x80070020, gives 32.
				switch (exception.HResult & 65535)
				{
					case ERROR_ACCESS_DENIED:
					case ERROR_SHARING_VIOLATION:
					case ERROR_LOCK_VIOLATION:
					case ERROR_FILE_EXISTS:
					case ERROR_DIR_NOT_EMPTY:
					case ERROR_ALREADY_EXISTS:
					case ERROR_DELETE_PENDING:
						isHeldOpenError = true;
						break;
				}
			}

			return isHeldOpenError;
		}

		/// <summary>
		/// Performs an operation and retries when another process temporarily holds the path open.
		/// </summary>
		/// <param name="path">The path that the operation touches.</param>
		/// <param name="operation">The operation that may fail while the path is held open.</param>
		public static void RetryWhileHeldOpen(string path, Action operation)
		{
			RetryWhileHeldOpen(
				path,
				HeldOpenRetryCount,
				HeldOpenRetryDelayMilliseconds,
				operation);
		}

		/// <summary>
		/// Performs an operation and retries when another process temporarily holds the path open.
		/// </summary>
		/// <param name="path">The path that the operation touches.</param>
		/// <param name="maxTries">The maximum number of attempts.</param>
		/// <param name="retryDelayMilliseconds">The delay in milliseconds between attempts.</param>
		/// <param name="operation">The operation that may fail while the path is held open.</param>
		public static void RetryWhileHeldOpen(string path, int maxTries, int retryDelayMilliseconds,
			Action operation)
		{
			RetryWhileHeldOpen(
				maxTries,
				retryDelayMilliseconds,
				operation,
				(exception, attempt) =>
				{
					// Each retry logs a warning for the user with the attempt number and the
					// limit.
					Log.User.Warn(
						Resources.Messages.FileHeldOpenRetryFormat(
							path,
							exception.Message,
							attempt,
							maxTries));
				},
				(exception, attempts) =>
				{
					// The final error wraps the last held-open exception, so its details stay
					// available as InnerException.
					return new IOException(
						Resources.Messages.FileHeldOpenFailedFormat(path, attempts),
						exception);
				});
		}

		/// <summary>
		/// Performs an operation and retries when another process temporarily holds the operation's paths open.
		/// </summary>
		/// <param name="maxTries">The maximum number of attempts.</param>
		/// <param name="retryDelayMilliseconds">The delay in milliseconds between attempts.</param>
		/// <param name="operation">The operation that may fail while paths are held open.</param>
		/// <param name="retrying">A callback to invoke before waiting for a retry.</param>
		/// <param name="failed">A callback that creates the exception thrown after the last retry.</param>
		public static void RetryWhileHeldOpen(int maxTries, int retryDelayMilliseconds, Action operation,
			Action<Exception, int> retrying, Func<Exception, int, Exception> failed)
		{
			// attempt counts from 1. maxTries of 1 or less means a single attempt with no retry.
			int attempt = 1;
			while (true)
			{
				try
				{
					operation();
					return;
				}
				catch (Exception exception)
				{
					// Other errors are rethrown at once with their original stack. Only held-open
					// errors are retried.
					if (!IsHeldOpenError(exception))
					{
						throw;
					}

					if (attempt >= maxTries)
					{
						// failed decides what the caller sees after the last attempt.
						// RunDeleteStep returns the original exception from it.
						throw failed(exception, attempt);
					}

					if (retrying != null)
					{
						retrying(exception, attempt);
					}

					// The thread is blocked while it waits. On a UI thread this freezes the window
					// for up to the delay times (maxTries - 1).
					Thread.Sleep(retryDelayMilliseconds);
					++attempt;
				}
			}
		}

		/// <summary>
		/// Replaces the destination file with the source file, retrying while another process temporarily holds
		/// the destination open.
		/// </summary>
		/// <param name="sourceFilePath">The source file path.</param>
		/// <param name="destinationFilePath">The destination file path.</param>
		public static void ReplaceFile(string sourceFilePath, string destinationFilePath)
		{
			ReplaceFile(
				sourceFilePath,
				destinationFilePath,
				HeldOpenRetryCount,
				HeldOpenRetryDelayMilliseconds);
		}

		/// <summary>
		/// Replaces the destination file with the source file, retrying while another process temporarily holds
		/// the destination open.
		/// </summary>
		/// <param name="sourceFilePath">The source file path.</param>
		/// <param name="destinationFilePath">The destination file path.</param>
		/// <param name="maxTries">The maximum number of attempts.</param>
		/// <param name="retryDelayMilliseconds">The delay in milliseconds between attempts.</param>
		public static void ReplaceFile(string sourceFilePath, string destinationFilePath, int maxTries,
			int retryDelayMilliseconds)
		{
			// The unique aside name is chosen once, outside the retry, so a retry after the first
			// move reuses it instead of parking a second copy.
			string asidePath = string.Format("{0}~{1:N}~", destinationFilePath, Guid.NewGuid());
			RetryWhileHeldOpen(
				destinationFilePath,
				maxTries,
				retryDelayMilliseconds,
				() =>
				{
					// Both moves are inside the retry operation. If a third party grabs the destination in the short
					// window between moving it aside and moving the source into place, retrying still succeeds and
					// the previous destination is already parked beside it.
					if (LongPathIO.FileExists(destinationFilePath))
					{
						// The destination is moved aside rather than deleted, because an open file
						// can often be renamed when it cannot be deleted. On a retry after this
						// move, the destination no longer exists and the move is skipped.
						LongPathIO.MoveFile(destinationFilePath, asidePath);
					}
					LongPathIO.MoveFile(sourceFilePath, destinationFilePath);
				});
			// The old file is removed with best-effort semantics, read-only included and errors
			// swallowed, so a parked file can be left behind if it is still locked.
			DeleteFile(asidePath, true, false);
		}

		/// <summary>
		/// Deletes the given directory and its contents. If <paramref name="deleteReadOnlyFiles"/> is
		/// <code>true</code>, then the directory and its contents are unset from being read-only first.
		/// If <paramref name="deleteReadOnlyFiles"/> is <code>false</code>, then only non-read-only
		/// files are deleted, along with any empty directories left over.
		/// </summary>
		/// <param name="directoryPath"></param>
		/// <param name="deleteReadOnlyFiles"></param>
		/// <param name="propagateExceptions"></param>
		public static void DeleteDirectory(string directoryPath, bool deleteReadOnlyFiles,
			bool propagateExceptions)
		{
			DeleteDirectory(directoryPath, deleteReadOnlyFiles, propagateExceptions, false);
		}

		/// <summary>
		/// Deletes the given directory and its contents. If <paramref name="deleteReadOnlyFiles"/> is
		/// <code>true</code>, then the directory and its contents are unset from being read-only first.
		/// If <paramref name="deleteReadOnlyFiles"/> is <code>false</code>, then only non-read-only
		/// files are deleted, along with any empty directories left over.
		/// </summary>
		/// <param name="directoryPath"></param>
		/// <param name="deleteReadOnlyFiles"></param>
		/// <param name="propagateExceptions"></param>
		/// <param name="retryWhileHeldOpen"></param>
		public static void DeleteDirectory(string directoryPath, bool deleteReadOnlyFiles,
			bool propagateExceptions, bool retryWhileHeldOpen)
		{
			try
			{
				// A missing directory is a no-op, not an error.
				if (SyveTia.Common.LongPathIO.DirectoryExists(directoryPath))
				{
					DeleteDirectory(new DirectoryInfo(directoryPath), deleteReadOnlyFiles,
						propagateExceptions, retryWhileHeldOpen);
				}
			}
			catch
			{
				// If exceptions are not propagated, just do our best.
				if (propagateExceptions)
				{
					throw;
				}
			}
		}

		private static bool IsDirectoryLink(DirectoryInfo directoryInfo)
		{
			// Starts as true so that any failure while probing treats the entry as a link. The
			// caller then removes only the entry itself and never descends into a target it could
			// not inspect.
			bool result = true;

			try
			{
				if ((directoryInfo.Attributes & FileAttributes.ReparsePoint) != FileAttributes.ReparsePoint)
				{
					result = false;
				}
				else
				{
					File.WIN32_FIND_DATAW findData;
					// The trailing separator is trimmed because FindFirstFileW on "dir\" lists the
					// contents rather than returning the entry itself.
					IntPtr findHandle = Kernel32.FindFirstFileW(
						SyveTia.Common.LongPathIO.AddPrefixIfNeeded(directoryInfo.FullName.TrimEnd(Path.DirectorySeparatorChar,
							Path.AltDirectorySeparatorChar)), out findData);
					if (findHandle != Kernel32.INVALID_HANDLE_VALUE)
					{
						Kernel32.FindClose(findHandle);

						// IsReparseTagNameSurrogate bit is set if the file or directory is associated with a 
						// reparse point, and, when combined with the ReparseTag field, can identify 
						// the exact type of link in a "Point Reparse" structure. 
						// NOTE: Defining 'IsReparseTagNameSurrogate(tag)' as
						// ((tag) & 0x20000000)
						// http://msdn.microsoft.com/library/default.asp?url=/library/en-us/fileio/fs/%5Flink%5Fdata%5Fbuffer%5Fsymboliclinkreparsebuffer.asp 
						// and
						// http://msdn.microsoft.com/library/default.asp?url=/library/en-us/fileio/fs/%5Flink%5Fdata%5Fbuffer%5Ftag.asp
						result = (findData.dwReserved0 & 0x20000000) != 0;
					}
				}
			}
			catch
			{
			}

			return result;
		}

		/// <summary>
		/// Works as IsDirectoryLink(DirectoryInfo directoryInfo), but also treats the path as a directory link
		/// if the DirectoryInfo cannot be created.
		/// </summary>
		public static bool IsDirectoryLink(string directoryPath)
		{
			// Defaults to true for the same reason as the DirectoryInfo overload. A path that
			// cannot even be wrapped is treated as a link.
			bool result = true;

			try
			{
				result = IsDirectoryLink(new DirectoryInfo(directoryPath));
			}
			catch
			{
			}

			return result;
		}

		public static void DeleteDirectory(DirectoryInfo directoryInfo, bool deleteReadOnlyFiles,
			bool propagateExceptions)
		{
			DeleteDirectory(directoryInfo, deleteReadOnlyFiles, propagateExceptions, false);
		}
		
		private static void DeleteDirectory(DirectoryInfo directoryInfo, bool deleteReadOnlyFiles,
			bool propagateExceptions, bool retryWhileHeldOpen)
		{
			// A link is removed as an entry only, so the contents of its target are never deleted.
			if (IsDirectoryLink(directoryInfo))
			{
				RunDeleteStep(directoryInfo.FullName, retryWhileHeldOpen,
					() => { RemoveDirectoryEntry(directoryInfo, deleteReadOnlyFiles, propagateExceptions); });
			}
			else
			{
				// Contents go first because the directory entry can only be removed once it is
				// empty. Each file or subdirectory that is left makes the final removal fail.
				DeleteDirectoryContents(directoryInfo, deleteReadOnlyFiles, propagateExceptions, retryWhileHeldOpen);
				RunDeleteStep(directoryInfo.FullName, retryWhileHeldOpen,
					() => { RemoveDirectoryEntry(directoryInfo, deleteReadOnlyFiles, propagateExceptions); });
			}
		}

		/// <summary>
		/// Deletes the contents of a directory without deleting the directory itself.
		/// </summary>
		/// <param name="directoryPath">The directory whose contents are to be deleted.</param>
		/// <param name="deleteReadOnlyFiles">Whether or not to delete read-only files.</param>
		/// <param name="propagateExceptions">Whether to propagate any exceptions to the caller.</param>
		/// <param name="retryWhileHeldOpen">Whether temporary sharing violations may be retried.</param>
		public static void DeleteDirectoryContents(string directoryPath, bool deleteReadOnlyFiles,
			bool propagateExceptions, bool retryWhileHeldOpen)
		{
			try
			{
				if (SyveTia.Common.LongPathIO.DirectoryExists(directoryPath))
				{
					DeleteDirectoryContents(new DirectoryInfo(directoryPath), deleteReadOnlyFiles,
						propagateExceptions, retryWhileHeldOpen);
				}
			}
			catch
			{
				// If exceptions are not propagated, just do our best.
				if (propagateExceptions)
				{
					throw;
				}
			}
		}

		private static void DeleteDirectoryContents(DirectoryInfo directoryInfo, bool deleteReadOnlyFiles,
			bool propagateExceptions, bool retryWhileHeldOpen)
		{
			// The outer catch covers enumeration failures. The inner catch covers each entry, so
			// with propagateExceptions false one bad file does not stop the others.
			try
			{
				// Delete files in directory.
				foreach (FileInfo fileInfo in directoryInfo.GetFiles())
				{
					try
					{
						RunDeleteStep(fileInfo.FullName, retryWhileHeldOpen,
							() => { DeleteFile(fileInfo, deleteReadOnlyFiles, propagateExceptions); });
					}
					catch
					{
						if (propagateExceptions)
						{
							throw;
						}
					}
				}
			}
			catch
			{
				if (propagateExceptions)
				{
					throw;
				}
			}

			try
			{
				// Recurse into subdirs.
				foreach (DirectoryInfo subDirectoryInfo in directoryInfo.GetDirectories())
				{
					try
					{
						DeleteDirectory(subDirectoryInfo, deleteReadOnlyFiles, propagateExceptions,
							retryWhileHeldOpen);
					}
					catch
					{
						if (propagateExceptions)
						{
							throw;
						}
					}
				}
			}
			catch
			{
				if (propagateExceptions)
				{
					throw;
				}
			}
		}

		/// <summary>
		/// Without retries, the step's own exception reaches the caller unchanged. With retries,
		/// any final failure is wrapped in an IOException that names the path.
		/// </summary>
		private static void RunDeleteStep(string path, bool retryWhileHeldOpen, Action step)
		{
			if (!retryWhileHeldOpen)
			{
				step();
				return;
			}

			try
			{
				RetryWhileHeldOpen(
					HeldOpenRetryCount,
					HeldOpenRetryDelayMilliseconds,
					step,
					null,
					(exception, attempts) => exception);
			}
			catch (Exception exception)
			{
				throw new IOException(
					Resources.Messages.CannotDeleteFormat(path, exception.Message),
					exception);
			}
		}

		/// <summary>
		/// Determines whether the given directory and all of its content can be deleted.
		/// </summary>
		/// <param name="directoryPath">The directory whose contents are to be deleted.</param>
		/// <param name="deleteReadOnlyFiles">Whether or not to delete read-only files.</param>
		public static void CheckDirectoryContentsCanBeDeleted(string directoryPath, bool deleteReadOnlyFiles)
		{
			CheckDirectoryContentsCanBeDeleted(new DirectoryInfo(directoryPath), deleteReadOnlyFiles);
		}

		/// <summary>
		/// Links are checked only as entries and never traversed, which matches how DeleteDirectory
		/// removes them.
		/// </summary>
		private static void CheckDirectoryCanBeDeleted(DirectoryInfo directoryInfo, bool deleteReadOnlyFiles)
		{
			if (!IsDirectoryLink(directoryInfo))
			{
				CheckDirectoryContentsCanBeDeleted(directoryInfo, deleteReadOnlyFiles);
			}

			// The directory itself is checked after its contents, the same order as deletion.
			CheckCanBeDeleted(directoryInfo, deleteReadOnlyFiles);
		}

		private static void CheckDirectoryContentsCanBeDeleted(DirectoryInfo directoryInfo, bool deleteReadOnlyFiles)
		{
			// Check whether to delete read only files of the folder
			foreach (FileInfo fileInfo in directoryInfo.GetFiles())
			{
				CheckCanBeDeleted(fileInfo, deleteReadOnlyFiles);
			}

			// Check whether to delete read only files of any subfolder
			foreach (DirectoryInfo subDirectoryInfo in directoryInfo.GetDirectories())
			{
				CheckDirectoryCanBeDeleted(subDirectoryInfo, deleteReadOnlyFiles);
			}
		}

		private static void CheckCanBeDeleted(FileSystemInfo entry, bool deleteReadOnlyFiles)
		{
			// Always retried, so a path held open only briefly does not fail the check, while a
			// persistent problem fails after the retry budget.
			RunDeleteStep(entry.FullName, true, () =>
			{
				// checks read only and filesystem permissions, by opening the entry for deletion
			if (!deleteReadOnlyFiles && ((entry.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly))
			{
				throw new IOException(SyveTia.Common.Resources.Messages.ReadOnlyFileOrFolder);
			}

			// There is no Win32 handle to open off Windows; the read-only check above is all.
			if (!Platform.IsWindows)
			{
				return;
			}

			// Do a quick check of whether we have appropriate filesystem permissions
			using (SafeFileHandle fileHandle = Kernel32.CreateFileW(
				SyveTia.Common.LongPathIO.AddPrefixIfNeeded(entry.FullName.TrimEnd(Path.DirectorySeparatorChar,
					Path.AltDirectorySeparatorChar)), 0x00010000u /* DELETE */,
				0x00000007u /* FILE_SHARE_READ | FILE_SHARE_WRITE | FILE_SHARE_DELETE */, IntPtr.Zero,
				3u /* OPEN_EXISTING */,
				0x02200000u /* FILE_FLAG_BACKUP_SEMANTICS | FILE_FLAG_OPEN_REPARSE_POINT */,
				IntPtr.Zero))
			{
				if (fileHandle.IsInvalid)
				{
					int win32ErrorCode = Marshal.GetLastWin32Error();
					// An entry that vanished since enumeration has nothing left to delete, so it
					// passes.
					if (win32ErrorCode == ERROR_FILE_NOT_FOUND ||
						win32ErrorCode == ERROR_PATH_NOT_FOUND)
					{
						// deleted externally, scanning will update the file table in due time
						return;
					}

					// Built from the Win32 code, so IsHeldOpenError can read the code back from
					// the low 16 bits and decide on a retry. For example, a sharing violation is
					// thrown as 0x80070020.
					throw new IOException(new Win32Exception(win32ErrorCode).Message,
						unchecked((int)0x80070000 | win32ErrorCode));
				}
			} // using (fileHandle)
			});
		} // CheckCanBeDeleted(), inner
		
		private static void RemoveDirectoryEntry(DirectoryInfo directoryInfo, bool deleteReadOnlyFiles,
			bool propagateExceptions)
		{
			bool unsetReadOnly = false;
			try
			{
				// Unset read-only
				if (deleteReadOnlyFiles)
				{
					// Refresh is called because FileSystemInfo caches its attributes, which may be
					// stale after the contents were deleted.
					directoryInfo.Refresh();
					if ((directoryInfo.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
					{
						try
						{
							directoryInfo.Attributes -= FileAttributes.ReadOnly;
							unsetReadOnly = true;
						}
						catch
						{
							// If exceptions are not propagated, just do our best. If we can't unset the
							// read-only flag, then we can just try the delete below in case it happens to work.
						}
					}
				}

				// Delete it no matter what
				directoryInfo.Delete();
			}
			catch
			{
				// We couldn't restore the read only state as we failed to delete the folder
				if (unsetReadOnly)
				{
					try
					{
						SetReadOnly(directoryInfo.FullName);
					}
					catch
					{
					}
				}

				// If exceptions are not propagated, just do our best.
				if (propagateExceptions)
				{
					throw;
				}
			}
		}

		public static void CleanupParentDirectories(string param_directory_path)
		{
			string directory_path = param_directory_path;
			// Climbs from the given directory toward the root, deleting each level while it is
			// empty. It stops at the first non-empty or undeletable level, or on any error, and a
			// level that does not exist is just skipped upward.
			while (!string.IsNullOrEmpty(directory_path))
			{
				if (SyveTia.Common.LongPathIO.DirectoryExists(directory_path))
				{
					try
					{
						if (SyveTia.Common.LongPathIO.GetFileSystemEntries(directory_path).Length == 0)
						{
							try
							{
								SyveTia.Common.LongPathIO.DeleteDirectory(directory_path);
							}
							catch
							{
								directory_path = string.Empty;
							}
						}
						else
						{
							directory_path = string.Empty;
						}
					}
					catch
					{
						directory_path = string.Empty;
					}
				}
				if (!string.IsNullOrEmpty(directory_path))
				{
					try
					{
						// GetDirectoryName returns null at a root, which ends the loop.
						directory_path = Path.GetDirectoryName(directory_path);
					}
					catch
					{
						directory_path = string.Empty;
					}
				}
			}
		}

		public static void CleanupDirectory(string param_directory_path)
		{
			try
			{
				DirectoryInfo directory_info = new DirectoryInfo(param_directory_path);
				// Links are left alone so an empty-looking traversal never removes a link target's
				// folders.
				if (directory_info.Exists && !IsDirectoryLink(directory_info))
				{
					DirectoryInfo[] directories = directory_info.GetDirectories();
					if (directories.Length != 0)
					{
						// Children are cleaned first, so a tree holding only empty folders
						// collapses from the bottom up.
						foreach (DirectoryInfo directory_ptr in directories)
						{
							CleanupDirectory(directory_ptr.FullName);
						}
					}
					// Only the now-empty directory itself is removed. Files anywhere keep their
					// folders.
					if (directory_info.GetFileSystemInfos().Length == 0)
					{
						SyveTia.Common.LongPathIO.DeleteDirectory(param_directory_path);
					}
				}
			}
			catch
			{
			}
		} // CleanupDirectory()
		
		public static void CopyFile(string param_source_file_path, string param_target_file_path,
			bool param_overwrite_readonly_files, bool param_propagate_IO_Exceptions)
		{
			try
			{
				bool can_overwrite = true;
				FileInfo fi = new FileInfo(param_target_file_path);
				// A read-only target is skipped silently unless overwriting read-only files is
				// allowed.
				if (fi.Exists && ((fi.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly))
				{
					can_overwrite = param_overwrite_readonly_files;
				}
				if (can_overwrite)
				{
					// Missing target folders are created first so a copy into a new tree works.
					string target_dir = Path.GetDirectoryName(param_target_file_path);
					if (!SyveTia.Common.LongPathIO.DirectoryExists(target_dir))
					{
						SyveTia.Common.LongPathIO.CreateDirectory(target_dir);
					}
					UnsetReadOnly(param_target_file_path);
					LongPathIO.CopyFile(param_source_file_path, param_target_file_path,
						true); // deliberately true, we just unset readonly above
				}
			}
			catch
			{
				if (param_propagate_IO_Exceptions)
				{
					throw;
				}
			}
		}

		public static bool CopyIfDifferent(string param_source_file_path, string param_target_file_path,
			bool param_overwrite_readonly_files, bool param_propagate_IO_Exceptions)
		{
			bool differ = false;
			if (SyveTia.Common.LongPathIO.FileExists(param_source_file_path))
			{
				// A missing source returns false and copies nothing.
				differ = true;

				// Target exists
				if (SyveTia.Common.LongPathIO.FileExists(param_target_file_path))
				{
					FileInfo fi = new FileInfo(param_target_file_path);

					// Target is read-only
					if ((fi.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
					{
						// A read-only target that may not be overwritten counts as unchanged, so
						// it is neither compared nor copied.
						differ = param_overwrite_readonly_files;
					}

					// Source and target exist, so we can compare the files
					if (differ)
					{
						// Contents are compared by hash, not by timestamp, so a copy happens only
						// when the bytes differ.
						differ = !FilesEqual(param_source_file_path, param_target_file_path);
					}
				}
			}

			if (differ)
			{
				CopyFile(param_source_file_path, param_target_file_path, param_overwrite_readonly_files,
					param_propagate_IO_Exceptions);
			}

			// Returns true when a copy was attempted. With errors not propagated, the copy may
			// still have failed.
			return differ;
		}

		public static string Checksum(string path)
		{
			StringBuilder sb = GetBuffer();
			sb.Length = 0;

			byte[] hash;
			// FileShare.ReadWrite lets the hash be read while another process has the file open
			// for writing.
			using (Stream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)) {
				// Calculate the Checksum or Hash.
				SHA1CryptoServiceProvider sha1 = new SHA1CryptoServiceProvider();
				hash = sha1.ComputeHash(stream);
				stream.Close();
			}

			// Convert hash array to a string
			foreach (byte element in hash)
			{
				// Each byte becomes two uppercase hex digits, so a SHA-1 hash always gives 40
				// characters.
				sb.Append(element.ToString("X2"));
			}

			return sb.ToString();
		}

		public static bool FilesEqual(string path1, string path2)
		{
			if (SyveTia.Common.LongPathIO.FileExists(path1) == false)
			{
				throw new FileNotFoundException(SyveTia.Common.Resources.Strings.FileNotFoundFormat(path1));
			}

			if (SyveTia.Common.LongPathIO.FileExists(path2) == false)
			{
				throw new FileNotFoundException(SyveTia.Common.Resources.Strings.FileNotFoundFormat(path2));
			}

			string sum1 = Checksum(path1);
			string sum2 = Checksum(path2);

			// Equal hashes are taken as equal contents. There is no byte-by-byte check, and no
			// size check is made before hashing.
			return string.CompareOrdinal(sum1, sum2) == 0;
		}

        /// <summary>
        /// Scans the given directory and grabs all of the file and subdirectory entries in it,
        /// keyed by name using a case-insensitive comparison.
        /// </summary>
        /// <param name="directoryPath">path of directory to scan</param>
        /// <returns>file and subdirectory entries</returns>
        public static Dictionary<string, FileSystemInfo> ScanDirectory(string directoryPath)
        {
            // Names are keyed case-insensitively with the current culture's rules, which can
            // differ from the file system's own case rules.
            Dictionary<string, FileSystemInfo> result = new Dictionary<string, FileSystemInfo>(
                System.StringComparer.CurrentCultureIgnoreCase);

            DirectoryInfo directoryInfo = new DirectoryInfo(directoryPath);
            if (directoryInfo.Exists)
            {
                DirectoryInfo[] subdirectoryInfoList = directoryInfo.GetDirectories();
                foreach (DirectoryInfo subdirectoryInfo in subdirectoryInfoList)
                {
                    result.Add(subdirectoryInfo.Name, subdirectoryInfo);
                }

                FileInfo[] fileInfoList = directoryInfo.GetFiles();
                foreach (FileInfo fileInfo in fileInfoList)
                {
                    // A file and a subdirectory whose names match under this comparer make Add
                    // throw ArgumentException.
                    result.Add(fileInfo.Name, fileInfo);
                }
            }

            return result;
        }

        public static string GetBaseName(string path)
        {
			// Splits on both separators. A path ending in a separator gives an empty string rather
			// than the last folder name.
			var words = path.Split('\\', '/');
			return words[words.Length - 1];
		}
    }
}
