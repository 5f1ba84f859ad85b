// Small replacement for the Infragistics control library over plain Windows Forms:
// the sub-object and keyed-collection bases of Infragistics.Shared.
using System;
using System.Collections;
using System.ComponentModel;

namespace Infragistics.Shared
{
	public delegate void SubObjectPropChangeEventHandler(PropChangeInfo propChange);

	/// <summary>Tells which property of which object changed (Source, PropId), and what caused it (Trigger).</summary>
	public class PropChangeInfo
	{
		public PropChangeInfo(object source, object propId, PropChangeInfo trigger)
		{
			Source = source;
			PropId = propId;
			Trigger = trigger;
		}

		public object Source { get; }
		public object PropId { get; }
		public PropChangeInfo Trigger { get; }
	}

	/// <summary>Base of the objects that belong to a control (nodes, panes, tools ...).</summary>
	public class SubObjectBase : Component
	{
		private bool m_Disposed;

		public event SubObjectPropChangeEventHandler SubObjectPropChanged;

		public virtual object Tag { get; set; }

		public bool Disposed => m_Disposed;

		/// <summary>Raises SubObjectPropChanged for a property of this object.</summary>
		protected virtual void NotifyPropChange(object propId, PropChangeInfo trigger = null)
		{
			SubObjectPropChanged?.Invoke(new PropChangeInfo(this, propId, trigger));
		}

		protected virtual void OnDispose()
		{
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && !m_Disposed)
			{
				m_Disposed = true;
				OnDispose();
			}
			base.Dispose(disposing);
		}
	}

	/// <summary>A sub-object that is found in its collection by a key.</summary>
	public class KeyedSubObjectBase : SubObjectBase
	{
		private string m_Key = string.Empty;

		public KeyedSubObjectBase()
		{
		}

		public KeyedSubObjectBase(string key)
		{
			m_Key = key ?? string.Empty;
		}

		public virtual string Key
		{
			get { return m_Key; }
			set { m_Key = value ?? string.Empty; }
		}

		/// <summary>Called after this object was added to the collection that owns it.</summary>
		protected virtual void OnAddedToCollection(KeyedSubObjectsCollectionBase primaryCollection)
		{
		}

		internal void NotifyAddedToCollection(KeyedSubObjectsCollectionBase collection)
		{
			OnAddedToCollection(collection);
		}

		public override string ToString() => Key;
	}

	/// <summary>Ordered collection of sub-objects.</summary>
	public abstract class SubObjectsCollectionBase : ICollection
	{
		protected readonly ArrayList InnerList = new ArrayList();

		public virtual int Count => InnerList.Count;

		/// <summary>The items as an array, in order.</summary>
		public object[] All => InnerList.ToArray();

		public virtual IEnumerator GetEnumerator() => ((ArrayList)InnerList.Clone()).GetEnumerator();

		protected object GetItem(int index) => InnerList[index];

		protected virtual int InternalAdd(object item)
		{
			return InnerList.Add(item);
		}

		protected virtual void InternalInsert(int index, object item)
		{
			InnerList.Insert(index, item);
		}

		protected virtual void InternalRemove(object item)
		{
			InnerList.Remove(item);
		}

		protected virtual void InternalClear()
		{
			InnerList.Clear();
		}

		void ICollection.CopyTo(Array a, int i) { InnerList.CopyTo(a, i); }
		object ICollection.SyncRoot => InnerList.SyncRoot;
		bool ICollection.IsSynchronized => false;
	}

	/// <summary>Sub-object collection whose items can also be found by key (keys compared without case).</summary>
	public abstract class KeyedSubObjectsCollectionBase : SubObjectsCollectionBase
	{
		/// <summary>The key of an item; KeyedSubObjectBase items give their Key.</summary>
		protected virtual string GetKeyOf(object item) => (item as KeyedSubObjectBase)?.Key;

		/// <summary>When false, adding an item whose key is already present throws.</summary>
		protected virtual bool AllowDuplicateKeys => false;

		public bool Exists(string key) => IndexOf(key) >= 0;

		public int IndexOf(object keyOrObject)
		{
			if (keyOrObject is string key)
			{
				if (key.Length == 0)
					return -1;
				for (int i = 0; i < InnerList.Count; i++)
				{
					if (string.Equals(GetKeyOf(InnerList[i]), key, StringComparison.OrdinalIgnoreCase))
						return i;
				}
				return -1;
			}
			return InnerList.IndexOf(keyOrObject);
		}

		/// <summary>The item with this key; throws when there is none.</summary>
		protected object GetItem(string key)
		{
			int index = IndexOf(key);
			if (index < 0)
				throw new ArgumentException("Key not found: " + key, nameof(key));
			return InnerList[index];
		}

		protected void CheckKey(object item)
		{
			string key = GetKeyOf(item);
			if (!AllowDuplicateKeys && !string.IsNullOrEmpty(key) && Exists(key))
				throw new ArgumentException("Key already exists: " + key, "key");
		}

		protected override int InternalAdd(object item)
		{
			CheckKey(item);
			int index = base.InternalAdd(item);
			(item as KeyedSubObjectBase)?.NotifyAddedToCollection(this);
			return index;
		}

		protected override void InternalInsert(int index, object item)
		{
			CheckKey(item);
			base.InternalInsert(index, item);
			(item as KeyedSubObjectBase)?.NotifyAddedToCollection(this);
		}
	}
}
