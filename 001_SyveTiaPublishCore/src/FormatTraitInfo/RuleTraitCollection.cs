using System;
using System.Xml.XPath;
using System.Collections;
using SyveTia.Common;
using SyveTia.Common.Collections;

namespace SyveTia.Publish.Core.FormatTraitInfo
{
	/// <summary>
	/// Represents a collection of key/value pairs that are accessible by key.
	/// </summary>
	[Serializable()]
	public class RuleTraitClassCollection : IRuleTraitClassDictionary, IStringRuleTraitClassCollection, IDictionary
	{
		/// <summary>
		/// Represents a read-only collection of the keys
		/// </summary>
		[Serializable()]
			private sealed class KeyList : IStringCollection
		{
			/// <summary>
			/// Holds the collection itself rather than a copy, so this view always reflects the
			/// current entries.
			/// </summary>
			private RuleTraitClassCollection _dictionary;

			internal KeyList(RuleTraitClassCollection dictionary) 
			{
				_dictionary = dictionary;
			}

			#region ICollection Members

			public bool						IsSynchronized 
			{
				get 
				{
					return _dictionary.IsSynchronized;
				}
			}

			public int						Count 
			{
				get 
				{
					return _dictionary.Count;
				}
			}
			
			public object					SyncRoot 
			{
				get 
				{
					return _dictionary.SyncRoot;
				}
			}

			public void						CopyTo(string[] array, int arrayIndex) 
			{
				_dictionary.CheckTargetArray(array, arrayIndex);
				// Entries are read through the typed enumerator, so keys come out in Hashtable
				// order, which is not the insertion order.
				foreach(NameFormatTraitClassPair pair in _dictionary)
				{
					array[arrayIndex++] = pair.Key;
				}
			}

			void							ICollection.CopyTo(Array array, int arrayIndex) 
			{
				_dictionary.CheckTargetArray(array, arrayIndex);
				// Throws InvalidCastException unless the target is a string array.
				CopyTo((string[]) array, arrayIndex);
			}

			#endregion


			#region IEnumerable Members

			public IStringEnumerator		GetEnumerator() 
			{
				return new KeyEnumerator(_dictionary);
			}

			IEnumerator						IEnumerable.GetEnumerator() 
			{
				return GetEnumerator();
			}

			#endregion
		}

		/// <summary>
		/// Represents a read-only collection of FormatTraitClass
		/// </summary>
		[Serializable()]
		private sealed class ValueList : IRuleTraitClassCollection
		{
			/// <summary>
			/// A live view: Count and contents follow the owning collection as it changes.
			/// </summary>
			private RuleTraitClassCollection _dictionary;

			internal ValueList(RuleTraitClassCollection dictionary) 
			{
				_dictionary = dictionary;
			}

			#region ICollection Members

			public bool						IsSynchronized 
			{
				get 
				{
					return _dictionary.IsSynchronized;
				}
			}

			public int						Count 
			{
				get 
				{
					return _dictionary.Count;
				}
			}
			
			public object					SyncRoot 
			{
				get 
				{
					return _dictionary.SyncRoot;
				}
			}

			public void						CopyTo(FormatTraitClass[] array, int arrayIndex) 
			{
				_dictionary.CheckTargetArray(array, arrayIndex);
				// Values come out in the same Hashtable order as the keys view gives, with no
				// sorting.
				foreach(NameFormatTraitClassPair pair in _dictionary)
				{
					array[arrayIndex++] = pair.Value;
				}
			}

			void							ICollection.CopyTo(Array array, int arrayIndex) 
			{
				_dictionary.CheckTargetArray(array, arrayIndex);
				// Only a FormatTraitClass array is accepted by this cast.
				CopyTo((FormatTraitClass[]) array, arrayIndex);
			}

			#endregion


			#region IEnumerable Members

			public IRuleTraitClassEnumerator	GetEnumerator() 
			{
				return new ValueEnumerator(_dictionary);
			}

			IEnumerator						IEnumerable.GetEnumerator() 
			{
				return GetEnumerator();
			}

			#endregion
		}


		/// <summary>
		/// Represents a read-only enumerator for the key list
		/// </summary>
		[Serializable()]
		private sealed class KeyEnumerator : IStringEnumerator
		{
			private readonly IEnumerator	_innerEnumerator;

			internal KeyEnumerator(RuleTraitClassCollection dictionary) 
			{
				// Hashtable enumerators throw InvalidOperationException on MoveNext once the table
				// is changed after they were created.
				_innerEnumerator = dictionary._innerHash.Keys.GetEnumerator();
			}

			#region IEnumerator Members

			public string					Current 
			{
				get 
				{
					return (string) _innerEnumerator.Current;
				}
			}

			object							IEnumerator.Current 
			{
				get 
				{
					return _innerEnumerator.Current;
				}
			}

			public bool						MoveNext() 
			{
				return _innerEnumerator.MoveNext();
			}
			
			public void						Reset() 
			{
				_innerEnumerator.Reset();
			}

			#endregion
		}


		/// <summary>
		/// Represents a read-only enumerator for the value list
		/// </summary>
		[Serializable()]
		private sealed class ValueEnumerator : IRuleTraitClassEnumerator
		{
			private readonly IEnumerator	_innerEnumerator;

			internal ValueEnumerator(RuleTraitClassCollection dictionary) 
			{
				// Changing the collection while this enumerator is in use makes the next MoveNext
				// throw.
				_innerEnumerator = dictionary._innerHash.Values.GetEnumerator();
			}

			#region IEnumerator Members

			public FormatTraitClass			Current 
			{
				get 
				{
					return (FormatTraitClass) _innerEnumerator.Current;
				}
			}

			object							IEnumerator.Current 
			{
				get 
				{
					return _innerEnumerator.Current;
				}
			}

			public bool						MoveNext() 
			{
				return _innerEnumerator.MoveNext();
			}
			
			public void						Reset() 
			{
				_innerEnumerator.Reset();
			}

			#endregion
		}

		/// <summary>
		/// Represents a read-only enumerator for the dictionary
		/// </summary>
		private sealed class Enumerator : IStringFormatTraitClassEnumerator
		{
			private readonly IDictionaryEnumerator	_innerEnumerator;

			internal Enumerator(RuleTraitClassCollection dictionary) 
			{
				// Any change to the table invalidates this enumerator; the next MoveNext throws.
				_innerEnumerator = dictionary._innerHash.GetEnumerator();
			}

			#region IDictionaryEnumerator Members

			public string									Key 
			{
				get 
				{
					return (string) _innerEnumerator.Key;
				}
			}

			object											IDictionaryEnumerator.Key 
			{
				get 
				{
					return _innerEnumerator.Key;
				}
			}

			public FormatTraitClass							Value 
			{
				get 
				{
					return (FormatTraitClass) _innerEnumerator.Value;
				}
			}

			object											IDictionaryEnumerator.Value 
			{
				get 
				{
					return _innerEnumerator.Value;
				}
			}

			public NameFormatTraitClassPair					Entry 
			{
				get 
				{
					// Builds a new pair on every read; keys in a Hashtable are never null, so the
					// pair constructor's null check cannot fail here.
					return new NameFormatTraitClassPair(this.Key, this.Value);
				}
			}

			DictionaryEntry									IDictionaryEnumerator.Entry 
			{
				get 
				{
					// The untyped Entry gives the raw DictionaryEntry rather than the typed pair.
					return _innerEnumerator.Entry;
				}
			}

			#endregion

			#region IEnumerator Members

			public NameFormatTraitClassPair					Current 
			{
				get 
				{
					// Each read makes a new pair value, so changing the returned pair does not
					// change the collection.
					return new NameFormatTraitClassPair(this.Key, this.Value);
				}
			}

			object											IEnumerator.Current 
			{
				get 
				{
					// The untyped Current gives a boxed DictionaryEntry, not a
					// NameFormatTraitClassPair, so untyped callers must cast to DictionaryEntry.
					return _innerEnumerator.Current;
				}
			}

			public bool										MoveNext() 
			{
				return _innerEnumerator.MoveNext();
			}
			
			public void										Reset() 
			{
				_innerEnumerator.Reset();
			}

			#endregion
		}

		private enum Tag 
		{
			Default
		}

		private Hashtable			_innerHash;
		private KeyList				_keyList;
		private ValueList			_valueList;
		

		/// <summary>
		/// Leaves _innerHash null so that Clone and Synchronized can assign their own table without
		/// building one that would be thrown away; any caller of this constructor must set
		/// _innerHash before use.
		/// </summary>
		private RuleTraitClassCollection(Tag tag) 
		{
		}

		/// <summary>
		/// Initializes a new instance of the RuleTraitClassCollection class using default attribute.
		/// </summary>
		public RuleTraitClassCollection() 
		{
			_innerHash = new Hashtable();
		}

		/// <summary>
		/// Initializes a new instance of the RuleTraitClassCollection class with a specified equality comparer.
		/// </summary>
		/// <param name="comparer">An IEqualityComparer object</param>
		public RuleTraitClassCollection(IEqualityComparer comparer) 
		{
			_innerHash = new Hashtable(comparer);
		}

		/// <summary>
		/// Initializes a new instance of the RuleTraitClassCollection class with a specified initial capacity.
		/// </summary>
		/// <param name="capacity">An Int32 object</param>
		public RuleTraitClassCollection(int capacity) 
		{
			_innerHash = new Hashtable(capacity);
		}

		/// <summary>
		/// Initializes a new instance of the RuleTraitClassCollection class with a specified initial capacity and a specified equality comparer.
		/// </summary>
		/// <param name="capacity">An Int32 object</param>
		/// <param name="comparer">An IEqualityComparer object</param>
		public RuleTraitClassCollection(int capacity, IEqualityComparer comparer) 
		{
			_innerHash = new Hashtable(capacity, comparer);
		}

		/// <summary>
		/// Initializes a new instance of the RuleTraitClassCollection class with a specified initial capacity, and specified load factor.
		/// </summary>
		/// <param name="capacity">An Int32 object</param>
		/// <param name="loadFactor">An float object</param>
		public RuleTraitClassCollection(int capacity, float loadFactor) 
		{
			_innerHash = new Hashtable(capacity, loadFactor);
		}

		/// <summary>
		/// Initializes a new instance of the RuleTraitClassCollection class with a specified initial capacity, specified load factor and specified equality comparer.
		/// </summary>
		/// <param name="capacity">An Int32 object</param>
		/// <param name="loadFactor">An float object</param>
		/// <param name="comparer">An IEqualityComparer object</param>
		public RuleTraitClassCollection(int capacity, float loadFactor, IEqualityComparer comparer) 
		{
			_innerHash = new Hashtable(capacity, loadFactor, comparer);
		}

		/// <summary>
		/// Initializes a new instance of the RuleTraitClassCollection class with specified list
		/// </summary>
		/// <param name="dictionary">A RuleTraitClassCollection object</param>
		public RuleTraitClassCollection(RuleTraitClassCollection dictionary) 
		{
			if (dictionary == null) 
			{
				throw new ArgumentNullException("dictionary");
			}
			// Only the entries are copied; the new table uses the default comparer and load
			// factor, not those of the source.
			_innerHash = new Hashtable(dictionary._innerHash);
		}

		/// <summary>
		/// Initializes a new instance of the RuleTraitClassCollection class with specified list
		/// </summary>
		/// <param name="dictionary">A IDictionary object</param>
		public RuleTraitClassCollection(IDictionary dictionary) 
		{
			// A null dictionary is left for the Hashtable constructor to reject with
			// ArgumentNullException; keys that are not strings are accepted here and fail later on
			// typed access.
			_innerHash = new Hashtable(dictionary);
		}

		/// <summary>
		/// Initializes a new instance of the RuleTraitClassCollection class with specified list and a specified equality comparer.
		/// </summary>
		/// <param name="dictionary">A IDictionary object</param>
		/// <param name="comparer">An IEqualityComparer object</param>
		public RuleTraitClassCollection(IDictionary dictionary, IEqualityComparer comparer) 
		{
			_innerHash = new Hashtable(dictionary, comparer);
		}

		/// <summary>
		/// Initializes a new instance of the RuleTraitClassCollection class with specified list with a specified load factor.
		/// </summary>
		/// <param name="dictionary">A IDictionary object</param>
		/// <param name="loadFactor">An float object</param>
		public RuleTraitClassCollection(IDictionary dictionary, float loadFactor) 
		{
			_innerHash = new Hashtable(dictionary, loadFactor);
		}

		/// <summary>
		/// Initializes a new instance of the RuleTraitClassCollection class with specified list with a specified load factor and specified equality comparer.
		/// </summary>
		/// <param name="dictionary">A IDictionary object</param>
		/// <param name="loadFactor">An float object</param>
		/// <param name="comparer">An IEqualityComparer object</param>
		public RuleTraitClassCollection(IDictionary dictionary, float loadFactor, IEqualityComparer comparer) 
		{
			_innerHash = new Hashtable(dictionary, loadFactor, comparer);
		}

		#region IDictionary Members

		/// <summary>Gets a value indicating whether the IDictionary is read-only.</summary>
		/// <value>
		/// <c>true</c> if the IDictionary object is read-only; otherwise, <c>false</c>.
		/// </value>
		public virtual bool								IsReadOnly 
		{
			get 
			{
				// Reflects the table only; ReadOnlyDictionary overrides this to report true over a
				// writable table.
				return _innerHash.IsReadOnly;
			}
		}

		/// <summary>Gets a value indicating whether the IDictionary object has a fixed size.</summary>
		/// <value>
		/// <c>true</c> if the IDictionary has a fixed size; otherwise, <c>false</c>.
		/// </value>
		public virtual bool								IsFixedSize 
		{
			get 
			{
				return _innerHash.IsFixedSize;
			}
		}

		/// <summary>Gets an ICollection containing the values in the IDictionary.</summary>
		/// <value>An ICollection containing the values in the IDictionary object.</value>
		public IRuleTraitClassCollection				Values 
		{
			get 
			{
				// The values view is made on first use and then cached; it holds no data of its
				// own, so one instance serves for the life of the collection.
				if (_valueList == null) 
				{
					_valueList = new ValueList(this);
				}
				return _valueList;
			}
		}

		ICollection										IDictionary.Values 
		{
			get 
			{
				return this.Values;
			}
		}

		/// <summary>Gets the number of items contained in the IDictionary.</summary>
		/// <value>The number of items contained in the IDictionary.</value>
		public int										Count 
		{
			get 
			{
				return _innerHash.Count;
			}
		}

		/// <summary>Gets or sets the item with the specified key.</summary>
		/// <value>The item with the specified key.</value>
		/// <param name="key">The key whose value to get or set.</param>
		/// <exception cref="NotSupportedException">The property is set and the IDictionary is read-only.-or- The property is set, key does not exist in the collection, and the dictionary has a fixed size.</exception>
		public virtual FormatTraitClass					this[string key] 
		{
			get 
			{
				// A missing key gives null rather than an exception, so null means either absent
				// or stored as null.
				return (FormatTraitClass) _innerHash[key];
			}
			set 
			{
				// Setting adds the key if absent and replaces the value if present, unlike Add,
				// which throws on a duplicate.
				_innerHash[key] = value;
			}
		}

		Object											IDictionary.this[Object key] 
		{
			get 
			{
				// The cast throws InvalidCastException for a non-string key.
				return this[(string) key];
			}
			set 
			{
				// A value that is not a FormatTraitClass fails this cast before reaching the
				// table.
				this[(string) key] = ((FormatTraitClass) value);
			}
		}
				
		/// <summary>Gets an SyveTia.Common.Collections.IStringCollection containing the keys of the dictionary.</summary>
		/// <value>An ICollection containing the keys of the IDictionary object.</value>
		public IStringCollection						Keys 
		{
			get 
			{
				// Built lazily and reused, since the view only forwards to this collection.
				if (_keyList == null) 
				{
					_keyList = new KeyList(this);
				}
				return _keyList;
			}
		}

		ICollection										IDictionary.Keys 
		{
			get 
			{
				return this.Keys;
			}
		}

		/// <summary>Gets a value indicating whether access to the ICollection is synchronized (thread safe).</summary>
		/// <value>
		/// <c>true</c> if access to the ICollection is synchronized (thread safe); otherwise, <c>false</c>.
		/// </value>
		public bool										IsSynchronized 
		{
			get 
			{
				return _innerHash.IsSynchronized;
			}
		}

		/// <summary>Gets an object that can be used to synchronize access to the ICollection.</summary>
		/// <value>An object that can be used to synchronize access to the ICollection.</value>
		public object									SyncRoot 
		{
			get 
			{
				return _innerHash.SyncRoot;
			}
		}		
		
		/// <summary>Determines whether the IDictionary contains an element with the specified key.</summary>
		/// <returns>
		/// <c>true</c> if the IDictionary contains an element with the key; otherwise, <c>false</c>.
		/// </returns>
		/// <param name="key">The key to locate in the IDictionary object.</param>
		public bool										Contains(string key) 
		{
			// Hashtable.Contains and ContainsKey do the same lookup, so this and ContainsKey
			// always agree.
			return _innerHash.Contains(key);
		}

		bool											IDictionary.Contains(object key) 
		{
			return Contains((string) key);
		}		

		/// <summary>Determines whether the IDictionary contains an element with the specified key.</summary>
		/// <returns>
		/// <c>true</c> if the IDictionary contains an element with the key; otherwise, <c>false</c>.
		/// </returns>
		/// <param name="key">The key to locate in the IDictionary object.</param>
		public bool										ContainsKey(string key) 
		{
			return _innerHash.ContainsKey(key);
		}

		/// <summary>Determines whether the RuleTraitClassCollection contains a specific value.</summary>
		/// <returns>
		/// <c>true</c> if the value is found in the RuleTraitClassCollection; otherwise, <c>false</c>.
		/// </returns>
		/// <param name="value">The FormatTraitClass to locate in the  RuleTraitClassCollection.</param>
		public bool										ContainsValue(FormatTraitClass value) 
		{
			// A linear scan using Equals on each value, so it costs time in proportion to Count.
			return _innerHash.ContainsValue(value);
		}		

		/// <summary>Adds an element with the provided key and value to the IDictionary object.</summary>
		/// <param name="key">The Object to use as the key of the element to add.</param>
		/// <param name="value">The Object to use as the value of the element to add.</param>
		/// <exception cref="NotSupportedException">The IDictionary is read-only.-or- The IDictionary has a fixed size.</exception>
		/// <exception cref="ArgumentNullException">key is a null reference (Nothing in Visual Basic).</exception>
		/// <exception cref="ArgumentException">An element with the same key already exists in the IDictionary object.</exception>
		public virtual void								Add(string key, FormatTraitClass value) 
		{
			// Throws ArgumentException on a duplicate key and ArgumentNullException on a null key;
			// the value may be null.
			_innerHash.Add(key, value);
		}

		void											IDictionary.Add(Object key, Object value) 
		{
			this.Add((string) key, (FormatTraitClass) value);
		}

		/// <overloads>Copies the entire IDictionary to a compatible one-dimensional Array, starting at the specified index of the target array.</overloads>
		/// <summary>Copies the entire IDictionary to a compatible one-dimensional NameFormatTraitClassPair array, starting at the specified index of the target array.</summary>
		/// <param name="array">The one-dimensional array that is the destination of the key/value pair objects copied from IDictionary.</param>
		/// <param name="arrayIndex">The zero-based index of array at which copying begins.</param>
		/// <exception cref="ArgumentNullException">array is a null reference.</exception>
		/// <exception cref="ArgumentException">The number of elements in the source IDictionary is greater than the available space from index to the end of the destination array.</exception>
		public void										CopyTo(NameFormatTraitClassPair[] array, int arrayIndex) 
		{
			CheckTargetArray(array, arrayIndex);
			// A synchronized Hashtable guards single calls but not enumeration, so copying locks
			// SyncRoot to keep other threads from changing the table during the loop.
			if(this.IsSynchronized)
			{
				lock (SyncRoot)
				{
					PerformCopyTo(array, arrayIndex);
				}
			}
			else
			{
				PerformCopyTo(array, arrayIndex);
			}
		}

		void											ICollection.CopyTo(Array array, int arrayIndex) 
		{
			CheckTargetArray(array, arrayIndex);
			// The cast throws InvalidCastException when the array is not a
			// NameFormatTraitClassPair array; the earlier check covers null, rank and size only.
			CopyTo((NameFormatTraitClassPair[]) array, arrayIndex);
		}

		/// <summary>Returns an IDictionaryEnumerator that can iterate through a RuleTraitClassCollection.</summary>
		/// <returns>An IDictionaryEnumerator for the RuleTraitClassCollection.</returns>
		public IStringFormatTraitClassEnumerator		GetEnumerator() 
		{
			return new Enumerator(this);
		}
		
		IDictionaryEnumerator							IDictionary.GetEnumerator() 
		{
			return this.GetEnumerator();
		}
		
		IEnumerator										IEnumerable.GetEnumerator() 
		{
			return this.GetEnumerator();
		}
		
		/// <summary>Removes the element with the specified key from the IDictionary object.</summary>
		/// <param name="key">The key of the element to remove.</param>
		/// <exception cref="NotSupportedException">The IDictionary object is read-only.-or- The IDictionary has a fixed size.</exception>
		/// <exception cref="ArgumentNullException">key is a null reference (Nothing in Visual Basic).</exception>
		public virtual void								Remove(string key) 
		{
			// Removing a key that is not present does nothing.
			_innerHash.Remove(key);
		}

		void											IDictionary.Remove(Object key) 
		{
			this.Remove((string) key);
		}

		/// <summary>Removes all elements from the IDictionary object.</summary>
		/// <exception cref="NotSupportedException">The IDictionary object is read-only.</exception>
		public virtual void								Clear() 
		{
			_innerHash.Clear();
		}

		/// <summary>Creates a shallow copy of the RuleTraitClassCollection.</summary>
		/// <returns>A shallow copy of the RuleTraitClassCollection.</returns>
		public virtual object							Clone() 
		{
			// Uses the table-less constructor because the cloned table replaces it on the next
			// line.
			RuleTraitClassCollection clone = new RuleTraitClassCollection(RuleTraitClassCollection.Tag.Default);
			// Hashtable.Clone is shallow: the clone gets its own key set, but the FormatTraitClass
			// objects are shared with this collection.
			clone._innerHash = (Hashtable) this._innerHash.Clone();
			return clone;
		}
		#endregion		

		/// <summary>Returns a read-only RuleTraitClassCollection wrapper for the specified RuleTraitClassCollection.</summary>
		/// <param name="dictionary">The  RuleTraitClassCollection to wrap.</param>
		/// <returns>A read-only RuleTraitClassCollection wrapper around dictionary.</returns>
		public static RuleTraitClassCollection ReadOnly(RuleTraitClassCollection dictionary) 
		{
			if (dictionary == null) 
			{
				throw new ArgumentNullException("dictionary");
			}
			ReadOnlyDictionary wrapper = new ReadOnlyDictionary();
			// The wrapper shares the same Hashtable as the source rather than copying it, so later
			// changes made through the source are visible through the read-only view.
			wrapper._innerHash = dictionary._innerHash;
			// Key and value views are reused only if the source had already built them; those
			// views still point at the source collection, which holds the same table.
			wrapper._keyList = dictionary._keyList;
			wrapper._valueList = dictionary._valueList;
			return wrapper;
		}

		/// <summary>Returns a synchronized (thread-safe) RuleTraitClassCollection wrapper for the specified RuleTraitClassCollection.</summary>
		/// <param name="dictionary">The RuleTraitClassCollection to wrap.</param>
		/// <returns>A synchronized (thread-safe) RuleTraitClassCollection wrapper around dictionary.</returns>
		public static RuleTraitClassCollection Synchronized(RuleTraitClassCollection dictionary) 
		{
			if (dictionary == null) 
			{
				throw new ArgumentNullException("dictionary");
			}
			RuleTraitClassCollection wrapper = new RuleTraitClassCollection(RuleTraitClassCollection.Tag.Default);
			// Hashtable.Synchronized wraps the same table, so the new collection and the source
			// see the same entries.
			wrapper._innerHash = Hashtable.Synchronized(dictionary._innerHash);
			// A ReadOnlyDictionary reports read-only while its table does not, so without this
			// step the synchronized wrapper would become writable; re-wrapping keeps it read-only.
			if (dictionary.IsReadOnly && (false == dictionary._innerHash.IsReadOnly)) 
			{
				return ReadOnly(wrapper);
			}
			return wrapper;
		}
		
		/// <summary>Private helper method that ensures the target array is valid.</summary>
		private void										CheckTargetArray(Array array, int arrayIndex) 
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
			// The free space from the index to the end must hold every entry; for example 3
			// entries into an array of length 5 work from index 2 but fail from index 3.
			if (_innerHash.Count > (array.Length - arrayIndex)) 
			{
				throw new ArgumentException("Argument section must be large enough for collection.", "array");
			}
		}

		/// <summary>
		/// Private helper method that copies the collection to the specified array.
		/// </summary>
		/// <param name="array">An array of NameFormatTraitClassPair objects</param>
		/// <param name="index">The zero-based index of array at which copying begins</param>
		private void PerformCopyTo(NameFormatTraitClassPair[] array, int index) 
		{
			foreach(DictionaryEntry entry
				in _innerHash)
			{
				array[index++] = new NameFormatTraitClassPair((string) entry.Key, (FormatTraitClass) entry.Value);
			}
		}

		/// <summary>
		/// Fills the dictionary with Name, FormatTraitClass pairs from an XML node
		/// </summary>
		/// <param name="xpathNav">An XPathNavigator, the node holding the FormatTraitClass nodes</param>
		public void Load(XPathNavigator xpathNav)
		{
			// loop thru the FormatTraitClass nodes
			XPathNodeIterator keyNavIterator = xpathNav.SelectChildren("Class", "urn:SyveTia-Engine-FormatTraitInfo-Schema");
			while(keyNavIterator.MoveNext())
			{
				// get the name attribute value
				string name = keyNavIterator.Current.GetAttribute("name", string.Empty);
				// Entries with no name attribute, or with a name already in the collection, are
				// skipped, so the first definition of a name wins and later duplicates are ignored
				// without error.
				if(name != string.Empty && false == ContainsKey(name))
				{
					// load the FormatTraitClass node into a FormatTraitClass object, add the object to the dictionary
					FormatTraitClass formatClass = FormatTraitClass.Load(keyNavIterator.Current);
					// A null result from FormatTraitClass.Load means the node produced no class,
					// and nothing is added for it.
					if(formatClass != null)
						this.Add(formatClass.Name, formatClass);
				}
			}
		}

		/// <summary>
		/// Represents a read-only wrapper around the collection
		/// </summary>
		[Serializable()]
		private sealed class ReadOnlyDictionary : RuleTraitClassCollection
		{
			/// <summary>Creates a shallow copy of the RuleTraitClassCollection.</summary>
			/// <returns>A shallow copy of the RuleTraitClassCollection.</returns>
			public override object							Clone() 
			{
				// base.Clone gives a plain writable collection, so it is wrapped again to keep the
				// clone read-only like its source.
				return RuleTraitClassCollection.ReadOnly((RuleTraitClassCollection) base.Clone());
			}
	
			/// <summary>Determines whether the IDictionary object is read-only.</summary>
			/// <returns>
			/// <c>true</c> if the IDictionary object is read-only; otherwise, <c>false</c>.
			/// </returns>
			public override bool							IsReadOnly 
			{
				get 
				{
					// Always true, although the shared table underneath stays writable through the
					// original collection.
					return true;
				}
			}

			/// <summary>Determines whether the IDictionary object has a fixed size.</summary>
			/// <returns>
			/// <c>true</c> if the IDictionary object has a fixed size; otherwise, <c>false</c>.
			/// </returns>
			public override bool							IsFixedSize 
			{
				get 
				{
					return true;
				}
			}

			/// <summary>Gets or sets the item with the specified key.</summary>
			/// <value>The item with the specified key.</value>
			/// <param name="key">The key whose value to get or set.</param>
			/// <exception cref="NotSupportedException">The property is set and the IDictionary is read-only.-or- The property is set, key does not exist in the collection, and the dictionary has a fixed size.</exception>
			public override FormatTraitClass				this[string key] 
			{
				get 
				{
					return base[key];
				}
				set 
				{
					// Writes are refused here; reads still pass through to the shared table.
					throw new NotSupportedException("Read-only dictionaries cannot be modified.");
				}
			}

			/// <summary>Adds an element with the provided key and value to the IDictionary object.</summary>
			/// <param name="key">The Object to use as the key of the element to add.</param>
			/// <param name="value">The Object to use as the value of the element to add.</param>
			/// <exception cref="NotSupportedException">The IDictionary is read-only.-or- The IDictionary has a fixed size.</exception>
			/// <exception cref="ArgumentNullException">key is a null reference (Nothing in Visual Basic).</exception>
			/// <exception cref="ArgumentException">An element with the same key already exists in the IDictionary object.</exception>
			public override void							Add(string key, FormatTraitClass value) 
			{
				// Blocks adds through this wrapper only; the original collection can still add to
				// the same table.
				throw new NotSupportedException("Read-only dictionaries cannot be modified.");
			}

			/// <summary>Removes the element with the specified key from the IDictionary object.</summary>
			/// <param name="key">The key of the element to remove.</param>
			/// <exception cref="NotSupportedException">The IDictionary object is read-only.-or- The IDictionary has a fixed size.</exception>
			/// <exception cref="ArgumentNullException">key is a null reference (Nothing in Visual Basic).</exception>
			public override void							Remove(string key) 
			{
				throw new NotSupportedException("Read-only dictionaries cannot be modified.");
			}

			/// <summary>Removes all elements from the IDictionary object.</summary>
			/// <exception cref="NotSupportedException">The IDictionary object is read-only.</exception>
			public override void							Clear() 
			{
				throw new NotSupportedException("Read-only dictionaries cannot be modified.");
			}	
		}
	}

	/// <summary>Represents a key/value pair.</summary>
	[Serializable()]
	public struct NameRuleTraitPair
	{
		private string	_key;
		private RuleTrait _value;
		
		/// <summary>Initializes a new instance of the NameRuleTraitPair class with the specified key and value.</summary>
		/// <param name="key">The object defining the key of the key/value pair.</param>
		/// <param name="value">The definition associated with key.</param>
		public NameRuleTraitPair(string key, RuleTrait value)
		{
			// A null key is refused here, but a default-constructed pair or the conversion from
			// DictionaryEntry can still carry a null key.
			if (key == null) 
			{
				throw new ArgumentNullException("key");
			}
			_key = key;
			_value = value;
		}
		
		/// <summary>Gets or sets the key in the key/value pair.</summary>
		/// <value>The key in the key/value pair.</value>
		public string Key
		{
			get
			{
				return _key;
			}
			set
			{
				// The setter keeps the key from being set to null after construction.
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}
				_key = value;
			}
		}
		
		/// <summary>Gets or sets the value in the key/value pair.</summary>
		/// <value>The value in the key/value pair.</value>
		public RuleTrait Value
		{
			get
			{
				return _value;
			}
			set
			{
				_value = value;
			}
		}

		/// <summary>Defines an implicit conversion of a DictionaryEntry structure to a NameRuleTraitPair structure.</summary>
		/// <param name="entry">Dictionary entry that should be converted.</param>
		/// <returns>Pair with key and value.</returns>
		public static implicit operator NameRuleTraitPair(DictionaryEntry entry)	
		{
			// Starts from a default pair, so a null key in the entry leaves Key null and skips the
			// setter's null check.
			NameRuleTraitPair pair = new NameRuleTraitPair();
			if (entry.Key != null)
			{
				// Throws InvalidCastException when the entry's key is not a string.
				pair.Key = (string)entry.Key;
			}
			if (entry.Value!=null)
			{
				// A null value is left as the default, and a value that is not a RuleTrait throws
				// InvalidCastException.
				pair.Value = (RuleTrait)entry.Value;			
			}
			return pair;
		}

		/// <summary>Defines an implicit conversion of a NameRuleTraitPair structure to a DictionaryEntry structure.</summary>
		/// <param name="pair">Pair with key and value</param>
		/// <returns>Dictionary entry that should be converted.</returns>
		public static implicit operator DictionaryEntry (NameRuleTraitPair pair)	
		{
			DictionaryEntry entry = new DictionaryEntry();
			if (pair.Key != null)
			{
				entry.Key = pair.Key;
			}
			// Value is copied even when null, while a null Key leaves the entry's key null too.
			entry.Value = pair.Value;			
			return entry;
		}
	}

	/// <summary>
	/// Represents a collection of key/value pairs that are accessible by key.
	/// </summary>
	[Serializable()]
	public class RuleTraitCollection : IRuleTraitDictionary, IStringRuleTraitCollection, IDictionary
	{
		/// <summary>
		/// Represents a read-only collection of the keys
		/// </summary>
		[Serializable()]
			private sealed class KeyList : IStringCollection
		{
			/// <summary>
			/// A live view over the owning collection, not a snapshot of its keys.
			/// </summary>
			private RuleTraitCollection _dictionary;

			internal KeyList(RuleTraitCollection dictionary) 
			{
				_dictionary = dictionary;
			}

			#region ICollection Members

			public bool						IsSynchronized 
			{
				get 
				{
					return _dictionary.IsSynchronized;
				}
			}

			public int						Count 
			{
				get 
				{
					return _dictionary.Count;
				}
			}
			
			public object					SyncRoot 
			{
				get 
				{
					return _dictionary.SyncRoot;
				}
			}

			public void						CopyTo(string[] array, int arrayIndex) 
			{
				_dictionary.CheckTargetArray(array, arrayIndex);
				// Keys are written in the table's own order, which has no relation to the order
				// they were added.
				foreach(NameRuleTraitPair pair in _dictionary)
				{
					array[arrayIndex++] = pair.Key;
				}
			}

			void							ICollection.CopyTo(Array array, int arrayIndex) 
			{
				_dictionary.CheckTargetArray(array, arrayIndex);
				// A target that is not a string array fails this cast.
				CopyTo((string[]) array, arrayIndex);
			}

			#endregion


			#region IEnumerable Members

			public IStringEnumerator		GetEnumerator() 
			{
				return new KeyEnumerator(_dictionary);
			}
			IEnumerator						IEnumerable.GetEnumerator() 
			{
				return GetEnumerator();
			}

			#endregion
		}

		/// <summary>
		/// Represents a read-only collection of RuleTrait
		/// </summary>
		[Serializable()]
			private sealed class ValueList : IRuleTraitCollection
		{
			/// <summary>
			/// Reads straight from the owning collection, so additions and removals show up at
			/// once.
			/// </summary>
			private RuleTraitCollection _dictionary;

			internal ValueList(RuleTraitCollection dictionary) 
			{
				_dictionary = dictionary;
			}

			#region ICollection Members

			public bool						IsSynchronized 
			{
				get 
				{
					return _dictionary.IsSynchronized;
				}
			}

			public int						Count 
			{
				get 
				{
					return _dictionary.Count;
				}
			}
			
			public object					SyncRoot 
			{
				get 
				{
					return _dictionary.SyncRoot;
				}
			}

			public void						CopyTo(RuleTrait[] array, int arrayIndex) 
			{
				_dictionary.CheckTargetArray(array, arrayIndex);
				// Values are written in table order, matching the keys view as long as the table
				// is not changed between the two calls.
				foreach(NameRuleTraitPair pair in _dictionary)
				{
					array[arrayIndex++] = pair.Value;
				}
			}

			void							ICollection.CopyTo(Array array, int arrayIndex) 
			{
				_dictionary.CheckTargetArray(array, arrayIndex);
				// Only a RuleTrait array passes this cast.
				CopyTo((RuleTrait[]) array, arrayIndex);
			}

			#endregion


			#region IEnumerable Members

			public IRuleTraitEnumerator		GetEnumerator() 
			{
				return new ValueEnumerator(_dictionary);
			}

			IEnumerator						IEnumerable.GetEnumerator() 
			{
				return GetEnumerator();
			}

			#endregion
		}

		/// <summary>
		/// Represents a read-only enumerator for the key list
		/// </summary>
		[Serializable()]
			private sealed class KeyEnumerator : IStringEnumerator
		{
			private readonly IEnumerator	_innerEnumerator;

			internal KeyEnumerator(RuleTraitCollection dictionary) 
			{
				// The key enumerator fails on the next MoveNext if the table is modified in the
				// meantime.
				_innerEnumerator = dictionary._innerHash.Keys.GetEnumerator();
			}

			#region IEnumerator Members

			public string					Current 
			{
				get 
				{
					return (string) _innerEnumerator.Current;
				}
			}

			object							IEnumerator.Current 
			{
				get 
				{
					return _innerEnumerator.Current;
				}
			}

			public bool						MoveNext() 
			{
				return _innerEnumerator.MoveNext();
			}
			
			public void						Reset() 
			{
				_innerEnumerator.Reset();
			}

			#endregion
		}

		/// <summary>
		/// Represents a read-only enumerator for the value list
		/// </summary>
		[Serializable()]
		private sealed class ValueEnumerator : IRuleTraitEnumerator
		{
			private readonly IEnumerator	_innerEnumerator;

			internal ValueEnumerator(RuleTraitCollection dictionary) 
			{
				// Modifying the collection during enumeration makes MoveNext throw.
				_innerEnumerator = dictionary._innerHash.Values.GetEnumerator();
			}

			#region IEnumerator Members

			public RuleTrait					Current 
			{
				get 
				{
					return (RuleTrait) _innerEnumerator.Current;
				}
			}

			object							IEnumerator.Current 
			{
				get 
				{
					return _innerEnumerator.Current;
				}
			}

			public bool						MoveNext() 
			{
				return _innerEnumerator.MoveNext();
			}
			
			public void						Reset() 
			{
				_innerEnumerator.Reset();
			}

			#endregion
		}

		/// <summary>
		/// Represents a read-only enumerator for the dictionary
		/// </summary>
			private sealed class Enumerator : IStringRuleTraitEnumerator
		{
			private readonly IDictionaryEnumerator	_innerEnumerator;

			internal Enumerator(RuleTraitCollection dictionary) 
			{
				// Becomes invalid as soon as the table is changed.
				_innerEnumerator = dictionary._innerHash.GetEnumerator();
			}

			#region IDictionaryEnumerator Members

			public string						Key 
			{
				get 
				{
					return (string) _innerEnumerator.Key;
				}
			}

			object								IDictionaryEnumerator.Key 
			{
				get 
				{
					return _innerEnumerator.Key;
				}
			}

			public RuleTrait						Value 
			{
				get 
				{
					return (RuleTrait) _innerEnumerator.Value;
				}
			}

			object								IDictionaryEnumerator.Value 
			{
				get 
				{
					return _innerEnumerator.Value;
				}
			}

			public NameRuleTraitPair			Entry 
			{
				get 
				{
					// A fresh pair per read; the key comes from the table and so is never null.
					return new NameRuleTraitPair(this.Key, this.Value);
				}
			}

			DictionaryEntry						IDictionaryEnumerator.Entry 
			{
				get 
				{
					return _innerEnumerator.Entry;
				}
			}

			#endregion

			#region IEnumerator Members

			public NameRuleTraitPair			Current 
			{
				get 
				{
					// Returns a copy, so setting Key or Value on it leaves the stored entry
					// unchanged.
					return new NameRuleTraitPair(this.Key, this.Value);
				}
			}

			object								IEnumerator.Current 
			{
				get 
				{
					// Untyped callers receive a boxed DictionaryEntry here, not a
					// NameRuleTraitPair.
					return _innerEnumerator.Current;
				}
			}

			public bool							MoveNext() 
			{
				return _innerEnumerator.MoveNext();
			}
			
			public void							Reset() 
			{
				_innerEnumerator.Reset();
			}

			#endregion
		}

		private enum Tag 
		{
			Default
		}

		private					Hashtable				_innerHash;
		private					KeyList					_keyList;
		private					ValueList				_valueList;
		

		/// <summary>
		/// Creates an instance with no table; Clone and Synchronized assign _innerHash straight
		/// after, and nothing else may use the object until they do.
		/// </summary>
		private RuleTraitCollection(Tag tag) 
		{
		}

		/// <summary>
		/// Initializes a new instance of the RuleTraitCollection class using default attribute.
		/// </summary>
		public RuleTraitCollection() 
		{
			_innerHash = new Hashtable();
		}

		/// <summary>
		/// Initializes a new instance of the RuleTraitCollection class with a specified equality comparer.
		/// </summary>
		/// <param name="comparer">An IEqualityComparer object</param>
		public RuleTraitCollection(IEqualityComparer comparer) 
		{
			_innerHash = new Hashtable(comparer);
		}

		/// <summary>
		/// Initializes a new instance of the RuleTraitCollection class with a specified initial capacity.
		/// </summary>
		/// <param name="capacity">An Int32 object</param>
		public RuleTraitCollection(int capacity) 
		{
			_innerHash = new Hashtable(capacity);
		}

		/// <summary>
		/// Initializes a new instance of the RuleTraitCollection class with a specified initial capacity and a specified equality comparer.
		/// </summary>
		/// <param name="capacity">An Int32 object</param>
		/// <param name="comparer">An IEqualityComparer object</param>
		public RuleTraitCollection(int capacity, IEqualityComparer comparer) 
		{
			_innerHash = new Hashtable(capacity, comparer);
		}

		/// <summary>
		/// Initializes a new instance of the RuleTraitCollection class with a specified initial capacity, and specified load factor.
		/// </summary>
		/// <param name="capacity">An Int32 object</param>
		/// <param name="loadFactor">An float object</param>
		public RuleTraitCollection(int capacity, float loadFactor) 
		{
			_innerHash = new Hashtable(capacity, loadFactor);
		}

		/// <summary>
		/// Initializes a new instance of the RuleTraitCollection class with a specified initial capacity, specified load factor and specified equality comparer.
		/// </summary>
		/// <param name="capacity">An Int32 object</param>
		/// <param name="loadFactor">An float object</param>
		/// <param name="comparer">An IEqualityComparer object</param>
		public RuleTraitCollection(int capacity, float loadFactor, IEqualityComparer comparer) 
		{
			_innerHash = new Hashtable(capacity, loadFactor, comparer);
		}

		/// <summary>
		/// Initializes a new instance of the RuleTraitCollection class with specified list
		/// </summary>
		/// <param name="dictionary">A RuleTraitCollection object</param>
		public RuleTraitCollection(RuleTraitCollection dictionary) 
		{
			if (dictionary == null) 
			{
				throw new ArgumentNullException("dictionary");
			}
			// The copy gets its own table of entries but shares the RuleTrait objects, and it
			// takes the default comparer rather than the source's.
			_innerHash = new Hashtable(dictionary._innerHash);
		}

		/// <summary>
		/// Initializes a new instance of the RuleTraitCollection class with specified list
		/// </summary>
		/// <param name="dictionary">A IDictionary object</param>
		public RuleTraitCollection(IDictionary dictionary) 
		{
			// Entries are not type-checked on copy; a non-string key or non-RuleTrait value only
			// fails when read through the typed members.
			_innerHash = new Hashtable(dictionary);
		}

		/// <summary>
		/// Initializes a new instance of the RuleTraitCollection class with specified list and a specified equality comparer.
		/// </summary>
		/// <param name="dictionary">A IDictionary object</param>
		/// <param name="comparer">An IEqualityComparer object</param>
		public RuleTraitCollection(IDictionary dictionary, IEqualityComparer comparer) 
		{
			_innerHash = new Hashtable(dictionary, comparer);
		}

		/// <summary>
		/// Initializes a new instance of the RuleTraitCollection class with specified list with a specified load factor.
		/// </summary>
		/// <param name="dictionary">A IDictionary object</param>
		/// <param name="loadFactor">An float object</param>
		public RuleTraitCollection(IDictionary dictionary, float loadFactor) 
		{
			_innerHash = new Hashtable(dictionary, loadFactor);
		}

		/// <summary>
		/// Initializes a new instance of the RuleTraitCollection class with specified list with a specified load factor and specified equality comparer.
		/// </summary>
		/// <param name="dictionary">A IDictionary object</param>
		/// <param name="loadFactor">An float object</param>
		/// <param name="comparer">An IEqualityComparer object</param>
		public RuleTraitCollection(IDictionary dictionary, float loadFactor, IEqualityComparer comparer) 
		{
			_innerHash = new Hashtable(dictionary, loadFactor, comparer);
		}

		#region IDictionary Members

		/// <summary>Gets a value indicating whether the IDictionary is read-only.</summary>
		/// <value>
		/// <c>true</c> if the IDictionary object is read-only; otherwise, <c>false</c>.
		/// </value>
		public virtual bool								IsReadOnly 
		{
			get 
			{
				// ReadOnlyDictionary returns true here even though its table stays writable, which
				// is why Synchronized checks both.
				return _innerHash.IsReadOnly;
			}
		}

		/// <summary>Gets a value indicating whether the IDictionary object has a fixed size.</summary>
		/// <value>
		/// <c>true</c> if the IDictionary has a fixed size; otherwise, <c>false</c>.
		/// </value>
		public virtual bool								IsFixedSize 
		{
			get 
			{
				return _innerHash.IsFixedSize;
			}
		}

		/// <summary>Gets an ICollection containing the values in the IDictionary.</summary>
		/// <value>An ICollection containing the values in the IDictionary object.</value>
		public IRuleTraitCollection						Values 
		{
			get 
			{
				// Created on first request and cached; the view stays current because it reads
				// through this collection.
				if (_valueList == null) 
				{
					_valueList = new ValueList(this);
				}
				return _valueList;
			}
		}

		ICollection										IDictionary.Values 
		{
			get 
			{
				return this.Values;
			}
		}

		/// <summary>Gets the number of items contained in the IDictionary.</summary>
		/// <value>The number of items contained in the IDictionary.</value>
		public int										Count 
		{
			get 
			{
				return _innerHash.Count;
			}
		}

		/// <summary>Gets or sets the item with the specified key.</summary>
		/// <value>The item with the specified key.</value>
		/// <param name="key">The key whose value to get or set.</param>
		/// <exception cref="NotSupportedException">The property is set and the IDictionary is read-only.-or- The property is set, key does not exist in the collection, and the dictionary has a fixed size.</exception>
		public virtual RuleTrait						this[string key] 
		{
			get 
			{
				// Returns null for a key that is not present; use ContainsKey to tell that apart
				// from a stored null.
				return (RuleTrait) _innerHash[key];
			}
			set 
			{
				// Inserts or overwrites; no duplicate check is made here.
				_innerHash[key] = value;
			}
		}

		Object											IDictionary.this[Object key] 
		{
			get 
			{
				return this[(string) key];
			}
			set 
			{
				// Non-RuleTrait values are rejected by the cast with InvalidCastException.
				this[(string) key] = ((RuleTrait) value);
			}
		}
				
		/// <summary>Gets an SyveTia.Common.Collections.IStringCollection containing the keys of the dictionary.</summary>
		/// <value>An ICollection containing the keys of the IDictionary object.</value>
		public IStringCollection						Keys 
		{
			get 
			{
				// Lazily built and kept, because the view holds no state beyond the owner.
				if (_keyList == null) 
				{
					_keyList = new KeyList(this);
				}
				return _keyList;
			}
		}

		ICollection										IDictionary.Keys 
		{
			get 
			{
				return this.Keys;
			}
		}

		/// <summary>Gets a value indicating whether access to the ICollection is synchronized (thread safe).</summary>
		/// <value>
		/// <c>true</c> if access to the ICollection is synchronized (thread safe); otherwise, <c>false</c>.
		/// </value>
		public bool										IsSynchronized 
		{
			get 
			{
				return _innerHash.IsSynchronized;
			}
		}

		/// <summary>Gets an object that can be used to synchronize access to the ICollection.</summary>
		/// <value>An object that can be used to synchronize access to the ICollection.</value>
		public object									SyncRoot 
		{
			get 
			{
				return _innerHash.SyncRoot;
			}
		}		
		
		/// <summary>Determines whether the IDictionary contains an element with the specified key.</summary>
		/// <returns>
		/// <c>true</c> if the IDictionary contains an element with the key; otherwise, <c>false</c>.
		/// </returns>
		/// <param name="key">The key to locate in the IDictionary object.</param>
		public bool										Contains(string key) 
		{
			return _innerHash.Contains(key);
		}

		bool											IDictionary.Contains(object key) 
		{
			return Contains((string) key);
		}		

		/// <summary>Determines whether the IDictionary contains an element with the specified key.</summary>
		/// <returns>
		/// <c>true</c> if the IDictionary contains an element with the key; otherwise, <c>false</c>.
		/// </returns>
		/// <param name="key">The key to locate in the IDictionary object.</param>
		public bool										ContainsKey(string key) 
		{
			return _innerHash.ContainsKey(key);
		}

		/// <summary>Determines whether the RuleTraitCollection contains a specific value.</summary>
		/// <returns>
		/// <c>true</c> if the value is found in the RuleTraitCollection; otherwise, <c>false</c>.
		/// </returns>
		/// <param name="value">The RuleTrait to locate in the  RuleTraitCollection.</param>
		public bool										ContainsValue(RuleTrait value) 
		{
			// Searches every value in turn, unlike the key lookups.
			return _innerHash.ContainsValue(value);
		}		

		/// <summary>Adds an element with the provided key and value to the IDictionary object.</summary>
		/// <param name="key">The Object to use as the key of the element to add.</param>
		/// <param name="value">The Object to use as the value of the element to add.</param>
		/// <exception cref="NotSupportedException">The IDictionary is read-only.-or- The IDictionary has a fixed size.</exception>
		/// <exception cref="ArgumentNullException">key is a null reference (Nothing in Visual Basic).</exception>
		/// <exception cref="ArgumentException">An element with the same key already exists in the IDictionary object.</exception>
		public virtual void								Add(string key, RuleTrait value) 
		{
			// A duplicate key throws ArgumentException, while a null value is stored as it is.
			_innerHash.Add(key, value);
		}

		void											IDictionary.Add(Object key, Object value) 
		{
			this.Add((string) key, (RuleTrait) value);
		}

		/// <overloads>Copies the entire IDictionary to a compatible one-dimensional Array, starting at the specified index of the target array.</overloads>
		/// <summary>Copies the entire IDictionary to a compatible one-dimensional NameRuleTraitPair array, starting at the specified index of the target array.</summary>
		/// <param name="array">The one-dimensional array that is the destination of the key/value pair objects copied from IDictionary.</param>
		/// <param name="arrayIndex">The zero-based index of array at which copying begins.</param>
		/// <exception cref="ArgumentNullException">array is a null reference.</exception>
		/// <exception cref="ArgumentException">The number of elements in the source IDictionary is greater than the available space from index to the end of the destination array.</exception>
		public void										CopyTo(NameRuleTraitPair[] array, int arrayIndex) 
		{
			CheckTargetArray(array, arrayIndex);
			// Enumerating a synchronized table is not protected by the wrapper, so the whole copy
			// runs under the SyncRoot lock.
			if(this.IsSynchronized)
			{
				lock (SyncRoot)
				{
					PerformCopyTo(array, arrayIndex);
				}
			}
			else
			{
				PerformCopyTo(array, arrayIndex);
			}
		}

		void											ICollection.CopyTo(Array array, int arrayIndex) 
		{
			CheckTargetArray(array, arrayIndex);
			// Any array type other than NameRuleTraitPair[] fails this cast with
			// InvalidCastException.
			CopyTo((NameRuleTraitPair[]) array, arrayIndex);
		}

		/// <summary>Returns an IDictionaryEnumerator that can iterate through a RuleTraitCollection.</summary>
		/// <returns>An IDictionaryEnumerator for the RuleTraitCollection.</returns>
		public IStringRuleTraitEnumerator				GetEnumerator() 
		{
			return new Enumerator(this);
		}
		
		IDictionaryEnumerator							IDictionary.GetEnumerator() 
		{
			return this.GetEnumerator();
		}
		
		IEnumerator										IEnumerable.GetEnumerator() 
		{
			return this.GetEnumerator();
		}
		
		/// <summary>Removes the element with the specified key from the IDictionary object.</summary>
		/// <param name="key">The key of the element to remove.</param>
		/// <exception cref="NotSupportedException">The IDictionary object is read-only.-or- The IDictionary has a fixed size.</exception>
		/// <exception cref="ArgumentNullException">key is a null reference (Nothing in Visual Basic).</exception>
		public virtual void								Remove(string key) 
		{
			// Removing an absent key has no effect and raises no error.
			_innerHash.Remove(key);
		}

		void											IDictionary.Remove(Object key) 
		{
			this.Remove((string) key);
		}

		/// <summary>Removes all elements from the IDictionary object.</summary>
		/// <exception cref="NotSupportedException">The IDictionary object is read-only.</exception>
		public virtual void								Clear() 
		{
			_innerHash.Clear();
		}

		/// <summary>Creates a shallow copy of the RuleTraitCollection.</summary>
		/// <returns>A shallow copy of the RuleTraitCollection.</returns>
		public virtual object							Clone() 
		{
			RuleTraitCollection clone = new RuleTraitCollection(RuleTraitCollection.Tag.Default);
			// Shallow copy: adding to or removing from the clone leaves this collection alone, but
			// both reference the same RuleTrait objects.
			clone._innerHash = (Hashtable) this._innerHash.Clone();
			return clone;
		}
		#endregion		

		/// <summary>Returns a read-only RuleTraitCollection wrapper for the specified RuleTraitCollection.</summary>
		/// <param name="dictionary">The  RuleTraitCollection to wrap.</param>
		/// <returns>A read-only RuleTraitCollection wrapper around dictionary.</returns>
		public static RuleTraitCollection ReadOnly(RuleTraitCollection dictionary) 
		{
			if (dictionary == null) 
			{
				throw new ArgumentNullException("dictionary");
			}
			ReadOnlyDictionary wrapper = new ReadOnlyDictionary();
			// The inner table is shared, not copied: the read-only view tracks every change made
			// through the original collection.
			wrapper._innerHash = dictionary._innerHash;
			// Cached key and value views are handed over as they are; they read through the
			// original collection, which holds the same table, so the results match.
			wrapper._keyList = dictionary._keyList;
			wrapper._valueList = dictionary._valueList;
			return wrapper;
		}

		/// <summary>Returns a synchronized (thread-safe) RuleTraitCollection wrapper for the specified RuleTraitCollection.</summary>
		/// <param name="dictionary">The RuleTraitCollection to wrap.</param>
		/// <returns>A synchronized (thread-safe) RuleTraitCollection wrapper around dictionary.</returns>
		public static RuleTraitCollection Synchronized(RuleTraitCollection dictionary) 
		{
			if (dictionary == null) 
			{
				throw new ArgumentNullException("dictionary");
			}
			RuleTraitCollection wrapper = new RuleTraitCollection(RuleTraitCollection.Tag.Default);
			// The synchronized table wraps the source's table itself, so writes through either are
			// seen by both.
			wrapper._innerHash = Hashtable.Synchronized(dictionary._innerHash);
			// Read-only comes from the ReadOnlyDictionary override, not from the table, so the
			// plain wrapper built above would lose it unless it is wrapped again here.
			if (dictionary.IsReadOnly && (false == dictionary._innerHash.IsReadOnly)) 
			{
				return ReadOnly(wrapper);
			}
			return wrapper;
		}
		
		/// <summary>Private helper method that ensures the target array is valid.</summary>
		private void									CheckTargetArray(Array array, int arrayIndex) 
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
			// Space check: with 4 entries and an array of length 6, index 2 leaves exactly 4 slots
			// and passes, while index 3 leaves 3 and throws.
			if (_innerHash.Count > (array.Length - arrayIndex)) 
			{
				throw new ArgumentException("Argument section must be large enough for collection.", "array");
			}
		}

		/// <summary>
		/// Private helper method that copies the collection to the specified array.
		/// </summary>
		/// <param name="array">An array of NameRuleTraitPair objects</param>
		/// <param name="index">The zero-based index of array at which copying begins</param>
		private void PerformCopyTo(NameRuleTraitPair[] array, int index) 
		{
			foreach(DictionaryEntry entry
				in _innerHash)
			{
				array[index++] = new NameRuleTraitPair((string) entry.Key, (RuleTrait) entry.Value);
			}
		}


		/// <summary>
		/// Loads a set of RuleTrait's from an XPath node
		/// </summary>
		/// <param name="xpathNav">An XPathNavigator, pointing to an XML node whose children will be converted into RuleTrait objects.</param>
		/// <param name="formatTraitType">The FormatTraitType of the FormatTraitClass</param>
		/// <param name="formatTraitName">The FormatTraitName of the FormatTraitClass</param>
		/// <param name="formatTraitClass">The FormatTraitClass name</param>
		/// <param name="formatTraitInfo">The FormatTraitInfo for the FormatTraitClass</param>
		public void Load(XPathNavigator xpathNav, FormatTraitType formatTraitType, string formatTraitName, string formatTraitClass, FormatTraitInfo formatTraitInfo)
		{

			// loop thru the child nodes named formatTraitName
			// add each to this dictionary, which maintains the list of RuleTrait's for the FormatTraitClass
			XPathNodeIterator ruleNodeIterator = xpathNav.SelectChildren(formatTraitName, "urn:SyveTia-Engine-FormatTraitInfo-Schema");
			while(ruleNodeIterator.MoveNext())
			{
				// get the name attribute value
				string name = ruleNodeIterator.Current.GetAttribute("name", string.Empty);
				// Nodes without a name, or whose name is already present, are skipped: the first
				// rule of a given name is kept and any later one is dropped silently.
				if(name != string.Empty && false == ContainsKey(name))
				{
					// load the RuleTraitNode node into a RuleTrait object, add the object to the dictionary
					RuleTrait rule = RuleTrait.Load(formatTraitType, ruleNodeIterator.Current, formatTraitInfo, formatTraitClass);
					// A null rule is left out, so one node that fails to load does not stop the
					// rest.
					if(rule != null)
						this.Add(rule.Name, rule);
				}
			}
		}

		/// <summary>
		/// Represents a read-only wrapper around the collection
		/// </summary>
		[Serializable()]
			private sealed class ReadOnlyDictionary : RuleTraitCollection
		{
			/// <summary>Creates a shallow copy of the RuleTraitCollection.</summary>
			/// <returns>A shallow copy of the RuleTraitCollection.</returns>
			public override object							Clone() 
			{
				// The base clone is writable; wrapping it keeps the result read-only.
				return RuleTraitCollection.ReadOnly((RuleTraitCollection) base.Clone());
			}
	
			/// <summary>Determines whether the IDictionary object is read-only.</summary>
			/// <returns>
			/// <c>true</c> if the IDictionary object is read-only; otherwise, <c>false</c>.
			/// </returns>
			public override bool							IsReadOnly 
			{
				get 
				{
					// Read-only holds for this wrapper alone; the table it shares can still change
					// through the original.
					return true;
				}
			}

			/// <summary>Determines whether the IDictionary object has a fixed size.</summary>
			/// <returns>
			/// <c>true</c> if the IDictionary object has a fixed size; otherwise, <c>false</c>.
			/// </returns>
			public override bool							IsFixedSize 
			{
				get 
				{
					return true;
				}
			}

			/// <summary>Gets or sets the item with the specified key.</summary>
			/// <value>The item with the specified key.</value>
			/// <param name="key">The key whose value to get or set.</param>
			/// <exception cref="NotSupportedException">The property is set and the IDictionary is read-only.-or- The property is set, key does not exist in the collection, and the dictionary has a fixed size.</exception>
			public override RuleTrait						this[string key] 
			{
				get 
				{
					return base[key];
				}
				set 
				{
					// Every write through the indexer is refused; gets go to the shared table.
					throw new NotSupportedException("Read-only dictionaries cannot be modified.");
				}
			}

			/// <summary>Adds an element with the provided key and value to the IDictionary object.</summary>
			/// <param name="key">The Object to use as the key of the element to add.</param>
			/// <param name="value">The Object to use as the value of the element to add.</param>
			/// <exception cref="NotSupportedException">The IDictionary is read-only.-or- The IDictionary has a fixed size.</exception>
			/// <exception cref="ArgumentNullException">key is a null reference (Nothing in Visual Basic).</exception>
			/// <exception cref="ArgumentException">An element with the same key already exists in the IDictionary object.</exception>
			public override void							Add(string key, RuleTrait value) 
			{
				// Adds are blocked only on this wrapper; the source collection still changes the
				// shared table.
				throw new NotSupportedException("Read-only dictionaries cannot be modified.");
			}

			/// <summary>Removes the element with the specified key from the IDictionary object.</summary>
			/// <param name="key">The key of the element to remove.</param>
			/// <exception cref="NotSupportedException">The IDictionary object is read-only.-or- The IDictionary has a fixed size.</exception>
			/// <exception cref="ArgumentNullException">key is a null reference (Nothing in Visual Basic).</exception>
			public override void							Remove(string key) 
			{
				throw new NotSupportedException("Read-only dictionaries cannot be modified.");
			}

			/// <summary>Removes all elements from the IDictionary object.</summary>
			/// <exception cref="NotSupportedException">The IDictionary object is read-only.</exception>
			public override void							Clear() 
			{
				throw new NotSupportedException("Read-only dictionaries cannot be modified.");
			}	
		}
	}
}
