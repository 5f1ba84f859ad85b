using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Xsl;

namespace SyveTia.Common.Xml.XPath
{
	/// <summary>
	/// An XPath context that resolves namespace prefixes added with AddNamespace and variables
	/// ($name) added with AddVariable, for expressions bound to it with SetContext.
	/// </summary>
	public class DynamicContext : XsltContext
	{
		private Dictionary<string, IXsltContextVariable> mVariables = new Dictionary<string, IXsltContextVariable>();

		public DynamicContext()
			: base(new NameTable())
		{
		}

		/// <summary>
		/// Compiles an expression that may use variables and prefixes bound later by SetContext.
		/// </summary>
		public static XPathExpression Compile(string xpath)
		{
			return XPathExpression.Compile(xpath);
		}

		/// <summary>
		/// Adds or replaces the variable; the value may be a string, a bool, a number, a node-set
		/// (XPathNodeIterator) or a node (XPathNavigator).
		/// </summary>
		public void AddVariable(string name, object value)
		{
			mVariables[name] = new Variable(name, value);
		}

		public override IXsltContextVariable ResolveVariable(string prefix, string name)
		{
			IXsltContextVariable variable;
			if (!mVariables.TryGetValue(name, out variable))
			{
				throw new XPathException(string.Format("Variable '{0}' is not defined.", name));
			}
			return variable;
		}

		public override IXsltContextFunction ResolveFunction(string prefix, string name, XPathResultType[] argTypes)
		{
			return null;
		}

		public override int CompareDocument(string baseUri, string nextbaseUri)
		{
			return 0;
		}

		public override bool PreserveWhitespace(XPathNavigator node)
		{
			return true;
		}

		public override bool Whitespace
		{
			get { return true; }
		}

		private class Variable : IXsltContextVariable
		{
			private readonly string mName;
			private readonly object mValue;
			private readonly XPathResultType mType;

			public Variable(string name, object value)
			{
				mName = name;
				if (value is string)
				{
					mValue = value;
					mType = XPathResultType.String;
				}
				else if (value is bool)
				{
					mValue = value;
					mType = XPathResultType.Boolean;
				}
				else if (value is XPathNodeIterator)
				{
					mValue = value;
					mType = XPathResultType.NodeSet;
				}
				else if (value is XPathNavigator)
				{
					mValue = value;
					mType = XPathResultType.Navigator;
				}
				else if (value is IConvertible)
				{
					mValue = Convert.ToDouble(value, System.Globalization.CultureInfo.InvariantCulture);
					mType = XPathResultType.Number;
				}
				else
				{
					mValue = Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
					mType = XPathResultType.String;
				}
			}

			public bool IsLocal
			{
				get { return false; }
			}

			public bool IsParam
			{
				get { return false; }
			}

			public XPathResultType VariableType
			{
				get { return mType; }
			}

			public object Evaluate(XsltContext xsltContext)
			{
				XPathNodeIterator iterator = mValue as XPathNodeIterator;
				if (iterator != null)
				{
					// Each evaluation gets a fresh iterator, so the variable can be read again.
					return iterator.Clone();
				}
				return mValue;
			}
		}
	}
}
