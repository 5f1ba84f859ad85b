/*
 * Stores the XRefFormat items of one adapter type in a growable array plus a count, with
 * list-style operations and a version counter that enumerators check to fail fast after a change.
 * Add, AddRange and Insert bump the owning configuration's change ID, when one was supplied, and
 * subscribe the collection to the item's property changes. Clear, RemoveAt and RemoveRange do the
 * reverse. Items are found by Equals through IndexOf or by Key through a linear scan. Load and
 * Serialize read and write an element carrying an adapter attribute and child formats. Sync and
 * Merge reconcile the contents with another collection or with a key/value dictionary.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Xml.XPath;

using SyveTia.Common;
using SyveTia.Publish.Core.Project.Xml;

namespace SyveTia.Publish.Core.Project
{
	[Serializable]
	public class XRefFormatCollection : SubObjectBase, IList<XRefFormat>, ICloneable
	{
		/// <summary>
		/// Set by the constructor and overwritten by Load from the adapter attribute; XRefFormatSet
		/// uses it as the lookup key.
		/// </summary>
		private string m_AdapterType = String.Empty;
		public string AdapterType
		{
			get { return m_AdapterType; }
		}

		#region Constructors
		private const int DefaultCapacity = 10;
		/// <summary>
		/// Standalone collection with no configuration, so item changes are forwarded through
		/// NotifyPropertyChanged but never bump a change ID.
		/// </summary>
		public XRefFormatCollection(string type)
		{
			m_AdapterType = type;
			m_XRefFormatPropertyChanged = new SubObjectPropertyChangedEventHandler(XRefFormat_SubObjectPropertyChanged);

			m_Array = new XRefFormat[DefaultCapacity];
		}

		/// <summary>
		/// Used by XRefFormatSet, so every add, removal or item property change increments the
		/// owning configuration's change ID.
		/// </summary>
		internal XRefFormatCollection(string type, Configuration configuration)
		{
			m_AdapterType = type;
			m_XRefFormatPropertyChanged = new SubObjectPropertyChangedEventHandler(XRefFormat_SubObjectPropertyChanged);
			m_Configuration = configuration;
			m_Array = new XRefFormat[DefaultCapacity];
		}

		/// <summary>
		/// A capacity of 0 leaves a zero-length array; the first Add then grows it to
		/// DefaultCapacity through EnsureCapacity.
		/// </summary>
		public XRefFormatCollection(string type, int capacity)
		{
			m_AdapterType = type;
			m_XRefFormatPropertyChanged = new SubObjectPropertyChangedEventHandler(XRefFormat_SubObjectPropertyChanged);

			if (capacity < 0)
			{
				throw new ArgumentOutOfRangeException("capacity", capacity, "Argument cannot be negative.");
			}
			m_Array = new XRefFormat[capacity];
		}
		#endregion

		#region Fields
		/// <summary>
		/// Null unless the internal constructor supplied it, and every change ID bump is guarded on
		/// that.
		/// </summary>
		private readonly Configuration m_Configuration;
		private XRefFormat[] m_Array;
		private int m_Count;
		/// <summary>
		/// Stored once so the same handler instance is attached when an item is added and detached
		/// when it is removed.
		/// </summary>
		private SubObjectPropertyChangedEventHandler m_XRefFormatPropertyChanged = null;
		/// <summary>
		/// Bumped by structural changes, sorting, reversing and index assignment, and compared by
		/// enumerators. It is not serialized, so it restarts at zero after deserialization.
		/// </summary>
		[NonSerialized]
		private int m_Version;
		#endregion

		#region Protected Member Operations
		/// <summary>
		/// Lets AddRange read another collection's backing array directly; only its first Count
		/// slots hold items.
		/// </summary>
		protected virtual XRefFormat[] InnerArray
		{
			get { return m_Array; }
		}
		#endregion

		#region Public Properties
		public virtual int Capacity
		{
			get
			{
				return m_Array.Length;
			}
			set
			{
				// A value equal to the current length is a no-op. Any value below Count, negatives
				// included, throws, so 0 is only reached with no items and then yields
				// DefaultCapacity slots rather than an empty array. Otherwise the first Count
				// items are copied into an array of exactly value slots.
				if (value == m_Array.Length)
				{
					return;
				}

				if (value < m_Count)
				{
					throw new ArgumentOutOfRangeException("Capacity", value, "Value cannot be less than Count.");
				}

				if (value == 0)
				{
					m_Array = new XRefFormat[DefaultCapacity];
				}
				else
				{
					XRefFormat[] targetArray = new XRefFormat[value];
					Array.Copy(m_Array, targetArray, m_Count);
					m_Array = targetArray;
				}
			}
		}

		public virtual int Count
		{
			get
			{
				return m_Count;
			}
		}

		public virtual bool IsReadOnly
		{
			get
			{
				return false;
			}
		}

		#endregion

		#region Default Indexed Property
		/// <summary>
		/// Unlike the integer indexer, a missing key gives null instead of an exception, and with
		/// duplicate keys the first match is returned.
		/// </summary>
		public XRefFormat this[string key]
		{
			get { return GetByKey(key); }
		}


		public virtual XRefFormat this[int index]
		{
			get
			{
				ValidateIndex(index);
				return m_Array[index];
			}
			// Replacing an item bumps the version but neither subscribes the new item nor
			// unsubscribes the old one, and leaves the change ID alone.
			set
			{
				ValidateIndex(index);
				++m_Version;
				m_Array[index] = value;
			}
		}
		#endregion

		#region Public Instance Operations
		public virtual void Add(XRefFormat value)
		{
			// Grows only when full; for example 10 full slots become 20 on the next Add.
			if (m_Count == m_Array.Length)
			{
				EnsureCapacity(m_Count + 1);
			}
			++m_Version;
			m_Array[m_Count] = value;
			m_Count++;

			// Runs after the item is stored and Count is incremented.
			this.OnXRefFormatAdded(value);
		}

		public virtual void AddRange(XRefFormatCollection collection)
		{
			if (collection == null)
			{
				throw new ArgumentNullException("collection");
			}

			if (collection.Count == 0)
			{
				return;
			}

			if (m_Count + collection.Count > m_Array.Length)
			{
				EnsureCapacity(m_Count + collection.Count);
			}

			++m_Version;
			// Copies straight out of the other collection's backing array, then enumerates the
			// source to raise the added notification for each item.
			Array.Copy(collection.InnerArray, 0, m_Array, m_Count, collection.Count);
			m_Count += collection.Count;

			foreach (XRefFormat format in collection)
			{
				this.OnXRefFormatAdded(format);
			}
		}

		public virtual void AddRange(XRefFormat[] array)
		{
			if (array == null)
			{
				throw new ArgumentNullException("array");
			}

			if (array.Length == 0)
			{
				return;
			}

			if (m_Count + array.Length > m_Array.Length)
			{
				EnsureCapacity(m_Count + array.Length);
			}

			++m_Version;
			Array.Copy(array, 0, m_Array, m_Count, array.Length);
			m_Count += array.Length;

			foreach (XRefFormat format in array)
			{
				this.OnXRefFormatAdded(format);
			}
		}

		public virtual void Clear()
		{

			if (m_Count == 0)
			{
				return;
			}
			// Snapshot of the items so each one can be unsubscribed; the notifications run while
			// Count still reports the old size.
			XRefFormat[] removed = new XRefFormat[m_Count];
			Array.Copy(m_Array, removed, m_Count);

			if (m_Count == 0)
			{
				return;
			}

			foreach (XRefFormat format in removed)
			{
				this.OnXRefFormatRemoved(format);
			}
			++m_Version;
			Array.Clear(m_Array, 0, m_Count);
			m_Count = 0;
		}

		/// <summary>
		/// Deep copy: each item is cloned and passed through Add, so the copy subscribes to its own
		/// items. It has no configuration and starts with a fresh version.
		/// </summary>
		public XRefFormatCollection Copy()
		{
			XRefFormatCollection collection = new XRefFormatCollection(m_AdapterType, m_Count);
			foreach (XRefFormat format in this)
			{
				collection.Add((XRefFormat)format.Clone());
			}
			return collection;
		}

		/// <summary>
		/// Shallow: the result shares the same item references and the version. It is built without
		/// a configuration, and because Add is bypassed its items are not subscribed to its
		/// handler.
		/// </summary>
		public virtual object Clone()
		{
			XRefFormatCollection collection = new XRefFormatCollection(m_AdapterType, m_Count);
			Array.Copy(m_Array, 0, collection.m_Array, 0, m_Count);
			collection.m_Count = m_Count;
			collection.m_Version = m_Version;
			return collection;
		}

		public bool Contains(XRefFormat value)
		{
			return (this.IndexOf(value) >= 0);
		}

		public bool ContainsKey(string key)
		{
			return (this.IndexOfKey(key) >= 0);
		}

		public virtual void CopyTo(XRefFormat[] array)
		{
			CheckTargetArray(array, 0);
			Array.Copy(m_Array, array, m_Count);
		}

		public virtual void CopyTo(XRefFormat[] array, int arrayIndex)
		{
			CheckTargetArray(array, arrayIndex);
			Array.Copy(m_Array, 0, array, arrayIndex, m_Count);
		}

		public virtual XRefFormat GetByKey(string key)
		{
			int index = this.IndexOfKey(key);
			if (index >= 0)
			{
				return m_Array[index];
			}
			return null;
		}

		public virtual IEnumerator<XRefFormat> GetEnumerator()
		{
			return new Enumerator(this);
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}

		/// <summary>
		/// Compares by Equals over the first Count slots only, so spare capacity is never searched;
		/// returns -1 when absent.
		/// </summary>
		public virtual int IndexOf(XRefFormat value)
		{
			return Array.IndexOf<XRefFormat>(m_Array, value, 0, m_Count);
		}

		/// <summary>
		/// Linear scan with ordinal string equality; null slots are skipped and the first key match
		/// wins.
		/// </summary>
		public virtual int IndexOfKey(string key)
		{
			for (int i = 0; i < m_Count; i++)
			{
				if (m_Array[i] != null && m_Array[i].Key == key)
				{
					return i;
				}
			}
			return -1;
		}

		public virtual void Insert(int index, XRefFormat value)
		{
			if (index < 0)
			{
				throw new ArgumentOutOfRangeException("index", index, "Argument cannot be negative.");
			}

			if (index > m_Count)
			{
				throw new ArgumentOutOfRangeException("index", index, "Argument cannot exceed Count.");
			}

			if (m_Count == m_Array.Length)
			{
				EnsureCapacity(m_Count + 1);
			}

			++m_Version;
			// An index equal to Count appends. For example, with Count 3, Insert(1, x) shifts
			// items 1..2 to 2..3 and stores x at 1.
			if (index < m_Count)
			{
				Array.Copy(m_Array, index, m_Array, index + 1, m_Count - index);
			}
			m_Array[index] = value;
			m_Count++;

			this.OnXRefFormatAdded(value);
		}

		public virtual bool Remove(XRefFormat value)
		{
			// Removes only the first item equal to value; when it is absent nothing is raised and
			// false is returned.
			int index = this.IndexOf(value);
			if (index >= 0)
			{
				this.RemoveAt(index);
			}
			return index >= 0;
		}

		public virtual void RemoveAt(int index)
		{
			ValidateIndex(index);
			++m_Version;
			XRefFormat removed = this[index];
			// The item is read before Count drops. For example, with Count 5, RemoveAt(1) makes
			// Count 4, shifts items 2..4 to 1..3, and nulls slot 4 so no stale reference remains.
			if (index < --m_Count)
			{
				Array.Copy(m_Array, index + 1, m_Array, index, m_Count - index);
			}
			m_Array[m_Count] = null;

			this.OnXRefFormatRemoved(removed);
		}

		public virtual void RemoveRange(int index, int count)
		{
			if (index < 0)
			{
				throw new ArgumentOutOfRangeException("index", index, "Argument cannot be negative.");
			}

			if (count < 0)
			{
				throw new ArgumentOutOfRangeException("count", count, "Argument cannot be negative.");
			}

			if (index + count > m_Count)
			{
				throw new ArgumentException("Arguments denote invalid range of elements.");
			}

			if (count == 0)
			{
				return;
			}

			XRefFormat[] removed = new XRefFormat[count];
			Array.Copy(m_Array, index, removed, 0, count);

			++m_Version;
			// For example, with Count 6, RemoveRange(1, 2) makes Count 4, moves items 3..5 to 1..3
			// and clears slots 4..5; only then are the two removed items unsubscribed.
			m_Count -= count;
			if (index < m_Count)
			{
				Array.Copy(m_Array, index + count, m_Array, index, m_Count - index);
			}
			Array.Clear(m_Array, m_Count, count);

			foreach (XRefFormat format in removed)
			{
				this.OnXRefFormatRemoved(format);
			}
		}

		public virtual void Reverse()
		{
			if (m_Count <= 1)
			{
				return;
			}
			++m_Version;
			Array.Reverse(m_Array, 0, m_Count);
		}

		public virtual void Reverse(int index, int count)
		{
			if (index < 0)
			{
				throw new ArgumentOutOfRangeException("index", index, "Argument cannot be negative.");
			}

			if (count < 0)
			{
				throw new ArgumentOutOfRangeException("count", count, "Argument cannot be negative.");
			}

			if (index + count > m_Count)
			{
				throw new ArgumentException("Arguments denote invalid range of elements.");
			}

			// Ranges of one item or fewer leave the version unchanged, so live enumerators stay
			// valid.
			if (count <= 1 || m_Count <= 1)
			{
				return;
			}

			++m_Version;
			Array.Reverse(m_Array, index, count);
		}

		public virtual void Sort()
		{
			if (m_Count <= 1)
			{
				return;
			}

			++m_Version;
			// Uses the items' default comparison; Array.Sort throws InvalidOperationException if
			// XRefFormat provides none.
			Array.Sort<XRefFormat>(m_Array, 0, m_Count);
		}

		public virtual void Sort(IComparer comparer)
		{
			if (m_Count <= 1)
			{
				return;
			}

			++m_Version;
			Array.Sort(m_Array, 0, m_Count, comparer);
		}

		public virtual void Sort(int index, int count, IComparer comparer)
		{
			if (index < 0)
			{
				throw new ArgumentOutOfRangeException("index", index, "Argument cannot be negative.");
			}

			if (count < 0)
			{
				throw new ArgumentOutOfRangeException("count", count, "Argument cannot be negative.");
			}

			if (index + count > m_Count)
			{
				throw new ArgumentException("Arguments denote invalid range of elements.");
			}

			if (count <= 1 || m_Count <= 1)
			{
				return;
			}

			++m_Version;
			Array.Sort(m_Array, index, count, comparer);
		}

		public virtual XRefFormat[] ToArray()
		{
			XRefFormat[] array = new XRefFormat[m_Count];
			Array.Copy(m_Array, array, m_Count);
			return array;
		}

		public virtual void TrimToSize()
		{
			// With no items this requests capacity 0, which the setter maps to DefaultCapacity
			// slots, or leaves untouched when the array is already zero-length.
			this.Capacity = m_Count;
		}
		#endregion

		#region Private Member Operations
		private void CheckEnumIndex(int index)
		{
			// Fails before the first MoveNext, while the index is -1, and once MoveNext has run
			// past the end.
			if (index < 0 || index >= m_Count)
			{
				throw new InvalidOperationException("Enumerator is not on a collection element.");
			}
		}

		private void CheckEnumVersion(int version)
		{
			if (version != m_Version)
			{
				throw new InvalidOperationException("Enumerator invalidated by modification to collection.");
			}
		}

		private void CheckTargetArray(Array array, int arrayIndex)
		{
			if (array == null)
			{
				throw new ArgumentNullException("array");
			}

			if (array.Rank > 1)
			{
				throw new ArgumentException("Argument cannot be multidimensional.", "array");
			}

			if (arrayIndex < 0)
			{
				throw new ArgumentOutOfRangeException("arrayIndex", arrayIndex, "Argument cannot be negative.");
			}

			if (arrayIndex > array.Length)
			{
				throw new ArgumentException("Argument cannot exceed array length.", "arrayIndex");
			}

			// For example, copying 3 items into a 5-slot array at arrayIndex 3 fails, since only 2
			// slots remain.
			if (m_Count > array.Length - arrayIndex)
			{
				throw new ArgumentException("Argument section must be large enough for collection.", "array");
			}
		}

		private void EnsureCapacity(int minimum)
		{
			// Doubles the current length, or starts at DefaultCapacity from an empty array, but
			// never goes below minimum. For example, a length of 10 holding 8 items plus an
			// AddRange of 25 needs 33, which beats 20.
			int newCapacity = m_Array.Length == 0 ? DefaultCapacity : m_Array.Length * 2;
			if (newCapacity < minimum)
			{
				newCapacity = minimum;
			}
			this.Capacity = newCapacity;
		}

		private void ValidateIndex(int index)
		{
			if (index < 0)
			{
				throw new ArgumentOutOfRangeException("index", index, "Argument cannot be negative.");
			}

			if (index >= m_Count)
			{
				throw new ArgumentOutOfRangeException("index", index, "Argument must be less than Count.");
			}
		}
		#endregion

		#region Private XRefFormat Events

		private void OnXRefFormatAdded(XRefFormat xRefFormat)
		{
			if (m_Configuration != null)
				m_Configuration.IncrementChangeID();
			if (m_XRefFormatPropertyChanged != null)
				xRefFormat.SubObjectPropertyChanged += m_XRefFormatPropertyChanged;
		}

		private void OnXRefFormatRemoved(XRefFormat xRefFormat)
		{
			if (m_Configuration != null)
				m_Configuration.IncrementChangeID();
			if (m_XRefFormatPropertyChanged != null)
				xRefFormat.SubObjectPropertyChanged -= m_XRefFormatPropertyChanged;
		}
	
		#endregion

		#region Private XRefFormat Event Delegates

		private void XRefFormat_SubObjectPropertyChanged(PropertyChangeInfo changeInfo)
		{
			if (m_Configuration != null)
				m_Configuration.IncrementChangeID();
			// Forwards the item's change through SubObjectBase after bumping the change ID, so
			// listeners on the collection see edits made inside its items.
			this.NotifyPropertyChanged(changeInfo);
		}

		#endregion

		#region Load/Save

		public void Load(XPathNavigator xPathNav)
		{
			// Appends to any items already present rather than replacing them, and AdapterType
			// becomes empty when the attribute is missing. Each item goes through Add, so each
			// bumps the change ID; items for which XRefFormat.Load returns null are skipped.
			m_AdapterType = xPathNav.GetAttribute(ProjectElements.Adapter, string.Empty);
			
			XPathNodeIterator xPathNodeIter = xPathNav.SelectChildren(ProjectElements.XRefFormat, ProjectElements.Namespace);
			while (xPathNodeIter.MoveNext())
			{
				XRefFormat xFormat = XRefFormat.Load(xPathNodeIter.Current);
				if (xFormat != null)
					this.Add(xFormat);
			}
		}

		public void Serialize(XmlWriter writer)
		{
			// An empty collection writes nothing, not even its adapter type, so it does not
			// reappear after a save and reload.
			if (Count == 0)
				return;
			
			writer.WriteStartElement(ProjectElements.XRefFormats);
			writer.WriteAttributeString(ProjectElements.Adapter, m_AdapterType);

			foreach (XRefFormat format in this)
			{
				format.Serialize(writer);
			}

			writer.WriteEndElement();
		}
		
		#endregion

		#region Synchronization
		/// <summary>
		/// This method synchronizes a XRefFormatCollection with the values of the current collection.
		/// </summary>
		/// <param name="source"></param>
		/// <param name="settings"></param>
		public void Sync(XRefFormatCollection source, Synchronization.SynchronizationSettings settings)
		{
			// Delete first
			if (settings.Delete)
			{
				// Walks backward so RemoveAt does not shift the items still to be visited.
				for (int i = (this.Count-1); i >= 0; --i)
				{
					XRefFormat xRefFormat = this[i];
					if (!source.ContainsKey(xRefFormat.Key))
					{
						this.RemoveAt(i);
					}
				}
			}
			
			if (settings.Update || settings.Create)
			{
				// Brings the target into the source's order. For example, with Update and Create,
				// source [A,B,C] and target [C,A]: A is updated and moved from 1 to 0 giving
				// [A,C], B is cloned in at 1 giving [A,B,C], and C already sits at 2.
				for (int i = 0; i < source.Count; ++i)
				{
					XRefFormat sourceXRefFormat = source[i];
					int targetIndex = this.IndexOfKey(sourceXRefFormat.Key);


					if (targetIndex >= 0 && settings.Update)
					{
						XRefFormat tXRefFormat = this[targetIndex];
						// Only Value and UseDocumentValue are copied; the target item's other
						// state is kept.
						tXRefFormat.Value = sourceXRefFormat.Value;
						tXRefFormat.UseDocumentValue = sourceXRefFormat.UseDocumentValue;

						// Moving happens only under Update; with Create alone, existing items keep
						// their positions.
						if (targetIndex != i)
						{
							// Need to move this object
							this.RemoveAt(targetIndex);
							this.InsertAtAvailable(i, tXRefFormat);
						}
					} 
					else if (targetIndex < 0 && settings.Create)
					{
						// Object didn't exist
						XRefFormat newXRefFormat = sourceXRefFormat.Clone() as XRefFormat;
						// A clone is inserted, so the source keeps its own item.
						this.InsertAtAvailable(i, newXRefFormat);
					}
				}
			}
		}

		private void InsertAtAvailable(int index, XRefFormat xref)
		{
			// Insert accepts an index up to Count. A larger index, which arises when earlier
			// source keys were skipped, falls back to appending.
			if (this.Count < index)
			{
				this.Add(xref);
			}
			else
			{
				this.Insert(index, xref);
			}
		}
		#endregion

		#region Merge

		public void Merge(IDictionary dictionary, bool removeMissingFormats)
		{
			if (removeMissingFormats)
			{
				// Scans a deep copy backward. Its order and count mirror this collection, so index
				// i still names the same item here as removals proceed from the end.
				XRefFormatCollection clonedCollection = Copy();
				for (int i = (clonedCollection.Count - 1); i >= 0; --i)
				{
					XRefFormat xRefFormat = clonedCollection[i];

					if (!dictionary.Contains(xRefFormat.Key))
					{
						this.RemoveAt(i);
					}
				}
			}

			// Adds only keys not already present; existing formats keep their values even when the
			// dictionary holds a different one.
			foreach (DictionaryEntry format in dictionary)
			{
				string key = format.Key.ToString();
				if (!ContainsKey(key))
				{
					this.Add(new XRefFormat(key, format.Value.ToString(), true));
				}
			}
		}
		#endregion

		#region Class Enumerator

		/// <summary>
		/// Fail-fast enumerator: it records the version at creation and throws from MoveNext, Reset
		/// or Current once the collection has changed. It reads items through the collection rather
		/// than holding a copy.
		/// </summary>
		[Serializable]
		private sealed class Enumerator : IEnumerator<XRefFormat>
		{
			internal Enumerator(XRefFormatCollection collection)
			{
				 _collection = collection;
				 _version = collection.m_Version;
				 _index = -1;
			}

			public XRefFormat Current
			{
				 get
				 {
					 _collection.CheckEnumIndex(_index);
					 _collection.CheckEnumVersion(_version);
					 return _collection[_index];
				 }
			}

			object System.Collections.IEnumerator.Current
			{
				 get { return this.Current; }
			}

			public bool MoveNext()
			{
				 _collection.CheckEnumVersion(_version);
				 // The index advances even past the end, so a later Current fails through
				 // CheckEnumIndex.
				 return ++_index < _collection.Count;
			}

			public void Reset()
			{
				 _collection.CheckEnumVersion(_version);
				 _index = -1;
			}

			public void Dispose()
			{
			}

			private readonly XRefFormatCollection _collection;
			private readonly int _version;
			private int _index;
		}
		#endregion
	}
}
