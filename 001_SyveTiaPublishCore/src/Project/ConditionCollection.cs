namespace SyveTia.Publish.Core.Project {
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Xml;
	using System.Xml.XPath;
	using SyveTia.Common;
	using SyveTia.Publish.Core.Project.Xml;
	using SyveTia.Publish.Core.Project.Synchronization;


	// Summary:
	// Represents a conditions collection.
	[Serializable]
	public class ConditionCollection : SubObjectBase, IList<Condition>, ICloneable {
		/// <summary>
		/// This version counter is bumped on every structural change and on indexer set.
		/// Enumerators compare against it to detect modification while iterating.
		/// </summary>
		[NonSerialized]
		private int mVersion;
		private readonly Configuration mConfiguration;
		private const int DefaultCapacity = 16;
		private Condition[] mArray;
		private int mCount;
		private string mExpression = string.Empty;
		private bool mUseClassicConditions = false;
		private bool mUseDocumentExpression = true;
		private SubObjectPropertyChangedEventHandler mConditionPropertyChanged;

		public ConditionCollection() {
			mConditionPropertyChanged = new SubObjectPropertyChangedEventHandler(Condition_SubObjectPropertyChanged);
			mArray = new Condition[DefaultCapacity];
		}

		internal ConditionCollection(Configuration configuration) {
			mConditionPropertyChanged = new SubObjectPropertyChangedEventHandler(Condition_SubObjectPropertyChanged);
			mConfiguration = configuration;
			mArray = new Condition[DefaultCapacity];
		}

		public ConditionCollection(int capacity) {
			mConditionPropertyChanged = new SubObjectPropertyChangedEventHandler(Condition_SubObjectPropertyChanged);
			if (capacity < 0) {
				throw new ArgumentOutOfRangeException("capacity", capacity, "Argument cannot be negative.");
			}
			mArray = new Condition[capacity];
		}

		public ConditionCollection(ConditionCollection collection) {
			mConditionPropertyChanged = new SubObjectPropertyChangedEventHandler(Condition_SubObjectPropertyChanged);
			if (collection == null) {
				throw new ArgumentNullException("collection");
			}
			mArray = new Condition[collection.Count];
			this.AddRange(collection);
		}

		public ConditionCollection(Condition[] array) {
			mConditionPropertyChanged = new SubObjectPropertyChangedEventHandler(Condition_SubObjectPropertyChanged);
			if (array == null) {
				throw new ArgumentNullException("array");
			}
			mArray = new Condition[array.Length];
			this.AddRange(array);
		}

		protected virtual Condition[] InnerArray { get { return this.mArray; } }

		// Summary:
		// Gets or sets the number of elements that the System.Collections.ConditionCollection
		// can contain.
		//
		// Returns:
		// The number of elements that the System.Collections.ConditionCollection can
		// contain.
		public virtual int Capacity {
			get { return this.mArray.Length; }
			set {
				if (value == this.mArray.Length)
					return;

				if (value < this.mCount) {
					throw new ArgumentOutOfRangeException("Capacity", value, "Value cannot be less than Count.");
				}

				// Setting the capacity to zero, which is only possible when Count is 0, allocates
				// DefaultCapacity slots instead of an empty array.
				if (value == 0) {
					this.mArray = new Condition[DefaultCapacity];
					return;
				}

				Condition[] NewArray = new Condition[value];
				// Only the first mCount slots hold live items, so only those are copied. The
				// unused tail stays null.
				Array.Copy(this.mArray, NewArray, this.mCount);
				this.mArray = NewArray;
			}
		}

		//
		// Summary:
		// Gets the number of elements contained in the System.Collections.ConditionCollection
		//
		// Returns:
		// The number of elements contained in the System.Collections.ConditionCollection
		public virtual int Count {
			get {
				return this.mCount;
			}
		}

		//
		// Summary:
		// Gets a value indicating whether the System.Collections.ConditionCollection
		// has a fixed size.
		//
		// Returns:
		// true if the System.Collections.ConditionCollection has a fixed size; otherwise,
		// false.
		public virtual bool IsFixedSize {
			get {
				return false;
			}
		}

		//
		// Summary:
		// Gets a value indicating whether the System.Collections.ConditionCollection
		// is read-only.
		//
		// Returns:
		// true if the System.Collections.ConditionCollection is read-only; otherwise,
		// false.
		public virtual bool IsReadOnly {
			get {
				return false;
			}
		}

		//
		// Summary:
		// Gets a value indicating whether access to the System.Collections.ConditionCollection
		// is synchronized (thread safe).
		//
		// Returns:
		// true if access to the System.Collections.ConditionCollection is synchronized
		// (thread safe); otherwise, false.
		public virtual bool IsSynchronized {
			get {
				return false;
			}
		}

		//
		// Summary:
		// Gets the System.Collections.Condition associated with the specified key.
		//
		// Parameters:
		// key:
		// The key whose value to get.
		//
		// Returns:
		// The System.Collections.Condition associated with the specified key. If the
		// specified key is not found, attempting to get it returns null.
		public Condition this[string key] {
			get {
				return GetByKey(key);
			}
		}

		//
		// Summary:
		// Gets a System.Collections.Condition representing the specified index value.
		//
		// Parameters:
		// index:
		// The zero-based index of the System.Collections.Condition to get.
		//
		// Returns:
		// A System.Collections.ConditionCollection representing the value at the specified
		// index.
		public virtual Condition this[int index] {
			get {
				ValidateIndex(index);
				return this.mArray[index];
			}
			set {
				ValidateIndex(index);
				++this.mVersion;
				// Replaces the slot, unhooking the old condition and hooking the new one, as Add
				// and RemoveAt do.
				Condition old = this.mArray[index];
				this.mArray[index] = value;
				OnConditionRemoved(old);
				if (value != null) {
					OnConditionAdded(value);
				}
			}
		}

		//
		// Summary:
		// Gets an object that can be used to synchronize access to the System.Collections.ConditionCollection.
		//
		// Returns:
		// An object that can be used to synchronize access to the System.Collections.ConditionCollection.
		public virtual object SyncRoot {
			get {
				return this;
			}
		}

		// Summary:
		// Gets/sets a string containing the condition expression.
		public virtual string Expression {
			get {
				return mExpression;
			}
			set {
				if (string.Compare(mExpression, value, StringComparison.Ordinal) != 0) {
					mExpression = value;
					if (mConfiguration != null) {
						mConfiguration.IncrementChangeID();
					}
				}
			}
		}

		// Summary:
		// Determines whether to use classic conditions or not
		public virtual bool UseClassicConditions {
			get {
				return this.mUseClassicConditions;
			}
			set {
				if (this.mUseClassicConditions != value) {
					this.mUseClassicConditions = value;
					if (this.mConfiguration != null) {
						this.mConfiguration.IncrementChangeID();
					}
				}
			}
		}

		// Gets/sets whether Condition visibility has priority over the document.
		public virtual bool UseDocumentExpression {
			get {
				return this.mUseDocumentExpression;
			}
			set {
				if (this.mUseDocumentExpression != value) {
					this.mUseDocumentExpression = value;
					if (this.mConfiguration != null) {
						this.mConfiguration.IncrementChangeID();
					}
				}
			}
		}

		//
		// Summary:
		// Adds an object to the end of the System.Collections.ConditionCollection.
		//
		// Parameters:
		// value:
		// The System.Collections.Condition to be added to the end of the System.Collections.ConditionCollection.
		public virtual void Add(Condition value) {
			if (this.mCount == this.mArray.Length) {
				this.EnsureCapacity(this.mCount + 1);
			}
			++this.mVersion;
			this.mArray[this.mCount] = value;
			++this.mCount;
			OnConditionAdded(value);
		}

		//
		// Summary:
		// Adds the elements of a System.Collections.ConditionCollection to the end of
		// this System.Collections.ConditionCollection.
		//
		// Parameters:
		// collection:
		// The System.Collections.ConditionCollection whose elements should be added to
		// the end of this System.Collections.ConditionCollection.
		public virtual void AddRange(ConditionCollection collection) {
			if (collection == null) {
				throw new ArgumentNullException("collection");
			}
			if (collection.Count == 0) {
				return;
			}
			if (this.mCount + collection.Count > this.mArray.Length) {
				this.EnsureCapacity(this.mCount + collection.Count);
			}
			++this.mVersion;
			// Copies the source's backing array directly, so the source's live items occupy
			// indices 0..Count-1. Adding a collection to itself stays consistent because Count is
			// read before mCount grows.
			Array.Copy(collection.InnerArray, 0, this.mArray, this.mCount, collection.Count);
			this.mCount += collection.Count;
			// Each added condition gets the property-changed hook and bumps the change ID once per
			// item. A null element here would throw inside OnConditionAdded.
			foreach (Condition condition in collection) {
				OnConditionAdded(condition);
			}
		}

		//
		// Summary:
		// Adds the elements of an System.Collections.Condition array to the end of this
		// System.Collections.ConditionCollection.
		//
		// Parameters:
		// array:
		// The System.Collections.Condition array whose elements should be added to the
		// end of this System.Collections.ConditionCollection.
		public virtual void AddRange(Condition[] array) {
			if (array == null) {
				throw new ArgumentNullException("array");
			}
			if (array.Length == 0) {
				return;
			}
			if (this.mCount + array.Length > this.mArray.Length) {
				this.EnsureCapacity(this.mCount + array.Length);
			}
			++this.mVersion;
			Array.Copy(array, 0, this.mArray, this.mCount, array.Length);
			this.mCount += array.Length;
			foreach (Condition condition in array) {
				OnConditionAdded(condition);
			}
		}

		//
		// Summary:
		// Removes all elements from the System.Collections.ConditionCollection.
		public virtual void Clear() {
			if (this.mCount == 0) {
				return;
			}
			// The removed items are snapshotted before the slots are cleared so each one can still
			// be unhooked afterward.
			Condition[] removed = new Condition[mCount];
			Array.Copy(this.mArray, removed, this.mCount);
			++this.mVersion;
			Array.Clear(this.mArray, 0, this.mCount);
			this.mCount = 0;
			foreach (Condition condition in removed) {
				OnConditionRemoved(condition);
			}
		}

		//
		// Summary:
		// Creates a copy of the System.Collections.ConditionCollection with cloned conditions.
		//
		// Returns:
		// A copy of the System.Collections.ConditionCollection.
		public ConditionCollection Copy() {
			// Deep copy: conditions are cloned and the new collection has no Configuration, so its
			// changes do not mark the project as modified.
			ConditionCollection newCollection = new ConditionCollection(this.Count);

			foreach (Condition condition in this) {
				newCollection.Add((Condition)condition.Clone());
			}

			newCollection.Expression = this.Expression;
			newCollection.UseClassicConditions = this.UseClassicConditions;
			newCollection.UseDocumentExpression = this.UseDocumentExpression;

			return newCollection;
		}

		//
		// Summary:
		// Creates a shallow copy of the System.Collections.ConditionCollection.
		//
		// Returns:
		// A shallow copy of the System.Collections.ConditionCollection.
		public virtual object Clone() {
			// Shallow copy: the same Condition instances are shared, the version is copied, and
			// the flags and expression are not copied. Items copied this way are not subscribed to
			// by the new collection.
			ConditionCollection newCollection = new ConditionCollection(this.mCount);

			Array.Copy(this.mArray, 0, newCollection.mArray, 0, this.mCount);
			newCollection.mCount = this.mCount;
			newCollection.mVersion = this.mVersion;

			return newCollection;
		}

		//
		// Summary:
		// Determines whether an element is in the System.Collections.ConditionCollection.
		//
		// Parameters:
		// value:
		// The System.Collections.Condition to locate in the System.Collections.ConditionCollection.
		//
		// Returns:
		// true if value is found in the System.Collections.ConditionCollection; otherwise,
		// false.
		public bool Contains(Condition value) {
			return this.IndexOf(value) >= 0;
		}

		//
		// Summary:
		// Determines whether the System.Collections.ConditionCollection contains a specific
		// key.
		//
		// Parameters:
		// key:
		// The key to locate in the System.Collections.ConditionCollection.
		//
		// Returns:
		// true if the System.Collections.Condition contains an element with the specified
		// key; otherwise, false.
		public bool ContainsKey(string key) {
			return this.IndexOfKey(key) >= 0;
		}

		//
		// Summary:
		// Copies the System.Collections.ConditionCollection elements to a one-dimensional
		// System.Array.
		//
		// Parameters:
		// array:
		// The one-dimensional System.Array that is the destination of the elements copied
		// from System.Collections.ConditionCollection. The array must have zero-based
		// indexing.
		public virtual void CopyTo(Condition[] array) {
			CheckTargetArray(array, 0);
			Array.Copy(this.mArray, array, this.mCount);
		}

		//
		// Summary:
		// Copies elements from the System.Collections.ConditionCollection to a one-dimensional
		// System.Array, starting at the specified index of the target array.
		//
		// Parameters:
		// array:
		// The one-dimensional System.Array that is the destination of the elements copied
		// from System.Collections.ConditionCollection. The array must have zero-based
		// indexing.
		//
		// arrayIndex:
		// The zero-based index in array at which copying begins.
		public virtual void CopyTo(Condition[] array, int arrayIndex) {
			CheckTargetArray(array, arrayIndex);
			Array.Copy(this.mArray, 0, array, arrayIndex, this.mCount);
		}

		//
		// Summary:
		// Gets the value associated with the specified key.
		//
		// Parameters:
		// key:
		// The key whose value to get.
		//
		// Returns:
		// The System.Collections.ConditionCollection associated with the specified key.
		// If the specified key is not found, attempting to get it returns null.
		public virtual Condition GetByKey(string key) {
			int index = this.IndexOfKey(key);
			if (index >= 0) {
				return this.mArray[index];
			}
			return null;
		}

		//
		// Summary:
		// Returns an enumerator that can iterate through the System.Collections.ConditionCollection.
		//
		// Returns:
		// An System.Collections.IEnumerator for the entire System.Collections.ConditionCollection.
		public virtual IEnumerator<Condition> GetEnumerator() {
			return new Enumerator(this);
		}

		IEnumerator IEnumerable.GetEnumerator() {
			return this.GetEnumerator();
		}

		//
		// Summary:
		// Searches for the specified System.Collections.ConditionCollection and returns
		// the zero-based index of the first occurrence within the System.Collections.ConditionCollection.
		//
		// Parameters:
		// value:
		// The System.Collections.ConditionCollection to locate in the System.Collections.ConditionCollection.
		//
		// Returns:
		// The zero-based index of the first occurrence of value within the System.Collections.ConditionCollection,
		// if found; otherwise, -1.
		public virtual int IndexOf(Condition value) {
			return Array.IndexOf(this.mArray, value, 0, this.mCount);
		}

		//
		// Summary:
		// Determines whether the System.Collections.ConditionCollection contains a specific
		// key.
		//
		// Parameters:
		// key:
		// The key to locate in the System.Collections.ConditionCollection.
		//
		// Returns:
		// The zero-based index of the key, if found; otherwise, -1.
		public virtual int IndexOfKey(string key) {
			for (int i = 0; i < this.mCount; i++) {
				// Name matching is ordinal and case-sensitive, and null slots are skipped. With
				// duplicate names, the first match wins.
				if (this.mArray[i] != null && this.mArray[i].Name == key) {
					return i;
				}
			}
			return -1;
		}

		//
		// Summary:
		// Inserts an element into the System.Collections.ConditionCollection at the specified
		// index.
		//
		// Parameters:
		// index:
		// The zero-based index at which value should be inserted.
		//
		// value:
		// The System.Object to insert. The value can be null.
		public virtual void Insert(int index, Condition value) {
			if (index < 0) {
				throw new ArgumentOutOfRangeException("index", index, "Argument cannot be negative.");
			}
			if (index > this.mCount) {
				throw new ArgumentOutOfRangeException("index", index, "Argument cannot exceed Count.");
			}
			if (this.mCount == this.mArray.Length) {
				this.EnsureCapacity(this.mCount + 1);
			}
			++this.mVersion;
			if (index < this.mCount) {
				Array.Copy(this.mArray, index, this.mArray, index + 1, this.mCount - index);
			}
			this.mArray[index] = value;
			++this.mCount;
			// Null is permitted here, so it is stored but not hooked.
			if (value != null) {
				OnConditionAdded(value);
			}
		}

		//
		// Summary:
		// Removes the first occurrence of a specific System.Collections.Condition from
		// the System.Collections.ConditionCollection.
		//
		// Parameters:
		// value:
		// The System.Collections.Condition to remove from the System.Collections.ConditionCollection.
		public virtual bool Remove(Condition value) {
			int index = this.IndexOf(value);
			if (index >= 0) {
				this.RemoveAt(index);
			}
			return index >= 0;
		}

		//
		// Summary:
		// Removes the element at the specified index of the System.Collections.ConditionCollection.
		//
		// Parameters:
		// index:
		// The zero-based index of the element to remove.
		public virtual void RemoveAt(int index) {
			this.ValidateIndex(index);
			++this.mVersion;
			// The item is read through the indexer before the shift, while the index is still
			// valid against the old count.
			Condition removed = this[index];
			// Count is decremented before the shift. For example, removing index 1 of 4 leaves
			// mCount at 3 and shifts 2 items left. The vacated last slot is then nulled.
			if (index < --this.mCount) {
				Array.Copy(this.mArray, index + 1, this.mArray, index, this.mCount - index);
			}
			this.mArray[this.mCount] = null;
			OnConditionRemoved(removed);
		}

		//
		// Summary:
		// Removes a range of elements from the System.Collections.ConditionCollection.
		//
		// Parameters:
		// index:
		// The zero-based starting index of the range of elements to remove.
		//
		// count:
		// The number of elements to remove.
		public virtual void RemoveRange(int index, int count) {
			if (index < 0) {
				throw new ArgumentOutOfRangeException("index", index, "Argument cannot be negative.");
			}
			if (count < 0) {
				throw new ArgumentOutOfRangeException("count", count, "Argument cannot be negative.");
			}
			if (index + count > this.mCount) {
				throw new ArgumentException("Arguments denote invalid range of elements.");
			}
			if (count == 0) {
				return;
			}
			// The removed items are captured before the shift overwrites them, so they can be
			// unhooked afterward.
			Condition[] removed = new Condition[count];
			Array.Copy(this.mArray, index, removed, 0, count);
			++this.mVersion;
			this.mCount -= count;
			// Shifts the tail down over the gap. For example, with index 2, count 3 and an old
			// count of 8, the new count is 5 and 3 items move from index 5 to index 2. Then the
			// count stale slots starting at the new end are cleared.
			if (index < this.mCount) {
				Array.Copy(this.mArray, index + count, this.mArray, index, this.mCount - index);
			}
			Array.Clear(this.mArray, this.mCount, count);
			foreach (Condition condition in removed) {
				OnConditionRemoved(condition);
			}
		}

		//
		// Summary:
		// Copies the elements of the System.Collections.ConditionCollection to a new
		// System.Array.
		//
		// Returns:
		// An array containing copies of the elements of the System.Collections.ConditionCollection.
		public virtual Condition[] ToArray() {
			Condition[] result = new Condition[this.mCount];
			Array.Copy(this.mArray, result, this.mCount);
			return result;
		}

		//
		// Summary:
		// Sets the capacity to the actual number of elements in the System.Collections.ConditionCollection.
		public virtual void TrimToSize() {
			this.Capacity = this.mCount;
		}

		private void CheckEnumIndex(int index) {
			if (index < 0 || index >= this.mCount) {
				throw new InvalidOperationException("Enumerator is not on a collection element.");
			}
		}

		private void CheckEnumVersion(int version) {
			if (version != this.mVersion) {
				throw new InvalidOperationException("Enumerator invalidated by modification to collection.");
			}
		}

		private void CheckTargetArray(Array array, int arrayIndex) {
			if (array == null) {
				throw new ArgumentNullException("array");
			}
			if (array.Rank > 1) {
				throw new ArgumentException("Argument cannot be multidimensional.", "array");
			}
			if (arrayIndex < 0) {
				throw new ArgumentOutOfRangeException("arrayIndex", arrayIndex, "Argument cannot be negative.");
			}
			if (arrayIndex > array.Length) {
				throw new ArgumentException("Argument cannot exceed array length.", "arrayIndex");
			}
			// The room after arrayIndex must hold all items. For example, an array length of 10,
			// an arrayIndex of 7 and a Count of 4 throws.
			if (this.mCount > array.Length - arrayIndex) {
				throw new ArgumentException("Argument section must be large enough for collection.", "array");
			}
		}

		private void EnsureCapacity(int minimum) {
			// Doubling keeps appends amortized constant. For example, with a length of 16 and one
			// more item needed, the new capacity is 32. An empty array jumps to 16, and a bulk add
			// larger than double uses its exact minimum.
			int NewCapacity = (this.mArray.Length == 0 ? DefaultCapacity : this.mArray.Length * 2);
			if (NewCapacity < minimum) {
				NewCapacity = minimum;
			}
			this.Capacity = NewCapacity;
		}

		[Serializable()]
		private sealed class Enumerator : IEnumerator<Condition> {
			private readonly ConditionCollection _collection;
			private readonly int _version;
			private int _index;

			internal Enumerator(ConditionCollection collection) {
				this._collection = collection;
				this._version = collection.mVersion;
				this._index = -1;
			}

			public Condition Current {
				get {
					this._collection.CheckEnumIndex(this._index);
					this._collection.CheckEnumVersion(this._version);
					return this._collection[this._index];
				}
			}

			object IEnumerator.Current {
				get {
					return this.Current;
				}
			}

			public bool MoveNext() {
				// The version is checked on every step, so any Add, Remove or indexer set during
				// foreach throws on the next MoveNext.
				this._collection.CheckEnumVersion(this._version);
				return (++this._index < this._collection.Count);
			}

			public void Reset() {
				this._collection.CheckEnumVersion(this._version);
				this._index = -1;
			}

			public void Dispose() {
			}
		}

		private void ValidateIndex(int index) {
			if (index < 0) {
				throw new ArgumentOutOfRangeException("index", index, "Argument cannot be negative.");
			}
			if (index >= this.mCount) {
				throw new ArgumentOutOfRangeException("index", index, "Argument must be less than Count.");
			}
		}

		/// <summary>
		/// Each addition marks the project modified and subscribes to the condition so later edits
		/// propagate through Condition_SubObjectPropertyChanged.
		/// </summary>
		private void OnConditionAdded(Condition condition) {
			if (this.mConfiguration != null) {
				this.mConfiguration.IncrementChangeID();
			}
			if (this.mConditionPropertyChanged != null) {
				condition.SubObjectPropertyChanged += this.mConditionPropertyChanged;
			}
		}

		private void OnConditionRemoved(Condition condition) {
			if (this.mConfiguration != null) {
				this.mConfiguration.IncrementChangeID();
			}
			if (this.mConditionPropertyChanged != null && condition != null) {
				condition.SubObjectPropertyChanged -= this.mConditionPropertyChanged;
			}
		}

		public void Merge(IDictionary dictionary, bool removeMissingConditions) {
			// Add any conditions to the collection that weren't there initially
			// and remove any that aren't in the dictionary, if requested

			// Make a copy of ourselves so we don't muck with the enumerator
			if (removeMissingConditions) {
				// Removals are done over a snapshot because Remove changes the backing array and
				// version mid-loop.
				Condition[] cons = new Condition[mCount];
				Array.Copy(this.mArray, cons, this.mCount);

				foreach (Condition condition in cons) {
					// Keys are matched through the dictionary's own Contains, while presence below
					// uses ContainsKey on Name, which is case-sensitive ordinal.
					if (!dictionary.Contains(condition.Name))
						this.Remove(condition);
				}
			}

			// Loop through each new condition and add to collection
			foreach (DictionaryEntry entry in dictionary) {
				string name = entry.Key.ToString();

				// Existing conditions are left unchanged. Only new names are added, and their
				// visibility comes from comparing the entry value with "Visible" ignoring case.
				if (!this.ContainsKey(name))
					this.Add(new Condition(name, (string.Compare(entry.Value.ToString(), Condition.VisibleStr, true) == 0), Condition.PassThroughDefault, Condition.UseDocumentValueDefault));
			}
		}

		// Synchronizes the source condition set to the current collection with the given SynchronizationSettings
		public void Sync(ConditionCollection source, SynchronizationSettings settings) {
			// Delete any old items first
			if (settings.Delete) {
				// Iterating from the end lets RemoveAt shift later items without skipping any.
				for (int i = this.Count - 1; i >= 0; i--) {
					Condition oldCondition = this[i];

					if (!source.ContainsKey(oldCondition.Name))
						this.RemoveAt(i);
				}
			}

			// Now loop through items in source and add/update them
			if (settings.Update || settings.Create) {
				foreach (Condition sourceCondition in source) {
					// Lookup is by name, so updates modify the existing instance in place. Their
					// property events then mark the project changed.
					Condition destCondition = this[sourceCondition.Name];

					if (destCondition != null && settings.Update) {
						destCondition.Visible = sourceCondition.Visible;
						destCondition.Passthrough = sourceCondition.Passthrough;
						destCondition.UseDocumentValue = sourceCondition.UseDocumentValue;
					}
					else if (destCondition == null && settings.Create) {
						// A clone is added so the two collections never share a Condition
						// instance.
						Add((Condition)sourceCondition.Clone());
					}
				}
			}

			// Set the expression and conditions flags since they are just properties, no synchronization settings needed
			Expression = source.Expression;
			// These are always copied, regardless of the Delete, Update and Create flags.
			UseClassicConditions = source.UseClassicConditions;
			UseDocumentExpression = source.UseDocumentExpression;
		}

		// Do not let external classes/modules call this
		public void Load(XPathNavigator xPathNav) {
			// A missing Expression attribute reads as empty and overwrites any current expression.
			this.Expression = xPathNav.GetAttribute(ProjectElements.Expression, string.Empty);

			string useConds = xPathNav.GetAttribute(ProjectElements.UseClassicConditions, string.Empty);
			// An empty attribute keeps the current value. Convert.ToBoolean throws FormatException
			// on text other than True or False.
			if (string.Compare(useConds, string.Empty, StringComparison.OrdinalIgnoreCase) != 0)
				this.UseClassicConditions = Convert.ToBoolean(useConds);

			string useDocExpr = xPathNav.GetAttribute(ProjectElements.UseDocumentExpression, string.Empty);
			if (string.Compare(useDocExpr, string.Empty, StringComparison.OrdinalIgnoreCase) != 0)
				this.UseDocumentExpression = Convert.ToBoolean(useDocExpr);

			// Conditions are appended, not replaced, so loading into a non-empty collection keeps
			// the earlier items. Invalid elements are dropped silently.
			XPathNodeIterator navIter = xPathNav.SelectChildren(ProjectElements.Condition, ProjectElements.Namespace);
			while (navIter.MoveNext()) {
				Condition condition = Condition.Load(navIter.Current);
				if (condition != null) {
					this.Add(condition);
				}
			}
		}

		// Do not let external classes/modules call this
		public void Serialize(XmlWriter writer) {
			// An empty collection writes nothing at all, so the expression and both flags are not
			// saved. Loading then leaves the defaults in place.
			if (this.mCount == 0) return;

			writer.WriteStartElement(ProjectElements.Conditions);

			writer.WriteAttributeString(ProjectElements.Expression, Expression);
			writer.WriteAttributeString(ProjectElements.UseClassicConditions, UseClassicConditions.ToString());
			writer.WriteAttributeString(ProjectElements.UseDocumentExpression, UseDocumentExpression.ToString());

			foreach (Condition condition in this) {
				condition.Serialize(writer);
			}

			writer.WriteEndElement();
		}

		/// <summary>
		/// A change to any member condition marks the project modified and is re-raised as this
		/// collection's own property change.
		/// </summary>
		private void Condition_SubObjectPropertyChanged(PropertyChangeInfo changeInfo) {
			if (this.mConfiguration != null) {
				this.mConfiguration.IncrementChangeID();
			}

			this.NotifyPropertyChanged(changeInfo);
		}


	}
}
