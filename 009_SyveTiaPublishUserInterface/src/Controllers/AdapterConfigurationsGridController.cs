/*
 * Lists every adapter configuration setting as one grid row, grouped by its configuration group,
 * and edits the values against a private working copy of the project's adapter configurations. The
 * constructor builds three data columns (setting, value, group), binds the grid, copies the
 * project's configurations into the working copy and fills the FrameMaker version value list. It
 * then calls CreateValueLists, Initialize and InitializeValues in that order. Value edits reach
 * DataSource_CellDataUpdated, which writes them into the copy and creates group and entry objects
 * as needed. ApplyData syncs the copy back into the project and drops it.
 */
namespace SyveTia.Publish.UserInterface.Controllers
{
    ////////////////////////////////////////////////////////////////////////////////////////////
    #region Using Directives

    using System;
    using System.Collections;
    using System.Collections.Generic;
    using Infragistics.Win;
    using Infragistics.Win.UltraWinGrid;
    using Infragistics.Win.UltraWinDataSource;
    using Infragistics.Win.UltraWinEditors;
    using SyveTia.Publish.Core;
    using SyveTia.Publish.Core.FormatTraitInfo;
    using SyveTia.Publish.Core.Project;
    using SyveTia.Publish.UserInterface.Dialogs;
    using ButtonDisplayStyle = Infragistics.Win.UltraWinGrid.ButtonDisplayStyle;

    #endregion

    ////////////////////////////////////////////////////////////////////////////////////////////
    public class AdapterConfigurationsGridController : FormatTraitGridControllerBase
    {
        #region Constants

        /// <summary>
        /// Used both as the data source band key and as the data member in SetDataBinding, so the
        /// two must stay the same string.
        /// </summary>
        private readonly string           SettingsBand = "Adapter Configurations";

        #endregion


        #region Fields

        /// <summary>
        /// Working copy that edits go into. It is null after ApplyData, so from then on edits are
        /// not recorded and InitializeValues shows only trait defaults.
        /// </summary>
        private AdapterConfigurations     mAdapterConfigurations = null;
        /// <summary>
        /// Shared list offered for every trait of class "framemaker-version": "auto-detect" first,
        /// then the installed versions.
        /// </summary>
        private ValueList                 mFrameMakerVersionVList = null;
        private readonly UltraDataColumn  mDataNameColumn;
        private readonly UltraDataColumn  mDataValueColumn;
        private readonly UltraDataColumn  mDataGroupColumn;

        #endregion


        #region Properties

        public override string NameColumnKey
        {
            get { return mDataNameColumn.Key; }
        }

        public override string ValueColumnKey
        {
            get { return mDataValueColumn.Key; }
        }

        public override string SourceColumnKey
        {
            // This grid has no source column, so any caller asking for its key gets
            // NotSupportedException.
            get { throw new NotSupportedException(); }
        }
        
        /// <summary>
        /// Read from the static setting table on AdapterConfigurations.FormatTraitInfo, not from
        /// the working copy.
        /// </summary>
        public override IRuleTraitDictionary RuleTraits
        {
            get { return AdapterConfigurations.FormatTraitInfo.Settings; }
        }

        #endregion


        #region Methods

        public AdapterConfigurationsGridController(IProjectWindow projectWindow, UltraGrid grid) :
            base(projectWindow, grid)
        {
            // The band key must be set before SetDataBinding below, which looks the band up by
            // this name.
            mDataSource.Band.Key = SettingsBand;
            mDataNameColumn = mDataSource.Band.Columns.Add("Setting", typeof(string));
            mDataNameColumn.ReadOnly = DefaultableBoolean.True;
            mDataValueColumn = mDataSource.Band.Columns.Add("Value", typeof(string));
            mDataValueColumn.DefaultValue = string.Empty;
            // Holds the group's display name; the grid groups rows by this column.
            mDataGroupColumn = mDataSource.Band.Columns.Add("Adapter Configuration", typeof(string));
            mDataGroupColumn.DefaultValue = string.Empty;
            grid.SetDataBinding(mDataSource, SettingsBand);
            // Together with Grid_CellChange, this pushes each edit into the data source as it is
            // typed, not only when the row is left.
            grid.UpdateMode = UpdateMode.OnCellChangeOrLostFocus;
            grid.CellChange += Grid_CellChange;
            

            grid.DisplayLayout.ViewStyle = ViewStyle.SingleBand;
            // With the group-by box hidden, users cannot change the grouping; it comes only from
            // the group-by sort added below.
            grid.DisplayLayout.ViewStyleBand = ViewStyleBand.OutlookGroupBy;
            grid.DisplayLayout.GroupByBox.Hidden = true;
            // Group rows show only the group value as their caption, without the column name or a
            // row count.
            grid.DisplayLayout.Override.GroupByRowDescriptionMask = "[value]";

            UltraGridColumn column;

            // Setting column
            column = grid.DisplayLayout.Bands[0].Columns[mDataNameColumn.Key];
            column.Header.Caption = Resources.Strings.Setting;
            column.Header.Appearance.TextHAlign = HAlign.Left;
            column.CellActivation = Activation.NoEdit;
            column.SortIndicator = SortIndicator.Ascending;

            // Value column
            column = grid.DisplayLayout.Bands[0].Columns[mDataValueColumn.Key];
            column.Header.Caption = Resources.Strings.Value;
            column.Header.Appearance.TextHAlign = HAlign.Left;

            column = grid.DisplayLayout.Bands[0].Columns[mDataGroupColumn.Key];
            column.HiddenWhenGroupBy = DefaultableBoolean.True;
            // Orders group rows by the trait's Group.Name (case-insensitive, current culture), not
            // by the display text shown in the cell.
            column.SortComparer = CategoryComparer.Default;
            // The third argument makes this a group-by column; the second (false) sorts it
            // ascending.
            grid.DisplayLayout.Bands[0].SortedColumns.Add(column, false, true);

            mAdapterConfigurations = new AdapterConfigurations();
            // Edits go to this copy, so the project itself changes only when ApplyData runs.
            mAdapterConfigurations.Sync(ProjectWindow.Project.AdapterConfigurations);

            if (mFrameMakerVersionVList == null)
            {
                mFrameMakerVersionVList = new ValueList();
                // SortStyle None keeps insertion order, so "auto-detect" stays first above the
                // versions.
                mFrameMakerVersionVList.SortStyle = ValueListSortStyle.None;
                mFrameMakerVersionVList.Key = "framemaker-version";
                string val = "auto-detect";
                string text = ResourceHelper.GetFormatTraitString("auto-detect");
                mFrameMakerVersionVList.ValueListItems.Add(val, text);
                List<string> versions = SyveTia.Tools.FrameAdapterInfo.GetVersions();
                // If no version list is returned, "auto-detect" is the only choice.
                if (versions != null)
                {
                    foreach(string version in versions)
                        mFrameMakerVersionVList.ValueListItems.Add(version, version);
                }
            }

            // Initialize adds one row per trait holding its default value. InitializeValues then
            // replaces those values with stored ones, so it has to run after Initialize.
            CreateValueLists();
            Initialize();
            InitializeValues();

            // Expands every group row and its children, so all settings are visible at once.
            grid.DisplayLayout.Rows.ExpandAll(true);
        }

        /// <summary>
        /// Any trait whose Classes include "framemaker-version" gets the shared version list; every
        /// other trait uses the base class's list.
        /// </summary>
        protected override ValueList GetValueList(IRuleTrait ruleTrait)
        {
            ValueList output = null;
            if (ruleTrait.Classes.Contains("framemaker-version"))
            {
                output = mFrameMakerVersionVList;
            }
            else
            {
                output = base.GetValueList(ruleTrait);
            }
            return output;
        }

        
        
        /// <summary>
        /// After the sync the copy is set to null, so a second call does nothing and later cell
        /// edits are not recorded.
        /// </summary>
        public void ApplyData()
        {
            if (mAdapterConfigurations != null)
            {
                ProjectWindow.Project.AdapterConfigurations.Sync(mAdapterConfigurations);
                mAdapterConfigurations = null;
            }
        }

        /// <summary>
        /// Finds the edited setting through the row's Tag. A row without a trait is ignored.
        /// Example: editing trait "x" in group "g" when the copy has no "g" creates a configuration
        /// named "g" with an entry "x" holding the new value. If "g" and "x" already exist, only
        /// the value is overwritten.
        /// </summary>
        public override void DataSource_CellDataUpdated(object sender, CellDataUpdatedEventArgs e)
        {
            IRuleTrait trait = e.Row.Tag as IRuleTrait;
            if (mAdapterConfigurations != null && trait != null)
            {
                AdapterConfiguration configurations;
                // Groups are keyed by Group.Name, not by the display name shown in the group
                // column.
                if (mAdapterConfigurations.Entries.ContainsKey(trait.Group.Name))
                {
                    configurations = mAdapterConfigurations.Entries[trait.Group.Name];
                }
                else
                {
                    configurations = new AdapterConfiguration(mAdapterConfigurations.Entries);
                    configurations.Name = trait.Group.Name;
                    mAdapterConfigurations.Entries.Add(configurations);
                }

                if (configurations.Entries.ContainsKey(trait.Name))
                {
                    configurations.Entries[trait.Name].Value = e.NewValue.ToString();
                }
                else
                {
                    AdapterConfigurationEntry entry = new AdapterConfigurationEntry(configurations.Entries, trait.Name, e.NewValue.ToString());
                    configurations.Entries.Add(entry);
                }
            }
        }

        private void Clear()
        {
            // Binding notifications are suspended during the removal so the grid refreshes once at
            // the end.
            mDataSource.SuspendBindingNotifications();
            {
                mDataSource.Rows.Clear();
            }
            mDataSource.ResumeBindingNotifications();
        }

        public override void Initialize()
        {
            try
            {
                // Discards any pending edit in the active row before rows are added.
                mGrid.PerformAction(UltraGridAction.CancelRowUpdate);
                mDataSource.SuspendBindingNotifications();

                foreach (IRuleTrait trait in AdapterConfigurations.FormatTraitInfo.Settings.Values)
                {
                    UltraDataRow row;
                    // The value starts at the trait's default; InitializeValues replaces it with a
                    // stored value when one exists.
                    row = mDataSource.Rows.Add(new object[] { trait.DisplayName, trait.DefaultValue, trait.Group.DisplayName });
                    // The Tag links each row to its trait; CellDataUpdated, InitializeValues and
                    // CategoryComparer all read it.
                    row.Tag = trait;
                }

                // modify valuelist cell
                mGrid.DisplayLayout.Bands[0].Columns[mDataValueColumn.Key].ButtonDisplayStyle = ButtonDisplayStyle.OnCellActivate;
            }
            finally
            {
                // Runs even if adding rows throws, so the data source is not left with
                // notifications suspended.
                mDataSource.ResumeBindingNotifications();
            }
        }

        /// <summary>
        /// Looks each trait up in the working copy, first by group name, then by trait name. If
        /// either lookup misses, or the copy is null, the trait's default value is used.
        /// </summary>
        public override void InitializeValues()
        {
            try
            {
                mDataSource.SuspendBindingNotifications();

                foreach (UltraDataRow row in mDataSource.Rows)
                {
                    IRuleTrait trait = row.Tag as IRuleTrait;
                    if (trait != null)
                    {
                        string value = trait.DefaultValue;
                        if (mAdapterConfigurations != null && mAdapterConfigurations.Entries.ContainsKey(trait.Group.Name))
                        {
                            AdapterConfiguration configuration = mAdapterConfigurations.Entries[trait.Group.Name];
                            if (configuration.Entries.ContainsKey(trait.Name))
                            {
                                value = configuration.Entries[trait.Name].Value;
                            }
                        }
                        row[mDataValueColumn] = value;
                    }
                }
            }
            finally
            {
                mDataSource.ResumeBindingNotifications();
            }
        }

        

        /// <summary>
        /// There is no source column in this grid.
        /// </summary>
        public override void InitializeSourceColumn(UltraGridCell sourceCell)
        {
            throw new NotSupportedException();
        }

        #endregion

        /// <summary>
        /// Row.Update commits the cell edit to the data source right away.
        /// </summary>
        private void Grid_CellChange(object sender, CellEventArgs e)
        {
            //Bind to CellChange event so that EditorControl's value changed can be provoqued
            e.Cell.Row.Update();
        }

        /// <summary>
        /// A single shared comparer is created on first use and reused after that.
        /// </summary>
        private class CategoryComparer : IComparer
        {
            private static CategoryComparer sDefault;

            public static CategoryComparer Default
            {
                get
                {
                    if (sDefault == null)
                        sDefault = new CategoryComparer();
                    return sDefault;
                }
            }

            public int Compare(object x, object y)
            {
                UltraGridCell cellA = x as UltraGridCell;
                UltraGridCell cellB = y as UltraGridCell;

                // Gets from each grid cell back to its UltraDataRow through ListObject, then reads
                // the trait stored in the row's Tag.
                IRuleTrait traitA = ((UltraDataRow)cellA.Row.ListObject).Tag as IRuleTrait;
                IRuleTrait traitB = ((UltraDataRow)cellB.Row.ListObject).Tag as IRuleTrait;

                return string.Compare(traitA.Group.Name, traitB.Group.Name, StringComparison.CurrentCultureIgnoreCase);
            }
        }
    }
}
