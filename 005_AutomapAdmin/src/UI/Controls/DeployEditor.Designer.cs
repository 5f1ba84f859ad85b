namespace AutomapAdmin.UI.Controls
{
	partial class DeployEditor
	{
		private Infragistics.Win.UltraWinDataSource.UltraDataSource mDataSource;
		private Infragistics.Win.Misc.UltraButton mDeleteButton;
		private Infragistics.Win.Misc.UltraButton mEditButton;
		private Infragistics.Win.UltraWinGrid.UltraGrid mGrid;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private Infragistics.Win.Misc.UltraDropDownButton ultraDropDownButton1;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager ultraToolbarsManager1;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _DeployEditor_Toolbars_Dock_Area_Left;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _DeployEditor_Toolbars_Dock_Area_Right;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _DeployEditor_Toolbars_Dock_Area_Top;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _DeployEditor_Toolbars_Dock_Area_Bottom;

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DeployEditor));
			Infragistics.Win.Appearance appearance = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand1 = new Infragistics.Win.UltraWinGrid.UltraGridBand("Band 0", -1);
			Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn5 = new Infragistics.Win.UltraWinGrid.UltraGridColumn(NameColumnKey, -1, null, 0, Infragistics.Win.UltraWinGrid.SortIndicator.None, false);
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn7 = new Infragistics.Win.UltraWinGrid.UltraGridColumn(DeployTypeColumnKey);
			Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn11 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn(NameColumnKey);
			Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn12 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn(DeployTypeColumnKey);
			Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool1 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("DeployType");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Folder");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Custom");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool3 = new Infragistics.Win.UltraWinToolbars.ButtonTool("S3");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool5 = new Infragistics.Win.UltraWinToolbars.ButtonTool("S3");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool4 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Folder");
			Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool6 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Custom");
			Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
			this.mGrid = new Infragistics.Win.UltraWinGrid.UltraGrid();
			this.mDataSource = new Infragistics.Win.UltraWinDataSource.UltraDataSource(this.components);
			this.mDeleteButton = new Infragistics.Win.Misc.UltraButton();
			this.mEditButton = new Infragistics.Win.Misc.UltraButton();
			this.ultraDropDownButton1 = new Infragistics.Win.Misc.UltraDropDownButton();
			this.ultraToolbarsManager1 = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
			this._DeployEditor_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._DeployEditor_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._DeployEditor_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._DeployEditor_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			((System.ComponentModel.ISupportInitialize)(this.mGrid)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.mDataSource)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ultraToolbarsManager1)).BeginInit();
			this.SuspendLayout();
			// 
			// mGrid
			// 
			resources.ApplyResources(this.mGrid, "mGrid");
			this.mGrid.DataMember = "Band 0";
			this.mGrid.DataSource = this.mDataSource;
			appearance.BackColor = System.Drawing.Color.White;
			appearance.TextVAlign = Infragistics.Win.VAlign.Middle;
			this.mGrid.DisplayLayout.Appearance = appearance;
			this.mGrid.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
			ultraGridColumn5.CellActivation = Infragistics.Win.UltraWinGrid.Activation.Disabled;
			appearance2.TextHAlign = Infragistics.Win.HAlign.Left;
			ultraGridColumn5.Header.Appearance = appearance2;
			ultraGridColumn5.Header.VisiblePosition = 0;
			ultraGridColumn5.Width = 155;
			ultraGridColumn7.CellActivation = Infragistics.Win.UltraWinGrid.Activation.Disabled;
			appearance3.TextHAlign = Infragistics.Win.HAlign.Left;
			ultraGridColumn7.Header.Appearance = appearance3;
			ultraGridColumn7.Header.VisiblePosition = 1;
			ultraGridColumn7.Width = 161;
			ultraGridBand1.Columns.AddRange(new object[] {
            ultraGridColumn5,
            ultraGridColumn7});
			resources.ApplyResources(ultraGridBand1, "ultraGridBand1");
			this.mGrid.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
			this.mGrid.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Etched;
			this.mGrid.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
			this.mGrid.DisplayLayout.Override.AllowColMoving = Infragistics.Win.UltraWinGrid.AllowColMoving.NotAllowed;
			this.mGrid.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.True;
			this.mGrid.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.None;
			this.mGrid.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.None;
			this.mGrid.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
			this.mGrid.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortSingle;
			this.mGrid.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
			this.mGrid.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.None;
			this.mGrid.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.Single;
			this.mGrid.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Extended;
			this.mGrid.Name = "mGrid";
			this.mGrid.AfterSelectChange += new Infragistics.Win.UltraWinGrid.AfterSelectChangeEventHandler(this.AfterSelectChange);
			this.mGrid.DoubleClick += new System.EventHandler(this.Grid_DoubleClick);
			// 
			// mDataSource
			// 
			this.mDataSource.Band.Columns.AddRange(new object[] {
            ultraDataColumn11,
            ultraDataColumn12});
			// 
			// mDeleteButton
			// 
			resources.ApplyResources(this.mDeleteButton, "mDeleteButton");
			this.mDeleteButton.Name = "mDeleteButton";
			this.mDeleteButton.Click += new System.EventHandler(this.Button_Click);
			// 
			// mEditButton
			// 
			resources.ApplyResources(this.mEditButton, "mEditButton");
			this.mEditButton.Name = "mEditButton";
			this.mEditButton.Click += new System.EventHandler(this.Button_Click);
			// 
			// ultraDropDownButton1
			// 
			resources.ApplyResources(this.ultraDropDownButton1, "ultraDropDownButton1");
			appearance4.TextHAlign = Infragistics.Win.HAlign.Left;
			appearance4.TextVAlign = Infragistics.Win.VAlign.Middle;
			this.ultraDropDownButton1.Appearance = appearance4;
			this.ultraDropDownButton1.Name = "ultraDropDownButton1";
			this.ultraDropDownButton1.PopupItemKey = "DeployType";
			this.ultraDropDownButton1.PopupItemProvider = this.ultraToolbarsManager1;
			this.ultraDropDownButton1.Style = Infragistics.Win.Misc.SplitButtonDisplayStyle.DropDownButtonOnly;
			// 
			// ultraToolbarsManager1
			// 
			this.ultraToolbarsManager1.DesignerFlags = 1;
			this.ultraToolbarsManager1.DockWithinContainer = this;
			this.ultraToolbarsManager1.ShowFullMenusDelay = 500;
			popupMenuTool1.SharedProps.Caption = resources.GetString("resource.Caption");
			popupMenuTool1.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool1,
            buttonTool3,
            buttonTool2});
			appearance5.Image = ((object)(resources.GetObject("appearance5.Image")));
			buttonTool4.SharedProps.AppearancesSmall.Appearance = appearance5;
			buttonTool4.SharedProps.Caption = resources.GetString("resource.Caption1");
			buttonTool4.SharedProps.Enabled = false;
			buttonTool4.SharedProps.Visible = false;
			appearance6.Image = global::AutomapAdmin.Properties.Resources.Deploy;
			buttonTool6.SharedProps.AppearancesSmall.Appearance = appearance6;
			buttonTool6.SharedProps.Caption = resources.GetString("resource.Caption3");
			buttonTool6.SharedProps.Enabled = false;
			buttonTool6.SharedProps.Visible = false;
			buttonTool3.SharedProps.Caption = global::AutomapAdmin.Resources.ResourceUtil.GetActionDisplayString(SyveTia.Publish.Core.Deployment.S3DeploySetting.ACTION);
			buttonTool3.SharedProps.AppearancesSmall.Appearance.Image = global::AutomapAdmin.Properties.Resources.S3Deploy;
			buttonTool5.SharedProps.Caption = global::AutomapAdmin.Resources.ResourceUtil.GetActionDisplayString(SyveTia.Publish.Core.Deployment.S3DeploySetting.ACTION);
			buttonTool5.SharedProps.AppearancesSmall.Appearance.Image = global::AutomapAdmin.Properties.Resources.S3Deploy;
			buttonTool5.SharedProps.Enabled = false;
			buttonTool5.SharedProps.Visible = false;
			this.ultraToolbarsManager1.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            popupMenuTool1,
            buttonTool4,
            buttonTool6,
            buttonTool5});
			this.ultraToolbarsManager1.Visible = false;
			this.ultraToolbarsManager1.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.ToolClick);
			// 
			// _DeployEditor_Toolbars_Dock_Area_Left
			// 
			this._DeployEditor_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._DeployEditor_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
			this._DeployEditor_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
			this._DeployEditor_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
			resources.ApplyResources(this._DeployEditor_Toolbars_Dock_Area_Left, "_DeployEditor_Toolbars_Dock_Area_Left");
			this._DeployEditor_Toolbars_Dock_Area_Left.Name = "_DeployEditor_Toolbars_Dock_Area_Left";
			this._DeployEditor_Toolbars_Dock_Area_Left.ToolbarsManager = this.ultraToolbarsManager1;
			// 
			// _DeployEditor_Toolbars_Dock_Area_Right
			// 
			this._DeployEditor_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._DeployEditor_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
			this._DeployEditor_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
			this._DeployEditor_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
			resources.ApplyResources(this._DeployEditor_Toolbars_Dock_Area_Right, "_DeployEditor_Toolbars_Dock_Area_Right");
			this._DeployEditor_Toolbars_Dock_Area_Right.Name = "_DeployEditor_Toolbars_Dock_Area_Right";
			this._DeployEditor_Toolbars_Dock_Area_Right.ToolbarsManager = this.ultraToolbarsManager1;
			// 
			// _DeployEditor_Toolbars_Dock_Area_Top
			// 
			this._DeployEditor_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._DeployEditor_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
			this._DeployEditor_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
			this._DeployEditor_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
			resources.ApplyResources(this._DeployEditor_Toolbars_Dock_Area_Top, "_DeployEditor_Toolbars_Dock_Area_Top");
			this._DeployEditor_Toolbars_Dock_Area_Top.Name = "_DeployEditor_Toolbars_Dock_Area_Top";
			this._DeployEditor_Toolbars_Dock_Area_Top.ToolbarsManager = this.ultraToolbarsManager1;
			// 
			// _DeployEditor_Toolbars_Dock_Area_Bottom
			// 
			this._DeployEditor_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._DeployEditor_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
			this._DeployEditor_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
			this._DeployEditor_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
			resources.ApplyResources(this._DeployEditor_Toolbars_Dock_Area_Bottom, "_DeployEditor_Toolbars_Dock_Area_Bottom");
			this._DeployEditor_Toolbars_Dock_Area_Bottom.Name = "_DeployEditor_Toolbars_Dock_Area_Bottom";
			this._DeployEditor_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.ultraToolbarsManager1;
			// 
			// DeployEditor
			// 
			this.Controls.Add(this.ultraDropDownButton1);
			this.Controls.Add(this.mGrid);
			this.Controls.Add(this.mDeleteButton);
			this.Controls.Add(this.mEditButton);
			this.Controls.Add(this._DeployEditor_Toolbars_Dock_Area_Left);
			this.Controls.Add(this._DeployEditor_Toolbars_Dock_Area_Right);
			this.Controls.Add(this._DeployEditor_Toolbars_Dock_Area_Top);
			this.Controls.Add(this._DeployEditor_Toolbars_Dock_Area_Bottom);
			this.Name = "DeployEditor";
			resources.ApplyResources(this, "$this");
			((System.ComponentModel.ISupportInitialize)(this.mGrid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.mDataSource)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ultraToolbarsManager1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
