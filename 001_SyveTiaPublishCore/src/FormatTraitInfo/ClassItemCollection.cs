/*
 * Holds, in document order, the items and the common values that a format trait class reads from
 * its XML, and lets callers count, copy and walk them. Each collection wraps a private List that
 * only internal code can append to. Each enumerator reads that same list by index rather than a
 * copy, so anything added during a walk is seen by it. The two classes differ only in their
 * element type.
 */
using System;
using System.Collections.Generic;

namespace SyveTia.Publish.Core.FormatTraitInfo
{
    /// <summary>
    /// The items of a format trait class, in document order.
    /// </summary>
    public class ClassItemCollection : IClassItemCollection
    {
        private List<ClassItem> mList = new List<ClassItem>();

        public int Count { get { return mList.Count; } }
        public bool IsSynchronized { get { return false; } }
        public object SyncRoot { get { return ((System.Collections.ICollection)mList).SyncRoot; } }

        internal void Add(ClassItem item)
        {
            mList.Add(item);
        }

        public void CopyTo(ClassItem[] array, int arrayIndex)
        {
            mList.CopyTo(array, arrayIndex);
        }

        public IClassItemEnumerator GetEnumerator()
        {
            return new Enumerator(mList);
        }

        private sealed class Enumerator : IClassItemEnumerator
        {
            private List<ClassItem> mList;
            /// <summary>
            /// Starts before the first element, so Current is valid only after MoveNext has
            /// returned true; reading it earlier indexes -1 and throws ArgumentOutOfRangeException.
            /// </summary>
            private int mIndex = -1;

            internal Enumerator(List<ClassItem> list)
            {
                mList = list;
            }

            public ClassItem Current { get { return mList[mIndex]; } }

            public bool MoveNext()
            {
                // Pre-increments and then compares: with 2 items, the calls return true, true,
                // false and leave mIndex at 2.
                return ++mIndex < mList.Count;
            }

            public void Reset()
            {
                // Going back to -1 lets the same enumerator walk the list again from the start.
                mIndex = -1;
            }
        }
    }

    /// <summary>
    /// The common values of a format trait class, in document order.
    /// </summary>
    public class ClassCommonValueCollection : IClassCommonValueCollection
    {
        private List<ClassCommonValue> mList = new List<ClassCommonValue>();

        public int Count { get { return mList.Count; } }
        public bool IsSynchronized { get { return false; } }
        public object SyncRoot { get { return ((System.Collections.ICollection)mList).SyncRoot; } }

        internal void Add(ClassCommonValue value)
        {
            mList.Add(value);
        }

        public void CopyTo(ClassCommonValue[] array, int arrayIndex)
        {
            mList.CopyTo(array, arrayIndex);
        }

        public IClassCommonValueEnumerator GetEnumerator()
        {
            return new Enumerator(mList);
        }

        private sealed class Enumerator : IClassCommonValueEnumerator
        {
            private List<ClassCommonValue> mList;
            /// <summary>
            /// Same starting rule as the item enumerator: Current needs a successful MoveNext
            /// first.
            /// </summary>
            private int mIndex = -1;

            internal Enumerator(List<ClassCommonValue> list)
            {
                mList = list;
            }

            public ClassCommonValue Current { get { return mList[mIndex]; } }

            public bool MoveNext()
            {
                return ++mIndex < mList.Count;
            }

            public void Reset()
            {
                mIndex = -1;
            }
        }
    }
}
