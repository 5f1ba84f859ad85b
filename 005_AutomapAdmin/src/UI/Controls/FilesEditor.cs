/*
 * Hosts a file tree beneath a toolbar and passes edits through to that tree. Setting Job hands the
 * job to the tree and expands every node. Toolbar and context-menu clicks are routed by tool key
 * to tree operations. Selection changes switch the Remove and Add Document tools on or off. The
 * query methods simply ask the tree.
 */
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;
using Infragistics.Win.UltraWinToolbars;
using SyveTia.Automap.Core;
using Infragistics.Win.UltraWinTree;

namespace AutomapAdmin.UI.Controls
{
	/// <summary>
	/// Summary description for FilesEditor.
	/// </summary>
	public class FilesEditor : System.Windows.Forms.UserControl
	{
		Job mJob;
		private System.Windows.Forms.Panel FilesEditor_Fill_Panel;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FilesEditor_Toolbars_Dock_Area_Left;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FilesEditor_Toolbars_Dock_Area_Right;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FilesEditor_Toolbars_Dock_Area_Top;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FilesEditor_Toolbars_Dock_Area_Bottom;

        FileManagerTree mFileTree;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager mToolbarsManager;
		private System.ComponentModel.IContainer components;

        [Browsable(false)] [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Job Job
        {
            get { return mJob; }
            // The setter goes through Initialize, so assigning the job already held does nothing.
            set { Initialize(value); }
        }

        /// <summary>
        /// Handlers are attached straight to the tree's AfterSelect, so the tree is the sender they
        /// receive.
        /// </summary>
        public event AfterNodeSelectEventHandler AfterSelectionChanged
        {
            add {
                mFileTree.AfterSelect += value;
            }
            remove {
                mFileTree.AfterSelect -= value;
            }
        }
        
        public FilesEditor()
        {
			// to fix the transparency problem
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | 
				ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
			
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                    components.Dispose();
            }
            base.Dispose( disposing );
        }

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			Infragistics.Win.UltraWinToolbars.UltraToolbar ultraToolbar1 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("Main");
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FilesEditor));
			Infragistics.Win.UltraWinToolbars.ButtonTool resource1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("New Group");
			Infragistics.Win.UltraWinToolbars.ButtonTool resource2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Add Document");
			Infragistics.Win.UltraWinToolbars.ButtonTool resource3 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Remove");
			Infragistics.Win.UltraWinToolbars.ButtonTool resource4 = new Infragistics.Win.UltraWinToolbars.ButtonTool("New Group");
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool resource5 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Remove");
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool resource6 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Add Document");
			Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.PopupMenuTool resource7 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("FileTreePopupMenu");
			Infragistics.Win.UltraWinToolbars.ButtonTool resource8 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Add Document");
			Infragistics.Win.UltraWinToolbars.ButtonTool resource9 = new Infragistics.Win.UltraWinToolbars.ButtonTool("New Group");
			Infragistics.Win.UltraWinToolbars.ButtonTool resource10 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Remove");
			Infragistics.Win.UltraWinTree.Override treeOverride1 = new Infragistics.Win.UltraWinTree.Override();
			this.mToolbarsManager = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
			this.mFileTree = new AutomapAdmin.UI.Controls.FileManagerTree();
			this.FilesEditor_Fill_Panel = new System.Windows.Forms.Panel();
			this._FilesEditor_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._FilesEditor_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._FilesEditor_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._FilesEditor_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			((System.ComponentModel.ISupportInitialize)(this.mToolbarsManager)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.mFileTree)).BeginInit();
			this.FilesEditor_Fill_Panel.SuspendLayout();
			this.SuspendLayout();
			// 
			// mToolbarsManager
			// 
			this.mToolbarsManager.DesignerFlags = 1;
			this.mToolbarsManager.DockWithinContainer = this;
			this.mToolbarsManager.ShowFullMenusDelay = 500;
			this.mToolbarsManager.Style = Infragistics.Win.UltraWinToolbars.ToolbarStyle.Office2003;
			ultraToolbar1.DockedColumn = 0;
			ultraToolbar1.DockedRow = 0;
			resource3.InstanceProps.Caption = resources.GetString("resource.Caption");
			resource3.InstanceProps.IsFirstInGroup = true;
			ultraToolbar1.Settings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
			ultraToolbar1.Settings.AllowDockBottom = Infragistics.Win.DefaultableBoolean.False;
			ultraToolbar1.Settings.AllowDockLeft = Infragistics.Win.DefaultableBoolean.False;
			ultraToolbar1.Settings.AllowDockRight = Infragistics.Win.DefaultableBoolean.False;
			ultraToolbar1.Settings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;
			ultraToolbar1.Settings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
			ultraToolbar1.Settings.BorderStyleDocked = Infragistics.Win.UIElementBorderStyle.Etched;
			ultraToolbar1.Settings.FillEntireRow = Infragistics.Win.DefaultableBoolean.True;
			ultraToolbar1.Settings.GrabHandleStyle = Infragistics.Win.UltraWinToolbars.GrabHandleStyle.None;
			ultraToolbar1.Settings.ToolDisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.TextOnlyAlways;
			ultraToolbar1.ShowInToolbarList = false;
			ultraToolbar1.Text = resources.GetString("ultraToolbar1.Text");
			ultraToolbar1.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            resource1,
            resource2,
            resource3});
			this.mToolbarsManager.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            ultraToolbar1});
			appearance1.Image = ((object)(resources.GetObject("appearance1.Image")));
			resource4.SharedProps.AppearancesSmall.Appearance = appearance1;
			resource4.SharedProps.Caption = resources.GetString("resource.Caption1");
			resource4.SharedProps.Category = resources.GetString("resource.Category");
			resource4.SharedProps.CustomizerCaption = resources.GetString("resource.CustomizerCaption");
			resource4.SharedProps.CustomizerDescription = resources.GetString("resource.CustomizerDescription");
			resource4.SharedProps.ToolTipText = resources.GetString("resource.ToolTipText");
			appearance2.Image = ((object)(resources.GetObject("appearance2.Image")));
			resource5.SharedProps.AppearancesSmall.Appearance = appearance2;
			resource5.SharedProps.Caption = resources.GetString("resource.Caption2");
			resource5.SharedProps.Category = resources.GetString("resource.Category1");
			resource5.SharedProps.CustomizerCaption = resources.GetString("resource.CustomizerCaption1");
			resource5.SharedProps.CustomizerDescription = resources.GetString("resource.CustomizerDescription1");
			resource5.SharedProps.Enabled = false;
			resource5.SharedProps.ToolTipText = resources.GetString("resource.ToolTipText1");
			appearance3.Image = ((object)(resources.GetObject("appearance3.Image")));
			resource6.SharedProps.AppearancesSmall.Appearance = appearance3;
			resource6.SharedProps.Caption = resources.GetString("resource.Caption3");
			resource6.SharedProps.Category = resources.GetString("resource.Category2");
			resource6.SharedProps.CustomizerCaption = resources.GetString("resource.CustomizerCaption2");
			resource6.SharedProps.CustomizerDescription = resources.GetString("resource.CustomizerDescription2");
			resource6.SharedProps.Enabled = false;
			resource6.SharedProps.ToolTipText = resources.GetString("resource.ToolTipText2");
			resource10.InstanceProps.Caption = resources.GetString("resource.Caption5");
			resource10.InstanceProps.IsFirstInGroup = true;
			resource7.SharedProps.Caption = resources.GetString("resource.Caption4");
			resource7.SharedProps.Category = resources.GetString("resource.Category3");
			resource7.SharedProps.CustomizerCaption = resources.GetString("resource.CustomizerCaption3");
			resource7.SharedProps.CustomizerDescription = resources.GetString("resource.CustomizerDescription3");
			resource7.SharedProps.ShowInCustomizer = false;
			resource7.SharedProps.ToolTipText = resources.GetString("resource.ToolTipText3");
			resource7.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            resource8,
            resource9,
            resource10});
			this.mToolbarsManager.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            resource4,
            resource5,
            resource6,
            resource7});
			this.mToolbarsManager.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.Tool_Click);
			// 
			// mFileTree
			// 
			this.mFileTree.AccessibleDescription = resources.GetString("mFileTree.AccessibleDescription");
			this.mFileTree.AccessibleName = resources.GetString("mFileTree.AccessibleName");
			this.mFileTree.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("mFileTree.Anchor")));
			this.mToolbarsManager.SetContextMenuUltra(this.mFileTree, "FileTreePopupMenu");
			this.mFileTree.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("mFileTree.Dock")));
			this.mFileTree.Enabled = ((bool)(resources.GetObject("mFileTree.Enabled")));
			this.mFileTree.Font = ((System.Drawing.Font)(resources.GetObject("mFileTree.Font")));
			this.mFileTree.HideSelection = false;
			this.mFileTree.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("mFileTree.ImeMode")));
			this.mFileTree.Location = ((System.Drawing.Point)(resources.GetObject("mFileTree.Location")));
			this.mFileTree.Name = "mFileTree";
			treeOverride1.AllowCopy = Infragistics.Win.DefaultableBoolean.False;
			treeOverride1.AllowCut = Infragistics.Win.DefaultableBoolean.False;
			treeOverride1.AllowDelete = Infragistics.Win.DefaultableBoolean.True;
			treeOverride1.AllowPaste = Infragistics.Win.DefaultableBoolean.False;
			treeOverride1.LabelEdit = Infragistics.Win.DefaultableBoolean.True;
			treeOverride1.NodeSpacingBefore = 2;
			treeOverride1.SelectionType = Infragistics.Win.UltraWinTree.SelectType.Extended;
			this.mFileTree.Override = treeOverride1;
			this.mFileTree.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("mFileTree.RightToLeft")));
			this.mFileTree.Size = ((System.Drawing.Size)(resources.GetObject("mFileTree.Size")));
			this.mFileTree.TabIndex = ((int)(resources.GetObject("mFileTree.TabIndex")));
			this.mFileTree.Visible = ((bool)(resources.GetObject("mFileTree.Visible")));
			this.mFileTree.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.FileTree_AfterSelect);
			// 
			// FilesEditor_Fill_Panel
			// 
			this.FilesEditor_Fill_Panel.AccessibleDescription = resources.GetString("FilesEditor_Fill_Panel.AccessibleDescription");
			this.FilesEditor_Fill_Panel.AccessibleName = resources.GetString("FilesEditor_Fill_Panel.AccessibleName");
			this.FilesEditor_Fill_Panel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("FilesEditor_Fill_Panel.Anchor")));
			this.FilesEditor_Fill_Panel.AutoScroll = ((bool)(resources.GetObject("FilesEditor_Fill_Panel.AutoScroll")));
			this.FilesEditor_Fill_Panel.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("FilesEditor_Fill_Panel.AutoScrollMargin")));
			this.FilesEditor_Fill_Panel.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("FilesEditor_Fill_Panel.AutoScrollMinSize")));
			this.FilesEditor_Fill_Panel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("FilesEditor_Fill_Panel.BackgroundImage")));
			this.FilesEditor_Fill_Panel.Controls.Add(this.mFileTree);
			this.FilesEditor_Fill_Panel.Cursor = System.Windows.Forms.Cursors.Default;
			this.FilesEditor_Fill_Panel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("FilesEditor_Fill_Panel.Dock")));
			this.FilesEditor_Fill_Panel.Enabled = ((bool)(resources.GetObject("FilesEditor_Fill_Panel.Enabled")));
			this.FilesEditor_Fill_Panel.Font = ((System.Drawing.Font)(resources.GetObject("FilesEditor_Fill_Panel.Font")));
			this.FilesEditor_Fill_Panel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("FilesEditor_Fill_Panel.ImeMode")));
			this.FilesEditor_Fill_Panel.Location = ((System.Drawing.Point)(resources.GetObject("FilesEditor_Fill_Panel.Location")));
			this.FilesEditor_Fill_Panel.Name = "FilesEditor_Fill_Panel";
			this.FilesEditor_Fill_Panel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("FilesEditor_Fill_Panel.RightToLeft")));
			this.FilesEditor_Fill_Panel.Size = ((System.Drawing.Size)(resources.GetObject("FilesEditor_Fill_Panel.Size")));
			this.FilesEditor_Fill_Panel.TabIndex = ((int)(resources.GetObject("FilesEditor_Fill_Panel.TabIndex")));
			this.FilesEditor_Fill_Panel.Text = resources.GetString("FilesEditor_Fill_Panel.Text");
			this.FilesEditor_Fill_Panel.Visible = ((bool)(resources.GetObject("FilesEditor_Fill_Panel.Visible")));
			// 
			// _FilesEditor_Toolbars_Dock_Area_Left
			// 
			this._FilesEditor_Toolbars_Dock_Area_Left.AccessibleDescription = resources.GetString("_FilesEditor_Toolbars_Dock_Area_Left.AccessibleDescription");
			this._FilesEditor_Toolbars_Dock_Area_Left.AccessibleName = resources.GetString("_FilesEditor_Toolbars_Dock_Area_Left.AccessibleName");
			this._FilesEditor_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._FilesEditor_Toolbars_Dock_Area_Left.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_FilesEditor_Toolbars_Dock_Area_Left.Anchor")));
			this._FilesEditor_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
			this._FilesEditor_Toolbars_Dock_Area_Left.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_FilesEditor_Toolbars_Dock_Area_Left.BackgroundImage")));
			this._FilesEditor_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
			this._FilesEditor_Toolbars_Dock_Area_Left.Enabled = ((bool)(resources.GetObject("_FilesEditor_Toolbars_Dock_Area_Left.Enabled")));
			this._FilesEditor_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
			this._FilesEditor_Toolbars_Dock_Area_Left.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_FilesEditor_Toolbars_Dock_Area_Left.ImeMode")));
			this._FilesEditor_Toolbars_Dock_Area_Left.Location = ((System.Drawing.Point)(resources.GetObject("_FilesEditor_Toolbars_Dock_Area_Left.Location")));
			this._FilesEditor_Toolbars_Dock_Area_Left.Name = "_FilesEditor_Toolbars_Dock_Area_Left";
			this._FilesEditor_Toolbars_Dock_Area_Left.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_FilesEditor_Toolbars_Dock_Area_Left.RightToLeft")));
			this._FilesEditor_Toolbars_Dock_Area_Left.Size = ((System.Drawing.Size)(resources.GetObject("_FilesEditor_Toolbars_Dock_Area_Left.Size")));
			this._FilesEditor_Toolbars_Dock_Area_Left.Text = resources.GetString("_FilesEditor_Toolbars_Dock_Area_Left.Text");
			this._FilesEditor_Toolbars_Dock_Area_Left.ToolbarsManager = this.mToolbarsManager;
			this._FilesEditor_Toolbars_Dock_Area_Left.Visible = ((bool)(resources.GetObject("_FilesEditor_Toolbars_Dock_Area_Left.Visible")));
			// 
			// _FilesEditor_Toolbars_Dock_Area_Right
			// 
			this._FilesEditor_Toolbars_Dock_Area_Right.AccessibleDescription = resources.GetString("_FilesEditor_Toolbars_Dock_Area_Right.AccessibleDescription");
			this._FilesEditor_Toolbars_Dock_Area_Right.AccessibleName = resources.GetString("_FilesEditor_Toolbars_Dock_Area_Right.AccessibleName");
			this._FilesEditor_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._FilesEditor_Toolbars_Dock_Area_Right.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_FilesEditor_Toolbars_Dock_Area_Right.Anchor")));
			this._FilesEditor_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
			this._FilesEditor_Toolbars_Dock_Area_Right.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_FilesEditor_Toolbars_Dock_Area_Right.BackgroundImage")));
			this._FilesEditor_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
			this._FilesEditor_Toolbars_Dock_Area_Right.Enabled = ((bool)(resources.GetObject("_FilesEditor_Toolbars_Dock_Area_Right.Enabled")));
			this._FilesEditor_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
			this._FilesEditor_Toolbars_Dock_Area_Right.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_FilesEditor_Toolbars_Dock_Area_Right.ImeMode")));
			this._FilesEditor_Toolbars_Dock_Area_Right.Location = ((System.Drawing.Point)(resources.GetObject("_FilesEditor_Toolbars_Dock_Area_Right.Location")));
			this._FilesEditor_Toolbars_Dock_Area_Right.Name = "_FilesEditor_Toolbars_Dock_Area_Right";
			this._FilesEditor_Toolbars_Dock_Area_Right.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_FilesEditor_Toolbars_Dock_Area_Right.RightToLeft")));
			this._FilesEditor_Toolbars_Dock_Area_Right.Size = ((System.Drawing.Size)(resources.GetObject("_FilesEditor_Toolbars_Dock_Area_Right.Size")));
			this._FilesEditor_Toolbars_Dock_Area_Right.Text = resources.GetString("_FilesEditor_Toolbars_Dock_Area_Right.Text");
			this._FilesEditor_Toolbars_Dock_Area_Right.ToolbarsManager = this.mToolbarsManager;
			this._FilesEditor_Toolbars_Dock_Area_Right.Visible = ((bool)(resources.GetObject("_FilesEditor_Toolbars_Dock_Area_Right.Visible")));
			// 
			// _FilesEditor_Toolbars_Dock_Area_Top
			// 
			this._FilesEditor_Toolbars_Dock_Area_Top.AccessibleDescription = resources.GetString("_FilesEditor_Toolbars_Dock_Area_Top.AccessibleDescription");
			this._FilesEditor_Toolbars_Dock_Area_Top.AccessibleName = resources.GetString("_FilesEditor_Toolbars_Dock_Area_Top.AccessibleName");
			this._FilesEditor_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._FilesEditor_Toolbars_Dock_Area_Top.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_FilesEditor_Toolbars_Dock_Area_Top.Anchor")));
			this._FilesEditor_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
			this._FilesEditor_Toolbars_Dock_Area_Top.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_FilesEditor_Toolbars_Dock_Area_Top.BackgroundImage")));
			this._FilesEditor_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
			this._FilesEditor_Toolbars_Dock_Area_Top.Enabled = ((bool)(resources.GetObject("_FilesEditor_Toolbars_Dock_Area_Top.Enabled")));
			this._FilesEditor_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
			this._FilesEditor_Toolbars_Dock_Area_Top.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_FilesEditor_Toolbars_Dock_Area_Top.ImeMode")));
			this._FilesEditor_Toolbars_Dock_Area_Top.Location = ((System.Drawing.Point)(resources.GetObject("_FilesEditor_Toolbars_Dock_Area_Top.Location")));
			this._FilesEditor_Toolbars_Dock_Area_Top.Name = "_FilesEditor_Toolbars_Dock_Area_Top";
			this._FilesEditor_Toolbars_Dock_Area_Top.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_FilesEditor_Toolbars_Dock_Area_Top.RightToLeft")));
			this._FilesEditor_Toolbars_Dock_Area_Top.Size = ((System.Drawing.Size)(resources.GetObject("_FilesEditor_Toolbars_Dock_Area_Top.Size")));
			this._FilesEditor_Toolbars_Dock_Area_Top.Text = resources.GetString("_FilesEditor_Toolbars_Dock_Area_Top.Text");
			this._FilesEditor_Toolbars_Dock_Area_Top.ToolbarsManager = this.mToolbarsManager;
			this._FilesEditor_Toolbars_Dock_Area_Top.Visible = ((bool)(resources.GetObject("_FilesEditor_Toolbars_Dock_Area_Top.Visible")));
			// 
			// _FilesEditor_Toolbars_Dock_Area_Bottom
			// 
			this._FilesEditor_Toolbars_Dock_Area_Bottom.AccessibleDescription = resources.GetString("_FilesEditor_Toolbars_Dock_Area_Bottom.AccessibleDescription");
			this._FilesEditor_Toolbars_Dock_Area_Bottom.AccessibleName = resources.GetString("_FilesEditor_Toolbars_Dock_Area_Bottom.AccessibleName");
			this._FilesEditor_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._FilesEditor_Toolbars_Dock_Area_Bottom.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_FilesEditor_Toolbars_Dock_Area_Bottom.Anchor")));
			this._FilesEditor_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
			this._FilesEditor_Toolbars_Dock_Area_Bottom.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_FilesEditor_Toolbars_Dock_Area_Bottom.BackgroundImage")));
			this._FilesEditor_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
			this._FilesEditor_Toolbars_Dock_Area_Bottom.Enabled = ((bool)(resources.GetObject("_FilesEditor_Toolbars_Dock_Area_Bottom.Enabled")));
			this._FilesEditor_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
			this._FilesEditor_Toolbars_Dock_Area_Bottom.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_FilesEditor_Toolbars_Dock_Area_Bottom.ImeMode")));
			this._FilesEditor_Toolbars_Dock_Area_Bottom.Location = ((System.Drawing.Point)(resources.GetObject("_FilesEditor_Toolbars_Dock_Area_Bottom.Location")));
			this._FilesEditor_Toolbars_Dock_Area_Bottom.Name = "_FilesEditor_Toolbars_Dock_Area_Bottom";
			this._FilesEditor_Toolbars_Dock_Area_Bottom.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_FilesEditor_Toolbars_Dock_Area_Bottom.RightToLeft")));
			this._FilesEditor_Toolbars_Dock_Area_Bottom.Size = ((System.Drawing.Size)(resources.GetObject("_FilesEditor_Toolbars_Dock_Area_Bottom.Size")));
			this._FilesEditor_Toolbars_Dock_Area_Bottom.Text = resources.GetString("_FilesEditor_Toolbars_Dock_Area_Bottom.Text");
			this._FilesEditor_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.mToolbarsManager;
			this._FilesEditor_Toolbars_Dock_Area_Bottom.Visible = ((bool)(resources.GetObject("_FilesEditor_Toolbars_Dock_Area_Bottom.Visible")));
			// 
			// FilesEditor
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Controls.Add(this.FilesEditor_Fill_Panel);
			this.Controls.Add(this._FilesEditor_Toolbars_Dock_Area_Left);
			this.Controls.Add(this._FilesEditor_Toolbars_Dock_Area_Right);
			this.Controls.Add(this._FilesEditor_Toolbars_Dock_Area_Top);
			this.Controls.Add(this._FilesEditor_Toolbars_Dock_Area_Bottom);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "FilesEditor";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
			((System.ComponentModel.ISupportInitialize)(this.mToolbarsManager)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.mFileTree)).EndInit();
			this.FilesEditor_Fill_Panel.ResumeLayout(false);
			this.ResumeLayout(false);

		}


        void Initialize(Job job) {
            // This is a reference comparison, so reassigning the same job skips reloading and
            // re-expanding the tree.
            if (job == mJob)
                return;
            
            mJob = job;

            // On null only mJob is cleared; the tree itself is not updated.
            if (mJob != null) {
                mFileTree.Job = mJob;
                mFileTree.ExpandAll();                
            }
        }

        public SyveTia.Automap.Core.Collections.NodeCollection GetCurrentSelection() {
            return mFileTree.GetCurrentSelection();
        }

        public bool IsGroupNode(UltraTreeNode node) {
            return mFileTree.IsGroupNode(node);
        }

        public bool IsDocumentNode(UltraTreeNode node) {
            return mFileTree.IsDocumentNode(node);
        }

        public bool IsSubDocumentNode(UltraTreeNode node) {
            return mFileTree.IsSubDocumentNode(node);
        }

        #region Event Hookups -----------------------------------------------------------------------------
        /// <summary>
        /// Toolbar buttons and popup-menu items share these keys, so both kinds of click arrive
        /// here. Keys not listed are ignored.
        /// </summary>
        void Tool_Click(object sender, ToolClickEventArgs e) {
            string key = e.Tool.Key;
            switch (key) {
                case "New Group":
                    mFileTree.CreateNewGroup();
                    break;
                case "Add Document":
                    mFileTree.BrowseForFile();
                    break;
                case "Remove":
                    mFileTree.RemoveSelected();
                    break;
            }
        }
        #endregion

        #region FileTree Callbacks ------------------------------------------------------------------------
        /// <summary>
        /// Both tools start disabled in InitializeComponent. For example, selecting two nodes gives
        /// a count of 2 and enables both tools, while clearing the selection gives 0 and disables
        /// them again. New Group is never changed here.
        /// </summary>
        private void FileTree_AfterSelect(object sender, SelectEventArgs e) {
            int count = mFileTree.SelectionCount;
            bool canEditFiles = (count > 0);

            // SharedProps apply to every instance of the tool, so the toolbar button and its menu
            // item change together.
            this.mToolbarsManager.Tools["Remove"].SharedProps.Enabled = canEditFiles;
            this.mToolbarsManager.Tools["Add Document"].SharedProps.Enabled = canEditFiles;
        }
        #endregion

    }


}
