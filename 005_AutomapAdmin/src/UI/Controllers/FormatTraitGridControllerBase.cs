/*
 * Shared grid behavior for editing format traits, one trait per data source row, with the trait
 * kept in the row's Tag. The base class owns the data source and the grid events. For each row it
 * picks the value cell's editor: a file path button for "project-file-path" traits, a drop-down
 * from a value list, or plain text. It also shows modified values in bold and offers a Reset menu
 * item that puts defaults back. Value lists come from two places: rule lists built from the
 * project's global configuration for paragraph, character and page rules, and lists built from
 * each trait's classes. Subclasses supply the value column key, the traits, the rows and how an
 * edited value is stored.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win.UltraWinGrid;
using ColumnStyle = Infragistics.Win.UltraWinGrid.ColumnStyle;
using SyveTia.Common;
using SyveTia.Common.InfragisticsNA.Controls;
using SyveTia.Common.InfragisticsNA.UltraWinGrid;
using AutomapAdmin.Resources;
using SyveTia.Publish.Core.FormatTraitInfo;
using SyveTia.Publish.Core.Project;
using Infragistics.Win;

namespace AutomapAdmin.UI.Controllers
{
    public partial interface IFormatTraitGridController
    {
        IFormatTraitInfo FormatTraitInfo
        {
            get;
            set;
        }

        /// <summary>
        /// True when the row's value cell differs from its default.
        /// </summary>
        bool IsRowModified(UltraGridRow row);

        UltraGrid Grid
        {
            get;
        }

        Configuration GlobalConfiguration
        {
            get;
        }
    }

    public abstract class FormatTraitGridControllerBase : DisposableBase, IFormatTraitGridController
    {
        /// <summary>
        /// Grid context menu holding a single Reset item.
        /// </summary>
        ContextMenu mContextMenu;
        MenuItem mResetMenuItem;

        /// <summary>
        /// Global configuration of the current project, the source of the paragraph, character and
        /// page rule lists; null when no project is set.
        /// </summary>
        Configuration mGlobalConfiguration;

        /// <summary>
        /// Rule lists are assigned straight to cells and are not added to the grid layout's
        /// ValueLists. On a project change they are emptied and refilled rather than replaced, so
        /// cells that already hold them see the new rules.
        /// </summary>
        ValueList mParagraphVList;
        ValueList mCharacterVList;
        ValueList mPageVList;

        protected readonly UltraGrid mGrid;
        protected UltraDataSource mDataSource;
        protected IFormatTraitInfo mFormatTraitInfo;
        /// <summary>
        /// Handlers are kept in fields so OnDispose can detach the same delegates.
        /// </summary>
        CellEventHandler mCellHandler;
        InitializeRowEventHandler mInitRowHandler;
        CellDataUpdatedEventHandler mCellUpdateHandler;

        /// <summary>
        /// Gets the data source column key for editing
        /// </summary>
        public abstract string ValueColumnKey { get; }

        public abstract IRuleTraitDictionary RuleTraits { get; }

        #region IFormatTraitGridController Members
        public UltraGrid Grid
        {
            get
            {
                return mGrid;
            }
        }

        public Configuration GlobalConfiguration
        {
            get
            {
                return mGlobalConfiguration;
            }
        }

        /// <summary>
        /// Write-only: setting it rebuilds the rule value lists from the new project's global
        /// configuration.
        /// </summary>
        public Project Project
        {
            set
            {
                SetProject(value);
            }
        }

        /// <summary>
        /// Throws ArgumentNullException when grid is null. Hooks up the context menu and the grid
        /// and data source events; binding the grid is left to subclasses.
        /// </summary>
        public FormatTraitGridControllerBase(UltraGrid grid)
        {
            if (grid == null)
            {
                throw new ArgumentNullException("grid");
            }

            mGrid = grid;
            mContextMenu = new ContextMenu();

            mResetMenuItem = new MenuItem(ResourceHelper.GetString(ResourceHelper.Strings.Reset), new EventHandler(ContextMenu_Click));

            mContextMenu.MenuItems.Add(mResetMenuItem);
            mContextMenu.Popup += new EventHandler(Menu_Popup);

            mGrid.ContextMenu = mContextMenu;
            // Extended cell selection lets Reset act on several rows at once.
            mGrid.DisplayLayout.Override.SelectTypeCell = SelectType.Extended;

            mDataSource = new UltraDataSource();

            mInitRowHandler = new InitializeRowEventHandler(Grid_InitializeRow);
            mGrid.InitializeRow += mInitRowHandler;
            mCellHandler = new CellEventHandler(Grid_ClickCellButton);
            mGrid.ClickCellButton += mCellHandler;
            mCellUpdateHandler = new CellDataUpdatedEventHandler(DataSource_CellDataUpdated);
            mDataSource.CellDataUpdated += mCellUpdateHandler;
        }

        public FormatTraitGridControllerBase(Project project, UltraGrid grid): this(grid)
        {
            SetProject(project);
        }

        /// <summary>
        /// Order matters here: the old lists are emptied first, then refilled from the new
        /// configuration. A null project leaves them empty, or null if they were never built.
        /// </summary>
        private void SetProject(Project project)
        {
            if (mGlobalConfiguration != null)
            {
                ClearRuleValueListItems();
            }

            mGlobalConfiguration = (project != null) ? project.TargetManager.GlobalTarget.GlobalConfiguration : null;

            if (mGlobalConfiguration != null)
            {
                CreateRuleValueLists();
            }
        }

        /// <summary>
        /// Rebuilds the grid layout's value lists from RuleTraits, one list per distinct class-name
        /// key. Traits with no classes give an empty key and get no list, and traits sharing a key
        /// share the first list built.
        /// </summary>
        protected void CreateValueLists()
        {
            mGrid.DisplayLayout.ValueLists.Clear();

            if (RuleTraits == null)
            {
                return;
            }

            foreach (IRuleTrait ruleTrait in RuleTraits.Values)
            {
                string vListKey = GetRuleTraitVListKey(ruleTrait);

                if (vListKey != string.Empty && mGrid.DisplayLayout.ValueLists.IndexOf(vListKey) < 0)
                {
                    ValueList vList = CreateValueList(ruleTrait);
                    mGrid.DisplayLayout.ValueLists.Add(vList);
                }
            }
        }

        /// <summary>
        /// Joins the names of the trait's classes in enumeration order with no separator. Example:
        /// classes "color" and "size" give "colorsize".
        /// </summary>
        private string GetRuleTraitVListKey(IRuleTrait ruleTrait)
        {
            string key = string.Empty;

            foreach (IFormatTraitClass traitClass in ruleTrait.Classes.Values)
            {
                key += traitClass.Name;
            }

            return key;
        }

        /// <summary>
        /// Determines which value list should be applied to a trait
        /// </summary>
        /// <param name="ruleTrait">trait</param>
        /// <returns>null if no valuelist should be applied</returns>
        protected virtual ValueList GetValueList(IRuleTrait ruleTrait)
        {
            // Checked in a fixed order: paragraph-rule, then character-rule, then page-rule, then
            // the class-key list. A trait in more than one rule class gets the first match.
            ValueList vList = null;
            if (ruleTrait.Classes.Contains("paragraph-rule"))
            {
                vList = mParagraphVList;
            }
            else if (ruleTrait.Classes.Contains("character-rule"))
            {
                vList = mCharacterVList;
            }
            else if (ruleTrait.Classes.Contains("page-rule"))
            {
                vList = mPageVList;
            }
            else
            {
                string key = GetRuleTraitVListKey(ruleTrait);

                int vListInx = mGrid.DisplayLayout.ValueLists.IndexOf(key);
                if (vListInx >= 0)
                {
                    vList = mGrid.DisplayLayout.ValueLists[vListInx];
                }
            }

            return vList;
        }

        /// <summary>
        /// Each class adds its items (Name stored, DisplayName shown), then its common values
        /// (Value stored, DisplayName shown), class by class.
        /// </summary>
        protected ValueList CreateValueList(IRuleTrait ruleTrait)
        {
            ValueList vList = new ValueList();
            vList.Key = GetRuleTraitVListKey(ruleTrait);
            foreach (IFormatTraitClass traitClass in ruleTrait.Classes.Values)
            {
                foreach (IClassItem classItem in traitClass.ClassItems)
                {
                    vList.ValueListItems.Add(classItem.Name, classItem.DisplayName);
                }

                foreach (IClassCommonValue value in traitClass.CommonValues)
                {
                    vList.ValueListItems.Add(value.Value, value.DisplayName);
                }
            }

            return vList;
        }

        /// <summary>
        /// Create the rule collections for dropdown in the grid.
        /// </summary>
        private void CreateRuleValueLists()
        {
            // Built on first use and refilled on later calls; the key string is also the class
            // name GetValueList tests for.
            if (mParagraphVList == null)
            {
                mParagraphVList = GetValueListForRuleType(RuleType.Paragraph);
                mParagraphVList.Key = "paragraph-rule";
            }
            else
            {
                RefillValueList(mParagraphVList, RuleType.Paragraph);
            }

            if (mCharacterVList == null)
            {
                mCharacterVList = GetValueListForRuleType(RuleType.Character);
                mCharacterVList.Key = "character-rule";
            }
            else
            {
                RefillValueList(mCharacterVList, RuleType.Character);
            }

            if (mPageVList == null)
            {
                mPageVList = GetValueListForRuleType(RuleType.Page);
                mPageVList.Key = "page-rule";
            }
            else
            {
                RefillValueList(mPageVList, RuleType.Page);
            }
        }

        /// <summary>
        /// Adds items taken from a freshly built list; callers first empty the target list through
        /// ClearRuleValueListItems.
        /// </summary>
        private void RefillValueList(ValueList vList, RuleType ruleType)
        {
            ValueList source = GetValueListForRuleType(ruleType);
            foreach (ValueListItem item in source.ValueListItems)
            {
                vList.ValueListItems.Add(item.DataValue, item.DisplayText);
            }
        }

        private void ClearRuleValueListItems()
        {
            if (mParagraphVList != null)
            {
                mParagraphVList.ValueListItems.Clear();
            }

            if (mCharacterVList != null)
            {
                mCharacterVList.ValueListItems.Clear();
            }

            if (mPageVList != null)
            {
                mPageVList.ValueListItems.Clear();
            }
        }

        /// <summary>
        /// Unlike ClearRuleValueListItems, also drops the lists so that disposing releases them.
        /// </summary>
        private void ClearRuleValueLists()
        {
            if (mParagraphVList != null)
            {
                mParagraphVList.ValueListItems.Clear();
                mParagraphVList = null;
            }

            if (mCharacterVList != null)
            {
                mCharacterVList.ValueListItems.Clear();
                mCharacterVList = null;
            }

            if (mPageVList != null)
            {
                mPageVList.ValueListItems.Clear();
                mPageVList = null;
            }
        }

        /// <summary>
        /// Requires mGlobalConfiguration to be set; both callers only run after SetProject found a
        /// configuration.
        /// </summary>
        private ValueList GetValueListForRuleType(RuleType ruleType)
        {
            Dictionary<string, Rule> rules = new Dictionary<string, Rule>();
            mGlobalConfiguration.GetRuleCollection(ruleType).GetRules(rules);

            ValueList vList = new ValueList();
            // Items are shown in ascending order whatever order the rule dictionary returns.
            vList.SortStyle = ValueListSortStyle.Ascending;

            foreach (Rule r in rules.Values)
            {
                string label;
                if (r.IsDefault)
                {
                    // The default rule keeps its key as the stored value but is labeled with the
                    // localized default-rule text.
                    label = ResourceHelper.GetString(ResourceHelper.Strings.DefaultRule);
                }
                else
                {
                    label = r.Key;
                }
                vList.ValueListItems.Add(r.Key, label);
            }

            return vList;
        }

        /// <summary>
        /// Resets the row of every selected cell; several selected cells in one row reset it again
        /// to the same value.
        /// </summary>
        private void ContextMenu_Click(object sender, EventArgs e)
        {
            foreach (UltraGridCell cell in mGrid.Selected.Cells)
            {
                ResetValue(cell.Row);
            }
        }

        /// <summary>
        /// Reset is enabled only if at least one selected cell's row differs from its default; with
        /// nothing selected it stays disabled.
        /// </summary>
        private void Menu_Popup(object sender, EventArgs e)
        {
            bool resetEnabled = false;

            foreach (UltraGridCell cell in mGrid.Selected.Cells)
            {
                if (IsRowModified(cell.Row))
                {
                    resetEnabled = true;
                }
            }

            mResetMenuItem.Enabled = resetEnabled;
        }

        private bool IsPathRuleTrait(IRuleTrait trait)
        {
            bool isPathRule = false;
            foreach (FormatTraitClass cls in trait.Classes.Values)
            {
                // Matches the class name case-insensitively and stops at the first match.
                isPathRule = string.Compare(cls.Name, "project-file-path", true) == 0;

                if (isPathRule)
                {
                    break;
                }
            }
            return isPathRule;
        }
        #endregion

        #region RuleTraitGrid
        /// <summary>
        /// Get the rule trait for a data source row.
        /// </summary>
        public IRuleTrait this[int index]
        {
            // Returns null when index is past the last data source row.
            get
            {
                IRuleTrait ruleTrait = null;

                if (mDataSource.Rows.Count > index)
                {
                    ruleTrait = mDataSource.Rows[index].Tag as IRuleTrait;
                }

                return ruleTrait;
            }
        }

        /// <summary>
        /// Get/Set the <see cref="FormatTraitInfo"/> used by the grid.
        /// </summary>
        public virtual IFormatTraitInfo FormatTraitInfo
        {
            get
            {
                return mFormatTraitInfo;
            }

            set
            {
                // Reassigning the same object does nothing; a new one rebuilds value lists, rows
                // and values in that order.
                if (mFormatTraitInfo != value)
                {
                    mFormatTraitInfo = value;
                    CreateValueLists();
                    Initialize();
                    InitializeValues();
                }
            }
        }

        /// <summary>
        /// Editor style is set only on a row's first initialization, while the bold marker is
        /// refreshed on every call, including re-initialization.
        /// </summary>
        protected virtual void Grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            if (!e.ReInitialize)
            {
                // Relies on the grid row's ListIndex matching the data source row index.
                IRuleTrait trait = this[e.Row.ListIndex];
                UltraGridCell valueCell = e.Row.Cells[ValueColumnKey];

                ValueList vList = GetValueList(trait);

                // Path traits take precedence over any value list and get an edit button handled
                // by Grid_ClickCellButton.
                if (IsPathRuleTrait(trait))
                {
                    valueCell.Style = ColumnStyle.EditButton;
                }
                else if (vList != null && vList.ValueListItems.Count > 0)
                {
                    valueCell.ValueList = vList;

                    /*
                     * We set the style that toggles the ReadOnly property so that
                     * the user can type any value or only use the provided value list
                     * depending on IRuleTrait.AllowsInput.
                     */
                    valueCell.Style = trait.AllowsInput ? ColumnStyle.DropDown : ColumnStyle.DropDownList;
                }
                else
                {
                    valueCell.Style = ColumnStyle.Edit;
                }
            }
            UpdateRowVisual(e.Row);
        }

        /// <summary>
        /// Opens a picker for files under the project's user files folder and stores the path
        /// relative to it, only when the user confirms with OK.
        /// </summary>
        private void Grid_ClickCellButton(object sender, CellEventArgs e)
        {
            if (IsPathRuleTrait(GetRuleTrait(e.Cell.Row)))
            {
                PathSelectionDialog dlg = new PathSelectionDialog();
                dlg.DisplayFiles = true;
                dlg.AllowFolderSelection = false;
                dlg.RootPath = mGlobalConfiguration.Project.UserFilesDirectory;
                dlg.SelectedPath = e.Cell.Value as string;

                if (dlg.ShowDialog(mGrid.FindForm()) == DialogResult.OK)
                {
                    e.Cell.Value = dlg.PartialPath;
                }
            }
        }
        #endregion Grid Updates

        protected IRuleTrait GetRuleTrait(UltraGridRow row)
        {
            return (row.ListObject as UltraDataRow).Tag as IRuleTrait;
        }

        /// <summary>
        /// Any value that is not a string, including null and DBNull, reads as an empty string.
        /// </summary>
        protected string GetRowValue(UltraGridRow row)
        {
            string value = string.Empty;
            object val = row.Cells[ValueColumnKey].Value;
            if (val != null && val != DBNull.Value && val is string)
            {
                value = (string)val;
            }

            return value;
        }

        /// <summary>
        /// Gets the default for a specific data row.  Returns Empty if a default
        /// value is undefined, or the row is invalid.
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        protected virtual string GetDefaultValue(UltraGridRow row)
        {
            string defaultValue = string.Empty;
            IRuleTrait ruleTrait = GetRuleTrait(row);

            if (ruleTrait != null)
            {
                defaultValue = ruleTrait.DefaultValue;
            }

            return defaultValue;
        }

        private void UpdateRowVisual(UltraGridRow row)
        {
            row.Cells[ValueColumnKey].Appearance.FontData.Bold = IsRowModified(row) ? DefaultableBoolean.True : DefaultableBoolean.False;
        }

        /// <summary>
        /// Compares exact text, ordinal and case-sensitive, against the possibly overridden
        /// default. Example: default "10" and value "10" is unmodified; "10 " is modified and shown
        /// bold.
        /// </summary>
        public bool IsRowModified(UltraGridRow row)
        {
            string value = GetRowValue(row);
            string defaultValue = GetDefaultValue(row);

            return value != defaultValue;
        }

        /// <summary>
        /// Writes the default into the value cell, through the same grid path as a user edit.
        /// </summary>
        private void ResetValue(UltraGridRow row)
        {
            row.Cells[ValueColumnKey].Value = GetDefaultValue(row);
        }

        protected abstract void Initialize();
        protected abstract void InitializeValues();

        protected abstract void DataSource_CellDataUpdated(object sender, CellDataUpdatedEventArgs e);

        protected override void OnDispose(bool disposing)
        {
            if (disposing)
            {
                // Handlers are detached and the grid unbound only while the grid is still alive;
                // the data source and rule lists are released either way.
                if (!mGrid.IsDisposed)
                {
                    mGrid.InitializeRow -= mInitRowHandler;
                    mGrid.ClickCellButton -= mCellHandler;

                    mGrid.DataSource = null;
                }

                mDataSource.Dispose();
                mDataSource = null;

                ClearRuleValueLists();
            }
        }
    }
}
