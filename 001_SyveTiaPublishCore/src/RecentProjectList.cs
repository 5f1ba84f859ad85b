/*
 * Keeps one process-wide list of recently opened project paths, newest first, and persists it as
 * XML in RecentProjects.pref in the application preferences directory. Load builds the one shared
 * instance or returns it. Most mutating members then run Update and Serialize. Update prunes
 * entries whose files no longer exist and trims the list to MaxCount. Serialize rewrites the file.
 * Members that touch the collection lock the static s_SyncRoot, so every instance shares one lock,
 * and ListChanged is raised by hand from the mutators.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Collections;
using System.ComponentModel;
using System.Runtime.InteropServices;
using SyveTia.Common;

namespace SyveTia.Publish.Core
{
	/// <summary>
	/// Persisted list of recently opened projects.
	/// </summary>
	public class RecentProjectList : IBindingList
	{
        /// <summary>
        /// The shared instance built by Load; once set, Load returns it on every later call.
        /// </summary>
        static private RecentProjectList s_ProjectList = null;
        /// <summary>
        /// Static lock for the whole class; Monitor locks are re-entrant, so members such as
        /// IList.Add and Update that call other locking members from inside a lock do not deadlock.
        /// </summary>
        static private object s_SyncRoot = new object();

        // The preference key (in GeneralPrefs) that stores the maximum number of recent
        // projects.
        private const string MaxRecentProjectsPrefKey = "MaxRecentProjects";

        /// <summary>
        /// Maximum number of entries kept, 15 unless preferences say otherwise; zero or less
        /// disables trimming in Update and in Add(string).
        /// </summary>
        private int mMaxCount = 15;

        /// <summary>
        /// Private, so instances come only from Load; reads the MaxRecentProjects general
        /// preference with 15 passed as the default.
        /// </summary>
        private RecentProjectList()
        {
            SyveTia.Common.Preferences pref = SyveTiaContainerApplication.GetService<PublisherPreferences>().GeneralPrefs;

            mMaxCount = pref.GetProperty(MaxRecentProjectsPrefKey, 
                                     15);
                                                   
		}

        private RecentProjectCollection mRecentProjectCollection = null;
        /// <summary>
        /// Creates an empty collection on first read so callers through this property never see
        /// null; Load replaces it with the deserialized collection.
        /// </summary>
        private RecentProjectCollection RecentProjectCollection
        {
            get
            {
                if (mRecentProjectCollection == null)
                {
                    mRecentProjectCollection = new RecentProjectCollection();
                }

                return mRecentProjectCollection;
            }
            set
            {
                mRecentProjectCollection = value;
            }
        }

        // IBindingList events
        public event System.ComponentModel.ListChangedEventHandler ListChanged;

        // IBindingList methods
        public void AddIndex(System.ComponentModel.PropertyDescriptor property)
        {
            // Indexing, sorting, searching and AddNew are not supported; the Allow and Supports
            // properties report false so binding code does not try them.
            throw new NotSupportedException();
        }

        public bool AllowNew
        {
            get
            {
                return false;
            }
        }

        public void ApplySort(System.ComponentModel.PropertyDescriptor property, System.ComponentModel.ListSortDirection direction)
        {
            throw new NotSupportedException();
        }

        public PropertyDescriptor SortProperty
        {
            get
            {
                throw new NotSupportedException();
            }
        }

        public int Find(System.ComponentModel.PropertyDescriptor property, object key)
        {
            throw new NotSupportedException();
        }

        public bool SupportsSorting
        {
            get
            {
                return false;
            }
        }

        public bool IsSorted
        {
            get
            {
                // IsSorted and SortDirection throw instead of returning a value, so callers must
                // check SupportsSorting first.
                throw new NotSupportedException();
            }
        }

        public bool AllowRemove
        {
            get
            {
                return false;
            }
        }

        public bool SupportsSearching
        {
            get
            {
                return false;
            }
        }

        public ListSortDirection SortDirection
        {
            get
            {
                throw new NotSupportedException();
            }
        }

        public bool SupportsChangeNotification
        {
            get
            {
                return false;
            }
        }

        public void RemoveSort()
        {
            throw new NotSupportedException();
        }

        public object AddNew()
        {
            throw new NotSupportedException();
        }

        public bool AllowEdit
        {
            get
            {
                return false;
            }
        }

        public void RemoveIndex(System.ComponentModel.PropertyDescriptor property)
        {
            throw new NotSupportedException();
        }

        // Index property
        public RecentProject this[int index]
        {
            get
            {
                lock (s_SyncRoot)
                {
                    // Typed read-only access; an out-of-range index throws from the underlying
                    // collection.
                    return RecentProjectCollection[index];
                }
            }
        }

        // IList Properties
        public bool IsReadOnly
        {
            get
            {
                lock (s_SyncRoot)
                {
                    return RecentProjectCollection.IsReadOnly;
                }
            }
        }

        object IList.this[int index]
        {
            get
            {
                lock (s_SyncRoot)
                {
                    return RecentProjectCollection[index];
                }
            }
            set
            {
                lock (s_SyncRoot)
                {
                    // Replaces an entry directly with no ListChanged event, Update or Serialize,
                    // so the change reaches the file only with the next saving call.
                    RecentProjectCollection[index] = (RecentProject)value;
                }
            }
        }

        // IList Methods
        [DispId(-4)]
        public IEnumerator GetEnumerator()
        {
            lock (s_SyncRoot)
            {
                // The lock covers only creating the enumerator; iteration runs after the lock is
                // released.
                return RecentProjectCollection.GetEnumerator();
            }
        }

        public void Remove(object value)
        {
            lock (s_SyncRoot)
            {
                int index = RecentProjectCollection.IndexOf(value);
                
                // Update may remove further entries, each raising its own ItemDeleted, before
                // Serialize writes the final list.
                RecentProjectCollection.RemoveAt(index);
                OnListChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
                
                Update();
                Serialize();
            }
        }

        public void RemoveAt(int index)
        {
            lock (s_SyncRoot)
            {
                // Update removes entries through this method, so a pruning pass nests further
                // Update and Serialize calls until no entry is left to remove.
                RecentProjectCollection.RemoveAt(index);
                OnListChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
               
                Update();
                Serialize();
            }
        }

        public void Insert(int index, object value)
        {
            lock (s_SyncRoot)
            {
                ((ArrayList)RecentProjectCollection).Insert(index, value);
                // Places the value at an exact index with none of the duplicate check or
                // move-to-front that Add(string) does.
                OnListChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));
                
                Update();
                Serialize();
            }
        }

        public bool Contains(object value)
        {
            lock (s_SyncRoot)
            {
                return RecentProjectCollection.Contains(value);
            }
        }

        public int IndexOf(object value)
        {
            lock (s_SyncRoot)
            {
                return RecentProjectCollection.IndexOf(value);
            }
        }

        public int Add(RecentProject recentProj)
        {
            lock (s_SyncRoot)
            {
                // Appends at the end, unlike Add(string), which puts new paths first.
                int index = ((ArrayList)mRecentProjectCollection).Add(recentProj);
                OnListChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));

                Update();
                Serialize();

                return index;
            }
        }

        int IList.Add(object value)
        {
            lock (s_SyncRoot)
            {
                // A value that is not a RecentProject throws InvalidCastException before anything
                // is added.
                return Add((RecentProject)value);
            }
        }
        
        public bool IsFixedSize
        {
            get
            {
                lock (s_SyncRoot)
                {
                    return RecentProjectCollection.IsFixedSize;
                }
            }
        }

        // ICollection Properties
        public int Count
        {
            get
            {
                lock (s_SyncRoot)
                {
                    return RecentProjectCollection.Count;
                }
            }
        }

        public bool IsSynchronized
        {
            get
            {
                lock (s_SyncRoot)
                {
                    return RecentProjectCollection.IsSynchronized;
                }
            }
        }

        public object SyncRoot
        {
            get
            {
                // Returns the static lock, so external code that locks SyncRoot blocks every
                // member of this class.
                return s_SyncRoot;
            }
        }

        // ICollection Methods        
        public void CopyTo(Array array, int index)
        {
            lock (s_SyncRoot)
            {
                RecentProjectCollection.CopyTo(array, index);
            }
        }

        public void Validate()
        {
            lock (s_SyncRoot)
            {
                // Prunes and trims without any other change, and writes the file only when Update
                // reports that something was removed.
                if (Update())
                {
                    Serialize();
                }
            }
        }

		public int MaxCount
        {
            get
            {
                lock (s_SyncRoot)
                {
                    return mMaxCount;
                }
            }
			set
			{
                lock (s_SyncRoot)
                {
                    // A new value of zero or less means no limit and is stored in the preference.
                    if (mMaxCount != value)
                    {
                        // An unchanged value does nothing; a new one is stored in the
                        // MaxRecentProjects preference and applied at once. Example: lowering 15
                        // to 10 on a list of 12 makes Update drop the last two entries.
                        mMaxCount = value;

                        SyveTia.Common.Preferences pref = 
                            SyveTiaContainerApplication.GetService<PublisherPreferences>().GeneralPrefs;

                        pref.SetProperty(MaxRecentProjectsPrefKey, mMaxCount);
                        
                        if (Update())
                        {
                            Serialize();
                        }
                    }
                }
			}
		}
        // custom methods
        /// <summary>
        /// Clear the current project list collection.
        /// </summary>
        public void Clear()
        {
            lock (s_SyncRoot)
            {
                RecentProjectCollection.Clear();
                // Raises Reset with index -1; neither Update nor Serialize runs here, so the file
                // on disk is not rewritten.
                OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
            }
        }

        /// <summary>
        /// Check if any of the projects in the list contain the project path
        /// passed as argument
        /// </summary>
        /// <param name="path">Project path</param>
        /// <returns>true if any of the projects contain the project path, false otherwise</returns>
        public bool ContainsPath (string path)
        {
            lock (s_SyncRoot)
            {
                return RecentProjectCollection.ContainsPath (path);
            }
        }

		public void Add (string path)
		{
            lock (s_SyncRoot)
            {
                // Existing paths move to the front and new paths are inserted there, so the newest
                // use sits at index 0.
                int pos = RecentProjectCollection.IndexOfPath(path);

                if (pos < 0)
                {
                    // A full list drops its last entry before the insert: with MaxCount 3 and [A,
                    // B, C], adding D gives [D, A, B].
                    if ((mMaxCount > 0) && (Count == mMaxCount))
                    {
                        RecentProjectCollection.RemoveAt(Count - 1);
                    }

                    RecentProjectCollection.Insert(0, new RecentProject(path));
                    OnListChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, 0));
                }
                else if (pos != 0)
                {
                    // Present but not first: remove and reinsert at 0, raising ItemDeleted then
                    // ItemAdded. Example: [A, B, C] plus C gives [C, A, B]; a path already at 0
                    // raises no event.
                    RecentProject temp = RecentProjectCollection[pos];
                    RecentProjectCollection.RemoveAt(pos);
                    OnListChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, pos));
                    
                    RecentProjectCollection.Insert(0, temp);
                    OnListChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, 0));
                }

                // Update runs even when nothing moved, so a path whose file is missing is pruned
                // right after being added.
                Update();
                Serialize();
            }
		}

		public void Remove (int index)
		{
            lock (s_SyncRoot)
            {
                // Removes by value rather than by position, which takes the first equal entry; the
                // event still reports the given index.
                RecentProject temp = RecentProjectCollection[index];
                RecentProjectCollection.Remove(temp);
                OnListChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));

                Update();
                Serialize();
            }
		}

        private void OnListChanged(ListChangedEventArgs changedEvent)
        {
            // Handlers run synchronously while the caller still holds s_SyncRoot.
            if (ListChanged != null)
            {
                ListChanged(this, changedEvent);
            }
        }

		public void Serialize()
		{
            lock (s_SyncRoot)
            {
                // The collection is wrapped in RecentProjectListDO, the type the XmlSerializer
                // writes here and Load reads back.
                RecentProjectListDO recentProjListDO = new RecentProjectListDO(); 
				
                recentProjListDO.mRecentProjectCollection = mRecentProjectCollection;

                // FileMode.Create truncates any old file, and any exception from opening,
                // serializing or writing is swallowed, so a failed save raises no error and the
                // in-memory list is untouched.
                try
                {
                    // A plain FileStream is used since the file is written as a stream
                    using(FileStream fileStream = new FileStream(PrefPath, FileMode.Create, FileAccess.Write, FileShare.None))
                    using(XmlTextWriter writer = new XmlTextWriter(fileStream, System.Text.Encoding.UTF8) {Formatting = Formatting.Indented})
                    {					        
				        XmlSerializer  serializer = new XmlSerializer(typeof(RecentProjectListDO));
				        serializer.Serialize(writer, recentProjListDO);
				        writer.Close();
                    }
                }
                catch
                {
                }
            }
		}

		public static RecentProjectList Load()
		{
            lock (s_SyncRoot)
            {
                if (s_ProjectList != null)
                {
                    // Later calls return the cached instance without rereading the file.
                    return s_ProjectList;
                }

                string filePath = PrefPath;

                if (LongPathIO.FileExists(filePath))
                {
                    try
                    {
                        using(FileStream fileStream = new FileStream (filePath, FileMode.Open, FileAccess.Read, FileShare.Read))
                        using(XmlTextReader reader = new XmlTextReader(fileStream) {XmlResolver = null})
                        {
                            XmlSerializer recentProjSer = new XmlSerializer(typeof(RecentProjectListDO));
                            object obj = recentProjSer.Deserialize(reader);

                            s_ProjectList = new RecentProjectList();
                            // If the root is not a RecentProjectListDO, the as cast yields null
                            // and the next line throws, which the catch handles like any other
                            // unreadable file.
                            RecentProjectListDO recentprojDO = obj as RecentProjectListDO;
                            
                            s_ProjectList.mRecentProjectCollection = recentprojDO.mRecentProjectCollection;

                            reader.Close();
                        }

                    }
                    catch
                    {
                        // Something is wrong with the file, so don't use it.
                        s_ProjectList = null;
                    }
                }

                // Missing or unreadable file: start with an empty list, which is not written until
                // the first change.
                if (s_ProjectList == null)
                {
                    s_ProjectList = new RecentProjectList();
                    s_ProjectList.RecentProjectCollection = new RecentProjectCollection();
                }
                else
                {
                    // A loaded list is pruned now, so projects deleted since the last save vanish
                    // before anyone reads the list.
                    s_ProjectList.Update();
                }
              

                return s_ProjectList;
            }
		}

        /// <summary>
        /// Make sure that the current recent project list meets the
        /// requirements.
        /// </summary>
        /// <returns>True if changes were made to the current list, false
        /// otherwise.</returns>
        private bool Update()
        {
            bool changed = false;

            // Walks from the end so removals do not shift the indices still to be visited.
            for( int i = mRecentProjectCollection.Count - 1; i >= 0; --i )
            {
                // The nested Update inside RemoveAt can shrink the collection below i, so the
                // index is checked again. An exception while checking one entry is ignored and
                // that entry is kept.
                if (mRecentProjectCollection.Count > i)
                {
                    try
                    {
                        if (!mRecentProjectCollection[i].Exists)
                        {
                            RemoveAt(i);
                            changed = true;
                        }
                    }
                    catch
                    {
                    }
                }
            }

            // Trims from the end until Count fits: MaxCount 15 with 17 entries removes two; zero
            // or negative MaxCount skips the loop.
            while (mRecentProjectCollection.Count > mMaxCount && mMaxCount > 0)
            {
                RemoveAt(mRecentProjectCollection.Count - 1);
                changed = true;
            }

            return changed;
        } // bool Update()

        // The path to the file where preferences are maintained.
        private static string PrefPath
        {
            get
            {
                PublisherPreferences userPreferences = SyveTiaContainerApplication.GetService<PublisherPreferences>();

                // Resolved on every call, so it follows the current preferences directory.
                return Path.Combine(userPreferences.ApplicationPreferencesDirectory, "RecentProjects.pref");
            }
        }
	}
}
