using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.XPath;
using SyveTia.Common.Collections;
using SyveTia.Publish.Core.Project.Documents;
using SyveTia.Publish.Core.Project.Xml;

namespace SyveTia.Publish.Core.Project
{
	/// <summary>
	/// List of merge nodes
	/// </summary>
	public class MergeNodeList : KeyedObjectList<MergeNode>, ICloneable
	{
		/// <summary>
		/// Null for top-level lists and for lists built through the public constructors.
		/// </summary>
		private MergeNode mParentNode;

		/// <summary>
		/// Constructor for the MergeNodeList class
		/// </summary>
		public MergeNodeList()
		{
		}

		/// <summary>
		/// Constructor for the MergeNodeList class with an initial capacity
		/// </summary>
		/// <param name="capacity"></param>
		public MergeNodeList( int capacity )
			: base( capacity )
		{
		}


		/// <summary>
		/// Construct a MergeNodeList, providing a parent
		/// </summary>
		/// <param name="parentNode"></param>
		internal MergeNodeList( MergeNode parentNode )
		{
			mParentNode = parentNode;
		}

		#region ICloneable Members

		/// <summary>
		/// Provides a copy of this object
		/// </summary>
		/// <returns></returns>
		public virtual object Clone()
		{
			// Shallow copy: the clone holds the same nodes, and its parent is not set.
			MergeNodeList clone = new MergeNodeList( Count );
			clone.AddRange( this );
			return clone;
		}
		#endregion

		/// <summary>
		/// Parent node for this list (nullable)
		/// </summary>
		public MergeNode ParentNode
		{
			get { return mParentNode; }
		}

		/// <summary>
		/// Gets and element from the list that has a certain key
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		public MergeNode GetNode( string key )
		{
			MergeNode returnNode = null;
			foreach ( MergeNode mEachNode in this )
			{
				if ( mEachNode.Key == key )
				{
					returnNode = mEachNode;
				}
				else if ( mEachNode.CanContainChildren )
				{
					// The child search result replaces returnNode, so a miss leaves it null and
					// the loop goes on to the next sibling.
					returnNode = mEachNode.Nodes.GetNode( key );
				}
				if ( returnNode != null )
				{
					break;
				}
			}
			return returnNode;
		}

		/// <summary>
		/// Serialize this merge node list to the document
		/// </summary>
		/// <param name="writer"></param>
		public void Serialize( XmlWriter writer )
		{
			foreach ( MergeNode mn in this )
			{
				mn.Serialize( writer );
			}
		}

		/// <summary>
		/// Deserialize this merge node list from the document
		/// </summary>
		/// <param name="xPathNav"></param>
		/// <param name="manager"></param>
		public void Deserialize( XPathNavigator xPathNav, GroupManager manager )
		{
			XPathNodeIterator it = xPathNav.SelectChildren( XPathNodeType.Element );
			while ( it.MoveNext() )
			{
				if ( it.Current.Name == ProjectElements.MergeGroup )
				{
					var groupID = it.Current.GetAttribute( ProjectElements.GroupID, string.Empty );
					var context = it.Current.GetAttribute( ProjectElements.Context, string.Empty );
					var title = it.Current.GetAttribute( ProjectElements.Title, string.Empty );

					var group = manager.GetGroupByID( groupID );
					// Unknown group IDs and groups that have a parent are dropped, so only
					// top-level groups enter the list.
					if ( group != null && group.ParentNode == null )
					{
						GroupMergeNode groupNode = new GroupMergeNode( group, title, context );
						Add( groupNode );
					}
				}
				else if ( it.Current.Name == ProjectElements.TOC )
				{
					// A table of contents reads its own children recursively, so tables of
					// contents may nest.
					var tocName = it.Current.GetAttribute( ProjectElements.TOCName, string.Empty );
					var tocMergeNode = new TocMergeNode( tocName );
					tocMergeNode.Nodes.Deserialize( it.Current, manager );
					Add( tocMergeNode );
				}
			}
		}
	}
}
