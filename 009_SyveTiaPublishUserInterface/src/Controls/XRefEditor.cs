/*
 * A user control for editing a target's cross-reference key/value entries in an Infragistics grid.
 * The constructor builds an XRefsGridController over the grid, and every data change goes through
 * it: add (from a dialog), move, delete, and finally ApplyData when ApplyChanges is called. Grid
 * selection changes decide which toolbar buttons are enabled. The move buttons are shown only for
 * two Word tool names and hidden for all other adapters.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SyveTia.Common.InfragisticsNA.UltraWinGrid;
using SyveTia.Publish.Core;
using SyveTia.Publish.Core.Project;
using SyveTia.Publish.UserInterface.Controllers;
using SyveTia.Publish.UserInterface.Dialogs;
using SyveTia.Publish.UserInterface.Resources;
using SyveTia.Tools;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.Misc;

namespace SyveTia.Publish.UserInterface.Controls
{
    /// <summary>
    /// Editor for the cross-reference entries of a target.
    /// </summary>
    public class XRefEditor : System.Windows.Forms.UserControl
    {
        private Infragistics.Win.Misc.UltraButton mMoveUpButton;
        private Infragistics.Win.Misc.UltraButton mMoveDownButton;
        private Infragistics.Win.Misc.UltraButton mDeleteButton;
        private System.Windows.Forms.Panel mTopPanel;
        private Infragistics.Win.UltraWinGrid.UltraGrid mGrid;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private Infragistics.Win.Misc.UltraButton mAddButton;
        private System.Windows.Forms.ToolTip mTooltip;
        /// <summary>
        /// Created in the constructor over mGrid and disposed together with this control, so it is
        /// not null once construction finishes.
        /// </summary>
        private XRefsGridController mController;

        /// <summary>
        /// XRefEditor constructor
        /// </summary>
        public XRefEditor(Target target, ToolAdapterInfo adapterInfo, string storeAs)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            //Create the grid controller
            mController = new XRefsGridController(mGrid, adapterInfo, storeAs);
            // Target is assigned only after the controller has been built around the grid and
            // adapter.
            mController.Target = target;

            // Set up the tool tips for the bar buttons
            mTooltip.SetToolTip( mMoveDownButton, Tooltips.MoveDown );
            mTooltip.SetToolTip( mMoveUpButton, Tooltips.MoveUp );
            mTooltip.SetToolTip( mDeleteButton, Tooltips.DeleteXRef );
            mTooltip.SetToolTip( mAddButton, Tooltips.AddXRef );
            // Visibility is fixed here from the adapter's tool name; for any other adapter the
            // move buttons stay hidden, whatever After_Select sets their Enabled to.
            if (adapterInfo.ToolName == "Microsoft Word" || adapterInfo.ToolName == "Microsoft Word (PDF)")
            {                
                mMoveUpButton.Show();
                mMoveDownButton.Show();                
            }
            else
            {
                mMoveUpButton.Hide();
                mMoveDownButton.Hide();
            }
        }

        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
                // The controller is disposed only on the disposing path, alongside the designer
                // components.
                mController.Dispose();                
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(XRefEditor));
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand1 = new Infragistics.Win.UltraWinGrid.UltraGridBand("Band 0", -1);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ugcName = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Name");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ugcValue = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Value");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ugcDoc = new Infragistics.Win.UltraWinGrid.UltraGridColumn("UseDocumentValue");
            this.mMoveUpButton = new Infragistics.Win.Misc.UltraButton();
            this.mMoveDownButton = new Infragistics.Win.Misc.UltraButton();
            this.mDeleteButton = new Infragistics.Win.Misc.UltraButton();
            this.mTopPanel = new System.Windows.Forms.Panel();
            this.mAddButton = new Infragistics.Win.Misc.UltraButton();
            this.mGrid = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.mTooltip = new System.Windows.Forms.ToolTip(this.components);
            this.mTopPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // mMoveUpButton
            // 
            resources.ApplyResources(this.mMoveUpButton, "mMoveUpButton");
            appearance1.Image = ((object)(resources.GetObject("appearance1.Image")));
            appearance1.ImageHAlign = Infragistics.Win.HAlign.Center;
            appearance1.ImageVAlign = Infragistics.Win.VAlign.Middle;
            this.mMoveUpButton.Appearance = appearance1;
            this.mMoveUpButton.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Flat;
            this.mMoveUpButton.Name = "mMoveUpButton";
            this.mMoveUpButton.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.mMoveUpButton.Click += new System.EventHandler(this.Button_Click);
            // 
            // mMoveDownButton
            // 
            resources.ApplyResources(this.mMoveDownButton, "mMoveDownButton");
            appearance2.Image = ((object)(resources.GetObject("appearance2.Image")));
            appearance2.ImageHAlign = Infragistics.Win.HAlign.Center;
            appearance2.ImageVAlign = Infragistics.Win.VAlign.Middle;
            this.mMoveDownButton.Appearance = appearance2;
            this.mMoveDownButton.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Flat;
            this.mMoveDownButton.Name = "mMoveDownButton";
            this.mMoveDownButton.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.mMoveDownButton.Click += new System.EventHandler(this.Button_Click);
            // 
            // mDeleteButton
            // 
            resources.ApplyResources(this.mDeleteButton, "mDeleteButton");
            appearance3.Image = ((object)(resources.GetObject("appearance3.Image")));
            appearance3.ImageHAlign = Infragistics.Win.HAlign.Center;
            appearance3.ImageVAlign = Infragistics.Win.VAlign.Middle;
            this.mDeleteButton.Appearance = appearance3;
            this.mDeleteButton.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Flat;
            this.mDeleteButton.Name = "mDeleteButton";
            this.mDeleteButton.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.mTooltip.SetToolTip(this.mDeleteButton, resources.GetString("mDeleteButton.ToolTip"));
            this.mDeleteButton.Click += new System.EventHandler(this.Button_Click);
            // 
            // mTopPanel
            // 
            this.mTopPanel.Controls.Add(this.mDeleteButton);
            this.mTopPanel.Controls.Add(this.mMoveUpButton);
            this.mTopPanel.Controls.Add(this.mMoveDownButton);
            this.mTopPanel.Controls.Add(this.mAddButton);
            resources.ApplyResources(this.mTopPanel, "mTopPanel");
            this.mTopPanel.Name = "mTopPanel";
            // 
            // mAddButton
            // 
            resources.ApplyResources(this.mAddButton, "mAddButton");
            appearance4.Image = ((object)(resources.GetObject("appearance4.Image")));
            appearance4.ImageHAlign = Infragistics.Win.HAlign.Center;
            appearance4.ImageVAlign = Infragistics.Win.VAlign.Middle;
            this.mAddButton.Appearance = appearance4;
            this.mAddButton.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Flat;
            this.mAddButton.Name = "mAddButton";
            this.mAddButton.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.mTooltip.SetToolTip(this.mAddButton, resources.GetString("mAddButton.ToolTip"));
            this.mAddButton.Click += new System.EventHandler(this.Button_Click);
            // 
            // mGrid
            // 
            appearance7.BackColor = System.Drawing.Color.White;
            this.mGrid.DisplayLayout.Appearance = appearance7;
            this.mGrid.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ExtendLastColumn;
            ugcName.Header.VisiblePosition = 0;
            ugcName.Nullable = Infragistics.Win.UltraWinGrid.Nullable.EmptyString;
            ugcName.Width = 140;
            ugcValue.Header.VisiblePosition = 2;
            ugcValue.Nullable = Infragistics.Win.UltraWinGrid.Nullable.EmptyString;
            ugcValue.Width = 91;
            ugcDoc.DefaultCellValue = "False";
            ugcDoc.Header.VisiblePosition = 1;
            ugcDoc.Width = 120;
            ultraGridBand1.Columns.AddRange(new object[] {
            ugcName,
            ugcValue,
            ugcDoc});
            this.mGrid.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
            this.mGrid.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.mGrid.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
            this.mGrid.DisplayLayout.Override.AllowColMoving = Infragistics.Win.UltraWinGrid.AllowColMoving.NotAllowed;
            this.mGrid.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
            this.mGrid.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Solid;
            this.mGrid.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Solid;
            this.mGrid.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.True;
            this.mGrid.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            resources.ApplyResources(this.mGrid, "mGrid");
            this.mGrid.Name = "mGrid";
            this.mGrid.RowUpdateCancelAction = Infragistics.Win.UltraWinGrid.RowUpdateCancelAction.RetainDataAndActivation;
            this.mGrid.AfterSelectChange += new Infragistics.Win.UltraWinGrid.AfterSelectChangeEventHandler(this.After_Select);
            this.mGrid.BeforeRowsDeleted += new Infragistics.Win.UltraWinGrid.BeforeRowsDeletedEventHandler(this.BeforeRowDelete);
            // 
            // XRefEditor
            // 
            this.Controls.Add(this.mGrid);
            this.Controls.Add(this.mTopPanel);
            this.Name = "XRefEditor";
            resources.ApplyResources(this, "$this");
            this.mTopPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.mGrid)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        protected override void OnLoad(EventArgs e)
        {
            // The move buttons start disabled and only After_Select can enable them, once exactly
            // one row is selected.
            mMoveDownButton.Enabled = false;
            mMoveUpButton.Enabled = false;
            base.OnLoad(e);
        }

        /// <summary>
        /// Apply all changes made to the grid since editing began.
        /// </summary>
        public void ApplyChanges()
        {
            // Grid edits reach the target only when the controller's ApplyData runs here.
            mController.ApplyData();
        }
        
        private void Button_Click(object sender, System.EventArgs e)
        {
            if (sender == mAddButton)
            {
                // The dialog is owned by the containing form; on OK the entered key and value are
                // added with false as the third argument.
                using (XRefEditorForm dialog = new XRefEditorForm())
                {
                    dialog.Text = Strings.AddXRefs;
                    if (dialog.ShowDialog(this.FindForm()) == DialogResult.OK)
                    {
                        mController.AddNewItem(dialog.XrefKey, dialog.XrefValue, false);
                    }
                }
            }
            // This also runs after an add: with an active row, none of the branches below match,
            // so selectRow stays 0 and the first row is selected.
            if (mGrid.ActiveRow == null) { return; }

            // Keep track of the active row and 
            // check to see what button was clicked
            // to know where to move the item to/
            int index = mGrid.ActiveRow.Index;
            int selectRow = 0;

            //Move Up we want to move the item before the
            //selected item
            if (sender == mMoveUpButton)
            {
                // For example, with active row 3, item 3 moves to 2 and row 2 is then selected.
                selectRow = index - 1;
                mController.MoveItem(index,index - 1);
            }

            //Move Down, we want to move the item after the
            //selected item
            else if (sender == mMoveDownButton)
            {
                selectRow = index + 1;
                mController.MoveItem(index, index + 1);
            }

            // Delete, just delete from the list.
            else if (sender == mDeleteButton)
            {
                // The selected rows are copied into an array so the loop works over a fixed
                // snapshot while items are deleted; selectRow ends at the ListIndex of the last
                // row deleted.
                UltraGridRow[] rows = new UltraGridRow[mGrid.Selected.Rows.Count];
                mGrid.Selected.Rows.CopyTo(rows, 0);
                foreach (UltraGridRow row in rows)
                {
                    selectRow = row.ListIndex;
                    mController.DeleteItem(row.ListIndex);
                }
                mGrid.Selected.Rows.Clear();
            }
            

            // Set the selection to the newly moved index item.
            UltraGridUtil.SelectGridItem(mGrid, selectRow);
        }

        /// <summary>
        /// Focus given to the control is passed straight on to the grid.
        /// </summary>
        protected override void OnGotFocus(EventArgs e)
        {
            //Force the grid to be the focus control
            mGrid.Focus();
            base.OnGotFocus(e);
        }

        private void After_Select(object sender, Infragistics.Win.UltraWinGrid.AfterSelectChangeEventArgs e)
        {
            // Delete works on any selection, while moves need exactly one row; for example, two
            // selected rows enable Delete but disable both move buttons.
            mDeleteButton.Enabled = mGrid.Selected.Rows.Count > 0;
            mMoveDownButton.Enabled = mGrid.Selected.Rows.Count == 1;
            mMoveUpButton.Enabled = mGrid.Selected.Rows.Count == 1;
        }

        /// <summary>
        /// This handler is wired to the grid's BeforeRowsDeleted event in InitializeComponent.
        /// </summary>
        private void BeforeRowDelete(object sender, Infragistics.Win.UltraWinGrid.BeforeRowsDeletedEventArgs e)
        {
            // Don't prompt when deleting rows
            e.DisplayPromptMsg = false;
        }
    }
}
