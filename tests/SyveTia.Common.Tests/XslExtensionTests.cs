/*
 * Runs stylesheets through XslCompiledTransform with SyveTia extension objects added to the
 * XsltArgumentList under their NameSpace. It checks MultiSearchReplaceExtension and the Log
 * extension; the last test calls StringUtilities directly. Transform loads a stylesheet string,
 * transforms an input string and returns the text output.
 */
using System.IO;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Xsl;
using SyveTia.Common.Logging;
using SyveTia.Common.Xsl.Extension;
using Xunit;

namespace SyveTia.Common.Tests
{
	public class XslExtensionTests
	{
		private static string Transform(string stylesheet, string input, XsltArgumentList arguments)
		{
			XslCompiledTransform transform = new XslCompiledTransform();
			transform.Load(XmlReader.Create(new StringReader(stylesheet)));
			StringWriter output = new StringWriter();
			transform.Transform(new XPathDocument(new StringReader(input)), arguments, output);
			return output.ToString();
		}

		[Fact]
		public void MultiSearchReplaceRunsFromAStylesheet()
		{
			XsltArgumentList arguments = new XsltArgumentList();
			arguments.AddExtensionObject(MultiSearchReplaceExtension.NameSpace, new MultiSearchReplaceExtension());

			string stylesheet =
				"<xsl:stylesheet version='1.0' xmlns:xsl='http://www.w3.org/1999/XSL/Transform' xmlns:msr='" + MultiSearchReplaceExtension.NameSpace + "'>" +
				"<xsl:output method='text'/>" +
				"<xsl:template match='/'><xsl:value-of select=\"msr:ReplaceAllInString(string(/doc/text), /doc/msr:entry[1])\"/></xsl:template>" +
				"</xsl:stylesheet>";
			string input =
				"<doc xmlns:msr='" + MultiSearchReplaceExtension.NameSpace + "'>" +
				"<text>Hello World</text><msr:entry match='Hello' replacement='Goodbye'/><msr:entry match='World'>Moon</msr:entry></doc>";

			// The expected text needs both entries: Hello is replaced using the replacement
			// attribute, World using the element's text.
			Assert.Equal("Goodbye Moon", Transform(stylesheet, input, arguments));
		}

		[Fact]
		public void LogExtensionWritesToTheUserLog()
		{
			XsltArgumentList arguments = new XsltArgumentList();
			arguments.AddExtensionObject(SyveTia.Common.Xsl.Extension.Log.NameSpace, new SyveTia.Common.Xsl.Extension.Log());
			string stylesheet =
				"<xsl:stylesheet version='1.0' xmlns:xsl='http://www.w3.org/1999/XSL/Transform' xmlns:log='" + SyveTia.Common.Xsl.Extension.Log.NameSpace + "'>" +
				"<xsl:output method='text'/>" +
				"<xsl:template match='/'><xsl:value-of select=\"log:Warning('Missing image ', string(/doc))\"/></xsl:template>" +
				"</xsl:stylesheet>";

			LogEntry received = null;
			// With CaptureThreadLogEvents active, the Warning called from the stylesheet is
			// expected at this logger, its two arguments joined into one message.
			using (Logger logger = new Logger("XslExtensionTests", Audience.User))
			using (new CaptureThreadLogEvents(logger))
			{
				logger.LogEntryAppended += delegate(LogEntry entry) { received = entry; };
				Transform(stylesheet, "<doc>a.png</doc>", arguments);
			}

			Assert.NotNull(received);
			Assert.Equal(Severity.Warning, received.Severity);
			Assert.Equal("Missing image a.png", received.Message);
		}

		[Fact]
		public void StringUtilitiesKeepTextAndReportUnreadableFiles()
		{
			StringUtilities strings = StringUtilities.Singleton;
			Assert.Equal("a+b c", strings.DecodeURI(strings.EncodeURI("a+b c")));
			// Backslash, apostrophe and slash each become an underscore.
			Assert.Equal("dir_file_s_x", strings.SyveTiaHelpContextOrTopic(@"dir\file's/x"));

			string file = Path.GetTempFileName();
			try
			{
				File.WriteAllText(file, "text");
				// An encoding name that cannot be found still yields the text. A missing file
				// yields an empty string rather than an exception.
				Assert.Equal("text", strings.FromFile(file, "no-such-encoding"));
				Assert.Equal("", strings.FromFile(file + ".missing", "utf-8"));
			}
			finally
			{
				File.Delete(file);
			}
		}
	}
}
