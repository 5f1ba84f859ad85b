using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win.UltraWinGrid;
using SyveTia.Common;
using SyveTia.Common.InfragisticsNA.Controls;
using SyveTia.Publish.Core.FormatTraitInfo;
using SyveTia.Publish.Core.Project;
using SyveTia.Publish.UserInterface.Controls;
using SyveTia.Publish.UserInterface.Dialogs;
using SyveTia.Publish.UserInterface.Resources;
using ColumnStyle = Infragistics.Win.UltraWinGrid.ColumnStyle;

namespace SyveTia.Publish.UserInterface.Controllers {
	/// <summary>
	///     A class that controllers content that populates a FormatTraitGrid
	/// </summary>
	public abstract class FormatTraitGridControllerBase : DisposableBase, IFormatTraitGridController {
		/// <summary>
		/// The key buffer is per thread so key building in GetRuleTraitVListKey never shares a
		/// builder across threads; callers must copy the result with ToString before the next call
		/// reuses it.
		/// </summary>
		[ThreadStatic] private static StringBuilder smKeyBuffer;
		private ContextMenu mContextMenu;
		private MenuItem mResetMenuItem;
		private bool mInheritable;
		private IProjectWindow mProjectWindow;
		private ValueList mTargetVList;
		private ValueList mParagraphVList;
		private ValueList mCharacterVList;
		private ValueList mPageVList;
		private ValueList mMarkerVList;
		private ValueList mGraphicVList;
		private ValueList mTableVList;
		private RuleEventHandler mRuleAdded;
		private RuleRemovedEventHandler mRuleRemoved;
		private KeyChangedEventHandler mRuleKeyChanged;
		protected readonly UltraGrid mGrid;
		private string mTabKey;
		protected UltraDataSource mDataSource;
		protected IRuleTraitDictionary mRuleTraits;

		/// <summary>
		///     Gets a thread-static instance of the StringBuilder class for use in constructing keys
		/// </summary>
		/// <returns>A thread-static instance of the StringBuilder class</returns>
		private static StringBuilder GetKeyBuffer() {
			if (smKeyBuffer == null) smKeyBuffer = new StringBuilder();
			return smKeyBuffer;
		}

		/// <summary>
		///     Gets the name of the column which hold's the rule trait's name
		/// </summary>
		public abstract string NameColumnKey { get; }

		/// <summary>
		///     Gets the name of the column which holds the rule trait's value
		/// </summary>
		public abstract string ValueColumnKey { get; }

		/// <summary>
		///     Gets the name of the column which holds the rule trait's source
		/// </summary>
		public abstract string SourceColumnKey { get; }

		/// <summary>
		///     Sets up the data source and grid for the current rule traits
		/// </summary>
		public abstract void Initialize();

		/// <summary>
		///     Populates the data source with the values of the current rule traits
		/// </summary>
		public abstract void InitializeValues();

		/// <summary>
		///     Initializes the state of the specified source cell
		/// </summary>
		/// <param name="sourceCell">The source cell to initialize</param>
		public abstract void InitializeSourceColumn(UltraGridCell sourceCell);

		/// <summary>
		///     Handles updates of cell data in the data source
		/// </summary>
		/// <param name="sender">The object which raised this event</param>
		/// <param name="e">
		///     A <see cref="CellDataUpdatedEventArgs" /> that contains the event data for the event
		/// </param>
		public abstract void DataSource_CellDataUpdated(object sender, CellDataUpdatedEventArgs e);

		/// <summary>
		///     Gets the <see cref="UltraGrid" /> that this controller works with.
		/// </summary>
		public UltraGrid Grid { get { return mGrid; } }

		/// <summary>
		///     Gets or sets the project used to populate and edit inherit values
		/// </summary>
		public IProjectWindow ProjectWindow {
			get { return mProjectWindow; }
			set { SetProjectWindow(value); }
		}

		/// <summary>
		///     The tab key associated with our grid.
		/// </summary>
		public string TabKey {
			get {
				if (mTabKey == null && Grid != null) {
					// The tab key is looked up once and cached; it stays null while the grid has
					// no ancestor tab, and the lookup is tried again on the next read.
					mTabKey = RuleEditorPanel.GetAncestorTabKey(Grid);
				}
				return mTabKey;
			}
		}

		public FormatTraitGridControllerBase(UltraGrid grid) : this(grid, false) { }

		/// <summary>
		///     Creates a new instance of the <see cref="FormatTraitGridControllerBase" /> class
		/// </summary>
		/// <param name="grid">
		///     The <see cref="UltraGrid" />
		///     with which this controller works with
		/// </param>
		public FormatTraitGridControllerBase(UltraGrid grid, bool inheritable) {
			if (grid == null) {
				throw new ArgumentNullException("grid");
			}
			mInheritable = inheritable;
			mGrid = grid;
			// The handlers are stored once in fields so the same delegate instances can be
			// unsubscribed in SetProjectWindow; a fresh method group conversion would also work,
			// but keeping them makes the subscribe/unsubscribe pairing explicit.
			mRuleAdded = Configuration_RuleAdded;
			mRuleRemoved = Configuration_RuleRemoved;
			mRuleKeyChanged = Configuration_RuleKeyChanged;
			mGrid.DisplayLayout.Override.SelectTypeCell = SelectType.ExtendedAutoDrag;

			mGrid.InitializeRow += Grid_InitializeRow;
			mGrid.InitializeGroupByRow += Grid_InitializeGroupByRow;
			mGrid.ClickCellButton += Grid_ClickCellButton;
			mDataSource = new UltraDataSource();
			// The abstract handler is wired up here in the base constructor, before any derived
			// constructor body has run, so derived overrides must not depend on their own fields
			// being set when the event fires.
			mDataSource.CellDataUpdated += DataSource_CellDataUpdated;
		}

		/// <summary>
		///     Creates a new instance of the <see cref="FormatTraitGridControllerBase" /> class
		/// </summary>
		/// <param name="projectWindow">The project used to populate and edit inherit values</param>
		/// <param name="grid">The <see cref="UltraGrid" />with which this controller works with</param>
		public FormatTraitGridControllerBase(IProjectWindow projectWindow, UltraGrid grid) : this(grid) {
			SetProjectWindow(projectWindow);
		}

		/// <summary>
		///     Sets the project window, rebuilding the rule value lists and moving the
		///     configuration event subscriptions to the new project.
		/// </summary>
		private void SetProjectWindow(IProjectWindow projectWindow) {
			// The old lists are cleared and handlers detached before the field changes, so that
			// rule events from the previous project never edit lists built for the new one.
			if (mProjectWindow != null && mProjectWindow.Project != null) {
				GlobalConfiguration oldGlobalConfig = mProjectWindow.Project.TargetManager.GlobalTarget.GlobalConfiguration;
				ClearRuleValueLists();
				oldGlobalConfig.RuleAdded -= mRuleAdded;
				oldGlobalConfig.RuleRemoved -= mRuleRemoved;
				oldGlobalConfig.RuleKeyChanged -= mRuleKeyChanged;
			}

			mProjectWindow = projectWindow;

			if (mProjectWindow != null && mProjectWindow.Project != null) {
				GlobalConfiguration newGlobalConfig = mProjectWindow.Project.TargetManager.GlobalTarget.GlobalConfiguration;
				// Create new target/rule value list
				CreateRuleValueLists();
				newGlobalConfig.RuleAdded += mRuleAdded;
				newGlobalConfig.RuleRemoved += mRuleRemoved;
				newGlobalConfig.RuleKeyChanged += mRuleKeyChanged;
			}
		}

		protected void CreateValueLists() {
			if (mGrid.DisplayLayout != null) {
				// Removes all the old value lists
				mGrid.DisplayLayout.ValueLists.Clear();

				// With no rule traits the grid keeps no value lists at all, including any that
				// were added earlier.
				if (RuleTraits == null) return;

				// Once the value lists are clear look for any existing value lists to reserve the values lists 
				// which are already created to be built against the grid
				foreach (IRuleTrait ruleTrait in RuleTraits.Values) {
					// Creates a rule trait key from thieh the value lists can be stored and quickly found later on
					string key = GetRuleTraitVListKey(ruleTrait);

					// ignores the lists which are either special target lists or its an empty list
					if (key == string.Empty) continue;

					// No sync check because we just cleared the list a couple lines up
					// check to make sure that the list has not already been created and if it has ignore it
					if (mGrid.DisplayLayout.ValueLists.IndexOf(key) >= 0) continue;

					// For each value list traits a new value list must be created
					ValueList newValueList = CreateValueList(ruleTrait);

					// Add the new list to the grid
					mGrid.DisplayLayout.ValueLists.Add(newValueList);
				}
			}
		}

		/// <summary>
		///     Generates a dymanaic key for a rule trait so that an exisitng value list can be found
		///     or a new one can be created for it
		/// </summary>
		/// <param name="ruleTrait">The rule trait to get the key fo</param>
		/// <returns>A value list key for the given rule trait</returns>
		private string GetRuleTraitVListKey(IRuleTrait ruleTrait) {
			StringBuilder vlistKey = GetKeyBuffer();
			// Resetting the length reuses the shared buffer; without it keys from earlier calls
			// would run together.
			vlistKey.Length = 0;
			// Concatonates all the rule trait names together into a string
			foreach (IFormatTraitClass traitClass in ruleTrait.Classes.Values) {
				// Class names are joined with single spaces, so classes named "a" and "b" give the
				// key "a b"; a trait with no classes gives an empty key.
				if (vlistKey.Length > 0) {
					vlistKey.Append(" ");
				}
				vlistKey.Append(traitClass.Name);
			}
			return vlistKey.ToString();
		}

		/// <summary>
		///     Gets a value list for a particualr format trait via its key.
		/// </summary>
		/// <param name="ruleTrait">The rule trait to get a value list for</param>
		/// <returns>A Value list for the given rule trait</returns>
		protected virtual ValueList GetValueList(IRuleTrait ruleTrait) {
			ValueList ruleTraitValueList = null;
			// The fixed rule lists take precedence over grid lists, in this order; a trait with
			// several rule classes gets the first match only.
			if (ruleTrait.Classes.Contains(FormatTarget.TARGET_DEPENDENCY_RULE)) {
				ruleTraitValueList = mTargetVList;
			} else if (ruleTrait.Classes.Contains("paragraph-rule")) {
				ruleTraitValueList = mParagraphVList;
			} else if (ruleTrait.Classes.Contains("character-rule")) {
				ruleTraitValueList = mCharacterVList;
			} else if (ruleTrait.Classes.Contains("page-rule")) {
				ruleTraitValueList = mPageVList;
			} else if (ruleTrait.Classes.Contains("marker-rule")) {
				ruleTraitValueList = mMarkerVList;
			} else if (ruleTrait.Classes.Contains("graphic-rule")) {
				ruleTraitValueList = mGraphicVList;
			} else if (ruleTrait.Classes.Contains("table-rule")) {
				ruleTraitValueList = mTableVList;
			} else {
				string key = GetRuleTraitVListKey(ruleTrait);
				// The grid lists are looked up by the same key CreateValueLists used, so a trait
				// with the same class names shares one list.
				int index = mGrid.DisplayLayout.ValueLists.IndexOf(key);
				if (index >= 0) {
					ruleTraitValueList = mGrid.DisplayLayout.ValueLists[index];
				}
			}

			return ruleTraitValueList;
		}

		/// <summary>
		///     Creates a new value list for the specified rule trait
		/// </summary>
		/// <param name="ruleTrait">The rule trait the list will be built for</param>
		/// <returns>A new value list for the specified rule trait</returns>
		protected ValueList CreateValueList(IRuleTrait ruleTrait) {
			ValueList newValueList = new ValueList();
			newValueList.Key = GetRuleTraitVListKey(ruleTrait);
			foreach (IFormatTraitClass traitClass in ruleTrait.Classes.Values) {
				foreach (IClassItem ci in traitClass.ClassItems) {
					// The data value is the item name or common value, and the display text is its
					// display name; the same value may be added twice if it occurs in more than
					// one class.
					newValueList.ValueListItems.Add(ci.Name, ci.DisplayName);
				}
				foreach (IClassCommonValue ccv in traitClass.CommonValues) {
					newValueList.ValueListItems.Add(ccv.Value, ccv.DisplayName);
				}
			}
			return newValueList;
		}

		/// <summary>
		///     Adds a new value to all value lists of the corresponding rule type.
		/// </summary>
		private void Configuration_RuleAdded(object sender, RuleEventArgs args) {
			// Only paragraph, character and page rules are kept up to date by these events;
			// marker, graphic and table lists keep the items they were built with until the
			// project window is set again.
			ValueList list = GetValueList(args.Rule.RuleType);
			if (list != null) {
				// New rules are shown by their key, including a rule that is the default, unlike
				// the initial list, which shows the default rule under its localized name.
				list.ValueListItems.Add(args.Rule.Key, args.Rule.Key);
			}
		}

		/// <summary>
		///     Removes the rule from our cached collections of rules
		/// </summary>
		/// <param name="sender">The configuration from which the rule was removed</param>
		/// <param name="args">
		///     A <see cref="RuleRemovedEventArgs" /> that contains the event data for the event
		/// </param>
		private void Configuration_RuleRemoved(object sender, RuleRemovedEventArgs args) {
			ValueList list = GetValueList(args.RuleCollection.RuleType);
			if (list == null) return;

			int index = IndexOfKey(list, args.Rule.Key);
			if (index >= 0) {
				list.ValueListItems.RemoveAt(index);
			}
		}

		/// <summary>
		///     Updates our cached collection of rules
		/// </summary>
		/// <param name="sender">The configuration from ehich this event originated</param>
		/// <param name="args">
		///     An <see cref="KeyChangedEventArgs" /> that contains the event data for the event
		/// </param>
		private void Configuration_RuleKeyChanged(object sender, KeyChangedEventArgs args) {
			// The sender is taken to be the Rule whose key changed; any other sender leaves rule
			// null here.
			Rule rule = sender as Rule;
			ValueList list = GetValueList(rule.RuleType);
			if (list == null) return;

			int index = IndexOfKey(list, args.OldKey);
			if (index >= 0) {
				// The item is updated in place so cells that already hold the old key keep a
				// matching list entry position.
				list.ValueListItems[index].DataValue = rule.Key;
				list.ValueListItems[index].DisplayText = rule.Key;
			}
		}

		/// <summary>
		/// </summary>
		/// <param name="list">The ValueList who's collection should be searched</param>
		/// <param name="key">The key of the ValueList to search for in the list</param>
		/// <returns>The index of the ValueList with the Key otherwise -1</returns>
		private int IndexOfKey(ValueList list, string key) {
			int index = -1;
			// The whole list is scanned, so if a key occurs more than once the last match is
			// returned; a non-string data value compares as null.
			for (int i = 0; i < list.ValueListItems.Count; ++i) {
				if ((string)list.ValueListItems[i].DataValue == key) {
					index = i;
				}
			}
			return index;
		}

		/// <summary>
		///     Gets the ValueList by rule-type.
		/// </summary>
		/// <param name="type">The type that we want to find ValueList for.</param>
		/// <returns>A ValueList of the specified rule type</returns>
		private ValueList GetValueList(RuleType type) {
			ValueList list = null;
			if (type == RuleType.Paragraph) {
				list = mParagraphVList;
			} else if (type == RuleType.Character) {
				list = mCharacterVList;
			} else if (type == RuleType.Page) {
				list = mPageVList;
			}
			return list;
		}

		/// <summary>
		///     Populates internal collections of rules and sets up our value lists
		/// </summary>
		private void CreateRuleValueLists() {
			// The target list is built only when an active target exists, and it leaves out the
			// active target and any target that already depends on it, so a choice here cannot
			// form a dependency cycle.
			if (mTargetVList == null && ProjectWindow != null && ProjectWindow.ActiveTarget != null) {
				mTargetVList = new ValueList();
				mTargetVList.SortStyle = ValueListSortStyle.Ascending;
				mTargetVList.Key = FormatTarget.TARGET_DEPENDENCY_RULE;
				foreach (FormatTarget formatTarget in ProjectWindow.Project.TargetManager.FormatTargets) {
					if (!ProjectWindow.ActiveTarget.TargetID.Equals(formatTarget.TargetID)) {
						List<FormatTarget> newTargetDependenciesList = new List<FormatTarget>();
						// The dependency list is filled with the target's own dependencies,
						// passing true; a target is skipped when the active target appears among
						// them.
						formatTarget.CollectTargetDependencies(newTargetDependenciesList, true);
						if (!newTargetDependenciesList.Contains(ProjectWindow.ActiveTarget))
							mTargetVList.ValueListItems.Add(formatTarget.TargetID, formatTarget.Name);
					}
				}
			}
			// Each list is created only when missing, so calling this again keeps existing lists
			// and their items.
			if (mParagraphVList == null) {
				mParagraphVList = GetValueListForRuleType(RuleType.Paragraph);
				mParagraphVList.Key = "paragraph-rule";
			}
			if (mCharacterVList == null) {
				mCharacterVList = GetValueListForRuleType(RuleType.Character);
				mCharacterVList.Key = "character-rule";
			}
			if (mPageVList == null) {
				mPageVList = GetValueListForRuleType(RuleType.Page);
				mPageVList.Key = "page-rule";
			}
			if (mMarkerVList == null) {
				mMarkerVList = GetValueListForRuleType(RuleType.Marker);
				mMarkerVList.Key = "marker-rule";
			}
			if (mGraphicVList == null) {
				mGraphicVList = GetValueListForRuleType(RuleType.Graphic);
				mGraphicVList.Key = "graphic-rule";
			}
			if (mTableVList == null) {
				mTableVList = GetValueListForRuleType(RuleType.Table);
				mTableVList.Key = "table-rule";
			}
		}

		/// <summary>
		///     Removes all our internal collections of rules and sets our value lists to null
		/// </summary>
		private void ClearRuleValueLists() {
			if (mTargetVList != null) {
				// Items are cleared as well as the reference dropped, so grid cells still pointing
				// at the old list show no stale rules.
				mTargetVList.ValueListItems.Clear();
				mTargetVList = null;
			}
			if (mParagraphVList != null) {
				mParagraphVList.ValueListItems.Clear();
				mParagraphVList = null;
			}
			if (mCharacterVList != null) {
				mCharacterVList.ValueListItems.Clear();
				mCharacterVList = null;
			}
			if (mPageVList != null) {
				mPageVList.ValueListItems.Clear();
				mPageVList = null;
			}
			if (mMarkerVList != null) {
				mMarkerVList.ValueListItems.Clear();
				mMarkerVList = null;
			}
			if (mGraphicVList != null) {
				mGraphicVList.ValueListItems.Clear();
				mGraphicVList = null;
			}
			if (mTableVList != null) {
				mTableVList.ValueListItems.Clear();
				mTableVList = null;
			}
		}

		/// <summary>
		///     Gets an <see cref="ValueList" /> for the specified rule type
		/// </summary>
		/// <param name="ruleType">The rule type whose values we want in our list</param>
		/// <returns>A <see cref="ValueList" />of rules</returns>
		private ValueList GetValueListForRuleType(RuleType ruleType) {
			ValueList list = new ValueList();
			list.SortStyle = ValueListSortStyle.Ascending;
			if (mProjectWindow != null && mProjectWindow.Project != null) {
				var rules = new Dictionary<string, Rule>();
				mProjectWindow.Project.TargetManager.GlobalTarget.GlobalConfiguration.GetRuleCollection(ruleType)
					.GetRules(rules);
				foreach (Rule r in rules.Values) {
					string displayText;
					// The default rule is shown under a localized name while its data value stays
					// the rule key.
					if (r.IsDefault) {
						displayText = Strings.DefaultRule;
					} else {
						displayText = r.Key;
					}
					list.ValueListItems.Add(r.Key, displayText);
				}
			}
			return list;
		}

		/// <summary>
		///     Resets the value of all the cells in the grid to their default values
		/// </summary>
		private void ContextMenu_Click(object sender, EventArgs e) {
			// A reset is applied once per selected cell, so a row with several selected cells is
			// reset more than once, which gives the same result.
			foreach (UltraGridCell cell in mGrid.Selected.Cells) {
				ResetValue(cell.Row);
			}
		}

		/// <summary>
		///     Determines the state of the context menu before it is displayed
		/// </summary>
		/// <param name="sender">The object which raised this event</param>
		/// <param name="e"></param>
		private void Menu_Popup(object sender, EventArgs e) {
			bool anySelectedCellModified = false;
			// The reset item is enabled when at least one selected row differs from its default or
			// is explicitly set.
			foreach (UltraGridCell cell in mGrid.Selected.Cells) {
				if (IsRowModified(cell.Row)) {
					anySelectedCellModified = true;
				}
			}
			mResetMenuItem.Enabled = anySelectedCellModified;
		}

		/// <summary>
		///     Analyze the given rule trait for familiar classes that are used
		///     to specify values that represented as a path
		/// </summary>
		/// <param name="trait">The rule trait for which to check</param>
		/// <returns>
		///     True if the given rule trait is one which specifies values
		///     that are represented as paths
		/// </returns>
		private static bool IsPathRuleTrait(IRuleTrait trait) {
			bool isTraitPath = false;
			foreach (FormatTraitClass c in trait.Classes.Values) {
				// The class name is compared ignoring case.
				isTraitPath = String.Compare(c.Name, "project-file-path", true) == 0;
				if (isTraitPath) {
					break;
				}
			}
			return isTraitPath;
		}

		/// <summary>
		///     Analyze the given rule trait to see if it is a trait that
		///     contains the browse button for Plugins (Read-Only).
		/// </summary>
		/// <param name="trait">The rule trait for which to check</param>
		/// <returns>
		///     True if the given rule trait is one which specifies plugins;
		///     which should contain the browse button
		/// </returns>
		private static bool IsPluginBrowserRuleTrait(IRuleTrait trait) {
			bool isTraitPlugin = false;
			foreach (FormatTraitClass c in trait.Classes.Values) {
				isTraitPlugin = Plugins.IsPluginsBrowserTraitName(c.Name);
				if (isTraitPlugin) {
					break;
				}
			}
			return isTraitPlugin;
		}

		/// <summary>
		///     Determine the layer from the trait name
		/// </summary>
		/// <param name="trait">The rule trait for which to check</param>
		/// <returns>The layer or empty string</returns>
		private static string PluginBrowserRuleTraitLayer(IRuleTrait trait) {
			string layer = string.Empty;
			foreach (IFormatTraitClass c in trait.Classes.Values) {
				if (Plugins.IsPluginsBrowserTraitName(c.Name)) {
					layer = Plugins.PluginsBrowserTraitNameLayer(c.Name);
					break;
				}
			}
			return layer;
		}

		/// <summary>
		///     Gets the rule trait for the specified row index
		/// </summary>
		/// <param name="index">The zero based index of the row</param>
		/// <returns>
		///     The <see cref="IRuleTrait" />for the specified row index,
		///     or null if an invalid index is used
		/// </returns>
		public IRuleTrait this[int index] {
			get {
				IRuleTrait ruleTrait = null;
				// Only the upper bound is checked; a negative index is not guarded here.
				if (mDataSource.Rows.Count > index) {
					ruleTrait = mDataSource.Rows[index].Tag as IRuleTrait;
				}
				return ruleTrait;
			}
		}

		/// <summary>
		///     Gets or sets the rule tratis to be displayed by this controller
		/// </summary>
		/// <remarks>
		///     Assigning a new rule trait collection will re-size the number
		///     of rows in the grid to match the rule trait count
		/// </remarks>
		public virtual IRuleTraitDictionary RuleTraits {
			get { return mRuleTraits; }
			set {
				mRuleTraits = value;
				CreateValueLists();
				Initialize();
				InitializeValues();
			}
		}

		private void UpdateGroupRow(UltraGridGroupByRow groupByRow) {
			// Update the bold state of the specified group by row based upon
			// the collective bold state of it's contained child rows
			DefaultableBoolean bold = DefaultableBoolean.False;
			foreach (UltraGridRow row in groupByRow.Rows) {
				Infragistics.Win.Appearance rowValueCellAppearance = row.Cells[ValueColumnKey].Appearance;
				// A group row is bold when any child value cell is bold and plain otherwise.
				if (rowValueCellAppearance.FontData.Bold == DefaultableBoolean.True) {
					bold = DefaultableBoolean.True;
					break;
				}
			}
			// The font is set only when it differs, to avoid extra appearance changes on the group
			// row.
			if (groupByRow.Appearance.FontData.Bold != bold) {
				groupByRow.Appearance.FontData.Bold = bold;
			}
		}

		/// <summary>
		///     Ensures that group by rows remain bold if a child row is modified
		/// </summary>
		/// <param name="sender">The control which raised this event</param>
		/// <param name="e">
		///     A <see cref="InitializeGroupByRowEventArgs" /> that
		///     contains the event data for the event
		/// </param>
		private void Grid_InitializeGroupByRow(object sender, InitializeGroupByRowEventArgs e) {
			UpdateGroupRow(e.Row);
		}

		/// <summary>
		///     Responsible for creating the necessary value lists for any rule trains,
		///     enabling the mnutieditor or datetimeeditors
		///     to edit the cell values within the grid
		/// </summary>
		/// <param name="sender">The object which raised this event</param>
		/// <param name="e">
		///     A <see cref="InitializeRowEventArgs" /> that contains the event data for the
		///     event
		/// </param>
		protected virtual void Grid_InitializeRow(object sender, InitializeRowEventArgs e) {
			// Editors and source-cell state are set only on first initialization; on
			// reinitialization only the bold state is refreshed.
			if (!e.ReInitialize) {
				IRuleTrait ruleTrait = this[e.Row.ListIndex];

				// Determine the editor for the value column
				UltraGridCell valueCell = e.Row.Cells[ValueColumnKey];
				ValueList valueColumnList = GetValueList(ruleTrait);
				if (IsPathRuleTrait(ruleTrait)) {
					// If the rule is a "folder" rule, then we chage the editor to
					// be a text box and display the folder browse dialog from the
					// cell button click event
					valueCell.Style = ColumnStyle.TextBox;
				} else if (IsPluginBrowserRuleTrait(ruleTrait)) {
					// Similar to the above path rule; this will display the
					// "plugin file" browse dialog from the cell button click
					// event
					valueCell.Style = ColumnStyle.TextBox;
				} else if (valueColumnList != null && valueColumnList.ValueListItems.Count > 0) {
					// Value columns with an existing value list use that list
					// the user is able to enter their own values if the rule
					// allows input
					valueCell.ValueList = valueColumnList;
					// Rules that allow input accept free text; others only accept values from the
					// list.
					valueCell.Style = ruleTrait.AllowsInput ? ColumnStyle.DropDown : ColumnStyle.DropDownValidate;
				} else {
					// All other value columns use a regular edit box
					valueCell.Style = ColumnStyle.Edit;
				}

				// If inheritance is allowed determine if the source cell needs to be
				// disabled or enabled
				if (mInheritable) {
					UltraGridCell cell = e.Row.Cells[SourceColumnKey];
					InitializeSourceColumn(cell);
				}
			}
			// Bold state is refreshed every time, so edits and resets update how the row looks.
			UpdateRowVisual(e.Row);
		}

		/// <summary>
		///     Responsible for displying the pather selection dialog or plugin file
		///     select dialog based upon the selected rule trait
		/// </summary>
		/// <param name="sender">The object which raised this event</param>
		/// <param name="e"></param>
		private void Grid_ClickCellButton(object sender, CellEventArgs e) {
			if (mProjectWindow != null && mProjectWindow.Project != null) {
				IRuleTrait ruleTrait = GetRuleTrait(e.Cell.Row);
				if (IsPathRuleTrait(ruleTrait)) {
					// Folder or locate a file?
					PathSelectionDialog dlg = new PathSelectionDialog();
					dlg.DisplayFiles = true;
					dlg.AllowFolderSelection = false;
					dlg.RootPath = mProjectWindow.Project.UserFilesDirectory;
					dlg.SelectedPath = e.Cell.Value as string;
					// The dialog is owned by the grid's form, and the cell keeps the path returned
					// as PartialPath rather than a full path.
					if (dlg.ShowDialog(mGrid.FindForm()) == DialogResult.OK) {
						e.Cell.Value = dlg.PartialPath;
					}
				} else if (IsPluginBrowserRuleTrait(ruleTrait)) {
					string layer = PluginBrowserRuleTraitLayer(ruleTrait);
					string basePath = Plugins.DetermineFormatPluginsBaseDirectoryPath(
						mProjectWindow.ActiveTarget.EngineTarget.TransformManager.UriMapper, layer);
					string formatVersion = mProjectWindow.Project.FormatVersion;
					// When the project holds the format version value for the current version, the
					// runtime version is passed instead.
					if (String.Compare(formatVersion, Project.FormatVersionValueCurrent, StringComparison.Ordinal) == 0) {
						formatVersion = mProjectWindow.Project.RuntimeVersion;
					}
					string filepath;
					if (Plugins.Browse(basePath,
					                   mProjectWindow.ActiveTarget.FormatInfo.Name,
					                   formatVersion, layer,
					                   mGrid.FindForm(), out filepath)) {
						e.Cell.ToolTipText = filepath;
						// The tooltip keeps the full chosen path while the cell stores just the
						// file name without extension.
						e.Cell.Value = Path.GetFileNameWithoutExtension(filepath);
					}
				}
			}
		}

		/// <summary>
		///     Gets an <see cref="IRuleTrait" />for the specified
		///     grid row
		/// </summary>
		/// <param name="row">The row whose <see cref="IRuleTrait" />we want to get</param>
		/// <returns>The <see cref="IRuleTrait" />for the specified grid row</returns>
		protected IRuleTrait GetRuleTrait(UltraGridRow row) {
			// This assumes the row is bound to an UltraDataRow; for any other list object the cast
			// yields null and the Tag access throws.
			return (row.ListObject as UltraDataRow).Tag as IRuleTrait;
		}

		/// <summary>
		///     Gets the value in the value column for the specified grid row
		/// </summary>
		/// <param name="row">The row whose value we want</param>
		/// <returns>
		///     The value in the value column for the specified grid row, or
		///     string.Empty when there is no value
		/// </returns>
		protected string GetRowValue(UltraGridRow row) {
			string value = string.Empty;
			object cellValue = row.Cells[ValueColumnKey].Value;
			// A value that is null, DBNull or not a string is read as an empty string, so it
			// counts as unmodified when the default is empty.
			if (cellValue != null && cellValue != DBNull.Value && cellValue is string) {
				value = (string)cellValue;
			}
			return value;
		}

		/// <summary>
		///     Gets the default value for the specified grid row
		/// </summary>
		/// <param name="row">The row whose default value we want</param>
		/// <returns>
		///     The default value for the specified grid row, or
		///     string.Empty when there is no default value
		/// </returns>
		protected virtual string GetDefaultValue(UltraGridRow row) {
			string defaultValue = string.Empty;
			IRuleTrait trait = GetRuleTrait(row);
			if (trait != null) {
				defaultValue = trait.DefaultValue;
			}
			return defaultValue;
		}

		/// <summary>
		///     Updates the visual state of the specified row
		/// </summary>
		/// <param name="row">The row to update</param>
		private void UpdateRowVisual(UltraGridRow row) {
			if (IsRowModified(row)) {
				row.Cells[ValueColumnKey].Appearance.FontData.Bold = DefaultableBoolean.True;
				row.Cells[NameColumnKey].Appearance.FontData.Bold = DefaultableBoolean.True;
				if (row.ParentRow != null) {
					// Any non-null parent row is made bold here, not only group-by rows.
					row.ParentRow.Appearance.FontData.Bold = DefaultableBoolean.True;
				}
			} else {
				row.Cells[ValueColumnKey].Appearance.FontData.Bold = DefaultableBoolean.False;
				row.Cells[NameColumnKey].Appearance.FontData.Bold = DefaultableBoolean.False;
				if (row.ParentRow != null && row.ParentRow is UltraGridGroupByRow) {
					UltraGridGroupByRow groupByRow = row.ParentRow as UltraGridGroupByRow;
					if (groupByRow != null) {
						UpdateGroupRow(groupByRow);
					}
				}
			}
		}

		/// <summary>
		///     Determines whether or not the value in the specified row has been modified
		///     or is set to a non-default value
		/// </summary>
		/// <param name="row">The row whose state we want</param>
		/// <returns>True if the row is modified, false otherwise</returns>
		public virtual bool IsRowModified(UltraGridRow row) {
			bool isModified = false;

			// If the the cell is explicitly inherited then it should always be bold
			if (mInheritable && row.Cells[SourceColumnKey].Value as string == "Explicit") {
				isModified = true;
			}

			// After we've determined that there is an explicit inherited cell we check against
			// a value's default value to determine if the cell should be bold.
			if (!isModified) {
				string cellValue = GetRowValue(row);
				string defaultValue = GetDefaultValue(row);
				// Values are compared as ordinal strings, so a difference in case alone counts as
				// modified.
				if (cellValue != defaultValue) {
					isModified = true;
				}
			}

			return isModified;
		}

		/// <summary>
		///     Resets the value in the specified row to its default value
		/// </summary>
		/// <param name="row">The row whose value we want to reset</param>
		private void ResetValue(UltraGridRow row) {
			// Writing the default back raises the grid's update events, which update the row's
			// bold state.
			row.Cells[ValueColumnKey].Value = GetDefaultValue(row);
		}

		/// <summary>
		///     Responsible for disposing of the resouces used by this controller
		/// </summary>
		/// <param name="disposing">Whether or not we should actually be disposing</param>
		protected override void OnDispose(bool disposing) {
			if (disposing) {
				mGrid.InitializeRow -= Grid_InitializeRow;
				mGrid.InitializeGroupByRow -= Grid_InitializeGroupByRow;
				mGrid.ClickCellButton -= Grid_ClickCellButton;
				// Only unset the datasource if the control has not been disposed, since doing so
				// causes the control
				// to refresh.
				if (!mGrid.IsDisposed) {
					mGrid.DataSource = null;
				}
				mDataSource.Dispose();
				mDataSource = null;
				// The value lists are cleared here, and the configuration event handlers are
				// detached from the project window.
				SetProjectWindow(null);
				ClearRuleValueLists();
			}
		}
	}
}
