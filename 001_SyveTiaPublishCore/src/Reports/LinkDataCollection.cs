/*
 * Holds the key/value pairs of one report Link element together with its protocol attribute.
 * Deserialize fills it once from an XPath navigator. After that it is exposed read-only through an
 * indexer, Count, ContainsKey and enumeration, with keys matched without regard to case.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Xml.XPath;


namespace SyveTia.Publish.Core.Reports
{
    #region class LinkDataCollection
    public class LinkDataCollection : ILinkDataCollection
    {
        /// <summary>
        /// Keys compare with InvariantCultureIgnoreCase, so "Href" and "href" are the same entry,
        /// and enumeration yields pairs sorted by that comparer.
        /// </summary>
        private SortedList<string, string> m_Data;
        private string m_Protocol;
        public string Protocol
        {
            get
            {
                return m_Protocol;
            }
        }

        internal LinkDataCollection() :
            base()
        {
            // Stays empty unless Deserialize finds a non-empty protocol attribute.
            m_Protocol = string.Empty;
            // Create a case-insensitive keyed collection
            m_Data = new SortedList<string, string>(
                StringComparer.InvariantCultureIgnoreCase);
        }

        #region ILinkDataCollection Members

        public string this[string key]
        {
            // A missing key throws KeyNotFoundException, so check ContainsKey first when the key
            // may be absent.
            get { return m_Data[key]; }
        }

        public int Count
        {
            get { return m_Data.Count; }
        }

        public bool ContainsKey(string key)
        {
            return m_Data.ContainsKey(key);
        }
        #endregion

        #region ILinkDataEnumerator Members

        public IEnumerator<KeyValuePair<string, string>>
            GetEnumerator()
        {
            return m_Data.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return m_Data.GetEnumerator();
        }

        #endregion

        #region Deserialization
        /// <summary>
        /// Expects the navigator to be positioned on a Link element. The protocol attribute is read
        /// with no namespace, while Data children are matched in the report namespace.
        /// </summary>
        internal void Deserialize(XPathNavigator navigator)
        {
            m_Protocol = 
                navigator.GetAttribute(
                    ReportElements.Protocol,
                    string.Empty);
            XPathNodeIterator dataIterator =
                navigator.SelectChildren(
                    ReportElements.Data,
                    ReportElements.Namespace);

            while (dataIterator.MoveNext())
            {
                XPathNavigator dataNav = dataIterator.Current;

                string key =
                    dataNav.GetAttribute(
                        ReportElements.Key,
                        string.Empty);

                string value =
                    dataNav.GetAttribute(
                        ReportElements.Value,
                        string.Empty);

                // Data elements with a missing or empty key are skipped, and a key repeated in any
                // letter case makes Add throw ArgumentException.
                if (key != string.Empty)
                {
                    m_Data.Add(key, value);
                }
            }
        }
        #endregion
    }
    #endregion
}
