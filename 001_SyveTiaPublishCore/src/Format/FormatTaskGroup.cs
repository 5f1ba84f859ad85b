namespace SyveTia.Publish.Core.Format
{
    using System.Xml;
    using System.Xml.XPath;

    /// <summary>
    /// Contains information about an task group in a Publishing Engine output format definition.
    /// </summary>
    /// <see cref="IFormatTaskGroup"/>
    public class FormatTaskGroup : IFormatTaskGroup
    {
        internal FormatTaskGroup()
        {
            mName = string.Empty;
            mStringID = string.Empty;
            mTasks = new FormatTaskList();
        }

        #region IFormatTaskGroup Members
        /// <summary>
        /// Gets the name of the formatTaskGroup.
        /// </summary>
        /// <value>The name of the formatTaskGroup.</value>
        public string Name
        {
            get { return mName; }
        }

        /// <summary>
        /// Gets the string ID for the name of the pipeline.
        /// </summary>
        /// <value>The string ID for the name of the pipeline.</value>
        internal string StringID
        {
            get { return mStringID; }
        }

        /// <summary>
        /// Gets the list of Tasks.
        /// <see cref="IFormatTask"/>
        /// <see cref="IFormatTaskList"/>
        /// </summary>
        /// <value>The list of formatTasks.</value>
        public IFormatTaskList Tasks
        {
            get { return mTasks;  }
        }
        #endregion

        /// <summary>
        /// The navigator is not moved. The tasks are read from this element's direct task children.
        /// </summary>
        internal void Deserialize(XPathNavigator navigator)
        {
            mName = navigator.GetAttribute(FormatElements.NameAttribute, string.Empty);
            mStringID = navigator.GetAttribute(FormatElements.StringIDAttribute, string.Empty);
            mTasks.Deserialize(navigator);
        } // Deserialize()

        internal void Serialize(XmlWriter xmlWriter)
        {
            // The tasks are written inside this group's element, because FormatTaskList writes no
            // wrapper of its own.
            xmlWriter.WriteStartElement(FormatElements.TaskGroup, FormatElements.Namespace);
            xmlWriter.WriteAttributeString(FormatElements.NameAttribute, string.Empty, mName);
            xmlWriter.WriteAttributeString(FormatElements.StringIDAttribute, string.Empty, mStringID);
            mTasks.Serialize(xmlWriter);
            xmlWriter.WriteEndElement();
        } // Serialize()

        string mName;
        string mStringID;
        FormatTaskList mTasks;
    } // FormatTaskGroup
}
