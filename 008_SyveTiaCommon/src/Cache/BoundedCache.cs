/*
 * A dictionary capped at a fixed number of entries that evicts in first-in, first-out order, plus
 * a comparer that matches string-array keys by content and thin typed subclasses. A queue records
 * each key once, in the order it was first added, and Add dequeues from its front until there is
 * room. Replacing an existing key changes only its value, not its place in the queue.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace SyveTia.Common.Cache
{
	/// <summary>
	/// A dictionary that holds at most capacity entries; adding to a full cache drops the entry
	/// added first.
	/// </summary>
	public class BoundedCache<TKey, TValue>
	{
		private readonly int mCapacity;
		private readonly Dictionary<TKey, TValue> mEntries;
		/// <summary>
		/// Holds each key in the dictionary exactly once; keys leave the dictionary only through
		/// this queue, so the two stay in step.
		/// </summary>
		private readonly Queue<TKey> mOrder;

		public BoundedCache(int capacity)
			: this(capacity, EqualityComparer<TKey>.Default)
		{
		}

		public BoundedCache(int capacity, IEqualityComparer<TKey> comparer)
		{
			mCapacity = capacity;
			mEntries = new Dictionary<TKey, TValue>(comparer);
			mOrder = new Queue<TKey>();
		}

		public int Count
		{
			get { return mEntries.Count; }
		}

		public bool ContainsKey(TKey key)
		{
			return mEntries.ContainsKey(key);
		}

		public TValue this[TKey key]
		{
			// A missing key throws KeyNotFoundException from the dictionary, so check ContainsKey
			// first.
			get { return mEntries[key]; }
		}

		/// <summary>
		/// Adds or replaces the entry for key.
		/// </summary>
		public void Add(TKey key, TValue value)
		{
			// A replaced entry keeps its original queue slot, so it is still evicted when its
			// first-added turn comes.
			if (mEntries.ContainsKey(key))
			{
				mEntries[key] = value;
				return;
			}

			// With capacity 2, adding a, b, c removes a and leaves b and c. With capacity 0 or
			// below, the first add finds the queue empty and stores anyway, and each later add
			// evicts the one before, so the cache holds one entry.
			while (mEntries.Count >= mCapacity && mOrder.Count > 0)
			{
				mEntries.Remove(mOrder.Dequeue());
			}

			mEntries.Add(key, value);
			mOrder.Enqueue(key);
		}
	}

	/// <summary>
	/// Compares string arrays by their contents, so a new array with the same strings finds the
	/// cached entry.
	/// </summary>
	internal class StringArrayComparer : IEqualityComparer<string[]>
	{
		public static readonly StringArrayComparer Instance = new StringArrayComparer();

		public bool Equals(string[] x, string[] y)
		{
			// Covers two nulls and the same array passed twice.
			if (ReferenceEquals(x, y))
				return true;
			if (x == null || y == null || x.Length != y.Length)
				return false;
			for (int i = 0; i < x.Length; ++i)
			{
				if (!string.Equals(x[i], y[i], StringComparison.Ordinal))
					return false;
			}
			return true;
		}

		public int GetHashCode(string[] obj)
		{
			int hash = 17;
			foreach (string item in obj)
			{
				// Each step multiplies by 31 and adds the item's hash, with 0 for a null item; the
				// string hash agrees with the ordinal Equals above, so equal arrays hash alike.
				// The same strings in a different order give a different hash.
				hash = hash * 31 + (item == null ? 0 : item.GetHashCode());
			}
			return hash;
		}
	}

	public class StringToStringCache : BoundedCache<string, string>
	{
		public StringToStringCache(int capacity) : base(capacity) { }
	}

	public class StringToRegexCache : BoundedCache<string, Regex>
	{
		public StringToRegexCache(int capacity) : base(capacity) { }
	}

	public class IntToStringCache : BoundedCache<int, string>
	{
		public IntToStringCache(int capacity) : base(capacity) { }
	}

	public class StringArrayToStringCache : BoundedCache<string[], string>
	{
		/// <summary>
		/// Without this comparer the string[] keys would compare by reference, and a new array
		/// holding the same strings would miss.
		/// </summary>
		public StringArrayToStringCache(int capacity) : base(capacity, StringArrayComparer.Instance) { }
	}

	public class StringArrayToRegexCache : BoundedCache<string[], Regex>
	{
		public StringArrayToRegexCache(int capacity) : base(capacity, StringArrayComparer.Instance) { }
	}
}
