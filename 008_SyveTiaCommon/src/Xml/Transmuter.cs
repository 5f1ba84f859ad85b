/*
 * Serializes XPath nodes to a stream by choosing a writer class from the Method of the
 * TransmuterSettings given at construction. Each of the four write calls builds a fresh writer
 * over the caller's stream, delegates to it and disposes it before returning, so the settings
 * object is the only state kept between calls. Static internal helpers detect a
 * disable-output-escaping attribute on a node and turn the four basic XML entity references back
 * into characters, using a lookup table cached per thread.
 */
using System;
using System.Xml;
using System.Xml.XPath;
using SyveTia.Common.Util;
using SyveTia.Common.Xml.TransmuterWriters;
using System.IO;

namespace SyveTia.Common.Xml
{
	/// <summary>
	/// Wrapper class to permit a .Net Xml serializer to be invoked from XSLT, and to also write output in a chosen encoding.
	/// </summary>
	/// <remarks>
	/// If any of the serialization options are changed then this is likely to break ValraZo2Browser. Need to take a deep breath before fiddling.
	/// </remarks>
	public class Transmuter
	{
		public static readonly string EscapedTextNamespace = "urn:SyveTia-EscapedText-Schema";
		public static readonly string NoBreakMarker = "<\t<\t<wwexsldoc:NoBreak />\t/>\t/>";

		/// <summary>
		/// ThreadStatic gives each thread its own table, and the null initializer does not run
		/// again for later threads, which is why GetSearchReplaceEscapedXml builds the table lazily
		/// on first use in each thread.
		/// </summary>
		[ThreadStatic]
		static MultiSearchReplaceStrings smSearchReplaceEscapedXml = null;

		static MultiSearchReplaceStrings GetSearchReplaceEscapedXml()
		{
			if (smSearchReplaceEscapedXml == null)
			{
				smSearchReplaceEscapedXml = new MultiSearchReplaceStrings();
				smSearchReplaceEscapedXml.Add(new SearchReplaceStringsEntry("&lt;", "<"));
				smSearchReplaceEscapedXml.Add(new SearchReplaceStringsEntry("&gt;", ">"));
				smSearchReplaceEscapedXml.Add(new SearchReplaceStringsEntry("&amp;", "&"));
				smSearchReplaceEscapedXml.Add(new SearchReplaceStringsEntry("&quot;", "\""));
			}
			return smSearchReplaceEscapedXml;
		}

		/// <summary>
		/// Maps the output method to its writer; fragment shares the XML writer, so what sets
		/// fragments apart comes from the settings, such as the forced omission of the XML
		/// declaration and the fragment conformance level.
		/// </summary>
		static ITransmuterWriter CreateWriterImplementation(Stream stream, TransmuterSettings settings)
		{
			ITransmuterWriter transmuterWriter = null;
			switch (settings.Method)
			{
				case TransmuterSettings.MethodEnum.html:
					transmuterWriter = new TransmuterHtmlWriter(stream, settings);
					break;
				case TransmuterSettings.MethodEnum.text:
					transmuterWriter = new TransmuterTextWriter(stream, settings);
					break;
				case TransmuterSettings.MethodEnum.xhtml:
					transmuterWriter = new TransmuterXhtmlWriter(stream, settings);
					break;
				case TransmuterSettings.MethodEnum.xml:
					transmuterWriter = new TransmuterXmlWriter(stream, settings);
					break;
				case TransmuterSettings.MethodEnum.fragment:
					transmuterWriter = new TransmuterXmlWriter(stream, settings);
					break;
			}
			return transmuterWriter;
		}

		TransmuterSettings mSettings;

		/// <summary>
		/// Scans the attributes on a clone so the caller's navigator stays where it is, and stops
		/// at the first attribute whose local name matches case-insensitively in any namespace.
		/// Only a value of yes in any case gives true: disable-output-escaping="No" returns false
		/// without looking further.
		/// </summary>
		internal static bool DetermineDisableOutputEscapingAttribute(XPathNavigator navigator)
		{
			bool disableOutputEscapingOnAttributes = false;
			if (navigator.HasAttributes == true)
			{
				XPathNavigator attributeNavigator = navigator.Clone();
				if (attributeNavigator.MoveToFirstAttribute() == true)
				{
					do
					{
						if (string.Compare(attributeNavigator.LocalName, "disable-output-escaping", StringComparison.OrdinalIgnoreCase) == 0)
						{
							if (string.Compare(attributeNavigator.Value, "yes", StringComparison.OrdinalIgnoreCase) == 0)
							{
								disableOutputEscapingOnAttributes = true;
							}
							break;
						}
					} while (attributeNavigator.MoveToNextAttribute() == true);
				}
			}
			return disableOutputEscapingOnAttributes;
		}

		internal static string UnescapeXml(string escapedXml)
		{
			return GetSearchReplaceEscapedXml().ReplaceAll(escapedXml);
		}
		/// <summary>
		/// Construct an object that can serialize an XML node and its children to a stream.
		/// </summary>
		/// <param name="settings"></param>
		public Transmuter(TransmuterSettings settings)
		{
			mSettings = settings;
		}

		public void WriteDocument(XPathNavigator navigator, Stream stream)
		{
			// The using block disposes the writer even when writing throws.
			using (ITransmuterWriter transmuterWriter = CreateWriterImplementation(stream, mSettings))
			{
				transmuterWriter.WriteDocument(navigator);
			}
		}

		public void Write(XPathNavigator navigator, Stream stream)
		{
			using (ITransmuterWriter transmuterWriter = CreateWriterImplementation(stream, mSettings))
			{
				transmuterWriter.Write(navigator);
			}
		}

		public void WriteDocument(XPathNodeIterator iterator, Stream stream)
		{
			using (ITransmuterWriter transmuterWriter = CreateWriterImplementation(stream, mSettings))
			{
				transmuterWriter.WriteDocument(iterator);
			}
		}

		public void Write(XPathNodeIterator iterator, Stream stream)
		{
			using (ITransmuterWriter transmuterWriter = CreateWriterImplementation(stream, mSettings))
			{
				transmuterWriter.Write(iterator);
			}
		}
	}
}
