/*
 * Hosts a ReportsPanel that fills the window for one report file of a project, and exposes the
 * form as an IDocumentUI. The form adds itself to the project's document list in ProjectWindowList
 * when constructed and removes itself in OnClosed, so a constructed instance stays in that list
 * until it is closed. Its key is derived from the file path by GetKeyForFile, which is public and
 * static so a key can be built without creating a form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using SyveTia.Publish.Core.Project;
using SyveTia.Publish.UserInterface.Controls.Reports;
using SyveTia.Publish.UserInterface.Dialogs;

namespace SyveTia.Publish.UserInterface.Dialogs
{
    public class ReportForm : BaseWindow, IDocumentUI
    {
        private string m_ReportFile;
        private string m_Key;
        private Project m_Project;
        private IContainer components = null;
        private ReportsPanel m_ReportsPanel;

        public ReportForm(string reportFile, Project project)
        {
            m_ReportFile = reportFile;
            m_Project = project;
            m_Key = GetKeyForFile(reportFile);

            // Initialize the reports panel.
            InitializeComponent();

            m_ReportsPanel.Project = project;
            m_ReportsPanel.ReportFile = reportFile;

            // Document is always added.
            ProjectWindowList.Instance[project].Documents.Add(this);
        }

        /// <summary>
        /// Prefixes the path, so sales.rpt gives report:sales.rpt, and a null path gives report:
        /// because string.Format writes null arguments as empty.
        /// </summary>
        public static string GetKeyForFile(string reportFile)
        {
            return string.Format("report:{0}", reportFile);
        }

        /// <summary>
        /// This must run while m_Project is still set, since Dispose clears it.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            // Document is always removed.
            ProjectWindowList.Instance[m_Project].Documents.Remove(this);

            base.OnClosed(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_Project = null;

                // Dispose all resources.
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.m_ReportsPanel = new SyveTia.Publish.UserInterface.Controls.Reports.ReportsPanel();
            this.SuspendLayout();
            // 
            // m_ReportsPanel
            // 
            this.m_ReportsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_ReportsPanel.Location = new System.Drawing.Point(0, 0);
            this.m_ReportsPanel.Name = "m_ReportsPanel";
            this.m_ReportsPanel.Size = new System.Drawing.Size(316, 252);
            this.m_ReportsPanel.TabIndex = 0;
            // 
            // ReportForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(316, 252);
            this.Controls.Add(this.m_ReportsPanel);
            this.Name = "ReportForm";
            this.Text = "ReportForm";
            this.ResumeLayout(false);
        }

        #region IDocumentUI Members
        string IDocumentUI.Path
        {
            get { return m_ReportFile; }
        }

        string IDocumentUI.Key
        {
            get { return m_Key; }
        }

        System.Windows.Forms.Control IDocumentUI.Control
        {
            get { return this; }
        }

        void IDocumentUI.Activate()
        {
            Activate();
        }

        void IDocumentUI.Focus()
        {
            Focus();
        }

        /// <summary>
        /// Always reports true once Close has been requested.
        /// </summary>
        bool IDocumentUI.Close()
        {
            Close();
            return true;
        }
        #endregion
    }
}
