/*
 * Edits the cross-reference formats stored under one name (mStoreAs) in a target's configuration.
 * The constructor keeps the grid, then calls DataSourceSetup (columns, events, binding) and then
 * GridSetup (layout). Initialize loads the rows from Target. Adding, deleting and editing rows,
 * and AddNewItem, set mCommitChanges. ApplyData rebuilds the collection from the rows in grid
 * order and syncs it into the stored one, but only if that flag is set.
 */
namespace SyveTia.Publish.UserInterface.Controllers
{
    ////////////////////////////////////////////////////////////////////////////////////////////
    #region Using Directives

    using System;
    using Infragistics.Win;
    using Infragistics.Win.UltraWinGrid;
    using Infragistics.Win.UltraWinDataSource;
    using Infragistics.Win.UltraWinEditors;
    using SyveTia.Publish.Core;
    using SyveTia.Publish.Core.Project;
    using SyveTia.Publish.Core.Project.Synchronization;
    using SyveTia.Publish.UserInterface.Dialogs;
    using SyveTia.Tools;

    #endregion


    ////////////////////////////////////////////////////////////////////////////////////////////
    public class XRefsGridController : GridController
    {
        #region Fields

        /// <summary>
        /// Once set to true it is never reset, so every later ApplyData call syncs again.
        /// </summary>
        private bool mCommitChanges = false;
        private readonly ToolAdapterInfo mAdapterInfo;
        private readonly string mStoreAs;
        private UltraDataColumn mKeyDataColumn;
        private UltraDataColumn mValueDataColumn;
        private UltraDataColumn mUseDocumentValueDataColumn;

        #endregion

        public bool KeyEditAllowed
        {
            get { return mAdapterInfo.XRefOptions.AllowsKeyEdit; }
        }

        #region Methods

        public XRefsGridController(UltraGrid grid, ToolAdapterInfo adapterInfo, string storeAs)
        {
            mAdapterInfo = adapterInfo;
            mStoreAs = storeAs;

            // mGrid must be assigned before DataSourceSetup, which subscribes to it and binds it.
            mGrid = grid;
            DataSourceSetup();
            GridSetup();
        }

        public override void DataSourceSetup()
        {
            mDataSource.Band.Key = "XRefs";
            mDataSource.CellDataUpdated += DataSource_CellDataUpdated;
            mDataSource.RowDeleted += DataSource_RowDeleted;
            mDataSource.RowAdded += DataSource_RowAdded;
            mKeyDataColumn = mDataSource.Band.Columns.Add("Key");

            mValueDataColumn = mDataSource.Band.Columns.Add("Value");

            mUseDocumentValueDataColumn = mDataSource.Band.Columns.Add("Use Document Value",typeof(Boolean));
            mGrid.CellChange += mGrid_CellChange;
            // An empty data member binds the grid to the root band, "XRefs".
            mGrid.SetDataBinding(mDataSource, string.Empty);
        }

        private void mGrid_CellChange(object sender, CellEventArgs e)
        {
            // Typing into Value clears the "Use Document Value" box, so the typed value is the one
            // used.
            if (e.Cell.Column.Key == mValueDataColumn.Key)
            {
                e.Cell.Row.Cells[mUseDocumentValueDataColumn.Key].Value = false;
            }
        }

        public void MoveItem(int index, int newIndex)
        {
            // Both indexes must be within the row count. newIndex applies to the list after the
            // removal. Example: with 3 rows, MoveItem(0, 2) takes row 0 out and inserts it at
            // index 2, making it the last row.
            if (mDataSource.Rows.Count > index && mDataSource.Rows.Count > newIndex && newIndex >= 0)
            {
                UltraDataRow previousRow = mDataSource.Rows[index];
                object[] data = new[]{ previousRow[mKeyDataColumn], previousRow[mValueDataColumn], previousRow[mUseDocumentValueDataColumn] };
                // The true flags raise row events, which set mCommitChanges.
                mDataSource.Rows.RemoveAt(previousRow.Index, true);
                mDataSource.Rows.Insert(newIndex, true, data);
            }
        }

        public void DeleteItem(int index)
        {
            if(mDataSource.Rows.Count > index)
                mDataSource.Rows.RemoveAt(index, true);
        }

        protected override void GridSetup()
        {
            UltraGridColumn column = mGrid.DisplayLayout.Bands[0].Columns[mKeyDataColumn.Key];
            column.Header.Caption = Resources.Strings.Name;
            column.Header.Appearance.TextHAlign = HAlign.Left;
            column.Width = 140;
            // Columns are shown as Name, Use Document Value, Value, which differs from the order
            // the data columns were added.
            column.Header.VisiblePosition = 0;

            column = mGrid.DisplayLayout.Bands[0].Columns[mValueDataColumn.Key];
            column.Header.Caption = Resources.Strings.Value;
            column.Header.Appearance.TextHAlign = HAlign.Left;
            column.Width = 91;
            column.Header.VisiblePosition = 2;

            column = mGrid.DisplayLayout.Bands[0].Columns[mUseDocumentValueDataColumn.Key];
            column.Header.Caption = Resources.Strings.UseDocumentValue;
            column.Header.Appearance.TextHAlign = HAlign.Center;
            column.Width = 120;
            column.Header.VisiblePosition = 1;

            mGrid.DisplayLayout.Appearance.TextVAlign = VAlign.Middle;
            // Suppress Header menu
            mGrid.DisplayLayout.Override.SelectTypeCol = SelectType.None;
            // With column selection off, clicking a header selects nothing.
            mGrid.DisplayLayout.Override.HeaderClickAction = HeaderClickAction.Select;

            mGrid.DisplayLayout.Override.AllowUpdate = DefaultableBoolean.True;
            // Rows can be deleted only when the adapter allows key editing.
            mGrid.DisplayLayout.Override.AllowDelete = KeyEditAllowed ? DefaultableBoolean.True : DefaultableBoolean.False;
        }

        public override void Initialize()
        {
            mDataSource.SuspendBindingNotifications();
            {
                mDataSource.Rows.Clear();
                // With no Target the grid is left empty.
                if (Target != null)
                {
                    foreach (XRefFormat xref in Target.Configuration.XRefFormats.GetXRefFormats(mStoreAs))
                        mDataSource.Rows.Add(false,new object[] { xref.Key, xref.Value,xref.UseDocumentValue });
                }
            }
            mDataSource.ResumeBindingNotifications();
        }

        public override void ApplyData()
        {
            if (Target != null && mCommitChanges)
            {
                XRefFormatCollection xrefs = Target.Configuration.XRefFormats.GetXRefFormats(mStoreAs);
                // The new collection keeps the stored collection's adapter type; its capacity is
                // set to the row count.
                XRefFormatCollection newXRefs = new XRefFormatCollection(xrefs.AdapterType,mDataSource.Rows.Count);
                foreach (UltraDataRow row in mDataSource.Rows)
                {
                    bool useDocumentValue = (bool)row[mUseDocumentValueDataColumn.Key];
                    XRefFormat xref = new XRefFormat(row[mKeyDataColumn.Key].ToString(), row[mValueDataColumn.Key].ToString(), useDocumentValue);
                    newXRefs.Add(xref);
                }
                // After the sync the temporary collection is cleared; the stored collection now
                // follows the grid's row order.
                xrefs.Sync(newXRefs, new SynchronizationSettings());
                newXRefs.Clear();
            }
        }

        private void DataSource_CellDataUpdated(object sender, CellDataUpdatedEventArgs e)
        {
            mCommitChanges = true;
        }

        private void DataSource_RowDeleted(object sender, RowDeletedEventArgs e)
        {
            mCommitChanges = true;
        }

        private void DataSource_RowAdded(object sender, RowAddedEventArgs e)
        {
            mCommitChanges = true;
        }

        public void AddNewItem(string key, string value, bool useDocumentValue)
        {
            // This call passes no event flag, so the change flag is set directly on the next line.
            mDataSource.Rows.Add(new object[] { key, value, useDocumentValue });
            mCommitChanges = true;
        }

        #endregion
    }
}
