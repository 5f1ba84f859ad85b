using System.Xml;
using SyveTia.Tools.FrameMaker.TextFlow;

namespace SyveTia.Tools.FrameMaker.Tables
{
	/// <summary>
	/// A table cell: its own colour and fill (CellColor, CellFill; null and -1 when it has none)
	/// and its straddle (CellRows, CellColumns; 1 when it does not straddle).
	/// </summary>
	internal class Cell : MifXmlNode
	{
		internal Cell(XmlNode xmlNode) : base(xmlNode)
		{
		}

		internal string CellColor { get { return GetChildValue("CellColor"); } }

		internal int CellFill { get { return GetChildInt("CellFill", -1); } }

		internal int CellRows { get { return GetChildInt("CellRows", 1); } }

		internal int CellColumns { get { return GetChildInt("CellColumns", 1); } }

		/// <summary>
		/// Reduces the row straddle by one, in the MIF too.
		/// </summary>
		internal void DecrementCellRows()
		{
			XmlElement cellRows = this.Node.SelectSingleNode(MifWifConstants.m_DefaultNameSpacePrefix + ":CellRows", MifWifConstants.sm_NamespaceManager) as XmlElement;
			if (cellRows != null)
			{
				cellRows.SetAttribute(MifWifConstants.m_ValueAttribute, (CellRows - 1).ToString());
			}
		}

		/// <summary>
		/// A cell is empty when none of its paragraphs has a non-empty line.
		/// </summary>
		internal bool IsEmpty
		{
			get
			{
				foreach (XmlNode paraNode in this.Node.SelectNodes(".//" + MifWifConstants.m_DefaultNameSpacePrefix + ":Para", MifWifConstants.sm_NamespaceManager))
				{
					if (!new Para(paraNode).IsEmpty)
					{
						return false;
					}
				}
				return true;
			}
		}
	}
}
