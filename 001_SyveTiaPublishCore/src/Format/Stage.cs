using System;
using System.Xml;
using System.Xml.XPath;

namespace SyveTia.Publish.Core.Format
{
    /// <summary>
    /// Contains information about one action to perform under one pipeline of a Publishing Engine Output Format.
    /// </summary>
    /// <seealso cref="IStage"/>
    public class Stage : IStage
    {
        /// <summary>
        /// Constructors
        /// </summary>
        internal Stage()
        {
            mType = string.Empty;
            mIsTypeXsl = false;
            mAction = string.Empty;
            mParameters = new Parameters();
        }

        /// <summary>
        /// XSL as type indicator
        /// </summary>
        private const string TypeXSL = "xsl";

        #region IStage Members

        /// <summary>
        /// Gets the type of the command to run for this stage.
        /// Type determines the nature of the command, and how the Action property is interpreted.
        /// It is the target plug-in that reads the information guided by the type.
        /// If this property will have one of "xsl", etc., other values could be added in the future as needed.
        /// </summary>
        /// <value>The string for the type of pipeline being executed.</value>
        public string Type
        {
            get { return mType; }
        }

        /// <summary>
        /// Gets a value indicating whether the stage intends to cause a transformation.
        /// The target (plugin/processor) will be told to transform the input by style, using host name space.
        /// </summary>
        /// <value><c>true</c> if this instance is type XSL; otherwise, <c>false</c>.</value>
        public bool IsTypeXSL
        {
            get { return mIsTypeXsl; }
        }

        /// <summary>
        /// Gets the action to perform.
        /// For type="xsl", this is the URL (absolute or relative to format directory) for the style sheet to apply.
        /// </summary>
        /// <value>The action to perform.</value>
        public string Action
        {
            get { return mAction; }
        }

        /// <summary>
        /// Gets the parameters to use with the command.
        /// This collection may be empty.
        /// </summary>
        /// <value>The parameters to use with the pipeline."</value>
        public IParameters Parameters
        {
            get { return mParameters; }
        }
        #endregion

        /// <summary>
        /// Deserializes the object from the specified XML navigator.
        /// This does not move the xml navigator.
        /// </summary>
        /// <param name="navigator">The XML navigator.</param>
        internal void Deserialize(XPathNavigator navigator)
        {
            // A missing attribute reads as an empty string, because GetAttribute returns "" rather
            // than null.
            mType = navigator.GetAttribute(FormatElements.TypeAttribute, string.Empty);
            // Compared without regard to case, so "XSL" and "xsl" both count as XSL stages. Type
            // itself keeps the text exactly as written in the XML.
            mIsTypeXsl = string.Compare(mType, TypeXSL, StringComparison.OrdinalIgnoreCase) == 0;
            mAction = navigator.GetAttribute(FormatElements.ActionAttribute, string.Empty);
            mParameters.Deserialize(navigator);
        } // Deserialize()

        /// <summary>
        /// Serializes the object to the specified XML writer.
        /// </summary>
        /// <param name="xmlWriter">The XML writer.</param>
        internal void Serialize(XmlWriter xmlWriter)
        {
            // The type and action attributes are always written, even when empty, so a stage read
            // back ends up with the same values.
            xmlWriter.WriteStartElement(FormatElements.Stage, FormatElements.Namespace);
            xmlWriter.WriteAttributeString(FormatElements.TypeAttribute, string.Empty, mType);
            xmlWriter.WriteAttributeString(FormatElements.ActionAttribute, string.Empty, mAction);
            mParameters.Serialize(xmlWriter);
            xmlWriter.WriteEndElement();
        } // Serialize()

        string mType;
        /// <summary>
        /// Indicates this command is directs a transformation by style (if so, the Action is the URL for the style to apply).
        /// </summary>
        bool mIsTypeXsl;
        string mAction;
        Parameters mParameters;
    } // Stage
}
