/*
 * Builds a Row for each Row child element of one table part, keeping document order.
 */
using System.Collections.Generic;
using System.Xml;

namespace SyveTia.Tools.FrameMaker.Tables
{
	/// <summary>
	/// The rows of a table part (TblH, TblBody or TblF).
	/// </summary>
	internal class TableRows : MifXmlNode
	{
		private List<Row> m_Rows = new List<Row>();

		internal TableRows(XmlNode xmlNode) : base(xmlNode)
		{
			foreach (XmlNode rowNode in xmlNode.SelectNodes(MifWifConstants.m_DefaultNameSpacePrefix + ":Row", MifWifConstants.sm_NamespaceManager))
			{
				m_Rows.Add(new Row(rowNode));
			}
		}

		internal int Count { get { return m_Rows.Count; } }

		internal Row Item(int index)
		{
			return m_Rows[index];
		}

		/// <summary>
		/// Drops the row from this list only. Its element stays in the MIF, so wrapping the node
		/// again brings the row back.
		/// </summary>
		internal void Remove(Row row)
		{
			m_Rows.Remove(row);
		}
	}
}
