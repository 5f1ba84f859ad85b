/*
 * Holds one named variable with a text value and a flag choosing the document's own value, and
 * each setter raises a property-change notification only when the new value differs from the
 * stored one. Serialize writes the three fields as attributes of a single element, and Load reads
 * those same attributes back, returning null when the name is blank. Clone copies the three fields
 * into a fresh instance, and CompareTo orders variables by name with an ordinal comparison.
 */
using System;
using System.Xml;
using System.Xml.XPath;
using SyveTia.Common;
using System.Diagnostics;

namespace SyveTia.Publish.Core.Project
{
	[DebuggerDisplay("Name = {Name}, UseDocumentValue = {UseDocumentValue} Value = {Value}")]
	public class Variable : SubObjectBase, IComparable, ICloneable
	{

		public Variable() 
		{
			mName = String.Empty;
			mValue = String.Empty;
			// A default-constructed variable starts with an empty name and value and takes the
			// document value.
			mUseDocumentValue = true;

		}

		public Variable(string name, string variableValue, bool useDocumentValue)
		{
			mName = name;
			mValue = variableValue;
			mUseDocumentValue = useDocumentValue;
		}

		private string mName;
		public string Name
		{
			get{return mName;}
			set
			{
				if(mName != value)
				{
					mName = value;
					NotifyPropertyChanged(VariablePropertyIDs.Name);
				}
			}
		}

		private string mValue;
		public string Value
		{
			get{return mValue;}
			set
			{
				if(mValue != value)
				{
					mValue = value;
					NotifyPropertyChanged(VariablePropertyIDs.Value);
				}
			}
		}

		private bool mUseDocumentValue;
		public bool UseDocumentValue
		{
			get{return mUseDocumentValue;}
			set
			{
				if(mUseDocumentValue != value)
				{
					mUseDocumentValue = value;
					NotifyPropertyChanged(VariablePropertyIDs.UseDocumentValue);
				}
			}
		}

		internal void Serialize(XmlWriter writer)
		{
			writer.WriteStartElement(Xml.ProjectElements.Variable);
			writer.WriteAttributeString(Xml.ProjectElements.VariableName, mName);
			writer.WriteAttributeString(Xml.ProjectElements.VariableValue, mValue);
			// bool.ToString writes "True" or "False", which Boolean.TryParse in Load reads back.
			writer.WriteAttributeString(Xml.ProjectElements.UseDocumentValue, mUseDocumentValue.ToString());
			writer.WriteEndElement();
		}

		internal static Variable Load(XPathNavigator navigator)
		{
			string name = navigator.GetAttribute(Xml.ProjectElements.VariableName, String.Empty);
			string val = navigator.GetAttribute(Xml.ProjectElements.VariableValue, String.Empty);
			string useDocumentValueText = navigator.GetAttribute(Xml.ProjectElements.UseDocumentValue, String.Empty);
			Variable variable = null;
			// GetAttribute returns an empty string for a missing attribute, so Trim is reached
			// with a string; a missing or whitespace-only name yields null, which callers must
			// skip.
			if (name.Trim().Length > 0)
			{
				bool flag;
				// An absent or unparsable flag becomes false, unlike the parameterless
				// constructor's default of true.
				if (! Boolean.TryParse(useDocumentValueText, out flag))
				{
					flag = false;
				}
				variable = new Variable(name, val, flag);
			}
			return variable;
		}

		#region ICloneable Members

		public object Clone()
		{
			return new Variable(mName, mValue, mUseDocumentValue);
		}

		#endregion

		#region IComparable Members

		public int CompareTo(object obj)
		{
			if (obj is Variable) 
			{
				Variable variable = obj as Variable;
				// Ordinal comparison orders by UTF-16 code units, so "B" (0x42) sorts before "a"
				// (0x61).
				return string.CompareOrdinal(mName, variable.mName);
			}
			throw new ArgumentNullException("obj", "object is not of type Variable");
		}

		#endregion
	}
}
