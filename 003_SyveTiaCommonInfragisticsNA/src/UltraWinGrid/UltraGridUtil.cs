/*
 * Helpers that find rows, cells and columns in an UltraGrid, select a row by visible index, and
 * autosize columns. Hit lookups go through the grid's layout UIElement, using either the element
 * the mouse last entered or the element at a client point. They then ask that element's context
 * for a row or cell, and give null when nothing matches. Selection clamps the index, then selects
 * the row, makes it active and scrolls to it.
 */
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;

namespace SyveTia.Common.InfragisticsNA.UltraWinGrid
{
	public sealed class UltraGridUtil
	{
		/// <summary>
		/// Uses the element the mouse last entered, so the result follows the last hover and not
		/// the current cursor position. The result is null when no element was entered or the
		/// element has no row context.
		/// </summary>
		public static UltraGridRow GetLastEnteredRow(UltraGrid grid)
		{
            UltraGridRow row = null;
            UIElement enteredElement = grid.DisplayLayout.UIElement.LastElementEntered;
            if (enteredElement != null)
            {
                row = enteredElement.GetContext(typeof(UltraGridRow)) as UltraGridRow;
            }
            return row;
        }

        /// <summary>
        /// Same lookup as GetLastEnteredRow, but asks the entered element's context for a cell
        /// instead of a row.
        /// </summary>
        public static UltraGridCell GetLastEnteredCell(UltraGrid grid)
		{
            UltraGridCell cell = null;
            UIElement enteredElement = grid.DisplayLayout.UIElement.LastElementEntered;
            if (enteredElement != null)
            {
                cell = enteredElement.GetContext(typeof(UltraGridCell)) as UltraGridCell;
            }
            return cell;
        }

        public static UltraGridRow GetRowFromPoint(UltraGrid grid, Point pt)
        {
            UltraGridRow row = null;
            // The point must be in grid client coordinates, the same space GetColumnAtCursorPos
            // converts the cursor into.
            UIElement uiElement = grid.DisplayLayout.UIElement.ElementFromPoint(pt, true);
            if (uiElement != null)
            {
                row = uiElement.GetContext(typeof(UltraGridRow)) as UltraGridRow;
            }
            return row;
        }

        public static UltraGridCell GetCellFromPoint(UltraGrid grid, Point pt)
		{
            UltraGridCell cell = null;
            UIElement uiElement = grid.DisplayLayout.UIElement.ElementFromPoint(pt, true);
            if (uiElement != null)
            {
                cell = uiElement.GetContext(typeof(UltraGridCell)) as UltraGridCell;
            }
            return cell;
		}

		#region SelectGridItem
		/// <summary>
		/// Returns false when the grid has no rows or no row exists at the clamped visible index.
		/// </summary>
		public static bool SelectGridItem(UltraGrid grid, int rowIndex)
		{
			bool selected = false;
			if (grid.Rows.Count > 0) 
			{
				// Clamps the index to the visible range: with 5 visible rows, 9 becomes 4 and -2
				// becomes 0.
				if (rowIndex > (grid.Rows.VisibleRowCount - 1)) 
				{
					rowIndex = grid.Rows.VisibleRowCount - 1;
				} 
				else if (rowIndex < 0) 
				{
					rowIndex = 0;
				}
				UltraGridRow row = grid.Rows.GetRowAtVisibleIndex(rowIndex);
				if (row != null)
				{
					// Selecting, activating and scrolling together highlight the row, make it
					// current and bring it on screen.
					row.Selected = true;
					grid.ActiveRow = row;
					grid.ActiveRowScrollRegion.ScrollRowIntoView(row);
					selected = true;
				}
			}
			return selected;
		} 
		#endregion // SelectGridItem

		#region AutoSizeColumns Methods

		/// <summary>
		/// Only the first band is resized, so child bands of a hierarchical grid keep their widths.
		/// </summary>
		public static void AutoSizeColumns(UltraGrid grid)
		{
			AutoSizeColumns(grid.DisplayLayout.Bands[0]);
		}

		public static void AutoSizeColumns(UltraGridBand band)
		{
			foreach (UltraGridColumn column in band.Columns)
			{
				// Group-by and hidden columns are skipped. The rest are fitted only to the content
				// of the rows now visible.
				if (!column.IsGroupByColumn && !column.Hidden)
					column.PerformAutoResize(PerformAutoSizeType.VisibleRows);
			}
		}
		#endregion //AutoSizeColumns Methods
		
		#region GetColumnAtCursorPos
		public static UltraGridColumn GetColumnAtCursorPos(UltraGrid grid)
		{
            // Cursor.Position is in screen coordinates, so it is converted to the grid's client
            // space before hit testing.
            Point cursorPos = Cursor.Position;
            cursorPos = grid.PointToClient(cursorPos);

            Point pt = cursorPos;
            // Probes 3 pixels left of the cursor: a cursor at X=120 tests X=117.
            pt.X = cursorPos.X - 3;
            UIElement elem = null;
            HeaderUIElement headerUIElement = null;
            const int HEADER_CHECK_COUNT = 3;
            for (int i = 1; i <= HEADER_CHECK_COUNT; i++)
            {
                elem = grid.DisplayLayout.UIElement.ElementFromPoint(pt);
                if (elem == null)
                    return null;

                // A hit on any child element of a header still resolves through its header
                // ancestor.
                headerUIElement = (HeaderUIElement)elem.GetAncestor(typeof(HeaderUIElement));
                if (headerUIElement != null)
                    break;
            }

            // Null when the point lies outside every header, for example over data rows.
            if (headerUIElement == null)
                return null;

            UltraGridColumn column = null;
            // Headers whose selectable item is not a ColumnHeader leave the result null.
            Infragistics.Win.UltraWinGrid.ColumnHeader header = headerUIElement.SelectableItem as Infragistics.Win.UltraWinGrid.ColumnHeader;
            if (header != null)
            {
                column = header.Column;
            }

            return column;
        }
		#endregion //GetColumnAtCursorPos
    }
}
