/*
 * Returns a node set reduced to one element per distinct value of a given attribute, keeping
 * either the first or the last element seen for each value. For an iterator, the kept elements are
 * serialized into a wrapper element named after the first kept element and reparsed into a new
 * XmlDocument, so the result holds copies rather than the original nodes. A single navigator is
 * returned as itself when it carries a non-empty value for the attribute. Unsupported input, no
 * surviving elements and any exception other than OutOfMemoryException yield a clone of a static
 * iterator over the single placeholder <Empty /> element. Public methods serialize on the
 * per-instance SyncRoot, while the string buffer is per thread.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.XPath;

namespace SyveTia.Common.Xsl.Extension
{
  public class NodeSet
  {
    public static readonly string NameSpace = "urn:SyveTia-XSLT-Extension-NodeSet";

    private static readonly StringReader smEmptyStringReader = new StringReader("<?xml version=\"1.0\" encoding=\"utf-8\" ?><Empty />");
    private static readonly XPathDocument smEmptyXPathDocument = new XPathDocument(smEmptyStringReader);
    /// <summary>
    /// Selects the document element, so this fallback holds one &lt;Empty /&gt; element.
    /// </summary>
    private static readonly XPathNodeIterator smEmptyXPathNodeIterator = smEmptyXPathDocument.CreateNavigator().Select("/./*");

    public NodeSet()
    {
    }

    private readonly object mSyncRoot = new object();

    public object SyncRoot { get { return mSyncRoot; } }

    /// <summary>
    /// One buffer per thread, reused across calls to avoid reallocating.
    /// </summary>
    [ThreadStatic]
    private static StringBuilder smBuffer = null;

    private StringBuilder GetBuffer()
    {
      if (smBuffer == null)
      {
        smBuffer = new StringBuilder();
      }

      return smBuffer;
    }

    /// <summary>
    /// Drops a buffer whose capacity grew past 8192 characters so the thread does not keep a large
    /// one; the next GetBuffer allocates afresh.
    /// </summary>
    private static void ReturnBuffer()
    {
      if (smBuffer != null && smBuffer.Capacity > 8192)
      {
        smBuffer = null;
      }
    }

    /// <summary>
    /// Elements without the attribute or with an empty value are dropped, as are non-element nodes.
    /// Example: a(id=1), b(id=2), c(id=1) keeps a and b when first is true, and c and b otherwise.
    /// </summary>
    private XPathNodeIterator UniqueIterator(XPathNodeIterator iterator, string attributeLocalName, string attributeNamespaceURI, bool first)
    {
      XPathNodeIterator result;
      Dictionary<string, XPathNavigator> attributes = new Dictionary<string, XPathNavigator>();

      while (iterator.MoveNext())
      {
        if (iterator.Current.NodeType == XPathNodeType.Element)
        {
          string key = iterator.Current.GetAttribute(attributeLocalName, attributeNamespaceURI);

          if (!String.IsNullOrEmpty(key))
          {
            if (attributes.ContainsKey(key))
            {
              // For last-wins, a later duplicate replaces the stored node.
              if (!first)
              {
                attributes[key] = iterator.Current.Clone();
              }
            }
            else
            {
              attributes[key] = iterator.Current.Clone();
            }
          }
        }
      }

      if (attributes.Count > 0)
      {
        XmlDocument document = null;

        StringBuilder buffer = GetBuffer();

        buffer.Length = 0;

        string endElement = String.Empty;
        
        foreach (XPathNavigator value in attributes.Values)
        {
          // The first kept node decides the wrapper's name and default namespace and supplies the
          // name table of the new document.
          if (buffer.Length == 0)
          {
            document = new XmlDocument(value.NameTable);
            buffer.AppendFormat("<{0} xmlns=\"{1}\">", value.LocalName, value.NamespaceURI);
            endElement = String.Format("</{0}>", value.LocalName);
          }

          buffer.Append(value.OuterXml);
        }

        buffer.Append(endElement);

        if (document != null)
        {
          document.LoadXml(buffer.ToString());
          // Selects the wrapper's children, which are the copied kept elements.
          result = document.CreateNavigator().Select("/*/*");
        }
        else
        {
          result = smEmptyXPathNodeIterator.Clone();
        }

        ReturnBuffer();
      }
      else
      {
        result = smEmptyXPathNodeIterator.Clone();
      }

      return result;
    }

    /// <summary>
    /// A single node is already unique, so it only needs the attribute check.
    /// </summary>
    private XPathNodeIterator UniqueNavigator(XPathNavigator navigator, string attributeLocalName, string attributeNamespaceURI)
    {
      XPathNodeIterator result;

      if (navigator.NodeType == XPathNodeType.Element)
      {
        if (!String.IsNullOrEmpty(navigator.GetAttribute(attributeLocalName, attributeNamespaceURI)))
        {
          result = navigator.Select(".");
        }
        else
        {
          result = smEmptyXPathNodeIterator.Clone();
        }
      }
      else
      {
        result = smEmptyXPathNodeIterator.Clone();
      }

      return result;
    }

    /// <summary>
    /// Matches the attribute in no namespace and keeps the first element per value.
    /// </summary>
    public XPathNodeIterator FirstUnique(object input, string attributeLocalName)
    {
      try
      {
        lock (SyncRoot)
        {
          if (input is XPathNodeIterator)
          {
            return UniqueIterator(input as XPathNodeIterator, attributeLocalName, string.Empty, true);
          }
          else if (input is XPathNavigator)
          {
            return UniqueNavigator(input as XPathNavigator, attributeLocalName, string.Empty);
          }
          else
          {
            return smEmptyXPathNodeIterator.Clone();
          }
        }
      }
      catch (OutOfMemoryException)
      {
        throw;
      }
      catch
      {
        return smEmptyXPathNodeIterator.Clone();
      }
    }

    /// <summary>
    /// Same as FirstUnique, but the attribute is looked up in the given namespace.
    /// </summary>
    public XPathNodeIterator FirstUniqueWithNamespace(object input, string attributeLocalName, string attributeNamespaceURI)
    {
      try
      {
        lock (SyncRoot)
        {
          if (input is XPathNodeIterator)
          {
            return UniqueIterator(input as XPathNodeIterator, attributeLocalName, attributeNamespaceURI, true);
          }
          else if (input is XPathNavigator)
          {
            return UniqueNavigator(input as XPathNavigator, attributeLocalName, attributeNamespaceURI);
          }
          else
          {
            return smEmptyXPathNodeIterator.Clone();
          }
        }
      }
      catch (OutOfMemoryException)
      {
        throw;
      }
      catch
      {
        return smEmptyXPathNodeIterator.Clone();
      }
    }

    /// <summary>
    /// Matches the attribute in no namespace and keeps the last element per value.
    /// </summary>
    public XPathNodeIterator LastUnique(object input, string attributeLocalName)
    {
      try
      {
        lock (SyncRoot)
        {
          if (input is XPathNodeIterator)
          {
            return UniqueIterator(input as XPathNodeIterator, attributeLocalName, string.Empty, false);
          }
          else if (input is XPathNavigator)
          {
            return UniqueNavigator(input as XPathNavigator, attributeLocalName, string.Empty);
          }
          else
          {
            return smEmptyXPathNodeIterator.Clone();
          }
        }
      }
      catch (OutOfMemoryException)
      {
        throw;
      }
      catch
      {
        return smEmptyXPathNodeIterator.Clone();
      }
    }

    public XPathNodeIterator LastUniqueWithNamespace(object input, string attributeLocalName, string attributeNamespaceURI)
    {
      try
      {
        lock (SyncRoot)
        {
          if (input is XPathNodeIterator)
          {
            return UniqueIterator(input as XPathNodeIterator, attributeLocalName, attributeNamespaceURI, false);
          }
          else if (input is XPathNavigator)
          {
            return UniqueNavigator(input as XPathNavigator, attributeLocalName, attributeNamespaceURI);
          }
          else
          {
            return smEmptyXPathNodeIterator.Clone();
          }
        }
      }
      catch (OutOfMemoryException)
      {
        throw;
      }
      catch
      {
        return smEmptyXPathNodeIterator.Clone();
      }
    }
  }
}
