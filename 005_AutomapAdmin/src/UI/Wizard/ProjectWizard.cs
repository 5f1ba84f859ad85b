/*
 * Runs a two-page wizard (job info, then targets) around one Job, and on finish registers that
 * job, opens its schedule editor and closes it before the base finish step. Both pages get the
 * same Job instance that OnFinish later uses. The help button and the form's help request both go
 * through DisplayHelp, which picks a topic from the type of the page now shown.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using SyveTia.Automap.Core;
using AutomapAdmin.UI.Wizard.Panel;
using Help = AutomapAdmin.Help;

namespace AutomapAdmin.UI.Wizard {
    /// <summary>
    /// Wizard that creates a new project job.
    /// </summary>
    public class ProjectWizard : SyveTia.Common.InfragisticsNA.Controls.WizardForm {
        /// <summary>
        /// Set only by the constructor that takes a Job, and shared with every page it adds.
        /// </summary>
        private Job mJob;
        private Infragistics.Win.Misc.UltraButton mHelpButton;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Creates a new ProjectWizard.
        /// </summary>
        public ProjectWizard() {
            InitializeComponent();
        }

        /// <summary>
        /// Initializes a new ProjectWizard.
        /// </summary>
        /// <param name="job">the job being created by the wizard</param>
        public ProjectWizard(Job job) {
            mJob = job;

            // initialize the component
            InitializeComponent();

            // create and add the pages
            SyveTia.Common.InfragisticsNA.Controls.WizardPageBase page = new JobInfoWizardPage(job);
            // Pages appear in the order they are added, so job info comes before targets.
            base.AddPage(page);

            page = new TargetsWizardPage(job);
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProjectWizard));
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            this.mHelpButton = new Infragistics.Win.Misc.UltraButton();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).BeginInit();
            this.ultraGroupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mTabControl)).BeginInit();
            this.SuspendLayout();
            // 
            // ultraGroupBox1
            // 
            this.ultraGroupBox1.Controls.Add(this.mHelpButton);
            resources.ApplyResources(this.ultraGroupBox1, "ultraGroupBox1");
            this.ultraGroupBox1.Controls.SetChildIndex(this.mPreviousButton, 0);
            this.ultraGroupBox1.Controls.SetChildIndex(this.mNextButton, 0);
            this.ultraGroupBox1.Controls.SetChildIndex(this.mCancelButton, 0);
            this.ultraGroupBox1.Controls.SetChildIndex(this.mHelpButton, 0);
            // 
            // mCancelButton
            // 
            this.mCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.mCancelButton, "mCancelButton");
            // 
            // mNextButton
            // 
            resources.ApplyResources(this.mNextButton, "mNextButton");
            // 
            // mTabControl
            // 
            resources.ApplyResources(this.mTabControl, "mTabControl");
            this.mTabControl.TabPageMargins.ForceSerialization = true;
            // 
            // mPreviousButton
            // 
            resources.ApplyResources(this.mPreviousButton, "mPreviousButton");
            // 
            // mHelpButton
            // 
            resources.ApplyResources(this.mHelpButton, "mHelpButton");
            appearance1.Image = resources.GetObject("appearance1.Image");
            appearance1.ImageHAlign = Infragistics.Win.HAlign.Left;
            appearance1.ImageVAlign = Infragistics.Win.VAlign.Middle;
            this.mHelpButton.Appearance = appearance1;
            this.mHelpButton.CausesValidation = false;
            this.mHelpButton.Name = "mHelpButton";
            this.mHelpButton.Click += new System.EventHandler(this.HelpButton_Click);
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.mCancelButton;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ProjectWizard";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.WizardTitle = "";
            this.HelpRequested += Help_Requested;
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).EndInit();
            this.ultraGroupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.mTabControl)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// The job is added to the manager and its schedule editor is opened by name before the job
        /// is closed, and only then does the base finish run.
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

        /// <summary>
        /// With no selected page nothing happens, and a page of any other type leaves the topic
        /// empty, so no help is opened.
        /// </summary>
        private void DisplayHelp() {
            SyveTia.Common.InfragisticsNA.Controls.WizardPageBase page = SelectedPage;
            if (page == null) {
                return;
            }

            string strTopic = string.Empty;
            if (page is JobInfoWizardPage) {
                strTopic = Help.Topics.ProjectInfo;
            }
            else if (page is TargetsWizardPage) {
                strTopic = Help.Topics.ProjectTarget;
            }

            if (strTopic != string.Empty) {
                Help.ContextHelp(strTopic);
            }
        }

        private void Help_Requested(object sender, HelpEventArgs hlpevent) {
            // Marking the request handled stops it from going on to parent controls, so only this
            // topic lookup answers it.
            hlpevent.Handled = true;
            DisplayHelp();
        }
    }
}
