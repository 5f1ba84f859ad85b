/*
 * Lets the user edit a project's conditions in a grid bound to a ConditionCollection, with Add,
 * Delete and Sync buttons on a toolbar. SetData binds the collection on its first call. Each row's
 * Visibility cell shows one of three value-list keys, derived from the condition's
 * UseDocumentValue and Visible flags, and edits to that cell are written back to the condition.
 * Name edits are checked for blank or duplicate text before edit mode ends or focus leaves, with
 * an error tooltip under the cell. Sync queues a ScanConditionsTask over the project's documents
 * and, once it completes, rebuilds the rows from its result on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using SyveTia.Publish.Core.Project;
using SyveTia.Publish.Core.Project.Documents;
using SyveTia.Publish.Core.Resources;
using SyveTia.Publish.Core.Tasks;
using SyveTia.Publish.UserInterface.Dialogs;
using SyveTia.Publish.UserInterface.Resources;

using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;

using Strings = SyveTia.Publish.UserInterface.Resources.Strings;
using ColumnStyle = Infragistics.Win.UltraWinGrid.ColumnStyle;

namespace SyveTia.Publish.UserInterface.Controls
{
    public partial class ConditionsEditor : UserControl, IConditionsView
    {
        #region Fields

        /// <summary>
        /// Supplies the project, its active target and its task queue for the sync scan.
        /// </summary>
        private IProjectWindow mProjectWindow;

        private Infragistics.Win.ValueList mConditionsValueValueList;
        /// <summary>
        /// Captured in Grid_InitializeLayout; the row handlers compare against it and write through
        /// it, so they depend on the layout having been initialized first.
        /// </summary>
        private UltraGridColumn mValueColumn;
        /// <summary>
        /// Stays null until the first SetData call; SetData uses that null to decide between
        /// binding and only refreshing.
        /// </summary>
        private BindingList<Condition> m_Binding;
        /// <summary>
        /// The list wrapped by m_Binding, so rows the grid adds or deletes are reflected here, and
        /// the name checks search it.
        /// </summary>
        private ConditionCollection m_Conditions;
        #endregion
        /// <summary>
        /// These three strings are the data values of the Visibility drop-down; UpdateCondition and
        /// GetConditionValue translate between them and the condition's flags.
        /// </summary>
        private static readonly string UseDocumentValueKey = "UseDocumentValue";
        private static readonly string HiddenKey = "Hidden";
        private static readonly string VisibleKey = "Visible";

        /// <summary>
        /// These must match the tool keys given to the toolbar buttons in InitializeComponent, or
        /// ToolbarManager_ToolClick matches no branch.
        /// </summary>
        private const string AddToolKey     = "Add";
        private const string DeleteToolKey  = "Delete";
        private const string SyncToolKey    = "Sync";

        #region Construction

        public ConditionsEditor(IProjectWindow projectWindow)
        {
            InitializeComponent();
            mProjectWindow = projectWindow;

            // Built once per control, after InitializeComponent has created the grid, and attached
            // to the Visibility column in Grid_InitializeLayout.
            mConditionsValueValueList = this.m_Grid.DisplayLayout.ValueLists.Add("ConditionValues");
            mConditionsValueValueList.ValueListItems.Add(VisibleKey, SyveTia.Publish.Core.Resources.Strings.Visible);
            mConditionsValueValueList.ValueListItems.Add(HiddenKey, SyveTia.Publish.Core.Resources.Strings.Hidden);
            mConditionsValueValueList.ValueListItems.Add(UseDocumentValueKey, SyveTia.Publish.Core.Resources.Strings.UseDocumentValue);
        }
        
        #endregion

        #region Grid event handlers
        private void Grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            UltraGridBand band = e.Layout.Bands[0];

            band.Columns["Name"].Header.Caption = Strings.Name;
            band.Columns["Visible"].Hidden = true;
            band.Columns["PassThrough"].Header.Caption = Strings.PassThrough;
            band.Columns["UseDocumentValue"].Hidden = true;
            mValueColumn = band.Columns["ConditionValue"];            
            mValueColumn.Header.Caption = Strings.Visibility;
            mValueColumn.ValueList = mConditionsValueValueList;
            // DropDownValidate limits the cell to entries of the value list, so AfterCellUpdate
            // only receives one of the three keys.
            mValueColumn.Style = ColumnStyle.DropDownValidate;
            mValueColumn.Header.VisiblePosition = 1;
        }
        private void Grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            // Only on a row's first initialization, so re-initializing a row does not overwrite a
            // Visibility value the user has just picked.
            if (!e.ReInitialize)
            {
                Condition condition = e.Row.ListObject as Condition;
                string value = GetConditionValue(condition);
                e.Row.Cells[mValueColumn].Value = value;
            }
        }

        private void Grid_AfterCellUpdate(object sender, CellEventArgs e)
        {
            // The Visibility value written during InitializeRow also raises this event; the
            // InInitializeRowEvent check keeps that display value from being pushed back into the
            // condition.
            if (!e.Cell.Row.InInitializeRowEvent && e.Cell.Column == mValueColumn)
            {
                string text = e.Cell.Value as string;
                if (text != null)
                {
                    UpdateCondition(e.Cell.Row.ListObject as Condition, text);
                }
            }
        }

        #endregion

        #region Private

        private void Grid_AfterSelectChange(object sender, AfterSelectChangeEventArgs e)
        {
            m_ToolbarsManager.Tools[DeleteToolKey].SharedProps.Enabled = m_Grid.Selected.Rows.Count > 0;
        }

        /// <summary>
        /// UseDocumentValue only sets that flag and leaves Visible unchanged; any other key clears
        /// the flag and sets Visible to whether the key equals the visible key, so a hidden choice
        /// gives Visible false.
        /// </summary>
        private void UpdateCondition(Condition condition, string value)
        {
            if (value == ConditionsEditor.UseDocumentValueKey)
            {
                condition.UseDocumentValue = true;
            }
            else
            {
                condition.UseDocumentValue = false;
                condition.Visible = value == VisibleKey;
            }
        }
        /// <summary>
        /// UseDocumentValue wins over Visible: a condition with both flags true is shown as
        /// UseDocumentValue, not Visible.
        /// </summary>
        private string GetConditionValue(Condition condition)
        {
            if (condition.UseDocumentValue)
            {
                return ConditionsEditor.UseDocumentValueKey;
            }
            else if (condition.Visible)
            {
                return ConditionsEditor.VisibleKey;
            }
            return HiddenKey;
        }

        void SyncConditionsWithDocuments()
        {
            //The condition collection that is copied over for the sync task should
            //not modify "this"'s collection (the parent collection). When this task
            //completes, the contents of the m_Conditions collection will be replaced with
            //those of the copy in the ScanConditionsTask. 
            NodeCollection nodes = mProjectWindow.Project.GroupManager.GetAllDocuments(true);
            ScanConditionsTask task = new ScanConditionsTask(mProjectWindow.Project, mProjectWindow.ActiveTarget, nodes);
            task.Conditions = m_Conditions.Copy();
            task.Completed += new ProjectTaskCompletedEventHandler(ScanCompleted);
            mProjectWindow.Project.TaskQueue.QueueTask(task);
        }

        private delegate void ScanCompletedDelegate(ProjectTaskCompletedEventArgs eventArgs);
        private void ScanCompleted(ProjectTaskCompletedEventArgs eventArgs)
        {
            // Any status other than Complete leaves the grid as it is.
            if (eventArgs.TaskStatus == ProjectTaskStatus.Complete)
            {
                // The task may report completion on a thread other than the one that created the
                // control, so the call is re-issued on the UI thread through Invoke before the
                // grid is touched.
                if (this.InvokeRequired)
                {
                    ScanCompletedDelegate d = new ScanCompletedDelegate(ScanCompleted);
                    Invoke(d, new object[] { eventArgs });
                }
                else
                {
                    try
                    {
                        // The result is read by property name through reflection from whatever
                        // task object raised the event.
                        ConditionCollection conditions = eventArgs.Task.GetType().GetProperty("Conditions").GetValue(eventArgs.Task) as ConditionCollection;
                        UpdateConditionRows(conditions);
                    }
                    catch{}
                }
            }
        }

        public void UpdateConditionRows(ConditionCollection conditions)
        {
            // m_Conditions stays the bound collection; its rows are rebuilt from conditions.
            m_Grid.Selected.Rows.Clear();
            m_Grid.Selected.Cells.Clear();

            foreach (UltraGridRow row in m_Grid.Rows)
            {
                row.Selected = true;
            }
            m_Grid.DeleteSelectedRows(false);

            foreach (Condition condition in conditions)
            {
                UltraGridRow row = m_Grid.DisplayLayout.Bands[0].AddNew();
                row.Cells["Name"].Value = condition.Name;
                row.Cells["ConditionValue"].Value = GetConditionValue(condition);
                row.Cells["Passthrough"].Value = condition.Passthrough;
            }
        }

        #endregion
        #region Toolbar event handlers
        private void ToolbarManager_ToolClick(object sender, ToolClickEventArgs e)
        {
            // Leaving edit mode runs Grid_BeforeExitMode; if validation refuses, the click is
            // dropped so a bad name stays in the cell for correction.
            if (m_Grid.ActiveCell != null && m_Grid.ActiveCell.IsInEditMode)
            {
                if (!m_Grid.PerformAction(UltraGridAction.ExitEditMode))
                    return;
            }

			if( e.Tool.Key == AddToolKey )
			{
                if ((m_Grid.ActiveCell != null) && m_Grid.ActiveCell.IsInEditMode)
                    return;

                m_Grid.Selected.Rows.Clear();
                m_Grid.Selected.Cells.Clear();

                UltraGridRow newRow = m_Grid.DisplayLayout.Bands[0].AddNew();
                // The name is the resource text plus the first number that no condition has yet.
                int suffix = 1;
                while (m_Conditions.IndexOfKey(Strings.Condition + suffix) >= 0)
                {
                    suffix++;
                }
                newRow.Cells["Name"].Value = Strings.Condition + suffix;
                newRow.Cells["Name"].Selected = true;
                m_Grid.ActiveCell = newRow.Cells["Name"];
                // Puts the new name straight into editing, so the user can type over it and have
                // it checked on exit.
                m_Grid.PerformAction(UltraGridAction.EnterEditMode);
			}
            else if (e.Tool.Key == DeleteToolKey)
            {
                m_Grid.DeleteSelectedRows(false);
            }
            else if (e.Tool.Key == SyncToolKey)
            {
                SyncConditionsWithDocuments();
            }
        }

        private void Grid_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Commits the pending cell edit to the bound list before checking; cancelling keeps
            // the focus in the grid.
            m_Grid.UpdateData();
            e.Cancel = !ValidateData();
        }

        private void Grid_BeforeExitMode(object sender, BeforeExitEditModeEventArgs e)
        {
            // Escape cancellation and forced exits skip validation, so an edit being abandoned is
            // never blocked.
            if (!e.CancellingEditOperation && !e.ForceExit)
            {
                e.Cancel = !ValidateData();
            }
        }

        /// <summary>
        /// Checks only an active Name cell that is in edit mode, using its unsaved editor text; in
        /// every other state it returns true.
        /// </summary>
        private bool ValidateData()
        {
            bool hasError = false;
            string errorString = String.Empty;

            //Check for duplicate names
            UltraGridCell cell = m_Grid.ActiveCell;
            if ((cell != null) && (cell.IsInEditMode) && (cell.Column.Key == "Name"))
            {
                string text = cell.EditorResolved.CurrentEditText;
                //Blank condition name?
                if (string.IsNullOrEmpty(text))
                {
                    errorString = ErrorStrings.InvalidConditionName;
                    hasError = true;
                }
                else
                {
                    int indexOfKey = m_Conditions.IndexOfKey(text);
                    // A match at the row's own list index is the row keeping its current name.
                    // Example: editing row 2 to a name found at index 2 passes, while a match at
                    // index 0 is a duplicate.
                    if ((indexOfKey >= 0) && (indexOfKey != cell.Row.ListIndex))
                    {
                        errorString = ErrorStrings.DuplicateConditionFormat(text);
                        hasError = true;
                    }
                }
            }

            if (hasError)
            {
                Rectangle pos = cell.GetUIElement().Rect;
                // Anchors the tooltip at the cell's bottom-left corner, so the error appears right
                // under the cell being edited.
                Point point = new Point(pos.Left, pos.Bottom);
                m_Tooltip.ToolTipTitle = Strings.Error;
                m_Tooltip.Active = true;
                m_Tooltip.Show(errorString, m_Grid, point);
            }
            return !hasError;
        }

        #endregion

        #region IConditionsView Members
        /// <summary>
        /// On the first call the collection is bound and its first row is selected and activated;
        /// later calls only tell the grid to refresh the existing binding, and the conditions
        /// passed in are not read again.
        /// </summary>
        public void SetData(ConditionCollection conditions, List<string> expressions)
        {
            if( m_Binding == null )
            {
                m_Conditions = conditions;
                m_Binding = new BindingList<Condition>(m_Conditions);
                m_Grid.SetDataBinding(m_Binding, String.Empty);
                if (conditions.Count > 0)
                {
                    m_Grid.Rows.GetRowAtVisibleIndex(0).Selected = true;
                    m_Grid.Rows.GetRowAtVisibleIndex(0).Activate();
                }
            }
            else
            {
                m_Binding.ResetBindings();
            }
        }
        #endregion

        private void Grid_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Once a key press has been handled while the error tooltip is showing, the tooltip is
            // hidden and deactivated, so the message clears as the user starts correcting the
            // name.
            if (e.Handled && m_Tooltip.Active)
            {
                m_Tooltip.Hide(this.m_Grid);
                m_Tooltip.Active = false;
            }
        }
    }
}
