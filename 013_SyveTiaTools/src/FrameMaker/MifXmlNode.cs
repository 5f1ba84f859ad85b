using System.Xml;

namespace SyveTia.Tools.FrameMaker
{
	/// <summary>
	/// Base of the classes that wrap one element of a MifXml document.
	/// </summary>
	internal class MifXmlNode
	{
		private XmlNode m_Node;

		internal MifXmlNode(XmlNode xmlNode)
		{
			m_Node = xmlNode;
		}

		/// <summary>
		/// The wrapped element.
		/// </summary>
		internal XmlNode Node
		{
			get { return m_Node; }
		}

		/// <summary>
		/// Returns the value attribute of the first child element with the given name, or null
		/// when there is no such child.
		/// </summary>
		internal string GetChildValue(string name)
		{
			XmlElement child = m_Node.SelectSingleNode(MifWifConstants.m_DefaultNameSpacePrefix + ":" + name, MifWifConstants.sm_NamespaceManager) as XmlElement;
			return (child == null) ? null : child.GetAttribute(MifWifConstants.m_ValueAttribute);
		}

		/// <summary>
		/// Returns the integer value of the named child element, or defaultValue when it is
		/// missing or not a number.
		/// </summary>
		internal int GetChildInt(string name, int defaultValue)
		{
			int result;
			string value = GetChildValue(name);
			return (value != null && int.TryParse(value, out result)) ? result : defaultValue;
		}
	}
}
