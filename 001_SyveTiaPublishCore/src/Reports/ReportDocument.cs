/*
 * Loads an XML report file into an in-memory model: it reads the root's version attribute and
 * turns every Entry under the root into a ReportEntry held behind a read-only list. The file's
 * last write time is recorded after each load so FileChanged can tell whether the file was written
 * again. Reload repeats the same load on the stored path.
 */
using System;
using System.Xml.XPath;
using SyveTia.Common;


namespace SyveTia.Publish.Core.Reports
{
    #region class ReportDocument
    /// <summary>
    /// Object model for report documents.
    /// </summary>
    public class ReportDocument
    {
        private ModuleVersion m_Version;
        private IReportEntryList m_EntriesReadonly;
        private ReportEntryList m_Entries;
        /// <summary>
        /// UTC last write time read after the most recent load; FileChanged compares against it.
        /// </summary>
        private DateTime m_ModifiedDate;
        private string m_Path;

        #region Properties
        public bool FileChanged
        {
            get
            {
                // A deleted or moved file reports false rather than throwing.
                if (!LongPathIO.FileExists(m_Path))
                {
                    return false;
                }

                // True only when the current write time is strictly later than the recorded one,
                // as for a file rewritten after loading.
                return (LongPathIO.GetLastWriteTimeUtc(m_Path).CompareTo(m_ModifiedDate) > 0);
            }
        }

        public ModuleVersion Version
        {
            get { return m_Version; }
        }

        public int Count
        {
            get
            {
                return m_Entries.Count;
            }
        }

        public IReportEntryList Entries
        {
            get
            {
                return m_EntriesReadonly;
            }
        }
        #endregion

        #region Constructor
        public ReportDocument(string path)
        {
            LoadDocument(path);
        }
        #endregion

        #region Object Model Population
        // Loads the specified XML report document.
        private void LoadDocument(string path)
        {
            XPathDocument xPathDoc = new XPathDocument(path);

            m_Path = path;

            // Delegate document processing
            ProcessDocument(xPathDoc);

            xPathDoc = null;
            // Read only after processing finishes, so a load that throws leaves the previous
            // timestamp in place.
            m_ModifiedDate = LongPathIO.GetLastWriteTimeUtc(path);
        }

        // Processes the report document, populating the object model
        private void ProcessDocument(XPathDocument reportXmlDoc)
        {
            XPathNavigator nav = reportXmlDoc.CreateNavigator();

            // Find the Report node
            nav.MoveToRoot();
            // Moves from the root node to its first child, which is treated as the Report element.
            nav.MoveToFirstChild();

            // Read the version information
            string version =
                nav.GetAttribute(
                    ReportElements.Version,
                    string.Empty);

            // A missing version leaves m_Version untouched: unset on first load, or the earlier
            // value after Reload.
            if (version != string.Empty)
            {
                m_Version = new ModuleVersion(version);
            }

            // Select the list of all Entries
            XPathExpression expression = ReportElements.AllEntries;
            XPathNodeIterator reportEntryListIterator =
                nav.Select(expression);

            // Initialize m_Entries to the appropriate capacity
            if (m_Entries == null)
            {
                // The iterator's Count presizes the list on first load; on Reload the same list is
                // cleared and refilled.
                m_Entries = new ReportEntryList(reportEntryListIterator.Count);
            }
            else
            {
                m_Entries.Clear();
            }

            // Iterate over the found Entries, populating our custom
            // list with new ReportEntry objects
            while (reportEntryListIterator.MoveNext())
            {
                XPathNavigator entryNav = reportEntryListIterator.Current;
                ReportEntry newEntry = new ReportEntry();
                newEntry.Load(entryNav);

                m_Entries.Add(newEntry);
            }

            // A new read-only wrapper is made after each fill, so Entries reflects the latest
            // load.
            m_EntriesReadonly = ReportEntryList.ReadOnly(m_Entries);
        }

        public void Reload()
        {
            // A missing file leaves the loaded data unchanged instead of throwing.
            if (!LongPathIO.FileExists(m_Path))
            {
                return;
            }

            LoadDocument(m_Path);
        }
        #endregion
    }
    #endregion
}
