using System.Xml;
using System.Xml.XPath;
using SyveTia.Automap.Core.Collections;

namespace SyveTia.Automap.Core
{
    public class MergeSettings
    {
        #region Private Members
        private MergeNodeList mNodes;
        private string mTitle;
        private Target mTarget;
        #endregion


        #region CTOR
        public MergeSettings( Target target )
        {
            mNodes = new MergeNodeList();
            mTarget = target;
            mTitle = string.Empty;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Subscribe to the document changes of the current Job
        /// </summary>
        internal void Update()
        {
            if( mTarget.Job != null )
            {
                this.mTarget.Job.Documents.NodeAdded += new System.EventHandler<NodeEventArgs>( NodeAdded );
                this.mTarget.Job.Documents.NodeRemoved += new System.EventHandler<NodeEventArgs>( NodeRemoved );
            }
        }

        internal void SyncGroups()
        {
            if( Target == null || Target.Job == null )
                return;

            // grab all the documents and make sure we have
            // merge nodes for all of them!
            foreach( Node n in Target.Job.Documents )
            {
                if( (n is GroupNode) )
                {

                    GroupNode groupNode = n as GroupNode;

                    // if the node is not present add one
                    if( mNodes.GetNode( groupNode.Key ) == null )
                    {
                        mNodes.Add( new GroupMergeNode( groupNode ) );
                    }

                }
            }
        }

        public void Serialize( XmlWriter writer )
        {
            // Write the MergeSettings element
            writer.WriteStartElement( JobXmlElements.MergeSettings );

                writer.WriteAttributeString( JobXmlElements.Title, mTitle );

                this.mNodes.Serialize( writer );

            writer.WriteEndElement();
        }

        public void Deserialize( XPathNavigator xPathNavigator )
        {
            this.mTitle = xPathNavigator.GetAttribute( JobXmlElements.Title, string.Empty );

            // Populating the reader object with the MergeNodes

            this.mNodes.Deserialize( xPathNavigator, Target.Job );
        }
        #endregion

        #region Properties
        public string Title
        {
            get
            {
                return mTitle;
            }
            set
            {
                mTitle = value;
            }
        }

        public MergeNodeList Nodes
        {
            get
            {
                return mNodes;
            }
        }

        #endregion

        #region Events

        private void NodeRemoved( object sender, NodeEventArgs e )
        {
            if( e.Node is GroupNode )
            {
                MergeNode mergeNode = mNodes.GetNode( e.Node.Key );
                if( mergeNode != null )
                {
                    mergeNode.Delete();
                }
            }
        }

        private void NodeAdded( object sender, NodeEventArgs e )
        {
            if( e.Node is GroupNode )
            {
                mNodes.Add( new GroupMergeNode( e.Node as GroupNode ) );
            }
        }
      
        #endregion

        public Target Target
        {
            get
            {
                return mTarget;
            }
        }
    }
}
