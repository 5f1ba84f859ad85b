using System;

namespace SyveTia.Automap.Core
{
    public class NodeEventArgs : EventArgs
    {
        #region Fields
        private Node m_Node;
        #endregion Fields

        #region constructors
        internal NodeEventArgs(Node node)
        {
            m_Node = node;
        }
        #endregion constructors

        #region Properities
        public Node Node
        {
            get { return m_Node; }
        }
        #endregion Properities
    }
}
