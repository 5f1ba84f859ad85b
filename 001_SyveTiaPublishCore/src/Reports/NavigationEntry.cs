/*
 * Represents one navigation entry read from report XML. Deserialize builds it from an element
 * carrying a context attribute and loads that element's first Link child into a
 * LinkDataCollection, whose protocol the entry exposes.
 */
using System.Xml.XPath;


namespace SyveTia.Publish.Core.Reports
{
	#region class NavigationEntry
	/// <summary>
    /// Represents a hyperlink that was encountered.
	/// </summary>
	public class NavigationEntry
	{
		private string m_Context;
        private LinkDataCollection m_Data;
		
        public string Protocol
        {
            get
            {
                return m_Data.Protocol;
            }
        }
		public string Context
		{
			get
			{
				return m_Context;
			}
		}
        public LinkDataCollection Data
        {
            get
            {
                return m_Data;
            }
        }

		/// <summary>
		/// Private, so instances come only from Deserialize.
		/// </summary>
		private NavigationEntry() { }

        internal static NavigationEntry Deserialize(XPathNavigator xPathNav)
        {
            // Pull role off of the Entry node
            string context =
                xPathNav.GetAttribute(
                    ReportElements.Context,
                    string.Empty);

            NavigationEntry entry = null;
            // A missing or empty context attribute yields null instead of an entry, so callers
            // must check the result.
            if (context != string.Empty)
            {
                entry = new NavigationEntry();
                entry.m_Context = context;

                XPathNodeIterator linkIterator =
                    xPathNav.SelectChildren(
                        ReportElements.Link,
                        ReportElements.Namespace);

                // Only the first Link child is read; if there is none, Data stays null.
                if (linkIterator.MoveNext())
                {
                    entry.m_Data = new LinkDataCollection();
                    entry.m_Data.Deserialize(linkIterator.Current);
                }
            }

            return entry;
        }
	}
	#endregion
}
