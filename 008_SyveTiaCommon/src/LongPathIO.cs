/*
 * Wraps System.IO file and directory calls so that long rooted Windows paths reach them in the
 * \\?\ extended-length form. Each method sends every path argument through AddPrefixIfNeeded and
 * forwards to the matching File or Directory method with its other arguments unchanged, so return
 * values and exceptions come straight from that call. The class keeps no state, and paths are
 * rewritten only on the way in.
 */
using System;
using System.IO;
using System.Security.AccessControl;
using System.Text;

namespace SyveTia.Common
{
	public static class LongPathIO
	{
		public static string AddPrefixIfNeeded(string path)
		{
			// Null becomes an empty string rather than an exception here, so any failure for a
			// null path is raised by the File or Directory call that receives it.
			if (path == null) { return string.Empty; }

			const string LONG_PATH_PREFIX = @"\\?\";
			// Already-prefixed paths are returned untouched so calling this twice never doubles
			// the prefix.
			// The prefix is a Windows form; where '/' is the separator paths are used as given.
			if (path.Length < 248 || path.StartsWith(LONG_PATH_PREFIX) || Path.DirectorySeparatorChar == '/')
			{
				// A 247-character path is returned as given, while a rooted one of 248 characters
				// or more gets the prefix.
				return path;
			}
			// Long relative paths are returned as given, because the prefix is applied only to
			// rooted paths.
			if (!Path.IsPathRooted(path)) { return path; };

			// Example: a long \\server\share\dir becomes \\?\UNC\server\share\dir, with the two
			// leading backslashes dropped because UNC\ stands in their place.
			if (path.StartsWith(@"\\"))
			{
				// UNC share
				return LONG_PATH_PREFIX + @"UNC\" + path.Substring(2);
			}
			// Example: a long C:\data\... path becomes \\?\C:\data\....
			return LONG_PATH_PREFIX + path;
		}


		#region File Methods

		public static void DeleteFile(string path)
		{
			File.Delete(AddPrefixIfNeeded(path));
		}

		public static void CopyFile(string sourceFileName, string destFileName)
		{
			// This overload never overwrites, so an existing destination makes File.Copy throw.
			CopyFile(sourceFileName, destFileName, overwrite: false);
		}

		public static void CopyFile(string sourceFileName, string destFileName, bool overwrite)
		{
			// Source and destination are prefixed independently, so a long path and a short one
			// can be mixed.
			var longSourceFileName = AddPrefixIfNeeded(sourceFileName);
			var longDestFileName = AddPrefixIfNeeded(destFileName);
			File.Copy(longSourceFileName, longDestFileName, overwrite);
		}

		public static void MoveFile(string sourceFileName, string destFileName)
		{
			var longSourceFileName = AddPrefixIfNeeded(sourceFileName);
			var longDestFileName = AddPrefixIfNeeded(destFileName);
			// No overwrite flag is passed, so File.Move fails when the destination already exists.
			File.Move(longSourceFileName, longDestFileName);
		}

		/// <summary>
		/// The caller owns the returned stream and must dispose it to release the file handle.
		/// </summary>
		public static FileStream CreateFile(string path) { return File.Create(AddPrefixIfNeeded(path)); }

		public static FileAttributes GetFileAttributes(string path) { return File.GetAttributes(AddPrefixIfNeeded(path)); }

		public static void SetFileAttributes(string path, FileAttributes attributes) { File.SetAttributes(AddPrefixIfNeeded(path), attributes); }

		/// <summary>
		/// Like File.Exists and Directory.Exists, this returns false rather than throwing for empty
		/// or inaccessible paths.
		/// </summary>
		public static bool FileExists(string path) { return File.Exists(AddPrefixIfNeeded(path));}

		public static DateTime GetLastWriteTime(string path) { return File.GetLastWriteTime(AddPrefixIfNeeded(path)); }

		public static DateTime GetLastWriteTimeUtc(string path) { return File.GetLastWriteTimeUtc(AddPrefixIfNeeded(path)); }

		public static DateTime GetCreationTime(string path) { return File.GetCreationTime(AddPrefixIfNeeded(path)); }

		public static DateTime GetCreationTimeUtc(string path) { return File.GetCreationTimeUtc(AddPrefixIfNeeded(path)); }



		#endregion

		#region Directory Methods

		/// <summary>
		/// Directory.CreateDirectory also creates missing parents and does not fail when the
		/// directory already exists.
		/// </summary>
		public static void CreateDirectory(string path) { Directory.CreateDirectory(AddPrefixIfNeeded(path)); }

		/// <summary>
		/// Without the recursive flag Directory.Delete fails on a non-empty directory.
		/// </summary>
		public static void DeleteDirectory(string path) { Directory.Delete(AddPrefixIfNeeded(path)); }

		public static void DeleteDirectory(string path, bool recursive)
		{
			Directory.Delete(AddPrefixIfNeeded(path), recursive);
		}

		public static void MoveDirectory(string sourceDirName, string destDirName)
		{
			var longSourceDirName = AddPrefixIfNeeded(sourceDirName);
			var longDestDirName = AddPrefixIfNeeded(destDirName);
			// Both names are prefixed separately before Directory.Move, as in MoveFile.
			Directory.Move(longSourceDirName, longDestDirName);
		}

		public static bool DirectoryExists(string path) { return Directory.Exists(AddPrefixIfNeeded(path));}

		#endregion

		/// <summary>
		/// These text helpers use the default encoding of File.CreateText, AppendText and OpenText;
		/// only ReadAllText and WriteAllText have overloads that take an Encoding.
		/// </summary>
		public static StreamWriter CreateTextFile(string path) { return File.CreateText(AddPrefixIfNeeded(path)); }
		public static StreamWriter AppendText(string path) { return File.AppendText(AddPrefixIfNeeded(path)); }

		public static StreamReader OpenText(string path) { return File.OpenText(AddPrefixIfNeeded(path)); }

		public static FileStream OpenRead(string path) { return File.OpenRead(AddPrefixIfNeeded(path)); }

		/// <summary>
		/// Each OpenFile overload mirrors a File.Open overload, and the path is the only argument
		/// altered.
		/// </summary>
		public static FileStream OpenFile(string path, FileMode mode) { return File.Open(AddPrefixIfNeeded(path), mode); }

		public static FileStream OpenFile(string path, FileMode mode, FileAccess access)
		{
			return File.Open(AddPrefixIfNeeded(path), mode, access);
		}

		public static FileStream OpenFile(string path, FileMode mode, FileAccess access, FileShare share)
		{
			return File.Open(AddPrefixIfNeeded(path), mode, access, share);
		}

		public static string ReadAllText(string path) { return File.ReadAllText(AddPrefixIfNeeded(path)); }
		
		public static string ReadAllText(string path, Encoding encoding) { return File.ReadAllText(AddPrefixIfNeeded(path), encoding); }

		public static void WriteAllText(string path, string contents) { File.WriteAllText(AddPrefixIfNeeded(path), contents); }

		public static void WriteAllText(string path, string contents, Encoding encoding)
		{
			File.WriteAllText(AddPrefixIfNeeded(path), contents, encoding);
		}

		/// <summary>
		/// Returned entries are built from the path passed to Directory, so results for a long
		/// input may carry the \\?\ prefix, which callers comparing or showing paths must allow
		/// for.
		/// </summary>
		public static string[] GetFiles(string path) { return Directory.GetFiles(AddPrefixIfNeeded(path)); }

		public static string[] GetFiles(string path, string searchPattern)
		{
			return Directory.GetFiles(AddPrefixIfNeeded(path), searchPattern);
		}

		public static string[] GetFiles(string path, string searchPattern, SearchOption searchOption)
		{
			return Directory.GetFiles(AddPrefixIfNeeded(path), searchPattern, searchOption);
		}

		public static string[] GetFileSystemEntries(string path) { return Directory.GetFileSystemEntries(AddPrefixIfNeeded(path)); }

		public static string[] GetFileSystemEntries(string path, string searchPattern)
		{
			return Directory.GetFileSystemEntries(AddPrefixIfNeeded(path), searchPattern);
		}

		public static string[] GetFileSystemEntries(string path, string searchPattern, SearchOption searchOption)
		{
			return Directory.GetFileSystemEntries(AddPrefixIfNeeded(path), searchPattern, searchOption);
		}

		public static string[] GetDirectories(string path) { return Directory.GetDirectories(AddPrefixIfNeeded(path)); }

		public static string[] GetDirectories(string path, string searchPattern)
		{
			return Directory.GetDirectories(AddPrefixIfNeeded(path), searchPattern);
		}

		public static string[] GetDirectories(string path, string searchPattern, SearchOption searchOption)
		{
			return Directory.GetDirectories(AddPrefixIfNeeded(path), searchPattern, searchOption);
		}

		/// <summary>
		/// These wrappers go through Directory, so they read and write directory security as a
		/// DirectorySecurity object.
		/// </summary>
		public static DirectorySecurity GetAccessControl(string path)
		{
			return Directory.GetAccessControl(AddPrefixIfNeeded(path));
		}

		public static DirectorySecurity GetAccessControl(string path, AccessControlSections includeSections)
		{
			return Directory.GetAccessControl(AddPrefixIfNeeded(path), includeSections);
		}

		public static void SetAccessControl(string path, DirectorySecurity directorySecurity)
		{
			Directory.SetAccessControl(AddPrefixIfNeeded(path), directorySecurity);
		}

		/// <summary>
		/// Both timestamp setters call Directory methods and take UTC values, and there are no
		/// local-time setters here.
		/// </summary>
		public static void SetCreationTimeUtc(string path, DateTime creationTimeUtc)
		{
			Directory.SetCreationTimeUtc(AddPrefixIfNeeded(path), creationTimeUtc);
		}

		public static void SetLastWriteTimeUtc(string path, DateTime lastWriteTimeUtc)
		{
			Directory.SetLastWriteTimeUtc(AddPrefixIfNeeded(path), lastWriteTimeUtc);
		}
	}
}
