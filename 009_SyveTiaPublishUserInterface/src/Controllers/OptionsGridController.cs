using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win.UltraWinGrid;
using SyveTia.Publish.Core.FormatTraitInfo;
using SyveTia.Publish.Core.Project;
using System.Windows.Forms;

namespace SyveTia.Publish.UserInterface.Controllers
{
    /// <summary>Provides controller capability for rule options</summary>
    public class OptionsGridController : FormatTraitGridControllerBase
    {
        #region Fields

        /// <summary>The primary (first) rule in the list of affected rules (edit multiple targets support).  This
        /// rule is the rule that is actually edited, the EditRuleEventArgs.Rule property.</summary>
        protected Rule mRule;

        /// <summary>The secondary (not the first) rules in the list of affected rules (edit multiple targets support).
        /// </summary>
        private Rule[] mAdditionalRules = new Rule[0];
        private bool mInInitializeValues = false;

        private readonly string OptionsBand = "Options";
        private readonly UltraDataColumn NameColumn;
        private readonly UltraDataColumn ValueColumn;

        #endregion // Fields

        #region Construction

        /// <summary>Initializes a new instance of the <see cref="OptionsGridController"/> class.</summary>
        /// <param name="grid">Grid.</param>
        public OptionsGridController(UltraGrid grid) : base(grid)
        {
            mDataSource.Band.Key = this.OptionsBand;

            NameColumn = mDataSource.Band.Columns.Add("Name", typeof(string));
            NameColumn.ReadOnly = Infragistics.Win.DefaultableBoolean.True;
            ValueColumn = mDataSource.Band.Columns.Add("Value", typeof(string));
            ValueColumn.DefaultValue = String.Empty;

            grid.SetDataBinding(mDataSource, this.OptionsBand);
            // Values are committed on each cell change as well as on lost focus, which
            // Grid_CellChange relies on.
            grid.UpdateMode = UpdateMode.OnCellChangeOrLostFocus;

            grid.CellChange += Grid_CellChange;

            // The name column is shown sorted ascending, so row order on screen need not match the
            // order of the traits.
            grid.DisplayLayout.Bands[0].Columns[NameColumn.Key].SortIndicator = SortIndicator.Ascending;
        }

        #endregion // Construction

        #region Properties

        public override string NameColumnKey
        {
            get
            {
                return NameColumn.Key;
            }
        }

        public override string ValueColumnKey
        {
            get
            {
                return ValueColumn.Key;
            }
        }

        /// <summary>Options are not inherited, so the grid has no source column.</summary>
        public override string SourceColumnKey
        {
            get
            {
                return null;
            }
        }

        /// <summary>Gets or sets the rule.</summary>
        /// <value>The rule.</value>
        public Rule Rule
        {
            get
            {
                return mRule;
            }
            set
            {
                // Commit any pending cell edit first, so that it is applied to the rule that was
                // shown when the edit was made, not to the new one.
                mGrid.PerformAction(UltraGridAction.CommitChanges);

                mRule = value;

                // Initialize must run before InitializeValues, because InitializeValues only fills
                // rows that Initialize created and tagged with their trait.
                Initialize();
                InitializeValues();
            }
        }

        /// <summary>Gets or sets the secondary rules edited along with <see cref="OptionsGridController.Rule"/>
        /// (edit multiple targets support).  If there are no additional rules an empty array is
        /// returned.</summary>
        /// <value>The additional rules.</value>
        public Rule[] AdditionalRules
        {
            get
            {
                return mAdditionalRules;
            }
            set
            {
                // A null assignment is stored as an empty array, so the loops over additional
                // rules need no null check.
                mAdditionalRules = value != null ? value : new Rule[0];
            }
        }

        #endregion // Properties

        #region Events

        private event System.EventHandler mOptionChangedEvent;

        public event System.EventHandler OptionChangedEvent
        {
            add
            {
                mOptionChangedEvent += value;
            }
            remove
            {
                mOptionChangedEvent -= value;
            }
        }

        #endregion // Events

        #region Methods

        /// <summary>Options have no source column; see <see cref="SourceColumnKey"/>.</summary>
        public override void InitializeSourceColumn(UltraGridCell sourceCell)
        {
        }

        /// <summary>Event handler for modified option value to persist.</summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event args.</param>
        public override void DataSource_CellDataUpdated(object sender, CellDataUpdatedEventArgs e)
        {
            IRuleTrait option = e.Row.Tag as IRuleTrait;
            if (mRule != null && option != null)
            {
                // Without this guard the values that InitializeValues writes into the grid would
                // raise this handler and be written back to the rules, turning displayed inherited
                // values into local options.
                if (mInInitializeValues)
                {
                    return;
                }

                // One value entered in the grid is applied to the primary rule and to every
                // additional rule, each compared against its own inheritance chain.
                string value = e.NewValue.ToString();
                this.ApplyOptionValue(mRule, option, value);
                foreach (Rule r in this.mAdditionalRules)
                {
                    this.ApplyOptionValue(r, option, value);
                }
            }
        }

        private void ApplyOptionValue(Rule rule, IRuleTrait ruleTrait, string value)
        {
            if (rule == null)
            {
                return;
            }

            // The inherited value is resolved per rule, so the same entered value may be stored
            // locally on one rule and removed from another.
            string inheritedValue = GetInheritedValue(rule, ruleTrait);

            // Set or remove the option in the tree
            if (value == inheritedValue)
            {
                rule.Options.Remove(ruleTrait.Name);
            }
            else
            {
                Option Option = rule.Options[ruleTrait.Name];
                if (Option == null)
                {
                    Option = new Option(ruleTrait.Name, value, ValueSource.Local);
                    rule.Options[ruleTrait.Name] = Option;
                }
                else
                {
                    Option.Value = value;
                }
            }
        }

        /// <summary>Clears this instance.</summary>
        private void Clear()
        {
            if (mDataSource != null)
            {
                mDataSource.SuspendBindingNotifications();
                mDataSource.Rows.Clear();
                mDataSource.ResumeBindingNotifications();
            }
        }

        /// <summary>Fills the grid rows with the rule options</summary>
        public override void Initialize()
        {
            if (RuleTraits == null || mRule == null)
            {
                Clear();
                return;
            }

            this.CreateValueLists();

            try
            {
                // This prevents the Key column from losing the focus, and re-entering edit mode
                mGrid.PerformAction(Infragistics.Win.UltraWinGrid.UltraGridAction.CommitChanges);

                Clear();
                // Clear suspends and resumes notifications on its own, so they are suspended again
                // here for the row additions.
                mDataSource.SuspendBindingNotifications();

                foreach (IRuleTrait option in RuleTraits.Values)
                {
                    // Rows start with the trait's default value. InitializeValues then replaces it
                    // with the resolved value for the selected rules.
                    UltraDataRow row = mDataSource.Rows.Add(new object[] { option.DisplayName, option.DefaultValue });
                    row.Tag = option;
                }

                mGrid.DisplayLayout.Bands[0].Columns[ValueColumn.Key].ButtonDisplayStyle = ButtonDisplayStyle.Always;
            }

            finally
            {
                // Notifications are resumed even if adding a row throws, so the binding is not
                // left suspended.
                mDataSource.ResumeBindingNotifications();
            }
        }

        /// <summary>Updates the options on the target rule</summary>
        public override void InitializeValues()
        {
            if (mRule == null || RuleTraits == null || ProjectWindow == null || ProjectWindow.Project == null)
            {
                Clear();
                return;
            }

            try
            {
                mInInitializeValues = true;
                mDataSource.SuspendBindingNotifications();

                foreach (UltraDataRow row in mDataSource.Rows)
                {
                    IRuleTrait ruleTrait = row.Tag as IRuleTrait;
                    if (ruleTrait != null)
                    {
                        string v1 = ResolveDisplayValue(mRule, ruleTrait);

                        // Now also check additional rules to see if there are changed values across them
                        bool modified = false;
                        foreach (Rule rule in this.mAdditionalRules)
                        {
                            string v2 = ResolveDisplayValue(rule, ruleTrait);
                            if (v2 != v1)
                            {
                                modified = true;
                            }
                        }

                        if (modified)
                        {
                            // A blank cell marks an option whose resolved value differs among the
                            // selected rules. For example, a primary rule at "10" and an
                            // additional rule at "12" show an empty cell.
                            v1 = String.Empty;
                        }

                        row[ValueColumn] = v1;
                    }
                }
            }
            finally
            {
                // The flag is reset in finally, so later user edits are persisted even if filling
                // the values fails.
                mDataSource.ResumeBindingNotifications();
                mInInitializeValues = false;
            }
        }

        private string ResolveDisplayValue(Rule rule, IRuleTrait option)
        {
            // A null result means the rule has no value of its own for this option, so the
            // inherited value is shown instead.
            string result = GetOptionValue(rule, option);
            if (result == null)
            {
                result = GetInheritedValue(rule, option);
            }

            return result;
        }

        /// <summary>Gets the default rule option value</summary>
        protected string GetDefaultValue(IRuleTrait ruleTrait)
        {
            return ruleTrait.DefaultValue;
        }

        /// <summary>Gets an inherited value.</summary>
        /// <param name="ruleTrait">Option.</param>
        /// <returns>String.</returns>
        protected string GetInheritedValue(IRuleTrait ruleTrait)
        {
            return GetInheritedValue(mRule, ruleTrait);
        }

        /// <summary>Gets an inherited value.</summary>
        /// <param name="rule">Rule.</param>
        /// <param name="ruleTrait">Option..</param>
        /// <returns>String.</returns>
        protected string GetInheritedValue(Rule rule, IRuleTrait ruleTrait)
        {
            // This happens when a rule is selected but no target window is open
            if (this.ProjectWindow == null || this.ProjectWindow.ActiveTarget == null)
            {
                // Without an active target the inheritance chain cannot be resolved, so the
                // trait's default value is used.
                return this.GetDefaultValue(ruleTrait);
            }

            Rule r = rule.ResolveInheritedRule(this.ProjectWindow.ActiveTarget);

            // Walk up the chain until a rule holds this option, the chain ends, or the default
            // rule is reached. The default rule stops the walk even if it lacks the option.
            while (r != null && !r.IsDefault && !r.Options.ContainsKey(ruleTrait.Name))
            {
                r = r.ResolveInheritedRule(this.ProjectWindow.ActiveTarget);
            }

            if (r != null && r.Options.ContainsKey(ruleTrait.Name))
            {
                return r.Options[ruleTrait.Name].Value;
            }
            else
            {
                // This is reached when no rule in the chain holds the option, including when the
                // walk stops at a default rule without it.
                return GetDefaultValue(ruleTrait);
            }
        }

        /// <summary>Gets an option value.</summary>
        /// <param name="rule">Rule.</param>
        /// <param name="ruleTrait">Option.</param>
        /// <returns>String.</returns>
        private string GetOptionValue(Rule rule, IRuleTrait ruleTrait)
        {
            return rule.ResolveOptionValue(ruleTrait.Name, this.ProjectWindow.ActiveTarget);
        }

        /// <summary>Gets the default option value</summary>
        protected override string GetDefaultValue(UltraGridRow row)
        {
            IRuleTrait ruleTrait = this.GetRuleTrait(row);
            return this.GetDefaultValue(ruleTrait);
        }

        /// <summary>Gets whether a specific row has been modified</summary>
        public override bool IsRowModified(UltraGridRow row)
        {
            IRuleTrait option = this[row.ListIndex];

            if (option == null)
            {
                return false;
            }

            // A row counts as modified only when the rule holds a local option for it and that
            // option differs from the inherited value.
            if (mRule.Options[option.Name] == null)
            {
                return false;
            }

            string rowValue = this.GetRowValue(row);
            string inheritedValue = this.GetInheritedValue(option);

            if (rowValue != inheritedValue)
            {
                return true;
            }

            return false;
        }

        /// <summary>Notifies anyone listening that the rule options have changed</summary>
        private void OnOptionChanged()
        {
            if (mOptionChangedEvent != null)
            {
                // BeginInvoke defers listeners until the current grid event has finished on the UI
                // thread, so they see the committed value.
                Grid.BeginInvoke(new MethodInvoker(delegate()
                {
                    try
                    {
                        mOptionChangedEvent.Invoke(this, EventArgs.Empty);
                    }
                    catch
                    {
                    }
                }));
            }
        }

        #endregion // Methods

        #region Event Methods

        /// <summary>Event method for cell change event</summary>
        private void Grid_CellChange(object sender, CellEventArgs e)
        {
            // Commit the changes without having to click out of the grid
            e.Cell.Row.Update();

            OnOptionChanged();
        }

        #endregion // Event Methods
    }
}
