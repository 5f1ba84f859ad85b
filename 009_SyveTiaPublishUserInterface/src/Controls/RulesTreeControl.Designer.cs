namespace SyveTia.Publish.UserInterface.Controls
{
    partial class RulesTreeControl
    {
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager mToolbarManager;
	    private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _RulesTreeControl_Toolbars_Dock_Area_Left;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _RulesTreeControl_Toolbars_Dock_Area_Right;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _RulesTreeControl_Toolbars_Dock_Area_Top;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _RulesTreeControl_Toolbars_Dock_Area_Bottom;
		private RulesTree mRuleTree;

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RulesTreeControl));
            Infragistics.Win.UltraWinTree.Override rulesTreeOverride = new Infragistics.Win.UltraWinTree.Override();
            Infragistics.Win.Appearance appearance = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.UltraToolbar ultraToolbar1 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("RulesToolbar");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("New Rule");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Delete Rule");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool3 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Rename Rule");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool4 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Duplicate Rule");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool5 = new Infragistics.Win.UltraWinToolbars.ButtonTool("New Rule");
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool6 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Delete Rule");
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool7 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Duplicate Rule");
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool8 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Rename Rule");
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            this._RulesTreeControl_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._RulesTreeControl_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._RulesTreeControl_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._RulesTreeControl_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.mRuleTree = new SyveTia.Publish.UserInterface.Controls.RulesTree();
            this.mToolbarManager = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.mRuleTree)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mToolbarManager)).BeginInit();
            this.SuspendLayout();
            // 
            // _RulesTreeControl_Toolbars_Dock_Area_Left
            // 
            this._RulesTreeControl_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._RulesTreeControl_Toolbars_Dock_Area_Left.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this._RulesTreeControl_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._RulesTreeControl_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this._RulesTreeControl_Toolbars_Dock_Area_Left, "_RulesTreeControl_Toolbars_Dock_Area_Left");
            this._RulesTreeControl_Toolbars_Dock_Area_Left.Name = "_RulesTreeControl_Toolbars_Dock_Area_Left";
            this._RulesTreeControl_Toolbars_Dock_Area_Left.ToolbarsManager = this.mToolbarManager;
            // 
            // _RulesTreeControl_Toolbars_Dock_Area_Right
            // 
            this._RulesTreeControl_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._RulesTreeControl_Toolbars_Dock_Area_Right.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this._RulesTreeControl_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._RulesTreeControl_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this._RulesTreeControl_Toolbars_Dock_Area_Right, "_RulesTreeControl_Toolbars_Dock_Area_Right");
            this._RulesTreeControl_Toolbars_Dock_Area_Right.Name = "_RulesTreeControl_Toolbars_Dock_Area_Right";
            this._RulesTreeControl_Toolbars_Dock_Area_Right.ToolbarsManager = this.mToolbarManager;
            // 
            // _RulesTreeControl_Toolbars_Dock_Area_Top
            // 
            this._RulesTreeControl_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._RulesTreeControl_Toolbars_Dock_Area_Top.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this._RulesTreeControl_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._RulesTreeControl_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this._RulesTreeControl_Toolbars_Dock_Area_Top, "_RulesTreeControl_Toolbars_Dock_Area_Top");
            this._RulesTreeControl_Toolbars_Dock_Area_Top.Name = "_RulesTreeControl_Toolbars_Dock_Area_Top";
            this._RulesTreeControl_Toolbars_Dock_Area_Top.ToolbarsManager = this.mToolbarManager;
            // 
            // _RulesTreeControl_Toolbars_Dock_Area_Bottom
            // 
            this._RulesTreeControl_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._RulesTreeControl_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this._RulesTreeControl_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._RulesTreeControl_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this._RulesTreeControl_Toolbars_Dock_Area_Bottom, "_RulesTreeControl_Toolbars_Dock_Area_Bottom");
            this._RulesTreeControl_Toolbars_Dock_Area_Bottom.Name = "_RulesTreeControl_Toolbars_Dock_Area_Bottom";
            this._RulesTreeControl_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.mToolbarManager;
            // 
            // mRuleTree
            // 
            this.mRuleTree.AllowDrop = true;
            this.mRuleTree.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            this.mRuleTree.Controller = null;
            resources.ApplyResources(this.mRuleTree, "mRuleTree");
            this.mRuleTree.HideSelection = false;
            this.mRuleTree.Name = "mRuleTree";
            rulesTreeOverride.SelectionType = Infragistics.Win.UltraWinTree.SelectType.Extended;
            rulesTreeOverride.Sort = Infragistics.Win.UltraWinTree.SortType.None;
            this.mRuleTree.Override = rulesTreeOverride;
            this.mRuleTree.RuleHighlightController = null;
            // 
            // mToolbarManager
            // 
            appearance.BackColor = System.Drawing.SystemColors.Control;
            appearance.BackGradientStyle = Infragistics.Win.GradientStyle.None;
            this.mToolbarManager.Appearance = appearance;
			this.mToolbarManager.DesignerFlags = 1;
			this.mToolbarManager.DockWithinContainer = this;
			this.mToolbarManager.RuntimeCustomizationOptions = Infragistics.Win.UltraWinToolbars.RuntimeCustomizationOptions.None;
            this.mToolbarManager.ShowFullMenusDelay = 500;
            this.mToolbarManager.Style = Infragistics.Win.UltraWinToolbars.ToolbarStyle.Office2007;
            ultraToolbar1.DockedColumn = 0;
            ultraToolbar1.DockedRow = 0;
            buttonTool3.InstanceProps.IsFirstInGroup = true;
            ultraToolbar1.NonInheritedTools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool1,
            buttonTool2,
            buttonTool3,
            buttonTool4});
            ultraToolbar1.Settings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
            ultraToolbar1.Settings.AllowDockBottom = Infragistics.Win.DefaultableBoolean.False;
            ultraToolbar1.Settings.AllowDockLeft = Infragistics.Win.DefaultableBoolean.False;
            ultraToolbar1.Settings.AllowDockRight = Infragistics.Win.DefaultableBoolean.False;
            ultraToolbar1.Settings.AllowDockTop = Infragistics.Win.DefaultableBoolean.False;
            ultraToolbar1.Settings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;
            ultraToolbar1.Settings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
            ultraToolbar1.Settings.BorderStyleDocked = Infragistics.Win.UIElementBorderStyle.None;
            ultraToolbar1.Settings.FillEntireRow = Infragistics.Win.DefaultableBoolean.True;
            ultraToolbar1.Settings.GrabHandleStyle = Infragistics.Win.UltraWinToolbars.GrabHandleStyle.Standard;
            ultraToolbar1.ShowInToolbarList = false;
            resources.ApplyResources(ultraToolbar1, "ultraToolbar1");
            this.mToolbarManager.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            ultraToolbar1});
            appearance2.Image = ((object)(resources.GetObject("appearance2.Image")));
            buttonTool5.SharedPropsInternal.AppearancesSmall.Appearance = appearance2;
            resources.ApplyResources(buttonTool5.SharedPropsInternal, "buttonTool5.SharedPropsInternal");
            buttonTool5.ForceApplyResources = "SharedPropsInternal";
            appearance3.Image = ((object)(resources.GetObject("appearance3.Image")));
            buttonTool6.SharedPropsInternal.AppearancesSmall.Appearance = appearance3;
            resources.ApplyResources(buttonTool6.SharedPropsInternal, "buttonTool6.SharedPropsInternal");
            buttonTool6.ForceApplyResources = "SharedPropsInternal";
            appearance4.Image = ((object)(resources.GetObject("appearance4.Image")));
            buttonTool7.SharedPropsInternal.AppearancesSmall.Appearance = appearance4;
            resources.ApplyResources(buttonTool7.SharedPropsInternal, "buttonTool7.SharedPropsInternal");
            buttonTool7.ForceApplyResources = "SharedPropsInternal";
            appearance5.Image = ((object)(resources.GetObject("appearance5.Image")));
            buttonTool8.SharedPropsInternal.AppearancesSmall.Appearance = appearance5;
            resources.ApplyResources(buttonTool8.SharedPropsInternal, "buttonTool8.SharedPropsInternal");
            buttonTool8.ForceApplyResources = "SharedPropsInternal";
            this.mToolbarManager.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool5,
            buttonTool6,
            buttonTool7,
            buttonTool8});
            this.mToolbarManager.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.ToolbarManager_ToolClick);
            // 
            // RulesTreeControl
            // 
            this.Controls.Add(this.mRuleTree);
            this.Controls.Add(this._RulesTreeControl_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._RulesTreeControl_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._RulesTreeControl_Toolbars_Dock_Area_Bottom);
            this.Controls.Add(this._RulesTreeControl_Toolbars_Dock_Area_Top);
            this.Name = "RulesTreeControl";
            resources.ApplyResources(this, "$this");
            ((System.ComponentModel.ISupportInitialize)(this.mRuleTree)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mToolbarManager)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
