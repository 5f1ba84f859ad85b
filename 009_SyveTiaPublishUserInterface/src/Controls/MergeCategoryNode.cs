using System;
using System.Data;
using Infragistics.Shared;
using SyveTia.Publish.UserInterface.Resources;
using Infragistics.Win.UltraWinTree;
using SyveTia.Publish.Core.Files;

namespace SyveTia.Publish.UserInterface.Controls
{
    /// <summary>
    /// Node that stores all of the Merge Output Files
    /// </summary>
    class MergeCategoryNode : FileCategoryNode
    {        
        const string MergeKey = "{MergeOutput}";        
        bool m_ImageAdded = false;

        /// <summary>
        /// Built with the merge output caption and category; it has no group.
        /// </summary>
        public MergeCategoryNode()
            : base(Strings.MergeOutput, SyveTia.Publish.Core.Files.FileCategory.Merge)
        {
        }

        #region ValueListItem Members

        /// <summary>
        /// The x:key for the Merge node
        /// </summary>
        public override string Key
        {
            get
            {
                return MergeKey;
            }
            set
            {
                // The key is fixed so the merge node can always be found by the same key;
                // assigning any value throws.
                throw new ReadOnlyException("Can not modify the Merge key");
            }
        }

        public override ImagesCollection LeftImages
        {
            get
            {
                // The flag keeps the merge icon from being added again on every read of
                // LeftImages, since the getter can run many times.
                if (!m_ImageAdded)
                {
                    m_ImageAdded = true;
                    base.LeftImages.Add(Resources.Icons.MergeOutput);
                }
                return base.LeftImages;
            }
        }

        /// <summary>
        ///  Override this method to update your header text and tooltip.
        /// </summary>
        protected override void OnDataUpdated()
        {
            // only show the node if there are merged files
            this.Visible = this.Nodes.Count > 0;
        }

        /// <summary>
        ///  Ensures that the merge node is first in the file category list.
        /// </summary>
        /// <param name="primaryCollection"></param>
        protected override void OnAddedToCollection(KeyedSubObjectsCollectionBase primaryCollection)
        {
            base.OnAddedToCollection(primaryCollection);
            if (this.Index > 0)
            {
                // Moves the node to index 0 whenever it is added anywhere else, so the merge
                // category stays first among its siblings.
                this.Reposition(primaryCollection as TreeNodesCollection, 0);
            }
        }
        #endregion
    }
}
