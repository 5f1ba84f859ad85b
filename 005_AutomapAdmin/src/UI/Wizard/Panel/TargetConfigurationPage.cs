/*
 * Edits the per-target settings of a job: a target list on one side and, beside it, a tab control
 * with Info, Conditions, Variables, Format Settings and Merge Settings tabs. Selecting a target
 * calls UpdateData. It detaches every editor and then binds each one to the new Target. When the
 * job's project and the target's format target load, it fills the deploy dropdown from the inline,
 * shared and local destination sources, builds the format settings grid controller and shows or
 * hides the merge tab. The deploy scope combo, the drift note and the unreadable-destinations note
 * are built in code after InitializeComponent, and each one pushes the designer's group boxes down
 * to make room. Changes to the job's documents mark a mapping scan as needed, and the scan runs
 * when the page next becomes visible.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

using AutomapAdmin.Resources;
using AutomapAdmin.UI.Controllers;
using AutomapAdmin.UI.Controls;

using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTabControl;

using SyveTia.Automap.Core;
using Target = SyveTia.Automap.Core.Target;
using SyveTia.Common;
using SyveTia.Common.Collections;
using SyveTia.Common.InfragisticsNA.Controls;
using SyveTia.Common.WinUI;
using SyveTia.Publish.Core;
using SyveTia.Publish.Core.Deployment;
using SyveTia.Publish.Core.Project;

namespace AutomapAdmin.UI.Wizard.Panel
{
	public class TargetConfigurationPage : WizardPageBase
	{
		/// <summary>
		/// Keys that identify tabs in mTabControl and choose which check Validate runs;
		/// InitializeComponent assigns them to the tabs, while the Format Settings tab uses a
		/// literal key there.
		/// </summary>
		private const string InfoTabKey = "Info";
		private const string ConditionsTabKey = "Conditions";
		private const string VariablesTabKey = "Variables";
		private const string MergeSettingsTabKey = "Merge Settings";

		#region Data members

		/// <summary>
		/// Set by the document list and group script change handlers; cleared only after a scan
		/// dialog closes without Cancel, and read by OnVisibleChanged.
		/// </summary>
		private bool mNeedsScan = false;
		private Job mJob;
		/// <summary>
		/// Rebuilt for each selected target by UpdateSettingsGrid; the previous instance is
		/// disposed there, and the last one in Dispose.
		/// </summary>
		private FormatSettingsGridController mCurrentFormatSettingsController;
		/// <summary>
		/// Kept in fields so that Dispose can remove the same delegate instances from the job's
		/// document list.
		/// </summary>
		private ListChangedEventHandler mDocListChangedHandler;
		private SubObjectPropertyChangedEventHandler mDocListPropChangedHandler;

		private TargetPanel mTargetPanel;
		private UltraTabControl mTabControl;
		private UltraTabSharedControlsPage ultraTabSharedControlsPage1;
		private UltraTabPageControl ultraTabPageControl1;
		private UltraTabPageControl ultraTabPageControl2;
		private UltraTabPageControl ultraTabPageControl3;
		private UltraTabPageControl ultraTabPageControl4;
		private ConditionsEditor mConditionsPanel;
		private VariablesEditor mVariablesPanel;
		private System.ComponentModel.IContainer components;
		private SyveTia.Common.WinUI.Splitter splitter1;
		private MergeEditor mMergeEditor;
		private UltraTabPageControl ultraTabPageControl5;
		private UltraLabel ultraLabel1;
		private UltraButton mEditDeployButton;
		private UltraComboEditor mDeployCombo;
		private Label mDeployScopeLabel;
		private ComboBox mDeployScopeCombo;
		private System.Windows.Forms.ToolTip mDeployScopeTooltip;
		/// <summary>
		/// Shown as the tooltip on both scope controls when SetDeployScopeSupport finds that the
		/// format has no composition transform.
		/// </summary>
		private string mDeployScopeUnsupportedTooltip;
		/// <summary>
		/// True while LoadDeployScope sets the scope combo, so the SelectedIndexChanged handler
		/// does not write the loaded value back to the target as an edit.
		/// </summary>
		private bool mLoadingDeployScope;
		private Label mDeployDriftNote;
		private UnreadableDestinationsNote mDeployUnreadableNote;
		/// <summary>
		/// Height currently added to the deployment group box for a tall unreadable note;
		/// LayoutDeployNotes applies only the difference from this value, so repeated layouts do
		/// not add up.
		/// </summary>
		private int mDeployNoteExtra;
		private ErrorProvider mErrorProvider;
		private UltraGroupBox ultraGroupBox2;
		private UltraCheckEditor mCleanOutputCheckBox;
		private UltraGroupBox ultraGroupBox1;
		private UltraTextEditor mPreBuildTextEdit;
		private UltraLabel ultraLabel3;
		private UltraLabel ultraLabel2;
		private UltraTextEditor mPostBuildTextEdit;
		private UltraGrid mFormatSettingsGrid;
		private System.Windows.Forms.ToolTip mToolTip;

		#endregion

		#region Properties

		public override string Title
		{
			get
			{
				return ResourceHelper.GetString(ResourceHelper.Strings.TargetConfiguration);
			}
		}

		/// <summary>
		/// The key of the selected tab, or an empty string when no tab is selected.
		/// </summary>
		public string SelectedTab
		{
			get
			{
				string selectedTab = string.Empty;
				if (mTabControl.SelectedTab != null)
				{
					selectedTab = mTabControl.SelectedTab.Key;
				}

				return selectedTab;
			}
		}

		#endregion

		#region Constructors

		/// <summary>
		/// Builds the controls and the deploy rows without a job, so no job or document events are
		/// subscribed.
		/// </summary>
		public TargetConfigurationPage()
		{
			InitializeComponent();
			InitDeployControls();
		}

		/// <summary>
		/// InitDeployControls must follow InitializeComponent, because it places the new controls
		/// relative to the positions the designer code has just set.
		/// </summary>
		public TargetConfigurationPage(Job job)
		{
			InitializeComponent();
			InitDeployControls();

			mJob = job;
			mJob.SubObjectPropertyChanged += new SubObjectPropertyChangedEventHandler(Job_PropertyChanged);
			mDocListChangedHandler = new ListChangedEventHandler(Documents_ListChanged);
			mJob.Documents.ListChanged += mDocListChangedHandler;
			mDocListPropChangedHandler = new SubObjectPropertyChangedEventHandler(Documents_SubObjectPropertyChanged);
			mJob.Documents.SubObjectPropertyChanged += mDocListPropChangedHandler;

			mTargetPanel.Job = job;
			mConditionsPanel.DoScan += new System.EventHandler(DoScan);
			mVariablesPanel.DoScan += new System.EventHandler(DoScan);
		}

		#endregion

		#region Public implementation

		/// <summary>
		/// Disposes the components container and the grid controller, and detaches the page from
		/// the job's events so the job no longer calls into a disposed page.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}

				if (mJob != null)
				{
					// A freshly created delegate removes the earlier subscription, because C#
					// delegates compare equal when they have the same target and method.
					mJob.SubObjectPropertyChanged -= new SubObjectPropertyChangedEventHandler(Job_PropertyChanged);
				}
				if (mCurrentFormatSettingsController != null)
				{
					mCurrentFormatSettingsController.Dispose();
					mCurrentFormatSettingsController = null;
				}

				if (mJob != null)
				{
					mJob.Documents.ListChanged -= mDocListChangedHandler;
					mJob.Documents.SubObjectPropertyChanged -= mDocListPropChangedHandler;
				}
				mJob = null;
			}

			base.Dispose(disposing);
		}

		#region Windows Forms Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TargetConfigurationPage));
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinEditors.EditorButton editorButton1 = new Infragistics.Win.UltraWinEditors.EditorButton();
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinEditors.EditorButton editorButton2 = new Infragistics.Win.UltraWinEditors.EditorButton();
			Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
			Infragistics.Win.UltraWinTabControl.UltraTab ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
			Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinTabControl.UltraTab ultraTab3 = new Infragistics.Win.UltraWinTabControl.UltraTab();
			Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinTabControl.UltraTab ultraTab4 = new Infragistics.Win.UltraWinTabControl.UltraTab();
			Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinTabControl.UltraTab ultraTab5 = new Infragistics.Win.UltraWinTabControl.UltraTab();
			Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance17 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance18 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance19 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance20 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance21 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance22 = new Infragistics.Win.Appearance();
			this.ultraTabPageControl5 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
			this.ultraGroupBox1 = new Infragistics.Win.Misc.UltraGroupBox();
			this.mPreBuildTextEdit = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			this.ultraLabel3 = new Infragistics.Win.Misc.UltraLabel();
			this.ultraLabel2 = new Infragistics.Win.Misc.UltraLabel();
			this.mPostBuildTextEdit = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			this.ultraGroupBox2 = new Infragistics.Win.Misc.UltraGroupBox();
			this.mEditDeployButton = new Infragistics.Win.Misc.UltraButton();
			this.mDeployCombo = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
			this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
			this.mCleanOutputCheckBox = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
			this.ultraTabPageControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
			this.ultraTabPageControl2 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
			this.ultraTabPageControl3 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
			this.ultraTabPageControl4 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
			this.mTabControl = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
			this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
			this.splitter1 = new SyveTia.Common.WinUI.Splitter();
			this.mErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			this.mToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.mFormatSettingsGrid = new Infragistics.Win.UltraWinGrid.UltraGrid();
			this.mConditionsPanel = new AutomapAdmin.UI.Controls.ConditionsEditor();
			this.mVariablesPanel = new AutomapAdmin.UI.Controls.VariablesEditor();
			this.mMergeEditor = new AutomapAdmin.UI.Controls.MergeEditor();
			this.mTargetPanel = new AutomapAdmin.UI.Controls.TargetPanel();
			this.ultraTabPageControl5.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).BeginInit();
			this.ultraGroupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.mPreBuildTextEdit)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.mPostBuildTextEdit)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox2)).BeginInit();
			this.ultraGroupBox2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.mDeployCombo)).BeginInit();
			this.ultraTabPageControl1.SuspendLayout();
			this.ultraTabPageControl2.SuspendLayout();
			this.ultraTabPageControl3.SuspendLayout();
			this.ultraTabPageControl4.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.mTabControl)).BeginInit();
			this.mTabControl.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.mErrorProvider)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.mFormatSettingsGrid)).BeginInit();
			this.SuspendLayout();
			// 
			// ultraTabPageControl5
			// 
			this.ultraTabPageControl5.Controls.Add(this.ultraGroupBox1);
			this.ultraTabPageControl5.Controls.Add(this.ultraGroupBox2);
			resources.ApplyResources(this.ultraTabPageControl5, "ultraTabPageControl5");
			this.ultraTabPageControl5.Name = "ultraTabPageControl5";
			// 
			// ultraGroupBox1
			// 
			resources.ApplyResources(this.ultraGroupBox1, "ultraGroupBox1");
			this.ultraGroupBox1.BackColor = System.Drawing.Color.Transparent;
			this.ultraGroupBox1.Controls.Add(this.mPreBuildTextEdit);
			this.ultraGroupBox1.Controls.Add(this.ultraLabel3);
			this.ultraGroupBox1.Controls.Add(this.ultraLabel2);
			this.ultraGroupBox1.Controls.Add(this.mPostBuildTextEdit);
			this.ultraGroupBox1.Name = "ultraGroupBox1";
			this.ultraGroupBox1.SupportThemes = false;
			// 
			// mPreBuildTextEdit
			// 
			this.mPreBuildTextEdit.AlwaysInEditMode = true;
			resources.ApplyResources(this.mPreBuildTextEdit, "mPreBuildTextEdit");
			appearance1.TextTrimming = Infragistics.Win.TextTrimming.Character;
			this.mPreBuildTextEdit.Appearance = appearance1;
			editorButton1.ButtonStyle = Infragistics.Win.UIElementButtonStyle.WindowsVistaButton;
			resources.ApplyResources(editorButton1, "editorButton1");
			this.mPreBuildTextEdit.ButtonsRight.Add(editorButton1);
			this.mPreBuildTextEdit.Name = "mPreBuildTextEdit";
			this.mPreBuildTextEdit.EditorButtonClick += new Infragistics.Win.UltraWinEditors.EditorButtonEventHandler(this.ScriptEdit_ButtonClick);
			// 
			// ultraLabel3
			// 
			appearance2.TextVAlign = Infragistics.Win.VAlign.Bottom;
			this.ultraLabel3.Appearance = appearance2;
			resources.ApplyResources(this.ultraLabel3, "ultraLabel3");
			this.ultraLabel3.Name = "ultraLabel3";
			// 
			// ultraLabel2
			// 
			appearance3.TextVAlign = Infragistics.Win.VAlign.Bottom;
			this.ultraLabel2.Appearance = appearance3;
			resources.ApplyResources(this.ultraLabel2, "ultraLabel2");
			this.ultraLabel2.Name = "ultraLabel2";
			// 
			// mPostBuildTextEdit
			// 
			this.mPostBuildTextEdit.AlwaysInEditMode = true;
			resources.ApplyResources(this.mPostBuildTextEdit, "mPostBuildTextEdit");
			appearance4.TextTrimming = Infragistics.Win.TextTrimming.Character;
			this.mPostBuildTextEdit.Appearance = appearance4;
			editorButton2.ButtonStyle = Infragistics.Win.UIElementButtonStyle.WindowsVistaButton;
			resources.ApplyResources(editorButton2, "editorButton2");
			this.mPostBuildTextEdit.ButtonsRight.Add(editorButton2);
			this.mPostBuildTextEdit.Name = "mPostBuildTextEdit";
			this.mPostBuildTextEdit.EditorButtonClick += new Infragistics.Win.UltraWinEditors.EditorButtonEventHandler(this.ScriptEdit_ButtonClick);
			// 
			// ultraGroupBox2
			// 
			resources.ApplyResources(this.ultraGroupBox2, "ultraGroupBox2");
			this.ultraGroupBox2.BackColor = System.Drawing.Color.Transparent;
			this.ultraGroupBox2.Controls.Add(this.mEditDeployButton);
			this.ultraGroupBox2.Controls.Add(this.mDeployCombo);
			this.ultraGroupBox2.Controls.Add(this.ultraLabel1);
			this.ultraGroupBox2.Controls.Add(this.mCleanOutputCheckBox);
			this.ultraGroupBox2.Name = "ultraGroupBox2";
			this.ultraGroupBox2.SupportThemes = false;
			// 
			// mEditDeployButton
			// 
			resources.ApplyResources(this.mEditDeployButton, "mEditDeployButton");
			this.mEditDeployButton.Name = "mEditDeployButton";
			this.mEditDeployButton.Click += new System.EventHandler(this.EditDeployments);
			// 
			// mDeployCombo
			// 
			this.mDeployCombo.DropDownStyle = Infragistics.Win.DropDownStyle.DropDown;
			resources.ApplyResources(this.mDeployCombo, "mDeployCombo");
			this.mDeployCombo.Name = "mDeployCombo";
			this.mDeployCombo.SortStyle = Infragistics.Win.ValueListSortStyle.Ascending;
			this.mDeployCombo.SelectionChanged += new System.EventHandler(this.DeployCombo_SelectionChanged);
			// 
			// ultraLabel1
			// 
			appearance5.TextVAlign = Infragistics.Win.VAlign.Middle;
			this.ultraLabel1.Appearance = appearance5;
			this.ultraLabel1.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.ultraLabel1, "ultraLabel1");
			this.ultraLabel1.Name = "ultraLabel1";
			// 
			// mCleanOutputCheckBox
			// 
			this.mCleanOutputCheckBox.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.mCleanOutputCheckBox, "mCleanOutputCheckBox");
			this.mCleanOutputCheckBox.Name = "mCleanOutputCheckBox";
			// 
			// ultraTabPageControl1
			// 
			this.ultraTabPageControl1.Controls.Add(this.mConditionsPanel);
			resources.ApplyResources(this.ultraTabPageControl1, "ultraTabPageControl1");
			this.ultraTabPageControl1.Name = "ultraTabPageControl1";
			// 
			// ultraTabPageControl2
			// 
			this.ultraTabPageControl2.Controls.Add(this.mVariablesPanel);
			resources.ApplyResources(this.ultraTabPageControl2, "ultraTabPageControl2");
			this.ultraTabPageControl2.Name = "ultraTabPageControl2";
			// 
			// ultraTabPageControl3
			// 
			this.ultraTabPageControl3.Controls.Add(this.mFormatSettingsGrid);
			resources.ApplyResources(this.ultraTabPageControl3, "ultraTabPageControl3");
			this.ultraTabPageControl3.Name = "ultraTabPageControl3";
			// 
			// ultraTabPageControl4
			// 
			this.ultraTabPageControl4.Controls.Add(this.mMergeEditor);
			resources.ApplyResources(this.ultraTabPageControl4, "ultraTabPageControl4");
			this.ultraTabPageControl4.Name = "ultraTabPageControl4";
			// 
			// mTabControl
			// 
			this.mTabControl.Controls.Add(this.ultraTabSharedControlsPage1);
			this.mTabControl.Controls.Add(this.ultraTabPageControl1);
			this.mTabControl.Controls.Add(this.ultraTabPageControl2);
			this.mTabControl.Controls.Add(this.ultraTabPageControl3);
			this.mTabControl.Controls.Add(this.ultraTabPageControl4);
			this.mTabControl.Controls.Add(this.ultraTabPageControl5);
			resources.ApplyResources(this.mTabControl, "mTabControl");
			this.mTabControl.Name = "mTabControl";
			this.mTabControl.SharedControlsPage = this.ultraTabSharedControlsPage1;
			ultraTab1.Key = InfoTabKey;
			ultraTab1.TabPage = this.ultraTabPageControl5;
			resources.ApplyResources(ultraTab1, "ultraTab1");
			appearance7.Image = resources.GetObject("appearance15.Image");
			ultraTab2.Appearance = appearance7;
			ultraTab2.Key = ConditionsTabKey;
			ultraTab2.TabPage = this.ultraTabPageControl1;
			resources.ApplyResources(ultraTab2, "ultraTab2");
			appearance8.Image = resources.GetObject("appearance16.Image");
			ultraTab3.Appearance = appearance8;
			ultraTab3.Key = VariablesTabKey;
			ultraTab3.TabPage = this.ultraTabPageControl2;
			resources.ApplyResources(ultraTab3, "ultraTab3");
			appearance9.Image = resources.GetObject("appearance17.Image");
			ultraTab4.Appearance = appearance9;
			ultraTab4.Key = "Format Settings";
			ultraTab4.TabPage = this.ultraTabPageControl3;
			resources.ApplyResources(ultraTab4, "ultraTab4");
			appearance11.Image = resources.GetObject("appearance18.Image");
			ultraTab5.Appearance = appearance11;
			ultraTab5.Key = MergeSettingsTabKey;
			ultraTab5.TabPage = this.ultraTabPageControl4;
			resources.ApplyResources(ultraTab5, "ultraTab5");
			this.mTabControl.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab1,
            ultraTab2,
            ultraTab3,
            ultraTab4,
            ultraTab5});
			this.mTabControl.SelectedTabChanging += new Infragistics.Win.UltraWinTabControl.SelectedTabChangingEventHandler(this.TabControl_SelectedTabChanging);
			// 
			// ultraTabSharedControlsPage1
			// 
			resources.ApplyResources(this.ultraTabSharedControlsPage1, "ultraTabSharedControlsPage1");
			this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
			// 
			// splitter1
			// 
			this.splitter1.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.splitter1, "splitter1");
			this.splitter1.Name = "splitter1";
			this.splitter1.TabStop = false;
			// 
			// mErrorProvider
			// 
			this.mErrorProvider.ContainerControl = this;
			resources.ApplyResources(this.mErrorProvider, "mErrorProvider");
			// 
			// mFormatSettingsGrid
			// 
			appearance13.BackColor = System.Drawing.SystemColors.Window;
			this.mFormatSettingsGrid.DisplayLayout.Appearance = appearance13;
			this.mFormatSettingsGrid.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
			this.mFormatSettingsGrid.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
			this.mFormatSettingsGrid.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
			this.mFormatSettingsGrid.DisplayLayout.EmptyRowSettings.ShowEmptyRows = true;
			appearance15.BackColor = System.Drawing.SystemColors.ActiveBorder;
			appearance15.BackColor2 = System.Drawing.SystemColors.ControlDark;
			appearance15.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			appearance15.BorderColor = System.Drawing.SystemColors.Window;
			this.mFormatSettingsGrid.DisplayLayout.GroupByBox.Appearance = appearance15;
			appearance16.ForeColor = System.Drawing.SystemColors.GrayText;
			this.mFormatSettingsGrid.DisplayLayout.GroupByBox.BandLabelAppearance = appearance16;
			this.mFormatSettingsGrid.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Rounded4;
			this.mFormatSettingsGrid.DisplayLayout.GroupByBox.Hidden = true;
			appearance17.BackColor = System.Drawing.SystemColors.ControlLightLight;
			appearance17.BackColor2 = System.Drawing.SystemColors.Control;
			appearance17.BackGradientStyle = Infragistics.Win.GradientStyle.DiagonalRight;
			appearance17.ForeColor = System.Drawing.SystemColors.GrayText;
			this.mFormatSettingsGrid.DisplayLayout.GroupByBox.PromptAppearance = appearance17;
			this.mFormatSettingsGrid.DisplayLayout.MaxColScrollRegions = 1;
			this.mFormatSettingsGrid.DisplayLayout.MaxRowScrollRegions = 1;
			appearance18.BackColor = System.Drawing.SystemColors.Window;
			appearance18.ForeColor = System.Drawing.SystemColors.ControlText;
			this.mFormatSettingsGrid.DisplayLayout.Override.ActiveCellAppearance = appearance18;
			this.mFormatSettingsGrid.DisplayLayout.Override.AllowColMoving = Infragistics.Win.UltraWinGrid.AllowColMoving.NotAllowed;
			this.mFormatSettingsGrid.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
			appearance19.BorderColor = System.Drawing.Color.LightGray;
			appearance19.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
			this.mFormatSettingsGrid.DisplayLayout.Override.CellAppearance = appearance19;
			this.mFormatSettingsGrid.DisplayLayout.Override.CellPadding = 0;
			this.mFormatSettingsGrid.DisplayLayout.Override.FixedRowIndicator = Infragistics.Win.UltraWinGrid.FixedRowIndicator.Button;
			appearance20.BackColor = System.Drawing.Color.WhiteSmoke;
			this.mFormatSettingsGrid.DisplayLayout.Override.GroupByRowAppearance = appearance20;
			appearance21.TextHAlign = Infragistics.Win.HAlign.Left;
			this.mFormatSettingsGrid.DisplayLayout.Override.HeaderAppearance = appearance21;
			this.mFormatSettingsGrid.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortSingle;
			this.mFormatSettingsGrid.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
			appearance22.BackColor = System.Drawing.SystemColors.Window;
			appearance22.BorderColor = System.Drawing.Color.LightGray;
			this.mFormatSettingsGrid.DisplayLayout.Override.RowAppearance = appearance22;
			this.mFormatSettingsGrid.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
			this.mFormatSettingsGrid.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
			this.mFormatSettingsGrid.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
			this.mFormatSettingsGrid.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
			this.mFormatSettingsGrid.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
			resources.ApplyResources(this.mFormatSettingsGrid, "mFormatSettingsGrid");
			this.mFormatSettingsGrid.Name = "mFormatSettingsGrid";
			// 
			// mConditionsPanel
			// 
			resources.ApplyResources(this.mConditionsPanel, "mConditionsPanel");
			this.mConditionsPanel.Name = "mConditionsPanel";
			// 
			// mVariablesPanel
			// 
			resources.ApplyResources(this.mVariablesPanel, "mVariablesPanel");
			this.mVariablesPanel.Name = "mVariablesPanel";
			// 
			// mMergeEditor
			// 
			this.mMergeEditor.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.mMergeEditor, "mMergeEditor");
			this.mMergeEditor.Name = "mMergeEditor";
			// 
			// mTargetPanel
			// 
			this.mTargetPanel.DisplayBuildColumn = false;
			this.mTargetPanel.DisplayFormatColumn = false;
			resources.ApplyResources(this.mTargetPanel, "mTargetPanel");
			this.mTargetPanel.Name = "mTargetPanel";
			this.mTargetPanel.SelectionChanged += new System.EventHandler(this.TargetPanel_SelectionChanged);
			// 
			// TargetConfigurationPage
			// 
			this.Controls.Add(this.mTabControl);
			this.Controls.Add(this.splitter1);
			this.Controls.Add(this.mTargetPanel);
			resources.ApplyResources(this, "$this");
			this.Name = "TargetConfigurationPage";
			this.ultraTabPageControl5.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).EndInit();
			this.ultraGroupBox1.ResumeLayout(false);
			this.ultraGroupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.mPreBuildTextEdit)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.mPostBuildTextEdit)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox2)).EndInit();
			this.ultraGroupBox2.ResumeLayout(false);
			this.ultraGroupBox2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.mDeployCombo)).EndInit();
			this.ultraTabPageControl1.ResumeLayout(false);
			this.ultraTabPageControl2.ResumeLayout(false);
			this.ultraTabPageControl3.ResumeLayout(false);
			this.ultraTabPageControl4.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.mTabControl)).EndInit();
			this.mTabControl.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.mErrorProvider)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.mFormatSettingsGrid)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Runs the pending scan when the page is shown, but only if the automatic-scan preference
		/// is on and a document change has marked a scan as needed.
		/// </summary>
		protected override void OnVisibleChanged(System.EventArgs e)
		{
			base.OnVisibleChanged(e);

			if (Visible && AutomapUIPrefs.AutoScanDocs && mNeedsScan)
			{
				ScanDocuments();
			}
		}

		/// <summary>
		/// Which check runs depends on the selected tab. The Info tab needs a selected target, the
		/// Variables and Conditions tabs validate their editor's children, and any other tab, or no
		/// selected tab, passes.
		/// </summary>
		public override bool Validate(ErrorProvider errorProvider)
		{
			bool result = true;

			Target target = mTargetPanel.SelectedTarget;
			if (mTabControl.SelectedTab != null)
			{
				if (target != null && mTabControl.SelectedTab.Key == InfoTabKey)
				{
					result = ValidateInfoTab(target);
				}
				else if (mTabControl.SelectedTab.Key == VariablesTabKey)
				{
					result = mVariablesPanel.ValidateChildren();
				}
				else if (mTabControl.SelectedTab.Key == ConditionsTabKey)
				{
					result = mConditionsPanel.ValidateChildren();
				}
			}
			return result;
		}

		/// <summary>
		/// Reports a build target without a usable destination through the error icon on the deploy
		/// combo, and clears that icon otherwise.
		/// </summary>
		private bool ValidateInfoTab(Target target)
		{
			// A build needs an output location, named by the deploy target. A name found in none of the destination sources is
			// accepted only when some source could not be read, since it may be defined there.
			DeploySettingCollection shared;
			DeploySettingCollection local;
			// ReadSharedDeploySettings returns the list of sources it could not read, so an empty
			// list means every source was read.
			bool allSourcesRead = AutomapUIWorkspaces.ReadSharedDeploySettings(mJob.Path, out shared, out local).Count == 0;
			// Example: DeployTarget "X" is absent from the local, inline and shared settings, and
			// one source failed to read; hasDeployTarget is still true. With no read errors it
			// would be false.
			bool hasDeployTarget = !string.IsNullOrEmpty(target.DeployTarget) && (local[target.DeployTarget] != null || (mJob.InlineDeploySettings != null && mJob.InlineDeploySettings.ContainsKey(target.DeployTarget)) || (shared != null && shared.ContainsKey(target.DeployTarget)) || !allSourcesRead);

			bool result = true;
			// Only targets that build need a destination, so a non-building target passes even
			// with an empty DeployTarget.
			if (target.Build && !hasDeployTarget)
			{
				// Mono scales an error icon made before the wizard was shown along with the form,
				// which moves it off the combo; a new padding places it beside the combo again.
				mErrorProvider.SetIconPadding(mDeployCombo, 2);
				mErrorProvider.SetError(mDeployCombo, ResourceHelper.GetErrorAlert(ResourceHelper.ErrorsAndAlerts.SelectOutputLocation));
				result = false;
			}
			else
			{
				// An empty message removes the error icon from the combo.
				mErrorProvider.SetError(mDeployCombo, string.Empty);
			}
			return result;
		}

		/// <summary>
		/// The order matters: the drift note is placed below the check box that the scope row has
		/// already moved, and the unreadable note takes the drift note's location.
		/// </summary>
		private void InitDeployControls()
		{
			// Size the "..." button based on its text; the designer size is settled during InitializeComponent.
			int width = TextRenderer.MeasureText(mEditDeployButton.Text, mEditDeployButton.Font).Width + 20;
			// The 20 pixels add padding around the measured text, and the button is only ever
			// widened, never narrowed.
			if (mEditDeployButton.Width < width)
			{
				mEditDeployButton.Width = width;
			}

			InitDeployScopeControl();
			InitDeployDriftNote();
			InitDeployUnreadableNote();
		}

		// The per-target publication scope (Everything / Groups / Shell), created in code. It occupies a second row below the
		// deployment destination row; the existing lower rows move down to make room.
		private void InitDeployScopeControl()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TargetConfigurationPage));
			// The scope label starts 8 pixels below the destination combo, and the scope combo
			// sits below the label (label height plus 2 pixels).
			int mirrorTop = mDeployCombo.Bottom + 8;

			mDeployScopeLabel = new Label();
			mDeployScopeLabel.AutoSize = false;
			mDeployScopeLabel.BackColor = System.Drawing.Color.Transparent;
			mDeployScopeLabel.Location = new System.Drawing.Point(ultraLabel1.Left, mirrorTop);
			mDeployScopeLabel.Text = GetString(resources, "DeployScopeLabel", "Deploy:");

			mDeployScopeCombo = new ComboBox();
			mDeployScopeCombo.DropDownStyle = ComboBoxStyle.DropDownList;
			mDeployScopeCombo.Location = new System.Drawing.Point(mDeployCombo.Left, mirrorTop + ultraLabel1.Height + 2);
			mDeployScopeCombo.Items.Add(GetString(resources, "DeployScopeEverything", "Everything (complete site)"));
			mDeployScopeCombo.Items.Add(GetString(resources, "DeployScopeGroups", "Groups (content only)"));
			mDeployScopeCombo.Items.Add(GetString(resources, "DeployScopeShell", "Shell (site files only)"));
			mDeployScopeCombo.SelectedIndexChanged += new System.EventHandler(DeployScopeCombo_SelectedIndexChanged);

			// Widen the label and the combo to hold the longest option, measured so that no locale's text is clipped.
			int optionWidth = 0;
			foreach (object item in mDeployScopeCombo.Items)
			{
				int itemWidth = TextRenderer.MeasureText(item.ToString(), mDeployScopeCombo.Font).Width;
				if (itemWidth > optionWidth)
				{
					optionWidth = itemWidth;
				}
			}
			// Example: a longest option of 150 pixels with a 17-pixel scroll bar gives 150 + 17 +
			// 12 = 179 pixels for both the label and the combo.
			int controlWidth = optionWidth + SystemInformation.VerticalScrollBarWidth + 12;
			mDeployScopeLabel.Size = new System.Drawing.Size(controlWidth, ultraLabel1.Height);
			mDeployScopeCombo.Size = new System.Drawing.Size(controlWidth, mDeployCombo.Height);

			mDeployScopeUnsupportedTooltip = GetString(resources, "DeployScopeUnsupportedTooltip", "The format for this target does not declare support for federated parcel composition.");
			mDeployScopeTooltip = new System.Windows.Forms.ToolTip();
			mDeployScopeTooltip.ShowAlways = true;

			ultraGroupBox2.Controls.Add(mDeployScopeLabel);
			ultraGroupBox2.Controls.Add(mDeployScopeCombo);
			mDeployScopeLabel.BringToFront();
			mDeployScopeCombo.BringToFront();

			// The added row's height moves the check box and the lower group box down and grows
			// the deployment group box by the same amount.
			int shift = mDeployScopeCombo.Bottom - mDeployCombo.Bottom;
			mCleanOutputCheckBox.Top += shift;
			ultraGroupBox2.Height += shift;
			ultraGroupBox1.Top += shift;
		}

		/// <summary>
		/// Returns the fallback when the key has no resource, when the resource is empty, or when
		/// the resource manager finds no manifest resource at all.
		/// </summary>
		private static string GetString(System.ComponentModel.ComponentResourceManager resources, string key, string fallback)
		{
			try
			{
				string localized = resources.GetString(key);
				return string.IsNullOrEmpty(localized) ? fallback : localized;
			}
			catch (System.Resources.MissingManifestResourceException)
			{
				return fallback;
			}
		}

		// A note about a local destination of the same name that differs from the job's snapshot.
		private void InitDeployDriftNote()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TargetConfigurationPage));

			mDeployDriftNote = new Label();
			mDeployDriftNote.AutoSize = false;
			mDeployDriftNote.BackColor = System.Drawing.Color.Transparent;
			mDeployDriftNote.ForeColor = System.Drawing.SystemColors.GrayText;
			// The note sits 6 pixels below the check box, which the scope row has already moved
			// down, and is 16 pixels high.
			mDeployDriftNote.Location = new System.Drawing.Point(ultraLabel1.Left, mCleanOutputCheckBox.Bottom + 6);
			mDeployDriftNote.Size = new System.Drawing.Size(mEditDeployButton.Right - ultraLabel1.Left + 160, 16);
			mDeployDriftNote.Text = GetString(resources, "DeployDriftNote", "A local destination of this name differs; this job's inline definition wins.");
			mDeployDriftNote.Visible = false;

			// Occupy a third row in the deployment group box; the controls below it move down to make room.
			ultraGroupBox2.Height += 26;
			// These 26 pixels are the note's row: its 16-pixel height, its 6-pixel gap, plus
			// spacing.
			ultraGroupBox1.Top += 26;
			ultraGroupBox2.Controls.Add(mDeployDriftNote);
			mDeployDriftNote.BringToFront();

			mDeployCombo.ValueChanged += new System.EventHandler(DeployCombo_ValueChanged);
		}

		/// <summary>
		/// Recomputes the drift note whenever the bound destination value changes, whether the user
		/// picked it or the binding loaded it.
		/// </summary>
		private void DeployCombo_ValueChanged(object sender, System.EventArgs e)
		{
			UpdateDeployDriftNote();
		}

		/// <summary>
		/// The handler is attached in InitDeployDriftNote before the unreadable note exists, so the
		/// early return covers value changes made during construction. The note is shown when the
		/// selected name has an inline snapshot in the job and the local preferences hold a setting
		/// of the same name whose content differs from it.
		/// </summary>
		private void UpdateDeployDriftNote()
		{
			if (mDeployDriftNote == null || mDeployUnreadableNote == null)
			{
				return;
			}

			bool differs = false;
			try
			{
				string key = mDeployCombo.Value as string;
				if (!string.IsNullOrEmpty(key) && mJob.InlineDeploySettings != null)
				{
					IDeploySetting snapshot = mJob.InlineDeploySettings[key];
					if (snapshot != null)
					{
						IDeploySetting local = SyveTia.Common.SyveTiaContainerApplication.GetService<PublisherPreferences>().DeploySettings[key];
						if (local != null)
						{
							differs = InlineDeploySettings.ContentDiffers(snapshot, local);
						}
					}
				}
			}
			catch
			{
				// Best effort only.
			}

			// The unreadable-sources note is the more important warning, so it takes the note's place.
			mDeployDriftNote.Visible = differs && !mDeployUnreadableNote.HasErrors;
		}

		/// <summary>
		/// Both notes share the drift note's row. The drift note hides while this note has errors,
		/// and this note's height decides how much extra room the row needs.
		/// </summary>
		private void InitDeployUnreadableNote()
		{
			mDeployUnreadableNote = new UnreadableDestinationsNote();
			mDeployUnreadableNote.Location = mDeployDriftNote.Location;
			ultraGroupBox2.Controls.Add(mDeployUnreadableNote);
			mDeployUnreadableNote.BringToFront();
			FitDeployUnreadableNoteWidth();

			// When the note is unusually tall, the group box grows and the tab page scrolls the rest into view.
			ultraTabPageControl5.AutoScroll = true;
			ultraGroupBox2.Resize += new System.EventHandler(DeploymentGroupBox_Resize);
			mDeployUnreadableNote.SizeChanged += new System.EventHandler(DeployUnreadableNote_SizeChanged);
		}

		private void FitDeployUnreadableNoteWidth()
		{
			// Leaves a margin equal to the label's left offset on both sides of the note.
			mDeployUnreadableNote.Width = ultraGroupBox2.Width - 2 * ultraLabel1.Left;
		}

		private void DeploymentGroupBox_Resize(object sender, System.EventArgs e)
		{
			FitDeployUnreadableNoteWidth();
		}

		private void DeployUnreadableNote_SizeChanged(object sender, System.EventArgs e)
		{
			// The note's wrapped height changes after its parent's layout pass, so defer the relayout one message-pump cycle.
			if (IsHandleCreated)
			{
				BeginInvoke(new MethodInvoker(LayoutDeployNotes));
			}
			else
			{
				LayoutDeployNotes();
			}
		}

		/// <summary>
		/// Example: a note 48 pixels tall against a 16-pixel drift note gives an extra 32; with a
		/// previous extra of 0, the box grows by 32. When the errors clear, the desired extra is 0,
		/// the delta is -32, and the layout is restored.
		/// </summary>
		private void LayoutDeployNotes()
		{
			// When the note is taller than a single line, it takes the drift note's row and the group box grows; the lower controls move down by the difference.
			int desiredExtra = mDeployUnreadableNote.HasErrors ? System.Math.Max(0, mDeployUnreadableNote.Height - mDeployDriftNote.Height) : 0;
			// A delta, rather than the full extra, keeps the group box height and the lower box
			// position in step however often this runs.
			int delta = desiredExtra - mDeployNoteExtra;
			if (delta != 0)
			{
				mDeployNoteExtra = desiredExtra;
				ultraGroupBox2.Height += delta;
				ultraGroupBox1.Top += delta;
			}
		}

		/// <summary>
		/// Passes the read errors to the note and then resizes the row at once; an empty list
		/// clears the note and gives back any extra height.
		/// </summary>
		private void SetDeployReadErrors(List<string> errors)
		{
			if (mDeployUnreadableNote == null)
			{
				return;
			}

			mDeployUnreadableNote.SetErrors(errors);
			LayoutDeployNotes();
		}

		/// <summary>
		/// Repopulates the Deploy dropdown from the job's inline destinations plus the deployment settings files. Called when the settings dialog
		/// returns, so a deployment created there is immediately selectable.
		/// </summary>
		public void RefreshDeployTargets()
		{
			// Rebuilds every binding for the selected target, not only the dropdown's items.
			UpdateData();
		}

		// Reads the selected target's per-target publication scope into the Deploy combo without marking the target edited.
		private void LoadDeployScope(Target target)
		{
			if (mDeployScopeCombo == null)
			{
				return;
			}

			mLoadingDeployScope = true;
			// A null target, or an unrecognised or empty scope, selects index 0 (Everything).
			mDeployScopeCombo.SelectedIndex = ScopeValueToIndex(target != null ? target.DeployScope : string.Empty);
			mLoadingDeployScope = false;
		}

		// The Scope combo rides along whenever the Deploy combo is populated. An unsupporting capability (or no capabilities) grays it and
		// names the reason; the selection is left untouched so the stored value stays dormant in the job.
		private void SetDeployScopeSupport(FormatTarget formatTarget)
		{
			if (mDeployScopeCombo == null)
			{
				return;
			}

			// Scope is supported only when the format declares a non-empty composition transform
			// URI; a null format target disables the combo.
			bool supported = formatTarget != null && formatTarget.Format != null && !string.IsNullOrEmpty(formatTarget.Format.Capabilities.CompositionTransformUri);
			mDeployScopeCombo.Enabled = supported;

			string tooltip = supported ? string.Empty : mDeployScopeUnsupportedTooltip;
			mDeployScopeTooltip.SetToolTip(mDeployScopeLabel, tooltip);
			mDeployScopeTooltip.SetToolTip(mDeployScopeCombo, tooltip);
		}

		private void DeployScopeCombo_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (mLoadingDeployScope)
			{
				return;
			}

			Target target = mTargetPanel.SelectedTarget;
			if (target != null)
			{
				// Example: choosing index 2 stores "shell", while choosing Everything stores an
				// empty string rather than a word.
				target.DeployScope = ScopeIndexToValue(mDeployScopeCombo.SelectedIndex);
			}
		}

		// The index-to-value mapping is fixed: 0 Everything, 1 Groups, 2 Shell.
		private static int ScopeValueToIndex(string scope)
		{
			// The comparisons ignore case, so a stored "Groups" selects index 1.
			if (string.Equals(scope, "groups", System.StringComparison.OrdinalIgnoreCase))
			{
				return 1;
			}
			if (string.Equals(scope, "shell", System.StringComparison.OrdinalIgnoreCase))
			{
				return 2;
			}
			return 0;
		}

		private static string ScopeIndexToValue(int index)
		{
			switch (index)
			{
				case 1:
					return "groups";
				case 2:
					return "shell";
				default:
					return string.Empty;
			}
		}

		// The dropdown holds the job's inline destinations first, then the shared and local destinations that the format can act on.
		// A stored target matching none of them is still listed, so the binding never drops it.
		private void FillDeployCombo(FormatTarget formatTarget)
		{
			// Only destinations whose Action is in this list are offered; the others are left out
			// of every source.
			List<string> actions = formatTarget.Format.Capabilities.DeploymentActions;
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TargetConfigurationPage));

			// Drop the binding while the items are rebuilt; it is added again below for the selected target.
			mDeployCombo.DataBindings.Clear();
			// The first item has an empty key, so a target without a destination still matches an
			// item.
			mDeployCombo.Items.Clear();
			mDeployCombo.Items.Add(string.Empty, GetString(resources, "DeployTargetNone", "(none)"));

			DeploySettingCollection inline = mJob.InlineDeploySettings;
			if (inline != null)
			{
				foreach (System.Collections.DictionaryEntry entry in inline)
				{
					IDeploySetting setting = entry.Value as IDeploySetting;
					if (actions.Contains(setting.Action))
					{
						AddDeployComboItem((string)entry.Key, AutomapAdmin.Resources.Strings.DestinationThisJobFormat(entry.Key), setting);
					}
				}
			}

			DeploySettingCollection shared;
			DeploySettingCollection local;
			List<string> readErrors = AutomapUIWorkspaces.ReadSharedDeploySettings(mJob.Path, out shared, out local);
			if (shared != null)
			{
				foreach (System.Collections.DictionaryEntry entry in shared)
				{
					IDeploySetting setting = entry.Value as IDeploySetting;
					// A shared destination whose name is also inline is skipped, so the job's own
					// definition is the one listed.
					if (actions.Contains(setting.Action) && (inline == null || !inline.ContainsKey((string)entry.Key)))
					{
						AddDeployComboItem((string)entry.Key, (string)entry.Key, setting);
					}
				}
			}
			foreach (System.Collections.DictionaryEntry entry in local)
			{
				IDeploySetting setting = entry.Value as IDeploySetting;
				// The order of precedence is inline, then shared, then local. Example: if "prod"
				// exists both inline and locally, it is listed once, as the job's own.
				if (actions.Contains(setting.Action) && (inline == null || !inline.ContainsKey((string)entry.Key)) && (shared == null || !shared.ContainsKey((string)entry.Key)))
				{
					AddDeployComboItem((string)entry.Key, string.Format(AutomapAdmin.Resources.Strings.DestinationLocal, System.Environment.MachineName, entry.Key), setting);
				}
			}

			// When every source could be read, a stored name that matches no item is marked as not defined on this computer.
			bool allSourcesRead = readErrors.Count == 0;

			// Carry over the target's existing destination even when it matches no valid setting — a job pinned to a destination this user cannot
			// see. The binding writes through to the target, so without a matching item it would silently empty the stored name.
			Target target = mTargetPanel.SelectedTarget;
			// With no selected target, the items are rebuilt but nothing is bound to the combo.
			if (target != null)
			{
				if (!string.IsNullOrEmpty(target.DeployTarget) && !DeployComboContainsKey(target.DeployTarget))
				{
					string detailFormat = GetString(resources, "DeployTargetUndefined", "{0} (not defined on this computer)");
					// Example: a stored "staging" that matches no item shows as "staging (not
					// defined on this computer)" when every source was read, and as plain
					// "staging" when a source failed, since it may be defined there.
					string undefinedDisplay = allSourcesRead ? string.Format(detailFormat, target.DeployTarget) : target.DeployTarget;
					mDeployCombo.Items.Add(target.DeployTarget, undefinedDisplay).Appearance.Image = Properties.Resources.Deploy;
				}
				// The binding is added after the items, so the stored value finds a matching item.
				mDeployCombo.DataBindings.Add("Value", target, "DeployTarget");
			}

			// The drop-down grows to fit the longest display text; the 28px cover the drop-down button.
			int widestText = 0;
			foreach (Infragistics.Win.ValueListItem comboItem in mDeployCombo.Items)
			{
				int textWidth = TextRenderer.MeasureText(comboItem.DisplayText, mDeployCombo.Font).Width;
				if (textWidth > widestText)
				{
					widestText = textWidth;
				}
			}
			// Example: a widest text of 200 pixels with a 17-pixel scroll bar gives 245 pixels,
			// used only when it exceeds the combo's own width.
			mDeployCombo.DropDownListWidth = System.Math.Max(mDeployCombo.Width, widestText + SystemInformation.VerticalScrollBarWidth + 28);

			// Must come before UpdateDeployDriftNote, which reads the unreadable note's HasErrors
			// to decide whether the drift note shows.
			SetDeployReadErrors(readErrors);

			// Recompute the drift note for the newly bound value.
			UpdateDeployDriftNote();
		}

		/// <summary>
		/// Compares each item's data value ordinally, so the match is case-sensitive.
		/// </summary>
		private bool DeployComboContainsKey(string key)
		{
			foreach (Infragistics.Win.ValueListItem item in mDeployCombo.Items)
			{
				if (string.Equals(item.DataValue as string, key, System.StringComparison.Ordinal))
				{
					return true;
				}
			}

			return false;
		}

		// The item's icon follows the destination's deployment action.
		private void AddDeployComboItem(string key, string display, IDeploySetting setting)
		{
			// The key becomes the item's data value, which the binding writes to DeployTarget; the
			// display text can differ from it.
			Infragistics.Win.ValueListItem item = mDeployCombo.Items.Add(key, display);
			if (setting.Action == FolderDeploySetting.ACTION)
			{
				item.Appearance.Image = Properties.Resources.FolderSmall;
			}
			else if (setting.Action == S3DeploySetting.ACTION)
			{
				item.Appearance.Image = Properties.Resources.S3Deploy;
			}
			else
			{
				item.Appearance.Image = Properties.Resources.Deploy;
			}
		}

		/// <summary>
		/// Every selection change reloads the page for the new target.
		/// </summary>
		private void TargetPanel_SelectionChanged(object sender, System.EventArgs e)
		{
			UpdateData();
		}

		/// <summary>
		/// Resets every editor first, then binds it to the selected target. The tab control is
		/// enabled only if the target's project and format target load.
		/// </summary>
		private void UpdateData()
		{
			bool editable = false;

			// Bindings are cleared before the values are reset, so the editors are detached from
			// the previously selected target.
			mPreBuildTextEdit.DataBindings.Clear();
			mPreBuildTextEdit.Text = string.Empty;
			mPostBuildTextEdit.DataBindings.Clear();
			mPostBuildTextEdit.Text = string.Empty;
			mDeployCombo.DataBindings.Clear();
			mDeployCombo.Value = string.Empty;
			// An empty list hides the unreadable note until FillDeployCombo reports the errors for
			// the new target.
			SetDeployReadErrors(new List<string>());

			mCleanOutputCheckBox.DataBindings.Clear();
			mCleanOutputCheckBox.Checked = false;

			// The scope control shows Everything and stays disabled until a format target is
			// found.
			LoadDeployScope(null);
			SetDeployScopeSupport(null);

			// Load new data
			Target target = mTargetPanel.SelectedTarget;
			if (target != null)
			{
				// The list given to the conditions editor holds the condition expression when it
				// is not empty.
				List<string> requiredVariables = new List<string>();
				if (!string.IsNullOrEmpty(target.Conditions.Expression))
				{
					requiredVariables.Add(target.Conditions.Expression);
				}
				mConditionsPanel.SetData(target.Conditions, requiredVariables);
				mVariablesPanel.SetData(target.Variables);

				mPreBuildTextEdit.DataBindings.Add("Text", target, "PreBuildScript");
				mPostBuildTextEdit.DataBindings.Add("Text", target, "PostBuildScript");

				// This binding stays in place if the format target cannot be found;
				// FillDeployCombo clears it and binds it again when the format loads.
				mDeployCombo.DataBindings.Add("Value", target, "DeployTarget");
				mCleanOutputCheckBox.DataBindings.Add("Checked", target, "CleanOutput");
				LoadDeployScope(target);

				// Any exception here is swallowed and leaves editable false, so the tabs stay
				// disabled for a project that fails to load.
				try
				{
					Project project = mJob.GetProject();
					if (project != null)
					{
						FormatTarget formatTarget = project.TargetManager.FormatTargets.GetByName(target.Name);
						if (formatTarget != null)
						{
							if (formatTarget.Format != null)
							{
								// The dropdown lists the job's own destinations first, then the deployment settings that can act on the target's format.
								FillDeployCombo(formatTarget);
								// Applied after the combo is filled, so the scope support matches
								// the format whose destinations are listed.
								SetDeployScopeSupport(formatTarget);

								UpdateSettingsGrid(formatTarget);

								// The Merge Settings tab is shown only for a format that declares merge support.
								if (formatTarget.Format.Capabilities.Merge)
								{
									mMergeEditor.Initialize(formatTarget, target.MergeSettings);
									mTabControl.Tabs[MergeSettingsTabKey].Visible = true;
								}
								else
								{
									mTabControl.Tabs[MergeSettingsTabKey].Visible = false;
									mMergeEditor.Initialize(null, null);
								}

								editable = true;
							}
						}
					}

				}
				catch { }

			}

			// Removes error icons left from the previously selected target.
			mErrorProvider.Clear();

			// Enables the tab control. We do this because we don't allow editing of info if the project that
			// the job is based on couldn't be loaded.
			mTabControl.Enabled = editable;
		}

		/// <summary>
		/// Creates a grid controller over the selected target's Settings for this format, after
		/// disposing the one for the previous target.
		/// </summary>
		private void UpdateSettingsGrid(FormatTarget formatTarget)
		{
			if (mCurrentFormatSettingsController != null)
			{
				mCurrentFormatSettingsController.Dispose();
				mCurrentFormatSettingsController = null;
			}

			// Grid controller
			Target target = mTargetPanel.SelectedTarget;
			mCurrentFormatSettingsController = new FormatSettingsGridController(formatTarget.Project, formatTarget, target.Settings, mFormatSettingsGrid);
		}

		/// <summary>
		/// Raised by the conditions and variables editors to request a mapping scan on demand.
		/// </summary>
		private void DoScan(object sender, System.EventArgs args)
		{
			ScanDocuments();
		}

		/// <summary>
		/// Runs the mapping worker as a modal dialog. On Cancel, the editors are not refreshed and
		/// the scan flag stays set, so the next time the page is shown it tries again.
		/// </summary>
		private void ScanDocuments()
		{
			using (MappingsWorkerForm workerForm = new MappingsWorkerForm(mJob))
			{
				if (workerForm.ShowDialog(FindForm()) != DialogResult.Cancel)
				{
					mVariablesPanel.UpdateData();
					mConditionsPanel.UpdateData();
					mNeedsScan = false;
				}
			}
		}

		/// <summary>
		/// Opens the destinations dialog for the job's workspace. A format target that cannot be
		/// found is passed as null. The dropdown is rebuilt after the dialog closes, whatever its
		/// result.
		/// </summary>
		private void EditDeployments(object sender, System.EventArgs e)
		{
			Target target = mTargetPanel.SelectedTarget;

			// The form is given the selected target's format target, when it can be found.
			FormatTarget formatTarget = null;
			try
			{
				Project project = mJob.GetProject();
				if (project != null && target != null)
				{
					formatTarget = project.TargetManager.FormatTargets.GetByName(target.Name);
				}
			}
			catch (System.Exception)
			{
				formatTarget = null;
			}

			using (DeployDestinationsForm dialog = new DeployDestinationsForm(AutomapUIWorkspaces.ForJob(mJob.Path), formatTarget))
			{
				if (dialog.ShowDialog(FindForm()) == DialogResult.OK)
				{
					ApplyRenames(dialog.Renames);

					// Creating the first destination from an empty target points the current target at it.
					if (target != null && string.IsNullOrEmpty(target.DeployTarget) && dialog.AddedNames.Count == 1)
					{
						// At this point the collection holds exactly one name, so the loop assigns
						// that single name to the target.
						foreach (string addedName in dialog.AddedNames)
						{
							target.DeployTarget = addedName;
						}
					}
				}
			}

			RefreshDeployTargets();
		}

		// Point every job target that named a deployment the dialog renamed at the new name.
		private void ApplyRenames(System.Collections.Generic.IDictionary<string, string> renames)
		{
			foreach (Target target in mJob.Targets)
			{
				if (!string.IsNullOrEmpty(target.DeployTarget))
				{
					// Inline destinations belong to the job and are not renamed.
					if (mJob.InlineDeploySettings != null && mJob.InlineDeploySettings.ContainsKey(target.DeployTarget))
					{
						continue;
					}

					string renamed;
					if (renames.TryGetValue(target.DeployTarget, out renamed))
					{
						target.DeployTarget = renamed;
					}
				}
			}
		}

		/// <summary>
		/// Leaving the Info tab runs Validate, and the tab change is cancelled while the Info
		/// checks fail.
		/// </summary>
		private void TabControl_SelectedTabChanging(object sender, Infragistics.Win.UltraWinTabControl.SelectedTabChangingEventArgs e)
		{
			if (mTabControl.SelectedTab != null && mTabControl.SelectedTab.Key == InfoTabKey)
			{
				// Don't let the user change tabs if there is a validation problem on this page.
				e.Cancel = !Validate(null);
			}
		}

		/// <summary>
		/// Any change to the document list means the mappings may be out of date.
		/// </summary>
		private void Documents_ListChanged(object sender, ListChangedEventArgs e)
		{
			mNeedsScan = true;
		}

		private void Documents_SubObjectPropertyChanged(PropertyChangeInfo changeInfo)
		{
			// Flip the required scan bit if a group's script, which lists its documents, changes.
			if (changeInfo.Source is GroupNode && changeInfo.PropertyID is GroupNodePropertyID && ((GroupNodePropertyID)changeInfo.PropertyID) == GroupNodePropertyID.Script)
			{
				mNeedsScan = true;
			}
		}

		/// <summary>
		/// Clears the error icon once a value is picked for a selected target; the full check runs
		/// again on the next validation.
		/// </summary>
		private void DeployCombo_SelectionChanged(object sender, System.EventArgs e)
		{
			if (mTargetPanel.SelectedTarget != null && mDeployCombo.Value != null)
			{
				mErrorProvider.SetError(mDeployCombo, string.Empty);
			}
		}

		/// <summary>
		/// Shared by the pre-build and post-build editors, with the editor that was clicked as the
		/// sender. The dialog offers the variables from AutomapPreferences, and a result other than
		/// OK leaves the text unchanged.
		/// </summary>
		private void ScriptEdit_ButtonClick(object sender, EditorButtonEventArgs e)
		{
			UltraTextEditor editor = sender as UltraTextEditor;
			using (ScriptEditorForm form = new ScriptEditorForm())
			{
				AutomapPreferences preferences = SyveTia.Common.SyveTiaContainerApplication.GetService<SyveTia.Automap.Core.AutomapPreferences>();
				form.ScriptText = editor.Text;
				form.VariableList = preferences.Variables;

				if (form.ShowDialog(FindForm()) == DialogResult.OK)
				{
					editor.Text = form.ScriptText;
				}
			}
		}

		/// <summary>
		/// A new project path can change the target's format target, so the page reloads; other job
		/// property changes are ignored.
		/// </summary>
		private void Job_PropertyChanged(PropertyChangeInfo changeInfo)
		{
			if ((changeInfo.PropertyID is JobInfoPropertyID) && changeInfo.PropertyID.Equals(JobInfoPropertyID.ProjectPath))
			{
				UpdateData();
			}
		}
		#endregion
	}
}
