/*
 * Keeps an ordered list of objects that each expose a string Key, so callers can reach items by
 * position or by key. Key lookups scan the list one item at a time and compare keys with a
 * StringComparer, which is ordinal unless one is passed to the constructor. Every change runs
 * through the Internal* methods: they update the underlying List, call HookObject or UnHookObject
 * on the items involved, and, for inserts, removals and clears, increment a version counter that
 * the enumerator checks. The public mutators then raise ListChanged so IBindingList consumers can
 * refresh, while property-based sorting, searching and AddNew throw NotSupportedException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace SyveTia.Common.Collections
{
    /// <summary>
    /// An implementation of a typed collection of key-providing objects
    /// </summary>
    public class KeyedObjectList<T> : KeyedObjectCollectionBase<T>, IList<T>, IBindingList
    where T : IKeyedSubObject
    {
        /// <summary>
        /// The underlying list object.
        /// </summary>
        private List<T> mArray;
        /// <summary>
        /// InternalInsert, InternalRemove(int) and InternalClear increment this; GetEnumerator
        /// saves a copy when it starts and compares it through CheckEnumVersion before each item.
        /// </summary>
        [NonSerialized]
        protected int mVersion;

        /// <summary>
        /// Initial capacity used by the constructors that take no capacity argument.
        /// </summary>
        private const int DEFAULT_CAPACITY = 16;

        #region Indexors

        /// <summary>
        /// The getter returns default(T) when no key matches, through GetItem(string); the setter
        /// passes the key and new item to InternalReplace(string, T).
        /// </summary>
        public override T this[string key]
        {
            get { return GetItem( key ); }
            set { InternalReplace( key, value ); }
        }

        /// <summary>
        /// The getter lets the List throw ArgumentOutOfRangeException outside 0..Count-1; the
        /// setter validates the new key, swaps hooks and raises ItemDeleted then ItemAdded through
        /// InternalReplace.
        /// </summary>
        public T this[int index]
        {
            get { return mArray[index]; }
            set { InternalReplace( index, value ); }
        }

        #endregion

        #region Properties
        public virtual int Capacity
        {
            get { return mArray.Capacity; }
            set { mArray.Capacity = value; }
        }
        public override bool IsFixedSize
        {
            get { return false; }
        }

        public override bool IsReadOnly
        {
            get { return false; }
        }

        public override int Count
        {
            get { return mArray.Count; }
        }

        public override bool IsSynchronized
        {
            get { return false; }
        }

        public override object SyncRoot
        {
            get { return mArray; }
        }
        #endregion

        /// <summary>
        /// Used only by InternalIndexOf(string); for example, with StringComparer.OrdinalIgnoreCase
        /// the keys "abc" and "ABC" count as the same key.
        /// </summary>
        private StringComparer m_Comparer = StringComparer.Ordinal;

        #region Constructor/Destructor
        public KeyedObjectList()
        {
            mArray = new List<T>( DEFAULT_CAPACITY );
        }

        /// <summary>
        /// The given comparer replaces the ordinal default for every key lookup.
        /// </summary>
        public KeyedObjectList( StringComparer comparer )
        {
            mArray = new List<T>( DEFAULT_CAPACITY );
            m_Comparer = comparer;
        }

        public KeyedObjectList( int capacity )
        {
            mArray = new List<T>( capacity );
        }

        public KeyedObjectList( int capacity, StringComparer comparer )
        {
            mArray = new List<T>( capacity );
            m_Comparer = comparer;
        }
        #endregion
        #region Supporting Methods
        /// <summary>
        /// Throws unless index lies in 0..Count-1; with three items, index 3 or -1 fails.
        /// </summary>
        protected void CheckEnumIndex( int index )
        {
            if ( index < 0 || index >= mArray.Count )
            {
                throw new InvalidOperationException( "Enumerator is not on a collection element." );
            }
        }

        /// <summary>
        /// Any insert, removal or clear since the enumerator started makes the saved version differ
        /// and triggers this exception.
        /// </summary>
        protected void CheckEnumVersion( int version )
        {
            if ( version != mVersion )
            {
                throw new InvalidOperationException( "Enumerator invalidated by modification to collection." );
            }
        }
        #endregion
        #region KeyedObjectCollectionBaseElements

        /// <summary>
        /// Appends by inserting at Count, so it flows through Insert and raises ItemAdded with the
        /// new last index.
        /// </summary>
        public override void Add( T item )
        {
            Insert( Count, item );
        }

        /// <summary>
        /// Does nothing when no item's key matches under m_Comparer.
        /// </summary>
        public override void Remove( string key )
        {
            int index = InternalIndexOf( key );
            if ( index >= 0 )
                RemoveAt( index );
        }

        public override bool Remove( T item )
        {
            // Looks up by the item's Key, not by object equality, so it removes the first entry
            // with that key even if it is a different object; the return value reports whether one
            // was removed.
            int index = InternalIndexOf( item.Key );
            if ( index >= 0 )
                RemoveAt( index );
            return index >= 0;
        }
        #endregion
        #region Delegates

        // Events
        private event ListChangedEventHandler mListChanged;
        /// <summary>
        /// Explicit accessors forward to the private mListChanged field that OnListChanged invokes.
        /// </summary>
        public event ListChangedEventHandler ListChanged
        {
            add { mListChanged += value; }
            remove { mListChanged -= value; }
        }
        #endregion
        #region Methods
        /// <summary>
        /// Sorts the KeyedObjectCollection by key using the current culture
        /// </summary>
        public void Sort()
        {
            // Orders by key with culture-sensitive comparison regardless of m_Comparer, reordering
            // mArray in place.
            mArray.Sort( new KeyedObjectComparer<T>( StringComparison.CurrentCulture ) );
        }

        /// <summary>
        /// Sorts the KeyedObjectCollection based upon the provided comparer
        /// </summary>
        /// <param name="comparer">the comparer to use</param>
        public void Sort( IComparer<T> comparer )
        {
            mArray.Sort( comparer );
        }

        /// <summary>
        /// Sorts the KeyedObjectCollection based upon the provided comparer
        /// </summary>
        public void Sort( int index, int count,IComparer<T> comparer )
        {
            mArray.Sort( index, count, comparer );
        }

        public override IEnumerator<T> GetEnumerator()
        {
            // The iterator body runs lazily, so the version is captured on the first MoveNext, not
            // when GetEnumerator is called.
            int version = mVersion;
            foreach ( T item in mArray )
            {
                CheckEnumVersion( version );
                yield return item;
            }
        }

        /// <summary>
        /// Inserts a value at the specified index
        /// </summary>
        /// <param name="index">the position to insert the value</param>
        /// <param name="item">the values  to insert</param>
        public virtual void Insert( int index, T item )
        {
            // Index may equal Count to append; the List throws ArgumentOutOfRangeException beyond
            // that, before any event is raised.
            InternalInsert( index, item );
            OnListChanged( new ListChangedEventArgs( ListChangedType.ItemAdded, index ) );
        }

        public int IndexOf( T item )
        {
            // Matches with object.Equals, whereas IndexOf(string) matches keys with m_Comparer.
            return InternalIndexOf( item );
        }

        public int IndexOf( string key )
        {
            return InternalIndexOf( key );
        }
        #endregion

        #region IList Members

        public void ForEach(Action<T> action)
        {
            // These wrappers pass straight to the underlying List; FindAll returns a new List, so
            // changing it leaves this collection unchanged.
            mArray.ForEach(action);
        }

        public T Find(Predicate<T> match)
        {
            return mArray.Find(match);
        }

        public List<T> FindAll(Predicate<T> match)
        {
            return mArray.FindAll(match);
        }

        public int FindIndex(Predicate<T> match)
        {
            return mArray.FindIndex(match);
        }

        public int FindIndex(int startIndex, Predicate<T> match)
        {
            return mArray.FindIndex(startIndex, match);
        }

        int IList.Add( object value )
        {
            // The cast throws InvalidCastException for a value that is not a T; since Add always
            // appends, Count - 1 is the new item's position.
            Add( (T)value );
            return mArray.Count - 1;
        }

        bool IList.Contains( object value )
        {
            // Compares by object.Equals rather than by key.
            return ContainsValue( (T)value );
        }


        int IList.IndexOf( object value )
        {
            return InternalIndexOf( (T)value );
        }

        void IList.Insert( int index, object value )
        {
            Insert( index, (T)value );
        }

        void IList.Remove( object value )
        {
            // Removes by the value's key, matching IList.Remove to Remove(string).
            Remove( ( (T)value ).Key );
        }

        object IList.this[int index]
        {
            get
            {
                return GetItem( index );
            }
            set
            {
                // Routes through InternalReplace so the key is validated and hooks and events
                // match the typed indexer.
                InternalReplace( index, (T)value );
            }
        }

        public virtual void RemoveAt( int index )
        {
            // The event carries the index the item occupied before removal.
            InternalRemove( index );
            OnListChanged( new ListChangedEventArgs( ListChangedType.ItemDeleted, index ) );
        }
        #endregion

        #region  KeyedObjectCollectionBase Members
        public override bool ContainsKey( string key )
        {
            return InternalIndexOf( key ) >= 0;
        }

        public override bool ContainsValue( T value )
        {
            return InternalIndexOf( value ) >= 0;
        }

        protected virtual T GetItem( int index )
        {
            return mArray[index];
        }

        protected override T GetItem( string key )
        {
            // Returns default(T) when the key is absent, so callers cannot tell a missing key from
            // a stored default.
            T result = default( T );
            int index = InternalIndexOf( key );
            if ( index >= 0 )
                result = GetItem( index );
            return result;
        }

        protected virtual int InternalIndexOf( string key )
        {
            // Linear scan, so cost grows with Count; with duplicate keys the earliest match wins.
            for ( int i = 0; i != mArray.Count; ++i )
            {
                if ( m_Comparer.Compare( mArray[i].Key, key ) == 0 )
                {
                    return i;
                }
            }
            return -1;
        }

        protected virtual int InternalIndexOf( T value )
        {
            for ( int i = 0; i != mArray.Count; ++i )
            {
                // object.Equals uses T's own Equals override when it has one, otherwise reference
                // identity.
                if ( object.Equals( mArray[i], value ) )
                {
                    return i;
                }
            }
            return -1;
        }

        protected override void InternalAdd( T value )
        {
            // Appends without raising ListChanged, unlike Add; InternalAddRange relies on this.
            InternalInsert( mArray.Count, value );
        }

        protected virtual void InternalInsert( int index, T item )
        {
            // Hooks the item only after it is stored, then bumps the version; no key validation or
            // event happens here.
            mArray.Insert( index, item );
            HookObject( item );

            mVersion++;
        }

        /// <summary>
        /// Returns false instead of throwing when no key matches.
        /// </summary>
        protected override bool InternalRemove( string key )
        {
            int index = InternalIndexOf( key );
            if ( index < 0 )
            {
                return false;
            }
            InternalRemove( index );
            return true;
        }

        protected override bool InternalRemove( T keyedObj )
        {
            // Finds the item by object.Equals, so a different object with the same key is not
            // removed.
            int index = InternalIndexOf( keyedObj );
            if ( index < 0 )
            {
                return false;
            }
            return InternalRemove( index );
        }

        protected virtual bool InternalRemove( int index )
        {
            // The removed item is kept so it can be unhooked after leaving the list; the index
            // must be valid or the List throws.
            T track = mArray[index];
            mArray.RemoveAt( index );
            mVersion++;
            UnHookObject( track );
            return true;
        }

        protected override void InternalClear()
        {
            // Bumps the version, unhooks every item while the list still holds them, then clears
            // and raises a single Reset event with index 0.
            mVersion++;
            for ( int i = 0; i < mArray.Count; ++i )
                UnHookObject( mArray[i] );
            mArray.Clear();
            OnListChanged( new ListChangedEventArgs( ListChangedType.Reset, 0 ) );
        }

        protected virtual void InternalReplace( int index, T value )
        {
            // ValidateKey runs first, so a rejected key throws before the list changes; the
            // replacement is reported as ItemDeleted followed by ItemAdded at the same index.
            this.ValidateKey( value.Key );
            T oldItem = mArray[index];
            mArray[index] = value;
            UnHookObject( oldItem );
            HookObject( value );
            OnListChanged( new ListChangedEventArgs( ListChangedType.ItemDeleted, index ) );
            OnListChanged( new ListChangedEventArgs( ListChangedType.ItemAdded, index ) );

        }
        #endregion

        #region ICopyable6Line
        protected override void InternalCopyTo( T[] array, int start )
        {
            mArray.CopyTo( array, start );
        }

        protected override void InternalCopyTo( System.Array array, int start )
        {
            // Requires room for every element from start on; for example, Count 5, start 3 and
            // Length 7 gives 8 > 7 and throws.
            int count = Count;
            if ( start + count > array.Length )
            {
                throw new ArgumentException( "Cannot fit elements in specified range" );
            }
            for ( int i = 0; i < count; ++i )
            {
                // SetValue stores each item through the Array API, so any array whose element type
                // can hold a T is accepted.
                array.SetValue( this[i], i + start );
            }
        }

        #endregion

        #region INotifyListChanged
        /// <summary>
        /// Uses this collection as the sender.
        /// </summary>
        protected void OnListChanged( ListChangedEventArgs changedEvent )
        {
            OnListChanged( this, changedEvent );
        }

        protected virtual void OnListChanged( object sender, ListChangedEventArgs changedEvent )
        {
            // Invokes handlers only when at least one is attached.
            if ( mListChanged != null )
                mListChanged( sender, changedEvent );
        }
        #endregion

        #region IBindingList Members

        public virtual void AddIndex( PropertyDescriptor property )
        {
            // The binding-list members report change notification and editing as supported, and
            // AllowNew and AllowRemove as false; index, sort and property-search operations throw
            // NotSupportedException.
            throw new NotSupportedException();
        }

        public virtual bool AllowNew
        {
            get { return false; }
        }

        public virtual void ApplySort( PropertyDescriptor property, ListSortDirection direction )
        {
            throw new NotSupportedException();
        }

        public virtual PropertyDescriptor SortProperty
        {
            get { throw new NotSupportedException(); }
        }

        public virtual int Find( PropertyDescriptor property, object key )
        {
            throw new NotSupportedException();
        }

        public virtual bool SupportsSorting
        {
            get { return false; }
        }

        public virtual bool IsSorted
        {
            get { throw new NotSupportedException(); }
        }

        public virtual bool AllowRemove
        {
            get { return false; }
        }

        public virtual bool SupportsSearching
        {
            get { return false; }
        }

        public virtual ListSortDirection SortDirection
        {
            get { throw new NotSupportedException(); }
        }

        public virtual bool SupportsChangeNotification
        {
            // True because Insert, RemoveAt, InternalReplace and InternalClear raise ListChanged.
            get { return true; }
        }

        public virtual void RemoveSort()
        {
            throw new NotSupportedException();
        }
        public virtual object AddNew()
        {
            throw new NotSupportedException();
        }

        public virtual bool AllowEdit
        {
            get { return true; }
        }

        public virtual void RemoveIndex( PropertyDescriptor property )
        {
            throw new NotSupportedException();
        }
        #endregion

        #region InternalAddRange collection
        protected virtual void InternalAddRange( KeyedObjectList<T> c )
        {
            // Each item goes through InternalAdd, so it is hooked and the version bumped, but no
            // ListChanged event is raised per item.
            foreach ( T obj in c )
                InternalAdd( obj );

        }

        protected virtual void InternalAddRange( T[] a )
        {
            // Same as the list overload, appending the array's items in array order.
            foreach ( T obj in a )
                InternalAdd( obj );
        }
        #endregion
    }
}
