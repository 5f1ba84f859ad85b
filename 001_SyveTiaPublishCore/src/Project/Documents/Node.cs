/*
 * Defines the document tree: the abstract Node that Group and Document derive from, and
 * NodeCollection, an ordered keyed list that holds either a node's children or a GroupManager's
 * root entries. A node finds its parent, manager and project through the collection it currently
 * sits in, so a node not held in a collection has none of them. When a node is added to a
 * collection, the manager is pushed down its child collections, subscribed to their property
 * changes and told of the add; removal undoes this. Include settings for each format target are
 * kept as NodeConfiguration entries keyed by NodeID, and IsIncluded resolves them by walking up
 * the parent chain.
 */
namespace SyveTia.Publish.Core.Project.Documents
{
	using System;
	using System.Xml;
	using System.Xml.XPath;
	using SyveTia.Common;
	using SyveTia.Common.Collections;
	using SyveTia.Common.Exceptions;
	using SyveTia.Publish.Core.Project.Xml;

    using System.Diagnostics;

	#region Node

	[DebuggerDisplay("Name = {Name}")]
	public abstract class Node : KeyedObject, INode
	{
		/// <summary>
		/// The children of this node; the collection records this node as its owner, which is how
		/// children find their ParentNode.
		/// </summary>
		protected NodeCollection mChildNodes;
		/// <summary>
		/// Changed only by IncrementChangeID, which replaces it with a freshly generated ID.
		/// </summary>
		protected string mChangeID;

		/// <summary>
		/// Set while Reposition runs, so that removing and reinserting this node is reported as one
		/// move and not as a removal plus an add.
		/// </summary>
		private bool mSuspendEvents = false;

		public Node()
		{
			this.mChildNodes = new NodeCollection(this);
			// Property changes from children are raised again on this node, so they climb node by
			// node up to the root collection and the GroupManager.
			mChildNodes.SubObjectPropertyChanged += new SubObjectPropertyChangedEventHandler(OnSubObjectPropertyChanged);
		}

		#region Implementation of INode

		public int Index
		{
			get
			{
				// Gives -1 when the node is not in any collection.
				int index = -1;
				if(this.Collection != null)
				{
                    index = this.Collection.IndexOf(this);
				}
				return index;
			}
		}


		public NodeCollection Collection
		{
			get
			{
                // The containing collection tracked by the KeyedObject base, viewed as a
                // NodeCollection.
                return (NodeCollection)mKeyedCollectionBase;
			}
		}

		public abstract string Name
		{
			get;
			set;
		}

		public NodeCollection Nodes
		{
			get
			{
				return mChildNodes;
			}
		}

		public Node ParentNode
		{
			get
			{
                if (this.Collection == null)
                    return null;

                // The root collection has no owner, so a root-level node gets null here, just as a
                // node outside any collection does.
                return this.Collection.ParentNode;
			}
		}

		public GroupManager GroupManager
		{
			get
			{
				if(this.Collection == null)
				{
					return null;
				}
				// The root collection gets its manager in the GroupManager constructor, and deeper
				// collections receive it in OnAddedToCollection.
				return this.Collection.GroupManager;
			}
		}

		public virtual Node RootNode
		{
			get
			{
				// Climbs until a node has no parent; a node without a parent returns itself.
				Node rootNode = this;
				while(rootNode.ParentNode != null)
				{
					rootNode = rootNode.ParentNode;
				}
				return rootNode;
			}
		}

		public Project Project
		{
			get
			{
                Project rtnVal = null;

                if (GroupManager != null)
                    rtnVal = GroupManager.Project;
				
				return rtnVal;
			}
		}

		public abstract bool IsSubComponent
		{
			get;
		}

		internal string ChangeID
		{
			get
			{
				return mChangeID;
			}
		}

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Equals is strict about type
        /// Equals requires type, ID and Name
        /// EqualsTypeAndNamePath only checks type and Name or Path
        /// </summary>
        public override bool Equals(object paramObject)
        {
            bool rtnVal = false;

            if (paramObject != null)
            {
                INode paramINode = paramObject as INode;
                if (paramINode != null)
                    rtnVal = Equals(paramINode);
            }

            return rtnVal;
        }

        /// <summary>
        /// Groups match on Name (case ignored) plus GroupID (exact); Documents match on Path (case
        /// ignored) plus DocumentID (exact). A Group never equals a Document.
        /// </summary>
        public bool Equals(INode paramNode)
        {
            bool rtnVal = false;
            
            if (paramNode != null)
            {
                if (this is Group && paramNode is Group)
                {
                    Group thisGroup = this as Group;
                    Group pGroup = paramNode as Group;
                    if (string.Compare(thisGroup.Name, pGroup.Name, StringComparison.OrdinalIgnoreCase) == 0
                        && string.Compare(thisGroup.GroupID, pGroup.GroupID, StringComparison.Ordinal) == 0)
                    {
                        rtnVal = true;
                    }
                }
                else if (this is Document && paramNode is Document)
                {
                    Document thisDoc = this as Document;
                    Document pDoc = paramNode as Document;
                    if (string.Compare(thisDoc.Path, pDoc.Path, StringComparison.OrdinalIgnoreCase) == 0
                        && string.Compare(thisDoc.DocumentID, pDoc.DocumentID, StringComparison.Ordinal) == 0)
                    {
                        rtnVal = true;
                    }
                }
            }

            return rtnVal;
        }

        /// <summary>
        /// Like Equals but without IDs: documents with paths "a\b.doc" and "A\B.DOC" and different
        /// DocumentIDs match here but not in Equals.
        /// </summary>
        public bool EqualsTypeAndNamePath(object paramObject)
        {
            bool rtnVal = false;

            if (paramObject != null)
            {
                INode paramINode = paramObject as INode;
                if (paramINode != null)
                    rtnVal = EqualsTypeAndNamePath(paramINode);
            }

            return rtnVal;
        }

        public bool EqualsTypeAndNamePath(INode paramNode)
        {
            bool rtnVal = false;

            if (paramNode != null)
            {
                if (this is Group && paramNode is Group)
                {
                    Group thisGroup = this as Group;
                    Group pGroup = paramNode as Group;
                    if (string.Compare(thisGroup.Name, pGroup.Name, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        rtnVal = true;
                    }
                }
                else if (this is Document && paramNode is Document)
                {
                    Document thisDoc = this as Document;
                    Document pDoc = paramNode as Document;
                    if (string.Compare(thisDoc.Path, pDoc.Path, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        rtnVal = true;
                    }
                }
            }

            return rtnVal;
        }

        /// <summary>
        /// Copies only the node's own fields, with no children. The Group is built without a
        /// GroupID argument, unlike GroupManager.CopyNode.
        /// </summary>
        public INode DuplicateShallow()
        {
            INode newNode = null;

            if (this is Group)
            {
                Group srcGrp = this as Group;
                newNode = new Group(srcGrp.Name, srcGrp.Type, srcGrp.Included);
            }
            else if (this is Document)
            {
                Document srcDoc = this as Document;
                newNode = new Document(srcDoc.Path, srcDoc.Type, srcDoc.Included);
            }

            return newNode;
        }

        /// <summary>
        /// Tries the direct children by key first, then asks each child in turn to search its own
        /// subtree; the first hit wins, and null means no match anywhere below.
        /// </summary>
        public INode GetNode(string key)
		{
			INode node = null;

			node = mChildNodes[key];
			if(node == null)
			{
				foreach(Node childNode in mChildNodes)
				{
					node = childNode.GetNode(key);
					if(node != null)
					{
						break;
					}
				}
			}
   
			return node;
		}

		public abstract void Delete();

		public abstract bool CanContain(Node node);

		public void Reposition(int newIndex)
		{
			Reposition(this.Collection, newIndex);
		}

		/// <summary>
		/// Moves this node to newIndex in newCollection, which may be the collection it is already
		/// in. While the move runs, add and remove reports are turned off and a single NodeMoved is
		/// raised instead.
		/// </summary>
		public virtual void Reposition(
			NodeCollection newCollection,
			int newIndex)
		{
			NodeCollection oldCollection = this.Collection;
			if(oldCollection != null)
			{
				try
				{
					mSuspendEvents = true;

					bool notifyNeeded = false;

					if(newCollection == oldCollection)
					{
						int oldIndex = this.Index;
						// newIndex counts positions before the removal: from index 1 with newIndex
						// 4, the node goes back in at 3 after it is taken out, which places it
						// ahead of the item that was at 4; with oldIndex 3 and newIndex 1 it goes
						// in at 1.
						int index = (oldIndex >= newIndex || newIndex == 0) ? newIndex : newIndex-1;
						oldCollection.RemoveAt(oldIndex);
						oldCollection.Insert(index, this);
					}
					else
					{
                        int oldIndex = this.Index;
                        // If inserting into the new collection throws, the node is put back at its
                        // old index before the exception is rethrown, so it is not left outside
                        // every collection.
                        oldCollection.Remove(Key);
                        try
                        {
                            newCollection.Insert(newIndex, this);
                            notifyNeeded = true;
                        }
                        catch
                        {
                            oldCollection.Insert(oldIndex, this);
                            throw;
                        }
					}

					// Only a move between collections changes the parent, so only that case sends
					// a Parent notification; a reorder within one collection still raises
					// NodeMoved.
					if(notifyNeeded)
					{
						NotifyPropertyChanged(NodePropertyID.Parent);
					}

					if(GroupManager != null)
					{
						GroupManager.OnNodeMoved(this);
					}
				}
				finally
				{
					// Reset in finally so that later adds and removals report normally even if the
					// move threw.
					mSuspendEvents = false;
				}
			}
			else
			{
				// A node that is in no collection is just inserted, and with reports on this runs
				// the normal add notifications.
				newCollection.Insert(newIndex, this);
			}
		}

		#endregion Implementation of INode

		#region Overrides

		/// <summary>
		/// Once the base accepts the add, the manager is read through the new collection and
		/// assigned to the child collection; that assignment cascades down the whole subtree. The
		/// manager is subscribed to the children's property changes, then the add and the Parent
		/// change are reported unless this runs inside Reposition.
		/// </summary>
		protected override bool OnAddedToCollection(IKeyedObjectCollection collection)
		{
			bool added = base.OnAddedToCollection(collection);
			if(added)
			{
                if (this.GroupManager != null)
                {
                    mChildNodes.GroupManager = this.GroupManager;
                    this.GroupManager.SinkNodeCollection(mChildNodes);

                    if (!mSuspendEvents)
                        this.GroupManager.OnNodeAdded(this);
                }

                if (!mSuspendEvents)
                    NotifyPropertyChanged(NodePropertyID.Parent);
            }
			return added;
		}

		protected override bool OnRemovedFromCollection(IKeyedObjectCollection collection)
		{
			bool removed = base.OnRemovedFromCollection(collection);
            if (removed && collection != null)
            {
                // The manager is taken from the collection being left, not from this node's own
                // GroupManager property.
                GroupManager groupManager = ((NodeCollection)collection).GroupManager;

                // Setting null cascades through the setter, clearing the manager from every
                // descendant collection.
                mChildNodes.GroupManager = null;

                if (groupManager != null)
                {
                    groupManager.UnSinkNodeCollection(mChildNodes);

                    if (!mSuspendEvents)
                        groupManager.OnNodeRemoved(this);
                }
            }
			return removed;
		}

		protected virtual void OnSubObjectPropertyChanged(PropertyChangeInfo changeInfo)
		{
			NotifyPropertyChanged(changeInfo);
		}

		#endregion // Overrides

		#region Methods

		public void CollectBooks(bool expandBooks, INodeCollection collection)
		{
			mChildNodes.CollectBooks(expandBooks, collection);
		}

		public void CollectDocuments(bool expandBooks, INodeCollection collection)
		{
			mChildNodes.CollectDocuments(expandBooks, collection);
		}

		/// <summary>
		/// Recalculates the ChangeID for this node
		/// </summary>
		protected void IncrementChangeID()
		{
            // Does nothing while the node has no manager or the project is loading. Otherwise it
            // gives the node a new ID and then recurses through the parent, so every ancestor gets
            // a new ID too, and the root-level node finally bumps the project's change ID.
            if (this.GroupManager != null && !this.GroupManager.Project.IsLoading)
            {
                mChangeID = Utilities.GenerateID();
                if (ParentNode != null)
                {
                    if (ParentNode is Group)
                    {
                        Group group = ParentNode as Group;
                        if (group != null)
                            group.IncrementChangeID();
                    }
                    else if (ParentNode is Document)
                    {
                        Document document = ParentNode as Document;
                        if (document != null)
                            document.IncrementChangeID();
                    }
                }
                else
                {
                    this.GroupManager.Project.IncrementChangeID();
                }
            }
		}

		#endregion // Methods

		public abstract void Serialize(XmlWriter writer, SaveSettings settings);

		public abstract void Load(XPathNavigator navigator);

        #region Format Targets

        /// <summary>
        /// Returns the configuration stored under this node's NodeID in the target, or null when
        /// the node has no project, the target is null or no entry exists.
        /// </summary>
        public NodeConfiguration GetTargetNodeConfiguration(FormatTarget formatTarget)
        {
            NodeConfiguration nodeConfiguration = null;

            Project project = null;

            if (this is Group)
                project = (this as Group).Project;
            else if (this is Document)
                project = (this as Document).Project;

            if (project != null && formatTarget != null)
            {
                string nodeID = NodeID;

                NodeConfigurations nodeConfigurations = formatTarget.Configuration.NodeConfigurations;
                if (nodeConfigurations.Entries.ContainsKey(nodeID))
                {
                    nodeConfiguration = nodeConfigurations.Entries[nodeID];
                }
            }

            return nodeConfiguration;
        }

        /// <summary>
        /// Walks from this node up to the root. An "include" entry whose value is exactly "true"
        /// (case matters) lets the walk continue; any other value excludes the node at once. A node
        /// with no configuration, or with one that has no "include" entry, falls back to its own
        /// Included flag. So an included document inside a group set to "false" for the target is
        /// excluded.
        /// </summary>
        public bool IsIncluded(FormatTarget formatTarget)
        {
            bool rtnVal = true;

            // Walk back up the tree
            Node node = this;
            while (node != null)
            {
                // Check if this node has a custom nodeConfig
                bool okToInherit = false;
                NodeConfiguration nodeConfiguration = node.GetTargetNodeConfiguration(formatTarget);

                if (nodeConfiguration != null)
                {
                    if (nodeConfiguration.Entries.ContainsKey("include"))
                    {
                        if (string.Compare(nodeConfiguration.Entries["include"].Value, "true", StringComparison.Ordinal) == 0)
                        {
                            // set to true so continue
                        }
                        else
                        {
                            rtnVal = false;
                            break;
                        }
                    }
                    else
                    {
                        // custom target override doesn't have Include
                        okToInherit = true;
                    }
                }
                else
                {
                    okToInherit = true;
                }

                // If there is no nodeConfig for this node, look at node 
                // properties to check included.
                if (okToInherit)
                {
                    if (node is Group)
                    {
                        if (!((node as Group).Included))
                        {
                            rtnVal = false;
                            break;
                        }
                    }
                    else if (node is Document)
                    {
                        if (!((node as Document).Included))
                        {
                            rtnVal = false;
                            break;
                        }
                    }
                }

                node = node.ParentNode;
            }

            return rtnVal;
        }

        /// <summary>
        /// Removes this node's configuration from every format target of the project; children keep
        /// theirs.
        /// </summary>
        public void RemoveAllTargetNodeConfigurations()
        {
            Project project = null;

            if (this is Group)
                project = (this as Group).Project;
            else if (this is Document)
                project = (this as Document).Project;

            if (project != null)
            {
                string nodeID = NodeID;
                TargetManager targetManager = project.TargetManager;
                foreach (FormatTarget formatTarget in targetManager.FormatTargets)
                {
                    NodeConfigurations nodeConfigurations = formatTarget.Configuration.NodeConfigurations;
                    if (nodeConfigurations.Entries.ContainsKey(nodeID))
                        nodeConfigurations.Entries.Remove(nodeID);
                }
            }
        }

        /// <summary>
        /// The value "document" clears the override so the node falls back to its Included flag;
        /// any other value is stored as the "include" entry, creating the configuration first if
        /// needed, and only when the node belongs to a project.
        /// </summary>
        public void SetIncludeValue(FormatTarget formatTarget, string includeValue)
        {
            NodeConfiguration nodeConfiguration = GetTargetNodeConfiguration(formatTarget);
            if (nodeConfiguration == null && String.Compare(includeValue, "document", StringComparison.Ordinal) != 0)
            {
                if (this.Project != null)
                {
                    NodeConfigurationCollection nodeConfigurationCollection = formatTarget.Configuration.NodeConfigurations.Entries;
                    nodeConfiguration = new NodeConfiguration(nodeConfigurationCollection);
                    nodeConfiguration.NodeID = NodeID;
                    nodeConfigurationCollection.Add(nodeConfiguration);
                }
            }

            if (nodeConfiguration != null)
            {
                if (nodeConfiguration.Entries.ContainsKey("include"))
                {
                    if (string.Compare(includeValue, "document", StringComparison.Ordinal) == 0)
                    {
                        // A configuration left with no entries is deleted so that no empty
                        // override remains.
                        nodeConfiguration.Entries.Remove("include");

                        // If there are no more entries and nodeConfiguration is still there,
                        // remove it. Can happen if Include was the only member of the node's nodeConfiguration.
                        if (nodeConfiguration.Entries.Count == 0)
                        {
                            nodeConfiguration.NodeConfigurationCollection.Remove(nodeConfiguration);
                        }
                    }
                    else
                    {
                        NodeConfigurationEntry includeEntry = nodeConfiguration.Entries["include"];
                        includeEntry.Value = includeValue;                        
                    }
                } 
                else if (String.Compare(includeValue, "document", StringComparison.Ordinal) != 0)
                {
                    NodeConfigurationEntry newEntry = new NodeConfigurationEntry(nodeConfiguration.Entries, "include", includeValue);
                    nodeConfiguration.Entries.Add(newEntry);
                }
            }

            // The same value is then applied to every descendant, because the child collection
            // calls this method on each child.
            Nodes.SetIncludeValue(formatTarget, includeValue);
        }
        #endregion // Format Targets

        #region INode Members

        /// <summary>
        /// Explicit INode members forward to the public members of the same name.
        /// </summary>
        int INode.Index
        {
            get
            {
                return this.Index;
            }
        }

        INode INode.ParentNode
        {
            get
            {
                return this.ParentNode;
            }
        }

        INodeCollection INode.Nodes
        {
            get
            {
                return this.Nodes;
            }
        }

        INode INode.RootNode
        {
            get
            {
                return this.RootNode;
            }
        }

        INode INode.GetNode(string key)
        {
            return this.GetNode(key);
        }

        #endregion

        #region IKeyedSubObject -ish Members

        /// <summary>
        /// GroupID for groups, DocumentID for documents, and an empty string for any other
        /// subclass; configuration lookups use this key.
        /// </summary>
        public string NodeID
        {
            get
            {
                string nodeID = string.Empty;
                if(this is Group)
                {
                    nodeID = ((Group)this).GroupID;
                }
                else if(this is Document)
                {
                    nodeID = ((Document)this).DocumentID;
                }
                return nodeID;
            }
        }

        #endregion
    }

	#endregion


	#region NodeCollection

	/// <summary>
	/// Represents a collection of Node objects.
	/// </summary>
	public class NodeCollection : OrderedKeyedObjectCollection<INode>, INodeCollection
    {
		#region Fields

		/// <summary>
		/// The root collection gets this from its constructor; child collections get it through the
		/// setter when their owner joins the tree.
		/// </summary>
		private GroupManager mGroupManager;
		/// <summary>
		/// The node whose children these are; null for the root collection and for plain
		/// collections such as lookup results.
		/// </summary>
		private Node mOwner;

		#endregion // Fields

		#region Constructors

		public NodeCollection()
		{
		}

		public NodeCollection(int capacity) : base(capacity)
		{
		}

		internal NodeCollection(Node parentNode)
		{
			mOwner = parentNode;
		}
		
		internal NodeCollection(GroupManager manager)
		{
			mGroupManager = manager;
		}

		#endregion // Constructors

		#region Properties

		internal GroupManager GroupManager
		{
			get
			{
				return mGroupManager;
			}
			set
			{
				// An assignment is pushed to every descendant collection; when the value is
				// already the same, nothing happens and the descent stops there.
				if(mGroupManager != value)
				{
					mGroupManager = value;

					foreach(Node node in this)
					{
						node.Nodes.GroupManager = value;
					}
				}
			}
		}

		internal Node ParentNode
		{
			get
			{
                return mOwner;
			}
		}

		#endregion // Properties

		#region INodeCollection Members

		INode INodeCollection.this[int index]
		{
			get { return (INode)this[index]; }
		}

		INode INodeCollection.this[string key]
		{
			get { return (INode)this[key]; }
		}

		int INodeCollection.Count
		{
			get { return this.Count; }
		}

        #endregion // INodeCollection Members        
    
        /// <summary>
        /// Copies in collection order starting at index; array size is not checked beforehand.
        /// </summary>
        void INodeCollection.CopyTo(INode[] array, int index)
        {
            foreach(Node node in this)
            {
                array[index++] = node;
            }
        }


		#region Utility Methods

		/// <summary>
		/// Depth-first, testing each node before its children; returns the first match, or null.
		/// </summary>
		public INode FindRecursive(Predicate<INode> match)
		{
			INode rtnNode = null;

			foreach(Node node in this)
			{
				if(match(node))
				{
					rtnNode = node;
					break;
				}

				// Descend
				if(node.Nodes.Count > 0)
				{
					INode descendentNode = node.Nodes.FindRecursive(match);
					if(descendentNode != null)
					{
						rtnNode = descendentNode; // it must have been found if it got here
						break;
					}
				}
			}

			return rtnNode;
		}

		/// <summary>
		/// Visits each node before its children. Groups are always descended into; documents only
		/// when expandBooks is set and the document is a container.
		/// </summary>
		public void Walk(bool expandBooks, WalkDelegate walkDelegate)
		{
			foreach(Node node in this)
			{
				walkDelegate(node);

				if(node is Document)
				{
					Document document = node as Document;
					if(expandBooks && document.IsContainer)
					{
						document.Nodes.Walk(expandBooks, walkDelegate);
					}
				}
				else if(node is Group)
				{
					node.Nodes.Walk(expandBooks, walkDelegate);
				}
			}
		}

		/// <summary>
		/// Collects only container documents; adding one that is already present throws
		/// KeyExistsException, which is caught so the duplicate is skipped.
		/// </summary>
		public void CollectBooks(bool expandBooks, INodeCollection collection)
		{
			Walk(expandBooks, delegate(INode node)
				{
					if(node is Document)
					{
						Document document = node as Document;
						if(document.IsContainer)
						{
							try
							{
								collection.Add(document);
							}
							catch(KeyExistsException)
							{								
							}
						}
					}
				});
		}

		/// <summary>
		/// Collects every document the walk reaches, skipping duplicates in the same way.
		/// </summary>
		public void CollectDocuments(bool expandBooks, INodeCollection collection)
		{
			Walk(expandBooks, delegate(INode node)
				{
					if(node is Document)
					{
						Document document = node as Document;
						try
						{
							collection.Add(document);
						}
						catch(KeyExistsException)
						{
						}
					}
				});
		}

		#endregion // Utility Methods

		#region Walking

		public void SetIncludeValue(FormatTarget formatValue, string includeValue)
		{
			foreach(Node node in this)
			{
				node.SetIncludeValue(formatValue, includeValue);
			}
		}

		#endregion // Walking

        INode INodeCollection.Find(Predicate<INode> match)
        {
            return this.Find(match);
        }
    }

	#endregion // NodeCollection

}
