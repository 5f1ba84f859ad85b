/*
 * Wraps a GroupNode as a leaf in the merge tree. Text and Key are read from the group and cannot
 * be set, while Title and Context belong to this node and are written as attributes only when they
 * are non-empty. A rename of the underlying group is raised again as this node's own Name change.
 */
using System.Data;
using System.Xml;
using SyveTia.Automap.Core.Collections;
using SyveTia.Common;

namespace SyveTia.Automap.Core
{
	public class GroupMergeNode : MergeNode
	{
		private GroupNode mGroup;
		private string mContext;
		private string mTitle;

		// Constructors
		public GroupMergeNode(GroupNode group, string title, string context)
		{
			mGroup = group;
			// Subscribing here lets listeners on this merge node see renames made to the shared
			// group.
			mGroup.SubObjectPropertyChanged += new SubObjectPropertyChangedEventHandler(GroupPropertyChanged);

			mContext = context;
			mTitle = title;
		}

		private void GroupPropertyChanged(PropertyChangeInfo changeInfo)
		{
			if ((changeInfo.PropertyID is GroupNodePropertyID) && 
			   ((GroupNodePropertyID)changeInfo.PropertyID == GroupNodePropertyID.Name))
			{
				this.NotifyPropertyChanged(GroupMergeNodePropertyID.Name); 
			}
		}

		public GroupMergeNode(GroupNode group) : this (group, string.Empty, string.Empty)
		{
		}

		/// <summary>
		/// The copy keeps a reference to the same GroupNode, so both nodes report the same Text and
		/// Key and both follow its renames.
		/// </summary>
		public GroupMergeNode(GroupMergeNode group) : this (group.mGroup, group.mTitle, group.mContext)
		{
		}

		public override bool CanContainChildren
		{
			get
			{
				return false;
			}
		}

		public override string Text
		{
			get
			{
				return mGroup.Name;
			}
			set
			{
				throw new ReadOnlyException("Name is readonly.");
			}
		}

		public override string Key
		{
			get
			{
				return mGroup.Key;
			}
			set
			{
				throw new ReadOnlyException("Key is readonly.");
			}
		}

		public override MergeNodeList Nodes
		{
			get
			{
				return null;
			}
		}

		public override object Clone()
		{
			return new GroupMergeNode(this); 
		}

		public string Context
		{
			get
			{
				return mContext;
			}
			set
			{
				if (mContext != value)
				{
					mContext = value;
					this.NotifyPropertyChanged(GroupMergeNodePropertyID.Context);
				}
			}
		}

		public string Title
		{
			get
			{
				return mTitle;
			}
			set
			{
				if (mTitle != value)
				{
					mTitle = value;
					this.NotifyPropertyChanged(GroupMergeNodePropertyID.Title);
				}
			}
		}

		public override void Delete()
		{			
			// Call base implementation
			base.Delete ();

			// Text, Key and Serialize all read mGroup, so none of them may be called after Delete.
			this.mGroup = null;
		}

		public override void Serialize(XmlWriter writer)
		{
			writer.WriteStartElement("Group");

			writer.WriteAttributeString("name", this.mGroup.Name);

			// When the title and context are empty, as the one-argument constructor leaves them,
			// the node is written as just a Group element with a name attribute.
			if (this.mTitle != string.Empty)
			{
				writer.WriteAttributeString("title", this.mTitle);
			}
			
			if (this.mContext != string.Empty)
			{
				writer.WriteAttributeString("context", this.mContext);
			}

			writer.WriteEndElement();
		}
	}
}
