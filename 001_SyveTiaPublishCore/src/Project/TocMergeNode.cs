using System;
using System.Data;
using System.Xml;

using SyveTia.Common;
using SyveTia.Common.Collections;
using SyveTia.Publish.Core.Resources;
using SyveTia.Publish.Core.Project.Xml;

namespace SyveTia.Publish.Core.Project
{
	/// <summary>
	/// Merge node that represents a TOC in a format.
	/// </summary>
	public class TocMergeNode : MergeNode
	{
		private string mTocName;
		private string mKey;
		private MergeNodeList mNodes;

		/// <summary>
		/// Initializes a new instance of the <see cref="TocMergeNode"/> class.
		/// </summary>
		/// <param name="tocName">Name of the TOC.</param>
		public TocMergeNode(string tocName)
		{
			mTocName = tocName;
			// Each TOC node gets a random key at creation, so Clone and CopyMergeNode produce
			// nodes with new keys, not the source's.
			mKey = Utilities.GenerateStrongID();
			mNodes = new MergeNodeList(this);
			mNodes.SubObjectPropertyChanged += Nodes_SubObjectPropertyChanged;
		}

		/// <summary>
		/// Gets or sets the text.
		/// </summary>
		public override string Text
		{
			get { return mTocName; }
			set
			{
				if (mTocName != value)
				{
					mTocName = value;
					NotifyPropertyChanged(MergeNodePropertyID.Text);
				}
			}
		}
		/// <summary>
		/// Gets the key for this node.
		/// </summary>
		public override string Key
		{
			get { return mKey; }
			// The key is fixed for the life of the node because collections find the node by it.
			set { throw new ReadOnlyException("Name is readonly."); }
		}
		/// <summary>
		/// Gets a value indicating that this node can contain child nodes.
		/// </summary>
		public override bool CanContainChildren => true;

		/// <summary>
		/// Gets the <see cref="MergeNodeList"/>.
		/// </summary>
		public override MergeNodeList Nodes => mNodes;

		/// <summary>
		/// clones this node, including child nodes
		/// </summary>
		public override object Clone()
		{
			TocMergeNode clone = new TocMergeNode(mTocName);
			foreach (MergeNode node in mNodes)
			{
				clone.Nodes.Add(node.Clone() as MergeNode);
			}
			return clone;
		}

		/// <summary>
		/// Fills nodeList with all the descendant MergeNodes of this node which are NOT TocMergeNodes.
		/// </summary>
		/// <param name="nodeList">MergeNodeList in which to store the nodes</param>
		public void GetGroupNodes(MergeNodeList nodeList)
		{
			// Collects group nodes at any depth, in tree order; the TOC nodes between them are
			// left out.
			if (nodeList == null)
				throw new ArgumentNullException("nodeList", "MergeNodeList parameter can not be null.");

			foreach (MergeNode node in mNodes)
			{
				if (node is GroupMergeNode)
				{
					nodeList.Add(node);
				}
				else if (node is TocMergeNode)
				{
					TocMergeNode tocNode = node as TocMergeNode;
					tocNode.GetGroupNodes(nodeList);
				}
			}
		}

		/// <summary>
		/// Removes this item from its collection.  Any children of this item will be added to this node's parent collection.  If this item has no parent then its children nodes will be added to the collection.
		/// </summary>
		public override void Delete()
		{
			// Remove the TOC node and move it's children nodes to the parent node.
			MergeNodeList list = new MergeNodeList();
			// The group nodes are collected before anything moves, so the tree is not changed
			// while it is walked. Nested TOC nodes are dropped and only their groups move up.
			GetGroupNodes(list);
			MergeNode parent = this.Parent;
			MergeNodeList collection = mKeyedCollectionBase as MergeNodeList;
			// With no parent node, the groups move into the list that holds this node, so they sit
			// beside it until base.Delete removes it.
			MergeNodeList nodesCollection = (parent == null ? (collection) : parent.Nodes);
			foreach (MergeNode node in list)
			{
				if (node.Parent != null)
				{
					node.Parent.Nodes.Remove(node);
				}
				nodesCollection.Add(node);
			}

			base.Delete();
		}
		/// <summary>
		/// Serializes the data represented by this TocMergeNode to the provided XmlWriter
		/// </summary>
		/// <param name="writer">XmlWriter in which to write this data</param>
		public override void Serialize(XmlWriter writer)
		{
			writer.WriteStartElement(ProjectElements.TOC);
			writer.WriteAttributeString(ProjectElements.TOCName, mTocName);
			foreach (MergeNode node in mNodes)
			{
				node.Serialize(writer);
			}
			writer.WriteEndElement(); //TOC
		}

		private void Nodes_SubObjectPropertyChanged(PropertyChangeInfo changeInfo)
		{
			NotifyPropertyChanged(changeInfo);
		}
	}
}
