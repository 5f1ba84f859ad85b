namespace SyveTia.Publish.UserInterface.Controls
{
    partial class ConditionsEditor
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConditionsEditor));
            Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand1 = new Infragistics.Win.UltraWinGrid.UltraGridBand("Band 0", -1);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn1 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Name", -1, null, 0, Infragistics.Win.UltraWinGrid.SortIndicator.Ascending, false);
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn2 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Visible");
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn3 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("PassThrough");
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn4 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("UseDocumentValue");
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn5 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("ConditionValue", 0);
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.UltraToolbar ultraToolbar1 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("Conditions");
            Infragistics.Win.UltraWinToolbars.LabelTool labelTool1 = new Infragistics.Win.UltraWinToolbars.LabelTool("Space");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Add");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Delete");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool3 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Sync");
            Infragistics.Win.UltraWinToolbars.LabelTool labelTool2 = new Infragistics.Win.UltraWinToolbars.LabelTool("Space");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool4 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Add");
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool5 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Delete");
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool6 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Sync");
            Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
            this.m_Grid = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.m_ToolbarsManager = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            this._ConditionsEditor_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._ConditionsEditor_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._ConditionsEditor_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._ConditionsEditor_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.m_Tooltip = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.m_Grid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ToolbarsManager)).BeginInit();
            this.SuspendLayout();
            // 
            // m_Grid
            // 
            appearance1.BackColor = System.Drawing.SystemColors.Window;
            appearance1.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            resources.ApplyResources(appearance1, "appearance1");
            this.m_Grid.DisplayLayout.Appearance = appearance1;
            this.m_Grid.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            resources.ApplyResources(appearance2, "appearance2");
            ultraGridColumn1.Header.Appearance = appearance2;
            ultraGridColumn1.Header.VisiblePosition = 0;
            ultraGridColumn1.Nullable = Infragistics.Win.UltraWinGrid.Nullable.EmptyString;
            ultraGridColumn1.Width = 117;
            resources.ApplyResources(appearance3, "appearance3");
            ultraGridColumn2.Header.Appearance = appearance3;
            ultraGridColumn2.Header.VisiblePosition = 1;
            ultraGridColumn2.Hidden = true;
            ultraGridColumn2.Width = 54;
            resources.ApplyResources(appearance4, "appearance4");
            ultraGridColumn3.Header.Appearance = appearance4;
            ultraGridColumn3.Header.VisiblePosition = 3;
            ultraGridColumn3.Width = 114;
            ultraGridColumn4.DefaultCellValue = "False";
            resources.ApplyResources(appearance5, "appearance5");
            ultraGridColumn4.Header.Appearance = appearance5;
            ultraGridColumn4.Header.Caption = resources.GetString("resource.Caption");
            ultraGridColumn4.Header.VisiblePosition = 4;
            ultraGridColumn4.Hidden = true;
            ultraGridColumn4.Width = 160;
            ultraGridColumn5.Header.VisiblePosition = 2;
            ultraGridColumn5.Width = 188;
            ultraGridBand1.Columns.AddRange(new object[] {
            ultraGridColumn1,
            ultraGridColumn2,
            ultraGridColumn3,
            ultraGridColumn4,
            ultraGridColumn5});
            this.m_Grid.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
            this.m_Grid.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            this.m_Grid.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance6.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance6.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance6.BorderColor = System.Drawing.SystemColors.Window;
            this.m_Grid.DisplayLayout.GroupByBox.Appearance = appearance6;
            appearance7.ForeColor = System.Drawing.SystemColors.GrayText;
            this.m_Grid.DisplayLayout.GroupByBox.BandLabelAppearance = appearance7;
            this.m_Grid.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Raised;
            appearance8.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance8.BackColor2 = System.Drawing.SystemColors.Control;
            appearance8.ForeColor = System.Drawing.SystemColors.GrayText;
            this.m_Grid.DisplayLayout.GroupByBox.PromptAppearance = appearance8;
            this.m_Grid.DisplayLayout.MaxColScrollRegions = 1;
            this.m_Grid.DisplayLayout.MaxRowScrollRegions = 1;
            this.m_Grid.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.TemplateOnBottom;
            this.m_Grid.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.True;
            this.m_Grid.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.True;
            this.m_Grid.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.None;
            this.m_Grid.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.None;
            this.m_Grid.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            resources.ApplyResources(appearance9, "appearance9");
            this.m_Grid.DisplayLayout.Override.HeaderAppearance = appearance9;
            this.m_Grid.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.m_Grid.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.True;
            this.m_Grid.DisplayLayout.Override.RowSizing = Infragistics.Win.UltraWinGrid.RowSizing.Fixed;
            this.m_Grid.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.Single;
            this.m_Grid.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.m_Grid.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Extended;
            appearance10.BackColor = System.Drawing.SystemColors.ControlLight;
            this.m_Grid.DisplayLayout.Override.TemplateAddRowAppearance = appearance10;
            this.m_Grid.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.m_Grid.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.m_Grid.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            resources.ApplyResources(this.m_Grid, "m_Grid");
            this.m_Grid.Name = "m_Grid";
            this.m_Grid.RowUpdateCancelAction = Infragistics.Win.UltraWinGrid.RowUpdateCancelAction.RetainDataAndActivation;
            this.m_Grid.AfterCellUpdate += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.Grid_AfterCellUpdate);
            this.m_Grid.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.Grid_InitializeLayout);
            this.m_Grid.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.Grid_InitializeRow);
            this.m_Grid.AfterSelectChange += new Infragistics.Win.UltraWinGrid.AfterSelectChangeEventHandler(this.Grid_AfterSelectChange);
            this.m_Grid.BeforeExitEditMode += new Infragistics.Win.UltraWinGrid.BeforeExitEditModeEventHandler(this.Grid_BeforeExitMode);
            this.m_Grid.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Grid_KeyPress);
            this.m_Grid.Validating += new System.ComponentModel.CancelEventHandler(this.Grid_Validating);
            // 
            // m_ToolbarsManager
            // 
            this.m_ToolbarsManager.DesignerFlags = 1;
            this.m_ToolbarsManager.DockWithinContainer = this;
            this.m_ToolbarsManager.ShowFullMenusDelay = 500;
            ultraToolbar1.DockedColumn = 0;
            ultraToolbar1.DockedRow = 0;
            ultraToolbar1.NonInheritedTools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            labelTool1,
            buttonTool1,
            buttonTool2,
            buttonTool3});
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
            resources.ApplyResources(ultraToolbar1, "ultraToolbar1");
            this.m_ToolbarsManager.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            ultraToolbar1});
            labelTool2.SharedPropsInternal.Spring = true;
            appearance11.Image = global::SyveTia.Publish.UserInterface.Properties.Resources.AddSmall;
            buttonTool4.SharedPropsInternal.AppearancesSmall.Appearance = appearance11;
            resources.ApplyResources(buttonTool4.SharedPropsInternal, "buttonTool4.SharedPropsInternal");
            buttonTool4.ForceApplyResources = "SharedPropsInternal";
            appearance12.Image = global::SyveTia.Publish.UserInterface.Properties.Resources.DeleteSmall;
            buttonTool5.SharedPropsInternal.AppearancesSmall.Appearance = appearance12;
            resources.ApplyResources(buttonTool5.SharedPropsInternal, "buttonTool5.SharedPropsInternal");
            buttonTool5.ForceApplyResources = "SharedPropsInternal";
            appearance13.Image = global::SyveTia.Publish.UserInterface.Properties.Resources.SyncWithDocument;
            buttonTool6.SharedPropsInternal.AppearancesSmall.Appearance = appearance13;
            resources.ApplyResources(buttonTool6.SharedPropsInternal, "buttonTool6.SharedPropsInternal");
            buttonTool6.ForceApplyResources = "SharedPropsInternal";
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
            // m_Tooltip
            // 
            this.m_Tooltip.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Error;
            // 
            // ConditionsEditor
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_Grid);
            this.Controls.Add(this._ConditionsEditor_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._ConditionsEditor_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._ConditionsEditor_Toolbars_Dock_Area_Bottom);
            this.Controls.Add(this._ConditionsEditor_Toolbars_Dock_Area_Top);
            this.Name = "ConditionsEditor";
            ((System.ComponentModel.ISupportInitialize)(this.m_Grid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ToolbarsManager)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private Infragistics.Win.UltraWinGrid.UltraGrid m_Grid;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager m_ToolbarsManager;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _ConditionsEditor_Toolbars_Dock_Area_Left;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _ConditionsEditor_Toolbars_Dock_Area_Right;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _ConditionsEditor_Toolbars_Dock_Area_Top;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _ConditionsEditor_Toolbars_Dock_Area_Bottom;
        private System.Windows.Forms.ToolTip m_Tooltip;
    }
}
