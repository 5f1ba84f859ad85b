/*
 * Represents one named string setting that writes itself as a single XML element with name and
 * value attributes and duplicates itself through Clone. The name doubles as the key inherited from
 * KeyedObject.
 */
using System;
using System.Xml;
using SyveTia.Common;
using SyveTia.Publish.Core.Project.Xml;
using System.Diagnostics.CodeAnalysis;

namespace SyveTia.Publish.Core.Project
{
    // Immutable
    public class ConfigurationSetting : KeyedObject, IConfigurationSetting, ICloneable
    {
        private string mName;
        private string mValue;

        public string Name
        {
            get { return this.mName; }
            // Goes through Key, so a rename is checked by VerifyKey and raises the key-changed
            // notification.
            set { this.Key = value; }
        }

        public string Value
        {
            get
            {
                return this.mValue;
            }
            set
            {
                // The property-changed notification is raised only when the value actually
                // differs.
                if (this.mValue != value)
                {
                    this.mValue = value;
                    this.NotifyPropertyChanged(ConfigurationSettingPropIDs.Value);
                }
            }
        }

        public override string Key
        {
            get
            {
                return this.mName;
            }
            [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification = "Don't want to include potential fix in this particular copy of branded KV.")]
            set
            {
                // Ordinal comparison, so a change in letter case alone counts as a new key.
                // VerifyKey runs before mName changes, and OnKeyChanged receives the previous
                // name.
                if (String.Compare(this.mName, value, StringComparison.Ordinal) != 0)
                {
                    string strOldKey = this.mName;

                    // key is immutable
                    this.VerifyKey(value);
                    this.mName = value;

                    this.OnKeyChanged(strOldKey);
                }
            }
        }

        /// <summary>
        /// Assigns the fields directly, so construction bypasses VerifyKey and raises no
        /// notifications.
        /// </summary>
        public ConfigurationSetting(string name, string propertyValue)
        {
            this.mName = name;
            this.mValue = propertyValue;
        }

        internal void Serialize(XmlWriter writer)
        {
            writer.WriteStartElement(ProjectElements.ConfigurationSetting);
            writer.WriteAttributeString(ProjectElements.ConfigurationSettingName, this.mName);
            writer.WriteAttributeString(ProjectElements.ConfigurationSettingValue, this.mValue);
            writer.WriteEndElement();
        }

        public object Clone()
        {
            return new ConfigurationSetting(this.mName, this.mValue);
        }

    }
}
