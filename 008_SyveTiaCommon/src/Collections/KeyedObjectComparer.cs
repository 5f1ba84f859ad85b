using System;
using System.Collections.Generic;

namespace SyveTia.Common.Collections
{
	/// <summary>
	/// KeyedObjectComparer is used to compare objects when sorting.
	/// </summary>
	public class KeyedObjectComparer<T> : IComparer<T> where T : IKeyedObject
	{
		private StringComparison mComparison;

		/// <summary>
		/// Creates a comparer that compares keys using the given string comparison.
		/// </summary>
		public KeyedObjectComparer(StringComparison comparison)
		{
			mComparison = comparison;
		}
		/// <summary>
		/// This is an explicit interface implementation, so it is only reachable through
		/// IComparer&lt;T&gt;. Null items throw; null keys sort first.
		/// </summary>
		int IComparer<T>.Compare(T x, T y)
		{
			return string.Compare(x.Key, y.Key, mComparison);
		}
	}
}
