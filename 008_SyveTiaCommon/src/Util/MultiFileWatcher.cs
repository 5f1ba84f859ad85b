using System;
using System.IO;
using System.Collections;


namespace SyveTia.Common.Util
{
    /// <summary>
    /// Keeps one FileSystemWatcher per directory that holds at least one watched file. It raises
    /// FileDeleted, FileRenamed and FileChanged only for names added through AddFile, and reports
    /// them with the name as stored rather than the casing the watcher delivers.
    /// </summary>
    public class MultiFileWatcher : DisposableBase
    {
        /// <summary>
        /// Maps a directory path to its FileSystemWatcher. It holds the same keys as mFileHash, so
        /// a directory has a watcher exactly when it has a file list.
        /// </summary>
        private Hashtable mWatcherHash;
        /// <summary>
        /// Maps a directory path to an ArrayList of file names without the path. The list must stay
        /// sorted because every lookup uses BinarySearch.
        /// </summary>
        private Hashtable mFileHash;
        #region Types

        /// <summary>
        /// Event argument class for deleted file events.
        /// </summary>
        public class FileEventArgs : EventArgs
        {
            private string mFilePath;

            /// <summary>
            /// The absolute path of the file that has changed.
            /// </summary>
            public string FullPath
            {
                get { return mFilePath; }
            }

            /// <summary>
            /// The name (without path) of the file that has changed.
            /// </summary>
            public string Name
            {
                get { return Path.GetFileName(mFilePath); }
            }

            public FileEventArgs(string path)
            {
                mFilePath = path;
            }
        }

        /// <summary>
        /// Event argument class for renamed file events.
        /// </summary>
        public class FileRenamedEventArgs : FileEventArgs
        {
            private string mOrigFilePath;

            /// <summary>
            /// The absolute path of the file before the rename.
            /// </summary>
            public string OldFullPath
            {
                get { return mOrigFilePath; }
            }

            /// <summary>
            /// The name (without path) of the file before teh rename.
            /// </summary>
            public string OldName
            {
                get { return Path.GetFileName(mOrigFilePath); }
            }

            public FileRenamedEventArgs(string origPath, string newPath) : base(newPath)
            {
                mOrigFilePath = origPath;
            }

        }

        /// <summary>
        /// Event argument class for file change events.
        /// </summary>
        public class FileChangedEventArgs : FileEventArgs
        {
            private readonly WatcherChangeTypes mChangeType;

            public WatcherChangeTypes ChangeType
            {
                get { return mChangeType; }
            }

            public FileChangedEventArgs(string path, WatcherChangeTypes changeType) : base(path)
            {
                mChangeType = changeType;
            }
        }
        #endregion


        #region Event Delegates/Handlers

        public delegate void FileDeletedDelegate(FileEventArgs args);
        public event FileDeletedDelegate FileDeleted;

        public delegate void FileRenamedDelegate(FileRenamedEventArgs args);
        public event FileRenamedDelegate FileRenamed;

        public delegate void FileChangedEventHandler(FileChangedEventArgs args);
        public event FileChangedEventHandler FileChanged;
        #endregion

        public MultiFileWatcher()
        {
            mWatcherHash = new Hashtable();
            mFileHash = new Hashtable();
        }

        /// <summary>
        /// Watchers are managed objects, so they are disposed only on an explicit call. Events are
        /// switched off first so no handler runs while the tables are being cleared.
        /// </summary>
        protected override void OnDispose(bool explicitCall)
        {
            if (explicitCall)
            {
                IDictionaryEnumerator watcherEnum = mWatcherHash.GetEnumerator();
                while (watcherEnum.MoveNext())
                {
                    FileSystemWatcher watcher = (FileSystemWatcher)watcherEnum.Value;
                    watcher.EnableRaisingEvents = false;
                    watcher.Dispose();
                }

                mWatcherHash.Clear();
                mFileHash.Clear();
            }
        }

        public void AddFiles(string[] files)
        {
            foreach (string file in files)
            {
                AddFile(file);
            }
        }

        /// <summary>
        /// Applies only to the watchers that exist now. A watcher created by a later AddFile starts
        /// with events enabled.
        /// </summary>
        public bool EnableRaisedEvents
        {
            set
            {
                IDictionaryEnumerator watcherEnum = mWatcherHash.GetEnumerator();
                while (watcherEnum.MoveNext())
                {
                    FileSystemWatcher watcher = (FileSystemWatcher)watcherEnum.Value;
                    watcher.EnableRaisingEvents = value;
                }
            }
        }

        /// <summary>
        /// Returns false without watching anything when the file does not exist. Returns true both
        /// for a new name and for one already watched, which is not inserted twice.
        /// </summary>
        public bool AddFile(string fullPath)
        {
            if (!LongPathIO.FileExists(fullPath))
            {
                return false;
            }


            int searchResults = -1;
            string path = FileUtil.GetDirectoryName(fullPath);
            string fileName = Path.GetFileName(fullPath);
            lock (mFileHash)
            {
            ArrayList fileList = (ArrayList)mFileHash[path];
            if (fileList == null)
            {
                fileList = new ArrayList();
                fileList.Add(fileName);
                mFileHash.Add(path, fileList);

                // first file that matches this directory, create a new file watcher
                FileSystemWatcher fsw = new FileSystemWatcher(path);
                // The watcher reports every file in the directory; the handlers drop names that
                // are not in the list.
                fsw.Deleted += new FileSystemEventHandler(File_Deleted);
                fsw.Renamed += new RenamedEventHandler(File_Renamed);
                fsw.Changed += new FileSystemEventHandler(File_Changed);

                mWatcherHash.Add(path, fsw);

                // Enabled only after the handlers are attached and both tables hold the directory,
                // so no event arrives for a directory the handlers cannot look up.
                fsw.EnableRaisingEvents = true;

            }
            else if ((searchResults = fileList.BinarySearch(fileName)) < 0)
            {
                // add the file, if necessary
                searchResults = ~searchResults;
                // BinarySearch returns the bitwise complement of the insertion index when the name
                // is missing. For ["a","c"], searching "b" gives -2, and ~(-2) = 1 keeps the list
                // sorted.
                fileList.Insert(searchResults, fileName);
            }
            }
            return true;
        }

        public void RemoveFile(string fullPath)
        {
            string path = FileUtil.GetDirectoryName(fullPath);
            // When only one name remains for the directory, the list and the watcher are both
            // dropped rather than leaving an empty list behind. A directory that is not tracked
            // falls through and is ignored.
            lock (mFileHash)
            {
            if (mFileHash.ContainsKey(path) && ((ArrayList)mFileHash[path]).Count == 1)
            {
                // watching the last file in this directory
                // get rid of both the file watcher and the array list stored in the fileHash
                mFileHash.Remove(path);
                FileSystemWatcher fsw = (FileSystemWatcher)mWatcherHash[path];
                mWatcherHash.Remove(path);
                fsw.EnableRaisingEvents = false;
                fsw.Dispose();
            }
            else
            {
                ArrayList fileList = (ArrayList)mFileHash[path];
                if (fileList != null)
                {
                    // ArrayList.Remove matches with Equals, so the name must match the stored one
                    // exactly. A name that is absent is a no-op.
                    fileList.Remove(Path.GetFileName(fullPath));
                }
            }
            }
        }


        #region Virtual on Events

        protected virtual void OnFileDeleted(string filePath)
        {
            if (FileDeleted != null)
            {
                FileDeleted(new FileEventArgs(filePath));
            }
        }

        protected virtual void OnFileRenamed(string origPath, string newPath)
        {
            if (FileRenamed != null)
            {
                FileRenamed(new FileRenamedEventArgs(origPath, newPath));
            }

        }

        private void OnFileChanged(string path, WatcherChangeTypes changeType)
        {
            if (FileChanged != null)
            {
                FileChanged(new FileChangedEventArgs(path, changeType));
            }
        }
        #endregion Virtual on Events


        #region File System Watcher events

        /// <summary>
        /// Runs on a FileSystemWatcher callback thread, not on the thread that called AddFile.
        /// </summary>
        private void File_Deleted(object sender, FileSystemEventArgs e)
        {
            // The only events that save out the path and file are create and delete,
            // Thus, if we have a delete event, we're going to have to test all matching
            // files for existance. On Windows, the WatcherChangeTypes goes into a case-insensitive
            // mode, which causes it to always return the file as deleted, whether or not it exists.

            int searchResults = -1;
            string path = FileUtil.GetDirectoryName(e.FullPath);
            string fullPath = null;
            lock (mFileHash)
            {
                ArrayList fileList = (ArrayList)mFileHash[path];
                if (fileList != null)
                {
                    // The name from the watcher may differ in case from the stored one, so the search
                    // ignores case and the reported path is rebuilt from the stored name.
                    searchResults = fileList.BinarySearch(e.Name, CaseInsensitiveComparer.Default);
                    if (searchResults >= 0)
                    {
                        fullPath = Path.Combine(path, fileList[searchResults].ToString());
                    }
                }
            }
            if (fullPath != null)
            {
                // Subscribers are told before the name is dropped. RemoveFile may then dispose
                // this same watcher from inside its own event.
                OnFileDeleted(fullPath);

                // file is gone
                // Should also update the file hash, removing the file
                RemoveFile(fullPath);
            }
        }

        private void File_Renamed(object sender, RenamedEventArgs e)
        {
            int searchResults = -1;

            string path = FileUtil.GetDirectoryName(e.OldFullPath);
            ArrayList fileList = (ArrayList)mFileHash[path];
            if (fileList != null)
            {
                // A rename never updates the list, so the watched name stays the old one and later
                // events for the old name still match.
                searchResults = fileList.BinarySearch(e.OldName, CaseInsensitiveComparer.Default);
                if (searchResults >= 0)
                {
                    // If the file actually exists with that name, then send out a rename event
                    string newFile = string.Empty;
                    // No rename is reported when the new name cannot be found on disk.
                    if (GetRealName(e.FullPath, out newFile))
                    {
                        string o = Path.Combine(path, fileList[searchResults].ToString());
                        string n = Path.Combine(path, newFile);
                        OnFileRenamed(o, n);
                    }

                    // If the file still exists within this watcher directory with the old name
                    // then we send out the File_Changed event manually
                    if ((searchResults = fileList.BinarySearch(e.OldName, CaseInsensitiveComparer.Default)) >= 0)
                    {
                        // fish out real file name
                        string curFileName = FileUtil.GetDirectoryName(e.OldFullPath);
                        string curFileNameStr;
                        if (GetRealName(e.OldFullPath, out curFileNameStr))
                        {
                            curFileName = Path.Combine(curFileName, curFileNameStr);
                            // The synthesized event goes through File_Changed so the same lookup
                            // and casing rules apply as for a real change.
                            FileSystemEventArgs evt = new FileSystemEventArgs(WatcherChangeTypes.Changed, FileUtil.GetDirectoryName(curFileName), Path.GetFileName(curFileName));
                            File_Changed(sender, evt);
                        }
                    }
                }
            }
        }

        private void File_Changed(object sender, FileSystemEventArgs e)
        {
            int searchResults = -1;
            string path = FileUtil.GetDirectoryName(e.FullPath);
            ArrayList fileList = (ArrayList)mFileHash[path];
            if (fileList != null)
            {
                searchResults = fileList.BinarySearch(e.Name, CaseInsensitiveComparer.Default);
                if (searchResults >= 0)
                {
                    string fullPath = Path.Combine(path, fileList[searchResults].ToString());
                    OnFileChanged(fullPath, e.ChangeType);
                }
            }
        }
        #endregion File System Watcher events

        /// <summary>
        /// Returns the actual file name from a given path with the correct casing.  This is sometimes necessary
        /// due to the fact that the watcher returns arguments in lower case despite the fact that the file
        /// may have Upper or mixed case.  External libraries are sometimes case sensitive, thus this function
        /// is used to correct case.
        /// </summary>
        /// <param name="path">A full path to the file in question (case is not important).</param>
        /// <param name="actualFileName">The name of the file, including case. Is <see cref="String.Empty"/> if the file does not exist (i.e. a delete event).</param>
        /// <returns><c>true</c> if the file exists, <c>false</c> otherwise.</returns>
        /// <remarks>This is an inefficient function unless it is just used to verify a file exists.</remarks>
        private static bool GetRealName(string path, out string actualFileName)
        {
            string fileName = Path.GetFileName(path);
            string dir = FileUtil.GetDirectoryName(path);
            bool exists = false;
            actualFileName = string.Empty;
            // Each entry returned is compared with the given path ignoring case, and a matching
            // entry supplies the casing found on disk. With no match the out value stays
            // String.Empty and false is returned.
            foreach (string file in LongPathIO.GetFiles(dir, fileName))
            {
                if (string.Compare(file, path, true) == 0)
                {
                    actualFileName = file;
                    exists = true;
                }
            }
            return exists;
        }

    }
}
