// Small replacement for the Infragistics grid over plain Windows Forms: rows (one per item of the
// bound list), their cells, the rows collection and the selection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using Infragistics.Win;

namespace Infragistics.Win.UltraWinGrid
{
	/// <summary>A row of the grid: one item of the bound list (ListObject).</summary>
	public class UltraGridRow
	{
		private readonly Dictionary<UltraGridColumn, UltraGridCell> m_Cells = new Dictionary<UltraGridColumn, UltraGridCell>();
		private bool m_Selected;

		internal UltraGridRow(UltraGrid grid, UltraGridBand band, object listObject, int listIndex)
		{
			Grid = grid;
			Band = band;
			ListObject = listObject;
			ListIndex = listIndex;
			Cells = new CellsCollection(this);
		}

		internal UltraGrid Grid { get; }

		internal UltraGridBand Band { get; }

		/// <summary>The item of the bound list this row shows.</summary>
		public object ListObject { get; }

		/// <summary>The index of ListObject in the bound list.</summary>
		public int ListIndex { get; internal set; }

		/// <summary>The position of the row in the grid's rows (sorted order).</summary>
		public int Index => Grid.Rows.IndexOf(this);

		/// <summary>The position among the rows shown (filtered rows are not counted); -1 when not shown.</summary>
		public int VisibleIndex => Grid.Rows.VisibleIndexOf(this);

		public CellsCollection Cells { get; }

		/// <summary>Rows are shown flat: no parent row.</summary>
		public UltraGridRow ParentRow => null;

		public virtual bool IsGroupByRow => false;

		/// <summary>True while the grid raises InitializeRow for this row.</summary>
		public bool InInitializeRowEvent { get; internal set; }

		internal bool IsDeleted { get; set; }

		public AppearanceBase Appearance { get; set; } = new Appearance();

		public int RowSpacingAfter { get; set; }

		public bool Selected
		{
			get { return m_Selected; }
			set
			{
				if (m_Selected != value)
					Grid.SetRowSelected(this, value);
			}
		}

		internal void SetSelectedState(bool selected) => m_Selected = selected;

		internal UltraGridCell GetCell(UltraGridColumn column)
		{
			UltraGridCell cell;
			if (!m_Cells.TryGetValue(column, out cell))
			{
				cell = new UltraGridCell(this, column);
				m_Cells.Add(column, cell);
			}
			return cell;
		}

		internal IEnumerable<UltraGridCell> CreatedCells => m_Cells.Values;

		/// <summary>Makes this row the active row.</summary>
		public bool Activate()
		{
			Grid.ActiveRow = this;
			return Grid.ActiveRow == this;
		}

		/// <summary>Commits a pending edit of this row to its list item.</summary>
		public bool Update()
		{
			return Grid.CommitEdit(true);
		}

		/// <summary>Removes this row's item from the bound list (asking the user first when displayPrompt is true).</summary>
		public bool Delete(bool displayPrompt)
		{
			return Grid.DeleteRows(new[] { this }, displayPrompt);
		}

		public void PerformAutoSize()
		{
			Grid.AutoResizeRow(this);
		}
	}

	/// <summary>A group-by row; this grid shows rows flat and creates none.</summary>
	public class UltraGridGroupByRow : UltraGridRow
	{
		internal UltraGridGroupByRow(UltraGrid grid, UltraGridBand band) : base(grid, band, null, -1)
		{
		}

		public override bool IsGroupByRow => true;
		public RowsCollection Rows { get; internal set; }
		public string ValueAsDisplayText { get; internal set; }
		public bool Expanded { get; set; }
	}

	/// <summary>A cell: the value of one column in one row.</summary>
	public class UltraGridCell
	{
		private object m_UnboundValue;
		private ColumnStyle m_Style;
		private ValueList m_ValueList;
		private Activation? m_Activation;
		private bool m_Selected;
		private EmbeddableEditorBase m_Editor;

		internal UltraGridCell(UltraGridRow row, UltraGridColumn column)
		{
			Row = row;
			Column = column;
			m_UnboundValue = column.DefaultCellValue;
		}

		public UltraGridRow Row { get; }

		public UltraGridColumn Column { get; }

		/// <summary>The value: the list item's property for a bound column, the cell's own value otherwise.</summary>
		public object Value
		{
			get
			{
				if (Column.IsBound)
					return Row.ListObject != null ? Column.Property.GetValue(Row.ListObject) : null;
				return m_UnboundValue;
			}
			set
			{
				Row.Grid.SetCellValue(this, value);
			}
		}

		internal void StoreValue(object value)
		{
			if (Column.IsBound)
			{
				if (!Column.Property.IsReadOnly)
					Column.Property.SetValue(Row.ListObject, value);
			}
			else
			{
				m_UnboundValue = value;
			}
		}

		/// <summary>The text shown: the value list's display text for the value, or the value as text.</summary>
		public string Text
		{
			get
			{
				if (IsInEditMode)
					return Row.Grid.EditText ?? string.Empty;
				if (Row.Grid.PendingCell == this)
					return Row.Grid.GetDisplayText(this, Row.Grid.PendingValue);
				return Row.Grid.GetDisplayText(this);
			}
		}

		/// <summary>The editor of this cell; while editing, CurrentEditText is the text typed so far.</summary>
		public EmbeddableEditorBase EditorResolved
		{
			get
			{
				if (m_Editor == null)
					m_Editor = new EmbeddableEditorBase(() => Value, v => Value = v, () => IsInEditMode ? Row.Grid.EditText : Text);
				return m_Editor;
			}
		}

		public bool IsInEditMode => Row.Grid.IsCellInEditMode(this);

		/// <summary>This cell's editor; Default takes the column's.</summary>
		public ColumnStyle Style
		{
			get { return m_Style; }
			set { m_Style = value; Row.Grid.RefreshCellType(this); }
		}

		/// <summary>This cell's drop-down list; null takes the column's.</summary>
		public ValueList ValueList
		{
			get { return m_ValueList; }
			set { m_ValueList = value; Row.Grid.RefreshCellType(this); }
		}

		public Activation Activation
		{
			get { return m_Activation ?? Column.CellActivation; }
			set { m_Activation = value; Row.Grid.RefreshCellType(this); }
		}

		internal ColumnStyle StyleResolved => m_Style != ColumnStyle.Default ? m_Style : Column.Style;

		internal ValueList ValueListResolved => m_ValueList ?? Column.ValueList;

		public bool Selected
		{
			get { return m_Selected; }
			set
			{
				if (m_Selected != value)
					Row.Grid.SetCellSelected(this, value);
			}
		}

		internal void SetSelectedState(bool selected) => m_Selected = selected;

		public string ToolTipText
		{
			get { return Row.Grid.GetCellToolTip(this); }
			set { Row.Grid.SetCellToolTip(this, value); }
		}

		public Appearance Appearance { get; set; } = new Appearance();

		/// <summary>The element of this cell on screen (its rectangle in grid client coordinates).</summary>
		public UIElement GetUIElement()
		{
			return Row.Grid.GetCellElement(this);
		}

	}

	public class CellsCollection : IEnumerable
	{
		private readonly UltraGridRow m_Row;

		internal CellsCollection(UltraGridRow row)
		{
			m_Row = row;
		}

		public int Count => m_Row.Band.Columns.Count;

		public UltraGridCell this[string key] => m_Row.GetCell(m_Row.Band.Columns[key]);

		public UltraGridCell this[int index] => m_Row.GetCell(m_Row.Band.Columns[index]);

		public UltraGridCell this[UltraGridColumn column] => m_Row.GetCell(column);

		public IEnumerator GetEnumerator()
		{
			List<UltraGridCell> cells = new List<UltraGridCell>();
			foreach (UltraGridColumn column in m_Row.Band.Columns)
				cells.Add(m_Row.GetCell(column));
			return cells.GetEnumerator();
		}
	}

	/// <summary>The rows of the grid in display (sorted) order.</summary>
	public class RowsCollection : IEnumerable
	{
		private readonly UltraGrid m_Grid;
		internal readonly List<UltraGridRow> Items = new List<UltraGridRow>();
		internal readonly List<UltraGridRow> VisibleItems = new List<UltraGridRow>();

		internal RowsCollection(UltraGrid grid)
		{
			m_Grid = grid;
			ColumnFilters = new ColumnFiltersCollection(() => m_Grid.OnSortChanged());
		}

		public int Count => Items.Count;

		public UltraGridRow this[int index] => Items[index];

		/// <summary>The number of rows shown (rows not filtered out).</summary>
		public int VisibleRowCount => VisibleItems.Count;

		public ColumnFiltersCollection ColumnFilters { get; }

		internal int IndexOf(UltraGridRow row) => Items.IndexOf(row);

		internal int VisibleIndexOf(UltraGridRow row) => VisibleItems.IndexOf(row);

		/// <summary>The row shown at the index, or null.</summary>
		public UltraGridRow GetRowAtVisibleIndex(int index)
		{
			return index >= 0 && index < VisibleItems.Count ? VisibleItems[index] : null;
		}

		/// <summary>The row of the list item at the index of the bound list, or null.</summary>
		public UltraGridRow GetRowWithListIndex(int listIndex)
		{
			return Items.Find(r => r.ListIndex == listIndex);
		}

		/// <summary>Reads the rows' values from their list items again and redraws them.</summary>
		public void Refresh()
		{
			m_Grid.RefreshAllRows();
		}

		/// <summary>Reads the rows again from the bound list; FireInitializeRow also raises InitializeRow for each row.</summary>
		public void Refresh(RefreshRow action)
		{
			m_Grid.RefreshAllRows(action == RefreshRow.FireInitializeRow);
		}

		/// <summary>Rows are shown flat; nothing to expand.</summary>
		public void ExpandAll(bool recursive)
		{
		}

		public void CollapseAll(bool recursive)
		{
		}

		public IEnumerator GetEnumerator() => Items.ToArray().GetEnumerator();
	}

	public class SelectedRowsCollection : IEnumerable
	{
		internal readonly List<UltraGridRow> Items = new List<UltraGridRow>();
		private readonly UltraGrid m_Grid;

		internal SelectedRowsCollection(UltraGrid grid)
		{
			m_Grid = grid;
		}

		public int Count => Items.Count;

		public UltraGridRow this[int index] => Items[index];

		public void Add(UltraGridRow row) => row.Selected = true;

		public void Clear() => m_Grid.ClearSelectedRows(true);

		public void CopyTo(UltraGridRow[] array, int index) => Items.CopyTo(array, index);

		public IEnumerator GetEnumerator() => Items.ToArray().GetEnumerator();
	}

	public class SelectedCellsCollection : IEnumerable
	{
		internal readonly List<UltraGridCell> Items = new List<UltraGridCell>();
		private readonly UltraGrid m_Grid;

		internal SelectedCellsCollection(UltraGrid grid)
		{
			m_Grid = grid;
		}

		public int Count => Items.Count;

		public UltraGridCell this[int index] => Items[index];

		public void Clear() => m_Grid.ClearSelectedCells(true);

		public IEnumerator GetEnumerator() => Items.ToArray().GetEnumerator();
	}

	/// <summary>What is selected in the grid.</summary>
	public class Selected
	{
		internal Selected(UltraGrid grid)
		{
			Rows = new SelectedRowsCollection(grid);
			Cells = new SelectedCellsCollection(grid);
		}

		public SelectedRowsCollection Rows { get; }

		public SelectedCellsCollection Cells { get; }
	}

	/// <summary>The element of a column header.</summary>
	public class HeaderUIElement : UIElement
	{
		public HeaderUIElement(UIElement parent, Rectangle rect, ColumnHeader header) : base(parent, rect, header)
		{
			SelectableItem = header;
		}

		/// <summary>The header shown (a ColumnHeader).</summary>
		public object SelectableItem { get; }
	}

	/// <summary>The element of a row.</summary>
	internal class RowUIElement : UIElement
	{
		public RowUIElement(UIElement parent, Rectangle rect, UltraGridRow row) : base(parent, rect, row)
		{
		}
	}

	/// <summary>The element of a cell.</summary>
	internal class CellUIElement : UIElement
	{
		public CellUIElement(UIElement parent, Rectangle rect, UltraGridCell cell) : base(parent, rect, cell)
		{
		}
	}

	/// <summary>The expansion indicator of a row; this grid shows rows flat and makes none.</summary>
	public class ExpansionIndicatorUIElement : UIElement
	{
		public ExpansionIndicatorUIElement(UIElement parent) : base(parent)
		{
		}
	}
}
