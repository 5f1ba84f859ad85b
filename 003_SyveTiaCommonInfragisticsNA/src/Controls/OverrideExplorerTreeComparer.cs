/*
 * Sorts tree nodes so that nodes that can expand (folders) come before nodes whose expansion
 * indicator is Never (files), then by node key, ignoring case. The public object overload converts
 * both arguments to tree nodes and hands them to the typed overload, which compares their built
 * sort strings.
 */
using System;
using System.IO;
using SyveTia.Common.InfragisticsNA.UltraWinTree;
using Infragistics.Win.UltraWinTree;

namespace SyveTia.Common.InfragisticsNA.Controls
{
    #region OverrideExplorerTreeComparer Class
    public class OverrideExplorerTreeComparer : System.Collections.IComparer 
	{
		private static string ComparisonString(UltraTreeNode paramNode)
		{
			string iconType;
            if (paramNode.Override.ShowExpansionIndicator == Infragistics.Win.UltraWinTree.ShowExpansionIndicator.Never)
				iconType = "Z";
			else
				iconType = "A";
			// The "A" or "Z" prefix is a path segment that is compared first, so every folder
			// outranks every file. For example, "A\zeta" sorts before "Z\alpha.txt".
			return Path.Combine(iconType, paramNode.Key);
		}

		public OverrideExplorerTreeComparer() {}
		
		private int Compare(UltraTreeNode paramAlpha, UltraTreeNode paramBeta)
		{
			String paramAlpha2 = OverrideExplorerTreeComparer.ComparisonString(paramAlpha);
			String paramBeta2  = OverrideExplorerTreeComparer.ComparisonString(paramBeta);
			return String.Compare(paramAlpha2, paramBeta2, StringComparison.OrdinalIgnoreCase);
		}

		public int Compare(object paramAlpha, object paramBeta)
		{
			int result = -1;
			var nodeAlpha = paramAlpha as UltraTreeNode;
			var nodeBeta = paramBeta as UltraTreeNode;
			if(nodeAlpha != null && nodeBeta != null )
				result = this.Compare(nodeAlpha, nodeBeta);
			// Returns -1 when either argument is not a tree node, including null.
			return result;
		}
	}

    #endregion

    #region CreateRootNodesEventArgs Class
    public class CreateRootNodesEventArgs : System.EventArgs
    {
        public CreateRootNodesEventArgs() : base() {}
    }
    #endregion
}
