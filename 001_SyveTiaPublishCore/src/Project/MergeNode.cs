using System;
using System.Diagnostics;
using System.Xml;

using SyveTia.Common;
using SyveTia.Common.Collections;
using SyveTia.Publish.Core.Resources;

namespace SyveTia.Publish.Core.Project
{
	/// <summary>
	/// An element of the merge settings tree.
	/// </summary>
	[DebuggerDisplay("{Text}")]
	public abstract class MergeNode : KeyedObject, ICloneable
	{
		/// <summary>
		/// Gets the items.
		/// </summary>
		public abstract MergeNodeList Nodes
		{
			get;
		}

		/// <summary>
		/// Gets or sets the node's text.
		/// </summary>
		public abstract string Text
		{
			get;
			set;
		}

		/// <summary>
		/// Serializes this MergeNode to the provided XmlWriter.
		/// </summary>
		/// <param name="writer">The XmlWriter in which to write the data represented by this node.</param>
		public abstract void Serialize(XmlWriter writer);

		/// <summary>
		/// Gets if the node can have children nodes.
		/// </summary>
		public abstract bool CanContainChildren
		{
			get;
		}
		/// <summary>
		/// Clones this node
		/// </summary>
		public abstract object Clone();

		#region Properties
		/// <summary>
		/// Gets the parent <see cref="MergeNodeList"/>
		/// </summary>
		public MergeNodeList Collection => (MergeNodeList)mKeyedCollectionBase;

		/// <summary>
		/// Gets the parent <see cref="MergeNode"/>.
		/// </summary>
		public MergeNode Parent => Collection != null ? Collection.ParentNode : null;

		/// <summary>
		/// Gets the root node.
		/// </summary>
		public MergeNode Root
		{
			get
			{
				MergeNode node;
				MergeNode newNode = this;
				// Walks up until a node has no parent; a node that is in no collection is its own root.
				while ((node = newNode.Parent) != null)
				{
					newNode = node;
				}
				return newNode;
			}
		}
		#endregion

	
		/// <summary>
		/// Removes this node from its collection.
		/// </summary>
		/// <remarks>
		/// Once remove the node will not be accessible.  This node can only be added.
		/// </remarks>
		public void Remove()
		{
			// Both Remove and Delete take the node out through its own key, so a node whose key
			// changed while it was in a collection cannot be found.
			mKeyedCollectionBase.Remove(Key);
		}

		/// <summary>
		/// Removes this node from its collection.
		/// </summary>
		public virtual void Delete()
		{
			mKeyedCollectionBase.Remove(Key);
		}

		#region SubObject and Keyed Object functions
		/// <summary>
		/// Override of the OnAddedToCollection Keyed Object function
		/// </summary>
		protected override bool OnAddedToCollection(IKeyedObjectCollection collection)
		{
			bool result = base.OnAddedToCollection(collection);
			if (result == true)
			{
				this.NotifyPropertyChanged(MergeNodePropertyID.Parent);
			}
			return result;
		}
		/// <summary>
		/// Override of the OnRemovedFromCollection Keyed Object function
		/// </summary>
		protected override bool OnRemovedFromCollection(IKeyedObjectCollection collection)
		{
			// The parent change is raised only when the node is leaving the collection that
			// currently holds it.
			if(collection == (IKeyedObjectCollection)mKeyedCollectionBase)
			{
				this.NotifyPropertyChanged(MergeNodePropertyID.Parent);
			}
			return base.OnRemovedFromCollection(collection);
		}
		#endregion
	}
}
