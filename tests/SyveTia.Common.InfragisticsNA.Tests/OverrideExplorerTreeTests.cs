/*
 * Tests that OverrideExplorerTree lists a folder's subfolders before its files, each group sorted
 * ignoring case, that it fills a subfolder only when the subfolder is expanded, and that
 * FileFilter and DisplayFiles limit which files appear. xUnit builds a new instance for each test,
 * so each test gets a fresh folder with the same layout, and Dispose deletes it.
 */
using System;
using System.IO;
using System.Linq;
using Infragistics.Win.UltraWinTree;
using SyveTia.Common.InfragisticsNA.Controls;
using Xunit;

namespace SyveTia.Common.InfragisticsNA.Tests
{
    public class OverrideExplorerTreeTests : IDisposable
    {
        private readonly string mRoot;

        public OverrideExplorerTreeTests()
        {
            // A GUID name keeps one test's folder apart from any other's in the shared temp
            // folder.
            mRoot = Path.Combine(Path.GetTempPath(), "oet-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(mRoot, "zeta"));
            Directory.CreateDirectory(Path.Combine(mRoot, "Alpha"));
            File.WriteAllText(Path.Combine(mRoot, "b.txt"), "b");
            File.WriteAllText(Path.Combine(mRoot, "A.txt"), "a");
            File.WriteAllText(Path.Combine(mRoot, "Alpha", "y.txt"), "y");
            Directory.CreateDirectory(Path.Combine(mRoot, "Alpha", "Sub"));
        }

        public void Dispose()
        {
            Directory.Delete(mRoot, true);
        }

        private static string[] Texts(TreeNodesCollection nodes)
        {
            return nodes.Cast<UltraTreeNode>().Select(n => n.Text).ToArray();
        }

        [Fact]
        public void FoldersComeBeforeFilesEachSortedIgnoringCase()
        {
            using (OverrideExplorerTree tree = new OverrideExplorerTree())
            {
                tree.RootPath = mRoot;

                // In one flat sort "A.txt" would come before "Alpha", because '.' sorts before
                // 'l'. Here both folders come first.
                Assert.Equal(new[] { "Alpha", "zeta", "A.txt", "b.txt" }, Texts(tree.Nodes));

                // A folder is filled when it is expanded, in the same order.
                UltraTreeNode alpha = tree.Nodes[0];
                alpha.Expanded = true;
                Assert.Equal(new[] { "Sub", "y.txt" }, Texts(alpha.Nodes));
            }
        }

        [Fact]
        public void FileFilterAndDisplayFilesLimitTheFilesShown()
        {
            using (OverrideExplorerTree tree = new OverrideExplorerTree())
            {
                // The filter is given in upper case and still matches the ".txt" files, so
                // extensions are compared ignoring case. c.doc is written before RootPath is set,
                // so it is on disk when the tree lists the folder, and it is left out.
                tree.FileFilter = new[] { ".TXT" };
                File.WriteAllText(Path.Combine(mRoot, "c.doc"), "c");
                tree.RootPath = mRoot;
                Assert.Equal(new[] { "Alpha", "zeta", "A.txt", "b.txt" }, Texts(tree.Nodes));

                // Changing DisplayFiles after RootPath rebuilds the top level without files and
                // keeps the folders.
                tree.DisplayFiles = false;
                Assert.Equal(new[] { "Alpha", "zeta" }, Texts(tree.Nodes));
            }
        }
    }
}
