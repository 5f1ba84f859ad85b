/*
 * Shows a format target's settings in a grid, one row per setting, grouped by category, and writes
 * the user's edits back into the supplied settings collection. The constructor adds the Setting,
 * Value and Category columns, binds the grid and sets up the layout. It then builds the value
 * lists, adds one row per trait from the target's format trait info and fills each row from the
 * stored setting or the default. From then on each cell change is committed at once, and the data
 * source update handler keeps only values that differ from the default.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Infragistics.Win.UltraWinGrid;
using SyveTia.Publish.Core.FormatTraitInfo;
using SyveTia.Publish.Core.Project;
using Infragistics.Win.UltraWinDataSource;
using SyveTia.Automap.Core;
using SyveTia.Automap.Core.Collections;
using AutomapAdmin.Resources;

namespace AutomapAdmin.UI.Controllers
{
    public class FormatSettingsGridController : FormatTraitGridControllerBase
    {
        /// <summary>
        /// Orders the Category column by each row's trait group Name, ignoring case under the
        /// current culture, rather than by the group display name shown in the cell.
        /// </summary>
        private class CategoryComparer : IComparer
        {
            private static CategoryComparer sDefault;

            /// <summary>
            /// Lazily created single shared instance, handed to the Category column as its sort
            /// comparer.
            /// </summary>
            public static CategoryComparer Default
            {
                get
                {
                    if (sDefault == null)
                    {
                        sDefault = new CategoryComparer();
                    }
                    return sDefault;
                }
            }

            public int Compare(object x, object y)
            {
                UltraGridCell cellX = x as UltraGridCell;
                UltraGridCell cellY = y as UltraGridCell;

                // Each grid row's list object is the UltraDataRow added in Initialize, whose Tag
                // holds the IRuleTrait.
                IRuleTrait stx = ((UltraDataRow)cellX.Row.ListObject).Tag as IRuleTrait;
                IRuleTrait sty = ((UltraDataRow)cellY.Row.ListObject).Tag as IRuleTrait;

                return string.Compare(stx.Group.Name, sty.Group.Name, StringComparison.CurrentCultureIgnoreCase);
            }
        }

        readonly string SettingsBand = "Format Settings";
        /// <summary>
        /// The caller's per-job settings, holding only values that differ from the default; null
        /// when no format target exists or after Clear.
        /// </summary>
        FormatSettingCollection mJobTargetSettings;
        FormatTarget mFormatTarget;

        private readonly UltraDataColumn mDataNameColumn;
        private readonly UltraDataColumn mDataValueColumn;
        private readonly UltraDataColumn mDataGroupColumn;

        CellEventHandler mCellChangeHandler;

        public override string ValueColumnKey
        {
            get
            {
                return mDataValueColumn.Key;
            }
        }

        /// <summary>
        /// Traits the base class turns into value lists; null until format trait info is set.
        /// </summary>
        public override IRuleTraitDictionary RuleTraits
        {
            get
            {
                if (mFormatTraitInfo == null)
                {
                    return null;
                }

                return mFormatTraitInfo.Settings;
            }
        }

        /// <summary>
        /// Runs after the base constructor has attached the InitializeRow, ClickCellButton and
        /// CellDataUpdated handlers and loaded the rule value lists from the project's global
        /// configuration.
        /// </summary>
        public FormatSettingsGridController(Project project, FormatTarget target, FormatSettingCollection storage, UltraGrid grid)
            : base(project, grid)
        {
            mDataSource.Band.Key = SettingsBand;

            mDataNameColumn = mDataSource.Band.Columns.Add("Setting", typeof(string));
            mDataNameColumn.ReadOnly = Infragistics.Win.DefaultableBoolean.True;

            mDataValueColumn = mDataSource.Band.Columns.Add("Value", typeof(string));
            mDataValueColumn.DefaultValue = string.Empty;

            mDataGroupColumn = mDataSource.Band.Columns.Add("Category", typeof(string));
            mDataGroupColumn.DefaultValue = string.Empty;

            mFormatTarget = target;

            grid.SetDataBinding(mDataSource, SettingsBand);
            // Together with the CellChange handler below, each edit reaches the data source as
            // soon as the cell changes, so the settings collection stays current while the user
            // types or picks.
            grid.UpdateMode = Infragistics.Win.UltraWinGrid.UpdateMode.OnCellChangeOrLostFocus;

            mCellChangeHandler = new CellEventHandler(Grid_CellChange);
            grid.CellChange += mCellChangeHandler;

            UltraGridColumn column = grid.DisplayLayout.Bands[0].Columns[mDataNameColumn.Key];
            column.Header.Caption = ResourceHelper.GetString(ResourceHelper.Strings.Setting);
            column.Header.Appearance.TextHAlign = Infragistics.Win.HAlign.Left;
            column.CellActivation = Activation.NoEdit;
            // Shows an ascending indicator on the Setting column header.
            column.SortIndicator = SortIndicator.Ascending;

            column = grid.DisplayLayout.Bands[0].Columns[mDataValueColumn.Key];
            column.Header.Caption = ResourceHelper.GetString(ResourceHelper.Strings.Value);

            column = grid.DisplayLayout.Bands[0].Columns[mDataGroupColumn.Key];
            column.HiddenWhenGroupBy = Infragistics.Win.DefaultableBoolean.True;
            // Because of this comparer, groups are ordered by group Name; two groups with the same
            // Name in different case sort as equal.
            column.SortComparer = CategoryComparer.Default;

            // Group header rows show only the category text.
            grid.DisplayLayout.Bands[0].Override.GroupByRowDescriptionMask = "[value]";
            // Sorts ascending on Category and groups by it (the last argument turns on group-by),
            // which is why the Category column is hidden while grouped.
            grid.DisplayLayout.Bands[0].SortedColumns.Add(column, false, true);

            // Without any format target, trait info and storage stay null, so Initialize and
            // InitializeValues below only clear the grid.
            if (project.TargetManager.FormatTargets.Count > 0)
            {
                mFormatTraitInfo = mFormatTarget.FormatTraitInfo;
                mJobTargetSettings = storage;
            }

            // Value lists must exist before rows are added, because adding rows raises
            // InitializeRow, which looks them up.
            CreateValueLists();

            Initialize();
            InitializeValues();

            // Expands every group row so all settings are visible at start.
            grid.Rows.ExpandAll(true);
        }

        protected override void OnDispose(bool disposing)
        {
            if (disposing)
            {
                // Detaches the handler added in the constructor before the base class unbinds the
                // grid and disposes the data source.
                mGrid.CellChange -= mCellChangeHandler;
            }

            base.OnDispose(disposing);
        }

        /// <summary>
        /// Default for a trait: a setting of the same name in the target's configuration wins over
        /// the trait's own DefaultValue; a null trait gives an empty string.
        /// </summary>
        protected string GetDefaultValue(IRuleTrait ruleTrait)
        {
            string defaultValue = string.Empty;

            if (ruleTrait != null)
            {
                ConfigurationSetting s = mFormatTarget.Configuration.Settings[ruleTrait.Name];
                if (s != null)
                {
                    defaultValue = s.Value;
                }
                else
                {
                    defaultValue = ruleTrait.DefaultValue;
                }
            }

            return defaultValue;
        }

        protected override string GetDefaultValue(UltraGridRow row)
        {
            IRuleTrait ruleTrait = GetRuleTrait(row);
            return GetDefaultValue(ruleTrait);
        }

        /// <summary>
        /// Keeps only real overrides in storage. Example: with default "10", entering "12" adds or
        /// updates a setting with value "12", and entering "10" again removes it.
        /// </summary>
        protected override void DataSource_CellDataUpdated(object sender, CellDataUpdatedEventArgs e)
        {
            IRuleTrait ruleTrait = e.Row.Tag as IRuleTrait;

            if (mJobTargetSettings != null && ruleTrait != null)
            {
                // A cleared cell arrives as null or DBNull and is treated as an empty string.
                string newValue = (e.NewValue == null || e.NewValue == DBNull.Value) ? string.Empty : e.NewValue.ToString();
                string defaultValue = GetDefaultValue(ruleTrait);

                if (newValue == defaultValue)
                {
                    mJobTargetSettings.Remove(ruleTrait.Name);
                }
                else
                {
                    FormatSetting setting = mJobTargetSettings[ruleTrait.Name];
                    if (setting == null)
                    {
                        setting = new FormatSetting(ruleTrait.Name, newValue);
                        mJobTargetSettings.Add(setting);
                    }
                    else
                    {
                        setting.Value = newValue;
                    }
                }
            }
        }

        /// <summary>
        /// Besides removing every row, empties the caller's settings collection and drops the
        /// reference to it, so later edits are not stored.
        /// </summary>
        private void Clear()
        {
            mDataSource.SuspendBindingNotifications();
            mDataSource.Rows.Clear();
            mDataSource.ResumeBindingNotifications();

            if (mJobTargetSettings != null)
            {
                mJobTargetSettings.Clear();
                mJobTargetSettings = null;
            }
        }

        /// <summary>
        /// Adds one row per trait, showing the default value, and tags the row with its trait so
        /// later lookups work.
        /// </summary>
        protected override void Initialize()
        {
            if (mFormatTraitInfo == null)
            {
                Clear();
                return;
            }

            try
            {
                // Leaves any active cell edit before rows are added to the data source.
                mGrid.PerformAction(UltraGridAction.ExitEditMode);
                mDataSource.SuspendBindingNotifications();

                foreach (IRuleTrait trait in mFormatTraitInfo.Settings.Values)
                {
                    string defaultValue = GetDefaultValue(trait);
                    UltraDataRow row = mDataSource.Rows.Add(new object[] { trait.DisplayName, defaultValue, trait.Group.DisplayName });
                    row.Tag = trait;
                }

                // Drop-down and edit buttons on value cells appear only when the cell is
                // activated.
                mGrid.DisplayLayout.Bands[0].Columns[mDataValueColumn.Key].ButtonDisplayStyle = Infragistics.Win.UltraWinGrid.ButtonDisplayStyle.OnCellActivate;
            }
            finally
            {
                mDataSource.ResumeBindingNotifications();
            }
        }

        /// <summary>
        /// Puts the stored value, or the default when none is stored, into each row's Value cell;
        /// with no storage the grid is cleared instead.
        /// </summary>
        protected override void InitializeValues()
        {
            if (mJobTargetSettings == null)
            {
                Clear();
                return;
            }
            try
            {
                mDataSource.SuspendBindingNotifications();

                foreach (UltraDataRow row in mDataSource.Rows)
                {
                    IRuleTrait trait = row.Tag as IRuleTrait;
                    if (trait != null)
                    {
                        string key = trait.Name;
                        // Example: storage holding "X" = "12" shows 12 in X's row, and a trait
                        // with no stored entry shows its default.
                        string value = (mJobTargetSettings != null && mJobTargetSettings.ContainsKey(key)) ? mJobTargetSettings[key].Value : GetDefaultValue(trait);
                        row[mDataValueColumn] = value;
                    }
                }
            }
            finally
            {
                mDataSource.ResumeBindingNotifications();
                // Columns are sized after notifications resume, so the widths match the new
                // values.
                SyveTia.Common.InfragisticsNA.UltraWinGrid.UltraGridUtil.AutoSizeColumns(mGrid);
            }
        }

        /// <summary>
        /// Commit data on cell change
        /// </summary>
        void Grid_CellChange(object sender, CellEventArgs e)
        {
            // Commits the row right away so the data source raises its cell update before focus
            // leaves the cell.
            e.Cell.Row.Update();
        }
    }
}
