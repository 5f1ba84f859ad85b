/*
 * Binds an Infragistics grid to the properties of one rule. Each row is a rule trait in one group,
 * showing its value and, when inheritable, where that value comes from. Assigning Rule commits any
 * pending edit, rebuilds the rows (Initialize) and then fills them (InitializeValues). A cell is
 * left blank whenever the additional rules disagree with the main rule. Edits flow two ways:
 * data-source cell updates write Explicit values or new sources into the main rule and every
 * additional rule, while the grid's CellChange handler adjusts the sibling cell and bolding
 * through SetCellValueUIOnly so those display writes never reach the rules. Each cell change ends
 * by posting PropertyChangedEvent to the grid's message loop.
 */
using System;
using System.Collections.Generic;

using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;

using SyveTia.Common;

using SyveTia.Publish.UserInterface.Dialogs;
using SyveTia.Publish.UserInterface.Resources;
using Infragistics.Win.UltraWinDataSource;
using SyveTia.Publish.Core.FormatTraitInfo;
using SyveTia.Publish.Core.Project;
using SyveTia.Publish.UserInterface.Controls;
using SyveTia.Publish.Core;
using ButtonDisplayStyle = Infragistics.Win.UltraWinGrid.ButtonDisplayStyle;

namespace SyveTia.Publish.UserInterface.Controllers
{
    /// <summary>
    /// Each grid row's Tag holds its IRuleTrait, and the code gets from a row to its trait either
    /// through that tag or through the indexer by the row's ListIndex.
    /// </summary>
    public class PropertiesGridController : FormatTraitGridControllerBase
    {
        #region Protected Data
        /// <summary>
        /// The rule being edited; while it is null the grid is emptied and the data-source update
        /// handler ignores edits.
        /// </summary>
        protected Rule mRule = null;
        #endregion

        #region Const Data
        /// <summary>
        /// These five strings are the data values stored in the Source column and offered by the
        /// source drop-down; SetSourceValue and GetPropertySource translate between them and
        /// ValueSource.
        /// </summary>
        private const string smSourceExplicit = "Explicit";
        private const string smSourceDoNotEmit = "DoNotEmit";
        private const string smSourceParagraph = "Paragraph";
        private const string smSourceCatalog = "Catalog";
        private const string smSourceInherit = "Inherit";
        #endregion

        #region Private Data
        private IPropertyPanel mPropertyPanel = null;
        private bool mDisplayInheritedValues = false;
        /// <summary>
        /// Rules edited alongside mRule: every edit is applied to each of them too, and
        /// InitializeValues blanks a cell when any of them resolves differently. The setter
        /// replaces null with an empty array, so the loops over it need no null check.
        /// </summary>
        private Rule[] mAdditionalRules = new Rule[0];
        private bool mInheritable = false;
        /// <summary>
        /// Rows are created only for traits whose Group.Name equals this category.
        /// </summary>
        private string mCategory;
        /// <summary>
        /// Used both as the band key and as the data member passed to SetDataBinding, so the two
        /// must stay equal.
        /// </summary>
        private readonly string PropertiesBand = "Properties";
        #endregion

        private readonly UltraDataColumn NameColumn;
        private readonly UltraDataColumn ValueColumn;
        /// <summary>
        /// Only created when the controller is inheritable; otherwise the field stays null.
        /// </summary>
        private readonly UltraDataColumn SourceColumn;

        #region Custom Events
        /// <summary>
        /// Explicit backing delegate so OnPropertyChanged can test for subscribers before posting
        /// the call.
        /// </summary>
        private EventHandler mPropertyChangedEvent;
        #endregion

        #region Public Event Handlers
        public event EventHandler PropertyChangedEvent
        {
            add { mPropertyChangedEvent += value; }
            remove { mPropertyChangedEvent -= value; }
        }
        #endregion

        #region Properties
        public bool DisplayInheritedValues
        {
            get { return mDisplayInheritedValues; }
            set { mDisplayInheritedValues = value; }
        }

        public override string NameColumnKey
        {
            get { return NameColumn.Key; }
        }

        public override string ValueColumnKey
        {
            get { return ValueColumn.Key; }
        }

        public override string SourceColumnKey
        {
            get { return SourceColumn.Key; }
        }

        public Rule Rule
        {
            get { return mRule; }
            set
            {
                // Commits the row being edited first, so its pending value is written to the
                // previous rule rather than to the new one.
                mGrid.PerformAction(UltraGridAction.CommitRow);
                mRule = value;
                // Initialize rebuilds the rows and InitializeValues then fills them; values can
                // only be filled once the rows exist.
                Initialize();
                InitializeValues();
            }
        }

        public Rule[] AdditionalRules
        {
            get { return mAdditionalRules; }
            set { mAdditionalRules = value == null ? new Rule[0] : value; }
        }

        /// <summary>
        /// The source string that means nothing is stored for the current rule; a row showing it is
        /// drawn in normal weight.
        /// </summary>
        private string DefaultSource
        {
            get { return GetDefaultSource(mRule); }
        }

        /// <summary>
        /// Returns Inherit for every rule except the default rule on the properties tab, which gets
        /// Paragraph. ApplyPropertySource removes the stored property when the chosen source equals
        /// this value.
        /// </summary>
        private string GetDefaultSource(Rule rule)
        {
            string source = smSourceInherit;
            // Special Case: because the paragraph style rule is indicating Inherit from the "Document", but this setting being inherited from the paragraph style
            // itself would cause an infinite loop.  If the rule is the Default (paragraph), then defer back to the Paragraph setting.
            if (rule.IsDefault && (TabKey == RuleEditorPanel.PropertiesTabKey))
            {
                source = smSourceParagraph;
            }
            return source;
        }

        /// <summary>
        /// Enum counterpart of GetDefaultSource for mRule, using the same default-rule and tab
        /// test.
        /// </summary>
        private ValueSource DefaultValueSource
        {
            get
            {
                ValueSource source = ValueSource.Inherit;
                if (mRule.IsDefault && (TabKey == RuleEditorPanel.PropertiesTabKey))
                {
                    source = ValueSource.Paragraph;
                }
                return source;
            }
        }

        #endregion

        #region Constructors

        public PropertiesGridController(IPropertyPanel propertyPanel, UltraGrid grid, string category, bool inheritable)
            : base(grid, inheritable)
        {
            mPropertyPanel = propertyPanel;
            mCategory = category;
            mInheritable = inheritable;

            mDataSource.Band.Key = PropertiesBand;

            NameColumn = mDataSource.Band.Columns.Add("Name", typeof(string));
            // Trait names are read-only in the grid.
            NameColumn.ReadOnly = DefaultableBoolean.True;

            ValueColumn = mDataSource.Band.Columns.Add("Value", typeof(string));
            // do not remove. this is for a workaround
            // for TT5271
            ValueColumn.DefaultValue = string.Empty;

            if (inheritable)
            {
                SourceColumn = mDataSource.Band.Columns.Add("Source", typeof(string));
                // do not remove. this is for a workaround
                // for TT5271
                SourceColumn.DefaultValue = "Document paragraph style";
            }

            grid.SetDataBinding(mDataSource, PropertiesBand);
            // The grid commits the edited row when the active cell changes or the grid loses
            // focus; Grid_CellChange additionally forces Row.Update on each change.
            grid.UpdateMode = UpdateMode.OnCellChangeOrLostFocus;
            grid.CellChange += Grid_CellChange;
        }

        #endregion

        #region Methods

        public override void DataSource_CellDataUpdated(object sender, CellDataUpdatedEventArgs e)
        {
            // Ignores updates while there is no rule to write to.
            if (mRule == null)
            {
                return;
            }

            // InitializeValues writes resolved values into the rows; without this guard each of
            // those writes would be stored back into the rules as an Explicit property.
            if (mInInitializeValues)
            {
                return;
            }

            IRuleTrait ruleTrait = e.Row.Tag as IRuleTrait;
            if (ruleTrait == null)
                return;

            // Value edits and Source edits take different paths; edits to any other column are
            // ignored.
            if (e.Column.Key == ValueColumnKey)
            {
                UpdatePropertyValueData(ruleTrait, e);
            }
            else if (e.Column.Key == SourceColumnKey)
            {
                UpdatePropertySourceData(ruleTrait, e);
            }
        }

        private void UpdatePropertyValueData(IRuleTrait ruleTrait, CellDataUpdatedEventArgs e)
        {
            // The same new value goes to the main rule and to each additional rule, so a
            // multi-rule edit leaves them all equal.
            string value = e.NewValue.ToString();
            ApplyPropertyValue(mRule, ruleTrait, value);
            foreach (Rule rule in mAdditionalRules)
            {
                ApplyPropertyValue(rule, ruleTrait, value);
            }
        }

        /// <summary>
        /// Any typed value becomes an Explicit property keyed by the trait's Name, not its display
        /// name, replacing whatever entry the rule held. A null rule is skipped.
        /// </summary>
        private void ApplyPropertyValue(Rule rule, IRuleTrait ruleTrait, string value)
        {
            if (rule == null)
                return;

            Property property = new Property(ruleTrait.Name, value, ValueSource.Explicit);
            rule.Properties[ruleTrait.Name] = property;
        }

        private void UpdatePropertySourceData(IRuleTrait ruleTrait, CellDataUpdatedEventArgs e)
        {
            string sourceName = e.NewValue.ToString();
            ApplyPropertySource(mRule, ruleTrait, sourceName);

            foreach (Rule rule in mAdditionalRules)
            {
                ApplyPropertySource(rule, ruleTrait, sourceName);
            }
        }

        /// <summary>
        /// Changes where one rule gets one trait's value. A rule with no entry gets a new property
        /// seeded with the inherited value; an existing entry keeps its value and only changes
        /// source.
        /// </summary>
        private void ApplyPropertySource(Rule rule, IRuleTrait ruleTrait, string sourceName)
        {
            if (rule == null)
                return;

            Property property = rule.Properties[ruleTrait.Name];

            if (property == null)
            {
                string value = GetInheritedValue(rule, ruleTrait);
                property = new Property(ruleTrait.Name, value, SetSourceValue(sourceName));
            }
            else
            {
                property.Source = SetSourceValue(sourceName);
            }

            // Recomputes the stored value for the new source; Explicit has no case, so it keeps
            // the value set above.
            switch (property.Source)
            {
                case ValueSource.Inherit:
                    property.Value = GetInheritedValue(rule, ruleTrait);
                    break;
                case ValueSource.Paragraph:
                    //Setting source to paragraph for a target results in the properties 
                    //pane resetting itself to the default rule, so we have to check for the 
                    //actual rule.
                    if (rule.IsDefault)
                    {
                        property.Value = GetDefaultValue(ruleTrait);
                    }
                    else
                    {
                        property.Value = string.Empty;
                    }
                    break;
                // Unknown comes from an unrecognized or empty source string, such as a cell
                // blanked because rules disagreed.
                case ValueSource.Unknown:
                case ValueSource.Catalog:
                case ValueSource.DoNotEmit:
                    property.Value = string.Empty;
                    break;
            }

            // Choosing the rule's default source drops the entry instead of storing it. Example:
            // for a non-default rule, picking Inherit matches GetDefaultSource, so the trait is
            // removed from rule.Properties and resolves through the inheritance chain again.
            if (sourceName == GetDefaultSource(rule))
            {
                rule.Properties.Remove(ruleTrait.Name);
            }
            else
            {
                rule.Properties[ruleTrait.Name] = property;
            }
        }

        /// <summary>
        /// Maps a Source column string to ValueSource; any other string, including an empty one,
        /// yields Unknown.
        /// </summary>
        private ValueSource SetSourceValue(string sourceName)
        {
            ValueSource source = ValueSource.Unknown;

            switch (sourceName)
            {
                case smSourceExplicit:
                    source = ValueSource.Explicit;
                    break;
                case smSourceDoNotEmit:
                    source = ValueSource.DoNotEmit;
                    break;
                case smSourceParagraph:
                    source = ValueSource.Paragraph;
                    break;
                case smSourceCatalog:
                    source = ValueSource.Catalog;
                    break;
                case smSourceInherit:
                    source = ValueSource.Inherit;
                    break;
            }

            return source;
        }

        private void Clear()
        {
            if (mDataSource != null)
            {
                // Suspending notifications around the clear keeps the bound grid from refreshing
                // once per removed row.
                mDataSource.SuspendBindingNotifications();
                mDataSource.Rows.Clear();
                mDataSource.ResumeBindingNotifications();
            }
        }

        #endregion

        /// <summary>
        /// Rebuilds one row per matching trait, each starting with the trait's DisplayName and
        /// DefaultValue; InitializeValues later replaces the values. Without traits or a rule the
        /// grid is only emptied.
        /// </summary>
        public override void Initialize()
        {
            if ((RuleTraits != null) && (mRule != null))
            {
                CreateValueLists();
            }
            else
            {
                Clear();
                return;
            }

            try
            {
                // Commits the active edit before its row is removed, so the edit reaches the rule
                // instead of being discarded with the row.
                mGrid.PerformAction(UltraGridAction.CommitRow);
                Clear();
                mDataSource.SuspendBindingNotifications();
                foreach (IRuleTrait ruleTrait in RuleTraits.Values)
                {
                    if (ruleTrait.Group.Name == mCategory)
                    {
                        object[] rowData = new object[] { ruleTrait.DisplayName, ruleTrait.DefaultValue };
                        UltraDataRow row = mDataSource.Rows.Add(rowData);
                        // The tag is how every later handler finds the trait behind a row.
                        row.Tag = ruleTrait;
                    }
                }
                // Shows the value column's cell button on every row, not only on the cell being
                // edited.
                mGrid.DisplayLayout.Bands[0].Columns[ValueColumn.Key].ButtonDisplayStyle = ButtonDisplayStyle.Always;
            }
            finally
            {
                // Resumed in finally so an exception while adding rows does not leave binding
                // notifications suspended.
                mDataSource.ResumeBindingNotifications();
            }
        }

        #region Public Methods

        private bool mInInitializeValues = false;

        /// <summary>
        /// Fills Value and, when inheritable, Source for each existing row from mRule. Rows must
        /// already exist from Initialize; rows without a trait tag are left alone.
        /// </summary>
        public override void InitializeValues()
        {
            if (mRule == null || RuleTraits == null || this.ProjectWindow == null || this.ProjectWindow.Project == null)
            {
                Clear();
                return;
            }

            try
            {
                // Set before any row is written so DataSource_CellDataUpdated ignores these
                // programmatic writes; cleared again in finally.
                mInInitializeValues = true;

                mDataSource.SuspendBindingNotifications();
                foreach (UltraDataRow row in mDataSource.Rows)
                {
                    IRuleTrait property = row.Tag as IRuleTrait;
                    // Ignore null entries.
                    if (property == null)
                        continue;
                    string displayValue;
                    string displaySource;

                    ResolveDisplayValue(mRule, property, out displayValue, out displaySource);
                    bool valueConflicts = false;
                    bool sourceConflict = false;
                    // Example: mRule resolves to "12pt" with source Explicit and an additional
                    // rule to "10pt" with source Inherit, so both cells show empty. With no
                    // additional rules nothing is blanked.
                    foreach (Rule additionalRule in mAdditionalRules)
                    {
                        string resolveValue;
                        string resolveSource;

                        ResolveDisplayValue(additionalRule, property, out resolveValue, out resolveSource);

                        if (resolveValue != displayValue)
                        {
                            valueConflicts = true;
                        }

                        if (resolveSource != displaySource)
                        {
                            sourceConflict = true;
                        }
                    }
                    if (valueConflicts)
                    {
                        displayValue = string.Empty;
                    }
                    if (sourceConflict)
                    {
                        displaySource = string.Empty;
                    }

                    row[ValueColumn] = displayValue;
                    // SourceColumn exists only for inheritable controllers.
                    if (mInheritable)
                    {
                        row[SourceColumn] = displaySource;
                    }
                }
            }
            finally
            {
                mDataSource.ResumeBindingNotifications();
                mInInitializeValues = false;
            }
        }

        /// <summary>
        /// Starts from the rule's resolved value for the active target, then, when inheritable,
        /// overrides it by source. Inherit walks the inheritance chain, Catalog and Paragraph show
        /// the trait default, DoNotEmit shows empty, and Explicit keeps the resolved value.
        /// Non-inheritable controllers get an empty source.
        /// </summary>
        private void ResolveDisplayValue(Rule rule, IRuleTrait property, out string displayValue, out string displaySource)
        {
            displayValue = GetPropertyValue(rule, property);
            displaySource = string.Empty;
            if (mInheritable)
            {
                displaySource = GetPropertySource(rule, property.Name);
                switch (displaySource)
                {
                    case smSourceInherit:
                        displayValue = GetInheritedValue(rule, property);
                        break;
                    case smSourceCatalog:
                    case smSourceParagraph:
                        displayValue = GetDefaultValue(property);
                        break;
                    case smSourceDoNotEmit:
                        displayValue = string.Empty;
                        break;
                }
            }
        }

        protected string GetDefaultValue(IRuleTrait ruleTrait)
        {
            return ruleTrait.DefaultValue;
        }

        protected string GetInheritedValue(IRuleTrait ruleTrait)
        {
            return GetInheritedValue(mRule, ruleTrait);
        }

        /// <summary>
        /// Finds the value a rule would inherit for one trait. Without a project window, an active
        /// target or a parent rule it falls back to the trait default.
        /// </summary>
        protected string GetInheritedValue(Rule rule, IRuleTrait ruleTrait)
        {
            if ((ProjectWindow == null) || (ProjectWindow.ActiveTarget == null))
            {
                return GetDefaultValue(ruleTrait);
            }

            Rule inheritFromRule = rule.ResolveInheritedRule(ProjectWindow.ActiveTarget);
            if (inheritFromRule == null)
            {
                return GetDefaultValue(ruleTrait);
            }

            // Walks up the parents until one stores the trait or a default rule is reached. The
            // default rule stops the walk even when it lacks the trait, and the check below then
            // decides.
            while ((inheritFromRule != null) && !inheritFromRule.IsDefault)
            {
                if (inheritFromRule.Properties.ContainsKey(ruleTrait.Name))
                {
                    break;
                }

                inheritFromRule = inheritFromRule.ResolveInheritedRule(ProjectWindow.ActiveTarget);
            }

            string inheritedValue;

            // Example: rule A's parent B stores nothing and B's parent C stores Explicit "Arial",
            // so the walk stops at C and returns "Arial". If the walk ends at a default rule
            // without the entry, or runs out of parents, the trait default is returned.
            if ((inheritFromRule != null) && inheritFromRule.Properties.ContainsKey(ruleTrait.Name))
            {
                Property property = inheritFromRule.Properties[ruleTrait.Name];
                switch (property.Source)
                {
                    // DoNotEmit and Unknown yield null rather than an empty string, so a string
                    // comparison against an empty cell reports a difference.
                    case ValueSource.DoNotEmit:
                        inheritedValue = null;
                        break;
                    case ValueSource.Explicit:
                        inheritedValue = property.Value;
                        break;
                    case ValueSource.Paragraph:
                    case ValueSource.Catalog:
                        inheritedValue = GetDefaultValue(ruleTrait);
                        break;
                    case ValueSource.Unknown:
                    default:
                        inheritedValue = null;
                        break;
                }
            }
            else
            {
                inheritedValue = GetDefaultValue(ruleTrait);
            }

            return inheritedValue;
        }

        private string GetPropertyValue(Rule rule, IRuleTrait ruleTrait)
        {
            // Uses ProjectWindow without a null check; InitializeValues verifies it is set before
            // resolving rows.
            return rule.ResolvePropertyValue(ruleTrait.Name, ProjectWindow.ActiveTarget);
        }

        protected override string GetDefaultValue(UltraGridRow row)
        {
            // Looks up the row's trait through GetRuleTrait and returns that trait's default
            // value.
            IRuleTrait property = GetRuleTrait(row);
            return GetDefaultValue(property);
        }

        public string GetPropertySource(string propertyName)
        {
            return GetPropertySource(mRule, propertyName);
        }

        /// <summary>
        /// With no stored property, a default rule reports Paragraph and any other rule Inherit.
        /// Unknown or unlisted sources map to an empty string.
        /// </summary>
        private string GetPropertySource(Rule rule, string propertyName)
        {
            string source = string.Empty;
            ValueSource valSource = rule.IsDefault ? ValueSource.Paragraph : ValueSource.Inherit;
            Property property = rule.Properties[propertyName];
            if (property != null)
            {
                valSource = property.Source;
            }

            switch (valSource)
            {
                case ValueSource.Explicit:
                    source = smSourceExplicit;
                    break;
                case ValueSource.DoNotEmit:
                    source = smSourceDoNotEmit;
                    break;
                case ValueSource.Paragraph:
                    source = smSourceParagraph;
                    break;
                case ValueSource.Catalog:
                    source = smSourceCatalog;
                    break;
                case ValueSource.Inherit:
                    source = smSourceInherit;
                    break;
                case ValueSource.Unknown:
                default:
                    break;
            }

            return source;
        }

        /// <summary>
        /// A row counts as modified when its Source cell is Explicit, or when the rule stores an
        /// entry for the trait and the row value differs from the inherited value. A row whose
        /// trait has no stored entry is never modified.
        /// </summary>
        public override bool IsRowModified(UltraGridRow row)
        {
            IRuleTrait ruleTrait = this[row.ListIndex];
            if (ruleTrait == null)
            {
                return false;
            }
            else if ((row.Cells[SourceColumnKey].Value as String) == smSourceExplicit)
            {
                return true;
            }
            else if (mRule.Properties[ruleTrait.Name] != null)
            {
                string rowValue = GetRowValue(row);
                string inheritedValue = GetInheritedValue(ruleTrait);
                if (rowValue != inheritedValue)
                {
                    return true;
                }
            }
            else
            {
                return false;
            }

            return false;  // no change.
        }

        #endregion

        #region Special Handling

        /// <summary>
        /// Posts the call with BeginInvoke so handlers run after the current grid event returns.
        /// The property panel is passed as sender, and any exception from a handler is caught and
        /// discarded.
        /// </summary>
        private void OnPropertyChanged()
        {
            if (mPropertyChangedEvent != null)
            {
                Grid.BeginInvoke(new System.Windows.Forms.MethodInvoker(() => { try { mPropertyChangedEvent(mPropertyPanel, EventArgs.Empty); } catch { } }));
            }
        }

        /// <summary>
        /// Runs on every grid cell change and keeps the row's other cells and bolding consistent
        /// with the edit.
        /// </summary>
        private void Grid_CellChange(object sender, CellEventArgs e)
        {
            // Commits the edit to the data source at once, so DataSource_CellDataUpdated writes it
            // into the rules before the sibling cells are adjusted.
            e.Cell.Row.Update();
            IRuleTrait ruleTrait = this[e.Cell.Row.ListIndex];
            // These column keys are the literal names given to the columns in the constructor.
            if (e.Cell.Equals(e.Cell.Row.Cells["Value"]))
            {
                if (mInheritable && (e.Cell.Row.Cells["Source"].Value as String) != smSourceExplicit)
                {
                    // the event source is the value cell, then we need to set the source cell.
                    // NOTE: it appears that setting the source cell will cause the value to
                    //		 change, so we want to set the source cell to "explicit", and then
                    //		 update the value.
                    SetCellValueUIOnly(e.Cell.Row.Cells["Source"], smSourceExplicit);
                }
                // A typed value is stored as explicit, so the whole row is shown bold.
                e.Cell.Row.Cells["Name"].Appearance.FontData.Bold = DefaultableBoolean.True;
                e.Cell.Row.Cells["Value"].Appearance.FontData.Bold = DefaultableBoolean.True;
                if (mInheritable)
                {
                    e.Cell.Row.Cells["Source"].Appearance.FontData.Bold = DefaultableBoolean.True;
                }
            }
            else if (e.Cell.Equals(e.Cell.Row.Cells["Source"]))
            {
                // the event source is the source cell, then we need to set the value cell.

                String newValue = e.Cell.Value as String;
                // Picking the rule's default source means nothing is stored, so the row returns to
                // normal weight; any other source is bold.
                if (newValue == DefaultSource)
                {
                    e.Cell.Row.Cells["Name"].Appearance.FontData.Bold = DefaultableBoolean.False;
                    e.Cell.Row.Cells["Value"].Appearance.FontData.Bold = DefaultableBoolean.False;
                    e.Cell.Row.Cells["Source"].Appearance.FontData.Bold = DefaultableBoolean.False;
                }
                else
                {
                    e.Cell.Row.Cells["Name"].Appearance.FontData.Bold = DefaultableBoolean.True;
                    e.Cell.Row.Cells["Value"].Appearance.FontData.Bold = DefaultableBoolean.True;
                    e.Cell.Row.Cells["Source"].Appearance.FontData.Bold = DefaultableBoolean.True;
                }

                // These value writes are display only: ApplyPropertySource already updated the
                // rules, and going through the data-source handler would store them as Explicit
                // values. Explicit has no case and leaves the value as typed.
                switch (newValue)
                {
                    case smSourceCatalog:
                    case smSourceParagraph:
                        // these source types require a default value.
                        SetCellValueUIOnly(e.Cell.Row.Cells["Value"], GetDefaultValue(ruleTrait));
                        break;
                    case smSourceDoNotEmit:
                        SetCellValueUIOnly(e.Cell.Row.Cells["Value"], String.Empty);
                        break;
                    case smSourceInherit:
                        SetCellValueUIOnly(e.Cell.Row.Cells["Value"], GetInheritedValue(ruleTrait));
                        break;
                }
            }
            OnPropertyChanged();
        }

        /// <summary>
        /// Detaches DataSource_CellDataUpdated around the assignment so the new value updates the
        /// grid without being written into any rule.
        /// </summary>
        private void SetCellValueUIOnly(UltraGridCell cell, string value)
        {
            mDataSource.CellDataUpdated -= new CellDataUpdatedEventHandler(DataSource_CellDataUpdated);
            cell.Value = value;
            mDataSource.CellDataUpdated += new CellDataUpdatedEventHandler(DataSource_CellDataUpdated);
        }

        /// <summary>
        /// Builds a fresh drop-down for one Source cell. Explicit, DoNotEmit, Paragraph and Catalog
        /// sit at indices 0 to 3, and an Inherit item at index 4 is added only for non-default
        /// rules, so the default rule cannot be set to Inherit from this list.
        /// </summary>
        public override void InitializeSourceColumn(UltraGridCell sourceCell)
        {
            ValueList sourceValueList = new ValueList();
            sourceValueList.ValueListItems.Add(new ValueListItem());
            sourceValueList.ValueListItems.Add(new ValueListItem());
            sourceValueList.ValueListItems.Add(new ValueListItem());
            sourceValueList.ValueListItems.Add(new ValueListItem());
            sourceValueList.ValueListItems[0].Appearance.Image = Icons.SourceExplicit;
            sourceValueList.ValueListItems[0].DisplayText = Strings.Explicit;
            sourceValueList.ValueListItems[0].DataValue = smSourceExplicit;

            sourceValueList.ValueListItems[1].Appearance.Image = Icons.NoEmit;
            sourceValueList.ValueListItems[1].DisplayText = Strings.NoEmit;
            sourceValueList.ValueListItems[1].DataValue = smSourceDoNotEmit;

            sourceValueList.ValueListItems[2].Appearance.Image = Icons.SourceParagraph;
            sourceValueList.ValueListItems[2].DisplayText = Strings.InheritParagraph;
            sourceValueList.ValueListItems[2].DataValue = smSourceParagraph;

            sourceValueList.ValueListItems[3].Appearance.Image = Icons.SourceCatalog;
            sourceValueList.ValueListItems[3].DisplayText = Strings.InheritDocument;
            sourceValueList.ValueListItems[3].DataValue = smSourceCatalog;

            if (!mRule.IsDefault)
            {
                IRuleTrait property = this[sourceCell.Row.ListIndex];
                Rule inheritedRule = (ProjectWindow != null && ProjectWindow.ActiveTarget != null) ? mRule.ResolveInheritedRule(ProjectWindow.ActiveTarget) : null;
                // Walks up to the first ancestor that stores this trait. Unlike GetInheritedValue
                // it does not stop at a default rule, and null means no ancestor stores the trait.
                while (inheritedRule != null)
                {
                    if (inheritedRule.Properties.ContainsKey(property.Name))
                    {
                        break;
                    }

                    inheritedRule = inheritedRule.ResolveInheritedRule(ProjectWindow.ActiveTarget);
                }

                // display the default choice if there is no inherited rule.
                string addString;
                if (inheritedRule == null)
                {
                    addString = Strings.InheritDefault;
                }
                else
                {
                    string inheritedRuleName;
                    // The default rule is shown under a localized name instead of its key.
                    if (inheritedRule.Name == Rule.DefaultRuleKey)
                    {
                        inheritedRuleName = Strings.DefaultRule;
                    }
                    else
                    {
                        inheritedRuleName = inheritedRule.Name;
                    }

                    // Print configurations use the target-aware format with both extra arguments
                    // empty.
                    if (inheritedRule.Configuration.ConfigurationType == ConfigurationType.Print)
                    {
                        addString = String.Format(SyveTia.Publish.UserInterface.Resources.Strings.InheritRuleTargetProperty,
                        inheritedRuleName, String.Empty, String.Empty);
                    }
                    else
                    {
                        addString = String.Format(SyveTia.Publish.UserInterface.Resources.Strings.InheritRuleProperty,
                        inheritedRuleName);
                    }
                }

                sourceValueList.ValueListItems.Add(new ValueListItem());
                sourceValueList.ValueListItems[4].Appearance.Image = Icons.SourceInherit;
                sourceValueList.ValueListItems[4].DisplayText = addString;
                sourceValueList.ValueListItems[4].DataValue = smSourceInherit;
            }

            sourceCell.ValueList = sourceValueList;
            sourceCell.Style = ColumnStyle.DropDownList;
            // Bold marks a source other than the default one; the Value cell is bolded too only
            // when the source is Explicit.
            if (sourceCell.Value as String != DefaultSource)
            {
                sourceCell.Appearance.FontData.Bold = DefaultableBoolean.True;
                if (sourceCell.Value as String == smSourceExplicit)
                {
                    sourceCell.Row.Cells["Value"].Appearance.FontData.Bold = DefaultableBoolean.True;
                }
            }
            else
            {
                sourceCell.Appearance.FontData.Bold = DefaultableBoolean.False;
            }
        }

        #endregion

    }
}
