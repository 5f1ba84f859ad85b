/*
 * Holds per-adapter configuration settings for a project as a tree. AdapterConfigurations owns an
 * AdapterConfigurationCollection of named AdapterConfiguration objects, and each of those owns an
 * AdapterConfigurationEntryCollection of name/value AdapterConfigurationEntry items. Every level
 * keeps a back-reference to its parent and reaches the Project through that chain. Edits call
 * IncrementChangeID, which regenerates change IDs on the way up to the project and is skipped
 * while the project is loading. Load reads XML top-down, Serialize writes elements sorted by name,
 * and Sync reconciles one tree against another by key. GetToolAdapterConfiguration flattens one
 * adapter's entries into a dictionary and fills gaps with defaults from trait files loaded once
 * per process.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Xml;
using System.Xml.XPath;
using SyveTia.Common;
using SyveTia.Common.Collections;
using SyveTia.Publish.Core.Project.Xml;
using SyveTia.Tools;

#pragma warning disable 1591

namespace SyveTia.Publish.Core.Project
{
    /// <summary>
    /// A named group of configuration entries for one adapter, keyed by its Name inside the owning
    /// AdapterConfigurationCollection.
    /// </summary>
    public class AdapterConfiguration : KeyedObject, ICloneable
    {
        /// <summary>
        /// Back-reference to the owning collection; it is null for objects made by Clone until Sync
        /// attaches them through the AdapterConfigurationCollection setter.
        /// </summary>
        private AdapterConfigurationCollection mAdapterConfigurationCollection;
        private string mName;
        /// <summary>
        /// Empty until the first change or a load that supplies one; Serialize omits the attribute
        /// while it is empty.
        /// </summary>
        private string mChangeID;
        private AdapterConfigurationEntryCollection mEntries;

        /// <summary>
        /// Resolves the project through collection, then AdapterConfigurations, then Project, and
        /// returns null as soon as any link in that chain is missing.
        /// </summary>
        public Project Project
        {
            get
            {
                Project project = null;
                if (mAdapterConfigurationCollection != null)
                {
                    project = mAdapterConfigurationCollection.Project;
                }

                return project;
            }
        }

        public AdapterConfigurationCollection AdapterConfigurationCollection
        {
            get { return mAdapterConfigurationCollection; }
            // Attaching to a parent bumps the parent chain's change IDs rather than this object's
            // own ID; Sync relies on this when it adds cloned configurations.
            set
            {
                mAdapterConfigurationCollection = value;

                if(mAdapterConfigurationCollection != null)
                {
                    mAdapterConfigurationCollection.IncrementChangeID();
                }
            }
        }

        public string Name
        {
            get { return mName; }
            set
            {
                // Assigning the current name again skips validation and all change notifications.
                if (value != mName)
                {
                    // Validation runs before the field is assigned, and the previous key is kept
                    // so OnKeyChanged receives it after the new name is stored.
                    VerifyKey(value);
                    string oldKey = mName;
                    mName = value;

                    IncrementChangeID();
                    OnKeyChanged(oldKey);
                }
            }
        }

        public AdapterConfigurationEntryCollection Entries
        {
            get { return mEntries; }
        }

        /// <summary>
        /// Creates a detached configuration with no parent collection.
        /// </summary>
        internal AdapterConfiguration()
            : this(null)
        {
        }

        public AdapterConfiguration(AdapterConfigurationCollection adapterConfigurationCollection)
        {
            mAdapterConfigurationCollection = adapterConfigurationCollection;
            mName = string.Empty;
            mChangeID = string.Empty;
            mEntries = new AdapterConfigurationEntryCollection(this);
        }

        /// <summary>
        /// Entries are copied by Sync into a freshly created, empty collection, so every source
        /// entry is cloned and added; the result shares no entry objects with the collection passed
        /// in.
        /// </summary>
        public AdapterConfiguration(AdapterConfigurationCollection adapterConfigurationCollection, string name, AdapterConfigurationEntryCollection entries)
            : this()
        {
            mAdapterConfigurationCollection = adapterConfigurationCollection;
            mName = name;
            mChangeID = string.Empty;
            mEntries = new AdapterConfigurationEntryCollection(this);
            mEntries.Sync(entries);
        }

        /// <summary>
        /// Writes one configuration element: the name is always written, the change ID only when
        /// non-empty, and the entries only when there is at least one.
        /// </summary>
        internal void Serialize(XmlWriter writer)
        {
            writer.WriteStartElement(ProjectElements.AdapterConfiguration);

            writer.WriteAttributeString(ProjectElements.AdapterConfigurationName, mName);
            if (mChangeID.Length > 0)
            {
                writer.WriteAttributeString(
                    ProjectElements.ChangeID, mChangeID);
            }

            if (mEntries.Count > 0)
            {
                mEntries.Serialize(writer);
            }

            writer.WriteEndElement();
        }

        /// <summary>
        /// Assigns fields directly instead of using the Name setter, so loading neither validates
        /// the key nor generates change IDs; a missing attribute yields an empty string from
        /// GetAttribute.
        /// </summary>
        internal void Load(XPathNavigator xPathNav)
        {
            mName = xPathNav.GetAttribute(ProjectElements.AdapterConfigurationName, string.Empty);

            mChangeID = xPathNav.GetAttribute(ProjectElements.ChangeID, string.Empty);

            // Entry elements are read as children of the same node that carries this
            // configuration's attributes.
            mEntries.Load(xPathNav);
        }

        /// <summary>
        /// The copy has no parent and a fresh entry collection. Because each entry added during the
        /// copy bumps the chain and Project is null, a copy that has at least one entry ends up
        /// with a newly generated change ID rather than the source's ID.
        /// </summary>
        public object Clone()
        {
            return new AdapterConfiguration(null, mName, mEntries);
        }

        /// <summary>
        /// Repeats the Name setter logic, so renaming through Key or Name has the same validation
        /// and notification effects.
        /// </summary>
        public override string Key
        {
            get { return mName; }
            set
            {
                if (value != mName)
                {
                    VerifyKey(value);
                    string oldKey = mName;
                    mName = value;

                    IncrementChangeID();
                    OnKeyChanged(oldKey);
                }
            }
        }

        /// <summary>
        /// Generates a new ID and then forwards the change to the owning collection. Loading is
        /// detected only through a reachable Project, so a detached object (Project null) always
        /// regenerates its ID.
        /// </summary>
        internal void IncrementChangeID()
        {
            if (Project == null || !Project.IsLoading)
            {
                mChangeID = Utilities.GenerateID();
                if (mAdapterConfigurationCollection != null)
                {
                    mAdapterConfigurationCollection.IncrementChangeID();
                }
            }
        }

        /// <summary>
        /// Renames through the Name setter, so a rename is validated and notified only when the
        /// name actually differs; then the entries are reconciled.
        /// </summary>
        internal void Sync(AdapterConfiguration sourceAdapterConfiguration)
        {
           Name = sourceAdapterConfiguration.Name;

           Entries.Sync(sourceAdapterConfiguration.Entries);
        }
    }

    /// <summary>
    /// Keyed list of adapter configurations belonging to one AdapterConfigurations root; it has no
    /// change ID of its own and only forwards changes upward.
    /// </summary>
    public class AdapterConfigurationCollection : KeyedObjectList<AdapterConfiguration>, ICloneable
    {
        private AdapterConfigurations mAdapterConfigurations;

        public AdapterConfigurationCollection(AdapterConfigurations adapterConfigurations)
        {
            mAdapterConfigurations = adapterConfigurations;
        }

        public AdapterConfigurationCollection(AdapterConfigurations adapterConfigurations, int capacity)
            : base(capacity)
        {
            mAdapterConfigurations = adapterConfigurations;
        }

        public Project Project
        {
            get
            {
                Project project = null;
                if (mAdapterConfigurations != null)
                {
                    project = mAdapterConfigurations.Project;
                }

                return project;
            }
        }

        public AdapterConfigurations AdapterConfigurations
        {
            get { return mAdapterConfigurations; }
            set
            {
                mAdapterConfigurations = value;
                if(mAdapterConfigurations != null)
                {
                    mAdapterConfigurations.IncrementChangeID();
                }
            }
        }

        /// <summary>
        /// Only structural changes (reset, add, delete) raise the Entries property change and bump
        /// change IDs; edits inside an item reach the chain through that item's own
        /// IncrementChangeID.
        /// </summary>
        protected override void OnListChanged(object sender, ListChangedEventArgs changedEvent)
        {
            base.OnListChanged(sender, changedEvent);
            switch (changedEvent.ListChangedType)
            {
                case ListChangedType.Reset:
                case ListChangedType.ItemAdded:
                case ListChangedType.ItemDeleted:
                    {
                        NotifyPropertyChanged(new PropertyChangeInfo(sender, CollectionPropertyIDs.Entries, null));
                        IncrementChangeID();
                        break;
                    }
                default:
                    break;
            }
        }
 
        /// <summary>
        /// Appends one configuration per matching child element without clearing existing items;
        /// each item is created with this collection as parent so its Project lookup works during
        /// the load.
        /// </summary>
        public void Load(XPathNavigator xPathNav)
        {
            XPathNodeIterator fileIter = xPathNav.SelectChildren(ProjectElements.AdapterConfiguration, ProjectElements.Namespace);
            while (fileIter.MoveNext())
            {
                AdapterConfiguration adapterConfiguration = new AdapterConfiguration(this);
                adapterConfiguration.Load(fileIter.Current);
                this.Add(adapterConfiguration);
            }
        }

        /// <summary>
        /// Writes configurations in name order so the output does not depend on insertion order;
        /// for example, items added as "b" then "a" are written "a" then "b".
        /// </summary>
        public void Serialize(XmlWriter writer)
        {
            string[] sortedArray = new string[Count];
            int ndx = 0;
            foreach (AdapterConfiguration adapterConfiguration in this)
            {
                sortedArray[ndx] = adapterConfiguration.Name;
                ++ndx;
            }
            // Array.Sort on strings uses the default culture-sensitive comparer, and the keyed
            // indexer below looks each name back up, which works because Key returns the same
            // field as Name.
            Array.Sort(sortedArray);
            for (ndx = 0; ndx < sortedArray.Length; ++ndx)
            {
                this[sortedArray[ndx]].Serialize(writer);
            }
        }

        /// <summary>
        /// Builds a detached collection (null parent) pre-sized to Count and fills it with this
        /// collection's items through AddRange.
        /// </summary>
        public object Clone()
        {
            AdapterConfigurationCollection adapterConfigurationCollection = new AdapterConfigurationCollection(null, Count);
            adapterConfigurationCollection.AddRange(this);
            return adapterConfigurationCollection;
        }

        /// <summary>
        /// With no change ID of its own, this only passes the change on to the root, and does
        /// nothing during a project load.
        /// </summary>
        internal void IncrementChangeID()
        {
            if (Project == null || !Project.IsLoading)
            {
                if (mAdapterConfigurations != null)
                {
                    mAdapterConfigurations.IncrementChangeID();
                }
            }
        }

        /// <summary>
        /// Reconciles by key. For example, this {A, B} and source {B, C} gives: B synced in place,
        /// C cloned and added, and A removed, leaving {B, C}.
        /// </summary>
        internal void Sync(AdapterConfigurationCollection sourceAdapterConfigurationCollection)
        {
            List<string> thisNotInSource = new List<string>(this.Count);
            foreach (AdapterConfiguration adapterConfiguation in this)
            {
                thisNotInSource.Add(adapterConfiguation.Key);
            }
            
            foreach (AdapterConfiguration sourceAdapterConfiguration in sourceAdapterConfigurationCollection)
            {
                if (ContainsKey(sourceAdapterConfiguration.Key))
                {
                    this[sourceAdapterConfiguration.Key].Sync(sourceAdapterConfiguration);
                    thisNotInSource.Remove(sourceAdapterConfiguration.Key);
                }
                else
                {
                    // The clone is detached, so it is attached to this collection before Add; that
                    // order makes its Project reachable when Add's list-change handling bumps
                    // change IDs.
                    AdapterConfiguration newAdapterConfiguration = sourceAdapterConfiguration.Clone() as AdapterConfiguration;
                    newAdapterConfiguration.AdapterConfigurationCollection = this;
                    Add(newAdapterConfiguration);
                }
            }

            // Remove anything that's not in the source
            foreach (string adapterConfigurationKey in thisNotInSource)
            {
                // Removals run after the loop over the source, and only keys never matched by a
                // source item remain in this list.
                Remove(adapterConfigurationKey);
            }
        }
    }

    /// <summary>
    /// One name/value setting inside an adapter configuration, keyed by Name within its entry
    /// collection.
    /// </summary>
    public class AdapterConfigurationEntry : KeyedObject, ICloneable
    {
        #region Public members
        /// <summary>
        /// Back-reference to the owning entry collection; null for clones until Sync attaches them.
        /// </summary>
        private AdapterConfigurationEntryCollection mAdapterConfigurationEntryCollection;
        private string mName;
        private string mValue;
        /// <summary>
        /// Empty until changed or loaded; Serialize writes it only when non-empty.
        /// </summary>
        private string mChangeID;

        public Project Project
        {
            get
            {
                Project project = null;
                if (mAdapterConfigurationEntryCollection != null)
                {
                    project = mAdapterConfigurationEntryCollection.Project;
                }

                return project;
            }
        }

        public AdapterConfigurationEntryCollection AdapterConfigurationEntryCollection
        {
            get { return mAdapterConfigurationEntryCollection; }
            set
            {
                mAdapterConfigurationEntryCollection = value;
                if (mAdapterConfigurationEntryCollection != null)
                {
                    mAdapterConfigurationEntryCollection.IncrementChangeID();
                }
            }
        }

        /// <summary>
        /// Same rename pattern as AdapterConfiguration: an unchanged value is ignored, and the old
        /// key is passed to OnKeyChanged after the new one is stored.
        /// </summary>
        public string Name
        {
            get { return mName; }
            set
            {
                if (value != mName)
                {
                    VerifyKey(value);
                    
                    string oldKey = mName;
                    mName = value;

                    IncrementChangeID();
                    OnKeyChanged(oldKey);
                }
            }
        }

        /// <summary>
        /// A value change raises a property notification with the entry-specific Value ID instead
        /// of a key change, and regenerates change IDs first.
        /// </summary>
        public string Value
        {
            get { return mValue; }
            set
            {
                if (mValue != value)
                {
                    mValue = value;

                    IncrementChangeID();
                    NotifyPropertyChanged(AdapterConfigurationEntryPropertyID.Value);
                }
            }
        }

        public string ChangeID
        {
            get { return mChangeID; }
        }

        #endregion

        #region Package interface

        /// <summary>
        /// Creates a detached entry with no owning collection.
        /// </summary>
        internal AdapterConfigurationEntry()
            : this(null)
        {
        }

        public AdapterConfigurationEntry(AdapterConfigurationEntryCollection adapterConfigurationEntryCollection)
        {
            mAdapterConfigurationEntryCollection = adapterConfigurationEntryCollection;
            mName = string.Empty;
            mValue = string.Empty;
            mChangeID = string.Empty;
        }

        /// <summary>
        /// Sets fields directly, so the new entry has an empty change ID and raises no
        /// notifications.
        /// </summary>
        public AdapterConfigurationEntry(AdapterConfigurationEntryCollection adapterConfigurationEntryCollection, string name, string value)
            : this()
        {
            mAdapterConfigurationEntryCollection = adapterConfigurationEntryCollection;
            mName = name;
            mValue = value;
            mChangeID = string.Empty;
        }

        /// <summary>
        /// Writes name and value attributes even when they are empty; the change ID only when
        /// present.
        /// </summary>
        internal void Serialize(XmlWriter writer)
        {
            writer.WriteStartElement(ProjectElements.AdapterConfigurationEntry);

            writer.WriteAttributeString(ProjectElements.AdapterConfigurationEntryName, mName);
            writer.WriteAttributeString(ProjectElements.AdapterConfigurationEntryValue, mValue);
            if(mChangeID.Length > 0)
            {
                writer.WriteAttributeString(
                    ProjectElements.ChangeID, mChangeID);
            }

            writer.WriteEndElement();
        }

        /// <summary>
        /// Reads attributes straight into fields, bypassing the setters, so loading never triggers
        /// change tracking; missing attributes become empty strings.
        /// </summary>
        internal void Load(XPathNavigator xPathNav)
        {
            mName = xPathNav.GetAttribute(ProjectElements.AdapterConfigurationEntryName, string.Empty);

            mValue = xPathNav.GetAttribute(ProjectElements.AdapterConfigurationEntryValue, string.Empty);

            mChangeID = xPathNav.GetAttribute(ProjectElements.ChangeID, string.Empty);
        }

        /// <summary>
        /// Copies only name and value; the copy is detached and starts with an empty change ID.
        /// </summary>
        public object Clone()
        {
            return new AdapterConfigurationEntry(null, mName, mValue);
        }

        #endregion

        #region Private members
        #endregion

        #region Generic member overrides
        /// <summary>
        /// Delegates to Name so that renames through the keyed list and direct renames follow one
        /// path.
        /// </summary>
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

        /// <summary>
        /// The entry regenerates its own ID and then forwards the change, which through the
        /// collection and configuration reaches the project; the whole chain is skipped while the
        /// project is loading.
        /// </summary>
        internal void IncrementChangeID()
        {
            if (Project == null || !Project.IsLoading)
            {
                mChangeID = Utilities.GenerateID();
                if (mAdapterConfigurationEntryCollection != null)
                {
                    mAdapterConfigurationEntryCollection.IncrementChangeID();
                }
            }
        }

        /// <summary>
        /// Name is assigned before Value, and each setter only fires when its value differs.
        /// </summary>
        internal void Sync(AdapterConfigurationEntry sourceAdapterConfigurationEntry)
        {
            Name = sourceAdapterConfigurationEntry.Name;
            Value = sourceAdapterConfigurationEntry.Value;
        }
    }

    /// <summary>
    /// Keyed list of entries owned by one AdapterConfiguration; like the configuration collection,
    /// it has no change ID and forwards changes upward.
    /// </summary>
    public class AdapterConfigurationEntryCollection : KeyedObjectList<AdapterConfigurationEntry>, ICloneable
    {
        private AdapterConfiguration mAdapterConfiguration;

        public AdapterConfigurationEntryCollection(AdapterConfiguration adapterConfiguration)
        {
            mAdapterConfiguration = adapterConfiguration;
        }

        public AdapterConfigurationEntryCollection(AdapterConfiguration adapterConfiguration, int capacity)
            : base(capacity)
        {
            mAdapterConfiguration = adapterConfiguration;
        }

        public Project Project
        {
            get
            {
                Project project = null;
                if (mAdapterConfiguration != null)
                {
                    project = mAdapterConfiguration.Project;
                }

                return project;
            }
        }

        /// <summary>
        /// Re-parenting marks the new owner as changed.
        /// </summary>
        public AdapterConfiguration AdapterConfiguration
        {
            get { return mAdapterConfiguration; }
            set
            {
                mAdapterConfiguration = value;
                if (mAdapterConfiguration != null)
                {
                    mAdapterConfiguration.IncrementChangeID();
                }
            }
        }

        /// <summary>
        /// Only reset, add and delete bump the change chain here; value edits are tracked by the
        /// entries themselves.
        /// </summary>
        protected override void OnListChanged(object sender, ListChangedEventArgs changedEvent)
        {
            base.OnListChanged(sender, changedEvent);
            switch (changedEvent.ListChangedType)
            {
                case ListChangedType.Reset:
                case ListChangedType.ItemAdded:
                case ListChangedType.ItemDeleted:
                    {
                        NotifyPropertyChanged(new PropertyChangeInfo(sender, CollectionPropertyIDs.Entries, null));
                        IncrementChangeID();
                        break;
                    }
                default:
                    break;
            }
        }

        /// <summary>
        /// Appends one entry per matching child element without clearing existing entries, creating
        /// each with this collection as parent.
        /// </summary>
        public void Load(XPathNavigator xPathNav)
        {
            XPathNodeIterator fileIter = xPathNav.SelectChildren(ProjectElements.AdapterConfigurationEntry, ProjectElements.Namespace);
            while (fileIter.MoveNext())
            {
                AdapterConfigurationEntry adapterConfigurationEntry = new AdapterConfigurationEntry(this);
                adapterConfigurationEntry.Load(fileIter.Current);
                this.Add(adapterConfigurationEntry);
            }
        }

        /// <summary>
        /// Entries are written sorted by name for a stable output order, looking each one back up
        /// by key.
        /// </summary>
        public void Serialize(XmlWriter writer)
        {
            string[] sortedArray = new string[Count];
            int ndx = 0;
            foreach (AdapterConfigurationEntry adapterConfigurationEntry in this)
            {
                sortedArray[ndx] = adapterConfigurationEntry.Name;
                ++ndx;
            }
            Array.Sort(sortedArray);
            for (ndx = 0; ndx < sortedArray.Length; ++ndx)
            {
                this[sortedArray[ndx]].Serialize(writer);
            }
        }

        /// <summary>
        /// Returns a detached collection of the same capacity, filled from this collection's
        /// entries with AddRange.
        /// </summary>
        public object Clone()
        {
            AdapterConfigurationEntryCollection adapterConfigurationEntryCollection = new AdapterConfigurationEntryCollection(null, Count);
            adapterConfigurationEntryCollection.AddRange(this);
            return adapterConfigurationEntryCollection;
        }

        /// <summary>
        /// Forwards to the owning configuration unless the project is loading.
        /// </summary>
        internal void IncrementChangeID()
        {
            if (Project == null || !Project.IsLoading)
            {
                if (mAdapterConfiguration != null)
                {
                    mAdapterConfiguration.IncrementChangeID();
                }
            }
        }

        /// <summary>
        /// Reconciles with the source by key. For example, this {x, y} and source {y, z} syncs y,
        /// clones z into this collection, and removes x.
        /// </summary>
        internal void Sync(AdapterConfigurationEntryCollection sourceAdapterConfigurationEntryCollection)
        {
            List<string> thisNotInSource = new List<string>(this.Count);
            foreach (AdapterConfigurationEntry adapterConfigurationEntry in this)
            {
                thisNotInSource.Add(adapterConfigurationEntry.Key);
            }

            foreach (AdapterConfigurationEntry sourceAdapterConfigurationEntry in sourceAdapterConfigurationEntryCollection)
            {
                if (ContainsKey(sourceAdapterConfigurationEntry.Key))
                {
                    this[sourceAdapterConfigurationEntry.Key].Sync(sourceAdapterConfigurationEntry);
                    thisNotInSource.Remove(sourceAdapterConfigurationEntry.Key);
                }
                else
                {
                    // Attaching before Add makes the new entry's Project reachable when the add
                    // bumps change IDs.
                    AdapterConfigurationEntry newAdapterConfigurationEntry = sourceAdapterConfigurationEntry.Clone() as AdapterConfigurationEntry;
                    newAdapterConfigurationEntry.AdapterConfigurationEntryCollection = this;
                    Add(newAdapterConfigurationEntry);
                }
            }

            // Remove anything that's not in the source
            foreach (string adapterConfigurationEntryKey in thisNotInSource)
            {
                Remove(adapterConfigurationEntryKey);
            }
        }
    }

    /// <summary>
    /// Root of the adapter configuration tree for one project; it owns the collection and the only
    /// change ID at this level that feeds the project.
    /// </summary>
    public class AdapterConfigurations : ICloneable
    {
        /// <summary>
        /// Trait information shared by all instances and filled once by the static constructor.
        /// </summary>
        private static SyveTia.Publish.Core.FormatTraitInfo.FormatTraitInfo smFormatTraitInfo;

        /// <summary>
        /// Loads the shared classes.fti from the application formats path first, then adapter.fti
        /// from each subdirectory of the adapters path. Files or directories that are absent are
        /// skipped, so the trait set may be empty.
        /// </summary>
        static AdapterConfigurations()
        {
            smFormatTraitInfo = new SyveTia.Publish.Core.FormatTraitInfo.FormatTraitInfo();
            string fttPath = Path.Combine(
                Path.Combine(
                    Path.Combine(PublisherApplication.Application.DefaultApplicationFormatsPath, "Shared"),
                    "common"),
                "classes.fti");
            if( LongPathIO.FileExists(fttPath) )
            {
                smFormatTraitInfo.Load(fttPath);
            }

            if (LongPathIO.DirectoryExists(ToolFactory.AdaptersDirectoryPath))
            {
                foreach (string adapterPath in LongPathIO.GetDirectories(ToolFactory.AdaptersDirectoryPath))
                {
                    fttPath = Path.Combine(
                        adapterPath,
                        "adapter.fti");
                    if (LongPathIO.FileExists(fttPath))
                    {
                        smFormatTraitInfo.Load(fttPath);
                    }
                }
            }
        }

        public static SyveTia.Publish.Core.FormatTraitInfo.FormatTraitInfo FormatTraitInfo
        {
            get { return smFormatTraitInfo; }
        }

        /// <summary>
        /// The project this tree belongs to, and the end of every change propagation.
        /// </summary>
        private Project mProject;
        private string mChangeID;
        private AdapterConfigurationCollection mEntries;

        /// <summary>
        /// Setting the project bumps the project's change ID, not this object's own ID.
        /// </summary>
        public Project Project
        {
            get { return mProject; }
            set
            {
                mProject = value;
                if(Project != null)
                {
                    mProject.IncrementChangeID();
                }
            }
        }

        public AdapterConfigurationCollection Entries
        {
            get { return mEntries; }
        }

        /// <summary>
        /// Creates a root with no project; its change IDs regenerate freely because no loading
        /// state can be seen.
        /// </summary>
        public AdapterConfigurations()
            : this(null)
        {
        }

        public AdapterConfigurations(Project project)
        {
            mProject = project;
            mChangeID = string.Empty;
            mEntries = new AdapterConfigurationCollection(this);
        }

        /// <summary>
        /// As with AdapterConfiguration, the given collection is copied through Sync into a new,
        /// empty collection, so every configuration in it is cloned and attached here.
        /// </summary>
        public AdapterConfigurations(Project project, AdapterConfigurationCollection entries)
            : this()
        {
            mProject = project;
            mChangeID = string.Empty;
            mEntries = new AdapterConfigurationCollection(this);
            mEntries.Sync(entries);
        }

        public string ChangeID
        {
            get
            {
                return mChangeID;
            }
        }

        /// <summary>
        /// The container element is always written, even with no configurations, and its change ID
        /// only when non-empty.
        /// </summary>
        internal void Serialize(XmlWriter writer)
        {
            writer.WriteStartElement(ProjectElements.AdapterConfigurations);

            if(mChangeID.Length > 0)
            {
                writer.WriteAttributeString(
                    ProjectElements.ChangeID, mChangeID);
            }

            if (mEntries.Count > 0)
            {
                mEntries.Serialize(writer);
            }

            writer.WriteEndElement();
        }

        /// <summary>
        /// Reads the root change ID and then the configuration elements that are children of the
        /// same node.
        /// </summary>
        internal void Load(XPathNavigator xPathNav)
        {
            mChangeID = xPathNav.GetAttribute(ProjectElements.ChangeID, string.Empty);

            mEntries.Load(xPathNav);
        }

        /// <summary>
        /// Returns a detached root whose configurations are clones of this root's configurations.
        /// </summary>
        public object Clone()
        {
            return new AdapterConfigurations(null, mEntries);
        }

        /// <summary>
        /// The root is the only level besides items that stores a new ID before notifying the
        /// project; nothing happens while the project is loading.
        /// </summary>
        internal void IncrementChangeID()
        {
            if (Project == null || !Project.IsLoading)
            {
                mChangeID = Utilities.GenerateID();
                if (mProject != null)
                {
                    mProject.IncrementChangeID();
                }
            }
        }

        /// <summary>
        /// Delegates entirely to the collection; the root's change ID changes only through the
        /// propagation that the collection's edits cause.
        /// </summary>
        public void Sync(AdapterConfigurations sourceAdapterConfigurations)
        {
            Entries.Sync(sourceAdapterConfigurations.Entries);
        }

        /// <summary>
        /// Gets the configuration for the specified tool adapter or converter.
        /// </summary>
        /// <param name="toolAdapterName">Name of the tool adapter or converter.</param>
        /// <returns>A <see cref="Dictionary{TKey,TValue}"/> value containing the configuration settings.</returns>
        public Dictionary<string, string> GetToolAdapterConfiguration(string toolAdapterName)
        {
            // Explicit entries for the named adapter are added first, then defaults for traits
            // whose group name matches case-insensitively and whose name is not already present.
            // For example, entries {Mode=fast} with traits Mode (default slow) and Level (default
            // 2) give {Mode=fast, Level=2}. The dictionary's own keys are case-sensitive, so an
            // entry "mode" and a trait "Mode" both appear.
            var configMap = new Dictionary<string, string>();

            // An adapter with no stored configuration still gets its trait defaults from the loop
            // below.
            if (mEntries.ContainsKey(toolAdapterName))
            {
                foreach (var entry in mEntries[toolAdapterName].Entries)
                {
                    // Indexer assignment rather than Add, so a repeated name overwrites instead of
                    // throwing.
                    configMap[entry.Name] = entry.Value;
                }
            }

            foreach (var trait in smFormatTraitInfo.Settings.Values)
            {
                // Group matching ignores case, while the ContainsKey check uses the dictionary's
                // default case-sensitive comparison.
                if (string.Compare(trait.Group.Name, toolAdapterName, StringComparison.OrdinalIgnoreCase) == 0 
                    && !configMap.ContainsKey(trait.Name))
                {
                    configMap[trait.Name] = trait.DefaultValue;
                }
            }
            return configMap;
        }
    }
}
