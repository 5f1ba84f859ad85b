/*
 * Holds one name/value entry of a node configuration collection, keyed by its name, and records
 * each edit with a freshly generated change ID that is pushed up to the owning collection. The
 * Name and Value setters are the edit path; Load, the constructors and Clone assign fields
 * directly, so they neither generate IDs nor notify. Serialize and Load mirror each other: one
 * element with name and value attributes, plus the change ID only when it is non-empty.
 */
using System;
using System.Xml;
using SyveTia.Common;
using SyveTia.Common.Exceptions;
using SyveTia.Publish.Core.Project.Xml;

namespace SyveTia.Publish.Core.Project
{
    public class NodeConfigurationEntry : KeyedObject, ICloneable
    {
        #region Members
        private NodeConfigurationEntryCollection mNodeConfigurationEntryCollection;
        private string mName;
        private string mValue;
        private string mChangeID;
        #endregion

        #region Properties
        /// <summary>
        /// Resolves through the owning collection and is null for a detached entry, which
        /// IncrementChangeID treats the same as a project that is not loading.
        /// </summary>
        public Project Project
        {
            get 
            {
                Project project = null;

                if (mNodeConfigurationEntryCollection != null)
                {
                    project = mNodeConfigurationEntryCollection.Project;
                }
                return project;
            }
        }

        public NodeConfigurationEntryCollection NodeConfigurationEntryCollection
        {
            get
            {
                return mNodeConfigurationEntryCollection;
            }
            set
            {
                mNodeConfigurationEntryCollection = value;
                // Attaching marks the new collection as changed; setting null leaves the previous
                // collection's change ID as it was.
                if (mNodeConfigurationEntryCollection != null)
                {
                    mNodeConfigurationEntryCollection.IncrementChangeID();
                }
            }
        }

        public string Name
        {
            get
            {
                return mName;
            }
            set
            {
                // Assigning the same name does nothing. VerifyKey runs before the assignment, so
                // if it throws the old name stays; the old key is handed to OnKeyChanged only
                // after the new one is stored.
                if (value != mName)
                {
                    VerifyKey(value);
                    string origKey = mName;
                    mName = value;
                    IncrementChangeID();
                    OnKeyChanged(origKey);
                }
            }
        }

        public string Value
        {
            get
            {
                return mValue;
            }
            set
            {
                // Assigning the current value does nothing: no new change ID and no property
                // notification.
                if (mValue != value)
                {
                    mValue = value;
                    IncrementChangeID();
                    NotifyPropertyChanged(NodeConfigurationEntryPropertyID.Value);
                }
            }
        }

        public string ChangeID
        {
            get
            {
                return mChangeID;
            }
        }
        #endregion

        #region Construction
        internal NodeConfigurationEntry()
            : this((NodeConfigurationEntryCollection)null)
        {
        }

        public NodeConfigurationEntry(NodeConfigurationEntryCollection adapterConfigurationEntryCollection)
        {
            mNodeConfigurationEntryCollection = adapterConfigurationEntryCollection;
            mName = String.Empty;
            mValue = String.Empty;
            mChangeID = String.Empty;
        }

        /// <summary>
        /// Chains through the internal constructor, then overwrites all four fields; the name is
        /// stored without going through VerifyKey.
        /// </summary>
        public NodeConfigurationEntry(NodeConfigurationEntryCollection adapterConfigurationEntryCollection, string name, string value)
            : this()
        {
            mNodeConfigurationEntryCollection = adapterConfigurationEntryCollection;
            mName = name;
            mValue = value;
            mChangeID = String.Empty;
        }
        #endregion

        #region Serialization
        internal void Serialize(XmlWriter writer)
        {
            writer.WriteStartElement(ProjectElements.NodeConfigurationEntry);
            writer.WriteAttributeString(ProjectElements.NodeConfigurationEntryName, mName);
            writer.WriteAttributeString(ProjectElements.NodeConfigurationEntryValue, mValue);
            // An empty change ID is left out; Load then reads the missing attribute back as an
            // empty string, since XPathNavigator.GetAttribute returns String.Empty when the
            // attribute is absent.
            if (mChangeID.Length > 0)
            {
                writer.WriteAttributeString(ProjectElements.ChangeID, mChangeID);
            }
            writer.WriteEndElement();
        }
        #endregion

        #region Loading
        internal void Load(System.Xml.XPath.XPathNavigator xPathNav)
        {
            // Fields are set directly rather than through the setters, so loading neither
            // regenerates the change ID nor raises key or property notifications.
            mName = xPathNav.GetAttribute(ProjectElements.NodeConfigurationEntryName, String.Empty);
            mValue = xPathNav.GetAttribute(ProjectElements.NodeConfigurationEntryValue, String.Empty);
            mChangeID = xPathNav.GetAttribute(ProjectElements.ChangeID, String.Empty);
        }
        #endregion

        #region ICloneable Members

        /// <summary>
        /// The copy starts with an empty change ID rather than this entry's.
        /// </summary>
        public object Clone()
        {
            // The cloned entry should not be added to any collections at this time, clone
            // returns an entry that is a copy of this entry it is not automatically added to the collection!!!!
            return new NodeConfigurationEntry(null, mName, mValue);
        }
        #endregion

        #region KeyedObject overrides
        public override string Key
        {
            get
            {
                return Name;
            }
            set
            {
                Name = value;
            }
        }
        #endregion

        #region Implementation
        internal void IncrementChangeID()
        {
            // While the owning project is loading the change ID is left alone; a detached entry,
            // or one whose project is not loading, gets a new ID and the owning collection is
            // bumped as well.
            if ((Project == null) || (Project.IsLoading == false))
            {
                mChangeID = Utilities.GenerateID();
                if (mNodeConfigurationEntryCollection != null)
                {
                    mNodeConfigurationEntryCollection.IncrementChangeID();
                }
            }
        }

        internal void Sync(NodeConfigurationEntry sourceNodeConfigurationEntry)
        {
            // Copies through the setters, so each differing field counts as an edit; if the name
            // check throws, Value is not copied.
            Name = sourceNodeConfigurationEntry.Name;
            Value = sourceNodeConfigurationEntry.Value;
        }

        #endregion
    }
}
