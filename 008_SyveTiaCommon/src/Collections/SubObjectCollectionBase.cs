using System;
using System.Collections;
using System.Collections.Generic;

namespace SyveTia.Common.Collections
{
	/// <summary>
	/// Base class for collections of sub objects. Every item in the collection is hooked, so the
	/// property changes it reports are passed on unchanged as changes of the collection.
	/// </summary>
	public abstract class SubObjectCollectionBase<T> : SubObjectBase, ICollection<T>, ICollection
		where T : ISubObject
	{
		/// <summary>
		/// Created on first use and then reused for every hooked object.
		/// </summary>
		private SubObjectPropertyChangedEventHandler mItemPropertyChangedEventHandler;

		#region Abstract Members

		public abstract int Count { get; }
		public abstract bool IsFixedSize { get; }
		public abstract bool IsReadOnly { get; }
		public abstract bool IsSynchronized { get; }
		public abstract object SyncRoot { get; }

		protected abstract void InternalAdd(T value);
		protected abstract bool InternalRemove(T value);
		protected abstract void InternalClear();
		protected abstract void InternalCopyTo(T[] array, int index);
		protected abstract void InternalCopyTo(Array array, int index);

		public abstract bool ContainsValue(T value);
		public abstract IEnumerator<T> GetEnumerator();

		#endregion

		protected SubObjectPropertyChangedEventHandler ItemPropertyChangedEventHandler
		{
			get
			{
				if (mItemPropertyChangedEventHandler == null)
					mItemPropertyChangedEventHandler = new SubObjectPropertyChangedEventHandler(this.Item_SubObjectPropertyChanged);

				return mItemPropertyChangedEventHandler;
			}
		}

		public virtual void Add(T item)
		{
			InternalAdd(item);
		}

		public virtual bool Remove(T item)
		{
			return InternalRemove(item);
		}

		public void Clear()
		{
			InternalClear();
		}

		public bool Contains(T item)
		{
			return ContainsValue(item);
		}

		public void CopyTo(T[] array, int arrayIndex)
		{
			InternalCopyTo(array, arrayIndex);
		}

		public void CopyTo(Array array, int index)
		{
			InternalCopyTo(array, index);
		}

		/// <summary>
		/// Starts passing on the item's property changes.
		/// </summary>
		protected virtual void HookObject(T value)
		{
			value.SubObjectPropertyChanged += this.ItemPropertyChangedEventHandler;
		}

		/// <summary>
		/// Stops passing on the item's property changes.
		/// </summary>
		protected virtual void UnHookObject(T value)
		{
			value.SubObjectPropertyChanged -= this.ItemPropertyChangedEventHandler;
		}

		private void Item_SubObjectPropertyChanged(PropertyChangeInfo changeInfo)
		{
			NotifyPropertyChanged(changeInfo);
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
