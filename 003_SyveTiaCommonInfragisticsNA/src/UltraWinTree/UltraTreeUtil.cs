/*
 * Reports whether any ancestor of a tree node is selected by walking Parent links; the node itself
 * is excluded, so a root gives false.
 */
using Infragistics.Win.UltraWinTree;

namespace SyveTia.Common.InfragisticsNA.UltraWinTree
{
	public sealed class UltraTreeUtil
	{
		// Is a parent selected
		public static bool IsAnyParentSelected(UltraTreeNode node)
		{
			bool selected = false;
			UltraTreeNode next = node.Parent;
			while (next != null)
			{
				if (next.Selected == true)
				{
					selected = true;
					break;
				}
				else next = next.Parent;
			}
			return selected;
		}
	}
}
