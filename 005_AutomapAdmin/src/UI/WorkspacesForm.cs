/*
 * Shows a dialog built entirely in code that lists the workspaces from AutomapUIWorkspaces in four
 * columns, with the active one in bold. Each row's Tag holds its AutomapWorkspace, and
 * SelectedWorkspace reads it back for the Edit and Remove actions. Adding or editing opens a
 * WorkspaceEditForm, and removing asks for confirmation first. After any accepted change, FillList
 * refreshes the source and rebuilds every row. UpdateButtons keeps Edit and Remove in step with
 * the selection and never enables Remove for the default workspace.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SyveTia.Automap.Core;
using ResM = AutomapAdmin.Resources.Strings;
using ErrM = AutomapAdmin.Resources.ErrorsAndAlert;

namespace AutomapAdmin.UI {
    /// <summary>
    /// Lists the configured Automap workspaces and lets the user add, edit, or remove
    /// them.
    /// </summary>
    public class WorkspacesForm : BaseWindow {
        private ListView mList;
        private Button mEditButton;
        private Button mRemoveButton;

        /// <summary>
        /// BuildLayout must run first, because FillList uses mList and calls UpdateButtons, which
        /// touches the Edit and Remove buttons; in the other order they would still be null.
        /// </summary>
        public WorkspacesForm() {
            BuildLayout();
            FillList();
        }

        /// <summary>
        /// Builds the control layout in code.
        /// </summary>
        private void BuildLayout() {
            SuspendLayout();

            Text = ResM.WorkspacesTitle;
            Font = new Font("Tahoma", 8.25f);
            MinimizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(760, 300);
            MinimumSize = new Size(480, 220);

            // Column 0 takes all spare width and column 1 sizes itself to the buttons. Row 0 fills
            // the height and row 1 sizes itself to the Close button, which ends up in the
            // bottom-right cell.
            TableLayoutPanel root = new TableLayoutPanel();
            root.Dock = DockStyle.Fill;
            root.Padding = new Padding(10);
            root.ColumnCount = 2;
            root.RowCount = 2;
            root.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
            root.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            root.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
            root.RowStyles.Add(new RowStyle(SizeType.AutoSize));

            mList = new ListView();
            mList.Dock = DockStyle.Fill;
            mList.View = View.Details;
            mList.FullRowSelect = true;
            // Keeps the selected row visible while focus is on the buttons. Single selection
            // matches SelectedWorkspace, which needs exactly one selected item.
            mList.HideSelection = false;
            mList.MultiSelect = false;
            mList.Columns.Add(ResourceHelper.GetString(ResourceHelper.Strings.Name), 120);
            mList.Columns.Add(ResM.WorkspaceJobsFolderColumn, 220);
            mList.Columns.Add(ResM.WorkspaceStagingFolderColumn, 180);
            mList.Columns.Add(ResM.WorkspaceDestinationsColumn, 200);
            // Every change in selection re-checks which buttons are enabled.
            mList.SelectedIndexChanged += new EventHandler(delegate { UpdateButtons(); });
            // Double-clicking a row does the same as the Edit button.
            mList.DoubleClick += new EventHandler(delegate { EditSelected(); });
            root.Controls.Add(mList, 0, 0);

            FlowLayoutPanel buttons = new FlowLayoutPanel();
            buttons.FlowDirection = FlowDirection.TopDown;
            buttons.AutoSize = true;
            buttons.Margin = new Padding(8, 0, 0, 0);
            Button addButton = CreateButton(ResM.WorkspaceAdd);
            addButton.Click += new EventHandler(delegate { AddWorkspace(); });
            mEditButton = CreateButton(ResM.WorkspaceEdit);
            mEditButton.Click += new EventHandler(delegate { EditSelected(); });
            mRemoveButton = CreateButton(ResM.WorkspaceRemove);
            mRemoveButton.Click += new EventHandler(delegate { RemoveSelected(); });
            buttons.Controls.Add(addButton);
            buttons.Controls.Add(mEditButton);
            buttons.Controls.Add(mRemoveButton);
            root.Controls.Add(buttons, 1, 0);

            Button closeButton = CreateButton(ResM.Close);
            // Together with CancelButton, this lets both the button and the Escape key close the
            // dialog with a Cancel result.
            closeButton.DialogResult = DialogResult.Cancel;
            closeButton.Anchor = AnchorStyles.Right;
            closeButton.Margin = new Padding(8, 8, 0, 0);
            root.Controls.Add(closeButton, 1, 1);

            Controls.Add(root);
            CancelButton = closeButton;
            ResumeLayout(true);
        }

        /// <summary>
        /// With AutoSize on, a button grows to fit longer text but is never narrower than 90
        /// pixels. A minimum height of 0 puts no limit on height.
        /// </summary>
        private static Button CreateButton(string text) {
            return new Button {
                Text = text,
                AutoSize = true,
                MinimumSize = new Size(90, 0)
            };
        }

        /// <summary>
        /// Rebuilds the listing from the live workspace list.
        /// </summary>
        private void FillList() {
            // The source is refreshed before reading so the rows match the current workspace state
            // after an add, edit or remove.
            AutomapUIWorkspaces.Refresh();
            // Redrawing is suspended while every row is cleared and added again.
            mList.BeginUpdate();
            mList.Items.Clear();
            foreach (AutomapWorkspace workspace in AutomapUIWorkspaces.All) {
                ListViewItem item = new ListViewItem(AutomapUIWorkspaces.GetDisplayName(workspace));
                item.SubItems.Add(workspace.JobsDirectory);
                item.SubItems.Add(workspace.StagingDirectory);
                item.SubItems.Add(DescribeDestinations(workspace));
                item.Tag = workspace;
                if (AutomapUIWorkspaces.IsActive(workspace)) {
                    item.Font = new Font(mList.Font, FontStyle.Bold);
                }
                mList.Items.Add(item);
            }
            mList.EndUpdate();
            // Clearing the items also drops the selection, so the buttons must be re-evaluated;
            // after a rebuild both start disabled.
            UpdateButtons();
        }

        /// <summary>
        /// Lists the destinations published to from this workspace: the targets defined in
        /// its manifest, sorted by name (a blank for a workspace without a manifest).
        /// </summary>
        private static string DescribeDestinations(AutomapWorkspace workspace) {
            // Any failure while reading the manifest becomes the column text for that row, so one
            // bad workspace does not stop the whole list from filling.
            try {
                AutomapWorkspaceManifest manifest = AutomapWorkspaceManifest.FindForDirectory(workspace.JobsDirectory);
                // Either a missing manifest or a null settings result leaves the name list empty,
                // so the column shows an empty string.
                var settings = (manifest == null) ? null : manifest.LoadDeploySettings();
                var names = new System.Collections.Generic.List<string>();
                if (settings != null) {
                    foreach (System.Collections.DictionaryEntry entry in settings) {
                        // Each key is cast to string. A key of another type throws, is caught
                        // below, and the error message is shown instead.
                        names.Add((string)entry.Key);
                    }
                }
                // Sorting ignores case by ordinal comparison, so the keys "beta" and "Alpha" are
                // shown as "Alpha, beta".
                names.Sort(StringComparer.OrdinalIgnoreCase);
                return string.Join(", ", names.ToArray());
            } catch (Exception ex) {
                return ex.Message;
            }
        }

        private AutomapWorkspace SelectedWorkspace {
            get {
                // Returns null for zero selected rows. Since MultiSelect is off, any selection
                // gives the workspace stored in that row's Tag.
                return (mList.SelectedItems.Count == 1) ? (AutomapWorkspace)mList.SelectedItems[0].Tag : null;
            }
        }

        private void UpdateButtons() {
            AutomapWorkspace selected = SelectedWorkspace;
            mEditButton.Enabled = (selected != null);
            // The built-in default workspace cannot be removed
            mRemoveButton.Enabled = (selected != null && !selected.IsDefault);
        }

        /// <summary>
        /// Opens the editor for a new workspace and refreshes the listing when it is accepted.
        /// </summary>
        private void AddWorkspace() {
            // The list is rebuilt only when the editor returns OK, so cancelling leaves it as it
            // was.
            using (WorkspaceEditForm dlg = new WorkspaceEditForm(new AutomapWorkspace(), true)) {
                if (dlg.ShowDialog(this) == DialogResult.OK) {
                    FillList();
                }
            }
        }

        private void EditSelected() {
            AutomapWorkspace selected = SelectedWorkspace;
            if (selected == null) {
                return;
            }
            // The editor gets the live workspace object from the row, not a new one as Add uses.
            using (WorkspaceEditForm dlg = new WorkspaceEditForm(selected, false)) {
                if (dlg.ShowDialog(this) == DialogResult.OK) {
                    FillList();
                }
            }
        }

        private void RemoveSelected() {
            AutomapWorkspace selected = SelectedWorkspace;
            // Repeats the button's rule, so the default workspace cannot be removed even if this
            // is reached with it selected.
            if (selected == null || selected.IsDefault) {
                return;
            }
            string message = ErrM.WorkspaceRemoveConfirmFormat(selected.Name);
            if (MessageBox.Show(this, message, Application.ProductName,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) != DialogResult.Yes) {
                return;
            }
            // A failed removal only shows a warning, and the code goes on to rebuild the list.
            try {
                AutomapUIWorkspaces.Remove(selected);
            } catch (Exception ex) {
                MessageBox.Show(this, ErrM.WorkspaceSaveFailedFormat(ex.Message), Application.ProductName,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            // The list is reloaded whether the removal worked or failed, so it shows what the
            // workspace source now holds.
            FillList();
        }
    }
}
