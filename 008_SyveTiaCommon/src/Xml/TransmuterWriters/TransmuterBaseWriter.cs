/*
 * Base for writers that turn an XPath tree into output while keeping a stack of StringMaps, one
 * for each nested mapping-context element. Subclasses call PushMappingContext on entering such an
 * element and PopMappingContext on leaving it, and read the StringMap property for the map on top,
 * so pushes and pops must pair up. The GetDocumentElementTag helpers find the name to put in a
 * DOCTYPE by looking through mapping-context wrapper elements to the first real element.
 */
using System.Xml;
using System.Xml.XPath;

using SyveTia.Common.Util;
using System.Collections.Generic;

namespace SyveTia.Common.Xml.TransmuterWriters
{
  internal abstract class TransmuterBaseWriter : DisposableBase, ITransmuterWriter
  {
    private TransmuterSettings mSettings;
    private Stack<StringMap> mStringMapStack;

    internal TransmuterBaseWriter(TransmuterSettings settings)
    {
      mSettings = settings;

      // The stack starts with an empty base map so StringMap has something to return before any
      // context is pushed.
      mStringMapStack = new Stack<StringMap>();
      mStringMapStack.Push(new StringMap());
    }

    protected override void Dispose(bool disposing)
    {
      base.Dispose(disposing);
    }

    /// <summary>
    /// Writes a complete document with DOCTYPE
    /// </summary>
    /// <param name="navigator"></param>
    public abstract void WriteDocument(XPathNavigator navigator);

    /// <summary>
    /// Writes a complete set of iterated nodes with DOCTYPE
    /// </summary>
    /// <param name="iterator"></param>
    public abstract void WriteDocument(XPathNodeIterator iterator);

    /// <summary>
    /// Write specified node with no doctype
    /// </summary>
    /// <param name="navigator"></param>
    public abstract void Write(XPathNavigator navigator);

    /// <summary>
    /// Write specified nodes with no doctype
    /// </summary>
    /// <param name="iterator"></param>
    public abstract void Write(XPathNodeIterator iterator);

    public TransmuterSettings Settings
    {
      get
      { return mSettings; }
    }

    public StringMap StringMap
    {
      get
      { return mStringMapStack.Peek(); }
    }

    /// <summary>
    /// Collects the direct MapEntry children in the text-handling namespace (names compared
    /// ignoring case) into a new map, with each element's unescaped content as the replacement.
    /// Entries with a missing or empty match attribute are skipped, and for a duplicated match the
    /// first entry wins because StringMap.Add keeps it.
    /// </summary>
    private StringMap LoadStringMap(XPathNavigator parentNavigator)
    {
      StringMap stringMap = new StringMap();

      XPathNavigator childNavigator = parentNavigator.Clone();
      if (childNavigator.MoveToFirstChild())
      {
        do
        {
          if (string.Compare(childNavigator.NamespaceURI, Settings.TextHandlingNamespaceUri, System.StringComparison.OrdinalIgnoreCase) == 0
            && string.Compare(childNavigator.LocalName, "MapEntry", System.StringComparison.OrdinalIgnoreCase) == 0)
          {
            string match = childNavigator.GetAttribute("match", "");
            if (!string.IsNullOrEmpty(match))
            {
              string replacement = Transmuter.UnescapeXml(childNavigator.InnerXml);

              stringMap.Add(match, replacement);
            }
          }
        }
        while (childNavigator.MoveToNext());
      }

      return stringMap;
    }

    /// <summary>
    /// Returns the local name of an element outside the text-handling namespace. For a
    /// MappingContext or ResetMappingContext element it searches that element's children instead,
    /// and for any other text-handling element or a non-element node it returns null.
    /// </summary>
    private string GetElementTagFromNavigator(XPathNavigator navigator)
    {
      string documentElementTag = null;
      if (navigator.NodeType == XPathNodeType.Element)
      {
        if (string.Compare(navigator.NamespaceURI, Settings.TextHandlingNamespaceUri, System.StringComparison.OrdinalIgnoreCase) == 0)
        {
          if (string.Compare(navigator.LocalName, "ResetMappingContext", System.StringComparison.OrdinalIgnoreCase) == 0
            || string.Compare(navigator.LocalName, "MappingContext", System.StringComparison.OrdinalIgnoreCase) == 0
            )
          {
            documentElementTag = GetDocumentElementTagFromChildren(navigator);
          }
        }
        else
        {
          documentElementTag = navigator.LocalName;
        }
      }
      return documentElementTag;
    }

    /// <summary>
    /// Tries each child in order and stops at the first that yields a tag, recursing through nested
    /// context elements. Example: a root holding a comment and then a MappingContext that wraps an
    /// html element gives html.
    /// </summary>
    private string GetDocumentElementTagFromChildren(XPathNavigator navigator)
    {
      string documentElementTag = null;
      XPathNavigator childNavigator = navigator.Clone();
      if (childNavigator.MoveToFirstChild())
      {
        do
        {
          documentElementTag = GetElementTagFromNavigator(childNavigator);
        }
        while (documentElementTag == null && childNavigator.MoveToNext());
      }
      return documentElementTag;
    }

    protected string GetDocumentElementTag(XPathNavigator navigator, string defaultTag)
    {
      string documentElementTag = defaultTag;

      string tag = null;
      switch (navigator.NodeType)
      {
        case XPathNodeType.Root:
          tag = GetDocumentElementTagFromChildren(navigator);
          break;

        case XPathNodeType.Element:
          tag = GetElementTagFromNavigator(navigator);
          break;

        default:
          tag = string.Empty;
          break;
      }
      if (!string.IsNullOrEmpty(tag))
      {
        documentElementTag = tag;
      }

      return documentElementTag;
    }

    protected string GetDocumentElementTag(XPathNodeIterator inputIterator, string defaultTag)
    {
      string documentElementTag = defaultTag;

      // Cloned so the caller's iterator is not advanced; only the first node is inspected, and an
      // empty iterator gives the default.
      XPathNodeIterator iterator = inputIterator.Clone();
      if (iterator.MoveNext())
      {
        documentElementTag = GetDocumentElementTag(iterator.Current, defaultTag);
      }
      return documentElementTag;
    }

    /// <summary>
    /// Any element other than a ResetMappingContext in the text-handling namespace, including a
    /// MappingContext or an ordinary element, has the current top map merged into its own entries.
    /// </summary>
    protected void PushMappingContext(XPathNavigator navigator)
    {
      // resetContext is an optimization. It saves us from searching through the
      // stack that is not relevant.
      bool resetContext;
      if (string.Compare(navigator.NamespaceURI, Settings.TextHandlingNamespaceUri, System.StringComparison.OrdinalIgnoreCase) == 0
        && string.Compare(navigator.LocalName, "ResetMappingContext", System.StringComparison.OrdinalIgnoreCase) == 0 
      )
      {
        resetContext = true;
      }
      else if (string.Compare(navigator.NamespaceURI, Settings.TextHandlingNamespaceUri, System.StringComparison.OrdinalIgnoreCase) == 0
        && string.Compare(navigator.LocalName, "MappingContext", System.StringComparison.OrdinalIgnoreCase) == 0
      )
      {
        resetContext = false;
      }
      else
      {
        resetContext = false;
      }

      StringMap stringMap;
      if (resetContext)
      {
        // A reset context holds only its own entries, so no outer replacements apply inside it.
        stringMap = LoadStringMap(navigator);
      }
      else
      {
        // Because Merge never overwrites, an inner entry beats an outer one with the same match:
        // outer a→1 and inner a→2 give a→2 on the new top.
        stringMap = LoadStringMap(navigator);
        // Add the current string map entries at the end as current
        // map has highest priority
        stringMap.Merge(mStringMapStack.Peek());
      }
      mStringMapStack.Push(stringMap);
    }

    /// <summary>
    /// Each pop must match an earlier push. Popping when only the base map is left removes it, and
    /// the Stack.Peek in StringMap then throws InvalidOperationException.
    /// </summary>
    protected void PopMappingContext()
    {
      if (mStringMapStack.Count > 0)
      {
        mStringMapStack.Pop();
      }
    }

    // This DOCTYPE PUBLIC emitted when we dont want the doctype PUBLIC attr to be set.
    public static readonly string Public_DOCTYPE_ElementOnly = "urn:SyveTia_DOCTYPE_ElementOnly";
  }
}
