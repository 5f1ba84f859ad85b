/*
 * Mirrors a source file or directory tree onto a destination, governed by six flags that all
 * default to true. Each outcome is reported through the optional OnNotify callback. Execute
 * dispatches on the kind of source. Directory sync scans both sides, recurses into subdirectories,
 * syncs files by name, and then removes destination items that have no source counterpart. Only
 * IOException is caught and reported; other exceptions reach the caller.
 */
using System.Collections.Generic;
using System.IO;

namespace SyveTia.Common.IO.Path
{
	public class Synchronize
	{
		public enum SynchronizeMessage
		{
			SourceDoesNotExist,
			FileNotSynced, FileUnchanged, FileCopied, FileDeleted, FileCopyFailed, FileDeleteFailed,
			DirectoryNotSynced, DirectoryCreated, DirectoryDeleted, DirectoryCreateFailed, DirectoryDeleteFailed,
		};

		/// <summary>
		/// The path argument is usually the destination. It is the source for SourceDoesNotExist,
		/// for DirectoryNotSynced, and for FileNotSynced raised in SyncExistingFile.
		/// </summary>
		public delegate void OnNotifyHandler (SynchronizeMessage message, string path);

		public Synchronize ()
		{
			mCreateMissingFiles = true;
			mCreateMissingDirectories = true;
			mModifyReadOnlyFiles = true;
			mOverwriteFiles = true;
			mDeleteUnmatchedFiles = true;
			mDeleteUnmatchedDirectories = true;
			mOnNotify = null;
		}

		public bool CreateMissingFiles {
			get {
				return mCreateMissingFiles;
			}
			set {
				mCreateMissingFiles = value;
			}
		}
		public bool CreateMissingDirectories {
			get {
				return mCreateMissingDirectories;
			}
			set {
				mCreateMissingDirectories = value;
			}
		}

		public bool ModifyReadOnlyFiles {
			get {
				return mModifyReadOnlyFiles;
			}
			set {
				mModifyReadOnlyFiles = value;
			}
		}

		public bool OverwriteFiles {
			get {
				return mOverwriteFiles;
			}
			set {
				mOverwriteFiles = value;
			}
		}

		public bool DeleteUnmatchedFiles {
			get {
				return mDeleteUnmatchedFiles;
			}
			set {
				mDeleteUnmatchedFiles = value;
			}
		}

		public bool DeleteUnmatchedDirectories {
			get {
				return mDeleteUnmatchedDirectories;
			}
			set {
				mDeleteUnmatchedDirectories = value;
			}
		}

		public OnNotifyHandler OnNotify {
			get {
				return mOnNotify;
			}
			set {
				mOnNotify = value;
			}
		}

		/// <summary>
		/// Reads the property, so a null handler simply makes the sync silent.
		/// </summary>
		void Notify (SynchronizeMessage message, string path)
		{
			if (OnNotify != null) {
				OnNotify (message, path);
			}
		}

		/// <summary>
		/// The read-only flag is cleared first when ModifyReadOnlyFiles is set. A file that is
		/// still read-only is reported as a failed delete without any attempt. The method returns
		/// true only after an actual delete.
		/// </summary>
		bool DeleteExistingFile (string filePath)
		{
			bool success = false;

			if (mModifyReadOnlyFiles) {
				FileUtil.UnsetReadOnly (filePath);
			}

			if (!FileUtil.IsReadOnly (filePath)) {
				try {
					LongPathIO.DeleteFile (filePath);
					Notify (SynchronizeMessage.FileDeleted, filePath);
					success = true;
				} catch (System.IO.IOException) {
					Notify (SynchronizeMessage.FileDeleteFailed, filePath);
					// eat the exception and return false
				}
			} else {
				Notify (SynchronizeMessage.FileDeleteFailed, filePath);
			}

			return success;
		}

		/// <summary>
		/// Any IOException from the recursive delete is reported as DirectoryDeleteFailed and turns
		/// into a false result.
		/// </summary>
		bool DeleteExistingDirectory (string directoryPath)
		{
			bool success = false;

			try {
				FileUtil.DeleteDirectory (directoryPath, mModifyReadOnlyFiles, true);
				Notify (SynchronizeMessage.DirectoryDeleted, directoryPath);
				success = true;
			} catch (System.IO.IOException) {
				Notify (SynchronizeMessage.DirectoryDeleteFailed, directoryPath);
				// eat the exception and return false
			}

			return success;
		}

		/// <summary>
		/// Copies with overwrite. A read-only destination is overwritten only when
		/// ModifyReadOnlyFiles allows its flag to be cleared; otherwise FileNotSynced is reported.
		/// OverwriteFiles is not checked here, so callers must check it.
		/// </summary>
		bool LogFileCopy (string sourceFilePath, string destinationFilePath)
		{
			bool success = false;
			bool copy = false;

			if (LongPathIO.FileExists (destinationFilePath)) {
				if (FileUtil.IsReadOnly (destinationFilePath)) {
					if (mModifyReadOnlyFiles) {
						FileUtil.UnsetReadOnly (destinationFilePath);
						copy = true;
					}
				} else {
					copy = true;
				}
			} else {
				copy = true;
			}

			if (copy) {
				try {
					LongPathIO.CopyFile (sourceFilePath, destinationFilePath, true);
					Notify (SynchronizeMessage.FileCopied, destinationFilePath);
					success = true;
				} catch (System.IO.IOException) {
					Notify (SynchronizeMessage.FileCopyFailed, destinationFilePath);
				}
			} else {
				Notify (SynchronizeMessage.FileNotSynced, destinationFilePath);
			}

			return success;
		}

		/// <summary>
		/// Handles three cases. A directory at the destination is replaced by the file. An existing
		/// file is compared and either overwritten or left alone. A missing file is created,
		/// subject to the flags.
		/// </summary>
		void SyncExistingFile (string sourceFilePath, string destinationFilePath)
		{
			// Check to see if target is a directory and handle appropriately.
			if (LongPathIO.DirectoryExists (destinationFilePath)) {
				// Replacing a directory needs both CreateMissingFiles and
				// DeleteUnmatchedDirectories. Without both, nothing happens and nothing is
				// reported.
				if (mCreateMissingFiles && mDeleteUnmatchedDirectories) {
					if (DeleteExistingDirectory (destinationFilePath)) {
						LogFileCopy (sourceFilePath, destinationFilePath);
					} else {
						Notify (SynchronizeMessage.FileCopyFailed, destinationFilePath);
					}
				}
			} else if (LongPathIO.FileExists (destinationFilePath)) {
				// target exists; if it's the same file, skip it; otherwise overwrite
				if (FileUtil.FilesEqual (sourceFilePath, destinationFilePath)) {
					Notify (SynchronizeMessage.FileUnchanged, destinationFilePath);
				} else if (mOverwriteFiles) {
					LogFileCopy (sourceFilePath, destinationFilePath);
				} else {
					Notify (SynchronizeMessage.FileNotSynced, sourceFilePath);
				}
			} else if (mCreateMissingFiles) {
				LogFileCopy (sourceFilePath, destinationFilePath);
			} else {
				Notify (SynchronizeMessage.FileNotSynced, sourceFilePath);
			}
		}

		void SyncExistingDirectory (string sourceDirectoryPath, string destinationDirectoryPath)
		{
			// Check to see if target exists and is a file and handle appropriately.
			if (LongPathIO.FileExists (destinationDirectoryPath)) {
				// delete file and continue
				if (mCreateMissingDirectories && mOverwriteFiles) {
					// The delete result is ignored. If the file survives, the directory checks
					// below either fail the create with DirectoryCreateFailed or find no
					// directory, which ends the sync of this branch.
					DeleteExistingFile (destinationDirectoryPath);
				} else {
					Notify (SynchronizeMessage.DirectoryNotSynced, sourceDirectoryPath);
				}
			}

			// create output directory if it does not exist; and if create missing directories is set;
			if (!LongPathIO.DirectoryExists (destinationDirectoryPath) && mCreateMissingDirectories) {
				try {
					LongPathIO.CreateDirectory (destinationDirectoryPath);
					Notify (SynchronizeMessage.DirectoryCreated, destinationDirectoryPath);
				} catch (System.IO.IOException) {
					Notify (SynchronizeMessage.DirectoryCreateFailed, destinationDirectoryPath);
				}
			}

			// continue only if directory exists
			if (LongPathIO.DirectoryExists (destinationDirectoryPath)) {
				// Both scans are looked up by entry Name, which pairs items on the two sides.
				System.Collections.Generic.Dictionary<string, FileSystemInfo> sourceFileSystemInfos = FileUtil.ScanDirectory (sourceDirectoryPath);
				System.Collections.Generic.Dictionary<string, FileSystemInfo> destinationFileSystemInfos = FileUtil.ScanDirectory (destinationDirectoryPath);

				// loop through source directory contents and process each
				foreach (FileSystemInfo sourceFileSystemInfo in sourceFileSystemInfos.Values) {
					bool processFileSystemInfo = false;
					if (destinationFileSystemInfos.ContainsKey (sourceFileSystemInfo.Name)) {
						FileSystemInfo destinationFileSystemInfo = destinationFileSystemInfos[sourceFileSystemInfo.Name];
						// Decides whether to process a source item that has a same-named
						// destination item. For example, a source file over a destination
						// directory is processed only when CreateMissingDirectories and
						// DeleteUnmatchedDirectories are both set, and SyncExistingFile then also
						// requires CreateMissingFiles.
						if (destinationFileSystemInfo is DirectoryInfo) {
							// matching directories are always recursed; a file over a directory requires create directories and delete unmatched directories
							processFileSystemInfo = (sourceFileSystemInfo is DirectoryInfo) || (mCreateMissingDirectories && mDeleteUnmatchedDirectories);
						} else if (destinationFileSystemInfo is FileInfo) {
							// overwrite
							processFileSystemInfo = mOverwriteFiles;
						}
					} else if ((sourceFileSystemInfo is DirectoryInfo) && mCreateMissingDirectories) {
						processFileSystemInfo = true;
					} else if ((sourceFileSystemInfo is FileInfo) && mCreateMissingFiles) {
						processFileSystemInfo = true;
					}

					if (processFileSystemInfo) {
						string destinationFileSystemInfoPath = System.IO.Path.Combine (destinationDirectoryPath, sourceFileSystemInfo.Name);
						if (sourceFileSystemInfo is DirectoryInfo) {
							SyncExistingDirectory (sourceFileSystemInfo.FullName, destinationFileSystemInfoPath);
						} else if (sourceFileSystemInfo is FileInfo) {
							SyncExistingFile (sourceFileSystemInfo.FullName, destinationFileSystemInfoPath);
						}
					}
				}

				// This pass uses the destination scan taken before the copies, so items created
				// above are never treated as unmatched and deleted.
				if (mDeleteUnmatchedDirectories || mDeleteUnmatchedFiles) {
					// loop through destination directory contents and process each
					foreach (FileSystemInfo destinationFileSystemInfo in destinationFileSystemInfos.Values) {
						if (!sourceFileSystemInfos.ContainsKey (destinationFileSystemInfo.Name)) {
							if (destinationFileSystemInfo is DirectoryInfo) {
								if (mDeleteUnmatchedDirectories) {
									DeleteExistingDirectory (destinationFileSystemInfo.FullName);
								}
							} else if (destinationFileSystemInfo is FileInfo) {
								if (mDeleteUnmatchedFiles) {
									DeleteExistingFile (destinationFileSystemInfo.FullName);
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// A file source is checked before a directory source. A missing source leaves the
		/// destination untouched and only raises SourceDoesNotExist.
		/// </summary>
		public void Execute (string sourcePath, string destinationPath)
		{
			if (LongPathIO.FileExists (sourcePath)) {
				SyncExistingFile (sourcePath, destinationPath);
			} else if (LongPathIO.DirectoryExists (sourcePath)) {
				SyncExistingDirectory (sourcePath, destinationPath);
			} else {
				Notify (SynchronizeMessage.SourceDoesNotExist, sourcePath);
			}
		}

		#region Fields
		bool mCreateMissingFiles;
		bool mCreateMissingDirectories;
		bool mModifyReadOnlyFiles;
		bool mOverwriteFiles;
		bool mDeleteUnmatchedFiles;
		bool mDeleteUnmatchedDirectories;
		OnNotifyHandler mOnNotify;
		#endregion
	}
}
