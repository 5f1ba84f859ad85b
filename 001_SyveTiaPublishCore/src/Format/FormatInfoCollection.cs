using System;
using System.Collections.Generic;

namespace SyveTia.Publish.Core.Format
{
    /// <summary>
    /// Format infos in the order they were added, also reachable by name. Names are compared
    /// without regard to case.
    /// </summary>
    public class FormatInfoCollection : IFormatInfoCollection
    {
        private List<FormatInfo> mList;
        private Dictionary<string, FormatInfo> mByName;

        public FormatInfoCollection()
        {
            mList = new List<FormatInfo>();
            mByName = new Dictionary<string, FormatInfo>(StringComparer.OrdinalIgnoreCase);
        }

        public int Count
        {
            get { return mList.Count; }
        }

        public bool IsSynchronized
        {
            get { return false; }
        }

        public object SyncRoot
        {
            get { return ((System.Collections.ICollection)mList).SyncRoot; }
        }

        public FormatInfo this[int index]
        {
            get { return mList[index]; }
        }

        /// <summary>
        /// Null when no format of that name was added.
        /// </summary>
        public FormatInfo this[string name]
        {
            get
            {
                FormatInfo info;
                mByName.TryGetValue(name, out info);
                return info;
            }
        }

        /// <summary>
        /// A second format of a name already present replaces the first in the name lookup only.
        /// </summary>
        public int Add(FormatInfo info)
        {
            mList.Add(info);
            mByName[info.Name] = info;
            return mList.Count - 1;
        }

        public bool ContainsKey(string name)
        {
            return mByName.ContainsKey(name);
        }

        public void CopyTo(FormatInfo[] array, int arrayIndex)
        {
            mList.CopyTo(array, arrayIndex);
        }

        public IFormatInfoEnumerator GetEnumerator()
        {
            return new Enumerator(mList);
        }

        private sealed class Enumerator : IFormatInfoEnumerator
        {
            private List<FormatInfo> mList;
            private int mIndex;

            internal Enumerator(List<FormatInfo> list)
            {
                mList = list;
                mIndex = -1;
            }

            public FormatInfo Current
            {
                get { return mList[mIndex]; }
            }

            public bool MoveNext()
            {
                mIndex++;
                return mIndex < mList.Count;
            }

            public void Reset()
            {
                mIndex = -1;
            }
        }
    }
}
