/*
 * A user control that edits merge settings for a format target. Initialize reads the target
 * format's capabilities into three flags, binds the overall title editor to the settings, and
 * hands the settings to the merge tree. Each selection change in the tree then binds the group
 * title and context editors to a single selected group node, as far as those flags allow. The two
 * buttons add or delete TOC nodes through the tree, and the context editor filters keystrokes.
 * Dispose calls Initialize with nulls to drop bindings and detach the settings.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.Misc;
using SyveTia.Publish.Core.Format;
using SyveTia.Publish.Core.Project;
using SyveTia.Automap.Core;
using MergeSettings = SyveTia.Automap.Core.MergeSettings;
using GroupMergeNode = SyveTia.Automap.Core.GroupMergeNode;
using Infragistics.Win.UltraWinTree;
using System.Drawing;
using System.Windows.Forms.Design;
using SyveTia.Common.Windows;

namespace AutomapAdmin.UI.Controls
{
    public class MergeEditor : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Capability flags are set from the format in Initialize and read on each tree selection
        /// change; all start false.
        /// </summary>
        private bool mSupportsTocEntries = false;
        private bool mSupportsContext = false;
        private bool mSupportsMergeTitle = false;
        private UltraLabel ultraLabel1;
        private UltraTextEditor mTitleTextEdit;
        private UltraGroupBox ultraGroupBox2;
        private UltraTextEditor mContextEdit;
        private UltraButton mAddTOCButton;
        private UltraButton mDeleteTOCButton;
        private UltraLabel ultraLabel3;
        private UltraTextEditor mGroupTitleTextEdit;
        private UltraLabel ultraLabel2;
        private MergeTree mMergeTree;
        private ToolTip mToolTip;
        private System.ComponentModel.IContainer components;

        public MergeEditor()
        {
            // AllPaintingInWmPaint together with DoubleBuffer paints through an off-screen buffer,
            // so redraws on resize don't flicker.
            this.SetStyle( ControlStyles.UserPaint |
                ControlStyles.ResizeRedraw |
                ControlStyles.SupportsTransparentBackColor | 
                ControlStyles.AllPaintingInWmPaint |
                ControlStyles.DoubleBuffer, true );
            InitializeComponent();
        }

        protected override void Dispose( bool disposing )
        {
            if ( disposing )
            {
                // With a null target, Initialize clears the title binding, disables the control
                // and sets the tree's settings to null, so no editor keeps a reference to the
                // settings object.
                Initialize( null, null );

                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MergeEditor));
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTree.Override _override1 = new Infragistics.Win.UltraWinTree.Override();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            this.mTitleTextEdit = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraGroupBox2 = new Infragistics.Win.Misc.UltraGroupBox();
            this.mMergeTree = new MergeTree();
            this.mContextEdit = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.mAddTOCButton = new Infragistics.Win.Misc.UltraButton();
            this.mDeleteTOCButton = new Infragistics.Win.Misc.UltraButton();
            this.ultraLabel3 = new Infragistics.Win.Misc.UltraLabel();
            this.mGroupTitleTextEdit = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.ultraLabel2 = new Infragistics.Win.Misc.UltraLabel();
            this.mToolTip = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.mTitleTextEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox2)).BeginInit();
            this.ultraGroupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mMergeTree)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mContextEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mGroupTitleTextEdit)).BeginInit();
            this.SuspendLayout();
            // 
            // mTitleTextEdit
            // 
            this.mTitleTextEdit.AccessibleDescription = resources.GetString("mTitleTextEdit.AccessibleDescription");
            this.mTitleTextEdit.AccessibleName = resources.GetString("mTitleTextEdit.AccessibleName");
            this.mTitleTextEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("mTitleTextEdit.Anchor")));
            this.mTitleTextEdit.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("mTitleTextEdit.BackgroundImage")));
            this.mTitleTextEdit.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("mTitleTextEdit.Dock")));
            this.mTitleTextEdit.Enabled = ((bool)(resources.GetObject("mTitleTextEdit.Enabled")));
            this.mTitleTextEdit.Font = ((System.Drawing.Font)(resources.GetObject("mTitleTextEdit.Font")));
            this.mTitleTextEdit.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("mTitleTextEdit.ImeMode")));
            this.mTitleTextEdit.Location = ((System.Drawing.Point)(resources.GetObject("mTitleTextEdit.Location")));
            this.mTitleTextEdit.Name = "mTitleTextEdit";
            this.mTitleTextEdit.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("mTitleTextEdit.RightToLeft")));
            this.mTitleTextEdit.Size = ((System.Drawing.Size)(resources.GetObject("mTitleTextEdit.Size")));
            this.mTitleTextEdit.TabIndex = ((int)(resources.GetObject("mTitleTextEdit.TabIndex")));
            this.mTitleTextEdit.Text = resources.GetString("mTitleTextEdit.Text");
            this.mToolTip.SetToolTip(this.mTitleTextEdit, resources.GetString("mTitleTextEdit.ToolTip"));
            this.mTitleTextEdit.Visible = ((bool)(resources.GetObject("mTitleTextEdit.Visible")));
            // 
            // ultraLabel1
            // 
            this.ultraLabel1.AccessibleDescription = resources.GetString("ultraLabel1.AccessibleDescription");
            this.ultraLabel1.AccessibleName = resources.GetString("ultraLabel1.AccessibleName");
            this.ultraLabel1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("ultraLabel1.Anchor")));
            appearance1.TextHAlign = Infragistics.Win.HAlign.Left;
            appearance1.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.ultraLabel1.Appearance = appearance1;
            this.ultraLabel1.AutoSize = ((bool)(resources.GetObject("ultraLabel1.AutoSize")));
            this.ultraLabel1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("ultraLabel1.BackgroundImage")));
            this.ultraLabel1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("ultraLabel1.Dock")));
            this.ultraLabel1.Enabled = ((bool)(resources.GetObject("ultraLabel1.Enabled")));
            this.ultraLabel1.Font = ((System.Drawing.Font)(resources.GetObject("ultraLabel1.Font")));
            this.ultraLabel1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("ultraLabel1.ImeMode")));
            this.ultraLabel1.Location = ((System.Drawing.Point)(resources.GetObject("ultraLabel1.Location")));
            this.ultraLabel1.Name = "ultraLabel1";
            this.ultraLabel1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("ultraLabel1.RightToLeft")));
            this.ultraLabel1.Size = ((System.Drawing.Size)(resources.GetObject("ultraLabel1.Size")));
            this.ultraLabel1.TabIndex = ((int)(resources.GetObject("ultraLabel1.TabIndex")));
            this.ultraLabel1.Text = resources.GetString("ultraLabel1.Text");
            this.mToolTip.SetToolTip(this.ultraLabel1, resources.GetString("ultraLabel1.ToolTip"));
            this.ultraLabel1.Visible = ((bool)(resources.GetObject("ultraLabel1.Visible")));
            // 
            // ultraGroupBox2
            // 
            this.ultraGroupBox2.AccessibleDescription = resources.GetString("ultraGroupBox2.AccessibleDescription");
            this.ultraGroupBox2.AccessibleName = resources.GetString("ultraGroupBox2.AccessibleName");
            this.ultraGroupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("ultraGroupBox2.Anchor")));
            this.ultraGroupBox2.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("ultraGroupBox2.BackgroundImage")));
            this.ultraGroupBox2.Controls.Add(this.mMergeTree);
            this.ultraGroupBox2.Controls.Add(this.mContextEdit);
            this.ultraGroupBox2.Controls.Add(this.mAddTOCButton);
            this.ultraGroupBox2.Controls.Add(this.mDeleteTOCButton);
            this.ultraGroupBox2.Controls.Add(this.ultraLabel3);
            this.ultraGroupBox2.Controls.Add(this.mGroupTitleTextEdit);
            this.ultraGroupBox2.Controls.Add(this.ultraLabel2);
            this.ultraGroupBox2.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("ultraGroupBox2.Dock")));
            this.ultraGroupBox2.Enabled = ((bool)(resources.GetObject("ultraGroupBox2.Enabled")));
            this.ultraGroupBox2.Font = ((System.Drawing.Font)(resources.GetObject("ultraGroupBox2.Font")));
            this.ultraGroupBox2.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("ultraGroupBox2.ImeMode")));
            this.ultraGroupBox2.Location = ((System.Drawing.Point)(resources.GetObject("ultraGroupBox2.Location")));
            this.ultraGroupBox2.Name = "ultraGroupBox2";
            this.ultraGroupBox2.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("ultraGroupBox2.RightToLeft")));
            this.ultraGroupBox2.Size = ((System.Drawing.Size)(resources.GetObject("ultraGroupBox2.Size")));
            this.ultraGroupBox2.SupportThemes = false;
            this.ultraGroupBox2.TabIndex = ((int)(resources.GetObject("ultraGroupBox2.TabIndex")));
            this.ultraGroupBox2.Text = resources.GetString("ultraGroupBox2.Text");
            this.mToolTip.SetToolTip(this.ultraGroupBox2, resources.GetString("ultraGroupBox2.ToolTip"));
            this.ultraGroupBox2.Visible = ((bool)(resources.GetObject("ultraGroupBox2.Visible")));
            // 
            // mMergeTree
            // 
            this.mMergeTree.AccessibleDescription = resources.GetString("mMergeTree.AccessibleDescription");
            this.mMergeTree.AccessibleName = resources.GetString("mMergeTree.AccessibleName");
            this.mMergeTree.AllowDrop = true;
            this.mMergeTree.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("mMergeTree.Anchor")));
            this.mMergeTree.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("mMergeTree.Dock")));
            this.mMergeTree.Enabled = ((bool)(resources.GetObject("mMergeTree.Enabled")));
            this.mMergeTree.Font = ((System.Drawing.Font)(resources.GetObject("mMergeTree.Font")));
            this.mMergeTree.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("mMergeTree.ImeMode")));
            this.mMergeTree.Location = ((System.Drawing.Point)(resources.GetObject("mMergeTree.Location")));
            this.mMergeTree.Name = "mMergeTree";
            _override1.SelectionType = Infragistics.Win.UltraWinTree.SelectType.Extended;
            this.mMergeTree.Override = _override1;
            this.mMergeTree.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("mMergeTree.RightToLeft")));
            this.mMergeTree.Size = ((System.Drawing.Size)(resources.GetObject("mMergeTree.Size")));
            this.mMergeTree.TabIndex = ((int)(resources.GetObject("mMergeTree.TabIndex")));
            this.mToolTip.SetToolTip(this.mMergeTree, resources.GetString("mMergeTree.ToolTip"));
            this.mMergeTree.Visible = ((bool)(resources.GetObject("mMergeTree.Visible")));
            this.mMergeTree.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.MergeTree_AfterSelect);
            // 
            // mContextEdit
            // 
            this.mContextEdit.AccessibleDescription = resources.GetString("mContextEdit.AccessibleDescription");
            this.mContextEdit.AccessibleName = resources.GetString("mContextEdit.AccessibleName");
            this.mContextEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("mContextEdit.Anchor")));
            this.mContextEdit.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("mContextEdit.BackgroundImage")));
            this.mContextEdit.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("mContextEdit.Dock")));
            this.mContextEdit.Enabled = ((bool)(resources.GetObject("mContextEdit.Enabled")));
            this.mContextEdit.Font = ((System.Drawing.Font)(resources.GetObject("mContextEdit.Font")));
            this.mContextEdit.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("mContextEdit.ImeMode")));
            this.mContextEdit.Location = ((System.Drawing.Point)(resources.GetObject("mContextEdit.Location")));
            this.mContextEdit.Name = "mContextEdit";
            this.mContextEdit.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("mContextEdit.RightToLeft")));
            this.mContextEdit.Size = ((System.Drawing.Size)(resources.GetObject("mContextEdit.Size")));
            this.mContextEdit.TabIndex = ((int)(resources.GetObject("mContextEdit.TabIndex")));
            this.mContextEdit.Text = resources.GetString("mContextEdit.Text");
            this.mToolTip.SetToolTip(this.mContextEdit, resources.GetString("mContextEdit.ToolTip"));
            this.mContextEdit.Visible = ((bool)(resources.GetObject("mContextEdit.Visible")));
            this.mContextEdit.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Context_KeyPress);
            // 
            // mAddTOCButton
            // 
            this.mAddTOCButton.AccessibleDescription = resources.GetString("mAddTOCButton.AccessibleDescription");
            this.mAddTOCButton.AccessibleName = resources.GetString("mAddTOCButton.AccessibleName");
            this.mAddTOCButton.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("mAddTOCButton.Anchor")));
            appearance2.Image = resources.GetObject("appearance2.Image");
            appearance2.ImageHAlign = Infragistics.Win.HAlign.Center;
            appearance2.ImageVAlign = Infragistics.Win.VAlign.Middle;
            this.mAddTOCButton.Appearance = appearance2;
            this.mAddTOCButton.AutoSize = ((bool)(resources.GetObject("mAddTOCButton.AutoSize")));
            this.mAddTOCButton.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("mAddTOCButton.BackgroundImage")));
            this.mAddTOCButton.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Button3D;
            this.mAddTOCButton.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("mAddTOCButton.Dock")));
            this.mAddTOCButton.Enabled = ((bool)(resources.GetObject("mAddTOCButton.Enabled")));
            this.mAddTOCButton.Font = ((System.Drawing.Font)(resources.GetObject("mAddTOCButton.Font")));
            this.mAddTOCButton.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("mAddTOCButton.ImeMode")));
            this.mAddTOCButton.Location = ((System.Drawing.Point)(resources.GetObject("mAddTOCButton.Location")));
            this.mAddTOCButton.Name = "mAddTOCButton";
            this.mAddTOCButton.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("mAddTOCButton.RightToLeft")));
            this.mAddTOCButton.Size = ((System.Drawing.Size)(resources.GetObject("mAddTOCButton.Size")));
            this.mAddTOCButton.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.mAddTOCButton.TabIndex = ((int)(resources.GetObject("mAddTOCButton.TabIndex")));
            this.mAddTOCButton.Text = resources.GetString("mAddTOCButton.Text");
            this.mToolTip.SetToolTip(this.mAddTOCButton, resources.GetString("mAddTOCButton.ToolTip"));
            this.mAddTOCButton.Visible = ((bool)(resources.GetObject("mAddTOCButton.Visible")));
            this.mAddTOCButton.Click += new System.EventHandler(this.Button_Click);
            // 
            // mDeleteTOCButton
            // 
            this.mDeleteTOCButton.AccessibleDescription = resources.GetString("mDeleteTOCButton.AccessibleDescription");
            this.mDeleteTOCButton.AccessibleName = resources.GetString("mDeleteTOCButton.AccessibleName");
            this.mDeleteTOCButton.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("mDeleteTOCButton.Anchor")));
            appearance3.Image = resources.GetObject("appearance3.Image");
            appearance3.ImageHAlign = Infragistics.Win.HAlign.Center;
            appearance3.ImageVAlign = Infragistics.Win.VAlign.Middle;
            this.mDeleteTOCButton.Appearance = appearance3;
            this.mDeleteTOCButton.AutoSize = ((bool)(resources.GetObject("mDeleteTOCButton.AutoSize")));
            this.mDeleteTOCButton.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("mDeleteTOCButton.BackgroundImage")));
            this.mDeleteTOCButton.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Button3D;
            this.mDeleteTOCButton.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("mDeleteTOCButton.Dock")));
            this.mDeleteTOCButton.Enabled = ((bool)(resources.GetObject("mDeleteTOCButton.Enabled")));
            this.mDeleteTOCButton.Font = ((System.Drawing.Font)(resources.GetObject("mDeleteTOCButton.Font")));
            this.mDeleteTOCButton.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("mDeleteTOCButton.ImeMode")));
            this.mDeleteTOCButton.Location = ((System.Drawing.Point)(resources.GetObject("mDeleteTOCButton.Location")));
            this.mDeleteTOCButton.Name = "mDeleteTOCButton";
            this.mDeleteTOCButton.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("mDeleteTOCButton.RightToLeft")));
            this.mDeleteTOCButton.Size = ((System.Drawing.Size)(resources.GetObject("mDeleteTOCButton.Size")));
            this.mDeleteTOCButton.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.mDeleteTOCButton.TabIndex = ((int)(resources.GetObject("mDeleteTOCButton.TabIndex")));
            this.mDeleteTOCButton.Text = resources.GetString("mDeleteTOCButton.Text");
            this.mToolTip.SetToolTip(this.mDeleteTOCButton, resources.GetString("mDeleteTOCButton.ToolTip"));
            this.mDeleteTOCButton.Visible = ((bool)(resources.GetObject("mDeleteTOCButton.Visible")));
            this.mDeleteTOCButton.Click += new System.EventHandler(this.Button_Click);
            // 
            // ultraLabel3
            // 
            this.ultraLabel3.AccessibleDescription = resources.GetString("ultraLabel3.AccessibleDescription");
            this.ultraLabel3.AccessibleName = resources.GetString("ultraLabel3.AccessibleName");
            this.ultraLabel3.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("ultraLabel3.Anchor")));
            appearance4.TextHAlign = Infragistics.Win.HAlign.Left;
            appearance4.TextVAlign = Infragistics.Win.VAlign.Bottom;
            this.ultraLabel3.Appearance = appearance4;
            this.ultraLabel3.AutoSize = ((bool)(resources.GetObject("ultraLabel3.AutoSize")));
            this.ultraLabel3.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("ultraLabel3.BackgroundImage")));
            this.ultraLabel3.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("ultraLabel3.Dock")));
            this.ultraLabel3.Enabled = ((bool)(resources.GetObject("ultraLabel3.Enabled")));
            this.ultraLabel3.Font = ((System.Drawing.Font)(resources.GetObject("ultraLabel3.Font")));
            this.ultraLabel3.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("ultraLabel3.ImeMode")));
            this.ultraLabel3.Location = ((System.Drawing.Point)(resources.GetObject("ultraLabel3.Location")));
            this.ultraLabel3.Name = "ultraLabel3";
            this.ultraLabel3.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("ultraLabel3.RightToLeft")));
            this.ultraLabel3.Size = ((System.Drawing.Size)(resources.GetObject("ultraLabel3.Size")));
            this.ultraLabel3.TabIndex = ((int)(resources.GetObject("ultraLabel3.TabIndex")));
            this.ultraLabel3.Text = resources.GetString("ultraLabel3.Text");
            this.mToolTip.SetToolTip(this.ultraLabel3, resources.GetString("ultraLabel3.ToolTip"));
            this.ultraLabel3.Visible = ((bool)(resources.GetObject("ultraLabel3.Visible")));
            // 
            // mGroupTitleTextEdit
            // 
            this.mGroupTitleTextEdit.AccessibleDescription = resources.GetString("mGroupTitleTextEdit.AccessibleDescription");
            this.mGroupTitleTextEdit.AccessibleName = resources.GetString("mGroupTitleTextEdit.AccessibleName");
            this.mGroupTitleTextEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("mGroupTitleTextEdit.Anchor")));
            this.mGroupTitleTextEdit.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("mGroupTitleTextEdit.BackgroundImage")));
            this.mGroupTitleTextEdit.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("mGroupTitleTextEdit.Dock")));
            this.mGroupTitleTextEdit.Enabled = ((bool)(resources.GetObject("mGroupTitleTextEdit.Enabled")));
            this.mGroupTitleTextEdit.Font = ((System.Drawing.Font)(resources.GetObject("mGroupTitleTextEdit.Font")));
            this.mGroupTitleTextEdit.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("mGroupTitleTextEdit.ImeMode")));
            this.mGroupTitleTextEdit.Location = ((System.Drawing.Point)(resources.GetObject("mGroupTitleTextEdit.Location")));
            this.mGroupTitleTextEdit.Name = "mGroupTitleTextEdit";
            this.mGroupTitleTextEdit.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("mGroupTitleTextEdit.RightToLeft")));
            this.mGroupTitleTextEdit.Size = ((System.Drawing.Size)(resources.GetObject("mGroupTitleTextEdit.Size")));
            this.mGroupTitleTextEdit.TabIndex = ((int)(resources.GetObject("mGroupTitleTextEdit.TabIndex")));
            this.mGroupTitleTextEdit.Text = resources.GetString("mGroupTitleTextEdit.Text");
            this.mToolTip.SetToolTip(this.mGroupTitleTextEdit, resources.GetString("mGroupTitleTextEdit.ToolTip"));
            this.mGroupTitleTextEdit.Visible = ((bool)(resources.GetObject("mGroupTitleTextEdit.Visible")));
            // 
            // ultraLabel2
            // 
            this.ultraLabel2.AccessibleDescription = resources.GetString("ultraLabel2.AccessibleDescription");
            this.ultraLabel2.AccessibleName = resources.GetString("ultraLabel2.AccessibleName");
            this.ultraLabel2.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("ultraLabel2.Anchor")));
            appearance6.TextHAlign = Infragistics.Win.HAlign.Left;
            appearance6.TextVAlign = Infragistics.Win.VAlign.Bottom;
            this.ultraLabel2.Appearance = appearance6;
            this.ultraLabel2.AutoSize = ((bool)(resources.GetObject("ultraLabel2.AutoSize")));
            this.ultraLabel2.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("ultraLabel2.BackgroundImage")));
            this.ultraLabel2.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("ultraLabel2.Dock")));
            this.ultraLabel2.Enabled = ((bool)(resources.GetObject("ultraLabel2.Enabled")));
            this.ultraLabel2.Font = ((System.Drawing.Font)(resources.GetObject("ultraLabel2.Font")));
            this.ultraLabel2.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("ultraLabel2.ImeMode")));
            this.ultraLabel2.Location = ((System.Drawing.Point)(resources.GetObject("ultraLabel2.Location")));
            this.ultraLabel2.Name = "ultraLabel2";
            this.ultraLabel2.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("ultraLabel2.RightToLeft")));
            this.ultraLabel2.Size = ((System.Drawing.Size)(resources.GetObject("ultraLabel2.Size")));
            this.ultraLabel2.TabIndex = ((int)(resources.GetObject("ultraLabel2.TabIndex")));
            this.ultraLabel2.Text = resources.GetString("ultraLabel2.Text");
            this.mToolTip.SetToolTip(this.ultraLabel2, resources.GetString("ultraLabel2.ToolTip"));
            this.ultraLabel2.Visible = ((bool)(resources.GetObject("ultraLabel2.Visible")));
            // 
            // MergeEditor
            // 
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.Controls.Add(this.ultraLabel1);
            this.Controls.Add(this.mTitleTextEdit);
            this.Controls.Add(this.ultraGroupBox2);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.Name = "MergeEditor";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
            this.mToolTip.SetToolTip(this, resources.GetString("$this.ToolTip"));
            ((System.ComponentModel.ISupportInitialize)(this.mTitleTextEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox2)).EndInit();
            this.ultraGroupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.mMergeTree)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mContextEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mGroupTitleTextEdit)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        #region Control Events
        private void Button_Click(object sender, System.EventArgs e)
        {
            // Both buttons share this handler, and the sender picks the action.
            if(sender == mAddTOCButton)
            {
                mMergeTree.AddTOCNode();
            }
            else if(sender == mDeleteTOCButton)
            {
                mMergeTree.DeleteSelected();
            }
        }

        private void MergeTree_AfterSelect(object sender, Infragistics.Win.UltraWinTree.SelectEventArgs e)
        {
            bool groupSelected = mMergeTree.IsGroupSelected();
            // Delete is enabled only when no group is selected, the format supports TOC entries
            // and at least one node is selected.
            mDeleteTOCButton.Enabled = (!groupSelected && mSupportsTocEntries && mMergeTree.SelectedNodes.Count > 0);

            // Bindings are cleared before the text is blanked, so the empty string isn't written
            // back into the previously bound node.
            mContextEdit.DataBindings.Clear();
            mContextEdit.Text = string.Empty;
            mGroupTitleTextEdit.DataBindings.Clear();
            mGroupTitleTextEdit.Text = string.Empty;

            // The editors bind only when exactly one group is selected. With two groups, or any
            // non-group selection, both editors are disabled and left empty.
            if(groupSelected && mMergeTree.SelectedNodes.Count == 1)
            {
                GroupMergeNode node = mMergeTree.GetMergeNode(mMergeTree.SelectedNodes[0]) as GroupMergeNode;

                mGroupTitleTextEdit.Enabled = mSupportsMergeTitle;
                mContextEdit.Enabled = mSupportsContext;

                // The as-cast gives null for a node that isn't a GroupMergeNode. The editors then
                // stay enabled but unbound and blank.
                if(node != null)
                {
                    if(mSupportsMergeTitle)
                    {
                        mGroupTitleTextEdit.DataBindings.Add("Text", node, "Title");
                    }

                    if(mSupportsContext)
                    {
                        mContextEdit.DataBindings.Add("Text", node, "Context");
                    }
                }
            }
            else
            {
                mContextEdit.Enabled = false;
                mGroupTitleTextEdit.Enabled = false;
            }
        }
        #endregion

        public void Initialize(FormatTarget target, MergeSettings mergeSettings)
        {
            mTitleTextEdit.DataBindings.Clear();
            mTitleTextEdit.Text = string.Empty;
            // The tree is detached before the new capabilities are read, so it never pairs old
            // settings with new flags.
            mMergeTree.MergeSettings = null;

            SyveTia.Publish.Core.Format.IFormat format = target == null ? null : target.Format;
            Enabled = format != null;

            if(format != null)
            {
                mSupportsMergeTitle = format.Capabilities.MergeTitle;
                mTitleTextEdit.DataBindings.Add("Text", mergeSettings, "Title");

                mSupportsContext = format.Capabilities.MergeContext;

                mSupportsTocEntries = format.Capabilities.MergeTOCEntries;
                mAddTOCButton.Enabled = mSupportsTocEntries;

                mMergeTree.Enabled = format.Capabilities.Merge;
                mMergeTree.MergeSettings = mergeSettings;
            }
            else
            {
                mMergeTree.MergeSettings = null;
            }
        }

        private void Context_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // Backspace, digits, underscore and the letters a–z in either case are accepted. Any
            // other key is swallowed with an error beep. For example, '-' passes the first test,
            // but ToLower('-') falls below 'a', so it is rejected. 'Q' lowers to 'q', which is in
            // range, so it is kept. Char.IsDigit also accepts non-ASCII Unicode digits.
            if(e.KeyChar != '\b' && !Char.IsDigit(e.KeyChar) && e.KeyChar != '_')
            {
                if((Char.ToLower(e.KeyChar) < 'a' || Char.ToLower(e.KeyChar) > 'z'))
                {
                    e.Handled = true;
                    Sound.MessageBeep(Sound.MessageBeepType.IconError);
                }
            }
        }
    }
}
