/*
 * Holds ListStyle objects in one List in the order they are added or inserted, and finds them
 * either by position or by Tag. A Tag lookup scans from the start, so each one costs time in
 * proportion to Count and returns the first item when several share a tag. Enumerators read the
 * live list by index instead of working on a copy.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace SyveTia.Tools.FrameMaker
{
	/// <summary>
	/// A list of <see cref="ListStyle"/> objects that can also be looked up by their Tag.
	/// </summary>
	public class ListStyleCollection : IListStyleList, IListStyleCollection, IEnumerable
	{
		private List<ListStyle> mItems = new List<ListStyle>();

		public int Count { get { return mItems.Count; } }

		public bool IsFixedSize { get { return false; } }

		public bool IsReadOnly { get { return false; } }

		public bool IsSynchronized { get { return false; } }

		public object SyncRoot { get { return this; } }

		public ListStyle this[int index]
		{
			get { return mItems[index]; }
			set { mItems[index] = value; }
		}

		/// <summary>
		/// Gets the item with the given Tag (ordinal comparison), or null.
		/// </summary>
		public ListStyle this[string key]
		{
			get { return GetByKey(key); }
		}

		public int Add(ListStyle value)
		{
			mItems.Add(value);
			// The returned value is the new item's index, and it stays valid only until something
			// is inserted or removed ahead of it.
			return mItems.Count - 1;
		}

		public void Clear()
		{
			mItems.Clear();
		}

		public bool Contains(ListStyle value)
		{
			return mItems.Contains(value);
		}

		public bool ContainsKey(string key)
		{
			return IndexOfKey(key) >= 0;
		}

		public ListStyle GetByKey(string key)
		{
			int index = IndexOfKey(key);
			return (index >= 0) ? mItems[index] : null;
		}

		public int IndexOf(ListStyle value)
		{
			return mItems.IndexOf(value);
		}

		public int IndexOfKey(string key)
		{
			// String == makes the match ordinal and case-sensitive. A null key finds only an item
			// whose Tag is null, and among duplicate tags the lowest index wins.
			return mItems.FindIndex(delegate(ListStyle item) { return item.Tag == key; });
		}

		public void Insert(int index, ListStyle value)
		{
			mItems.Insert(index, value);
		}

		public void Remove(ListStyle value)
		{
			mItems.Remove(value);
		}

		public void RemoveAt(int index)
		{
			mItems.RemoveAt(index);
		}

		public void CopyTo(ListStyle[] array, int arrayIndex)
		{
			mItems.CopyTo(array, arrayIndex);
		}

		public void TrimToSize()
		{
			mItems.TrimExcess();
		}

		public IListStyleEnumerator GetEnumerator()
		{
			return new Enumerator(mItems);
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return new Enumerator(mItems);
		}

		private sealed class Enumerator : IListStyleEnumerator, IEnumerator
		{
			private List<ListStyle> mList;
			private int mIndex = -1;

			public Enumerator(List<ListStyle> list)
			{
				mList = list;
			}

			/// <summary>
			/// Before the first MoveNext (index -1), or after MoveNext has returned false (index at
			/// or past Count), the List indexer throws ArgumentOutOfRangeException.
			/// </summary>
			public ListStyle Current { get { return mList[mIndex]; } }

			object IEnumerator.Current { get { return Current; } }

			public bool MoveNext()
			{
				return ++mIndex < mList.Count;
			}

			public void Reset()
			{
				mIndex = -1;
			}
		}
	}
}
