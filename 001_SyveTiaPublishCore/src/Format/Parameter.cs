/*
 * Holds one name/value pair of a stage's XML. Parameters.Deserialize creates it with the internal
 * constructor and fills it by calling Deserialize on each matching child element, and Serialize
 * writes it back as a single Parameter element in the format namespace.
 */
using System.Xml;
using System.Xml.XPath;

namespace SyveTia.Publish.Core.Format
{
    /// <summary>
    /// A name/value pair passed to a stage. A missing attribute reads as an empty string.
    /// </summary>
    public class Parameter : IParameter
    {
        private string mName;
        private string mValue;

        /// <summary>
        /// Both fields start empty, so Name and Value never return null, even before Deserialize
        /// runs.
        /// </summary>
        internal Parameter()
        {
            this.mName = string.Empty;
            this.mValue = string.Empty;
        }

        public string Name
        {
            get { return this.mName; }
        }

        public string Value
        {
            get { return this.mValue; }
        }

        #region Serialization
        internal void Deserialize(XPathNavigator navigator)
        {
            this.mName = navigator.GetAttribute(FormatElements.NameAttribute, string.Empty);
            this.mValue = navigator.GetAttribute(FormatElements.ValueAttribute, string.Empty);
        }

        internal void Serialize(XmlWriter xmlWriter)
        {
            xmlWriter.WriteStartElement(FormatElements.Parameter, FormatElements.Namespace);
            // Both attributes are written with no namespace, the same empty namespace Deserialize
            // reads them from, so a value survives a write and a later read.
            xmlWriter.WriteAttributeString(FormatElements.NameAttribute, string.Empty, this.mName);
            xmlWriter.WriteAttributeString(FormatElements.ValueAttribute, string.Empty, this.mValue);
            xmlWriter.WriteEndElement();
        }
        #endregion
    }
}
