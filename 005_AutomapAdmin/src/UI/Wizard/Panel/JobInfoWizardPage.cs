/*
 * Wizard page for editing one Job. The job name, pre/post build scripts and the two option check
 * boxes are data-bound to the job, while the project path is copied into the job by hand whenever
 * the path control changes. When the job reports that its project path changed, the page resyncs
 * the job with that project and shows a warning if this fails. Validate sets or clears error marks
 * on the name and path controls and returns false if any check fails. Dispose detaches the two
 * handlers that the constructor attached.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using SyveTia.Automap.Core;
using SyveTia.Common;
using SyveTia.Common.InfragisticsNA.Controls;
using SyveTia.Common.InfragisticsNA;
using SyveTia.Common.Windows;
using SyveTia.Common.WinUI;
using SyveTia.Publish.Core.Project;
using Infragistics.Win.UltraWinEditors;

namespace AutomapAdmin.UI.Wizard.Panel
{
	public class JobInfoWizardPage : WizardPageBase
	{
		#region Wizard Designer managed fields

		private Infragistics.Win.Misc.UltraLabel ultraLabel1;
		private Infragistics.Win.Misc.UltraLabel ultraLabel2;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor mJobNameTextEdit;
		private Infragistics.Win.Misc.UltraLabel ultraLabel3;
		private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox1;
		private Infragistics.Win.Misc.UltraGroupBox mBuildOptionsGroupBox;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor mSkipReportsCheckBox;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor mVerboseLoggingCheckBox;
		private Infragistics.Win.Misc.UltraLabel mProjectLabel;
		private SyveTia.Common.InfragisticsNA.Controls.PathEditControl mProjectPathEdit;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor mPreBuildTextEdit;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor mPostBuildTextEdit;
		private System.ComponentModel.IContainer components;

		#endregion

		private Job mJob;
		/// <summary>
		/// Name captured at construction, so Validate can tell a real rename from the job keeping
		/// its own name, which already appears in the job list.
		/// </summary>
		private string mOrigJobName;

        public JobInfoWizardPage( Job job )
			:base()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			mJob = job;
			mJob.SubObjectPropertyChanged += new SubObjectPropertyChangedEventHandler(Job_PropertyChanged);
			mOrigJobName = job.Name;
			mJobNameTextEdit.DataBindings.Add( "Text", mJob, "Name" );
			mPreBuildTextEdit.DataBindings.Add( "Text", mJob, "PreBuildScript" );
			mPostBuildTextEdit.DataBindings.Add( "Text", mJob, "PostBuildScript" );
			mSkipReportsCheckBox.DataBindings.Add( "Checked", mJob, "SkipReports" );
			mVerboseLoggingCheckBox.DataBindings.Add( "Checked", mJob, "VerboseLogging" );
			// Path is assigned before PathChanged is hooked up, so this initial assignment can
			// never reach ProjectPathChanged.
			mProjectPathEdit.Path = mJob.ProjectPath;
			mProjectPathEdit.PathChanged += new EventHandler(ProjectPathChanged);
			// Stationery-based jobs accept stationery, project and express files and browse from
			// the last stationery folder; other jobs accept only express and project files and
			// browse from the last project folder.
			if(mJob.Info.IsStationeryBased)
			{
				string fileFilter = ResourceHelper.GetString(ResourceHelper.Strings.PublisherStationeryOrProjectFilter);
				mProjectPathEdit.FileFilter = string.Format(fileFilter, Project.StandaloneStationeryExtension, Project.ProjectFileExtension, Project.ExpressProjectExtension);
				mProjectPathEdit.InitialBrowsePath = AutomapUIPrefs.LastStationeryBrowsePath;
				mProjectLabel.Text = ResourceHelper.GetString(ResourceHelper.Strings.ChooseStationery);
			}
			else
			{
				string fileFilter = AutomapAdmin.Resources.Strings.PublisherProjectFilesFilter;
				mProjectPathEdit.FileFilter = string.Format(fileFilter, Project.ExpressProjectExtension, Project.ProjectFileExtension);
				mProjectPathEdit.InitialBrowsePath = AutomapUIPrefs.LastProjectBrowsePath;
				mProjectLabel.Text = ResourceHelper.GetString(ResourceHelper.Strings.ChooseProject);
			}
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// Removing a freshly created delegate works because delegates compare equal by
				// target and method; without these lines the job's event would keep pointing at
				// this disposed page.
				mProjectPathEdit.PathChanged -= new EventHandler(ProjectPathChanged);
				mJob.SubObjectPropertyChanged -= new SubObjectPropertyChangedEventHandler(Job_PropertyChanged);
				mJob = null;
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Wizard Designer managed code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(JobInfoWizardPage));
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinEditors.EditorButton editorButton1 = new Infragistics.Win.UltraWinEditors.EditorButton();
			Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinEditors.EditorButton editorButton2 = new Infragistics.Win.UltraWinEditors.EditorButton();
			Infragistics.Win.Appearance appearance17 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance31 = new Infragistics.Win.Appearance();
			this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
			this.mJobNameTextEdit = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			this.ultraLabel2 = new Infragistics.Win.Misc.UltraLabel();
			this.ultraLabel3 = new Infragistics.Win.Misc.UltraLabel();
			this.ultraGroupBox1 = new Infragistics.Win.Misc.UltraGroupBox();
			this.mBuildOptionsGroupBox = new Infragistics.Win.Misc.UltraGroupBox();
			this.mSkipReportsCheckBox = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
			this.mVerboseLoggingCheckBox = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
			this.mPreBuildTextEdit = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			this.mPostBuildTextEdit = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			this.mProjectPathEdit = new SyveTia.Common.InfragisticsNA.Controls.PathEditControl();
			this.mProjectLabel = new Infragistics.Win.Misc.UltraLabel();
			((System.ComponentModel.ISupportInitialize)(this.mJobNameTextEdit)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).BeginInit();
			this.ultraGroupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.mBuildOptionsGroupBox)).BeginInit();
			this.mBuildOptionsGroupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.mPreBuildTextEdit)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.mPostBuildTextEdit)).BeginInit();
			this.SuspendLayout();
			// 
			// ultraLabel1
			// 
			this.ultraLabel1.AccessibleDescription = resources.GetString("ultraLabel1.AccessibleDescription");
			this.ultraLabel1.AccessibleName = resources.GetString("ultraLabel1.AccessibleName");
			this.ultraLabel1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("ultraLabel1.Anchor")));
			appearance1.TextVAlign = Infragistics.Win.VAlign.Middle;
			this.ultraLabel1.Appearance = appearance1;
			this.ultraLabel1.AutoSize = ((bool)(resources.GetObject("ultraLabel1.AutoSize")));
			this.ultraLabel1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("ultraLabel1.BackgroundImage")));
			this.ultraLabel1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("ultraLabel1.Dock")));
			this.ultraLabel1.Enabled = ((bool)(resources.GetObject("ultraLabel1.Enabled")));
			this.ultraLabel1.Font = ((System.Drawing.Font)(resources.GetObject("ultraLabel1.Font")));
			this.ultraLabel1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("ultraLabel1.ImeMode")));
			this.ultraLabel1.Location = ((System.Drawing.Point)(resources.GetObject("ultraLabel1.Location")));
			this.ultraLabel1.Name = "ultraLabel1";
			this.ultraLabel1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("ultraLabel1.RightToLeft")));
			this.ultraLabel1.Size = ((System.Drawing.Size)(resources.GetObject("ultraLabel1.Size")));
			this.ultraLabel1.TabIndex = ((int)(resources.GetObject("ultraLabel1.TabIndex")));
			this.ultraLabel1.Text = resources.GetString("ultraLabel1.Text");
			this.ultraLabel1.Visible = ((bool)(resources.GetObject("ultraLabel1.Visible")));
			// 
			// mJobNameTextEdit
			// 
			this.mJobNameTextEdit.AccessibleDescription = resources.GetString("mJobNameTextEdit.AccessibleDescription");
			this.mJobNameTextEdit.AccessibleName = resources.GetString("mJobNameTextEdit.AccessibleName");
			this.mJobNameTextEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("mJobNameTextEdit.Anchor")));
			this.mJobNameTextEdit.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("mJobNameTextEdit.BackgroundImage")));
			this.mJobNameTextEdit.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("mJobNameTextEdit.Dock")));
			this.mJobNameTextEdit.Enabled = ((bool)(resources.GetObject("mJobNameTextEdit.Enabled")));
			this.mJobNameTextEdit.Font = ((System.Drawing.Font)(resources.GetObject("mJobNameTextEdit.Font")));
			this.mJobNameTextEdit.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("mJobNameTextEdit.ImeMode")));
			this.mJobNameTextEdit.Location = ((System.Drawing.Point)(resources.GetObject("mJobNameTextEdit.Location")));
			this.mJobNameTextEdit.Name = "mJobNameTextEdit";
			this.mJobNameTextEdit.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("mJobNameTextEdit.RightToLeft")));
			this.mJobNameTextEdit.Size = ((System.Drawing.Size)(resources.GetObject("mJobNameTextEdit.Size")));
			this.mJobNameTextEdit.TabIndex = ((int)(resources.GetObject("mJobNameTextEdit.TabIndex")));
			this.mJobNameTextEdit.Text = resources.GetString("mJobNameTextEdit.Text");
			this.mJobNameTextEdit.Visible = ((bool)(resources.GetObject("mJobNameTextEdit.Visible")));
			this.mJobNameTextEdit.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.JobName_KeyPress);
			// 
			// ultraLabel2
			// 
			this.ultraLabel2.AccessibleDescription = resources.GetString("ultraLabel2.AccessibleDescription");
			this.ultraLabel2.AccessibleName = resources.GetString("ultraLabel2.AccessibleName");
			this.ultraLabel2.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("ultraLabel2.Anchor")));
			appearance3.TextVAlign = Infragistics.Win.VAlign.Middle;
			this.ultraLabel2.Appearance = appearance3;
			this.ultraLabel2.AutoSize = ((bool)(resources.GetObject("ultraLabel2.AutoSize")));
			this.ultraLabel2.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("ultraLabel2.BackgroundImage")));
			this.ultraLabel2.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("ultraLabel2.Dock")));
			this.ultraLabel2.Enabled = ((bool)(resources.GetObject("ultraLabel2.Enabled")));
			this.ultraLabel2.Font = ((System.Drawing.Font)(resources.GetObject("ultraLabel2.Font")));
			this.ultraLabel2.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("ultraLabel2.ImeMode")));
			this.ultraLabel2.Location = ((System.Drawing.Point)(resources.GetObject("ultraLabel2.Location")));
			this.ultraLabel2.Name = "ultraLabel2";
			this.ultraLabel2.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("ultraLabel2.RightToLeft")));
			this.ultraLabel2.Size = ((System.Drawing.Size)(resources.GetObject("ultraLabel2.Size")));
			this.ultraLabel2.TabIndex = ((int)(resources.GetObject("ultraLabel2.TabIndex")));
			this.ultraLabel2.Text = resources.GetString("ultraLabel2.Text");
			this.ultraLabel2.Visible = ((bool)(resources.GetObject("ultraLabel2.Visible")));
			// 
			// ultraLabel3
			// 
			this.ultraLabel3.AccessibleDescription = resources.GetString("ultraLabel3.AccessibleDescription");
			this.ultraLabel3.AccessibleName = resources.GetString("ultraLabel3.AccessibleName");
			this.ultraLabel3.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("ultraLabel3.Anchor")));
			appearance6.TextVAlign = Infragistics.Win.VAlign.Middle;
			this.ultraLabel3.Appearance = appearance6;
			this.ultraLabel3.AutoSize = ((bool)(resources.GetObject("ultraLabel3.AutoSize")));
			this.ultraLabel3.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("ultraLabel3.BackgroundImage")));
			this.ultraLabel3.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("ultraLabel3.Dock")));
			this.ultraLabel3.Enabled = ((bool)(resources.GetObject("ultraLabel3.Enabled")));
			this.ultraLabel3.Font = ((System.Drawing.Font)(resources.GetObject("ultraLabel3.Font")));
			this.ultraLabel3.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("ultraLabel3.ImeMode")));
			this.ultraLabel3.Location = ((System.Drawing.Point)(resources.GetObject("ultraLabel3.Location")));
			this.ultraLabel3.Name = "ultraLabel3";
			this.ultraLabel3.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("ultraLabel3.RightToLeft")));
			this.ultraLabel3.Size = ((System.Drawing.Size)(resources.GetObject("ultraLabel3.Size")));
			this.ultraLabel3.TabIndex = ((int)(resources.GetObject("ultraLabel3.TabIndex")));
			this.ultraLabel3.Text = resources.GetString("ultraLabel3.Text");
			this.ultraLabel3.Visible = ((bool)(resources.GetObject("ultraLabel3.Visible")));
			// 
			// ultraGroupBox1
			// 
			this.ultraGroupBox1.AccessibleDescription = resources.GetString("ultraGroupBox1.AccessibleDescription");
			this.ultraGroupBox1.AccessibleName = resources.GetString("ultraGroupBox1.AccessibleName");
			this.ultraGroupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("ultraGroupBox1.Anchor")));
			this.ultraGroupBox1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("ultraGroupBox1.BackgroundImage")));
			this.ultraGroupBox1.Controls.Add(this.mPreBuildTextEdit);
			this.ultraGroupBox1.Controls.Add(this.ultraLabel3);
			this.ultraGroupBox1.Controls.Add(this.ultraLabel2);
			this.ultraGroupBox1.Controls.Add(this.mPostBuildTextEdit);
			this.ultraGroupBox1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("ultraGroupBox1.Dock")));
			this.ultraGroupBox1.Enabled = ((bool)(resources.GetObject("ultraGroupBox1.Enabled")));
			this.ultraGroupBox1.Font = ((System.Drawing.Font)(resources.GetObject("ultraGroupBox1.Font")));
			this.ultraGroupBox1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("ultraGroupBox1.ImeMode")));
			this.ultraGroupBox1.Location = ((System.Drawing.Point)(resources.GetObject("ultraGroupBox1.Location")));
			this.ultraGroupBox1.Name = "ultraGroupBox1";
			this.ultraGroupBox1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("ultraGroupBox1.RightToLeft")));
			this.ultraGroupBox1.Size = ((System.Drawing.Size)(resources.GetObject("ultraGroupBox1.Size")));
			this.ultraGroupBox1.SupportThemes = false;
			this.ultraGroupBox1.TabIndex = ((int)(resources.GetObject("ultraGroupBox1.TabIndex")));
			this.ultraGroupBox1.Text = resources.GetString("ultraGroupBox1.Text");
			this.ultraGroupBox1.Visible = ((bool)(resources.GetObject("ultraGroupBox1.Visible")));
			// 
			// mBuildOptionsGroupBox
			// 
			this.mBuildOptionsGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("mBuildOptionsGroupBox.Anchor")));
			this.mBuildOptionsGroupBox.Controls.Add(this.mSkipReportsCheckBox);
			this.mBuildOptionsGroupBox.Controls.Add(this.mVerboseLoggingCheckBox);
			this.mBuildOptionsGroupBox.Location = ((System.Drawing.Point)(resources.GetObject("mBuildOptionsGroupBox.Location")));
			this.mBuildOptionsGroupBox.Name = "mBuildOptionsGroupBox";
			this.mBuildOptionsGroupBox.Size = ((System.Drawing.Size)(resources.GetObject("mBuildOptionsGroupBox.Size")));
			this.mBuildOptionsGroupBox.SupportThemes = false;
			this.mBuildOptionsGroupBox.TabIndex = ((int)(resources.GetObject("mBuildOptionsGroupBox.TabIndex")));
			this.mBuildOptionsGroupBox.Text = resources.GetString("mBuildOptionsGroupBox.Text");
			// 
			// mSkipReportsCheckBox
			// 
			this.mSkipReportsCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("mSkipReportsCheckBox.Anchor")));
			this.mSkipReportsCheckBox.BackColor = System.Drawing.Color.Transparent;
			this.mSkipReportsCheckBox.Location = ((System.Drawing.Point)(resources.GetObject("mSkipReportsCheckBox.Location")));
			this.mSkipReportsCheckBox.Name = "mSkipReportsCheckBox";
			this.mSkipReportsCheckBox.Size = ((System.Drawing.Size)(resources.GetObject("mSkipReportsCheckBox.Size")));
			this.mSkipReportsCheckBox.TabIndex = ((int)(resources.GetObject("mSkipReportsCheckBox.TabIndex")));
			this.mSkipReportsCheckBox.Text = resources.GetString("mSkipReportsCheckBox.Text");
			// 
			// mVerboseLoggingCheckBox
			// 
			this.mVerboseLoggingCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("mVerboseLoggingCheckBox.Anchor")));
			this.mVerboseLoggingCheckBox.BackColor = System.Drawing.Color.Transparent;
			this.mVerboseLoggingCheckBox.Location = ((System.Drawing.Point)(resources.GetObject("mVerboseLoggingCheckBox.Location")));
			this.mVerboseLoggingCheckBox.Name = "mVerboseLoggingCheckBox";
			this.mVerboseLoggingCheckBox.Size = ((System.Drawing.Size)(resources.GetObject("mVerboseLoggingCheckBox.Size")));
			this.mVerboseLoggingCheckBox.TabIndex = ((int)(resources.GetObject("mVerboseLoggingCheckBox.TabIndex")));
			this.mVerboseLoggingCheckBox.Text = resources.GetString("mVerboseLoggingCheckBox.Text");
			// 
			// mPreBuildTextEdit
			// 
			this.mPreBuildTextEdit.AccessibleDescription = resources.GetString("mPreBuildTextEdit.AccessibleDescription");
			this.mPreBuildTextEdit.AccessibleName = resources.GetString("mPreBuildTextEdit.AccessibleName");
			this.mPreBuildTextEdit.AlwaysInEditMode = true;
			this.mPreBuildTextEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("mPreBuildTextEdit.Anchor")));
			appearance12.TextTrimming = Infragistics.Win.TextTrimming.None;
			this.mPreBuildTextEdit.Appearance = appearance12;
			this.mPreBuildTextEdit.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("mPreBuildTextEdit.BackgroundImage")));
			editorButton1.AccessibleDescription = resources.GetString("editorButton1.AccessibleDescription");
			editorButton1.AccessibleName = resources.GetString("editorButton1.AccessibleName");
			editorButton1.ButtonStyle = Infragistics.Win.UIElementButtonStyle.WindowsXPCommandButton;
			editorButton1.Text = resources.GetString("editorButton1.Text");
			this.mPreBuildTextEdit.ButtonsRight.Add(editorButton1);
			this.mPreBuildTextEdit.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("mPreBuildTextEdit.Dock")));
			this.mPreBuildTextEdit.Enabled = ((bool)(resources.GetObject("mPreBuildTextEdit.Enabled")));
			this.mPreBuildTextEdit.Font = ((System.Drawing.Font)(resources.GetObject("mPreBuildTextEdit.Font")));
			this.mPreBuildTextEdit.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("mPreBuildTextEdit.ImeMode")));
			this.mPreBuildTextEdit.Location = ((System.Drawing.Point)(resources.GetObject("mPreBuildTextEdit.Location")));
			this.mPreBuildTextEdit.Name = "mPreBuildTextEdit";
			this.mPreBuildTextEdit.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("mPreBuildTextEdit.RightToLeft")));
			this.mPreBuildTextEdit.Size = ((System.Drawing.Size)(resources.GetObject("mPreBuildTextEdit.Size")));
			this.mPreBuildTextEdit.TabIndex = ((int)(resources.GetObject("mPreBuildTextEdit.TabIndex")));
			this.mPreBuildTextEdit.Text = resources.GetString("mPreBuildTextEdit.Text");
			this.mPreBuildTextEdit.Visible = ((bool)(resources.GetObject("mPreBuildTextEdit.Visible")));
			this.mPreBuildTextEdit.EditorButtonClick += new Infragistics.Win.UltraWinEditors.EditorButtonEventHandler(this.ScriptEdit_ButtonClick);
			// 
			// mPostBuildTextEdit
			// 
			this.mPostBuildTextEdit.AccessibleDescription = resources.GetString("mPostBuildTextEdit.AccessibleDescription");
			this.mPostBuildTextEdit.AccessibleName = resources.GetString("mPostBuildTextEdit.AccessibleName");
			this.mPostBuildTextEdit.AlwaysInEditMode = true;
			this.mPostBuildTextEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("mPostBuildTextEdit.Anchor")));
			appearance17.TextTrimming = Infragistics.Win.TextTrimming.None;
			this.mPostBuildTextEdit.Appearance = appearance17;
			this.mPostBuildTextEdit.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("mPostBuildTextEdit.BackgroundImage")));
			editorButton2.AccessibleDescription = resources.GetString("editorButton2.AccessibleDescription");
			editorButton2.AccessibleName = resources.GetString("editorButton2.AccessibleName");
			editorButton2.ButtonStyle = Infragistics.Win.UIElementButtonStyle.WindowsXPCommandButton;
			editorButton2.Text = resources.GetString("editorButton2.Text");
			this.mPostBuildTextEdit.ButtonsRight.Add(editorButton2);
			this.mPostBuildTextEdit.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("mPostBuildTextEdit.Dock")));
			this.mPostBuildTextEdit.Enabled = ((bool)(resources.GetObject("mPostBuildTextEdit.Enabled")));
			this.mPostBuildTextEdit.Font = ((System.Drawing.Font)(resources.GetObject("mPostBuildTextEdit.Font")));
			this.mPostBuildTextEdit.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("mPostBuildTextEdit.ImeMode")));
			this.mPostBuildTextEdit.Location = ((System.Drawing.Point)(resources.GetObject("mPostBuildTextEdit.Location")));
			this.mPostBuildTextEdit.Name = "mPostBuildTextEdit";
			this.mPostBuildTextEdit.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("mPostBuildTextEdit.RightToLeft")));
			this.mPostBuildTextEdit.Size = ((System.Drawing.Size)(resources.GetObject("mPostBuildTextEdit.Size")));
			this.mPostBuildTextEdit.TabIndex = ((int)(resources.GetObject("mPostBuildTextEdit.TabIndex")));
			this.mPostBuildTextEdit.Text = resources.GetString("mPostBuildTextEdit.Text");
			this.mPostBuildTextEdit.Visible = ((bool)(resources.GetObject("mPostBuildTextEdit.Visible")));
			this.mPostBuildTextEdit.EditorButtonClick += new Infragistics.Win.UltraWinEditors.EditorButtonEventHandler(this.ScriptEdit_ButtonClick);
			// 
			// mProjectPathEdit
			// 
			this.mProjectPathEdit.AccessibleDescription = resources.GetString("mProjectPathEdit.AccessibleDescription");
			this.mProjectPathEdit.AccessibleName = resources.GetString("mProjectPathEdit.AccessibleName");
			this.mProjectPathEdit.AllowFiles = true;
			this.mProjectPathEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("mProjectPathEdit.Anchor")));
			this.mProjectPathEdit.AutoScroll = ((bool)(resources.GetObject("mProjectPathEdit.AutoScroll")));
			this.mProjectPathEdit.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("mProjectPathEdit.AutoScrollMargin")));
			this.mProjectPathEdit.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("mProjectPathEdit.AutoScrollMinSize")));
			this.mProjectPathEdit.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("mProjectPathEdit.BackgroundImage")));
			this.mProjectPathEdit.BrowseButtonStyle = Infragistics.Win.UIElementButtonStyle.OfficeXPToolbarButton;
			this.mProjectPathEdit.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("mProjectPathEdit.Dock")));
			this.mProjectPathEdit.Enabled = ((bool)(resources.GetObject("mProjectPathEdit.Enabled")));
			this.mProjectPathEdit.Font = ((System.Drawing.Font)(resources.GetObject("mProjectPathEdit.Font")));
			this.mProjectPathEdit.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("mProjectPathEdit.ImeMode")));
			this.mProjectPathEdit.Location = ((System.Drawing.Point)(resources.GetObject("mProjectPathEdit.Location")));
			this.mProjectPathEdit.Name = "mProjectPathEdit";
			this.mProjectPathEdit.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("mProjectPathEdit.RightToLeft")));
			this.mProjectPathEdit.Size = ((System.Drawing.Size)(resources.GetObject("mProjectPathEdit.Size")));
			this.mProjectPathEdit.TabIndex = ((int)(resources.GetObject("mProjectPathEdit.TabIndex")));
			this.mProjectPathEdit.TextControlAppearance = appearance31;
			this.mProjectPathEdit.Visible = ((bool)(resources.GetObject("mProjectPathEdit.Visible")));
			// 
			// mProjectLabel
			// 
			this.mProjectLabel.AccessibleDescription = resources.GetString("mProjectLabel.AccessibleDescription");
			this.mProjectLabel.AccessibleName = resources.GetString("mProjectLabel.AccessibleName");
			this.mProjectLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("mProjectLabel.Anchor")));
			appearance13.TextVAlign = Infragistics.Win.VAlign.Middle;
			this.mProjectLabel.Appearance = appearance13;
			this.mProjectLabel.AutoSize = ((bool)(resources.GetObject("mProjectLabel.AutoSize")));
			this.mProjectLabel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("mProjectLabel.BackgroundImage")));
			this.mProjectLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("mProjectLabel.Dock")));
			this.mProjectLabel.Enabled = ((bool)(resources.GetObject("mProjectLabel.Enabled")));
			this.mProjectLabel.Font = ((System.Drawing.Font)(resources.GetObject("mProjectLabel.Font")));
			this.mProjectLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("mProjectLabel.ImeMode")));
			this.mProjectLabel.Location = ((System.Drawing.Point)(resources.GetObject("mProjectLabel.Location")));
			this.mProjectLabel.Name = "mProjectLabel";
			this.mProjectLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("mProjectLabel.RightToLeft")));
			this.mProjectLabel.Size = ((System.Drawing.Size)(resources.GetObject("mProjectLabel.Size")));
			this.mProjectLabel.TabIndex = ((int)(resources.GetObject("mProjectLabel.TabIndex")));
			this.mProjectLabel.Text = resources.GetString("mProjectLabel.Text");
			this.mProjectLabel.Visible = ((bool)(resources.GetObject("mProjectLabel.Visible")));
			// 
			// JobInfoWizardPage
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Controls.Add(this.mProjectLabel);
			this.Controls.Add(this.mProjectPathEdit);
			this.Controls.Add(this.mBuildOptionsGroupBox);
			this.Controls.Add(this.ultraGroupBox1);
			this.Controls.Add(this.mJobNameTextEdit);
			this.Controls.Add(this.ultraLabel1);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "JobInfoWizardPage";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
			((System.ComponentModel.ISupportInitialize)(this.mJobNameTextEdit)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).EndInit();
			this.ultraGroupBox1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.mBuildOptionsGroupBox)).EndInit();
			this.mBuildOptionsGroupBox.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.mPreBuildTextEdit)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.mPostBuildTextEdit)).EndInit();
			this.ResumeLayout(false);

		}

		#region ULWizardPage Members

		public override string Title 
		{
			get 
			{
				return ResourceHelper.GetString( ResourceHelper.Strings.JobInfo );
			}
		}

		#endregion

		#endregion
		public override bool Validate( ErrorProvider errorProvider )
		{
			bool validated = true;
			// Only an exactly empty name is caught here; every other name goes on to the file-name
			// check.
			if ( mJob.Name == String.Empty )
			{
				errorProvider.SetError( mJobNameTextEdit, ResourceHelper.GetErrorAlert( ResourceHelper.ErrorsAndAlerts.EmptyJobName ) );
				validated = false;
			}
			else
			{
				// On .NET Framework, GetFileName throws ArgumentException for characters not
				// allowed in a path, and that exception's message becomes the error text; success
				// clears any earlier error.
				try
				{
					// just using the API for it's side effect
                    System.IO.Path.GetFileName( mJob.Name );
					errorProvider.SetError( mJobNameTextEdit, String.Empty );
				}
				catch ( Exception exc )
				{
					errorProvider.SetError( mJobNameTextEdit, exc.Message );
					validated = false;
				}
			}
			// Runs after the checks above and can replace their message. Example: a job first
			// named "Nightly" and left unchanged skips the lookup, but renamed to an existing
			// "Weekly" it gets DuplicateJob.
			if ( mOrigJobName != mJob.Name && JobManager.Manager.Jobs.IndexOf( mJob.Name ) >= 0 )
			{
				errorProvider.SetError( mJobNameTextEdit, ResourceHelper.GetErrorAlert( ResourceHelper.ErrorsAndAlerts.DuplicateJob ) );
				validated = false;
			}

            // The conditions short-circuit, so the file-existence check only runs on a non-empty
            // path that FileUtil accepts.
            if (mJob.ProjectPath == string.Empty ||
                !FileUtil.IsPathValid(mJob.ProjectPath) ||
                !LongPathIO.FileExists(mJob.ProjectPath))
            {
				errorProvider.SetError(mProjectPathEdit, ResourceHelper.GetErrorAlert( ResourceHelper.ErrorsAndAlerts.InvalidPath ) );
				validated =  false;
			}
			else
			{
				errorProvider.SetError( mProjectPathEdit, String.Empty );
			}
			
			return validated;
		}

		private void JobName_KeyPress( object sender, System.Windows.Forms.KeyPressEventArgs e )
		{
            // Marking the key handled stops the character from being inserted. A period is refused
            // as well, even if FileUtil allows it. Pasted text does not raise KeyPress, so
            // Validate still has to check the name.
            if ( !FileUtil.ValidFilenameCharacter( e.KeyChar ) || e.KeyChar == '.' )
			{
				e.Handled = true;
				Sound.MessageBeep( Sound.MessageBeepType.SimpleBeep );
			}
		}

		#region Script Variables

		/// <summary>
		/// Shared by both script editors; the sender is whichever editor's button was clicked, and
		/// the result goes back into that editor's Text, which is bound to the job.
		/// </summary>
		private void ScriptEdit_ButtonClick( object sender, EditorButtonEventArgs e )
		{
			UltraTextEditor edit = sender as UltraTextEditor;
			using ( ScriptEditorForm dlg = new ScriptEditorForm() )
			{
				AutomapPreferences prefs = SyveTiaContainerApplication.GetService<AutomapPreferences>();
				dlg.ScriptText = edit.Text;
				dlg.VariableList = prefs.Variables;
				// Cancelling leaves the editor text unchanged.
				if ( dlg.ShowDialog( FindForm() ) == DialogResult.OK )
				{
					edit.Text = dlg.ScriptText;
				}
			}
		}

		#endregion

		private void ProjectPathChanged( object sender, EventArgs e )
		{
			// The path control is not data-bound, so this handler is the only route by which path
			// edits reach the job.
			mJob.ProjectPath = mProjectPathEdit.Path;
		}

		private void Job_PropertyChanged(PropertyChangeInfo changeInfo)
		{
            // The type test comes before Equals, so a property ID of another type never counts as
            // a project path change.
            if (changeInfo.PropertyID is JobInfoPropertyID && Object.Equals(changeInfo.PropertyID, JobInfoPropertyID.ProjectPath))
			{
				// A failed sync only shows a warning. The new path stays on the job, and Validate
				// checks it on its own.
				try
				{
					mJob.SyncWithProject();
				}
				catch (Exception exception)
				{
					MessageBoxUtil.Show(SyveTia.Automap.Core.Resources.Errors.UnableToOpenProjectSyncFormat(exception.Message), MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
			}
		}
	}
}
