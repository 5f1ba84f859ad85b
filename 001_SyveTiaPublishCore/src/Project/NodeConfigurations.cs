/*
 * Groups the node configuration entries of one Configuration and carries a change ID for the
 * group. Edits bubble upward: IncrementChangeID sets a new ID here and then calls the
 * configuration's, except while the owning project is loading. Serialize writes a wrapper element
 * with the optional change ID and, when entries exist, hands the writer to the entry collection;
 * Load reads the change ID and passes the same navigator to the collection.
 */
using System;
using System.Xml;
using SyveTia.Common.Exceptions;
using SyveTia.Publish.Core.Project.Xml;

namespace SyveTia.Publish.Core.Project
{
    public class NodeConfigurations : ICloneable
    {
        #region Variables
        private Configuration mConfiguration;
        private string mChangeID = string.Empty;
        NodeConfigurationCollection mEntries = null;
        #endregion

        #region Properties
        public Project Project
        {
            get
            {
                Project project = null;

                // Null when no configuration is attached, which lets IncrementChangeID go ahead.
                if (Configuration != null)
                {
                    project = Configuration.Project;
                }
                return project;
            }
        }

        public Configuration Configuration
        {
            get
            {
                return mConfiguration;
            }
            set
            {
                mConfiguration = value;
                // Attaching marks the new configuration as changed; assigning null does nothing
                // further.
                if (Configuration != null)
                {
                    mConfiguration.IncrementChangeID();
                }
            }
        }

        public NodeConfigurationCollection Entries
        {
            get
            {
                return mEntries;
            }
        }
        #endregion

        #region Construction
        public NodeConfigurations()
            : this((Configuration)null)
        {
        }

        public NodeConfigurations(Configuration configuration)
        {
            mConfiguration = configuration;
            mChangeID = string.Empty;
            mEntries = new NodeConfigurationCollection(this);
        }

        /// <summary>
        /// The chained constructor has already built a collection; the body replaces it with a new
        /// one and Sync copies the given entries into it.
        /// </summary>
        public NodeConfigurations(Configuration configuration, NodeConfigurationCollection entries)
            : this()
        {
            mConfiguration = configuration;
            mChangeID = string.Empty;
            mEntries = new NodeConfigurationCollection(this);
            mEntries.Sync(entries);
        }
        #endregion

        #region Public properties
        public string ChangeID
        {
            get
            {
                return mChangeID;
            }
        }
        #endregion

        #region Serialization
        internal void Serialize(XmlWriter writer)
        {
            writer.WriteStartElement(ProjectElements.NodeConfigurations);
            if (mChangeID.Length > 0)
            {
                writer.WriteAttributeString(ProjectElements.ChangeID, mChangeID);
            }
            // With no entries the element is written with at most its change ID attribute.
            if (mEntries.Count > 0)
            {
                mEntries.Serialize(writer);
            }
            writer.WriteEndElement();
        }
        #endregion

        #region Loading

        internal void Load(System.Xml.XPath.XPathNavigator xPathNav)
        {
            mChangeID = xPathNav.GetAttribute(ProjectElements.ChangeID, string.Empty);
            mEntries.Load(xPathNav);
        }

        #endregion

        #region ICloneable Members
        /// <summary>
        /// The copy has no configuration and an empty change ID; its entries are copied through
        /// Sync.
        /// </summary>
        public object Clone()
        {
            return new NodeConfigurations(null, mEntries);
        }
        #endregion

        #region Implementation
        internal void IncrementChangeID()
        {
            if ((Project == null) || (Project.IsLoading == false))
            {
                mChangeID = Utilities.GenerateID();
                if (mConfiguration != null)
                {
                    mConfiguration.IncrementChangeID();
                }
            }
        }

        public void Sync(NodeConfigurations sourceNodeConfigurations)
        {
            // Only entries are synchronised; this object's change ID and configuration stay as
            // they were.
            Entries.Sync(sourceNodeConfigurations.Entries);
        }

        #endregion
    }
}
