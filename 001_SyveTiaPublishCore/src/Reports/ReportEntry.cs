using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Xml.XPath;

#pragma warning disable 1591

namespace SyveTia.Publish.Core.Reports
{
    /// <summary>
    /// One entry of a report, filled by Load from an XML element; the parameterless constructor
    /// leaves every field but the navigation map unset.
    /// </summary>
    public class ReportEntry
    {
        #region Public members

        /// <summary>
        /// Gets this entry's type of error.
        /// </summary>
        public string Type
        {
            get { return m_Type; }
        }

        /// <summary>
        /// Gets this entry's level of severity.
        /// </summary>
        public Severity Severity
        {
            get { return m_Severity; }
        }

        /// <summary>
        /// Gets the list of contexts.
        /// </summary>
        public IList<string> Contexts
        {
            // The navigation map is a sorted list, so contexts come back in ascending key order,
            // and a context appears at most once.
            get { return m_NavigationEntries.Keys; }
        }

        /// <summary>
        /// Gets the error description.
        /// </summary>
        public string Description
        {
            get { return m_Description; }
        }

        /// <summary>
        /// Gets the document name of the entry.
        /// </summary>
        public string Document
        {
            get { return m_DocumentName; }
        }

        #endregion

        #region Public interface

        /// <summary>
        /// Gets the navigation entry for a given context.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <returns>The navigation entry for a given context; 
        /// or <see langword="null"/> if no navigation entry is found for the 
        /// given context.</returns>
        public NavigationEntry GetNavigationEntry(string context)
        {
            NavigationEntry entry;
            // TryGetValue sets entry to null when the context is absent, which gives the
            // documented null result.
            m_NavigationEntries.TryGetValue(context, out entry);
            return entry;
        }

        #endregion

        #region Package interface

        /// <summary>
        /// Initializes a new empty instance of the <see cref="ReportEntry"/>class.
        /// </summary>
        public ReportEntry()
        {
            m_NavigationEntries = new SortedList<string, NavigationEntry>();
        }

        internal void Load(XPathNavigator navigator)
        {
            m_Type = navigator.GetAttribute(ReportElements.Type, string.Empty);
            string severity = navigator.GetAttribute(ReportElements.Severity, string.Empty);
            try
            {
                // Parsing ignores case. An unknown or empty severity is only traced, so the entry
                // keeps the default Severity value instead of failing the load.
                m_Severity = (Severity)Enum.Parse(typeof(Severity), severity, true);
            }
            catch (ArgumentException ae)
            {
                Trace.WriteLine( ae.Message );
            }
            
            XPathNodeIterator iter;

            iter = navigator.SelectChildren(ReportElements.Description, ReportElements.Namespace);
            // Only the first description child is read; any later ones are ignored.
            if (iter.MoveNext())
            {
                m_Description = iter.Current.Value;
            }

            iter = navigator.SelectChildren(ReportElements.Navigation, ReportElements.Namespace);
            while (iter.MoveNext())
            {
                NavigationEntry entry = NavigationEntry.Deserialize(iter.Current);
                // Entries that fail to deserialize are dropped, and a repeated context keeps the
                // first occurrence, because Add would throw on a duplicate key.
                if (entry != null && !m_NavigationEntries.ContainsKey(entry.Context))
                    m_NavigationEntries.Add(entry.Context, entry);
            }

            // The indexer throws KeyNotFoundException when there is no "source" navigation entry,
            // so Load requires one in every report entry.
            NavigationEntry sourceEntry = m_NavigationEntries["source"];
            string path = null;
            bool isUrl = false;
            // "Path" wins over "URI" when both are present. With neither, path stays null and the
            // document name is left unset.
            if (sourceEntry.Data.ContainsKey("Path"))
            {
                path = sourceEntry.Data["Path"];
            }
            else if (sourceEntry.Data.ContainsKey("URI"))
            {
                path = sourceEntry.Data["URI"];
                isUrl = path.StartsWith("http:") || path.StartsWith("https:");
            }

            if (path != null)
            {
                // URLs longer than 20 characters are cut to their first 20 and suffixed with
                // "...", so a 30-character URL shows as 23 characters. Other paths keep only the
                // file name.
                if (isUrl)
                    m_DocumentName = (path.Length > 20) ? path.Substring(0, 20) + "..." : path;
                else
                    m_DocumentName = Path.GetFileName(path);
            }
        }

        #endregion

        #region Private members

        private string m_Type;
        private Severity m_Severity;
        private string m_Description;
        private SortedList<string, NavigationEntry> m_NavigationEntries;
        private string m_DocumentName;

        #endregion
    }
}
