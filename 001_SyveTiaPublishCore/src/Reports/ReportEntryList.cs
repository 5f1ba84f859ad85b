using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Xml.XPath;

#pragma warning disable 1591

namespace SyveTia.Publish.Core.Reports
{
    /// <summary>
    /// A line item due to a report request.
    /// </summary>
    public class ReportEntryList : IReportEntryCollection, ICollection<ReportEntry>, IReportEntryList, IList<ReportEntry>, IList, ICollection
    {
        #region Internal members
        /// <summary>
        /// A marker type that selects the protected constructor without allocating a backing list.
        /// </summary>
        protected enum Tag
        {
            X
        }

        private List<ReportEntry> m_Entries;

        /// <summary>
        /// Leaves m_Entries null. The only caller, ReadOnlyReportEntryList, assigns the source
        /// list's storage right after.
        /// </summary>
        protected ReportEntryList(Tag x) // for ReportEntryList.ReadOnly only.
        {
        }
        #endregion

        #region Public interface

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportEntryList"/> class.
        /// </summary>
        public ReportEntryList()
        {
            m_Entries = new List<ReportEntry>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportEntryList"/> class with
        /// the specified capacity.
        /// </summary>
        /// <param name="capacity"></param>
        public ReportEntryList(int capacity)
        {
            this.m_Entries = new List<ReportEntry>(capacity);
        }

        /// <summary>
        /// Returns a read only instance of this report entry list.
        /// </summary>
        /// <param name="list">The list.</param>
        /// <returns>A read only list.</returns>
        public static IReportEntryList ReadOnly(ReportEntryList list)
        {
            return new ReadOnlyReportEntryList(list);
        }

        #endregion

        #region Generic members
        /// <summary>
        /// Adds a report entry to the list.
        /// </summary>
        /// <param name="item">The item to add.</param>
        public virtual void Add(ReportEntry item)
        {
            m_Entries.Add(item);
        }

        /// <summary>
        /// Removes all items from the list.
        /// </summary>
        public virtual void Clear()
        {
            m_Entries.Clear();
        }

        /// <summary>
        /// Determines whether an item exists in this collection.
        /// </summary>
        /// <param name="item">The item to search.</param>
        /// <returns><see langword="true"/> if the item is in the list; 
        /// otherwise <see langword="false"/>.</returns>
        public bool Contains(ReportEntry item)
        {
            return m_Entries.Contains(item);
        }

        /// <summary>
        /// Copies the elements of the report entries collection to a one dimensional array.
        /// </summary>
        /// <param name="array">The array where items are to be copied to.</param>
        /// <param name="arrayIndex">The index at which the operation should start.</param>
        public void CopyTo(ReportEntry[] array, int arrayIndex)
        {
            m_Entries.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Gets the number of items in the report entries collection.
        /// </summary>
        public int Count
        {
            // Not virtual; the read-only view reads the shared backing list directly.
            get { return m_Entries.Count; }
        }

        /// <summary>
        /// Returns true if the collection is read only.
        /// </summary>
        public virtual bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Removes an item from this collection.
        /// </summary>
        /// <param name="item">The item to remove.</param>
        /// <returns><see langword="true"/> if the item is successfully removed; otherwise <see langword="false"/>.</returns>
        public virtual bool Remove(ReportEntry item)
        {
            return m_Entries.Remove(item);
        }

        /// <summary>
        /// Returns an IEnumerator object to enumerate the list.
        /// </summary>
        /// <returns>An enumerator.</returns>
        public IEnumerator<ReportEntry> GetEnumerator()
        {
            return m_Entries.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Gets the index of the given element in a list.
        /// </summary>
        /// <param name="item">the element to find </param>
        /// <returns>the index of the element in the array</returns>
        public int IndexOf(ReportEntry item)
        {
            return m_Entries.IndexOf(item);
        }

        /// <summary>
        /// Inserts an item into the list at a given index.
        /// </summary>
        /// <param name="index">The index where the item should be inserted.</param>
        /// <param name="item">The item to insert.</param>
        public virtual void Insert(int index, ReportEntry item)
        {
            m_Entries.Insert(index, item);
        }

        /// <summary>
        /// Removes the item at the given index in the list.
        /// </summary>
        /// <param name="index">The index where the item that will be removed is. </param>
        public virtual void RemoveAt(int index)
        {
            m_Entries.RemoveAt(index);
        }

        /// <summary>
        /// Retrieves a report entry at a given index.
        /// </summary>
        public virtual ReportEntry this[int index]
        {
            get
            {
                ReportEntry result = null;
                // An index at or past Count returns null instead of throwing. A negative index
                // still reaches List<T> and throws ArgumentOutOfRangeException.
                if (index < m_Entries.Count)
                    result = m_Entries[index];
                return result;
            }
            set
            {
                // Writing at or past Count is silently ignored, so the indexer can never grow the
                // list.
                if (index < m_Entries.Count)
                    m_Entries[index] = value;
            }
        }
        #endregion

        #region Non generic members

        int IList.Add(object value)
        {
            // The cast throws InvalidCastException for a non-ReportEntry value. The returned index
            // is valid only because the base Add appends; the read-only override throws before
            // this line returns.
            Add((ReportEntry) value);
            return Count - 1;
        }

        void IList.Clear()
        {
            Clear();
        }

        bool IList.Contains(object value)
        {
            // A null value casts to a null ReportEntry and is searched for like any other item.
            return Contains((ReportEntry) value);
        }

        int IList.IndexOf(object value)
        {
            return IndexOf((ReportEntry) value);
        }

        void IList.Insert(int index, object value)
        {
            Insert(index, (ReportEntry) value);
        }

        bool IList.IsFixedSize
        {
            get { return false; }
        }

        bool IList.IsReadOnly
        {
            get { return IsReadOnly; }
        }

        void IList.Remove(object value)
        {
            Remove((ReportEntry) value);
        }

        void IList.RemoveAt(int index)
        {
            RemoveAt(index);
        }

        object IList.this[int index]
        {
            get { return this[index]; }
            // Same bounds rule as the typed indexer: a write past the end is dropped.
            set { this[index] = (ReportEntry) value; }
        }

        void ICollection.CopyTo(Array array, int index)
        {
            ((ICollection)m_Entries).CopyTo(array, index);
        }

        bool ICollection.IsSynchronized
        {
            get { return false; }
        }

        object ICollection.SyncRoot
        {
            // Returns the list itself. Because IsSynchronized is false, callers must lock on this
            // root themselves.
            get { return this; }
        }
        
        #endregion
        
        #region Nested type: ReadOnlyReportEntryList

        /// <summary>
        /// Read-only wrapper. Every mutating member throws ReadOnlyException, while reads and
        /// enumeration go to the shared backing list of the wrapped instance.
        /// </summary>
        private class ReadOnlyReportEntryList : ReportEntryList
        {
            public ReadOnlyReportEntryList(ReportEntryList list) : base(Tag.X)
            {
                m_Entries = list.m_Entries;
            }

            public override void Add(ReportEntry item)
            {
                throw new ReadOnlyException();
            }

            public override void Clear()
            {
                throw new ReadOnlyException();
            }

            public override bool IsReadOnly
            {
                get { return true; }
            }

            public override bool Remove(ReportEntry item)
            {
                throw new ReadOnlyException();
            }

            public override void Insert(int index, ReportEntry item)
            {
                throw new ReadOnlyException();
            }

            public override void RemoveAt(int index)
            {
                throw new ReadOnlyException();
            }

            public override ReportEntry this[int index]
            {
                // The getter is inherited from the base indexer, so reads keep the null-past-end
                // behaviour.
                set { throw new ReadOnlyException(); }
            }
        }

        #endregion
    }
}
