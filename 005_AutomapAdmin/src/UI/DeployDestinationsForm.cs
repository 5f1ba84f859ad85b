/*
 * Builds the dialog for editing a workspace's deploy destinations: a tab control with a Workspace
 * page hosting a WorkspaceDestinationsEditor and a Local page hosting a DeployEditor, plus OK and
 * Cancel buttons. The constructor swaps the caller's FormatTarget into the application service
 * container, and Dispose removes it again. Copying a local folder or S3 destination passes a clone
 * to the workspace editor and then switches to the Workspace tab. OK saves the workspace list
 * first and only closes if that succeeds, then saves the local editor only if its tab was ever
 * selected.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using AutomapAdmin.Resources;
using AutomapAdmin.UI.Controls;
using Infragistics.Win.UltraWinTabControl;
using SyveTia.Automap.Core;
using SyveTia.Common;
using SyveTia.Publish.Core.Deployment;
using SyveTia.Publish.Core.Project;

namespace AutomapAdmin.UI
{
    /// <summary>
    /// Edits a workspace's deploy destinations in two tabs. <b>Workspace</b> lists the shared destinations.
    /// <b>Local</b> opens the deploy editor for this workstation, and the selected folder or S3 destination can be
    /// copied from it to the Workspace list. The local editor only saves when its own tab was opened.
    /// </summary>
    public class DeployDestinationsForm : BaseWindow
    {
        private const string WorkspaceTabKey = "Workspace";
        private const string LocalTabKey = "Local";

        private readonly AutomapWorkspace mWorkspace;
        private WorkspaceDestinationsEditor mDestinations;
        private DeployEditor mLocal;
        private UltraTabControl mTabs;
        private Button mCopyButton;
        private bool mLocalOpened;

        /// <summary>
        /// Creates the form. <paramref name="formatTarget"/>, when given, is registered as the current
        /// <see cref="FormatTarget"/> service while the form is open.
        /// </summary>
        public DeployDestinationsForm(AutomapWorkspace workspace, FormatTarget formatTarget)
        {
            this.mWorkspace = workspace;
            // Removing first means a FormatTarget left by an earlier caller is never kept; with a
            // null argument the form runs with no FormatTarget service at all.
            SyveTiaContainerApplication.RemoveService<FormatTarget>();
            if (formatTarget != null)
            {
                SyveTiaContainerApplication.AddService<FormatTarget>(formatTarget);
            }
            // BuildLayout must run before ShowJobsFolder, because mDestinations is only created
            // inside BuildWorkspacePage.
            this.BuildLayout();
            this.mDestinations.ShowJobsFolder(this.JobsFolder);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Undoes the registration made in the constructor, so the service lives only as
                // long as the form.
                SyveTiaContainerApplication.RemoveService<FormatTarget>();
            }
            base.Dispose(disposing);
        }

        /// <summary>Old destination name -> new name.</summary>
        public IDictionary<string, string> Renames => this.mDestinations.Renames;

        /// <summary>Destinations first created in this session.</summary>
        public ICollection<string> AddedNames => this.mDestinations.AddedNames;

        /// <summary>This workspace's normalized Job Logs folder.</summary>
        private string JobsFolder => AutomapWorkspace.NormalizeDirectory(this.mWorkspace.JobsDirectory);

        private void BuildLayout()
        {
            this.SuspendLayout();
            this.Text = Strings.DeployDestinationsTitleFormat(AutomapUIWorkspaces.GetDisplayName(this.mWorkspace));
            this.Font = new Font("Tahoma", 8.25f);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ClientSize = new Size(580, 470);

            this.mTabs = new UltraTabControl();
            ((System.ComponentModel.ISupportInitialize)this.mTabs).BeginInit();
            Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage sharedPage = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            Infragistics.Win.UltraWinTabControl.UltraTabPageControl workspacePage = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            Infragistics.Win.UltraWinTabControl.UltraTabPageControl localPage = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.mTabs.Controls.Add(sharedPage);
            this.mTabs.Controls.Add(workspacePage);
            this.mTabs.Controls.Add(localPage);
            this.mTabs.SharedControlsPage = sharedPage;
            Infragistics.Win.UltraWinTabControl.UltraTab workspaceTab = new Infragistics.Win.UltraWinTabControl.UltraTab();
            workspaceTab.Key = WorkspaceTabKey;
            workspaceTab.Text = Strings.WorkspaceTab;
            workspaceTab.TabPage = workspacePage;
            Infragistics.Win.UltraWinTabControl.UltraTab localTab = new Infragistics.Win.UltraWinTabControl.UltraTab();
            localTab.Key = LocalTabKey;
            localTab.Text = Strings.LocalTab;
            localTab.TabPage = localPage;
            this.mTabs.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] { workspaceTab, localTab });
            // With the 580x470 client size the tabs sit at (10,10) and measure 560x416, ending at
            // y=426 and leaving a 44-pixel strip at the bottom for the buttons.
            this.mTabs.SetBounds(10, 10, this.ClientSize.Width - 20, this.ClientSize.Height - 54);
            this.mTabs.SelectedTabChanged += this.Tabs_SelectedTabChanged;
            ((System.ComponentModel.ISupportInitialize)this.mTabs).EndInit();

            this.BuildWorkspacePage(workspacePage);
            this.BuildLocalPage(localPage);

            Button okButton = new Button();
            okButton.Text = Strings.OK;
            okButton.Size = new Size(80, 24);
            // Right-aligns OK beside Cancel with a 6-pixel gap: 580-10-80-6-80 = 404, while Cancel
            // lands at 580-10-80 = 490 and ends at 570; both sit at y = 470-34 = 436.
            okButton.Location = new Point(this.ClientSize.Width - 10 - 80 - 6 - 80, this.ClientSize.Height - 34);
            // OK sets no DialogResult, so the form stays open until OkButton_Click closes it; this
            // lets a failed save keep the dialog up.
            okButton.Click += this.OkButton_Click;

            Button cancelButton = new Button();
            cancelButton.Text = Strings.Cancel;
            cancelButton.Size = new Size(80, 24);
            cancelButton.Location = new Point(this.ClientSize.Width - 10 - 80, this.ClientSize.Height - 34);
            cancelButton.DialogResult = DialogResult.Cancel;

            this.Controls.Add(this.mTabs);
            this.Controls.Add(okButton);
            this.Controls.Add(cancelButton);
            this.AcceptButton = okButton;
            this.CancelButton = cancelButton;
            this.ResumeLayout(true);
        }

        private void BuildWorkspacePage(UltraTabPageControl page)
        {
            TableLayoutPanel table = NewPageTable();

            Label help = new Label();
            help.Text = Strings.WorkspaceDestinationsHelp;
            help.AutoSize = true;
            // A maximum height of 0 leaves the height free, so the auto-sized label wraps at 530
            // pixels instead of widening the table.
            help.MaximumSize = new Size(530, 0);
            help.Margin = new Padding(3, 3, 3, 6);
            table.Controls.Add(help, 0, 0);

            this.mDestinations = new WorkspaceDestinationsEditor();
            var list = this.mDestinations.List;
            list.Dock = DockStyle.Fill;
            table.Controls.Add(list, 0, 1);

            var note = this.mDestinations.Note;
            note.AutoSize = true;
            note.MaximumSize = new Size(530, 0);
            note.Margin = new Padding(3, 0, 3, 4);
            table.Controls.Add(note, 0, 2);

            page.Controls.Add(table);
        }

        private void BuildLocalPage(UltraTabPageControl page)
        {
            TableLayoutPanel table = NewPageTable();

            Label help = new Label();
            help.Text = Strings.LocalDestinationsHelp;
            help.AutoSize = true;
            help.MaximumSize = new Size(530, 0);
            help.Margin = new Padding(3, 3, 3, 6);
            table.Controls.Add(help, 0, 0);

            this.mLocal = new DeployEditor();
            this.mLocal.Dock = DockStyle.Fill;
            table.Controls.Add(this.mLocal, 0, 1);

            this.mCopyButton = new Button();
            this.mCopyButton.Text = string.Format(Strings.CopyToWorkspace, AutomapUIWorkspaces.GetDisplayName(this.mWorkspace));
            this.mCopyButton.AutoSize = true;
            // Disabled until the local editor reports a selection through SelectionChanged.
            this.mCopyButton.Enabled = false;
            this.mCopyButton.Margin = new Padding(3, 6, 3, 4);
            this.mCopyButton.Click += this.CopyButton_Click;
            table.Controls.Add(this.mCopyButton, 0, 2);

            this.mLocal.SelectionChanged += (sender, args) =>
            {
                string ignoredName;
                IDeploySetting ignoredSetting;
                // Only the bool result of GetSelected is used here, to enable the button whenever
                // something is selected and disable it otherwise.
                this.mCopyButton.Enabled = this.mLocal.GetSelected(out ignoredName, out ignoredSetting);
            };

            page.Controls.Add(table);
        }

        private static TableLayoutPanel NewPageTable()
        {
            // Three rows: auto-sized help text on top, the editor taking all remaining height, and
            // an auto-sized note or button at the bottom.
            return new TableLayoutPanel
            {
                Dock = DockStyle.Fill,
                Padding = new Padding(6),
                ColumnCount = 1,
                RowCount = 3,
                ColumnStyles = { new ColumnStyle(SizeType.Percent, 100f) },
                RowStyles = { new RowStyle(SizeType.AutoSize), new RowStyle(SizeType.Percent, 100f), new RowStyle(SizeType.AutoSize) },
            };
        }

        private void CopyButton_Click(object sender, EventArgs e)
        {
            string name;
            IDeploySetting setting;
            // The selection is read again on click rather than trusting the button state, and
            // nothing happens without one.
            if (!this.mLocal.GetSelected(out name, out setting))
            {
                return;
            }
            // Only folder and S3 destinations may be copied to the shared workspace.
            if (!(setting is FolderDeploySetting) && !(setting is S3DeploySetting))
            {
                MessageBox.Show(this, ErrorsAndAlert.WorkspaceTransportNotAllowed, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // A clone is handed over instead of the instance held by the local editor; the view
            // switches to the Workspace tab only when AddCopy reports the copy was added.
            if (this.mDestinations.AddCopy(this, name, (IDeploySetting)((ICloneable)setting).Clone()))
            {
                this.mTabs.SelectedTab = this.mTabs.Tabs[WorkspaceTabKey];
            }
        }

        private void Tabs_SelectedTabChanged(object sender, SelectedTabChangedEventArgs e)
        {
            if (e.Tab != null && e.Tab.Key == LocalTabKey)
            {
                // The flag is never cleared, so one visit to the Local tab is enough for OK to
                // save the local editor.
                this.mLocalOpened = true;
            }
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            try
            {
                // A false result or an exception from the workspace save returns before the local
                // save, leaving the dialog open with nothing closed.
                if (!this.mDestinations.Save(this, this.JobsFolder))
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ErrorsAndAlert.WorkspaceDestinationsSaveFailedFormat(ex.Message), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (this.mLocalOpened)
            {
                try
                {
                    // A failure here only shows a warning; the dialog still closes with OK because
                    // the workspace list has already been saved.
                    this.mLocal.Save();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, ErrorsAndAlert.LocalDestinationsSaveFailedFormat(ex.Message), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
