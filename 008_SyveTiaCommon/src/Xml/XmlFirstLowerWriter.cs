/*
 * XmlTextWriter that lower-cases only the first character of each element, attribute and qualified
 * local name it writes, leaving the prefix and namespace untouched.
 */
using System;
using System.Xml;
using System.Globalization;

namespace SyveTia.Common.Xml
{
	/// <summary>
	/// Xml writer that lower-cases the first character of element and attribute names.
	/// </summary>
	public class XmlFirstLowerWriter : XmlTextWriter
	{
		public XmlFirstLowerWriter(System.IO.TextWriter w) : base(w)
		{
		}

		public XmlFirstLowerWriter(System.IO.Stream w, System.Text.Encoding encoding) : base(w, encoding)
		{
		}

		public XmlFirstLowerWriter(string filename, System.Text.Encoding encoding) : base(filename, encoding)
		{
		}

		/// <summary>
		/// Returns the name unchanged when it is empty or already starts lower-case, so no copy is
		/// made; otherwise only the first character changes, so Title gives title and URL gives
		/// uRL. Lowering uses the current culture, and a null name throws.
		/// </summary>
		internal static string MakeFirstLower(string name)
		{
			if (name.Length == 0)
			{
				return name;
			}
			if (Char.IsLower(name[0]))
			{
				return name;
			}
			if (name.Length == 1)
			{
				return name.ToLower(CultureInfo.CurrentCulture);
			}
			Char[] charArray = name.ToCharArray();
			charArray[0] = Char.ToLower(charArray[0], CultureInfo.CurrentCulture);
			return new string(charArray);
		}

		#region Overridden methods

		public override void WriteQualifiedName(string localName, string ns)
		{
			base.WriteQualifiedName(MakeFirstLower(localName), ns);
		}

		public override void WriteStartAttribute(string prefix, string localName, string ns)
		{
			base.WriteStartAttribute(prefix, MakeFirstLower(localName), ns);
		}

		public override void WriteStartElement(string prefix, string localName, string ns)
		{
			base.WriteStartElement(prefix, MakeFirstLower(localName), ns);
		}
		#endregion
	}
}
