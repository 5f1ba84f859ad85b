/*
 * Runs a four-page wizard (job info, files, targets, target configuration) around one Job, and on
 * finish registers that job, opens its schedule editor and closes it. Every page gets the same Job
 * instance that OnFinish later uses. The help button and the form's help request both go through
 * DisplayHelp. It maps the shown page to a help topic, and for the target configuration page it
 * goes further and uses that page's selected tab.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using SyveTia.Automap.Core;
using AutomapAdmin.UI.Wizard.Panel;
using Help = AutomapAdmin.Help;

namespace AutomapAdmin.UI.Wizard {
    /// <summary>
    /// Wizard that creates a new stationery job.
    /// </summary>
    public class StationeryWizard : SyveTia.Common.InfragisticsNA.Controls.WizardForm {
        /// <summary>
        /// Stays null when the parameterless constructor is used, because only the Job constructor
        /// assigns it.
        /// </summary>
        private Job mJob = null;

        /// <summary>
        /// Its CausesValidation is off in the designer code, so clicking help does not run
        /// validation on the focused page control.
        /// </summary>
        private Infragistics.Win.Misc.UltraButton mHelpButton;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Creates a new StationeryWizard.
        /// </summary>
        public StationeryWizard() {
            InitializeComponent();
        }

        /// <summary>
        /// Initializes a new StationeryWizard.
        /// </summary>
        /// <param name="job">the job we are creating a wizard for</param>
        public StationeryWizard(Job job) {
            mJob = job;
            // initialize the component
            InitializeComponent();

            // create and add the pages
            SyveTia.Common.InfragisticsNA.Controls.WizardPageBase page = new JobInfoWizardPage(job);
            base.AddPage(page);

            // The files page sits between job info and targets, so it is the second step of the
            // wizard.
            page = new FilesWizardPage(job);
            base.AddPage(page);

            page = new TargetsWizardPage(job);
            base.AddPage(page);

            // Target configuration is the last page, so Finish is reached from here.
            page = new TargetConfigurationPage(job);
            base.AddPage(page);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StationeryWizard));
            this.mHelpButton = new Infragistics.Win.Misc.UltraButton();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).BeginInit();
            this.ultraGroupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mTabControl)).BeginInit();
            this.SuspendLayout();
            // 
            // ultraGroupBox1
            // 
            this.ultraGroupBox1.Controls.Add(this.mHelpButton);
            this.ultraGroupBox1.Location = new System.Drawing.Point(0, 426);
            this.ultraGroupBox1.Size = new System.Drawing.Size(552, 45);
            this.ultraGroupBox1.Controls.SetChildIndex(this.mPreviousButton, 0);
            this.ultraGroupBox1.Controls.SetChildIndex(this.mNextButton, 0);
            this.ultraGroupBox1.Controls.SetChildIndex(this.mCancelButton, 0);
            this.ultraGroupBox1.Controls.SetChildIndex(this.mHelpButton, 0);
            // 
            // mCancelButton
            // 
            this.mCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.mCancelButton.Location = new System.Drawing.Point(473, 15);
            // 
            // mNextButton
            // 
            this.mNextButton.Location = new System.Drawing.Point(392, 15);
            // 
            // mTabControl
            // 
            this.mTabControl.Size = new System.Drawing.Size(552, 386);
            this.mTabControl.TabPageMargins.ForceSerialization = true;
            // 
            // mPreviousButton
            // 
            this.mPreviousButton.Location = new System.Drawing.Point(311, 15);
            // 
            // mHelpButton
            // 
            this.mHelpButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            appearance1.Image = ((object)(resources.GetObject("appearance1.Image")));
            appearance1.ImageHAlign = Infragistics.Win.HAlign.Left;
            appearance1.ImageVAlign = Infragistics.Win.VAlign.Middle;
            this.mHelpButton.Appearance = appearance1;
            this.mHelpButton.CausesValidation = false;
            this.mHelpButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.mHelpButton.Location = new System.Drawing.Point(8, 15);
            this.mHelpButton.Name = "mHelpButton";
            this.mHelpButton.Size = new System.Drawing.Size(25, 23);
            this.mHelpButton.TabIndex = 11;
            this.mHelpButton.Click += new System.EventHandler(this.HelpButton_Click);
            // 
            // StationeryWizard
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.mCancelButton;
            this.ClientSize = new System.Drawing.Size(552, 471);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.MinimumSize = new System.Drawing.Size(560, 505);
            this.Name = "StationeryWizard";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "";
            this.WizardTitle = "";
            this.HelpRequested += Help_Requested;
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).EndInit();
            this.ultraGroupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.mTabControl)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Adding the job, opening its schedule by name, closing the job and then calling the base
        /// finish happen in this order.
        /// </summary>
        protected override void OnFinish() {
            // add the job to the job manager
            JobManager.Manager.AddJob(mJob);

            //show the schedule
            Util.EditJobSchedule(mJob.Name);

            // close the job
            mJob.Close();
            base.OnFinish();
        }

        private void HelpButton_Click(object sender, EventArgs e) {
            DisplayHelp();
        }

        private void DisplayHelp() {
            SyveTia.Common.InfragisticsNA.Controls.WizardPageBase page = SelectedPage;
            if (page == null) {
                return;
            }

            string strTopic = string.Empty;
            if (page is JobInfoWizardPage) {
                strTopic = Help.Topics.StationeryInfo;
            }
            else if (page is TargetsWizardPage) {
                strTopic = Help.Topics.StationeryTarget;
            }
            else if (page is FilesWizardPage) {
                strTopic = Help.Topics.StationeryDocs;
            }
            else if (page is TargetConfigurationPage) {
                // The topic is chosen by the tab's caption text. For example, "Merge Settings"
                // gives TargetConfigMerge, and any caption not listed leaves the topic empty, so
                // no help opens.
                switch ((page as TargetConfigurationPage).SelectedTab) {
                    case "Info":
                        strTopic = Help.Topics.TargetConfigInfo;
                        break;
                    case "Conditions":
                        strTopic = Help.Topics.TargetConfigConditions;
                        break;
                    case "Variables":
                        strTopic = Help.Topics.TargetConfigVariables;
                        break;
                    case "Format Settings":
                        strTopic = Help.Topics.TargetConfigSettings;
                        break;
                    case "Merge Settings":
                        strTopic = Help.Topics.TargetConfigMerge;
                        break;
                }
            }

            // An empty topic, from an unknown page or tab, shows nothing.
            if (strTopic != string.Empty) {
                Help.ContextHelp(strTopic);
            }
        }

        /// <summary>
        /// Handled is set first so the help request is not passed on to parent controls.
        /// </summary>
        private void Help_Requested(object sender, HelpEventArgs hlpevent) {
            hlpevent.Handled = true;
            DisplayHelp();
        }
    }
}
