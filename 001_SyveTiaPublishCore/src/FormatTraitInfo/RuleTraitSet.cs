/*
 * Builds and stores per-category rule trait sets read from a format trait info XML document.
 * RuleTraitSetCollection.Load walks each RuleTraits child element of the navigator. For each
 * category it either feeds the element into the set already stored under that category, or creates
 * a new RuleTraitSet through the static Load and adds it. A RuleTraitSet keeps its category, its
 * owning FormatTraitInfo and two case-insensitive collections, Properties and Options, each filled
 * from the first matching child element. The collection is a string-keyed wrapper over a Hashtable
 * with typed key, value and pair views, plus read-only and synchronized wrappers that share the
 * underlying table.
 */
using System;
using System.Collections;
using System.Xml.XPath;

namespace SyveTia.Publish.Core.FormatTraitInfo
{
	/// <summary>
	/// Summary description for RuleTraitSet.
	/// </summary>
	public class RuleTraitSet : IRuleTraitSet
	{
		/// <summary>
		/// Fixed at construction; the owning collection stores this set under this category, so the
		/// key and Category stay equal.
		/// </summary>
		readonly string mCategory;
		readonly FormatTraitInfo mFormatTraitInfo;

		/// <summary>
		/// Created once in the constructor and filled by Load through these same instances; the
		/// Properties and Options getters hand them out directly, so callers see entries loaded
		/// later.
		/// </summary>
		RuleTraitCollection mProperties;
		RuleTraitCollection mOptions;

		/// <summary>
		/// Gets the category name associated to this RuleTraitSet.
		/// </summary>
		public string Category
		{
			get
			{
				return mCategory;
			}
		}
		/// <summary>
		/// Gets the IRuleTraitDictionary containing the Properties for this
		/// RuleTraitSet.
		/// </summary>
		public IRuleTraitDictionary Properties
		{
			get
			{
				return mProperties;
			}
		}

		/// <summary>
		/// Gets the IRuleTraitDictionary containing the Options for this
		/// RuleTraitSet.
		/// </summary>
		public IRuleTraitDictionary Options
		{
			get
			{
				return mOptions;
			}
		}

		/// <summary>
		/// Gets the IFormatTraitInfo associated with this IRuleTraitSet
		/// </summary>
		public IFormatTraitInfo FormatTraitInfo
		{
			get { return mFormatTraitInfo; }
		}

		/// <summary>
		/// Initializes a new instance of the RuleTraitSet class from a
		/// category name.
		/// </summary>
		/// <param name="name"></param>
		private RuleTraitSet( string name, FormatTraitInfo formatTraitInfo)
		{
			mCategory = name;
			mFormatTraitInfo = formatTraitInfo;
			// Property and option names are matched ignoring case under the current culture, so
			// "Width" and "width" name the same entry.
			mProperties = new RuleTraitCollection( StringComparer.CurrentCultureIgnoreCase );
			mOptions = new RuleTraitCollection( StringComparer.CurrentCultureIgnoreCase );
		}

		/// <summary>
		/// Fills both collections from one RuleTraits element. The static Load calls it for a new
		/// set, and RuleTraitSetCollection.Load calls it again for each further element with the
		/// same category, so one set can gather entries from several elements.
		/// </summary>
		internal void Load(XPathNavigator xpathNav)
		{
			Load(mProperties, xpathNav,
				FormatTraitType.Property,
				"Properties", "Property", "PropertyClass");

			Load(mOptions,xpathNav,
				FormatTraitType.Option,
				"Options", "Option", "OptionClass" );
		}

		/// <summary>
		/// Loads a RuleTraitSet instance from a XPath navigator positioned
		/// at a RuleTraits element.
		/// </summary>
		/// <param name="xpathNav">The XPath navigator.</param>
		public static RuleTraitSet Load( XPathNavigator xpathNav, FormatTraitInfo formatTraitInfo )
		{
			// GetAttribute yields an empty string when the attribute is absent, so a missing and
			// an empty category both give null, and RuleTraitSetCollection.Load skips such
			// elements.
			string nameValue = xpathNav.GetAttribute( Xml.FormatTraitInfoElements.CategoryAttr, string.Empty );
			if ( nameValue == string.Empty )
			{
				return null;
			}

			RuleTraitSet rt = new RuleTraitSet( nameValue, formatTraitInfo );
			rt.Load(xpathNav);
			return rt;
		}

		internal void Load(
			RuleTraitCollection collection,
			XPathNavigator xpathNav,
			FormatTraitType formatTraitType,
			string formatTraitRoot,
			string formatTraitName,
			string formatTraitClassType)
		{
			// Only the first child named formatTraitRoot in the schema namespace is read; further
			// siblings with that name are ignored, and when there is none the collection is left
			// as it was.
			XPathNodeIterator iter = xpathNav.SelectChildren( formatTraitRoot, Xml.FormatTraitInfoElements.Namespace );
			if ( iter.MoveNext() )
			{
				collection.Load( iter.Current, formatTraitType, formatTraitName, formatTraitClassType, mFormatTraitInfo );
			}
		}
	}

	/// <summary>
	/// Key/value pair handed out by the collection's typed enumerator and CopyTo. The constructor
	/// and Key setter reject a null key, but a default-constructed pair still has a null Key; the
	/// value may be null.
	/// </summary>
	[
	Serializable
	]
	public struct CategoryRuleTraitSetPair
	{
		private string _key;
		private RuleTraitSet _value;

		public CategoryRuleTraitSetPair( string key, RuleTraitSet value )
		{
			if ( key == null )
			{
				throw new ArgumentNullException( "key" );
			}
			_key = key;
			_value = value;
		}

		public string Key
		{
			get
			{
				return _key;
			}
			set
			{
				if ( value == null )
				{
					throw new ArgumentNullException( "value" );
				}
				_key = value;
			}
		}
		public RuleTraitSet Value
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

		/// <summary>
		/// A null key or value in the entry is skipped rather than assigned, so the pair keeps null
		/// there without tripping the Key setter's check; a non-string key or a value that is not a
		/// RuleTraitSet throws InvalidCastException.
		/// </summary>
		public static implicit operator CategoryRuleTraitSetPair(DictionaryEntry entry)
		{
			CategoryRuleTraitSetPair pair = new CategoryRuleTraitSetPair();
			if(entry.Key != null)
				pair.Key = (string)entry.Key;
			if(entry.Value != null)
				pair.Value = (RuleTraitSet)entry.Value;
			return pair;
		}

		/// <summary>
		/// A default pair with a null Key yields an entry whose Key is null.
		/// </summary>
		public static implicit operator DictionaryEntry(CategoryRuleTraitSetPair pair)
		{
			DictionaryEntry entry = new DictionaryEntry();
			if(pair.Key != null)
				entry.Key = pair.Key;
			entry.Value = pair.Value;
			return entry;
		}
	}

	[
	Serializable
	]
	public class RuleTraitSetCollection : IRuleTraitSetDictionary, IDictionary
	{
		/// <summary>
		/// Tag only selects the private constructor below, which leaves _innerHash null so Clone
		/// and Synchronized can install a table of their own without first allocating one to
		/// discard.
		/// </summary>
		private enum Tag
		{
			Default
		}
		private Hashtable _innerHash;

		private RuleTraitSetCollection(Tag tag)
		{
		}

		/// <summary>
		/// Without a comparer, keys are compared by ordinary string equality, so "Page" and "page"
		/// are separate categories; the comparer overloads change that.
		/// </summary>
		public RuleTraitSetCollection()
		{
			_innerHash = new Hashtable();
		}
		public RuleTraitSetCollection(IEqualityComparer comparer)
		{
			_innerHash = new Hashtable(comparer);
		}
		public RuleTraitSetCollection(int capacity)
		{
			_innerHash = new Hashtable(capacity);
		}
		public RuleTraitSetCollection(int capacity, IEqualityComparer comparer)
		{
			_innerHash = new Hashtable(capacity, comparer);
		}
		public RuleTraitSetCollection(int capacity, float loadFactor)
		{
			_innerHash = new Hashtable(capacity, loadFactor);
		}
		public RuleTraitSetCollection(int capacity, float loadFactor, IEqualityComparer comparer)
		{
			_innerHash = new Hashtable(capacity, loadFactor, comparer);
		}

		/// <summary>
		/// Copies the entries into a new table; the RuleTraitSet objects themselves are shared, not
		/// copied.
		/// </summary>
		public RuleTraitSetCollection(RuleTraitSetCollection dictionary)
		{
			if (dictionary == null)
			{
				throw new ArgumentNullException("dictionary");
			}
			_innerHash = new Hashtable(dictionary._innerHash);
		}
		public RuleTraitSetCollection(IDictionary dictionary)
		{
			_innerHash = new Hashtable(dictionary);
		}
		public RuleTraitSetCollection(IDictionary dictionary, IEqualityComparer comparer)
		{
			_innerHash = new Hashtable(dictionary, comparer);
		}
		public RuleTraitSetCollection(IDictionary dictionary, float loadFactor)
		{
			_innerHash = new Hashtable(dictionary, loadFactor);
		}
		public RuleTraitSetCollection(IDictionary dictionary, float loadFactor, IEqualityComparer comparer)
		{
			_innerHash = new Hashtable(dictionary, loadFactor, comparer);
		}


		public int Count
		{
			get
			{
				return _innerHash.Count;
			}
		}
		public virtual bool IsFixedSize
		{
			get
			{
				return _innerHash.IsFixedSize;
			}
		}
		public virtual bool IsReadOnly
		{
			get
			{
				return _innerHash.IsReadOnly;
			}
		}
		public bool IsSynchronized
		{
			get
			{
				return _innerHash.IsSynchronized;
			}
		}


		/// <summary>
		/// Getting an absent key returns null rather than throwing, which Load relies on; setting
		/// stores or replaces the value, unlike Add, and the read-only wrapper overrides it to
		/// throw.
		/// </summary>
		public virtual RuleTraitSet this[string key]
		{
			get
			{
				return (RuleTraitSet)_innerHash[key];
			}
			set
			{
				_innerHash[key] = value;
			}
		}
		/// <summary>
		/// Non-generic access casts key and value, so a non-string key or a non-RuleTraitSet value
		/// throws InvalidCastException.
		/// </summary>
		object IDictionary.this[object key]
		{
			get
			{
				return this[(string)key];
			}
			set
			{
				this[(string)key] = (RuleTraitSet)value;
			}
		}


		/// <summary>
		/// Created on first use and cached; it reads through to this dictionary, so it reflects
		/// later adds and removes.
		/// </summary>
		private KeyList _keyList;
		public SyveTia.Common.Collections.IStringCollection Keys
		{
			get
			{
				if (_keyList == null)
				{
					_keyList = new KeyList(this);
				}
				return _keyList;
			}
		}
		ICollection IDictionary.Keys
		{
			get
			{
				return (ICollection)Keys;
			}
		}


		public object SyncRoot
		{
			get
			{
				return _innerHash.SyncRoot;
			}
		}


		private ValueList _valueList;
		public IRuleTraitSetCollection Values
		{
			get
			{
				if (_valueList == null)
				{
					_valueList = new ValueList(this);
				}
				return _valueList;
			}
		}
		ICollection IDictionary.Values
		{
			get
			{
				return (ICollection)Values;
			}
		}


		/// <summary>
		/// Hashtable.Add throws ArgumentException when the key is already present and
		/// ArgumentNullException for a null key; the indexer setter replaces instead.
		/// </summary>
		public virtual void Add(string key, RuleTraitSet value)
		{
			_innerHash.Add(key, value);
		}
		void IDictionary.Add(object key, object value)
		{
			Add((string)key, (RuleTraitSet)value);
		}


		public virtual void Clear()
		{
			_innerHash.Clear();
		}


		/// <summary>
		/// Shallow copy: the new collection gets its own table but the same RuleTraitSet objects,
		/// and its key and value views start null and are built against the clone on first use.
		/// </summary>
		public virtual object Clone()
		{
			return new RuleTraitSetCollection(Tag.Default)
				{
					_innerHash = (Hashtable)_innerHash.Clone()
				};
		}


		/// <summary>
		/// Hashtable.Contains and ContainsKey perform the same key lookup.
		/// </summary>
		public bool Contains(string key)
		{
			return _innerHash.Contains(key);
		}
		bool IDictionary.Contains(object key)
		{
			return Contains((string)key);
		}


		public bool ContainsKey(string key)
		{
			return _innerHash.ContainsKey(key);
		}


		/// <summary>
		/// Scans every value with Equals, so the cost grows with Count.
		/// </summary>
		public bool ContainsValue(RuleTraitSet value)
		{
			return _innerHash.ContainsValue(value);
		}


		/// <summary>
		/// Arguments are checked before anything is written, so a too-small array throws without
		/// being partly filled. On a synchronized collection the copy runs under SyncRoot, which
		/// the Hashtable synchronized wrapper also locks for its writes, so no entry changes
		/// mid-copy.
		/// </summary>
		public void CopyTo(CategoryRuleTraitSetPair[] array, int arrayIndex)
		{
			CheckTargetArray(array, arrayIndex);
			if (IsSynchronized)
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
		/// <summary>
		/// The shared check runs before the cast, so a multidimensional array gets
		/// ArgumentException instead of InvalidCastException; an array of another element type
		/// still fails the cast.
		/// </summary>
		void ICollection.CopyTo(Array array, int arrayIndex)
		{
			CheckTargetArray(array, arrayIndex);
			CopyTo((CategoryRuleTraitSetPair[])array, arrayIndex);
		}


		/// <summary>
		/// Entries come in Hashtable bucket order, not insertion order, and the inner enumerator
		/// throws InvalidOperationException if the collection is changed while enumerating.
		/// </summary>
		public IStringRuleTraitSetEnumerator GetEnumerator()
		{
			return new Enumerator(this);
		}
		IDictionaryEnumerator IDictionary.GetEnumerator()
		{
			return GetEnumerator();
		}
		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}


		public virtual void Remove(string key)
		{
			_innerHash.Remove(key);
		}
		void IDictionary.Remove(object key)
		{
			Remove((string)key);
		}


		/// <summary>
		/// The wrapper shares this collection's table and any key and value views already built, so
		/// later changes made through the original stay visible and only writes through the wrapper
		/// are refused. If the views were not yet built, the wrapper builds its own over the same
		/// table.
		/// </summary>
		public static RuleTraitSetCollection ReadOnly(RuleTraitSetCollection dictionary)
		{
			if (dictionary == null)
			{
				throw new ArgumentNullException("dictionary");
			}
			return new ReadOnlyDictionary
				{
					_innerHash = dictionary._innerHash,
					_keyList = dictionary._keyList,
					_valueList = dictionary._valueList
				};
		}


		/// <summary>
		/// The new collection wraps the same table in Hashtable.Synchronized. A read-only wrapper
		/// reports IsReadOnly from its override while its table does not, so in that case the
		/// result is wrapped again with ReadOnly to keep writes refused.
		/// </summary>
		public static RuleTraitSetCollection Synchronized(RuleTraitSetCollection dictionary)
		{
			if (dictionary == null)
			{
				throw new ArgumentNullException("dictionary");
			}
			RuleTraitSetCollection synchronizedDictionary = new RuleTraitSetCollection(Tag.Default);
			synchronizedDictionary._innerHash = Hashtable.Synchronized(dictionary._innerHash);
			if (dictionary.IsReadOnly && !dictionary._innerHash.IsReadOnly)
			{
				synchronizedDictionary = ReadOnly(synchronizedDictionary);
			}
			return synchronizedDictionary;
		}


		#region CollectionBase Implementation

		/// <summary>
		/// Shared by this class and its key and value views. The last test uses the whole
		/// dictionary's Count; for example, three entries at arrayIndex 2 need an array of length 5
		/// or more.
		/// </summary>
		private void CheckTargetArray(Array array, int arrayIndex)
		{
			// Verify that array is valid
			if (array == null)
			{
				throw new ArgumentNullException("array");
			}
			// Verify that array is one-dimensional
			if (array.Rank > 1)
			{
				throw new ArgumentException("Argument cannot be multidimensional.", "array");
			}
			// Verify that arrayIndex is valid
			if (arrayIndex < 0)
			{
				throw new ArgumentOutOfRangeException("arrayIndex", arrayIndex, "Argument cannot be negative.");
			}
			// Rejects an index past the end of the array; an index equal to the length is
			// allowed, so an empty dictionary can be copied into an array of size zero.
			if (arrayIndex > array.Length)
			{
				throw new ArgumentException("Argument cannot exceed array length.", "arrayIndex");
			}
			// Verify that count does not exceed remaining space in target array
			if (this._innerHash.Count > array.Length - arrayIndex)
			{
				throw new ArgumentException("Argument section must be large enough for collection.", "array");
			}
		}

		/// <summary>
		/// Assumes CheckTargetArray has passed; index advances once per entry.
		/// </summary>
		private void PerformCopyTo(CategoryRuleTraitSetPair[] array, int index)
		{
			foreach(DictionaryEntry entry in _innerHash)
			{
				array[index++] = new CategoryRuleTraitSetPair((string)entry.Key, (RuleTraitSet)entry.Value);
			}
		}

		#endregion


		/// <summary>
		/// The typed members build a CategoryRuleTraitSetPair from the current key and value, while
		/// the IEnumerator and IDictionaryEnumerator members return the Hashtable's own
		/// DictionaryEntry.
		/// </summary>
		sealed class Enumerator : IStringRuleTraitSetEnumerator
		{
			readonly IDictionaryEnumerator _innerEnumerator;
			internal Enumerator(RuleTraitSetCollection dictionary)
			{
				_innerEnumerator = dictionary._innerHash.GetEnumerator();
			}

			public CategoryRuleTraitSetPair Current
			{
				get
				{
					return new CategoryRuleTraitSetPair(Key, Value);
				}
			}
			object IEnumerator.Current
			{
				get
				{
					return _innerEnumerator.Current;
				}
			}
			public CategoryRuleTraitSetPair Entry
			{
				get
				{
					return new CategoryRuleTraitSetPair(Key, Value);
				}
			}
			DictionaryEntry IDictionaryEnumerator.Entry
			{
				get
				{
					return _innerEnumerator.Entry;
				}
			}
			public string Key
			{
				get
				{
					return (string)_innerEnumerator.Key;
				}
			}
			object IDictionaryEnumerator.Key
			{
				get
				{
					return _innerEnumerator.Key;
				}
			}
			public RuleTraitSet Value
			{
				get
				{
					return (RuleTraitSet)_innerEnumerator.Value;
				}
			}
			object IDictionaryEnumerator.Value
			{
				get
				{
					return _innerEnumerator.Value;
				}
			}
			public bool MoveNext()
			{
				return _innerEnumerator.MoveNext();
			}
			public void Reset()
			{
				_innerEnumerator.Reset();
			}
		}

		/// <summary>
		/// Live view over the dictionary's keys; it holds the dictionary, not a snapshot, so Count
		/// and enumeration follow later changes.
		/// </summary>
		[
		Serializable
		]
		sealed class KeyList : SyveTia.Common.Collections.IStringCollection
		{
			RuleTraitSetCollection _dictionary;
			internal KeyList(RuleTraitSetCollection dictionary)
			{
				_dictionary = dictionary;
			}

			public int Count
			{
				get
				{
					return _dictionary.Count;
				}
			}
			public bool IsSynchronized
			{
				get
				{
					return _dictionary.IsSynchronized;
				}
			}
			public object SyncRoot
			{
				get
				{
					return _dictionary.SyncRoot;
				}
			}

			/// <summary>
			/// Keys are written in the dictionary's enumeration order after the same size checks;
			/// for example, two keys at arrayIndex 1 fill slots 1 and 2.
			/// </summary>
			public void CopyTo(string[] array, int arrayIndex)
			{
				_dictionary.CheckTargetArray(array, arrayIndex);
				foreach(CategoryRuleTraitSetPair pair in _dictionary)
				{
					array[arrayIndex++] = pair.Key;
				}
			}
			void ICollection.CopyTo(Array array, int arrayIndex)
			{
				_dictionary.CheckTargetArray(array, arrayIndex);
				CopyTo((string[])array, arrayIndex);
			}


			public SyveTia.Common.Collections.IStringEnumerator GetEnumerator()
			{
				return new KeyEnumerator(_dictionary);
			}
			IEnumerator IEnumerable.GetEnumerator()
			{
				return GetEnumerator();
			}
		}

		/// <summary>
		/// Enumerates Hashtable.Keys directly; for an unchanged table Hashtable gives keys and
		/// values in the same order, so the nth key and the nth value from the two views belong
		/// together.
		/// </summary>
		[
		Serializable
		]
		sealed class KeyEnumerator : SyveTia.Common.Collections.IStringEnumerator
		{
			readonly IEnumerator _innerEnumerator;
			internal KeyEnumerator(RuleTraitSetCollection dictionary)
			{
				_innerEnumerator = dictionary._innerHash.Keys.GetEnumerator();
			}

			public string Current
			{
				get
				{
					return (string)_innerEnumerator.Current;
				}
			}
			object IEnumerator.Current
			{
				get
				{
					return _innerEnumerator.Current;
				}
			}

			public bool MoveNext()
			{
				return _innerEnumerator.MoveNext();
			}
			public void Reset()
			{
				_innerEnumerator.Reset();
			}
		}

		/// <summary>
		/// Live view over the values, built the same way as KeyList.
		/// </summary>
		[
		Serializable
		]
		sealed class ValueList : IRuleTraitSetCollection
		{
			RuleTraitSetCollection _dictionary;
			internal ValueList(RuleTraitSetCollection dictionary)
			{
				_dictionary = dictionary;
			}

			public int Count
			{
				get
				{
					return _dictionary.Count;
				}
			}
			public bool IsSynchronized
			{
				get
				{
					return _dictionary.IsSynchronized;
				}
			}
			public object SyncRoot
			{
				get
				{
					return _dictionary.SyncRoot;
				}
			}

			public void CopyTo(RuleTraitSet[] array, int arrayIndex)
			{
				_dictionary.CheckTargetArray(array, arrayIndex);
				foreach(CategoryRuleTraitSetPair pair in _dictionary)
				{
					array[arrayIndex++] = pair.Value;
				}
			}
			void ICollection.CopyTo(Array array, int arrayIndex)
			{
				_dictionary.CheckTargetArray(array, arrayIndex);
				CopyTo((RuleTraitSet[])array, arrayIndex);
			}


			public IRuleTraitSetEnumerator GetEnumerator()
			{
				return new ValueEnumerator(_dictionary);
			}

			IEnumerator IEnumerable.GetEnumerator()
			{
				return GetEnumerator();
			}
		}

		[
		Serializable
		]
		sealed class ValueEnumerator : IRuleTraitSetEnumerator
		{
			readonly IEnumerator _innerEnumerator;
			internal ValueEnumerator(RuleTraitSetCollection dictionary)
			{
				_innerEnumerator = dictionary._innerHash.Values.GetEnumerator();
			}

			public RuleTraitSet Current
			{
				get
				{
					return (RuleTraitSet)_innerEnumerator.Current;
				}
			}
			object IEnumerator.Current
			{
				get
				{
					return _innerEnumerator.Current;
				}
			}

			public bool MoveNext()
			{
				return _innerEnumerator.MoveNext();
			}
			public void Reset()
			{
				_innerEnumerator.Reset();
			}
		}

		/// <summary>
		/// Each virtual write member is overridden to throw NotSupportedException, and the
		/// non-generic IDictionary Add and Remove and Load's Add all go through these overrides.
		/// </summary>
		[
		Serializable
		]
		sealed class ReadOnlyDictionary : RuleTraitSetCollection
		{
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
			public override RuleTraitSet this[string key]
			{
				get
				{
					return base[key];
				}
				set
				{
					throw new NotSupportedException("Read-only dictionaries cannot be modified.");
				}
			}


			public override void Add(string key, RuleTraitSet value)
			{
				throw new NotSupportedException("Read-only dictionaries cannot be modified.");
			}
			public override void Clear()
			{
				throw new NotSupportedException("Read-only dictionaries cannot be modified.");
			}


			/// <summary>
			/// Clones the shared table and wraps the copy as read-only again, so the clone is
			/// independent of the original but still refuses writes.
			/// </summary>
			public override object Clone()
			{
				return ReadOnly((RuleTraitSetCollection)base.Clone());
			}


			public override void Remove(string key)
			{
				throw new NotSupportedException("Read-only dictionaries cannot be modified.");
			}
		}

		/// <summary>
		/// Reads every RuleTraits child in the schema namespace. A category already present,
		/// whether added earlier in this call or before it, gets the element merged into its
		/// existing set, which keeps the FormatTraitInfo it was created with. A new category
		/// creates a set and adds it under its Category. On a read-only wrapper the Add throws
		/// NotSupportedException.
		/// </summary>
		public void Load(XPathNavigator xpathNav, FormatTraitInfo formatTraitInfo )
		{
			XPathNodeIterator iter = xpathNav.SelectChildren( Xml.FormatTraitInfoElements.RuleTraits, Xml.FormatTraitInfoElements.Namespace );
			while ( iter.MoveNext() )
			{
				RuleTraitSet rt = null;
				// An absent attribute gives the empty string. The lookup below matches it with
				// this collection's comparer and returns null when nothing is stored, and the
				// static Load then returns null for an empty category, so such elements are
				// skipped unless the empty string is already a key.
				string nameValue = iter.Current.GetAttribute( Xml.FormatTraitInfoElements.CategoryAttr, string.Empty );

				//Check if exist.
				rt = this[nameValue];
				if ( rt != null )
				{
					rt.Load(iter.Current);
				} 
				else
				{
					rt = RuleTraitSet.Load(iter.Current,formatTraitInfo);
					if ( rt != null )
					{
						Add( rt.Category, rt );
					}
				}
			}
		}
	}
}
