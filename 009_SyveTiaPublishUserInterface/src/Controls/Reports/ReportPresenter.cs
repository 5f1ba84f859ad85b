/*
 * Connects a report file to a view that displays its entries. The presenter owns a ReportDocument
 * loaded from the file path and exposes that document's entries as Data. It tells the attached
 * view to reload when the path changes or when ReloadReport finds the file changed. Attaching a
 * view sets that view's Presenter back to this object and clears it on the view that was attached
 * before. Navigation requests go to the protocol handler for the entry's protocol, with this
 * presenter's project registered as a service during the call.
 */
using System;
using SyveTia.Common;
using SyveTia.Publish.Core.Project;
using SyveTia.Publish.Core.Reports;

namespace SyveTia.Publish.UserInterface.Controls.Reports
{
    public class ReportPresenter : IReportPresenter
    {
        Project                 m_Project;
        ReportDocument          m_ReportDocument;
        IReportsView            m_ReportView;
        string                  m_ReportFile;

        public ReportPresenter(Project project, string reportFile)
        {            
            m_Project = project;
            m_ReportDocument = new ReportDocument(reportFile);
            m_ReportFile = reportFile;
        }

        #region IReportPresenter Members

        public string ReportFile
        {
            get
            { 
                return m_ReportFile;
            }
            set
            {
                // Setting the same path again does nothing; a new path loads a new document before
                // the view, if one is attached, reloads from it.
                if (m_ReportFile != value)
                {
                    m_ReportFile = value;
                    m_ReportDocument = new ReportDocument(m_ReportFile);
                    if (m_ReportView != null)
                    {
                        m_ReportView.ReloadData();
                    }
                }
            }
        }

        public IReportsView ReportView
        {
            get { return m_ReportView; }
            set
            {
                if (!object.Equals(value, m_ReportView))
                {
                    // A null value is ignored, so the current view stays attached. The new view
                    // gets its presenter before the old view is released.
                    if (value != null)
                    {                        
                        value.Presenter = this;
                        if (m_ReportView != null)
                        {
                            m_ReportView.Presenter = null;
                        }
                        m_ReportView = value;                        
                    }
                }
            }
        }

        public IReportEntryList Data
        {
            get { return m_ReportDocument.Entries; }
        }

        public void Navigate(NavigationEntry navEntry)
        {
            Core.PluginSDK.IProtocolHandler handler = UserInterface.ProtocolHandlers.ProtocolRegistry.Instance.GetHandler(navEntry.Protocol);
            if (handler != null)
            {
                // Any Project service already registered is removed first so the handler sees this
                // presenter's project. It is removed again afterwards so it does not stay
                // registered.
                SyveTiaContainerApplication.RemoveService<Project>();
                SyveTiaContainerApplication.AddService<Project>(m_Project);
                handler.Navigate(navEntry.Data);
                SyveTiaContainerApplication.RemoveService<Project>();
            }
        }

        /// <summary>
        /// Checks to see if the file has changed since our last check
        /// if it has reload the output file and update the view
        /// </summary>
        public void ReloadReport()
        {
            // Reloads only when a path is set, the file exists and the document reports a change,
            // so polling an unchanged file does nothing.
            if (!String.IsNullOrEmpty(m_ReportFile) && Common.LongPathIO.FileExists(m_ReportFile) && m_ReportDocument.FileChanged)
            {
                m_ReportDocument.Reload();
                m_ReportView.ReloadData();
            }
        }
        #endregion
    }

}
