/*
 * Holds a node configuration's entries and loads them from XML. It writes them sorted by name and
 * merges another collection into this one. Adding, removing or resetting entries raises a property
 * change and, unless the owning project is loading, increments the owning NodeConfiguration's
 * change ID. A collection with no NodeConfiguration, such as one made by Clone, has no Project and
 * passes changes to no owner.
 */
using System;
using System.ComponentModel;
using System.Xml;
using System.Xml.XPath;
using SyveTia.Common;
using SyveTia.Common.Collections;
using SyveTia.Publish.Core.Project.Xml;

namespace SyveTia.Publish.Core.Project
{
	/// <summary>
	/// Node configuration options collection class.
	/// </summary>
	public class NodeConfigurationEntryCollection : KeyedObjectList<NodeConfigurationEntry>, ICloneable
	{
		private NodeConfiguration mNodeConfiguration;

		/// <summary>
		/// Constructor of class NodeConfigurationEntryCollection
		/// </summary>
		public NodeConfigurationEntryCollection( NodeConfiguration nodeConfiguration )
		{
			mNodeConfiguration = nodeConfiguration;
		}

		/// <summary>
		/// Constructor of class NodeConfigurationEntryCollection
		/// </summary>
		public NodeConfigurationEntryCollection( NodeConfiguration nodeConfiguration, int capacity )
			: base( capacity )
		{
			mNodeConfiguration = nodeConfiguration;
		}

		/// <summary>
		/// Null whenever no NodeConfiguration is attached.
		/// </summary>
		public Project Project
		{
			get
			{
				Project project = null;
				if ( mNodeConfiguration != null )
				{
					project = mNodeConfiguration.Project;
				}
				return project;
			}
		}

		public NodeConfiguration NodeConfiguration
		{
			get
			{
				return mNodeConfiguration;
			}
			set
			{
				// Assigning a new owner counts as a change to that owner, but not to the previous
				// one.
				mNodeConfiguration = value;
				if ( mNodeConfiguration != null )
				{
					mNodeConfiguration.IncrementChangeID();
				}
			}
		}

		protected override void OnListChanged( object sender, ListChangedEventArgs changedEvent )
		{
			base.OnListChanged( sender, changedEvent );
			ListChangedType changedType = changedEvent.ListChangedType;
			// Other change types, such as an item changing in place, only reach the base handler.
			switch ( changedType )
			{
				case ListChangedType.Reset:
				case ListChangedType.ItemAdded:
				case ListChangedType.ItemDeleted:
					NotifyPropertyChanged( new PropertyChangeInfo( sender, CollectionPropertyIDs.None ) );
					IncrementChangeID();
					break;
			}
		}

		/// <summary>
		/// Loads node configuration options
		/// </summary>
		/// <param name="xPathNav"></param>
		public void Load( XPathNavigator xPathNav )
		{
			// Entries are appended in document order, and each is loaded before it is added.
			XPathNodeIterator iter = xPathNav.SelectChildren( ProjectElements.NodeConfigurationEntry, ProjectElements.Namespace );
			while ( iter.MoveNext() )
			{
				NodeConfigurationEntry entry = new NodeConfigurationEntry( this );
				entry.Load( iter.Current );
				Add( entry );
			}
		}

		/// <summary>
		/// Serialize collection of node configurations.
		/// </summary>
		/// <param name="writer"></param>
		public void Serialize( XmlWriter writer )
		{
			// sort entries
			string[] keys = new string[Count];
			// Names are sorted with the default string comparer, and each entry is fetched back
			// through the indexer by that name, so output order does not depend on insertion
			// order.
			int n = 0;
			foreach ( NodeConfigurationEntry entry in this )
			{
				keys[n] = entry.Name;
				++n;
			}
			Array.Sort( keys );

			n = 0;
			for ( ; n < keys.Length; ++n )
			{
				this[keys[n]].Serialize( writer );
			}
		}

		/// <summary>
		/// Clone a node configuration collection.
		/// </summary>
		/// <returns>An object of type NodeConfigurationEntryCollection</returns>
		public object Clone()
		{
			// The clone has no owning NodeConfiguration, so its list changes increment no change
			// ID.
			NodeConfigurationEntryCollection myClone = new NodeConfigurationEntryCollection( null, Count );
			myClone.AddRange( this );
			return myClone;
		}

		/// <summary>
		/// Increment node configuration collection change ID.
		/// </summary>
		internal void IncrementChangeID()
		{
			// While the project is loading, changes such as the adds made by Load do not mark the
			// configuration as changed.
			if ( Project == null || !Project.IsLoading )
			{
				if ( mNodeConfiguration != null )
				{
					mNodeConfiguration.IncrementChangeID();
				}
			}
		}

		/// <summary>
		/// Sync node configuration entry with given node configuration collection.
		/// </summary>
		/// <param name="sourceNodeConfigurationEntryCollection"></param>
		internal void Sync( NodeConfigurationEntryCollection sourceNodeConfigurationEntryCollection )
		{
			// Example: this holds A and B, and the source holds B and C. B is synced in place and
			// struck from this key list. C is cloned and reattached to this collection. A, still
			// listed at the end, is removed.
			System.Collections.Generic.List<string> configKeys = new System.Collections.Generic.List<string>( Count );
			foreach ( NodeConfigurationEntry entry in this )
			{
				configKeys.Add( entry.Key );
			}

			foreach ( NodeConfigurationEntry entry in sourceNodeConfigurationEntryCollection )
			{
				if ( ContainsKey( entry.Key ) )
				{
					this[entry.Key].Sync( entry );
					configKeys.Remove( entry.Key );
				}
				else
				{
					NodeConfigurationEntry clonedEntry = entry.Clone() as NodeConfigurationEntry;
					clonedEntry.NodeConfigurationEntryCollection = this;
					Add( clonedEntry );
				}
			}

			foreach ( string key in configKeys )
			{
				Remove( key );
			}
		}
	}
}
