/*
 * Describes an XSL transform that can be refreshed with Update and run on an XML reader with
 * arguments, writing its result to a text writer.
 */
using System.IO;
using System.Xml;
using System.Xml.Xsl;

namespace SyveTia.Publish.Core.Engine
{
	public interface ITransform
	{
		object SyncRoot{get;}
		TransformUrlResolver Resolver{get;}
		string Path { get; }
		string AbsolutePath { get; }
		void Update();
		void Execute(XmlTextReader input, XsltArgumentList xsltArgumentList, TextWriter writer);
	}
}
