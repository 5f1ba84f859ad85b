/*
 * Keeps a project's top-level groups in a NodeCollection, loads them from XML, writes them back,
 * and finds groups and documents anywhere in the tree. Nodes report their own adds, removals and
 * moves to this manager. Each report marks the project dirty and raises the matching public event
 * unless the project has events suspended. Renames arrive a different way: every collection passed
 * to SinkNodeCollection forwards property changes to SubObjectPropertyChanged, which turns a Name
 * change into a rename event. The lookups hold a private lock, while NewGroup locks the target
 * collection's SyncRoot instead.
 */
namespace SyveTia.Publish.Core.Project.Documents
{
	using System;
	using System.Xml;
	using System.Xml.XPath;
	using SyveTia.Common;
	using SyveTia.Common.Collections;
	using SyveTia.Publish.Core.Project.Xml;
	using SyveTia.Publish.Core.Preview;

    public class GroupManager : IDisposable
	{
		#region Private Member Variables

		private Project mProject;
		private NodeCollection mNodes;
		private PreviewDocumentCollection mPreviewDocuments;
		/// <summary>
		/// One delegate instance serves the root collection and every child collection handed to
		/// SinkNodeCollection, so all of them report into the same rename handling.
		/// </summary>
		private SubObjectPropertyChangedEventHandler mPropertyChangedEventHandler;
		/// <summary>
		/// Guards GetAllDocuments and the ID and path lookups; Load, Serialize and NewGroup do not
		/// take it.
		/// </summary>
		private object mSyncObject = new object();

		#endregion // Private Member Variables


		#region Indexers

		public Group this[string groupName]
		{
            // Looks only at root-level entries; a group nested deeper is not found here and needs
            // GetGroupByID, and a key held by a non-Group node gives null.
            get { return mNodes[groupName] as Group; }
		}

		#endregion // Indexers


		#region Private Constructors

		private GroupManager()
		{			
			// The synchronized wrapper is the dictionary exposed through PreviewDocuments and is
			// released in Dispose.
			mPreviewDocuments = PreviewDocumentCollection.Synchronized( new PreviewDocumentCollection() );
			mPropertyChangedEventHandler = new SubObjectPropertyChangedEventHandler(SubObjectPropertyChanged);
		}

		#endregion // Private Constructors


		#region Internal Constructors

		/// <summary>
		/// Chaining to the private constructor first creates the preview dictionary and the
		/// handler, so the handler exists before it is attached to the root collection.
		/// </summary>
		internal GroupManager(Project project) : this()
		{
			mProject = project;
			// The root collection carries this manager, and nodes added to it reach the manager
			// through their collection; it has no owner node, so root-level nodes have no
			// ParentNode.
			mNodes = new NodeCollection(this);
			mNodes.SubObjectPropertyChanged += mPropertyChangedEventHandler;
		}

		#endregion // Internal Constructors


		#region Internal Methods

		internal void Load(XPathNavigator xPathNav)
		{
			// The shared static expression is cloned before SetContext so that setting the context
			// does not change it for other callers.
			XPathExpression xpathExpression = Expressions.sGroupsAll.Clone();
            xpathExpression.SetContext(ProjectElements.DynamicContext);

			XPathNodeIterator xpni = xPathNav.Select(xpathExpression);
			while(xpni.MoveNext())
			{
				Group group = new Group();
				group.Load(xpni.Current);
				// Each add goes through Node.OnAddedToCollection, which reports to OnNodeAdded and
				// therefore sets the project's dirty flag.
				mNodes.Add(group);
			}
		}

        /// <summary>
        /// The Groups element is written even when there are no groups, so an empty project still
        /// writes an empty Groups element.
        /// </summary>
        internal void Serialize(XmlWriter writer, SaveSettings settings)
        {
            // Always save the Groups element
            writer.WriteStartElement(ProjectElements.Groups);
            
            foreach (Group group in mNodes)
                group.Serialize(writer, settings);

            writer.WriteEndElement();
        }

		/// <summary>
		/// Connects property changed event from root as well as non root node collections
		/// </summary>
		internal void SinkNodeCollection(NodeCollection collection)
		{
			collection.SubObjectPropertyChanged += mPropertyChangedEventHandler;
		}


		/// <summary>
		/// Disconnects property changed event
		/// </summary>
		internal void UnSinkNodeCollection(NodeCollection collection)
		{
			collection.SubObjectPropertyChanged -= mPropertyChangedEventHandler;
		}

        internal static String NewDocumentID()
        {
            return Utilities.GenerateStrongID();
        }
		#endregion // Internal Methods

		#region Public Methods

		/// <summary>
		/// Fills a new flat collection from the whole tree. Documents that appear twice are skipped
		/// by key, and expandBooks also descends into container documents.
		/// </summary>
		public NodeCollection GetAllDocuments(bool expandBooks)
		{
			NodeCollection documents = new NodeCollection();
			lock(mSyncObject)
			{
				mNodes.CollectDocuments(expandBooks, documents);
			}
			return documents;
		}

		/// <summary>
		/// Checks root-level keys first, then searches each root group depth-first through
		/// Group.GetNode, and the first match wins. A match that is not a Group gives null.
		/// </summary>
		public Group GetGroupByID(string groupID)
		{
			INode group;
			lock(mSyncObject)
			{
				group = mNodes[groupID];
				if(group == null)
				{
					foreach(Group childGroup in mNodes)
					{
						group = childGroup.GetNode(groupID);
						if(group != null)
						{
							break;
						}
					}
				}
			}
			return group as Group;
		}

		/// <summary>
		/// Only the descendants of root-level groups are searched, and the first Document with the
		/// key is returned.
		/// </summary>
		public Document GetDocumentByID(string documentID)
		{
			Document document = null;
			lock(mSyncObject)
			{
				foreach(Group childGroup in mNodes)
				{
					// A node with this key that is not a Document becomes null here, so the loop
					// goes on to the next group.
					document = childGroup.GetNode(documentID) as Document;
					if(document != null)
					{
						break;
					}
				}
			}
			return document;
		}

		/// <summary>
		/// Each root group resolves the path itself, and the first non-null result ends the search.
		/// </summary>
		public Document GetDocumentByPath(string path)
		{
			Document document = null;
			lock(mSyncObject)
			{
				foreach(Group childGroup in mNodes)
				{
					document = childGroup.GetDocumentByPath(path);
					if(document != null)
					{
						break;
					}
				}
			}
			return document;
		}

		#endregion // Public Methods


		#region Public Events Implementation

		/// <summary>
		/// The public events wrap private backing events, so the invocators below can test for
		/// subscribers before raising.
		/// </summary>
		public event NodeEventHandler NodeAdded
		{
			add
			{
				mNodeAdded += value;
			}
			remove
			{
				mNodeAdded -= value;
			}
		}

		public event NodeEventHandler NodeRemoved
		{
			add
			{
				mNodeRemoved += value;
			}
			remove
			{
				mNodeRemoved -= value;
			}
		}

		public event NodeEventHandler NodeMoved
		{
			add
			{
				mNodeMoved += value;
			}
			remove
			{
				mNodeMoved -= value;
			}
		}

		public event NodeEventHandler NodeRenamed
		{
			add
			{
				mNodeRenamed += value;
			}
			remove
			{
				mNodeRenamed -= value;
			}
		}

		private event NodeEventHandler mNodeAdded;
		private event NodeEventHandler mNodeRemoved;
		private event NodeEventHandler mNodeMoved;
		private event NodeEventHandler mNodeRenamed;

		#endregion // Public Events Implementation


		#region Event Invocators

		/// <summary>
		/// The dirty flag is set even while events are suspended; only the notification is held
		/// back.
		/// </summary>
		internal void OnNodeAdded(Node node)
		{
			mProject.SetDirtyFlag(true);
			if(!mProject.EventsSuspended)
			{
				if(mNodeAdded != null)
				{
					mNodeAdded(this, new NodeEventArgs(node));
				}
			}
		}

		internal void OnNodeRemoved(Node node)
		{
			mProject.SetDirtyFlag(true);
			if(!mProject.EventsSuspended)
			{
				if(mNodeRemoved != null)
				{
					mNodeRemoved(this, new NodeEventArgs(node));
				}
			}
		}

		internal void OnNodeMoved(Node node)
		{
			mProject.SetDirtyFlag(true);
			if(!mProject.EventsSuspended)
			{
				if(mNodeMoved != null)
				{
					mNodeMoved(this, new NodeEventArgs(node));
				}
			}
		}

		/// <summary>
		/// Private because renames are detected here, through SubObjectPropertyChanged, and not
		/// reported by nodes.
		/// </summary>
		private void OnNodeRenamed(Node node)
		{
			mProject.SetDirtyFlag(true);
			if(!mProject.EventsSuspended)
			{
				if(mNodeRenamed != null)
				{
					mNodeRenamed(this, new NodeEventArgs(node));
				}
			}
		}

		#endregion // Event Invocators


		#region Properties

		public Project Project
		{
			get
			{
				return mProject;
			}
		}

		/// <summary>
		/// The live root collection: inserting or removing here runs the node hooks and fires the
		/// manager's events.
		/// </summary>
		public NodeCollection Nodes
		{
			get
			{
				return mNodes;
			}
		}

		public IPreviewDocumentDictionary PreviewDocuments
		{
			get
			{
				return mPreviewDocuments;
			}
		}

		#endregion

		#region Implementation

		/// <summary>
		/// Checks only the direct members of the given collection, compares names without regard to
		/// case, skips nodes that are not groups, and returns the first match or null.
		/// </summary>
		public static Group GetGroupByName(NodeCollection collection, string groupName)
		{
			Group foundGroup = null;

			foreach(Node node in collection)
			{
				Group group = node as Group;
				if(group != null && string.Compare(group.Name, groupName, true) == 0)
				{
					foundGroup = group;
					break;
				}
			}

			return foundGroup;
		}

		public static bool GroupNameExists(NodeCollection collection, string groupName)
		{
			return GetGroupByName(collection, groupName) != null;
		}

		/// <summary>
		/// Appends at the end of the collection, because the index passed on is the current Count.
		/// </summary>
		public Group NewGroup(NodeCollection collection, string namePrefix)
		{
			return NewGroup(collection.Count, collection, namePrefix);
		}

		/// <summary>
		/// Builds new node objects for each root group of the source and its subtree; root entries
		/// that are not groups are skipped. Group copies get the source GroupID passed in, while
		/// Document copies are built from path, type and Included only.
		/// </summary>
		public void CopyGroupsFrom(GroupManager sourceManager)
		{
            if (sourceManager == null)
                return;

			foreach(Node sourceNode in sourceManager.Nodes)
			{
				Group sourceGroup = sourceNode as Group;
				if(sourceGroup != null)
				{
					Node newNode = CopyNode(sourceGroup);
					if(newNode != null)
					{
						this.Nodes.Add(newNode);
					}
				}
			}
		}

        /// <summary>
        /// Recursive deep copy; a node that is neither Group nor Document returns null, and its
        /// subtree is dropped.
        /// </summary>
        private static Node CopyNode(Node sourceNode)
        {
            Node newNode = null;

            if (sourceNode is Group)
            {
                Group srcGrp = sourceNode as Group;
                newNode = new Group(srcGrp.Name, srcGrp.Type, srcGrp.Included, srcGrp.GroupID);
            }
            else if (sourceNode is Document)
            {
                Document srcDoc = sourceNode as Document;
                newNode = new Document(srcDoc.Path, srcDoc.Type, srcDoc.Included);
            }

            if (newNode != null)
            {
                foreach (Node srcChild in sourceNode.Nodes)
                {
                    Node destChild = CopyNode(srcChild);
                    if (destChild != null)
                        newNode.Nodes.Add(destChild);
                }
            }

            return newNode;
        }

		/// <summary>
		/// Finds a free name: with prefix "New Group" already taken, it tries "New Group 1", then
		/// "New Group 2", until no group in the collection matches, ignoring case. The new group
		/// has type "normal" and is included.
		/// </summary>
		public Group NewGroup(int index, NodeCollection collection, string namePrefix)
		{
			string name = namePrefix;
			int count = 1;

			// Holding SyncRoot across the name check and the insert keeps two callers that lock
			// the same collection from picking the same name.
			lock(collection.SyncRoot)
			{
				while(GroupNameExists(collection, name))
				{
					name = string.Format("{0} {1}", namePrefix, count);
					count++;
				}

				Group newGroup = new Group(name, "normal", true);

				collection.Insert(index, newGroup);

				return newGroup;
			}
		}

		/// <summary>
		/// Property changes during project load are ignored. Outside a load only a
		/// NodePropertyID.Name change does anything, and it raises NodeRenamed for the node that
		/// changed.
		/// </summary>
		private void SubObjectPropertyChanged(PropertyChangeInfo changeInfo)
		{
			if(this.Project.IsLoading)
			{
				return; // Nothing to do for project load.
			}

			if(changeInfo.PropertyID is NodePropertyID)
			{
				if(((NodePropertyID)changeInfo.PropertyID) == NodePropertyID.Name)
				{
					OnNodeRenamed((Node)changeInfo.Source);
				}
			}
		}

		#endregion


		#region IDisposable Members

		/// <summary>
		/// Only the preview dictionary is released; the node tree is left as it is.
		/// </summary>
		public void Dispose()
		{
			mPreviewDocuments.Dispose();
		}


		#endregion
	}
}
