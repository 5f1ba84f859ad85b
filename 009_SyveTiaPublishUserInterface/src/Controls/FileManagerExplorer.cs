/*
 * Saves and restores which nodes of the file tree are expanded, using the project's "GroupControl"
 * preferences. On save, the keys of expanded nodes are collected depth-first into one
 * slash-separated string. On restore, that string is split and each key that matches a node
 * expands it, then the first node is selected. Under an evaluation-only license, every node is
 * expanded after the saved state is applied.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using SyveTia.Common;
using SyveTia.Publish.UserInterface.Dialogs;

using Infragistics.Win.UltraWinTree;

namespace SyveTia.Publish.UserInterface.Controls
{
    public class FileManagerExplorer : FileManagerTree
    {
        /// <summary>
        /// Preference property name that holds the slash-joined keys of expanded nodes.
        /// </summary>
        readonly string GroupControlState = "GroupControlState";

        private Preferences Prefs
        {
            get
            {
                Preferences prefs = null;
                // Without a group manager there is no project to read preferences from, so null is
                // returned and both save and restore do nothing.
                if (GroupManager != null)
                {
                    prefs = GuiPreferences.GetProjectPreferences(this.GroupManager.Project).GetSubnode("GroupControl");
                }
                return prefs;
            }
        }

        public FileManagerExplorer( IProjectWindow projectWindow )
            : base(projectWindow)
        {
        }

        protected override void OnSaveState()
        {
            Preferences prefs = this.Prefs;
            if (prefs != null)
            {
                StringBuilder builder = new StringBuilder();
                foreach (UltraTreeNode treeNode in this.Nodes)
                {
                    GetStateString( treeNode, builder );
                }
                prefs.SetProperty( GroupControlState, builder.ToString() );
            }
        }

        /// <summary>
        /// Appends this node's key, then recurses only into expanded children, so a collapsed node
        /// stops the descent; a root A with an expanded child B gives "A/B".
        /// </summary>
        private void GetStateString( UltraTreeNode treeNode, StringBuilder builder )
        {
            if (treeNode.Expanded && (treeNode.Key != null || treeNode.Key != string.Empty))
            {
                // The separator goes only between keys, never before the first one.
                if (builder.Length > 0)
                {
                    builder.Append( '/' );
                }
                builder.Append( treeNode.Key );

                foreach (UltraTreeNode node in treeNode.Nodes)
                {
                    if (node.Expanded)
                    {
                        this.GetStateString( node, builder );
                    }
                }
            }
        }

        protected override void OnRestoreState()
        {
            Preferences prefs = this.Prefs;
            if (prefs != null)
            {
                string state = prefs.GetProperty( GroupControlState, string.Empty );
                string[] keys = state.Split( '/' );

                foreach (string key in keys)
                {
                    // Keys with no matching node are skipped.
                    UltraTreeNode node = this.GetNodeByKey( key );
                    if (node != null)
                    {
                        node.Expanded = true;
                    }
                }

                UltraTreeNode first = (this.Nodes.All.Length > 0) ? (UltraTreeNode)this.Nodes.All.First() : null;
                if (first != null)
                {
                    first.Selected = true;
                }

                var licenseCheck = SyveTiaContainerApplication.GetService<SyveTia.License.ISyveTiaLicensedApplication>();
                // Evaluation-only licenses expand every node, overriding the restored state.
                if (licenseCheck.EvaluationOnly())
                {
                    foreach (UltraTreeNode node in this.Nodes.All)
                    {
                        node.Expanded = true;
                    }
                }
            }
        }
    }
}
