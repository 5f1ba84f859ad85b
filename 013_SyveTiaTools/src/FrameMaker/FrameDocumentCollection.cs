using System;
using System.Collections;

namespace SyveTia.Tools.FrameMaker
{
	#region FrameDocumentCollection
	/// <summary>
	///		Provides the ability to handle a collection of FrameDocument objects.
	/// </summary>
	[Serializable()]
	public class FrameDocumentCollection : IFrameDocumentList, IList, ICloneable
	{
		#region Fields

		private const int	_defaultCapacity = 16;

		private FrameDocument[] _array    = null;
		private int				_count    = 0;
		/// <summary>
		/// Not serialized, so a deserialized collection restarts at version 0. Enumerators only
		/// compare their snapshot with the live value, so the absolute number does not matter.
		/// </summary>
		[NonSerialized]
		private int             _version  = 0;

		#endregion // Fields

		#region Constructors
		/// <summary>
		///		Constructor which does nothing - used only for derived classes
		/// </summary>
		private FrameDocumentCollection(Tag tag)
			{}
			
		/// <summary>
		///		Default constructor
		/// </summary>
		public FrameDocumentCollection()
		{
			_array    = new FrameDocument[_defaultCapacity];
		}
			
		/// <summary>
		///		Constructor with size
		/// </summary>
		/// <param name="capacity">The number of elements that the new collection can contain.</param>
		public FrameDocumentCollection(int capacity)
		{
			if (capacity < 0)
				throw new ArgumentOutOfRangeException("capacity", capacity, "Argument cannot be negative.");

			_array    = new FrameDocument[capacity];
		}
			
		/// <summary>
		///		Constructs a collection from another collection
		/// </summary>
		/// <param name="collection">The FrameDocumentCollection collection to be copied.</param>
		public FrameDocumentCollection(FrameDocumentCollection collection)
		{
			if (collection == null)
				throw new ArgumentNullException("collection");

			// An exact-size array. With a zero length the first Add grows it to 16.
			_array    = new FrameDocument[collection.Count];
			AddRange(collection);
		}
			
		/// <summary>
		///		Constructs a collection from an array
		/// </summary>
		/// <param name="array">The array of FrameDocument objects to be copied.</param>
		public FrameDocumentCollection(FrameDocument[] array)
		{
			if (array == null)
				throw new ArgumentNullException("array");

			_array    = new FrameDocument[array.Length];
			AddRange(array);
		}
		#endregion // Constructors

		#region Properties

		/// <summary>
		///		A reference to the inner collection
		/// </summary>
		protected virtual FrameDocument[] InnerArray
		{
			get
			{
				return _array;
			}
		}
		
		/// <summary>
		///		The number of elements that the current collection can contain.
		/// </summary>
		/// <value>The number of elements that the new collection can contain.</value>
		public virtual int Capacity
		{
			get
			{
				return _array.Length;
			}
			set
			{
				if (value == _array.Length)
					return;
					
				// Shrinking below Count would drop live elements, so it is refused. Equal to the
				// current length returns early without reallocating.
				if (value < _count)
					throw new ArgumentOutOfRangeException("Capacity", value, "Value cannot be less than Count.");
				
				// Setting 0 allocates the default 16 slots instead of an empty array, so
				// TrimToSize on an empty collection leaves a capacity of 16.
				if (value == 0)
				{
					_array = new FrameDocument[_defaultCapacity];
				}
				else
				{
					FrameDocument[] newArray = new FrameDocument[value];
					Array.Copy(_array, newArray, _count);
					_array = newArray;
				}
			}
		}
		
		/// <summary>
		///		Gets a value indicating the number of elements currently in the collection.
		/// </summary>
		/// <returns>
		///		The number of elements actually contained in the collection.
		///	</returns>
		public virtual int Count
		{
			get
			{
				return _count;
			}
		}

		/// <summary>
		///		The fixed state of the collection
		/// </summary>
		/// <value>Always false.</value>
		public virtual bool IsFixedSize
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		///		The read-only state of the collection
		/// </summary>
		/// <value>Always false.</value>
		public virtual bool IsReadOnly
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		///		The synchronized state of the collection
		/// </summary>
		/// <returns>
		///		True if the collection is synchronized (thread safe); otherwise, false.
		///	</returns>
		public virtual bool IsSynchronized
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		///		The uniqueness state of the collection
		/// </summary>
		/// <value>Always false.</value>
		public virtual bool IsUnique
		{
			get
			{
				return false;
			}
		}
		
		/// <summary>
		///		Gets or sets the FrameDocument object at a given index.
		///	</summary>
		/// <param name="index">The zero-based index of the object.</param>
		/// <returns>A FrameDocument object.</returns>
		/// <exception cref="System.ArgumentOutOfRangeException">Index is out of range.</exception>
		public virtual FrameDocument this[int index]
		{
			get
			{
				ValidateIndex(index);
				return _array[index];
			}
			set
			{
				ValidateIndex(index);
				// The version changes even when the same reference is stored again, so any open
				// enumerator is invalidated.
				++_version;
				_array[index] = value;
			}
		}
		
		/// <summary>
		///		Gets or sets the element at the given index.
		/// </summary>
		/// <value>The element at the given index.</value>
		object IList.this[int index] 
		{
			get
			{
				return this[index];
			}
			set
			{
				// A value that is not a FrameDocument throws InvalidCastException; null passes the
				// cast.
				this[index] = (FrameDocument)value;
			}
		}
		
		/// <summary>
		///		Gets an object which can be used to synchronize access to the collection.
		/// </summary>
		/// <remarks>
		///		In an implementation that supports full synchronization, this property
		///		returns an object to be used in subsequent locking that guarentees full
		///		thread safety.  If synchronization is not supported, then this property
		///		will return the same reference as the SyncRoot member from the inner
		///		collection class.  Thus code can use this property to synchronize access
		///		to the collection no matter whether the underlying collection supports it.
		/// </remarks>
		public virtual object SyncRoot
		{
			get
			{
				return this;
			}
		}
		#endregion // Properties

		#region Methods

		/// <summary>
		///		Adds a FrameDocument object to the end of the collection.
		///	</summary>
		/// <param name="value">The FrameDocument object to be added to the end of the collection.</param>
		/// <returns>The index at which the value has been added.</returns>
		public virtual int Add(FrameDocument value)
		{
			// Growth is only triggered when the array is exactly full, which holds because Count
			// never exceeds the array length.
			if (_count == _array.Length)
				EnsureCapacity(_count + 1);
				
			++_version;
			_array[_count] = value;
			
			// Returns the slot just filled, then increments Count. Example: adding to 3 elements
			// returns 2 and leaves Count at 4.
			return _count++;
		}
		
		/// <summary>
		///		Adds an object to the end of the Framelist.
		///	</summary>
		/// <param name="value">The object to be added to the end of the Framelist.</param>
		/// <returns>The Framelist index at which the value has been added.</returns>
		int IList.Add(object value)
		{
			// Same cast rule as the indexer: a non-FrameDocument object throws
			// InvalidCastException.
			return this.Add((FrameDocument)value);
		}

		/// <summary>
		///		Adds the elements of another collection to the end of the collection.
		///	</summary>
		/// <param name="collection">
		///		The FrameDocumentCollection collection whose elements should be added to the end
		///		of the collection.  The collection itself cannot be null, but it can contain
		///		elements that are null.
		///	</param>
		public virtual void AddRange(FrameDocumentCollection collection)
		{
			if (collection == null)
				throw new ArgumentNullException("collection");
		
			// An empty source returns before the version changes, so enumerators stay valid.
			if (collection.Count == 0)
				return;
				
			if (_count + collection.Count > _array.Length)
				EnsureCapacity(_count + collection.Count);
				
			++_version;
			Array.Copy(collection.InnerArray, 0, _array, _count, collection.Count);
			_count += collection.Count;
		}
		
		/// <summary>
		///		Adds the elements of an FrameDocument array to the end of the collection.
		///	</summary>
		/// <param name="array">
		///		The FrameDocument array whose elements should be added to the end of the
		///		collection.
		///	</param>
		public virtual void AddRange(FrameDocument[] array)
		{
			if (array == null)
				throw new ArgumentNullException("array");
		
			if (array.Length == 0)
				return;
				
			if (_count + array.Length > _array.Length)
				EnsureCapacity(_count + array.Length);
				
			++_version;
			Array.Copy(array, 0, _array, _count, array.Length);
			_count += array.Length;
		}
			
		/// <summary>
		///		Searches the collection for a given FrameDocument object using a binary search
		///		algorithm, and returns the zero-based index of the element.  The collection must
		///		be sorted prior to calling this method.
		///	</summary>
		/// <param name="value">The FrameDocument object to be search for within the collection.</param>
		/// <returns>
		///		The zero-based index of the value within the collection, if it is contained in
		///		the collection; otherwise, a negative number which is the bitwise complement of
		///		the index of the next element that is larger than value or, if there is no larger
		///		element, the bitwise complement of Count.
		///	</returns>
		/// <exception cref="System.InvalidOperationException">Collection was not sorted.</exception>
		public virtual int BinarySearch(FrameDocument value)
		{
			// Uses the elements' default IComparable ordering over the first Count slots only. The
			// collection must be sorted with the same ordering, as Sort() gives; after
			// Sort(comparer) the search may miss.
			return Array.BinarySearch(_array, 0, _count, value);
		}
		
		
		/// <summary>
		///		Removes all elements from the collection.
		///	</summary>
		public virtual void Clear()
		{
			if (_count == 0)
				return;

			++_version;
			// Releases the references but keeps the current capacity.
			Array.Clear(_array, 0, _count);
			_count=0;
		}
		
		/// <summary>
		///		Clones the entire collection
		/// </summary>
		/// <remarks>The references are copied, not the actual objects</remarks>
		public virtual object Clone()
		{
			// Shallow copy: the new collection shares the same FrameDocument references. The
			// copied version lets the clone's enumerators use the same numbering.
			FrameDocumentCollection collection = new FrameDocumentCollection(_count);
			// Copies the elements directly because the clone starts with Count 0, so AddRange is
			// not used.
			Array.Copy(_array, 0, collection._array, 0, _count);
			collection._count = _count;
			collection._version = _version;
			return collection;
		}

		/// <summary>
		///		Determines whether a given FrameDocument object is in the collection.
		///	</summary>
		/// <param name="value">The FrameDocument object to check for.</param>
		/// <returns>
		///		True if the value is a member of the collection; otherwise, false.
		///	</returns>
		public bool Contains(FrameDocument value)
		{
			return this.IndexOf(value) >= 0;
		}
		
		/// <summary>
		///		Check if an object is a member of the Framelist.
		/// </summary>
		/// <param name="value">The object to be located.</param>
		/// <returns>True if the object is a member of the Framelist; otherwise, false.</returns>
		bool IList.Contains(object value)
		{
			return this.Contains((FrameDocument)value);
		}

		/// <summary>
		///	  Determines whether an FrameDocument object is in the collection by name.
		/// </summary>
		/// <param name="key">The string name of the value to search for.</param>
		/// <returns>True if the value is a member of the collection; otherwise, false.</returns>
		public bool ContainsKey(string key)
		{
			return this.IndexOfKey(key) >= 0;
		}

		/// <summary>
		///		Copies the entire collection to a compatible one-dimensional array, starting at index 0 of the target array.
		///	</summary>
		/// <param name="array">The array to which the contents of the collection are to be copied.</param>
		public virtual void CopyTo(FrameDocument[] array)
		{
			CheckTargetArray(array, 0);
			Array.Copy(_array, array, _count);
		}
		
		/// <summary>
		///	  Copies the entire collection to a compatible one-dimensional array, starting at the specified index of the target array.
		/// </summary>
		/// <param name="array">The array to which the contents of the collection is to be copied.</param>
		/// <param name="arrayIndex">The index of the array at which the contents of the collection are to be copied.</param>
		public virtual void CopyTo(FrameDocument[] array, int arrayIndex)
		{
			CheckTargetArray(array, arrayIndex);
			Array.Copy(_array, 0, array, arrayIndex, _count);
		}
		
		/// <summary>
		///		Copies the elements of the Framelist to an System.Array, starting at a particular Array index.
		/// </summary>
		/// <param name="array">The ~.Array to which the contents of the Framelist are to be copied.</param>
		/// <param name="arrayIndex">The index of the System.Array at which the contents of the Framelist are to be copied.</param>
		void ICollection.CopyTo(Array array, int arrayIndex)
		{
			// Checked against this instance's Count; for a wrapper that is 0, so the overridden
			// CopyTo repeats the real check on the wrapped collection.
			CheckTargetArray(array, arrayIndex);
			// The cast throws InvalidCastException when the array's element type is not
			// FrameDocument.
			this.CopyTo((FrameDocument[]) array, arrayIndex);
		}

		/// <summary>
		///		Fetches the element with the given string key which must be unambiguous.
		/// </summary>
		/// <param name="key">The string key of the element being sought.</param>
		/// <returns>
		///		The element of the collection with the given key if the key is unambiguous;
		///		otherwise, null.
		///	</returns>
		public virtual FrameDocument GetByKey(string key)
		{
			int index = this.IndexOfKey(key);
			// Returns null both for a missing key and for an empty collection, so null cannot tell
			// the two apart.
			return index < 0 ? null : _array[index];
		}
		
		/// <summary>
		///		Returns an enumerator that can iterate through the collection.
		///	</summary>
		/// <returns>
		///		An IFrameDocumentEnumerator for the entire collection.
		///	</returns>
		public virtual IFrameDocumentEnumerator GetEnumerator()
		{
			return new Enumerator(this);
		}

		/// <summary>
		///		Returns an enumerator that can iterate through the collection (for .Net compatability)
		///	</summary>
		/// <returns>
		///		An IEnumerator for the entire collection.
		///	</returns>
		IEnumerator IEnumerable.GetEnumerator()
		{
			return (IEnumerator)this.GetEnumerator();
		}

		/// <summary>
		///		Retrieves the index of the first occurrence of the given FrameDocument within the collection.
		///	</summary>
		/// <param name="value">The FrameDocument object to locate.</param>
		/// <returns>
		///		The zero-based index of the first occurrence of the value within the entire collection,
		///		if found; otherwise, -1.
		///	</returns>
		public virtual int IndexOf(FrameDocument value)
		{
			return Array.IndexOf(_array, value, 0, _count);
		}
		
		/// <summary>
		///		Retrieves the index of the first occurrence of the given object within the list.
		/// </summary>
		/// <param name="value">The object to locate.</param>
		/// <returns>
		///		The zero-based index of the first occurrence of the value within the entire list,
		///		if found; otherwise, -1.
		///	</returns>
		int IList.IndexOf(object value)
		{
			return this.IndexOf((FrameDocument)value);
		}

		/// <summary>
		///	  Retrieves the index of the element with the given key (name), if found.
		/// </summary>
		/// <param name="key">The key of the element to locate.</param>
		/// <returns>
		///		The int index of the element with the given key, if found;
		///		otherwise, -1 (zero-based index).
		///	</returns>
		public virtual int IndexOfKey(string key)
		{
			int i=0;
			while (i < _count)
			{
				// Null slots are skipped so that reading Name never runs on null. The first
				// element whose Name equals key wins, and == on strings is ordinal and
				// case-sensitive.
				if (_array[i] == null) {}
				else if (_array[i].Name == key)
					return i;
				i++;
			}
			return -1;
		}
		
		/// <summary>
		///		Inserts an element into the collection at the specified index
		///	</summary>
		/// <param name="index">The index at which the FrameDocument object is to be inserted.</param>
		/// <param name="value">The FrameDocument object to insert.</param>
		/// <exception cref="System.ArgumentOutOfRangeException">Index is out of range.</exception>
		public virtual void Insert(int index, FrameDocument value)
		{
			if (index < 0)
				throw new ArgumentOutOfRangeException("index", index, "Argument cannot be negative.");
			// Index == Count is allowed and appends without shifting anything.
			if (index > _count)
				throw new ArgumentOutOfRangeException("index", index, "Argument cannot exceed Count.");
			
			if (_count == _array.Length)
				EnsureCapacity(_count + 1);
			
			++_version;
			// Shifts the tail up by one only when inserting before the end. Capacity was ensured
			// above, so slot Count is free.
			if (index < _count)
				Array.Copy(_array, index, _array, index + 1, _count - index);
				
			_array[index] = value;
			_count++;
		}
		
		/// <summary>
		///		Insert an element into the Framelist at the specified index
		/// </summary>
		/// <param name="index">The zero-based index at which the object should be inserted.</param>
		/// <param name="value">The object to insert.</param>
		void IList.Insert(int index, object value)
		{
			this.Insert(index, (FrameDocument)value);
		}
		
		/// <summary>
		///		Returns a read-only FrameDocument wrapper for the given collection.
		///	</summary>
		/// <remarks>
		///		All modifying methods in the returned collection (Add, AddRange, Ininsert,
		///		Remove, RemoveAt, RemoveRange, Reverse, Sort, Clear) will throw a
		///		NotSupportedException("Read-only collections cannot be modified.").
		///	</remarks>
		/// <param name="collection">The FrameDocumentCollection to wrap.</param>
		/// <returns>
		///		A FrameDocumentCollection that is a read-only wrapper for the given one.
		///	</returns>
		public static FrameDocumentCollection ReadOnly(FrameDocumentCollection collection)
		{
			if (collection == null)
				throw new ArgumentNullException("collection");

			return new ReadOnlyList(collection);
		}

		/// <summary>
		///		Removes a member from the collection.
		///	</summary>
		/// <param name="value">The FrameDocument object to remove.</param>
		public virtual void Remove(FrameDocument value)
		{
			int index = this.IndexOf(value);
			if (index >= 0)
				this.RemoveAt(index);
		}
		
		/// <summary>
		///		Remove an element from the Framelist
		/// </summary>
		/// <param name="value">The object to remove from the Framelist.</param>
		void IList.Remove(object value)
		{
			this.Remove((FrameDocument)value);
		}

		/// <summary>
		///		Removes an element from the collection at the given index.
		///	</summary>
		/// <param name="index">The zero-based index of the element to remove.</param>
		/// <exception cref="System.ArgumentOutOfRangeException">Index is out of range.</exception>
		public virtual void RemoveAt(int index)
		{
			ValidateIndex(index);

			++_version;
			// The pre-decrement shrinks Count first, so the length is the number of elements after
			// the removed one. Example: Count 5, index 1 gives Count 4 and moves 3 elements from
			// slots 2..4 down to 1..3.
			Array.Copy(_array, index + 1, _array, index, --_count - index);
			// Nulls the vacated last slot so the array does not keep a reference to the element
			// that shifted out.
			_array[_count] = null;
		}

		/// <summary>
		///		Removes a range of elements from the collection.
		///	</summary>
		/// <param name="index">The zero-based index of the range to remove.</param>
		/// <param name="count">The number of elements to remove.</param>
		/// <exception cref="System.ArgumentOutOfRangeException">Either index or count is out of range.</exception>
		/// <exception cref="System.ArgumentException">Index and count do not denote a valid range of elements.</exception>
		public virtual void RemoveRange(int index, int count)
		{
			if (index < 0)
				throw new ArgumentOutOfRangeException("index", index, "Argument cannot be negative.");
			if (count < 0)
				throw new ArgumentOutOfRangeException("count", count, "Argument cannot be negative.");
			if (index + count > _count)
				throw new ArgumentException("Arguments denote invalid range of elements.");
				
			if (count == 0)
				return;
				
			++_version;
			// Count is reduced first, so _count - index is the length of the tail. Example: Count
			// 10, index 2, count 3 gives Count 7 and moves 5 elements from 5..9 to 2..6.
			_count -= count;
			if (index < _count)
				Array.Copy(_array, index + count, _array, index, _count - index);
				
			// Clears the vacated slots 7..9 in that example so the removed references are
			// released.
			Array.Clear(_array, _count, count);
		}
					
		/// <summary>
		///		Reverses the order of the elements in the entire collection.
		///	</summary>
		public virtual void Reverse()
		{
			if (_count <= 1)
				return;

			++_version;
			Array.Reverse(_array, 0, _count);
		}
		
		/// <summary>
		///		Reverses the order of the elements in a range of the collection.
		///	</summary>
		/// <param name="index">The zero-based index of the start of the range to reverse.</param>
		/// <param name="count">The number of elements to reverse.</param>
		/// <exception cref="System.ArgumentOutOfRangeException">Either index or count is out of range.</exception>
		/// <exception cref="System.ArgumentException">Index and count do not denote a valid range of elements.</exception>
		public virtual void Reverse(int index, int count)
		{
			if (index < 0)
				throw new ArgumentOutOfRangeException("index", index, "Argument cannot be negative.");
			if (count < 0)
				throw new ArgumentOutOfRangeException("count", count, "Argument cannot be negative.");
			if (index + count > _count)
				throw new ArgumentException("Arguments denote invalid range of elements.");
				
			// Ranges of zero or one element return before the version changes.
			if (count <= 1 || _count <= 1)
				return;

			++_version;
			Array.Reverse(_array, index, count);
		}

		/// <summary>
		///		Sorts the elements of the collection.
		///	</summary>
		public virtual void Sort()
		{
			if (_count <= 1)
				return;
				
			++_version;
			// Array.Sort is not stable, so elements that compare equal may change relative order.
			Array.Sort(_array, 0, _count);
		}

		/// <summary>
		///		Sorts the elements of the collection using a special collection-based comparer
		///		implementation.
		///	</summary>
		/// <param name="comparer">
		///		An IComparer implementation to be used for ordering the collection.
		///	</param>
		public virtual void Sort(IComparer comparer)
		{
			if (_count <= 1)
				return;
				
			++_version;
			// A null comparer falls back to the elements' default comparison.
			Array.Sort(_array, 0, _count, comparer);
		}

		/// <summary>
		///		Sorts the elements of a range in the collection using a special collection-based
		///		comparer implementation.
		///	</summary>
		/// <param name="index">The zero-based index of the start of the range to sort.</param>
		/// <param name="count">The number of elements to sort.</param>
		/// <param name="comparer">
		///		An IComparer implementation to be used for ordering the collection.
		///	</param>
		/// <exception cref="System.ArgumentOutOfRangeException">Either index or count is out of range.</exception>
		/// <exception cref="System.ArgumentException">Index and count do not denote a valid range of elements.</exception>
		public virtual void Sort(int index, int count, IComparer comparer)
		{
			if (index < 0)
				throw new ArgumentOutOfRangeException("index", index, "Argument cannot be negative.");
			if (count < 0)
				throw new ArgumentOutOfRangeException("count", count, "Argument cannot be negative.");
			if (index + count > _count)
				throw new ArgumentException("Arguments denote invalid range of elements.");
				
			if (count <= 1 || _count <= 1)
				return;

			++_version;
			Array.Sort(_array, index, count, comparer);
		}
		
		
		/// <summary>
		///		Returns a synchronized collection wrapper for another collection.
		/// </summary>
		/// <param name="collection">The FrameDocumentCollection to wrap.</param>
		/// <returns>
		///		A FrameDocumentCollection that is a synchronized wrapper for the given one.
		///	</returns>
		public static FrameDocumentCollection Synchronized(FrameDocumentCollection collection)
		{
			if (collection == null)
				throw new ArgumentNullException("collection");
		
			return new SyncList(collection);
		}

		/// <summary>
		///		Copies all the elements of the collection to a new array.
		///	</summary>
		/// <returns>An array containing all the elements of the collection.</returns>
		public virtual FrameDocument[] ToArray()
		{
			FrameDocument[] array = new FrameDocument[_count];
			Array.Copy(_array, array, _count);
			return array;
		}
		
		/// <summary>
		///		Sets the capacity to the actual number of elements.
		/// </summary>
		public virtual void TrimToSize()
		{
			// Goes through the Capacity setter, so an empty collection ends up with 16 slots, not
			// 0.
			this.Capacity = _count;
		}
		
		/// <summary>
		///		Constructs a collection which disallows duplicate elements as determined by
		///		the equality operator - attempts to insert duplicate elements will result
		///		in an ArgumentException
		/// </summary>
		/// <param name="collection">The FrameDocumentCollection used by the unique collection.</param>
		public static FrameDocumentCollection Unique(FrameDocumentCollection collection)
		{
			if (collection == null)
				throw new ArgumentNullException("collection");
				
			// Scans from the end down to index 1. An element is a duplicate when an equal element
			// appears earlier. Example: [a, b, a] at i = 2 finds a at 0, which is less than 2, so
			// it throws.
			for (int i=collection.Count-1; i > 0; i--)
				if (collection.IndexOf(collection[i]) < i)
					throw new ArgumentException("collection", "Argument cannot contain duplicate elements.");
					
			return new UniqueList(collection);
		}
		
		#region Private Methods

		/// <summary>
		///		Verifies that a given enumerator index is within the allowable range.
		/// </summary>
		/// <param name="index">The zero-based index to check.</param>
		private void CheckEnumIndex(int index)
		{
			if (index < 0 || index >= _count)
				throw new System.InvalidOperationException("Enumerator is not on a collection element.");
		}
		
		/// <summary>
		///		Verifies that a given enumerator version is current.
		/// </summary>
		/// <param name="version">The version number to check.</param>
		private void CheckEnumVersion(int version)
		{
			if (version != _version)
				throw new System.InvalidOperationException("Enumerator invalidated by modification to collection.");
		}
		
		/// <summary>
		///		Verifies that a given array is valid and large enough to be copied into.
		/// </summary>
		/// <param name="array">The array to check.</param>
		/// <param name="arrayIndex">The index at which the copy will start.</param>
		private void CheckTargetArray(Array array, int arrayIndex)
		{
			if (array == null)
				throw new System.ArgumentNullException("array");
			if (array.Rank > 1)
				throw new System.ArgumentException("Argument cannot be multidimensional.", "array");
			if (arrayIndex < 0)
				throw new System.ArgumentOutOfRangeException("arrayIndex", arrayIndex, "Argument cannot be negative.");
			if (arrayIndex > array.Length)
				throw new System.ArgumentException("Argument cannot exceed array length.", "arrayIndex");
			// The remaining room from arrayIndex must hold all Count elements. Example: 5 elements
			// into a 10-slot array are accepted at index 5 but not at index 6.
			if (_count > array.Length - arrayIndex)
				throw new System.ArgumentException("Argument section must be large enough for collection.", "array");
		}
		
		/// <summary>
		///		Ensures that the collection can contain at least the given minimum number of elements.
		/// </summary>
		/// <param name="minimum">The minimum number of elements.</param>
		private void EnsureCapacity(int minimum)
		{
			// Capacity doubles, or starts at 16 from an empty array, unless the request is larger.
			// Example: 16 full slots plus one Add gives 32, while AddRange of 40 items into 16
			// slots gives 40.
			int newCapacity = _array.Length == 0 ? _defaultCapacity : _array.Length * 2;
			if (newCapacity < minimum)
				newCapacity = minimum;
			Capacity = newCapacity;
		}
		
		/// <summary>
		///		Validates that a given index is within the valid range for the collection.
		/// </summary>
		/// <param name="index">The index to validate.</param>
		/// <exception cref="System.ArgumentOutOfRangeException">Index is out of range.</exception>
		private void ValidateIndex(int index)
		{
			if (index < 0)
				throw new ArgumentOutOfRangeException("index", index, "Argument cannot be negative.");
			if (index >= _count)
				throw new ArgumentOutOfRangeException("index", index, "Argument must be less than Count.");
		}

		#endregion  // Private Methods

		#endregion // Methods

		#region Private Types

		/// <summary>
		///		Non-existent enumeration - used to select the private constructor
		///		which doesn't do anything.
		/// </summary>
		private enum Tag
		{
			Default=0
		}

		/// <summary>
		///		Provides an IFrameDocumentEnumerator wrapper for the collection.
		/// </summary>
		/// <remarks>
		///		This implementation provides both interface-based (IEnumerator) and
		///		type-specific (IFrameDocumentEnumerator) methods, as well as a Reset method.
		/// </remarks>
		[Serializable()]
		private sealed class Enumerator : IFrameDocumentEnumerator, IEnumerator
		{
			private readonly FrameDocumentCollection	_collection;
			private readonly int						_version;
			private int								_index = -1;
			
			internal Enumerator(FrameDocumentCollection collection)
			{
				_collection = collection;
				_version = collection._version;
			}

			/// <summary>
			///		Gets the current element of the enumeration as a FrameDocument
			/// </summary>
			public FrameDocument Current
			{
				get
				{
					// The index is checked before the version, so reading before MoveNext or after
					// the end reports the position error first.
					_collection.CheckEnumIndex(_index);
					_collection.CheckEnumVersion(_version);
					return _collection[_index];
				}
			}
			
			/// <summary>
			///		Gets the current element of the enumeration.
			/// </summary>
			object IEnumerator.Current
			{
				get
				{
					return this.Current;
				}
			}
			
			/// <summary>
			///		Advances the enumerator to the next element of the enumeration.
			/// </summary>
			/// <returns>
			///		True if the enumerator was successfully advanced to the next element;
			///	    False if the enumerator has passed the end of the collection.
			/// </returns>
			public bool MoveNext()
			{
				_collection.CheckEnumVersion(_version);
				// The index moves past Count on the final call, so Current then throws until
				// Reset.
				return ++_index < _collection.Count;
			}
			
			/// <summary>
			///		Sets the enumerator to its initial position of the first element in the collection.
			/// </summary>
			public void Reset()
			{
				_collection.CheckEnumVersion(_version);
				_index = -1;
			}
		}

		/// <summary>
		///		Internal class which provides read-only wrappers.
		/// </summary>
		[Serializable()]
		private sealed class ReadOnlyList : FrameDocumentCollection
		{
			FrameDocumentCollection _collection;

			internal ReadOnlyList(FrameDocumentCollection collection) : base(Tag.Default)
			{
				_collection = collection;
			}

			protected override FrameDocument[] InnerArray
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
					throw new System.NotSupportedException("Read-only collections cannot be modified.");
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
					return true;
				}
			}

			public override bool IsReadOnly
			{
				get
				{
					return true;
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
					return _collection.IsUnique;
				}
			}

			public override FrameDocument this[int index]
			{
				get
				{
					return _collection[index];
				}
				set
				{
					throw new System.NotSupportedException("Read-only collections cannot be modified.");
				}
			}

			public override object SyncRoot
			{
				get
				{
					return _collection.SyncRoot;
				}
			}

			public override int Add(FrameDocument value)
			{
				throw new System.NotSupportedException("Read-only collections cannot be modified.");
			}

			public override void AddRange(FrameDocumentCollection collection)
			{
				throw new System.NotSupportedException("Read-only collections cannot be modified.");
			}

			public override void AddRange(FrameDocument[] array)
			{
				throw new System.NotSupportedException("Read-only collections cannot be modified.");
			}

			public override int BinarySearch(FrameDocument value)
			{
				return _collection.BinarySearch(value);
			}

			public override void Clear()
			{
				throw new System.NotSupportedException("Read-only collections cannot be modified.");
			}

			public override object Clone()
			{
				// The clone wraps a shallow copy, so it stays read-only but no longer reflects
				// later changes to the original.
				return new ReadOnlyList((FrameDocumentCollection)_collection.Clone());
			}

			public override void CopyTo(FrameDocument[] array)
			{
				_collection.CopyTo(array);
			}

			public override void CopyTo(FrameDocument[] array, int arrayIndex)
			{
				_collection.CopyTo(array, arrayIndex);
			}

			public override FrameDocument GetByKey(string key)
			{
				return _collection.GetByKey(key);
			}

			public override IFrameDocumentEnumerator GetEnumerator()
			{
				// Returns the inner collection's enumerator directly. The enumerator exposes no
				// mutators, so read-only access is kept.
				return _collection.GetEnumerator();
			}

			public override int IndexOf(FrameDocument value)
			{
				return _collection.IndexOf(value);
			}

			public override int IndexOfKey(string key)
			{
				return _collection.IndexOfKey(key);
			}

			public override void Insert(int index, FrameDocument value)
			{
				throw new System.NotSupportedException("Read-only collections cannot be modified.");
			}
			
			public override void Remove(FrameDocument value)
			{
				throw new System.NotSupportedException("Read-only collections cannot be modified.");
			}

			public override void RemoveAt(int index)
			{
				throw new System.NotSupportedException("Read-only collections cannot be modified.");
			}

			public override void RemoveRange(int index, int count)
			{
				throw new System.NotSupportedException("Read-only collections cannot be modified.");
			}

			public override void Reverse()
			{
				throw new System.NotSupportedException("Read-only collections cannot be modified.");
			}

			public override void Reverse(int index, int count)
			{
				throw new System.NotSupportedException("Read-only collections cannot be modified.");
			}

			public override void Sort()
			{
				throw new System.NotSupportedException("Read-only collections cannot be modified.");
			}

			public override void Sort(System.Collections.IComparer comparer)
			{
				throw new System.NotSupportedException("Read-only collections cannot be modified.");
			}

			public override void Sort(int index, int count, System.Collections.IComparer comparer)
			{
				throw new System.NotSupportedException("Read-only collections cannot be modified.");
			}

			public override FrameDocument[] ToArray()
			{
				return _collection.ToArray();
			}

			public override void TrimToSize()
			{
				throw new System.NotSupportedException("Read-only collections cannot be modified.");
			}
		}
		
		/// <summary>
		///		Internal class which provides synchronization for thread-safety.
		/// </summary>
		[Serializable()]
		private sealed class SyncList : FrameDocumentCollection
		{
			private FrameDocumentCollection _collection;
			private object _root;

			internal SyncList(FrameDocumentCollection collection) : base(Tag.Default)
			{
				// Takes the wrapped collection's SyncRoot rather than the wrapped object itself,
				// so nested wrappers and callers locking SyncRoot all share one lock object.
				_root = collection.SyncRoot;
				_collection = collection;
			}

			protected override FrameDocument[] InnerArray
			{
				get
				{
					lock (_root)
					{
						return _collection.InnerArray;
					}
				}
			}

			public override int Capacity
			{
				get
				{
					lock (_root)
					{
						return _collection.Capacity;
					}
				}
				set
				{
					lock (_root)
					{
						_collection.Capacity = value;
					}
				}
			}

			public override int Count
			{
				get
				{
					lock (_root)
					{
						return _collection.Count;
					}
				}
			}

			/// <summary>
			/// These flags only forward a value fixed at construction, so they are read without
			/// taking the lock.
			/// </summary>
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

			public override FrameDocument this[int index]
			{
				get
				{
					lock (_root)
					{
						return _collection[index];
					}
				}
				set
				{
					lock (_root)
					{
						_collection[index] = value;
					}
				}
			}

			public override object SyncRoot
			{
				get
				{
					return _root;
				}
			}

			public override int Add(FrameDocument value)
			{
				lock (_root)
				{
					return _collection.Add(value);
				}
			}

			public override void AddRange(FrameDocumentCollection collection)
			{
				lock (_root)
				{
					_collection.AddRange(collection);
				}
			}

			public override void AddRange(FrameDocument[] array)
			{
				lock (_root)
				{
					_collection.AddRange(array);
				}
			}

			public override int BinarySearch(FrameDocument value)
			{
				lock (_root)
				{
					return _collection.BinarySearch(value);
				}
			}

			public override void Clear()
			{
				lock (_root)
				{
					_collection.Clear();
				}
			}

			public override object Clone()
			{
				lock (_root)
				{
					return new SyncList((FrameDocumentCollection)_collection.Clone());
				}
			}

			public override void CopyTo(FrameDocument[] array)
			{
				lock (_root)
				{
					_collection.CopyTo(array);
				}
			}

			public override void CopyTo(FrameDocument[] array, int arrayIndex)
			{
				lock (_root) 
				{
					_collection.CopyTo(array, arrayIndex);
				}
			}

			public override FrameDocument GetByKey(string key)
			{
				lock (_root)
				{
					return _collection.GetByKey(key);
				}
			}

			public override IFrameDocumentEnumerator GetEnumerator()
			{
				lock (_root)
				{
					// The lock only covers creating the enumerator. Iteration afterwards runs
					// unlocked, so callers must hold SyncRoot for the whole loop.
					return _collection.GetEnumerator();
				}
			}

			public override int IndexOf(FrameDocument value)
			{
				lock (_root)
				{
					return _collection.IndexOf(value);
				}
			}

			public override int IndexOfKey(string key)
			{
				lock (_root)
				{
					return _collection.IndexOfKey(key);
				}
			}

			public override void Insert(int index, FrameDocument value)
			{
				lock (_root)
				{
					_collection.Insert(index, value);
				}
			}
			
			public override void Remove(FrameDocument value)
			{
				lock (_root)
				{
					_collection.Remove(value);
				}
			}

			public override void RemoveAt(int index)
			{
				lock (_root)
				{
					_collection.RemoveAt(index);
				}
			}

			public override void RemoveRange(int index, int count)
			{
				lock (_root)
				{
					_collection.RemoveRange(index, count);
				}
			}

			public override void Reverse()
			{
				lock (_root)
				{
					_collection.Reverse();
				}
			}

			public override void Reverse(int index, int count)
			{
				lock (_root)
				{
					_collection.Reverse(index, count);
				}
			}

			public override void Sort()
			{
				lock (_root)
				{
					_collection.Sort();
				}
			}

			public override void Sort(System.Collections.IComparer comparer)
			{
				lock (_root)
				{
					_collection.Sort(comparer);
				}
			}

			public override void Sort(int index, int count, System.Collections.IComparer comparer)
			{
				lock (_root)
				{
					_collection.Sort(index, count, comparer);
				}
			}

			public override FrameDocument[] ToArray()
			{
				lock (_root)
				{
					return _collection.ToArray();
				}
			}

			public override void TrimToSize()
			{
				lock (_root)
				{
					_collection.TrimToSize();
				}
			}
		}
		
		/// <summary>
		///		Internal class which provides disallowing of duplicates.
		/// </summary>
		[Serializable()]
		private sealed class UniqueList : FrameDocumentCollection
		{
			private FrameDocumentCollection _collection;

			internal UniqueList(FrameDocumentCollection collection) : base(Tag.Default)
			{
				_collection = collection;
			}

			protected override FrameDocument[] InnerArray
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
					return true;
				}
			}

			public override FrameDocument this[int index]
			{
				get
				{
					return _collection[index];
				}
				set
				{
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

			public override int Add(FrameDocument value)
			{
				CheckUnique(value);
				return _collection.Add(value);
			}

			public override void AddRange(FrameDocumentCollection collection)
			{
				// Each incoming element is checked against the current contents and against the
				// elements before it in the range before anything is copied, so a rejected range
				// leaves the collection unchanged.
				for (int i = 0; i < collection.Count; ++i)
				{
					CheckUnique(collection[i]);
					if (collection.IndexOf(collection[i]) != i)
						throw new System.NotSupportedException("Unique collections cannot contain duplicate elements.");
				}
				_collection.AddRange(collection);
			}

			public override void AddRange(FrameDocument[] array)
			{
				for (int i = 0; i < array.Length; ++i)
				{
					CheckUnique(array[i]);
					if (Array.IndexOf(array, array[i]) != i)
						throw new System.NotSupportedException("Unique collections cannot contain duplicate elements.");
				}
				_collection.AddRange(array);
			}

			public override int BinarySearch(FrameDocument value)
			{
				return _collection.BinarySearch(value);
			}

			public override void Clear()
			{
				_collection.Clear();
			}

			public override object Clone()
			{
				return new UniqueList((FrameDocumentCollection)_collection.Clone());
			}

			public override void CopyTo(FrameDocument[] array)
			{
				_collection.CopyTo(array);
			}

			public override void CopyTo(FrameDocument[] array, int arrayIndex)
			{
				_collection.CopyTo(array, arrayIndex);
			}

			public override FrameDocument GetByKey(string key)
			{
				return _collection.GetByKey(key);
			}

			public override IFrameDocumentEnumerator GetEnumerator()
			{
				return _collection.GetEnumerator();
			}

			public override int IndexOf(FrameDocument value)
			{
				return _collection.IndexOf(value);
			}

			public override int IndexOfKey(string key)
			{
				return _collection.IndexOfKey(key);
			}

			public override void Insert(int index, FrameDocument value)
			{
				// The check runs before the index is validated, so a duplicate is reported even
				// when the index is out of range.
				CheckUnique(value);
				_collection.Insert(index, value);
			}
			
			public override void Remove(FrameDocument value)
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

			public override void Sort(System.Collections.IComparer comparer)
			{
				_collection.Sort(comparer);
			}

			public override void Sort(int index, int count, System.Collections.IComparer comparer)
			{
				_collection.Sort(index, count, comparer);
			}

			public override FrameDocument[] ToArray()
			{
				return _collection.ToArray();
			}

			public override void TrimToSize()
			{
				_collection.TrimToSize();
			}
			
			/// <summary>
			/// Equality follows Array.IndexOf, that is Equals on the elements, not Name. Breaking
			/// the rule throws NotSupportedException.
			/// </summary>
			private void CheckUnique(FrameDocument value)
			{
				if (IndexOf(value) >= 0)
					throw new System.NotSupportedException("Unique collections cannot contain duplicate elements.");
			}

			/// <summary>
			/// Replacing an element with a value that already sits at the same index is allowed;
			/// only a match at another index is rejected.
			/// </summary>
			private void CheckUnique(int index, FrameDocument value)
			{
				int location = IndexOf(value);
				if (location >= 0 && location != index)
					throw new System.NotSupportedException("Unique collections cannot contain duplicate elements.");
			}
		}

		#endregion // Private Types
	}
	#endregion // FrameDocumentCollection
}
