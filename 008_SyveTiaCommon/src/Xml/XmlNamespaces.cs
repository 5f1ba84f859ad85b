/*
 * Standard W3C namespace URIs and the xmlns prefix as constants; the private constructor prevents
 * instances.
 */
namespace SyveTia.Common.Xml
{
    public sealed class XmlNamespaces
    {
        public const string  Xml            = "http://www.w3.org/XML/1998/namespace";  
        /// <summary>
        /// XmlFirstUpperReader compares against this to leave namespace declarations unchanged.
        /// </summary>
        public const string  XmlNs          = "http://www.w3.org/2000/xmlns/";  
        public const string  XmlNsPrefix    = "xmlns";

        public const string  Xsi            = "http://www.w3.org/2001/XMLSchema-instance";
        public const string  Xsd            = "http://www.w3.org/2001/XMLSchema";

        private XmlNamespaces()
        {
        }
    }
}
