using System.Xml;

namespace SyveTia.Tools.FrameMaker.Tables
{
	/// <summary>
	/// A table format (a MIF TblFormat) and the shading it gives: heading/footing, body and
	/// alternate colours and fills (fill 15, no fill, when not set), and the shading periods (0
	/// when not set) by row or by column (TblShadeByColumn, "No" when not set).
	/// </summary>
	internal class TableFormat : MifXmlNode
	{
		internal TableFormat(XmlNode xmlNode) : base(xmlNode)
		{
		}

		internal string TblTag { get { return GetChildValue("TblTag"); } }

		internal string TblHFColor { get { return GetChildValue("TblHFColor") ?? string.Empty; } }

		internal int TblHFFill { get { return GetChildInt("TblHFFill", 15); } }

		internal string TblBodyColor { get { return GetChildValue("TblBodyColor") ?? string.Empty; } }

		internal int TblBodyFill { get { return GetChildInt("TblBodyFill", 15); } }

		internal string TblXColor { get { return GetChildValue("TblXColor") ?? string.Empty; } }

		internal int TblXFill { get { return GetChildInt("TblXFill", 15); } }

		internal int TblShadePeriod { get { return GetChildInt("TblShadePeriod", 0); } }

		internal int TblAltShadePeriod { get { return GetChildInt("TblAltShadePeriod", 0); } }

		internal string TblShadeByColumn { get { return GetChildValue("TblShadeByColumn") ?? "No"; } }

		/// <summary>
		/// Returns a new format: a copy of this one where each property the local format sets
		/// replaces this format's value. This format and its MIF are left unchanged.
		/// </summary>
		internal TableFormat Override(TableFormat localFormat)
		{
			XmlNode merged = this.Node.CloneNode(true);
			foreach (XmlNode child in localFormat.Node.ChildNodes)
			{
				XmlElement element = child as XmlElement;
				if (element == null)
				{
					continue;
				}
				XmlNode existing = merged.SelectSingleNode(MifWifConstants.m_DefaultNameSpacePrefix + ":" + element.LocalName, MifWifConstants.sm_NamespaceManager);
				XmlNode copy = element.CloneNode(true);
				if (existing != null)
				{
					merged.ReplaceChild(copy, existing);
				}
				else
				{
					merged.AppendChild(copy);
				}
			}
			return new TableFormat(merged);
		}
	}
}
