using System;
using System.Collections;

namespace SyveTia.Tools.FrameMaker 
{
	/// <summary>
	/// A collection that stores <see cref='SyveTia.Tools.FrameMaker.FrameAppInfo'/> objects.
	/// </summary>
	/// <seealso cref='SyveTia.Tools.FrameMaker.FrameAppInfoCollection'/>
	[Serializable()]
	public class FrameAppInfoCollection : ICollection, IEnumerable, IList, ICloneable {
		/// <summary>
		/// Starting size for the parameterless constructor and for Clear. Growth also restarts from
		/// this size when the array is empty, and setting Capacity to zero falls back to it.
		/// </summary>
		private const int DEFAULT_CAPACITY = 16;
		/// <summary>
		/// Only slots 0 to m_count - 1 hold items. Every slot from m_count up to Length is kept at
		/// its default null.
		/// </summary>
		private FrameAppInfo[] m_array;

		/// <summary>
		/// Duplicates a <see cref='SyveTia.Tools.FrameMaker.FrameAppInfo'/> collection and uses a Synchronized reference to it.
		/// </summary>
		/// <param name="list">
		/// The <see cref='SyveTia.Tools.FrameMaker.FrameAppInfoCollection'/> to synchronize.
		/// </param>
		/// <returns>
		/// Synchronized wrapper that can be used for multi-threaded scenarios.
		/// </returns>
		/// <remarks>
		/// Does not synchronize the original collection.  Both the original collection and the resulting 
		/// collection will be synchronized.
		/// </remarks>
		public static FrameAppInfoCollection Synchronized(FrameAppInfoCollection list) {
			// The wrapper keeps a reference to list and does not copy it. Calls made directly on
			// list still change what the wrapper sees, and they do not take the wrapper's lock.
			if (list == null)
				throw new ArgumentNullException("list");
			return new SyncFrameAppInfoCollection(list);
		}

		/// <summary>
		/// Duplicates a <see cref='SyveTia.Tools.FrameMaker.FrameAppInfo'/> collection and uses a Read Only reference to it.
		/// </summary>
		/// <param name="list">
		/// The <see cref='SyveTia.Tools.FrameMaker.FrameAppInfoCollection'/> to read only.
		/// </param>
		/// <returns>
		/// Read Only wrapper...
		/// </returns>
		/// <remarks>
		/// The original collection can still be modified.  Both the original collection and the resulting 
		/// collection will be synchronized.
		/// </remarks>
		public static FrameAppInfoCollection ReadOnly(FrameAppInfoCollection list) {
			// The wrapper reads through to list as it is now, so later changes made through list
			// show up in it.
			if (list == null)
				throw new ArgumentNullException("list");
			return new ReadOnlyFrameAppInfoCollection(list);
		}

		/// <summary>
		/// Always between 0 and m_array.Length.
		/// </summary>
		private int m_count = 0;
		/// <summary>
		/// Every change bumps this so that live enumerators fail on their next MoveNext. It is not
		/// serialized, so a deserialized collection starts again at 0.
		/// </summary>
		[NonSerialized]
		private int m_version = 0;

		/// <summary>
		/// Creates a new empty <see cref='SyveTia.Tools.FrameMaker.FrameAppInfoCollection'/>.
		/// </summary>
		/// <seealso cref='SyveTia.Tools.FrameMaker.FrameAppInfoCollection'/>
		public FrameAppInfoCollection() {
			m_array = new FrameAppInfo[DEFAULT_CAPACITY];
		}

		/// <summary>
		/// Creates a new empty <see cref='SyveTia.Tools.FrameMaker.FrameAppInfoCollection'/> with the specified capacity.
		/// </summary>
		/// <seealso cref='SyveTia.Tools.FrameMaker.FrameAppInfoCollection'/>
		public FrameAppInfoCollection(int capacity) {
			// A capacity of 0 is allowed, and the first Add then grows the array to
			// DEFAULT_CAPACITY. A negative value throws when the array is created.
			m_array = new FrameAppInfo[capacity];
		}

		/// <summary>
		/// Creates a new <see cref='SyveTia.Tools.FrameMaker.FrameAppInfoCollection'/> containing the same objects as the specified <see cref='SyveTia.Tools.FrameMaker.FrameAppInfoCollection'/>.
		/// </summary>
		/// <param name="c">
		/// The FrameAppInfoCollection whose elements are copied to the new FrameAppInfoCollection.
		/// </param>
		/// <seealso cref='SyveTia.Tools.FrameMaker.FrameAppInfoCollection'/>
		public FrameAppInfoCollection(FrameAppInfoCollection c) {
			// If c is empty, the array has length 0, and AddRange then grows it to
			// DEFAULT_CAPACITY (0 >= 0 calls EnsureCapacity). A null c throws
			// NullReferenceException.
			m_array = new FrameAppInfo[c.Count];
			AddRange(c);
		}

		/// <summary>
		/// Creates a new <see cref='SyveTia.Tools.FrameMaker.FrameAppInfoCollection'/> containing the same objects as the specified <see cref='SyveTia.Tools.FrameMaker.FrameAppInfo'/> array.
		/// </summary>
		/// <param name="a">
		/// The <see cref='SyveTia.Tools.FrameMaker.FrameAppInfo'/> array whose elements are copied to the new <see cref='SyveTia.Tools.FrameMaker.FrameAppInfoCollection'/>.
		/// </param>
		/// <seealso cref='SyveTia.Tools.FrameMaker.FrameAppInfoCollection'/>
		public FrameAppInfoCollection(FrameAppInfo[] a) {
			// The same rules apply as for the collection overload: an empty array ends up with
			// capacity DEFAULT_CAPACITY, and a null one throws.
			m_array = new FrameAppInfo[a.Length];
			AddRange(a);
		}

		/// <summary>
		/// Creates a new empty <see cref='SyveTia.Tools.FrameMaker.FrameAppInfoCollection'/>.
		/// </summary>
		/// <seealso cref='SyveTia.Tools.FrameMaker.FrameAppInfoCollection'/>
		protected FrameAppInfoCollection(Tag t) {
			// Used only by the wrapper classes, which leave their own array null and forward to
			// the wrapped collection. Any base member a wrapper does not override, and that reads
			// m_array directly, would dereference null.
			m_array = null;
		}

		/// <summary>
		/// Represents the size of the collection.
		/// </summary>
		/// <value>
		/// The number of elements actually contained in the collection.
		/// </value>
		public virtual int Count {
			get { return m_count; }
		}

		/// <summary>
		/// Copies the entire collection to a one-dimensional <see cref='SyveTia.Tools.FrameMaker.FrameAppInfo'/> array, 
		/// starting at the specified index of the target array.
		/// </summary>
		/// <param name="array">
		/// The target array.
		/// </param>
		public virtual void CopyTo(FrameAppInfo[] array) {
			CopyTo(array, 0);
		}

		/// <summary>
		/// Copies the entire collection to a one-dimensional <see cref='SyveTia.Tools.FrameMaker.FrameAppInfo'/> array, 
		/// starting at the specified index of the target array.
		/// </summary>
		/// <param name="array">
		/// The target array.
		/// </param>
		/// <param name="start">
		/// The zero-based index in <paramref name="array"/> at which copying begins.
		/// </param>
		public virtual void CopyTo(FrameAppInfo[] array, int start) {
			// GetUpperBound(0) + 1 is the target length. Example: with 5 items, a target of length
			// 8 and start 4, there are 8 - 4 = 4 free slots, fewer than 5, so this throws. A
			// negative start is left for Array.Copy to reject.
			if (m_count > (array.GetUpperBound(0) + 1 - start))
				throw new System.ArgumentException("Destination array was not long enough.");
		
			Array.Copy(m_array, 0, array, start, m_count);
		}

		/// <summary>
		/// Represents whether the collection is synchronized or not.
		/// </summary>
		/// <value>
		/// This property always returns the boolean flag from the underlying array.
		/// </value>
		public virtual bool IsSynchronized {
			// An array reports false here, so the plain collection is never reported as
			// synchronized.
			get { return m_array.IsSynchronized; }
		}

		/// <summary>
		/// Represents the <see cref='System.Object'/> used to synchronize access to the collection.
		/// </summary>
		/// <value>
		/// This property always returns the synchronization object for the underlying collection.
		/// </value>
		public virtual object SyncRoot {
			// This is the collection itself, so it stays the same object when Clear or growth
			// replace m_array.
			get { return this; }
		}

		/// <summary>
		/// Retrieves or sets the <see cref='SyveTia.Tools.FrameMaker.FrameAppInfo'/> stored at the position defined by the 
		/// specified index.
		/// </summary>
		/// <value>
		/// The instance of <see cref='SyveTia.Tools.FrameMaker.FrameAppInfo'/> at the specified position in the collection.
		/// </value>
		/// <exception cref='ArgumentOutOfRangeException'>
		/// If <paramref name="index"/> is outside the valid range of indexes for the collection.
		/// </exception>
		public virtual FrameAppInfo this[int index] {
			get {
				ValidateIndex(index); // throws
				return m_array[index];
			}
			set {
				ValidateIndex(index); // throws
				// Assigning through the indexer counts as a modification, so any running
				// enumeration fails afterwards.
				++m_version;
				m_array[index] = value;
			}
		}

		/// <summary>
		/// Adds a <see cref='SyveTia.Tools.FrameMaker.FrameAppInfo'/> to the end of the collection.
		/// </summary>
		/// <param name="item">
		/// The FrameAppInfo to be added to the end of the collection.
		/// </param>
		/// <returns>
		/// The index at which the value has been added.
		/// </returns>
		public virtual int Add(FrameAppInfo item) {
			// The array grows only when it is completely full. EnsureCapacity doubles it, so 16
			// full slots become 32.
			if (m_count == m_array.Length)
				EnsureCapacity(m_count + 1);
		
			m_array[m_count] = item;
			m_version++;
		
			// Post-increment returns the slot the item was written to, which is the old count.
			return m_count++;
		}

		/// <summary>
		/// Removes all the elements in the collection.  Empties the collection.
		/// </summary>
		public virtual void Clear() {
			// The array is replaced instead of cleared, which drops every reference and also
			// shrinks the capacity back to DEFAULT_CAPACITY.
			++m_version; // update version to make outstanding enumerators obsolete
			m_array = new FrameAppInfo[DEFAULT_CAPACITY];
			m_count = 0;
		}

		/// <summary>
		/// Creates a shallow copy of the <see cref='SyveTia.Tools.FrameMaker.FrameAppInfoCollection'/>.
		/// </summary>
		/// <returns>
		/// A new <see cref='SyveTia.Tools.FrameMaker.FrameAppInfoCollection'/> with a shallow copy of the collection data.
		/// </returns>
		public virtual object Clone() {
			// The clone's capacity equals the count exactly, so the first Add to it grows the
			// array. The FrameAppInfo instances are shared between the two collections.
			FrameAppInfoCollection newColl = new FrameAppInfoCollection(m_count);
			Array.Copy(m_array, 0, newColl.m_array, 0, m_count);
			newColl.m_count = m_count;
			newColl.m_version = m_version;
		
			return newColl;
		}

		/// <summary>
		/// Determines whether a given <see cref='FrameAppInfo'/> is in the collection.
		/// </summary>
		/// <param name="item">
		/// The <see cref='SyveTia.Tools.FrameMaker.FrameAppInfo'/> to check for.
		/// </param>
		/// <returns>
		/// <c>true</c> if <paramref name="item"/> is found in the collection; otherwise, <c>false</c>.
		/// </returns>
		public virtual bool Contains(FrameAppInfo item) {
			// Equals is called on each stored element, so a null element makes this throw.
			// Equality is whatever FrameAppInfo.Equals decides.
			for (int i = 0; i != m_count; ++i)
				if (m_array[i].Equals(item))
					return true;
			return false;
		}

		/// <summary>
		/// Retrieves the index of a specified <see cref='SyveTia.Tools.FrameMaker.FrameAppInfo'/> object in the collection.
		/// </summary>
		/// <param name="item">
		/// The <see cref='SyveTia.Tools.FrameMaker.FrameAppInfo'/> object for which the index is returned.
		/// </param>
		/// <returns>
		/// The index of the specified <paramref name="item"/>. If <paramref name="item"/> is not currently a member 
		/// of the collection, it returns -1.
		/// </returns>
		public virtual int IndexOf(FrameAppInfo item) {
			// Returns the first match only. Later duplicates are never reported.
			for (int i = 0; i != m_count; ++i)
				if (m_array[i].Equals(item))
					return i;
			return -1;
		}

		/// <summary>
		/// Inserts a <see cref='SyveTia.Tools.FrameMaker.FrameAppInfo'/> into the collection at the specified position.
		/// </summary>
		/// <param name="index">
		/// The zero-based index where the new <see cref='SyveTia.Tools.FrameMaker.FrameAppInfo'/> is to be inserted.
		/// </param>
		/// <param name="item">
		/// The <see cref='SyveTia.Tools.FrameMaker.FrameAppInfo'/> object to insert. 
		/// the collection.
		/// </param>
		/// <remarks>
		/// The <paramref name="item"/> is inserted before the element currently at the specified index.
		/// </remarks>
		public virtual void Insert(int index, FrameAppInfo item) {
			// Passing true allows index == m_count, which appends at the end.
			ValidateIndex(index, true); // throws
		
			if (m_count == m_array.Length)
				EnsureCapacity(m_count + 1);
		
			if (index < m_count) {
				// The tail is shifted right by one only after growth, so slot m_count is known to
				// exist. Example: count 3 with index 1 moves items 1 and 2 to slots 2 and 3.
				Array.Copy(m_array, index, m_array, index + 1, m_count - index);
			}
		
			m_array[index] = item;
			m_count++;
			m_version++;
		}

		/// <summary>
		/// Removes an element from the <see cref='SyveTia.Tools.FrameMaker.FrameAppInfoCollection'/>.
		/// </summary>
		/// <param name="item">
		/// The <see cref="FrameAppInfo"/> object
		/// to remove.
		/// </param>
		public virtual void Remove(FrameAppInfo item) {
            int index = IndexOf(item);
			// Removing an item that is missing throws instead of doing nothing. Only the first
			// equal item is removed.
			if (index < 0)
				throw new System.ArgumentException("Cannot remove the specified item because it was not found in the specified Collection.");
			++m_version;
			RemoveAt(index);
		}

		/// <summary>
		/// Removes the element at the specified index of the collection.
		/// </summary>
		/// <param name="index">
		/// The index of the element to remove.
		/// <seealso cref="Object.Equals"/>
		/// </param>
		/// <exception cref="System.ArgumentException">
		/// The <paramref name="index"/> specified does not exist in the collection.
		/// </exception>
		public virtual void RemoveAt(int index) {
			ValidateIndex(index); // throws
		
			// Decrementing first makes m_count the index of the slot vacated at the end. Example:
			// count 5 and index 1 gives m_count 4, so items 2 to 4 move to 1 to 3 and slot 4 is
			// cleared.
			--m_count;
		
			if (index < m_count) {
				Array.Copy(m_array, index + 1, m_array, index, m_count - index);
			}
		
			// We can't set the deleted entry equal to null, because it might be a value type.
			// Instead, we'll create an empty single-element array of the right type and copy it 
			// over the entry we want to erase.
			FrameAppInfo[] temp = new FrameAppInfo[1];
			Array.Copy(temp, 0, m_array, m_count, 1);
			m_version++;
		}

		/// <summary>
		/// Represents whether the collection has a fixed size.
		/// </summary>
		/// <value>
		/// This implementation always returns false.
		/// </value>
		public virtual bool IsFixedSize {
			get { return false; }
		}

		/// <summary>
		/// Represents whether the collection is a read-only collection.
		/// </summary>
		/// <value>
		/// This implementation always returns false.
		/// </value>
		public virtual bool IsReadOnly {
			get { return false; }
		}

		/// <summary>
		/// Returns an enumerator that can iterate through the collection.
		/// </summary>
		/// <returns>
		/// A <see cref='IFrameAppInfoCollectionEnumerator'/> that can be used to iterate through the collection.
		/// </returns>
		public virtual IFrameAppInfoCollectionEnumerator GetEnumerator() {
			return new Enumerator(this);
		}

		/// <summary>
		/// Represents the total number of elements a collection can hold without resizing.
		/// </summary>
		/// <value>
		/// The number of elements the collection can hold without resizing.
		/// </value>
		/// <remarks>
		/// <para>Capacity is the total number of elements that the data structure can hold without resizing.</para>
		/// <para>Count is the number of elements that are actually in the List.</para> 
		/// <para>The capacity is always greater than or equal to Count. If Count exceeds Capacity 
		/// while adding elements, the capacity is increased by automatically reallocating the internal array
		/// before copying the old elements and adding the new elements.</para>
		/// <para>Changing the value of this property reallocates memory for the collection
		/// and copies the old elements.  Setting a value less than Count uses Count instead.</para>
		/// </remarks>
		public virtual int Capacity {
			get { return m_array.Length; }
			set {
				// Capacity can never drop below the count. Example: count 7 with value 3 sets the
				// capacity to 7.
				if (value < m_count)
					value = m_count;
		
				if (value != m_array.Length) {
					// A requested capacity of 0, which only passes the clamp when the collection
					// is empty, gives DEFAULT_CAPACITY instead of an empty array. So TrimToSize on
					// an empty collection leaves 16 slots.
					if (value > 0) {
						FrameAppInfo[] temp = new FrameAppInfo[value];
						// Only the live items are copied. The new slots stay null.
						Array.Copy(m_array, temp, m_count);
						m_array = temp;
				    	} else {
						m_array = new FrameAppInfo[DEFAULT_CAPACITY];
					}
				}
			}
		}

		/// <summary> 
		/// Adds the elements of another <see cref='SyveTia.Tools.FrameMaker.FrameAppInfoCollection'/> to the end of this collection.
		/// </summary>
		/// <param name="x">
		/// The <see cref='SyveTia.Tools.FrameMaker.FrameAppInfoCollection'/> whose elements are to be added to the end of the collection.
		/// </param>
		/// <returns>
		/// The new size of the <see cref='SyveTia.Tools.FrameMaker.FrameAppInfoCollection'/>.
		/// </returns>
		public virtual int AddRange(FrameAppInfoCollection x) {
			// The >= also triggers growth when the new items would exactly fill the array.
			// Example: length 16, count 10, adding 6 makes 16 >= 16, so the array grows to 32.
			if (m_count + x.Count >= m_array.Length)
				EnsureCapacity(m_count + x.Count);
		
			// Copies through x.CopyTo, so a wrapper forwards to the collection it wraps. Adding a
			// collection to itself works because x.Count is read before m_count changes.
			x.CopyTo(m_array, m_count);
			m_count += x.Count;
			m_version++;
		
			return m_count;
		}

		/// <summary>
		/// Adds the elements of a <see cref='SyveTia.Tools.FrameMaker.FrameAppInfo'/> array to the end of this <see cref='SyveTia.Tools.FrameMaker.FrameAppInfoCollection'/>.
		/// </summary>
		/// <param name="x">
		/// The <see cref='SyveTia.Tools.FrameMaker.FrameAppInfo'/> array whose elements are to be added to the end of the collection.
		/// </param>
		/// <returns>
		/// The new size of the <see cref='SyveTia.Tools.FrameMaker.FrameAppInfoCollection'/>.
		/// </returns>
		public virtual int AddRange(FrameAppInfo[] x) {
			if (m_count + x.Length >= m_array.Length)
				EnsureCapacity(m_count + x.Length);
		
			Array.Copy(x, 0, m_array, m_count, x.Length);
			m_count += x.Length;
			m_version++;
		
			return m_count;
		}

		/// <summary>
		/// Sets the capacity to the actual number of elements.
		/// </summary>
		/// <remarks>
		/// This method can be used to minimize a collection's memory overhead if no new 
		/// elements will be added to the collection. The cost of reallocating and copying a large
		/// collection can be considerable, however, so the <see cref="FrameAppInfoCollection.TrimToSize"/> method
		/// should be used sparingly.
		/// </remarks>
		public virtual void TrimToSize() {
			Capacity = m_count;
		}

		// Validate Index, throw ArgumentOutOfRange exception if not valid.
		private void ValidateIndex(int index) {
			ValidateIndex(index, false);
		}

		private void ValidateIndex(int index, bool allowEqualEnd) {
			// For Insert the valid range is 0 to m_count. For every other caller it is 0 to
			// m_count - 1, so an empty collection rejects every index.
			int max = (allowEqualEnd) ? m_count : m_count - 1;
			if (index < 0 || index > max)
				throw new System.ArgumentOutOfRangeException("Index was out of range.  Must be non-negative and less than the size of the collection.", (object)index, "Specified argument was out of the range of valid values.");
		}

		// Make sure collection can hold at least 'min' number of elements.
		// If not, grows the collection to fit that many elements.
		private void EnsureCapacity(int min) {
			// The size doubles unless that is still too small. Example: length 16 needing 17 gives
			// 32, and length 4 needing 20 gives 20.
			int newCapacity = (m_array.Length == 0) ? DEFAULT_CAPACITY : m_array.Length * 2;
			if (newCapacity < min)
				newCapacity = min;

			Capacity = newCapacity;
		}

		void ICollection.CopyTo(Array array, int start) {
			// Throws InvalidCastException unless the array is a FrameAppInfo[].
			CopyTo((FrameAppInfo[])array, start);
		}

		object IList.this[int i] {
			get { return (object)this[i]; }
			// Assigning an object of another type throws InvalidCastException here, before the
			// collection changes.
			set { this[i] = (FrameAppInfo)value; }
		}

		int IList.Add(object x) {
			return Add((FrameAppInfo)x);
		}

		bool IList.Contains(object x) {
			return Contains((FrameAppInfo)x);
		}

		int IList.IndexOf(object x) {
			return IndexOf((FrameAppInfo)x);
		}

		void IList.Insert(int pos, object x) {
			Insert(pos, (FrameAppInfo)x);
		}

		void IList.Remove(object x) {
			Remove((FrameAppInfo)x);
		}

		void IList.RemoveAt(int pos) {
			RemoveAt(pos);
		}

		IEnumerator IEnumerable.GetEnumerator() {
			return (IEnumerator)(this.GetEnumerator());
		}

		/// <summary>
		/// Enumerator Wrapper, serves the same function as System.Collections.IEnumerator
		/// </summary>
		private class Enumerator : IEnumerator, IFrameAppInfoCollectionEnumerator {
			private FrameAppInfoCollection m_collection;
			private int m_index;
			private int m_version;

			/// <summary>
			/// Initializes a new instance of the <see cref='SyveTia.Tools.FrameMaker.FrameAppInfoCollection.Enumerator'/>.
			/// </summary>
			/// <param name="tc">
			/// The <see cref='SyveTia.Tools.FrameMaker.FrameAppInfoCollection'/> to iterate.
			/// </param>
			internal Enumerator(FrameAppInfoCollection tc) {
				m_collection = tc;
				m_index = -1;
				// The enumerator is tied to the version at the time it was created. Reset keeps
				// this version, so a collection changed in the meantime still fails on the next
				// MoveNext.
				m_version = tc.m_version;
			}

			/// <summary>
			/// Gets FrameAppInfo in FrameAppInfoCollection at current enumerator position.
			/// </summary>
			public FrameAppInfo Current {
				// Goes through the checked indexer, so reading before the first MoveNext or after
				// the last one throws ArgumentOutOfRangeException.
				get { return (m_collection[m_index]); }
			}

			/// <summary>
			/// Moves to next FrameAppInfo in FrameAppInfoCollection.
			/// </summary>
			/// <returns>
			///   <list type="bullet">
			///     <item>
			///       <term>
			///        <c>true</c>
			///       </term>
			///       <description>
			///       if the current enumerator index was successfully incremented and is in bounds.
			///       </description>
			///     </item>
			///     <item>
			///       <term>
			///        <c>false</c>
			///       </term>
			///       <description>
			///       if the current enumerator index was successfully incremented, but rests out of bounds.
			///       </description>
			///     </item>
			///   </list>
			/// </returns>
			/// <exception cref="System.InvalidOperationException">
			/// The exception is thrown if the <see cref='SyveTia.Tools.FrameMaker.FrameAppInfoCollection'/> that the
			/// <see cref='SyveTia.Tools.FrameMaker.FrameAppInfoCollection.IFrameAppInfoCollectionEnumerator'/> is enumerating over has been modified.
			/// </exception>
			public bool MoveNext() {
				// The version is only checked here. Current and Reset do not detect changes.
				if (m_version != m_collection.m_version)
					throw new System.InvalidOperationException("Collection was modified; enumeration operation may not execute.");

				++m_index;
				// Stepping past the end keeps incrementing m_index. Every further call still
				// returns false.
				return (m_index < m_collection.Count) ? true : false;
			}

			/// <summary>
			/// Reset enumerator to initial position, before the first element in the <see cref='SyveTia.Tools.FrameMaker.FrameAppInfoCollection'/>.
			/// </summary>
			public void Reset() {
				m_index = -1;
			}

			object IEnumerator.Current {
				get { return (this.Current); }
			}
		}

		/// <summary>
		/// Collection Wrapper for Synchronization
		/// </summary>
		[Serializable()]
		private class SyncFrameAppInfoCollection : FrameAppInfoCollection, System.Runtime.Serialization.IDeserializationCallback {
			// Sync methods wait for as long as the lock is held elsewhere.
			private const int timeout = System.Threading.Timeout.Infinite;
			/// <summary>
			/// Every read and write is forwarded here. The wrapper's own base array stays null.
			/// </summary>
			private FrameAppInfoCollection collection;
			[NonSerialized]
			private System.Threading.ReaderWriterLock rwLock;

			/// <summary>
			/// Initializes a new instance of the <see cref='SyveTia.Tools.FrameMaker.FrameAppInfoCollection'/>.
			/// Creates a Synchronized wrapper around the FrameAppInfoCollection w/ assumption that FrameAppInfoCollection is non-null.
			/// </summary>
			/// <param name="list">
			/// The <see cref='SyveTia.Tools.FrameMaker.FrameAppInfoCollection'/> to wrap.
			/// </param>
			internal SyncFrameAppInfoCollection(FrameAppInfoCollection list) : base(Tag.Default) {
				// With an infinite timeout, a lock that is held elsewhere makes Acquire wait
				// until it is released.
				rwLock = new System.Threading.ReaderWriterLock();
				collection = list;
			}

			void System.Runtime.Serialization.IDeserializationCallback.OnDeserialization(object sender) {
				// The lock is not serialized, so it has to be recreated or every forwarded call
				// would hit a null lock.
				rwLock = new System.Threading.ReaderWriterLock();
			}

			/// <param name="array">
			/// see <see cref='SyveTia.Tools.FrameMaker.FrameAppInfoCollection.CopyTo'/>
			/// </param>
			public override void CopyTo(FrameAppInfo[] array) {
				rwLock.AcquireReaderLock(timeout);
				try {
					collection.CopyTo(array);
				} finally {
					rwLock.ReleaseReaderLock();
				}
			}

			/// <param name="array">
			/// see <see cref='SyveTia.Tools.FrameMaker.FrameAppInfoCollection.CopyTo'/>
			/// </param>
			/// <param name="start">
			/// see <see cref='SyveTia.Tools.FrameMaker.FrameAppInfoCollection.CopyTo'/>
			/// </param>
			public override void CopyTo(FrameAppInfo[] array, int start) {
				rwLock.AcquireReaderLock(timeout);
				try {
					collection.CopyTo(array, start);
				} finally {
					rwLock.ReleaseReaderLock();
				}
			}

			/// <value>
			/// see <see cref='SyveTia.Tools.FrameMaker.FrameAppInfoCollection.Count'/>
			/// </value>
			public override int Count {
				get {
					int count = 0;
					rwLock.AcquireReaderLock(timeout);
					try {
						count = collection.Count;
					} finally {
						rwLock.ReleaseReaderLock();
					}
					return count;
				}
			}

			/// <value>
			/// see <see cref='SyveTia.Tools.FrameMaker.FrameAppInfoCollection.IsSynchronized'/>
			/// </value>
			public override bool IsSynchronized {
				get { return true; }
			}

			/// <value>
			/// see <see cref='SyveTia.Tools.FrameMaker.FrameAppInfoCollection.SyncRoot'/>
			/// </value>
			public override object SyncRoot {
				// This is the inner collection's array, not rwLock. Locking on it does not exclude
				// calls that go through this wrapper.
				get { return collection.SyncRoot; }
			}

			/// <param name="i">
			/// see cref="FrameAppInfoCollection.this"/>
			/// </param>
			/// <value>
			/// see cref="FrameAppInfoCollection.this"/>
			/// </value>
			public override FrameAppInfo this[int i] {
				get { 
					FrameAppInfo temp;
					rwLock.AcquireReaderLock(timeout);
					try {
						temp = collection[i];
					} finally {
						rwLock.ReleaseReaderLock();
					}
					return temp;
				}
				set {
					rwLock.AcquireWriterLock(timeout);
					try {
						collection[i] = value;
					} finally {
						rwLock.ReleaseWriterLock();
					}
				}
			}

			/// <param name="frameAppName">
			/// see cref="FrameAppInfoCollection.this" for string overload method
			/// </param>
			/// <value>
			/// see this[string frameAppName]
			/// </value>

			public override FrameAppInfo this[string frameAppName] {
				get { 
					FrameAppInfo temp;
					rwLock.AcquireReaderLock(timeout);
					try {
						temp = collection[frameAppName];
					} finally {
						rwLock.ReleaseReaderLock();
					}
					return temp;
				}
			}

			/// <param name="x">
			/// see cref="FrameAppInfoCollection.Add"
			/// </param>
			public override int Add(FrameAppInfo x) {
				int ret = 0;
				rwLock.AcquireWriterLock(timeout);
				try {
					ret = collection.Add(x);
				} finally {
					rwLock.ReleaseWriterLock();
				}
				return ret;
			}

			/// <summary>
			/// see cref="FrameAppInfoCollection.Clear"
			/// </summary>
			public override void Clear() {
				rwLock.AcquireWriterLock(timeout);
				try {
					collection.Clear();
				} finally {
					rwLock.ReleaseWriterLock();
				}
			}

			/// <param name="x">
			/// see cref="FrameAppInfoCollection.Contains"
			/// </param>
			public override bool Contains(FrameAppInfo x) {
				bool ret = false;
				rwLock.AcquireReaderLock(timeout);
				try {
					ret = collection.Contains(x);
				} finally {
					rwLock.ReleaseReaderLock();
				}
				return ret;
			}

			/// <param name="frameAppName">
			/// see cref="FrameAppInfoCollection.Contains" for string overload method
			/// </param>
			public override bool Contains(string frameAppName) {
				bool ret = false;
				rwLock.AcquireReaderLock(timeout);
				try {
					ret = collection.Contains(frameAppName);
				} finally {
					rwLock.ReleaseReaderLock();
				}
				return ret;
			}

			/// <param name="x">
			/// see cref="FrameAppInfoCollection.IndexOf"
			/// </param>
			public override int IndexOf(FrameAppInfo x) {
				int ret = 0;
				rwLock.AcquireReaderLock(timeout);
				try {
					ret = collection.IndexOf(x);
				} finally {
					rwLock.ReleaseReaderLock();
				}
				return ret;
			}

			/// <param name="frameAppName">
			/// see cref="FrameAppInfoCollection.IndexOf" for string overload method
			/// </param>
			public override int IndexOf(string frameAppName) {
				int ret = 0;
				rwLock.AcquireReaderLock(timeout);
				try {
					ret = collection.IndexOf(frameAppName);
				} finally {
					rwLock.ReleaseReaderLock();
				}
				return ret;
			}

			/// <param name="pos">
			/// see cref="FrameAppInfoCollection.Insert"
			/// </param>
			/// <param name="x">
			/// see cref="FrameAppInfoCollection.Insert"
			/// </param>
			public override void Insert(int pos, FrameAppInfo x) {
				rwLock.AcquireWriterLock(timeout);
				try {
					collection.Insert(pos, x);
				} finally {
					rwLock.ReleaseWriterLock();
				}
			}

			/// <param name="x">
			/// see cref="FrameAppInfoCollection.Remove"
			/// </param>
			public override void Remove(FrameAppInfo x) {
				rwLock.AcquireWriterLock(timeout);
				try {
					collection.Remove(x);
				} finally {
					rwLock.ReleaseWriterLock();
				}
			}

			/// <param name="pos">
			/// see cref="FrameAppInfoCollection.RemoveAt"
			/// </param>
			public override void RemoveAt(int pos) {
				rwLock.AcquireWriterLock(timeout);
				try {
					collection.RemoveAt(pos);
				} finally {
					rwLock.ReleaseWriterLock();
				}
			}

			/// <value>
			/// see cref="FrameAppInfoCollection.IsFixedSize"
			/// </value>
			public override bool IsFixedSize {
				get { return collection.IsFixedSize; }
			}

			/// <value>
			/// see cref="FrameAppInfoCollection.IsReadOnly"
			/// </value>
			public override bool IsReadOnly {
				get { return collection.IsReadOnly; }
			}

			/// <summary>
			/// see cref="FrameAppInfoCollection.GetEnumerator"
			/// </summary>
			public override IFrameAppInfoCollectionEnumerator GetEnumerator() {
				IFrameAppInfoCollectionEnumerator enumerator = null;
				rwLock.AcquireReaderLock(timeout);
				try {
					// Only applies to Enumerating, do not have to lock till first MoveNext call
                    enumerator = collection.GetEnumerator();
				} finally {
					rwLock.ReleaseReaderLock();
				}
				return enumerator;
			}

			/// <value>
			/// see cref="FrameAppInfoCollection.Capacity"
			/// </value>
			public override int Capacity {
				get { 
					int capacity = 0;
					rwLock.AcquireReaderLock(timeout);
					try {
						capacity = collection.Capacity;
					} finally { 
						rwLock.ReleaseReaderLock();
					}
					return capacity;
				}
				set {
					rwLock.AcquireWriterLock(timeout);
					try {
						collection.Capacity = value;
					} finally { 
						rwLock.ReleaseWriterLock();
					}
				}
			}

			/// <param name="x">
			/// see cref="FrameAppInfoCollection.AddRange"
			/// </param>
			public override int AddRange(FrameAppInfoCollection x) {
				int ret = 0;
				rwLock.AcquireWriterLock(timeout);
				try {
					ret = collection.AddRange(x);
				} finally {
					rwLock.ReleaseWriterLock();
				}
				return ret;
			}

			/// <param name="x">
			/// see cref="FrameAppInfoCollection.AddRange"
			/// </param>
			public override int AddRange(FrameAppInfo[] x) {
				int ret = 0;
				rwLock.AcquireWriterLock(timeout);
				try {
					ret = collection.AddRange(x);
				} finally {
					rwLock.ReleaseWriterLock();
				}
				return ret;
			}
		}

		/// <summary>
		/// Read-Only Collection Wrapper
		/// </summary>
		private class ReadOnlyFrameAppInfoCollection : FrameAppInfoCollection {
			private FrameAppInfoCollection m_collection;

			/// <summary>
			/// Reads go straight to list, so this view changes whenever list does.
			/// </summary>
			internal ReadOnlyFrameAppInfoCollection(FrameAppInfoCollection list) : base(Tag.Default) {
				m_collection = list;
			}

			public override void CopyTo(FrameAppInfo[] array) {
				m_collection.CopyTo(array);
			}

			public override void CopyTo(FrameAppInfo[] array, int start) {
				m_collection.CopyTo(array, start);
			}
			public override int Count {
				get { return m_collection.Count; }
			}

			public override bool IsSynchronized {
				get { return m_collection.IsSynchronized; }
			}

			public override object SyncRoot {
				get { return m_collection.SyncRoot; }
			}

			public override FrameAppInfo this[int i] {
				get { return m_collection[i]; }
				// Reads are forwarded. Every mutating member, including this setter, throws
				// NotSupportedException.
				set { throw new System.NotSupportedException("This is a Read Only Collection and can not be modified"); }
			}

			/// <param name="x">
			/// see <see cref='SyveTia.Tools.FrameMaker.FrameAppInfoCollection.Add'/>
			/// </param>
			public override int Add(FrameAppInfo x) {
				throw new System.NotSupportedException("This is a Read Only Collection and can not be modified");
			}

			public override void Clear() {
				throw new System.NotSupportedException("This is a Read Only Collection and can not be modified");
			}

			public override bool Contains(FrameAppInfo x) {
				return m_collection.Contains(x);
			}

			public override int IndexOf(FrameAppInfo x) {
				return m_collection.IndexOf(x);
			}

			public override void Insert(int pos, FrameAppInfo x) {
				throw new System.NotSupportedException("This is a Read Only Collection and can not be modified");
			}

			public override void Remove(FrameAppInfo x) {
				throw new System.NotSupportedException("This is a Read Only Collection and can not be modified");
			}

			public override void RemoveAt(int pos) {
				throw new System.NotSupportedException("This is a Read Only Collection and can not be modified");
			}

			public override bool IsFixedSize {
				get { return true; }
			}

			public override bool IsReadOnly {
				get { return true; }
			}

			public override IFrameAppInfoCollectionEnumerator GetEnumerator() {
				return m_collection.GetEnumerator();
			}

			public override int Capacity {
				get { return m_collection.Capacity; }
				set { throw new System.NotSupportedException("This is a Read Only Collection and can not be modified"); }
			}

			public override int AddRange(FrameAppInfoCollection x) {
				throw new System.NotSupportedException("This is a Read Only Collection and can not be modified");
			}

			public override int AddRange(FrameAppInfo[] x) {
				throw new System.NotSupportedException("This is a Read Only Collection and can not be modified");
			}
		}
		#region Custom Implementation

		/// <summary>
		/// Gets the FrameAppInfo in the collection that matched the specified frameAppName string.
		/// </summary>
		/// <param name="frameAppName">The name of the FrameAppInfo in the collection to return.</param>
		/// <value>The FrameAppInfo in the collection that matches the specifed frameAppName string.</value>
		public virtual FrameAppInfo this[string frameAppName] {
			get {
				// A missing name returns null, unlike the int indexer, which throws.
				int index = IndexOf(frameAppName);
				if (index >= 0) { return this[index]; }
				return null;
			}
		}

		/// <summary>
		/// Determines whether a given <see cref='SyveTia.Tools.FrameMaker.FrameAppInfo'/> (identifiied by name) is in the collection.
		/// </summary>
		/// <param name="frameAppName">The <see cref='SyveTia.Tools.FrameMaker.FrameAppInfo'/> (identified by name) to check for.</param>
		/// <returns><c>true</c> if <paramref name="frameAppName"/> is found in the collection; otherwise, <c>false</c>.</returns>
		public virtual bool Contains (string frameAppName) {
			return IndexOf(frameAppName) >= 0;
		}

		/// <summary>
		/// Retrieves the index of a specified <see cref='SyveTia.Tools.FrameMaker.FrameAppInfo'/> (identified by name) object in the collection.
		/// </summary>
		/// <param name="frameAppName">
		/// The <see cref='SyveTia.Tools.FrameMaker.FrameAppInfo'/> (identified by name) object for which the index is returned.
		/// </param>
		/// <returns>
		/// The index of the specified <paramref name="frameAppName"/>. If <paramref name="frameAppName"/> is not currently a member 
		/// of the collection, it returns -1.
		/// </returns>
		public virtual int IndexOf (string frameAppName) {
			for (int i = 0; i != Count; ++i) {
				// An ordinal, case-sensitive comparison. The first match wins, and a null element
				// throws.
				if (this[i].Name == frameAppName) {
					return i;
				}
			}
			return -1;
		}

		#endregion

		public interface IFrameAppInfoCollectionEnumerator {
			FrameAppInfo Current {
				get;
			}

			bool MoveNext();

			void Reset();

		}

		/// <summary>
		/// Exists only so the wrappers can pick the protected constructor that skips allocating an
		/// array.
		/// </summary>
		protected enum Tag {
			Default
		}

	}
}
