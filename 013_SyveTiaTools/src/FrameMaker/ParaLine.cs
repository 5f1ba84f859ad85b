using System.Xml;

namespace SyveTia.Tools.FrameMaker
{
	/// <summary>
	/// One ParaLine of a paragraph.
	/// </summary>
	internal class ParaLine : MifXmlNode
	{
		internal ParaLine(XmlNode xmlNode) : base(xmlNode)
		{
		}

		/// <summary>
		/// A line is empty when it holds no element: no text run, string, character, anchor or
		/// marker.
		/// </summary>
		internal bool IsEmpty
		{
			get
			{
				foreach (XmlNode child in this.Node.ChildNodes)
				{
					if (child.NodeType == XmlNodeType.Element)
					{
						return false;
					}
				}
				return true;
			}
		}
	}
}
