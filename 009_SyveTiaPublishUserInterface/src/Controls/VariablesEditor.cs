/*
 * A WinForms user control that edits a variable collection in an Infragistics grid, bound through
 * a BindingList, with a toolbar to add and delete rows. SetData has to run before the Add tool or
 * any name validation, because both read m_Variables. Name edits are checked for empty or
 * duplicate names when the cell leaves edit mode and when the grid validates, and any error
 * appears in a tooltip under the cell. Editing a Value cell clears that row's UseDocumentValue
 * flag.
 */
namespace SyveTia.Publish.UserInterface.Controls
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using Core.Project;
    using Infragistics.Win;
    using Infragistics.Win.Misc;
    using Infragistics.Win.UltraWinGrid;
    using Infragistics.Win.UltraWinToolbars;
    using SyveTia.Publish.Core.Resources;
    using Strings = SyveTia.Publish.UserInterface.Resources.Strings;

    /// <summary>
    /// Variables Editor.
    /// </summary>
    public class VariablesEditor : UserControl, IVariablesView
    {
        /// <summary>
        /// These keys link the tools created in InitializeComponent to the dispatch in
        /// ToolbarManager_ToolClick and the lookup in Grid_AfterSelectChange, so all three must use
        /// the same strings.
        /// </summary>
        private const string AddToolKey = "Add";
        private const string DeleteToolKey = "Delete";

        private UltraGrid m_Grid;
        /// <summary>
        /// Stays null until the first SetData call and acts as the "already bound" flag after that.
        /// </summary>
        private BindingList<Variable> m_Binding;

        /// <summary>
        /// Container for containing components.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Collection of variables that are going to be edited.
        /// </summary>
        private VariableCollection m_Variables;

        /// <summary>
        /// ToolbarsManager
        /// </summary>
        private UltraToolbarsManager m_ToolbarsManager;

        private UltraToolbarsDockArea _VariablesEditor_Toolbars_Dock_Area_Left;

        private UltraToolbarsDockArea _VariablesEditor_Toolbars_Dock_Area_Right;

        private UltraToolbarsDockArea _VariablesEditor_Toolbars_Dock_Area_Top;

        private UltraToolbarsDockArea _VariablesEditor_Toolbars_Dock_Area_Bottom;

        /// <summary>
        /// Used by the form b/c the grid did not provider feedback.
        /// </summary>
        private ToolTip m_Tooltip;

        /// <summary>
        /// Creates a new instance of the VariablesEditor class.
        /// </summary>
        public VariablesEditor()
        {
            this.InitializeComponent();
            // Keeps the UseDocumentValue column in step with edits made to the Value column.
            m_Grid.CellChange += new CellEventHandler(this.m_Grid_CellChange);

            // Make our buttons support transparent backcolors
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);   
        }

        #region Grid event handlers

        /// <summary>
        /// Handles the event when a cell has been changed.
        /// </summary>
        /// <param name="sender">Object firing the event.</param>
        /// <param name="e">Event arguments.</param>
        private void m_Grid_CellChange(object sender, CellEventArgs e)
        {
            if (e.Cell.Column.Key == "Value")
            {
                // CellChange fires as the user types, so any edit of Value at once marks the row
                // as no longer using the document value.
                e.Cell.Row.Cells["UseDocumentValue"].Value = false;
            }
        }
        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed;
        /// otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Initializes the component.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VariablesEditor));
            Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand1 = new Infragistics.Win.UltraWinGrid.UltraGridBand("Band 0", -1);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn1 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Name", -1, null, 0, Infragistics.Win.UltraWinGrid.SortIndicator.None, false);
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn2 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Value");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn3 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("UseDocumentValue");
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.UltraToolbar ultraToolbar1 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("Conditions");
            Infragistics.Win.UltraWinToolbars.LabelTool labelTool1 = new Infragistics.Win.UltraWinToolbars.LabelTool("Space");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool1 = new Infragistics.Win.UltraWinToolbars.ButtonTool(AddToolKey);
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool2 = new Infragistics.Win.UltraWinToolbars.ButtonTool(DeleteToolKey);
            Infragistics.Win.UltraWinToolbars.LabelTool labelTool2 = new Infragistics.Win.UltraWinToolbars.LabelTool("Space");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool3 = new Infragistics.Win.UltraWinToolbars.ButtonTool(AddToolKey);

            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool4 = new Infragistics.Win.UltraWinToolbars.ButtonTool(DeleteToolKey);
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            this.m_Grid = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.m_ToolbarsManager = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            this._VariablesEditor_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._VariablesEditor_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._VariablesEditor_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._VariablesEditor_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.m_Tooltip = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.m_Grid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ToolbarsManager)).BeginInit();
            this.SuspendLayout();
            // 
            // m_Grid
            // 
            appearance1.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(appearance1, "appearance1");
            this.m_Grid.DisplayLayout.Appearance = appearance1;
            this.m_Grid.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ExtendLastColumn;
            ultraGridColumn1.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.Edit;
            resources.ApplyResources(appearance2, "appearance2");
            ultraGridColumn1.Header.Appearance = appearance2;
            ultraGridColumn1.Header.VisiblePosition = 0;
            ultraGridColumn1.Nullable = Infragistics.Win.UltraWinGrid.Nullable.EmptyString;
            ultraGridColumn1.Width = 115;
            ultraGridColumn2.Header.VisiblePosition = 2;
            ultraGridColumn2.Nullable = Infragistics.Win.UltraWinGrid.Nullable.EmptyString;
            ultraGridColumn2.Width = 91;
            ultraGridColumn3.DefaultCellValue = "False";
            resources.ApplyResources(appearance3, "appearance3");
            ultraGridColumn3.Header.Appearance = appearance3;
            ultraGridColumn3.Header.Caption = resources.GetString("resource.Caption");
            ultraGridColumn3.Header.VisiblePosition = 1;
            ultraGridColumn3.Width = 126;
            ultraGridBand1.Columns.AddRange(new object[] {
            ultraGridColumn1,
            ultraGridColumn2,
            ultraGridColumn3});
            this.m_Grid.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
            this.m_Grid.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            this.m_Grid.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance5.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance5.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance5.BorderColor = System.Drawing.SystemColors.Window;
            this.m_Grid.DisplayLayout.GroupByBox.Appearance = appearance5;
            appearance6.ForeColor = System.Drawing.SystemColors.GrayText;
            this.m_Grid.DisplayLayout.GroupByBox.BandLabelAppearance = appearance6;
            this.m_Grid.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            appearance9.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance9.BackColor2 = System.Drawing.SystemColors.Control;
            appearance9.ForeColor = System.Drawing.SystemColors.GrayText;
            this.m_Grid.DisplayLayout.GroupByBox.PromptAppearance = appearance9;
            this.m_Grid.DisplayLayout.MaxColScrollRegions = 1;
            this.m_Grid.DisplayLayout.MaxRowScrollRegions = 1;
            this.m_Grid.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.TemplateOnBottom;
            this.m_Grid.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.True;
            this.m_Grid.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.True;
            this.m_Grid.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.None;
            this.m_Grid.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.None;
            this.m_Grid.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            resources.ApplyResources(appearance7, "appearance7");
            this.m_Grid.DisplayLayout.Override.HeaderAppearance = appearance7;
            this.m_Grid.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortSingle;
            this.m_Grid.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.True;
            this.m_Grid.DisplayLayout.Override.RowSizing = Infragistics.Win.UltraWinGrid.RowSizing.Fixed;
            this.m_Grid.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.Single;
            this.m_Grid.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.m_Grid.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Extended;
            appearance8.BackColor = System.Drawing.SystemColors.ControlLight;
            this.m_Grid.DisplayLayout.Override.TemplateAddRowAppearance = appearance8;
            this.m_Grid.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.m_Grid.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.m_Grid.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            resources.ApplyResources(this.m_Grid, "m_Grid");
            this.m_Grid.Name = "m_Grid";
            this.m_Grid.RowUpdateCancelAction = Infragistics.Win.UltraWinGrid.RowUpdateCancelAction.RetainDataAndActivation;
            this.m_Grid.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.Grid_InitializeLayout);
            this.m_Grid.AfterSelectChange += new Infragistics.Win.UltraWinGrid.AfterSelectChangeEventHandler(this.Grid_AfterSelectChange);
            this.m_Grid.BeforeExitEditMode += new BeforeExitEditModeEventHandler(this.Grid_BeforeExitMode);
            this.m_Grid.KeyPress += new KeyPressEventHandler(this.Grid_KeyPress);
            this.m_Grid.Validating += new CancelEventHandler(this.Grid_Validating);
            // 
            // m_ToolbarsManager
            // 
            this.m_ToolbarsManager.DesignerFlags = 1;
            this.m_ToolbarsManager.DockWithinContainer = this;
            this.m_ToolbarsManager.ShowFullMenusDelay = 500;
            this.m_ToolbarsManager.Style = Infragistics.Win.UltraWinToolbars.ToolbarStyle.Default;
            ultraToolbar1.DockedColumn = 0;
            ultraToolbar1.DockedRow = 0;
            ultraToolbar1.NonInheritedTools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            labelTool1,
            buttonTool1,
            buttonTool2});
            ultraToolbar1.Settings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
            ultraToolbar1.Settings.AllowDockBottom = Infragistics.Win.DefaultableBoolean.False;
            ultraToolbar1.Settings.AllowDockLeft = Infragistics.Win.DefaultableBoolean.False;
            ultraToolbar1.Settings.AllowDockRight = Infragistics.Win.DefaultableBoolean.False;
            ultraToolbar1.Settings.AllowDockTop = Infragistics.Win.DefaultableBoolean.False;
            ultraToolbar1.Settings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;
            ultraToolbar1.Settings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
            ultraToolbar1.Settings.FillEntireRow = Infragistics.Win.DefaultableBoolean.True;
            ultraToolbar1.Settings.GrabHandleStyle = Infragistics.Win.UltraWinToolbars.GrabHandleStyle.Hidden;
            ultraToolbar1.Settings.UseLargeImages = Infragistics.Win.DefaultableBoolean.False;
            ultraToolbar1.ShowInToolbarList = false;
            resources.ApplyResources(ultraToolbar1, "ultraToolbar1");
            this.m_ToolbarsManager.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            ultraToolbar1});
            labelTool2.SharedPropsInternal.Spring = true;
            appearance10.Image = resources.GetObject("appearance9.Image");
            buttonTool3.SharedPropsInternal.AppearancesSmall.Appearance = appearance10;
            resources.ApplyResources(buttonTool3.SharedPropsInternal, "buttonTool3.SharedPropsInternal");
            buttonTool3.ForceApplyResources = "SharedPropsInternal";
            appearance4.Image = resources.GetObject("appearance10.Image");
            buttonTool4.SharedPropsInternal.AppearancesSmall.Appearance = appearance4;
            resources.ApplyResources(buttonTool4.SharedPropsInternal, "buttonTool4.SharedPropsInternal");
            buttonTool4.ForceApplyResources = "SharedPropsInternal";
            this.m_ToolbarsManager.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            labelTool2,
            buttonTool3,
            buttonTool4});
            this.m_ToolbarsManager.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.ToolbarManager_ToolClick);
            // 
            // _VariablesEditor_Toolbars_Dock_Area_Left
            // 
            this._VariablesEditor_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._VariablesEditor_Toolbars_Dock_Area_Left.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this._VariablesEditor_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._VariablesEditor_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this._VariablesEditor_Toolbars_Dock_Area_Left, "_VariablesEditor_Toolbars_Dock_Area_Left");
            this._VariablesEditor_Toolbars_Dock_Area_Left.Name = "_VariablesEditor_Toolbars_Dock_Area_Left";
            this._VariablesEditor_Toolbars_Dock_Area_Left.ToolbarsManager = this.m_ToolbarsManager;
            // 
            // _VariablesEditor_Toolbars_Dock_Area_Right
            // 
            this._VariablesEditor_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._VariablesEditor_Toolbars_Dock_Area_Right.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this._VariablesEditor_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._VariablesEditor_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this._VariablesEditor_Toolbars_Dock_Area_Right, "_VariablesEditor_Toolbars_Dock_Area_Right");
            this._VariablesEditor_Toolbars_Dock_Area_Right.Name = "_VariablesEditor_Toolbars_Dock_Area_Right";
            this._VariablesEditor_Toolbars_Dock_Area_Right.ToolbarsManager = this.m_ToolbarsManager;
            // 
            // _VariablesEditor_Toolbars_Dock_Area_Top
            // 
            this._VariablesEditor_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._VariablesEditor_Toolbars_Dock_Area_Top.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this._VariablesEditor_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._VariablesEditor_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this._VariablesEditor_Toolbars_Dock_Area_Top, "_VariablesEditor_Toolbars_Dock_Area_Top");
            this._VariablesEditor_Toolbars_Dock_Area_Top.Name = "_VariablesEditor_Toolbars_Dock_Area_Top";
            this._VariablesEditor_Toolbars_Dock_Area_Top.ToolbarsManager = this.m_ToolbarsManager;
            // 
            // _VariablesEditor_Toolbars_Dock_Area_Bottom
            // 
            this._VariablesEditor_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._VariablesEditor_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this._VariablesEditor_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._VariablesEditor_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this._VariablesEditor_Toolbars_Dock_Area_Bottom, "_VariablesEditor_Toolbars_Dock_Area_Bottom");
            this._VariablesEditor_Toolbars_Dock_Area_Bottom.Name = "_VariablesEditor_Toolbars_Dock_Area_Bottom";
            this._VariablesEditor_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.m_ToolbarsManager;
            // 
            // m_Tooltip
            // 
            this.m_Tooltip.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Error;
            // 
            // VariablesEditor
            // 
            this.Controls.Add(this.m_Grid);
            this.Controls.Add(this._VariablesEditor_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._VariablesEditor_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._VariablesEditor_Toolbars_Dock_Area_Bottom);
            this.Controls.Add(this._VariablesEditor_Toolbars_Dock_Area_Top);
            this.Name = "VariablesEditor";
            resources.ApplyResources(this, "$this");
            ((System.ComponentModel.ISupportInitialize)(this.m_Grid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ToolbarsManager)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Executes when a toolbar item is clicked.
        /// </summary>
        /// <param name="sender">Object firing the event.</param>
        /// <param name="e">Event arguments.</param>
        private void ToolbarManager_ToolClick(object sender, ToolClickEventArgs e)
        {
            // An open edit is undone before any tool runs. If the undo fails, the click is
            // dropped.
            if (m_Grid.ActiveCell != null && m_Grid.ActiveCell.IsInEditMode)
            {
                // Cancel current editing
                if (!m_Grid.PerformAction(UltraGridAction.UndoCell))
                {
                    return;
                }
            }

            if (e.Tool.Key == AddToolKey)
            {
                // This second check guards against a cell that is still in edit mode after the
                // undo attempt.
                if (m_Grid.ActiveCell != null && m_Grid.ActiveCell.IsInEditMode)
                {
                    return;
                }

                m_Grid.Selected.Rows.Clear();
                m_Grid.Selected.Cells.Clear();
                // Because the grid is bound to m_Binding, AddNew appends a new Variable to the
                // list that wraps m_Variables.
                UltraGridRow newRow = m_Grid.DisplayLayout.Bands[0].AddNew();
                // Finds the lowest free default name. For example, if Strings.Variable plus 1 and
                // plus 2 are already keys, the loop stops at 3.
                int suffix = 1;
                while (m_Variables.IndexOfKey(Strings.Variable + suffix) >= 0)
                {
                    suffix++;
                }
                newRow.Cells["Name"].Value = Strings.Variable + suffix;
                newRow.Cells["Name"].Selected = true;                

                // Setup the active cell to ensure that the new row is included the databound-list
                m_Grid.ActiveCell = newRow.Cells["Name"];  
                // Opens the Name cell for typing, so the default name can be changed at once and
                // passes through Grid_BeforeExitMode validation.
                m_Grid.PerformAction(UltraGridAction.EditCell);                
            }
            else if (e.Tool.Key == DeleteToolKey)
            {
                // False suppresses the grid's delete confirmation prompt.
                m_Grid.DeleteSelectedRows(false);
            }
        }

        /// <summary>
        /// Initialize the layout of the grid.
        /// </summary>
        /// <param name="sender">Object firing the event.</param>
        /// <param name="e">Event arguments.</param>
        private void Grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // Replaces the designer captions with the localized ones from Strings.
            UltraGridBand band = e.Layout.Bands[0];                      
      
            // Set the captions
            band.Columns["Name"].Header.Caption = Strings.Name;
            band.Columns["Value"].Header.Caption = Strings.Value;
            band.Columns["UseDocumentValue"].Header.Caption = Strings.UseDocumentValue;
        }

        /// <summary>
        /// Event handler that fires when the grid is about to excit edit mode.
        /// Used to make sure validators have finished running.
        /// </summary>
        /// <param name="sender">Object firing the event.</param>
        /// <param name="e">Event arguments.</param>
        private void Grid_BeforeExitMode(object sender, BeforeExitEditModeEventArgs e)
        {
            // Cancelled or forced exits skip validation, so an undo or forced exit is never
            // blocked by a bad name.
            if (e.CancellingEditOperation || e.ForceExit)
            {
                return;
            }

            // Cancelling the exit keeps the user in the invalid cell until the name is corrected.
            e.Cancel = !this.ValidateData();
        }

        /// <summary>
        /// Used to make sure the grid data is validated.
        /// </summary>
        /// <param name="sender">Object firing the event.</param>
        /// <param name="e">Event arguments.</param>
        private void Grid_Validating(object sender, CancelEventArgs e)
        {
            // Commits pending row edits to the bound list before checking. Setting Cancel keeps
            // focus in the grid.
            m_Grid.UpdateData();
            e.Cancel = !this.ValidateData();            
        }

        /// <summary>
        /// Validates the grid data.
        /// </summary>
        /// <returns>True if the data validates correctly, otherwise false.</returns>
        public bool ValidateData()
        {
            bool isError = false;
            string message = string.Empty;

            // Only an active Name cell in edit mode is checked. In every other case the method
            // returns true without showing anything.
            UltraGridCell activeCell = m_Grid.ActiveCell;
            if (activeCell != null && activeCell.IsInEditMode && 
                activeCell.Column.Key == "Name")
            {
                // Reads the editor text because the typed name has not been committed to the cell
                // value yet.
                string name = activeCell.EditorResolved.CurrentEditText;
                
                if (string.IsNullOrEmpty(name))
                {
                    message = ErrorStrings.InvalidVariableName;
                    isError = true;
                }
                else
                {
                    // A name counts as a duplicate only when it is found at another row's index.
                    // Editing row 2 to a name held at index 0 fails, while keeping row 2's own
                    // name finds index 2 and passes.
                    int matchingNameIndex = m_Variables.IndexOfKey(name);

                    int index = matchingNameIndex;
                    if (matchingNameIndex >= 0 && index != activeCell.Row.ListIndex)
                    {
                        message = ErrorStrings.DuplicateVariableFormat(name);
                        isError = true;
                    }
                }
            }

            if (isError)
            {
                // Places the tooltip at the cell's bottom-left corner, in coordinates relative to
                // the grid.
                Rectangle bounds = activeCell.GetUIElement().Rect;
                Point point = new Point(bounds.Left, bounds.Bottom);
                m_Tooltip.ToolTipTitle = Strings.Error;
                // Marks the tooltip as shown so Grid_KeyPress knows it has one to hide.
                m_Tooltip.Active = true; 
                m_Tooltip.Show(message, m_Grid, point);
            }

            return !isError;
        }

        /// <summary>
        /// Used to update the delete variable button.
        /// </summary>
        /// <param name="sender">Object firing the event.</param>
        /// <param name="e">Event arguments.</param>
        private void Grid_AfterSelectChange(object sender, AfterSelectChangeEventArgs e)
        {
            // Delete is enabled only while at least one whole row is selected. Selecting cells
            // alone leaves it disabled.
            m_ToolbarsManager.Tools[DeleteToolKey].SharedProps.Enabled = m_Grid.Selected.Rows.Count > 0;
        }

        #region IVariablesView Members

        /// <summary>
        /// Sets the data in the view.
        /// </summary>
        /// <param name="variables">The variables.</param>
        public void SetData(VariableCollection variables)
        {
            // Only the first call binds. After that, m_Variables stays the first collection passed
            // in, and later calls ignore their argument.
            if (m_Binding == null)
            {
                m_Variables = variables;

                m_Binding = new BindingList<Variable>(m_Variables);
                m_Grid.SetDataBinding(m_Binding, string.Empty);

                // With a non-empty collection, the first visible row is selected and activated.
                if (variables.Count > 0)
                {
                    m_Grid.Rows.GetRowAtVisibleIndex(0).Selected = true;
                    m_Grid.Rows.GetRowAtVisibleIndex(0).Activate();
                }
            }
            else
            {
                // Makes the grid re-read the existing list, for example after its items were
                // changed elsewhere.
                m_Binding.ResetBindings();
            }
        }

        private void Grid_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Hides the error tooltip once a keypress has been handled while the tooltip is shown.
            if (e.Handled && m_Tooltip.Active)
            {
                m_Tooltip.Hide(m_Grid);
                m_Tooltip.Active = false;
            }
        }

        #endregion
    }
}
