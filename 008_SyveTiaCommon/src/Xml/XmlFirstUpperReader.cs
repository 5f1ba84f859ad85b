/*
 * Reads XML like XmlTextReader but reports element, end-element and attribute names with their
 * first character upper-cased, leaving namespace-declaration attributes unchanged. Attribute
 * lookups by name go the other way. They first try the name passed through
 * XmlFirstLowerWriter.MakeFirstLower and fall back to the name as given, so names as this reader
 * returns them still find attributes written in either form.
 */
using System;
using System.Xml;
using System.Globalization;
using System.IO;

namespace SyveTia.Common.Xml
{
    /// <summary>
    /// a sepcial xml reader that converts all local names to first upper. The
    /// original purpose of the reader is to reconcile names of legacy syvetia
    /// properties with names of Start 2004 DotNet properties.
    /// </summary>
    public class XmlFirstUpperReader : XmlTextReader
    {
        public XmlFirstUpperReader(Stream input)
            : base(input)
        {
        }

        public XmlFirstUpperReader(TextReader input)
            : base(input)
        {
        }

        public XmlFirstUpperReader(string url)
            : base(url)
        {
        }

        public XmlFirstUpperReader(Stream input, XmlNameTable nt)
            : base(input, nt)
        {
        }

        public XmlFirstUpperReader(TextReader input, XmlNameTable nt)
            : base(input, nt)
        {
        }

        public XmlFirstUpperReader(string url, Stream input)
            : base(url, input)
        {
        }

        public XmlFirstUpperReader(string url, TextReader input)
            : base(url, input)
        {
        }

        public XmlFirstUpperReader(string url, XmlNameTable nt)
            : base(url, nt)
        {
        }

        public XmlFirstUpperReader(Stream xmlFragment, XmlNodeType fragType, XmlParserContext context)
            : base(xmlFragment, fragType, context)
        {
        }

        public XmlFirstUpperReader(string url, Stream input, XmlNameTable nt)
            : base(url, input, nt)
        {
        }

        public XmlFirstUpperReader(string url, TextReader input, XmlNameTable nt)
            : base(url, input, nt)
        {
        }

        public XmlFirstUpperReader(string xmlFragment, XmlNodeType fragType, XmlParserContext context)
            : base(xmlFragment, fragType, context)
        {
        }

        /// <summary>
        /// Example: name gives Name. Empty names and names already starting with an upper-case
        /// letter come back unchanged. Longer results are added to the NameTable so they compare by
        /// reference with other atomized names.
        /// </summary>
        private string MakeFirstUpper(string name)
        {
            if(name.Length == 0)
                return name;

            if(Char.IsUpper(name[0]))
                return name;

            if(name.Length == 1)
                return name.ToUpper(CultureInfo.CurrentCulture);

            char[] c = name.ToCharArray();

            c[0] = Char.ToUpper(c[0], CultureInfo.CurrentUICulture);

            return NameTable.Add(new string(c));
        }

        public override string this[string name, string namespaceURI]
        {
            get
            {
                // Trying the converted name first lets a caller use names as this reader reports
                // them; a null result falls back to the exact name.
                string value = base[NameTable.Add(XmlFirstLowerWriter.MakeFirstLower(name)), namespaceURI];
                return value != null ? value : base[name, namespaceURI];
            }
        }
        
        public override string this[string name]
        {
            get
            {
                // Looks up the attribute in no namespace.
                return this[name, String.Empty];
            }
        }

        public override string LocalName
        {
            get
            {
                // Other node types, such as text, report their names unchanged.
                if(
                    NodeType == XmlNodeType.Element
                    || NodeType == XmlNodeType.EndElement
                    || NodeType == XmlNodeType.Attribute)
                {
                    // Namespace-declaration attributes such as xmlns:x keep their names.
                    if(NamespaceURI == XmlNamespaces.XmlNs)
                        return base.LocalName;
                    return MakeFirstUpper(base.LocalName);
                }
                else
                    return base.LocalName;
            }
        }

        public override string Name
        {
            get
            {
                if(NamespaceURI == XmlNamespaces.XmlNs
                    || (NodeType != XmlNodeType.Element
                    && NodeType != XmlNodeType.EndElement
                    && NodeType != XmlNodeType.Attribute))
                    return base.Name;

                // For a prefixed name only the part after the first colon changes, so x:item gives
                // x:Item.
                if(base.Name.IndexOf(":") == -1)
                    return MakeFirstUpper(base.Name);
                else
                {
                    // Name can be prefixed.
                    string fixedName = base.Name.Substring(0, base.Name.IndexOf(":") + 1);
                    fixedName += MakeFirstUpper(base.Name.Substring(base.Name.IndexOf(":") + 1));
                    return NameTable.Add(fixedName);
                }
            }
        }

        public override bool MoveToAttribute(string name, string ns)
        {
            // Uses the same two-step lookup as the indexer; the reader stays put if neither name
            // matches.
            return base.MoveToAttribute(NameTable.Add(XmlFirstLowerWriter.MakeFirstLower(name)), ns)
                || base.MoveToAttribute(name, ns);
        }
    }
}
