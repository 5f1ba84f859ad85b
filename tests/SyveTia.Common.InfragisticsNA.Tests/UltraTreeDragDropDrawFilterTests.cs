/*
 * Tests how UltraTreeDragDropDrawFilter turns a mouse point over a node into a drop position. For
 * each point it raises QueryStateAllowedForNode, whose handler sets the positions the node accepts
 * and the edge band width. It then maps the point to Before, OnNode or After. When OnNode is not
 * allowed it picks Above or Below, whichever edge is nearer. The form is shown so the nodes have
 * real Bounds to aim points at.
 */
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTree;
using SyveTia.Common.InfragisticsNA.UltraWinTree;
using Xunit;

namespace SyveTia.Common.InfragisticsNA.Tests
{
    public class UltraTreeDragDropDrawFilterTests
    {
        [Fact]
        public void DropPositionFollowsTheMouseWithinTheAllowedStates()
        {
            using (Form form = new Form())
            {
                UltraTree tree = new UltraTree { Dock = DockStyle.Fill };
                form.Controls.Add(tree);
                UltraTreeNode group = tree.Nodes.Add("group", "Group");
                UltraTreeNode doc = tree.Nodes.Add("doc", "Document");
                form.Show();

                UltraTreeDragDropDrawFilter filter = new UltraTreeDragDropDrawFilter();
                tree.DrawFilter = filter;
                int invalidated = 0;
                filter.Invalidate += (s, e) => invalidated++;
                // As in the file manager: a group takes drops above, on and below it, a document
                // only above and below, and a third of the row is the edge band.
                filter.QueryStateAllowedForNode += (s, e) =>
                {
                    // The group accepts all three positions and the document only the two edges,
                    // so the same point in the middle of a row gives different results for the two
                    // nodes.
                    e.StatesAllowed = e.Node == group
                        ? DropLinePositionEnum.OnNode | DropLinePositionEnum.Before | DropLinePositionEnum.After
                        : DropLinePositionEnum.Before | DropLinePositionEnum.After;
                    // EdgeSensitivity is set inside the handler, so it is in place when the point
                    // is mapped. Integer division makes an 18-pixel row give 6-pixel bands at the
                    // top and bottom.
                    filter.EdgeSensitivity = e.Node.Bounds.Height / 3;
                };

                Rectangle g = group.Bounds;
                // Top + 1 lies in the top band and gives Before. The middle row gives OnNode, and
                // Bottom - 1 lies in the bottom band and gives After. The true result means the
                // drop was accepted.
                Assert.True(filter.SetDropHighlightNode(group, new Point(g.Left + 5, g.Top + 1)));
                Assert.Equal(DropLinePositionEnum.Before, filter.DropLinePosition);
                Assert.True(filter.SetDropHighlightNode(group, new Point(g.Left + 5, g.Top + g.Height / 2)));
                Assert.Equal(DropLinePositionEnum.OnNode, filter.DropLinePosition);
                Assert.True(filter.SetDropHighlightNode(group, new Point(g.Left + 5, g.Bottom - 1)));
                Assert.Equal(DropLinePositionEnum.After, filter.DropLinePosition);
                Assert.Same(group, filter.DropHightLightNode);

                // Without OnNode the middle of a row goes to the nearer edge.
                Rectangle d = doc.Bounds;
                // One pixel above the middle is nearer the top edge and one pixel below is nearer
                // the bottom. For this node the filter reports Above and Below.
                filter.SetDropHighlightNode(doc, new Point(d.Left + 5, d.Top + d.Height / 2 - 1));
                Assert.Equal(DropLinePositionEnum.Above, filter.DropLinePosition);
                filter.SetDropHighlightNode(doc, new Point(d.Left + 5, d.Top + d.Height / 2 + 1));
                Assert.Equal(DropLinePositionEnum.Below, filter.DropLinePosition);
                Assert.Same(doc, filter.DropHightLightNode);

                // ClearDropHighlight resets both the node and the position, and raises Invalidate
                // exactly once so the old line is redrawn.
                int before = invalidated;
                filter.ClearDropHighlight();
                Assert.Null(filter.DropHightLightNode);
                Assert.Equal(DropLinePositionEnum.None, filter.DropLinePosition);
                Assert.Equal(before + 1, invalidated);
            }
        }

        [Fact]
        public void NodeAllowingNoDropRefusesAndClearsTheHighlight()
        {
            using (Form form = new Form())
            {
                UltraTree tree = new UltraTree { Dock = DockStyle.Fill };
                form.Controls.Add(tree);
                UltraTreeNode node = tree.Nodes.Add("sub", "Sub component");
                form.Show();

                UltraTreeDragDropDrawFilter filter = new UltraTreeDragDropDrawFilter();
                // A highlight is set before the handler is attached, so the test can see that the
                // refused point clears it.
                filter.SetDropHighlightNode(node, DropLinePositionEnum.Below);
                filter.QueryStateAllowedForNode += (s, e) => e.StatesAllowed = DropLinePositionEnum.None;

                // With StatesAllowed set to None, the point is refused with false, and the earlier
                // highlight and position are both cleared.
                Assert.False(filter.SetDropHighlightNode(node, new Point(5, node.Bounds.Top + 1)));
                Assert.Null(filter.DropHightLightNode);
                Assert.Equal(DropLinePositionEnum.None, filter.DropLinePosition);
            }
        }
    }
}
