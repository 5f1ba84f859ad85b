using System.Collections.Generic;
using System.Xml;

namespace SyveTia.Tools.FrameMaker.Font
{
	/// <summary>
	/// The character formats of a MIF FontCatalog, by tag.
	/// </summary>
	internal class FontCatalog : MifXmlNode
	{
		private Dictionary<string, Font> m_Fonts = new Dictionary<string, Font>();

		internal FontCatalog(XmlNode xmlNode) : base(xmlNode)
		{
			XmlNodeList fontNodes = xmlNode.SelectNodes(MifWifConstants.m_DefaultNameSpacePrefix + ":Font", MifWifConstants.sm_NamespaceManager);
			foreach (XmlNode fontNode in fontNodes)
			{
				Font font = new Font(fontNode);
				string tag = font.FTag;
				if (tag != null && !m_Fonts.ContainsKey(tag))
				{
					m_Fonts.Add(tag, font);
				}
			}
		}

		/// <summary>
		/// Gets the character format with the given tag, or null.
		/// </summary>
		internal Font GetFont(string tag)
		{
			Font font;
			return m_Fonts.TryGetValue(tag, out font) ? font : null;
		}
	}
}
