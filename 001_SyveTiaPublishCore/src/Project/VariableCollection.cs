/*
 * Keeps an ordered, growable array of variables, with mCount marking how many leading slots are in
 * use and mVersion counting structural changes, so an enumerator made before a change throws on
 * its next step. Add, AddRange, Insert, indexer writes, the removal methods and Clear pass items
 * through OnVariableAdded or OnVariableRemoved. These bump the owning configuration's change ID
 * when there is one, and they attach or detach the shared property-change handler. That handler in
 * turn bumps the change ID and forwards the change. Lookups by name scan linearly. Merge and Sync
 * reconcile the contents with a dictionary or another collection, and Load and Serialize read and
 * write the variable elements.
 */
using System;
using System.Xml;
using System.Collections;
using System.Xml.XPath;
using SyveTia.Common;
using SyveTia.Publish.Core.Project.Synchronization;
using SyveTia.Publish.Core.Project.Xml;

namespace SyveTia.Publish.Core.Project
{
	[Serializable()]
	public class VariableCollection : SubObjectBase, System.Collections.Generic.IList<Variable>,  ICloneable
	{
		/// <summary>
		/// Starting size of the backing array, and the size used when the array is empty or
		/// capacity is set to zero.
		/// </summary>
		private const int DefaultCapacity = 16;

		/// <summary>
		/// Set only by the internal constructor; when it is null, adds, removals and item changes
		/// bump no change ID.
		/// </summary>
		private readonly Configuration mConfiguration;

		/// <summary>
		/// Slots 0 to mCount-1 hold the items; RemoveAt, RemoveRange and Clear null the slots they
		/// free past mCount.
		/// </summary>
		private Variable[] mArray;
		private int mCount;

		/// <summary>
		/// One delegate instance per collection is reused, so the -= in OnVariableRemoved removes
		/// exactly the subscription that += added.
		/// </summary>
		private SubObjectPropertyChangedEventHandler mVariablePropertyChanged;

		/// <summary>
		/// Bumped by each structural change; enumerators capture it and compare it in MoveNext,
		/// Reset and Current. Property changes inside a variable do not bump it.
		/// </summary>
		[NonSerialized()] private int mVersion;

		public VariableCollection() 
		{
			mVariablePropertyChanged = new SubObjectPropertyChangedEventHandler(Variable_SubObjectPropertyChanged);
			mArray = new Variable[DefaultCapacity];
		}

		internal VariableCollection(Configuration configuration)
		{
			mVariablePropertyChanged = new SubObjectPropertyChangedEventHandler(Variable_SubObjectPropertyChanged);
			mConfiguration = configuration;
			mArray = new Variable[DefaultCapacity];
		}
	
		public VariableCollection(int capacity) 
		{
			mVariablePropertyChanged = new SubObjectPropertyChangedEventHandler(Variable_SubObjectPropertyChanged);
			if (capacity < 0) 
			{
				throw new ArgumentOutOfRangeException("capacity", capacity, "Argument cannot be negative.");
			}
			mArray = new Variable[capacity];
		}

		/// <summary>
		/// The new collection refers to the same Variable instances as the source; Copy gives
		/// independent items.
		/// </summary>
		public VariableCollection(VariableCollection collection) 
		{
			mVariablePropertyChanged = new SubObjectPropertyChangedEventHandler(Variable_SubObjectPropertyChanged);
			if (collection == null) 
			{
				throw new ArgumentNullException("collection");
			}
			mArray = new Variable[collection.Count];
			AddRange(collection);
		}

		public VariableCollection(Variable[] array) 
		{
			mVariablePropertyChanged = new SubObjectPropertyChangedEventHandler(Variable_SubObjectPropertyChanged);
			if (array == null) 
			{
				throw new ArgumentNullException("array");
			}
			mArray = new Variable[array.Length];
			AddRange(array);
		}

		protected virtual Variable[] InnerArray 
		{
			get {return mArray;}
		}

		
		public virtual int Capacity 
		{
			get
			{
				return mArray.Length;
			}
			// An unchanged length does nothing, and a value below Count throws. Zero, which is
			// reachable only when Count is 0, makes a fresh 16-slot array. Any other value copies
			// the used slots into an array of exactly that size.
			set 
			{
				if (value == mArray.Length) 
				{
					return;
				}
				if (value < mCount) 
				{
					throw new ArgumentOutOfRangeException("Capacity", value, "Value cannot be less than Count.");
				}
				if (value == 0) 
				{
					mArray = new Variable[DefaultCapacity];
					return;
				}
				Variable[] newArray = new Variable[value];
				Array.Copy(mArray, newArray, mCount);
				mArray = newArray;
			}
		}

		public virtual int Count 
		{
			get {return mCount;}
		}

		public virtual bool IsFixedSize 
		{
			get {return false;}
		}

		public virtual bool IsReadOnly 
		{
			get {return false;}
		}

		public virtual bool IsSynchronized 
		{
			get {return false;}
		}

		/// <summary>
		/// Returns null when no item has the name, whereas the int indexer throws for a bad index.
		/// </summary>
		public Variable this[string key] 
		{
			get 
			{
				return GetByKey(key);
			}
		}

		public virtual Variable this[int index] 
		{
			get 
			{
				ValidateIndex(index);
				return mArray[index];
			}
			set 
			{
				// Replacing an item detaches the old one and attaches the new one, skipping a null
				// on either side, so the change ID moves zero, one or two times.
				ValidateIndex(index);
				++mVersion;
				Variable oldVariable = mArray[index];
				mArray[index] = value;
				if (oldVariable != null)
					OnVariableRemoved(oldVariable);
				if (value != null)
					OnVariableAdded(value);
			}
		}

		public virtual object SyncRoot 
		{
			get {return this;}
		}


		public virtual void Add(Variable value)
		{
			// Grows only when every slot is full; e.g. with 16 of 16 used, EnsureCapacity(17)
			// doubles the array to 32.
			if (mCount == mArray.Length) 
			{
				EnsureCapacity(mCount + 1);
			}
			++mVersion;
			mArray[mCount] = value;
			++mCount;

			OnVariableAdded(value);
		}

		public virtual void AddRange(VariableCollection collection) 
		{
			if (collection == null) 
			{
				throw new ArgumentNullException("collection");
			}
			if (collection.Count == 0) 
			{
				return;
			}
			if (mCount + collection.Count > mArray.Length) 
			{
				EnsureCapacity(mCount + collection.Count);
			}
			++mVersion;
			// All items are block-copied and counted before the first OnVariableAdded call.
			Array.Copy(collection.InnerArray, 0, mArray, mCount, collection.Count);
			mCount += collection.Count;

			foreach(Variable variable in collection)
				OnVariableAdded(variable);
		}

		public virtual void AddRange(Variable[] array) 
		{
			if (array == null) 
			{
				throw new ArgumentNullException("array");
			}
			if (array.Length == 0) 
			{
				return;
			}
			if (mCount + array.Length > mArray.Length) 
			{
				EnsureCapacity(mCount + array.Length);
			}
			++mVersion;
			Array.Copy(array, 0, mArray, mCount, array.Length);
			mCount += array.Length;

			foreach(Variable variable in array)
				OnVariableAdded(variable);
		}

		public virtual void Clear()
		{
			if (mCount == 0) 
			{
				return;
			}
			if (mCount == 0) 
			{
				return;
			}

			// Items are snapshotted and detached from the handler before their slots are cleared.
			Variable[] variables = new Variable[mCount];
			Array.Copy(mArray, variables, mCount);

			foreach(Variable variable in variables)
				OnVariableRemoved(variable);

			++mVersion;
			Array.Clear(mArray, 0, mCount);
			mCount = 0;
		}

		public VariableCollection Copy()
		{
			// Unlike Clone, each item is cloned and passed through Add, so the copy holds
			// independent variables attached to its own handler and has no configuration.
			VariableCollection copy = new VariableCollection(Count);
			foreach(Variable variable in this)
				copy.Add((Variable)variable.Clone());
			return copy;
		}

		public virtual object Clone() 
		{
			// Shallow: the new collection refers to the same Variable objects, copies the version
			// and skips OnVariableAdded, so no handler is attached to the items and no change ID
			// moves.
			VariableCollection clone = new VariableCollection(mCount);
			Array.Copy(mArray, 0, clone.mArray, 0, mCount);
			clone.mCount = mCount;
			clone.mVersion = mVersion;
			return clone;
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
			// Throws unless the target has room for Count items starting at index 0.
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
			{
				return mArray[index];
			}
			return null;
		}

		public virtual System.Collections.Generic.IEnumerator<Variable> GetEnumerator()
		{
			return (System.Collections.Generic.IEnumerator<Variable>)new Enumerator(this);
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public virtual int IndexOf(Variable value) 
		{
			// Only the first mCount slots are searched, so the spare null slots past Count never
			// match.
			return Array.IndexOf(mArray, value, 0, mCount);
		}

		public virtual int IndexOfKey(string key)
		{
			// Linear scan with case-sensitive ordinal equality that skips null entries; if names
			// repeat, the first match wins.
			for (int index = 0; index < mCount; index++)
			{
				if (mArray[index] != null && mArray[index].Name == key)
				{
					return index;
				}
			}
			return -1;
		}

		public virtual void Insert(int index, Variable value)
		{
			if (index < 0) 
			{
				throw new ArgumentOutOfRangeException("index", index, "Argument cannot be negative.");
			}
			// An index equal to Count appends; e.g. with Count 3, Insert(1, v) shifts items 1 and
			// 2 to slots 2 and 3 before writing v.
			if (index > mCount) 
			{
				throw new ArgumentOutOfRangeException("index", index, "Argument cannot exceed Count.");
			}
			if (mCount == mArray.Length) 
			{
				EnsureCapacity(mCount + 1);
			}
			++mVersion;
			if (index < mCount)
			{
				Array.Copy(mArray, index, mArray, index + 1, mCount - index);
			}
			mArray[index] = value;
			++mCount;

			if (value != null)
				OnVariableAdded(value);
		}

		public virtual bool Remove(Variable value)
		{
			int index = IndexOf(value);
			if (index >= 0) 
			{
				RemoveAt(index);
			}
			return (index >= 0);
		}

		public virtual void RemoveAt(int index) 
		{
			ValidateIndex(index);
			++mVersion;
			// The item is read before the count shrinks, because the indexer validates against
			// mCount.
			Variable variable = this[index];
			// After the decrement, mCount is the last used slot; e.g. with Count 5, RemoveAt(1)
			// moves slots 2..4 down to 1..3 and nulls slot 4.
			if (index < --mCount) 
			{
				Array.Copy(mArray, index + 1, mArray, index, mCount - index);
			}
			mArray[mCount] = null;

			OnVariableRemoved(variable);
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
			if (index + count > mCount) 
			{
				throw new ArgumentException("Arguments denote invalid range of elements.");
			}
			if (count == 0) 
			{
				return;
			}

			// Removed items are saved so they can be detached after the shift; e.g. with Count 6,
			// RemoveRange(1, 2) sets mCount to 4, moves slots 3..5 to 1..3 and clears slots 4 and
			// 5.
			Variable[] variables = new Variable[count];
			Array.Copy(mArray, index, variables, 0, count);

			++mVersion;
			mCount -= count;
			if (index < mCount) 
			{
				Array.Copy(mArray, index + count, mArray, index, mCount - index);
			}
			Array.Clear(mArray, mCount, count);

			foreach(Variable variable in variables)
				OnVariableRemoved(variable);
		}

		public virtual void Reverse() 
		{
			if (mCount <= 1) 
			{
				return;
			}
			++mVersion;
			Array.Reverse(mArray, 0, mCount);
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
			if (index + count > mCount) 
			{
				throw new ArgumentException("Arguments denote invalid range of elements.");
			}
			// A range of zero or one item is already in order, so the version is left unchanged.
			if (count <= 1 || mCount <= 1) 
			{
				return;
			}
			++mVersion;
			Array.Reverse(mArray, index, count);	
		}

		public virtual void Sort() 
		{
			if (mCount <= 1) 
			{
				return;
			}
			++mVersion;
			// Uses each item's CompareTo, which orders names ordinally.
			Array.Sort(mArray, 0, mCount);
		}

		public virtual void Sort(System.Collections.IComparer comparer) 
		{
			if (mCount <= 1) 
			{
				return;
			}
			++mVersion;
			Array.Sort(mArray, 0, mCount, comparer);
		}

		public virtual void Sort(int index, int count, System.Collections.IComparer comparer) 
		{
			if (index < 0) 
			{
				throw new ArgumentOutOfRangeException("index", index, "Argument cannot be negative.");
			}
			if (count < 0) 
			{
				throw new ArgumentOutOfRangeException("count", count, "Argument cannot be negative.");
			}
			if (index + count > mCount) 
			{
				throw new ArgumentException("Arguments denote invalid range of elements.");
			}
			if (count <= 1 || mCount <= 1) 
			{
				return;
			}
			++mVersion;
			Array.Sort(mArray, index, count, comparer);
		}

		public virtual Variable[] ToArray()
		{
			Variable[] array = new Variable[mCount];
			Array.Copy(mArray, array, mCount);
			return array;
		}

		public virtual void TrimToSize() 
		{
			// With Count 0 this ends as the 16-slot default, because of the Capacity setter's zero
			// case.
			Capacity = mCount;
		}

		private void CheckEnumIndex(int index)
		{
			if (index < 0 || index >= mCount)
			{
				throw new InvalidOperationException("Enumerator is not on a collection element.");
			}
		}

		private void CheckEnumVersion(int version)
		{
			if (version != mVersion)
			{
				throw new InvalidOperationException("Enumerator invalidated by modification to collection.");
			}
		}

		/// <summary>
		/// e.g. a 10-slot target with arrayIndex 8 passes only when Count is at most 2.
		/// </summary>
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
			if (mCount > array.Length - arrayIndex) 
			{
				throw new ArgumentException("Argument section must be large enough for collection.", "array");
			}
		}
	
		private void EnsureCapacity(int minimum)
		{
			// Doubles the length, or uses 16 for an empty array, and takes the minimum if that is
			// larger; e.g. length 16 with minimum 40 from AddRange becomes 40, not 32.
			int newCapacity = (mArray.Length == 0 ? DefaultCapacity : mArray.Length * 2);
			if (newCapacity < minimum)
			{
				newCapacity = minimum;
			}
			Capacity = newCapacity;
		}
	
		private void ValidateIndex(int index)
		{
			if (index < 0)
			{
				throw new ArgumentOutOfRangeException("index", index, "Argument cannot be negative.");
			}
			if (index >= mCount)
			{
				throw new ArgumentOutOfRangeException("index", index, "Argument must be less than Count.");
			}
		}

		/// <summary>
		/// Every add and remove bumps the configuration's change ID and (un)subscribes to the
		/// item's property changes; Insert and the int indexer setter do the same for non-null items.
		/// </summary>
		private void OnVariableAdded(Variable variable)
		{
			if (mConfiguration != null)
				mConfiguration.IncrementChangeID();

			if(mVariablePropertyChanged != null)
				variable.SubObjectPropertyChanged += mVariablePropertyChanged;
		}

		private void OnVariableRemoved(Variable variable)
		{
			if (mConfiguration != null)
				mConfiguration.IncrementChangeID();

			if(mVariablePropertyChanged != null && variable != null)
				variable.SubObjectPropertyChanged -= mVariablePropertyChanged;
		}

		/// <summary>
		/// Removal walks backwards over a cloned copy in the same order, so index i in the copy
		/// matches index i here and removals never shift unchecked items. Then each dictionary key
		/// not yet present is added as a variable that takes the document value, and existing
		/// variables keep their values.
		/// </summary>
		public void Merge(IDictionary dictionary, bool removeMissingVariables)
		{
			if (removeMissingVariables)
			{
				VariableCollection copy = Copy();
				for (int i = copy.Count - 1; i >= 0; i--)
				{
					Variable variable = copy[i];
					if (!dictionary.Contains(variable.Name))
					{
						RemoveAt(i);
					}
				}
			}

			foreach (DictionaryEntry entry in dictionary)
			{
				string key = entry.Key.ToString();
				if (!ContainsKey(key))
				{
					Add(new Variable(key, entry.Value.ToString(), true));
				}
			}
		}

		/// <summary>
		/// Delete drops variables whose names are absent from source, Update copies value and flag
		/// onto name matches, and Create adds clones of source variables missing here. With Update
		/// but not Create, source names missing here are ignored.
		/// </summary>
		public void Sync(VariableCollection source, SynchronizationSettings settings)
		{
			if (settings.Delete)
			{
				for (int i = Count - 1; i >= 0; i--)
				{
					Variable variable = this[i];
					if (!source.ContainsKey(variable.Name))
					{
						RemoveAt(i);
					}
				}
			}

			if (settings.Update || settings.Create)
			{
				foreach (Variable sourceVariable in source)
				{
					Variable destVariable = this[sourceVariable.Name];
					if (destVariable != null && settings.Update) 
					{
						destVariable.Value = sourceVariable.Value;
						destVariable.UseDocumentValue = sourceVariable.UseDocumentValue;
					} 
					else if (destVariable == null && settings.Create) 
					{
						Add(sourceVariable.Clone() as Variable);
					}
				}
			}
		}

		/// <summary>
		/// Captures the version when it is made, so any later structural change makes MoveNext,
		/// Reset and Current throw; Current also throws before the first MoveNext and after the
		/// end.
		/// </summary>
		[Serializable]
		private sealed class Enumerator : System.Collections.Generic.IEnumerator<Variable>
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
					m_Collection.CheckEnumIndex(m_Index);
					m_Collection.CheckEnumVersion(m_Version);
					return m_Collection[m_Index];
				}
			}

			object System.Collections.IEnumerator.Current 
			{
				get 
				{
					return this.Current;
				}
			}

			public bool MoveNext()
			{
				m_Collection.CheckEnumVersion(m_Version);
				return (++m_Index < m_Collection.Count);
			}

			public void Reset()
			{
				m_Collection.CheckEnumVersion(m_Version);
				m_Index = -1;
			}

            public void Dispose()
            {
                // No resources to release
            }
        }

		public void Load(XPathNavigator xPathNav)
		{
			// Reads only direct child variable elements in the project namespace, drops those with
			// blank names and appends the rest to the existing items without clearing them first.
			XPathNodeIterator iter = xPathNav.SelectChildren(ProjectElements.Variable, ProjectElements.Namespace);
			while (iter.MoveNext())
			{
				Variable variable = Variable.Load(iter.Current);
				if (variable != null)
				{
					Add(variable);
				}
			}
		}

		public void Serialize(XmlWriter writer)
		{
			// An empty collection writes nothing, not even an empty wrapper element.
			if (mCount == 0)
			{
				return;
			}
			writer.WriteStartElement(ProjectElements.Variables);
			foreach (Variable variable in this)
				variable.Serialize(writer);
			writer.WriteEndElement();
		}

		/// <summary>
		/// Runs for any property change of a contained variable; the change ID is bumped before the
		/// change is forwarded to this collection's own listeners.
		/// </summary>
		private void Variable_SubObjectPropertyChanged(PropertyChangeInfo changeInfo)
		{
			if(mConfiguration != null)
				mConfiguration.IncrementChangeID();

			NotifyPropertyChanged(changeInfo);
		}
	}
}
