/*
 * Serialises an XPath tree or node selection as XHTML through an XmlWriter built from the
 * transmuter settings. The output chain is the XmlWriter, then a StreamWriter with an
 * 8192-character buffer, then a byte-replacing stream wrapped around the caller's stream;
 * OnDispose closes these layers in that order. WriteNavigator walks the nodes recursively and
 * copies elements, attributes, comments and processing instructions. Text goes through the
 * inherited StringMap, and elements in the text-handling namespace become raw characters or
 * mapping contexts. A childless element gets a full end tag unless its name is in the HTML
 * empty-element list. WriteDocument adds the declaration and optional DOCTYPE, while Write emits
 * nodes only.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.XPath;
using System.IO;
using SyveTia.Common.Streams;

namespace SyveTia.Common.Xml.TransmuterWriters
{
	/// <summary>
	/// A writer for HTML files.
	/// </summary>
	internal class TransmuterXhtmlWriter : TransmuterBaseWriter
	{
		/// <summary>
		/// Keys are matched ignoring case and only their presence is checked; the int values are
		/// never read. A childless br is written self-closing, while a childless div becomes
		/// &lt;div&gt;&lt;/div&gt;.
		/// </summary>
		private static Dictionary<string, int> smAllowedEmptyElements = new Dictionary<string, int>(StringComparer.InvariantCultureIgnoreCase)
		{
			{ "area", 1 },
			{ "br", 1 },
			{ "hr", 1 },
			{ "img", 1 },
			{ "link", 1 },
			{ "meta", 1 },
			{ "param", 1 }
		};
		private Stream mStream;
		private StreamWriter mStreamWriter;
		private XmlWriter mXmlWriter;
		private DelegateApplyStrategy mApplyStrategy;

		private static Stream WrapStream(Stream stream, TransmuterSettings settings)
		{
			// Maps the marker's bytes in settings.Encoding to an empty array. The StreamWriter
			// uses the same encoding, so the bytes it produces for the marker written by a NoBreak
			// element are exactly the key given to the wrapper.
			Dictionary<byte[], byte[]> bytesToFilter = new Dictionary<byte[], byte[]>();
			bytesToFilter.Add(
				settings.Encoding.GetBytes(Transmuter.NoBreakMarker),
				settings.Encoding.GetBytes(string.Empty));
			// note! we have to do this in the Xhtml class because XmlWriter writeRaw is broken
			return new ReplaceBytesStream(stream, bytesToFilter);
		}

		internal TransmuterXhtmlWriter(Stream stream, TransmuterSettings settings)
			: base(settings)
		{
			XmlWriterSettings xmlSettings = settings.ToXmlWriterSettings();
			// The XmlWriter must not close the StreamWriter on its own; OnDispose closes each
			// layer explicitly.
			xmlSettings.CloseOutput = false;
			this.mStream = WrapStream(stream, settings);
			this.mStreamWriter = new StreamWriter(this.mStream, settings.Encoding, 8192);
			this.mXmlWriter = XmlWriter.Create(this.mStreamWriter, xmlSettings);
			// StringMap.Apply gets both callbacks: the first escapes through WriteString and the
			// second writes unescaped through WriteRaw.
			this.mApplyStrategy = new DelegateApplyStrategy(
				new DelegateApplyStrategy.OnCallback(this.mXmlWriter.WriteString),
				new DelegateApplyStrategy.OnCallback(this.mXmlWriter.WriteRaw));
		}

		protected override void OnDispose(bool disposing)
		{
			if (disposing)
			{
				// Flushing the XmlWriter first pushes its pending output into the StreamWriter.
				// Closing the StreamWriter then sends its buffer through the wrapper before the
				// wrapper is disposed.
				this.mXmlWriter.Flush();
				this.mXmlWriter.Close();
				this.mStreamWriter.Close();
				this.mStream.Dispose();
			}

			this.mXmlWriter = null;
			this.mStream = null;

			base.Dispose(disposing);
		}

		/// <summary>
		/// When writeRaw is true, text-handling elements are copied like ordinary elements and text
		/// bypasses the string map through WriteRaw. Attributes and the root's children are always
		/// walked with false.
		/// </summary>
		private void WriteNavigator(XPathNavigator navigator, bool writeRaw)
		{
			switch (navigator.NodeType)
			{
				case XPathNodeType.Attribute:
					// Attribute values are always escaped and never pass through the string map.
					this.mXmlWriter.WriteStartAttribute(navigator.Prefix, navigator.LocalName, navigator.NamespaceURI);
					this.mXmlWriter.WriteString(navigator.Value);
					this.mXmlWriter.WriteEndAttribute();
					break;
				case XPathNodeType.Comment:
					this.mXmlWriter.WriteComment(navigator.Value);
					break;
				case XPathNodeType.Element:
					if (!writeRaw &&
						Settings.TextHandlingNamespaceUri != null &&
						string.Compare(navigator.NamespaceURI, Settings.TextHandlingNamespaceUri, StringComparison.OrdinalIgnoreCase) == 0)
					{
						// The character elements go out through WriteRaw so the XmlWriter does not
						// escape them; for example, a LessThan element yields a literal < rather
						// than &lt;.
						if (string.Compare(navigator.LocalName, "LessThan", StringComparison.OrdinalIgnoreCase) == 0)
							this.mXmlWriter.WriteRaw("<");
						else
						if (string.Compare(navigator.LocalName, "GreaterThan", StringComparison.OrdinalIgnoreCase) == 0)
							this.mXmlWriter.WriteRaw(">");
						else
						if (string.Compare(navigator.LocalName, "Quote", StringComparison.OrdinalIgnoreCase) == 0)
							this.mXmlWriter.WriteRaw("\"");
						else
						if (string.Compare(navigator.LocalName, "Ampersand", StringComparison.OrdinalIgnoreCase) == 0)
							this.mXmlWriter.WriteRaw("&");
						else
						if (string.Compare(navigator.LocalName, "NoBreak", StringComparison.OrdinalIgnoreCase) == 0)
							this.mXmlWriter.WriteRaw(Transmuter.NoBreakMarker);
						else
						if (navigator.HasChildren && string.Compare(navigator.LocalName, "Text", StringComparison.OrdinalIgnoreCase) == 0)
						{
							// With the disable-output-escaping flag set, the unescaped inner XML
							// is emitted raw; otherwise WriteString escapes the result again.
							if (Transmuter.DetermineDisableOutputEscapingAttribute(navigator))
							{
								this.mXmlWriter.WriteRaw(
									Transmuter.UnescapeXml(navigator.InnerXml));
							}
							else
							{
								this.mXmlWriter.WriteString(
									Transmuter.UnescapeXml(navigator.InnerXml));
							}
						}
						else
						if (string.Compare(navigator.LocalName, "ResetMappingContext", StringComparison.OrdinalIgnoreCase) == 0 ||
							string.Compare(navigator.LocalName, "MappingContext", StringComparison.OrdinalIgnoreCase) == 0)
						{
							// The context is pushed before the children and popped after them, so
							// nested text is mapped in this context and the outer context returns
							// for later siblings.
							this.PushMappingContext(navigator);
							if (navigator.HasChildren)
							{
								XPathNavigator newNavigator = navigator.Clone();
								if (newNavigator.MoveToFirstChild())
								{
									do
									{
										this.WriteNavigator(newNavigator, writeRaw);
									}
									while (newNavigator.MoveToNext());
								}
							}
							this.PopMappingContext();
						}
						else
						if (string.Compare(navigator.LocalName, "MapEntry", StringComparison.OrdinalIgnoreCase) == 0)
						{
						}
						else
						{ // not for us... ignore it
						}
					}
					else
					{
						// Ordinary elements keep their prefix and namespace. Attributes are
						// written before the children because the XmlWriter accepts attributes
						// only directly after the start tag.
						this.mXmlWriter.WriteStartElement(navigator.Prefix, navigator.LocalName, navigator.NamespaceURI);

						if (navigator.HasAttributes)
						{
							XPathNavigator newNavigator = navigator.Clone();
							if (newNavigator.MoveToFirstAttribute())
							{
								do
								{
									this.WriteNavigator(newNavigator, false);
								}
								while (newNavigator.MoveToNextAttribute());
							}
						}

						if (navigator.HasChildren)
						{
							XPathNavigator newNavigator = navigator.Clone();
							if (newNavigator.MoveToFirstChild())
							{
								do
								{
									this.WriteNavigator(newNavigator, writeRaw);
								}
								while (newNavigator.MoveToNext());
							}
						}

						if (navigator.HasChildren)
						{ // we have child nodes
							mXmlWriter.WriteEndElement();
						}
						else
						{ // we do not have child nodes
							// An element with attributes but no child nodes still counts as
							// childless here. So <img src="a"/> stays self-closing, while a script
							// with a src attribute keeps its </script> end tag.
							if (!TransmuterXhtmlWriter.smAllowedEmptyElements.ContainsKey(navigator.LocalName))
							{ // we do not have an "empty element"
								this.mXmlWriter.WriteFullEndElement();
							}
							else
							{ // we have an "empty element"
								this.mXmlWriter.WriteEndElement();
							}
						}
					}
					break;
				case XPathNodeType.ProcessingInstruction:
					this.mXmlWriter.WriteProcessingInstruction(navigator.LocalName, navigator.Value);
					break;
				case XPathNodeType.Root:
					if (navigator.HasChildren)
					{
						XPathNavigator newNavigator = navigator.Clone();
						if (newNavigator.MoveToFirstChild())
						{
							do
							{
								this.WriteNavigator(newNavigator, false);
							}
							while (newNavigator.MoveToNext());
						}
					}
					break;
				// Whitespace and significant whitespace are written as they are and bypass the
				// string map.
				case XPathNodeType.SignificantWhitespace:
					this.mXmlWriter.WriteString(navigator.Value);
					break;
				case XPathNodeType.Text:
					if (writeRaw)
						this.mXmlWriter.WriteRaw(navigator.Value);
					else
						this.StringMap.Apply(this.mApplyStrategy, navigator.Value);
					break;
				case XPathNodeType.Whitespace:
					this.mXmlWriter.WriteWhitespace(navigator.Value);
					break;
				default:
					// XPathNodeType.Namespace
					break;
			}
		}

		public override void WriteDocument(XPathNavigator navigator)
		{
			// WriteStartDocument(true) adds standalone="yes" to the declaration; the other
			// overload writes no standalone attribute.
			if (Settings.Standalone)
				this.mXmlWriter.WriteStartDocument(Settings.Standalone);
			else
				this.mXmlWriter.WriteStartDocument();

			if (!string.IsNullOrEmpty(Settings.DocTypePublic) ||
				!string.IsNullOrEmpty(Settings.DocTypeSystem))
			{
				// When the public id equals Public_DOCTYPE_ElementOnly, the DOCTYPE carries only
				// the name from GetDocumentElementTag (for example <!DOCTYPE html>) and no public
				// or system id.
				if (string.Compare(Settings.DocTypePublic, Public_DOCTYPE_ElementOnly, StringComparison.Ordinal) == 0)
				{
					this.mXmlWriter.WriteDocType(
						this.GetDocumentElementTag(navigator, "html"),
						null,
						null,
						null);
				}
				else
				{
					this.mXmlWriter.WriteDocType(
						this.GetDocumentElementTag(navigator, "html"),
						Settings.DocTypePublic,
						Settings.DocTypeSystem,
						null);
				}
			}

			this.WriteNavigator(navigator, false);
			// WriteEndDocument closes any elements still open on the XmlWriter.
			this.mXmlWriter.WriteEndDocument();
		}

		public override void Write(XPathNavigator navigator)
		{
			// Writes the nodes only, without a declaration or DOCTYPE.
			this.WriteNavigator(navigator, false);
		}

		public override void WriteDocument(XPathNodeIterator iterator)
		{
			if (Settings.Standalone)
				this.mXmlWriter.WriteStartDocument(Settings.Standalone);
			else
				this.mXmlWriter.WriteStartDocument();

			if (!string.IsNullOrEmpty(Settings.DocTypePublic) ||
				!string.IsNullOrEmpty(Settings.DocTypeSystem))
			{
				if (string.Compare(Settings.DocTypePublic, Public_DOCTYPE_ElementOnly, StringComparison.Ordinal) == 0)
				{
					this.mXmlWriter.WriteDocType(
						this.GetDocumentElementTag(iterator, "html"),
						null,
						null,
						null);
				}
				else
				{
					this.mXmlWriter.WriteDocType(
						this.GetDocumentElementTag(iterator, "html"),
						Settings.DocTypePublic,
						Settings.DocTypeSystem,
						null);
				}
			}

			// Each selected node is written in turn, between the prologue and WriteEndDocument.
			while (iterator.MoveNext())
			{
				this.WriteNavigator(iterator.Current, false);
			}

			this.mXmlWriter.WriteEndDocument();
		}

		public override void Write(XPathNodeIterator iterator)
		{
			while (iterator.MoveNext())
			{
				this.WriteNavigator(iterator.Current, false);
			}
		}
	}
}
