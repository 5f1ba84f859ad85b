/*
 * Holds one cross-reference format entry made of a key, a text value and a flag choosing the
 * document's own value, and each setter notifies only on an actual change. Serialize and Load map
 * the entry to one element with three attributes, and Load returns null for a blank key. Equality
 * compares all three fields, while the hash uses only the key, so equal entries always hash alike.
 */
using System;
using System.Xml;
using System.Xml.XPath;
using SyveTia.Common;
using System.Diagnostics;

namespace SyveTia.Publish.Core.Project
{
	[DebuggerDisplay("Name = {Name}, UseDocumentValue = {UseDocumentValue} Value = {Value}")]
	public class XRefFormat : SubObjectBase, ICloneable
	{
		public XRefFormat(string key, string xrefValue, bool useDocumentValue)
		{
			mKey = key;
			mValue = xrefValue;
			mUseDocumentValue = useDocumentValue;
		}

		private string mKey;
		public string Key
		{
			get {return mKey;}
			set
			{
				if (mKey != value)
				{
					mKey = value;
					NotifyPropertyChanged(XRefFormatPropertyIDs.Key);
				}
			}
		}

		private string mValue;
		public string Value
		{
			get {return mValue;}
			set
			{
				if (mValue != value)
				{
					mValue = value;
					NotifyPropertyChanged(XRefFormatPropertyIDs.Value);
				}
			}
		}

		private bool mUseDocumentValue;
		public bool UseDocumentValue
		{
			get {return mUseDocumentValue;}
			set
			{
				if (mUseDocumentValue != value)
				{
					mUseDocumentValue = value;
					NotifyPropertyChanged(XRefFormatPropertyIDs.UseDocumentValue);
				}
			}
		}


		internal void Serialize(XmlWriter writer)
		{
			writer.WriteStartElement(Xml.ProjectElements.XRefFormat);
			writer.WriteAttributeString(Xml.ProjectElements.XRefKey, mKey);
			writer.WriteAttributeString(Xml.ProjectElements.XRefValue, mValue);
			// Written as "True" or "False", which Load parses back with Boolean.TryParse.
			writer.WriteAttributeString(Xml.ProjectElements.UseDocumentValue, mUseDocumentValue.ToString());
			writer.WriteEndElement();
		}

		internal static XRefFormat Load(XPathNavigator navigator)
		{
			string key = navigator.GetAttribute(Xml.ProjectElements.XRefKey, String.Empty);
			string value = navigator.GetAttribute(Xml.ProjectElements.XRefValue, String.Empty);
			string useDocument = navigator.GetAttribute(Xml.ProjectElements.UseDocumentValue, String.Empty);

			XRefFormat xrefFormat = null;
			// A missing or whitespace-only key yields null, so callers must skip the element.
			if (key.Trim().Length > 0)
			{
				bool userDocumentValue;
				// A missing or unparsable flag becomes false.
				if (!Boolean.TryParse(useDocument, out userDocumentValue))
				{
					userDocumentValue = false;
				}

				xrefFormat = new XRefFormat(key, value, userDocumentValue);
			}
			return xrefFormat;
		}

		#region ICloneable Members

		public object Clone()
		{
			return new XRefFormat(mKey, mValue, mUseDocumentValue);
		}

		#endregion

		public override bool Equals(object obj)
		{
			if (!(obj is XRefFormat)) 
			{
				return false;
			}
			XRefFormat datum = obj as XRefFormat;
			// string.Equals compares ordinally and treats two null strings as equal.
			return string.Equals(mKey, datum.mKey) && string.Equals(mValue, datum.mValue) && mUseDocumentValue == datum.mUseDocumentValue;
		}

		public override int GetHashCode()
		{
			// Entries that differ only in value or flag share a hash, and Equals then tells them
			// apart.
			return mKey.GetHashCode();
		}
	}
}
