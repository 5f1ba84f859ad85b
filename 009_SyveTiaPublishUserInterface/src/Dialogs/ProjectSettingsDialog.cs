/*
 * A modal dialog that edits a project's settings: the format library version, the unique-ID update
 * flag, the file mappings and the adapter configurations. OnLoad fills the controls from the
 * project held by the project window, giving the file mapping editor a copy of the mappings so
 * that edits reach the project only through OnOKClicked. On OK the chosen version is validated,
 * and the user must confirm it if it is unsupported; then the grid controller, flag, version and
 * any changed mappings are written back. If the version changed, the user is warned about changed
 * defaults and the active target is reassigned. PopulateFormatVersionCombo is static and works
 * only on the combo it is given.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using SyveTia.Common;
using SyveTia.Common.WinUI;
using SyveTia.Publish.Core;
using SyveTia.Publish.Core.Project;
using SyveTia.Publish.UserInterface.Controllers;
using SyveTia.Publish.UserInterface.Resources;
using ResourceHelper = SyveTia.Publish.Core.ResourceHelper;

namespace SyveTia.Publish.UserInterface.Dialogs
{
	public class ProjectSettingsDialog : BaseDialog
	{ 
        // Fields ==============================================================  
    
        private Infragistics.Win.Misc.UltraGroupBox mFormatConfigurationGroup;
        private Infragistics.Win.Misc.UltraLabel mFormatVersionLabel;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor mFormatVersionCombo;
        private Infragistics.Win.Misc.UltraLabel ultraLabel1;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor mUpdateUniqueIDs;
        private Infragistics.Win.UltraWinTabControl.UltraTabControl ultraTabControl1;
        private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl1;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl2;
        private Controls.FileMappingEditor mFileMappingEditor;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl3;
        private Infragistics.Win.UltraWinGrid.UltraGrid mAdapterConfigurationsGrid;
		private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Built in the constructor around the adapter grid; it writes the grid's edits to the
        /// project in OnOKClicked and is disposed in Dispose.
        /// </summary>
        private AdapterConfigurationsGridController mController;
        /// <summary>
        /// Supplies the project that OnLoad reads and OnOKClicked writes; HandleHelp and OnClosing
        /// cast it to the concrete ProjectWindow.
        /// </summary>
        private readonly IProjectWindow mProjectWindow;
        private ErrorProvider mErrorProvider;

        /// <summary>
        /// The first item always shows VersionDirectoryName but stores FormatVersionValueCurrent.
        /// Legacy keys are sorted ordinal ignore-case and placed so the list reads newest first.
        /// For keys 9.3, 10.0, 9.2.2 and 11.0 the sort gives 10.0, 11.0, 9.2.2, 9.3. The first two
        /// are inserted at index 1, giving current, 11.0, 10.0. Then 9.2.2 is appended, and 9.3
        /// goes in just before it.
        /// </summary>
        public static void PopulateFormatVersionCombo(string defaultFormatVersion, Infragistics.Win.UltraWinEditors.UltraComboEditor formatVersionCombo)
        {
            string versionDirectoryName = PublisherApplication.Application.VersionDirectoryName;

            Infragistics.Win.ValueListItem listItem = new Infragistics.Win.ValueListItem();

            listItem.DisplayText = versionDirectoryName;
            listItem.DataValue = SyveTia.Publish.Core.Project.Project.FormatVersionValueCurrent;

            formatVersionCombo.Items.Add(listItem);

            // With no legacy paths only the current item is added, and the combo's value is not
            // set here.
            if (PublisherApplication.Application.LegacyFormatLibraryDirectoryPaths != null)
            {
                List<string> legacyFormatVersions = new List<string>();
                foreach (string legacyFormatVersion in PublisherApplication.Application.LegacyFormatLibraryDirectoryPaths.Keys)
                {
                    legacyFormatVersions.Add(legacyFormatVersion);
                }
                legacyFormatVersions.Sort(StringComparer.OrdinalIgnoreCase);
                foreach (string version in legacyFormatVersions)
                {
                    listItem = new Infragistics.Win.ValueListItem();
                    listItem.DisplayText = version;
                    listItem.DataValue = version;

                    // match format legacy versions in decreasing order to the legacy directory paths in the case where a format version is left out of the uber directory
                    if (String.Compare(version, "9.2.2", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        // Ordinal order puts "9.x" after "10.x", so inserting these at index 1
                        // would put them at the top; appending keeps them at the bottom.
                        formatVersionCombo.Items.Insert(formatVersionCombo.Items.Count, listItem);
                    }
                    else if (String.Compare(version, "9.3", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        // The current item is added first, so Count - 1 is never negative here.
                        if (String.Compare(formatVersionCombo.Items[formatVersionCombo.Items.Count - 1].DataValue as string, "9.2.2", StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            formatVersionCombo.Items.Insert(formatVersionCombo.Items.Count - 1, listItem);
                        }
                        else
                        {
                            formatVersionCombo.Items.Insert(formatVersionCombo.Items.Count, listItem);
                        }
                    }
                    else
                    {
                        // Each later key is inserted just below the current item, which reverses
                        // the ascending sort into descending order.
                        formatVersionCombo.Items.Insert(1, listItem);
                    }

                    // The current marker is not a library version, so it is mapped to
                    // VersionDirectoryName before the support check. The selection handler and
                    // ValidateData use the same mapping.
                    string versionCheck = (version != SyveTia.Publish.Core.Project.Project.FormatVersionValueCurrent) ? version : PublisherApplication.Application.VersionDirectoryName;
                    if (!PublisherApplication.Application.SupportedFormatLibrary(versionCheck))
                    {
                        listItem.Appearance.ForeColor = Color.Red;
                    }
                }

                // A default that is not a legacy key, such as the current marker, falls back to
                // selecting the current item.
                if (PublisherApplication.Application.LegacyFormatLibraryDirectoryPaths.ContainsKey(defaultFormatVersion))
                {
                    formatVersionCombo.Value = defaultFormatVersion;
                }
                else
                {
                    formatVersionCombo.Value = SyveTia.Publish.Core.Project.Project.FormatVersionValueCurrent;
                }
            }
        }

        // Constructors ========================================================

		/// <summary>
		/// Constructor
		/// </summary>
		public ProjectSettingsDialog(IProjectWindow projectWindow)
		{
            mProjectWindow = projectWindow;

            // Must run before the tab lookup and the controller, because it creates the tab
            // control and the grid they use.
            InitializeComponent();

            // The General tab holds the format version and unique-ID controls, and it is shown
            // only for pro projects.
            ultraTabControl1.Tabs["General"].Visible = projectWindow.Project.IsProProject;

            mController = new AdapterConfigurationsGridController(projectWindow, mAdapterConfigurationsGrid);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                // The controller is disposed together with the designer components.
                mController.Dispose();
            }

            base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProjectSettingsDialog));
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance17 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance18 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance19 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance23 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance24 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance25 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance26 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance31 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance33 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance34 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab3 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            this.ultraTabPageControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.mFormatConfigurationGroup = new Infragistics.Win.Misc.UltraGroupBox();
            this.mFormatVersionLabel = new Infragistics.Win.Misc.UltraLabel();
            this.mFormatVersionCombo = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.mUpdateUniqueIDs = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraTabPageControl2 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.mFileMappingEditor = new SyveTia.Publish.UserInterface.Controls.FileMappingEditor();
            this.ultraTabPageControl3 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.mAdapterConfigurationsGrid = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.mErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.ultraTabControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
            this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this.ultraTabPageControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mFormatConfigurationGroup)).BeginInit();
            this.mFormatConfigurationGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mFormatVersionCombo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mUpdateUniqueIDs)).BeginInit();
            this.ultraTabPageControl2.SuspendLayout();
            this.ultraTabPageControl3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mAdapterConfigurationsGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTabControl1)).BeginInit();
            this.ultraTabControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // mCancelButton
            // 
            resources.ApplyResources(this.mCancelButton, "mCancelButton");
            // 
            // mOKButton
            // 
            resources.ApplyResources(this.mOKButton, "mOKButton");
            // 
            // mHelpButton
            // 
            resources.ApplyResources(this.mHelpButton, "mHelpButton");
            // 
            // ultraTabPageControl1
            // 
            this.ultraTabPageControl1.Controls.Add(this.mFormatConfigurationGroup);
            this.ultraTabPageControl1.Controls.Add(this.mUpdateUniqueIDs);
            this.ultraTabPageControl1.Controls.Add(this.ultraLabel1);
            resources.ApplyResources(this.ultraTabPageControl1, "ultraTabPageControl1");
            this.ultraTabPageControl1.Name = "ultraTabPageControl1";
            // 
            // mFormatConfigurationGroup
            // 
            this.mFormatConfigurationGroup.Controls.Add(this.mFormatVersionLabel);
            this.mFormatConfigurationGroup.Controls.Add(this.mFormatVersionCombo);
            resources.ApplyResources(this.mFormatConfigurationGroup, "mFormatConfigurationGroup");
            this.mFormatConfigurationGroup.Name = "mFormatConfigurationGroup";
            // 
            // mFormatVersionLabel
            // 
            resources.ApplyResources(appearance1, "appearance1");
            this.mFormatVersionLabel.Appearance = appearance1;
            resources.ApplyResources(this.mFormatVersionLabel, "mFormatVersionLabel");
            this.mFormatVersionLabel.Name = "mFormatVersionLabel";
            // 
            // mFormatVersionCombo
            // 
            this.mFormatVersionCombo.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            this.mFormatVersionCombo.LimitToList = true;
            resources.ApplyResources(this.mFormatVersionCombo, "mFormatVersionCombo");
            this.mFormatVersionCombo.Name = "mFormatVersionCombo";
            // 
            // mUpdateUniqueIDs
            // 
            this.mUpdateUniqueIDs.BackColor = System.Drawing.Color.Transparent;
            this.mUpdateUniqueIDs.BackColorInternal = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.mUpdateUniqueIDs, "mUpdateUniqueIDs");
            this.mUpdateUniqueIDs.Name = "mUpdateUniqueIDs";
            // 
            // ultraLabel1
            // 
            this.ultraLabel1.BackColorInternal = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.ultraLabel1, "ultraLabel1");
            this.ultraLabel1.Name = "ultraLabel1";
            // 
            // ultraTabPageControl2
            // 
            this.ultraTabPageControl2.Controls.Add(this.mFileMappingEditor);
            resources.ApplyResources(this.ultraTabPageControl2, "ultraTabPageControl2");
            this.ultraTabPageControl2.Name = "ultraTabPageControl2";
            // 
            // mFileMappingEditor
            // 
            this.mFileMappingEditor.BackColor = System.Drawing.SystemColors.ControlLightLight;
            resources.ApplyResources(this.mFileMappingEditor, "mFileMappingEditor");
            this.mFileMappingEditor.Name = "mFileMappingEditor";
            // 
            // ultraTabPageControl3
            // 
            this.ultraTabPageControl3.Controls.Add(this.mAdapterConfigurationsGrid);
            resources.ApplyResources(this.ultraTabPageControl3, "ultraTabPageControl3");
            this.ultraTabPageControl3.Name = "ultraTabPageControl3";
            // 
            // mAdapterConfigurationsGrid
            // 
            appearance15.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance15.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.mAdapterConfigurationsGrid.DisplayLayout.Appearance = appearance15;
            this.mAdapterConfigurationsGrid.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            this.mAdapterConfigurationsGrid.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.mAdapterConfigurationsGrid.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance16.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance16.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance16.BorderColor = System.Drawing.SystemColors.Window;
            this.mAdapterConfigurationsGrid.DisplayLayout.GroupByBox.Appearance = appearance16;
            appearance17.ForeColor = System.Drawing.SystemColors.GrayText;
            this.mAdapterConfigurationsGrid.DisplayLayout.GroupByBox.BandLabelAppearance = appearance17;
            this.mAdapterConfigurationsGrid.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            appearance18.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance18.BackColor2 = System.Drawing.SystemColors.Control;
            appearance18.ForeColor = System.Drawing.SystemColors.GrayText;
            this.mAdapterConfigurationsGrid.DisplayLayout.GroupByBox.PromptAppearance = appearance18;
            this.mAdapterConfigurationsGrid.DisplayLayout.MaxColScrollRegions = 1;
            this.mAdapterConfigurationsGrid.DisplayLayout.MaxRowScrollRegions = 1;
            appearance19.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance19.ForeColor = System.Drawing.SystemColors.ControlText;
            this.mAdapterConfigurationsGrid.DisplayLayout.Override.ActiveCellAppearance = appearance19;
            appearance23.BackColor = System.Drawing.SystemColors.Highlight;
            appearance23.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.mAdapterConfigurationsGrid.DisplayLayout.Override.ActiveRowAppearance = appearance23;
            this.mAdapterConfigurationsGrid.DisplayLayout.Override.AllowColMoving = Infragistics.Win.UltraWinGrid.AllowColMoving.NotAllowed;
            this.mAdapterConfigurationsGrid.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
            this.mAdapterConfigurationsGrid.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.mAdapterConfigurationsGrid.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            appearance24.BackColor = System.Drawing.SystemColors.Window;
            this.mAdapterConfigurationsGrid.DisplayLayout.Override.CardAreaAppearance = appearance24;
            appearance25.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            appearance25.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.mAdapterConfigurationsGrid.DisplayLayout.Override.CellAppearance = appearance25;
            this.mAdapterConfigurationsGrid.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            this.mAdapterConfigurationsGrid.DisplayLayout.Override.CellPadding = 0;
            appearance26.BackColor = System.Drawing.SystemColors.Control;
            appearance26.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance26.BorderColor = System.Drawing.SystemColors.Window;
            this.mAdapterConfigurationsGrid.DisplayLayout.Override.GroupByRowAppearance = appearance26;
            resources.ApplyResources(appearance31, "appearance11");
            this.mAdapterConfigurationsGrid.DisplayLayout.Override.HeaderAppearance = appearance31;
            this.mAdapterConfigurationsGrid.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.mAdapterConfigurationsGrid.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            appearance33.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance33.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.mAdapterConfigurationsGrid.DisplayLayout.Override.RowAppearance = appearance33;
            this.mAdapterConfigurationsGrid.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            appearance34.BackColor = System.Drawing.SystemColors.ControlLight;
            this.mAdapterConfigurationsGrid.DisplayLayout.Override.TemplateAddRowAppearance = appearance34;
            this.mAdapterConfigurationsGrid.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.mAdapterConfigurationsGrid.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.mAdapterConfigurationsGrid.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            this.mAdapterConfigurationsGrid.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
            resources.ApplyResources(this.mAdapterConfigurationsGrid, "mAdapterConfigurationsGrid");
            this.mAdapterConfigurationsGrid.Name = "mAdapterConfigurationsGrid";
            // 
            // mErrorProvider
            // 
            this.mErrorProvider.ContainerControl = this;
            resources.ApplyResources(this.mErrorProvider, "mErrorProvider");
            // 
            // ultraTabControl1
            // 
            resources.ApplyResources(this.ultraTabControl1, "ultraTabControl1");
            this.ultraTabControl1.Controls.Add(this.ultraTabSharedControlsPage1);
            this.ultraTabControl1.Controls.Add(this.ultraTabPageControl1);
            this.ultraTabControl1.Controls.Add(this.ultraTabPageControl2);
            this.ultraTabControl1.Controls.Add(this.ultraTabPageControl3);
            this.ultraTabControl1.Name = "ultraTabControl1";
            this.ultraTabControl1.SharedControlsPage = this.ultraTabSharedControlsPage1;
            ultraTab1.Key = "General";
            ultraTab1.TabPage = this.ultraTabPageControl1;
            resources.ApplyResources(ultraTab1, "ultraTab1");
            ultraTab1.ForceApplyResources = "";
            ultraTab2.Key = "File Mappings";
            ultraTab2.TabPage = this.ultraTabPageControl2;
            resources.ApplyResources(ultraTab2, "ultraTab2");
            ultraTab2.ForceApplyResources = "";
            ultraTab3.Key = "Adapter Configurations";
            ultraTab3.TabPage = this.ultraTabPageControl3;
            resources.ApplyResources(ultraTab3, "ultraTab3");
            ultraTab3.ForceApplyResources = "";
            this.ultraTabControl1.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab1,
            ultraTab2,
            ultraTab3});
            // 
            // ultraTabSharedControlsPage1
            // 
            resources.ApplyResources(this.ultraTabSharedControlsPage1, "ultraTabSharedControlsPage1");
            this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
            // 
            // ProjectSettingsDialog
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.ultraTabControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ProjectSettingsDialog";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Controls.SetChildIndex(this.mHelpButton, 0);
            this.Controls.SetChildIndex(this.ultraTabControl1, 0);
            this.Controls.SetChildIndex(this.mOKButton, 0);
            this.Controls.SetChildIndex(this.mCancelButton, 0);
            this.ultraTabPageControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.mFormatConfigurationGroup)).EndInit();
            this.mFormatConfigurationGroup.ResumeLayout(false);
            this.mFormatConfigurationGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mFormatVersionCombo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mUpdateUniqueIDs)).EndInit();
            this.ultraTabPageControl2.ResumeLayout(false);
            this.ultraTabPageControl3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.mAdapterConfigurationsGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTabControl1)).EndInit();
            this.ultraTabControl1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

        protected override void HandleHelp(ISyveTiaHelp help, HelpEventArgs hevent)
        {
            // Marks the event handled before the base call so the dockable help topic replaces the
            // default help handling.
            ResourceUtil.DisplayDockableHelp((ProjectWindow)mProjectWindow, help, HelpTopics.ProjectSettings);
            hevent.Handled = true;
            base.HandleHelp(help, hevent);
        }

        // Protected Methods ===================================================

        protected override void OnLoad(EventArgs e)
        {
            this.Text = String.Format("{0}: {1}", Strings.ProjectSettings, mProjectWindow.Project.Name);

            mUpdateUniqueIDs.Checked = mProjectWindow.Project.UpdateUniqueIDs;
            // Subscribed before the combo is filled, so any SelectionChanged raised while the
            // value is set also colours the combo.
            mFormatVersionCombo.SelectionChanged += new EventHandler(mFormatVersionCombo_SelectionChanged);
            PopulateFormatVersionCombo(mProjectWindow.Project.FormatVersion, mFormatVersionCombo);
            // The editor works on a copy; the project's mappings change only in OnOKClicked, and
            // only if the editor reports changes.
            mFileMappingEditor.FileMappings = mProjectWindow.Project.FileMappingManager.FileMappings.Copy();

            base.OnLoad(e);
        }

        private void mFormatVersionCombo_SelectionChanged(object sender, EventArgs e)
        {
            // Colours the combo's own text, unlike PopulateFormatVersionCombo, which colours list
            // items: red for an unsupported library, default otherwise.
            string versionCheck = (mFormatVersionCombo.Value as string != SyveTia.Publish.Core.Project.Project.FormatVersionValueCurrent) ? mFormatVersionCombo.Value as string : PublisherApplication.Application.VersionDirectoryName;
            if (PublisherApplication.Application.SupportedFormatLibrary(versionCheck))
            {
                mFormatVersionCombo.Appearance.ForeColor = Color.Empty;
            }
            else
            {
                mFormatVersionCombo.Appearance.ForeColor = Color.Red;
            }
        }

        /// <summary>
        /// Returns true for a supported version. Otherwise it asks a Yes/No warning and returns
        /// true only if the user answers Yes.
        /// </summary>
        private bool ValidateData()
        {
            bool result = true;
            string versionCheck = (mFormatVersionCombo.Value as string != SyveTia.Publish.Core.Project.Project.FormatVersionValueCurrent) ? mFormatVersionCombo.Value as string : PublisherApplication.Application.VersionDirectoryName;
            if (!PublisherApplication.Application.SupportedFormatLibrary(versionCheck))
            {
                string message = Strings.UseUnsupportedFormatLibraryVersionFormat(versionCheck);

                result = (MessageBoxUtil.Show(this, message, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes);
            }

            return result;
        }

        /// <summary>
        /// Returns ValidateData's result, and nothing is written to the project when it is false.
        /// </summary>
        protected override bool OnOKClicked()
        {
            bool result = ValidateData();

            if (result)
            {
                // Captured before the project is overwritten, because the comparison below needs
                // the old value.
                string previousFormatVersion = mProjectWindow.Project.FormatVersion;
                string nextFormatVersion = mFormatVersionCombo.Value as string;

                mController.ApplyData();
                mProjectWindow.Project.UpdateUniqueIDs = mUpdateUniqueIDs.Checked;
                mProjectWindow.Project.FormatVersion = mFormatVersionCombo.Value as string;

                if (mFileMappingEditor.HasChanges)
                {
                    mProjectWindow.Project.FileMappingManager.Use(mFileMappingEditor.FileMappings);
                }

                // A changed version builds a warning from two independent threshold checks, so
                // both sections can appear together.
                if (String.Compare(previousFormatVersion, nextFormatVersion, StringComparison.OrdinalIgnoreCase) != 0)
                {
                    string message = String.Empty;
                    // Thresholds are plain ordinal string comparisons, not numeric ones. From
                    // "2011.2" to "2012.1", "2011.2" is below "2011.4" and "2012.1" is not, so the
                    // search-implementation default shown is the client one.
                    if (String.Compare(previousFormatVersion, "2011.4", StringComparison.OrdinalIgnoreCase) < 0 &&
                        String.Compare(nextFormatVersion, "2011.4", StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        message += Strings.FormatSettings + "\n";
                        message += "  " + ResourceHelper.GetFormatTraitString("search-implementation") + ": " + ResourceHelper.GetFormatTraitString("search-implementation-client");
                        message += "\n";
                    }
                    else if (String.Compare(previousFormatVersion, "2011.4", StringComparison.OrdinalIgnoreCase) >= 0 &&
                        String.Compare(nextFormatVersion, "2011.4", StringComparison.OrdinalIgnoreCase) < 0)
                    {
                        message += Strings.FormatSettings + "\n";
                        message += "  " + ResourceHelper.GetFormatTraitString("search-implementation") + ": " + ResourceHelper.GetFormatTraitString("search-implementation-google");
                        message += "\n";
                    }

                    // Checked separately from the search threshold. Moving from "2011.2" to
                    // "2012.1" also crosses "2011.3", which adds the paragraph style defaults.
                    if (String.Compare(previousFormatVersion, "2011.3", StringComparison.OrdinalIgnoreCase) < 0 &&
                        String.Compare(nextFormatVersion, "2011.3", StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        message += Strings.ParagraphStyles + "\n";
                        message += "  " + ResourceHelper.GetFormatTraitString("split-priority") + ": " + ResourceHelper.GetFormatTraitString("use-toc-level");
                        message += "\n";
                        message += "  " + ResourceHelper.GetFormatTraitString("toc-level") + ": " + ResourceHelper.GetFormatTraitString("auto-detect");
                    }
                    else if (String.Compare(previousFormatVersion, "2011.3", StringComparison.OrdinalIgnoreCase) >= 0 &&
                        String.Compare(nextFormatVersion, "2011.3", StringComparison.OrdinalIgnoreCase) < 0)
                    {
                        message += Strings.ParagraphStyles + "\n";
                        message += "  " + ResourceHelper.GetFormatTraitString("split-priority") + ": " + ResourceHelper.GetFormatTraitString("none");
                        message += "\n";
                        message += "  " + ResourceHelper.GetFormatTraitString("toc-level") + ": " + ResourceHelper.GetFormatTraitString("none");
                    }

                    // The warning appears only if a threshold was crossed, and it is owned by the
                    // active project window rather than this dialog.
                    if (!String.IsNullOrEmpty(message))
                    {
                        string warningMessage = String.Empty;
                        warningMessage = Strings.DefaultBehaviorChange + "\n";
                        warningMessage += "\n";
                        warningMessage += message;
                        
                        MessageBoxUtil.Show(ProjectWindow.ActiveProjectWindow, warningMessage, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }

                    // Clearing and restoring the same target makes any handling of an ActiveTarget
                    // assignment run again under the new format version.
                    FormatTarget target = mProjectWindow.ActiveTarget;
                    mProjectWindow.ActiveTarget = null;
                    mProjectWindow.ActiveTarget = target;
                }
            }
            return result;
        }

        /// <summary>
        /// Re-enables the project window's toolbar whenever the dialog closes, whether through OK
        /// or Cancel.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            ((ProjectWindow)mProjectWindow).ToolbarManager.Enabled = true;
            base.OnClosing(e);
        }
    }
}
