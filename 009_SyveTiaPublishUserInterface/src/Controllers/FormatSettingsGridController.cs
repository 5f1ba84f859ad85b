using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win.UltraWinGrid;

using SyveTia.Publish.Core.FormatTraitInfo;
using SyveTia.Publish.Core.Project;
using SyveTia.Publish.Core.Resources;
using SyveTia.Publish.UserInterface.Dialogs;

using SyveTia.Common;

namespace SyveTia.Publish.UserInterface.Controllers
{
    public class FormatSettingsGridController : FormatTraitGridControllerBase
    {
        private Configuration mTargetConfiguration;
        private ConfigurationSettingCollection mSettings;
        private ConfigurationSettingCollection mActualSettings;
        private readonly UltraDataColumn mDataNameColumn;
        private readonly UltraDataColumn mDataValueColumn;
        private readonly UltraDataColumn mDataGroupColumn;

        public override string NameColumnKey
        {
            get { return mDataNameColumn.Key; }
        }

        public override string ValueColumnKey
        {
            get { return mDataValueColumn.Key; }
        }

        public override string SourceColumnKey
        {
            // This grid has no source column; callers must not request it.
            get { throw new NotSupportedException(); }
        }

        private readonly string SettingsBand = "Format Settings";

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1859:UseConcreteTypesWhenPossible")]	// would need to change mGrid
        public FormatSettingsGridController(IProjectWindow  projectWindow, UltraGrid grid)
            : base(projectWindow, grid)
        {
            // The band key must match the data member passed to SetDataBinding below.
            mDataSource.Band.Key = SettingsBand;

            mDataNameColumn = mDataSource.Band.Columns.Add("Setting", typeof(string));
            mDataNameColumn.ReadOnly = Infragistics.Win.DefaultableBoolean.True;

            mDataValueColumn = mDataSource.Band.Columns.Add("Value", typeof(string));
            mDataValueColumn.DefaultValue = string.Empty;

            mDataGroupColumn = mDataSource.Band.Columns.Add("Category", typeof(string));
            mDataGroupColumn.DefaultValue = string.Empty;

            // Bind before configuring DisplayLayout.Bands[0], which exists only after binding.
            grid.SetDataBinding(mDataSource, SettingsBand);

            // OnCellChange together with Row.Update in Grid_CellChange pushes each keystroke to
            // the data source, so CellDataUpdated runs per change rather than on leaving the row.
            grid.UpdateMode = UpdateMode.OnCellChange;
            grid.CellChange += Grid_CellChange;

            grid.DisplayLayout.ViewStyle = ViewStyle.MultiBand;
            grid.DisplayLayout.ViewStyleBand = ViewStyleBand.OutlookGroupBy;
            grid.DisplayLayout.GroupByBox.Hidden = true;
            grid.DisplayLayout.Override.GroupByRowDescriptionMask = "[value]";

            UltraGridColumn column = grid.DisplayLayout.Bands[0].Columns[mDataNameColumn.Key];
            column.Header.Caption = SyveTia.Publish.UserInterface.Resources.Strings.Setting;
            column.Header.Appearance.TextHAlign = Infragistics.Win.HAlign.Left;
            column.CellActivation = Activation.ActivateOnly;
            column.SortIndicator = SortIndicator.Ascending;

            column = grid.DisplayLayout.Bands[0].Columns[mDataValueColumn.Key];
            column.Header.Caption = SyveTia.Publish.UserInterface.Resources.Strings.Value;
            column.Header.Appearance.TextHAlign = Infragistics.Win.HAlign.Left;

            column = grid.DisplayLayout.Bands[0].Columns[mDataGroupColumn.Key];
            column.HiddenWhenGroupBy = Infragistics.Win.DefaultableBoolean.True;
            // Groups are sorted by localized category name rather than by the raw cell text.
            column.SortComparer = CategoryComparer.Default;
            // Sorting by the category column with groupBy set to true makes it the Outlook-style
            // group rows; the group-by box is hidden, so users cannot change the grouping.
            grid.DisplayLayout.Bands[0].SortedColumns.Add(column, false, true);

            // With no active target, mSettings stays null, so InitializeValues clears the grid and
            // ApplyData does nothing.
            if (projectWindow.ActiveTarget != null)
            {
                mTargetConfiguration = projectWindow.ActiveTarget.Configuration;
                RuleTraits = projectWindow.ActiveTarget.FormatTraitInfo.Settings;
                // Edits go to a copy so the project is untouched until ApplyData.
                mSettings = mTargetConfiguration.Settings.Copy();
                mActualSettings = new ConfigurationSettingCollection();
            } // if target

            CreateValueLists();
            Initialize();
            InitializeValues();

            // Groups start collapsed; this has to come after the rows are created above.
            grid.DisplayLayout.Rows.CollapseAll(true);
        }

        public void ApplyData()
        {
            if (mSettings != null)
            {
                bool writeProject = false;

                // Create clone of plugin settings that already exist so it's possible to find out what's changed.
                ConfigurationSettingCollection oldPluginSettings = new ConfigurationSettingCollection();
                foreach (ConfigurationSetting setting in mTargetConfiguration.Settings)
                {
                    if (Plugins.IsPluginSetting(setting.Key))
                    {
                        oldPluginSettings.Add(setting.Clone() as ConfigurationSetting);
                    }
                }
                
                // Sync the new settings to the project.
                mTargetConfiguration.Settings.Sync(mSettings);

                // Find new and existing plugin settings.
                foreach (ConfigurationSetting setting in mTargetConfiguration.Settings)
                {
                    if (Plugins.IsPluginSetting(setting.Key))
                    {
                        // Check if this is an existing plugin setting.
                        if (oldPluginSettings.ContainsKey(setting.Key))
                        {
                            // It is an existing plugin setting. If it's changed, delete the old plugin file.
                            ConfigurationSetting oldSetting = oldPluginSettings[setting.Key];
                            if (setting.Value != oldSetting.Value)
                            {
                                // The old plugin file is named from the old value plus
                                // Plugin.EXTENSION, so this relies on the value being the plugin's
                                // base file name.
                                FileUtil.DeleteFile(Path.Combine(ProjectWindow.ActiveTarget.TargetPluginsDirectory, oldSetting.Value + Plugin.EXTENSION), true, false);
                                writeProject = true;
                            }
                        }

                        // Add or overwrite the plugin file for the setting.
                        try
                        {
                            string settingValueFile = setting.Value;

                            // The actual settings hold the full path of the selected file, when one is known.
                            if (mActualSettings.ContainsKey(setting.Key) && !string.IsNullOrEmpty(mActualSettings[setting.Key].Value))
                            {
                                // mActualSettings holds the full source path taken from the cell's
                                // ToolTipText, while the setting itself stores only the displayed
                                // value. A value typed by hand has no path here, so the stored
                                // value is tried as a path instead.
                                settingValueFile = mActualSettings[setting.Key].Value;
                            }

                            // If there is a setting file path, CHECK IF IT EXISTS and THEN make sure there is a plugins directory before doing anything.
                            if (LongPathIO.FileExists(settingValueFile))
                            {
                                // It's a new or changed plugin setting, so make sure the plugins directory exists and copy the setting file over.
                                string pluginFile = Path.Combine(ProjectWindow.ActiveTarget.TargetPluginsDirectory, Path.GetFileName(settingValueFile));

                                if (!LongPathIO.DirectoryExists(ProjectWindow.ActiveTarget.TargetPluginsDirectory))
                                {
                                    // There is no plugins directory.  Create one.
                                    LongPathIO.CreateDirectory(ProjectWindow.ActiveTarget.TargetPluginsDirectory);
                                }

                                // Only a copy that actually happened marks the project as changed;
                                // an identical file already in place leaves writeProject
                                // unchanged.
                                if (FileUtil.CopyIfDifferent(settingValueFile, pluginFile, true, false))
                                {
                                    writeProject = true;
                                }
                            }
                        }
                        catch
                        {
                            // The value may not be a file path; a failed copy is not reported to the user.
                        }

                    }
                }

                // If any of the old settings aren't in the project any longer, must be unset from the project, delete their plugin files.
                foreach (ConfigurationSetting setting in oldPluginSettings)
                {
                    // A plugin setting that Sync removed, meaning its value was cleared in the
                    // grid, loses its file, and the now possibly empty plugins folders are tidied
                    // up.
                    if (!mTargetConfiguration.Settings.ContainsKey(setting.Key))
                    {
                        FileUtil.DeleteFile(Path.Combine(ProjectWindow.ActiveTarget.TargetPluginsDirectory, setting.Value + Plugin.EXTENSION), true, false);

                        // Also clean up the plugins directory and its parent directories.
                        FileUtil.CleanupDirectory(ProjectWindow.ActiveTarget.TargetPluginsDirectory);
                        FileUtil.CleanupParentDirectories(ProjectWindow.ActiveTarget.TargetPluginsDirectory);

                        writeProject = true;
                    }
                }

                // The override panels are closed and plugins reloaded only when a plugin file was
                // deleted or copied. Non-plugin edits are synced above but never reach this
                // branch.
                if (writeProject)
                {
                    ProjectWindow.CommandManager.Commands["CloseFormatOverridesPanel"].Execute();
                    ProjectWindow.CommandManager.Commands["CloseTargetOverridesPanel"].Execute();
                    ProjectWindow.ActiveTarget.EngineTarget.UpdatePlugins();
                } // if changed

                // Get rid of our working settings.
                mSettings.Clear();
                // Once applied, the working copy is dropped. Later edits in CellDataUpdated are
                // ignored until mSettings is rebuilt, and InitializeValues will clear the grid.
                mSettings = null;
                mActualSettings = null;
            }// if mSettings                
        }

        public override void DataSource_CellDataUpdated(object sender, CellDataUpdatedEventArgs e)
        {
            IRuleTrait ourTrait = e.Row.Tag as IRuleTrait;

            if ((this.mSettings != null) && (ourTrait != null))
            {

                // An empty or DBNull value unsets the setting, so the project falls back to the
                // trait's default.
                if ((e.NewValue == DBNull.Value) || 
                    ((string)e.NewValue == string.Empty))
                {
                    // When there is no new value, it must be removed from both the Settings and the actual settings lists.
                    // As these are plain settings, this won't cause any files to be shuffled around, it just won't be specified in the project.
                    mSettings.Remove(ourTrait.Name);
                    mActualSettings.Remove(ourTrait.Name);
                }
                else
                {
                    // Update the temporary Settings.
                    ConfigurationSetting setting = mSettings[ourTrait.Name];
                    if (setting == null)
                    {
                        ConfigurationSetting newSetting = new ConfigurationSetting(ourTrait.Name, e.NewValue.ToString());
                        mSettings.Add(newSetting);
                    }
                    else
                    {
                        setting.Value = e.NewValue.ToString();
                    }

                    // If its a plugin setting then retrieve the ToolTipText, which contains the path select by file library ...
                    if (Plugins.IsPluginSetting(ourTrait.Name))
                    {
                        // The file chooser is expected to have left the chosen path in the active
                        // cell's ToolTipText. This uses mGrid.ActiveCell, not e.Row, so it assumes
                        // the edited cell is still the active one.
                        UltraGridCell activeCell = mGrid.ActiveCell;

                        // Update the temporary ActualSettings from the ToolTipText.
                        setting = mActualSettings[ourTrait.Name];
                        if (setting == null)
                        {
                            ConfigurationSetting newSetting = new ConfigurationSetting(ourTrait.Name, activeCell.ToolTipText);
                            mActualSettings.Add(newSetting);
                        }
                        else
                        {
                            setting.Value = activeCell.ToolTipText;
                        }

                        // Clearing the tooltip keeps a stale path from being picked up by a later
                        // edit of the same cell.
                        activeCell.ToolTipText = string.Empty; // The value is saved above, so the ToolTipText can be cleared.
                    }
                        
                }

            }
        }

        private void Clear()
        {
            mDataSource.SuspendBindingNotifications();
            mDataSource.Rows.Clear();
            mDataSource.ResumeBindingNotifications();
            if (mSettings != null)
            {
                mSettings.Clear();
                mSettings = null;
                mActualSettings = null;
            } // if mSettings
        }

        public override void Initialize()
        {
            if (RuleTraits == null)
            {
                Clear();
                return;
            }

            try
            {
                // Commit any pending edit before rows are added, so the edit is not lost while
                // notifications are suspended.
                mGrid.PerformAction(UltraGridAction.CommitCurrentRow);
                mDataSource.SuspendBindingNotifications();
                
                foreach (IRuleTrait trait in RuleTraits.Values)
                {
                    // Row values are positional and must follow the column order added in the
                    // constructor: Setting, Value, Category.
                    UltraDataRow row = mDataSource.Rows.Add(trait.DisplayName, trait.DefaultValue, trait.Group.DisplayName);
                    // The trait kept in Tag is how CellDataUpdated, InitializeValues and
                    // CategoryComparer map a row back to its setting.
                    row.Tag = trait;                    
                }

                mGrid.DisplayLayout.Bands[0].Columns[mDataValueColumn.Key].ButtonDisplayStyle = ButtonDisplayStyle.Always;
            }
            finally
            {
                mDataSource.ResumeBindingNotifications();
            }
        }

        // Fill grid values based on the working copy of the active target's settings
        public override void InitializeValues()
        {
            if (mSettings == null)
            {
                Clear();
                return;
            }

            try
            {
                mDataSource.SuspendBindingNotifications();
                
                // Rows should already be created
                foreach (UltraDataRow row in mDataSource.Rows)
                {
                    IRuleTrait trait = row.Tag as IRuleTrait;

                    if (trait != null)
                    {
                        string key = trait.Name;
                        // A key missing from the working copy shows the trait default. Because an
                        // empty edit removes the key, clearing a cell later redisplays the
                        // default.
                        string val = (mSettings != null && mSettings.ContainsKey(key)) ? mSettings[key].Value : trait.DefaultValue;
                        row[mDataValueColumn] = val;
                    }
                }
            }
            finally
            {
                mDataSource.ResumeBindingNotifications();
            }
        }

        public override void InitializeSourceColumn(UltraGridCell sourceCell)
        {
            throw new NotSupportedException();
        }

        #region Event Handling
        //
        // NOTE: If Grid.UpdateMode is set to OnRowChange or OnCellChange the following events can be used to check data for validity typing:
        //    BeforeRowUpdate
        //    BeforeCellUpdate
        //
        // Alternatively changes to the Grid.UpdateMode can be handled when the changes are commited to the data store via these events:
        //    AfterRowUpdate
        //    AfterCellUpdate
        //
        private void Grid_CellChange(object sender, CellEventArgs e)
        {
            e.Cell.Row.Update();
        }

        private class CategoryComparer : IComparer
        {
            static private CategoryComparer sDefault = null;

            public static CategoryComparer Default
            {
                get
                {
                    if (sDefault == null)
                    {
                        sDefault = new CategoryComparer();
                    }
                    return sDefault;
                }
            }

            private static string GetLocalizedName(string paramName)
            {
                // When no resource matches the group name, the raw name is used so comparison
                // still works.
                string name = FormatTraitInfoStrings.ResourceManager.GetString(paramName);
                if (name == null)
                {
                    name = paramName;
                }
                return name;
            }

            public int Compare(object x, object y)
            {
                UltraGridCell left = x as UltraGridCell;
                UltraGridCell right = y as UltraGridCell;
                // Assumes every row being sorted carries an IRuleTrait in its Tag; a row without
                // one would throw here.
                IRuleTrait l = (left.Row.ListObject as UltraDataRow).Tag as IRuleTrait;
                IRuleTrait r = (right.Row.ListObject as UltraDataRow).Tag as IRuleTrait;
                string leftDisplayName = GetLocalizedName(l.Group.Name);
                string rightDisplayName = GetLocalizedName(r.Group.Name);
                // Case-insensitive comparison in the current culture, to match what the user sees.
                return String.Compare(leftDisplayName, rightDisplayName, StringComparison.CurrentCultureIgnoreCase);
            }
        }
        #endregion // Event Handling
    }
}
