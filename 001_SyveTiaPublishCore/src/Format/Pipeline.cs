using System.Xml;
using System.Xml.XPath;

namespace SyveTia.Publish.Core.Format
{
    /// <summary>
    /// A named pipeline of a format: the pipelines it depends on and the stages it runs.
    /// </summary>
    public class Pipeline : IPipeline
    {
        private string mName;
        private Dependencies mDependencies;
        private Stages mStages;

        internal Pipeline()
        {
            this.mName = string.Empty;
            this.mDependencies = new Dependencies();
            this.mStages = new Stages();
        }

        public string Name
        {
            get { return this.mName; }
        }

        public IDependencies Dependencies
        {
            get { return this.mDependencies; }
        }

        public IStages Stages
        {
            get { return this.mStages; }
        }

        #region Serialization
        /// <summary>
        /// Reads the name attribute and the Depends and Stage children. The navigator is not moved.
        /// </summary>
        internal void Deserialize(XPathNavigator navigator)
        {
            this.mName = navigator.GetAttribute(FormatElements.NameAttribute, string.Empty);
            this.mDependencies.Deserialize(navigator);
            this.mStages.Deserialize(navigator);
        }

        internal void Serialize(XmlWriter xmlWriter)
        {
            xmlWriter.WriteStartElement(FormatElements.Pipeline, FormatElements.Namespace);
            xmlWriter.WriteAttributeString(FormatElements.NameAttribute, string.Empty, this.mName);
            this.mDependencies.Serialize(xmlWriter);
            this.mStages.Serialize(xmlWriter);
            xmlWriter.WriteEndElement();
        }
        #endregion
    }
}
