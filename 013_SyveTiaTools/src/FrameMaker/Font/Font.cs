using System.Collections.Generic;
using System.Xml;

namespace SyveTia.Tools.FrameMaker.Font
{
	/// <summary>
	/// A character format of the font catalog (a MIF Font element). Each property is the value of
	/// the element's child of the same name, or null when the format does not set it.
	/// </summary>
	internal class Font : MifXmlNode
	{
		internal Font(XmlNode xmlNode) : base(xmlNode)
		{
		}

		internal string FTag { get { return GetChildValue("FTag"); } }

		internal string FFamily { get { return GetChildValue("FFamily"); } }

		internal string FEncoding { get { return GetChildValue("FEncoding"); } }

		internal string FCombinedFontName { get { return GetChildValue("FCombinedFontName"); } }

		/// <summary>
		/// Gets every property the format sets, by element name.
		/// </summary>
		internal Dictionary<string, string> GetValues()
		{
			Dictionary<string, string> values = new Dictionary<string, string>();
			foreach (XmlNode child in this.Node.ChildNodes)
			{
				XmlElement element = child as XmlElement;
				if (element != null)
				{
					values[element.LocalName] = element.GetAttribute(MifWifConstants.m_ValueAttribute);
				}
			}
			return values;
		}
	}
}
