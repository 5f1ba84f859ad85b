/*
 * Stores XRef objects in a growable array where only the first _count slots are in use, and offers
 * list operations, lookup by each element's Name, searching and sorting. Every change increments
 * _version, and the private Enumerator compares its snapshot of it, so changing the list while
 * enumerating makes the enumerator throw. ReadOnly, Synchronized and Unique return nested
 * subclasses built through the private Tag constructor. Those allocate no array of their own and
 * pass each call on to the wrapped collection, adding a refusal, a lock or a duplicate check.
 */
namespace SyveTia.Tools.FrameMaker
{
	using System;
	using System.Collections;


    /// <summary>Represents a strongly typed collection of
    /// <see cref="SyveTia.Tools.FrameMaker.XRef"/> objects.</summary>
    [Serializable()]
    public class XRefCollection : IXRefList, IList, ICollection, IEnumerable, ICloneable
    {
        // The initial capacity of this list.
        private const int _defaultCapacity = 16;

        // The elements of this list.
        private XRef[] _array = null;

        // The number of elements in this list.
        private int _count = 0;

        // The number of modifications to this list.
        [NonSerialized()]
        private int _version = 0;

        // Used by the wrapper classes; allocates no array.
        private XRefCollection(Tag tag)
        {
        }

        /// <summary>Initializes a new instance of the
        /// <c>XRefCollection</c> class that is empty and has the
        /// default initial capacity.</summary>
        public XRefCollection()
        {
            // Starts with room for 16 elements, so the first 16 Add calls need no resize.
            _array = new XRef[_defaultCapacity];
        }

        /// <summary>Initializes a new instance of the
        /// <c>XRefCollection</c> class that is empty and has the
        /// specified initial capacity.</summary>
        public XRefCollection(int capacity)
        {
            // Zero is accepted and gives an empty array; the first Add then grows it to the
            // default 16 through EnsureCapacity.
            if (capacity < 0)
                throw new ArgumentOutOfRangeException("capacity",
                    capacity, "Argument cannot be negative.");
            _array = new XRef[capacity];
        }

        /// <summary>Initializes a new instance of the
        /// <c>XRefCollection</c> class with the elements copied from
        /// the specified collection.</summary>
        public XRefCollection(XRefCollection collection)
        {
            if (collection == null)
                throw new ArgumentNullException("collection");
            // The array is sized to exactly the source count, so the AddRange below never has to
            // grow it.
            _array = new XRef[collection.Count];
            AddRange(collection);
        }

        /// <summary>Initializes a new instance of the
        /// <c>XRefCollection</c> class with the elements copied from
        /// the specified array.</summary>
        public XRefCollection(XRef[] array)
        {
            if (array == null)
                throw new ArgumentNullException("array");
            // Sized exactly to the source, and AddRange copies references, so this list and the
            // source array share the same XRef objects.
            _array = new XRef[array.Length];
            AddRange(array);
        }

        /// <summary>This is the underlying array used to implement the
        /// collection.</summary>
        protected virtual XRef[] InnerArray
        {
            get
            {
                // Wrappers override this to return the wrapped collection's array, which lets
                // AddRange copy straight out of a wrapper passed as its source.
                return _array;
            }
        }

        /// <summary>Gets or sets the total number of elements the
        /// collection can hold without resizing.</summary>
        public virtual int Capacity
        {
            get
            {
                return _array.Length;
            }
            set
            {
                // Setting the current size changes nothing, so TrimToSize on an already trimmed
                // list allocates no new array.
                if (value == _array.Length)
                {
                    return;
                }
                // Shrinking below Count would drop elements, so it is refused; e.g. with Count 5,
                // Capacity = 4 throws while Capacity = 5 is allowed.
                if (value < _count)
                {
                    throw new ArgumentOutOfRangeException("Capacity",
                        value, "Value cannot be less than Count.");
                }
                // Zero can only get here when Count is 0, because of the check above; e.g.
                // TrimToSize on an empty list with capacity 32 leaves capacity 16, not 0.
                if (value == 0)
                {
                    // revert to default list
                    _array = new XRef[_defaultCapacity];
                }
                else
                {
                    // allocate new array of specified size
                    XRef[] newArray = new XRef[value];
                    // copy old array into new array
                    Array.Copy(_array, newArray, _count);
                    // Only the first _count slots are copied; the rest of the new array starts
                    // null.
                    _array = newArray;
                }
            }
        }

        /// <summary>Gets the number of elements contained in the
        /// collection.</summary>
        public virtual int Count
        {
            get
            {
                // This is the number of slots in use, not the array length; the removal methods
                // keep every slot from _count to the end null.
                return _count;
            }
        }

        /// <summary>Gets a value indicating whether the collection has
        /// a fixed size.</summary>
        public virtual bool IsFixedSize
        {
            get
            {
                return false;
            }
        }

        /// <summary>Gets a value indicating whether the collection is
        /// read-only.</summary>
        /// <remarks>If <c>IsReadOnly</c> returns true, then the
        /// collection cannot be modified.</remarks>
        public virtual bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        /// <summary>Gets a value indicating whether the collection is
        /// thread safe.</summary>
        public virtual bool IsSynchronized
        {
            get
            {
                return false;
            }
        }

        /// <summary>Gets a value indicating whether values in the
        /// collection are unique.</summary>
        /// <remarks>If <c>IsUnique</c> returns true, then the
        /// collection will not allow duplicate values to be added or
        /// updated.</remarks>
        public virtual bool IsUnique
        {
            get
            {
                // The base list accepts duplicates; only the wrapper returned by Unique reports
                // true.
                return false;
            }
        }

        public XRef this[string key]
        {
            get
            {
                // Unlike the int indexer, an unknown name gives null rather than an exception; the
                // call goes through the virtual GetByKey, so on a wrapper it reaches the wrapped
                // list.
                return this.GetByKey(key);
            }
        }

        /// <summary>Gets or sets the element at the specified
        /// index.</summary>
        public virtual XRef this[int index]
        {
            get
            {
                // Only indices below Count are valid, even when the array has spare capacity
                // beyond it.
                ValidateIndex(index); // throws
                return _array[index];
            }
            set
            {
                ValidateIndex(index); // throws
                // Replacing an element counts as a change, so an open enumerator throws on its
                // next step.
                ++_version;
                _array[index] = (XRef)value;
            }
        }

        object IList.this[int index]
        {
            get
            {
                // The non-generic IList members cast and forward to the typed members, so a value
                // that is not an XRef throws InvalidCastException there.
                return this[index];
            }
            set
            {
                this[index] = (XRef)value;
            }
        }

        /// <summary>Gets an object that can be used to synchronize
        /// access to the collection.</summary>
        public virtual object SyncRoot
        {
            get
            {
                // The base list locks on itself; SyncList takes this object as its lock, so every
                // synchronized wrapper around the same list shares one lock.
                return this;
            }
        }

        /// <summary>Adds an item to the collection.</summary>
        public virtual int Add(XRef value)
        {
            // Grows only when every slot is in use; e.g. the 17th Add on a default list doubles
            // the array to 32.
            if (_count == _array.Length)
                EnsureCapacity(_count + 1);
            ++_version;
            _array[_count] = (XRef)value;
            // Returns the index the value was stored at, then increments; on an empty list the
            // first Add returns 0 and leaves Count at 1.
            return _count++;
        }

        int IList.Add(object value)
        {
            return this.Add((XRef)value);
        }

        /// <summary>Adds the specified collection to the end of the
        /// collection.</summary>
        public virtual void AddRange(XRefCollection collection)
        {
            if (collection == null)
                throw new ArgumentNullException("collection");
            // An empty source returns before the version is incremented, so adding nothing leaves
            // open enumerators valid.
            if (collection.Count == 0)
                return;
            // Grows to at least the combined size; e.g. Count 10 with capacity 16 plus 40 new
            // items gives max(32, 50) = 50 slots.
            if ((_count + collection.Count) > _array.Length)
                EnsureCapacity(_count + collection.Count);
            ++_version;
            // Reads the source through InnerArray, so a wrapper passed as the source still
            // supplies its wrapped array; only references are copied.
            Array.Copy(collection.InnerArray, 0, _array,
                _count, collection.Count);
            _count += collection.Count;
        }

        /// <summary>Adds the specified array to the end of the
        /// collection.</summary>
        public virtual void AddRange(XRef[] array)
        {
            if (array == null)
                throw new ArgumentNullException("array");
            // Same rules as the collection overload: an empty array is not a change, and growth is
            // to at least Count plus the array length.
            if (array.Length == 0)
                return;
            if ((_count + array.Length) > _array.Length)
                EnsureCapacity(_count + array.Length);
            ++_version;
            Array.Copy(array, 0, _array, _count, array.Length);
            _count += array.Length;
        }

        /// <summary>Uses a binary search algorithm to locate a
        /// specific element in the sorted collection.</summary>
        public virtual int BinarySearch(XRef value)
        {
            // Searches only the used slots with the default comparer, so the list must already be
            // sorted in that order; a negative result is the bitwise complement of the index where
            // the value would belong.
            return Array.BinarySearch(_array, 0, _count, value);
        }

        /// <summary>Removes all elements from this collection.</summary>
        public virtual void Clear()
        {
            // Clearing an empty list is not a change, so open enumerators stay valid.
            if (_count == 0)
                return;
            ++_version;
            // Only the used slots are set to null; the capacity stays as it was.
            Array.Clear(_array, 0, _count);
            _count = 0;
        }

        /// <summary>Returns a copy of the collection.</summary>
        public virtual object Clone()
        {
            // The copy's capacity equals Count, so the clone of an empty list has a zero-length
            // array and grows to 16 on its first Add. The XRef objects are shared, not copied.
            XRefCollection newCollection = new XRefCollection(_count);
            Array.Copy(_array, 0, newCollection._array, 0, _count);
            newCollection._count = _count;
            // The version is carried over, but enumerators of this list hold a reference to this
            // list, so the clone's version does not affect them.
            newCollection._version = _version;
            return newCollection;
        }

        /// <summary>Indicates whether a specific value is in the
        /// collection.</summary>
        public bool Contains(XRef value)
        {
            // Matching is done by IndexOf through Equals; XRef as shown does not override Equals,
            // so only the same instance is found, not one with the same name and definition.
            return (IndexOf(value) >= 0);
        }

        bool IList.Contains(object value)
        {
            return this.Contains((XRef)value);
        }

        /// <summary>Indicates whether a given key name is defined in
        /// the collection.</summary>
        public bool ContainsKey(string key)
        {
            return (this.IndexOfKey(key) >= 0);
        }

        /// <summary>Copies the entire collection to a compatible
        /// one-dimensional array, starting at the beginning of the
        /// target array.</summary>
        public virtual void CopyTo(XRef[] array)
        {
            CheckTargetArray(array, 0);
            // CheckTargetArray has already made sure the target can hold all Count elements from
            // index 0.
            Array.Copy(_array, array, _count);
        }

        /// <summary>Copies the entire collection to a compatible
        /// one-dimensional array, starting at the specified index of
        /// the target array.</summary>
        public virtual void CopyTo(XRef[] array, int arrayIndex)
        {
            CheckTargetArray(array, arrayIndex);
            // Copies Count elements starting at arrayIndex; e.g. Count 3 into a length 5 array at
            // index 2 fills slots 2 to 4.
            Array.Copy(_array, 0, array, arrayIndex, _count);
        }

        void ICollection.CopyTo(Array array, int arrayIndex)
        {
            CheckTargetArray(array, arrayIndex);
            // The cast means the target must be an XRef array; an array of any other element type
            // throws InvalidCastException.
            this.CopyTo((XRef[])array, arrayIndex);
        }

        public virtual XRef GetByKey(string key)
        {
            int index = IndexOfKey(key);
            // When several elements share a name, only the first one found by IndexOfKey is
            // returned.
            if (index >= 0)
                return _array[index];
            return null;
        }

        /// <summary>Gets an enumerator for this
        /// collection.</summary>
        public virtual IXRefEnumerator GetEnumerator()
        {
            // The enumerator captures the current version; any change made afterwards makes its
            // MoveNext, Reset and Current throw.
            return new Enumerator(this);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return (IEnumerator)this.GetEnumerator();
        }

        public virtual int IndexOf(XRef value)
        {
            // Only the used slots are searched, so the null slots past Count never match a null
            // value.
            return Array.IndexOf(_array, value, 0, _count);
        }

        int IList.IndexOf(object value)
        {
            return this.IndexOf((XRef)value);
        }

        public virtual int IndexOfKey(string key)
        {
            // A linear scan in index order; the first match wins.
            for (int i = 0; i < _count; i++)
            {
                // Null entries are skipped so that reading Name does not throw on them.
                if (_array[i] == null)
                    continue;

                // String == compares ordinally and with case, so "Heading" does not match
                // "heading".
                if (_array[i].Name == key)
                    return i;
            }
            return -1;
        }

        /// <summary>Inserts an element into the collection at the
        /// specified index.</summary>
        public virtual void Insert(int index, XRef value)
        {
            // The index may equal Count, which appends; anything beyond that would leave a gap, so
            // it is refused.
            if (index < 0)
                throw new ArgumentOutOfRangeException("index",
                    index, "Argument cannot be negative.");
            if (index > _count)
                throw new ArgumentOutOfRangeException("index",
                    index, "Argument cannot exceed Count.");
            if (_count == _array.Length)
                EnsureCapacity(_count + 1);
            ++_version;
            // Shifts the tail one slot right; e.g. with Count 4 and index 1, elements 1 to 3 move
            // into slots 2 to 4 before the value is stored at 1.
            if (index < _count)
            {
                Array.Copy(_array, index, _array, index + 1,
                    _count - index);
            }
            _array[index] = (XRef)value;
            _count++;
        }

        void IList.Insert(int index, object value)
        {
            this.Insert(index, (XRef)value);
        }

        /// <summary>Returns a read-only
        /// <see cref="XRef"/> wrapper for the specified
        /// collection.</summary>
        public static XRefCollection ReadOnly(XRefCollection collection)
        {
            if (collection == null)
                throw new ArgumentNullException("collection");
            // The wrapper holds the given list itself, so later changes made directly to that list
            // are visible through the wrapper.
            return new ReadOnlyList(collection);
        }

        /// <summary>Removes the first occurrence of the value from the
        /// collection.</summary>
        public virtual void Remove(XRef value)
        {
            // An absent value is ignored rather than reported, and only the first occurrence is
            // removed.
            int index = IndexOf(value);
            if (index >= 0)
                RemoveAt(index);
        }

        void IList.Remove(object value)
        {
            this.Remove((XRef)value);
        }

        /// <summary>Removes the element at the specified index from
        /// the collection.</summary>
        public virtual void RemoveAt(int index)
        {
            ValidateIndex(index); // throws
            ++_version;
            // Count is decremented before the comparison, so removing the last element skips the
            // shift. E.g. Count 5, index 2: Count becomes 4, elements 3 and 4 move to slots 2 and
            // 3, and slot 4 is set to null.
            if (index < --_count)
            {
                Array.Copy(_array, index + 1, _array, index,
                    _count - index);
            }
            // Clearing the vacated slot keeps every slot from Count onward null.
            _array[_count] = null;
        }

        /// <summary>Removes a range of elements from this
        /// collection.</summary>
        public virtual void RemoveRange(int index, int count)
        {
            if (index < 0)
                throw new ArgumentOutOfRangeException("index",
                    index, "Argument cannot be negative.");
            if (count < 0)
                throw new ArgumentOutOfRangeException("count",
                    count, "Argument cannot be negative.");
            // The range must lie entirely within the used slots; e.g. with Count 10, index 8 and
            // count 3 throws.
            if ((index + count) > _count)
                throw new ArgumentException(
                    "Arguments denote invalid range of elements.");
            if (count == 0)
                return;
            ++_version;
            // Example: Count 10, index 2, count 3 makes Count 7, moves elements 5 to 9 into slots
            // 2 to 6, then clears slots 7 to 9.
            _count -= count;
            if (index < _count)
            {
                Array.Copy(_array, index + count, _array,
                    index, _count - index);
            }
            Array.Clear(_array, _count, count);
        }

        /// <summary>Reverses the order of elements in the
        /// collection.</summary>
        public virtual void Reverse()
        {
            // Zero or one element is already in order, so nothing changes and the version is left
            // alone.
            if (_count <= 1)
                return;
            ++_version;
            Array.Reverse(_array, 0, _count);
        }

        /// <summary>Reverses the order of elements in the specified
        /// range.</summary>
        public virtual void Reverse(int index, int count)
        {
            if (index < 0)
                throw new ArgumentOutOfRangeException("index", index,
                    "Argument cannot be negative.");
            if (count < 0)
                throw new ArgumentOutOfRangeException("count", count,
                    "Argument cannot be negative.");
            if (index + count > _count)
                throw new ArgumentException(
                    "Arguments denote invalid range of elements.");
            // A range of zero or one element, or a list that short, needs no reversing, so the
            // version is not incremented.
            if ((count <= 1) || (_count <= 1))
                return;
            ++_version;
            Array.Reverse(_array, index, count);
        }

        /// <summary>Sorts the elements in the entire collection using
        /// the System.Collections.Generic.Comparer&lt;T&gt;.Default
        /// comparer.</summary>
        public virtual void Sort()
        {
            if (_count <= 1)
                return;
            ++_version;
            // Sorts only the used slots with the default comparer; Array.Sort throws
            // InvalidOperationException if the elements cannot be compared with it.
            Array.Sort(_array, 0, _count);
        }

        /// <summary>Sorts the elements in the collection using the
        /// specified comparer.</summary>
        public virtual void Sort(IComparer comparer)
        {
            if (_count <= 1)
                return;
            ++_version;
            // A null comparer makes Array.Sort fall back to the default comparer.
            Array.Sort(_array, 0, _count, comparer);
        }

        /// <summary>Sorts the elements in a range of elements in
        /// collection using the specified comparer.</summary>
        public virtual void Sort(int index, int count, IComparer comparer)
        {
            if (index < 0)
                throw new ArgumentOutOfRangeException("index", index,
                    "Argument cannot be negative.");
            if (count < 0)
                throw new ArgumentOutOfRangeException("count", count,
                    "Argument cannot be negative.");
            if (index + count > _count)
                throw new ArgumentException(
                    "Arguments denote invalid range of elements.");
            if ((count <= 1) || (_count <= 1))
                return;
            ++_version;
            Array.Sort(_array, index, count, comparer);
        }

        /// <summary>Returns a synchronized
        /// <see cref="XRef"/> wrapper for the specified
        /// collection.</summary>
        public static XRefCollection Synchronized(
            XRefCollection collection)
        {
            if (collection == null)
                throw new ArgumentNullException("collection");
            // Locks on the given list's SyncRoot, so code that locks that object directly is
            // serialized with the wrapper's calls.
            return new SyncList(collection);
        }

        /// <summary>Copies this collection to a new array.</summary>
        public virtual XRef[] ToArray()
        {
            XRef[] array = new XRef[_count];
            // The result is sized to Count, not to the capacity, and holds the same XRef
            // references.
            Array.Copy(_array, array, _count);
            return array;
        }

        /// <summary>Sets the capacity to the actual number of elements
        /// in the collection.</summary>
        public virtual void TrimToSize()
        {
            // Goes through the Capacity setter, so an empty list ends up with the default 16 slots
            // rather than none.
            Capacity = _count;
        }

        /// <summary>Returns a
        /// <see cref="XRef"/> wrapper for the specified
        /// collection that prevents duplication of its
        /// elements.</summary>
        public static XRefCollection Unique(XRefCollection collection)
        {
            if (collection == null)
                throw new ArgumentNullException("collection");
            // Each element is compared with the ones before it, and index 0 has nothing before it,
            // so the loop stops at 1. E.g. for [a, b, a], at i = 2 IndexOf(a) is 0, which is less
            // than 2, so it throws.
            for (int i = collection.Count - 1; i > 0; --i)
            {
                if (collection.IndexOf(collection[i]) < i)
                    throw new ArgumentException("collection",
                        "Argument cannot contain duplicate elements.");
            }
            // The check covers only the current contents; the wrapper keeps the given list, and
            // changes made directly on that list are not checked.
            return new UniqueList(collection);
        }

        // Throws exception if index is out of list bounds.
        private void CheckEnumIndex(int index)
        {
            // Current is invalid before the first MoveNext (index -1) and after MoveNext has
            // returned false (index at or past Count).
            if ((index < 0) || (index >= _count))
                throw new InvalidOperationException(
                    "Enumerator is not on a collection element.");
        }

        // Throws exception if collection is modified during 
        // enumeration.
        private void CheckEnumVersion(int version)
        {
            if (version != _version)
                throw new InvalidOperationException(
                    "Enumerator invalidated by modification to" +
                        " collection.");
        }

        // Throws exception if target array is invalid.
        private void CheckTargetArray(Array array, int arrayIndex)
        {
            if (array == null)
                throw new ArgumentNullException("array");
            if (array.Rank > 1)
                throw new ArgumentException(
                    "Argument cannot be multidimensional.", "array");
            if (arrayIndex < 0)
                throw new ArgumentOutOfRangeException("arrayIndex",
                    arrayIndex, "Argument cannot be negative.");
            if (arrayIndex > array.Length)
                throw new ArgumentException(
                    "Argument cannot exceed array length.",
                        "arrayIndex");
            // The space from arrayIndex to the end must hold all Count elements; e.g. Count 3 fits
            // a length 5 array at index 2 but not at index 3.
            if (_count > (array.Length - arrayIndex))
                throw new ArgumentException(
                    "Argument section must be large enough for" +
                        " collection.", "array");
        }

        // Doubles the collection capacity.
        private void EnsureCapacity(int minimum)
        {
            // A zero-length array, from capacity 0 or from cloning an empty list, jumps to 16,
            // because doubling 0 would stay 0.
            int capacity = (_array.Length == 0) ? _defaultCapacity :
                (_array.Length * 2);
            // When a range needs more than double, the exact minimum is used; e.g. length 16
            // needing 50 gets 50, not 32.
            if (capacity < minimum)
                capacity = minimum;
            Capacity = capacity;
        }

        // Throws exception if index is out of list bounds.
        private void ValidateIndex(int index)
        {
            if (index < 0)
                throw new ArgumentOutOfRangeException("index",
                    index, "Argument cannot be negative.");
            if (index >= _count)
                throw new ArgumentOutOfRangeException("index",
                    index, "Argument must be less than Count.");
        }

        // Private enumerator class gives the collection an
        // enumerator.
        [Serializable()]
        private sealed class Enumerator : IXRefEnumerator, IEnumerator
        {
            /// <summary>
            /// The list being walked; reads go through its virtual indexer and Count.
            /// </summary>
            private readonly XRefCollection _collection;
            /// <summary>
            /// The list's version when this enumerator was made; any later change makes every
            /// member throw.
            /// </summary>
            private readonly int _version;
            private      int _index;

            // Initializes a new Enumerator instance.
            internal Enumerator(XRefCollection collection)
            {
                _collection = collection;
                _version = collection._version;
                // Starts before the first element, so MoveNext must be called before Current.
                _index = -1;
            }

            public XRef Current
            {
                get
                {
                    // The position check comes first, so reading Current before MoveNext reports a
                    // position error even if the list has also changed.
                    _collection.CheckEnumIndex(_index);
                    _collection.CheckEnumVersion(_version);
                    return _collection[_index];
                }
            }

            object IEnumerator.Current
            {
                get
                {
                    return this.Current;
                }
            }

            public bool MoveNext()
            {
                _collection.CheckEnumVersion(_version);
                // The index keeps advancing past the end, and each further call still returns
                // false.
                return (++_index < _collection.Count);
            }

            public void Reset()
            {
                _collection.CheckEnumVersion(_version);
                // Reset is refused after a change just as MoveNext is; a new enumerator is needed
                // then.
                _index = -1;
            }
        }

        // Private class implements read-only access to a given
        // collection.
        [Serializable()]
        private sealed class ReadOnlyList : XRefCollection
        {
            // The collection for which this is a read-only wrapper.
            private      XRefCollection _collection;

            // Initializes a new ReadOnlyList instance.
            internal ReadOnlyList(XRefCollection collection)
                : base(Tag.Default)
            {
                // Through the Tag constructor the base _array stays null, so the members that read
                // it are overridden here to go to _collection instead.
                _collection = collection;
            }

            protected override XRef[] InnerArray
            {
                get
                {
                    // Exposed so that AddRange on another list can copy from the wrapped list's
                    // array directly.
                    return _collection.InnerArray;
                }
            }

            public override int Capacity
            {
                get
                {
                    return _collection.Capacity;
                }
                set
                {
                    throw new NotSupportedException(
                        "Read-only collections cannot be modified.");
                }
            }

            public override int Count
            {
                get
                {
                    return _collection.Count;
                }
            }

            public override bool IsFixedSize
            {
                get
                {
                    // always true because ReadOnlyList cannot be
                    // modified
                    return true;
                }
            }

            public override bool IsReadOnly
            {
                get
                {
                    // always true because ReadOnlyList cannot be
                    // modified
                    return true;
                }
            }

            public override bool IsSynchronized
            {
                get
                {
                    // Reports the wrapped list's traits, so a read-only view of a synchronized or
                    // unique list keeps reporting them.
                    return _collection.IsSynchronized;
                }
            }

            public override bool IsUnique
            {
                get
                {
                    return _collection.IsUnique;
                }
            }

            public override XRef this[int index]
            {
                get
                {
                    return _collection[index];
                }
                set
                {
                    throw new NotSupportedException(
                        "Read-only collections cannot be modified.");
                }
            }

            public override object SyncRoot
            {
                get
                {
                    return _collection.SyncRoot;
                }
            }

            /// <summary>
            /// Each member that would change the list throws NotSupportedException instead of
            /// forwarding; reads still forward and see changes made directly on the wrapped list.
            /// </summary>
            public override int Add(XRef value)
            {
                throw new NotSupportedException(
                    "Read-only collections cannot be modified.");
            }

            public override void AddRange(XRefCollection collection)
            {
                throw new NotSupportedException(
                    "Read-only collections cannot be modified.");
            }

            public override void AddRange(XRef[] array)
            {
                throw new NotSupportedException(
                    "Read-only collections cannot be modified.");
            }

            public override int BinarySearch(XRef value)
            {
                return _collection.BinarySearch(value);
            }

            public override void Clear()
            {
                throw new NotSupportedException(
                    "Read-only collections cannot be modified.");
            }

            public override object Clone()
            {
                // The wrapped list is cloned, so the new wrapper guards an independent copy rather
                // than the original.
                return new ReadOnlyList((XRefCollection)_collection.Clone());
            }

            public override void CopyTo(XRef[] array)
            {
                _collection.CopyTo(array);
            }

            public override void CopyTo(XRef[] array, int arrayIndex)
            {
                _collection.CopyTo(array, arrayIndex);
            }

            public override XRef GetByKey(string key)
            {
                return _collection.GetByKey(key);
            }

            public override IXRefEnumerator GetEnumerator()
            {
                // Returns the wrapped list's enumerator, which checks that list's version, so
                // changes made directly on it still invalidate the enumeration.
                return _collection.GetEnumerator();
            }

            public override int IndexOf(XRef value)
            {
                return _collection.IndexOf(value);
            }

            public override int IndexOfKey(string key)
            {
                return _collection.IndexOfKey(key);
            }

            public override void Insert(int index, XRef value)
            {
                throw new NotSupportedException(
                    "Read-only collections cannot be modified.");
            }

            public override void Remove(XRef value)
            {
                throw new NotSupportedException(
                    "Read-only collections cannot be modified.");
            }

            public override void RemoveAt(int index)
            {
                throw new NotSupportedException(
                    "Read-only collections cannot be modified.");
            }

            public override void RemoveRange(int index, int count)
            {
                throw new NotSupportedException(
                    "Read-only collections cannot be modified.");
            }

            public override void Reverse()
            {
                throw new NotSupportedException(
                    "Read-only collections cannot be modified.");
            }

            public override void Reverse(int index, int count)
            {
                throw new NotSupportedException(
                    "Read-only collections cannot be modified.");
            }

            public override void Sort()
            {
                throw new NotSupportedException(
                    "Read-only collections cannot be modified.");
            }

            public override void Sort(IComparer comparer)
            {
                throw new NotSupportedException(
                    "Read-only collections cannot be modified.");
            }

            public override void Sort(int index, int count,
                IComparer comparer)
            {
                throw new NotSupportedException(
                    "Read-only collections cannot be modified.");
            }

            public override XRef[] ToArray()
            {
                return _collection.ToArray();
            }

            public override void TrimToSize()
            {
                throw new NotSupportedException(
                    "Read-only collections cannot be modified.");
            }
        }

        // Private class implements synchronized access to a given
        // collection.
        [Serializable()]
        private sealed class SyncList : XRefCollection
        {
            // The collection for which this is a synchronized
            // wrapper.
            private      XRefCollection _collection;

            // The object to lock.
            private      object _root;

            // Initializes a new SyncList instance.
            internal SyncList(XRefCollection collection)
                : base(Tag.Default)
            {
                // Taking the wrapped list's SyncRoot means that wrapping a SyncList again reuses
                // the same lock object.
                _root = collection.SyncRoot;
                _collection = collection;
            }

            protected override XRef[] InnerArray
            {
                get
                {
                    // Each call holds the lock only while it forwards; a sequence such as reading
                    // Count and then an element is not atomic unless the caller locks SyncRoot
                    // around it.
                    lock (_root)
                        return _collection.InnerArray;
                }
            }

            public override int Capacity
            {
                get
                {
                    lock (_root)
                        return _collection.Capacity;
                }
                set
                {
                    lock (_root)
                        _collection.Capacity = value;
                }
            }

            public override int Count
            {
                get
                {
                    lock (_root)
                        return _collection.Count;
                }
            }

            public override bool IsFixedSize
            {
                get
                {
                    return _collection.IsFixedSize;
                }
            }

            public override bool IsReadOnly
            {
                get
                {
                    return _collection.IsReadOnly;
                }
            }

            public override bool IsSynchronized
            {
                get
                {
                    // always true because collection is synchronized
                    return true;
                }
            }

            public override bool IsUnique
            {
                get
                {
                    return _collection.IsUnique;
                }
            }

            public override XRef this[int index]
            {
                get
                {
                    lock (_root)
                        return _collection[index];
                }
                set
                {
                    lock (_root)
                        _collection[index] = value;
                }
            }

            public override object SyncRoot
            {
                get
                {
                    return _root;
                }
            }

            public override int Add(XRef value)
            {
                lock (_root)
                    return _collection.Add(value);
            }

            public override void AddRange(XRefCollection collection)
            {
                lock (_root)
                    _collection.AddRange(collection);
            }

            public override void AddRange(XRef[] array)
            {
                lock (_root)
                    _collection.AddRange(array);
            }

            public override int BinarySearch(XRef value)
            {
                lock (_root)
                    return _collection.BinarySearch(value);
            }

            public override void Clear()
            {
                lock (_root)
                    _collection.Clear();
            }

            public override object Clone()
            {
                // The clone is wrapped in a new SyncList whose lock is the clone's SyncRoot, so it
                // does not share the original's lock.
                lock (_root)
                    return new SyncList((XRefCollection)_collection.Clone());
            }

            public override void CopyTo(XRef[] array)
            {
                lock (_root)
                    _collection.CopyTo(array);
            }

            public override void CopyTo(XRef[] array, int arrayIndex)
            {
                lock (_root)
                    _collection.CopyTo(array, arrayIndex);
            }

            public override XRef GetByKey(string key)
            {
                lock (_root)
                    return _collection.GetByKey(key);
            }

            public override IXRefEnumerator GetEnumerator()
            {
                // Only creating the enumerator is locked; moving through it takes no lock, so
                // callers that enumerate while others write should hold SyncRoot for the whole
                // loop.
                lock (_root)
                    return _collection.GetEnumerator();
            }

            public override int IndexOf(XRef value)
            {
                lock (_root)
                    return _collection.IndexOf(value);
            }

            public override int IndexOfKey(string key)
            {
                lock (_root)
                    return _collection.IndexOfKey(key);
            }

            public override void Insert(int index, XRef value)
            {
                lock (_root)
                    _collection.Insert(index, value);
            }

            public override void Remove(XRef value)
            {
                lock (_root)
                    _collection.Remove(value);
            }

            public override void RemoveAt(int index)
            {
                lock (_root)
                    _collection.RemoveAt(index);
            }

            public override void RemoveRange(int index, int count)
            {
                lock (_root)
                    _collection.RemoveRange(index, count);
            }

            public override void Reverse()
            {
                lock (_root)
                    _collection.Reverse();
            }

            public override void Reverse(int index, int count)
            {
                lock (_root)
                    _collection.Reverse(index, count);
            }

            public override void Sort()
            {
                lock (_root)
                    _collection.Sort();
            }

            public override void Sort(IComparer comparer)
            {
                lock (_root)
                    _collection.Sort(comparer);
            }

            public override void Sort(int index, int count,
                IComparer comparer)
            {
                lock (_root)
                    _collection.Sort(index, count, comparer);
            }

            public override XRef[] ToArray()
            {
                lock (_root)
                    return _collection.ToArray();
            }

            public override void TrimToSize()
            {
                lock (_root)
                    _collection.TrimToSize();
            }
        }

        // Private class wraps a given collection and prevents
        // duplicate elements.
        [Serializable()]
        private sealed class UniqueList : XRefCollection
        {
            // The collection for which this is a unique wrapper.
            private XRefCollection _collection;

            // Initializes a new UniqueList instance.
            internal UniqueList(XRefCollection collection)
                : base(Tag.Default)
            {
                // Duplicates are checked only on the way in; Remove, Clear, Sort and Reverse
                // cannot create duplicates and are forwarded unchecked.
                _collection = collection;
            }

            protected override XRef[] InnerArray
            {
                get
                {
                    return _collection.InnerArray;
                }
            }

            public override int Capacity
            {
                get
                {
                    return _collection.Capacity;
                }
                set
                {
                    // A capacity change only resizes the array and cannot add a duplicate, so it
                    // is forwarded without a check.
                    _collection.Capacity = value;
                }
            }

            public override int Count
            {
                get
                {
                    return _collection.Count;
                }
            }

            public override bool IsFixedSize
            {
                get
                {
                    return _collection.IsFixedSize;
                }
            }

            public override bool IsReadOnly
            {
                get
                {
                    return _collection.IsReadOnly;
                }
            }

            public override bool IsSynchronized
            {
                get
                {
                    return _collection.IsSynchronized;
                }
            }

            public override bool IsUnique
            {
                get
                {
                    // always true because UniqueList rejects
                    // duplicate elements
                    return true;
                }
            }

            public override XRef this[int index]
            {
                get
                {
                    return _collection[index];
                }
                set
                {
                    // The index is passed so that writing a value back to its own slot is allowed;
                    // e.g. with [a, b], setting [1] = b succeeds while setting [0] = b throws.
                    CheckUnique(index, value);
                    _collection[index] = value;
                }
            }

            public override object SyncRoot
            {
                get
                {
                    return _collection.SyncRoot;
                }
            }

            public override int Add(XRef value)
            {
                // Checked before forwarding, so a rejected value leaves the list unchanged.
                CheckUnique(value);
                return _collection.Add(value);
            }

            public override void AddRange(XRefCollection collection)
            {
                // Every value is checked before any is added, against the list and against the
                // values before it in the range, so a rejected range leaves the list unchanged.
                for (int i = 0; i < collection.Count; ++i)
                {
                    CheckUnique(collection[i]);
                    // IndexOf on the incoming range finds the first equal entry, so an index
                    // smaller than i means the value already appeared earlier in the range.
                    if (collection.IndexOf(collection[i]) != i)
                        throw new NotSupportedException(
                            "Unique collections cannot contain duplicate" +
                                " elements.");
                }
                _collection.AddRange(collection);
            }

            public override void AddRange(XRef[] array)
            {
                for (int i = 0; i < array.Length; ++i)
                {
                    CheckUnique(array[i]);
                    // Array.IndexOf returns the first position, so any value seen earlier in the
                    // array gives a smaller index and is rejected.
                    if (Array.IndexOf(array, array[i]) != i)
                        throw new NotSupportedException(
                            "Unique collections cannot contain duplicate" +
                                " elements.");
                }
                _collection.AddRange(array);
            }

            public override int BinarySearch(XRef value)
            {
                return _collection.BinarySearch(value);
            }

            public override void Clear()
            {
                _collection.Clear();
            }

            public override object Clone()
            {
                return new
                    UniqueList((XRefCollection)_collection.Clone());
            }

            public override void CopyTo(XRef[] array)
            {
                _collection.CopyTo(array);
            }

            public override void CopyTo(XRef[] array, int arrayIndex)
            {
                _collection.CopyTo(array, arrayIndex);
            }

            public override XRef GetByKey(string key)
            {
                return _collection.GetByKey(key);
            }

            public override IXRefEnumerator GetEnumerator()
            {
                return _collection.GetEnumerator();
            }

            public override int IndexOf(XRef value)
            {
                return _collection.IndexOf(value);
            }

            public override int IndexOfKey(string key)
            {
                return _collection.IndexOfKey(key);
            }

            public override void Insert(int index, XRef value)
            {
                // Position plays no part in the check: any existing equal value blocks the insert.
                CheckUnique(value);
                _collection.Insert(index, value);
            }

            public override void Remove(XRef value)
            {
                _collection.Remove(value);
            }

            public override void RemoveAt(int index)
            {
                _collection.RemoveAt(index);
            }

            public override void RemoveRange(int index, int count)
            {
                _collection.RemoveRange(index, count);
            }

            public override void Reverse()
            {
                _collection.Reverse();
            }

            public override void Reverse(int index, int count)
            {
                _collection.Reverse(index, count);
            }

            public override void Sort()
            {
                _collection.Sort();
            }

            public override void Sort(IComparer comparer)
            {
                _collection.Sort(comparer);
            }

            public override void Sort(int index, int count,
                IComparer comparer)
            {
                _collection.Sort(index, count, comparer);
            }

            public override XRef[] ToArray()
            {
                return _collection.ToArray();
            }

            public override void TrimToSize()
            {
                _collection.TrimToSize();
            }

            private void CheckUnique(XRef value)
            {
                // Goes through this wrapper's IndexOf, which searches the wrapped list, so
                // equality here is the same as in IndexOf.
                if (IndexOf(value) >= 0)
                    throw new NotSupportedException(
                        "Unique collections cannot contain duplicate" +
                            " elements.");
            }

            private void CheckUnique(int index, XRef value)
            {
                // Allows the value only when it is absent or already sits at the target index.
                int i = IndexOf(value);
                if (i >= 0 && i != index)
                    throw new NotSupportedException(
                        "Unique collections cannot contain duplicate" +
                            " elements.");
            }
        }

        /// <summary>
        /// Its only use is as the argument that selects the private constructor, which leaves
        /// _array unallocated for the wrapper classes.
        /// </summary>
        private enum Tag
        {
            Default
        }
    }
}
