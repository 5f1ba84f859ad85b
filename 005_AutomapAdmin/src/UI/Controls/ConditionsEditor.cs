/*
 * Edits a ConditionCollection through a grid and an expression panel. The grid is bound to the
 * collection through a BindingList. Each row shows a condition's name, its pass-through flag and
 * one drop-down value that stands for both its Visible and UseDocumentValue flags. Name edits go
 * through ValidateData from both the grid's Validating and BeforeExitEditMode events, which reject
 * empty or duplicate names and show an error tooltip. Toolbar clicks add a row with a unique
 * default name, delete the selected rows or raise DoScan. SetData must run first, because it sets
 * the collection that the checkbox, list box and grid handlers write to.
 */
using System;
using System.ComponentModel;
using AutomapAdmin.Properties;
using AutomapAdmin.Resources;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;
using SyveTia.Automap.Core;
using SyveTia.Automap.Core.Collections;
using SyveTia.Common.InfragisticsNA.UltraWinGrid;
using SyveTia.Publish.UserInterface.Dialogs;

namespace AutomapAdmin.UI.Controls
{
    public class ConditionsEditor : System.Windows.Forms.UserControl
    {
        #region Private Constants

        /// <summary>
        /// These keys must match the ButtonTool keys created in InitializeComponent, because
        /// ToolClick compares e.Tool.Key against them and UpdateToolbar looks up the Delete tool by
        /// its key.
        /// </summary>
        private const string AddToolKey = "Add";
        private const string DeleteToolKey = "Delete";
        private const string ScanDocumentToolKey = "ScanDocuments";
        #endregion

        #region Private Fields

        /// <summary>
        /// These keys are stored in the value cell. UpdateCondition and GetConditionValue translate
        /// between them and the two flags on a Condition.
        /// </summary>
        private static readonly string UseDocumentValueKey = "UseDocumentValue";
        private static readonly string HiddenKey = "Hidden";
        private static readonly string VisibleKey = "Visible";
        /// <summary>
        /// One tooltip serves every validation error. It starts disabled; ValidateData sets its
        /// title and enables it, and Grid_AfterExitMode disables it again.
        /// </summary>
        private Infragistics.Win.UltraWinToolTip.UltraToolTipInfo m_TooltipInfo = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo("", ToolTipImage.Error, "", DefaultableBoolean.False);

        /// <summary>
        /// Created in the constructor and attached to mValueColumn in Grid_InitializeLayout.
        /// </summary>
        private ValueList mConditionsValueValueList;
        /// <summary>
        /// Assigned in Grid_InitializeLayout; InitializeRow and AfterCellUpdate compare and index
        /// cells by this column.
        /// </summary>
        private UltraGridColumn mValueColumn;

        /// <summary>
        /// The same collection that m_BindingList wraps. It is used for name lookups and holds the
        /// expression settings.
        /// </summary>
        private ConditionCollection m_Conditions;
        /// <summary>
        /// The grid's data source, rebuilt by each SetData call and refreshed by UpdateData.
        /// </summary>
        private BindingList<Condition> m_BindingList;

        #endregion

        #region Controls

        #region Private Members

        private System.ComponentModel.IContainer components;
        private Infragistics.Win.UltraWinToolTip.UltraToolTipManager m_TooltipManager;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager m_ToolbarsManager;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _ConditionsEditor_Toolbars_Dock_Area_Left;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _ConditionsEditor_Toolbars_Dock_Area_Right;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _ConditionsEditor_Toolbars_Dock_Area_Top;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _ConditionsEditor_Toolbars_Dock_Area_Bottom;
        private System.Windows.Forms.CheckBox m_UseDocumentValue;
        private System.Windows.Forms.ListBox m_ConditionalExpressions;
        private System.Windows.Forms.CheckBox m_UseClassicConditions;
        private Infragistics.Win.UltraWinGrid.UltraGrid m_Grid;
        private System.Windows.Forms.GroupBox m_ConditionalExpressionsGroup;
        private System.Windows.Forms.Button m_DeleteExpression;
        private System.Windows.Forms.Button m_AddExpression;

        #endregion
        #endregion

        #region Events

        /// <summary>
        /// Raised with empty event args when the ScanDocuments tool is clicked.
        /// </summary>
        public event EventHandler DoScan;

        #endregion

        #region Construction

        public ConditionsEditor()
        {
            InitializeComponent();

            // The tooltip is registered on the grid so that ValidateData can show it there.
            m_TooltipManager.SetUltraToolTip(m_Grid, m_TooltipInfo);

            // The order of the items below sets the drop-down order: Visible, Hidden, then use
            // document value. The shown text comes from Strings.
            mConditionsValueValueList = m_Grid.DisplayLayout.ValueLists.Add("ConditionValues");

            mConditionsValueValueList.ValueListItems.Add(VisibleKey, Strings.Visible);
            mConditionsValueValueList.ValueListItems.Add(HiddenKey, Strings.Hidden);
            mConditionsValueValueList.ValueListItems.Add(UseDocumentValueKey, Strings.UseDocumentValue);

            // Validating is wired here rather than in the designer. Invalid names therefore also
            // block focus from leaving the grid.
            m_Grid.Validating += Grid_Validating;
        }

        #endregion

        #region Event Handlers

        #region Control Events

        private void Grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // The grid uses a single band. The Visible and UseDocumentValue columns are hidden
            // because ConditionValue represents both of them.
            var band = e.Layout.Bands[0];
            band.Columns["Name"].Header.Caption = Strings.Name;
            band.Columns["Visible"].Hidden = true;
            var ptCol = band.Columns["PassThrough"];
            ptCol.Header.Caption = Strings.Passthrough;
            ptCol.Header.Appearance.TextHAlign = HAlign.Center;
            band.Columns["UseDocumentValue"].Hidden = true;
            mValueColumn = band.Columns["ConditionValue"];
            mValueColumn.Header.Caption = Strings.Value;
            mValueColumn.ValueList = mConditionsValueValueList;
            mValueColumn.Style = ColumnStyle.DropDownList;
            // Position 1 puts the value column directly after Name.
            mValueColumn.Header.VisiblePosition = 1;
            // Sets the Delete tool's state as soon as the layout exists.
            UpdateToolbar();
        }

        private void Grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            // Only a row's first initialization fills the unbound value cell from its Condition.
            // Re-initializations leave the cell as it is.
            if (!e.ReInitialize)
            {
                var cond = e.Row.ListObject as Condition;
                string value = GetConditionValue(cond);
                // Writing the cell raises AfterCellUpdate. That handler skips it through
                // InInitializeRowEvent, so nothing is written back to the Condition.
                e.Row.Cells[mValueColumn].Value = value;
            }
        }

        private void Grid_AfterCellUpdate(object sender, CellEventArgs e)
        {
            // Changes made during row initialization come from the Condition itself and must not
            // be copied back into it.
            if (!e.Cell.Row.InInitializeRowEvent)
            {
                string value = e.Cell.Value as string;
                // Only the value column's string cells are mapped; a boolean cell such as
                // PassThrough gives null here.
                if (value != null && e.Cell.Column == mValueColumn)
                {
                    UpdateCondition(e.Cell.Row.ListObject as Condition, value);
                }
            }
        }

        private void Grid_AfterSelectChange(object sender, AfterSelectChangeEventArgs e)
        {
            UpdateToolbar();
        }

        private void UpdateToolbar()
        {
            // Delete is enabled only while at least one row is selected.
            m_ToolbarsManager.Tools[DeleteToolKey].SharedProps.Enabled = (m_Grid.Selected.Rows.Count > 0);
        }

        private void Grid_AfterExitMode(object sender, EventArgs e)
        {
            // Once editing ends, any error tooltip is hidden and disabled.
            m_TooltipInfo.Enabled = DefaultableBoolean.False;
            m_TooltipManager.HideToolTip();
        }

        private void Grid_Validating(object sender, CancelEventArgs e)
        {
            // Cancelling keeps focus in the grid while the name is invalid. On success, exiting
            // edit mode commits the pending text. BeforeExitEditMode validates it again and
            // passes.
            e.Cancel = !ValidateData();

            if (!e.Cancel)
            {
                m_Grid.PerformAction(UltraGridAction.ExitEditMode);
            }
        }

        private void Grid_BeforeExitMode(object sender, BeforeExitEditModeEventArgs e)
        {
            // A cancelled edit discards the typed text, so there is nothing to validate.
            if (e.CancellingEditOperation)
                return;

            e.Cancel = !ValidateData();
        }

        private bool ValidateData()
        {
            bool cancel = false;
            string message = string.Empty;

            UltraGridCell activeCell = m_Grid.ActiveCell;

            // Only a Name cell in edit mode is checked; every other cell passes. The uncommitted
            // editor text is read because the cell value has not changed yet.
            if (activeCell != null && activeCell.IsInEditMode && activeCell.Column.Key == "Name")
            {
                string name = activeCell.EditorResolved.CurrentEditText;

                if (string.IsNullOrEmpty(name))
                {
                    message = SyveTia.Publish.Core.Resources.ErrorStrings.InvalidConditionName;
                    cancel = true;
                }
                else
                {
                    // A match at the row's own ListIndex is allowed, because m_BindingList wraps
                    // this collection and the indexes refer to the same item. Example: with names
                    // A and B, renaming row 1 to A finds index 0, which is not 1, so the edit is
                    // rejected as a duplicate.
                    int index = m_Conditions.IndexOfKey(name);
                    if (index >= 0 && index != activeCell.Row.ListIndex)
                    {
                        message = SyveTia.Publish.Core.Resources.ErrorStrings.DuplicateConditionFormat(name);
                        cancel = true;
                    }
                }
            }

            if (cancel)
            {
                // activeCell is non-null here, because cancel is only set inside the non-null
                // branch. The tooltip is placed at the cell's bottom-left corner.
                System.Drawing.Rectangle gridRectangle = activeCell.GetUIElement().Rect;
                System.Drawing.Point tooltipLocation = this.PointToScreen(new System.Drawing.Point(gridRectangle.Left, gridRectangle.Bottom));
                m_TooltipInfo.ToolTipTitle = message;
                m_TooltipInfo.Enabled = Infragistics.Win.DefaultableBoolean.True;
                m_TooltipManager.ShowToolTip((System.Windows.Forms.Control)m_Grid, false, tooltipLocation);
            }

            return !cancel;
        }

        /// <summary>
        /// Choosing the document-value key leaves Visible untouched. Either other key clears
        /// UseDocumentValue and sets Visible. Example: Hidden sets UseDocumentValue false and
        /// Visible false.
        /// </summary>
        private void UpdateCondition(Condition condition, string value)
        {
            if (value == UseDocumentValueKey)
            {
                condition.UseDocumentValue = true;
            }
            else
            {
                condition.UseDocumentValue = false;
                condition.Visible = (value == VisibleKey);
            }
        }

        /// <summary>
        /// The reverse of UpdateCondition. UseDocumentValue takes precedence, so a condition with
        /// both flags true shows the document-value key.
        /// </summary>
        private string GetConditionValue(Condition condition)
        {
            if (condition.UseDocumentValue)
            {
                return UseDocumentValueKey;
            }

            return condition.Visible ? VisibleKey : HiddenKey;
        }

        private void ToolbarManager_ToolClick(object sender, ToolClickEventArgs e)
        {
            // Any pending edit is committed first. If validation blocks the exit, the click is
            // dropped so the user can fix the name.
            if (m_Grid.ActiveCell != null && m_Grid.ActiveCell.IsInEditMode)
            {
                if (!m_Grid.PerformAction(UltraGridAction.ExitEditMode))
                    return;
            }

            if (e.Tool.Key == AddToolKey)
            {
                if (m_Grid.ActiveCell != null && m_Grid.ActiveCell.IsInEditMode)
                    return;

                m_Grid.Selected.Rows.Clear();
                m_Grid.Selected.Cells.Clear();


                // AddNew appends a new Condition to the bound list and returns its row.
                var newRow = m_Grid.DisplayLayout.Bands[0].AddNew();

                // The default name takes the first number that no condition has yet.
                int suffix = 1;
                while (m_Conditions.IndexOfKey(Strings.Condition + suffix) >= 0)
                {
                    suffix++;
                }
                newRow.Cells["Name"].Value = Strings.Condition + suffix;

                newRow.Cells["Name"].Selected = true;
                // The new row opens in edit mode on Name so it can be renamed at once. Validation
                // applies when the edit ends.
                m_Grid.ActiveCell = newRow.Cells["Name"];
                m_Grid.PerformAction(UltraGridAction.EnterEditMode);
            }
            else if (e.Tool.Key == DeleteToolKey)
            {
                if (m_Grid.Selected.Rows.Count > 0)
                {
                    // The visible index is read before deletion, so the selection moves to
                    // whichever row then holds that position. The false argument deletes without a
                    // confirmation prompt.
                    int index = m_Grid.Selected.Rows[0].VisibleIndex;
                    m_Grid.DeleteSelectedRows(false);

                    UltraGridUtil.SelectGridItem(m_Grid, index);
                }
            }
            else if (e.Tool.Key == ScanDocumentToolKey)
            {
                OnDoScan();
            }
        }

        #endregion

        #region Internal Events

        private void OnDoScan()
        {
            // Skips raising the event when nothing has subscribed.
            if (DoScan != null)
            {
                DoScan(this, EventArgs.Empty);
            }
        }

        #endregion
        #endregion

        #region Public Methods

        /// <summary>
        /// ResetBindings makes the grid re-read every item, for changes made to the collection
        /// outside this control.
        /// </summary>
        public void UpdateData()
        {
            if (m_BindingList != null)
            {
                m_BindingList.ResetBindings();
            }
        }

        #endregion

        #region Other Public Members

        /// <summary>
        /// The first row is selected and activated only when the collection has any conditions.
        /// Setting the checkboxes can raise CheckedChanged, which writes the same values back. The
        /// explicit update call covers the case where Checked did not change and no event fired.
        /// </summary>
        public void SetData(ConditionCollection conditions, System.Collections.Generic.List<string> expressions)
        {
            m_BindingList = new BindingList<Condition>(conditions);
            m_Conditions = conditions;
            m_Grid.SetDataBinding(m_BindingList, string.Empty);
            if (conditions.Count > 0)
            {
                m_Grid.Rows.GetRowAtVisibleIndex(0).Selected = true;
                m_Grid.Rows.GetRowAtVisibleIndex(0).Activate();

                UltraGridUtil.AutoSizeColumns(m_Grid);
            }

            m_ConditionalExpressions.Items.Clear();

            // The collection's current expression goes in first, at index 0, where the first-item
            // rule in m_UseDocumentValue_UpdateControls will pick it.
            if (!string.IsNullOrEmpty(m_Conditions.Expression))
            {
                m_ConditionalExpressions.Items.Add(m_Conditions.Expression);
            }

            if (expressions != null)
            {
                foreach (string expression in expressions)
                {
                    // Contains drops duplicates. An expression equal to the current one is not
                    // listed twice.
                    if (!m_ConditionalExpressions.Items.Contains(expression))
                    {
                        m_ConditionalExpressions.Items.Add(expression);
                    }
                }
            }

            m_UseClassicConditions.Checked = m_Conditions.UseClassicConditions;
            m_UseDocumentValue.Checked = m_Conditions.UseDocumentExpression;
            m_UseClassicConditions_UpdateControls();
        }

        /// <summary>
        /// Classic mode disables every expression control. Otherwise the document-value checkbox is
        /// enabled and its own rule decides the rest.
        /// </summary>
        private void m_UseClassicConditions_UpdateControls()
        {
            if (m_UseClassicConditions.Checked)
            {
                m_UseDocumentValue.Enabled = false;
                m_ConditionalExpressions.Enabled = false;
                m_AddExpression.Enabled = false;
                m_DeleteExpression.Enabled = false;
            }
            else
            {
                m_UseDocumentValue.Enabled = true;
                m_UseDocumentValue_UpdateControls();
            }
        }

        private void m_UseClassicConditions_CheckedChanged(object sender, EventArgs e)
        {
            // The checkbox state is stored on the collection before the controls are updated.
            m_Conditions.UseClassicConditions = m_UseClassicConditions.Checked;
            m_UseClassicConditions_UpdateControls();
        }

        private void m_UseDocumentValue_UpdateControls()
        {
            if (m_UseDocumentValue.Checked)
            {
                m_ConditionalExpressions.Enabled = false;
                m_AddExpression.Enabled = false;
                m_DeleteExpression.Enabled = false;
            }
            else
            {
                m_ConditionalExpressions.Enabled = true;
                m_AddExpression.Enabled = true;
                m_DeleteExpression.Enabled = true;
            }

            // When the list is usable and has items, the first item is selected if none is, and
            // the selection is copied into Expression. Setting SelectedIndex also raises
            // SelectedIndexChanged, which stores the same value.
            if (m_ConditionalExpressions.Enabled && m_ConditionalExpressions.Items.Count > 0)
            {
                if (m_ConditionalExpressions.SelectedIndex < 0)
                {
                    m_ConditionalExpressions.SelectedIndex = 0;
                }
                m_Conditions.Expression = m_ConditionalExpressions.SelectedItem.ToString();
            }
        }
        
        private void m_UseDocumentValue_CheckedChanged(object sender, EventArgs e)
        {
            m_Conditions.UseDocumentExpression = m_UseDocumentValue.Checked;
            m_UseDocumentValue_UpdateControls();
        }

        private void m_ConditionalExpressions_SelectedIndexChanged(object sender, EventArgs e)
        {
            // With nothing selected, Expression keeps its previous value.
            if (m_ConditionalExpressions.SelectedItem != null)
            {
                m_Conditions.Expression = m_ConditionalExpressions.SelectedItem.ToString();
            }
        }

        private void m_AddExpression_Click(object sender, EventArgs e)
        {
            // The dialog is disposed when the using block ends, whether or not OK was pressed.
            using (FrameMakerExpressionDialog dlg = new FrameMakerExpressionDialog())
            {
                if (dlg.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                {
                    string expression = dlg.Expression;

                    // Only new expressions are added. Selecting the added item raises
                    // SelectedIndexChanged, which stores it as Expression. A duplicate leaves the
                    // current selection unchanged.
                    if (!m_ConditionalExpressions.Items.Contains(expression))
                    {
                        m_ConditionalExpressions.Items.Add(expression);
                        m_ConditionalExpressions.SelectedIndex = m_ConditionalExpressions.Items.Count - 1;
                    }
                }
            }
        }

        /// <summary>
        /// After removal, the selection stays at the same index, or moves to the new last item if
        /// that index is now past the end. Example: with three items, deleting index 2 selects
        /// index 1.
        /// </summary>
        private void m_DeleteExpression_Click(object sender, EventArgs e)
        {
            if (m_ConditionalExpressions.Items.Count > 0)
            {
                int index = m_ConditionalExpressions.SelectedIndex;
                if (index >= 0)
                {
                    m_ConditionalExpressions.Items.RemoveAt(index);
                    if (m_ConditionalExpressions.Items.Count > 0)
                    {
                        if (index < m_ConditionalExpressions.Items.Count)
                        {
                            m_ConditionalExpressions.SelectedIndex = index;
                        }
                        else
                        {
                            m_ConditionalExpressions.SelectedIndex = m_ConditionalExpressions.Items.Count - 1;
                        }
                    }
                }
            }
        }

        #endregion

        #region Disposal

        /// <summary>
        /// The components container owns the tooltip and toolbars managers, so disposing it
        /// releases both.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        ///</summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConditionsEditor));
            Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand1 = new Infragistics.Win.UltraWinGrid.UltraGridBand("Band 0", -1);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn2 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Name", -1, null, 0, Infragistics.Win.UltraWinGrid.SortIndicator.Ascending, false);
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn3 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Visible");
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn4 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("PassThrough");
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn6 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("UseDocumentValue");
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn7 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("ConditionValue", 0);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn5 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Key", 1);
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.UltraToolbar ultraToolbar1 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("Conditions");
            Infragistics.Win.UltraWinToolbars.LabelTool labelTool1 = new Infragistics.Win.UltraWinToolbars.LabelTool("Space");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Add");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Delete");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool3 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ScanDocuments");
            Infragistics.Win.UltraWinToolbars.LabelTool labelTool2 = new Infragistics.Win.UltraWinToolbars.LabelTool("Space");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool4 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Add");
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool5 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Delete");
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool6 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ScanDocuments");
            Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
            m_Grid = new Infragistics.Win.UltraWinGrid.UltraGrid();
            m_TooltipManager = new Infragistics.Win.UltraWinToolTip.UltraToolTipManager(this.components);
            m_ToolbarsManager = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            _ConditionsEditor_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            _ConditionsEditor_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            _ConditionsEditor_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            _ConditionsEditor_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            m_UseDocumentValue = new System.Windows.Forms.CheckBox();
            m_UseClassicConditions = new System.Windows.Forms.CheckBox();
            m_ConditionalExpressions = new System.Windows.Forms.ListBox();
            m_ConditionalExpressionsGroup = new System.Windows.Forms.GroupBox();
            m_DeleteExpression = new System.Windows.Forms.Button();
            m_AddExpression = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(m_Grid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(m_ToolbarsManager)).BeginInit();
            m_ConditionalExpressionsGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_Grid
            // 
            resources.ApplyResources(m_Grid, "m_Grid");
            appearance2.BackColor = System.Drawing.SystemColors.Window;
            appearance2.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            appearance2.TextVAlign = Infragistics.Win.VAlign.Middle;
            m_Grid.DisplayLayout.Appearance = appearance2;
            m_Grid.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            appearance3.TextHAlign = Infragistics.Win.HAlign.Left;
            ultraGridColumn2.Header.Appearance = appearance3;
            ultraGridColumn2.Header.VisiblePosition = 0;
            ultraGridColumn2.Nullable = Infragistics.Win.UltraWinGrid.Nullable.EmptyString;
            ultraGridColumn2.Width = 143;
            appearance8.TextHAlign = Infragistics.Win.HAlign.Center;
            ultraGridColumn3.Header.Appearance = appearance8;
            ultraGridColumn3.Header.VisiblePosition = 1;
            ultraGridColumn3.Hidden = true;
            ultraGridColumn3.Width = 54;
            appearance7.TextHAlign = Infragistics.Win.HAlign.Center;
            ultraGridColumn4.Header.Appearance = appearance7;
            ultraGridColumn4.Header.VisiblePosition = 3;
            ultraGridColumn4.Width = 148;
            ultraGridColumn6.DefaultCellValue = "False";
            appearance1.TextHAlign = Infragistics.Win.HAlign.Center;
            ultraGridColumn6.Header.Appearance = appearance1;
            ultraGridColumn6.Header.Caption = resources.GetString("resource.Caption");
            ultraGridColumn6.Header.VisiblePosition = 4;
            ultraGridColumn6.Hidden = true;
            ultraGridColumn6.Width = 160;
            ultraGridColumn7.Header.VisiblePosition = 2;
            ultraGridColumn7.Width = 231;
            ultraGridColumn5.Header.VisiblePosition = 5;
            ultraGridColumn5.Hidden = true;
            ultraGridColumn5.Width = 87;
            ultraGridBand1.Columns.AddRange(new object[] {
            ultraGridColumn2,
            ultraGridColumn3,
            ultraGridColumn4,
            ultraGridColumn6,
            ultraGridColumn7,
            ultraGridColumn5});
            m_Grid.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
            m_Grid.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            m_Grid.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance4.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance4.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance4.BorderColor = System.Drawing.SystemColors.Window;
            m_Grid.DisplayLayout.GroupByBox.Appearance = appearance4;
            appearance5.ForeColor = System.Drawing.SystemColors.GrayText;
            m_Grid.DisplayLayout.GroupByBox.BandLabelAppearance = appearance5;
            m_Grid.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            appearance6.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance6.BackColor2 = System.Drawing.SystemColors.Control;
            appearance6.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance6.ForeColor = System.Drawing.SystemColors.GrayText;
            m_Grid.DisplayLayout.GroupByBox.PromptAppearance = appearance6;
            m_Grid.DisplayLayout.MaxColScrollRegions = 1;
            m_Grid.DisplayLayout.MaxRowScrollRegions = 1;
            m_Grid.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.TemplateOnBottom;
            m_Grid.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.True;
            m_Grid.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.True;
            m_Grid.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.None;
            m_Grid.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.None;
            m_Grid.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            appearance10.TextHAlign = Infragistics.Win.HAlign.Left;
            m_Grid.DisplayLayout.Override.HeaderAppearance = appearance10;
            m_Grid.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            m_Grid.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.True;
            m_Grid.DisplayLayout.Override.RowSizing = Infragistics.Win.UltraWinGrid.RowSizing.Fixed;
            m_Grid.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.Single;
            m_Grid.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
            m_Grid.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Extended;
            appearance9.BackColor = System.Drawing.SystemColors.ControlLight;
            m_Grid.DisplayLayout.Override.TemplateAddRowAppearance = appearance9;
            m_Grid.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            m_Grid.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            m_Grid.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            m_Grid.Name = "m_Grid";
            m_Grid.RowUpdateCancelAction = Infragistics.Win.UltraWinGrid.RowUpdateCancelAction.RetainDataAndActivation;
            m_Grid.AfterExitEditMode += new EventHandler(Grid_AfterExitMode);
            m_Grid.InitializeLayout += new InitializeLayoutEventHandler(Grid_InitializeLayout);
            m_Grid.AfterSelectChange += new AfterSelectChangeEventHandler(Grid_AfterSelectChange);
            m_Grid.BeforeExitEditMode += new BeforeExitEditModeEventHandler(Grid_BeforeExitMode);
            m_Grid.AfterCellUpdate += new CellEventHandler(Grid_AfterCellUpdate);
            m_Grid.InitializeRow += new InitializeRowEventHandler(Grid_InitializeRow);
            // 
            // m_TooltipManager
            // 
            m_TooltipManager.ToolTipImage = Infragistics.Win.ToolTipImage.Error;
            // 
            // m_ToolbarsManager
            // 
            this.m_ToolbarsManager.DesignerFlags = 1;
            this.m_ToolbarsManager.DockWithinContainer = this;
            this.m_ToolbarsManager.ShowFullMenusDelay = 500;
            this.m_ToolbarsManager.Style = Infragistics.Win.UltraWinToolbars.ToolbarStyle.Office2003;
            ultraToolbar1.DockedColumn = 0;
            ultraToolbar1.DockedRow = 0;
            ultraToolbar1.Settings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
            ultraToolbar1.Settings.AllowDockBottom = Infragistics.Win.DefaultableBoolean.False;
            ultraToolbar1.Settings.AllowDockLeft = Infragistics.Win.DefaultableBoolean.False;
            ultraToolbar1.Settings.AllowDockRight = Infragistics.Win.DefaultableBoolean.False;
            ultraToolbar1.Settings.AllowDockTop = Infragistics.Win.DefaultableBoolean.False;
            ultraToolbar1.Settings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;
            ultraToolbar1.Settings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
            ultraToolbar1.Settings.FillEntireRow = Infragistics.Win.DefaultableBoolean.True;
            ultraToolbar1.Settings.GrabHandleStyle = Infragistics.Win.UltraWinToolbars.GrabHandleStyle.None;
            ultraToolbar1.Settings.UseLargeImages = Infragistics.Win.DefaultableBoolean.False;
            ultraToolbar1.ShowInToolbarList = false;
            buttonTool3.InstanceProps.IsFirstInGroup = true;
            ultraToolbar1.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            labelTool1,
            buttonTool1,
            buttonTool2,
            buttonTool3});
            this.m_ToolbarsManager.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            ultraToolbar1});
            labelTool2.SharedProps.Spring = true;
            appearance11.Image = global::AutomapAdmin.Properties.Resources.AddSmall;
            buttonTool4.SharedProps.AppearancesSmall.Appearance = appearance11;
            buttonTool4.SharedProps.Caption = resources.GetString("resource.Caption1");
            appearance12.Image = global::AutomapAdmin.Properties.Resources.DeleteSmall;
            buttonTool5.SharedProps.AppearancesSmall.Appearance = appearance12;
            buttonTool5.SharedProps.Caption = resources.GetString("resource.Caption2");
            appearance13.Image = AutomapAdmin.Properties.Resources.ScanDocument;
            buttonTool6.SharedProps.AppearancesSmall.Appearance = appearance13;
            buttonTool6.SharedProps.Caption = resources.GetString("resource.Caption3");
            this.m_ToolbarsManager.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            labelTool2,
            buttonTool4,
            buttonTool5,
            buttonTool6});
            this.m_ToolbarsManager.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.ToolbarManager_ToolClick);
            // 
            // _ConditionsEditor_Toolbars_Dock_Area_Left
            // 
            this._ConditionsEditor_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._ConditionsEditor_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
            this._ConditionsEditor_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._ConditionsEditor_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this._ConditionsEditor_Toolbars_Dock_Area_Left, "_ConditionsEditor_Toolbars_Dock_Area_Left");
            this._ConditionsEditor_Toolbars_Dock_Area_Left.Name = "_ConditionsEditor_Toolbars_Dock_Area_Left";
            this._ConditionsEditor_Toolbars_Dock_Area_Left.ToolbarsManager = this.m_ToolbarsManager;
            // 
            // _ConditionsEditor_Toolbars_Dock_Area_Right
            // 
            this._ConditionsEditor_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._ConditionsEditor_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
            this._ConditionsEditor_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._ConditionsEditor_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this._ConditionsEditor_Toolbars_Dock_Area_Right, "_ConditionsEditor_Toolbars_Dock_Area_Right");
            this._ConditionsEditor_Toolbars_Dock_Area_Right.Name = "_ConditionsEditor_Toolbars_Dock_Area_Right";
            this._ConditionsEditor_Toolbars_Dock_Area_Right.ToolbarsManager = this.m_ToolbarsManager;
            // 
            // _ConditionsEditor_Toolbars_Dock_Area_Top
            // 
            this._ConditionsEditor_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._ConditionsEditor_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
            this._ConditionsEditor_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._ConditionsEditor_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this._ConditionsEditor_Toolbars_Dock_Area_Top, "_ConditionsEditor_Toolbars_Dock_Area_Top");
            this._ConditionsEditor_Toolbars_Dock_Area_Top.Name = "_ConditionsEditor_Toolbars_Dock_Area_Top";
            this._ConditionsEditor_Toolbars_Dock_Area_Top.ToolbarsManager = this.m_ToolbarsManager;
            // 
            // _ConditionsEditor_Toolbars_Dock_Area_Bottom
            // 
            this._ConditionsEditor_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._ConditionsEditor_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
            this._ConditionsEditor_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._ConditionsEditor_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this._ConditionsEditor_Toolbars_Dock_Area_Bottom, "_ConditionsEditor_Toolbars_Dock_Area_Bottom");
            this._ConditionsEditor_Toolbars_Dock_Area_Bottom.Name = "_ConditionsEditor_Toolbars_Dock_Area_Bottom";
            this._ConditionsEditor_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.m_ToolbarsManager;
            // 
            // m_UseDocumentValue
            // 
            resources.ApplyResources(this.m_UseDocumentValue, "m_UseDocumentValue");
            this.m_UseDocumentValue.Name = "m_UseDocumentValue";
            this.m_UseDocumentValue.UseVisualStyleBackColor = true;
            this.m_UseDocumentValue.CheckedChanged += new System.EventHandler(this.m_UseDocumentValue_CheckedChanged);
            // 
            // m_UseClassicConditions
            // 
            resources.ApplyResources(this.m_UseClassicConditions, "m_UseClassicConditions");
            this.m_UseClassicConditions.Name = "m_UseClassicConditions";
            this.m_UseClassicConditions.UseVisualStyleBackColor = true;
            this.m_UseClassicConditions.CheckedChanged += new System.EventHandler(this.m_UseClassicConditions_CheckedChanged);
            // 
            // m_ConditionalExpressions
            // 
            resources.ApplyResources(this.m_ConditionalExpressions, "m_ConditionalExpressions");
            this.m_ConditionalExpressions.FormattingEnabled = true;
            this.m_ConditionalExpressions.Name = "m_ConditionalExpressions";
            this.m_ConditionalExpressions.SelectedIndexChanged += new System.EventHandler(this.m_ConditionalExpressions_SelectedIndexChanged);
            // 
            // m_ConditionalExpressionsGroup
            // 
            resources.ApplyResources(this.m_ConditionalExpressionsGroup, "m_ConditionalExpressionsGroup");
            this.m_ConditionalExpressionsGroup.Controls.Add(this.m_DeleteExpression);
            this.m_ConditionalExpressionsGroup.Controls.Add(this.m_AddExpression);
            this.m_ConditionalExpressionsGroup.Controls.Add(this.m_UseClassicConditions);
            this.m_ConditionalExpressionsGroup.Controls.Add(this.m_ConditionalExpressions);
            this.m_ConditionalExpressionsGroup.Controls.Add(this.m_UseDocumentValue);
            this.m_ConditionalExpressionsGroup.Name = "m_ConditionalExpressionsGroup";
            this.m_ConditionalExpressionsGroup.TabStop = false;
            // 
            // m_DeleteExpression
            // 
            resources.ApplyResources(this.m_DeleteExpression, "m_DeleteExpression");
            this.m_DeleteExpression.Image = global::AutomapAdmin.Properties.Resources.DeleteSmall;
            this.m_DeleteExpression.Name = "m_DeleteExpression";
            this.m_DeleteExpression.UseVisualStyleBackColor = true;
            this.m_DeleteExpression.Click += new System.EventHandler(this.m_DeleteExpression_Click);
            // 
            // m_AddExpression
            // 
            resources.ApplyResources(this.m_AddExpression, "m_AddExpression");
            this.m_AddExpression.Image = global::AutomapAdmin.Properties.Resources.AddSmall;
            this.m_AddExpression.Name = "m_AddExpression";
            this.m_AddExpression.UseVisualStyleBackColor = true;
            this.m_AddExpression.Click += new System.EventHandler(this.m_AddExpression_Click);
            // 
            // ConditionsEditor
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_Grid);
            this.Controls.Add(this.m_ConditionalExpressionsGroup);
            this.Controls.Add(this._ConditionsEditor_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._ConditionsEditor_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._ConditionsEditor_Toolbars_Dock_Area_Top);
            this.Controls.Add(this._ConditionsEditor_Toolbars_Dock_Area_Bottom);
            this.Name = "ConditionsEditor";
            ((System.ComponentModel.ISupportInitialize)(m_Grid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(m_ToolbarsManager)).EndInit();
            m_ConditionalExpressionsGroup.ResumeLayout(false);
            m_ConditionalExpressionsGroup.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
