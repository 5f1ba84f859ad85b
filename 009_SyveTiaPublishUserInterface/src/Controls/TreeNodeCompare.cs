using System.Collections.Generic;
using System.IO;

namespace SyveTia.Publish.UserInterface.Controls
{
    /// <summary>
    /// Orders nodes by the last path segment of their keys, so nodes under different folders with
    /// the same file name compare as equal.
    /// </summary>
    class TreeNodeCompare : IComparer<Infragistics.Win.UltraWinTree.UltraTreeNode>
    {
        /// <summary>
        /// Compares the file names of the keys of two tree nodes, ignoring case differences.
        /// </summary>
        /// <param name="x">The first tree node to compare.</param>
        /// <param name="y">the second tree node to compare.</param>
        public int Compare(Infragistics.Win.UltraWinTree.UltraTreeNode x, Infragistics.Win.UltraWinTree.UltraTreeNode y)
        {
            // The ignore-case overload compares using the current culture.
            return string.Compare(
                        Path.GetFileName(x.Key),
                        Path.GetFileName(y.Key), 
                        true);
        }
    }
}
