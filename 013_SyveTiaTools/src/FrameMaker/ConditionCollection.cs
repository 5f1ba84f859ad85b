/*
 * Keeps Condition objects in insertion order in one List and lets callers reach them by position
 * or by Name. Every Name lookup (the string indexer, GetByKey and ContainsKey) goes through
 * IndexOfKey, a linear scan that stops at the first item whose Name equals the key. Duplicate
 * names can therefore be stored, but only the first is ever found. Both GetEnumerator methods
 * return an Enumerator that reads this same backing list.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace SyveTia.Tools.FrameMaker
{
	/// <summary>
	/// A list of <see cref="Condition"/> objects that can also be looked up by their Name.
	/// </summary>
	public class ConditionCollection : IConditionList, IConditionCollection, IEnumerable
	{
		private List<Condition> mItems = new List<Condition>();

		public int Count { get { return mItems.Count; } }

		public bool IsFixedSize { get { return false; } }

		public bool IsReadOnly { get { return false; } }

		public bool IsSynchronized { get { return false; } }

		public object SyncRoot { get { return this; } }

		public Condition this[int index]
		{
			get { return mItems[index]; }
			set { mItems[index] = value; }
		}

		/// <summary>
		/// Gets the item with the given Name (ordinal comparison), or null.
		/// </summary>
		public Condition this[string key]
		{
			get { return GetByKey(key); }
		}

		public int Add(Condition value)
		{
			mItems.Add(value);
			// Returns the new item's position; with two items already stored, Add puts the third
			// at index 2 and returns 2.
			return mItems.Count - 1;
		}

		public void Clear()
		{
			mItems.Clear();
		}

		public bool Contains(Condition value)
		{
			return mItems.Contains(value);
		}

		public bool ContainsKey(string key)
		{
			return IndexOfKey(key) >= 0;
		}

		public Condition GetByKey(string key)
		{
			int index = IndexOfKey(key);
			return (index >= 0) ? mItems[index] : null;
		}

		public int IndexOf(Condition value)
		{
			return mItems.IndexOf(value);
		}

		public int IndexOfKey(string key)
		{
			// Uses ordinal string ==, returns -1 when nothing matches, and a null key matches an
			// item whose Name is null.
			return mItems.FindIndex(delegate(Condition item) { return item.Name == key; });
		}

		public void Insert(int index, Condition value)
		{
			mItems.Insert(index, value);
		}

		public void Remove(Condition value)
		{
			mItems.Remove(value);
		}

		public void RemoveAt(int index)
		{
			mItems.RemoveAt(index);
		}

		public void CopyTo(Condition[] array, int arrayIndex)
		{
			mItems.CopyTo(array, arrayIndex);
		}

		public void TrimToSize()
		{
			mItems.TrimExcess();
		}

		public IConditionEnumerator GetEnumerator()
		{
			return new Enumerator(mItems);
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return new Enumerator(mItems);
		}

		private sealed class Enumerator : IConditionEnumerator, IEnumerator
		{
			private List<Condition> mList;
			/// <summary>
			/// Starts before the first item, so reading Current before any MoveNext indexes -1 and
			/// throws from the list indexer.
			/// </summary>
			private int mIndex = -1;

			public Enumerator(List<Condition> list)
			{
				mList = list;
			}

			public Condition Current { get { return mList[mIndex]; } }

			object IEnumerator.Current { get { return Current; } }

			public bool MoveNext()
			{
				// Increments, then compares: over 2 items the calls return true, true, false,
				// leaving mIndex at 2.
				return ++mIndex < mList.Count;
			}

			public void Reset()
			{
				mIndex = -1;
			}
		}
	}
}
