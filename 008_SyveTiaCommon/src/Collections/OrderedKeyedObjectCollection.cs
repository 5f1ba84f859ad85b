using System;
using System.Collections;
using System.Collections.Generic;

namespace SyveTia.Common.Collections
{
    /// <summary>
    /// A KeyedObjectCollection that maintains an order of the internal items.
    /// Also provides sorting and searching capability and sending notifications
    /// when objects are added or removed, or the collection has been sorted.
    /// </summary>
    public class OrderedKeyedObjectCollection<T> : KeyedObjectCollection<T>, IList where T : IKeyedSubObject
    {
        /// <summary>
        /// Holds the item order alongside the base keyed storage; every add, remove and replace
        /// must update both.
        /// </summary>
        private KeyedObjectList<T> mInnerKeyList;

        ///<Summary>
        ///Gets or sets the Object in a particular index
        ///</Summary>
        public T this[int index]
        {
            get
            {
                return mInnerKeyList[index];
            }
            set
            {
                // Replaces in place by index; no added or removed notification is raised.
                InternalReplace(index, value);
            }
        }

        ///<Summary>
        ///Default ctor
        ///</Summary>
        public OrderedKeyedObjectCollection()
        {
            this.mInnerKeyList = new KeyedObjectList<T>();
        }

        ///<Summary>
        ///Ctor took capacity as a parameter
        ///</Summary>
        public OrderedKeyedObjectCollection(int capacity)
            : base(capacity)
        {
            this.mInnerKeyList = new KeyedObjectList<T>(capacity);
        }

        ///<Summary>
        ///Used to sort the collection
        ///</Summary>
        public void Sort()
        {
            // Only the order changes, so just an ItemOrder change is raised, not Count.
            this.mInnerKeyList.Sort();
            this.OnSorted();
        }

        /// <summary>
        /// Sorts using specified IComparer interface
        /// </summary>
        /// <param name="comparer">comparer</param>
        public void Sort(IComparer<T> comparer)
        {
            this.mInnerKeyList.Sort(comparer);
            this.OnSorted();
        }

        public void Sort(int index, int count, IComparer<T> comparer)
        {
            this.mInnerKeyList.Sort(index, count, comparer);
            this.OnSorted();
        }

        /// <summary>
        /// Adds the specified object to the end of the collection.
        /// Fires notification events.
        /// </summary>
        /// <param name="value">value</param>
        protected override void InternalAdd(T value)
        {
            // Count passes validation here because inserts may target the end.
            this.InternalInsert(this.Count, value);
        }

        /// <summary>
        /// Inserts the specified object in the specified index.
        /// Fires notification events.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="value"></param>
        protected virtual void InternalInsert(int index, T value)
        {
            // Index and key are checked before anything changes, so a bad index or an empty or
            // duplicate key leaves both stores untouched.
            this.ValidateIndex(index, true);
            this.ValidateKey(value.Key);

            // The inner list's added notification is off for this insert only; OnObjectAdded below
            // raises the single Count change.
            this.mInnerKeyList.NotifyAdded = false;
            this.mInnerKeyList.Insert(index, value);
            this.mInnerKeyList.NotifyAdded = true;

            base.InternalAdd(value);

            this.OnObjectAdded(value);
        }

        /// <summary>
        /// Removes an object with the specified key.
        /// Fires notification events.
        /// </summary>
        /// <param name="key">string</param>
        protected override bool InternalRemove(string key)
        {
            // A missing key returns false and raises no notification.
            int index = this.mInnerKeyList.IndexOf(key);
            if (index >= 0)
            {
                this.InternalRemove(index);
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Removes from the ordered list, then from the base storage by key, then raises the Count
        /// change.
        /// </summary>
        protected virtual void InternalRemove(int index)
        {
            T item = this.mInnerKeyList[index];
            this.mInnerKeyList.RemoveAt(index);
            base.InternalRemove(item.Key);

            this.OnObjectRemoved(item);
        }

        /// <summary>
        /// Replaced an object with the specified key.
        /// Preserves the index of the replaced object.
        /// Disables notifications because Object is just being replaced.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        protected override void InternalReplace(string key, T value)
        {
            // A missing key appends at the end; an existing key keeps its position. The list is
            // updated before base.InternalReplace runs.
            int index = this.mInnerKeyList.IndexOf(key);
            this.mInnerKeyList.NotifyAdded = false;

            if (index < 0)
            {
                // Object with the specified key does not exist. Append it to the end of the collection
                this.mInnerKeyList.Add(value);
            }
            else
            {
                // preserve index
                this.mInnerKeyList.RemoveAt(index);
                this.mInnerKeyList.Insert(index, value);
            }

            this.mInnerKeyList.NotifyAdded = true;

            base.InternalReplace(key, value);
        }

        /// <summary>
        /// Moves the item to a new index.
        /// </summary>
        /// <param name="key">string</param>
        /// <param name="newIndex">int</param>
        protected virtual void InternalMoveItem(string key, int newIndex)
        {
            // newIndex must be an existing index, 0 to Count - 1. Moving raises no notification.
            this.ValidateIndex(newIndex);

            int oldIndex = this.mInnerKeyList.IndexOf(key);
            if (oldIndex < 0)
            {
                throw new Exception("Specified key does not exist");
            }

            T itemToMove = this.mInnerKeyList[oldIndex];

            // inserting after the removal places the item at newIndex in the final order; indexes are zero-based
            int newIndexToMatch = newIndex;

            this.mInnerKeyList.RemoveAt(oldIndex);
            this.mInnerKeyList.Insert(newIndexToMatch, itemToMove);
        }

        protected virtual void InternalReplace(int index, T value)
        {
            T oldItem = this.mInnerKeyList[index];

            // Putting the same object back is a no-op.
            if (object.Equals(value, oldItem))
            {
                return;
            }

            // Any stored item with the new key blocks the replace, including the item being
            // replaced.
            if (this.GetItem(value.Key) != null)
            {
                throw new Exception("An object already exists with the same key");
            }

            this.mInnerKeyList[index] = value;
            base.InternalRemove(oldItem.Key);
            base.InternalAdd(value);
        }

        /// <summary>
        /// Clears both the hashtable and the collection.
        /// </summary>
        protected override void InternalClear()
        {
            // Clears both stores without raising removed notifications.
            base.InternalClear();
            this.mInnerKeyList.Clear();
        }

        private void ValidateIndex(int index, bool allowEqualEnd)
        {
            // Count 3 allows inserts at 0 to 3 but reads only at 0 to 2; an empty collection
            // allows only an insert at 0.
            int maxIndex = (allowEqualEnd) ? this.mInnerKeyList.Count : this.mInnerKeyList.Count - 1;

            if (index < 0 || index > maxIndex)
            {
                throw new ArgumentOutOfRangeException("Index was out of range.  Must be non-negative and less than the size of the collection.", index, "Specified argument was out of the range of valid values.");
            }
        }

        /// <summary>
        /// Validates an index; providing non-public interface to ValidateIndex(int index, bool allowEqualEnd)
        /// </summary>
        /// <param name="index">index</param>
        private void ValidateIndex(int index)
        {
            this.ValidateIndex(index, false);
        }

        /// <summary>
        /// Override to receive notification when object is added to collection.
        /// </summary>
        /// <param name="obj">obj</param>
        protected virtual void OnObjectAdded(T obj)
        {
            this.NotifyPropertyChanged(CollectionPropertyIDs.Count);
        }

        /// <summary>
        /// Override to receive notification when object is removed from collection.
        /// </summary>
        /// <param name="obj">obj</param>
        protected virtual void OnObjectRemoved(T obj)
        {
            this.NotifyPropertyChanged(CollectionPropertyIDs.Count);
        }

        /// <summary>
        /// Called when the collection was sorted
        /// </summary>
        protected virtual void OnSorted()
        {
            this.NotifyPropertyChanged(CollectionPropertyIDs.ItemOrder);
        }

        /// <summary>
        /// Gets the index of the specific object
        /// </summary>
        /// <param name="item">Generic item</param>
        /// <returns>Index in the ordered list</returns>
        public int IndexOf(T item)
        {
            return this.mInnerKeyList.IndexOf(item);
        }

        /// <summary>
        /// Gets the index of the object with the key.
        /// </summary>
        /// <param name="key">key</param>
        /// <returns>The index or -1 if not found</returns>
        public int IndexOf(string key)
        {
            return this.mInnerKeyList.IndexOf(key);
        }

        public T GetItem(int index)
        {
            // A bad index throws ArgumentOutOfRangeException with the message above.
            this.ValidateIndex(index);
            return this.mInnerKeyList[index];
        }

        /// <summary>
        /// Returns the key for a specified index.
        /// </summary>
        /// <param name="index">index</param>
        /// <returns>The ke or null if not found</returns>
        public new string GetKey(int index)
        {
            // A bad index throws instead of returning a key.
            this.ValidateIndex(index);
            return this.mInnerKeyList[index].Key;
        }


        /// <summary>
        /// Gets an IEnumerator
        /// </summary>
        /// <returns></returns>
        public override IEnumerator<T> GetEnumerator()
        {
            // Enumerates in list order, which Sort and Insert control.
            return this.mInnerKeyList.GetEnumerator();
        }

        public void ForEach(Action<T> action)
        {
            this.mInnerKeyList.ForEach(action);
        }

        public T Find(Predicate<T> match)
        {
            return mInnerKeyList.Find(match);
        }

        public int FindIndex(Predicate<T> match)
        {
            return this.mInnerKeyList.FindIndex(match);
        }

        public int FindIndex(int startIndex, Predicate<T> match)
        {
            return this.mInnerKeyList.FindIndex(startIndex, match);
        }

        public List<T> FindAll(Predicate<T> match)
        {
            return this.mInnerKeyList.FindAll(match);
        }

        #region IList Members

        object IList.this[int index]
        {
            get
            {
                return this.GetItem(index);
            }

            set
            {
                // A value that is not T throws InvalidCastException.
                this.InternalReplace(index, (T) value);
            }
        }

        public void RemoveAt(int index)
        {
            this.InternalRemove(index);
        }

        public void Insert(int index, object value)
        {
            this.InternalInsert(index, (T) value);
        }

        void IList.Remove(object value)
        {
            this.InternalRemove(((KeyedObject) value).Key);
        }

        bool IList.Contains(object value)
        {
            return this.ContainsValue((T) value);
        }

        int IList.IndexOf(object value)
        {
            T item = (T) value;
            // Matches by key, so a different object with the same key reports that index.
            return this.mInnerKeyList.IndexOf(item.Key);
        }

        int IList.Add(object value)
        {
            // The returned index is Count - 1 because adding appends at the end.
            this.Add((T) value);
            return this.Count - 1;
        }
        #endregion
    }
}
