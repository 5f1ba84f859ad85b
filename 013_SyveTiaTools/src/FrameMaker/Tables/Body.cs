using System.Xml;

namespace SyveTia.Tools.FrameMaker.Tables
{
	/// <summary>
	/// The body rows of a table (TblBody).
	/// </summary>
	internal class Body : TableRows
	{
		internal Body(XmlNode xmlNode) : base(xmlNode)
		{
		}
	}
}
