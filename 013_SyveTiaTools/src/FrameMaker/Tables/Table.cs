using System.Xml;

namespace SyveTia.Tools.FrameMaker.Tables
{
	/// <summary>
	/// A MIF Tbl: its format tag, its local format overrides and its heading, body and footing
	/// rows. A part the table does not have is null.
	/// </summary>
	internal class Table : MifXmlNode
	{
		private TableFormat m_TblFormat;
		private TableRows m_TblH;
		private Body m_TblBody;
		private TableRows m_TblF;

		internal Table(XmlNode xmlNode) : base(xmlNode)
		{
			XmlNode node = Select("TblFormat");
			m_TblFormat = (node == null) ? null : new TableFormat(node);
			node = Select("TblH");
			m_TblH = (node == null) ? null : new TableRows(node);
			node = Select("TblBody");
			m_TblBody = (node == null) ? null : new Body(node);
			node = Select("TblF");
			m_TblF = (node == null) ? null : new TableRows(node);
		}

		private XmlNode Select(string name)
		{
			return this.Node.SelectSingleNode(MifWifConstants.m_DefaultNameSpacePrefix + ":" + name, MifWifConstants.sm_NamespaceManager);
		}

		internal string TblTag { get { return GetChildValue("TblTag"); } }

		internal TableFormat TblFormat { get { return m_TblFormat; } }

		internal TableRows TblH { get { return m_TblH; } }

		internal Body TblBody { get { return m_TblBody; } }

		internal TableRows TblF { get { return m_TblF; } }
	}
}
