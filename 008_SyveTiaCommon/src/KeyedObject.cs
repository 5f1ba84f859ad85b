/*
 * Base for objects named by a string key that belong to at most one keyed collection at a time. A
 * collection reports adding and removing through the explicit IKeyedObject members, which forward
 * to protected virtuals that set or clear the shared mKeyedCollectionBase link. VerifyKey checks a
 * candidate key against that link, and OnKeyChanged raises KeyChanged with the old key and the
 * current Key.
 */
using System;
using SyveTia.Common.Collections;
using SyveTia.Common.Exceptions;

namespace SyveTia.Common
{
	public abstract class KeyedObject : SubObjectBase, IKeyedSubObject
	{
		protected IKeyedObjectCollection mKeyedCollectionBase;

		public abstract string Key { get; set; }

		protected KeyedObject() : base() {}

		private event KeyChangedEventHandler mKeyChanged;
		public event KeyChangedEventHandler KeyChanged
		{
			add { mKeyChanged += value; }
			remove { mKeyChanged -= value; }
		}

		protected virtual void VerifyKey(string key)
		{
			if(key == null || key.Length == 0)
				throw (new ArgumentException("The specified key is invalid.", "key"));
			
			// Uniqueness is checked only against the collection this object is in, so a detached
			// object accepts any non-empty key.
			if(mKeyedCollectionBase != null && mKeyedCollectionBase.ContainsKey(key))
				throw (new KeyExistsException(key));
		}

		protected virtual void OnKeyChanged(string oldKey)
		{
			if(mKeyChanged != null)
				mKeyChanged(this, new KeyChangedEventArgs(oldKey, Key));
		}

		protected virtual bool OnAddedToCollection(IKeyedObjectCollection collection)
		{
			bool success = false;

			// Joining a second collection returns false and keeps the first link.
			if(mKeyedCollectionBase == null)
			{
				mKeyedCollectionBase = collection;
				success = true;
			}

			return success;
		}

		// Private implementations are only accessible via interface
		bool IKeyedObject.OnAddedToCollection(IKeyedObjectCollection collection)
		{
			return this.OnAddedToCollection(collection);
		}

		protected virtual bool OnRemovedFromCollection(IKeyedObjectCollection collection)
		{
			bool success = false;

			// A remove notice from a collection other than the recorded one returns false and
			// leaves the link intact.
			if(collection == mKeyedCollectionBase)
			{
				mKeyedCollectionBase = null;
				success = true;
			}

			return success;
		}

		// Private implementations are only accessible via interface
		bool IKeyedObject.OnRemovedFromCollection(IKeyedObjectCollection collection)
		{
			return this.OnRemovedFromCollection(collection);
		}

		public virtual int CompareTo(object obj)
		{
			if(obj == null || !(obj is KeyedObject))
				throw (new Exception("Invalid object to compare to."));

			// The comparison is ordinal, so "B" sorts before "a" because uppercase letters have
			// lower code points.
			return string.CompareOrdinal(this.Key, ((KeyedObject)obj).Key);
		}
	}
}
