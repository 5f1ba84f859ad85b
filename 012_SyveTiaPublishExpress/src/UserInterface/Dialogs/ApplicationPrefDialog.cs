/*
 * Shows a three-tab preferences dialog for the general options, the file mappings and the log
 * window. OnLoad reads values from application services into the controls, and OnOKClicked
 * validates them and writes them back. Each handler fetches PublisherPreferences,
 * RecentProjectList and the other services again rather than caching them. The tab keys link the
 * designer's tabs to the titles set in OnLoad and to the help topics picked in HandleHelp. The
 * general-tab buttons act at once, but the log reset and font choice only change controls until OK
 * is pressed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using System.IO;

using SyveTia.Common;
using SyveTia.Common.Windows;
using SyveTia.Publish.Core;
using SyveTia.Publish.UserInterface.Dialogs;
using SyveTia.Publish.UserInterface;

namespace SyveTia.Publish.Express.UserInterface.Dialogs
{
	/// <summary>
	/// Extends the shared preferences dialog, which supplies the OK, Cancel and Help buttons, the
	/// OK hook and the help hook overridden here.
	/// </summary>
	public class ApplicationPrefDialog : ApplicationPreferencesDialog
	{
		// Tab keys
		private const string GeneralTabKey = "General";
		/// <summary>
		/// Each key must match the Key set on its tab in InitializeComponent, because OnLoad and
		/// HandleHelp look tabs up by these strings.
		/// </summary>
		private const string FileMappingsTabKey = "File Mappings";
		private const string LogPrefsTabKey = "LogPreferencesTab";

		// Field entry validation
		private System.Windows.Forms.ErrorProvider mErrorProvider;

		private Infragistics.Win.UltraWinTabControl.UltraTabControl ultraTabControl1;
		private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
		private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl1;
		private Infragistics.Win.Misc.UltraLabel ultraLabel1;
		/// <summary>
		/// MaxLength 2 plus the digit-only key filter keeps typed entries to at most two digits, 0
		/// to 99.
		/// </summary>
		private Infragistics.Win.UltraWinEditors.UltraTextEditor mRecentProjCount;
		private Infragistics.Win.Misc.UltraButton mClearRecentProjects;
		private Infragistics.Win.UltraWinEditors.UltraComboEditor mScanCombo;
		private Infragistics.Win.Misc.UltraLabel ultraLabel2;
		private Infragistics.Win.Misc.UltraButton mResetDocPositions;
		private Infragistics.Win.Misc.UltraButton mResetToolbarButton;
		private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl3;
		private SyveTia.Publish.UserInterface.Controls.FileMappingEditor mFileMappingEditor;
		private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox2;
		private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox1;
		private Infragistics.Win.UltraWinEditors.UltraComboEditor mLanguageCombo;
		private Infragistics.Win.Misc.UltraButton mClearAskAgain;
		private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox4;
		private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox3;
		private Infragistics.Win.Misc.UltraLabel languageLabel;
		private Infragistics.Win.Misc.UltraLabel restartLabel;
		private Infragistics.Win.Misc.UltraButton mResetEvaluationMaterials;
		private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl2;
		private System.Windows.Forms.Panel mLogWindowPrefsPanel;
		private System.Windows.Forms.GroupBox mOptionsGroupBox;
		private System.Windows.Forms.CheckBox mWrapCheckBox;
		private System.Windows.Forms.GroupBox mFontGroupBox;
		private System.Windows.Forms.Button mChangeFontButton;
		private System.Windows.Forms.Label mFontLabel;
		private System.Windows.Forms.GroupBox mColorsGroupBox;
		private System.Windows.Forms.Label mErrorMessageLabel;
		private System.Windows.Forms.Label mWarningMessageLabel;
		private SyveTia.Publish.UserInterface.Panels.Controls.ColorEditor mErrorColorEditor;
		private SyveTia.Publish.UserInterface.Panels.Controls.ColorEditor mWarningColorEditor;
		private System.Windows.Forms.Label mBackgroundLabel;
		private System.Windows.Forms.Label mForegroundLabel;
		private SyveTia.Publish.UserInterface.Panels.Controls.ColorEditor mBackgroundColorEditor;
		private SyveTia.Publish.UserInterface.Panels.Controls.ColorEditor mForegroundColorEditor;
		private System.Windows.Forms.Button mResetLogButton;
		
		/// <summary>
		/// Stays null unless the designer adds components, which is why Dispose checks it.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public ApplicationPrefDialog()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Created after InitializeComponent with this form as its container; ValidateData uses
			// it to flag the recent-projects box.
			mErrorProvider = new ErrorProvider( this );
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed components are released only on an explicit Dispose, not from a finalizer.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ApplicationPrefDialog));
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
			Infragistics.Win.ValueListItem valueListItem1 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem2 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem3 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.UltraWinTabControl.UltraTab generalTab = new Infragistics.Win.UltraWinTabControl.UltraTab();
			Infragistics.Win.UltraWinTabControl.UltraTab fileMappingTab = new Infragistics.Win.UltraWinTabControl.UltraTab();
			Infragistics.Win.UltraWinTabControl.UltraTab logPreferencesTab = new Infragistics.Win.UltraWinTabControl.UltraTab();
			this.ultraTabPageControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
			this.ultraGroupBox4 = new Infragistics.Win.Misc.UltraGroupBox();
			this.mResetEvaluationMaterials = new Infragistics.Win.Misc.UltraButton();
			this.mResetToolbarButton = new Infragistics.Win.Misc.UltraButton();
			this.mResetDocPositions = new Infragistics.Win.Misc.UltraButton();
			this.mClearAskAgain = new Infragistics.Win.Misc.UltraButton();
			this.ultraGroupBox3 = new Infragistics.Win.Misc.UltraGroupBox();
			this.restartLabel = new Infragistics.Win.Misc.UltraLabel();
			this.languageLabel = new Infragistics.Win.Misc.UltraLabel();
			this.mLanguageCombo = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
			this.ultraGroupBox2 = new Infragistics.Win.Misc.UltraGroupBox();
			this.mRecentProjCount = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			this.mClearRecentProjects = new Infragistics.Win.Misc.UltraButton();
			this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
			this.ultraGroupBox1 = new Infragistics.Win.Misc.UltraGroupBox();
			this.ultraLabel2 = new Infragistics.Win.Misc.UltraLabel();
			this.mScanCombo = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
			this.ultraTabPageControl3 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
			this.mFileMappingEditor = new SyveTia.Publish.UserInterface.Controls.FileMappingEditor();
			this.ultraTabPageControl2 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
			this.mLogWindowPrefsPanel = new System.Windows.Forms.Panel();
			this.mOptionsGroupBox = new System.Windows.Forms.GroupBox();
			this.mWrapCheckBox = new System.Windows.Forms.CheckBox();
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
			this.ultraTabControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
			this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
			this.ultraTabPageControl1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox4)).BeginInit();
			this.ultraGroupBox4.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox3)).BeginInit();
			this.ultraGroupBox3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.mLanguageCombo)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox2)).BeginInit();
			this.ultraGroupBox2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.mRecentProjCount)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).BeginInit();
			this.ultraGroupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.mScanCombo)).BeginInit();
			this.ultraTabPageControl3.SuspendLayout();
			this.ultraTabPageControl2.SuspendLayout();
			this.mLogWindowPrefsPanel.SuspendLayout();
			this.mOptionsGroupBox.SuspendLayout();
			this.mFontGroupBox.SuspendLayout();
			this.mColorsGroupBox.SuspendLayout();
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
			this.ultraTabPageControl1.Controls.Add(this.ultraGroupBox4);
			this.ultraTabPageControl1.Controls.Add(this.ultraGroupBox3);
			this.ultraTabPageControl1.Controls.Add(this.ultraGroupBox2);
			this.ultraTabPageControl1.Controls.Add(this.ultraGroupBox1);
			resources.ApplyResources(this.ultraTabPageControl1, "ultraTabPageControl1");
			this.ultraTabPageControl1.Name = "ultraTabPageControl1";
			// 
			// ultraGroupBox4
			// 
			this.ultraGroupBox4.BackColorInternal = System.Drawing.Color.Transparent;
			this.ultraGroupBox4.Controls.Add(this.mResetEvaluationMaterials);
			this.ultraGroupBox4.Controls.Add(this.mResetToolbarButton);
			this.ultraGroupBox4.Controls.Add(this.mResetDocPositions);
			this.ultraGroupBox4.Controls.Add(this.mClearAskAgain);
			resources.ApplyResources(this.ultraGroupBox4, "ultraGroupBox4");
			this.ultraGroupBox4.Name = "ultraGroupBox4";
			// 
			// mResetEvaluationMaterials
			// 
			resources.ApplyResources(this.mResetEvaluationMaterials, "mResetEvaluationMaterials");
			this.mResetEvaluationMaterials.Name = "mResetEvaluationMaterials";
			this.mResetEvaluationMaterials.Click += new System.EventHandler(this.mResetEvaluationMaterials_Click);
			// 
			// mResetToolbarButton
			// 
			resources.ApplyResources(this.mResetToolbarButton, "mResetToolbarButton");
			this.mResetToolbarButton.Name = "mResetToolbarButton";
			this.mResetToolbarButton.Click += new System.EventHandler(this.Button_Clicked);
			// 
			// mResetDocPositions
			// 
			resources.ApplyResources(this.mResetDocPositions, "mResetDocPositions");
			this.mResetDocPositions.Name = "mResetDocPositions";
			this.mResetDocPositions.Click += new System.EventHandler(this.Button_Clicked);
			// 
			// mClearAskAgain
			// 
			resources.ApplyResources(this.mClearAskAgain, "mClearAskAgain");
			this.mClearAskAgain.Name = "mClearAskAgain";
			this.mClearAskAgain.Click += new System.EventHandler(this.Button_Clicked);
			// 
			// ultraGroupBox3
			// 
			this.ultraGroupBox3.BackColorInternal = System.Drawing.Color.Transparent;
			this.ultraGroupBox3.Controls.Add(this.restartLabel);
			this.ultraGroupBox3.Controls.Add(this.languageLabel);
			this.ultraGroupBox3.Controls.Add(this.mLanguageCombo);
			resources.ApplyResources(this.ultraGroupBox3, "ultraGroupBox3");
			this.ultraGroupBox3.Name = "ultraGroupBox3";
			// 
			// restartLabel
			// 
			resources.ApplyResources(appearance1, "appearance1");
			this.restartLabel.Appearance = appearance1;
			resources.ApplyResources(this.restartLabel, "restartLabel");
			this.restartLabel.Name = "restartLabel";
			// 
			// languageLabel
			// 
			resources.ApplyResources(appearance2, "appearance2");
			this.languageLabel.Appearance = appearance2;
			resources.ApplyResources(this.languageLabel, "languageLabel");
			this.languageLabel.Name = "languageLabel";
			// 
			// mLanguageCombo
			// 
			this.mLanguageCombo.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
			resources.ApplyResources(this.mLanguageCombo, "mLanguageCombo");
			this.mLanguageCombo.Name = "mLanguageCombo";
			// 
			// ultraGroupBox2
			// 
			this.ultraGroupBox2.BackColorInternal = System.Drawing.Color.Transparent;
			this.ultraGroupBox2.Controls.Add(this.mRecentProjCount);
			this.ultraGroupBox2.Controls.Add(this.mClearRecentProjects);
			this.ultraGroupBox2.Controls.Add(this.ultraLabel1);
			resources.ApplyResources(this.ultraGroupBox2, "ultraGroupBox2");
			this.ultraGroupBox2.Name = "ultraGroupBox2";
			// 
			// mRecentProjCount
			// 
			resources.ApplyResources(this.mRecentProjCount, "mRecentProjCount");
			this.mRecentProjCount.MaxLength = 2;
			this.mRecentProjCount.Name = "mRecentProjCount";
			this.mRecentProjCount.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.RecentProjectCount_KeyPress);
			// 
			// mClearRecentProjects
			// 
			resources.ApplyResources(this.mClearRecentProjects, "mClearRecentProjects");
			this.mClearRecentProjects.Name = "mClearRecentProjects";
			this.mClearRecentProjects.Click += new System.EventHandler(this.Button_Clicked);
			// 
			// ultraLabel1
			// 
			this.ultraLabel1.BackColorInternal = System.Drawing.Color.Transparent;
			resources.ApplyResources(appearance3, "appearance3");
			this.ultraLabel1.Appearance = appearance3;
			resources.ApplyResources(this.ultraLabel1, "ultraLabel1");
			this.ultraLabel1.Name = "ultraLabel1";
			// 
			// ultraGroupBox1
			// 
			this.ultraGroupBox1.BackColorInternal = System.Drawing.Color.Transparent;
			this.ultraGroupBox1.Controls.Add(this.ultraLabel2);
			this.ultraGroupBox1.Controls.Add(this.mScanCombo);
			resources.ApplyResources(this.ultraGroupBox1, "ultraGroupBox1");
			this.ultraGroupBox1.Name = "ultraGroupBox1";
			// 
			// ultraLabel2
			// 
			this.ultraLabel2.BackColorInternal = System.Drawing.Color.Transparent;
			resources.ApplyResources(appearance4, "appearance4");
			this.ultraLabel2.Appearance = appearance4;
			resources.ApplyResources(this.ultraLabel2, "ultraLabel2");
			this.ultraLabel2.Name = "ultraLabel2";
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
			// ultraTabPageControl3
			// 
			this.ultraTabPageControl3.Controls.Add(this.mFileMappingEditor);
			resources.ApplyResources(this.ultraTabPageControl3, "ultraTabPageControl3");
			this.ultraTabPageControl3.Name = "ultraTabPageControl3";
			// 
			// mFileMappingEditor
			// 
			this.mFileMappingEditor.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(251)), ((System.Byte)(252)), ((System.Byte)(255)));
			resources.ApplyResources(this.mFileMappingEditor, "mFileMappingEditor");
			this.mFileMappingEditor.Name = "mFileMappingEditor";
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
			// ultraTabControl1
			// 
			resources.ApplyResources(this.ultraTabControl1, "ultraTabControl1");
			this.ultraTabControl1.Controls.Add(this.ultraTabSharedControlsPage1);
			this.ultraTabControl1.Controls.Add(this.ultraTabPageControl1);
			this.ultraTabControl1.Controls.Add(this.ultraTabPageControl3);
			this.ultraTabControl1.Controls.Add(this.ultraTabPageControl2);
			this.ultraTabControl1.Name = "ultraTabControl1";
			this.ultraTabControl1.SharedControlsPage = this.ultraTabSharedControlsPage1;
			generalTab.Key = GeneralTabKey;
			generalTab.TabPage = this.ultraTabPageControl1;
			fileMappingTab.Key = FileMappingsTabKey;
			fileMappingTab.TabPage = this.ultraTabPageControl3;
			logPreferencesTab.Key = LogPrefsTabKey;
			logPreferencesTab.TabPage = this.ultraTabPageControl2;
			this.ultraTabControl1.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
																									   generalTab,
																									   fileMappingTab,
																									   logPreferencesTab});
			// 
			// ultraTabSharedControlsPage1
			// 
			resources.ApplyResources(this.ultraTabSharedControlsPage1, "ultraTabSharedControlsPage1");
			this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
			// 
			// ApplicationPrefDialog
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.ultraTabControl1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ApplicationPrefDialog";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.Controls.SetChildIndex(this.mHelpButton, 0);
			this.Controls.SetChildIndex(this.mCancelButton, 0);
			this.Controls.SetChildIndex(this.mOKButton, 0);
			this.Controls.SetChildIndex(this.ultraTabControl1, 0);
			this.ultraTabPageControl1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox4)).EndInit();
			this.ultraGroupBox4.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox3)).EndInit();
			this.ultraGroupBox3.ResumeLayout(false);
			this.ultraGroupBox3.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.mLanguageCombo)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox2)).EndInit();
			this.ultraGroupBox2.ResumeLayout(false);
			this.ultraGroupBox2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.mRecentProjCount)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).EndInit();
			this.ultraGroupBox1.ResumeLayout(false);
			this.ultraGroupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.mScanCombo)).EndInit();
			this.ultraTabPageControl3.ResumeLayout(false);
			this.ultraTabPageControl2.ResumeLayout(false);
			this.mLogWindowPrefsPanel.ResumeLayout(false);
			this.mLogWindowPrefsPanel.PerformLayout();
			this.mOptionsGroupBox.ResumeLayout(false);
			this.mOptionsGroupBox.PerformLayout();
			this.mFontGroupBox.ResumeLayout(false);
			this.mFontGroupBox.PerformLayout();
			this.mColorsGroupBox.ResumeLayout(false);
			this.mColorsGroupBox.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.ultraTabControl1)).EndInit();
			this.ultraTabControl1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		#region OnLoad
		/// <summary>
		/// Fills every control before base.OnLoad raises the Load event, so Load handlers see the
		/// stored values.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			// Get the recent projects count
			RecentProjectList rl 
				= SyveTiaContainerApplication.GetService<RecentProjectList>();

			// If no RecentProjectList service exists, the box keeps its designer text.
			if( rl != null )
			{
				mRecentProjCount.Text = Convert.ToString( rl.MaxCount );
			}

			PublisherPreferences preferences = SyveTiaContainerApplication.GetService<PublisherPreferences>();

			// The editor gets the result of Copy(), and OnOKClicked replaces the stored list with
			// the editor's contents, so Cancel leaves the preferences list as it was.
			mFileMappingEditor.FileMappings = preferences.FileMappings.Copy();
			mForegroundColorEditor.PropertyValue = preferences.LogForegroundColor;
			mBackgroundColorEditor.PropertyValue = preferences.LogBackgroundColor;
			mWarningColorEditor.PropertyValue = preferences.LogWarningColor;
			mErrorColorEditor.PropertyValue = preferences.LogErrorColor;
			mWrapCheckBox.Checked = preferences.LogWordWrap;
			
			// The label's Font stores the chosen font until OK reads its Name and Size back.
			Font font = new Font(preferences.LogFontName, preferences.LogFontSize);

			mFontLabel.Font = font;
			mFontLabel.Text = font.Name;

			// Clears the three designer items (values 0, 1, 2) and re-adds them with the enum
			// values and localized captions.
			mScanCombo.Items.Clear();
			mScanCombo.Items.Add( (int)ScanSetting.Ask, SyveTia.Publish.UserInterface.Resources.Strings.Ask );
			mScanCombo.Items.Add( (int)ScanSetting.Always, SyveTia.Publish.UserInterface.Resources.Strings.Always );
			mScanCombo.Items.Add( (int)ScanSetting.Never, SyveTia.Publish.UserInterface.Resources.Strings.Never );

			// Set as an int so it matches the int DataValue of an item.
			mScanCombo.Value = Convert.ToInt32( GuiPreferences.ScanDocuments );

			// tab titles
			ultraTabControl1.Tabs[GeneralTabKey].Text = SyveTia.Publish.UserInterface.Resources.Strings.GeneralTitle;
			ultraTabControl1.Tabs[FileMappingsTabKey].Text = SyveTia.Publish.UserInterface.Resources.Strings.FileMappingsTitle;
			ultraTabControl1.Tabs[LogPrefsTabKey].Text = SyveTia.Publish.UserInterface.Resources.Strings.LogWindowTitle;

			// Adds to the language combo without clearing it first, so this relies on OnLoad
			// running once.
			LoadLanguages();

			base.OnLoad (e);
		}
		#endregion

		#region HandleHelp
		/// <summary>
		/// Picks the help topic from the selected tab's key. Handled is set whenever a tab is
		/// selected, even if the key matches none of the three, and the base handler is still
		/// called.
		/// </summary>
		protected override void HandleHelp( ISyveTiaHelp help, HelpEventArgs hevent )
		{
			if( ultraTabControl1.SelectedTab != null )
			{
				string key = ultraTabControl1.SelectedTab.Key;

				if( key == GeneralTabKey )
				{
					ResourceUtil.DisplayDockableHelp( base.ProjectWindow, help, HelpTopics.PrefsGeneral );
				}
				else if( key == FileMappingsTabKey )
				{
					ResourceUtil.DisplayDockableHelp( base.ProjectWindow, help, HelpTopics.FileMappings );
				}
				else if( key == LogPrefsTabKey )
				{
					ResourceUtil.DisplayDockableHelp( base.ProjectWindow, help, HelpTopics.PrefsLog );
				}

				hevent.Handled = true;
			}

			base.HandleHelp( help, hevent );
		}
		#endregion
		
		#region RecentProjectCount_KeyPress
		/// <summary>
		/// Lets digits, Enter, Tab and Backspace through; any other key is swallowed and a beep
		/// sounds.
		/// </summary>
		private void RecentProjectCount_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if( char.IsDigit(e.KeyChar) || e.KeyChar == (char)Keys.Enter || e.KeyChar == (char)Keys.Tab || e.KeyChar == (char)Keys.Back )
			{
				return;
			}

			e.Handled = true;

			Sound.MessageBeep( Sound.MessageBeepType.Hand );			
		}
		#endregion

		#region Button_Clicked
		/// <summary>
		/// Shared Click handler for four buttons, told apart by sender. Each action takes effect
		/// immediately and is not undone by Cancel.
		/// </summary>
		private void Button_Clicked(object sender, System.EventArgs e)
		{
			// Fetched on every click, although only the two reset branches use it.
			ProjectWindowList pwl = SyveTiaContainerApplication.GetService<ProjectWindowList>();

			if( sender == mClearRecentProjects )
			{
				RecentProjectList rl 
					= SyveTiaContainerApplication.GetService<RecentProjectList>();

				if( rl != null )
				{
					rl.Clear();
					return;
				}
			}
			else if( sender == mResetDocPositions )
			{
				// Each entry is cast to ProjectWindow, and the cast throws InvalidCastException
				// for any other IProjectWindow implementation.
				foreach( IProjectWindow win in pwl )
				{
					((ProjectWindow) win ).ResetDockState();
				}
			}
			else if( sender == mResetToolbarButton )
			{
				foreach( IProjectWindow win in pwl )
				{
					((ProjectWindow) win ).ResetToolbar();
				}
			}
			else if( sender == mClearAskAgain )
			{
				SyveTia.Publish.UserInterface.Services.PublisherMessageBoxService messageBoxService 
					= SyveTiaContainerApplication.GetService<SyveTia.Publish.UserInterface.Services.PublisherMessageBoxService>();

				if( messageBoxService != null )
				{
					// Empties the message box service's Settings collection; nothing happens if
					// the service is absent.
					messageBoxService.Settings.Clear();
				}
			}
		}
		#endregion
		
		#region ValidateData
		/// <summary>
		/// Only rejects an empty box. The digit filter is left to block other text.
		/// </summary>
		private bool ValidateData()
		{
			bool isValid = true;

			if( mRecentProjCount.Text.Length == 0 )
			{
				mErrorProvider.SetError( mRecentProjCount, SyveTia.Publish.UserInterface.Resources.ErrorsAndAlerts.InvalidValue );
				isValid = false;
			}
			else
			{
				// An empty message removes any error icon left by an earlier failed OK.
				mErrorProvider.SetError( mRecentProjCount, string.Empty );
			}

			return isValid;
		}
		#endregion

		#region OnOKClicked
		/// <summary>
		/// Returns the validation result to the base dialog; when validation fails, nothing is
		/// written.
		/// </summary>
		protected override bool OnOKClicked()
		{
			bool isValid = ValidateData();

			if( isValid )
			{
				// Two digits always fit an int, for example "12" becomes 12.
				int newQty = Convert.ToInt32( mRecentProjCount.Value );

				RecentProjectList rl 
					= SyveTiaContainerApplication.GetService<RecentProjectList>();

				if( rl != null )
				{
					rl.MaxCount = newQty;
				}

				// Value holds a boxed int, which unboxes to the int-based enum.
				GuiPreferences.ScanDocuments = (ScanSetting)mScanCombo.Value;

				PublisherPreferences preferences = SyveTiaContainerApplication.GetService<PublisherPreferences>();

				// Replaces the stored mappings with the editor's list, then persists them with
				// SaveFileMappings.
				preferences.FileMappings.Clear();
				preferences.FileMappings.AddRange( mFileMappingEditor.FileMappings );

				preferences.SaveFileMappings();

				// The value is the two-letter code that LoadLanguages used as the item key.
				preferences.Language = mLanguageCombo.Value.ToString();

				preferences.LogForegroundColor = mForegroundColorEditor.PropertyValue;
				preferences.LogBackgroundColor = mBackgroundColorEditor.PropertyValue;
				preferences.LogWarningColor = mWarningColorEditor.PropertyValue;
				preferences.LogErrorColor = mErrorColorEditor.PropertyValue;
				preferences.LogWordWrap = mWrapCheckBox.Checked;
				// Reads back whatever font the label holds, whether it came from the font dialog,
				// the reset button or the stored preference.
				preferences.LogFontName = mFontLabel.Font.Name;
				preferences.LogFontSize = mFontLabel.Font.Size;

				// Pushes the new log settings to the registered log controls after every property
				// is set.
				LogControlRegistry.Instance.UpdatePreferences();


			}

			return isValid;
		}
		#endregion

		#region LoadLanguages
		/// <summary>
		/// For each configured culture name, adds an item whose value is the two-letter ISO code
		/// and whose text is the native name.
		/// </summary>
		private void LoadLanguages()
		{
			PublisherPreferences preferences = SyveTiaContainerApplication.GetService<PublisherPreferences>();

			foreach( string cultureName in preferences.Languages )
			{
				// Throws CultureNotFoundException if a configured name is not a known culture.
				CultureInfo ci = new CultureInfo( cultureName );
				string itemName = null;

				// French native names start in lower case, so "français" becomes "Français" using
				// French casing rules.
				if( ci.TwoLetterISOLanguageName == "fr" )
				{
					StringBuilder sb = new StringBuilder( ci.NativeName );

					sb[0] = char.ToUpper( ci.NativeName[ 0 ], ci );

					itemName = sb.ToString();
				}
				else
				{
					itemName = ci.NativeName;
				}

				mLanguageCombo.Items.Add( ci.TwoLetterISOLanguageName, itemName );
			}

			// Selects the item whose code equals the stored Language; nothing matches if that
			// value is not a two-letter code.
			mLanguageCombo.Value = preferences.Language;

		}
		#endregion

		private void mResetEvaluationMaterials_Click(object sender, System.EventArgs e)
		{
			
			// If the application service is not a RedstoneApplication, the cast yields null and
			// the click does nothing.
			RedstoneApplication blah 
				= SyveTiaContainerApplication.GetService<SyveTia.Publish.Core.IPublisherApplication>() as RedstoneApplication;

			if( blah != null )
			{
				blah.ResetEvaluationMaterials();
			}
		}

		/// <summary>
		/// Limits the picker to 8 to 24 points with no effects, colour or script choice.
		/// </summary>
		private void ChangeFontButton_Click(object sender, EventArgs e)
		{
			using (FontDialog dialog = new FontDialog())
			{
				dialog.AllowScriptChange = false;
				dialog.AllowSimulations = false;
				dialog.AllowVerticalFonts = false;
				dialog.ShowEffects = false;
				dialog.ShowColor = false;
				dialog.ShowApply = false;
				dialog.MaxSize = 24;
				dialog.MinSize = 8;

				PublisherPreferences preferences = SyveTiaContainerApplication.GetService<PublisherPreferences>();
				// The dialog opens on the stored font, not on a font already picked in this
				// session.
				Font font = new Font(preferences.LogFontName, preferences.LogFontSize);

				dialog.Font = font;

				// Any exception from showing the dialog is swallowed, and the label keeps its
				// previous font.
				try
				{
					// FindForm gives the dialog this form as its owner.
					if (dialog.ShowDialog(this.FindForm()) == DialogResult.OK)
					{
						mFontLabel.Font = dialog.Font;
						mFontLabel.Text = dialog.Font.Name;
					}
				}
				catch
				{}
			}		
		}


		/// <summary>
		/// Restores the default colour names, Tahoma 8.25 and no wrapping, in the controls only; OK
		/// still has to be pressed to save them.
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

	}
}
