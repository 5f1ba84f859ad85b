using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;

namespace AutomapAdmin.UI.Controls
{
    partial class VariablesEditor
    {
        private Infragistics.Win.UltraWinGrid.UltraGrid m_Grid;

        private BindingList<SyveTia.Automap.Core.Variable> m_Binding;

        private System.ComponentModel.IContainer components;
        private Infragistics.Win.UltraWinToolTip.UltraToolTipManager m_TooltipManager;
        private Infragistics.Win.UltraWinToolTip.UltraToolTipInfo m_TooltipInfo = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo(string.Empty, Infragistics.Win.ToolTipImage.Error, string.Empty, Infragistics.Win.DefaultableBoolean.False);
        private SyveTia.Automap.Core.Collections.VariableCollection m_Variables;
        private UltraToolbarsManager m_ToolbarsManager;
        private UltraToolbarsDockArea _VariablesEditor_Toolbars_Dock_Area_Left;
        private UltraToolbarsDockArea _VariablesEditor_Toolbars_Dock_Area_Right;
        private UltraToolbarsDockArea _VariablesEditor_Toolbars_Dock_Area_Top;
        private UltraToolbarsDockArea _VariablesEditor_Toolbars_Dock_Area_Bottom;
        private const string AddToolKey = "Add";
        private const string DeleteToolKey = "Delete";
        private const string ScanDocumentToolKey = "ScanDocuments";

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand1 = new Infragistics.Win.UltraWinGrid.UltraGridBand("Band 0", -1);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn1 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Name", -1, null, 0, Infragistics.Win.UltraWinGrid.SortIndicator.Ascending, false);
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn2 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Value");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn3 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("UseDocumentValue");
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VariablesEditor));
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn4 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Key", 0);
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            UltraToolbar Conditions_Toolbar = new UltraToolbar("Conditions");
            LabelTool ultraToolbar_Tool1 = new LabelTool("Space");
            ButtonTool ultraToolbar_Tool2 = new ButtonTool(AddToolKey);
            ButtonTool ultraToolbar_Tool3 = new ButtonTool(DeleteToolKey);
            ButtonTool ultraToolbar_Tool4 = new ButtonTool(ScanDocumentToolKey);
            LabelTool ultraToolbar_Tool = new LabelTool("Space");
            ButtonTool buttonTool1 = new ButtonTool(AddToolKey);
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            ButtonTool buttonTool2 = new ButtonTool(DeleteToolKey);
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            ButtonTool buttonTool3 = new ButtonTool(ScanDocumentToolKey);
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            this.m_Grid = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.m_TooltipManager = new Infragistics.Win.UltraWinToolTip.UltraToolTipManager(this.components);
            this.m_ToolbarsManager = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            this._VariablesEditor_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._VariablesEditor_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._VariablesEditor_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._VariablesEditor_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            ((System.ComponentModel.ISupportInitialize)(this.m_Grid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ToolbarsManager)).BeginInit();
            this.SuspendLayout();
            //
            // m_Grid
            // 
            appearance1.BackColor = System.Drawing.SystemColors.Window;
            appearance1.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.m_Grid.DisplayLayout.Appearance = appearance1;
            this.m_Grid.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ExtendLastColumn;
            ultraGridColumn1.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.Edit;
            appearance2.TextHAlign = Infragistics.Win.HAlign.Left;
            ultraGridColumn1.Header.Appearance = appearance2;
            ultraGridColumn1.Header.VisiblePosition = 0;
            ultraGridColumn1.Nullable = Infragistics.Win.UltraWinGrid.Nullable.EmptyString;
            ultraGridColumn1.Width = 61;
            ultraGridColumn2.Header.VisiblePosition = 2;
            ultraGridColumn2.Nullable = Infragistics.Win.UltraWinGrid.Nullable.EmptyString;
            ultraGridColumn2.Width = 91;
            ultraGridColumn3.DefaultCellValue = "False";
            appearance4.TextHAlign = Infragistics.Win.HAlign.Center;
            ultraGridColumn3.Header.Appearance = appearance4;
            ultraGridColumn3.Header.Caption = resources.GetString("resource.Caption");
            ultraGridColumn3.Header.VisiblePosition = 1;
            ultraGridColumn3.Width = 129;
            ultraGridColumn4.Header.VisiblePosition = 3;
            ultraGridColumn4.Hidden = true;
            ultraGridBand1.Columns.AddRange(new object[] {
            ultraGridColumn1,
            ultraGridColumn2,
            ultraGridColumn3,
            ultraGridColumn4});
            this.m_Grid.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
            this.m_Grid.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            this.m_Grid.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance3.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance3.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance3.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance3.BorderColor = System.Drawing.SystemColors.Window;
            this.m_Grid.DisplayLayout.GroupByBox.Appearance = appearance3;
            appearance5.ForeColor = System.Drawing.SystemColors.GrayText;
            this.m_Grid.DisplayLayout.GroupByBox.BandLabelAppearance = appearance5;
            this.m_Grid.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            appearance6.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance6.BackColor2 = System.Drawing.SystemColors.Control;
            appearance6.BackGradientStyle = Infragistics.Win.GradientStyle.Elliptical;
            appearance6.ForeColor = System.Drawing.SystemColors.GrayText;
            this.m_Grid.DisplayLayout.GroupByBox.PromptAppearance = appearance6;
            this.m_Grid.DisplayLayout.MaxColScrollRegions = 1;
            this.m_Grid.DisplayLayout.MaxRowScrollRegions = 1;
            this.m_Grid.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.TemplateOnBottom;
            this.m_Grid.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.True;
            this.m_Grid.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.True;
            this.m_Grid.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.None;
            this.m_Grid.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.None;
            this.m_Grid.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            appearance7.TextHAlign = Infragistics.Win.HAlign.Left;
            this.m_Grid.DisplayLayout.Override.HeaderAppearance = appearance7;
            this.m_Grid.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortSingle;
            this.m_Grid.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.True;
            this.m_Grid.DisplayLayout.Override.RowSizing = Infragistics.Win.UltraWinGrid.RowSizing.Fixed;
            this.m_Grid.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.Single;
            this.m_Grid.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.m_Grid.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Extended;
            appearance8.BackColor = System.Drawing.SystemColors.ControlLight;
            this.m_Grid.DisplayLayout.Override.TemplateAddRowAppearance = appearance8;
            this.m_Grid.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToLastItem;
            this.m_Grid.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.m_Grid.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            resources.ApplyResources(this.m_Grid, "m_Grid");
            this.m_Grid.Name = "m_Grid";
            this.m_Grid.RowUpdateCancelAction = Infragistics.Win.UltraWinGrid.RowUpdateCancelAction.RetainDataAndActivation;
            this.m_Grid.AfterExitEditMode += new System.EventHandler(this.Grid_AfterExitMode);
            this.m_Grid.AfterSelectChange += new Infragistics.Win.UltraWinGrid.AfterSelectChangeEventHandler(this.Grid_AfterSelectChange);
            this.m_Grid.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.Grid_InitializeLayout);
            this.m_Grid.BeforeExitEditMode += new Infragistics.Win.UltraWinGrid.BeforeExitEditModeEventHandler(this.Grid_BeforeExitMode);
            // 
            // m_TooltipManager
            // 
            this.m_TooltipManager.ToolTipImage = Infragistics.Win.ToolTipImage.Error;
            // 
            // m_ToolbarsManager
            // 
            this.m_ToolbarsManager.DesignerFlags = 1;
            this.m_ToolbarsManager.DockWithinContainer = this;
            this.m_ToolbarsManager.ShowFullMenusDelay = 500;
            this.m_ToolbarsManager.Style = Infragistics.Win.UltraWinToolbars.ToolbarStyle.Office2003;
            Conditions_Toolbar.DockedColumn = 0;
            Conditions_Toolbar.DockedRow = 0;
            Conditions_Toolbar.Settings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
            Conditions_Toolbar.Settings.AllowDockBottom = Infragistics.Win.DefaultableBoolean.False;
            Conditions_Toolbar.Settings.AllowDockLeft = Infragistics.Win.DefaultableBoolean.False;
            Conditions_Toolbar.Settings.AllowDockRight = Infragistics.Win.DefaultableBoolean.False;
            Conditions_Toolbar.Settings.AllowDockTop = Infragistics.Win.DefaultableBoolean.False;
            Conditions_Toolbar.Settings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;
            Conditions_Toolbar.Settings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
            Conditions_Toolbar.Settings.FillEntireRow = Infragistics.Win.DefaultableBoolean.True;
            Conditions_Toolbar.Settings.GrabHandleStyle = Infragistics.Win.UltraWinToolbars.GrabHandleStyle.None;
            Conditions_Toolbar.Settings.UseLargeImages = Infragistics.Win.DefaultableBoolean.False;
            Conditions_Toolbar.ShowInToolbarList = false;
            resources.ApplyResources(Conditions_Toolbar, "ultraToolbar1");
            ultraToolbar_Tool4.InstanceProps.IsFirstInGroup = true;
            Conditions_Toolbar.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            ultraToolbar_Tool1,
            ultraToolbar_Tool2,
            ultraToolbar_Tool3,
            ultraToolbar_Tool4});
            this.m_ToolbarsManager.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            Conditions_Toolbar});
            ultraToolbar_Tool.SharedProps.Spring = true;
            appearance9.Image = ((object)(resources.GetObject("appearance9.Image")));
            buttonTool1.SharedProps.AppearancesSmall.Appearance = appearance9;
            buttonTool1.SharedProps.Caption = resources.GetString("resource.Caption1");
            appearance10.Image = ((object)(resources.GetObject("appearance10.Image")));
            buttonTool2.SharedProps.AppearancesSmall.Appearance = appearance10;
            buttonTool2.SharedProps.Caption = resources.GetString("resource.Caption2");
            appearance11.Image = global::AutomapAdmin.Properties.Resources.ScanDocument;
            buttonTool3.SharedProps.AppearancesSmall.Appearance = appearance11;
            buttonTool3.SharedProps.Caption = resources.GetString("resource.Caption3");
            this.m_ToolbarsManager.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            ultraToolbar_Tool,
            buttonTool1,
            buttonTool2,
            buttonTool3});
            this.m_ToolbarsManager.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.ToolbarManager_ToolClick);
            // 
            // _VariablesEditor_Toolbars_Dock_Area_Left
            // 
            this._VariablesEditor_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._VariablesEditor_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
            this._VariablesEditor_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._VariablesEditor_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this._VariablesEditor_Toolbars_Dock_Area_Left, "_VariablesEditor_Toolbars_Dock_Area_Left");
            this._VariablesEditor_Toolbars_Dock_Area_Left.Name = "_VariablesEditor_Toolbars_Dock_Area_Left";
            this._VariablesEditor_Toolbars_Dock_Area_Left.ToolbarsManager = this.m_ToolbarsManager;
            // 
            // _VariablesEditor_Toolbars_Dock_Area_Right
            // 
            this._VariablesEditor_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._VariablesEditor_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
            this._VariablesEditor_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._VariablesEditor_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this._VariablesEditor_Toolbars_Dock_Area_Right, "_VariablesEditor_Toolbars_Dock_Area_Right");
            this._VariablesEditor_Toolbars_Dock_Area_Right.Name = "_VariablesEditor_Toolbars_Dock_Area_Right";
            this._VariablesEditor_Toolbars_Dock_Area_Right.ToolbarsManager = this.m_ToolbarsManager;
            // 
            // _VariablesEditor_Toolbars_Dock_Area_Top
            // 
            this._VariablesEditor_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._VariablesEditor_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
            this._VariablesEditor_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._VariablesEditor_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this._VariablesEditor_Toolbars_Dock_Area_Top, "_VariablesEditor_Toolbars_Dock_Area_Top");
            this._VariablesEditor_Toolbars_Dock_Area_Top.Name = "_VariablesEditor_Toolbars_Dock_Area_Top";
            this._VariablesEditor_Toolbars_Dock_Area_Top.ToolbarsManager = this.m_ToolbarsManager;
            // 
            // _VariablesEditor_Toolbars_Dock_Area_Bottom
            // 
            this._VariablesEditor_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._VariablesEditor_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
            this._VariablesEditor_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._VariablesEditor_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this._VariablesEditor_Toolbars_Dock_Area_Bottom, "_VariablesEditor_Toolbars_Dock_Area_Bottom");
            this._VariablesEditor_Toolbars_Dock_Area_Bottom.Name = "_VariablesEditor_Toolbars_Dock_Area_Bottom";
            this._VariablesEditor_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.m_ToolbarsManager;
            // 
            // VariablesEditor
            // 
            this.Controls.Add(this.m_Grid);
            this.Controls.Add(this._VariablesEditor_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._VariablesEditor_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._VariablesEditor_Toolbars_Dock_Area_Top);
            this.Controls.Add(this._VariablesEditor_Toolbars_Dock_Area_Bottom);
            this.Name = "VariablesEditor";
            resources.ApplyResources(this, "$this");
            ((System.ComponentModel.ISupportInitialize)(this.m_Grid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ToolbarsManager)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private void ToolbarManager_ToolClick(object sender, ToolClickEventArgs e)
        {
            if (m_Grid.ActiveCell != null && m_Grid.ActiveCell.IsInEditMode)
            {
                // Validate cell content and close cell editor
                if (!m_Grid.PerformAction(UltraGridAction.ExitEditMode))
                {
                    return;
                }
            }

            if (e.Tool.Key == AddToolKey)
            {
                // Ignore Add when a cell is being edited
                if (m_Grid.ActiveCell != null && m_Grid.ActiveCell.IsInEditMode)
                {
                    return;
                }

                m_Grid.Selected.Rows.Clear();
                m_Grid.Selected.Cells.Clear();

                UltraGridRow row = m_Grid.DisplayLayout.Bands[0].AddNew();
                int suffix = 1;
                while (m_Variables.IndexOfKey(AutomapAdmin.Resources.Strings.Variable + suffix) >= 0)
                {
                    suffix++;
                }
                row.Cells["Name"].Value = AutomapAdmin.Resources.Strings.Variable + suffix;
                row.Cells["Name"].Selected = true;

                m_Grid.ActiveCell = row.Cells["Name"];
                m_Grid.PerformAction(UltraGridAction.EnterEditMode);
            }
            else if (e.Tool.Key == DeleteToolKey)
            {
                if (m_Grid.Selected.Rows.Count > 0)
                {
                    int selectIndex = m_Grid.Selected.Rows[0].VisibleIndex;
                    
                    // Delete the selected row.
                    m_Grid.DeleteSelectedRows(false);

                    // Select new row.
                    SyveTia.Common.InfragisticsNA.UltraWinGrid.UltraGridUtil.SelectGridItem(m_Grid, selectIndex);
                }
            }
            else if(e.Tool.Key == ScanDocumentToolKey)
            {
                OnDoScan();
            }
        }
        public event EventHandler DoScan;
        private void OnDoScan()
        {
            if (null != DoScan)
            {
                DoScan(this, EventArgs.Empty);
            }
        }
        private void Grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            UltraGridBand band = e.Layout.Bands[0];

            // Headers
            band.Columns["Name"].Header.Caption = AutomapAdmin.Resources.Strings.Name;
            band.Columns["Value"].Header.Caption = AutomapAdmin.Resources.Strings.Value;
            band.Columns["UseDocumentValue"].Header.Caption = AutomapAdmin.Resources.Strings.UseDocumentValue;

            UpdateToolbar();
        }
        public void SetData(SyveTia.Automap.Core.Collections.VariableCollection variables)
        {
            if (m_Binding == null || m_Variables != variables)
            {
                m_Variables = variables;
                m_Binding = new BindingList<SyveTia.Automap.Core.Variable>(m_Variables);
                m_Grid.SetDataBinding(m_Binding, string.Empty);

                if (variables.Count > 0)
                {
                    m_Grid.Rows.GetRowAtVisibleIndex(0).Selected = true;
                    m_Grid.Rows.GetRowAtVisibleIndex(0).Activate();

                    SyveTia.Common.InfragisticsNA.UltraWinGrid.UltraGridUtil.AutoSizeColumns(m_Grid);
                }
            }
            else
            {
                m_Binding.ResetBindings();
            }
        }
        public void UpdateData()
        {
            if (m_Binding != null)
            {
                m_Binding.ResetBindings();
            }
        }
        private void Grid_BeforeExitMode(object sender, BeforeExitEditModeEventArgs e)
        {
			if (e.CancellingEditOperation) return;
            e.Cancel = !this.ValidateData();
        }

        void Grid_Validating(object sender, CancelEventArgs e)
        {
            e.Cancel = !this.ValidateData();
            if (!e.Cancel)
            {
                this.m_Grid.PerformAction(UltraGridAction.ExitEditMode);
            }
        }

        // Data Validation
        public bool ValidateData()
        {
            bool isError = false;
            string errorMessage = string.Empty;
            UltraGridCell cell = this.m_Grid.ActiveCell;

            if (cell != null && cell.IsInEditMode)
            {
                if (cell.Column.Key == "Name")
                {
                    string name = cell.EditorResolved.CurrentEditText;
                    if (string.IsNullOrEmpty(name))
                    {
                        errorMessage = SyveTia.Publish.Core.Resources.ErrorStrings.InvalidVariableName;
                        isError = true;
                    }

                    else
                    {
                        int newIndex = m_Variables.IndexOfKey(name);
                        int currentIndex = newIndex;
                        if (newIndex >= 0 && currentIndex != cell.Row.ListIndex)
                        {
                            errorMessage = SyveTia.Publish.Core.Resources.ErrorStrings.DuplicateVariableFormat(name);
                            isError = true;
                        }
                    }
                }
            }

            if (isError)
            {
                // Get the bounding rectangle for the Err Icon
                var errRect = cell.GetUIElement().Rect;
                // Generate a screen point based on the bottom left corner of the Err rectangle
                var screenPoint = this.PointToScreen(new Point(errRect.Left, errRect.Bottom));

                // Set the tooltip titles.
                this.m_TooltipInfo.ToolTipTitle = errorMessage;

                this.m_TooltipInfo.Enabled = DefaultableBoolean.True;
                this.m_TooltipManager.ShowToolTip(this.m_Grid, false, screenPoint);
            }
            return !isError;
        }

        private void Grid_AfterSelectChange(object sender, AfterSelectChangeEventArgs e)
        {
            UpdateToolbar();
        }
        private void UpdateToolbar()
        {
            m_ToolbarsManager.Tools[DeleteToolKey].SharedProps.Enabled = m_Grid.Selected.Rows.Count > 0;
        }

        private void Grid_AfterExitMode(object sender, EventArgs e)
        {
            this.m_TooltipInfo.Enabled = DefaultableBoolean.False;
            this.m_TooltipManager.HideToolTip();
        }
    }
}
