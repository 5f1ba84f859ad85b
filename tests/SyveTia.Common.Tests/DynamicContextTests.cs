/*
 * Checks that DynamicContext supplies the namespace prefixes and variables of an expression
 * compiled by DynamicContext.Compile once SetContext attaches it. A variable the context lacks is
 * an error at that point.
 */
using System.IO;
using System.Xml.XPath;
using SyveTia.Common.Xml.XPath;
using Xunit;

namespace SyveTia.Common.Tests
{
	public class DynamicContextTests
	{
		[Fact]
		public void VariablesAndPrefixesResolveInACompiledExpression()
		{
			XPathDocument document = new XPathDocument(new StringReader(
				"<Files xmlns='urn:test'><File id='a' type='html'/><File id='b' type='pdf'/><File id='c' type='html'/></Files>"));
			XPathExpression expression = DynamicContext.Compile("//t:File[@type = $type and @id != $skip]/@id");

			DynamicContext context = new DynamicContext();
			context.AddNamespace("t", "urn:test");
			context.AddVariable("type", "html");
			context.AddVariable("skip", "a");
			expression.SetContext(context);

			// Of the three File elements, a is excluded by $skip and b has the wrong type, so only
			// c's id is selected.
			XPathNodeIterator nodes = document.CreateNavigator().Select(expression);
			Assert.True(nodes.MoveNext());
			Assert.Equal("c", nodes.Current.Value);
			Assert.False(nodes.MoveNext());
		}

		[Fact]
		public void AnUndefinedVariableIsAnError()
		{
			XPathExpression expression = DynamicContext.Compile("/a[@id = $missing]");

			XPathException error = Assert.Throws<XPathException>(() => expression.SetContext(new DynamicContext()));
			Assert.Contains("missing", error.Message);
		}
	}
}
