using System.Collections.Generic;
using System.Xml;

namespace SyveTia.Tools.FrameMaker.Tables
{
	/// <summary>
	/// The table formats of a MIF TblCatalog, by TblTag.
	/// </summary>
	internal class TableFormatCatalog : MifXmlNode
	{
		private Dictionary<string, TableFormat> m_Formats = new Dictionary<string, TableFormat>();

		internal TableFormatCatalog(XmlNode xmlNode) : base(xmlNode)
		{
			foreach (XmlNode formatNode in xmlNode.SelectNodes(MifWifConstants.m_DefaultNameSpacePrefix + ":TblFormat", MifWifConstants.sm_NamespaceManager))
			{
				TableFormat format = new TableFormat(formatNode);
				string tag = format.TblTag;
				if (tag != null && !m_Formats.ContainsKey(tag))
				{
					m_Formats.Add(tag, format);
				}
			}
		}

		/// <summary>
		/// Gets the format with the given tag, or null.
		/// </summary>
		internal TableFormat GetTableFormat(string tag)
		{
			TableFormat format;
			return m_Formats.TryGetValue(tag, out format) ? format : null;
		}
	}
}
