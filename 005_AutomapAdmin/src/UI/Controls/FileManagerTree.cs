using System;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinTree;
using SyveTia.Automap.Core;
using SyveTia.Automap.Core.Collections;
using SyveTia.Common.WinUI;

namespace AutomapAdmin.UI.Controls
{
	/// <summary>
	/// Tree of a stationery job's document groups and their documents. Groups are added,
	/// documents browsed for and nodes removed through the job's node collections; the tree
	/// is rebuilt from the job after each change.
	/// </summary>
	public class FileManagerTree : UltraTree
	{
		private Job mJob;

		public Job Job
		{
			get { return mJob; }
			set
			{
				mJob = value;
				Rebuild();
			}
		}

		public int SelectionCount
		{
			get { return SelectedNodes.Count; }
		}

		/// <summary>
		/// The job nodes behind the selected tree nodes, in selection order.
		/// </summary>
		public NodeCollection GetCurrentSelection()
		{
			NodeCollection selection = new NodeCollection();
			foreach (UltraTreeNode uNode in SelectedNodes)
			{
				Node node = uNode.Tag as Node;
				if (node != null)
				{
					selection.Add(node);
				}
			}
			return selection;
		}

		public bool IsGroupNode(UltraTreeNode node)
		{
			return node != null && node.Tag is GroupNode;
		}

		public bool IsDocumentNode(UltraTreeNode node)
		{
			return node != null && node.Tag is DocumentNode;
		}

		public bool IsSubDocumentNode(UltraTreeNode node)
		{
			return IsDocumentNode(node) && ((DocumentNode)node.Tag).IsSubDocument;
		}

		/// <summary>
		/// Adds a group with the first free numbered name at the top level.
		/// </summary>
		public void CreateNewGroup()
		{
			if (mJob == null)
			{
				return;
			}
			string baseName = ResourceHelper.GetString(ResourceHelper.Strings.GroupName);
			string name = baseName;
			for (int number = 2; GroupNode.ContainsGroupWithName(mJob.Documents, name); number++)
			{
				name = string.Format("{0} {1}", baseName, number);
			}
			mJob.Documents.Add(new GroupNode(name, mJob));
			Rebuild();
		}

		/// <summary>
		/// Adds the chosen files to the selected group, or to the group of the selected
		/// document.
		/// </summary>
		public void BrowseForFile()
		{
			GroupNode group = null;
			if (SelectedNodes.Count > 0)
			{
				Node node = SelectedNodes[0].Tag as Node;
				group = node as GroupNode ?? (node is DocumentNode ? ((DocumentNode)node).Group : null);
			}
			if (group == null)
			{
				return;
			}

			using (OpenFileDialog dialog = new OpenFileDialog())
			{
				dialog.Multiselect = true;
				dialog.InitialDirectory = AutomapUIPrefs.LastDocumentBrowsePath;
				if (dialog.ShowDialog(FindForm()) == DialogResult.OK)
				{
					AutomapUIPrefs.LastDocumentBrowsePath = System.IO.Path.GetDirectoryName(dialog.FileNames[0]);
					group.AddFiles(dialog.FileNames);
					Rebuild();
				}
			}
		}

		public void RemoveSelected()
		{
			foreach (Node node in GetCurrentSelection())
			{
				node.Delete();
			}
			Rebuild();
		}

		/// <summary>
		/// A label edited on a group node renames the job's group; a name the group refuses
		/// puts the label back before the error is shown.
		/// </summary>
		protected override void OnAfterLabelEdit(Infragistics.Win.UltraWinTree.NodeEventArgs e)
		{
			base.OnAfterLabelEdit(e);

			GroupNode group = e.TreeNode.Tag as GroupNode;
			if (group == null)
			{
				return;
			}
			try
			{
				group.Name = e.TreeNode.Text;
			}
			catch (Exception exception)
			{
				e.TreeNode.Text = group.Name;
				MessageBoxUtil.Show(FindForm(), exception.Message, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void Rebuild()
		{
			Nodes.Clear();
			if (mJob == null)
			{
				return;
			}
			foreach (Node node in mJob.Documents)
			{
				AddNode(Nodes, node);
			}
			ExpandAll();
		}

		private void AddNode(TreeNodesCollection parent, Node node)
		{
			UltraTreeNode uNode = parent.Add(node.Key, node.Name);
			uNode.Tag = node;
			if (node is GroupNode)
			{
				uNode.LeftImages.Add(ResourceHelper.GetIcon(ResourceHelper.ImagesID.GroupIcon));
			}
			else if (node is DocumentNode)
			{
				uNode.LeftImages.Add(ResourceHelper.GetFileIcon(((DocumentNode)node).Path));
			}
			if (node.Nodes != null)
			{
				foreach (Node child in node.Nodes)
				{
					AddNode(uNode.Nodes, child);
				}
			}
		}
	}
}
