/*
 * Holds the project's deploy destinations as a Hashtable that maps each destination name to its
 * IDeploySetting, with typed wrappers over the untyped IDictionary members. Serialize writes one
 * DeploySetting element per entry with its name and Action attributes, then lets the setting write
 * its own content. Load reads those elements back, picks a setting class from the Scheme or Action
 * attribute through CreateSettingForAction, and keeps only the settings that deserialize
 * successfully. Clone and the copy constructor share setting objects with the source, Copy clones
 * each setting, and Synchronized wraps the same table.
 */
using System;
using System.Collections;
using System.IO;
using System.Xml;
using System.Xml.XPath;
using SyveTia.Common;
using SyveTia.Common.Logging;
using SyveTia.Publish.Core;
using SyveTia.Publish.Core.Project;
using SyveTia.Publish.Core.Project.Xml;

namespace SyveTia.Publish.Core.Deployment
{
    /*************************************************************************
    * Exposes a collection of deployment settings keyed by a user-specified destination name.
    *
    * The design to a large extent mimics System.Collections.Specialized.NameValueCollection, with
    * strongly typed values and serialization and deserialization methods added.
    *************************************************************************/
    public class DeploySettingCollection : IDictionary, ICloneable
    {
        /// <summary>
        /// Action value of destinations that Load drops with a warning instead of loading them.
        /// </summary>
        private const string RETIRED_WEBDAV_ACTION = "http";

        /// <summary>
        /// Keys are destination names and values are IDeploySetting instances; the typed members
        /// enforce this by casting.
        /// </summary>
        protected Hashtable mInnerHash;

        #region Constructors and initializers
        // Constructor copies the elements from the original collection and
        // doesn't copy details like size limit, etc.
        public DeploySettingCollection()
        {
            mInnerHash = new Hashtable();
        }

        /// <summary>
        /// The new table gets its own entries, but the setting objects are shared with the
        /// original.
        /// </summary>
        public DeploySettingCollection(DeploySettingCollection original)
        {
            mInnerHash = new Hashtable(original.mInnerHash);
        }

        public DeploySettingCollectionEnumerator GetEnumerator()
        {
            return new DeploySettingCollectionEnumerator(this);
        }

        System.Collections.IDictionaryEnumerator IDictionary.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        System.Collections.IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Remove(String key)
        {
            mInnerHash.Remove(key);
        }

        void IDictionary.Remove(object key)
        {
            // A key that is not a string throws InvalidCastException from this cast.
            this.Remove((String)key);
        }

        public bool Contains(String key)
        {
            return mInnerHash.Contains(key);
        }

        bool IDictionary.Contains(object key)
        {
            return Contains((String)key);
        }

        public void Clear()
        {
            mInnerHash.Clear();
        }

        public void Add(String key, IDeploySetting value)
        {
            // Hashtable.Add throws ArgumentException when the name already exists; the indexer
            // setter replaces the entry instead.
            mInnerHash.Add(key, value);
        }

        void IDictionary.Add(object key, Object value)
        {
            Add((String)key, (IDeploySetting)value);
        }

        public bool IsReadOnly
        {
            get { return mInnerHash.IsReadOnly; }
        }

        public IDeploySetting this[String key]
        {
            get
            {
                // A missing name returns null rather than throwing.
                return (IDeploySetting)mInnerHash[key];
            }

            set
            {
                mInnerHash[key] = value;
            }
        }

        Object IDictionary.this[Object key]
        {
            get
            {
                return this[(String)key];
            }

            set
            {
                this[(String)key] = (IDeploySetting)value;
            }
        }

        public ICollection Values
        {
            get { return mInnerHash.Values; }
        }

        public ICollection Keys
        {
            get { return mInnerHash.Keys; }
        }

        public bool IsFixedSize
        {
            get { return mInnerHash.IsFixedSize; }
        }

        public void CopyTo(Array array, int index)
        {
            mInnerHash.CopyTo(array, index);
        }

        public bool IsSynchronized
        {
            get { return mInnerHash.IsSynchronized; }
        }

        public int Count
        {
            get { return mInnerHash.Count; }
        }

        public object SyncRoot
        {
            get { return mInnerHash.SyncRoot; }
        }

        public DeploySettingCollection Clone()
        {
            DeploySettingCollection collection = new DeploySettingCollection();
            // Hashtable.Clone is shallow, so both collections share the setting objects; use Copy
            // for independent settings.
            collection.mInnerHash = (Hashtable)mInnerHash.Clone();
            return collection;
        }

        Object ICloneable.Clone()
        {
            return Clone();
        }

        public bool ContainsKey(String key)
        {
            return mInnerHash.ContainsKey(key);
        }

        public bool ContainsValue(IDeploySetting value)
        {
            return mInnerHash.ContainsValue(value);
        }

        public static DeploySettingCollection Synchronized(DeploySettingCollection nonSync)
        {
            DeploySettingCollection collection = new DeploySettingCollection();
            // The wrapper shares the original's table, so changes made through either one show in
            // both.
            collection.mInnerHash = Hashtable.Synchronized(nonSync.mInnerHash);
            return collection;
        }

        /// <summary>
        /// Exposed so the enumerator can walk the table directly.
        /// </summary>
        internal Hashtable InnerHash
        {
			get { return mInnerHash; }
        }

        #endregion // Constructors and Initializers

        public DeploySettingCollection Copy()
        {
            DeploySettingCollection newCollection = new DeploySettingCollection();

            // Iterate through the inner dictionary
            foreach (DictionaryEntry key in this)
            {
                // Add the same key to the copy and its clone
                newCollection.mInnerHash.Add(key.Key, ((IDeploySetting)key.Value).Clone());
            }

            return newCollection;
        }

        // Asks each IDeploySetting object to write its contents out to an XML document
        public void Serialize(string path)
        {
            // The target directory is created first because the FileStream below does not create
            // missing folders.
            string directory = FileUtil.GetDirectoryName(path);
            if (!LongPathIO.DirectoryExists(directory))
            {
                LongPathIO.CreateDirectory(directory);
            }
            // FileMode.Create overwrites an existing file completely.
            using (FileStream stream = new FileStream(path, FileMode.Create))
            using (XmlTextWriter writer = new XmlTextWriter(stream, System.Text.Encoding.UTF8))
            {
                writer.Formatting = Formatting.Indented;
                this.Serialize(writer);
                writer.Close();
            }
        }

        // Asks each IDeploySetting object to write its contents out to an XML document
        public void Serialize(XmlWriter writer)
        {
            writer.WriteStartElement(ProjectElements.DeploySettings);

            // Elements follow the Hashtable's enumeration order, not the order in which
            // destinations were added.
            foreach (DictionaryEntry pair in mInnerHash)
            {
                writer.WriteStartElement(ProjectElements.DeploySetting);
                writer.WriteAttributeString(ProjectElements.DeploySettingName, pair.Key.ToString());
                IDeploySetting setting = (IDeploySetting)pair.Value;
                // Action is written on the element itself so Load can choose the setting class
                // before calling Deserialize.
                writer.WriteAttributeString(ProjectElements.DeploymentAction, setting.Action);
                ((IDeploySetting)pair.Value).Serialize(writer);
                writer.WriteEndElement();
            }

            writer.WriteEndElement();
        }

        // Load deploy settings collection from disk
        public void Load(string path)
        {
            // When the file is missing the collection is left unchanged, not cleared.
            if (LongPathIO.FileExists(path))
            {
                using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    XPathDocument objXPathDoc = new XPathDocument(stream);
                    XPathNavigator objNavigator = objXPathDoc.CreateNavigator();
                    Load(objNavigator);
                }
            }
        }

        // Load the deploy settings from XML
        private void Load(XPathNavigator navigator)
        {
            // Reloading replaces the current contents rather than merging with them.
            mInnerHash.Clear();
            // The "//" path matches DeploySetting elements at any depth in the document.
            XPathNodeIterator sIterator = navigator.Select("//" + ProjectElements.DeploySetting);
            while (sIterator.MoveNext())
            {
                string name = sIterator.Current.GetAttribute(ProjectElements.DeploySettingName, String.Empty);

                // MUST FIRST LOOK FOR SCHEME TO HANDLE PREVIOUS CLASSNAME SCHEMES
                // IN A BACKWARDS COMPATIBLE WAY.
                string action = sIterator.Current.GetAttribute(ProjectElements.Scheme, String.Empty);
                // GetAttribute returns an empty string for a missing attribute, so the
                // DeploymentAction attribute is consulted only when Scheme is absent.
                if (action == String.Empty)
                {
                    action = sIterator.Current.GetAttribute(ProjectElements.DeploymentAction, String.Empty);
                }

                // Destinations using the retired WebDAV transport are dropped at project load.
                if (action == RETIRED_WEBDAV_ACTION)
                {
                    Log.User.Warn(string.Format("Deploy destination '{0}' uses the retired WebDAV ('http') transport and was removed. Recreate it as a Folder or Amazon S3 destination.", name));
                    continue;
                }

				IDeploySetting setting = CreateSettingForAction(action);
				// A setting whose Deserialize returns false is skipped silently; a name that
				// appears twice makes Add throw and stops the load.
				if (setting != null && setting.Deserialize(sIterator.Current))
				{
					Add(name, setting);
				}
			}
        }

		/// <summary>
		/// Maps an action string to a new, empty setting: the folder and S3 actions get their own
		/// classes, and any other string becomes a CustomDeploySetting that carries that action.
		/// </summary>
		internal static IDeploySetting CreateSettingForAction(string action)
		{
			IDeploySetting setting = null;
            if (action == FolderDeploySetting.ACTION)
            {
                setting = new FolderDeploySetting();
            }
            else if (action == S3DeploySetting.ACTION)
            {
                setting = new S3DeploySetting();
            }
            else
            {
                setting = new CustomDeploySetting(action);
            }

			return setting;
		}
    }	

    /*************************************************************************
    * Implements an IDictionaryEnumerator for ease-of-use in GetEnumerator/Enumeration calls
    * from clients that need to know enumerator semantics of DeploySettingCollection.
    *************************************************************************/
	public class DeploySettingCollectionEnumerator : IDictionaryEnumerator
    {
        /// <summary>
        /// Enumerates the collection's inner Hashtable, so its order and its behaviour when the
        /// table changes during iteration come from Hashtable.
        /// </summary>
        private IDictionaryEnumerator innerEnumerator;

        internal DeploySettingCollectionEnumerator(DeploySettingCollection enumerable)
        {
            innerEnumerator = enumerable.InnerHash.GetEnumerator();
        }

		public string Key
        {
            // Keys are cast to string and values to IDeploySetting, matching what the typed Add
            // and indexer store.
            get { return (String)innerEnumerator.Key; }
        }

        object IDictionaryEnumerator.Key
        {
            get { return Key; }
        }

        public IDeploySetting Value
        {
            get { return (IDeploySetting)innerEnumerator.Value; }
        }

        object IDictionaryEnumerator.Value
        {
            get {return Value;}
        }

        public DictionaryEntry Entry
        {
            get { return innerEnumerator.Entry; }
        }

        public void Reset()
        {
            innerEnumerator.Reset();
        }

        public bool MoveNext()
        {
            return innerEnumerator.MoveNext();
        }

        public object Current
        {
            get { return innerEnumerator.Current; }
        }
    }
}
