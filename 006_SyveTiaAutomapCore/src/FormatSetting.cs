using System;
using System.Xml;
using System.Xml.XPath;
using SyveTia.Common;

namespace SyveTia.Automap.Core
{
    /// <summary>
    /// Mutable copy of a format setting.  It is used to modify these settings
    /// for a Job independent from the original setting associated with a Format.
    /// </summary>
	public class FormatSetting : KeyedObject, ICloneable
	{

        #region Member Variables
        private string mName;
        private string mValue;
        #endregion

        #region Properties
        /// <summary>
		/// Gets name of the setting.
		/// </summary>
		public string Name
		{
			get { return mName; }
            set { mName = value; }
		}

        /// <summary>
        /// Gets value of the setting.
        /// </summary>
        public string Value
        {
            get { return mValue; }
            set { mValue = value; }
        }
        #endregion

        #region Object Properties
        /// <summary>
        /// The setting is keyed by its name, so renaming it changes its key.
        /// </summary>
        public override string Key
        {
            get { return this.Name; }
            set { this.Name = value; }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Class constructor.
        /// </summary>
        public FormatSetting()
        {
            mName = string.Empty;
            mValue = string.Empty;
        }

        /// <summary>
        /// Class constructor.
        /// </summary>
        /// <param name="name">The setting name.</param>
        /// <param name="value">The setting value.</param>
        public FormatSetting(string name, string value)
        {
            this.mName = name;
            this.mValue = value;
        }
        #endregion

        public object Clone()
        {
            return this.MemberwiseClone();
        }

        public void Serialize(XmlWriter writer)
        {
            writer.WriteStartElement("Setting");
            writer.WriteAttributeString("name", mName);
            writer.WriteAttributeString("value", mValue);
            writer.WriteEndElement();
        }

        public void Load(XPathNavigator xPathNav)
        {
            this.mName = xPathNav.GetAttribute("name", string.Empty);
            // A missing attribute loads as an empty string rather than null.
            this.mValue = xPathNav.GetAttribute("value", string.Empty);
        }
	}
}
