/*
 * Models a tree node that lives inside a keyed MergeNodeList rather than storing its own links.
 * Parent, Root and Index are worked out from that membership, using the collection's ParentNode
 * and key lookup. Subclasses supply the children, text, XML serialization and cloning. Joining or
 * leaving a collection raises a Parent change notice, but only when the base class accepts the
 * move.
 */
using System;
using System.Xml;
using SyveTia.Automap.Core.Collections;
using SyveTia.Common;
using SyveTia.Common.Collections;

namespace SyveTia.Automap.Core
{
    public abstract class MergeNode
        : KeyedObject, ICloneable
    {
        public abstract MergeNodeList Nodes { get; }
        public abstract string Text { get; set; }

        public abstract void Serialize(XmlWriter writer);

        /// <summary>
        /// Casts the base class's collection field, so a node held by a keyed collection that is
        /// not a MergeNodeList fails here.
        /// </summary>
        public MergeNodeList Collection { 
            get { return (MergeNodeList)mKeyedCollectionBase; }
        }

        public MergeNode Parent {
            // Gives null when the node is not in a collection.
            get { return this.Collection != null ? this.Collection.ParentNode : null; }
        }

        public MergeNode Root {
            get {
                MergeNode node;
                MergeNode parent = this;
                // Climbs Parent links until one is null; a node outside any collection is its own
                // root.
                while ((node = parent.Parent) != null) {
                    parent = node;
                }
                return parent;
            }
        }

        public int Index {
            get {
                // Stays -1 when the node belongs to no collection.
                int index = -1;

                if (this.Collection != null) {
                    index = this.Collection.IndexOf(this.Key);
                }

                return index;
            }
        }

        public void Remove() {
            this.mKeyedCollectionBase.Remove(this.Key);
        }

        public virtual void Delete() {
            this.mKeyedCollectionBase.Remove(this.Key);
        }

        public abstract bool CanContainChildren { get; }
        public abstract object Clone();

        protected override bool OnAddedToCollection(IKeyedObjectCollection collection) {
            bool result = base.OnAddedToCollection(collection);
            // Notifies only on an accepted change, so listeners never see a Parent move that did
            // not happen.
            if (result) {
                this.NotifyPropertyChanged(MergeNodePropertyID.Parent);
            }
            return result;
        }

        protected override bool OnRemovedFromCollection(IKeyedObjectCollection collection) {
            bool result = base.OnRemovedFromCollection(collection);
            if (result) {
                this.NotifyPropertyChanged(MergeNodePropertyID.Parent);
            }
            return result;
        }
    }
}
