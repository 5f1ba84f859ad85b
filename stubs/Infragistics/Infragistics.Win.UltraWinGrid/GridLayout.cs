// Small replacement for the Infragistics grid over plain Windows Forms: the display layout
// (bands, columns, headers, override settings, value lists). Settings that only change the look
// are kept as plain properties; the others are read by UltraGrid when it shows the rows.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using Infragistics.Win;
using Infragistics.Win.UltraWinScrollBar;

namespace Infragistics.Win.UltraWinGrid
{
	/// <summary>Settings that apply to the whole grid or to one band (the band's win).</summary>
	public class UltraGridOverride
	{
		private readonly Action m_Changed;

		internal UltraGridOverride(Action changed)
		{
			m_Changed = changed;
		}

		private DefaultableBoolean m_AllowUpdate, m_AllowDelete, m_RowSelectors;
		private AllowAddNew m_AllowAddNew;
		private SelectType m_SelectTypeRow, m_SelectTypeCell, m_SelectTypeCol;
		private CellClickAction m_CellClickAction;
		private HeaderClickAction m_HeaderClickAction;

		public DefaultableBoolean AllowUpdate { get { return m_AllowUpdate; } set { m_AllowUpdate = value; m_Changed?.Invoke(); } }
		public DefaultableBoolean AllowDelete { get { return m_AllowDelete; } set { m_AllowDelete = value; m_Changed?.Invoke(); } }
		public AllowAddNew AllowAddNew { get { return m_AllowAddNew; } set { m_AllowAddNew = value; m_Changed?.Invoke(); } }
		public SelectType SelectTypeRow { get { return m_SelectTypeRow; } set { m_SelectTypeRow = value; m_Changed?.Invoke(); } }
		public SelectType SelectTypeCell { get { return m_SelectTypeCell; } set { m_SelectTypeCell = value; m_Changed?.Invoke(); } }
		public SelectType SelectTypeCol { get { return m_SelectTypeCol; } set { m_SelectTypeCol = value; m_Changed?.Invoke(); } }
		public CellClickAction CellClickAction { get { return m_CellClickAction; } set { m_CellClickAction = value; m_Changed?.Invoke(); } }
		public HeaderClickAction HeaderClickAction { get { return m_HeaderClickAction; } set { m_HeaderClickAction = value; m_Changed?.Invoke(); } }
		public DefaultableBoolean RowSelectors { get { return m_RowSelectors; } set { m_RowSelectors = value; m_Changed?.Invoke(); } }
		public string NullText { get; set; }
		public string GroupByRowDescriptionMask { get; set; }
		public DefaultableBoolean AllowGroupBy { get; set; }
		public DefaultableBoolean AllowRowFiltering { get; set; }
		public RowFilterMode RowFilterMode { get; set; }
		public RowSizing RowSizing { get; set; }
		public AllowColMoving AllowColMoving { get; set; }
		public AllowColSwapping AllowColSwapping { get; set; }
		public AllowColSizing AllowColSizing { get; set; }
		public ColumnAutoSizeMode ColumnAutoSizeMode { get; set; }
		public MergedCellStyle MergedCellStyle { get; set; }
		public FixedRowIndicator FixedRowIndicator { get; set; }
		public HeaderStyle HeaderStyle { get; set; }
		public int CellPadding { get; set; }
		public UIElementBorderStyle BorderStyleRow { get; set; }
		public UIElementBorderStyle BorderStyleHeader { get; set; }
		public UIElementBorderStyle BorderStyleCell { get; set; }
		public AppearanceBase TemplateAddRowAppearance { get; set; } = new Appearance();
		public AppearanceBase RowAppearance { get; set; } = new Appearance();
		public AppearanceBase RowAlternateAppearance { get; set; } = new Appearance();
		public AppearanceBase HeaderAppearance { get; set; } = new Appearance();
		public AppearanceBase GroupByRowAppearance { get; set; } = new Appearance();
		public AppearanceBase CellAppearance { get; set; } = new Appearance();
		public AppearanceBase CardAreaAppearance { get; set; } = new Appearance();
		public AppearanceBase ActiveRowAppearance { get; set; } = new Appearance();
		public AppearanceBase ActiveCellAppearance { get; set; } = new Appearance();
	}

	public class GroupByBox
	{
		public bool Hidden { get; set; }
		public UIElementBorderStyle BorderStyle { get; set; }
		public AppearanceBase Appearance { get; set; } = new Appearance();
		public AppearanceBase BandLabelAppearance { get; set; } = new Appearance();
		public AppearanceBase PromptAppearance { get; set; } = new Appearance();
	}

	public class EmptyRowSettings
	{
		public bool ShowEmptyRows { get; set; }
		public EmptyRowStyle Style { get; set; }
	}

	/// <summary>The header of a column: its caption and place among the visible columns.</summary>
	public class ColumnHeader
	{
		private string m_Caption;
		private int m_VisiblePosition = -1;

		internal ColumnHeader(UltraGridColumn column)
		{
			Column = column;
		}

		public UltraGridColumn Column { get; }

		/// <summary>The text shown in the header; the column key when none was set.</summary>
		public string Caption
		{
			get { return m_Caption ?? Column.Key; }
			set { m_Caption = value; Column.OnChanged(); }
		}

		public int VisiblePosition
		{
			get { return m_VisiblePosition; }
			set { m_VisiblePosition = value; Column.OnChanged(); }
		}

		public string ToolTipText { get; set; }

		public AppearanceBase Appearance { get; set; } = new Appearance();
	}

	/// <summary>A column of a band: bound to a property of the list items, or unbound (values kept in the cells).</summary>
	public class UltraGridColumn
	{
		private int m_Width = 100;
		private bool m_Hidden;
		private Activation m_CellActivation;
		private ColumnStyle m_Style;
		private ValueList m_ValueList;
		private SortIndicator m_SortIndicator;
		private ButtonDisplayStyle m_ButtonDisplayStyle;
		private CellClickAction m_CellClickAction;

		public UltraGridColumn(string key)
		{
			Key = key;
			Header = new ColumnHeader(this);
		}

		public UltraGridColumn(string key, int index) : this(key)
		{
		}

		public UltraGridColumn(string key, int index, ValueList valueList, int sortIndex, SortIndicator sortIndicator, bool hidden) : this(key)
		{
			m_ValueList = valueList;
			m_SortIndicator = sortIndicator;
			m_Hidden = hidden;
		}

		public string Key { get; }

		internal UltraGridBand Band { get; set; }

		/// <summary>The property of the list items this column shows; null for an unbound column.</summary>
		internal PropertyDescriptor Property { get; set; }

		internal bool IsBound => Property != null;

		public ColumnHeader Header { get; }

		public int Width { get { return m_Width; } set { m_Width = value; OnChanged(); } }
		public bool Hidden { get { return m_Hidden; } set { m_Hidden = value; OnChanged(); } }
		public Activation CellActivation { get { return m_CellActivation; } set { m_CellActivation = value; OnChanged(); } }
		public ColumnStyle Style { get { return m_Style; } set { m_Style = value; OnChanged(); } }
		public ValueList ValueList { get { return m_ValueList; } set { m_ValueList = value; OnChanged(); } }
		public ButtonDisplayStyle ButtonDisplayStyle { get { return m_ButtonDisplayStyle; } set { m_ButtonDisplayStyle = value; OnChanged(); } }
		public CellClickAction CellClickAction { get { return m_CellClickAction; } set { m_CellClickAction = value; OnChanged(); } }

		public SortIndicator SortIndicator
		{
			get { return m_SortIndicator; }
			set
			{
				m_SortIndicator = value;
				Band?.SortedColumns.OnSortIndicatorSet(this);
				Band?.Layout?.Grid?.OnSortChanged();
			}
		}

		/// <summary>Compares two cells of this column when rows are sorted by it.</summary>
		public IComparer SortComparer { get; set; }

		public Nullable Nullable { get; set; }

		/// <summary>The value of this column's cell in a row added through the grid.</summary>
		public object DefaultCellValue { get; set; }

		private Type m_DataType;

		public Type DataType
		{
			get { return m_DataType ?? Property?.PropertyType ?? typeof(string); }
			set { m_DataType = value; }
		}

		public bool LockedWidth { get; set; }
		public DefaultableBoolean HiddenWhenGroupBy { get; set; }
		public DefaultableBoolean CellMultiLine { get; set; }
		public CellDisplayStyle CellDisplayStyle { get; set; }
		public AppearanceBase CellAppearance { get; set; } = new Appearance();

		/// <summary>Rows are shown flat, so a column is never a group-by column.</summary>
		public bool IsGroupByColumn => false;

		private EmbeddableEditorBase m_Editor;

		/// <summary>
		/// The editor of the column's cells (a check editor for bool columns); it works on the active
		/// cell of this column, so during CellChange it holds the state just chosen.
		/// </summary>
		public EmbeddableEditorBase Editor
		{
			get
			{
				if (m_Editor == null)
				{
					Func<UltraGridCell> cell = () => Band?.Layout?.Grid?.GetActiveCellOf(this);
					Action<object> setValue = v => { UltraGridCell c = cell(); if (c != null) c.Value = v; };
					if (DataType == typeof(bool))
						m_Editor = new CheckEditor(() => CheckStateOf(cell()?.Value), setValue);
					else
						m_Editor = new EmbeddableEditorBase(() => cell()?.Value, setValue, () => cell()?.Text ?? string.Empty);
				}
				return m_Editor;
			}
		}

		private static System.Windows.Forms.CheckState CheckStateOf(object value)
		{
			bool isChecked;
			if (value is bool b)
				isChecked = b;
			else if (!bool.TryParse(value?.ToString(), out isChecked))
				return System.Windows.Forms.CheckState.Indeterminate;
			return isChecked ? System.Windows.Forms.CheckState.Checked : System.Windows.Forms.CheckState.Unchecked;
		}

		/// <summary>Sizes the column to fit its header and the text of its cells.</summary>
		public void PerformAutoResize(PerformAutoSizeType type)
		{
			Band?.Layout?.Grid?.AutoResizeColumn(this);
		}

		internal void OnChanged()
		{
			Band?.Layout?.Grid?.OnColumnsChanged();
		}

		public override string ToString() => Key;
	}

	public class ColumnsCollection : IEnumerable
	{
		private readonly List<UltraGridColumn> m_Columns = new List<UltraGridColumn>();
		private readonly UltraGridBand m_Band;

		internal ColumnsCollection(UltraGridBand band)
		{
			m_Band = band;
		}

		public int Count => m_Columns.Count;

		public UltraGridColumn this[int index] => m_Columns[index];

		public UltraGridColumn this[string key]
		{
			get
			{
				int index = IndexOf(key);
				if (index < 0)
					throw new ArgumentException("No column with key " + key, nameof(key));
				return m_Columns[index];
			}
		}

		/// <summary>Adds an unbound column.</summary>
		public UltraGridColumn Add(string key) => Insert(m_Columns.Count, key);

		/// <summary>Inserts an unbound column at the index.</summary>
		public UltraGridColumn Insert(int index, string key)
		{
			UltraGridColumn column = new UltraGridColumn(key);
			Insert(index, column);
			return column;
		}

		internal void Insert(int index, UltraGridColumn column)
		{
			if (Exists(column.Key))
				throw new ArgumentException("Key already exists: " + column.Key);
			column.Band = m_Band;
			m_Columns.Insert(Math.Min(Math.Max(index, 0), m_Columns.Count), column);
			// A sort indicator given before the column joined the band sorts by it.
			m_Band.SortedColumns.OnSortIndicatorSet(column);
			column.OnChanged();
		}

		public void AddRange(object[] columns)
		{
			foreach (UltraGridColumn column in columns)
				Insert(m_Columns.Count, column);
		}

		internal void Remove(UltraGridColumn column)
		{
			m_Columns.Remove(column);
		}

		public int IndexOf(string key) => m_Columns.FindIndex(c => string.Equals(c.Key, key, StringComparison.OrdinalIgnoreCase));

		public int IndexOf(UltraGridColumn column) => m_Columns.IndexOf(column);

		public bool Exists(string key) => IndexOf(key) >= 0;

		public bool Contains(string key) => Exists(key);

		internal bool Contains(UltraGridColumn column) => m_Columns.Contains(column);

		public IEnumerator GetEnumerator() => m_Columns.ToArray().GetEnumerator();
	}

	/// <summary>The columns by which the band's rows are sorted, first one first.</summary>
	public class SortedColumnsCollection : IEnumerable
	{
		private readonly List<UltraGridColumn> m_Columns = new List<UltraGridColumn>();
		private readonly UltraGridBand m_Band;

		internal SortedColumnsCollection(UltraGridBand band)
		{
			m_Band = band;
		}

		private readonly HashSet<UltraGridColumn> m_GroupBy = new HashSet<UltraGridColumn>();

		/// <summary>
		/// Sorts by the column too (descending or ascending). A group-by column sorts before the
		/// others, so its rows stand together; rows are shown flat, without group rows.
		/// </summary>
		public int Add(UltraGridColumn column, bool descending, bool groupBy)
		{
			m_Columns.Remove(column);
			if (groupBy)
			{
				m_GroupBy.Add(column);
				m_Columns.Insert(m_Columns.FindAll(c => m_GroupBy.Contains(c)).Count, column);
			}
			else
			{
				m_GroupBy.Remove(column);
				m_Columns.Add(column);
			}
			column.SortIndicator = descending ? SortIndicator.Descending : SortIndicator.Ascending;
			return m_Columns.IndexOf(column);
		}

		internal void Clear()
		{
			foreach (UltraGridColumn column in m_Columns.ToArray())
				column.SortIndicator = SortIndicator.None;
			m_Columns.Clear();
			m_GroupBy.Clear();
			m_Band.Layout?.Grid?.OnSortChanged();
		}

		internal void OnSortIndicatorSet(UltraGridColumn column)
		{
			if (column.SortIndicator == SortIndicator.Ascending || column.SortIndicator == SortIndicator.Descending)
			{
				if (!m_Columns.Contains(column))
					m_Columns.Add(column);
			}
			else
			{
				m_Columns.Remove(column);
				m_GroupBy.Remove(column);
			}
		}

		/// <summary>Makes the column the only sort column (a header click with single sort).</summary>
		internal void SetOnly(UltraGridColumn column)
		{
			foreach (UltraGridColumn other in m_Columns.ToArray())
			{
				if (other != column && !m_GroupBy.Contains(other))
				{
					m_Columns.Remove(other);
					other.SortIndicator = SortIndicator.None;
				}
			}
		}

		public IEnumerator GetEnumerator() => m_Columns.ToArray().GetEnumerator();
	}

	/// <summary>A band: the columns of one level of rows (this grid shows one level).</summary>
	public class UltraGridBand
	{
		private bool m_ColHeadersVisible = true;

		public UltraGridBand(string key, int parentIndex)
		{
			Key = key;
			Columns = new ColumnsCollection(this);
			SortedColumns = new SortedColumnsCollection(this);
			Override = new UltraGridOverride(() => Layout?.Grid?.OnColumnsChanged());
		}

		internal string Key { get; set; }

		internal UltraGridLayout Layout { get; set; }

		public ColumnsCollection Columns { get; }

		public SortedColumnsCollection SortedColumns { get; }

		/// <summary>Settings of this band; those left at their default take the layout's.</summary>
		public UltraGridOverride Override { get; }

		public bool ColHeadersVisible { get { return m_ColHeadersVisible; } set { m_ColHeadersVisible = value; Layout?.Grid?.OnColumnsChanged(); } }

		/// <summary>Adds a new item to the bound list and returns its row.</summary>
		public UltraGridRow AddNew()
		{
			return Layout?.Grid?.AddNewRow(this);
		}
	}

	public class BandsCollection : IEnumerable
	{
		private readonly List<UltraGridBand> m_Bands = new List<UltraGridBand>();
		private readonly UltraGridLayout m_Layout;

		internal BandsCollection(UltraGridLayout layout)
		{
			m_Layout = layout;
		}

		public int Count => m_Bands.Count;

		public UltraGridBand this[int index] => m_Bands[index];

		internal void Add(UltraGridBand band)
		{
			band.Layout = m_Layout;
			m_Bands.Add(band);
		}

		internal void Clear() => m_Bands.Clear();

		public IEnumerator GetEnumerator() => m_Bands.ToArray().GetEnumerator();
	}

	/// <summary>Bands laid out in advance (designer code); their columns are used when data is bound.</summary>
	public class BandsSerializer
	{
		private readonly UltraGridLayout m_Layout;

		internal BandsSerializer(UltraGridLayout layout)
		{
			m_Layout = layout;
		}

		public void Add(UltraGridBand band)
		{
			m_Layout.SetBand(band);
		}
	}

	internal class FilterCondition
	{
		public FilterCondition(FilterComparisionOperator comparisionOperator, object compareValue)
		{
			ComparisionOperator = comparisionOperator;
			CompareValue = compareValue;
		}

		public FilterComparisionOperator ComparisionOperator { get; }
		public object CompareValue { get; }

		/// <summary>Whether the cell value passes this condition.</summary>
		public bool Matches(object value)
		{
			string text = value?.ToString() ?? string.Empty;
			string compareText = CompareValue?.ToString() ?? string.Empty;
			switch (ComparisionOperator)
			{
				case FilterComparisionOperator.Equals:
					return Compare(value) == 0;
				case FilterComparisionOperator.NotEquals:
					return Compare(value) != 0;
				case FilterComparisionOperator.LessThan:
					return Compare(value) < 0;
				case FilterComparisionOperator.LessThanOrEqualTo:
					return Compare(value) <= 0;
				case FilterComparisionOperator.GreaterThan:
					return Compare(value) > 0;
				case FilterComparisionOperator.GreaterThanOrEqualTo:
					return Compare(value) >= 0;
				case FilterComparisionOperator.StartsWith:
					return text.StartsWith(compareText, StringComparison.CurrentCultureIgnoreCase);
				case FilterComparisionOperator.EndsWith:
					return text.EndsWith(compareText, StringComparison.CurrentCultureIgnoreCase);
				case FilterComparisionOperator.Contains:
					return text.IndexOf(compareText, StringComparison.CurrentCultureIgnoreCase) >= 0;
				default:
					throw new NotSupportedException(ComparisionOperator.ToString());
			}
		}

		private int Compare(object value)
		{
			if (value != null && CompareValue != null && value.GetType() == CompareValue.GetType() && value is IComparable comparable)
				return comparable.CompareTo(CompareValue);
			return string.Compare(value?.ToString() ?? string.Empty, CompareValue?.ToString() ?? string.Empty, StringComparison.CurrentCultureIgnoreCase);
		}
	}

	public class FilterConditionsCollection : IEnumerable
	{
		private readonly List<FilterCondition> m_Conditions = new List<FilterCondition>();
		private readonly Action m_Changed;

		internal FilterConditionsCollection(Action changed)
		{
			m_Changed = changed;
		}

		internal int Count => m_Conditions.Count;

		public void Add(FilterComparisionOperator comparisionOperator, object compareValue)
		{
			m_Conditions.Add(new FilterCondition(comparisionOperator, compareValue));
			m_Changed();
		}

		internal void Clear()
		{
			m_Conditions.Clear();
			m_Changed();
		}

		/// <summary>A value passes when it meets every condition.</summary>
		internal bool Matches(object value) => m_Conditions.TrueForAll(c => c.Matches(value));

		public IEnumerator GetEnumerator() => m_Conditions.ToArray().GetEnumerator();
	}

	/// <summary>The filter on one column: rows whose cell fails a condition are not shown.</summary>
	public class ColumnFilter
	{
		internal ColumnFilter(string key, Action changed)
		{
			Key = key;
			FilterConditions = new FilterConditionsCollection(changed);
		}

		internal string Key { get; }

		public FilterConditionsCollection FilterConditions { get; }

		public void ClearFilterConditions() => FilterConditions.Clear();
	}

	public class ColumnFiltersCollection : IEnumerable
	{
		private readonly Dictionary<string, ColumnFilter> m_Filters = new Dictionary<string, ColumnFilter>(StringComparer.OrdinalIgnoreCase);
		private readonly Action m_Changed;

		internal ColumnFiltersCollection(Action changed)
		{
			m_Changed = changed;
		}

		public ColumnFilter this[string key]
		{
			get
			{
				ColumnFilter filter;
				if (!m_Filters.TryGetValue(key, out filter))
				{
					filter = new ColumnFilter(key, m_Changed);
					m_Filters.Add(key, filter);
				}
				return filter;
			}
		}

		public void ClearAllFilters()
		{
			foreach (ColumnFilter filter in m_Filters.Values)
				filter.FilterConditions.Clear();
		}

		internal IEnumerable<ColumnFilter> Filters => m_Filters.Values;

		public IEnumerator GetEnumerator() => m_Filters.Values.GetEnumerator();
	}

	/// <summary>The scrolling area of the rows.</summary>
	public class RowScrollRegion
	{
		private readonly UltraGrid m_Grid;

		internal RowScrollRegion(UltraGrid grid)
		{
			m_Grid = grid;
		}

		/// <summary>The first row in view.</summary>
		public UltraGridRow FirstRow
		{
			get { return m_Grid.GetFirstDisplayedRow(); }
			set { m_Grid.SetFirstDisplayedRow(value); }
		}

		public void ScrollRowIntoView(UltraGridRow row) => m_Grid.ScrollRowIntoView(row);
	}

	/// <summary>The layout of a grid: its bands, settings and value lists.</summary>
	public class UltraGridLayout
	{
		internal UltraGridLayout(UltraGrid grid)
		{
			Grid = grid;
			Bands = new BandsCollection(this);
			BandsSerializer = new BandsSerializer(this);
			Override = new UltraGridOverride(() => Grid?.OnColumnsChanged());
			SetBand(new UltraGridBand(string.Empty, -1));
		}

		internal UltraGrid Grid { get; }

		public BandsCollection Bands { get; }

		public BandsSerializer BandsSerializer { get; }

		public UltraGridOverride Override { get; }

		public ValueListsCollection ValueLists { get; } = new ValueListsCollection();

		public GroupByBox GroupByBox { get; } = new GroupByBox();

		public EmptyRowSettings EmptyRowSettings { get; } = new EmptyRowSettings();

		public RowsCollection Rows => Grid?.Rows;

		/// <summary>The element covering the grid, for finding the row, cell or header at a point.</summary>
		public UIElement UIElement => Grid?.LayoutElement;

		public ViewStyleBand ViewStyleBand { get; set; }
		public ViewStyle ViewStyle { get; set; }
		public AppearanceBase Appearance { get; set; } = new Appearance();
		public AppearanceBase CaptionAppearance { get; set; } = new Appearance();
		public AutoFitStyle AutoFitStyle { get; set; }
		public UIElementBorderStyle BorderStyle { get; set; }
		public UIElementBorderStyle BorderStyleCaption { get; set; }
		public ScrollBounds ScrollBounds { get; set; }
		public ScrollStyle ScrollStyle { get; set; }
		public int MaxRowScrollRegions { get; set; }
		public int MaxColScrollRegions { get; set; }
		public int MaxBandDepth { get; set; }
		public DefaultableBoolean CaptionVisible { get; set; }
		public TabNavigation TabNavigation { get; set; }
		public ScrollBarLook ScrollBarLook { get; set; } = new ScrollBarLook();

		/// <summary>Replaces band 0 by a band laid out in advance.</summary>
		internal void SetBand(UltraGridBand band)
		{
			Bands.Clear();
			Bands.Add(band);
			Grid?.OnColumnsChanged();
		}
	}
}
