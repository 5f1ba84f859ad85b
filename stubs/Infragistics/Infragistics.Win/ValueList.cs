// Small replacement for the Infragistics control library over plain Windows Forms:
// value lists (pairs of a stored value and the text shown for it) used by combo editors and grid cells.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Infragistics.Win
{
	public class ValueListItem
	{
		private AppearanceBase m_Appearance = new Appearance();

		public ValueListItem()
		{
		}

		public ValueListItem(object dataValue) : this(dataValue, null)
		{
		}

		public ValueListItem(object dataValue, string displayText)
		{
			DataValue = dataValue;
			DisplayText = displayText;
		}

		public object DataValue { get; set; }

		private string m_DisplayText;

		/// <summary>The text shown; the data value's text when none was given.</summary>
		public string DisplayText
		{
			get { return m_DisplayText ?? DataValue?.ToString() ?? string.Empty; }
			set { m_DisplayText = value; }
		}

		public object Tag { get; set; }

		public AppearanceBase Appearance { get { return m_Appearance; } set { m_Appearance = value ?? new Appearance(); } }

		public override string ToString() => DisplayText;
	}

	public class ValueListItemsCollection : IEnumerable
	{
		private readonly List<ValueListItem> m_Items = new List<ValueListItem>();

		/// <summary>Raised after any change of the items.</summary>
		public event EventHandler Changed;

		public int Count => m_Items.Count;

		public ValueListItem this[int index] => m_Items[index];

		public ValueListItem Add(ValueListItem item)
		{
			m_Items.Add(item);
			OnChanged();
			return item;
		}

		public ValueListItem Add(object dataValue) => Add(new ValueListItem(dataValue));

		public ValueListItem Add(object dataValue, string displayText) => Add(new ValueListItem(dataValue, displayText));

		public void AddRange(ValueListItem[] items)
		{
			m_Items.AddRange(items);
			OnChanged();
		}

		public void Insert(int index, ValueListItem item)
		{
			m_Items.Insert(index, item);
			OnChanged();
		}

		public void Remove(ValueListItem item)
		{
			if (m_Items.Remove(item))
				OnChanged();
		}

		public void RemoveAt(int index)
		{
			m_Items.RemoveAt(index);
			OnChanged();
		}

		public void Clear()
		{
			m_Items.Clear();
			OnChanged();
		}

		public int IndexOf(ValueListItem item) => m_Items.IndexOf(item);

		/// <summary>The index of the first item whose data value equals the value, or -1.</summary>
		public int IndexOfDataValue(object dataValue) => m_Items.FindIndex(i => Equals(i.DataValue, dataValue));

		internal void Sort(ValueListSortStyle style)
		{
			if (style == ValueListSortStyle.None)
				return;
			List<ValueListItem> sorted = new List<ValueListItem>(m_Items);
			sorted.Sort((a, b) => string.Compare(a.DisplayText, b.DisplayText, StringComparison.CurrentCultureIgnoreCase));
			if (style == ValueListSortStyle.Descending)
				sorted.Reverse();
			m_Items.Clear();
			m_Items.AddRange(sorted);
		}

		public IEnumerator GetEnumerator() => m_Items.ToArray().GetEnumerator();

		private void OnChanged() => Changed?.Invoke(this, EventArgs.Empty);
	}

	public class ValueList
	{
		private readonly ValueListItemsCollection m_Items = new ValueListItemsCollection();

		public ValueList()
		{
		}

		public ValueList(string key)
		{
			Key = key;
		}

		public string Key { get; set; }

		public ValueListItemsCollection ValueListItems => m_Items;

		public ValueListSortStyle SortStyle { get; set; }

		/// <summary>The items in display order (sorted by SortStyle).</summary>
		public ValueListItem[] SortedItems
		{
			get
			{
				ValueListItemsCollection copy = new ValueListItemsCollection();
				foreach (ValueListItem item in m_Items)
					copy.Add(item);
				copy.Sort(SortStyle);
				ValueListItem[] result = new ValueListItem[copy.Count];
				for (int i = 0; i < copy.Count; i++)
					result[i] = copy[i];
				return result;
			}
		}

		/// <summary>The item whose data value equals the value, or null.</summary>
		public ValueListItem FindByDataValue(object dataValue)
		{
			int index = m_Items.IndexOfDataValue(dataValue);
			return index >= 0 ? m_Items[index] : null;
		}

		/// <summary>The first item whose display text equals the text (without case), or null.</summary>
		public ValueListItem FindByDisplayText(string text)
		{
			foreach (ValueListItem item in m_Items)
			{
				if (string.Equals(item.DisplayText, text, StringComparison.CurrentCultureIgnoreCase))
					return item;
			}
			return null;
		}

		public override string ToString() => Key;
	}

	public class ValueListsCollection : IEnumerable
	{
		private readonly List<ValueList> m_Lists = new List<ValueList>();

		public int Count => m_Lists.Count;

		public ValueList this[int index] => m_Lists[index];

		public ValueList this[string key]
		{
			get
			{
				int index = IndexOf(key);
				if (index < 0)
					throw new KeyNotFoundException("No value list with key " + key);
				return m_Lists[index];
			}
		}

		public ValueList Add(ValueList list)
		{
			if (!string.IsNullOrEmpty(list.Key) && Exists(list.Key))
				throw new ArgumentException("Key already exists: " + list.Key);
			m_Lists.Add(list);
			return list;
		}

		public ValueList Add(string key) => Add(new ValueList(key));

		public int IndexOf(string key) => m_Lists.FindIndex(l => string.Equals(l.Key, key, StringComparison.OrdinalIgnoreCase));

		public bool Exists(string key) => IndexOf(key) >= 0;

		public void Remove(ValueList list) => m_Lists.Remove(list);

		public void Clear() => m_Lists.Clear();

		public IEnumerator GetEnumerator() => m_Lists.ToArray().GetEnumerator();
	}
}
