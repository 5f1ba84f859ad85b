/*
 * Keyed list of configuration settings that loads from XML, writes to XML, and can be brought into
 * line with another collection. Load appends one setting per child element, and Serialize writes
 * the settings sorted by name. Both Sync methods first remove settings absent from the source,
 * then update the remaining ones or add clones of new ones.
 */
using System;
using System.Xml.XPath;
using SyveTia.Common;
using SyveTia.Common.Collections;
using SyveTia.Publish.Core.Project.Xml;

namespace SyveTia.Publish.Core.Project
{
    public class ConfigurationSettingCollection : KeyedObjectList<ConfigurationSetting>, IConfigurationSettingCollection, ICloneable
    {
        public ConfigurationSettingCollection()
            : base()
        {
        }

        public ConfigurationSettingCollection(Int32 capacity)
            : base(capacity)
        {
        }

        /// <summary>
        /// Copy clones each setting individually, whereas Clone below passes this collection itself
        /// to AddRange.
        /// </summary>
        public ConfigurationSettingCollection Copy()
        {
            ConfigurationSettingCollection retObj = new ConfigurationSettingCollection(this.Count);
            foreach (ConfigurationSetting setting in this)
            {
                retObj.Add((ConfigurationSetting)setting.Clone());
            }
            return retObj;
        }

        /// <summary>
        /// Missing name or value attributes read as empty strings.
        /// </summary>
        public void Load(XPathNavigator xPathNav)
        {
            XPathNodeIterator settingsIterator = xPathNav.SelectChildren(ProjectElements.ConfigurationSetting,
                ProjectElements.Namespace);

            while (settingsIterator.MoveNext())
            {
                string name, propertyValue;

                name = settingsIterator.Current.GetAttribute(ProjectElements.ConfigurationSettingName, String.Empty);
                propertyValue = settingsIterator.Current.GetAttribute(ProjectElements.ConfigurationSettingValue,
                    String.Empty);

                ConfigurationSetting setting = new ConfigurationSetting(name, propertyValue);
                this.InternalAdd(setting);
            }
        }

        public virtual void Serialize(System.Xml.XmlWriter writer)
        {
            if (this.Count > 0)
            {
                writer.WriteStartElement(ProjectElements.ConfigurationSettings);

                // Names are collected and sorted with Array.Sort before writing, so the output
                // order does not depend on insertion order; settings added as b then a are written
                // a first. Each setting is then fetched again by its key.
                String[] keys = new String[this.Count];
                int iCount = 0;
                foreach (ConfigurationSetting setting in this)
                {
                    keys[iCount] = setting.Name;
                    iCount++;
                }
                Array.Sort(keys);

                for (iCount = 0; iCount < keys.Length; iCount++)
                {
                    this[keys[iCount]].Serialize(writer);
                }

                writer.WriteEndElement();
            }
        }

        public object Clone()
        {
            ConfigurationSettingCollection collection = new ConfigurationSettingCollection(this.Count);
            collection.AddRange(this);

            return collection;
        }

        IConfigurationSetting IConfigurationSettingCollection.this[string key]
        {
            get
            {
                return (IConfigurationSetting)this[key];
            }
        }

        /// <summary>
        /// Makes this collection match the source. Entries whose key is absent from the source are
        /// removed, walking backwards so that RemoveAt does not shift entries not yet visited.
        /// Existing entries then take the source value, and missing ones are added as clones.
        /// Example: this {a=1, b=2} synced with source {b=3, c=4} becomes {b=3, c=4}.
        /// </summary>
        public void Sync(ConfigurationSettingCollection settings)
        {
            // remove if not found in settings
            for (int i = this.Count - 1; i >= 0; i--)
            {
                ConfigurationSetting setting = this[i];
                if (!settings.ContainsKey(setting.Key))
                {
                    this.RemoveAt(i);
                }
            }

            foreach (ConfigurationSetting setting in settings)
            {
                if (this.ContainsKey(setting.Key))
                {
                    ConfigurationSetting projSetting = this[setting.Key];
                    if (projSetting.Value != setting.Value)
                    {
                        projSetting.Value = setting.Value;
                    }
                }
                else
                {
                    this.Add(setting.Clone() as ConfigurationSetting);
                }
            }
        }

        /// <summary>
        /// Removes and adds entries exactly as Sync does, but an existing entry takes the source
        /// value only when its own value is null or empty. For example, a local x=2 stays 2, while
        /// a local x with an empty value becomes the source's 1.
        /// </summary>
        public void SyncPreservingExistingValues(ConfigurationSettingCollection settings)
        {
            // remove if not found in settings
            for (int i = this.Count - 1; i >= 0; i--)
            {
                ConfigurationSetting setting = this[i];
                if (!settings.ContainsKey(setting.Key))
                {
                    this.RemoveAt(i);
                }
            }

            foreach (ConfigurationSetting setting in settings)
            {
                if (this.ContainsKey(setting.Key))
                {
                    ConfigurationSetting projSetting = this[setting.Key];
                    if ((projSetting.Value != setting.Value) && String.IsNullOrEmpty(projSetting.Value))
                    {
                        projSetting.Value = setting.Value;
                    }
                }
                else
                {
                    this.Add(setting.Clone() as ConfigurationSetting);
                }
            }
        }
    }
}
