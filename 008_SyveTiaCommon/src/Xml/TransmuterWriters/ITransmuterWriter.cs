/*
 * Internal contract for a disposable writer that outputs XPath content from a single navigator or
 * an iterator's nodes, through separate document-level and plain write methods.
 */
using System.Xml;
using System.Xml.XPath;
using SyveTia.Common.Xml;
using SyveTia.Common.Xml.Resolver;

namespace SyveTia.Common.Xml.TransmuterWriters {
    internal interface ITransmuterWriter : IDisposableObject {
        void WriteDocument(System.Xml.XPath.XPathNavigator navigator);
        void WriteDocument(System.Xml.XPath.XPathNodeIterator iterator);
        void Write(System.Xml.XPath.XPathNavigator navigator);
        void Write(System.Xml.XPath.XPathNodeIterator iterator);
    }
}
