/*
 * Dialog that lists the projects supplied through AddProject in a single-selection details view
 * sorted by name, and exposes the chosen ones through SelectedProjects.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using Infragistics.Win.Misc;

using SyveTia.Publish.Core.Project;
using SyveTia.Publish.UserInterface.Controls;
using SyveTia.Publish.UserInterface.Resources;

namespace SyveTia.Publish.UserInterface.Dialogs
{
    public class ProjectSelectionForm : BaseDialog
    {
        private IContainer components = null;
        private UltraGroupBox ultraGroupBox1;
        private ProjectListView m_ProjectListView;
        private UltraLabel m_Description;

        public IList<Project> SelectedProjects
        {
            get { return m_ProjectListView.SelectedProjects; }
        }

        public ProjectSelectionForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The list view's main column is set to sort ascending, so added projects appear in name
        /// order rather than in insertion order.
        /// </summary>
        public void AddProject(Project project)
        {
            m_ProjectListView.AddProject(project);
        }

        /// <summary>
        /// Returns true only when a row is selected. With SelectionType.Single set in
        /// InitializeComponent, that means exactly one project.
        /// </summary>
        protected override bool OnOKClicked()
        {
            return (m_ProjectListView.SelectedItems.Count > 0);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProjectSelectionForm));
            this.ultraGroupBox1 = new Infragistics.Win.Misc.UltraGroupBox();
            this.m_ProjectListView = new SyveTia.Publish.UserInterface.Controls.ProjectListView();
            this.m_Description = new Infragistics.Win.Misc.UltraLabel();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).BeginInit();
            this.ultraGroupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_ProjectListView)).BeginInit();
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
            // ultraGroupBox1
            // 
            resources.ApplyResources(this.ultraGroupBox1, "ultraGroupBox1");
            this.ultraGroupBox1.Controls.Add(this.m_ProjectListView);
            this.ultraGroupBox1.Name = "ultraGroupBox1";
            this.ultraGroupBox1.SupportThemes = false;
            // 
            // m_ProjectListView
            // 
            resources.ApplyResources(this.m_ProjectListView, "m_ProjectListView");
            this.m_ProjectListView.ItemSettings.AllowEdit = Infragistics.Win.DefaultableBoolean.False;
            this.m_ProjectListView.ItemSettings.SelectionType = Infragistics.Win.UltraWinListView.SelectionType.Single;
            this.m_ProjectListView.MainColumn.DataType = typeof(string);
            this.m_ProjectListView.MainColumn.Sorting = Infragistics.Win.UltraWinListView.Sorting.Ascending;
            this.m_ProjectListView.MainColumn.Text = "Name";
            this.m_ProjectListView.Name = "m_ProjectListView";
            this.m_ProjectListView.View = Infragistics.Win.UltraWinListView.UltraListViewStyle.Details;
            this.m_ProjectListView.ViewSettingsDetails.FullRowSelect = true;
            // 
            // m_Description
            // 
            resources.ApplyResources(this.m_Description, "m_Description");
            this.m_Description.Name = "m_Description";
            // 
            // ProjectSelectionForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.m_Description);
            this.Controls.Add(this.ultraGroupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ProjectSelectionForm";
            this.ShowIcon = false;
            this.Controls.SetChildIndex(this.ultraGroupBox1, 0);
            this.Controls.SetChildIndex(this.m_Description, 0);
            this.Controls.SetChildIndex(this.mHelpButton, 0);
            this.Controls.SetChildIndex(this.mOKButton, 0);
            this.Controls.SetChildIndex(this.mCancelButton, 0);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).EndInit();
            this.ultraGroupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_ProjectListView)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
