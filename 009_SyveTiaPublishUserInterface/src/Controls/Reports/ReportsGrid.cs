/*
 * Shows report entries in a grid that serves as the view half of the report presenter pair.
 * Setting Presenter binds the grid to the presenter's entry list, and ReloadData binds it again to
 * that list. The layout hides every bound column, then shows only a severity icon column, the
 * document and the description, in that order. Selection changes are copied into a list exposed
 * through SelectedItems and announced by SelectionChanged. Double-clicking a row asks the
 * presenter to navigate to that entry's source.
 */
using System;
using System.Collections.Generic;
using Infragistics.Win.UltraWinGrid;
using SyveTia.Publish.Core.Reports;
using System.ComponentModel;
using System.Drawing;
using SyveTia.Publish.UserInterface.Properties;
using SyveTia.Publish.UserInterface.Resources;

namespace SyveTia.Publish.UserInterface.Controls.Reports
{
    public class ReportsGrid : UltraGrid, IReportsView
    {
        #region Private Fields
        private UltraGridColumn     m_DescriptionColumn;
        private UltraGridColumn     m_SeverityColumn;
        private UltraGridColumn     m_DocumentColumn;
        private IReportPresenter    m_Presenter;
        private ReportEntryList     m_SelectedItems;
        private SelectedReportEntries m_SelectionList;    
        #endregion

        #region Severity Comparer Class
        /// <summary>
        /// Orders cells by the Severity value of their row rather than by the cell's own value, so
        /// the image-only severity column can be sorted. Equal severities compare as 0, and a
        /// higher enum value sorts after a lower one.
        /// </summary>
        private class SeverityComparer : System.Collections.IComparer
        {
            #region Private Fields
            private static SeverityComparer sDefault;
            #endregion

            #region IComparer Members
            /// <summary>
            /// The single instance is created the first time it is read and is then shared by every
            /// grid, since the field is static.
            /// </summary>
            public static SeverityComparer Default
            {
                get 
                {
                    if(sDefault == null)
                    {
                        sDefault = new SeverityComparer();
                    }
                    return sDefault; 
                }
            }

            public int Compare(object x, object y)
            {
                UltraGridCell xCell = x as UltraGridCell;
                UltraGridCell yCell = y as UltraGridCell;

                Core.Reports.Severity xSeverity = (Core.Reports.Severity)xCell.Row.Cells["Severity"].Value;
                Core.Reports.Severity ySeverity = (Core.Reports.Severity)yCell.Row.Cells["Severity"].Value;
                if (xSeverity == ySeverity)
                {
                    return 0;
                }
                else if (xSeverity > ySeverity)
                {
                    return 1;
                }
                else
                {
                    return -1;
                }
            }
            #endregion
        }
        #endregion

        #region Constructor
        public ReportsGrid()
        {
            // The selection wrapper is created once around the list that OnAfterSelectChange
            // clears and refills, so the same list object is reused for every selection.
            m_SelectedItems = new ReportEntryList();
            m_SelectionList = new SelectedReportEntries(m_SelectedItems);
        }
        #endregion

        #region Events
        public event EventHandler SelectionChanged;
        #endregion

        #region IReportsView Members
        [Browsable(false)]
        public SelectedReportEntries SelectedItems
        {
            get { return m_SelectionList; }            
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public IReportPresenter         Presenter
        {
            get { return m_Presenter; }
            set 
            {
                // The grid is unbound from the old presenter first. A null presenter clears the
                // grid and drops the old presenter reference.
                if (!object.Equals(m_Presenter, value))
                {
                    // Clearing the binding through SetData(null) before the field is replaced
                    // unbinds the old presenter's data even when the new value is null.
                    if (m_Presenter != null)
                    {
                        SetData(null);
                    }
                    m_Presenter = value;
                    if (value != null)
                    {
                        SetData(m_Presenter.Data);
                    }
                }
            }
        }

        public void ReloadData()
        {
            this.SetData(m_Presenter.Data);
        }

        /// <summary>
        /// Binding to null first clears the grid before the new list is bound; passing null leaves
        /// the grid empty. When any rows are bound, the first visible row is selected.
        /// </summary>
        private void SetData(IReportEntryList data)
        {
            this.SetDataBinding(null, string.Empty, false, false);
            this.SetDataBinding(data, string.Empty, false, false);

            if (this.Rows.Count > 0)
            {
                this.Rows.GetRowAtVisibleIndex(0).Selected = true;
            }
        }
        private void OnNavigateToSource(ReportEntry reportEntry)
        {
            // Looks up the entry's navigation target under the "source" name and leaves the choice
            // of handler to the presenter.
            m_Presenter.Navigate(reportEntry.GetNavigationEntry("source"));
        }
        #endregion

        #region Overrides
        protected override void Dispose(bool disposing)
        {
            if(disposing)
            {                
                m_SelectedItems.Clear();
                m_Presenter = null;
            }
            base.Dispose(disposing);
        }

        protected override void OnAfterSelectChange(AfterSelectChangeEventArgs e)
        {
            // The list is refilled from the grid's selected rows before SelectionChanged fires, so
            // handlers that read SelectedItems see the new selection.
            m_SelectedItems.Clear();
            foreach (UltraGridRow row in this.Selected.Rows)
            {
                m_SelectedItems.Add(row.ListObject as ReportEntry);
            }
            if (SelectionChanged != null)
            {
                SelectionChanged(this, EventArgs.Empty);
            }
            base.OnAfterSelectChange(e);
        }

        protected override void OnInitializeLayout(InitializeLayoutEventArgs e)
        {
            this.DisplayLayout.GroupByBox.Hidden = true;

            // Every column from the data source is hidden first; only the three columns configured
            // below are shown again.
            foreach (UltraGridColumn column in this.DisplayLayout.Bands[0].Columns)
            { 
                column.Hidden = true;
            }
            
            this.DisplayLayout.ScrollStyle = ScrollStyle.Immediate;
            this.DisplayLayout.AutoFitStyle = AutoFitStyle.ExtendLastColumn;
            this.DisplayLayout.EmptyRowSettings.Style = EmptyRowStyle.ExtendFirstCell;
            this.DisplayLayout.Override.RowSizing = RowSizing.AutoFree;
            this.DisplayLayout.Override.CellClickAction = CellClickAction.RowSelect;
            this.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.DisplayLayout.Override.HeaderClickAction = HeaderClickAction.SortSingle;
            this.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Single;
            

            //
            // Description Column Initialization
            //
            m_DescriptionColumn = this.DisplayLayout.Bands[0].Columns["Description"];
            m_DescriptionColumn.Hidden = false;
            m_DescriptionColumn.Header.Caption = Strings.Description;
            m_DescriptionColumn.CellMultiLine = Infragistics.Win.DefaultableBoolean.True;
            m_DescriptionColumn.CellDisplayStyle = CellDisplayStyle.FullEditorDisplay;
            m_DescriptionColumn.Header.VisiblePosition = 2;
            m_DescriptionColumn.CellAppearance.TextVAlign = Infragistics.Win.VAlign.Top;

            //
            // Serverity Column Initializations
            //
            if (!this.DisplayLayout.Bands[0].Columns.Contains("SeverityImage"))
            {
                // The severity icon column is unbound and added only when it is missing. Its cells
                // receive their images in OnInitializeRow.
                m_SeverityColumn = this.DisplayLayout.Bands[0].Columns.Add("SeverityImage");
            }
            m_SeverityColumn.Hidden = false;
            // Visible positions 0, 1 and 2 put the severity icon first, then the document, then
            // the description.
            m_SeverityColumn.Header.VisiblePosition = 0;
            m_SeverityColumn.Header.Caption = string.Empty;
            // A fixed 24-pixel width holds a small icon, and LockedWidth keeps the user from
            // resizing the column.
            m_SeverityColumn.Width = 24;
            m_SeverityColumn.LockedWidth = true;
            m_SeverityColumn.CellAppearance.Image = Infragistics.Win.ImageBackgroundStyle.Stretched;
            m_SeverityColumn.CellAppearance.ImageHAlign = Infragistics.Win.HAlign.Center;
            // The unbound column has no values of its own to sort on, so the comparer sorts by
            // each row's bound Severity cell instead.
            m_SeverityColumn.SortComparer = SeverityComparer.Default;
            
            //
            // Document Column Initializations
            //
            m_DocumentColumn = this.DisplayLayout.Bands[0].Columns["Document"];
            m_DocumentColumn.Hidden = false;
            m_DocumentColumn.CellAppearance.TextVAlign = Infragistics.Win.VAlign.Top;
            m_DocumentColumn.Header.VisiblePosition = 1;
            m_DocumentColumn.Header.Caption = Strings.Document;

            base.OnInitializeLayout(e);
        }

        protected override void OnInitializeRow(InitializeRowEventArgs e)
        {
            // Images are set only on a row's first initialization, not when it is reinitialized.
            // Warning, message and error entries get their icons; any other severity gets no
            // image.
            if (!e.ReInitialize)
            {
                Image image;
                Core.Reports.Severity severity = (e.Row.ListObject as ReportEntry).Severity;
                switch (severity)
                {
                    case Core.Reports.Severity.Warning:
                        image = Properties.Resources.WarningSmall;
                        break;
                    case Core.Reports.Severity.Message:
                        image = Properties.Resources.MessageSmall;
                        break;
                    case Core.Reports.Severity.Error:
                        image = Properties.Resources.ErrorSmall;
                        break;
                    default:
                        image = null;
                        break;
                }
                e.Row.Cells[m_SeverityColumn].Appearance.Image = image;                                
            }
            base.OnInitializeRow(e);
        }

        protected override void OnDoubleClickRow(DoubleClickRowEventArgs e)
        {
            // The double-clicked row's entry is sent to the presenter before the base double-click
            // handling runs.
            OnNavigateToSource(e.Row.ListObject as ReportEntry);
            base.OnDoubleClickRow(e);
        }
        #endregion
    }
}
