/*
 * A named variable with a string value and a UseDocumentValue flag, keyed by its name. It is read
 * from and written to a Variable XML element. mDeclared records whether any setter has actually
 * changed a value or Load has run. Constructors leave it false, so IsDeclared lets callers skip
 * variables that were never filled in.
 */
using System;
using System.Xml;
using System.Xml.XPath;
using SyveTia.Common;
using SyveTia.Publish.Core.Project;

namespace SyveTia.Automap.Core
{
	public class Variable : KeyedObject, ICloneable
	{
		private string mValue;
		private string mName;
		private bool mUseDocumentValue;
		private bool mDeclared;

		public string Name
		{
			get
			{
				return mName;
			}
			set
			{
				if (mName != value)
				{
					mName = value;
					// Only a real change marks the variable declared, so assigning the same name
					// leaves IsDeclared as it was.
					mDeclared = true;
					this.NotifyPropertyChanged(VariablePropertyID.Name);
				}
			}
		}

		public override string Key
		{
			get
			{
				return this.Name;
			}
			set
			{
				// Setting the key goes through Name, so it also marks the variable declared and
				// raises a Name change.
				this.Name = value;
			}
		}

		public string Value
		{
			get
			{
				return mValue;
			}
			set
			{
				if (mValue != value)
				{
					mValue = value;
					mDeclared = true;
					this.NotifyPropertyChanged(VariablePropertyID.Value);
				}
			}
		}
		
		public bool UseDocumentValue
		{
			get { return mUseDocumentValue; }
			set
			{
				if (mUseDocumentValue != value)
				{
					mUseDocumentValue = value;
					mDeclared = true;
					this.NotifyPropertyChanged(ConditionPropertyID.UseDocumentValue);
				}
			}
		}

		/// <summary>
		/// Determines if the variable is actually declared. This lets the UI not persists annoying empty variables
		/// </summary>
		internal bool IsDeclared
		{
			get { return mDeclared; }
		}

		public Variable()
		{
			this.mName = string.Empty;
			this.mValue = string.Empty;
		}
		
		/// <summary>
		/// Neither this constructor nor the projVariable one sets mDeclared, so IsDeclared stays
		/// false until a setter changes something or Load runs.
		/// </summary>
		public Variable(string name, string varValue, bool useDocumentValue)
		{
            this.mName = name;
			this.mValue = varValue;
			this.mUseDocumentValue = useDocumentValue;
		}

		public Variable(SyveTia.Publish.Core.Project.Variable projVariable)
		{
            this.mName = projVariable.Name;
            this.mValue = projVariable.Value;
			this.mUseDocumentValue = projVariable.UseDocumentValue;
		}
		
		public object Clone()
		{
			// The shallow copy also carries the mDeclared flag.
			return this.MemberwiseClone();
		}

		public bool Load(XPathNavigator xPathNav)
		{
			// Load marks the variable declared even when the attributes are absent. Missing name
			// or value attributes come back as empty strings. Because fields are set directly, no
			// change notifications are raised.
			mDeclared = true;

			mName = xPathNav.GetAttribute("name", string.Empty);
			mValue = xPathNav.GetAttribute("value", string.Empty);
			
			string val = xPathNav.GetAttribute("UseDocumentValue", string.Empty);
			// When the attribute is absent the flag keeps its current value. Text that will not
			// parse, such as "yes", sets it to false.
			if (!string.IsNullOrEmpty(val))
				bool.TryParse(val, out mUseDocumentValue);

			return true;
		}

		public void Serialize(XmlWriter writer)
		{
			writer.WriteStartElement("Variable");
			
			writer.WriteAttributeString("name", mName);
			writer.WriteAttributeString("value", mValue);
			// bool.ToString writes "True" or "False", which bool.TryParse in Load reads back.
			writer.WriteAttributeString("UseDocumentValue", mUseDocumentValue.ToString());

			writer.WriteEndElement();
		}
	}
}
