using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace SyveTia.Publish.Core
{
	/// <summary>
	/// Collection of AtAGlanceItem objects.
	/// </summary>
	public class AtAGlance : IBindingList, System.Collections.IList
	{
		/// <summary>
		/// Null until first read of AtAGlanceItemCollection, which creates an empty list, so an
		/// empty AtAGlance never throws on Count or enumeration.
		/// </summary>
		List<AtAGlanceItem> mAtAGlanceItemCollection;
		/// <summary>
		/// Static, so every AtAGlance instance hands out the same SyncRoot object; locking on it
		/// serializes access across all instances, not just one.
		/// </summary>
		static object smSyncRoot = new object();

		//
		// Public properties and methods


		/// <summary>
		/// Public constructor.
		/// </summary>
		public AtAGlance() { }

		/// <summary>
		/// Link collection.
		/// </summary>
		public List<AtAGlanceItem> AtAGlanceItemCollection
		{
			// Lazily creates the backing list, so assigning null through the setter only resets it
			// to a new empty list on the next read.
			get
			{
				if (mAtAGlanceItemCollection == null)
				{
					mAtAGlanceItemCollection = new List<AtAGlanceItem>();
				}
				return mAtAGlanceItemCollection;
			}
			set
			{
			    // Replacing the list raises no ListChanged event, so bound controls are not told
			    // the contents changed.
			    mAtAGlanceItemCollection = value;
			}
		}

		/// <summary>
		/// Link indexer.
		/// </summary>
		public AtAGlanceItem this[int index]
		{
			get { return AtAGlanceItemCollection[index]; }
		}

		/// <summary>
		/// Private method to add a new link.
		/// </summary>
		/// <param name="atAGlanceItem">AtAGlanceItem to add.</param>
		/// <returns>
		/// Integer representing the index of new link.
		/// </returns>
		private int Add(AtAGlanceItem atAGlanceItem)
		{
			// Appending at Count routes through Insert so an ItemAdded event is raised with the
			// new index.
			int index = AtAGlanceItemCollection.Count;
			Insert(index, atAGlanceItem);
			return index;
		}

		/// <summary>
		/// Private method to notify list change event has occurred.
		/// </summary>
		/// <param name="changedEvent">EventArgs property to indicate change reason.</param>
		private void OnListChanged(ListChangedEventArgs changedEvent)
		{
			// Copies nothing before the null check; with no subscribers the change is silently not
			// reported.
			if (ListChanged != null)
				ListChanged(this, changedEvent);
		}

		/// <summary>
		/// Load the At a Glance.
		/// </summary>
		public void Load(List<KeyValuePair<Uri, string>> atAGlanceLinks)
		{
			// Each pair becomes one item with Value as display text and the Uri's string form as
			// link; a null Key throws on ToString, and Load appends rather than replacing existing
			// items.
			foreach (var pair in atAGlanceLinks)
			{
				Add(new AtAGlanceItem(pair.Value, pair.Key.ToString()));
			}			
		}

		/// <summary>
		/// Not supported.
		/// </summary>
		public void AddIndex(PropertyDescriptor property)
		{
			// Throws NotSupportedException.
			throw new NotSupportedException();
		}

		/// <summary>
		/// Add a new item in AtAGlance, must use Add(AtAGlanceItem atAGlanceLinkItem) instead.
		/// </summary>
		public object AddNew()
		{
			// Always throws, consistent with AllowNew returning false; items come in through Load,
			// Insert or IList.Add.
			throw new NotSupportedException();
		}

		/// <summary>
		/// Users cannot edit.
		/// </summary>
		public bool AllowEdit
		{
			// Returns false.
			get { return false; }
		}

		/// <summary>
		/// Users cannot add anything in the middle, must use add.
		/// </summary>
		public bool AllowNew
		{
			get { return false; }
		}

		/// <summary>
		/// Users cannot remove anything. 
		/// </summary>
		public bool AllowRemove
		{
			get { return false; }
		}

		/// <summary>
		/// Not supported.
		/// </summary>
		public void ApplySort(PropertyDescriptor property,
			ListSortDirection direction)
		{
			// Throws NotSupportedException.
			throw new NotSupportedException();
		}

		/// <summary>
		/// Not supported.
		/// </summary>
		public int Find(PropertyDescriptor property, object key)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Not supported.
		/// </summary>
		public bool IsSorted
		{
			// Throws rather than returning false, so callers must check SupportsSorting before
			// reading this.
			get { throw new NotSupportedException(); }
		}

		/// <summary>
		/// Raises when an item is added or removed.
		/// </summary>
		public event ListChangedEventHandler ListChanged;

		/// <summary>
		/// Not supported.
		/// </summary>
		public void RemoveIndex(PropertyDescriptor property)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Not supported.
		/// </summary>
		public void RemoveSort()
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Not supported.
		/// </summary>
		public ListSortDirection SortDirection
		{
			get { throw new NotSupportedException(); }
		}

		/// <summary>
		/// Not supported.
		/// </summary>
		public PropertyDescriptor SortProperty
		{
			get { throw new NotSupportedException(); }
		}

		/// <summary>
		/// Not supported because we dont want robust events.
		/// </summary>
		public bool SupportsChangeNotification
		{
			// Returns false even though ListChanged is raised on insert and remove, so binding
			// code relying on this flag will not subscribe.
			get { return false; }
		}

		/// <summary>
		/// Not supported because we dont want no search functionality.
		/// </summary>
		public bool SupportsSearching
		{
			get { return false; }
		}

		/// <summary>
		/// Not supported.
		/// </summary>
		public bool SupportsSorting
		{
			get { return false; }
		}

		//
		// System.Collection.IList interface members

		int System.Collections.IList.Add(object value)
		{
			// A value that is not an AtAGlanceItem becomes null through the as-cast and is added
			// as a null entry.
			return Add(value as AtAGlanceItem);
		}

		/// <summary>
		/// Clearing through IList is refused; use RemoveAt or Remove per item.
		/// </summary>
		void System.Collections.IList.Clear()
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Determines whether item is in AtAGlanceItemCollection.
		/// </summary>
		public bool Contains(object value)
		{
			// Direct cast, so passing a non-AtAGlanceItem throws InvalidCastException instead of
			// returning false.
			return AtAGlanceItemCollection.Contains((AtAGlanceItem)value);
		}

		/// <summary>
		/// Determine index of an item.
		/// </summary>
		public int IndexOf(object value)
		{
			return AtAGlanceItemCollection.IndexOf((AtAGlanceItem)value);
		}

		/// <summary>
		/// Inserts a item at a specific index in the collection.
		/// </summary>
		public void Insert(int index, object value)
		{
			// Insertion happens before the event so handlers see the new item at the reported
			// index.
			AtAGlanceItemCollection.Insert(index, (AtAGlanceItem)value);
			// The index can be from 0 to Count; outside that range List.Insert throws before any
			// event.
			OnListChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));
		}

		/// <summary>
		/// AtAGlanceItemCollection cannot be of specific size.
		/// </summary>
		public bool IsFixedSize
		{
			get { return false; }
		}

		/// <summary>
		/// Read only flag for AtAGlanceItemCollection
		/// </summary>
		public bool IsReadOnly
		{
			get { return false; }
		}

		/// <summary>
		/// Remove item from collection.
		/// </summary>
		public void Remove(object value)
		{
			// If the item is absent IndexOf returns -1 and RemoveAt throws
			// ArgumentOutOfRangeException.
			int index = AtAGlanceItemCollection.IndexOf((AtAGlanceItem)value);
			AtAGlanceItemCollection.RemoveAt(index);
			// The event reports the index the item had before removal.
			OnListChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
		}

		/// <summary>
		/// Removes an item at specific index in AtAGlanceItemCollection
		/// </summary>
		public void RemoveAt(int index)
		{
			AtAGlanceItemCollection.RemoveAt(index);
			OnListChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
		}

		/// <summary>
		/// Get an AtAGlanceItem case to an AtAGlanceItem.
		/// </summary>
		object System.Collections.IList.this[int index]
		{
			get { return AtAGlanceItemCollection[index]; }
			// Replacing through this setter raises no ListChanged event.
			set { AtAGlanceItemCollection[index] = (AtAGlanceItem)value; }
		}

		//
		// ICollection.IList interface members

		/// <summary>
		/// Copy AtAGlance to array.
		/// </summary>
		public void CopyTo(Array array, int index)
		{
			// The array must be an AtAGlanceItem[]; any other element type throws
			// InvalidCastException.
			AtAGlanceItemCollection.CopyTo((AtAGlanceItem[])array, index);
		}

		/// <summary>
		/// Get Count of AtAGlanceItemCollection.
		/// </summary>
		public int Count { get { return AtAGlanceItemCollection.Count; } }

		/// <summary>
		/// Flag to check if AtAGlance is synchronized.
		/// </summary>
		public bool IsSynchronized { get { return true; } }

		/// <summary>
		/// Object to sync the collection.
		/// </summary>
		public object SyncRoot { get { return smSyncRoot; } }

		/// <summary>
		/// Get enumerator for AtAGlance collection.
		/// </summary>
		public System.Collections.IEnumerator GetEnumerator()
		{
			// Enumerates the live list, so changing the collection during enumeration throws
			// InvalidOperationException.
			return AtAGlanceItemCollection.GetEnumerator();
		}
	}
}
