/*
 * Renders an XPath tree or node selection as plain text, through a StreamWriter that uses the
 * configured encoding. WriteNavigator walks the nodes recursively. Ordinary element tags,
 * attributes, comments and processing instructions are dropped, while text nodes pass through the
 * inherited StringMap and whitespace is copied. Elements in the text-handling namespace become
 * literal characters or open mapping contexts. Both Write and both WriteDocument overloads feed
 * the same walk, so no prologue is ever produced, and OnDispose must run for the buffered output
 * to reach the stream.
 */
using System;
using System.Xml;
using System.Xml.XPath;
using System.IO;

namespace SyveTia.Common.Xml.TransmuterWriters
{
	/// <summary>
	/// A writer for Text files.
	/// </summary>
	internal class TransmuterTextWriter : TransmuterBaseWriter
	{
		/// <summary>
		/// Created over the caller's stream; disposing it in OnDispose also disposes that stream.
		/// </summary>
		private StreamWriter mStreamWriter;
		private DelegateApplyStrategy mApplyStrategy;

		internal TransmuterTextWriter(Stream stream, TransmuterSettings settings)
			: base(settings)
		{
			this.mStreamWriter = new StreamWriter(stream, settings.Encoding);

			// Both callbacks are the same Write, so whichever path StringMap.Apply takes for a
			// piece of text, the text reaches the output unescaped.
			this.mApplyStrategy = new DelegateApplyStrategy(
				new DelegateApplyStrategy.OnCallback(this.mStreamWriter.Write),
				new DelegateApplyStrategy.OnCallback(this.mStreamWriter.Write));
		}

		protected override void OnDispose(bool disposing)
		{
			if (disposing)
			{
				this.mStreamWriter.Flush();
				this.mStreamWriter.Dispose();
			}

			this.mStreamWriter = null;

			base.Dispose(disposing);
		}

		private void WriteNavigator(XPathNavigator navigator)
		{
			switch (navigator.NodeType)
			{
				case XPathNodeType.Element:
					// The namespace and local names are compared ignoring case, so LessThan and
					// lessthan both emit "<"; this is how markup characters get into plain output.
					if (Settings.TextHandlingNamespaceUri != null &&
						string.Compare(navigator.NamespaceURI, Settings.TextHandlingNamespaceUri, StringComparison.OrdinalIgnoreCase) == 0)
					{
						if (string.Compare(navigator.LocalName, "LessThan", StringComparison.OrdinalIgnoreCase) == 0)
							this.mStreamWriter.Write("<");
						else
						if (string.Compare(navigator.LocalName, "GreaterThan", StringComparison.OrdinalIgnoreCase) == 0)
							this.mStreamWriter.Write(">");
						else
						if (string.Compare(navigator.LocalName, "Quote", StringComparison.OrdinalIgnoreCase) == 0)
							this.mStreamWriter.Write("\"");
						else
						if (string.Compare(navigator.LocalName, "Ampersand", StringComparison.OrdinalIgnoreCase) == 0)
							this.mStreamWriter.Write("&");
						else
						if (string.Compare(navigator.LocalName, "NoBreak", StringComparison.OrdinalIgnoreCase) == 0)
						{ // we can't do anything about it
						}
						else
						if (navigator.HasChildren && string.Compare(navigator.LocalName, "Text", StringComparison.OrdinalIgnoreCase) == 0)
						{
							// In plain text the escaping flag changes nothing: both branches write
							// the inner XML after Transmuter.UnescapeXml.
							if (Transmuter.DetermineDisableOutputEscapingAttribute(navigator))
							{
								this.mStreamWriter.Write(
									Transmuter.UnescapeXml(navigator.InnerXml));
							}
							else
							{
								this.mStreamWriter.Write(
									Transmuter.UnescapeXml(navigator.InnerXml));
							}
						}
						else
						if (string.Compare(navigator.LocalName, "ResetMappingContext", StringComparison.OrdinalIgnoreCase) == 0 ||
							string.Compare(navigator.LocalName, "MappingContext", StringComparison.OrdinalIgnoreCase) == 0)
						{
							// The context is pushed before the children and popped after them, so
							// text inside this element is mapped under it and the previous context
							// is back in place for later siblings.
							this.PushMappingContext(navigator);
							if (navigator.HasChildren)
							{
								// Children are walked on a clone so the caller's navigator stays
								// on the current element.
								XPathNavigator newNavigator = navigator.Clone();
								if (newNavigator.MoveToFirstChild())
								{
									do
									{
										this.WriteNavigator(newNavigator);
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
						// Elements outside the namespace write no tags and only their descendants
						// are output, so an element with no child nodes contributes nothing.
						if (navigator.HasChildren)
						{
							XPathNavigator newNavigator = navigator.Clone();
							if (newNavigator.MoveToFirstChild())
							{
								do
								{
									this.WriteNavigator(newNavigator);
								}
								while (newNavigator.MoveToNext());
							}
						}
					}
					break;
				case XPathNodeType.Root:
					if (navigator.HasChildren)
					{
						XPathNavigator newNavigator = navigator.Clone();
						if (newNavigator.MoveToFirstChild())
						{
							do
							{
								this.WriteNavigator(newNavigator);
							}
							while (newNavigator.MoveToNext());
						}
					}
					break;
				case XPathNodeType.SignificantWhitespace:
					this.mStreamWriter.Write(navigator.Value);
					break;
				case XPathNodeType.Text:
					// Only text nodes pass through the string map; whitespace nodes are written
					// verbatim.
					this.StringMap.Apply(this.mApplyStrategy, navigator.Value);
					break;
				case XPathNodeType.Whitespace:
					this.mStreamWriter.Write(navigator.Value);
					break;
				default:
					// XPathNodeType.Attribute
					// XPathNodeType.Comment
					// XPathNodeType.Namespace
					// XPathNodeType.ProcessingInstruction
					break;
			}
		}

		public override void WriteDocument(XPathNavigator navigator)
		{
			this.WriteNavigator(navigator);
		}

		public override void Write(XPathNavigator navigator)
		{
			this.WriteNavigator(navigator);
		}

		public override void WriteDocument(XPathNodeIterator iterator)
		{
			while (iterator.MoveNext())
			{
				// Each selected node is written in iterator order, with no separator between
				// nodes.
				this.WriteNavigator(iterator.Current);
			}
		}

		public override void Write(XPathNodeIterator iterator)
		{
			while (iterator.MoveNext())
			{
				this.WriteNavigator(iterator.Current);
			}
		}
	}
}
