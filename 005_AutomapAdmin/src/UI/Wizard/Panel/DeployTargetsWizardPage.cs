/*
 * Lists named deploy destinations in a grid and lets the user add, edit, remove or move them,
 * working on one of two collections. With a job, the collection is the job's inline destinations;
 * without one, it is a collection passed in by the caller. The rows in mRows are wrappers over the
 * collection's entries, and every edit changes both the collection and the wrapper, so the two
 * stay in step. Each button handler finds the selected row, opens an editor dialog where needed,
 * writes the result, and then raises SettingsChanged. AddingDestination lets a listener cancel an
 * add before any dialog opens.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using AutomapAdmin.Resources;
using AutomapAdmin.UI.Controls;
using Infragistics.Win.UltraWinGrid;
using SyveTia.Automap.Core;
using SyveTia.Common;
using SyveTia.Common.InfragisticsNA.Controls;
using SyveTia.Common.InfragisticsNA.UltraWinGrid;
using SyveTia.Publish.Core.Deployment;

namespace AutomapAdmin.UI.Wizard.Panel
{
    // Single page that lists either job-embedded deploy targets or a set of deploy settings. With a job it
    // reads Job.InlineDeploySettings; without it, it reads a caller-supplied collection and can show a
    // header note. Changes raise SettingsChanged and the caller saves.
    public class DeployTargetsWizardPage : WizardPageBase
    {
        /// <summary>
        /// Decides which view the page shows: when set, the page shows the job view with a Move
        /// button, and when null it shows the Add Folder and Add S3 buttons.
        /// </summary>
        private Job mJob;
        /// <summary>
        /// Used only when there is no job; the constructor and LoadSettings replace null with an
        /// empty collection.
        /// </summary>
        private DeploySettingCollection mSettings;
        /// <summary>
        /// Binding source for the grid, one wrapper per collection entry, kept in the collection's
        /// enumeration order.
        /// </summary>
        private BindingList<InlineDeployTargetRow> mRows;
        private Label mHeaderNote;
        private ToolbarStrip mButtonStrip;
        private UltraGrid mTargetsGrid;
        private Button mAddFolderButton;
        private Button mAddS3Button;
        private Button mEditButton;
        private Button mRemoveButton;
        private Button mMoveButton;
        private ToolTip mToolTip;
        /// <summary>
        /// Captions are read from resources before the grid exists and applied later in
        /// TargetsGrid_InitializeLayout.
        /// </summary>
        private string mNameColumnCaption;
        private string mTransportColumnCaption;
        private string mPageTitle;

        public override string Title { get { return mPageTitle; } }

        // The collection this page edits: the job's inline destinations, or the collection
        // supplied at construction.
        public DeploySettingCollection Settings
        {
            // In the job view this returns null until EnsureCollection creates a collection, so
            // readers check for null.
            get { return mJob == null ? mSettings : mJob.InlineDeploySettings; }
        }

        public event EventHandler SettingsChanged;
        /// <summary>
        /// Raised before an add dialog opens; a handler that sets Cancel stops the add.
        /// </summary>
        public event CancelEventHandler AddingDestination;

        /// <summary>
        /// Starts true, so the first layout always reserves room for the header note.
        /// </summary>
        private bool mShowHeader = true;

        public DeployTargetsWizardPage(Job job)
        {
            mJob = job;
            mRows = new BindingList<InlineDeployTargetRow>();
            // InitializeComponent must run before LoadRows, because LoadRows binds to
            // mTargetsGrid, which InitializeComponent creates.
            InitializeComponent();
            LoadRows();
        }

        public DeployTargetsWizardPage(DeploySettingCollection settings, string headerNote)
        {
            // A null collection becomes an empty one, so the add and remove paths always have a
            // collection to write to.
            mSettings = settings ?? new DeploySettingCollection();
            mRows = new BindingList<InlineDeployTargetRow>();
            InitializeComponent();
            // A null note keeps the default resource text and leaves the note visible.
            if (headerNote != null)
            {
                mHeaderNote.Text = headerNote;
                // An empty note hides the header; the layout is then run again so the strip and
                // grid move up into its space.
                mShowHeader = headerNote.Length > 0;
                mHeaderNote.Visible = mShowHeader;
                LayoutControls();
            }
            LoadRows();
        }

        // Re-targets this page at a different collection.
        public void LoadSettings(DeploySettingCollection settings)
        {
            // Clearing the rows first stops the old collection's entries from staying in the grid
            // next to the new ones.
            mSettings = settings ?? new DeploySettingCollection();
            mRows.Clear();
            LoadRows();
        }

        /// <summary>
        /// Builds every control and reads the resource text; it uses mJob, so the job must be
        /// assigned before this runs.
        /// </summary>
        private void InitializeComponent()
        {
            ResourceManager resources = new ResourceManager(typeof(DeployTargetsWizardPage));

            mPageTitle = GetString(resources, "PageTitle", "Job Deploy Destinations");
            bool hasJob = mJob != null;
            mNameColumnCaption = GetString(resources, "NameColumn", "Name");
            mTransportColumnCaption = GetString(resources, "TransportColumn", "Deployment Type");

            SuspendLayout();

            mHeaderNote = new Label();
            mHeaderNote.Text = GetString(resources, "HeaderNote",
                "Destinations stored in this job file. They are used ahead of the workspace's and local destinations of the same name. New destinations are added to the workspace; Move to Workspace shares one with every job in the workspace.");

            mTargetsGrid = new UltraGrid();
            mTargetsGrid.InitializeLayout += TargetsGrid_InitializeLayout;
            mTargetsGrid.DoubleClickRow += TargetsGrid_DoubleClickRow;

            mToolTip = new ToolTip();

            mAddFolderButton = CreateIconButton(Properties.Resources.FolderSmall,
                GetString(resources, "AddFolder", "Add Folder..."), AddFolderButton_Click);
            mAddS3Button = CreateIconButton(Properties.Resources.S3Deploy,
                GetString(resources, "AddS3", "Add Amazon S3..."), AddS3Button_Click);
            mEditButton = CreateIconButton(Properties.Resources.EditSmall,
                GetString(resources, "EditButton", "Edit..."), EditButton_Click);
            mRemoveButton = CreateIconButton(Properties.Resources.DeleteSmall,
                GetString(resources, "RemoveButton", "Remove"), RemoveButton_Click);
            mMoveButton = new Button();
            mMoveButton.Text = string.Format(Strings.MoveToWorkspace,
                AutomapUIWorkspaces.GetDisplayName(AutomapUIWorkspaces.ForJob(hasJob ? mJob.Path : null)));
            mMoveButton.AutoSize = true;
            mMoveButton.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            mMoveButton.UseVisualStyleBackColor = true;
            mMoveButton.Click += MoveButton_Click;

            // The job view offers moving a destination into the workspace; the other view offers
            // adding destinations.
            mAddFolderButton.Visible = !hasJob;
            mAddS3Button.Visible = !hasJob;
            mMoveButton.Visible = hasJob;

            mButtonStrip = new ToolbarStrip();
            mButtonStrip.Controls.Add(mAddFolderButton);
            mButtonStrip.Controls.Add(mAddS3Button);
            mButtonStrip.Controls.Add(mMoveButton);
            mButtonStrip.Controls.Add(mEditButton);
            mButtonStrip.Controls.Add(mRemoveButton);

            Controls.Add(mHeaderNote);
            Controls.Add(mButtonStrip);
            Controls.Add(mTargetsGrid);

            Size = new Size(576, 304);
            LayoutControls();
            ResumeLayout(false);
        }

        // Places the header note over the top of the page, the icon strip just below it, and the
        // targets grid filling the rest.
        private void LayoutControls()
        {
            // Resize events can arrive before InitializeComponent has created the controls, and
            // this guard makes those early calls do nothing.
            if (mTargetsGrid == null)
            {
                return;
            }
            int margin = 8;
            int top = 0;
            if (mShowHeader)
            {
                // The note's height comes from its wrapped text at the available width, plus 4
                // pixels of padding.
                int noteHeight = mHeaderNote.GetPreferredSize(new Size(ClientSize.Width - (margin * 2), 0)).Height + 4;
                mHeaderNote.SetBounds(margin, margin, ClientSize.Width - (margin * 2), noteHeight);
                top = margin + noteHeight + 4;
            }

            int stripHeight = 30;
            mButtonStrip.SetBounds(0, top, ClientSize.Width, stripHeight);
            // This centres the 24-pixel icons in the 30-pixel strip, giving an offset of 3.
            int iconTop = (stripHeight - 24) / 2;
            int stripRight = mButtonStrip.Width - margin;
            // Icons are placed from the right edge. On a 576-wide page stripRight is 568, so
            // Remove sits at 544, Edit at 512, S3 at 484 and Folder at 456.
            mRemoveButton.SetBounds(stripRight - 24, iconTop, 24, 24);
            mEditButton.SetBounds(stripRight - 48 - 8, iconTop, 24, 24);
            mAddS3Button.SetBounds(stripRight - 72 - 12, iconTop, 24, 24);
            mAddFolderButton.SetBounds(stripRight - 96 - 16, iconTop, 24, 24);
            Size moveSize = mMoveButton.GetPreferredSize(Size.Empty);
            // The Move button keeps its text-based size and ends 8 pixels to the left of Edit,
            // taking the space the add icons use in the other view.
            mMoveButton.SetBounds(mEditButton.Left - 8 - moveSize.Width, (stripHeight - moveSize.Height) / 2,
                moveSize.Width, moveSize.Height);

            int gridTop = top + stripHeight + 4;
            // The grid always keeps a height of at least 60 pixels, even when the page is too
            // short for it.
            mTargetsGrid.SetBounds(margin, gridTop, ClientSize.Width - (margin * 2), Math.Max(60, ClientSize.Height - gridTop - margin));
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            LayoutControls();
        }

        // A flat picture button for the row-actions toolbar.
        private Button CreateIconButton(Image image, string tooltip, EventHandler onClick)
        {
            Button button = new Button();
            button.FlatStyle = FlatStyle.Flat;
            button.FlatAppearance.BorderSize = 0;
            button.FlatAppearance.MouseOverBackColor = SystemColors.ControlLight;
            button.BackColor = Color.Transparent;
            button.Image = image;
            button.Size = new Size(24, 24);
            button.Click += onClick;
            // The label is shown only as a tooltip, since the button displays nothing but an
            // image.
            mToolTip.SetToolTip(button, tooltip);
            return button;
        }

        // Reads a localized string from this page's resources, falling back when the entry is absent.
        private static string GetString(ResourceManager resources, string key, string fallback)
        {
            try
            {
                string value = resources.GetString(key);
                // An empty value counts as missing, so the fallback is used for it as well.
                return string.IsNullOrEmpty(value) ? fallback : value;
            }
            catch (MissingManifestResourceException)
            {
                return fallback;
            }
        }

        /// <summary>
        /// Runs when the grid binds to mRows; the column keys are the wrapper's public property
        /// names.
        /// </summary>
        private void TargetsGrid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            UltraGridBand band = e.Layout.Bands[0];
            e.Layout.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            e.Layout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            e.Layout.Appearance.BackColor = SystemColors.Window;
            e.Layout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;
            e.Layout.ScrollBounds = ScrollBounds.ScrollToLastItem;
            e.Layout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.None;
            e.Layout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.None;
            e.Layout.Override.HeaderAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
            e.Layout.Override.HeaderClickAction = HeaderClickAction.SortSingle;
            e.Layout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.True;
            e.Layout.Override.SelectTypeRow = SelectType.Single;
            e.Layout.Override.CellClickAction = CellClickAction.RowSelect;
            // The grid is read-only; changes are made only through the editor dialogs.
            e.Layout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;

            UltraGridColumn nameColumn = band.Columns["Name"];
            nameColumn.Header.Caption = mNameColumnCaption;
            nameColumn.Width = 240;
            UltraGridColumn transportColumn = band.Columns["Transport"];
            transportColumn.Header.Caption = mTransportColumnCaption;
            transportColumn.Width = 130;
        }

        private void LoadRows()
        {
            if (Settings != null)
            {
                foreach (DictionaryEntry entry in Settings)
                {
                    // Each key is cast to string and each value to IDeploySetting; an entry of any
                    // other type throws InvalidCastException.
                    mRows.Add(new InlineDeployTargetRow((string)entry.Key, (IDeploySetting)entry.Value));
                }
            }
            // Rebinding after a load makes the grid show the newly filled list.
            mTargetsGrid.SetDataBinding(mRows, string.Empty);
        }

        private DeploySettingCollection EnsureCollection()
        {
            // Without a job, mSettings is never null, so it is returned as is.
            if (mJob == null)
            {
                return mSettings;
            }
            if (mJob.InlineDeploySettings == null)
            {
                // Creates the job's collection on first use, so the first destination in a job has
                // a place to go.
                mJob.InlineDeploySettings = new DeploySettingCollection();
            }
            return mJob.InlineDeploySettings;
        }

        private void OnSettingsChanged()
        {
            EventHandler handler = SettingsChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        // Resolves the target grid's current row to its backing row object and index.
        private InlineDeployTargetRow GetSelectedRow(out int index)
        {
            index = -1;
            UltraGridRow activeRow = mTargetsGrid.ActiveRow;
            // If no row is active, it falls back to the first selected row.
            if (activeRow == null && mTargetsGrid.Selected.Rows.Count > 0)
            {
                activeRow = mTargetsGrid.Selected.Rows[0];
            }
            InlineDeployTargetRow row = activeRow == null ? null : activeRow.ListObject as InlineDeployTargetRow;
            if (row != null)
            {
                // The index is the position in mRows, which RemoveRow and ResetItem use; it is -1
                // when nothing is selected.
                index = mRows.IndexOf(row);
            }
            return row;
        }

        private bool OnAddingDestination()
        {
            CancelEventHandler handler = AddingDestination;
            if (handler == null)
            {
                // With no listener, adding is always allowed.
                return true;
            }
            CancelEventArgs e = new CancelEventArgs();
            handler(this, e);
            return !e.Cancel;
        }

        private void AddFolderButton_Click(object sender, EventArgs e)
        {
            if (!OnAddingDestination())
            {
                return;
            }
            // The dialog gets the whole collection, presumably to check the chosen name against
            // existing entries.
            DeploySettingCollection settings = EnsureCollection();
            using (FolderDeployEditorDialog dialog = new FolderDeployEditorDialog(settings))
            {
                if (dialog.ShowDialog(FindForm()) == DialogResult.OK)
                {
                    FolderDeploySetting setting = new FolderDeploySetting();
                    setting.Configuration = dialog.Path;
                    // The new entry goes into the collection and into mRows, so the grid shows it
                    // without reloading.
                    settings.Add(dialog.DeployName, setting);
                    mRows.Add(new InlineDeployTargetRow(dialog.DeployName, setting));
                    OnSettingsChanged();
                }
            }
        }

        private void AddS3Button_Click(object sender, EventArgs e)
        {
            if (!OnAddingDestination())
            {
                return;
            }
            DeploySettingCollection settings = EnsureCollection();
            using (S3DeployEditorDialog dialog = new S3DeployEditorDialog(settings))
            {
                if (dialog.ShowDialog(FindForm()) == DialogResult.OK)
                {
                    S3DeploySetting setting = new S3DeploySetting();
                    setting.BucketUri = dialog.BucketUri;
                    setting.Region = dialog.RegionName;
                    setting.ProfileName = dialog.ProfileName;
                    setting.DistributionId = dialog.DistributionId;
                    setting.DryRun = dialog.DryRun;
                    // Copies each dialog field onto a new S3 setting before storing it under the
                    // chosen name.
                    settings.Add(dialog.DeployName, setting);
                    mRows.Add(new InlineDeployTargetRow(dialog.DeployName, setting));
                    OnSettingsChanged();
                }
            }
        }

        private void EditButton_Click(object sender, EventArgs e)
        {
            EditSelected();
        }

        private void TargetsGrid_DoubleClickRow(object sender, DoubleClickRowEventArgs e)
        {
            EditSelected();
        }

        private void EditSelected()
        {
            int index;
            InlineDeployTargetRow row = GetSelectedRow(out index);
            if (row == null)
            {
                return;
            }
            DeploySettingCollection settings = EnsureCollection();
            // Only folder and S3 settings have editors; for any other type of setting the method
            // does nothing.
            FolderDeploySetting folderSetting = row.Setting as FolderDeploySetting;
            S3DeploySetting s3Setting = row.Setting as S3DeploySetting;
            if (folderSetting != null)
            {
                using (FolderDeployEditorDialog dialog = new FolderDeployEditorDialog(row.Name, folderSetting.Configuration, settings))
                {
                    if (dialog.ShowDialog(FindForm()) == DialogResult.OK)
                    {
                        folderSetting.Configuration = dialog.Path;
                        CommitRename(row, dialog.DeployName, folderSetting, settings);
                        // The wrapper raises no change events, so ResetItem is what makes the grid
                        // redraw the changed name and type.
                        mRows.ResetItem(index);
                        OnSettingsChanged();
                    }
                }
            }
            else if (s3Setting != null)
            {
                using (S3DeployEditorDialog dialog = new S3DeployEditorDialog(row.Name, s3Setting, settings))
                {
                    if (dialog.ShowDialog(FindForm()) == DialogResult.OK)
                    {
                        s3Setting.BucketUri = dialog.BucketUri;
                        s3Setting.Region = dialog.RegionName;
                        s3Setting.ProfileName = dialog.ProfileName;
                        s3Setting.DistributionId = dialog.DistributionId;
                        s3Setting.DryRun = dialog.DryRun;
                        CommitRename(row, dialog.DeployName, s3Setting, settings);
                        mRows.ResetItem(index);
                        OnSettingsChanged();
                    }
                }
            }
        }

        // Applies a dialog outcome, re-keying the collection entry when the name changed.
        private static void CommitRename(InlineDeployTargetRow row, string newName, IDeploySetting setting, DeploySettingCollection settings)
        {
            // The comparison is ordinal, so a rename that only changes letter case still re-keys
            // the entry. The same setting object is stored under the new key.
            if (!string.Equals(row.Name, newName, StringComparison.Ordinal))
            {
                settings.Remove(row.Name);
                settings.Add(newName, setting);
            }
            // The wrapper is updated in every case, so its Name matches the collection key
            // afterwards.
            row.Update(newName, setting);
        }

        // Moves the selected destination into the job's workspace under the same name, then drops
        // it from this job's collection.
        private void MoveButton_Click(object sender, EventArgs e)
        {
            int index;
            InlineDeployTargetRow row = GetSelectedRow(out index);
            // Moving only makes sense in the job view; without a job the click does nothing.
            if (row == null || mJob == null)
            {
                return;
            }
            AutomapWorkspace workspace = AutomapUIWorkspaces.ForJob(mJob.Path);
            // If the workspace write fails or is declined, the destination stays in the job.
            if (!WorkspaceDestinationWriter.Add(FindForm(), workspace, row.Name, row.Setting))
            {
                return;
            }
            RemoveRow(row, index);
        }

        private void RemoveButton_Click(object sender, EventArgs e)
        {
            int index;
            InlineDeployTargetRow row = GetSelectedRow(out index);
            if (row == null)
            {
                return;
            }
            RemoveRow(row, index);
        }

        private void RemoveRow(InlineDeployTargetRow row, int index)
        {
            // Removes the entry by name from whichever collection Settings points at.
            if (Settings != null)
            {
                Settings.Remove(row.Name);
            }
            mRows.Remove(row);
            OnSettingsChanged();
            if (mRows.Count > 0)
            {
                // Selects the row now at the removed position, or the last row if the removed one
                // was last. For example, removing index 2 of 3 rows selects index 1.
                UltraGridUtil.SelectGridItem(mTargetsGrid, Math.Min(index, mRows.Count - 1));
            }
        }
    }

    // Grid-row wrapper giving the data binding a Name/Transport pair over a named deploy setting.
    public class InlineDeployTargetRow
    {
        private string mName;
        private IDeploySetting mSetting;

        public InlineDeployTargetRow(string name, IDeploySetting setting)
        {
            mName = name;
            mSetting = setting;
        }

        public string Name { get { return mName; } }
        /// <summary>
        /// Worked out on every read from the setting's Action, so it follows edits made to the
        /// setting.
        /// </summary>
        public string Transport { get { return ResourceUtil.GetActionDisplayString(mSetting.Action); } }

        internal IDeploySetting Setting { get { return mSetting; } }

        // Replaces the display name and backing setting in place after the editor dialog applies.
        internal void Update(string name, IDeploySetting setting)
        {
            // Lets CommitRename change the wrapper in place, so its position in mRows does not
            // change.
            mName = name;
            mSetting = setting;
        }
    }
}
