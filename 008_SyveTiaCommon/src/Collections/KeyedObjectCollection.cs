using System;
using System.Collections;

namespace SyveTia.Common.Collections
{
	/// <summary>
	/// Provides a collection that allows you to access string keyed elements by their key.
	/// </summary>
	public class KeyedObjectCollection<T> : KeyedObjectCollectionBase<T> where T : IKeyedSubObject
	{
		#region Private Fields

		private System.Collections.Generic.Dictionary<string,T> mInnerHash;
		int mVersion;

		#endregion
		#region Public Indexers

		/// <summary>
		/// Gets or sets a KeyedObject with the specified key.
		/// </summary>
		/// <value>The KeyedObject from the KeyedObjectCollection with the specified key.</value>
		/// <exception cref="NullReferenceException">The supplied value is null.</exception>
		public override T this[string key]
		{
			get { return GetItem(key); }
			set { InternalReplace(key, value); }
		}
		#endregion
		#region Protected Properties
		/// <summary>
		/// 	Gets the version of the collection which is changed each time an objects is added or removed.
		/// </summary>
		protected int Version
		{ get { return mVersion; } }

		#endregion
		#region Public Properties

		/// <summary>
		/// See <see cref="ICollection.IsFixedSize">ICollection.IsFixedSize</see>
		/// </summary>
		public override bool IsFixedSize
		{
			get { return false; }
		}

		/// <summary>
		/// See <see cref="ICollection.IsReadOnly">ICollection.IsReadOnly</see>
		/// </summary>
		public override bool IsReadOnly
		{
			get { return false; }
		}

		/// <summary>
		/// See <see cref="ICollection.Count">ICollection.Count</see>
		/// </summary>
		public override int Count
		{
			get { return mInnerHash.Count; }
		}

		/// <summary>
		/// See <see cref="ICollection.IsSynchronized">ICollection.IsSynchronized</see>
		/// </summary>
		public override bool IsSynchronized
		{
			get { return false; }
		}

		/// <summary>
		/// See <see cref="ICollection.SyncRoot">ICollection.SyncRoot</see>
		/// </summary>
		public override object SyncRoot
		{
			get { return this; }
		}

		#endregion
		#region Constructors

		/// <summary>
		///		Default constructor.
		/// </summary>
		/// <remarks>
		///		The initial capacity id 0 and keys are added case sensitive.
		/// </remarks>
		public KeyedObjectCollection()
		{
			mInnerHash = new System.Collections.Generic.Dictionary<string,T>();
		}

		/// <summary>
		///		Constructor used by derived collections that need to pass an equality comparer for keys.
		/// </summary>
		/// <param name="equilityComparer">
		/// The comparer used to compare keys.
		/// </param>
		public KeyedObjectCollection(System.Collections.Generic.IEqualityComparer<string> equilityComparer)
		{
			mInnerHash = new System.Collections.Generic.Dictionary<string,T>(equilityComparer);
		}
		/// <summary>
		///		Follows MSDN convention.
		/// </summary>
		/// <param name="capacity">The initial capacity of the collection.</param>
		public KeyedObjectCollection(int capacity)
		{
			mInnerHash = new System.Collections.Generic.Dictionary<string,T>(capacity);
		}
		/// <summary>
		///		Follows MSDN convention.
		/// </summary>
		/// <param name="capacity">The initial capacity of the collection.</param>
		/// <param name="equilityComparer">
		/// The comparer used to compare keys.
		/// </param>
		public KeyedObjectCollection(int capacity, System.Collections.Generic.IEqualityComparer<string> equilityComparer)
		{
			mInnerHash = new System.Collections.Generic.Dictionary<string,T>(capacity, equilityComparer);
		}

		#endregion
		#region Protected Methods

		/// <summary>
		/// Retrieves the specified element from the collection.
		/// </summary>
		/// <param name="key">The name of the element to retrieve.</param>
		/// <returns>The element, or the default value if the key is not present.</returns>
		protected override T GetItem(string key)
		{
			// A missing key yields default(T) instead of throwing; a null key still throws from
			// ContainsKey.
			T wantedKO = default(T);
			if (mInnerHash.ContainsKey(key) )
			{
				wantedKO = mInnerHash[key];
			}
			return wantedKO;
		}

		/// <summary>
		/// Internal method used to add items to collection
		/// </summary>
		/// <param name="value">The KeyedObject to be added to the collection</param>
		/// <exception cref="System.ArgumentException">An object with the specified key was already added.</exception>
		protected override void InternalAdd(T value)
		{
			ValidateKey(value.Key);
			mInnerHash.Add(value.Key, value);
			// The version only changes after Add succeeds, so a duplicate key throws without
			// invalidating open enumerators.
			++mVersion;

			HookObject(value);
		}

		protected virtual void InternalAddRange(T[] array)
		{
			// Items are added one at a time, so a duplicate part way through leaves the earlier
			// items added.
			foreach(T item in array)
				InternalAdd(item);
		}
		/// <summary>
		/// Internal method to add a collection of objects to the collection.
		/// </summary>
		/// <param name="items">KeyedObjectCollection</param>
		protected virtual void InternalAddRange(KeyedObjectCollection<T> items)
		{
			// Enumerating the source while adding to this same collection would fail the version
			// check on the next item.
			foreach(T item in items)
				InternalAdd(item);
		}

		/// <summary>
		/// Internal method to remove a KeyedObject from the collection using its key.
		/// </summary>
		/// <param name="item">KeyedObject to be removed.</param>
		/// <returns>True if value removed, false otherwise.</returns>
		protected override bool InternalRemove(T item)
		{
			return InternalRemove(item.Key);
		}

		/// <summary>
		/// Internal method to remove an object using its key.
		/// </summary>
		/// <param name="key">Key of KeyedObject to remove.</param>
		/// <returns>True if item was removed, false otherwise.</returns>
		protected override bool InternalRemove(string key)
		{
			bool found = false;
			T value = GetItem(key);
			// A stored value that is null or default reads the same as a missing key, so such an
			// entry is never removed or unhooked here.
			if (value != null)
			{
				mInnerHash.Remove(key);
				++mVersion;

				UnHookObject(value);
				found = true;
			}

			return found;
		}

		/// <summary>
		/// Internal method to replace an element in the collection at the specified key.
		/// </summary>
		/// <param name="key">The key of the KeyedObject to replace.</param>
		/// <param name="value">The KeyedObject to replace with.</param>
		/// <exception cref="Exception">The specified key does not match the KeyedObject.Key value.</exception>
		/// <exception cref="NullReferenceException">The supplied value object is null.</exception>
		protected override void InternalReplace(string key, T value)
		{
			// Keys are matched with the dictionary's own comparer, so a collection built with a
			// case-insensitive comparer accepts a key that differs from value.Key only in case. A
			// null value throws here, before anything is removed.
			if (!mInnerHash.Comparer.Equals(key, value.Key))
				throw new Exception("The specified key does not match the KeyedObject.Key value");
			// Removing first and then adding keeps the hook count balanced: the old item is
			// unhooked and the new one hooked. If the key is absent the remove is a no-op, so the
			// indexer setter also acts as an add.
			InternalRemove(key);

			InternalAdd(value);
		}

		/// <summary>
		///		Internal method to remove all items from the collection.
		/// </summary>
		protected override void InternalClear()
		{
			foreach( System.Collections.Generic.KeyValuePair<string,T> entry in mInnerHash)
			{
				// Every item is unhooked before the dictionary is cleared, so no item keeps
				// raising key-change events into this collection.
				UnHookObject(entry.Value);
			}

			mInnerHash.Clear();
			++mVersion;
		}

		/// <summary>
		/// Internal event firing that OnKeyChanged has occured.
		/// </summary>
		/// <param name="sender">The KeyedObject that has its Key modified.</param>
		/// <param name="args">KeyChangedEventArgs Arguments.</param>
		protected override void OnKeyChanged(object sender, KeyChangedEventArgs args)
		{
			T castValue = (T)sender;
			// The dictionary still holds the item under its old key, so it is moved to the new key
			// here. If the new key is already taken, Add throws after the remove, leaving the item
			// out of the dictionary.
			mInnerHash.Remove(args.OldKey);
			mInnerHash.Add(castValue.Key, castValue);

			base.OnKeyChanged(sender, args);

			// The version is bumped after the base handler runs, so a key change also invalidates
			// any open enumerator.
			++mVersion;

		}


		/// <summary>
		/// Protected method to ensure that a valid index value was specified as a param.
		/// </summary>
		/// <param name="index">Value to validate.</param>
		/// <exception cref="System.InvalidOperationException">Enumerator is not on a collection element.</exception>
		protected void CheckEnumIndex(int index)
		{
			// The valid range is 0 to Count - 1; an empty collection rejects every index.
			if (index < 0 || index >= mInnerHash.Count)
				throw new System.InvalidOperationException("Enumerator is not on a collection element.");
		}

		/// <summary>
		///	Protected method to ensure that the enumerator hasn't been invalidated.
		/// </summary>
		/// <param name="version">Enumerator version number.</param>
		/// <exception cref="System.InvalidOperationException">Enumerator invalidated by modification to collection.</exception>
		protected void CheckEnumVersion(int version)
		{
			// Any add, remove, replace, clear or key change moves mVersion, so an enumerator
			// holding an older number is stale.
			if (version != mVersion)
				throw new System.InvalidOperationException("Enumerator invalidated by modification to collection.");
		}

		/// <summary>
		/// Internal copyto method for arrays.
		/// </summary>
		/// <param name="array">Array to copy to.</param>
		/// <param name="index">Index to start copying to.</param>
		protected override void InternalCopyTo(T[] array, int index)
		{
			// Values come out in dictionary order, which is not insertion or key order.
			mInnerHash.Values.CopyTo(array, index);
		}

		/// <summary>
		/// Protected implementation of CopyTo.
		/// </summary>
		/// <param name="array">Array to copy to.</param>
		/// <param name="start">Index to start copying to.</param>
		/// <exception cref="System.ArgumentException">Cannot fit elements in the specified range of indexes.</exception>
		protected override void InternalCopyTo(Array array, int start)
		{
			int my_count = Count;
			// For example, with 3 items and start 8, the range needs indexes 8 to 10, so the array
			// must hold at least 11 elements.
			if (start + my_count > array.Length)
				throw new ArgumentException("Cannot fit elements in specified range");
			int i = 0;
			foreach( System.Collections.Generic.KeyValuePair<string,T> entry in mInnerHash)
			{
				array.SetValue(entry.Value, i + start);
				i = i + 1;
			}
		}

		#endregion
		#region Public Methods

		/// <summary>
		/// Removes the element at the specified key.
		/// </summary>
		/// <param name="key">The key of the entry to remove.</param>
		/// <exception cref="System.ArgumentNullException">The supplied key is null.</exception>
		public override void Remove(string key)
		{
			InternalRemove(key);
		}

		/// <summary>
		///		Public method to check whether a certain key exists in the collection.
		/// </summary>
		/// <param name="key">Key to check.</param>
		/// <returns>True if key exists, false otherwise.</returns>
		/// <exception cref="System.ArgumentNullException">Key is null.</exception>
		public override bool ContainsKey(string key)
		{
			return mInnerHash.ContainsKey(key);
		}

		/// <summary>
		///		Public method to check whether a certain KeyedObject exists in the collection.
		/// </summary>
		/// <param name="value">Value to check.</param>
		/// <returns>True if the KeyedObject exists, false otherwise.</returns>
		public override bool ContainsValue(T value)
		{
			return mInnerHash.ContainsValue(value);
		}
		/// <summary>
		/// Returns an IEnumerator for this collection.
		/// </summary>
		/// <returns>An IEnumerator.</returns>
		public override System.Collections.Generic.IEnumerator<T> GetEnumerator()
		{
			int my_version = mVersion;
			foreach (System.Collections.Generic.KeyValuePair<string,T> entry in mInnerHash)
			{
				// The check runs before each yield, so a change made while the caller is between
				// items throws on the next MoveNext rather than returning stale data. The version
				// is captured when enumeration begins, not when GetEnumerator is called.
				CheckEnumVersion(my_version);
				yield return entry.Value;
			}
		}
		#endregion
	}
}
