// Small replacement for the Infragistics grid over plain Windows Forms: the in-memory data source
// (one band of typed columns and rows) that a grid or any Windows Forms control can bind to.
// Rows carry a Tag; every cell change raises CellDataUpdated.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using Infragistics.Win;

namespace Infragistics.Win.UltraWinDataSource
{
	public delegate void CellDataUpdatedEventHandler(object sender, CellDataUpdatedEventArgs e);
	public delegate void RowAddedEventHandler(object sender, RowAddedEventArgs e);
	public delegate void RowDeletedEventHandler(object sender, RowDeletedEventArgs e);

	public class CellDataUpdatedEventArgs : EventArgs
	{
		public CellDataUpdatedEventArgs(UltraDataRow row, UltraDataColumn column, object newValue)
		{
			Row = row;
			Column = column;
			NewValue = newValue;
		}

		public UltraDataRow Row { get; }
		public UltraDataColumn Column { get; }
		public object NewValue { get; }
	}

	/// <summary>
	/// Carries no data in this stub, unlike the Infragistics class, which gives the added row
	/// through its Row property.
	/// </summary>
	public class RowAddedEventArgs : EventArgs
	{
	}

	/// <summary>
	/// Carries no data in this stub, unlike the Infragistics class, which gives the deleted row
	/// through its Row property.
	/// </summary>
	public class RowDeletedEventArgs : EventArgs
	{
	}

	/// <summary>A typed column of the data source's band.</summary>
	public class UltraDataColumn
	{
		public UltraDataColumn()
		{
		}

		public UltraDataColumn(string key)
		{
			Key = key;
		}

		public string Key { get; set; }

		public Type DataType { get; set; } = typeof(string);

		/// <summary>The value of this column in rows added without one.</summary>
		public object DefaultValue { get; set; }

		public DefaultableBoolean ReadOnly { get; set; }

		internal UltraDataBand Band { get; set; }

		public override string ToString() => Key;
	}

	public class UltraDataColumnsCollection : IEnumerable
	{
		private readonly List<UltraDataColumn> m_Columns = new List<UltraDataColumn>();
		private readonly UltraDataBand m_Band;

		internal UltraDataColumnsCollection(UltraDataBand band)
		{
			m_Band = band;
		}

		public int Count => m_Columns.Count;

		public UltraDataColumn this[int index] => m_Columns[index];

		public UltraDataColumn this[string key]
		{
			get
			{
				int index = IndexOf(key);
				if (index < 0)
					throw new ArgumentException("No column with key " + key, nameof(key));
				return m_Columns[index];
			}
		}

		public UltraDataColumn Add(string key) => Add(key, typeof(string));

		public UltraDataColumn Add(string key, Type dataType)
		{
			UltraDataColumn column = new UltraDataColumn(key) { DataType = dataType ?? typeof(string) };
			Add(column);
			return column;
		}

		public int Add(UltraDataColumn column)
		{
			if (Exists(column.Key))
				throw new ArgumentException("Key already exists: " + column.Key);
			column.Band = m_Band;
			m_Columns.Add(column);
			m_Band.OnColumnsChanged();
			return m_Columns.Count - 1;
		}

		public void AddRange(object[] columns)
		{
			foreach (UltraDataColumn column in columns)
				Add(column);
		}

		public int IndexOf(string key) => m_Columns.FindIndex(c => string.Equals(c.Key, key, StringComparison.OrdinalIgnoreCase));

		public int IndexOf(UltraDataColumn column) => m_Columns.IndexOf(column);

		public bool Exists(string key) => IndexOf(key) >= 0;

		public IEnumerator GetEnumerator() => m_Columns.ToArray().GetEnumerator();
	}

	/// <summary>The band: the columns shared by all rows.</summary>
	public class UltraDataBand
	{
		private readonly UltraDataSource m_Owner;

		internal UltraDataBand(UltraDataSource owner)
		{
			m_Owner = owner;
			Columns = new UltraDataColumnsCollection(this);
		}

		public string Key { get; set; } = "Band 0";

		public UltraDataColumnsCollection Columns { get; }

		internal void OnColumnsChanged()
		{
			m_Owner.Rows.OnColumnsChanged();
		}
	}

	/// <summary>A row: one value per column, and a Tag for the object the row stands for.</summary>
	public class UltraDataRow
	{
		private readonly List<object> m_Values = new List<object>();

		internal UltraDataRow(UltraDataRowsCollection rows)
		{
			Rows = rows;
		}

		internal UltraDataRowsCollection Rows { get; set; }

		public object Tag { get; set; }

		public int Index => Rows != null ? Rows.IndexOf(this) : -1;

		public UltraDataBand Band => Rows?.Band;

		public object this[string key]
		{
			get { return this[Band.Columns[key]]; }
			set { this[Band.Columns[key]] = value; }
		}

		public object this[UltraDataColumn column]
		{
			get
			{
				int index = Band.Columns.IndexOf(column);
				if (index < 0)
					throw new ArgumentException("The column is not in this row's band.", nameof(column));
				return index < m_Values.Count ? m_Values[index] : column.DefaultValue;
			}
			set
			{
				int index = Band.Columns.IndexOf(column);
				if (index < 0)
					throw new ArgumentException("The column is not in this row's band.", nameof(column));
				while (m_Values.Count <= index)
					m_Values.Add(Band.Columns[m_Values.Count].DefaultValue);
				m_Values[index] = value;
				Rows?.OnCellUpdated(this, column, value);
			}
		}

		/// <summary>Fills the row from values given in column order (missing ones take the column default).</summary>
		internal void SetInitialValues(object[] values)
		{
			m_Values.Clear();
			for (int i = 0; i < Band.Columns.Count; i++)
				m_Values.Add(values != null && i < values.Length ? values[i] : Band.Columns[i].DefaultValue);
		}
	}

	/// <summary>
	/// The rows of the data source. As a binding list it gives one property per column, so controls
	/// read and write the cells through it.
	/// </summary>
	public class UltraDataRowsCollection : IBindingList, ITypedList, ICancelAddNew
	{
		private readonly List<UltraDataRow> m_Rows = new List<UltraDataRow>();
		private readonly UltraDataSource m_Owner;
		private int m_Suspended;
		private UltraDataRow m_PendingNew;

		internal UltraDataRowsCollection(UltraDataSource owner)
		{
			m_Owner = owner;
		}

		internal UltraDataBand Band => m_Owner.Band;

		public event ListChangedEventHandler ListChanged;

		public int Count => m_Rows.Count;

		public UltraDataRow this[int index] => m_Rows[index];

		/// <summary>Adds a row with the values in column order; raises no RowAdded.</summary>
		public UltraDataRow Add(params object[] values) => Add(false, values);

		/// <summary>Adds a row with the values in column order; raises RowAdded when fireNotifications is true.</summary>
		public UltraDataRow Add(bool fireNotifications, object[] values) => Insert(m_Rows.Count, fireNotifications, values);

		public UltraDataRow Insert(int index, bool fireNotifications, object[] values)
		{
			UltraDataRow row = new UltraDataRow(this);
			row.SetInitialValues(values);
			m_Rows.Insert(index, row);
			if (fireNotifications)
				m_Owner.OnRowAdded(row);
			OnListChanged(ListChangedType.ItemAdded, index);
			return row;
		}

		public void Remove(UltraDataRow row)
		{
			int index = m_Rows.IndexOf(row);
			if (index >= 0)
				RemoveAt(index, false);
		}

		/// <summary>Removes the row; raises RowDeleted when fireNotifications is true.</summary>
		public void RemoveAt(int index, bool fireNotifications)
		{
			UltraDataRow row = m_Rows[index];
			m_Rows.RemoveAt(index);
			row.Rows = null;
			if (ReferenceEquals(row, m_PendingNew))
				m_PendingNew = null;
			if (fireNotifications)
				m_Owner.OnRowDeleted(row);
			OnListChanged(ListChangedType.ItemDeleted, index);
		}

		public void Clear()
		{
			foreach (UltraDataRow row in m_Rows)
				row.Rows = null;
			m_Rows.Clear();
			m_PendingNew = null;
			OnListChanged(ListChangedType.Reset, -1);
		}

		public int IndexOf(UltraDataRow row) => m_Rows.IndexOf(row);

		public IEnumerator GetEnumerator() => m_Rows.ToArray().GetEnumerator();

		internal void OnCellUpdated(UltraDataRow row, UltraDataColumn column, object value)
		{
			m_Owner.OnCellDataUpdated(row, column, value);
			int index = m_Rows.IndexOf(row);
			if (index >= 0)
				OnListChanged(ListChangedType.ItemChanged, index);
		}

		internal void OnColumnsChanged()
		{
			if (m_Suspended == 0)
				ListChanged?.Invoke(this, new ListChangedEventArgs(ListChangedType.PropertyDescriptorChanged, null));
			else
				m_ColumnsChangedWhileSuspended = true;
		}

		internal void Suspend() => m_Suspended++;

		internal void Resume()
		{
			if (m_Suspended > 0 && --m_Suspended == 0)
			{
				ListChangedType type = m_ColumnsChangedWhileSuspended ? ListChangedType.PropertyDescriptorChanged : ListChangedType.Reset;
				m_ColumnsChangedWhileSuspended = false;
				ListChanged?.Invoke(this, new ListChangedEventArgs(type, -1));
			}
		}

		private bool m_ColumnsChangedWhileSuspended;

		private void OnListChanged(ListChangedType type, int index)
		{
			if (m_Suspended == 0)
				ListChanged?.Invoke(this, new ListChangedEventArgs(type, index));
		}

		#region ITypedList

		public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
		{
			List<PropertyDescriptor> properties = new List<PropertyDescriptor>();
			foreach (UltraDataColumn column in Band.Columns)
				properties.Add(new ColumnPropertyDescriptor(column));
			return new PropertyDescriptorCollection(properties.ToArray());
		}

		public string GetListName(PropertyDescriptor[] listAccessors) => Band.Key;

		/// <summary>Reads and writes one column of a row.</summary>
		private sealed class ColumnPropertyDescriptor : PropertyDescriptor
		{
			private readonly UltraDataColumn m_Column;

			public ColumnPropertyDescriptor(UltraDataColumn column) : base(column.Key ?? string.Empty, null)
			{
				m_Column = column;
			}

			public override Type ComponentType => typeof(UltraDataRow);
			public override bool IsReadOnly => m_Column.ReadOnly == DefaultableBoolean.True;
			public override Type PropertyType => m_Column.DataType ?? typeof(object);
			public override bool CanResetValue(object component) => false;
			public override void ResetValue(object component) { }
			public override bool ShouldSerializeValue(object component) => false;
			public override object GetValue(object component) => ((UltraDataRow)component)[m_Column];
			public override void SetValue(object component, object value) => ((UltraDataRow)component)[m_Column] = value;
		}

		#endregion

		#region IBindingList / IList

		public bool AllowNew => true;
		public bool AllowEdit => true;
		public bool AllowRemove => true;
		public bool SupportsChangeNotification => true;
		public bool SupportsSearching => false;
		public bool SupportsSorting => false;
		public bool IsSorted => false;
		public PropertyDescriptor SortProperty => null;
		public ListSortDirection SortDirection => ListSortDirection.Ascending;

		/// <summary>Adds an empty row through the binding (a user's new row); raises RowAdded.</summary>
		public object AddNew()
		{
			UltraDataRow row = Add(true, null);
			m_PendingNew = row;
			return row;
		}

		public void CancelNew(int itemIndex)
		{
			if (m_PendingNew != null && itemIndex >= 0 && itemIndex < m_Rows.Count && ReferenceEquals(m_Rows[itemIndex], m_PendingNew))
				RemoveAt(itemIndex, false);
			m_PendingNew = null;
		}

		public void EndNew(int itemIndex)
		{
			if (itemIndex >= 0 && itemIndex < m_Rows.Count && ReferenceEquals(m_Rows[itemIndex], m_PendingNew))
				m_PendingNew = null;
		}

		public void AddIndex(PropertyDescriptor property) { }
		public void ApplySort(PropertyDescriptor property, ListSortDirection direction) => throw new NotSupportedException();
		public int Find(PropertyDescriptor property, object key) => throw new NotSupportedException();
		public void RemoveIndex(PropertyDescriptor property) { }
		public void RemoveSort() => throw new NotSupportedException();

		object IList.this[int index]
		{
			get { return m_Rows[index]; }
			set { throw new NotSupportedException(); }
		}

		bool IList.IsReadOnly => false;
		bool IList.IsFixedSize => false;
		int IList.Add(object value) => throw new NotSupportedException();
		bool IList.Contains(object value) => value is UltraDataRow row && m_Rows.Contains(row);
		int IList.IndexOf(object value) => value is UltraDataRow row ? m_Rows.IndexOf(row) : -1;
		void IList.Insert(int index, object value) => throw new NotSupportedException();
		void IList.Remove(object value)
		{
			if (value is UltraDataRow row && m_Rows.Contains(row))
				RemoveAt(m_Rows.IndexOf(row), true);
		}
		/// <summary>Removal through the binding (a user's delete); raises RowDeleted.</summary>
		void IList.RemoveAt(int index) => RemoveAt(index, true);
		void ICollection.CopyTo(Array array, int index) => ((ICollection)m_Rows).CopyTo(array, index);
		object ICollection.SyncRoot => this;
		bool ICollection.IsSynchronized => false;

		#endregion
	}

	/// <summary>An in-memory table of one band; binds as a list of its rows.</summary>
	public class UltraDataSource : Component, IListSource, ISupportInitialize
	{
		public UltraDataSource()
		{
			Band = new UltraDataBand(this);
			Rows = new UltraDataRowsCollection(this);
		}

		public UltraDataSource(IContainer container) : this()
		{
			container?.Add(this);
		}

		public UltraDataBand Band { get; }

		public UltraDataRowsCollection Rows { get; }

		public event CellDataUpdatedEventHandler CellDataUpdated;
		public event RowAddedEventHandler RowAdded;
		public event RowDeletedEventHandler RowDeleted;

		/// <summary>Stops list change notifications to bound controls until ResumeBindingNotifications.</summary>
		public void SuspendBindingNotifications() => Rows.Suspend();

		/// <summary>Resumes notifications; bound controls then reload all rows.</summary>
		public void ResumeBindingNotifications() => Rows.Resume();

		internal void OnCellDataUpdated(UltraDataRow row, UltraDataColumn column, object value)
		{
			CellDataUpdated?.Invoke(this, new CellDataUpdatedEventArgs(row, column, value));
		}

		/// <summary>
		/// The row argument is dropped here and in OnRowDeleted, so a RowAdded or RowDeleted
		/// handler cannot tell from the event which row changed, as it can with Infragistics.
		/// </summary>
		internal void OnRowAdded(UltraDataRow row) => RowAdded?.Invoke(this, new RowAddedEventArgs());

		internal void OnRowDeleted(UltraDataRow row) => RowDeleted?.Invoke(this, new RowDeletedEventArgs());

		/// <summary>Designer code sets up the band between BeginInit and EndInit; bound controls reload at EndInit.</summary>
		public void BeginInit() => Rows.Suspend();

		public void EndInit() => Rows.Resume();

		bool IListSource.ContainsListCollection => false;

		IList IListSource.GetList() => Rows;
	}
}
