/*
 * Lists the project's format targets in a single-select grid and lets the user add, rename or
 * delete them, bound in OnLoad to the target manager's FormatTargets collection. Add and Edit each
 * open a FormatTargetDialog and then refresh the grid, and double-clicking a row takes the Edit
 * path. Delete is refused whenever it would leave no rows, and the Delete button's enabled state
 * follows the same rule. When the project window's active target is renamed it is reset, and when
 * it is deleted the first remaining target takes its place. Closing the dialog re-enables the
 * project window's toolbar.
 */
namespace SyveTia.Publish.UserInterface.Dialogs
{
    using System;
    using System.Windows.Forms;
    using Infragistics.Win.UltraWinGrid;
    using SyveTia.Common;
    using SyveTia.Common.InfragisticsNA.UltraWinGrid;
    using SyveTia.Publish.Core.Project;
    using SyveTia.Publish.UserInterface.Controls;
    using SyveTia.Publish.UserInterface.Resources;

    /// <summary>
    /// Dialog to add, edit and delete the format targets of a project.
    /// </summary>
    public class EditTargetsDialog : BaseDialog
    {
        #region Private Data Members
        /// <summary>
        /// Supplies the project, its target manager and the active target, all read live on each
        /// use rather than copied.
        /// </summary>
        private IProjectWindow                  mProjectWindow;
        private FormatTargetGrid                mFormatTargetGrid;
        private Infragistics.Win.Misc.UltraButton mAddButton;
        private Infragistics.Win.Misc.UltraButton mDeleteButton;
        private Infragistics.Win.Misc.UltraButton mEditButton;
        private System.ComponentModel.IContainer components;
        #endregion

        #region Methods
        public EditTargetsDialog(IProjectWindow projectWindow)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            mProjectWindow = projectWindow;
            // Hooked here rather than in InitializeComponent, so double-click editing exists only
            // when built through this constructor.
            mFormatTargetGrid.DoubleClick += FormatTargetGrid_DoubleClick;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// This method is required by the Windows.Forms Designer.
        /// Do not modify the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditTargetsDialog));
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand1 = new Infragistics.Win.UltraWinGrid.UltraGridBand("", -1);
            this.mFormatTargetGrid = new SyveTia.Publish.UserInterface.Controls.FormatTargetGrid();
            this.mAddButton = new Infragistics.Win.Misc.UltraButton();
            this.mDeleteButton = new Infragistics.Win.Misc.UltraButton();
            this.mEditButton = new Infragistics.Win.Misc.UltraButton();
            ((System.ComponentModel.ISupportInitialize)(this.mFormatTargetGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // mCancelButton
            // 
            resources.ApplyResources(this.mCancelButton, "mCancelButton");
            // 
            // mOKButton
            // 
            this.mOKButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.mOKButton, "mOKButton");
            // 
            // mHelpButton
            // 
            resources.ApplyResources(this.mHelpButton, "mHelpButton");
            // 
            // mFormatTargetGrid
            // 
            resources.ApplyResources(this.mFormatTargetGrid, "mFormatTargetGrid");
            appearance1.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(appearance1, "appearance1");
			this.mFormatTargetGrid.DisplayLayout.Appearance = appearance1;
           this.mFormatTargetGrid.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            resources.ApplyResources(ultraGridBand1, "ultraGridBand1");
			this.mFormatTargetGrid.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
           this.mFormatTargetGrid.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Etched;
           this.mFormatTargetGrid.DisplayLayout.MaxBandDepth = 1;
           this.mFormatTargetGrid.DisplayLayout.MaxRowScrollRegions = 1;
           this.mFormatTargetGrid.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
           this.mFormatTargetGrid.DisplayLayout.Override.AllowColMoving = Infragistics.Win.UltraWinGrid.AllowColMoving.NotAllowed;
           this.mFormatTargetGrid.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
           this.mFormatTargetGrid.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
           this.mFormatTargetGrid.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.False;
           this.mFormatTargetGrid.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
           this.mFormatTargetGrid.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.None;
           this.mFormatTargetGrid.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.None;
           this.mFormatTargetGrid.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
           this.mFormatTargetGrid.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
           this.mFormatTargetGrid.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
           this.mFormatTargetGrid.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.None;
           this.mFormatTargetGrid.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
           this.mFormatTargetGrid.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Single;
           this.mFormatTargetGrid.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToLastItem;
           this.mFormatTargetGrid.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
           this.mFormatTargetGrid.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            this.mFormatTargetGrid.Name = "mFormatTargetGrid";
            this.mFormatTargetGrid.AfterSelectChange += new Infragistics.Win.UltraWinGrid.AfterSelectChangeEventHandler(this.Grid_AfterSelectChange);
            // 
            // mAddButton
            // 
            resources.ApplyResources(this.mAddButton, "mAddButton");
            this.mAddButton.Name = "mAddButton";
            this.mAddButton.Click += new System.EventHandler(this.ButtonClick);
            // 
            // mDeleteButton
            // 
            resources.ApplyResources(this.mDeleteButton, "mDeleteButton");
            this.mDeleteButton.Name = "mDeleteButton";
            this.mDeleteButton.Click += new System.EventHandler(this.ButtonClick);
            // 
            // mEditButton
            // 
            resources.ApplyResources(this.mEditButton, "mEditButton");
            this.mEditButton.Name = "mEditButton";
            this.mEditButton.Click += new System.EventHandler(this.ButtonClick);
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.mOKButton;
            this.Controls.Add(this.mAddButton);
            this.Controls.Add(this.mFormatTargetGrid);
            this.Controls.Add(this.mDeleteButton);
            this.Controls.Add(this.mEditButton);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EditTargetsDialog";
            this.Controls.SetChildIndex(this.mHelpButton, 0);
            this.Controls.SetChildIndex(this.mEditButton, 0);
            this.Controls.SetChildIndex(this.mDeleteButton, 0);
            this.Controls.SetChildIndex(this.mFormatTargetGrid, 0);
            this.Controls.SetChildIndex(this.mCancelButton, 0);
            this.Controls.SetChildIndex(this.mOKButton, 0);
            this.Controls.SetChildIndex(this.mAddButton, 0);
            ((System.ComponentModel.ISupportInitialize)(this.mFormatTargetGrid)).EndInit();
            this.ResumeLayout(false);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad (e);
            Text = Strings.ManageTargets;
            // Binding waits for OnLoad because it needs mProjectWindow, and rows added or removed
            // through the manager appear once the grid's rows are refreshed.
            mFormatTargetGrid.Formats = mProjectWindow.Project.TargetManager.FormatTargets;
        }

        protected override void HandleHelp(ISyveTiaHelp help, HelpEventArgs hevent)
        {
            ResourceUtil.DisplayDockableHelp((ProjectWindow) mProjectWindow, help, Core.HelpTopics.ManagerTargets);
            // Marked handled before the base call, since the help has already been shown docked in
            // the project window.
            hevent.Handled = true;
            base.HandleHelp (help, hevent);
        }

        private void Grid_AfterSelectChange(object sender, Infragistics.Win.UltraWinGrid.AfterSelectChangeEventArgs e)
        {
            int selectedCount = mFormatTargetGrid.Selected.Rows.Count;
            // Delete needs a selection and at least two rows, so the last target cannot be
            // removed; with one row selected out of one, Delete stays disabled while Edit is
            // enabled.
            mDeleteButton.Enabled = selectedCount > 0 && mFormatTargetGrid.Rows.Count > 1;
            mEditButton.Enabled = selectedCount > 0;
        }

        private void ButtonClick(object sender, EventArgs e)
        {
            if (sender == mAddButton)
            {
                AddNewTarget();
            }
            else if (sender == mEditButton)
            {
                // SelectTypeRow is Single, so the first selected row is the only one.
                UltraGridRow row = mFormatTargetGrid.Selected.Rows.Count > 0 ? mFormatTargetGrid.Selected.Rows[0] : null;
				if (row != null)
				{
					EditSelected(row);
				}
            }
            else if (sender == mDeleteButton)
            {
                // Repeats the enable rule in case a click arrives while the button state is stale.
                if (mFormatTargetGrid.Rows.Count > 1)
                {
                    DeleteSelected();
                }
            }
        }

        private void AddNewTarget()
        {
            TargetManager manager = mProjectWindow.Project.TargetManager;
            using (FormatTargetDialog dialog = new FormatTargetDialog(manager))
            {
                // The format can be chosen only when adding; EditSelected locks it.
                dialog.AllowEditFormat = true;
                dialog.Text = Strings.AddNewTarget;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    manager.AddTarget(dialog.TargetName, dialog.FormatInfo);
                    mFormatTargetGrid.Rows.Refresh(RefreshRow.RefreshDisplay);
                    // Takes the row bound to the last item of the collection, then selects it by
                    // visible index because header clicks may have sorted the grid into a
                    // different order.
                    UltraGridRow newRow = mFormatTargetGrid.Rows.GetRowWithListIndex(mFormatTargetGrid.Rows.Count - 1);
                    if (newRow != null)
                    {
                        UltraGridUtil.SelectGridItem(mFormatTargetGrid, newRow.VisibleIndex);
                    }
                }
            }
        }

        private void FormatTargetGrid_DoubleClick(object sender, EventArgs e)
        {
            // Edits the row last entered by the pointer, which need not be the selected row.
            UltraGridRow row = UltraGridUtil.GetLastEnteredRow(mFormatTargetGrid);
            EditSelected(row);
        }

        private void EditSelected(UltraGridRow row)
        {
            if (row == null) return;

            // The as-cast makes a row whose list object is not a FormatTarget a silent no-op.
            FormatTarget target = row.ListObject as FormatTarget;
            if (target != null)
            {
                using (FormatTargetDialog dialog
                    = new FormatTargetDialog(mProjectWindow.Project.TargetManager))
                {
                    dialog.Text = dialog.Text = Strings.EditTarget;
                    dialog.TargetName = target.Name;
                    dialog.FormatInfo = target.FormatInfo;
                    dialog.AllowEditFormat = false;
                    if (dialog.ShowDialog(this) == DialogResult.OK)
                    {
                        // Only the name is written back; the format is shown but cannot be changed
                        // here, and ReloadData makes the grid re-read the edited object.
                        target.Name = dialog.TargetName;
                        mFormatTargetGrid.Rows.Refresh(RefreshRow.ReloadData);
                        if (mProjectWindow.ActiveTarget == target)
                        {
                            // Resetting lets the active target pick up its new name.
                            mProjectWindow.ActiveTarget.ResetTarget();
                        }
                    }
                }
            }
        }

        private void DeleteSelected()
        {
            // Proceeds only if at least one row survives; with 3 rows and 1 selected it runs, with
            // 1 row and 1 selected it does nothing.
            if (mFormatTargetGrid.Selected.Rows.Count > 0 && mFormatTargetGrid.Rows.Count > mFormatTargetGrid.Selected.Rows.Count)
            {
                bool    targetDeleted = false;
                int     selectIndex = 0;

                foreach (UltraGridRow row in mFormatTargetGrid.Selected.Rows)
                {
                    // Ends as the index of the last selected row visited, which is reselected
                    // after the refresh.
                    selectIndex = row.Index;
                    FormatTarget target = (FormatTarget) row.ListObject;
                    if (target != null)
                    {
                        if (mProjectWindow.ActiveTarget == target) targetDeleted = true;
                        target.Delete();
                    }
                }

                if (targetDeleted)
                {
                    TargetManager   manager;
                    FormatTarget    newTarget = null;

                    manager = mProjectWindow.Project.TargetManager;
                    // Falls back to the first remaining target, or null when the manager has none.
                    if (manager.FormatTargets.Count > 0)
                    {
                        newTarget = manager.FormatTargets[0];
                    }
                    mProjectWindow.ActiveTarget = newTarget;
                }

                mFormatTargetGrid.Rows.Refresh(RefreshRow.RefreshDisplay);
                UltraGridUtil.SelectGridItem(mFormatTargetGrid, selectIndex);

                if (mFormatTargetGrid.Rows.Count == 1)
                {
                    // With one row left, Delete is disabled here directly, keeping the last target
                    // from being removed.
                    mDeleteButton.Enabled = false;
                }
            }
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            ((ProjectWindow) mProjectWindow).ToolbarManager.Enabled = true;
            // Re-enables the project window's toolbar before normal closing proceeds.
            base.OnClosing (e);
        }
        #endregion
    }
}
