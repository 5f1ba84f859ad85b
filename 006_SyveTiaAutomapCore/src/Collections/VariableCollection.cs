/*
 * Keeps an ordered, growable list of Variable objects in a backing array with a separate count,
 * and forwards each member's property changes to the collection's own NotifyPropertyChanged. Add,
 * AddRange, Insert and the indexer setter attach one shared handler to incoming variables, while
 * RemoveAt, RemoveRange, Clear and the indexer setter detach it from outgoing ones, so a removed
 * variable stops reporting through this collection. A version counter is bumped on structural
 * changes and checked by the nested enumerator, which throws once the list changes under it.
 * Serialize and Deserialize map the list to and from a Variables XML element.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.XPath;
using SyveTia.Common;

namespace SyveTia.Automap.Core.Collections
{
	[Serializable]
	public class VariableCollection : SubObjectBase, IList<Variable>, ICloneable
	{
		#region Private Fields
		/// <summary>
		/// Backing store; only the first mCount slots are live, and the removal paths null the
		/// slots past mCount so they hold no stale references.
		/// </summary>
		private Variable[] mArray;
		private int mCount;
		/// <summary>
		/// One delegate instance per collection, reused for every subscribe and unsubscribe so that
		/// -= matches the += that attached it.
		/// </summary>
		private SubObjectPropertyChangedEventHandler mVariablePropertyChanged;
		/// <summary>
		/// Incremented by structural changes; enumerators capture it and compare. Being
		/// NonSerialized, it restarts at zero after binary deserialization.
		/// </summary>
		[NonSerialized]
		private int mVersion;
		private const int DefaultCapacity = 16;
		#endregion Private Fields

		#region Constructors
		public VariableCollection()
		{
			mVariablePropertyChanged = new SubObjectPropertyChangedEventHandler(Variable_SubObjectPropertyChanged);
			mArray = new Variable[DefaultCapacity];
		}

		/// <summary>
		/// A capacity of 0 is allowed; the first Add then grows the empty array to DefaultCapacity
		/// through EnsureCapacity.
		/// </summary>
		public VariableCollection(int capacity)
		{
			mVariablePropertyChanged = new SubObjectPropertyChangedEventHandler(Variable_SubObjectPropertyChanged);
			if (capacity < 0)
				throw new ArgumentOutOfRangeException("capacity", (object)capacity, "Argument cannot be negative.");
			mArray = new Variable[capacity];
		}
		#endregion Constructors

		#region Protected Properties
		/// <summary>
		/// Exposes the live backing array, including its unused null tail, so AddRange can
		/// bulk-copy another collection's first Count slots.
		/// </summary>
		protected virtual Variable[] InnerArray
		{
			get { return mArray; }
		}
		#endregion Protected Properties

		#region Public Properties
		public virtual int Capacity
		{
			get
			{
				return mArray.Length;
			}
			// Shrinking below Count throws. Setting 0, reachable only when the list is empty,
			// allocates DefaultCapacity slots instead of an empty array.
			set
			{
				if (value == mArray.Length)
					return;
				if (value < mCount)
					throw new ArgumentOutOfRangeException("Capacity", (object)value, "Value cannot be less than Count.");
				if (value == 0)
				{
					mArray = new Variable[DefaultCapacity];
					return;
				}
				Variable[] localArray = new Variable[value];
				Array.Copy(mArray, localArray, mCount);
				mArray = localArray;
			}
		}

		public virtual int Count
		{
			get { return mCount; }
		}

		public virtual bool IsFixedSize
		{
			get { return false; }
		}

		public virtual bool IsReadOnly
		{
			get { return false; }
		}

		public virtual bool IsSynchronized
		{
			get { return false; }
		}

		/// <summary>
		/// Read-only lookup by name through GetByKey; yields null when no variable has that name.
		/// </summary>
		public Variable this[string key]
		{
			get { return GetByKey(key); }
		}

		public virtual Variable this[int index]
		{
			get
			{
				ValidateIndex(index);
				return mArray[index];
			}
			// Detaches the handler from the old occupant and attaches it to the new one; null on
			// either side is skipped, so a slot may be set to null.
			set
			{
				ValidateIndex(index);
				mVersion++;
				if (mArray[index] != null)
					OnVariableRemoved(mArray[index]);
				mArray[index] = value;
				if (value != null)
					OnVariableAdded(value);
			}
		}

		public virtual object SyncRoot
		{
			get { return this; }
		}

		/// <summary>
		/// True as soon as one member reports IsDeclared; an empty collection gives false.
		/// </summary>
		internal bool IsDeclared
		{
			get
			{
				foreach (Variable variable in this)
				{
					if (variable.IsDeclared)
						return true;
				}
				return false;
			}
		}
		#endregion Public Properties

		#region Public Methods
		public virtual void Add(Variable value)
		{
			if (mCount == mArray.Length)
				EnsureCapacity(mCount + 1);
			mVersion++;
			mArray[mCount] = value;
			mCount++;
			OnVariableAdded(value);
		}

		/// <summary>
		/// Bulk-copies the source's live slots, then walks the source to attach the handler to each
		/// copied variable. Example: 10 items in 16 slots plus 40 more needs 50, which beats the
		/// doubled 32, so capacity becomes exactly 50.
		/// </summary>
		public virtual void AddRange(VariableCollection collection)
		{
			if (collection == null)
				throw new ArgumentNullException("collection");
			if (collection.Count == 0)
				return;
			if (mCount + collection.Count > mArray.Length)
				EnsureCapacity(mCount + collection.Count);
			mVersion++;
			Array.Copy(collection.InnerArray, 0, mArray, mCount, collection.Count);
			mCount += collection.Count;
			foreach (Variable variable in collection)
			{
				OnVariableAdded(variable);
			}
		}

		public virtual void AddRange(Variable[] array)
		{
			if (array == null)
				throw new ArgumentNullException("array");
			if (array.Length == 0)
				return;
			if (mCount + array.Length > mArray.Length)
				EnsureCapacity(mCount + array.Length);
			mVersion++;
			Array.Copy(array, 0, mArray, mCount, array.Length);
			mCount += array.Length;
			foreach (Variable variable in array)
			{
				OnVariableAdded(variable);
			}
		}

		/// <summary>
		/// Detaches the handler from every member using a snapshot taken before any slot is
		/// cleared, then nulls the live slots; the array keeps its capacity.
		/// </summary>
		public virtual void Clear()
		{
			if (mCount == 0)
				return;
			Variable[] localArray = new Variable[mCount];
			Array.Copy(mArray, localArray, mCount);
			foreach (Variable localValue in localArray)
			{
				OnVariableRemoved(localValue);
			}
			mVersion++;
			Array.Clear(mArray, 0, mCount);
			mCount = 0;
		}

		/// <summary>
		/// Deep copy: each member is cloned with Variable.Clone and added through Add, so the new
		/// collection listens to its own copies.
		/// </summary>
		public VariableCollection Copy()
		{
			VariableCollection variableCollection = new VariableCollection(this.Count);
			foreach (Variable variable in this)
				variableCollection.Add((Variable)variable.Clone());
			return variableCollection;
		}

		/// <summary>
		/// Shallow copy that shares the same Variable objects and carries over the version. The
		/// array is copied directly rather than through Add, so the new collection's handler is not
		/// attached to those variables.
		/// </summary>
		public virtual object Clone()
		{
			VariableCollection variableCollection = new VariableCollection(mCount);
			Array.Copy(mArray, 0, variableCollection.mArray, 0, mCount);
			variableCollection.mCount = mCount;
			variableCollection.mVersion = mVersion;
			return variableCollection;
		}

		public bool Contains(Variable value)
		{
			return IndexOf(value) >= 0;
		}

		public bool ContainsKey(string key)
		{
			return IndexOfKey(key) >= 0;
		}

		public virtual void CopyTo(Variable[] array)
		{
			CheckTargetArray(array, 0);
			Array.Copy(mArray, array, mCount);
		}

		public virtual void CopyTo(Variable[] array, int arrayIndex)
		{
			CheckTargetArray(array, arrayIndex);
			Array.Copy(mArray, 0, array, arrayIndex, mCount);
		}

		public virtual Variable GetByKey(string key)
		{
			int index = IndexOfKey(key);
			if (index >= 0)
				return mArray[index];
			return null;
		}

		public virtual IEnumerator<Variable> GetEnumerator()
		{
			return new Enumerator(this);
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}

		/// <summary>
		/// Searches only the first mCount slots, so the null tail beyond Count is never matched.
		/// </summary>
		public virtual int IndexOf(Variable value)
		{
			return Array.IndexOf(mArray, value, 0, mCount);
		}

		/// <summary>
		/// Linear scan comparing Name with == and skipping null slots; with duplicate names the
		/// lowest index wins, and -1 means absent.
		/// </summary>
		public virtual int IndexOfKey(string key)
		{
			for (int i = 0; i < mCount; i++)
			{
				if (mArray[i] != null && mArray[i].Name == key)
					return i;
			}
			return -1;
		}

		/// <summary>
		/// index may equal Count, which appends. Otherwise the tail shifts right by one: with 3
		/// items, inserting at 1 moves slots 1..2 to 2..3 before slot 1 is written.
		/// </summary>
		public virtual void Insert(int index, Variable value)
		{
			if (index < 0)
				throw new ArgumentOutOfRangeException("index", (object)index, "Argument cannot be negative.");
			if (index > mCount)
				throw new ArgumentOutOfRangeException("index", (object)index, "Argument cannot exceed Count.");
			if (mCount == mArray.Length)
				EnsureCapacity(mCount + 1);
			mVersion++;
			if (index < mCount)
				Array.Copy(mArray, index, mArray, index + 1, mCount - index);
			mArray[index] = value;
			mCount++;
			if (value != null)
				OnVariableAdded(value);
		}

		/// <summary>
		/// Removes only the first match found by IndexOf and reports whether anything was removed.
		/// </summary>
		public virtual bool Remove(Variable value)
		{
			int index = IndexOf(value);
			if (index >= 0)
				RemoveAt(index);
			return index >= 0;
		}

		public virtual void RemoveAt(int index)
		{
			ValidateIndex(index);
			mVersion++;
			// Read through the indexer before the count drops, since ValidateIndex requires index
			// to be below Count.
			Variable localValue1 = this[index];
			int index1 = index;
			VariableCollection variableCollection = this;
			int num = mCount - 1;
			variableCollection.mCount = num;
			// With 5 items, removing index 1 sets the count to 4, copies the 3 items from slot 2
			// down to slot 1, then nulls slot 4; removing the last index skips the copy.
			if (index1 < num)
				Array.Copy(mArray, index + 1, mArray, index, mCount - index);
			mArray[mCount] = null;
			// The handler is detached only after the array is consistent again.
			OnVariableRemoved(localValue1);
		}

		public virtual void RemoveRange(int index, int count)
		{
			if (index < 0)
				throw new ArgumentOutOfRangeException("index", (object)index, "Argument cannot be negative.");
			if (count < 0)
				throw new ArgumentOutOfRangeException("count", (object)count, "Argument cannot be negative.");
			if (index + count > mCount)
				throw new ArgumentException("Arguments denote invalid range of elements.");
			if (count == 0)
				return;
			// Copies out the removed range first so handlers can be detached after the shift. With
			// 6 items, index 1 and count 2: Count becomes 4, slots 3..5 move to 1..3, and slots
			// 4..5 are cleared.
			Variable[] localArray = new Variable[count];
			Array.Copy(mArray, index, localArray, 0, count);
			mVersion++;
			mCount -= count;
			if (index < mCount)
				Array.Copy(mArray, index + count, mArray, index, mCount - index);
			Array.Clear(mArray, mCount, count);
			foreach (Variable localValue in localArray)
			{
				OnVariableRemoved(localValue);
			}
		}

		public virtual void Reverse()
		{
			if (mCount <= 1)
				return;
			mVersion++;
			Array.Reverse(mArray, 0, mCount);
		}

		public virtual void Reverse(int index, int count)
		{
			if (index < 0)
				throw new ArgumentOutOfRangeException("index", (object)index, "Argument cannot be negative.");
			if (count < 0)
				throw new ArgumentOutOfRangeException("count", (object)count, "Argument cannot be negative.");
			if (index + count > mCount)
				throw new ArgumentException("Arguments denote invalid range of elements.");
			// Ranges of fewer than two elements return without bumping the version, so live
			// enumerators stay valid.
			if (count <= 1 || mCount <= 1)
				return;
			mVersion++;
			Array.Reverse(mArray, index, count);
		}

		/// <summary>
		/// Array.Sort is not stable, so variables that compare equal may swap places; with no
		/// comparer each element's IComparable ordering is used.
		/// </summary>
		public virtual void Sort()
		{
			if (mCount <= 1)
				return;
			mVersion++;
			Array.Sort(mArray, 0, mCount);
		}

		public virtual void Sort(System.Collections.IComparer comparer)
		{
			if (mCount <= 1)
				return;
			mVersion++;
			Array.Sort(mArray, 0, mCount, comparer);
		}

		public virtual void Sort(int index, int count, System.Collections.IComparer comparer)
		{
			if (index < 0)
				throw new ArgumentOutOfRangeException("index", (object)index, "Argument cannot be negative.");
			if (count < 0)
				throw new ArgumentOutOfRangeException("count", (object)count, "Argument cannot be negative.");
			if (index + count > mCount)
				throw new ArgumentException("Arguments denote invalid range of elements.");
			if (count <= 1 || mCount <= 1)
				return;
			mVersion++;
			Array.Sort(mArray, index, count, comparer);
		}

		public virtual Variable[] ToArray()
		{
			Variable[] localArray = new Variable[mCount];
			Array.Copy(mArray, localArray, mCount);
			return localArray;
		}

		/// <summary>
		/// Goes through the Capacity setter, so an empty list ends up with DefaultCapacity slots
		/// rather than zero.
		/// </summary>
		public virtual void TrimToSize()
		{
			Capacity = mCount;
		}
		#endregion Public Methods

		#region Private Methods
		/// <summary>
		/// Throws when the enumerator sits before its first MoveNext (index -1) or past the end.
		/// </summary>
		private void CheckEnumIndex(int index)
		{
			if (index < 0 || index >= mCount)
				throw new InvalidOperationException("Enumerator is not on a collection element.");
		}

		private void CheckEnumVersion(int version)
		{
			if (version != mVersion)
				throw new InvalidOperationException("Enumerator invalidated by modification to collection.");
		}

		/// <summary>
		/// Shared by both CopyTo overloads; only one-dimensional arrays pass, and arrayIndex may
		/// equal the array length only when the collection is empty.
		/// </summary>
		private void CheckTargetArray(Array array, int arrayIndex)
		{
			if (array == null)
				throw new ArgumentNullException("array");
			if (array.Rank > 1)
				throw new ArgumentException("Argument cannot be multidimensional.", "array");
			if (arrayIndex < 0)
				throw new ArgumentOutOfRangeException("arrayIndex", (object)arrayIndex, "Argument cannot be negative.");
			if (arrayIndex > array.Length)
				throw new ArgumentException("Argument cannot exceed array length.", "arrayIndex");
			// The target must have room for the whole collection from arrayIndex onward. With 5
			// items and an 8-slot array, index 3 fits and index 4 throws.
			if (mCount > array.Length - arrayIndex)
				throw new ArgumentException("Argument section must be large enough for collection.", "array");
		}

		/// <summary>
		/// Doubles the array, or starts at DefaultCapacity when it is empty, and takes the
		/// requested minimum if larger. A full 16-slot list grows to 32 on the next Add.
		/// </summary>
		private void EnsureCapacity(int minimum)
		{
			int capacity = mArray.Length == 0 ? DefaultCapacity : mArray.Length * 2;
			if (capacity < minimum)
				capacity = minimum;
			Capacity = capacity;
		}

		private void ValidateIndex(int index)
		{
			if (index < 0)
				throw new ArgumentOutOfRangeException("index", (object)index, "Argument cannot be negative.");
			if (index >= mCount)
				throw new ArgumentOutOfRangeException("index", (object)index, "Argument must be less than Count.");
		}

		/// <summary>
		/// Requires a non-null variable; Insert and the indexer setter skip null values before
		/// calling it.
		/// </summary>
		private void OnVariableAdded(Variable variable)
		{
			if (mVariablePropertyChanged != null)
				variable.SubObjectPropertyChanged += mVariablePropertyChanged;
		}

		/// <summary>
		/// Removing the same delegate instance that was added is what makes the -= take effect.
		/// </summary>
		private void OnVariableRemoved(Variable variable)
		{
			if (mVariablePropertyChanged != null)
				variable.SubObjectPropertyChanged -= mVariablePropertyChanged;
		}
		#endregion Private Methods
		#region Serialization
		/// <summary>
		/// Always writes the Variables wrapper, even when empty, but only members whose IsDeclared
		/// is true go inside it.
		/// </summary>
		public void Serialize(XmlWriter writer)
		{
			writer.WriteStartElement("Variables");
			foreach (Variable variable in this)
			{
				if (variable.IsDeclared)
					variable.Serialize(writer);
			}
			writer.WriteEndElement();
		}

		/// <summary>
		/// Appends to the existing contents rather than replacing them; reads children named
		/// Variable in the navigator's own namespace and drops any whose Load returns false.
		/// </summary>
		public void Deserialize(XPathNavigator nav)
		{
			XPathNodeIterator iter = nav.SelectChildren("Variable", nav.NamespaceURI);
			while (iter.MoveNext())
			{
				Variable variable = new Variable();
				if (variable.Load(iter.Current))
					this.Add(variable);
			}
		}
		#endregion Serialization

		#region Event Handlers & Methods
		/// <summary>
		/// Passes a member's change notification unchanged to this collection's own listeners.
		/// </summary>
		void Variable_SubObjectPropertyChanged(PropertyChangeInfo changeInfo)
		{
			NotifyPropertyChanged(changeInfo);
		}
		#endregion Event Handlers & Methods

		#region Inner Classes
		/// <summary>
		/// Captures the version at creation, so any later structural change makes MoveNext, Reset
		/// and Current throw. Starts at -1, so Current is invalid until the first MoveNext.
		/// </summary>
		[Serializable]
		private sealed class Enumerator : IEnumerator<Variable>
		{
			private readonly VariableCollection m_Collection;
			private readonly int m_Version;
			private int m_Index;

			internal Enumerator(VariableCollection collection)
			{
				m_Collection = collection;
				m_Version = collection.mVersion;
				m_Index = -1;
			}

			public Variable Current
			{
				get
				{
					// Position is checked before version, and the read then goes through the
					// indexer, which validates the index again.
					m_Collection.CheckEnumIndex(m_Index);
					m_Collection.CheckEnumVersion(m_Version);
					return m_Collection[m_Index];
				}
			}

			object System.Collections.IEnumerator.Current
			{
				get { return this.Current; }
			}

			public bool MoveNext()
			{
				m_Collection.CheckEnumVersion(m_Version);
				// Keeps incrementing past the end, so further calls after false still return
				// false.
				return ++m_Index < m_Collection.Count;
			}

			public void Reset()
			{
				m_Collection.CheckEnumVersion(m_Version);
				m_Index = -1;
			}

			public void Dispose()
			{
			}
		}
		#endregion Inner Classes
	}
}
