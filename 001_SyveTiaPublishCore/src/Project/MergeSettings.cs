/*
 * Keeps a configuration's merge title and merge-node tree in step with the project's group
 * manager, and writes them to and reads them from XML. The constructor subscribes to the group
 * manager's add, remove and move events. Top-level groups get a GroupMergeNode, and groups that
 * are removed or move under a parent lose theirs. Any list or node property change bumps the
 * configuration's change ID.
 */
using System.ComponentModel;
using System.Xml;
using System.Xml.XPath;
using SyveTia.Common;
using SyveTia.Publish.Core.Project.Documents;
using SyveTia.Publish.Core.Project.Xml;

namespace SyveTia.Publish.Core.Project
{
	/// <summary>
	/// Container class for merge settings.
	/// </summary>
	public class MergeSettings : SubObjectBase
	{
		private string mTitle;
		private Project mProject;
		private Configuration mConfiguration;
		private MergeNodeList mNodes;

		public string Title
		{
			get { return mTitle; }
			set
			{
				if ( mTitle != value )
				{
					mTitle = value;
					NotifyPropertyChanged( MergeSettingsPropertyID.Title );
				}
			}
		}

		public MergeNodeList Nodes
		{
			get
			{
				return mNodes;
			}
		}

		public Project Project
		{
			get
			{
				return mProject;
			}
		}

		/// <summary>
		/// Constructor of class MergeSettings
		/// </summary>
		public MergeSettings( Configuration configuration )
		{
			mConfiguration = configuration;
			// Requires a configuration whose Project is set, because the group manager
			// subscriptions below go through it.
			mProject = mConfiguration.Project;
			mProject.GroupManager.NodeAdded += GroupManager_NodeAdded;
			mProject.GroupManager.NodeRemoved += GroupManager_NodeRemoved;
			mProject.GroupManager.NodeMoved += GroupManager_NodeMoved;
			mNodes = new MergeNodeList();
			mNodes.SubObjectPropertyChanged += Nodes_SubObjectPropertyChanged;
			mNodes.ListChanged += Nodes_ListChanged;
		}

		/// <summary>
		/// Adds a GroupMergeNode for each group in the group manager whose key is found nowhere in
		/// the merge tree, nested tables of contents included.
		/// </summary>
		internal void SyncGroups()
		{
			foreach ( Group group in mProject.GroupManager.Nodes )
			{
				if ( mNodes.GetNode( group.Key ) == null )
				{
					var mergeNode = new GroupMergeNode( group );
					mNodes.Add( mergeNode );
				}
			}
		}

		private void Nodes_SubObjectPropertyChanged( PropertyChangeInfo changeInfo )
		{
			mConfiguration.IncrementChangeID();
		}

		private void Nodes_ListChanged( object sender, ListChangedEventArgs e )
		{
			mConfiguration.IncrementChangeID();
		}
		/// <summary>
		/// Serialize merge settings to xml file
		/// </summary>
		/// <param name="writer"></param>
		public void Serialize( XmlWriter writer )
		{
			writer.WriteStartElement( ProjectElements.MergeSettings );
			writer.WriteAttributeString( ProjectElements.MergeTitle, Title );
			mNodes.Serialize( writer );
			writer.WriteEndElement();
		}

		/// <summary>
		/// Load merge settings from xml file
		/// </summary>
		/// <param name="xPathNav"></param>
		public void Deserialize( XPathNavigator xPathNav )
		{
			// Sets the field directly, so loading the title raises no property change.
			mTitle = xPathNav.GetAttribute( ProjectElements.MergeTitle, string.Empty );
			mNodes.Deserialize( xPathNav, mProject.GroupManager );
		}

		private void GroupManager_NodeRemoved( object sender, NodeEventArgs args )
		{
			// GetNode searches nested nodes too, so a group merged inside a table of contents is
			// found and deleted.
			var node = mNodes.GetNode( args.Node.Key );
			if ( node != null )
			{
				node.Delete();
			}
		}

		private void GroupManager_NodeAdded( object sender, NodeEventArgs args )
		{
			// Only groups without a parent get a merge node of their own.
			if ( args.Node is Group group && group.ParentNode == null )
			{
				mNodes.Add( new GroupMergeNode( args.Node as Group ) );
			}
		}

		private void GroupManager_NodeMoved( object sender, NodeEventArgs args )
		{
			if ( args.Node is Group group )
			{
				// Moving a group under a parent removes its merge node, and moving it back to the
				// top level adds one if none exists. Any other move changes nothing.
				if ( group.ParentNode != null && mNodes.GetNode( group.Key ) != null )
				{
					// Delete acts on the node wherever it sits, so a group held inside a table of
					// contents is removed as well.
					mNodes.GetNode( group.Key ).Delete();
				}
				else if ( group.ParentNode == null && mNodes.GetNode( group.Key ) == null )
				{
					mNodes.Add( new GroupMergeNode( args.Node as Group ) );
				}
			}
		}
	}
}
