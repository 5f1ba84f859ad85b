/*
 * Implements the application preferences dialog: five tabs, keyed by the string constants, hold
 * general, file-mapping, editor, diff and log-window settings. OnLoad copies values from the
 * PublisherPreferences, RecentProjectList and GuiPreferences services into the controls, and
 * OnOKClicked writes them back only when ValidateData passes. Several buttons (clear recent
 * projects, reset docking, reset toolbars, clear ask-again settings, reset evaluation materials)
 * act on their services at once when clicked, not on OK. The log colour and font controls feed a
 * preview box, and HandleHelp maps the selected tab's key to a help topic.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using SyveTia.Publish.Core;
using SyveTia.Common;
using SyveTia.Publish.UserInterface;
using SyveTia.Publish.UserInterface.Resources;
using SyveTia.Publish.UserInterface.Services;
using SyveTia.Publish.UserInterface.Panels.Controls;
using SyveTia.Publish.UserInterface.Controls;
using SyveTia.Common.Windows;
using SyveTia.Publish.UserInterface.Dialogs;

namespace SyveTia.Publisher.UserInterface.Dialogs
{
	internal class AppPrefDialog : ApplicationPreferencesDialog
	{
		/// <summary>
		/// Keys given to the five tabs in InitializeComponent; DisplayTab, OnLoad (tab captions)
		/// and HandleHelp all look tabs up by these, so a changed key must stay consistent across
		/// all four places.
		/// </summary>
		private const string GeneralTabKey	 = "GeneralTab";
		private const string FileMappingsTabKey	 = "FileMappingsTab";
        private const string EditorPrefsTabKey   = "EditorPreferencesTab";
        private const string DiffPrefsTabKey     = "DiffPreferencesTab";
        private const string LogPrefsTabKey      = "LogPreferencesTab";

		/// <summary>
		/// Created in the constructor rather than by the designer; it only ever flags the
		/// recent-project count box, set by ValidateData.
		/// </summary>
		private ErrorProvider mErrorProvider;
		private Infragistics.Win.UltraWinTabControl.UltraTabControl mPrefTabControl;
		private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
		private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl1;
		private Infragistics.Win.Misc.UltraLabel ultraLabel1;
		/// <summary>
		/// MaxLength 2 plus the KeyPress filter keep this to at most two digits, so an accepted
		/// value lies between 0 and 99.
		/// </summary>
		private Infragistics.Win.UltraWinEditors.UltraTextEditor mRecentProjCount;
		private Infragistics.Win.Misc.UltraButton mClearRecentProjects;
		/// <summary>
		/// The designer's three items are discarded in OnLoad and rebuilt with ScanSetting values
		/// as data values, which OnOKClicked casts back to ScanSetting.
		/// </summary>
		private Infragistics.Win.UltraWinEditors.UltraComboEditor mScanCombo;
		private Infragistics.Win.Misc.UltraLabel ultraLabel2;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor mDisplayPreviewOnImport;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor mDisplayPreviewOnDoubleClick;
		private Infragistics.Win.Misc.UltraButton mResetDocPositions;
		private Infragistics.Win.Misc.UltraButton mResetToolbarButton;
		private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl3;
		private SyveTia.Publish.UserInterface.Controls.FileMappingEditor mFileMappingEditor;
		private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox1;
		private Infragistics.Win.Misc.UltraButton mClearAskAgain;
		private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox2;
		private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox3;
		private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox4;
		private Infragistics.Win.Misc.UltraGroupBox languageGroupBox;
		/// <summary>
		/// Filled by LoadLanguages with two-letter language codes as item values and native names
		/// as display text.
		/// </summary>
		private Infragistics.Win.UltraWinEditors.UltraComboEditor mLanguageCombo;
		private Infragistics.Win.Misc.UltraLabel ultraLabel5;
		private Infragistics.Win.Misc.UltraLabel restartLabel;
		private Infragistics.Win.UltraWinTabControl.UltraTabPageControl mEditorTabPageControl;
		private Infragistics.Win.UltraWinTabControl.UltraTabPageControl mDiffTabPageControl;
		private Panel panel2;
		private GroupBox mImageEditorGroupBox;
		private TextBox mImageExtensionsTextBox;
		private Label mImageExtensionsLabel;
		private Button mImageEditorBrowseButton;
		private TextBox mImageEditorTextBox;
		private Label mImageEditorLabel;
		private CheckBox mUseWindowsImageEditor;
		private GroupBox mTextEditorGroupBox;
		private TextBox mTextExtensionsTextBox;
		private Label mTextEditorExtensionsLabel;
		private Label mTextEditorLabel;
		private CheckBox mUseWindowsTextEditor;
		private Button mTextEditorBrowseButton;
		private TextBox mTextEditorTextBox;
		private Panel panel1;
		private GroupBox mDiffProgramGroupBox;
		private TextBox mDiffProgramTextBox;
		private Button mDiffProgramBrowseButton;
		private GroupBox mDiffCommandGroupBox;
		private Label mDiffCommandLabel;
		private TextBox mDiffCommandTextBox;
		private Infragistics.Win.Misc.UltraButton mResetEvaluationMaterials;
		private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl2;
		private Panel mLogWindowPrefsPanel;
		private GroupBox mColorsGroupBox;
		private ColorEditor mForegroundColorEditor;
		private GroupBox mFontGroupBox;
		private Label mBackgroundLabel;
		private Label mForegroundLabel;
		private ColorEditor mBackgroundColorEditor;
		private GroupBox mPreviewGroupBox;
		/// <summary>
		/// Shows sample text in the chosen log font and, through the two ValueChanged handlers, the
		/// chosen foreground and background colours.
		/// </summary>
		private TextBox mPreviewTextBox;
		private Button mChangeFontButton;
		private Label mFontLabel;
		private FontDialog mFontDialog;
		private GroupBox mOptionsGroupBox;
		private CheckBox mWrapCheckBox;
		private Button mResetLogButton;
		private Label mErrorMessageLabel;
		private Label mWarningMessageLabel;
		private ColorEditor mErrorColorEditor;
		private ColorEditor mWarningColorEditor;
		private System.ComponentModel.IContainer components = null;

		public AppPrefDialog()
		{
			// Must run before the handler wiring below, since it creates the colour editors being
			// subscribed to.
			InitializeComponent();
			// Only the foreground and background editors drive the preview; the warning and error
			// editors are not wired to it.
			mForegroundColorEditor.ValueChanged += new EventHandler(ForegroundColorEditor_ValueChanged);
			mBackgroundColorEditor.ValueChanged += new EventHandler(BackgroundColorEditor_ValueChanged);

			mErrorProvider = new ErrorProvider(this);
		}

        private void BackgroundColorEditor_ValueChanged(object sender, EventArgs e)
        {
            // PropertyValue is a colour string; ColorTranslator.FromHtml accepts names such as
            // "Black" as well as "#RRGGBB" forms.
            mPreviewTextBox.BackColor =
                ColorTranslator.FromHtml(mBackgroundColorEditor.PropertyValue);
        }

        private void ForegroundColorEditor_ValueChanged(object sender, EventArgs e)
        {
            mPreviewTextBox.ForeColor =
                ColorTranslator.FromHtml(mForegroundColorEditor.PropertyValue);
        }
		
		protected override void Dispose(bool disposing)
		{
			// Owned components are released only on an explicit Dispose; the base class is
			// disposed in both cases.
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AppPrefDialog));
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.ValueListItem valueListItem1 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem2 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem3 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab3 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab4 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab5 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            this.ultraTabPageControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ultraGroupBox1 = new Infragistics.Win.Misc.UltraGroupBox();
            this.mResetEvaluationMaterials = new Infragistics.Win.Misc.UltraButton();
            this.mClearAskAgain = new Infragistics.Win.Misc.UltraButton();
            this.mResetDocPositions = new Infragistics.Win.Misc.UltraButton();
            this.mResetToolbarButton = new Infragistics.Win.Misc.UltraButton();
            this.languageGroupBox = new Infragistics.Win.Misc.UltraGroupBox();
            this.mLanguageCombo = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.restartLabel = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel5 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraGroupBox2 = new Infragistics.Win.Misc.UltraGroupBox();
            this.mClearRecentProjects = new Infragistics.Win.Misc.UltraButton();
            this.mRecentProjCount = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraGroupBox3 = new Infragistics.Win.Misc.UltraGroupBox();
            this.mDisplayPreviewOnImport = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.mDisplayPreviewOnDoubleClick = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.ultraGroupBox4 = new Infragistics.Win.Misc.UltraGroupBox();
            this.mScanCombo = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.ultraLabel2 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraTabPageControl3 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.mFileMappingEditor = new SyveTia.Publish.UserInterface.Controls.FileMappingEditor();
            this.mEditorTabPageControl = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.panel2 = new System.Windows.Forms.Panel();
            this.mImageEditorGroupBox = new System.Windows.Forms.GroupBox();
            this.mImageExtensionsTextBox = new System.Windows.Forms.TextBox();
            this.mImageExtensionsLabel = new System.Windows.Forms.Label();
            this.mImageEditorBrowseButton = new System.Windows.Forms.Button();
            this.mImageEditorTextBox = new System.Windows.Forms.TextBox();
            this.mImageEditorLabel = new System.Windows.Forms.Label();
            this.mUseWindowsImageEditor = new System.Windows.Forms.CheckBox();
            this.mTextEditorGroupBox = new System.Windows.Forms.GroupBox();
            this.mTextExtensionsTextBox = new System.Windows.Forms.TextBox();
            this.mTextEditorExtensionsLabel = new System.Windows.Forms.Label();
            this.mTextEditorLabel = new System.Windows.Forms.Label();
            this.mUseWindowsTextEditor = new System.Windows.Forms.CheckBox();
            this.mTextEditorBrowseButton = new System.Windows.Forms.Button();
            this.mTextEditorTextBox = new System.Windows.Forms.TextBox();
            this.mDiffTabPageControl = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.panel1 = new System.Windows.Forms.Panel();
            this.mDiffProgramGroupBox = new System.Windows.Forms.GroupBox();
            this.mDiffProgramTextBox = new System.Windows.Forms.TextBox();
            this.mDiffProgramBrowseButton = new System.Windows.Forms.Button();
            this.mDiffCommandGroupBox = new System.Windows.Forms.GroupBox();
            this.mDiffCommandLabel = new System.Windows.Forms.Label();
            this.mDiffCommandTextBox = new System.Windows.Forms.TextBox();
            this.ultraTabPageControl2 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.mLogWindowPrefsPanel = new System.Windows.Forms.Panel();
            this.mOptionsGroupBox = new System.Windows.Forms.GroupBox();
            this.mWrapCheckBox = new System.Windows.Forms.CheckBox();
            this.mPreviewGroupBox = new System.Windows.Forms.GroupBox();
            this.mPreviewTextBox = new System.Windows.Forms.TextBox();
            this.mFontGroupBox = new System.Windows.Forms.GroupBox();
            this.mChangeFontButton = new System.Windows.Forms.Button();
            this.mFontLabel = new System.Windows.Forms.Label();
            this.mColorsGroupBox = new System.Windows.Forms.GroupBox();
            this.mErrorMessageLabel = new System.Windows.Forms.Label();
            this.mWarningMessageLabel = new System.Windows.Forms.Label();
            this.mErrorColorEditor = new SyveTia.Publish.UserInterface.Panels.Controls.ColorEditor();
            this.mWarningColorEditor = new SyveTia.Publish.UserInterface.Panels.Controls.ColorEditor();
            this.mBackgroundLabel = new System.Windows.Forms.Label();
            this.mForegroundLabel = new System.Windows.Forms.Label();
            this.mBackgroundColorEditor = new SyveTia.Publish.UserInterface.Panels.Controls.ColorEditor();
            this.mForegroundColorEditor = new SyveTia.Publish.UserInterface.Panels.Controls.ColorEditor();
            this.mResetLogButton = new System.Windows.Forms.Button();
            this.mPrefTabControl = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
            this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this.mFontDialog = new System.Windows.Forms.FontDialog();
            this.ultraTabPageControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).BeginInit();
            this.ultraGroupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.languageGroupBox)).BeginInit();
            this.languageGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mLanguageCombo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox2)).BeginInit();
            this.ultraGroupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mRecentProjCount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox3)).BeginInit();
            this.ultraGroupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mDisplayPreviewOnImport)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mDisplayPreviewOnDoubleClick)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox4)).BeginInit();
            this.ultraGroupBox4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mScanCombo)).BeginInit();
            this.ultraTabPageControl3.SuspendLayout();
            this.mEditorTabPageControl.SuspendLayout();
            this.panel2.SuspendLayout();
            this.mImageEditorGroupBox.SuspendLayout();
            this.mTextEditorGroupBox.SuspendLayout();
            this.mDiffTabPageControl.SuspendLayout();
            this.panel1.SuspendLayout();
            this.mDiffProgramGroupBox.SuspendLayout();
            this.mDiffCommandGroupBox.SuspendLayout();
            this.ultraTabPageControl2.SuspendLayout();
            this.mLogWindowPrefsPanel.SuspendLayout();
            this.mOptionsGroupBox.SuspendLayout();
            this.mPreviewGroupBox.SuspendLayout();
            this.mFontGroupBox.SuspendLayout();
            this.mColorsGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mPrefTabControl)).BeginInit();
            this.mPrefTabControl.SuspendLayout();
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
            this.ultraTabPageControl1.Controls.Add(this.ultraGroupBox1);
            this.ultraTabPageControl1.Controls.Add(this.languageGroupBox);
            this.ultraTabPageControl1.Controls.Add(this.ultraGroupBox2);
            this.ultraTabPageControl1.Controls.Add(this.ultraGroupBox3);
            this.ultraTabPageControl1.Controls.Add(this.ultraGroupBox4);
            resources.ApplyResources(this.ultraTabPageControl1, "ultraTabPageControl1");
            this.ultraTabPageControl1.Name = "ultraTabPageControl1";
            // 
            // ultraGroupBox1
            // 
            this.ultraGroupBox1.BackColorInternal = System.Drawing.Color.Transparent;
            this.ultraGroupBox1.Controls.Add(this.mResetEvaluationMaterials);
            this.ultraGroupBox1.Controls.Add(this.mClearAskAgain);
            this.ultraGroupBox1.Controls.Add(this.mResetDocPositions);
            this.ultraGroupBox1.Controls.Add(this.mResetToolbarButton);
            resources.ApplyResources(this.ultraGroupBox1, "ultraGroupBox1");
            this.ultraGroupBox1.Name = "ultraGroupBox1";
            // 
            // mResetEvaluationMaterials
            // 
            resources.ApplyResources(this.mResetEvaluationMaterials, "mResetEvaluationMaterials");
            this.mResetEvaluationMaterials.Name = "mResetEvaluationMaterials";
            this.mResetEvaluationMaterials.Click += new System.EventHandler(this.mResetEvaluationMaterials_Click);
            // 
            // mClearAskAgain
            // 
            resources.ApplyResources(this.mClearAskAgain, "mClearAskAgain");
            this.mClearAskAgain.Name = "mClearAskAgain";
            this.mClearAskAgain.Click += new System.EventHandler(this.Button_Clicked);
            // 
            // mResetDocPositions
            // 
            resources.ApplyResources(this.mResetDocPositions, "mResetDocPositions");
            this.mResetDocPositions.Name = "mResetDocPositions";
            this.mResetDocPositions.Click += new System.EventHandler(this.Button_Clicked);
            // 
            // mResetToolbarButton
            // 
            resources.ApplyResources(this.mResetToolbarButton, "mResetToolbarButton");
            this.mResetToolbarButton.Name = "mResetToolbarButton";
            this.mResetToolbarButton.Click += new System.EventHandler(this.Button_Clicked);
            // 
            // languageGroupBox
            // 
            this.languageGroupBox.BackColorInternal = System.Drawing.Color.Transparent;
            this.languageGroupBox.Controls.Add(this.mLanguageCombo);
            this.languageGroupBox.Controls.Add(this.restartLabel);
            this.languageGroupBox.Controls.Add(this.ultraLabel5);
            resources.ApplyResources(this.languageGroupBox, "languageGroupBox");
            this.languageGroupBox.Name = "languageGroupBox";
            // 
            // mLanguageCombo
            // 
            this.mLanguageCombo.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            resources.ApplyResources(this.mLanguageCombo, "mLanguageCombo");
            this.mLanguageCombo.Name = "mLanguageCombo";
            // 
            // restartLabel
            // 
            resources.ApplyResources(appearance1, "appearance1");
            this.restartLabel.Appearance = appearance1;
            resources.ApplyResources(this.restartLabel, "restartLabel");
            this.restartLabel.Name = "restartLabel";
            // 
            // ultraLabel5
            // 
            resources.ApplyResources(appearance2, "appearance2");
            this.ultraLabel5.Appearance = appearance2;
            resources.ApplyResources(this.ultraLabel5, "ultraLabel5");
            this.ultraLabel5.Name = "ultraLabel5";
            // 
            // ultraGroupBox2
            // 
            this.ultraGroupBox2.BackColorInternal = System.Drawing.Color.Transparent;
            this.ultraGroupBox2.Controls.Add(this.mClearRecentProjects);
            this.ultraGroupBox2.Controls.Add(this.mRecentProjCount);
            this.ultraGroupBox2.Controls.Add(this.ultraLabel1);
            resources.ApplyResources(this.ultraGroupBox2, "ultraGroupBox2");
            this.ultraGroupBox2.Name = "ultraGroupBox2";
            // 
            // mClearRecentProjects
            // 
            resources.ApplyResources(this.mClearRecentProjects, "mClearRecentProjects");
            this.mClearRecentProjects.Name = "mClearRecentProjects";
            this.mClearRecentProjects.Click += new System.EventHandler(this.Button_Clicked);
            // 
            // mRecentProjCount
            // 
            resources.ApplyResources(this.mRecentProjCount, "mRecentProjCount");
            this.mRecentProjCount.MaxLength = 2;
            this.mRecentProjCount.Name = "mRecentProjCount";
            this.mRecentProjCount.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.RecentProjectCount_KeyPress);
            // 
            // ultraLabel1
            // 
            resources.ApplyResources(appearance3, "appearance3");
            this.ultraLabel1.Appearance = appearance3;
            this.ultraLabel1.BackColorInternal = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.ultraLabel1, "ultraLabel1");
            this.ultraLabel1.Name = "ultraLabel1";
            // 
            // ultraGroupBox3
            // 
            this.ultraGroupBox3.BackColorInternal = System.Drawing.Color.Transparent;
            this.ultraGroupBox3.Controls.Add(this.mDisplayPreviewOnImport);
            this.ultraGroupBox3.Controls.Add(this.mDisplayPreviewOnDoubleClick);
            resources.ApplyResources(this.ultraGroupBox3, "ultraGroupBox3");
            this.ultraGroupBox3.Name = "ultraGroupBox3";
            // 
            // mDisplayPreviewOnImport
            // 
            resources.ApplyResources(appearance4, "appearance4");
            this.mDisplayPreviewOnImport.Appearance = appearance4;
            this.mDisplayPreviewOnImport.BackColor = System.Drawing.Color.Transparent;
            this.mDisplayPreviewOnImport.BackColorInternal = System.Drawing.Color.Transparent;
            this.mDisplayPreviewOnImport.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            resources.ApplyResources(this.mDisplayPreviewOnImport, "mDisplayPreviewOnImport");
            this.mDisplayPreviewOnImport.Name = "mDisplayPreviewOnImport";
            // 
            // mDisplayPreviewOnDoubleClick
            // 
            resources.ApplyResources(appearance4, "appearance4");
            this.mDisplayPreviewOnDoubleClick.Appearance = appearance4;
            this.mDisplayPreviewOnDoubleClick.BackColor = System.Drawing.Color.Transparent;
            this.mDisplayPreviewOnDoubleClick.BackColorInternal = System.Drawing.Color.Transparent;
            this.mDisplayPreviewOnDoubleClick.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            resources.ApplyResources(this.mDisplayPreviewOnDoubleClick, "mDisplayPreviewOnDoubleClick");
            this.mDisplayPreviewOnDoubleClick.Name = "mDisplayPreviewOnDoubleClick";
            // 
            // ultraGroupBox4
            // 
            this.ultraGroupBox4.BackColorInternal = System.Drawing.Color.Transparent;
            this.ultraGroupBox4.Controls.Add(this.mScanCombo);
            this.ultraGroupBox4.Controls.Add(this.ultraLabel2);
            resources.ApplyResources(this.ultraGroupBox4, "ultraGroupBox4");
            this.ultraGroupBox4.Name = "ultraGroupBox4";
            // 
            // mScanCombo
            // 
            this.mScanCombo.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            valueListItem1.DataValue = 0;
            valueListItem2.DataValue = 1;
            valueListItem3.DataValue = 2;
            this.mScanCombo.Items.AddRange(new Infragistics.Win.ValueListItem[] {
            valueListItem1,
            valueListItem2,
            valueListItem3});
            resources.ApplyResources(this.mScanCombo, "mScanCombo");
            this.mScanCombo.Name = "mScanCombo";
            // 
            // ultraLabel2
            // 
            resources.ApplyResources(appearance5, "appearance5");
            this.ultraLabel2.Appearance = appearance5;
            this.ultraLabel2.BackColorInternal = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.ultraLabel2, "ultraLabel2");
            this.ultraLabel2.Name = "ultraLabel2";
            // 
            // ultraTabPageControl3
            // 
            this.ultraTabPageControl3.Controls.Add(this.mFileMappingEditor);
            resources.ApplyResources(this.ultraTabPageControl3, "ultraTabPageControl3");
            this.ultraTabPageControl3.Name = "ultraTabPageControl3";
            // 
            // mFileMappingEditor
            // 
            this.mFileMappingEditor.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(251)))), ((int)(((byte)(252)))), ((int)(((byte)(255)))));
            resources.ApplyResources(this.mFileMappingEditor, "mFileMappingEditor");
            this.mFileMappingEditor.Name = "mFileMappingEditor";
            // 
            // mEditorTabPageControl
            // 
            this.mEditorTabPageControl.Controls.Add(this.panel2);
            resources.ApplyResources(this.mEditorTabPageControl, "mEditorTabPageControl");
            this.mEditorTabPageControl.Name = "mEditorTabPageControl";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.mImageEditorGroupBox);
            this.panel2.Controls.Add(this.mTextEditorGroupBox);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // mImageEditorGroupBox
            // 
            this.mImageEditorGroupBox.Controls.Add(this.mImageExtensionsTextBox);
            this.mImageEditorGroupBox.Controls.Add(this.mImageExtensionsLabel);
            this.mImageEditorGroupBox.Controls.Add(this.mImageEditorBrowseButton);
            this.mImageEditorGroupBox.Controls.Add(this.mImageEditorTextBox);
            this.mImageEditorGroupBox.Controls.Add(this.mImageEditorLabel);
            this.mImageEditorGroupBox.Controls.Add(this.mUseWindowsImageEditor);
            resources.ApplyResources(this.mImageEditorGroupBox, "mImageEditorGroupBox");
            this.mImageEditorGroupBox.Name = "mImageEditorGroupBox";
            this.mImageEditorGroupBox.TabStop = false;
            // 
            // mImageExtensionsTextBox
            // 
            resources.ApplyResources(this.mImageExtensionsTextBox, "mImageExtensionsTextBox");
            this.mImageExtensionsTextBox.Name = "mImageExtensionsTextBox";
            // 
            // mImageExtensionsLabel
            // 
            resources.ApplyResources(this.mImageExtensionsLabel, "mImageExtensionsLabel");
            this.mImageExtensionsLabel.Name = "mImageExtensionsLabel";
            // 
            // mImageEditorBrowseButton
            // 
            resources.ApplyResources(this.mImageEditorBrowseButton, "mImageEditorBrowseButton");
            this.mImageEditorBrowseButton.Name = "mImageEditorBrowseButton";
            this.mImageEditorBrowseButton.UseVisualStyleBackColor = true;
            this.mImageEditorBrowseButton.Click += new System.EventHandler(this.ImageEditorBrowseButton_Click);
            // 
            // mImageEditorTextBox
            // 
            resources.ApplyResources(this.mImageEditorTextBox, "mImageEditorTextBox");
            this.mImageEditorTextBox.Name = "mImageEditorTextBox";
            // 
            // mImageEditorLabel
            // 
            resources.ApplyResources(this.mImageEditorLabel, "mImageEditorLabel");
            this.mImageEditorLabel.Name = "mImageEditorLabel";
            // 
            // mUseWindowsImageEditor
            // 
            resources.ApplyResources(this.mUseWindowsImageEditor, "mUseWindowsImageEditor");
            this.mUseWindowsImageEditor.Name = "mUseWindowsImageEditor";
            this.mUseWindowsImageEditor.UseVisualStyleBackColor = true;
            this.mUseWindowsImageEditor.CheckedChanged += new System.EventHandler(this.UseWindowsImageEditor_CheckedChanged);
            // 
            // mTextEditorGroupBox
            // 
            this.mTextEditorGroupBox.Controls.Add(this.mTextExtensionsTextBox);
            this.mTextEditorGroupBox.Controls.Add(this.mTextEditorExtensionsLabel);
            this.mTextEditorGroupBox.Controls.Add(this.mTextEditorLabel);
            this.mTextEditorGroupBox.Controls.Add(this.mUseWindowsTextEditor);
            this.mTextEditorGroupBox.Controls.Add(this.mTextEditorBrowseButton);
            this.mTextEditorGroupBox.Controls.Add(this.mTextEditorTextBox);
            resources.ApplyResources(this.mTextEditorGroupBox, "mTextEditorGroupBox");
            this.mTextEditorGroupBox.Name = "mTextEditorGroupBox";
            this.mTextEditorGroupBox.TabStop = false;
            // 
            // mTextExtensionsTextBox
            // 
            resources.ApplyResources(this.mTextExtensionsTextBox, "mTextExtensionsTextBox");
            this.mTextExtensionsTextBox.Name = "mTextExtensionsTextBox";
            // 
            // mTextEditorExtensionsLabel
            // 
            resources.ApplyResources(this.mTextEditorExtensionsLabel, "mTextEditorExtensionsLabel");
            this.mTextEditorExtensionsLabel.Name = "mTextEditorExtensionsLabel";
            // 
            // mTextEditorLabel
            // 
            resources.ApplyResources(this.mTextEditorLabel, "mTextEditorLabel");
            this.mTextEditorLabel.Name = "mTextEditorLabel";
            // 
            // mUseWindowsTextEditor
            // 
            resources.ApplyResources(this.mUseWindowsTextEditor, "mUseWindowsTextEditor");
            this.mUseWindowsTextEditor.Name = "mUseWindowsTextEditor";
            this.mUseWindowsTextEditor.UseVisualStyleBackColor = true;
            this.mUseWindowsTextEditor.CheckedChanged += new System.EventHandler(this.UseWindowsTextEditor_CheckedChanged);
            // 
            // mTextEditorBrowseButton
            // 
            resources.ApplyResources(this.mTextEditorBrowseButton, "mTextEditorBrowseButton");
            this.mTextEditorBrowseButton.Name = "mTextEditorBrowseButton";
            this.mTextEditorBrowseButton.UseVisualStyleBackColor = true;
            this.mTextEditorBrowseButton.Click += new System.EventHandler(this.BrowseEditorButton_Click);
            // 
            // mTextEditorTextBox
            // 
            resources.ApplyResources(this.mTextEditorTextBox, "mTextEditorTextBox");
            this.mTextEditorTextBox.Name = "mTextEditorTextBox";
            // 
            // mDiffTabPageControl
            // 
            this.mDiffTabPageControl.Controls.Add(this.panel1);
            resources.ApplyResources(this.mDiffTabPageControl, "mDiffTabPageControl");
            this.mDiffTabPageControl.Name = "mDiffTabPageControl";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.mDiffProgramGroupBox);
            this.panel1.Controls.Add(this.mDiffCommandGroupBox);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // mDiffProgramGroupBox
            // 
            this.mDiffProgramGroupBox.Controls.Add(this.mDiffProgramTextBox);
            this.mDiffProgramGroupBox.Controls.Add(this.mDiffProgramBrowseButton);
            resources.ApplyResources(this.mDiffProgramGroupBox, "mDiffProgramGroupBox");
            this.mDiffProgramGroupBox.Name = "mDiffProgramGroupBox";
            this.mDiffProgramGroupBox.TabStop = false;
            // 
            // mDiffProgramTextBox
            // 
            resources.ApplyResources(this.mDiffProgramTextBox, "mDiffProgramTextBox");
            this.mDiffProgramTextBox.Name = "mDiffProgramTextBox";
            // 
            // mDiffProgramBrowseButton
            // 
            resources.ApplyResources(this.mDiffProgramBrowseButton, "mDiffProgramBrowseButton");
            this.mDiffProgramBrowseButton.Name = "mDiffProgramBrowseButton";
            this.mDiffProgramBrowseButton.UseVisualStyleBackColor = true;
            this.mDiffProgramBrowseButton.Click += new System.EventHandler(this.DiffProgramBrowseButton_Click);
            // 
            // mDiffCommandGroupBox
            // 
            this.mDiffCommandGroupBox.Controls.Add(this.mDiffCommandLabel);
            this.mDiffCommandGroupBox.Controls.Add(this.mDiffCommandTextBox);
            resources.ApplyResources(this.mDiffCommandGroupBox, "mDiffCommandGroupBox");
            this.mDiffCommandGroupBox.Name = "mDiffCommandGroupBox";
            this.mDiffCommandGroupBox.TabStop = false;
            // 
            // mDiffCommandLabel
            // 
            resources.ApplyResources(this.mDiffCommandLabel, "mDiffCommandLabel");
            this.mDiffCommandLabel.Name = "mDiffCommandLabel";
            // 
            // mDiffCommandTextBox
            // 
            resources.ApplyResources(this.mDiffCommandTextBox, "mDiffCommandTextBox");
            this.mDiffCommandTextBox.Name = "mDiffCommandTextBox";
            // 
            // ultraTabPageControl2
            // 
            this.ultraTabPageControl2.Controls.Add(this.mLogWindowPrefsPanel);
            resources.ApplyResources(this.ultraTabPageControl2, "ultraTabPageControl2");
            this.ultraTabPageControl2.Name = "ultraTabPageControl2";
            // 
            // mLogWindowPrefsPanel
            // 
            this.mLogWindowPrefsPanel.Controls.Add(this.mOptionsGroupBox);
            this.mLogWindowPrefsPanel.Controls.Add(this.mPreviewGroupBox);
            this.mLogWindowPrefsPanel.Controls.Add(this.mFontGroupBox);
            this.mLogWindowPrefsPanel.Controls.Add(this.mColorsGroupBox);
            this.mLogWindowPrefsPanel.Controls.Add(this.mResetLogButton);
            resources.ApplyResources(this.mLogWindowPrefsPanel, "mLogWindowPrefsPanel");
            this.mLogWindowPrefsPanel.Name = "mLogWindowPrefsPanel";
            // 
            // mOptionsGroupBox
            // 
            resources.ApplyResources(this.mOptionsGroupBox, "mOptionsGroupBox");
            this.mOptionsGroupBox.Controls.Add(this.mWrapCheckBox);
            this.mOptionsGroupBox.Name = "mOptionsGroupBox";
            this.mOptionsGroupBox.TabStop = false;
            // 
            // mWrapCheckBox
            // 
            resources.ApplyResources(this.mWrapCheckBox, "mWrapCheckBox");
            this.mWrapCheckBox.Name = "mWrapCheckBox";
            this.mWrapCheckBox.UseVisualStyleBackColor = true;
            // 
            // mPreviewGroupBox
            // 
            this.mPreviewGroupBox.Controls.Add(this.mPreviewTextBox);
            resources.ApplyResources(this.mPreviewGroupBox, "mPreviewGroupBox");
            this.mPreviewGroupBox.Name = "mPreviewGroupBox";
            this.mPreviewGroupBox.TabStop = false;
            // 
            // mPreviewTextBox
            // 
            resources.ApplyResources(this.mPreviewTextBox, "mPreviewTextBox");
            this.mPreviewTextBox.Name = "mPreviewTextBox";

            // 
            // mFontGroupBox
            // 
            this.mFontGroupBox.Controls.Add(this.mChangeFontButton);
            this.mFontGroupBox.Controls.Add(this.mFontLabel);
            resources.ApplyResources(this.mFontGroupBox, "mFontGroupBox");
            this.mFontGroupBox.Name = "mFontGroupBox";
            this.mFontGroupBox.TabStop = false;
            // 
            // mChangeFontButton
            // 
            resources.ApplyResources(this.mChangeFontButton, "mChangeFontButton");
            this.mChangeFontButton.Name = "mChangeFontButton";
            this.mChangeFontButton.UseVisualStyleBackColor = true;
            this.mChangeFontButton.Click += new System.EventHandler(this.ChangeFontButton_Click);
            // 
            // mFontLabel
            // 
            resources.ApplyResources(this.mFontLabel, "mFontLabel");
            this.mFontLabel.Name = "mFontLabel";
            // 
            // mColorsGroupBox
            // 
            this.mColorsGroupBox.Controls.Add(this.mErrorMessageLabel);
            this.mColorsGroupBox.Controls.Add(this.mWarningMessageLabel);
            this.mColorsGroupBox.Controls.Add(this.mErrorColorEditor);
            this.mColorsGroupBox.Controls.Add(this.mWarningColorEditor);
            this.mColorsGroupBox.Controls.Add(this.mBackgroundLabel);
            this.mColorsGroupBox.Controls.Add(this.mForegroundLabel);
            this.mColorsGroupBox.Controls.Add(this.mBackgroundColorEditor);
            this.mColorsGroupBox.Controls.Add(this.mForegroundColorEditor);
            resources.ApplyResources(this.mColorsGroupBox, "mColorsGroupBox");
            this.mColorsGroupBox.Name = "mColorsGroupBox";
            this.mColorsGroupBox.TabStop = false;
            // 
            // mErrorMessageLabel
            // 
            resources.ApplyResources(this.mErrorMessageLabel, "mErrorMessageLabel");

            this.mErrorMessageLabel.Name = "mErrorMessageLabel";
            // 
            // mWarningMessageLabel
            // 
            resources.ApplyResources(this.mWarningMessageLabel, "mWarningMessageLabel");

            this.mWarningMessageLabel.Name = "mWarningMessageLabel";
            // 
            // mErrorColorEditor
            // 
            resources.ApplyResources(this.mErrorColorEditor, "mErrorColorEditor");
            this.mErrorColorEditor.Name = "mErrorColorEditor";

            // 
            // mWarningColorEditor
            // 
            resources.ApplyResources(this.mWarningColorEditor, "mWarningColorEditor");

            this.mWarningColorEditor.Name = "mWarningColorEditor";
            // 
            // mBackgroundLabel
            // 
            resources.ApplyResources(this.mBackgroundLabel, "mBackgroundLabel");
            this.mBackgroundLabel.Name = "mBackgroundLabel";
            // 
            // mForegroundLabel
            // 
            resources.ApplyResources(this.mForegroundLabel, "mForegroundLabel");
            this.mForegroundLabel.Name = "mForegroundLabel";
            // 
            // mBackgroundColorEditor
            // 
            resources.ApplyResources(this.mBackgroundColorEditor, "mBackgroundColorEditor");
            this.mBackgroundColorEditor.Name = "mBackgroundColorEditor";
            // 
            // mForegroundColorEditor
            // 
            resources.ApplyResources(this.mForegroundColorEditor, "mForegroundColorEditor");
            this.mForegroundColorEditor.Name = "mForegroundColorEditor";
            // 
            // mResetLogButton
            // 
            resources.ApplyResources(this.mResetLogButton, "mResetLogButton");
            this.mResetLogButton.Name = "mResetLogButton";
            this.mResetLogButton.UseVisualStyleBackColor = true;
            this.mResetLogButton.Click += new System.EventHandler(this.LogResetButton_Click);
            // 
            // mPrefTabControl
            // 
            resources.ApplyResources(this.mPrefTabControl, "mPrefTabControl");
            this.mPrefTabControl.Controls.Add(this.ultraTabSharedControlsPage1);
            this.mPrefTabControl.Controls.Add(this.ultraTabPageControl1);
            this.mPrefTabControl.Controls.Add(this.ultraTabPageControl3);
            this.mPrefTabControl.Controls.Add(this.mEditorTabPageControl);
            this.mPrefTabControl.Controls.Add(this.mDiffTabPageControl);
            this.mPrefTabControl.Controls.Add(this.ultraTabPageControl2);
            this.mPrefTabControl.Name = "mPrefTabControl";
            this.mPrefTabControl.SharedControlsPage = this.ultraTabSharedControlsPage1;
            ultraTab1.Key = GeneralTabKey;
            ultraTab1.TabPage = this.ultraTabPageControl1;
            ultraTab2.Key = FileMappingsTabKey;
            ultraTab2.TabPage = this.ultraTabPageControl3;
            ultraTab3.Key = EditorPrefsTabKey;
            ultraTab3.TabPage = this.mEditorTabPageControl;
            ultraTab4.Key = DiffPrefsTabKey;
            ultraTab4.TabPage = this.mDiffTabPageControl;
            ultraTab5.Key = LogPrefsTabKey;
            ultraTab5.TabPage = this.ultraTabPageControl2;
            this.mPrefTabControl.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab1,
            ultraTab2,
            ultraTab3,
            ultraTab4,
            ultraTab5});
            // 
            // ultraTabSharedControlsPage1
            // 
            resources.ApplyResources(this.ultraTabSharedControlsPage1, "ultraTabSharedControlsPage1");
            this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
            // 
            // AppPrefDialog
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.mPrefTabControl);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AppPrefDialog";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Controls.SetChildIndex(this.mOKButton, 0);
            this.Controls.SetChildIndex(this.mHelpButton, 0);
            this.Controls.SetChildIndex(this.mCancelButton, 0);
            this.Controls.SetChildIndex(this.mPrefTabControl, 0);
            this.ultraTabPageControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).EndInit();
            this.ultraGroupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.languageGroupBox)).EndInit();
            this.languageGroupBox.ResumeLayout(false);
            this.languageGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mLanguageCombo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox2)).EndInit();
            this.ultraGroupBox2.ResumeLayout(false);
            this.ultraGroupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mRecentProjCount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox3)).EndInit();
            this.ultraGroupBox3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.mDisplayPreviewOnImport)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mDisplayPreviewOnDoubleClick)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox4)).EndInit();
            this.ultraGroupBox4.ResumeLayout(false);
            this.ultraGroupBox4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mScanCombo)).EndInit();
            this.ultraTabPageControl3.ResumeLayout(false);
            this.mEditorTabPageControl.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.mImageEditorGroupBox.ResumeLayout(false);
            this.mImageEditorGroupBox.PerformLayout();
            this.mTextEditorGroupBox.ResumeLayout(false);
            this.mTextEditorGroupBox.PerformLayout();
            this.mDiffTabPageControl.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.mDiffProgramGroupBox.ResumeLayout(false);
            this.mDiffProgramGroupBox.PerformLayout();
            this.mDiffCommandGroupBox.ResumeLayout(false);
            this.mDiffCommandGroupBox.PerformLayout();
            this.ultraTabPageControl2.ResumeLayout(false);
            this.mLogWindowPrefsPanel.ResumeLayout(false);
            this.mLogWindowPrefsPanel.PerformLayout();
            this.mOptionsGroupBox.ResumeLayout(false);
            this.mOptionsGroupBox.PerformLayout();
            this.mPreviewGroupBox.ResumeLayout(false);
            this.mPreviewGroupBox.PerformLayout();
            this.mFontGroupBox.ResumeLayout(false);
            this.mFontGroupBox.PerformLayout();
            this.mColorsGroupBox.ResumeLayout(false);
            this.mColorsGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mPrefTabControl)).EndInit();
            this.mPrefTabControl.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Selects a tab by one of the tab-key constants; the null check skips activation when the
		/// lookup yields no tab.
		/// </summary>
		public void DisplayTab(string tabKey)
		{
			// Display the specified tab.
			Infragistics.Win.UltraWinTabControl.UltraTab tab = mPrefTabControl.Tabs[tabKey];
			if(tab != null)
			{
				tab.Active = true;
				tab.Selected = true;
			}
		}

		#region Event Handlers

		/// <summary>
		/// Populates every control from the services, and calls base.OnLoad last so anything
		/// handling Load sees filled-in controls.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			RecentProjectList projectList = SyveTiaContainerApplication.GetService<RecentProjectList>();
			// Without the service the count box stays empty, and ValidateData will then refuse OK
			// until a number is typed.
			if(projectList != null)
			{
				mRecentProjCount.Text = Convert.ToString(projectList.MaxCount);
			}
			
			SyveTia.Publish.Core.PublisherPreferences prefs = SyveTiaContainerApplication.GetService<SyveTia.Publish.Core.PublisherPreferences>();
			// The editor works on a copy, so grid edits leave the live mappings untouched until
			// OnOKClicked replaces them.
			mFileMappingEditor.FileMappings = prefs.FileMappings.Copy();
			mDisplayPreviewOnImport.Checked = prefs.DisplayPreviewOnImport;
			mDisplayPreviewOnDoubleClick.Checked = prefs.DisplayPreviewOnDoubleClick;
			mTextEditorTextBox.Text = prefs.TextEditor;
			mTextExtensionsTextBox.Text = prefs.TextEditorFileExtensions;
			mUseWindowsTextEditor.Checked = prefs.UseWindowsTextEditor;
			// Setting Checked raises CheckedChanged only when the value actually changes, so the
			// disabled state is applied here explicitly as well.
			if (mUseWindowsTextEditor.Checked)
            {
                mTextEditorTextBox.Enabled = false;
                mTextEditorBrowseButton.Enabled = false;
                mTextExtensionsTextBox.Enabled = false;
            }
			mImageEditorTextBox.Text = prefs.ImageEditor;
			mImageExtensionsTextBox.Text = prefs.ImageEditorFileExtensions;
            mUseWindowsImageEditor.Checked = prefs.UseWindowsImageEditor;
            if (mUseWindowsImageEditor.Checked)
            {
                mImageEditorTextBox.Enabled = false;
                mImageEditorBrowseButton.Enabled = false;
                mImageExtensionsTextBox.Enabled = false;
            }
            mDiffProgramTextBox.Text = prefs.DiffProgram;
            mDiffCommandTextBox.Text = prefs.DiffCommand;
            // With no diff program the command box is disabled; only DiffProgramBrowseButton_Click
            // enables it again.
            if (string.IsNullOrEmpty(mDiffProgramTextBox.Text))
            {
                mDiffCommandGroupBox.Enabled = false;
            }
            mForegroundColorEditor.PropertyValue = prefs.LogForegroundColor;
            mBackgroundColorEditor.PropertyValue = prefs.LogBackgroundColor;
            mWarningColorEditor.PropertyValue = prefs.LogWarningColor;
            mErrorColorEditor.PropertyValue = prefs.LogErrorColor;
            mWrapCheckBox.Checked = prefs.LogWordWrap;
            // One Font instance is shared by the label and the preview; OnOKClicked reads the
            // saved name and size back from mFontLabel.Font, so the label is where the chosen font
            // is kept.
            Font font = new Font(prefs.LogFontName, prefs.LogFontSize);
            mFontLabel.Font = font;
            mFontLabel.Text = font.Name;
            mPreviewTextBox.Font = font;
            mPreviewTextBox.Text = "Lorem ipsum dolor sit amet, consectetur adipiscing elit. \r\nPraesent id faucibus magna. Donec auctor convallis hendrerit. \r\nPellentesque arcu elit, aliquam eget pretium quis, pretium quis lorem. \r\nSed in dolor vel leo interdum tincidunt. \r\nMauris pretium adipiscing consequat. \r\nNam facilisis leo sed nunc ultrices accumsan. \r\nSuspendisse sit amet dolor turpis.";

            // Clearing first replaces the designer's items instead of adding duplicates; the value
            // is set through Convert.ToInt32 so it matches an item's integer data value.
            mScanCombo.Items.Clear();
            mScanCombo.Items.Add((int)ScanSetting.Ask, Strings.Ask);
            mScanCombo.Items.Add((int)ScanSetting.Always, Strings.Always);
            mScanCombo.Items.Add((int)ScanSetting.Never, Strings.Never);
            mScanCombo.Value = Convert.ToInt32(GuiPreferences.ScanDocuments);

			mErrorProvider.SetIconAlignment(mRecentProjCount, ErrorIconAlignment.TopRight);
			// Negative padding draws the error icon slightly over the box's top-right corner.
			mErrorProvider.SetIconPadding(mRecentProjCount, -5);

            // Translate the tab strings.
            mPrefTabControl.Tabs[GeneralTabKey].Text = Strings.GeneralTitle;
            mPrefTabControl.Tabs[FileMappingsTabKey].Text = Strings.FileMappingsTitle;
            mPrefTabControl.Tabs[EditorPrefsTabKey].Text = Strings.EditorPreferencesTitle;
            mPrefTabControl.Tabs[DiffPrefsTabKey].Text = Strings.DiffPreferencesTitle;
            mPrefTabControl.Tabs[LogPrefsTabKey].Text = Strings.LogWindowTitle;
            // Runs after the services above are read; it both fills the language list and selects
            // the stored language.
            LoadLanguages();
			base.OnLoad (e);
		}

		/// <summary>
		/// Shows the help topic for whichever tab is selected, using the same tab keys as
		/// DisplayTab.
		/// </summary>
		protected override void HandleHelp(ISyveTiaHelp help, HelpEventArgs hevent)
        {
            if(mPrefTabControl.SelectedTab != null)
            {
                string tabKey = mPrefTabControl.SelectedTab.Key;

                if(tabKey == GeneralTabKey)
                {
                    ResourceUtil.DisplayDockableHelp(ProjectWindow, help, SyveTia.Publish.Core.HelpTopics.PrefsGeneral);
                }
                else if (tabKey == FileMappingsTabKey)
                {
                    ResourceUtil.DisplayDockableHelp(ProjectWindow, help, SyveTia.Publish.Core.HelpTopics.FileMappings);
                }
                else if (tabKey == EditorPrefsTabKey)
                {
                    ResourceUtil.DisplayDockableHelp(ProjectWindow, help, SyveTia.Publish.Core.HelpTopics.PrefsEditor);
                }
                else if (tabKey == DiffPrefsTabKey)
                {
                    ResourceUtil.DisplayDockableHelp(ProjectWindow, help, SyveTia.Publish.Core.HelpTopics.PrefsDiff);
                }
                else if (tabKey == LogPrefsTabKey)
                {
                    ResourceUtil.DisplayDockableHelp(ProjectWindow, help, SyveTia.Publish.Core.HelpTopics.PrefsLog);
                }

                // Set whenever a tab is selected, even if its key matched none of the branches
                // above.
                hevent.Handled = true;
            }

            // The base handler is still called in every case, after Handled may already be true.
            base.HandleHelp (help, hevent);
        }

		/// <summary>
		/// Accepts digits, Enter, Tab and Backspace (character 8); any other key is swallowed with
		/// an error beep, so typing "a" into "1" leaves "1".
		/// </summary>
		private void RecentProjectCount_KeyPress(object sender, KeyPressEventArgs e)
		{
			if(Char.IsDigit(e.KeyChar) || e.KeyChar == '\r' || e.KeyChar == '\t' || e.KeyChar == 8)
				return;
			e.Handled = true;
			Sound.MessageBeep(Sound.MessageBeepType.IconHand);
		}

		/// <summary>
		/// Shared Click handler for four General-tab buttons, dispatched by comparing sender with
		/// each button field; each action takes effect immediately, independent of OK.
		/// </summary>
		private void Button_Clicked(object sender, EventArgs e)
		{
			// Used only by the two reset branches, which iterate every open project window.
			ProjectWindowList projectList = SyveTiaContainerApplication.GetService<ProjectWindowList>();
			if(sender == mClearRecentProjects)
			{
				RecentProjectList rList = SyveTiaContainerApplication.GetService<RecentProjectList>();
				if(rList != null)
				{
					rList.Clear();
				}
			}
			else if(sender == mResetDocPositions)
			{
				// Each entry is cast to the concrete ProjectWindow, so any IProjectWindow of
				// another type would raise an InvalidCastException here.
				foreach(IProjectWindow projWindow in projectList)
				{
					((SyveTia.Publish.UserInterface.Dialogs.ProjectWindow)projWindow).ResetDockState();
				}
			}
			else if(sender == mResetToolbarButton)
			{
				foreach(IProjectWindow projWindow in projectList)
				{
					((SyveTia.Publish.UserInterface.Dialogs.ProjectWindow)projWindow).ResetToolbar();
				}
			}
			else if(sender == mClearAskAgain)
			{
				// Clears the stored Settings collection of the message-box service when the
				// service is available.
				PublisherMessageBoxService pmb = SyveTiaContainerApplication.GetService<PublisherMessageBoxService>();
				if(pmb != null)
				{
					pmb.Settings.Clear();
				}
			}
		}

		/// <summary>
		/// Checks only that the count box is non-empty; the KeyPress filter already restricts it to
		/// digits, so "0" passes.
		/// </summary>
		private bool ValidateData()
		{
			bool isValid = true;

			if(mRecentProjCount.Text.Length == 0)
			{
                mErrorProvider.SetError(mRecentProjCount, ErrorsAndAlerts.InvalidValue);
				isValid = false;
			}
			else
			{
				// Setting an empty message removes any error icon shown by an earlier failed
				// attempt.
				mErrorProvider.SetError(mRecentProjCount, String.Empty);
			}

			return isValid;
		}

		/// <summary>
		/// Returns the validation result; preferences are written only when it is true.
		/// </summary>
		protected override bool OnOKClicked()
		{
			bool isValid = ValidateData();

			if(isValid)
			{
				int numRentProjects = Convert.ToInt32(mRecentProjCount.Value);
				RecentProjectList projectList = SyveTiaContainerApplication.GetService<RecentProjectList>();
				if(projectList != null)
				{
					projectList.MaxCount = numRentProjects;
				}
				// The combo values are integers taken from ScanSetting in OnLoad, so the cast maps
				// them back to the enum.
				GuiPreferences.ScanDocuments = (ScanSetting)mScanCombo.Value;
                SyveTia.Publish.Core.PublisherPreferences prefs = SyveTia.Common.SyveTiaContainerApplication.GetService<SyveTia.Publish.Core.PublisherPreferences>();
                prefs.DisplayPreviewOnImport = mDisplayPreviewOnImport.Checked;
                prefs.DisplayPreviewOnDoubleClick = mDisplayPreviewOnDoubleClick.Checked;
				// Clear followed by AddRange replaces the whole mapping list with the editor's
				// copy before it is saved.
				prefs.FileMappings.Clear();
				prefs.FileMappings.AddRange(mFileMappingEditor.FileMappings);
				prefs.SaveFileMappings();
				// This is the two-letter code that LoadLanguages stored as the item value.
				prefs.Language = mLanguageCombo.Value.ToString();
                prefs.DiffProgram = mDiffProgramTextBox.Text;
                // The command is stored empty whenever no diff program is given, even if text
                // remains in the command box.
                prefs.DiffCommand = string.IsNullOrEmpty(mDiffProgramTextBox.Text) ? string.Empty : mDiffCommandTextBox.Text;
                prefs.TextEditor = mTextEditorTextBox.Text;
				prefs.UseWindowsTextEditor = mUseWindowsTextEditor.Checked;
				prefs.TextEditorFileExtensions = mTextExtensionsTextBox.Text;
                prefs.ImageEditor = mImageEditorTextBox.Text;
                prefs.UseWindowsImageEditor = mUseWindowsImageEditor.Checked;
                prefs.ImageEditorFileExtensions = mImageExtensionsTextBox.Text;
                prefs.LogForegroundColor = mForegroundColorEditor.PropertyValue;
                prefs.LogBackgroundColor = mBackgroundColorEditor.PropertyValue;
                prefs.LogWarningColor = mWarningColorEditor.PropertyValue;
                prefs.LogErrorColor = mErrorColorEditor.PropertyValue;
                prefs.LogWordWrap = mWrapCheckBox.Checked;
                // Font name and size come from the label, which OnLoad, the font picker and the
                // log reset button all update.
                prefs.LogFontName = mFontLabel.Font.Name;
                prefs.LogFontSize = mFontLabel.Font.Size;
                // Called after every log preference above is written, so the log controls are
                // refreshed from the new values.
                LogControlRegistry.Instance.UpdatePreferences();
			}
			return isValid;
		}

        /// <summary>
        /// Adds one combo item per code in prefs.Languages, then selects the stored language.
        /// </summary>
        private void LoadLanguages()
		{
			SyveTia.Publish.Core.PublisherPreferences prefs = SyveTia.Common.SyveTiaContainerApplication.GetService<SyveTia.Publish.Core.PublisherPreferences>();
			foreach (string isoLanguageCode in prefs.Languages)
			{
                // A code that .NET does not recognise makes this constructor throw
                // CultureNotFoundException.
                CultureInfo cultureInfo = new CultureInfo(isoLanguageCode);
		        string nativeName;
		        // French's native name begins in lower case, so its first letter is upper-cased
		        // with the French culture: "français" becomes "Français".
		        if (cultureInfo.TwoLetterISOLanguageName == "fr")
		        {
		            StringBuilder sb = new StringBuilder(cultureInfo.NativeName);
		            sb[0] = Char.ToUpper(cultureInfo.NativeName[0], cultureInfo);
		            nativeName = sb.ToString();
		        }
		        else
		        {
		            nativeName = cultureInfo.NativeName;
		        }

		        // The item value is the two-letter name, not the code itself; a code such as
		        // "fr-FR" is stored as "fr".
		        mLanguageCombo.Items.Add(cultureInfo.TwoLetterISOLanguageName, nativeName);
			}
			// Selection succeeds only if the stored language equals one of the two-letter values
			// added above.
			mLanguageCombo.Value = prefs.Language;
        }

		private void BrowseEditorButton_Click(object sender, EventArgs e)
		{
			OpenFileDialog ofd = new OpenFileDialog();
			// RestoreDirectory puts the process's current directory back after the dialog closes;
			// cancelling leaves the box unchanged.
			ofd.RestoreDirectory = true;
			if(ofd.ShowDialog() == DialogResult.OK)
			{
				mTextEditorTextBox.Text = ofd.FileName;
			}
        }

		/// <summary>
		/// Keeps the editor path, browse button and extensions enabled only while the Windows
		/// default editor is not chosen, matching the set-up in OnLoad.
		/// </summary>
		private void UseWindowsTextEditor_CheckedChanged(object sender, EventArgs e)
		{
			if (mUseWindowsTextEditor.Checked)
			{
				mTextEditorBrowseButton.Enabled = false;
				mTextEditorTextBox.Enabled = false;
			    mTextExtensionsTextBox.Enabled = false;
			}
			else
			{
				mTextEditorBrowseButton.Enabled = true;
				mTextEditorTextBox.Enabled = true;
			    mTextExtensionsTextBox.Enabled = true;
			}
		}

		private void ImageEditorBrowseButton_Click(object sender, EventArgs e)
		{
			OpenFileDialog ofd = new OpenFileDialog();
			ofd.RestoreDirectory = true;
			if(ofd.ShowDialog() == DialogResult.OK)
			{
				mImageEditorTextBox.Text = ofd.FileName;
			}
		}

        /// <summary>
        /// Does for the image editor controls what UseWindowsTextEditor_CheckedChanged does for the
        /// text editor controls.
        /// </summary>
        private void UseWindowsImageEditor_CheckedChanged(object sender, System.EventArgs e)
        {
			if (mUseWindowsImageEditor.Checked)
			{
				mImageEditorBrowseButton.Enabled = false;
				mImageEditorTextBox.Enabled = false;
			    mImageExtensionsTextBox.Enabled = false;
			}
			else
			{
				mImageEditorBrowseButton.Enabled = true;
				mImageEditorTextBox.Enabled = true;
			    mImageExtensionsTextBox.Enabled = true;
			}
        }

        private void DiffProgramBrowseButton_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.RestoreDirectory = true;
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                mDiffProgramTextBox.Text = ofd.FileName;
                // The braces are passed as arguments because literal braces in a format string
                // would need escaping; choosing C:\Tools\diff.exe yields "C:\Tools\diff.exe"
                // "${BaseFile}" "${OverrideFile}", overwriting any existing command.
                mDiffCommandTextBox.Text = string.Format(
                    "\"{0}\" \"${1}BaseFile{2}\" \"${1}OverrideFile{2}\"",
                    ofd.FileName,
                    '{',
                    '}');
                mDiffCommandGroupBox.Enabled = true;
            }
        }

        /// <summary>
        /// Acts only when the registered application service is a PublisherProApplication;
        /// otherwise the click does nothing.
        /// </summary>
        private void mResetEvaluationMaterials_Click(object sender, EventArgs e)
        {
            PublisherProApplication publisherProApp = SyveTiaContainerApplication.GetService<SyveTia.Publish.Core.IPublisherApplication>() as PublisherProApplication;
            if (publisherProApp != null)
            {
                publisherProApp.ResetEvaluationMaterials();
            }
        }

        /// <summary>
        /// Picks a log font limited to sizes 8 to 24, with script, effects, colour and apply
        /// options hidden.
        /// </summary>
        private void ChangeFontButton_Click(object sender, EventArgs e)
        {
            using (FontDialog fontDialog = new FontDialog())
            {
                fontDialog.AllowScriptChange = false;
                fontDialog.AllowSimulations = false;
                fontDialog.AllowVerticalFonts = false;
                fontDialog.ShowEffects = false;
                fontDialog.ShowColor = false;
                fontDialog.ShowApply = false;
                fontDialog.MaxSize = 24;
                fontDialog.MinSize = 8;
                SyveTia.Publish.Core.PublisherPreferences prefs = SyveTia.Common.SyveTiaContainerApplication.GetService<SyveTia.Publish.Core.PublisherPreferences>();
                // The dialog starts from the saved preference font, not from the font currently
                // shown in the label.
                Font font = new Font(prefs.LogFontName, prefs.LogFontSize);
                fontDialog.Font = font;
                try
                {
                    // Any exception from showing the dialog is caught and ignored, leaving the
                    // label and preview as they were.
                    if (fontDialog.ShowDialog(FindForm()) == DialogResult.OK)
                    {
                        mFontLabel.Font = fontDialog.Font;
                        mFontLabel.Text = fontDialog.Font.Name;
                        mPreviewTextBox.Font = fontDialog.Font;
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Puts the log colour, font and wrap controls back to fixed values; the preferences
        /// themselves change only when OK is accepted.
        /// </summary>
        private void LogResetButton_Click(object sender, EventArgs e)
        {
            mForegroundColorEditor.PropertyValue = "Black";
            mBackgroundColorEditor.PropertyValue = "Control";
            mWarningColorEditor.PropertyValue = "ForestGreen";
            mErrorColorEditor.PropertyValue = "Red";
            mFontLabel.Font = new Font("Tahoma", 8.25F);
            mFontLabel.Text = mFontLabel.Font.Name;
            mWrapCheckBox.Checked = false;
        }
		#endregion
    }
}
