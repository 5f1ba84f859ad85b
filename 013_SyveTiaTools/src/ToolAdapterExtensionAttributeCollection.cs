/*
 * Stores the attributes in one List and exposes it in two ways: through the typed
 * IToolAdapterExtensionAttributeList members, and through explicit non-generic IList members that
 * convert object arguments and forward to the typed ones. Enumerators walk the collection through
 * its own indexer and Count. Because of that, they see additions and removals made while
 * enumerating.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace SyveTia.Tools
{
	// ------------------------------------------------------------------------
	/// <summary>
	/// Typed list of the ToolAdapterExtension attributes of one adapter, in the order they were
	/// added.
	/// </summary>
	public class ToolAdapterExtensionAttributeCollection : IToolAdapterExtensionAttributeList, IList
	{
		private List<ToolAdapterExtensionAttribute> mItems = new List<ToolAdapterExtensionAttribute>();

		public ToolAdapterExtensionAttributeCollection()
		{
		}

		/// <summary>
		/// List.AddRange throws ArgumentNullException for a null array. Null elements inside the
		/// array are added as they are.
		/// </summary>
		public void AddRange(ToolAdapterExtensionAttribute[] array)
		{
			mItems.AddRange(array);
		}

		#region IToolAdapterExtensionAttributeList Members

		public int Count
		{
			get { return mItems.Count; }
		}

		public bool IsSynchronized
		{
			get { return false; }
		}

		public object SyncRoot
		{
			// Hands out the inner List's SyncRoot, so code that locks on it locks the same object
			// as any other user of that list. IsSynchronized stays false because no member here
			// takes that lock.
			get { return ((ICollection)mItems).SyncRoot; }
		}

		public bool IsFixedSize
		{
			get { return false; }
		}

		public bool IsReadOnly
		{
			get { return false; }
		}

		public ToolAdapterExtensionAttribute this[int index]
		{
			get { return mItems[index]; }
			set { mItems[index] = value; }
		}

		public int Add(ToolAdapterExtensionAttribute value)
		{
			mItems.Add(value);
			return mItems.Count - 1;
		}

		public void Clear()
		{
			mItems.Clear();
		}

		public bool Contains(ToolAdapterExtensionAttribute value)
		{
			return mItems.Contains(value);
		}

		public int IndexOf(ToolAdapterExtensionAttribute value)
		{
			return mItems.IndexOf(value);
		}

		public void Insert(int index, ToolAdapterExtensionAttribute value)
		{
			mItems.Insert(index, value);
		}

		public void Remove(ToolAdapterExtensionAttribute value)
		{
			mItems.Remove(value);
		}

		public void RemoveAt(int index)
		{
			mItems.RemoveAt(index);
		}

		public void CopyTo(ToolAdapterExtensionAttribute[] array, int arrayIndex)
		{
			mItems.CopyTo(array, arrayIndex);
		}

		public IToolAdapterExtensionAttributeEnumerator GetEnumerator()
		{
			return new Enumerator(this);
		}

		#endregion

		#region IList Members

		object IList.this[int index]
		{
			get { return mItems[index]; }
			// The cast throws InvalidCastException for an object of another type, while null
			// passes through and is stored as a null item.
			set { mItems[index] = (ToolAdapterExtensionAttribute)value; }
		}

		int IList.Add(object value)
		{
			return Add((ToolAdapterExtensionAttribute)value);
		}

		bool IList.Contains(object value)
		{
			// Uses as instead of a cast, so a value of another type becomes null rather than
			// throwing. The search then runs for a null item and is true only if the list holds
			// one; IndexOf and Remove below behave the same way.
			return Contains(value as ToolAdapterExtensionAttribute);
		}

		int IList.IndexOf(object value)
		{
			return IndexOf(value as ToolAdapterExtensionAttribute);
		}

		void IList.Insert(int index, object value)
		{
			Insert(index, (ToolAdapterExtensionAttribute)value);
		}

		void IList.Remove(object value)
		{
			Remove(value as ToolAdapterExtensionAttribute);
		}

		void ICollection.CopyTo(Array array, int index)
		{
			((ICollection)mItems).CopyTo(array, index);
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			// The cast always succeeds because the typed GetEnumerator returns an Enumerator,
			// which also implements IEnumerator.
			return (IEnumerator)GetEnumerator();
		}

		#endregion

		// --------------------------------------------------------------------
		private sealed class Enumerator : IToolAdapterExtensionAttributeEnumerator, IEnumerator
		{
			private ToolAdapterExtensionAttributeCollection mCollection;
			private int mIndex = -1;

			internal Enumerator(ToolAdapterExtensionAttributeCollection collection)
			{
				mCollection = collection;
			}

			public ToolAdapterExtensionAttribute Current
			{
				get { return mCollection[mIndex]; }
			}

			object IEnumerator.Current
			{
				get { return Current; }
			}

			public bool MoveNext()
			{
				return ++mIndex < mCollection.Count;
			}

			public void Reset()
			{
				mIndex = -1;
			}
		}
	}
}
