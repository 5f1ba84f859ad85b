/*
 * Writes an XPath tree as HTML through a chain made of an XmlWriter, a buffered StreamWriter and a
 * ReplaceBytesStream over the caller's stream. WriteNavigator walks the tree recursively: it
 * copies ordinary nodes, acts on elements in the text-handling namespace (escaped characters, text
 * blocks and mapping contexts) and sends text through the current StringMap. The byte-level
 * wrapper then turns XML empty-element endings into HTML-style ones and strips the no-break
 * marker. The writer must be disposed so the layers flush in order.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.XPath;

using SyveTia.Common.Streams;
using System.Collections.Generic;

namespace SyveTia.Common.Xml.TransmuterWriters
{
  internal class TransmuterHtmlWriter : TransmuterBaseWriter
  {
    static TransmuterHtmlWriter()
    {
      // Names are compared ignoring case; empty elements with these names get an explicit end tag
      // such as <div></div> instead of a self-closed tag.
      smForceFullEndElements = new Dictionary<string, int>(StringComparer.InvariantCultureIgnoreCase);
      smForceFullEndElements.Add("html", 1);
      smForceFullEndElements.Add("head", 1);
      smForceFullEndElements.Add("title", 1);
      smForceFullEndElements.Add("body", 1);
      smForceFullEndElements.Add("script", 1);
      smForceFullEndElements.Add("a", 1);
      smForceFullEndElements.Add("frame", 1);
      smForceFullEndElements.Add("frameset", 1);
      smForceFullEndElements.Add("iframe", 1);
      smForceFullEndElements.Add("form", 1);
      smForceFullEndElements.Add("div", 1);
      smForceFullEndElements.Add("span", 1);
      smForceFullEndElements.Add("object", 1);
    }

    private static Stream WrapStream(Stream stream, TransmuterSettings settings)
    {
      // Keys are computed with the same encoding the StreamWriter uses, so they match the bytes
      // actually written.
      Dictionary<byte[], byte[]> searchReplaceBytes = new Dictionary<byte[], byte[]>();
      searchReplaceBytes.Add(settings.Encoding.GetBytes(Transmuter.NoBreakMarker), settings.Encoding.GetBytes(string.Empty));
      // XmlWriter ends an empty element as <br />; this rewrites it to <br> in the output bytes.
      searchReplaceBytes.Add(settings.Encoding.GetBytes(" />"), settings.Encoding.GetBytes(">"));
      ReplaceBytesStream newStream = new ReplaceBytesStream(stream, searchReplaceBytes);
      searchReplaceBytes = null;
      return newStream;
    }

    internal TransmuterHtmlWriter(Stream stream, TransmuterSettings settings)
      : base(settings)
    {
      XmlWriterSettings xmlWriterSettings = settings.ToXmlWriterSettings();
      // HTML needs no XML declaration. CloseOutput is false so that closing the XmlWriter leaves
      // the StreamWriter for OnDispose to close.
      xmlWriterSettings.OmitXmlDeclaration = true;
      xmlWriterSettings.CloseOutput = false;

      mStream = WrapStream(stream, settings);
      mStreamWriter = new StreamWriter(mStream, settings.Encoding, 8192);
      mXmlWriter = XmlWriter.Create(mStreamWriter, xmlWriterSettings);

      // Unmatched text goes through WriteString and is escaped, while map replacements go through
      // WriteRaw, so a replacement can insert markup.
      mApplyStrategy = new DelegateApplyStrategy(mXmlWriter.WriteString, mXmlWriter.WriteRaw);
    }

    protected override void OnDispose(bool disposing)
    {
      // Closed from the outermost layer inward so each buffer is flushed into the next before the
      // wrapper stream is disposed.
      if (disposing)
      {
        mXmlWriter.Flush();
        mXmlWriter.Close();

        mStreamWriter.Close();

        mStream.Dispose();
      }

      mXmlWriter = null;
      mStream = null;

      base.Dispose(disposing);
    }

    /// <summary>
    /// When writeRaw is true, text is written unescaped and text-handling elements are copied as
    /// ordinary elements. Attributes and the children of the document root are always written with
    /// it false.
    /// </summary>
    private void WriteNavigator(XPathNavigator navigator, bool writeRaw)
    {
      switch (navigator.NodeType)
      {
        case XPathNodeType.Attribute:
          // Attribute values are escaped and never pass through the string map.
          mXmlWriter.WriteStartAttribute(navigator.Prefix, navigator.LocalName, navigator.NamespaceURI);
          mXmlWriter.WriteString(navigator.Value);
          mXmlWriter.WriteEndAttribute();
          break;

        case XPathNodeType.Comment:
          mXmlWriter.WriteComment(navigator.Value);
          break;

        case XPathNodeType.Element:
          // Copied as an ordinary element when it is not in the text-handling namespace, when no
          // such namespace is set, or in raw mode.
          if (writeRaw || Settings.TextHandlingNamespaceUri == null
                       || 0 != string.Compare(navigator.NamespaceURI, Settings.TextHandlingNamespaceUri, System.StringComparison.OrdinalIgnoreCase))
          {
            mXmlWriter.WriteStartElement(navigator.Prefix, navigator.LocalName, navigator.NamespaceURI);

            // XPathNavigator attributes exclude namespace nodes; namespace declarations come from
            // the URI given to WriteStartElement.
            if (navigator.HasAttributes)
            {
              XPathNavigator attributeNavigator = navigator.Clone();
              if (attributeNavigator.MoveToFirstAttribute())
              {
                do
                {
                  WriteNavigator(attributeNavigator, false);
                }
                while (attributeNavigator.MoveToNextAttribute());
              }
            }
            if (navigator.HasChildren)
            {
              XPathNavigator childNavigator = navigator.Clone();
              if (childNavigator.MoveToFirstChild())
              {
                do
                {
                  WriteNavigator(childNavigator, writeRaw);
                }
                while (childNavigator.MoveToNext());
              }
            }

            // For an element with no children, listed names get a full end tag. Others are
            // self-closed and then rewritten by WrapStream, so an empty br becomes <br>.
            if (navigator.HasChildren)
              mXmlWriter.WriteEndElement();
            else if (smForceFullEndElements.ContainsKey(navigator.LocalName))
              mXmlWriter.WriteFullEndElement();
            else
              mXmlWriter.WriteEndElement();
          }
          else
          {
            // Text-handling elements write no tag of their own; these four emit their character
            // unescaped.
            if (0 == string.Compare(navigator.LocalName, "LessThan", System.StringComparison.OrdinalIgnoreCase))
            {
              mXmlWriter.WriteRaw("<");
            }
            else if (0 == string.Compare(navigator.LocalName, "GreaterThan", System.StringComparison.OrdinalIgnoreCase))
            {
              mXmlWriter.WriteRaw(">");
            }
            else if (0 == string.Compare(navigator.LocalName, "Quote", System.StringComparison.OrdinalIgnoreCase))
            {
              mXmlWriter.WriteRaw("\"");
            }
            else if (0 == string.Compare(navigator.LocalName, "Ampersand", System.StringComparison.OrdinalIgnoreCase))
            {
              mXmlWriter.WriteRaw("&");
            }
            else if (0 == string.Compare(navigator.LocalName, "NoBreak", System.StringComparison.OrdinalIgnoreCase))
            {
              // WrapStream removes the marker again at byte level.
              mXmlWriter.WriteRaw(Transmuter.NoBreakMarker);
            }
            else if (navigator.HasChildren && 0 == string.Compare(navigator.LocalName, "Text", System.StringComparison.OrdinalIgnoreCase))
            {
              // A Text element's unescaped inner XML is written raw or escaped depending on its
              // disable-output-escaping setting, and it bypasses the string map. A Text element
              // without children is dropped.
              if (Transmuter.DetermineDisableOutputEscapingAttribute(navigator))
              {
                mXmlWriter.WriteRaw(Transmuter.UnescapeXml(navigator.InnerXml));
              }
              else
              {
                mXmlWriter.WriteString(Transmuter.UnescapeXml(navigator.InnerXml));
              }
            }
            else if (0 == string.Compare(navigator.LocalName, "ResetMappingContext", System.StringComparison.OrdinalIgnoreCase)
              || 0 == string.Compare(navigator.LocalName, "MappingContext", System.StringComparison.OrdinalIgnoreCase))
            {
              // Its map stays on top only while its children are written, so text inside uses it
              // and text after the element does not.
              PushMappingContext(navigator);
              if (navigator.HasChildren)
              {
                XPathNavigator childNavigator = navigator.Clone();
                if (childNavigator.MoveToFirstChild())
                {
                  do
                  {
                    WriteNavigator(childNavigator, writeRaw);
                  }
                  while (childNavigator.MoveToNext());
                }
              }

              PopMappingContext();
            }
            else if (0 == string.Compare(navigator.LocalName, "MapEntry", System.StringComparison.OrdinalIgnoreCase))
            {
              // Nothing to do.
            }
            else
            {
              // At the moment we just ignore unknown tags.
            }
          }
          break;

        case XPathNodeType.ProcessingInstruction:
          mXmlWriter.WriteProcessingInstruction(navigator.LocalName, navigator.Value);
          break;

        case XPathNodeType.Root:
          if (navigator.HasChildren)
          {
            XPathNavigator childNavigator = navigator.Clone();
            if (childNavigator.MoveToFirstChild())
            {
              do
              {
                WriteNavigator(childNavigator, false);
              }
              while (childNavigator.MoveToNext());
            }
          }
          break;

        case XPathNodeType.SignificantWhitespace:
          mXmlWriter.WriteString(navigator.Value);
          break;

        case XPathNodeType.Text:
          if (writeRaw)
          {
            mXmlWriter.WriteRaw(navigator.Value);
          }
          else
          {
            // Uses the map on top of the context stack.
            StringMap.Apply(mApplyStrategy, navigator.Value);
          }
          break;

        case XPathNodeType.Whitespace:
          mXmlWriter.WriteWhitespace(navigator.Value);
          break;

        default:
          // Don't handle - do nothing!
          break;
      }
    }

    public override void WriteDocument(XPathNavigator navigator)
    {
      // With OmitXmlDeclaration set, this writes no declaration.
      mXmlWriter.WriteStartDocument();

      // A DOCTYPE is written only if a public or system id is set. The root name is the first real
      // element found, or html when none is found.
      if (!string.IsNullOrEmpty(Settings.DocTypePublic) || !string.IsNullOrEmpty(Settings.DocTypeSystem))
      {
        // The element-only sentinel gives a DOCTYPE with the root name and no ids, e.g. <!DOCTYPE
        // html>.
        if (string.Compare(Settings.DocTypePublic, Public_DOCTYPE_ElementOnly, System.StringComparison.Ordinal) == 0)
        {
          mXmlWriter.WriteDocType(GetDocumentElementTag(navigator, "html"), null, null, null);
        }
        else
        {
          mXmlWriter.WriteDocType(GetDocumentElementTag(navigator, "html"), Settings.DocTypePublic, Settings.DocTypeSystem, null);
        }
      }

      WriteNavigator(navigator, false);
      mXmlWriter.WriteEndDocument();
    }

    public override void Write(XPathNavigator navigator)
    {
      WriteNavigator(navigator, false);
    }

    public override void WriteDocument(XPathNodeIterator iterator)
    {
      mXmlWriter.WriteStartDocument();

      if (!string.IsNullOrEmpty(Settings.DocTypePublic) || !string.IsNullOrEmpty(Settings.DocTypeSystem))
      {
        if (string.Compare(Settings.DocTypePublic, Public_DOCTYPE_ElementOnly, System.StringComparison.Ordinal) == 0)
        {
          // GetDocumentElementTag works on a clone, so the loop below still starts at the first
          // node.
          mXmlWriter.WriteDocType(GetDocumentElementTag(iterator, "html"), null, null, null);
        }
        else
        {
          mXmlWriter.WriteDocType(GetDocumentElementTag(iterator, "html"),
                                  Settings.DocTypePublic,
                                  Settings.DocTypeSystem,
                                  null);
        }
      }

      while (iterator.MoveNext())
      {
        WriteNavigator(iterator.Current, false);
      }

      mXmlWriter.WriteEndDocument();
    }

    public override void Write(XPathNodeIterator iterator)
    {
      // Consumes the caller's iterator.
      while (iterator.MoveNext())
      {
        WriteNavigator(iterator.Current, false);
      }
    }

    private static Dictionary<string, int> smForceFullEndElements;

    private Stream        mStream;
    private StreamWriter  mStreamWriter;
    private XmlWriter     mXmlWriter;

    private DelegateApplyStrategy mApplyStrategy;
  }
}
