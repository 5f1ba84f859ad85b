/*
 * A user control that pairs a multiline script text box with a grid of script variables.
 * Double-clicking a variable row, or pressing the insert button while exactly one row is selected,
 * writes a ${Name} placeholder into the text at the caret. Callers bind the rows through
 * VariableList and read or replace the script through ScriptText.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using SyveTia.Common;
using SyveTia.Common.InfragisticsNA.UltraWinGrid;
using SyveTia.Automap.Core;
using Infragistics.Win.UltraWinGrid;

namespace AutomapAdmin.UI.Controls
{
	public class ScriptEditor : System.Windows.Forms.UserControl
	{
		private Infragistics.Win.UltraWinEditors.UltraTextEditor mTextEdit;
		private Infragistics.Win.UltraWinGrid.UltraGrid mGrid;
		private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox1;
		private Infragistics.Win.Misc.UltraButton mInsertButton;
		private Infragistics.Win.Misc.UltraLabel ultraLabel1;
    private System.Windows.Forms.Splitter splitter1;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

    public string ScriptText
    {
      get
      {
        return mTextEdit.Text;
      }
      set
      {
        mTextEdit.Text = value;
      }
    }

    public ScriptVariableList VariableList
    {
      set
      {
        // Passing null throws, because ScriptVariableCollection is read from value before anything
        // is bound.
        mGrid.SetDataBinding(value.ScriptVariableCollection, string.Empty);

        // The ascending sort arrow is set only when the bound data has a Name column.
        if (mGrid.DisplayLayout.Bands[0].Columns.IndexOf("Name") >= 0)
        {
          mGrid.DisplayLayout.Bands[0].Columns["Name"].SortIndicator = Infragistics.Win.UltraWinGrid.SortIndicator.Ascending;
        }
      }
    }

		public ScriptEditor()
		{
			// This call is required by the Windows.Forms Designer.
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
      System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ScriptEditor));
      Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
      Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
      this.mTextEdit = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
      this.mGrid = new Infragistics.Win.UltraWinGrid.UltraGrid();
      this.ultraGroupBox1 = new Infragistics.Win.Misc.UltraGroupBox();
      this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
      this.mInsertButton = new Infragistics.Win.Misc.UltraButton();
      this.splitter1 = new System.Windows.Forms.Splitter();
      ((System.ComponentModel.ISupportInitialize)(this.mTextEdit)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.mGrid)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).BeginInit();
      this.ultraGroupBox1.SuspendLayout();
      this.SuspendLayout();
      // 
      // mTextEdit
      // 
      this.mTextEdit.AcceptsReturn = true;
      this.mTextEdit.AcceptsTab = true;
      this.mTextEdit.AccessibleDescription = resources.GetString("mTextEdit.AccessibleDescription");
      this.mTextEdit.AccessibleName = resources.GetString("mTextEdit.AccessibleName");
      this.mTextEdit.AlwaysInEditMode = true;
      this.mTextEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("mTextEdit.Anchor")));
      this.mTextEdit.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("mTextEdit.BackgroundImage")));
      this.mTextEdit.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("mTextEdit.Dock")));
      this.mTextEdit.Enabled = ((bool)(resources.GetObject("mTextEdit.Enabled")));
      this.mTextEdit.Font = ((System.Drawing.Font)(resources.GetObject("mTextEdit.Font")));
      this.mTextEdit.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("mTextEdit.ImeMode")));
      this.mTextEdit.Location = ((System.Drawing.Point)(resources.GetObject("mTextEdit.Location")));
      this.mTextEdit.Multiline = true;
      this.mTextEdit.Name = "mTextEdit";
      this.mTextEdit.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("mTextEdit.RightToLeft")));
      this.mTextEdit.Scrollbars = System.Windows.Forms.ScrollBars.Both;
      this.mTextEdit.Size = ((System.Drawing.Size)(resources.GetObject("mTextEdit.Size")));
      this.mTextEdit.TabIndex = ((int)(resources.GetObject("mTextEdit.TabIndex")));
      this.mTextEdit.Text = resources.GetString("mTextEdit.Text");
      this.mTextEdit.Visible = ((bool)(resources.GetObject("mTextEdit.Visible")));
      this.mTextEdit.WordWrap = false;
      this.mTextEdit.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TextEdit_KeyDown);
      this.mTextEdit.KeyUp += new System.Windows.Forms.KeyEventHandler(this.TextEdit_KeyUp);
      // 
      // mGrid
      // 
      this.mGrid.AccessibleDescription = resources.GetString("mGrid.AccessibleDescription");
      this.mGrid.AccessibleName = resources.GetString("mGrid.AccessibleName");
      this.mGrid.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("mGrid.Anchor")));
      this.mGrid.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("mGrid.BackgroundImage")));
      appearance1.BackColor = System.Drawing.Color.White;
      appearance1.TextVAlign = Infragistics.Win.VAlign.Middle;
      this.mGrid.DisplayLayout.Appearance = appearance1;
      this.mGrid.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
      this.mGrid.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
      this.mGrid.DisplayLayout.MaxRowScrollRegions = 1;
      this.mGrid.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
      this.mGrid.DisplayLayout.Override.AllowColMoving = Infragistics.Win.UltraWinGrid.AllowColMoving.NotAllowed;
      this.mGrid.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
      this.mGrid.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
      this.mGrid.DisplayLayout.Override.AllowGroupBy = Infragistics.Win.DefaultableBoolean.False;
      this.mGrid.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
      this.mGrid.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
      this.mGrid.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
      this.mGrid.DisplayLayout.Override.GroupByRowDescriptionMask = resources.GetString("resource.GroupByRowDescriptionMask");
      this.mGrid.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
      this.mGrid.DisplayLayout.Override.NullText = resources.GetString("resource.NullText");
      this.mGrid.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
      this.mGrid.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.Single;
      this.mGrid.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Single;
      this.mGrid.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
      this.mGrid.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
      this.mGrid.DisplayLayout.TabNavigation = Infragistics.Win.UltraWinGrid.TabNavigation.NextControl;
      this.mGrid.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
      this.mGrid.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("mGrid.Dock")));
      this.mGrid.Enabled = ((bool)(resources.GetObject("mGrid.Enabled")));
      this.mGrid.Font = ((System.Drawing.Font)(resources.GetObject("mGrid.Font")));
      this.mGrid.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("mGrid.ImeMode")));
      this.mGrid.Location = ((System.Drawing.Point)(resources.GetObject("mGrid.Location")));
      this.mGrid.Name = "mGrid";
      this.mGrid.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("mGrid.RightToLeft")));
      this.mGrid.Size = ((System.Drawing.Size)(resources.GetObject("mGrid.Size")));
      this.mGrid.SyncWithCurrencyManager = false;
      this.mGrid.TabIndex = ((int)(resources.GetObject("mGrid.TabIndex")));
      this.mGrid.Text = resources.GetString("mGrid.Text");
      this.mGrid.Visible = ((bool)(resources.GetObject("mGrid.Visible")));
      this.mGrid.DoubleClick += new System.EventHandler(this.Grid_DoubleClick);
      this.mGrid.AfterSelectChange += new Infragistics.Win.UltraWinGrid.AfterSelectChangeEventHandler(this.Grid_AfterSelectChange);
      // 
      // ultraGroupBox1
      // 
      this.ultraGroupBox1.AccessibleDescription = resources.GetString("ultraGroupBox1.AccessibleDescription");
      this.ultraGroupBox1.AccessibleName = resources.GetString("ultraGroupBox1.AccessibleName");
      this.ultraGroupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("ultraGroupBox1.Anchor")));
      this.ultraGroupBox1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("ultraGroupBox1.BackgroundImage")));
      this.ultraGroupBox1.BorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.Rounded4;
      this.ultraGroupBox1.CaptionAlignment = Infragistics.Win.Misc.GroupBoxCaptionAlignment.Near;
      this.ultraGroupBox1.Controls.Add(this.ultraLabel1);
      this.ultraGroupBox1.Controls.Add(this.mInsertButton);
      this.ultraGroupBox1.Controls.Add(this.mGrid);
      this.ultraGroupBox1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("ultraGroupBox1.Dock")));
      this.ultraGroupBox1.Enabled = ((bool)(resources.GetObject("ultraGroupBox1.Enabled")));
      this.ultraGroupBox1.Font = ((System.Drawing.Font)(resources.GetObject("ultraGroupBox1.Font")));
      this.ultraGroupBox1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("ultraGroupBox1.ImeMode")));
      this.ultraGroupBox1.Location = ((System.Drawing.Point)(resources.GetObject("ultraGroupBox1.Location")));
      this.ultraGroupBox1.Name = "ultraGroupBox1";
      this.ultraGroupBox1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("ultraGroupBox1.RightToLeft")));
      this.ultraGroupBox1.Size = ((System.Drawing.Size)(resources.GetObject("ultraGroupBox1.Size")));
      this.ultraGroupBox1.SupportThemes = false;
      this.ultraGroupBox1.TabIndex = ((int)(resources.GetObject("ultraGroupBox1.TabIndex")));
      this.ultraGroupBox1.Text = resources.GetString("ultraGroupBox1.Text");
      this.ultraGroupBox1.Visible = ((bool)(resources.GetObject("ultraGroupBox1.Visible")));
      // 
      // ultraLabel1
      // 
      this.ultraLabel1.AccessibleDescription = resources.GetString("ultraLabel1.AccessibleDescription");
      this.ultraLabel1.AccessibleName = resources.GetString("ultraLabel1.AccessibleName");
      this.ultraLabel1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("ultraLabel1.Anchor")));
      appearance2.TextVAlign = Infragistics.Win.VAlign.Middle;
      this.ultraLabel1.Appearance = appearance2;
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
      this.ultraLabel1.Visible = ((bool)(resources.GetObject("ultraLabel1.Visible")));
      // 
      // mInsertButton
      // 
      this.mInsertButton.AccessibleDescription = resources.GetString("mInsertButton.AccessibleDescription");
      this.mInsertButton.AccessibleName = resources.GetString("mInsertButton.AccessibleName");
      this.mInsertButton.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("mInsertButton.Anchor")));
      this.mInsertButton.AutoSize = ((bool)(resources.GetObject("mInsertButton.AutoSize")));
      this.mInsertButton.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("mInsertButton.BackgroundImage")));
      this.mInsertButton.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("mInsertButton.Dock")));
      this.mInsertButton.Enabled = ((bool)(resources.GetObject("mInsertButton.Enabled")));
      this.mInsertButton.Font = ((System.Drawing.Font)(resources.GetObject("mInsertButton.Font")));
      this.mInsertButton.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("mInsertButton.ImeMode")));
      this.mInsertButton.Location = ((System.Drawing.Point)(resources.GetObject("mInsertButton.Location")));
      this.mInsertButton.Name = "mInsertButton";
      this.mInsertButton.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("mInsertButton.RightToLeft")));
      this.mInsertButton.Size = ((System.Drawing.Size)(resources.GetObject("mInsertButton.Size")));
      this.mInsertButton.TabIndex = ((int)(resources.GetObject("mInsertButton.TabIndex")));
      this.mInsertButton.Text = resources.GetString("mInsertButton.Text");
      this.mInsertButton.Visible = ((bool)(resources.GetObject("mInsertButton.Visible")));
      this.mInsertButton.Click += new System.EventHandler(this.Insert_Clicked);
      // 
      // splitter1
      // 
      this.splitter1.AccessibleDescription = resources.GetString("splitter1.AccessibleDescription");
      this.splitter1.AccessibleName = resources.GetString("splitter1.AccessibleName");
      this.splitter1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("splitter1.Anchor")));
      this.splitter1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("splitter1.BackgroundImage")));
      this.splitter1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("splitter1.Dock")));
      this.splitter1.Enabled = ((bool)(resources.GetObject("splitter1.Enabled")));
      this.splitter1.Font = ((System.Drawing.Font)(resources.GetObject("splitter1.Font")));
      this.splitter1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("splitter1.ImeMode")));
      this.splitter1.Location = ((System.Drawing.Point)(resources.GetObject("splitter1.Location")));
      this.splitter1.MinExtra = ((int)(resources.GetObject("splitter1.MinExtra")));
      this.splitter1.MinSize = ((int)(resources.GetObject("splitter1.MinSize")));
      this.splitter1.Name = "splitter1";
      this.splitter1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("splitter1.RightToLeft")));
      this.splitter1.Size = ((System.Drawing.Size)(resources.GetObject("splitter1.Size")));
      this.splitter1.TabIndex = ((int)(resources.GetObject("splitter1.TabIndex")));
      this.splitter1.TabStop = false;
      this.splitter1.Visible = ((bool)(resources.GetObject("splitter1.Visible")));
      // 
      // ScriptEditor
      // 
      this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
      this.AccessibleName = resources.GetString("$this.AccessibleName");
      this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
      this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
      this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
      this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
      this.Controls.Add(this.mTextEdit);
      this.Controls.Add(this.splitter1);
      this.Controls.Add(this.ultraGroupBox1);
      this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
      this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
      this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
      this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
      this.Name = "ScriptEditor";
      this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
      this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
      ((System.ComponentModel.ISupportInitialize)(this.mTextEdit)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.mGrid)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).EndInit();
      this.ultraGroupBox1.ResumeLayout(false);
      this.ResumeLayout(false);

		}
		#endregion

    private void Grid_DoubleClick(object sender, EventArgs e)
    {
      // MousePosition is in screen coordinates, so it is converted to grid client coordinates
      // first; the row is null when no row lies under the pointer.
      UltraGridRow row = UltraGridUtil.GetRowFromPoint(mGrid, mGrid.PointToClient(Control.MousePosition));

      InsertVariable(row);

    }
    
    private void InsertVariable(UltraGridRow row)
    {
      // A null row means the double-click missed every row, so nothing is inserted.
      if (row != null)
      {
        ScriptVariable variable = row.ListObject as ScriptVariable;

        // Each assignment replaces the current selection, so the first piece also overwrites any
        // selected text; a variable named Host yields ${Host}.
        mTextEdit.SelectedText = "${";
        mTextEdit.SelectedText = variable.Name;
        mTextEdit.SelectedText = "}";
      }
    }

    private void Grid_AfterSelectChange(object sender, Infragistics.Win.UltraWinGrid.AfterSelectChangeEventArgs e)
    {
      // The button is enabled only while exactly one row is selected, matching the check in
      // Insert_Clicked.
      mInsertButton.Enabled = mGrid.Selected.Rows.Count == 1;
    }

    private void Insert_Clicked(object sender, System.EventArgs e)
    {
      if (mGrid.Selected.Rows.Count == 1)
      {
        InsertVariable(mGrid.Selected.Rows[0]);
      }
    }

    private void TextEdit_KeyDown(object sender, KeyEventArgs e)
    {
      // Ctrl+A selects all and Ctrl+Z undoes; setting Handled keeps the keystroke from further
      // processing.
      if (e.Control)
      {
        if (e.KeyCode == Keys.A)
        {
          mTextEdit.SelectAll();
          e.Handled = true;
        }
        else if (e.KeyCode == Keys.Z)
        {
          mTextEdit.Undo();
          e.Handled = true;
        }
      }
    }

    private void TextEdit_KeyUp(object sender, KeyEventArgs e)
    {
      // Ctrl+A is also marked handled on key release, matching the KeyDown handler.
      if (e.Control && e.KeyCode == Keys.A)
      {
        e.Handled = true;
      }
    }
	}
}
