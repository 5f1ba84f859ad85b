using System;
using System.Xml;

namespace SyveTia.Tools.FrameMaker
{
	/// <summary>
	/// A paragraph format of the MIF PgfCatalog (a Pgf element): its tag, its number font and the
	/// font properties of its PgfFont. A property the format does not set reads as empty.
	/// </summary>
	internal class ParagraphFormat
	{
		private XmlElement m_Element;
		private XmlNamespaceManager m_NamespaceManager;

		internal ParagraphFormat(XmlElement pgfElement, XmlNamespaceManager namespaceManager)
		{
			m_Element = pgfElement;
			m_NamespaceManager = namespaceManager;
		}

		private string GetValue(string xpath)
		{
			XmlElement element = (m_Element == null) ? null : m_Element.SelectSingleNode(xpath, m_NamespaceManager) as XmlElement;
			return (element == null) ? String.Empty : element.GetAttribute(MifWifConstants.m_ValueAttribute);
		}

		internal string PgfTag { get { return GetValue("wwmif:PgfTag"); } }

		internal string PgfNumberFont { get { return GetValue("wwmif:PgfNumberFont"); } }

		/// <summary>
		/// Gets the value of the named element of the format's PgfFont, or empty.
		/// </summary>
		internal string GetPgfFontValue(string fontElementName)
		{
			return GetValue("wwmif:PgfFont/wwmif:" + fontElementName);
		}

		internal string FFamily { get { return GetPgfFontValue("FFamily"); } }

		internal string FCombinedFontName { get { return GetPgfFontValue("FCombinedFontName"); } }

		/// <summary>
		/// Gets the encoding of the format's font; FrameRoman when it names none.
		/// </summary>
		internal FrameEncoding FEncoding { get { return FrameUtils.GetFrameEncoding(GetPgfFontValue("FEncoding")); } }
	}
}
