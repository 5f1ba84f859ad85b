/*
 * Keeps StyleInfo objects in a single List in add or insert order and finds them by position or by
 * Name. A Name lookup is a linear scan that stops at the first match, so with duplicate names only
 * the lowest index can be reached through the string indexer, GetByKey and IndexOfKey. Enumerators
 * index into the live list rather than into a copy.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace SyveTia.Tools.FrameMaker
{
	/// <summary>
	/// A list of <see cref="StyleInfo"/> objects that can also be looked up by their Name.
	/// </summary>
	public class StyleInfoCollection : IStyleInfoList, IStyleInfoCollection, IEnumerable
	{
		private List<StyleInfo> mItems = new List<StyleInfo>();

		public int Count { get { return mItems.Count; } }

		public bool IsFixedSize { get { return false; } }

		public bool IsReadOnly { get { return false; } }

		public bool IsSynchronized { get { return false; } }

		public object SyncRoot { get { return this; } }

		public StyleInfo this[int index]
		{
			get { return mItems[index]; }
			set { mItems[index] = value; }
		}

		/// <summary>
		/// Gets the item with the given Name (ordinal comparison), or null.
		/// </summary>
		public StyleInfo this[string key]
		{
			get { return GetByKey(key); }
		}

		public int Add(StyleInfo value)
		{
			mItems.Add(value);
			// The returned position is the new item's index until something is inserted or removed
			// ahead of it.
			return mItems.Count - 1;
		}

		public void Clear()
		{
			mItems.Clear();
		}

		public bool Contains(StyleInfo value)
		{
			return mItems.Contains(value);
		}

		public bool ContainsKey(string key)
		{
			return IndexOfKey(key) >= 0;
		}

		public StyleInfo GetByKey(string key)
		{
			int index = IndexOfKey(key);
			return (index >= 0) ? mItems[index] : null;
		}

		public int IndexOf(StyleInfo value)
		{
			return mItems.IndexOf(value);
		}

		public int IndexOfKey(string key)
		{
			// String == makes the match ordinal and case-sensitive, so "Body" and "body" are
			// different keys. A null key finds only an item whose Name is null.
			return mItems.FindIndex(delegate(StyleInfo item) { return item.Name == key; });
		}

		public void Insert(int index, StyleInfo value)
		{
			mItems.Insert(index, value);
		}

		public void Remove(StyleInfo value)
		{
			mItems.Remove(value);
		}

		public void RemoveAt(int index)
		{
			mItems.RemoveAt(index);
		}

		public void CopyTo(StyleInfo[] array, int arrayIndex)
		{
			mItems.CopyTo(array, arrayIndex);
		}

		public void TrimToSize()
		{
			mItems.TrimExcess();
		}

		public IStyleInfoEnumerator GetEnumerator()
		{
			return new Enumerator(mItems);
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return new Enumerator(mItems);
		}

		private sealed class Enumerator : IStyleInfoEnumerator, IEnumerator
		{
			private List<StyleInfo> mList;
			private int mIndex = -1;

			public Enumerator(List<StyleInfo> list)
			{
				mList = list;
			}

			public StyleInfo Current { get { return mList[mIndex]; } }

			object IEnumerator.Current { get { return Current; } }

			public bool MoveNext()
			{
				// The index starts at -1, so the first call moves it to 0. Once it reaches Count,
				// later calls keep returning false while the index keeps growing, and Reset puts
				// it back to -1.
				return ++mIndex < mList.Count;
			}

			public void Reset()
			{
				mIndex = -1;
			}
		}
	}
}
