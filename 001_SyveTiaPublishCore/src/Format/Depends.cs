/*
 * Represents one pipeline dependency as the text of the pipeline attribute on a depends element.
 * Deserialize stores an empty string when the attribute is absent, and Serialize writes that value
 * back unchanged.
 */
using System.Xml;
using System.Xml.XPath;

namespace SyveTia.Publish.Core.Format
{
    public class Depends : IDepends
    {
        private string mPipeline;

        internal Depends()
        {
            this.mPipeline = string.Empty;
        }

        public string Pipeline
        {
            get { return this.mPipeline; }
        }

        #region Serialization
        internal void Deserialize(XPathNavigator navigator)
        {
            this.mPipeline = navigator.GetAttribute(FormatElements.PipelineAttribute, string.Empty);
        }

        internal void Serialize(XmlWriter xmlWriter)
        {
            xmlWriter.WriteStartElement(FormatElements.Depends, FormatElements.Namespace);
            xmlWriter.WriteAttributeString(FormatElements.PipelineAttribute, string.Empty, this.mPipeline);
            xmlWriter.WriteEndElement();
        }
        #endregion
    }
}
