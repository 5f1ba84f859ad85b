using System.Data;
using System.Xml;

using SyveTia.Common;
using SyveTia.Common.Collections;
using SyveTia.Publish.Core.Project.Xml;

namespace SyveTia.Publish.Core.Project
{
	/// <summary>
	/// A merge node that represents a document (via its <see cref="SyveTia.Publish.Core.Project.Documents.Group"/> reference).
	/// </summary>
	public class GroupMergeNode : MergeNode
	{
		/// <summary>
		/// The <see cref="SyveTia.Publish.Core.Project.Documents.Group"/> associated with this node.
		/// </summary>
		private SyveTia.Publish.Core.Project.Documents.Group mGroup;

		private string mContext;

		private string mTitle;

		/// <summary>
		/// Serializes the data represented by this MergeNode to the provided XmlWriter.
		/// </summary>
		/// <param name="writer">XmlWriter in which to write this data.</param>
		public override void Serialize(XmlWriter writer)
		{
			writer.WriteStartElement(ProjectElements.MergeGroup);
			writer.WriteAttributeString(ProjectElements.GroupID, mGroup.GroupID);
			// Empty title and context are omitted, but a null value is not equal to the empty
			// string and is still passed to WriteAttributeString.
			if (mTitle != string.Empty)
				writer.WriteAttributeString(ProjectElements.Title, mTitle);
			if (mContext != string.Empty)
				writer.WriteAttributeString(ProjectElements.Context, mContext);
			writer.WriteEndElement();
		}

		/// <summary>
		/// Gets a value indicating whether this node instance can contain child nodes.
		/// </summary>
		/// <value><c>true</c> if this instance can the container; otherwise, <c>false</c>.</value>
		public override bool CanContainChildren => false;

		#region Properties

		/// <summary>
		/// Gets the text associated with this node.
		/// </summary>
		/// <remarks>This is always the Group's display name.</remarks>
		public override string Text
		{
			get { return mGroup.Name; }
			set { throw new ReadOnlyException("Name is readonly."); }
		}

		/// <summary>
		/// Gets the key for this node.
		/// </summary>
		public override string Key
		{
			// The key is the group's key, so a merge list can hold each group only once and the
			// node is found by the group it refers to.
			get { return mGroup.Key; }
			set { throw new ReadOnlyException("Key is readonly."); }
		}

		/// <summary>
		/// Gets null, since <see cref="GroupMergeNode"/> may  not contain child nodes.
		/// </summary>
		public override MergeNodeList Nodes => null;

		/// <summary>
		/// Gets or sets the context.
		/// </summary>
		public string Context
		{
			get { return mContext; }
			set
			{
				if (mContext != value)
				{
					mContext = value;
					NotifyPropertyChanged(GroupMergeNodePropertyID.Context);
				}
			}
		}
		/// <summary>
		/// Gets or sets the title.
		/// </summary>
		public string Title
		{
			get { return mTitle; }
			set 
			{
				if (mTitle != value)
				{
					mTitle = value;
					NotifyPropertyChanged(GroupMergeNodePropertyID.Title);
				}
			}
		}
		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="GroupMergeNode"/> class.
		/// </summary>
		/// <param name="group">The group.</param>
		/// <param name="title">The title.</param>
		/// <param name="context">The context.</param>
		public GroupMergeNode(SyveTia.Publish.Core.Project.Documents.Group group, string title, string context)
		{
			// Text, Key and Serialize all read mGroup, so they fail once Delete has cleared it.
			mGroup = group;
			mContext = context;
			mTitle = title;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="GroupMergeNode"/> class.
		/// </summary>
		/// <param name="group">The group.</param>
		public GroupMergeNode(SyveTia.Publish.Core.Project.Documents.Group group)
			: this(group, string.Empty, string.Empty)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="GroupMergeNode"/> class.
		/// </summary>
		/// <param name="group">The group.</param>
		public GroupMergeNode(GroupMergeNode group)
			: this(group.mGroup, group.mTitle, group.mContext)
		{
		}
		#endregion

		/// <summary>
		/// clones this node
		/// </summary>
		public override object Clone()
		{
			// The clone shares the same group object and copies only title and context.
			return new GroupMergeNode(this);
		}

		/// <summary>
		/// Remove this node
		/// </summary>
		public override void Delete()
		{
			base.Delete();
			mGroup = null;
		}
	}
}
