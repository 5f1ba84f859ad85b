/*
 * Holds format settings in a keyed list and adds duplication and XML persistence. Clone hands this
 * collection's own settings to AddRange, whereas Copy adds a clone of each setting to the new
 * collection. Serialize wraps every setting's own output in a Settings element, and Deserialize
 * rebuilds settings from the Setting children of the given node.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.XPath;
using SyveTia.Common;
using SyveTia.Common.Collections;
using SyveTia.Publish.Core.Project;

namespace SyveTia.Automap.Core.Collections
{
    /// <summary>
    /// Strongly typed collection for format settings.
    /// </summary>
    public class FormatSettingCollection : KeyedObjectList<FormatSetting>, ICloneable
	{
		/// <summary>
		/// Initializes a new collection.
		/// </summary>
        public FormatSettingCollection()
		{
		}

		/// <summary>
		/// Initializes a new instance with the specified capacity.
		/// </summary>
		/// <param name="capacity">Initial size of the collection.</param>
        public FormatSettingCollection(int capacity) : base(capacity)
		{
        }

        #region ICloneable Members

        public virtual object Clone()
        {
            FormatSettingCollection clone = new FormatSettingCollection(this.Count);
            clone.AddRange(this);
            return clone;
        }

        #endregion

        public void AddRange(FormatSettingCollection settingCollection)
        {
            InternalAddRange(settingCollection);
        }

        public FormatSettingCollection Copy()
        {
            FormatSettingCollection copyCollection = new FormatSettingCollection(this.Count);
            foreach (FormatSetting setting in this)
            {
                copyCollection.Add(setting.Clone() as FormatSetting);
            }
            return copyCollection;
        }

        #region Serialization
        public void Serialize(XmlWriter writer)
        {
            // The Settings element is written even when the collection is empty, which gives an
            // empty element.
            writer.WriteStartElement("Settings");

            foreach (FormatSetting setting in this)
            {
                setting.Serialize(writer);
            }

            writer.WriteEndElement(); // </Settings>
        }

        public void Deserialize(XPathNavigator nav)
        {
            // Only child elements named Setting in the navigator's own namespace are read; other
            // children are skipped, and a node without them leaves the collection unchanged.
            XPathNodeIterator iter = nav.SelectChildren("Setting", nav.NamespaceURI);
            while (iter.MoveNext())
            {
                FormatSetting setting = new FormatSetting();
                // Each setting is loaded from its element and then appended, so settings keep
                // their document order.
                setting.Load(iter.Current);
                this.Add(setting);
            }
        }

        #endregion Serialization
    }
}
