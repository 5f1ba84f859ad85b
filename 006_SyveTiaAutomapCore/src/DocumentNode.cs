using System.Xml;
using System.Xml.XPath;
using SyveTia.Common;
using SyveTia.Common.Logging;
using System.Data;

namespace SyveTia.Automap.Core
{
    /// <summary>
    /// DocumentNode class.
    /// </summary>
    public class DocumentNode : Node
    {
        #region Member Variables
        private string mPath = string.Empty;
        private string mPersistedPath = string.Empty;
        #endregion

        #region Properties
        /// <summary>
        /// Gets the owning group.
        /// </summary>
        public GroupNode Group
        {
            get
            {
                // Skips intermediate parent document nodes to reach the nearest enclosing group.
                // Returns null when no group is found.
                Node node = this.ParentNode;
                while(node != null && !(node is GroupNode))
                {
                    node = node.ParentNode;
                }
                return node as GroupNode;
            }
        }

        /// <summary>
        /// True if this document node has children.
        /// </summary>
        public bool IsContainer
        {
            get
            {
                return Nodes.Count > 0;
            }
        }

        /// <summary>
        /// True if this document node it a sub document node, i.e. it has a
        /// parent document node.
        /// </summary>
        public bool IsSubDocument
        {
            get
            {
                return this.ParentNode != null && this.ParentNode is DocumentNode;
            }
        }

        /// <summary>
        /// Derived from the path, so renaming happens only by setting Path.
        /// </summary>
        public override string Name
        {
            get { return System.IO.Path.GetFileName(this.mPath); }
            set { throw new ReadOnlyException(); }
        }

        /// <summary>
        /// Gets or sets the path.
        /// </summary>
        public string Path
        {
            get
            {
                // An empty path means it has not been resolved yet. It is resolved against the job
                // folder on first read, and the persisted value is returned when there is no job.
                if (this.mPath == string.Empty) /*lazy evaluation*/
                {
                    if (mJob != null)
                    {
                        string absolutePath = System.IO.Path.Combine(FileUtil.GetDirectoryName(mJob.Path),
                        mPersistedPath);
                        this.mPath = FileUtil.Canonicalize(absolutePath);
                    }
                    else
                    {
                        return this.mPersistedPath;
                    }
                }
                return this.mPath;
            }
            set
            {
                // The comparison ignores case, so a change that only alters case neither takes
                // effect nor raises a notification.
                if (string.Compare( this.mPath, value, true ) != 0)
                {
                    string name = Name;
                    string filename = System.IO.Path.GetFileName(value);
                    this.mPath = value;
                    this.NotifyPropertyChanged(DocumentNodePropertyID.Path);

                    if (string.Compare(name, filename, true) != 0)
                    {
                        this.NotifyPropertyChanged(NodePropertyID.Name);
                    }
                    // Clearing the persisted path forces Serialize to work out a fresh relative
                    // path from the new location.
                    mPersistedPath = string.Empty;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether document node exists on file system.
        /// </summary>
        public bool Exists
        {
            get
            {
                // Tests the stored field rather than Path, so a node that has not been resolved
                // yet reports false.
                return LongPathIO.FileExists(mPath);
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Class constructor.
        /// </summary>
        /// <param name="job">The owning job.</param>
        public DocumentNode(Job job)
            : base(job)
        {
            this.mPath = string.Empty;
            this.mPersistedPath = string.Empty;
        }

        /// <summary>
        /// Class constructor.
        /// </summary>
        /// <param name="path">The document path relative to the job location.</param>
        /// <param name="job">The owning job.</param>
        public DocumentNode(string path, Job job)
            : base(job)
        {
            this.mPath = path;
            this.mPersistedPath = string.Empty;  // what we saw serialized/deserialized
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Indicates whether this document node may contain the given node.
        /// </summary>
        /// <param name="node">The node to test.</param>
        /// <returns>
        /// True if the document node may contain the given node,
        /// false otherwise.
        /// </returns>
        public override bool CanContain(Node node)
        {
            return node != null && node is DocumentNode;
        }

        /// <summary>
        /// Loads the node from a navigator object.
        /// </summary>
        /// <param name="nav">The node containing the node data.</param>
        /// <returns>True if successful; false otherwise.</returns>
        public override bool Load(XPathNavigator nav, Job job)
        {
            this.mJob = job;
            this.mPersistedPath = nav.GetAttribute("path", string.Empty);
            string errMsg;
            // An invalid path is logged and leaves mPath unchanged, and the caller receives false.
            bool bIsValid = FileUtil.IsPathValid(this.mPersistedPath, out errMsg);
            if (bIsValid)
            {
                if (FileUtil.IsRelative(this.mPersistedPath))
                {
                    // Relative paths are based on the job file's folder, made absolute first so
                    // the resolved path does not depend on the current directory.
                    string absolutePath = System.IO.Path.Combine(FileUtil.GetDirectoryName(System.IO.Path.GetFullPath(job.Path)),
                    this.mPersistedPath);
                    this.mPath = FileUtil.Canonicalize(absolutePath);
                }
                else
                {
                    this.mPath = mPersistedPath;
                }
            }
            else
            {
                errMsg = string.Format("{0}\r\n\t{1}", errMsg, mPersistedPath);
                Log.User.Warn(errMsg);
            }
            return bIsValid;
        }

        /// <summary>
        /// Serializes document node to an instance of XmlWriter.
        /// </summary>
        /// <param name="writer">The XmlWriter object to which to serialize the data.</param>
        public override void Serialize(XmlWriter writer)
        {
            writer.WriteStartElement("Document");
            
            // The path will change if this node is moved between the
            // serialize / deserialize phases
            if (mPersistedPath == string.Empty && mJob != null)
            {
                mPersistedPath = FileUtil.RelativePath(FileUtil.GetDirectoryName(mJob.Path),
                                System.IO.FileAttributes.Directory, mPath, System.IO.FileAttributes.Normal);
            }

            writer.WriteAttributeString("path", mPersistedPath);
            writer.WriteEndElement();
        }
        #endregion
    }
}
