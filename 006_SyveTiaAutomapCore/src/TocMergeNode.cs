/*
 * A container node in the merge tree that names a table of contents. It holds its children in a
 * MergeNodeList and bubbles their property changes up as its own. It serializes as a TOC element
 * with every child nested inside it. Deleting it first moves every group found anywhere beneath it
 * into the list above, so groups outlive the TOC levels that contained them.
 */
using System;
using System.Data;
using System.Xml;
using SyveTia.Automap.Core.Collections;
using SyveTia.Common;
using SyveTia.Common.Collections;
using SyveTia.Publish.Core.Project;
using MergeNodeList = SyveTia.Automap.Core.Collections.MergeNodeList;

namespace SyveTia.Automap.Core
{
	public class TocMergeNode : MergeNode
	{
		private string mTocName;
		private string mKey;
		private MergeNodeList mNodes;

		public TocMergeNode(string tocName)
		{
			mTocName = tocName;
			
			Guid empty = Guid.Empty;
			
			// The loop makes sure the key is never the empty GUID.
			while (empty == Guid.Empty)
			{
				empty = Guid.NewGuid();
			}

			mKey = empty.ToString();
			mNodes = new MergeNodeList(this);
			mNodes.SubObjectPropertyChanged += new SubObjectPropertyChangedEventHandler(this.Nodes_SubObjectPropertyChanged);
		}
		
		public override string Text
		{
			get
			{
				return mTocName;
			}
			set
			{
				if (mTocName != value)
				{
					mTocName = value;
					this.NotifyPropertyChanged(MergeNodePropertyID.Text);
				}
			}
		}

		public override string Key
		{
			get
			{
				return mKey;
			}
			set
			{
				throw new ReadOnlyException("Name is readonly.");
			}
		}

		public override bool CanContainChildren
		{
			get
			{
				return true;
			}
		}

		public override MergeNodeList Nodes
		{
			get
			{
				return mNodes;
			}
		}

		public override object Clone()
		{
			// The new node gets a fresh GUID key. Each child is cloned in turn, so nested TOCs
			// also get new keys, while group children still share their GroupNode.
			TocMergeNode tocMergeNode = new TocMergeNode(this.mTocName);

			foreach (MergeNode mergeNode in this.mNodes)
			{
				tocMergeNode.Nodes.Add(mergeNode.Clone() as MergeNode);
			}

			return tocMergeNode;
		}

		/// <summary>
		/// The walk is depth-first and in list order. For a TOC holding G1, TOC(G2) and G3, it
		/// appends G1, G2, G3 and skips any other node kinds.
		/// </summary>
		public void GetGroupNodes(MergeNodeList nodeList)
		{			
			if (nodeList == null)
			{
				throw new ArgumentNullException("nodeList", "MergeNodeList parameter can not be null.");
			}

			foreach (MergeNode mergeNode in this.mNodes)
			{
				if (mergeNode is GroupMergeNode)
				{
					nodeList.Add(mergeNode);
				}
				else if (mergeNode is TocMergeNode)
				{
					(mergeNode as TocMergeNode).GetGroupNodes(nodeList);
				}
			}
		}	
	
        public override void Delete()
		{
			// Get the direct member group nodes
			MergeNodeList groupNodes = new MergeNodeList();

			// Groups are gathered before any are moved, because moving them while walking mNodes
			// would change the lists being enumerated.
			this.GetGroupNodes(groupNodes);

			// Get the parent container or build map
			MergeNode parent = this.Parent;

			MergeNodeList parentContainer = null;
			
			if (parent != null)
			{
				parentContainer = parent.Nodes;
			}
			else
			{
				parentContainer = this.mKeyedCollectionBase as MergeNodeList;
			}

			foreach (MergeNode groupNode in groupNodes)
			{
				// Each group is removed from its current parent, which may be a nested TOC, before
				// it is added, so it is never in two lists at once.
				groupNode.Parent.Nodes.Remove(groupNode);
				parentContainer.Add(groupNode);
			}

			// Call base implementation
			base.Delete ();
		}

		public override void Serialize(XmlWriter writer)
		{
			writer.WriteStartElement("TOC");
			
			writer.WriteAttributeString("name", this.mTocName);
			
			foreach (MergeNode mergeNode in this.mNodes)
			{
				mergeNode.Serialize(writer);
			}
			
			writer.WriteEndElement();
		}

		private void Nodes_SubObjectPropertyChanged(PropertyChangeInfo changeInfo)
		{
			this.NotifyPropertyChanged(changeInfo);
		}
	}
}
