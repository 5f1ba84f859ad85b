/*
 * A read-only text editor whose dropdown button hosts a RulesTree, filled from RuleCollection
 * through a RulesViewController. Value and the tree selection are kept in step both ways. Setting
 * Value selects the matching rule in the tree. Choosing a rule while the dropdown is open writes
 * that rule's key back to Value, and mInSetValue keeps the first direction from triggering the
 * second. When a rule's key is renamed in the collection, the displayed text follows the rename.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using SyveTia.Common;
using SyveTia.Publish.Core.Project;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinTree;
using Rule = SyveTia.Publish.Core.Project.Rule;

namespace SyveTia.Publish.UserInterface.Controls
{
   public class RulesCombo : UltraTextEditor
   {
      private DropDownEditorButton DropDownButton
      {
         get
         {
            // Null when no button with RulesTreeKey exists or it is not a DropDownEditorButton.
            return ButtonsRight[RulesTreeKey] as DropDownEditorButton;
         }
      }

      [Browsable(false)]
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      public RuleCollection RuleCollection
      {
         get { return mRuleCollection; }
         set
         {
            // Assigning the same collection again returns here, so KeyChanged is never subscribed
            // twice.
            if (object.Equals(mRuleCollection, value))
            {
               return;
            }

            if (mRuleCollection != null)
            {
               // Detach from the old collection so its renames no longer reach this control.
               mRuleCollection.KeyChanged -= new KeyChangedEventHandler(RuleKeyChanged);
            }
            mRuleCollection = value;
            mController.Rules = value;
            if (mRuleCollection != null) 
            {
               mRuleCollection.KeyChanged += new KeyChangedEventHandler(RuleKeyChanged);
               mRulesTree.ExpandAll(ExpandAllType.OnlyNodesWithChildren);
            }
         }
      }

      [Browsable(false)]
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      public override object Value
      {
         get
         {
            return base.Value;
         }
         set
         {
            mInSetValue = true;
            base.Value = value;
            if (!DesignMode)
            {
               // The cast needs a string or null; any other value type throws
               // InvalidCastException.
               mRulesTree.SelectRule((string)value);
               mInSetValue = false;
            }
            return;
         }
      }

      [DefaultValue(false)]
      public bool AllowToClear
      {
         get { return mAllowToClear; }
         set { mAllowToClear = value; }
      }

      public RulesCombo()
      {
         ReadOnly = true;
         AlwaysInEditMode = true;
         Appearance.BackColor = Color.White;

         if (!DesignMode)
         {
            CreateTreeControl();
         }
      }

      private void CreateTreeControl()
      {
         // Adds the button only if one with this key is not already in ButtonsRight.
         if (ButtonsRight.IndexOf(RulesTreeKey) < 0)
         {
            ButtonsRight.Add(new DropDownEditorButton(RulesTreeKey));
         }
         mRulesTree = new RulesTree();
         mRulesTree.Visible = false;
         // The tree's width tracks the editor through OnSizeChanged; its height stays at 200.
         mRulesTree.Size = new Size(this.Width, 200);
         mRulesTree.RuleSelectionChanged += new RuleSelectionChangedEventHandler(RulesTree_RuleSelectionChanged);
         mRulesTree.Click += new EventHandler(RulesTree_Click);
         mRulesTree.KeyDown += new KeyEventHandler(RulesTree_KeyDown);
         mRulesTree.Override.SelectionType = SelectType.Single;
         Controls.Add(mRulesTree);
         ((DropDownEditorButton)ButtonsRight[RulesTreeKey]).Control = mRulesTree;

         mController = new RulesViewController();
         mController.View = mRulesTree;
      }

      private void RuleKeyChanged(object sender, KeyChangedEventArgs args)
      {
         // Follows a rename only for the rule currently shown; for example, text "A" with a rename
         // from A to B becomes "B".
         if (Text == args.OldKey)
         {
            Text = args.Key;
         }
      }

      protected override void Dispose(bool disposing)
      {
         if (disposing)
         {
            // Going through the property setter detaches KeyChanged from the current collection.
            RuleCollection = null;
            if (mRulesTree != null) mRulesTree.Dispose();
         }
         base.Dispose(disposing);
      }

      protected override void OnKeyDown(KeyEventArgs e)
      {
         // Keys.Back | Keys.Space gives 0x28, which is Keys.Down, so F4 or Alt+Down toggles the
         // dropdown.
         if (e.KeyData == Keys.F4 ||
            e.KeyData == (Keys.Back|Keys.Space|Keys.Alt))
         {
            var button = ButtonsRight[RulesTreeKey] as DropDownEditorButton;
            if (button != null)
            {
               if (button.IsDroppedDown)
               {
                  button.CloseUp();
               }
               else
               {
                  button.DropDown();
               }
            }
            e.Handled = true;
         }
         else if (mAllowToClear)
         {
            // Clearing goes through Value, so the tree's selection is updated as well.
            if (e.KeyData == Keys.Back ||
                e.KeyData == Keys.Clear ||
                e.KeyData == Keys.Delete)
            {
               Value = string.Empty;
               e.Handled = true;
            }
         }
         base.OnKeyDown(e);
      }

      protected override void OnSizeChanged(EventArgs e)
      {
         if (!DesignMode && mRulesTree != null)
         {
            mRulesTree.Width = Width;
         }
          base.OnSizeChanged(e);
      }

      #region mRulesTree event handlers
      private void RulesTree_RuleSelectionChanged(RuleSelectionChangedEventArgs args)
      {
         // Ignores the selection change that the Value setter itself causes through SelectRule.
         if (mInSetValue)
         {
            return;
         }

         DropDownEditorButton button = DropDownEditorButton.FromControl(mRulesTree);
         // Only selections made while the dropdown is open change Value.
         if (button != null && button.IsDroppedDown)
         {
            // Takes the first selected rule's key; an empty selection clears Value.
            if (args.Rules.Length > 0)
            {
               Value = args.Rules[0].Key;
               return;
            }
            Value = string.Empty; 
         }
      }

      private void RulesTree_Click(object sender, EventArgs e)
      {
         Point p = Control.MousePosition;
         p = mRulesTree.PointToClient(p);

         // Clicks on an expansion indicator keep the dropdown open, so a branch can be expanded or
         // collapsed without closing it.
         if (mRulesTree.UIElement.ElementFromPoint(p) is ExpansionIndicatorUIElement)
         {
            return;
         }

         UltraTreeNode node = mRulesTree.GetNodeFromPoint(p);
         // Only nodes whose Tag is a Rule close the dropdown; other nodes leave it open.
         if (node != null && node.Tag is Rule)
         {
            DropDownButton.CloseUp();
         }
      }

      private void RulesTree_KeyDown(object sender, KeyEventArgs e)
      {
         // Closing does not undo anything, because each selection made while the dropdown was open
         // has already been written to Value.
         if (e.KeyData == Keys.Escape ||
             e.KeyData == Keys.Enter ||
             e.KeyData == Keys.Return)
         {
            DropDownEditorButton button = ButtonsRight[RulesTreeKey] as DropDownEditorButton;
            if (button != null)
            {
               button.CloseUp();
            }
         }
      }
      #endregion
      /// <summary>
      /// Set during the Value setter so that RulesTree_RuleSelectionChanged does not write Value
      /// back.
      /// </summary>
      private bool mInSetValue;

      private RuleCollection mRuleCollection;
      private RulesViewController mController;

      /// <summary>
      /// Key that identifies the dropdown button hosting the tree in ButtonsRight.
      /// </summary>
      private const string RulesTreeKey = "RulesTree";
      private RulesTree mRulesTree;
      private bool mAllowToClear;
   }
}
