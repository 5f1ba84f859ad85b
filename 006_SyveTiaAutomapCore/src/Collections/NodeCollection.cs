using System;
using System.ComponentModel;
using System.Xml.XPath;

using SyveTia.Common.Collections;

namespace SyveTia.Automap.Core.Collections
{
	/// <summary>
	/// NodeCollection
	/// 
	/// Collection class for nodes.
	/// </summary>
    public class NodeCollection : KeyedObjectList<Node>, System.ICloneable
	{
        /// <summary>
        /// Set only through the parent constructor; when null, InternalInsert performs no
        /// containment check.
        /// </summary>
        private Node mParentNode = null;
        private ListChangedEventHandler mListChangedHandler = null;
        public EventHandler<NodeEventArgs> NodeRemoved;
        public EventHandler<NodeEventArgs> NodeAdded;

        #region Properties

        public Node ParentNode
        {
            get { return mParentNode; }
        }
        protected ListChangedEventHandler ListChangedHandler
        {
            get
            {
                if (mListChangedHandler == null) { mListChangedHandler = new ListChangedEventHandler(Nodes_ListChanged); }
                return mListChangedHandler;
            }
        }
        #endregion Properties

        #region Constructors
        
        public NodeCollection(Node parentNode)
        {
            mParentNode = parentNode;
        }
        /// <summary>
        /// Constructor
        /// </summary>
        public NodeCollection() 
        {
        }
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="capacity">Size of the inital collection</param>
		public NodeCollection(int capacity) : base(capacity)
		{
		}

        #endregion Constructors

        #region ICloneable Methods
        
        public virtual object Clone()
        {
	        NodeCollection c = new NodeCollection(this.Count);
	        c.AddRange(this);
	        return c;
        }

        #endregion ICloneable Methods

        /// <summary>
        /// Inserts the specified node at the specified index.
        /// </summary>
        /// <param name="index">The index at which to insert the node.</param>
        /// <param name="item">The node to insert.</param>
        public override void Insert(int index, Node item)
        {
            // NodeAdded fires only after the base insert succeeds, so a rejected node raises
            // nothing.
            base.Insert(index, item);
            OnNodeAdded(item);
        }

        /// <summary>
        /// Removes the node at the specified index.
        /// </summary>
        /// <param name="index">The index of the node to remove.</param>
        public override void RemoveAt(int index)
        {
            // The node is read before removal because the index no longer refers to it afterwards.
            Node node = this[index];

            base.RemoveAt(index);

            //if you remove an empty group in the root, it will not raise a ListChanged event.
            //ListChanged means that something inside the group has been modified, but a not
            //a group itself
            OnNodeRemoved(node);
        }

        protected virtual void OnNodeAdded(Node item)
        {
            if(NodeAdded != null)
            {
                NodeAdded(this, new NodeEventArgs(item));
            }
        }
        protected virtual void OnNodeRemoved(Node item)
        {
            if(NodeRemoved != null)
            {
                NodeRemoved(this, new NodeEventArgs(item));
            }
        }

        protected override void InternalInsert(int index, Node item)
        {
            // Rejects children the parent cannot hold; this throws before anything is stored.
            if(mParentNode != null && !mParentNode.CanContain(item))
                throw new Exception("Can not contain this child");

            base.InternalInsert(index, item);
        }
        protected override void HookObject(Node node)
        {
            base.HookObject(node);
            // Assumes every node has a Nodes list; a node whose Nodes is null throws here.
            node.Nodes.ListChanged += ListChangedHandler;
        }

        protected override void UnHookObject(Node node)
        {
            base.UnHookObject(node);
            node.Nodes.ListChanged -= ListChangedHandler;
        }
       
        /// <summary>
        /// Gets the node with the specified name.
        /// </summary>
        /// <param name="name">The name of the node.</param>
        /// <returns>The node with the specified name or null if no node exists with the specified name.</returns>
        public Node GetByName(string name)
        {
            Node node = null;
            foreach(Node n in this)
            {
                // Names are compared case-sensitively under the current culture; the first match
                // wins.
                if(String.Compare(name, n.Name) == 0)
                {
                    node = n;
                    break;
                }
            }

            return node;
        }

        private void Nodes_ListChanged(object sender, ListChangedEventArgs e)
        {
            OnListChanged(sender, e);
        }

    }
}
