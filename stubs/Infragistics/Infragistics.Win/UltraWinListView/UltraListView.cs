// Small replacement for the Infragistics control library over plain Windows Forms:
// UltraListView, a ListView showing UltraListViewItems (value, sub-item values, tag, image)
// with an ItemSelectionChanging event that can cancel a new selection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win;

namespace Infragistics.Win.UltraWinListView
{
	public enum SelectionType { Default, None, Single, Extended }
	public enum Sorting { None, Ascending, Descending }
	public enum UltraListViewStyle { Default, Details, List, Icons, Thumbnails, Tiles }

	public delegate void ItemSelectionChangingEventHandler(object sender, ItemSelectionChangingEventArgs e);

	public class ItemSelectionChangingEventArgs : CancelEventArgs
	{
		public ItemSelectionChangingEventArgs(UltraListViewSelectedItemsCollection selectedItems)
		{
			SelectedItems = selectedItems;
		}

		/// <summary>The selection that is about to be made.</summary>
		public UltraListViewSelectedItemsCollection SelectedItems { get; }
	}

	public class ItemSelectionChangedEventArgs : EventArgs
	{
		public ItemSelectionChangedEventArgs(UltraListViewSelectedItemsCollection selectedItems)
		{
			SelectedItems = selectedItems;
		}

		public UltraListViewSelectedItemsCollection SelectedItems { get; }
	}

	public class UltraListViewSubItem
	{
		private object m_Value;

		internal UltraListViewSubItem(UltraListViewItem item, UltraListViewSubItemColumn column)
		{
			Item = item;
			Column = column;
		}

		internal UltraListViewItem Item { get; }
		internal UltraListViewSubItemColumn Column { get; }

		public object Value
		{
			get { return m_Value; }
			set
			{
				m_Value = value;
				Item.UpdateView();
			}
		}
	}

	public class UltraListViewSubItemsCollection
	{
		private readonly UltraListViewItem m_Item;
		private readonly Dictionary<UltraListViewSubItemColumn, UltraListViewSubItem> m_SubItems = new Dictionary<UltraListViewSubItemColumn, UltraListViewSubItem>();

		internal UltraListViewSubItemsCollection(UltraListViewItem item)
		{
			m_Item = item;
		}

		public UltraListViewSubItem this[UltraListViewSubItemColumn column]
		{
			get
			{
				UltraListViewSubItem subItem;
				if (!m_SubItems.TryGetValue(column, out subItem))
				{
					subItem = new UltraListViewSubItem(m_Item, column);
					m_SubItems.Add(column, subItem);
				}
				return subItem;
			}
		}

		internal object ValueOf(UltraListViewSubItemColumn column)
		{
			UltraListViewSubItem subItem;
			return m_SubItems.TryGetValue(column, out subItem) ? subItem.Value : null;
		}
	}

	public class UltraListViewItem
	{
		private object m_Value;
		private AppearanceBase m_Appearance = new Appearance();

		internal UltraListViewItem(UltraListView owner, string key, object value)
		{
			Owner = owner;
			Key = key;
			m_Value = value;
			SubItems = new UltraListViewSubItemsCollection(this);
			View = new ListViewItem { Tag = this };
			m_Appearance.ImageChanged += (s, e) => UpdateView();
			UpdateView();
		}

		internal UltraListView Owner { get; }
		internal ListViewItem View { get; }

		public string Key { get; }

		public object Value
		{
			get { return m_Value; }
			set
			{
				m_Value = value;
				UpdateView();
			}
		}

		public object Tag { get; set; }

		public UltraListViewSubItemsCollection SubItems { get; }

		public AppearanceBase Appearance
		{
			get { return m_Appearance; }
			set
			{
				m_Appearance = value ?? new Appearance();
				m_Appearance.ImageChanged += (s, e) => UpdateView();
				UpdateView();
			}
		}

		public override string ToString() => m_Value?.ToString() ?? string.Empty;

		internal void UpdateView()
		{
			View.Text = ToString();
			List<UltraListViewSubItemColumn> columns = Owner.SubItemColumns.Columns;
			while (View.SubItems.Count > columns.Count + 1)
				View.SubItems.RemoveAt(View.SubItems.Count - 1);
			for (int i = 0; i < columns.Count; i++)
			{
				string text = SubItems.ValueOf(columns[i])?.ToString() ?? string.Empty;
				if (View.SubItems.Count <= i + 1)
					View.SubItems.Add(text);
				else
					View.SubItems[i + 1].Text = text;
			}
			Image image = m_Appearance.Image as Image ?? Owner.MainColumn.ItemAppearance.Image as Image;
			View.ImageIndex = Owner.ImageIndexFor(image);
		}
	}

	public class UltraListViewSubItemColumn
	{
		internal UltraListViewSubItemColumn(UltraListView owner, string key, ColumnHeader header)
		{
			Owner = owner;
			Key = key;
			Header = header;
			header.Text = key;
		}

		internal UltraListView Owner { get; }
		internal ColumnHeader Header { get; }

		public string Key { get; }
		public string Text { get { return Header.Text; } set { Header.Text = value; } }
		public int Width { get { return Header.Width; } set { Header.Width = value; } }
	}

	public class UltraListViewSubItemColumnsCollection
	{
		private readonly UltraListView m_Owner;
		internal readonly List<UltraListViewSubItemColumn> Columns = new List<UltraListViewSubItemColumn>();

		internal UltraListViewSubItemColumnsCollection(UltraListView owner)
		{
			m_Owner = owner;
		}

		public int Count => Columns.Count;

		public UltraListViewSubItemColumn this[int index] => Columns[index];

		public UltraListViewSubItemColumn Add(string key)
		{
			ColumnHeader header = m_Owner.Columns.Add(key, key, 100);
			UltraListViewSubItemColumn column = new UltraListViewSubItemColumn(m_Owner, key, header);
			Columns.Add(column);
			foreach (UltraListViewItem item in m_Owner.Items)
				item.UpdateView();
			return column;
		}
	}

	public class UltraListViewMainColumn
	{
		private readonly UltraListView m_Owner;
		private Sorting m_Sorting;

		internal UltraListViewMainColumn(UltraListView owner, ColumnHeader header)
		{
			m_Owner = owner;
			Header = header;
			ItemAppearance.ImageChanged += (s, e) =>
			{
				foreach (UltraListViewItem item in m_Owner.Items)
					item.UpdateView();
			};
		}

		internal ColumnHeader Header { get; }

		public string Text { get { return Header.Text; } set { Header.Text = value; } }
		public int Width { get { return Header.Width; } set { Header.Width = value; } }
		public Type DataType { get; set; } = typeof(string);
		public AppearanceBase ItemAppearance { get; } = new Appearance();

		/// <summary>The order of the items by their value's text.</summary>
		public Sorting Sorting
		{
			get { return m_Sorting; }
			set
			{
				m_Sorting = value;
				m_Owner.Sorting = value == Sorting.Ascending ? SortOrder.Ascending : value == Sorting.Descending ? SortOrder.Descending : SortOrder.None;
			}
		}
	}

	public class UltraListViewItemSettings
	{
		private readonly UltraListView m_Owner;
		private SelectionType m_SelectionType;

		internal UltraListViewItemSettings(UltraListView owner)
		{
			m_Owner = owner;
		}

		public SelectionType SelectionType
		{
			get { return m_SelectionType; }
			set
			{
				m_SelectionType = value;
				// Only MultiSelect is set here, so SelectionType.None still lets the user select
				// one item. In Infragistics, None allows no selection at all.
				m_Owner.MultiSelect = value == SelectionType.Extended || value == SelectionType.Default;
			}
		}

		/// <summary>Whether the user may edit an item's text.</summary>
		public DefaultableBoolean AllowEdit
		{
			get { return m_Owner.LabelEdit ? DefaultableBoolean.True : DefaultableBoolean.False; }
			set { m_Owner.LabelEdit = value == DefaultableBoolean.True; }
		}
	}

	public class UltraListViewDetailsViewSettings
	{
		private readonly UltraListView m_Owner;

		internal UltraListViewDetailsViewSettings(UltraListView owner)
		{
			m_Owner = owner;
		}

		public bool FullRowSelect { get { return m_Owner.FullRowSelect; } set { m_Owner.FullRowSelect = value; } }
	}

	public class UltraListViewItemsCollection : IEnumerable
	{
		private readonly UltraListView m_Owner;
		private readonly List<UltraListViewItem> m_Items = new List<UltraListViewItem>();

		internal UltraListViewItemsCollection(UltraListView owner)
		{
			m_Owner = owner;
		}

		public int Count => m_Items.Count;

		public UltraListViewItem this[int index] => m_Items[index];

		public UltraListViewItem this[string key] => m_Items.FirstOrDefault(i => string.Equals(i.Key, key, StringComparison.OrdinalIgnoreCase));

		/// <summary>Adds an item whose value (shown in the main column) is value; the key must be unique.</summary>
		public UltraListViewItem Add(string key, object value)
		{
			if (!string.IsNullOrEmpty(key) && this[key] != null)
				throw new ArgumentException("Key already exists: " + key, nameof(key));
			UltraListViewItem item = new UltraListViewItem(m_Owner, key, value);
			m_Items.Add(item);
			m_Owner.AddView(item);
			return item;
		}

		public void Remove(UltraListViewItem item)
		{
			if (m_Items.Remove(item))
				m_Owner.RemoveView(item);
		}

		public void Clear()
		{
			m_Items.Clear();
			m_Owner.ClearViews();
		}

		public IEnumerator GetEnumerator() => m_Items.ToArray().GetEnumerator();
	}

	public class UltraListViewSelectedItemsCollection : IEnumerable
	{
		private readonly UltraListView m_Owner;
		internal readonly List<UltraListViewItem> List = new List<UltraListViewItem>();

		internal UltraListViewSelectedItemsCollection(UltraListView owner)
		{
			m_Owner = owner;
		}

		public int Count => List.Count;

		public UltraListViewItem this[int index] => List[index];

		/// <summary>Selects the item (alone, with single selection).</summary>
		public void Add(UltraListViewItem item)
		{
			if (m_Owner == null)
			{
				List.Add(item);
				return;
			}
			m_Owner.SelectFromCode(item);
		}

		public void Clear()
		{
			if (m_Owner == null)
				List.Clear();
			else
				m_Owner.SelectFromCode(null);
		}

		public IEnumerator GetEnumerator() => List.ToArray().GetEnumerator();
	}

	/// <summary>A ListView of UltraListViewItems.</summary>
	public class UltraListView : ListView, ISupportInitialize
	{
		private readonly UltraListViewSelectedItemsCollection m_Selected;
		private readonly ImageList m_Images = new ImageList { ColorDepth = ColorDepth.Depth32Bit, ImageSize = new Size(16, 16) };
		private readonly Dictionary<Image, int> m_ImageIndexes = new Dictionary<Image, int>();
		private AppearanceBase m_Appearance = new Appearance();
		private UltraListViewStyle m_View = UltraListViewStyle.Default;
		private bool m_Quiet;
		private bool m_CheckPending;

		public event ItemSelectionChangingEventHandler ItemSelectionChanging;

		public UltraListView()
		{
			Items = new UltraListViewItemsCollection(this);
			m_Selected = new UltraListViewSelectedItemsCollection(this);
			MainColumn = new UltraListViewMainColumn(this, Columns.Add("Main", "", 160));
			SubItemColumns = new UltraListViewSubItemColumnsCollection(this);
			ItemSettings = new UltraListViewItemSettings(this);
			ViewSettingsDetails = new UltraListViewDetailsViewSettings(this);
			HideSelection = false;
			base.View = System.Windows.Forms.View.Details;
		}

		public new UltraListViewItemsCollection Items { get; }
		public new UltraListViewSelectedItemsCollection SelectedItems => m_Selected;
		public UltraListViewMainColumn MainColumn { get; }
		public UltraListViewSubItemColumnsCollection SubItemColumns { get; }
		public UltraListViewItemSettings ItemSettings { get; }
		public UltraListViewDetailsViewSettings ViewSettingsDetails { get; }
		/// <summary>
		/// The appearance is only stored and never applied to how the list is drawn, unlike
		/// Infragistics, where the control's Appearance sets its look.
		/// </summary>
		public AppearanceBase Appearance { get { return m_Appearance; } set { m_Appearance = value ?? new Appearance(); } }

		public new UltraListViewStyle View
		{
			get { return m_View; }
			set
			{
				m_View = value;
				switch (value)
				{
					case UltraListViewStyle.List:
						base.View = System.Windows.Forms.View.List;
						break;
					case UltraListViewStyle.Icons:
					case UltraListViewStyle.Thumbnails:
						base.View = System.Windows.Forms.View.LargeIcon;
						break;
					case UltraListViewStyle.Tiles:
						base.View = System.Windows.Forms.View.Tile;
						break;
					default:
						base.View = System.Windows.Forms.View.Details;
						break;
				}
			}
		}

		protected virtual void OnItemSelectionChanging(ItemSelectionChangingEventArgs e)
		{
			ItemSelectionChanging?.Invoke(this, e);
		}

		/// <summary>
		/// The empty body means this stub raises no ItemSelectionChanged event after a selection is
		/// taken. The Infragistics UltraListView fires ItemSelectionChanged once the selection has
		/// changed.
		/// </summary>
		protected virtual void OnItemSelectionChanged(ItemSelectionChangedEventArgs e)
		{
		}

		internal int ImageIndexFor(Image image)
		{
			if (image == null)
				return m_Images.Images.Count > 0 ? 0 : -1;
			int index;
			if (m_ImageIndexes.TryGetValue(image, out index))
				return index;
			if (m_Images.Images.Count == 0)
			{
				m_Images.Images.Add(new Bitmap(16, 16));
				SmallImageList = m_Images;
				LargeImageList = m_Images;
			}
			m_Images.Images.Add(image);
			index = m_Images.Images.Count - 1;
			m_ImageIndexes[image] = index;
			return index;
		}

		internal void AddView(UltraListViewItem item)
		{
			m_Quiet = true;
			try
			{
				base.Items.Add(item.View);
			}
			finally
			{
				m_Quiet = false;
			}
		}

		internal void RemoveView(UltraListViewItem item)
		{
			m_Quiet = true;
			try
			{
				item.View.Remove();
			}
			finally
			{
				m_Quiet = false;
			}
			CheckSelection();
		}

		internal void ClearViews()
		{
			m_Quiet = true;
			try
			{
				base.Items.Clear();
			}
			finally
			{
				m_Quiet = false;
			}
			CheckSelection();
		}

		/// <summary>Selects the item (null: nothing) from code, then raises the selection events.</summary>
		internal void SelectFromCode(UltraListViewItem item)
		{
			m_Quiet = true;
			try
			{
				if (item == null || !MultiSelect)
				{
					foreach (ListViewItem view in base.SelectedItems.Cast<ListViewItem>().ToArray())
						view.Selected = false;
				}
				if (item != null)
					item.View.Selected = true;
			}
			finally
			{
				m_Quiet = false;
			}
			CheckSelection();
		}

		/// <summary>Compares the shown selection with the last one; asks ItemSelectionChanging, then takes or undoes it.</summary>
		private void CheckSelection()
		{
			m_CheckPending = false;
			List<UltraListViewItem> now = base.SelectedItems.Cast<ListViewItem>().Select(v => (UltraListViewItem)v.Tag).ToList();
			if (now.Count == m_Selected.List.Count && now.All(m_Selected.List.Contains))
				return;
			UltraListViewSelectedItemsCollection proposed = new UltraListViewSelectedItemsCollection(null);
			proposed.List.AddRange(now);
			ItemSelectionChangingEventArgs changing = new ItemSelectionChangingEventArgs(proposed);
			OnItemSelectionChanging(changing);
			if (changing.Cancel)
			{
				m_Quiet = true;
				try
				{
					foreach (ListViewItem view in base.Items)
						view.Selected = m_Selected.List.Contains((UltraListViewItem)view.Tag);
				}
				finally
				{
					m_Quiet = false;
				}
				return;
			}
			m_Selected.List.Clear();
			m_Selected.List.AddRange(now);
			UltraListViewSelectedItemsCollection copy = new UltraListViewSelectedItemsCollection(null);
			copy.List.AddRange(now);
			OnItemSelectionChanged(new ItemSelectionChangedEventArgs(copy));
		}

		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			base.OnSelectedIndexChanged(e);
			if (m_Quiet)
				return;
			// The ListView reports a change of selection as several steps; they are taken together.
			if (IsHandleCreated)
			{
				if (!m_CheckPending)
				{
					m_CheckPending = true;
					BeginInvoke(new MethodInvoker(CheckSelection));
				}
			}
			else
			{
				CheckSelection();
			}
		}

		protected override void OnAfterLabelEdit(LabelEditEventArgs e)
		{
			base.OnAfterLabelEdit(e);
			if (e.Label != null && !e.CancelEdit && e.Item >= 0 && e.Item < base.Items.Count)
			{
				e.CancelEdit = true;
				((UltraListViewItem)base.Items[e.Item].Tag).Value = e.Label;
			}
		}

		void ISupportInitialize.BeginInit() { }
		void ISupportInitialize.EndInit() { }
	}
}
