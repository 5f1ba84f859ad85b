// Small replacement for the Infragistics grid over plain Windows Forms: the grid control. It binds
// a list (an UltraDataSource, a binding list or any list), keeps one UltraGridRow per list item and
// shows them in a DataGridView it hosts, with per-cell editors (text, cell button, drop-down, check
// box), sorting, selection, and the grid's events raised when the user or the code does what they name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Infragistics.Win;

namespace Infragistics.Win.UltraWinGrid
{
	public class UltraGrid : Control, ISupportInitialize
	{
		private readonly GridView m_View;
		private readonly UltraGridLayout m_Layout;
		private readonly RowsCollection m_Rows;
		private readonly Selected m_Selected;
		private readonly RowScrollRegion m_ScrollRegion;
		private readonly GridUIElement m_Element;
		private readonly Dictionary<UltraGridCell, string> m_ToolTips = new Dictionary<UltraGridCell, string>();

		private object m_DataSource;
		private string m_DataMember = string.Empty;
		private IList m_List;
		private IBindingList m_NotifyingList;
		private PropertyDescriptorCollection m_Properties;
		private readonly HashSet<UltraGridColumn> m_AutoColumns = new HashSet<UltraGridColumn>();

		private int m_InitCount;
		private bool m_BindPending;
		private bool m_InLayoutInit;
		private bool m_ColumnsDirty;
		private int m_Syncing;
		private UltraGridRow m_WritingRow;
		private UltraGridRow m_ActiveRow;
		private UltraGridCell m_EditCell;
		private Control m_EditingControl;
		private Font m_BoldFont;

		public UltraGrid()
		{
			m_Layout = new UltraGridLayout(this);
			m_Rows = new RowsCollection(this);
			m_Selected = new Selected(this);
			m_ScrollRegion = new RowScrollRegion(this);

			m_View = new GridView(this);
			m_View.Dock = DockStyle.Fill;
			Controls.Add(m_View);
			m_Element = new GridUIElement(this);
		}

		#region Properties

		public UltraGridLayout DisplayLayout => m_Layout;

		public RowsCollection Rows => m_Rows;

		public Selected Selected => m_Selected;

		public RowScrollRegion ActiveRowScrollRegion => m_ScrollRegion;

		internal UIElement LayoutElement => m_Element;

		public UpdateMode UpdateMode { get; set; }

		/// <summary>
		/// Only stored and never read, whereas the real grid uses it to decide what a cancelled row
		/// update does to the row's data and to which row stays active.
		/// </summary>
		public RowUpdateCancelAction RowUpdateCancelAction { get; set; }

		/// <summary>
		/// Only stored: nothing here reads it, so the active row never follows a currency manager's
		/// position, whereas the real grid keeps them in step when this is true.
		/// </summary>
		public bool SyncWithCurrencyManager { get; set; }

		/// <summary>
		/// Only stored: the hosted view's drawing does not change with it, unlike the real grid,
		/// which turns themed drawing of its parts on or off by this value.
		/// </summary>
		public DefaultableBoolean UseOsThemes { get; set; }

		/// <summary>
		/// Only stored: no element drawing here goes through the filter, whereas the real grid
		/// hands its elements' drawing phases to a draw filter so it can draw them itself or skip
		/// them.
		/// </summary>
		public IUIElementDrawFilter DrawFilter { get; set; }

		/// <summary>The bound data: a list, a list source (UltraDataSource) or an object with DataMember.</summary>
		public object DataSource
		{
			get { return m_DataSource; }
			set
			{
				m_DataSource = value;
				RequestBind();
			}
		}

		/// <summary>The list of DataSource to show (an UltraDataSource's band key names its rows).</summary>
		public string DataMember
		{
			get { return m_DataMember; }
			set
			{
				m_DataMember = value ?? string.Empty;
				if (m_DataSource != null)
					RequestBind();
			}
		}

		public UltraGridRow ActiveRow
		{
			get { return m_ActiveRow; }
			set
			{
				if (value == m_ActiveRow)
					return;
				if (value == null)
				{
					SetActiveRow(null);
					return;
				}
				UltraGridColumn column = CurrentColumnOrFirst();
				SetCurrent(value, column);
			}
		}

		public UltraGridCell ActiveCell
		{
			get
			{
				DataGridViewCell current = m_View.CurrentCell;
				if (current == null || m_ActiveRow == null)
					return null;
				UltraGridColumn column = ColumnOf(current.ColumnIndex);
				return column != null ? m_ActiveRow.GetCell(column) : null;
			}
			set
			{
				if (value == null)
				{
					ActiveRow = null;
					return;
				}
				SetCurrent(value.Row, value.Column);
			}
		}

		/// <summary>The text in the editor of the cell being edited, or null.</summary>
		internal string EditText
		{
			get
			{
				if (m_EditCell == null)
					return null;
				if (m_EditingControl != null)
					return m_EditingControl.Text;
				DataGridViewCell cell = m_View.CurrentCell;
				return cell?.EditedFormattedValue?.ToString();
			}
		}

		#endregion

		#region Events

		public event InitializeLayoutEventHandler InitializeLayout;
		public event InitializeRowEventHandler InitializeRow;
		/// <summary>
		/// Never raised here, since no group-by rows are ever made, whereas the real grid raises it
		/// for each group-by row when rows are grouped.
		/// </summary>
		public event InitializeGroupByRowEventHandler InitializeGroupByRow;
		public event CellEventHandler CellChange;
		public event CellEventHandler AfterCellUpdate;
		public event CellEventHandler ClickCellButton;
		public event BeforeExitEditModeEventHandler BeforeExitEditMode;
		public event EventHandler AfterExitEditMode;
		public event AfterSelectChangeEventHandler AfterSelectChange;
		public event EventHandler AfterRowActivate;
		public event DoubleClickRowEventHandler DoubleClickRow;
		public event BeforeRowsDeletedEventHandler BeforeRowsDeleted;
		public event UIElementEventHandler MouseEnterElement;
		public event UIElementEventHandler MouseLeaveElement;

		protected virtual void OnInitializeLayout(InitializeLayoutEventArgs e) => InitializeLayout?.Invoke(this, e);
		protected virtual void OnInitializeRow(InitializeRowEventArgs e) => InitializeRow?.Invoke(this, e);
		protected virtual void OnInitializeGroupByRow(InitializeGroupByRowEventArgs e) => InitializeGroupByRow?.Invoke(this, e);
		protected virtual void OnCellChange(CellEventArgs e) => CellChange?.Invoke(this, e);
		protected virtual void OnAfterCellUpdate(CellEventArgs e) => AfterCellUpdate?.Invoke(this, e);
		protected virtual void OnClickCellButton(CellEventArgs e) => ClickCellButton?.Invoke(this, e);
		protected virtual void OnBeforeExitEditMode(BeforeExitEditModeEventArgs e) => BeforeExitEditMode?.Invoke(this, e);
		protected virtual void OnAfterExitEditMode() => AfterExitEditMode?.Invoke(this, EventArgs.Empty);
		protected virtual void OnAfterSelectChange(AfterSelectChangeEventArgs e) => AfterSelectChange?.Invoke(this, e);
		protected virtual void OnAfterRowActivate() => AfterRowActivate?.Invoke(this, EventArgs.Empty);
		protected virtual void OnDoubleClickRow(DoubleClickRowEventArgs e) => DoubleClickRow?.Invoke(this, e);
		protected virtual void OnBeforeRowsDeleted(BeforeRowsDeletedEventArgs e) => BeforeRowsDeleted?.Invoke(this, e);
		protected virtual void OnMouseEnterElement(UIElementEventArgs e) => MouseEnterElement?.Invoke(this, e);
		protected virtual void OnMouseLeaveElement(UIElementEventArgs e) => MouseLeaveElement?.Invoke(this, e);

		internal void RaiseMouseEnterElement(UIElement element) => OnMouseEnterElement(new UIElementEventArgs(element));
		internal void RaiseMouseLeaveElement(UIElement element) => OnMouseLeaveElement(new UIElementEventArgs(element));

		#endregion

		#region Binding

		/// <summary>
		/// hideNewColumns and hideNewBands are ignored, and binding goes on exactly as in the
		/// two-argument overload, whereas the real grid hides new columns or new bands when these
		/// are true.
		/// </summary>
		public void SetDataBinding(object dataSource, string dataMember, bool hideNewColumns, bool hideNewBands)
		{
			SetDataBinding(dataSource, dataMember);
		}

		public void SetDataBinding(object dataSource, string dataMember)
		{
			m_DataSource = dataSource;
			m_DataMember = dataMember ?? string.Empty;
			RequestBind();
		}

		public void BeginInit() => m_InitCount++;

		public void EndInit()
		{
			if (m_InitCount > 0 && --m_InitCount == 0)
			{
				if (m_BindPending)
					Bind();
				else if (m_ColumnsDirty)
					OnColumnsChanged();
			}
		}

		private void RequestBind()
		{
			if (m_InitCount > 0)
				m_BindPending = true;
			else
				Bind();
		}

		private static IList ResolveList(object source, string member)
		{
			if (source == null)
				return null;
			object list = source;
			if (source is IListSource listSource)
			{
				list = listSource.GetList();
				// An UltraDataSource has one band; its key is the member that names it.
				if (list is UltraWinDataSource.UltraDataRowsCollection)
					return (IList)list;
			}
			if (!string.IsNullOrEmpty(member))
				list = ListBindingHelper.GetList(list, member);
			if (list is IList result)
				return result;
			ArrayList items = new ArrayList();
			if (list is IEnumerable enumerable)
			{
				foreach (object item in enumerable)
					items.Add(item);
			}
			else if (list != null)
			{
				items.Add(list);
			}
			return items;
		}

		/// <summary>Binds the data: builds the columns, raises InitializeLayout (not for a null data source), then the rows with InitializeRow.</summary>
		private void Bind()
		{
			m_BindPending = false;
			EndEditing(true);
			if (m_NotifyingList != null)
				m_NotifyingList.ListChanged -= List_ListChanged;
			m_NotifyingList = null;

			m_List = ResolveList(m_DataSource, m_DataMember);
			m_Properties = m_List != null ? ListBindingHelper.GetListItemProperties(m_List) : new PropertyDescriptorCollection(null);

			UltraGridBand band = m_Layout.Bands[0];
			if (m_List is ITypedList typed && string.IsNullOrEmpty(band.Key))
				band.Key = typed.GetListName(null);
			foreach (UltraGridColumn column in band.Columns)
			{
				if (m_AutoColumns.Contains(column))
				{
					band.Columns.Remove(column);
					continue;
				}
				column.Property = FindProperty(column.Key);
			}
			m_AutoColumns.Clear();
			foreach (PropertyDescriptor property in m_Properties)
			{
				// List-valued properties would be child bands; rows are shown one level deep.
				if (property.PropertyType != typeof(string) && typeof(IList).IsAssignableFrom(property.PropertyType))
					continue;
				if (!band.Columns.Exists(property.Name))
				{
					UltraGridColumn column = new UltraGridColumn(property.Name);
					column.Property = property;
					band.Columns.Insert(band.Columns.Count, column);
					m_AutoColumns.Add(column);
				}
			}

			ClearSelection(false);
			m_Rows.Items.Clear();
			m_Rows.VisibleItems.Clear();
			m_ActiveRow = null;

			m_InLayoutInit = true;
			try
			{
				if (m_DataSource != null)
					OnInitializeLayout(new InitializeLayoutEventArgs(m_Layout));
			}
			finally
			{
				m_InLayoutInit = false;
			}

			m_NotifyingList = m_List as IBindingList;
			if (m_NotifyingList != null)
				m_NotifyingList.ListChanged += List_ListChanged;

			SyncColumns(true);
			RebuildRows(false);
		}

		private PropertyDescriptor FindProperty(string key)
		{
			return m_Properties?.Find(key, true);
		}

		private void List_ListChanged(object sender, ListChangedEventArgs e)
		{
			switch (e.ListChangedType)
			{
				case ListChangedType.ItemChanged:
					if (e.NewIndex >= 0 && e.NewIndex < m_List.Count)
					{
						UltraGridRow row = m_Rows.GetRowWithListIndex(e.NewIndex);
						if (row != null && row == m_WritingRow)
							return;
						if (row != null && ReferenceEquals(row.ListObject, m_List[e.NewIndex]))
						{
							FireInitializeRow(row, true);
							RefreshRow(row);
							return;
						}
					}
					RebuildRows(true);
					break;
				case ListChangedType.PropertyDescriptorAdded:
				case ListChangedType.PropertyDescriptorChanged:
				case ListChangedType.PropertyDescriptorDeleted:
					// New columns in the list: bind again (a new layout); else the rows are read again.
					if (SameProperties(ListBindingHelper.GetListItemProperties(m_List)))
						RebuildRows(true);
					else
						Bind();
					break;
				default:
					RebuildRows(true);
					break;
			}
		}

		/// <summary>
		/// Makes the rows match the bound list: a row is kept for an item already shown, made (with
		/// InitializeRow) for a new item and dropped for an item gone. Then sorts, filters and shows them.
		/// </summary>
		private void RebuildRows(bool reinitializeKept)
		{
			UltraGridBand band = m_Layout.Bands[0];
			if (m_EditCell != null && m_View.IsCurrentCellInEditMode && SameItemsAsRows())
			{
				// The same items as before: the edit in progress goes on; the rows are shown again.
				foreach (UltraGridRow row in m_Rows.Items)
				{
					if (reinitializeKept)
						FireInitializeRow(row, true);
					RefreshRow(row);
				}
				return;
			}
			EndEditing(true);
			Dictionary<object, UltraGridRow> old = new Dictionary<object, UltraGridRow>(ReferenceComparer.Instance);
			foreach (UltraGridRow row in m_Rows.Items)
			{
				if (row.ListObject != null && !old.ContainsKey(row.ListObject))
					old.Add(row.ListObject, row);
			}

			List<UltraGridRow> rows = new List<UltraGridRow>();
			List<UltraGridRow> created = new List<UltraGridRow>();
			List<UltraGridRow> kept = new List<UltraGridRow>();
			int count = m_List != null ? m_List.Count : 0;
			for (int i = 0; i < count; i++)
			{
				object item = m_List[i];
				UltraGridRow row;
				if (item != null && old.TryGetValue(item, out row))
				{
					old.Remove(item);
					row.ListIndex = i;
					kept.Add(row);
				}
				else
				{
					row = new UltraGridRow(this, band, item, i);
					created.Add(row);
				}
				rows.Add(row);
			}

			bool selectionChanged = false;
			foreach (UltraGridRow gone in old.Values)
			{
				gone.IsDeleted = true;
				if (m_Selected.Rows.Items.Remove(gone))
					selectionChanged = true;
				if (m_Selected.Cells.Items.RemoveAll(c => c.Row == gone) > 0)
					selectionChanged = true;
				if (m_ActiveRow == gone)
					m_ActiveRow = null;
			}

			m_Rows.Items.Clear();
			m_Rows.Items.AddRange(rows);

			foreach (UltraGridRow row in created)
				FireInitializeRow(row, false);
			if (reinitializeKept)
			{
				foreach (UltraGridRow row in kept)
					FireInitializeRow(row, true);
			}

			SortAndFill();
			if (selectionChanged)
				OnAfterSelectChange(new AfterSelectChangeEventArgs());
		}

		private bool SameProperties(PropertyDescriptorCollection properties)
		{
			if (m_Properties == null || properties.Count != m_Properties.Count)
				return false;
			for (int i = 0; i < properties.Count; i++)
			{
				if (properties[i].Name != m_Properties[i].Name || properties[i].PropertyType != m_Properties[i].PropertyType)
					return false;
			}
			return true;
		}

		private bool SameItemsAsRows()
		{
			int count = m_List != null ? m_List.Count : 0;
			if (count != m_Rows.Items.Count)
				return false;
			foreach (UltraGridRow row in m_Rows.Items)
			{
				if (row.ListIndex < 0 || row.ListIndex >= count || !ReferenceEquals(m_List[row.ListIndex], row.ListObject))
					return false;
			}
			return true;
		}

		private void FireInitializeRow(UltraGridRow row, bool reInitialize)
		{
			if (row.InInitializeRowEvent)
				return;
			row.InInitializeRowEvent = true;
			try
			{
				OnInitializeRow(new InitializeRowEventArgs(row, reInitialize));
			}
			finally
			{
				row.InInitializeRowEvent = false;
			}
		}

		/// <summary>Reads all rows from the list again.</summary>
		internal void RefreshAllRows(bool reinitialize = false)
		{
			if (m_List == null)
				return;
			RebuildRows(reinitialize);
		}

		#endregion

		#region Sorting, filtering and showing rows

		internal void OnSortChanged()
		{
			if (m_InitCount > 0 || m_InLayoutInit || m_List == null)
				return;
			UpdateSortGlyphs();
			SortAndFill();
		}

		private void SortAndFill()
		{
			UltraGridBand band = m_Layout.Bands[0];
			List<UltraGridColumn> sortColumns = new List<UltraGridColumn>();
			foreach (UltraGridColumn column in band.SortedColumns)
			{
				if (band.Columns.Contains(column))
					sortColumns.Add(column);
			}
			if (sortColumns.Count > 0)
			{
				List<UltraGridRow> items = m_Rows.Items;
				Dictionary<UltraGridRow, int> order = new Dictionary<UltraGridRow, int>();
				for (int i = 0; i < items.Count; i++)
					order[items[i]] = i;
				items.Sort((a, b) =>
				{
					foreach (UltraGridColumn column in sortColumns)
					{
						int result = CompareCells(a.GetCell(column), b.GetCell(column));
						if (column.SortIndicator == SortIndicator.Descending)
							result = -result;
						if (result != 0)
							return result;
					}
					return order[a].CompareTo(order[b]);
				});
			}

			m_Rows.VisibleItems.Clear();
			List<ColumnFilter> filters = new List<ColumnFilter>();
			foreach (ColumnFilter filter in m_Rows.ColumnFilters.Filters)
			{
				if (filter.FilterConditions.Count > 0 && band.Columns.Exists(filter.Key))
					filters.Add(filter);
			}
			foreach (UltraGridRow row in m_Rows.Items)
			{
				if (filters.TrueForAll(f => f.FilterConditions.Matches(row.Cells[f.Key].Value)))
					m_Rows.VisibleItems.Add(row);
			}
			FillView();
		}

		private int CompareCells(UltraGridCell a, UltraGridCell b)
		{
			if (a.Column.SortComparer != null)
				return a.Column.SortComparer.Compare(a, b);
			object x = a.Value, y = b.Value;
			if (x == DBNull.Value) x = null;
			if (y == DBNull.Value) y = null;
			if (x == null || y == null)
				return x == null ? (y == null ? 0 : -1) : 1;
			if (x.GetType() == y.GetType() && x is IComparable comparable && !(x is string))
				return comparable.CompareTo(y);
			return string.Compare(GetDisplayText(a), GetDisplayText(b), StringComparison.CurrentCultureIgnoreCase);
		}

		private void UpdateSortGlyphs()
		{
			foreach (DataGridViewColumn viewColumn in m_View.Columns)
			{
				UltraGridColumn column = viewColumn.Tag as UltraGridColumn;
				if (column == null)
					continue;
				viewColumn.HeaderCell.SortGlyphDirection = column.SortIndicator == SortIndicator.Ascending ? SortOrder.Ascending
					: column.SortIndicator == SortIndicator.Descending ? SortOrder.Descending : SortOrder.None;
			}
		}

		/// <summary>Shows the visible rows in the view, keeping the selection and the active row.</summary>
		private void FillView()
		{
			if (m_InitCount > 0 || m_InLayoutInit)
				return;
			m_Syncing++;
			try
			{
				EndEditing(true);
				if (m_ColumnsDirty)
					SyncColumns(false);
				m_View.Rows.Clear();
				List<UltraGridRow> visible = m_Rows.VisibleItems;
				if (visible.Count > 0 && m_View.Columns.Count > 0)
				{
					m_View.Rows.Add(visible.Count);
					for (int i = 0; i < visible.Count; i++)
					{
						DataGridViewRow viewRow = m_View.Rows[i];
						viewRow.Tag = visible[i];
						FillViewRow(viewRow, visible[i]);
					}
				}
				ApplySelectionToView();
				UltraGridRow active = m_ActiveRow;
				if (active != null && visible.Contains(active))
					SetViewCurrent(active, CurrentColumnOrFirst());
				else
				{
					m_ActiveRow = null;
					TrySetCurrentCell(null);
				}
				m_Element.Invalidate();
			}
			finally
			{
				m_Syncing--;
			}
		}

		private void FillViewRow(DataGridViewRow viewRow, UltraGridRow row)
		{
			foreach (DataGridViewColumn viewColumn in m_View.Columns)
			{
				UltraGridColumn column = viewColumn.Tag as UltraGridColumn;
				if (column != null)
					UpdateViewCell(viewRow, viewColumn.Index, row.GetCell(column));
			}
		}

		private DataGridViewRow ViewRowOf(UltraGridRow row)
		{
			int index = m_Rows.VisibleItems.IndexOf(row);
			if (index < 0 || index >= m_View.Rows.Count)
				return null;
			DataGridViewRow viewRow = m_View.Rows[index];
			return viewRow.Tag == row ? viewRow : null;
		}

		private int ViewColumnIndexOf(UltraGridColumn column)
		{
			foreach (DataGridViewColumn viewColumn in m_View.Columns)
			{
				if (viewColumn.Tag == column)
					return viewColumn.Index;
			}
			return -1;
		}

		private UltraGridColumn ColumnOf(int viewColumnIndex)
		{
			if (viewColumnIndex < 0 || viewColumnIndex >= m_View.Columns.Count)
				return null;
			return m_View.Columns[viewColumnIndex].Tag as UltraGridColumn;
		}

		private UltraGridRow RowOf(int viewRowIndex)
		{
			if (viewRowIndex < 0 || viewRowIndex >= m_View.Rows.Count)
				return null;
			return m_View.Rows[viewRowIndex].Tag as UltraGridRow;
		}

		/// <summary>Shows the rows' values again.</summary>
		internal void RefreshRow(UltraGridRow row)
		{
			DataGridViewRow viewRow = ViewRowOf(row);
			if (viewRow == null)
				return;
			m_Syncing++;
			try
			{
				FillViewRow(viewRow, row);
			}
			finally
			{
				m_Syncing--;
			}
		}

		internal void RefreshCellType(UltraGridCell cell)
		{
			DataGridViewRow viewRow = ViewRowOf(cell.Row);
			int columnIndex = ViewColumnIndexOf(cell.Column);
			if (viewRow == null || columnIndex < 0)
				return;
			m_Syncing++;
			try
			{
				UpdateViewCell(viewRow, columnIndex, cell);
			}
			finally
			{
				m_Syncing--;
			}
		}

		private enum CellKind { Text, TextWithButton, Combo, Check, Button, Image }

		private CellKind KindOf(UltraGridCell cell)
		{
			// A cell with no value that shows an image (an icon column) is an image cell.
			if (!cell.Column.IsBound && cell.Appearance.Image is Image && (cell.Value == null || cell.Value == DBNull.Value))
				return CellKind.Image;
			switch (cell.StyleResolved)
			{
				case ColumnStyle.DropDown:
				case ColumnStyle.DropDownList:
				case ColumnStyle.DropDownValidate:
					return cell.ValueListResolved != null ? CellKind.Combo : CellKind.Text;
				case ColumnStyle.EditButton:
				case ColumnStyle.TextBox:
					return CellKind.TextWithButton;
				case ColumnStyle.CheckBox:
				case ColumnStyle.TriStateCheckBox:
					return CellKind.Check;
				case ColumnStyle.Button:
					return CellKind.Button;
				case ColumnStyle.Edit:
					return CellKind.Text;
				default:
					if (cell.ValueListResolved != null)
						return CellKind.Combo;
					if (cell.Column.DataType == typeof(bool))
						return CellKind.Check;
					return CellKind.Text;
			}
		}

		/// <summary>Puts the cell's editor (a cell of the right kind) and its value into the view.</summary>
		private void UpdateViewCell(DataGridViewRow viewRow, int columnIndex, UltraGridCell cell)
		{
			DataGridViewCell viewCell = viewRow.Cells[columnIndex];
			if (m_EditCell == cell && viewCell.IsInEditMode)
				return;
			CellKind kind = KindOf(cell);
			DataGridViewCell wanted = viewCell;
			switch (kind)
			{
				case CellKind.Combo:
					if (!(viewCell is ButtonTextCell dropDownCell) || !dropDownCell.IsDropDown)
						wanted = new ButtonTextCell { IsDropDown = true };
					break;
				case CellKind.TextWithButton:
					if (!(viewCell is ButtonTextCell buttonCell) || buttonCell.IsDropDown)
						wanted = new ButtonTextCell();
					break;
				case CellKind.Check:
					if (!(viewCell is DataGridViewCheckBoxCell))
						wanted = new DataGridViewCheckBoxCell { ThreeState = cell.StyleResolved == ColumnStyle.TriStateCheckBox };
					break;
				case CellKind.Button:
					if (!(viewCell is DataGridViewButtonCell))
						wanted = new DataGridViewButtonCell();
					break;
				case CellKind.Image:
					if (!(viewCell is DataGridViewImageCell))
						wanted = new DataGridViewImageCell();
					break;
				default:
					if (viewCell.GetType() != typeof(DataGridViewTextBoxCell))
						wanted = new DataGridViewTextBoxCell();
					break;
			}
			if (wanted != viewCell)
			{
				// The current cell is let go while it is replaced (the view keeps no stale current cell).
				bool wasCurrent = m_View.CurrentCell == viewCell;
				if (wasCurrent)
					TrySetCurrentCell(null);
				viewRow.Cells[columnIndex] = wanted;
				// Mono's cell collection inserts the new cell before the old one instead of replacing it.
				if (viewRow.Cells.Count > m_View.Columns.Count && viewRow.Cells[columnIndex + 1] == viewCell)
					viewRow.Cells.RemoveAt(columnIndex + 1);
				viewCell = wanted;
				if (wasCurrent)
					TrySetCurrentCell(viewCell);
			}

			if (kind == CellKind.Check)
				viewCell.Value = ToBool(cell.Value);
			else if (kind == CellKind.Image)
				viewCell.Value = cell.Appearance.Image;
			else
				viewCell.Value = GetDisplayText(cell);
			bool bold = cell.Appearance.FontData.Bold == DefaultableBoolean.True;
			if (bold != (viewCell.Style.Font != null && viewCell.Style.Font.Bold))
			{
				if (bold && (m_BoldFont == null || !m_BoldFont.FontFamily.Equals(m_View.Font.FontFamily) || m_BoldFont.Size != m_View.Font.Size))
					m_BoldFont = new Font(m_View.Font, FontStyle.Bold);
				viewCell.Style.Font = bold ? m_BoldFont : null;
			}
			viewCell.ReadOnly = !IsCellEditable(cell) || (kind == CellKind.Combo && cell.StyleResolved != ColumnStyle.DropDown);
			viewCell.Style.ForeColor = cell.Activation == Activation.Disabled ? SystemColors.GrayText : Color.Empty;
			string tip;
			viewCell.ToolTipText = m_ToolTips.TryGetValue(cell, out tip) ? tip : string.Empty;
		}

		private static bool ToBool(object value)
		{
			if (value is bool b)
				return b;
			if (value == null || value == DBNull.Value)
				return false;
			bool parsed;
			return bool.TryParse(value.ToString(), out parsed) && parsed;
		}

		/// <summary>The text shown for the cell's value (a value list's display text when it has one).</summary>
		internal string GetDisplayText(UltraGridCell cell) => GetDisplayText(cell, cell.Value);

		internal string GetDisplayText(UltraGridCell cell, object value)
		{
			if (value == null || value == DBNull.Value)
				return string.Empty;
			ValueList list = cell.ValueListResolved;
			if (list != null)
			{
				ValueListItem item = list.FindByDataValue(value);
				if (item == null)
				{
					foreach (ValueListItem candidate in list.ValueListItems)
					{
						if (candidate.DataValue != null && candidate.DataValue.ToString() == value.ToString())
						{
							item = candidate;
							break;
						}
					}
				}
				if (item != null)
					return item.DisplayText;
			}
			return Convert.ToString(value);
		}

		/// <summary>The value to store for the text chosen or typed in a cell's editor.</summary>
		private object ParseCellText(UltraGridCell cell, object edited)
		{
			if (KindOf(cell) == CellKind.Check)
			{
				bool isChecked = edited is CheckState state ? state == CheckState.Checked : ToBool(edited);
				if (cell.Column.DataType == typeof(string))
					return isChecked.ToString();
				return isChecked;
			}
			string text = edited == null || edited == DBNull.Value ? string.Empty : edited.ToString();
			ValueList list = cell.ValueListResolved;
			if (list != null)
			{
				ValueListItem item = list.FindByDisplayText(text);
				if (item != null)
					return item.DataValue;
			}
			Type type = cell.Column.DataType;
			if (type == typeof(string) || type == typeof(object))
				return text;
			if (text.Length == 0)
				return cell.Column.Nullable == Nullable.EmptyString ? (object)string.Empty : null;
			Type underlying = System.Nullable.GetUnderlyingType(type) ?? type;
			TypeConverter converter = TypeDescriptor.GetConverter(underlying);
			if (converter.CanConvertFrom(typeof(string)))
				return converter.ConvertFromString(text);
			return text;
		}

		private UltraGridOverride BandOverride => m_Layout.Bands[0].Override;

		private DefaultableBoolean Resolve(DefaultableBoolean band, DefaultableBoolean layout) => band != DefaultableBoolean.Default ? band : layout;

		private bool AllowUpdate => Resolve(BandOverride.AllowUpdate, m_Layout.Override.AllowUpdate) != DefaultableBoolean.False;

		private bool AllowDelete => Resolve(BandOverride.AllowDelete, m_Layout.Override.AllowDelete) == DefaultableBoolean.True;

		private SelectType SelectTypeRow => BandOverride.SelectTypeRow != SelectType.Default ? BandOverride.SelectTypeRow : m_Layout.Override.SelectTypeRow;

		private SelectType SelectTypeCell => BandOverride.SelectTypeCell != SelectType.Default ? BandOverride.SelectTypeCell : m_Layout.Override.SelectTypeCell;

		private HeaderClickAction HeaderClickAction => BandOverride.HeaderClickAction != HeaderClickAction.Default ? BandOverride.HeaderClickAction : m_Layout.Override.HeaderClickAction;

		private CellClickAction ClickActionOf(UltraGridColumn column)
		{
			if (column.CellClickAction != CellClickAction.Default)
				return column.CellClickAction;
			if (BandOverride.CellClickAction != CellClickAction.Default)
				return BandOverride.CellClickAction;
			return m_Layout.Override.CellClickAction;
		}

		/// <summary>Whether the cell's value may be changed by the user (update allowed, cell activation AllowEdit).</summary>
		private bool CanUpdateCell(UltraGridCell cell)
		{
			if (!AllowUpdate || cell.Activation != Activation.AllowEdit)
				return false;
			return !cell.Column.IsBound || !cell.Column.Property.IsReadOnly;
		}

		private bool IsCellEditable(UltraGridCell cell)
		{
			if (!CanUpdateCell(cell))
				return false;
			CellClickAction action = ClickActionOf(cell.Column);
			if (action == CellClickAction.RowSelect || action == CellClickAction.CellSelect)
				return false;
			return !cell.Column.IsBound || !cell.Column.Property.IsReadOnly;
		}

		#endregion

		#region Columns

		internal void OnColumnsChanged()
		{
			if (m_Layout == null || m_View == null)
				return;
			if (m_InitCount > 0 || m_InLayoutInit)
			{
				m_ColumnsDirty = true;
				return;
			}
			SyncColumns(false);
		}

		/// <summary>Makes the view's columns match the band's: caption, order, width, hidden, read-only.</summary>
		private void SyncColumns(bool force)
		{
			if (m_InitCount > 0 || m_InLayoutInit)
			{
				m_ColumnsDirty = true;
				return;
			}
			m_ColumnsDirty = false;
			UltraGridBand band = m_Layout.Bands[0];
			List<UltraGridColumn> columns = new List<UltraGridColumn>();
			foreach (UltraGridColumn column in band.Columns)
				columns.Add(column);

			// The view's columns stand in the order of the headers' visible positions.
			List<UltraGridColumn> byPosition = new List<UltraGridColumn>(columns);
			Dictionary<UltraGridColumn, int> bandOrder = new Dictionary<UltraGridColumn, int>();
			for (int i = 0; i < columns.Count; i++)
				bandOrder[columns[i]] = i;
			byPosition.Sort((a, b) =>
			{
				int pa = a.Header.VisiblePosition >= 0 ? a.Header.VisiblePosition : int.MaxValue;
				int pb = b.Header.VisiblePosition >= 0 ? b.Header.VisiblePosition : int.MaxValue;
				return pa != pb ? pa.CompareTo(pb) : bandOrder[a].CompareTo(bandOrder[b]);
			});

			bool same = m_View.Columns.Count == byPosition.Count;
			for (int i = 0; same && i < byPosition.Count; i++)
				same = m_View.Columns[i].Tag == byPosition[i];

			m_Syncing++;
			try
			{
				if (!same)
				{
					EndEditing(true);
					m_View.Rows.Clear();
					m_View.Columns.Clear();
					foreach (UltraGridColumn column in byPosition)
					{
						DataGridViewColumn viewColumn = new DataGridViewTextBoxColumn();
						viewColumn.Name = column.Key;
						viewColumn.Tag = column;
						viewColumn.SortMode = DataGridViewColumnSortMode.Programmatic;
						m_View.Columns.Add(viewColumn);
					}
				}

				Dictionary<UltraGridColumn, int> order = new Dictionary<UltraGridColumn, int>();
				for (int i = 0; i < byPosition.Count; i++)
					order[byPosition[i]] = i;

				bool allRowSelect = true;
				UltraGridColumn lastVisible = null;
				for (int i = 0; i < byPosition.Count; i++)
				{
					UltraGridColumn column = byPosition[i];
					DataGridViewColumn viewColumn = m_View.Columns[order[column]];
					viewColumn.HeaderText = column.Header.Caption;
					viewColumn.ToolTipText = column.Header.ToolTipText ?? string.Empty;
					viewColumn.Visible = !column.Hidden;
					viewColumn.Width = Math.Max(column.Width, viewColumn.MinimumWidth);
					viewColumn.Resizable = column.LockedWidth ? DataGridViewTriState.False : DataGridViewTriState.NotSet;
					viewColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.NotSet;
					viewColumn.FillWeight = Math.Max(1, column.Width);
					if (!column.Hidden)
					{
						lastVisible = column;
						if (ClickActionOf(column) != CellClickAction.RowSelect)
							allRowSelect = false;
					}
				}

				if (m_Layout.AutoFitStyle == AutoFitStyle.ResizeAllColumns)
					m_View.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
				else
				{
					m_View.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
					if (m_Layout.AutoFitStyle == AutoFitStyle.ExtendLastColumn && lastVisible != null)
						m_View.Columns[order[lastVisible]].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
				}

				m_View.ColumnHeadersVisible = m_Layout.Bands[0].ColHeadersVisible;
				m_View.RowHeadersVisible = Resolve(BandOverride.RowSelectors, m_Layout.Override.RowSelectors) != DefaultableBoolean.False;
				bool rowSelect = allRowSelect && columns.Count > 0 || SelectTypeCell == SelectType.None && SelectTypeRow != SelectType.None && !AllowUpdate;
				m_View.SelectionMode = rowSelect ? DataGridViewSelectionMode.FullRowSelect : DataGridViewSelectionMode.RowHeaderSelect;
				SelectType rowType = SelectTypeRow;
				SelectType cellType = SelectTypeCell;
				m_View.MultiSelect = rowType == SelectType.Default || rowType == SelectType.Extended || rowType == SelectType.ExtendedAutoDrag
					|| cellType == SelectType.Extended || cellType == SelectType.ExtendedAutoDrag;
				m_View.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
				UpdateSortGlyphs();

				if (!same || force)
				{
					if (!force)
						FillView();
				}
				else
				{
					foreach (DataGridViewRow viewRow in m_View.Rows)
					{
						if (viewRow.Tag is UltraGridRow row)
							FillViewRow(viewRow, row);
					}
				}
			}
			finally
			{
				m_Syncing--;
			}
		}

		internal void AutoResizeColumn(UltraGridColumn column)
		{
			int index = ViewColumnIndexOf(column);
			if (index >= 0 && m_View.Columns[index].AutoSizeMode != DataGridViewAutoSizeColumnMode.Fill && m_View.AutoSizeColumnsMode != DataGridViewAutoSizeColumnsMode.Fill)
			{
				m_View.AutoResizeColumn(index, DataGridViewAutoSizeColumnMode.AllCells);
				column.Width = m_View.Columns[index].Width;
			}
		}

		internal void AutoResizeRow(UltraGridRow row)
		{
			DataGridViewRow viewRow = ViewRowOf(row);
			if (viewRow != null)
				m_View.AutoResizeRow(viewRow.Index, DataGridViewAutoSizeRowMode.AllCells);
		}

		#endregion

		#region Cell values

		/// <summary>Stores a cell's value (into the list item for a bound column), shows it and raises AfterCellUpdate and InitializeRow.</summary>
		internal void SetCellValue(UltraGridCell cell, object value)
		{
			UltraGridRow previous = m_WritingRow;
			m_WritingRow = cell.Row;
			try
			{
				cell.StoreValue(value);
			}
			finally
			{
				m_WritingRow = previous;
			}
			RefreshCellType(cell);
			OnAfterCellUpdate(new CellEventArgs(cell));
			if (!cell.Row.InInitializeRowEvent)
			{
				FireInitializeRow(cell.Row, true);
				RefreshRow(cell.Row);
			}
		}

		/// <summary>The active cell when it is in the column, else null.</summary>
		internal UltraGridCell GetActiveCellOf(UltraGridColumn column)
		{
			UltraGridCell cell = ActiveCell;
			return cell != null && cell.Column == column ? cell : null;
		}

		internal string GetCellToolTip(UltraGridCell cell)
		{
			string tip;
			return m_ToolTips.TryGetValue(cell, out tip) ? tip : null;
		}

		internal void SetCellToolTip(UltraGridCell cell, string text)
		{
			m_ToolTips[cell] = text;
			RefreshCellType(cell);
		}

		#endregion

		#region Editing

		internal bool IsCellInEditMode(UltraGridCell cell) => cell != null && cell == m_EditCell && m_View.IsCurrentCellInEditMode;

		/// <summary>Writes the text being edited into the cell (the cell stays in edit mode).</summary>
		internal bool CommitEdit(bool keepEditing)
		{
			if (m_PendingCell != null)
				CommitPending();
			if (m_EditCell == null || !m_View.IsCurrentCellInEditMode)
				return true;
			return m_View.CommitEdit(DataGridViewDataErrorContexts.Commit);
		}

		/// <summary>Leaves edit mode; when force is false the BeforeExitEditMode handlers may refuse.</summary>
		private bool ExitEditMode(bool cancel)
		{
			if (m_EditCell == null || !m_View.IsCurrentCellInEditMode)
				return true;
			if (cancel)
			{
				BeforeExitEditModeEventArgs args = new BeforeExitEditModeEventArgs(false, true);
				OnBeforeExitEditMode(args);
				if (args.Cancel)
					return false;
				m_CancellingExit = true;
				try
				{
					m_View.CancelEdit();
					m_View.EndEdit();
				}
				finally
				{
					m_CancellingExit = false;
				}
				return !m_View.IsCurrentCellInEditMode;
			}
			return m_View.EndEdit() && !m_View.IsCurrentCellInEditMode;
		}

		private void EndEditing(bool force)
		{
			if (m_EditCell == null || !m_View.IsCurrentCellInEditMode)
				return;
			if (force)
				m_ForcingExit = true;
			try
			{
				m_View.EndEdit();
				if (m_View.IsCurrentCellInEditMode)
				{
					m_View.CancelEdit();
					m_View.EndEdit();
				}
			}
			catch (InvalidOperationException)
			{
			}
			finally
			{
				m_ForcingExit = false;
			}
		}

		private bool m_ForcingExit;
		private bool m_CancellingExit;
		private UltraGridCell m_PendingCell;
		private object m_PendingValue;

		/// <summary>The cell whose value was chosen from its list and is not committed yet, or null.</summary>
		internal UltraGridCell PendingCell => m_PendingCell;

		internal object PendingValue => m_PendingValue;

		private void CommitPending()
		{
			UltraGridCell cell = m_PendingCell;
			m_PendingCell = null;
			if (cell != null && !cell.Row.IsDeleted)
				SetCellValue(cell, m_PendingValue);
		}

		/// <summary>Commits all pending edits to the bound list.</summary>
		public void UpdateData()
		{
			if (m_EditCell != null && m_View.IsCurrentCellInEditMode)
				m_View.EndEdit();
		}

		public bool PerformAction(UltraGridAction action)
		{
			switch (action)
			{
				case UltraGridAction.EnterEditMode:
				case UltraGridAction.EditCell:
					if (m_View.CurrentCell == null)
						return false;
					if (!m_View.IsCurrentCellInEditMode)
					{
						if (!Focused && !m_View.Focused && CanFocus)
							m_View.Focus();
						m_View.BeginEdit(true);
					}
					return m_View.IsCurrentCellInEditMode;
				case UltraGridAction.ExitEditMode:
					return ExitEditMode(false);
				case UltraGridAction.CommitChanges:
				case UltraGridAction.CommitRow:
				case UltraGridAction.CommitCurrentRow:
					return ExitEditMode(false);
				case UltraGridAction.CancelRowEditForm:
				case UltraGridAction.CancelRowUpdate:
				case UltraGridAction.UndoCell:
					return ExitEditMode(true);
				case UltraGridAction.NextCell:
				case UltraGridAction.PrevCell:
					return MoveCell(action == UltraGridAction.NextCell ? 1 : -1);
			}
			// Any other action does nothing here and gives false, whereas the real grid carries
			// out many more actions, such as moving to the next or the first row.
			return false;
		}

		private bool MoveCell(int step)
		{
			DataGridViewCell current = m_View.CurrentCell;
			if (current == null)
				return false;
			List<DataGridViewColumn> visible = new List<DataGridViewColumn>();
			foreach (DataGridViewColumn column in m_View.Columns)
			{
				if (column.Visible)
					visible.Add(column);
			}
			visible.Sort((a, b) => a.DisplayIndex.CompareTo(b.DisplayIndex));
			int position = visible.IndexOf(m_View.Columns[current.ColumnIndex]) + step;
			int rowIndex = current.RowIndex;
			if (position >= visible.Count) { position = 0; rowIndex++; }
			if (position < 0) { position = visible.Count - 1; rowIndex--; }
			UltraGridRow row = RowOf(rowIndex);
			if (row == null || visible.Count == 0)
				return false;
			SetCurrent(row, visible[position].Tag as UltraGridColumn);
			return true;
		}

		#endregion

		#region Rows: add, delete

		internal UltraGridRow AddNewRow(UltraGridBand band)
		{
			if (m_List == null)
				return null;
			ExitEditMode(false);
			object item;
			if (m_List is IBindingList bindingList && bindingList.AllowNew)
			{
				item = bindingList.AddNew();
				int index = m_List.IndexOf(item);
				(m_List as ICancelAddNew)?.EndNew(index);
			}
			else
			{
				Type itemType = ListBindingHelper.GetListItemType(m_List);
				item = Activator.CreateInstance(itemType);
				m_List.Add(item);
			}
			if (m_NotifyingList == null)
				RebuildRows(false);
			UltraGridRow row = m_Rows.Items.Find(r => ReferenceEquals(r.ListObject, item));
			if (row == null)
			{
				RebuildRows(false);
				row = m_Rows.Items.Find(r => ReferenceEquals(r.ListObject, item));
			}
			if (row != null)
			{
				foreach (UltraGridColumn column in band.Columns)
				{
					if (column.IsBound && column.DefaultCellValue != null && !column.Property.IsReadOnly)
					{
						object value = column.DefaultCellValue;
						Type type = System.Nullable.GetUnderlyingType(column.Property.PropertyType) ?? column.Property.PropertyType;
						if (value is string text && type != typeof(string) && type != typeof(object))
						{
							TypeConverter converter = TypeDescriptor.GetConverter(type);
							if (converter.CanConvertFrom(typeof(string)))
								value = converter.ConvertFromString(text);
						}
						row.GetCell(column).Value = value;
					}
				}
			}
			return row;
		}

		/// <summary>Deletes the selected rows (those of the selected cells too).</summary>
		public bool DeleteSelectedRows(bool displayPrompt)
		{
			List<UltraGridRow> rows = new List<UltraGridRow>(m_Selected.Rows.Items);
			foreach (UltraGridCell cell in m_Selected.Cells.Items)
			{
				if (!rows.Contains(cell.Row))
					rows.Add(cell.Row);
			}
			if (rows.Count == 0)
				return false;
			return DeleteRows(rows.ToArray(), displayPrompt);
		}

		/// <summary>Removes the rows' items from the bound list after BeforeRowsDeleted (and the user, when asked) agree.</summary>
		internal bool DeleteRows(UltraGridRow[] rows, bool displayPrompt)
		{
			if (m_List == null || m_List.IsReadOnly || m_List.IsFixedSize)
				return false;
			BeforeRowsDeletedEventArgs args = new BeforeRowsDeletedEventArgs(displayPrompt);
			OnBeforeRowsDeleted(args);
			if (args.Cancel)
				return false;
			if (args.DisplayPromptMsg)
			{
				string text = rows.Length == 1 ? "You have selected 1 row for deletion." : "You have selected " + rows.Length + " rows for deletion.";
				if (MessageBox.Show(FindForm(), text + Environment.NewLine + "Choose Yes to delete the rows or No to exit.", "Delete Rows",
					MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
					return false;
			}
			EndEditing(true);
			foreach (UltraGridRow row in rows)
			{
				if (!row.IsDeleted && row.ListObject != null)
				{
					int index = m_List.IndexOf(row.ListObject);
					if (index >= 0)
						m_List.RemoveAt(index);
				}
			}
			if (m_NotifyingList == null)
				RebuildRows(false);
			return true;
		}

		#endregion

		#region Selection and active row

		internal void SetRowSelected(UltraGridRow row, bool selected)
		{
			if (selected)
			{
				if (!MultiSelectRows)
					ClearSelectedRows(false);
				ClearSelectedCells(false);
				if (!m_Selected.Rows.Items.Contains(row))
					m_Selected.Rows.Items.Add(row);
			}
			else
			{
				m_Selected.Rows.Items.Remove(row);
			}
			row.SetSelectedState(selected);
			ApplySelectionToView();
			OnAfterSelectChange(new AfterSelectChangeEventArgs());
		}

		internal void SetCellSelected(UltraGridCell cell, bool selected)
		{
			if (selected)
			{
				ClearSelectedRows(false);
				if (!m_Selected.Cells.Items.Contains(cell))
					m_Selected.Cells.Items.Add(cell);
			}
			else
			{
				m_Selected.Cells.Items.Remove(cell);
			}
			cell.SetSelectedState(selected);
			ApplySelectionToView();
			OnAfterSelectChange(new AfterSelectChangeEventArgs());
		}

		private bool MultiSelectRows
		{
			get
			{
				SelectType type = SelectTypeRow;
				return type == SelectType.Default || type == SelectType.Extended || type == SelectType.ExtendedAutoDrag;
			}
		}

		internal void ClearSelectedRows(bool raise)
		{
			if (m_Selected.Rows.Items.Count == 0)
				return;
			foreach (UltraGridRow row in m_Selected.Rows.Items)
				row.SetSelectedState(false);
			m_Selected.Rows.Items.Clear();
			if (raise)
			{
				ApplySelectionToView();
				OnAfterSelectChange(new AfterSelectChangeEventArgs());
			}
		}

		internal void ClearSelectedCells(bool raise)
		{
			if (m_Selected.Cells.Items.Count == 0)
				return;
			foreach (UltraGridCell cell in m_Selected.Cells.Items)
				cell.SetSelectedState(false);
			m_Selected.Cells.Items.Clear();
			if (raise)
			{
				ApplySelectionToView();
				OnAfterSelectChange(new AfterSelectChangeEventArgs());
			}
		}

		private void ClearSelection(bool raise)
		{
			ClearSelectedRows(raise);
			ClearSelectedCells(raise);
		}

		/// <summary>Shows the selection in the view.</summary>
		private void ApplySelectionToView()
		{
			m_Syncing++;
			try
			{
				m_View.ClearSelection();
				foreach (UltraGridRow row in m_Selected.Rows.Items)
				{
					DataGridViewRow viewRow = ViewRowOf(row);
					if (viewRow != null)
						viewRow.Selected = true;
				}
				foreach (UltraGridCell cell in m_Selected.Cells.Items)
				{
					DataGridViewRow viewRow = ViewRowOf(cell.Row);
					int column = ViewColumnIndexOf(cell.Column);
					if (viewRow != null && column >= 0)
						viewRow.Cells[column].Selected = true;
				}
			}
			finally
			{
				m_Syncing--;
			}
		}

		/// <summary>Takes the selection the user made in the view and raises AfterSelectChange when it changed.</summary>
		private void View_SelectionChanged(object sender, EventArgs e)
		{
			if (m_Syncing > 0)
				return;
			List<UltraGridRow> rows = new List<UltraGridRow>();
			foreach (DataGridViewRow viewRow in m_View.SelectedRows)
			{
				if (viewRow.Tag is UltraGridRow row)
					rows.Add(row);
			}
			rows.Sort((a, b) => a.VisibleIndex.CompareTo(b.VisibleIndex));
			List<UltraGridCell> cells = new List<UltraGridCell>();
			if (SelectTypeCell != SelectType.None)
			{
				foreach (DataGridViewCell viewCell in m_View.SelectedCells)
				{
					UltraGridRow row = RowOf(viewCell.RowIndex);
					UltraGridColumn column = ColumnOf(viewCell.ColumnIndex);
					if (row != null && column != null && !rows.Contains(row))
						cells.Add(row.GetCell(column));
				}
			}
			bool changed = !SameItems(rows, m_Selected.Rows.Items) || !SameItems(cells, m_Selected.Cells.Items);
			if (!changed)
				return;
			foreach (UltraGridRow row in m_Selected.Rows.Items)
				row.SetSelectedState(false);
			foreach (UltraGridCell cell in m_Selected.Cells.Items)
				cell.SetSelectedState(false);
			m_Selected.Rows.Items.Clear();
			m_Selected.Rows.Items.AddRange(rows);
			m_Selected.Cells.Items.Clear();
			m_Selected.Cells.Items.AddRange(cells);
			foreach (UltraGridRow row in rows)
				row.SetSelectedState(true);
			foreach (UltraGridCell cell in cells)
				cell.SetSelectedState(true);
			OnAfterSelectChange(new AfterSelectChangeEventArgs());
		}

		private static bool SameItems<T>(List<T> a, List<T> b)
		{
			if (a.Count != b.Count)
				return false;
			foreach (T item in a)
			{
				if (!b.Contains(item))
					return false;
			}
			return true;
		}

		private UltraGridColumn CurrentColumnOrFirst()
		{
			UltraGridColumn column = m_View.CurrentCell != null ? ColumnOf(m_View.CurrentCell.ColumnIndex) : null;
			if (column != null && !column.Hidden)
				return column;
			DataGridViewColumn first = m_View.Columns.GetFirstColumn(DataGridViewElementStates.Visible);
			return first?.Tag as UltraGridColumn;
		}

		private void SetCurrent(UltraGridRow row, UltraGridColumn column)
		{
			if (row.Grid != this || row.IsDeleted)
				return;
			m_Syncing++;
			try
			{
				SetViewCurrent(row, column);
				ApplySelectionToView();
			}
			finally
			{
				m_Syncing--;
			}
			SetActiveRow(row);
		}

		private void SetViewCurrent(UltraGridRow row, UltraGridColumn column)
		{
			DataGridViewRow viewRow = ViewRowOf(row);
			int columnIndex = column != null ? ViewColumnIndexOf(column) : -1;
			if (viewRow == null)
				return;
			if (columnIndex < 0 || !m_View.Columns[columnIndex].Visible)
			{
				DataGridViewColumn first = m_View.Columns.GetFirstColumn(DataGridViewElementStates.Visible);
				columnIndex = first != null ? first.Index : -1;
			}
			if (columnIndex >= 0)
				TrySetCurrentCell(viewRow.Cells[columnIndex]);
		}

		private void TrySetCurrentCell(DataGridViewCell cell)
		{
			try
			{
				if (m_View.CurrentCell != cell)
					m_View.CurrentCell = cell;
			}
			catch (InvalidOperationException)
			{
			}
		}

		private void SetActiveRow(UltraGridRow row)
		{
			if (row == m_ActiveRow)
				return;
			m_ActiveRow = row;
			if (row == null)
			{
				m_Syncing++;
				try
				{
					TrySetCurrentCell(null);
				}
				finally
				{
					m_Syncing--;
				}
			}
			if (row != null)
				OnAfterRowActivate();
		}

		internal UltraGridRow GetFirstDisplayedRow()
		{
			int index = m_View.FirstDisplayedScrollingRowIndex;
			return RowOf(index);
		}

		internal void SetFirstDisplayedRow(UltraGridRow row)
		{
			DataGridViewRow viewRow = row != null ? ViewRowOf(row) : null;
			if (viewRow != null)
			{
				try
				{
					m_View.FirstDisplayedScrollingRowIndex = viewRow.Index;
				}
				catch (InvalidOperationException)
				{
				}
			}
		}

		internal void ScrollRowIntoView(UltraGridRow row)
		{
			DataGridViewRow viewRow = row != null ? ViewRowOf(row) : null;
			if (viewRow != null && !viewRow.Displayed)
				SetFirstDisplayedRow(row);
		}

		#endregion

		#region Elements (hit-testing)

		internal UIElement GetCellElement(UltraGridCell cell)
		{
			DataGridViewRow viewRow = ViewRowOf(cell.Row);
			int column = ViewColumnIndexOf(cell.Column);
			Rectangle rect = viewRow != null && column >= 0 ? m_View.GetCellDisplayRectangle(column, viewRow.Index, false) : Rectangle.Empty;
			rect.Offset(m_View.Location);
			RowUIElement rowElement = new RowUIElement(m_Element, viewRow != null ? OffsetRect(m_View.GetRowDisplayRectangle(viewRow.Index, false)) : Rectangle.Empty, cell.Row);
			return new CellUIElement(rowElement, rect, cell);
		}

		private Rectangle OffsetRect(Rectangle rect)
		{
			rect.Offset(m_View.Location);
			return rect;
		}

		/// <summary>Builds the elements of the headers, rows and cells in view.</summary>
		internal void PositionElements(UIElement root)
		{
			// Only header, row and cell elements are made here, whereas the real grid also has
			// elements of their own for parts such as row selectors and scroll bars.
			root.ChildElements.Clear();
			if (m_View.ColumnHeadersVisible)
			{
				foreach (DataGridViewColumn viewColumn in m_View.Columns)
				{
					if (!viewColumn.Displayed || !(viewColumn.Tag is UltraGridColumn column))
						continue;
					Rectangle rect = OffsetRect(m_View.GetCellDisplayRectangle(viewColumn.Index, -1, false));
					root.ChildElements.Add(new HeaderUIElement(root, rect, column.Header));
				}
			}
			int first = m_View.FirstDisplayedScrollingRowIndex;
			if (first < 0)
				return;
			int count = m_View.DisplayedRowCount(true);
			for (int i = first; i < m_View.Rows.Count && i < first + count; i++)
			{
				UltraGridRow row = RowOf(i);
				if (row == null)
					continue;
				RowUIElement rowElement = new RowUIElement(root, OffsetRect(m_View.GetRowDisplayRectangle(i, false)), row);
				foreach (DataGridViewColumn viewColumn in m_View.Columns)
				{
					if (!viewColumn.Displayed || !(viewColumn.Tag is UltraGridColumn column))
						continue;
					Rectangle rect = OffsetRect(m_View.GetCellDisplayRectangle(viewColumn.Index, i, false));
					rowElement.ChildElements.Add(new CellUIElement(rowElement, rect, row.GetCell(column)));
				}
				root.ChildElements.Add(rowElement);
			}
		}

		#endregion

		#region View events

		internal void View_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
		{
			UltraGridRow row = RowOf(e.RowIndex);
			UltraGridColumn column = ColumnOf(e.ColumnIndex);
			if (row == null || column == null || !IsCellEditable(row.GetCell(column)))
			{
				e.Cancel = true;
				return;
			}
			m_EditCell = row.GetCell(column);
		}

		internal void View_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
		{
			DetachEditingControl();
			m_EditingControl = e.Control;
			m_EditingControl.TextChanged += EditingControl_Changed;
		}

		private void DetachEditingControl()
		{
			if (m_EditingControl == null)
				return;
			m_EditingControl.TextChanged -= EditingControl_Changed;
			m_EditingControl = null;
		}

		private bool m_InCellChange;

		/// <summary>The user changed the text in a cell's editor: CellChange, and a commit when UpdateMode says so.</summary>
		private void EditingControl_Changed(object sender, EventArgs e)
		{
			if (m_EditCell == null || m_Syncing > 0 || m_InCellChange)
				return;
			m_InCellChange = true;
			try
			{
				UltraGridCell cell = m_EditCell;
				if (UpdateMode == UpdateMode.OnCellChange || UpdateMode == UpdateMode.OnCellChangeOrLostFocus)
					CommitEdit(true);
				OnCellChange(new CellEventArgs(cell));
			}
			finally
			{
				m_InCellChange = false;
			}
		}

		internal void View_CurrentCellDirtyStateChanged(object sender, EventArgs e)
		{
			if (m_Syncing > 0 || !m_View.IsCurrentCellDirty)
				return;
			CommitCheckCell();
		}

		/// <summary>Check boxes have no editing control: a click is committed at once, then reported as a change.</summary>
		private void CommitCheckCell()
		{
			DataGridViewCheckBoxCell viewCell = m_View.CurrentCell as DataGridViewCheckBoxCell;
			if (viewCell == null)
				return;
			UltraGridRow row = RowOf(viewCell.RowIndex);
			UltraGridColumn column = ColumnOf(viewCell.ColumnIndex);
			if (row == null || column == null)
				return;
			UltraGridCell cell = row.GetCell(column);
			object edited = viewCell.EditedFormattedValue;
			bool isChecked = edited is CheckState state ? state == CheckState.Checked : ToBool(edited);
			if (isChecked == ToBool(cell.Value))
				return;
			m_View.CommitEdit(DataGridViewDataErrorContexts.Commit);
			if (ToBool(cell.Value) != isChecked)
				SetCellValue(cell, ParseCellText(cell, isChecked));
			OnCellChange(new CellEventArgs(cell));
		}

		internal void View_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
		{
			if (m_Syncing > 0 || m_CancellingExit || m_EditCell == null || !m_View.IsCurrentCellInEditMode)
				return;
			BeforeExitEditModeEventArgs args = new BeforeExitEditModeEventArgs(m_ForcingExit, false);
			OnBeforeExitEditMode(args);
			if (args.Cancel && !m_ForcingExit)
				e.Cancel = true;
		}

		internal void View_CellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
			if (m_Syncing > 0)
				return;
			UltraGridRow row = RowOf(e.RowIndex);
			UltraGridColumn column = ColumnOf(e.ColumnIndex);
			if (row == null || column == null)
				return;
			UltraGridCell cell = row.GetCell(column);
			object value;
			try
			{
				value = ParseCellText(cell, m_View.Rows[e.RowIndex].Cells[e.ColumnIndex].Value);
			}
			catch (Exception ex) when (ex is FormatException || ex is NotSupportedException || ex is ArgumentException)
			{
				RefreshCellType(cell);
				return;
			}
			// A commit of an unchanged edit (an editor committed again) is not an update.
			object current = cell.Value;
			if (Equals(current, value) || (value as string == string.Empty && (current == null || current == DBNull.Value)))
				return;
			SetCellValue(cell, value);
		}

		internal void View_CellEndEdit(object sender, DataGridViewCellEventArgs e)
		{
			DetachEditingControl();
			if (m_EditCell == null)
				return;
			m_EditCell = null;
			OnAfterExitEditMode();
		}

		internal void View_CurrentCellChanged(object sender, EventArgs e)
		{
			if (m_Syncing > 0)
				return;
			DataGridViewCell current = m_View.CurrentCell;
			SetActiveRow(current != null ? RowOf(current.RowIndex) : null);
			m_Element.Invalidate();
		}

		internal void View_SelectionChangedHandler(object sender, EventArgs e) => View_SelectionChanged(sender, e);

		/// <summary>A click on a cell whose click action is to edit starts editing it.</summary>
		internal void View_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
		{
			if (e.Button != MouseButtons.Left || m_View.IsCurrentCellInEditMode)
				return;
			UltraGridRow row = RowOf(e.RowIndex);
			UltraGridColumn column = ColumnOf(e.ColumnIndex);
			if (row == null || column == null || m_View.CurrentCell == null || m_View.CurrentCell.RowIndex != e.RowIndex || m_View.CurrentCell.ColumnIndex != e.ColumnIndex)
				return;
			CellClickAction action = ClickActionOf(column);
			if (action == CellClickAction.Default || action == CellClickAction.Edit || action == CellClickAction.EditAndSelectText)
			{
				if (m_View.CurrentCell is DataGridViewTextBoxCell && !m_View.CurrentCell.ReadOnly)
					m_View.BeginEdit(action == CellClickAction.EditAndSelectText);
			}
		}

		internal void View_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
		{
			UltraGridRow row = RowOf(e.RowIndex);
			if (row != null)
				OnDoubleClickRow(new DoubleClickRowEventArgs(row));
		}

		internal void View_CellContentClick(object sender, DataGridViewCellEventArgs e)
		{
			if (m_Syncing == 0 && m_View.CurrentCell is DataGridViewCheckBoxCell && m_View.CurrentCell.RowIndex == e.RowIndex && m_View.CurrentCell.ColumnIndex == e.ColumnIndex)
				CommitCheckCell();
			if (m_View.Rows.Count > e.RowIndex && e.RowIndex >= 0 && m_View.Rows[e.RowIndex].Cells[e.ColumnIndex] is DataGridViewButtonCell)
				RaiseClickCellButton(e.RowIndex, e.ColumnIndex);
		}

		internal void RaiseClickCellButton(int rowIndex, int columnIndex)
		{
			UltraGridRow row = RowOf(rowIndex);
			UltraGridColumn column = ColumnOf(columnIndex);
			if (row == null || column == null)
				return;
			UltraGridCell cell = row.GetCell(column);
			if (cell.Activation == Activation.Disabled)
				return;
			ExitEditMode(false);
			OnClickCellButton(new CellEventArgs(cell));
		}

		/// <summary>Shows the cell's value list under the cell; the item chosen becomes the cell's value (CellChange, then the update).</summary>
		internal void ShowValueList(int rowIndex, int columnIndex)
		{
			UltraGridRow row = RowOf(rowIndex);
			UltraGridColumn column = ColumnOf(columnIndex);
			if (row == null || column == null)
				return;
			UltraGridCell cell = row.GetCell(column);
			ValueList list = cell.ValueListResolved;
			if (list == null || !CanUpdateCell(cell))
				return;
			if (!ExitEditMode(false))
				return;
			ContextMenuStrip menu = new ContextMenuStrip();
			object current = cell.Value;
			foreach (ValueListItem item in list.SortedItems)
			{
				ValueListItem chosen = item;
				ToolStripMenuItem menuItem = new ToolStripMenuItem(item.DisplayText);
				menuItem.Checked = Equals(item.DataValue, current);
				menuItem.Click += (s, e) => ChooseValue(cell, chosen.DataValue);
				menu.Items.Add(menuItem);
			}
			menu.Closed += (s, e) => BeginInvoke(new MethodInvoker(menu.Dispose));
			Rectangle bounds = m_View.GetCellDisplayRectangle(columnIndex, rowIndex, false);
			menu.MinimumSize = new Size(bounds.Width, 0);
			menu.Show(m_View, new Point(bounds.Left, bounds.Bottom));
		}

		/// <summary>
		/// The user chose a value from the cell's list: it is pending while CellChange runs (Row.Update
		/// commits it), and is committed after it otherwise.
		/// </summary>
		internal void ChooseValue(UltraGridCell cell, object value)
		{
			if (Equals(cell.Value, value))
				return;
			m_PendingCell = cell;
			m_PendingValue = value;
			try
			{
				OnCellChange(new CellEventArgs(cell));
			}
			finally
			{
				CommitPending();
			}
		}

		internal bool ShowsCellButton(int rowIndex, int columnIndex)
		{
			UltraGridColumn column = ColumnOf(columnIndex);
			if (column == null)
				return false;
			switch (column.ButtonDisplayStyle)
			{
				case ButtonDisplayStyle.OnCellActivate:
					return m_View.CurrentCell != null && m_View.CurrentCell.RowIndex == rowIndex && m_View.CurrentCell.ColumnIndex == columnIndex;
				case ButtonDisplayStyle.OnRowActivate:
					return m_View.CurrentCell != null && m_View.CurrentCell.RowIndex == rowIndex;
				default:
					return true;
			}
		}

		internal void View_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
		{
			if (e.Button != MouseButtons.Left)
				return;
			UltraGridColumn column = ColumnOf(e.ColumnIndex);
			HeaderClickAction action = HeaderClickAction;
			if (column == null || (action != HeaderClickAction.SortSingle && action != HeaderClickAction.SortMulti))
				return;
			UltraGridBand band = m_Layout.Bands[0];
			bool multi = action == HeaderClickAction.SortMulti && (ModifierKeys & Keys.Control) == Keys.Control;
			if (!multi)
				band.SortedColumns.SetOnly(column);
			column.SortIndicator = column.SortIndicator == SortIndicator.Ascending ? SortIndicator.Descending : SortIndicator.Ascending;
		}

		internal void View_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
		{
			m_Element.Invalidate();
		}

		internal void View_KeyDown(object sender, KeyEventArgs e)
		{
			if ((e.KeyCode == Keys.F4 || (e.KeyCode == Keys.Down && e.Alt)) && m_View.CurrentCell is ButtonTextCell dropDown && dropDown.IsDropDown)
			{
				ShowValueList(m_View.CurrentCell.RowIndex, m_View.CurrentCell.ColumnIndex);
				e.Handled = true;
			}
			if (e.KeyCode == Keys.Delete && !m_View.IsCurrentCellInEditMode && AllowDelete)
			{
				DeleteSelectedRows(true);
				e.Handled = true;
			}
			if (!e.Handled)
				OnKeyDown(e);
		}

		internal void View_DataError(object sender, DataGridViewDataErrorEventArgs e)
		{
			e.ThrowException = false;
		}

		#endregion

		#region Control

		protected override void OnContextMenuChanged(EventArgs e)
		{
			m_View.ContextMenu = ContextMenu;
			base.OnContextMenuChanged(e);
		}

		protected override void OnContextMenuStripChanged(EventArgs e)
		{
			m_View.ContextMenuStrip = ContextMenuStrip;
			base.OnContextMenuStripChanged(e);
		}

		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			if (!m_View.Focused)
				m_View.Focus();
		}

		protected override Size DefaultSize => new Size(300, 150);

		protected override void Dispose(bool disposing)
		{
			if (disposing && m_NotifyingList != null)
			{
				m_NotifyingList.ListChanged -= List_ListChanged;
				m_NotifyingList = null;
			}
			base.Dispose(disposing);
		}

		internal void ForwardMouseDown(MouseEventArgs e) => OnMouseDown(Translate(e));
		internal void ForwardMouseUp(MouseEventArgs e) => OnMouseUp(Translate(e));
		internal void ForwardMouseMove(MouseEventArgs e) => OnMouseMove(Translate(e));
		internal void ForwardMouseEnter(EventArgs e) => OnMouseEnter(e);
		internal void ForwardMouseLeave(EventArgs e) => OnMouseLeave(e);
		internal void ForwardClick(EventArgs e) => OnClick(e);
		internal void ForwardDoubleClick(EventArgs e) => OnDoubleClick(e);
		internal void ForwardKeyPress(KeyPressEventArgs e) => OnKeyPress(e);
		internal void ForwardKeyUp(KeyEventArgs e) => OnKeyUp(e);

		private MouseEventArgs Translate(MouseEventArgs e)
		{
			return new MouseEventArgs(e.Button, e.Clicks, e.X + m_View.Left, e.Y + m_View.Top, e.Delta);
		}

		#endregion

		/// <summary>Compares list items by reference, so equal but distinct items keep their own rows.</summary>
		private sealed class ReferenceComparer : IEqualityComparer<object>
		{
			public static readonly ReferenceComparer Instance = new ReferenceComparer();
			public new bool Equals(object x, object y) => ReferenceEquals(x, y);
			public int GetHashCode(object obj) => RuntimeHelpers.GetHashCode(obj);
		}
	}

	/// <summary>The DataGridView that shows the grid's rows; hands its events to the grid.</summary>
	internal sealed class GridView : DataGridView
	{
		private readonly UltraGrid m_Grid;

		public GridView(UltraGrid grid)
		{
			m_Grid = grid;
			AllowUserToAddRows = false;
			AllowUserToDeleteRows = false;
			AllowUserToOrderColumns = false;
			AllowUserToResizeRows = false;
			AutoGenerateColumns = false;
			BorderStyle = BorderStyle.None;
			BackgroundColor = SystemColors.Window;
			RowHeadersWidth = 24;
			StandardTab = true;

			CellBeginEdit += grid.View_CellBeginEdit;
			EditingControlShowing += grid.View_EditingControlShowing;
			CurrentCellDirtyStateChanged += grid.View_CurrentCellDirtyStateChanged;
			CellValidating += grid.View_CellValidating;
			CellValueChanged += grid.View_CellValueChanged;
			CellEndEdit += grid.View_CellEndEdit;
			CurrentCellChanged += grid.View_CurrentCellChanged;
			SelectionChanged += grid.View_SelectionChangedHandler;
			CellDoubleClick += grid.View_CellDoubleClick;
			CellMouseClick += grid.View_CellMouseClick;
			CellContentClick += grid.View_CellContentClick;
			ColumnHeaderMouseClick += grid.View_ColumnHeaderMouseClick;
			ColumnWidthChanged += grid.View_ColumnWidthChanged;
			DataError += grid.View_DataError;
		}

		internal UltraGrid Grid => m_Grid;

		protected override void OnMouseDown(MouseEventArgs e) { base.OnMouseDown(e); m_Grid.ForwardMouseDown(e); }
		protected override void OnMouseUp(MouseEventArgs e) { base.OnMouseUp(e); m_Grid.ForwardMouseUp(e); }
		protected override void OnMouseMove(MouseEventArgs e) { base.OnMouseMove(e); m_Grid.ForwardMouseMove(e); }
		protected override void OnMouseEnter(EventArgs e) { base.OnMouseEnter(e); m_Grid.ForwardMouseEnter(e); }
		protected override void OnMouseLeave(EventArgs e) { base.OnMouseLeave(e); m_Grid.ForwardMouseLeave(e); }
		protected override void OnClick(EventArgs e) { base.OnClick(e); m_Grid.ForwardClick(e); }
		protected override void OnDoubleClick(EventArgs e) { base.OnDoubleClick(e); m_Grid.ForwardDoubleClick(e); }
		protected override void OnKeyPress(KeyPressEventArgs e) { base.OnKeyPress(e); m_Grid.ForwardKeyPress(e); }
		protected override void OnKeyUp(KeyEventArgs e) { base.OnKeyUp(e); m_Grid.ForwardKeyUp(e); }

		protected override void OnKeyDown(KeyEventArgs e)
		{
			m_Grid.View_KeyDown(this, e);
			if (!e.Handled)
				base.OnKeyDown(e);
		}

		protected override bool ProcessDialogKey(Keys keyData)
		{
			// Escape cancels the edit through the grid, which reports it to BeforeExitEditMode.
			if (keyData == Keys.Escape && IsCurrentCellInEditMode)
			{
				m_Grid.PerformAction(UltraGridAction.CancelRowUpdate);
				return true;
			}
			return base.ProcessDialogKey(keyData);
		}

		protected override void OnScroll(ScrollEventArgs e)
		{
			base.OnScroll(e);
			(m_Grid.DisplayLayout.UIElement as GridUIElement)?.Invalidate();
		}
	}

	/// <summary>A text cell with a small button at its right end; a click on the button raises ClickCellButton.</summary>
	internal sealed class ButtonTextCell : DataGridViewTextBoxCell
	{
		private const int ButtonWidth = 18;

		/// <summary>True for a drop-down cell (the button opens the value list), false for a cell button (ClickCellButton).</summary>
		public bool IsDropDown { get; set; }

		public override object Clone()
		{
			ButtonTextCell clone = (ButtonTextCell)base.Clone();
			clone.IsDropDown = IsDropDown;
			return clone;
		}

		private UltraGrid Grid => (DataGridView as GridView)?.Grid;

		private bool ShowsButton(int rowIndex) => Grid != null && (IsDropDown || Grid.ShowsCellButton(rowIndex, ColumnIndex));

		private static Rectangle ButtonBounds(Rectangle cellBounds)
		{
			return new Rectangle(cellBounds.Right - ButtonWidth - 1, cellBounds.Top + 1, ButtonWidth, Math.Max(0, cellBounds.Height - 3));
		}

		protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState,
			object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle,
			DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
		{
			base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
			if (ShowsButton(rowIndex))
			{
				Rectangle button = ButtonBounds(cellBounds);
				ButtonRenderer.DrawButton(graphics, button, IsDropDown ? "v" : "...", SystemFonts.DefaultFont, false, System.Windows.Forms.VisualStyles.PushButtonState.Normal);
			}
		}

		protected override void OnMouseClick(DataGridViewCellMouseEventArgs e)
		{
			base.OnMouseClick(e);
			if (DataGridView == null || e.Button != MouseButtons.Left || !ShowsButton(e.RowIndex))
				return;
			Rectangle cellBounds = DataGridView.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, false);
			Rectangle button = ButtonBounds(new Rectangle(0, 0, cellBounds.Width, cellBounds.Height));
			if (IsDropDown && (ReadOnly || button.Contains(e.X, e.Y)))
				Grid.ShowValueList(e.RowIndex, e.ColumnIndex);
			else if (!IsDropDown && button.Contains(e.X, e.Y))
				Grid.RaiseClickCellButton(e.RowIndex, e.ColumnIndex);
		}

		public override void PositionEditingControl(bool setLocation, bool setSize, Rectangle cellBounds, Rectangle cellClip, DataGridViewCellStyle cellStyle,
			bool singleVerticalBorderAdded, bool singleHorizontalBorderAdded, bool isFirstDisplayedColumn, bool isFirstDisplayedRow)
		{
			// The editor leaves the button free, so the button stays clickable while editing.
			cellBounds.Width = Math.Max(0, cellBounds.Width - ButtonWidth - 1);
			cellClip.Width = Math.Max(0, Math.Min(cellClip.Width, cellBounds.Width));
			base.PositionEditingControl(setLocation, setSize, cellBounds, cellClip, cellStyle, singleVerticalBorderAdded, singleHorizontalBorderAdded, isFirstDisplayedColumn, isFirstDisplayedRow);
		}
	}

	/// <summary>The element covering the grid; its children are the headers, rows and cells in view.</summary>
	internal sealed class GridUIElement : ControlUIElementBase
	{
		private readonly UltraGrid m_Grid;
		private bool m_Valid;

		public GridUIElement(UltraGrid grid) : base(grid)
		{
			m_Grid = grid;
			grid.SizeChanged += (s, e) => Invalidate();
		}

		public void Invalidate() => m_Valid = false;

		protected override void PositionChildElements()
		{
			if (m_Valid)
				return;
			m_Grid.PositionElements(this);
			m_Valid = true;
		}

		protected override void OnElementEntered(UIElement element) => m_Grid.RaiseMouseEnterElement(element);

		protected override void OnElementLeft(UIElement element) => m_Grid.RaiseMouseLeaveElement(element);
	}
}
