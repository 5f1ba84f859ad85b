/*
 * A configuration for one document that takes its Target from a parent configuration instead of
 * holding its own. It is built either from a Document, which supplies the ID, or empty, for the
 * collection loader to fill through Load. Load reads the ID attribute and then passes the element
 * to the base class. Serialize writes one DocumentConfig element with the ID and ChangeID, and
 * writes nothing during a stationery save.
 */
using System.Xml.XPath;
using System.Xml;

using SyveTia.Publish.Core.Project.Documents;
using SyveTia.Publish.Core.Project.Xml;

using SyveTia.Common;
using SyveTia.Common.Exceptions;
using SyveTia.Common.Logging;

namespace SyveTia.Publish.Core.Project
{
	public class DocumentConfiguration : Configuration
	{
		#region Fields
		private string mID;
        private readonly Configuration mParentConfig;
        private Document mDocument;
		#endregion

		#region Properties
		public override string ID
		{
			get { return mID; }
		}

	    /// <summary>
	    /// Target is resolved on every read through ParentConfig, so it follows whatever target the
	    /// parent reports at that moment.
	    /// </summary>
	    public override Target Target
		{
			get { return this.ParentConfig.Target; }
		}
        
        public Configuration ParentConfig
        {
            get { return mParentConfig; }
        }

        public Document Document
        {
            get { return mDocument; }
        }
		#endregion

		#region Constructors
        /// <summary>
        /// Used when loading from XML: ID stays null until Load sets it, and Document stays null
        /// because Load never assigns it.
        /// </summary>
        internal DocumentConfiguration( Configuration parentConfig) : base(parentConfig.Target)
		{
            mParentConfig = parentConfig;
            
			mID = null;
            this.mDocument = null;
		}

        public DocumentConfiguration( Document doc, Configuration parentConfig) : base(parentConfig.Target)
        {
            mParentConfig = parentConfig;
            
            mID = doc.DocumentID;
            mDocument = doc;
        }

	    /// <summary>
	    /// The copy keeps the ID, the parent configuration and the document, so Target on a clone
	    /// resolves through the same ParentConfig.
	    /// </summary>
	    internal DocumentConfiguration( DocumentConfiguration config) : base(config)
		{
			mID = config.mID;
			mParentConfig = config.mParentConfig;
			mDocument = config.mDocument;
		}
		#endregion

		#region Methods
	    internal override void Load( XPathNavigator nodeNavigator)
		{
			// The ID is read before base.Load runs; a missing attribute yields an empty string
			// rather than null.
			this.mID = nodeNavigator.GetAttribute( ProjectElements.ConfigurationID, string.Empty);
			base.Load( nodeNavigator);
		}

		internal override void Serialize( XmlWriter writer, SaveSettings settings)
		{
            if( settings.SaveAsStationery )
                return; // DocumentConfigurations are not serialized as part of the whole stationery object - but are serialized individually

			writer.WriteStartElement( ProjectElements.DocumentConfig);
			writer.WriteAttributeString( ProjectElements.ConfigurationID, this.mID);
			// ChangeID is stored as its ToString text, so Load has to parse that same form back.
			writer.WriteAttributeString( ProjectElements.ChangeID, 
				this.ChangeID.ToString() );

			base.Serialize( writer, settings);
			writer.WriteEndElement(); // close DocumentConfig tag
		}

		public override object Clone() { return new DocumentConfiguration( this); }
		#endregion Methods
	}
}
