/*
 * Lists the named deployment targets from the publisher preferences in a two-column grid and lets
 * the user add, edit, rename and delete them. OnLoad copies the preference settings into
 * mSettings, and each grid row keeps its setting object in Tag, so an edit changes the object that
 * mSettings also holds; renames and deletes update both the collection key and the grid row. New
 * targets come from the hidden toolbars manager's popup menu, opened through the drop-down button,
 * and ConfigureDeployments chooses which of its Folder, S3 and Custom entries appear. The stored
 * preferences change only when Save writes the copy to disk and reloads it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using SyveTia.Common;
using SyveTia.Publish.Core;
using SyveTia.Publish.Core.Deployment;
using SyveTia.Publish.Core.Project;
using AutomapAdmin.Resources;
using Infragistics.Win;
using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;

namespace AutomapAdmin.UI.Controls
{
    public partial class DeployEditor : UserControl
    {
        /// <summary>
        /// Key for both the grid column and the data-source column that hold the deployment's name.
        /// The edit, delete and selection code all read the name from this column.
        /// </summary>
        private const string NameColumnKey = "Name";
        /// <summary>
        /// Key for the column that holds the setting's Action string. EditRow compares this raw
        /// value to choose an editor, even though the cell shows a display string.
        /// </summary>
        private const string DeployTypeColumnKey = "DeploymentType";

        /// <summary>
        /// Stays null when no FormatTarget service is available. Every Custom path checks for it
        /// first or runs only after it has been set.
        /// </summary>
        private FormatTarget mFormatTarget;
        private DeploySettingCollection mSettings;

        public event EventHandler SelectionChanged;

        public DeployEditor()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
            InitializeComponent();
            // Service lookups and menu setup are skipped in the designer. Without a format target,
            // ConfigureDeployments falls back to its default action list.
            if (!DesignMode)
            {
                mFormatTarget = SyveTiaContainerApplication.GetService<FormatTarget>();
                ConfigureDeployments();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                mDataSource.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Shows and enables each ButtonTool found in Tools.All whose key matches an allowed
        /// action, and hides and disables all the others. The popup menu tool is not a ButtonTool,
        /// so it is left as it is. For example, if the format allows only the folder action, only
        /// "Folder" stays usable, and "Custom" stays hidden until a format target lists its own
        /// DeploymentActionID.
        /// </summary>
        private void ConfigureDeployments()
        {
            List<string> actions;
            if (mFormatTarget != null)
            {
                actions = mFormatTarget.Format.Capabilities.DeploymentActions;
            }
            else
            {
                // Without a format target, folder and S3 are the only actions offered.
                actions = new List<string>();
                actions.Add(FolderDeploySetting.ACTION);
                actions.Add(S3DeploySetting.ACTION);
            }
            foreach (object o in ultraToolbarsManager1.Tools.All)
            {
                ButtonTool t = o as ButtonTool;
                if (t != null)
                {
                    bool show = false;
                    if (t.Key == "Folder" && actions.Contains(FolderDeploySetting.ACTION))
                    {
                        show = true;
                    }
                    else if (t.Key == "S3" && actions.Contains(S3DeploySetting.ACTION))
                    {
                        show = true;
                    }
                    else if (t.Key == "Custom" && mFormatTarget != null)
                    {
                        var actionID = mFormatTarget.Format.Capabilities.DeploymentActionID;
                        if (actions.Contains(actionID))
                        {
                            // The Custom entry takes its caption from the format's action id,
                            // because its designer caption is generic.
                            t.SharedProps.Caption = ResourceUtil.GetActionDisplayString(actionID);
                            show = true;
                        }
                    }
                    t.SharedProps.Visible = show;
                    t.SharedProps.Enabled = show;
                }
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            if (DesignMode)
            {
                return;
            }
            PublisherPreferences prefs = SyveTiaContainerApplication.GetService<PublisherPreferences>();
            // Edits go to a copy, so cancelling the surrounding UI leaves the shared preferences
            // unchanged until Save is called.
            mSettings = prefs.DeploySettings.Copy();
            // Maps each known action id to its display string, so the type cell shows readable
            // text while the cell value stays the raw id.
            ValueList vl = new ValueList();
            vl.ValueListItems.Add(FolderDeploySetting.ACTION, ResourceUtil.GetActionDisplayString(FolderDeploySetting.ACTION));
            vl.ValueListItems.Add(S3DeploySetting.ACTION, ResourceUtil.GetActionDisplayString(S3DeploySetting.ACTION));
            vl.ValueListItems.Add("wiki-confluence", ResourceUtil.GetActionDisplayString("wiki-confluence"));
            vl.ValueListItems.Add("wiki-mediawiki", ResourceUtil.GetActionDisplayString("wiki-mediawiki"));
            vl.ValueListItems.Add("wiki-moinmoin", ResourceUtil.GetActionDisplayString("wiki-moinmoin"));
            mGrid.DisplayLayout.Bands[0].Columns[DeployTypeColumnKey].ValueList = vl;
            // Each entry is keyed by deployment name, and its value is the setting. This gives one
            // grid row per entry.
            foreach (DictionaryEntry e2 in mSettings)
            {
                IDeploySetting s = (IDeploySetting)e2.Value;
                AddEntry((string)e2.Key, s);
            }
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DeployEditor));
            mGrid.DisplayLayout.Bands[0].Columns[DeployTypeColumnKey].Header.Caption = GetStringWithFallback(resources, "DeploymentTypeColumn", "Deployment Type");
            base.OnLoad(e);
        }

        /// <summary>
        /// Returns the resource string for key, or fallback when the string is null, empty or
        /// missing from the manifest. In that last case, GetString throws, and the exception is
        /// caught here.
        /// </summary>
        private static string GetStringWithFallback(ComponentResourceManager resources, string key, string fallback)
        {
            try
            {
                var value = resources.GetString(key);
                return string.IsNullOrEmpty(value) ? fallback : value;
            }
            catch (System.Resources.MissingManifestResourceException)
            {
                return fallback;
            }
        }

        /// <summary>
        /// Row values follow the data-source column order (name, then action). Tag keeps the
        /// setting object itself, which GetSelected and the edit methods read back.
        /// </summary>
        private void AddEntry(string key, IDeploySetting setting)
        {
            UltraDataRow row = mDataSource.Rows.Add(new object[] { key, setting.Action });
            row.Tag = setting;
        }

        /// <summary>
        /// Both buttons share this handler and tell each other apart by sender.
        /// </summary>
        private void Button_Click(object sender, EventArgs e)
        {
            if (mDeleteButton == sender)
            {
                DeleteSelected();
            }
            else if (mEditButton == sender)
            {
                EditSelected();
            }
        }

        public void Save()
        {
            // Writes the edited copy to the settings file, then reloads the shared preferences
            // from that file so that other readers see the changes.
            PublisherPreferences prefs = SyveTiaContainerApplication.GetService<PublisherPreferences>();
            mSettings.Serialize(prefs.DeploymentSettingsPath);
            prefs.DeploySettings.Load(prefs.DeploymentSettingsPath);
        }

        private void AfterSelectChange(object sender, AfterSelectChangeEventArgs e)
        {
            // Edit needs exactly one selected row, and Delete needs at least one. The handler then
            // raises SelectionChanged for outside listeners.
            mEditButton.Enabled = mGrid.Selected.Rows.Count == 1;
            mDeleteButton.Enabled = mGrid.Selected.Rows.Count > 0;
            if (SelectionChanged != null)
            {
                SelectionChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Returns true only when exactly one row is selected and its Tag holds an IDeploySetting.
        /// If the Tag check fails, name may already be filled even though the result is false.
        /// </summary>
        public bool GetSelected(out string name, out IDeploySetting setting)
        {
            name = null;
            setting = null;
            if (mGrid.Selected.Rows.Count != 1)
            {
                return false;
            }
            UltraDataRow row = mGrid.Selected.Rows[0].ListObject as UltraDataRow;
            if (row == null)
            {
                return false;
            }
            name = (string)row[NameColumnKey];
            setting = row.Tag as IDeploySetting;
            return setting != null;
        }

        private void EditSelected()
        {
            if (mGrid.Selected.Rows.Count == 0)
            {
                return;
            }
            // If several rows are selected, only the first is edited.
            UltraGridRow gridRow = mGrid.Selected.Rows[0];
            EditRow(gridRow);
        }

        /// <summary>
        /// Picks the editor from the row's stored action id. A type that matches none of the
        /// branches, such as a wiki action the current format does not declare, opens nothing.
        /// </summary>
        private void EditRow(UltraGridRow row)
        {
            string type = (string)row.Cells[DeployTypeColumnKey].Value;
            if (type == FolderDeploySetting.ACTION)
            {
                EditFolderDeployment(row);
            }
            else if (type == S3DeploySetting.ACTION)
            {
                EditS3Deployment(row);
            }
            else if (mFormatTarget != null && type == mFormatTarget.Format.Capabilities.DeploymentActionID)
            {
                EditCustomDeployment(row);
            }
        }

        private void EditFolderDeployment(UltraGridRow gridRow)
        {
            var dataRow = gridRow.ListObject as UltraDataRow;
            string name = gridRow.Cells[NameColumnKey].Value.ToString();
            IDeploySetting setting = dataRow.Tag as IDeploySetting;
            // The dialog gets mSettings along with the current name and path. On OK, the path is
            // written straight into the shared setting object.
            using (FolderDeployEditorDialog dialog = new FolderDeployEditorDialog(name, setting.Configuration, mSettings))
            {
                if (dialog.ShowDialog(FindForm()) == DialogResult.OK)
                {
                    setting.Configuration = dialog.Path;
                    // When the name changes, the setting is moved to the new key in mSettings and
                    // the grid's name cell is updated. This keeps later lookups by name in step
                    // with each other.
                    if (name != dialog.DeployName)
                    {
                        mSettings.Remove(name);
                        mSettings.Add(dialog.DeployName, setting);
                        dataRow[NameColumnKey] = dialog.DeployName;
                    }
                }
            }
        }

        private void EditS3Deployment(UltraGridRow gridRow)
        {
            var dataRow = gridRow.ListObject as UltraDataRow;
            string name = gridRow.Cells[NameColumnKey].Value.ToString();
            // Only an S3DeploySetting can fill this dialog. Any other Tag ends the edit without a
            // change.
            var setting = dataRow.Tag as IDeploySetting as S3DeploySetting;
            if (setting == null)
            {
                return;
            }
            using (S3DeployEditorDialog dialog = new S3DeployEditorDialog(name, setting, mSettings))
            {
                if (dialog.ShowDialog(FindForm()) == DialogResult.OK)
                {
                    setting.BucketUri = dialog.BucketUri;
                    setting.Region = dialog.RegionName;
                    setting.ProfileName = dialog.ProfileName;
                    setting.DistributionId = dialog.DistributionId;
                    setting.DryRun = dialog.DryRun;
                    if (name != dialog.DeployName)
                    {
                        mSettings.Remove(name);
                        mSettings.Add(dialog.DeployName, setting);
                        dataRow[NameColumnKey] = dialog.DeployName;
                    }
                }
            }
        }

        /// <summary>
        /// Works like the folder editor, but takes its values from the dialog's Configuration
        /// instead of its Path.
        /// </summary>
        private void EditCustomDeployment(UltraGridRow gridRow)
        {
            var dataRow = gridRow.ListObject as UltraDataRow;
            string name = gridRow.Cells[NameColumnKey].Value.ToString();
            var setting = dataRow.Tag as IDeploySetting;
            using (CustomDeployEditorDialog dialog = new CustomDeployEditorDialog(name, setting.Configuration, mSettings))
            {
                if (dialog.ShowDialog(FindForm()) == DialogResult.OK)
                {
                    setting.Configuration = dialog.Configuration;
                    if (name != dialog.DeployName)
                    {
                        mSettings.Remove(name);
                        mSettings.Add(dialog.DeployName, setting);
                        dataRow[NameColumnKey] = dialog.DeployName;
                    }
                }
            }
        }

        private void DeleteSelected()
        {
            // The index of the last selected row is taken before anything is removed, because
            // removal changes row indexes.
            int index = 0;
            if (mGrid.Selected.Rows.Count > 0)
            {
                index = mGrid.Selected.Rows[(mGrid.Selected.Rows.Count - 1)].Index;
            }
            else
            {
                return;
            }
            // The data rows are gathered first, so the loop below does not remove rows while
            // enumerating the grid's live selection.
            var dataRows = new List<UltraDataRow>();
            foreach (UltraGridRow gridRow in mGrid.Selected.Rows)
            {
                dataRows.Add(gridRow.ListObject as UltraDataRow);
            }
            foreach (UltraDataRow dataRow in dataRows)
            {
                // Each row is removed from mSettings by its name and from the data source. Without
                // this, the copy would still be saved with the deleted entry.
                mSettings.Remove((string)dataRow[NameColumnKey]);
                mDataSource.Rows.Remove(dataRow);
            }
            // Passes the index the last selected row had before deletion to the shared grid
            // helper.
            SyveTia.Common.InfragisticsNA.UltraWinGrid.UltraGridUtil.SelectGridItem(mGrid, index);
        }

        /// <summary>
        /// Builds a new setting from the chosen menu entry's dialog. If the dialog is cancelled,
        /// name and setting stay null, and nothing is added. The Custom branch uses mFormatTarget
        /// without checking it, which works only because ConfigureDeployments shows "Custom" only
        /// when a format target exists.
        /// </summary>
        private void ToolClick(object sender, ToolClickEventArgs e)
        {
            IDeploySetting setting = null;
            string name = null;
            if (e.Tool.Key == "Folder")
            {
                using (FolderDeployEditorDialog dialog = new FolderDeployEditorDialog(mSettings))
                {
                    if (dialog.ShowDialog(FindForm()) == DialogResult.OK)
                    {
                        setting = new FolderDeploySetting() { Configuration = dialog.Path };
                        name = dialog.DeployName;
                    }
                }
            }
            else if (e.Tool.Key == "S3")
            {
                using (S3DeployEditorDialog dialog = new S3DeployEditorDialog(mSettings))
                {
                    if (dialog.ShowDialog(FindForm()) == DialogResult.OK)
                    {
                        setting = new S3DeploySetting()
                        {
                            BucketUri = dialog.BucketUri,
                            Region = dialog.RegionName,
                            ProfileName = dialog.ProfileName,
                            DistributionId = dialog.DistributionId,
                            DryRun = dialog.DryRun
                        };
                        name = dialog.DeployName;
                    }
                }
            }
            else if (e.Tool.Key == "Custom")
            {
                using (CustomDeployEditorDialog dialog = new CustomDeployEditorDialog(mSettings))
                {
                    if (dialog.ShowDialog(FindForm()) == DialogResult.OK)
                    {
                        name = dialog.DeployName;
                        setting = new CustomDeploySetting(mFormatTarget.Format.Capabilities.DeploymentActionID, dialog.Configuration);
                    }
                }
            }
            // A new entry goes into both mSettings and the grid, so later edits and deletes can
            // find it in both places.
            if (name != null && setting != null)
            {
                mSettings.Add(name, setting);
                AddEntry(name, setting);
            }
        }

        private void Grid_DoubleClick(object sender, EventArgs e)
        {
            // The helper returns the row last entered in the grid. Null, such as for a click
            // outside any row, leaves nothing to edit.
            UltraGridRow lastRow = SyveTia.Common.InfragisticsNA.UltraWinGrid.UltraGridUtil.GetLastEnteredRow(mGrid);
            if (lastRow != null)
            {
                EditRow(lastRow);
            }
        }
    }
}
