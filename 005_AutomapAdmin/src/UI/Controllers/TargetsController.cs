/*
 * Binds a collection of targets to an Infragistics grid and shapes how the grid shows it. The
 * constructor hooks the grid's layout event, so Grid_InitializeLayout sets up the columns when
 * SetTargetCollection binds data. The grid shows the name, format and build columns only, and they
 * can be selected but not edited. FilterOutTargets switches on a filter that keeps rows whose
 * Build value equals true, and mFilter records whether that filter is on.
 */
using System;
using SyveTia.Automap.Core.Collections;
using Infragistics.Win.UltraWinGrid;
using SyveTia.Automap.Core;

namespace AutomapAdmin.UI.Controllers
{
	public class TargetsController
	{
		public static readonly string BuildColumnKey = "Build";
		public static readonly string FormatColumnKey = "FormatName";
		public static readonly string TargetColumnKey = "Name";

        private bool mFilter;
        private TargetCollection mTargetCollection;
        private bool mDirty;
        private UltraGrid mGrid;

		public bool Dirty
		{
			get { return mDirty; }
		}

        public TargetsController(UltraGrid grid)
        {
            mFilter = false;
            mDirty = false;
            mGrid = grid;
            // The handler is attached here so that any later binding through SetTargetCollection
            // gets the column setup below.
            mGrid.InitializeLayout += new InitializeLayoutEventHandler(Grid_InitializeLayout);
        }

        public void SetTargetCollection(TargetCollection collection)
        {
            mTargetCollection = collection;
            // An empty data member binds the collection itself as the grid's first band.
            mGrid.SetDataBinding(mTargetCollection, string.Empty);
        }

		#region Event Handlers

        private void Grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            UltraGridBand band = e.Layout.Bands[0];

            // SingleBand with a depth of 1 keeps any child collections from showing as nested
            // bands.
            e.Layout.ViewStyle = ViewStyle.SingleBand;
            e.Layout.MaxBandDepth = 1;
            e.Layout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            e.Layout.Override.CellClickAction = CellClickAction.RowSelect;
            e.Layout.Override.AllowAddNew = AllowAddNew.No;
            e.Layout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            e.Layout.Override.HeaderClickAction = HeaderClickAction.SortSingle;

			// hide all the columns
			foreach ( UltraGridColumn column in band.Columns )
			{
				// Every column is hidden first, so only the columns set up next are shown.
				column.Hidden = true;
			}

			// show the columns we care about
			Util.InitColumn( band, TargetColumnKey, ResourceHelper.Strings.TargetName, true, 0 ).Header.Appearance.TextHAlign = Infragistics.Win.HAlign.Left;
            Util.InitColumn(band, FormatColumnKey, ResourceHelper.Strings.Format, true, 1).Header.Appearance.TextHAlign = Infragistics.Win.HAlign.Left;
            // Position 3 still places Build after the format column at 1, but its header keeps the
            // default alignment.
            Util.InitColumn(band, BuildColumnKey, ResourceHelper.Strings.Build, true, 3);
        }

		#endregion

        #region Public Methods

        public void FilterOutTargets(bool filter)
        {
            // Passing the current state again leaves the filters as they are.
            if (filter != mFilter)
            {
                // Filters are cleared before any new one is added, so turning filtering off leaves
                // the grid unfiltered.
                mGrid.DisplayLayout.Rows.ColumnFilters.ClearAllFilters();
                if (filter)
                {
					mGrid.DisplayLayout.Rows.ColumnFilters[ BuildColumnKey ].FilterConditions.Add( FilterComparisionOperator.Equals, filter );
                    mGrid.DisplayLayout.Override.RowFilterMode = RowFilterMode.AllRowsInBand;
                }
                mFilter = filter;
            }
        }

        public void DisplayColumn(string columnKey, bool visible)
        {
            // For an unknown key, IndexOf returns a negative index and the call does nothing.
            int index = mGrid.DisplayLayout.Bands[0].Columns.IndexOf(columnKey);
            if (index >= 0)
            {
                mGrid.DisplayLayout.Bands[0].Columns[index].Hidden = !visible;
            }
        }

		#endregion
	}
}
