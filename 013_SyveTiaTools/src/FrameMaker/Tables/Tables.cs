using System.Collections;
using System.Collections.Generic;
using System.Xml;

namespace SyveTia.Tools.FrameMaker.Tables
{
	/// <summary>
	/// The tables of a MIF Tbls element, in document order.
	/// </summary>
	internal class Tables : MifXmlNode, IEnumerable
	{
		private List<Table> m_Tables = new List<Table>();

		internal Tables(XmlNode xmlNode) : base(xmlNode)
		{
			foreach (XmlNode tableNode in xmlNode.SelectNodes(MifWifConstants.m_DefaultNameSpacePrefix + ":Tbl", MifWifConstants.sm_NamespaceManager))
			{
				m_Tables.Add(new Table(tableNode));
			}
		}

		public IEnumerator GetEnumerator()
		{
			return m_Tables.GetEnumerator();
		}
	}
}
