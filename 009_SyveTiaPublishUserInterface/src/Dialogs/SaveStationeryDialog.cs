/*
 * Lets the user save the current project as stationery by choosing a name, a parent folder and a
 * set of format targets, then builds it. The constructor fills m_Settings with every project
 * target, and the checkbox column the grid gets in InitializeLayout starts ticked on each row.
 * Ticking or unticking a row adds or removes that target from m_Settings.Targets. On OK,
 * ValidateData and CheckForExistingStationery must both pass. Then the folder and name are saved
 * as preferences and a StationeryBuilder runs under a ProgressDialog. The last folder and name are
 * restored from preferences when the dialog is built.
 */
using System;
using System.Windows.Forms;
using SyveTia.Common;
using SyveTia.Common.Windows;
using SyveTia.Common.Logging;
using SyveTia.Common.WinUI;
using SyveTia.Publish.Core;
using SyveTia.Publish.Core.Project;
using SyveTia.Publish.UserInterface.Resources;
using Infragistics.Win.UltraWinGrid;
using SyveTia.Common.InfragisticsNA.Controls;

namespace SyveTia.Publish.UserInterface.Dialogs
{
    public class SaveStationeryDialog : BaseDialog
    {
        /// <summary>
        /// Created in InitializeLayout and compared by reference in TargetGrid_CellChanged, so it
        /// must be the column instance inserted there.
        /// </summary>
        private UltraGridColumn mCheckedColumn;
        /// <summary>
        /// Starts holding every format target of the project and is kept in step with the ticked
        /// rows; File and Replace are filled in only on a successful OK.
        /// </summary>
        private StationeryBuilderSettings m_Settings;
        private System.Windows.Forms.ErrorProvider m_ErrorProvider;

        //KEYS
        private const string LastStationeryNameKey = "LastStationeryName";
	    private const string SaveAsStationeryDirectoryKey = "SaveAsStationeryDirectory";
	  	
        private Core.Project.Project m_Project;
        private ProjectWindow mProjectWindow;

        private System.ComponentModel.IContainer components;
        private Infragistics.Win.Misc.UltraGroupBox m_TargetsGroupBox;
        private Infragistics.Win.Misc.UltraGroupBox m_InformationGroupBox;
        private SyveTia.Publish.UserInterface.Controls.FormatTargetGrid m_TargetGrid;
        private PathEditControl m_PathControl;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor m_NameTextEdit;
        private Infragistics.Win.Misc.UltraLabel ultraLabel3;
        private Infragistics.Win.Misc.UltraLabel ultraLabel2;

        #region Public Properties
        public string Filename
        {
            get { return m_NameTextEdit.Text; }
            set { m_NameTextEdit.Text = value; }
        }

        public string Directory
        {
            get { return m_PathControl.Path; }
            set { m_PathControl.Path = value; }
        }

	  	public StationeryBuilderSettings Settings
	  	{
	  		get
	  		{
	  			return m_Settings;
	  		}
	  	}
	   #endregion

        #region Constructor
        /// <summary>
        /// Settings begins with all targets to match TargetGrid_InitializeRow, which ticks every
        /// newly initialized row.
        /// </summary>
        public SaveStationeryDialog( Core.Project.Project project, ProjectWindow projectWindow)
        {
            InitializeComponent();
            mProjectWindow = projectWindow;
            m_ErrorProvider = new System.Windows.Forms.ErrorProvider(this);
            m_ErrorProvider.SetIconAlignment(m_InformationGroupBox, System.Windows.Forms.ErrorIconAlignment.TopRight);
            m_ErrorProvider.SetIconPadding(m_InformationGroupBox, -10);
        
            //set up the grid
  		    m_Settings = new StationeryBuilderSettings();
            m_TargetGrid.InitializeLayout += new InitializeLayoutEventHandler(InitializeLayout);
            m_TargetGrid.InitializeRow += new InitializeRowEventHandler(TargetGrid_InitializeRow);
        
            m_TargetGrid.Formats = project.TargetManager.FormatTargets;
            m_TargetGrid.CellChange += new CellEventHandler(TargetGrid_CellChanged);
            
            //add all targets to settings
            m_Settings.Targets.AddRange( project.TargetManager.FormatTargets);

            // Register a key event
            m_NameTextEdit.KeyPress +=new System.Windows.Forms.KeyPressEventHandler(StationeryName_KeyPress);

            // Must be assigned before LoadPreferences, which reads the project-specific
            // preferences of m_Project.
            m_Project = project;
            LoadPreferences();
        }
        #endregion
        #region Event Handlers
        /// <summary>
        /// Inserts an unbound bool column at position 0 with a blank header and a fixed 16-pixel
        /// width. CellClickAction.Edit overrides the grid-wide RowSelect set in
        /// InitializeComponent, so clicks in this column edit the checkbox instead of selecting the
        /// row.
        /// </summary>
        private void InitializeLayout( object sender, InitializeLayoutEventArgs e )
  		{
  			UltraGridBand band0 = e.Layout.Bands[0];

            mCheckedColumn = band0.Columns.Insert( 0, "Checked" );
            
            mCheckedColumn.DataType = typeof(bool);
            mCheckedColumn.Header.Caption = string.Empty;
            mCheckedColumn.Width = 16;
            mCheckedColumn.LockedWidth = true;
            mCheckedColumn.CellClickAction = CellClickAction.Edit;
  		}

  		/// <summary>
  		/// Ticks a row only on its first initialization, so a re-initialized row keeps whatever the
  		/// user chose.
  		/// </summary>
  		private void TargetGrid_InitializeRow( object sender, InitializeRowEventArgs e )
  		{
  			if (! e.ReInitialize)
  			{
  				e.Row.Cells[mCheckedColumn].Value = true;
  			}
  		}

  		/// <summary>
  		/// Only changes in the checkbox column matter; the row's bound FormatTarget is added to or
  		/// removed from Settings.Targets according to the new tick state.
  		/// </summary>
  		private void TargetGrid_CellChanged( object sender, CellEventArgs e )
  		{
  			if ( mCheckedColumn == e.Cell.Column)
  			{
  				FormatTarget ft = e.Cell.Row.ListObject as FormatTarget;
  				if(IsRowChecked(e.Cell))
  					Settings.Targets.Add(ft);
  				else
  					Settings.Targets.Remove(ft);
  			}
  		}
  		/// <summary>
  		/// Reads the column editor's CheckState rather than the cell Value, because during
  		/// CellChange the edit is not yet committed (the grid's UpdateMode is
  		/// OnRowChangeOrLostFocus) and Value can still hold the old state.
  		/// </summary>
  		private bool IsRowChecked(UltraGridCell cell)
  		{
  			return (((cell.Column.Editor as Infragistics.Win.CheckEditor).CheckState == System.Windows.Forms.CheckState.Checked));
  		}

        /// <summary>
        /// Builds the stationery folder as path + separator + name; with appendFilename it also
        /// adds separator + name + the stationery extension. For path C:\Out and name Brochure:
        /// false gives C:\Out\Brochure, true gives C:\Out\Brochure\Brochure followed by the
        /// extension.
        /// </summary>
        private string GetFullPath(bool appendFilename)
        {
            System.Text.StringBuilder fullPath = new System.Text.StringBuilder(256); 
            fullPath.Append(m_PathControl.Path);
            fullPath.Append(System.IO.Path.DirectorySeparatorChar);
            fullPath.Append(m_NameTextEdit.Text);

            if (appendFilename)
            {
                fullPath.Append(System.IO.Path.DirectorySeparatorChar);
                fullPath.Append(m_NameTextEdit.Text);
                string ext = Core.Project.Project.StandaloneStationeryExtension;
                fullPath.Append(ext);
            }

            return fullPath.ToString();
        }

        /// <summary>
        /// Swallows any key FileUtil rejects as a filename character and beeps. Enter, Tab and
        /// Backspace are let through so dialog keys and deleting still work.
        /// </summary>
        private void StationeryName_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            bool ch = FileUtil.ValidFilenameCharacter(e.KeyChar);

            if (!(ch || e.KeyChar == '\r' || e.KeyChar == '\t' || e.KeyChar == '\b'))
            {
                e.Handled = true;
                Sound.MessageBeep(Sound.MessageBeepType.Error);
            }
        }
        #endregion
        #region Class Member Methods
        /// <summary>
        /// Runs every check without stopping early, so all error icons are set or cleared in one
        /// pass. It checks for an empty name, an invalid path, a folder that Project.DirectoryOkay
        /// rejects, a stationery folder equal to the project's own directory, and an empty target
        /// set.
        /// </summary>
        private bool ValidateData() 
        {
            bool retVal = true;
            string path = m_PathControl.Path;

            if(string.IsNullOrEmpty(m_NameTextEdit.Text))
            {
                m_ErrorProvider.SetError(m_NameTextEdit, string.Format(ErrorsAndAlerts.InvalidProjectName, m_NameTextEdit.Text));
                retVal = false;
            }
            else
                m_ErrorProvider.SetError(m_NameTextEdit, string.Empty);

            string error;
            if( !FileUtil.IsPathValid(path) )
            {
                m_ErrorProvider.SetError(m_PathControl, ErrorsAndAlerts.InvalidPath);
                retVal = false;
            }
            else if( !Core.Project.Project.DirectoryOkay(GetFullPath(false), out error, GetFullPath(true)) )
            {
                m_ErrorProvider.SetError(m_PathControl, error);
                retVal = false;
            }
            else
                m_ErrorProvider.SetError(m_PathControl, string.Empty);

            // Check if they are trying to put it in the same location as project
            string fullPath  = GetFullPath(false);
            string pjtFullPath = m_Project.Directory;
            // Compares the stationery folder (path plus name) with the project directory, ignoring
            // case. It runs only when earlier checks passed, so it never overwrites the empty-name
            // error set above.
            if(retVal && string.Compare(fullPath, pjtFullPath, StringComparison.OrdinalIgnoreCase) == 0)
            {
                m_ErrorProvider.SetError(m_NameTextEdit, ErrorsAndAlerts.SameLocation);
                retVal = false;
            }
            else if (retVal)
                m_ErrorProvider.SetError(m_NameTextEdit, string.Empty);

			if(Settings.Targets.Count == 0)
			{
				m_ErrorProvider.SetError(m_TargetsGroupBox, ErrorsAndAlerts.NoTargetsSelectedStationery);
				retVal = false;
			}

            // Return success
            return retVal;
        }

        /// <summary>
        /// True only when the user answers Yes.
        /// </summary>
        private bool AskUserToReplace()
        {
            DialogResult result = MessageBoxUtil.Show(ErrorsAndAlerts.AskReplaceStationery, System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question);
            return result == DialogResult.Yes;
        }

        /// <summary>
        /// A missing stationery folder passes. An existing one passes only if the user agrees to
        /// replace it; otherwise the error is shown on the information group box and false is
        /// returned.
        /// </summary>
        private bool CheckForExistingStationery()
        {
            //set warning if destination output directory exists already
            bool retVal = true;
            
            string checkDirectory = GetFullPath(false);

            if(LongPathIO.DirectoryExists(checkDirectory))
            {
                //ask user if they want to cancel or replace existing outputstationery
                if (!AskUserToReplace())
                {
                    m_ErrorProvider.SetError(m_InformationGroupBox, ErrorsAndAlerts.DirectoryExistsFormat(checkDirectory));
                    retVal = false;
                }
            }
            else
                m_ErrorProvider.SetError(m_InformationGroupBox, string.Empty);

            return retVal;
        }
        #endregion
        #region ProjectWindowLayout

        //
        // Save/Load Preferences
        //
        private void LoadPreferences() 
        {
            // The folder comes from a global preference, falling back to the publisher's default
            // stationery directory. The name comes from the project's own preferences and defaults
            // to empty.
            PublisherPreferences preferences = SyveTiaContainerApplication.GetService<PublisherPreferences>();

            // Check for preferences
            m_PathControl.Path = GuiPreferences.GetPreference(SaveAsStationeryDirectoryKey, preferences.DefaultStationeryDirectory);

            Preferences projPrefs = GuiPreferences.GetProjectPreferences(m_Project);
            m_NameTextEdit.Text = projPrefs.GetProperty(LastStationeryNameKey, string.Empty);
        }

        /// <summary>
        /// Mirrors LoadPreferences: the folder is stored globally, the name per project.
        /// </summary>
        private void SavePreferences() 
        {
            // Save preferences
            GuiPreferences.SetPreference(SaveAsStationeryDirectoryKey, m_PathControl.Path);
            GuiPreferences.GetProjectPreferences(m_Project).SetProperty(LastStationeryNameKey, m_NameTextEdit.Text);
        }

        #endregion

        #region Base Class Overrides
        protected override void HandleHelp(ISyveTiaHelp help, System.Windows.Forms.HelpEventArgs hevent)
        {
            hevent.Handled = true;

            ResourceUtil.DisplayDockableHelp(mProjectWindow, help, HelpTopics.Stationery);
        }

        /// <summary>
        /// Returns false, leaving nothing saved, when validation fails or the user declines to
        /// replace. Replace is set true because at this point the folder is either absent or the
        /// user agreed to overwrite it. Preferences are saved before building, so they persist even
        /// if the build fails. The method returns true after the build whether it succeeded, failed
        /// or was cancelled.
        /// </summary>
        protected override bool OnOKClicked()
        {
            // Check for existing stationery before continuing.
            if (ValidateData() && CheckForExistingStationery())
            {
                m_Settings.File = GetFullPath(true);
                m_Settings.Replace = true;

                // Save Preferences now
                SavePreferences();

                using ( ProgressDialog progress = new ProgressDialog() )
                {
                    StationeryBuilder builder = new StationeryBuilder(m_Project, Settings);

                    progress.Callback += delegate(IProgress progress2) { builder.Save(progress2); };
                    progress.ShowDialog( mProjectWindow );

                    // Cancellation is not reported. Any other error that is an Exception is shown
                    // as the generic save message, a blank line, then the exception's message.
                    if (progress.Error != null && !(progress.Error is OperationCanceledException))
                    {
                        Exception e = progress.Error as Exception;
                        if (e != null)
                        {
                            System.Text.StringBuilder sb = new System.Text.StringBuilder();
                            sb.Append(ErrorsAndAlerts.ErrorSavingSationery);
                            sb.Append(Environment.NewLine);
                            sb.Append(Environment.NewLine);
                            sb.Append(e.Message);

                            MessageBoxUtil.Show(null, sb.ToString(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                }
                // Valid ok click
                return true;
            }
            return false;
        }

        /// <summary>
        /// Re-enables the project window's toolbar on every close, whether by OK, Cancel or the
        /// window frame.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            mProjectWindow.ToolbarManager.Enabled = true;

            base.OnClosing(e);
        }
        #endregion

        #region Dispose

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// The grid allows editing but no adding, deleting, filtering, column moving or cell,
        /// column or row selection.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SaveStationeryDialog));
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand1 = new Infragistics.Win.UltraWinGrid.UltraGridBand("", -1);
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            this.m_TargetsGroupBox = new Infragistics.Win.Misc.UltraGroupBox();
            this.m_TargetGrid = new SyveTia.Publish.UserInterface.Controls.FormatTargetGrid();
            this.m_InformationGroupBox = new Infragistics.Win.Misc.UltraGroupBox();
            this.m_NameTextEdit = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.ultraLabel3 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel2 = new Infragistics.Win.Misc.UltraLabel();
            this.m_PathControl = new SyveTia.Common.InfragisticsNA.Controls.PathEditControl();
            ((System.ComponentModel.ISupportInitialize)(this.m_TargetsGroupBox)).BeginInit();
            this.m_TargetsGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_TargetGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_InformationGroupBox)).BeginInit();
            this.m_InformationGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_NameTextEdit)).BeginInit();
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
            // m_TargetsGroupBox
            // 
            resources.ApplyResources(this.m_TargetsGroupBox, "m_TargetsGroupBox");
            this.m_TargetsGroupBox.Controls.Add(this.m_TargetGrid);
            this.m_TargetsGroupBox.Name = "m_TargetsGroupBox";
            // 
            // m_TargetGrid
            // 
            resources.ApplyResources(this.m_TargetGrid, "m_TargetGrid");
            appearance1.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(appearance1, "appearance1");
            this.m_TargetGrid.DisplayLayout.Appearance = appearance1;
            this.m_TargetGrid.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            resources.ApplyResources(ultraGridBand1, "ultraGridBand1");
            this.m_TargetGrid.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
            this.m_TargetGrid.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.m_TargetGrid.DisplayLayout.EmptyRowSettings.ShowEmptyRows = true;
            this.m_TargetGrid.DisplayLayout.EmptyRowSettings.Style = Infragistics.Win.UltraWinGrid.EmptyRowStyle.AlignWithDataRows;
            this.m_TargetGrid.DisplayLayout.MaxBandDepth = 1;
            this.m_TargetGrid.DisplayLayout.MaxRowScrollRegions = 1;
            this.m_TargetGrid.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
            this.m_TargetGrid.DisplayLayout.Override.AllowColMoving = Infragistics.Win.UltraWinGrid.AllowColMoving.NotAllowed;
            this.m_TargetGrid.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
            this.m_TargetGrid.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.m_TargetGrid.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.False;
            this.m_TargetGrid.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.True;
            this.m_TargetGrid.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            this.m_TargetGrid.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortSingle;
            appearance2.BorderColor = System.Drawing.Color.WhiteSmoke;
            this.m_TargetGrid.DisplayLayout.Override.RowAppearance = appearance2;
            this.m_TargetGrid.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            this.m_TargetGrid.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.m_TargetGrid.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.m_TargetGrid.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.m_TargetGrid.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToLastItem;
            this.m_TargetGrid.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.m_TargetGrid.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            this.m_TargetGrid.Name = "m_TargetGrid";
            this.m_TargetGrid.UpdateMode = Infragistics.Win.UltraWinGrid.UpdateMode.OnRowChangeOrLostFocus;
            // 
            // m_InformationGroupBox
            // 
            resources.ApplyResources(this.m_InformationGroupBox, "m_InformationGroupBox");
            this.m_InformationGroupBox.Controls.Add(this.m_NameTextEdit);
            this.m_InformationGroupBox.Controls.Add(this.ultraLabel3);
            this.m_InformationGroupBox.Controls.Add(this.ultraLabel2);
            this.m_InformationGroupBox.Controls.Add(this.m_PathControl);
            this.m_InformationGroupBox.Name = "m_InformationGroupBox";
            // 
            // m_NameTextEdit
            // 
            resources.ApplyResources(this.m_NameTextEdit, "m_NameTextEdit");
            this.m_NameTextEdit.Name = "m_NameTextEdit";
            // 
            // ultraLabel3
            // 
            resources.ApplyResources(appearance3, "appearance3");
            this.ultraLabel3.Appearance = appearance3;
            resources.ApplyResources(this.ultraLabel3, "ultraLabel3");
            this.ultraLabel3.Name = "ultraLabel3";
            // 
            // ultraLabel2
            // 
            resources.ApplyResources(appearance4, "appearance4");
            this.ultraLabel2.Appearance = appearance4;
            resources.ApplyResources(this.ultraLabel2, "ultraLabel2");
            this.ultraLabel2.Name = "ultraLabel2";
            // 
            // m_PathControl
            // 
            resources.ApplyResources(this.m_PathControl, "m_PathControl");
            this.m_PathControl.BrowseButtonStyle = Infragistics.Win.UIElementButtonStyle.VisualStudio2005Button;
            this.m_PathControl.Name = "m_PathControl";
            appearance5.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.m_PathControl.TextControlAppearance = appearance5;
            this.m_PathControl.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            // 
            // SaveStationeryDialog
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.m_InformationGroupBox);
            this.Controls.Add(this.m_TargetsGroupBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SaveStationeryDialog";
            this.Controls.SetChildIndex(this.mOKButton, 0);
            this.Controls.SetChildIndex(this.m_TargetsGroupBox, 0);
            this.Controls.SetChildIndex(this.mCancelButton, 0);
            this.Controls.SetChildIndex(this.m_InformationGroupBox, 0);
            this.Controls.SetChildIndex(this.mHelpButton, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_TargetsGroupBox)).EndInit();
            this.m_TargetsGroupBox.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_TargetGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_InformationGroupBox)).EndInit();
            this.m_InformationGroupBox.ResumeLayout(false);
            this.m_InformationGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_NameTextEdit)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
