using System;
using System.Xml;
using System.Xml.XPath;
using SyveTia.Automap.Core.Collections;
using SyveTia.Common;

namespace SyveTia.Automap.Core
{
    public abstract class Node : KeyedObject
    {
        #region Fields
        protected Job mJob;
        protected NodeCollection mChildNodes;
        private Guid mKey;
        #endregion Fields


        #region constructors

        /// <summary>
        /// Initializes a new instance of the Node class
        /// </summary>
        /// <param name="job">A Job object for which this Node pertains</param>
        public Node( Job job )
        {
            mJob = job;
            Guid g = Guid.Empty;
            while (g == Guid.Empty)
            {
                g = Guid.NewGuid();
            }
            mKey = g;
            mChildNodes = new NodeCollection(this);
            mChildNodes.SubObjectPropertyChanged += new SubObjectPropertyChangedEventHandler(NodeList_SubObjectPropertyChanged);
        }
        #endregion constructors


        #region methods

        /// <summary>
        /// Read the Node contents and build a Node
        /// </summary>
        /// <param name="nav">The XPathNavigator containing the Node node</param>
        /// <param name="job">A Job object for which this Node pertains</param>
        /// <returns>Returns true if the deserialization was successful</returns>
        public abstract bool Load( XPathNavigator nav, Job job );

        /// <summary>
        /// Serialize this Node to the NavWriter
        /// </summary>
        /// <param name="writer">An XmlWriter object that contains the Nav element</param>
        public abstract void Serialize( XmlWriter writer );

        public abstract bool CanContain( Node node );
        #endregion methods

        #region Properities

        /// <summary>
        /// Gets or sets the name of the Node
        /// </summary>
        public abstract string Name
        {
            get;
            set;
        }

        public int Index
        {
            get
            {
                int result = -1;

                NodeCollection c = NodeCollection;
                if (c != null)
                {
                    result = c.IndexOf(Key);
                }

                return result;
            }
        }

        /// <summary>
        /// Gets a reference to the NodeCollection that directly's 
        /// this Node
        /// </summary>
        public NodeCollection NodeCollection
        {
            get { return this.mKeyedCollectionBase as NodeCollection; }
        }

        /// <summary>
        /// Gets a reference to the parent Node
        /// </summary>
        public Node ParentNode
        {
            get
            {
                if (mKeyedCollectionBase == null)
                {
                    return null;
                }
                return ((NodeCollection)mKeyedCollectionBase).ParentNode;
            }
        }

        /// <summary>
        /// Gets the Job that is associated with the Node
        /// </summary>
        public Job Job
        {
            get { return mJob; }
        }

        /// <summary>
        /// Gets the Node's child nodes
        /// </summary>
        public NodeCollection Nodes
        {
            get { return mChildNodes; }
        }

        public override string Key
        {
            get { return mKey.ToString(); }
            set { throw new System.Data.ReadOnlyException("Key is readonly property."); }
        }

        #endregion Properities

        #region methods
        public virtual void Delete()
        {
            if (Nodes != null)
            {
                // delete all our children
                for (int i = Nodes.Count - 1; i >= 0; i--)
                {
                    Nodes[i].Delete();
                }
            }

            // delete outself
            if (mKeyedCollectionBase != null)
            {
                mKeyedCollectionBase.Remove(Key);
            }
        }

        public void Reposition(int newIndex)
        {
            Reposition(NodeCollection, newIndex);
        }

        public virtual void Reposition(NodeCollection newCollection, int newIndex)
        {
            NodeCollection curCollection = this.NodeCollection;

            if (curCollection != null)
            {
                bool wasParentChanged = false;

                if (newCollection == curCollection)
                {
                    int oldIndex = Index;
                    int insertIndex = (oldIndex > newIndex || newIndex == 0) ? newIndex : newIndex - 1;
                    curCollection.RemoveAt(oldIndex);
                    curCollection.Insert(insertIndex, this);
                }
                else
                {
                    int curIndex = Index;
                    curCollection.Remove(Key);
                    try
                    {
                        newCollection.Insert(newIndex, this);
                        wasParentChanged = true;
                    }
                    catch
                    {
                        //undo the change to the original colleciton
                        curCollection.Insert(curIndex, this);

                        throw;
                    }


                }

                if (wasParentChanged)
                {
                    NotifyPropertyChanged(NodePropertyID.Parent);
                }
            }
            else
            {
                newCollection.Insert(newIndex, this);
            }
        }
        #endregion methods

        #region Events
        /// <summary>
        /// Event handler for when the underlying collection of subnodes change
        /// we need to provide information about the underlying node that changed.
        /// </summary>
        /// <param name="changeInfo"></param>
        void NodeList_SubObjectPropertyChanged(PropertyChangeInfo changeInfo)
        {
            this.NotifyPropertyChanged(changeInfo);
        }
        #endregion Events
    }
}
