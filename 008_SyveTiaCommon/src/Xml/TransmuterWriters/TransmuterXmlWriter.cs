/*
 * Serialises an XPath tree or node selection as XML through an XmlWriter built from the transmuter
 * settings. The XmlWriter sits on a StreamWriter, which sits on a byte-replacing wrapper around
 * the caller's stream. WriteNavigator walks the nodes recursively and copies elements, attributes,
 * comments and processing instructions. Text nodes pass through the inherited StringMap, and
 * elements in the text-handling namespace are treated as instructions rather than output.
 * WriteDocument adds the declaration and DOCTYPE, except that method fragment skips the
 * declaration and WriteEndDocument; Write emits nodes only. OnDispose flushes and closes the
 * layers from the XmlWriter outward.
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
	/// A writer for XML files.
	/// </summary>
	internal class TransmuterXmlWriter : TransmuterBaseWriter
	{
		private Stream mStream;
		private StreamWriter mStreamWriter;
		private XmlWriter mXmlWriter;
		/// <summary>
		/// Built in the constructor with WriteString as the escaping callback and WriteRaw as the
		/// raw callback.
		/// </summary>
		private DelegateApplyStrategy mApplyStrategy;

		private static Stream WrapStream(Stream stream, TransmuterSettings settings)
		{
			Dictionary<byte[], byte[]> bytesToFilter = new Dictionary<byte[], byte[]>();
			// Keyed by the marker's bytes in settings.Encoding, the same encoding the StreamWriter
			// uses, so the bytes produced for a NoBreak element match the entry that maps them to
			// an empty array.
			bytesToFilter.Add(
				settings.Encoding.GetBytes(Transmuter.NoBreakMarker),
				settings.Encoding.GetBytes(string.Empty));
			// note! we have to do this here because XmlWriter writeRaw is broken
			ReplaceBytesStream replaceBytesStream = new ReplaceBytesStream(stream, bytesToFilter);
			bytesToFilter = null;
			return replaceBytesStream;
		}

		internal TransmuterXmlWriter(Stream stream, TransmuterSettings settings)
			: base(settings)
		{
			XmlWriterSettings xmlSettings = settings.ToXmlWriterSettings();
			// CloseOutput false keeps XmlWriter.Close from closing the StreamWriter; OnDispose
			// closes the StreamWriter and the wrapper itself, in order.
			xmlSettings.CloseOutput = false;
			this.mStream = WrapStream(stream, settings);
			this.mStreamWriter = new StreamWriter(this.mStream, settings.Encoding, 8192);
			this.mXmlWriter = XmlWriter.Create(this.mStreamWriter, xmlSettings);
			this.mApplyStrategy = new DelegateApplyStrategy(
				new DelegateApplyStrategy.OnCallback(this.mXmlWriter.WriteString),
				new DelegateApplyStrategy.OnCallback(this.mXmlWriter.WriteRaw));
		}

		protected override void OnDispose(bool disposing)
		{
			if (disposing)
			{
				// Output is flushed outward: the XmlWriter into the StreamWriter, then the
				// StreamWriter's 8192-character buffer through the wrapper, and only then is the
				// wrapper disposed.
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
		/// writeRaw is only passed down to child nodes; attributes and the root's children are
		/// always walked with false.
		/// </summary>
		private void WriteNavigator(XPathNavigator navigator, bool writeRaw)
		{
			switch (navigator.NodeType)
			{
				case XPathNodeType.Attribute:
					mXmlWriter.WriteStartAttribute(navigator.Prefix, navigator.LocalName, navigator.NamespaceURI);
					mXmlWriter.WriteString(navigator.Value);
					mXmlWriter.WriteEndAttribute();
					break;
				case XPathNodeType.Comment:
					mXmlWriter.WriteComment(navigator.Value);
					break;
				case XPathNodeType.Element:
					if (!writeRaw &&
						Settings.TextHandlingNamespaceUri != null &&
						string.Compare(navigator.NamespaceURI, Settings.TextHandlingNamespaceUri, StringComparison.OrdinalIgnoreCase) == 0)
					{
						// Names and the namespace are compared ignoring case. The character
						// elements go out through WriteRaw so they are not escaped; for example,
						// Ampersand yields & rather than &amp;.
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
							// The disable-output-escaping flag selects WriteRaw; otherwise
							// WriteString escapes the unescaped inner XML again.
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
							// The mapping context is pushed before the children and popped after
							// them, so only this element's descendants are mapped under it.
							// MapEntry elements and unknown names in the namespace are dropped
							// along with their content.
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
						// The order is start tag, then attributes, then children, because the
						// XmlWriter accepts attributes only before any content.
						this.mXmlWriter.WriteStartElement(navigator.Prefix, navigator.LocalName, navigator.NamespaceURI);

						if (navigator.HasAttributes)
						{
							XPathNavigator newNavigator = navigator.Clone();
							// A clone is moved over the attributes and the children so the
							// caller's navigator stays on the element.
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

						// There is no empty-element list here, so an element with no child nodes
						// is written self-closing even when it has attributes; for example, <item
						// id="1"/>.
						this.mXmlWriter.WriteEndElement();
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
				case XPathNodeType.SignificantWhitespace:
					// Significant whitespace is written as escaped text and plain whitespace goes
					// through WriteWhitespace; neither is mapped.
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
			// Method fragment skips the XML declaration here and WriteEndDocument at the end, but
			// a configured DOCTYPE is still written.
			if (Settings.Method != TransmuterSettings.MethodEnum.fragment)
			{
				if (Settings.Standalone)
					this.mXmlWriter.WriteStartDocument(Settings.Standalone);
				else
					this.mXmlWriter.WriteStartDocument();
			}

			if (!string.IsNullOrEmpty(Settings.DocTypePublic) ||
				!string.IsNullOrEmpty(Settings.DocTypeSystem))
			{
				// A public id equal to Public_DOCTYPE_ElementOnly gives a DOCTYPE with only the
				// root name; any other value writes both the public and system ids. In both cases
				// "xml" is passed to GetDocumentElementTag.
				if (string.Compare(Settings.DocTypePublic, Public_DOCTYPE_ElementOnly, StringComparison.Ordinal) == 0)
				{
					this.mXmlWriter.WriteDocType(
						this.GetDocumentElementTag(navigator, "xml"),
						null,
						null,
						null);
				}
				else
				{
					this.mXmlWriter.WriteDocType(
						this.GetDocumentElementTag(navigator, "xml"),
						Settings.DocTypePublic,
						Settings.DocTypeSystem,
						null);
				}
			}

			this.WriteNavigator(navigator, false);
			if (Settings.Method != TransmuterSettings.MethodEnum.fragment)
			{
				this.mXmlWriter.WriteEndDocument();
			}
		}

		public override void Write(XPathNavigator navigator)
		{
			this.WriteNavigator(navigator, false);
		}

		public override void WriteDocument(XPathNodeIterator iterator)
		{
			if (Settings.Method != TransmuterSettings.MethodEnum.fragment)
			{
				if (Settings.Standalone)
					this.mXmlWriter.WriteStartDocument(Settings.Standalone);
				else
					this.mXmlWriter.WriteStartDocument();
			}

			if (!string.IsNullOrEmpty(Settings.DocTypePublic) ||
				!string.IsNullOrEmpty(Settings.DocTypeSystem))
			{
				if (string.Compare(Settings.DocTypePublic, Public_DOCTYPE_ElementOnly, StringComparison.Ordinal) == 0)
				{
					this.mXmlWriter.WriteDocType(
						this.GetDocumentElementTag(iterator, "xml"),
						null,
						null,
						null);
				}
				else
				{
					this.mXmlWriter.WriteDocType(
						this.GetDocumentElementTag(iterator, "xml"),
						Settings.DocTypePublic,
						Settings.DocTypeSystem,
						null);
				}
			}

			// Every node the iterator yields is written in order at top level, with writeRaw
			// false.
			while (iterator.MoveNext())
			{
				this.WriteNavigator(iterator.Current, false);
			}

			if (Settings.Method != TransmuterSettings.MethodEnum.fragment)
			{
				this.mXmlWriter.WriteEndDocument();
			}
		}

		public override void Write(XPathNodeIterator iterator)
		{
			// Write only emits nodes and never the declaration or DOCTYPE, whatever the method
			// setting.
			while (iterator.MoveNext())
			{
				this.WriteNavigator(iterator.Current, false);
			}
		}
	}
}
