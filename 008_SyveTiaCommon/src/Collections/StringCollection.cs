/*
 * Defines a typed string list and a pair of interfaces for reading it. StringCollection passes
 * each call on to an inner List<string>; its nested enumerator wraps the list's enumerator so that
 * foreach over the interface yields strings rather than objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace SyveTia.Common.Collections
{
	/// <summary>
	/// A read-only view of strings.
	/// </summary>
	public interface IStringCollection : ICollection
	{
		void CopyTo(string[] array, int arrayIndex);

		new IStringEnumerator GetEnumerator();
	}

	/// <summary>
	/// Enumerates strings.
	/// </summary>
	public interface IStringEnumerator : IEnumerator
	{
		new string Current { get; }
	}

	/// <summary>
	/// A list of strings kept in the order added, unless sorted.
	/// </summary>
	[Serializable]
	public class StringCollection : IStringCollection
	{
		private List<string> mList = new List<string>();

		public string this[int index]
		{
			get { return mList[index]; }
			set { mList[index] = value; }
		}

		public int Count
		{
			get { return mList.Count; }
		}

		public bool IsSynchronized
		{
			get { return false; }
		}

		public object SyncRoot
		{
			// Reports itself unsynchronized and offers the inner list as the lock object for
			// callers that need one.
			get { return mList; }
		}

		public void Add(string value)
		{
			mList.Add(value);
		}

		public void AddRange(string[] values)
		{
			mList.AddRange(values);
		}

		public bool Contains(string value)
		{
			// Uses the default string equality, which is ordinal and case-sensitive; Remove drops
			// only the first match and does nothing when the value is absent.
			return mList.Contains(value);
		}

		public void Remove(string value)
		{
			mList.Remove(value);
		}

		public void Clear()
		{
			mList.Clear();
		}

		/// <summary>
		/// Sorts ordinally, so the order does not depend on the culture.
		/// </summary>
		public void Sort()
		{
			// Ordinal order compares code points, so "B" sorts before "a".
			mList.Sort(StringComparer.Ordinal);
		}

		public void CopyTo(string[] array, int arrayIndex)
		{
			mList.CopyTo(array, arrayIndex);
		}

		void ICollection.CopyTo(Array array, int index)
		{
			((ICollection)mList).CopyTo(array, index);
		}

		public IStringEnumerator GetEnumerator()
		{
			// Each call wraps a new list enumerator; changing the list during enumeration makes
			// the next MoveNext throw InvalidOperationException.
			return new Enumerator(mList.GetEnumerator());
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		private sealed class Enumerator : IStringEnumerator
		{
			private IEnumerator<string> mInner;

			public Enumerator(IEnumerator<string> inner)
			{
				mInner = inner;
			}

			public string Current
			{
				get { return mInner.Current; }
			}

			object IEnumerator.Current
			{
				get { return mInner.Current; }
			}

			public bool MoveNext()
			{
				return mInner.MoveNext();
			}

			public void Reset()
			{
				mInner.Reset();
			}
		}
	}
}
