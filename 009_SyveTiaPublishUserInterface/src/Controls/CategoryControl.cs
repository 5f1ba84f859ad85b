/*
 * A tree of top-level category nodes, one per distinct group name found among a rule trait set's
 * properties. Each node is keyed by the group name and labelled with the group's display name.
 * Assigning RuleTrait rebuilds the nodes only when a different set instance is given. The rebuild
 * drops nodes whose group is gone, adds missing groups, then reselects the remembered category,
 * falling back to the first node. The AfterSelect handler remembers the selected key and raises
 * CategoryChanged with it, and DecorateCategories bolds nodes whose keys appear in a given
 * dictionary.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.UltraWinTree;

using SyveTia.Publish.Core;
using SyveTia.Publish.Core.FormatTraitInfo;

namespace SyveTia.Publish.UserInterface.Controls
{
   public class CategoryControl : UltraTree
   {
      private IRuleTraitSet mRuleTrait;
      /// <summary>
      /// Key of the last node reported as selected. Clearing the selection does not reset it, so it
      /// survives a node rebuild and SetInitialSelection can restore it.
      /// </summary>
      private string mLastSelectedCategory = string.Empty;

      private event CategoryChangedEventHandler mCategoryChanged;

      //-----------------------------------------------------------------------
      [Browsable(false)]
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      public IRuleTraitSet RuleTrait
      {
         get { return mRuleTrait; }
         // Assignment goes through Initialize, which ignores a reassignment of the same instance,
         // so re-setting the current set leaves the nodes and selection alone.
         set { Initialize(value); }
      }

      [Category("Publisher")]
      [Browsable(true)]
      public event CategoryChangedEventHandler CategoryChanged
      {
         add { mCategoryChanged += value; }
         remove { mCategoryChanged -= value; }
      }

      [Browsable(false)]
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      public string SelectedCategory
      {
         get
         {
            // With nothing selected, the getter returns the remembered key instead, or an empty
            // string if no selection was ever recorded.
            string category = mLastSelectedCategory;
            if (SelectedNodes.Count > 0)
            {
               category = SelectedNodes[0].Key;
            }
            return category;
         }
         set
         {
            // Also runs for an unchanged value when no node has that key, so a category removed by
            // a rebuild still falls back to the first node. An unchanged key whose node exists is
            // ignored, even if that node is not currently selected.
            if (mLastSelectedCategory != value || GetNodeByKey(value) == null)
            {
               UltraTreeNode node = GetNodeByKey(value);
               SelectedNodes.Clear();
               // An unknown or empty key selects the first node, if there is one. With no nodes,
               // the selection is just left cleared.
               if (node == null && Nodes.Count > 0)
               {
                  node = Nodes[0];
               }
               if (node != null)
               {
                  ActiveNode = node;
                  node.Selected = true;
               }
            }
         }
      }

      //-----------------------------------------------------------------------
      public CategoryControl()
      {
         InitializeComponent();

         Override.ShowExpansionIndicator = ShowExpansionIndicator.CheckOnExpand;
         ShowLines = false;
         ShowRootLines = false;
         Override.Sort = SortType.Ascending;
      }

      protected override void Dispose(bool disposing)
      {
         if (disposing && components != null)
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }


      #region Component Designer generated code
      private System.ComponentModel.Container components = null;

      /// <summary>
      /// Hooks AfterSelect to Tree_AfterSelect, which is where selection changes are recorded and
      /// passed on to CategoryChanged listeners.
      /// </summary>
      private void InitializeComponent()
      {
         ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
         this.AfterSelect += new AfterNodeSelectEventHandler(Tree_AfterSelect);
         ((System.ComponentModel.ISupportInitialize)(this)).EndInit();

      }
      #endregion

      //-----------------------------------------------------------------------
      private void Initialize(IRuleTraitSet ruleTrait)
      {
         // only initialize once for this view and prop group
         if (!ReferenceEquals(mRuleTrait, ruleTrait))
         {
            // Stored before the null test, so assigning null also updates RuleTrait and empties
            // the tree.
            mRuleTrait = ruleTrait;

            if (ruleTrait != null)
            {
               // first clean up any existing nodes
               foreach (UltraTreeNode node in new ArrayList(Nodes))
               {
                  // Nodes are enumerated through an ArrayList copy, so removing one does not
                  // change the collection being looped over. Nodes whose group still exists are
                  // kept rather than recreated.
                  if (!ContainsGroup(ruleTrait.Properties, node.Key))
                  {
                     node.Remove();
                     node.Dispose();
                  }
               }

               // now add new nodes
               foreach (IRuleTrait prop in ruleTrait.Properties.Values)
               {
                  // Several properties can share one group, so the key lookup keeps it to a single
                  // node per group name.
                  if (GetNodeByKey(prop.Group.Name) == null)
                  {
                     Nodes.Add(prop.Group.Name, prop.Group.DisplayName);
                  }
               }

               // set selection
               SetInitialSelection();
            }
            else
            {
               Nodes.Clear();
            }
         }
      }

      /// <summary>
      /// Linear scan over all property values. foreach casts each value to RuleTrait, so the
      /// dictionary must hold RuleTrait instances or the loop throws InvalidCastException.
      /// </summary>
      private bool ContainsGroup(IRuleTraitDictionary dictionary, string groupName)
      {
         foreach (RuleTrait prop in dictionary.Values)
         {
            if (((IRuleTrait)prop).Group.Name == groupName)
            {
               return true;
            }
         }

         return false;
      }

      private void SetInitialSelection()
      {
         // The remembered key is blanked first so the setter's inequality test passes and the
         // selection is reapplied, even when the key is the same as before.
         string tempLast = mLastSelectedCategory;
         mLastSelectedCategory = string.Empty;
         SelectedCategory = tempLast;
      }

      private void Tree_AfterSelect(object sender, SelectEventArgs e)
      {
         string newCategory = string.Empty;
         // A selection change with no new nodes reports an empty category but keeps the remembered
         // key.
         if (e.NewSelections.Count > 0)
         {
            newCategory = e.NewSelections[0].Key;
            mLastSelectedCategory = newCategory;
         }
         if (mCategoryChanged != null)
         {
            mCategoryChanged(new CategoryChangedEventArgs(newCategory));
         }
      }

      protected override void OnLostFocus(EventArgs e)
      {
         // Without focus, selected nodes are painted in muted control colours; OnGotFocus puts the
         // highlight colours back.
         Override.SelectedNodeAppearance.BackColor = SystemColors.ControlLight;
         Override.SelectedNodeAppearance.ForeColor = SystemColors.ControlText;
         base.OnLostFocus (e);
      }

      protected override void OnGotFocus(EventArgs e)
      {
         Override.SelectedNodeAppearance.BackColor = SystemColors.Highlight;
         Override.SelectedNodeAppearance.ForeColor = SystemColors.HighlightText;
         base.OnGotFocus(e);
      }

      /// <summary>
      /// Only the dictionary's keys are used; the bool values are ignored. Only top-level nodes are
      /// visited, and a node without a match is reset to Default rather than forced to non-bold.
      /// </summary>
      internal void DecorateCategories(Dictionary<string, bool> categories)
      {
         foreach (UltraTreeNode node in Nodes)
         {
            if (categories.ContainsKey(node.Key))
            {
               node.Override.NodeAppearance.FontData.Bold = DefaultableBoolean.True;
            }
            else
            {
               node.Override.NodeAppearance.FontData.Bold = DefaultableBoolean.Default;
            }
         }
      }
   }

   //---------------------------------------------------------------------------
   public class CategoryChangedEventArgs : EventArgs
   {
      /// <summary>
      /// Key of the newly selected category node, or an empty string when the selection was
      /// cleared.
      /// </summary>
      private string mCategory;
      public string Category { get { return mCategory; } }

      public CategoryChangedEventArgs(string category)
      {
         mCategory = category;
      }
   }
}
