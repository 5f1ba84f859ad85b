using System;
using System.Collections.Generic;
using SyveTia.Common.Collections;
using System.Xml.XPath;
using System.Xml;
using System.ComponentModel;
using SyveTia.Common;

namespace SyveTia.Automap.Core.Collections
{
    /// <summary>
    /// MergeNodeList Strongly typed collection to support 
    /// The list of Merge Nodes.
    /// </summary>
    public class MergeNodeList : KeyedObjectList<MergeNode>, System.ICloneable
    {
        private MergeNode mParentNode = null;
        private ListChangedEventHandler mMergeNodeListChanged = null;

        /// <summary>
        /// Default constructor
        /// </summary>
        public MergeNodeList() { }
        /// <summary>
        /// Overloaded constructor
        /// </summary>
        /// <param name="capacity">Number of elements</param>
        public MergeNodeList(int capacity) : base(capacity) { }
        /// <summary>
        /// Only this constructor sets a parent node; Clone and the public constructors leave it
        /// null.
        /// </summary>
        internal MergeNodeList(MergeNode parentNode) { mParentNode = parentNode; }

        #region ICloneable Members

        public virtual object Clone()
        {
            MergeNodeList clone = new MergeNodeList(this.Count);
	        clone.AddRange(this);
	        return clone;
        }

        #endregion


        /// <summary>
        /// Parent node accessor
        /// </summary>
        public MergeNode ParentNode
        {
            get { return mParentNode; }
        }

        private ListChangedEventHandler MergeNodeListChangedHandler
        {
            get
            {
                // Created lazily and cached so that unhooking removes the same delegate instance
                // that hooking added.
                if (mMergeNodeListChanged == null) { mMergeNodeListChanged = new ListChangedEventHandler(MergeNode_ListChanged); }
                return mMergeNodeListChanged;
            }
        }

        /// <summary>
        /// Gets the node with the specified key.
        /// </summary>
        /// <param name="key">The key of the node.</param>
        /// <returns>The node with the specified key or null if no node exists with the specified key.</returns>
        public MergeNode GetNode(string key)
        {                                                                 
            MergeNode merge = null;
            foreach(MergeNode mergeNode in this)
            {
                // A depth-first search that returns the first match in list order, checking each
                // node before its children.
                if(mergeNode.Key == key)
                {
                    merge = mergeNode;
                }
                else if(mergeNode.CanContainChildren)
                {
                    merge = mergeNode.Nodes.GetNode(key);
                }

                if(merge != null)
                {
                    break;
                }
            }
            return merge;
        }

        private void MergeNode_ListChanged(object sender, ListChangedEventArgs e)
        {
            OnListChanged(sender, e);
        }

        /// <summary>
        /// Child list changes bubble up to this list so listeners at the root see edits anywhere in
        /// the tree.
        /// </summary>
        protected override void HookObject(MergeNode node)
        {
            if (node != null && node.CanContainChildren && node.Nodes != null)
            {
                node.Nodes.ListChanged += MergeNodeListChangedHandler;
            }
            base.HookObject(node);
        }

        protected override void UnHookObject(MergeNode node)
        {
            if (node != null && node.CanContainChildren && node.Nodes != null)
            {
                node.Nodes.ListChanged -= MergeNodeListChangedHandler;
            }
            base.UnHookObject(node);
        }

        #region Serialization
        public void Serialize(XmlWriter writer)
        {
            // Iterate Merge nodes and serialize
            foreach (MergeNode node in this)
            {
                node.Serialize(writer);
            }
        }

        public void Deserialize(XPathNavigator xPathNav, Job job)
        {
            XPathNodeIterator iter = xPathNav.SelectChildren(XPathNodeType.Element);
            while (iter.MoveNext())
            {
                if (iter.Current.Name == "Group")
                {
                    string name = iter.Current.GetAttribute("name", string.Empty);
                    string context = iter.Current.GetAttribute("context", string.Empty);
                    string mergeTitle = iter.Current.GetAttribute("title", string.Empty);

                    // A missing group, or one that is nested, is silently skipped.
                    GroupNode group = job.Documents.GetByName(name) as GroupNode;
                    //need to check that the same group is not already a merge node. 
                    //there could be multiple groups with the same name that come from different 
                    //source projects. Only need to check at one level as singletons will always
                    //be in the root
                    if (group != null && group.ParentNode == null)
                    {
                        GroupMergeNode groupNode = new GroupMergeNode(group, mergeTitle, context);
                        this.Add(groupNode);
                    }
                }
                else if (iter.Current.Name == "TOC")
                {
                    TocMergeNode tocNode = new TocMergeNode(iter.Current.GetAttribute("name", string.Empty));
                    // TOC children are read recursively before the node is added, so the parent is
                    // hooked to a fully built child list.
                    tocNode.Nodes.Deserialize(iter.Current, job);
                    this.Add(tocNode);
                }
            }
        }

        #endregion Serialization
    }
}
