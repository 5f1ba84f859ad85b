/*
 * Wraps one MIF Row and collects, once and at construction, its Cell children and the value
 * attribute of every InCondition under its Conditional element. XML changes made later do not show
 * in Count, Item or Conditions.
 */
using System.Collections.Generic;
using System.Xml;

namespace SyveTia.Tools.FrameMaker.Tables
{
	/// <summary>
	/// A table row: its cells and the tags of the conditions on it (Conditional/InCondition).
	/// </summary>
	internal class Row : MifXmlNode
	{
		private List<Cell> m_Cells = new List<Cell>();
		private string[] m_Conditions;

		internal Row(XmlNode xmlNode) : base(xmlNode)
		{
			string prefix = MifWifConstants.m_DefaultNameSpacePrefix + ":";
			foreach (XmlNode cellNode in xmlNode.SelectNodes(prefix + "Cell", MifWifConstants.sm_NamespaceManager))
			{
				m_Cells.Add(new Cell(cellNode));
			}
			List<string> conditions = new List<string>();
			foreach (XmlElement condition in xmlNode.SelectNodes(prefix + "Conditional/" + prefix + "InCondition", MifWifConstants.sm_NamespaceManager))
			{
				// GetAttribute returns an empty string for a missing attribute, so an InCondition
				// without a value adds "" to the conditions.
				conditions.Add(condition.GetAttribute(MifWifConstants.m_ValueAttribute));
			}
			m_Conditions = conditions.ToArray();
		}

		internal string[] Conditions { get { return m_Conditions; } }

		internal int Count { get { return m_Cells.Count; } }

		internal Cell Item(int index)
		{
			return m_Cells[index];
		}
	}
}
