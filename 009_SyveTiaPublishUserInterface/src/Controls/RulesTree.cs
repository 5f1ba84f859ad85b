/*
 * Shows a RuleCollection as an Infragistics tree in which each node's Tag holds its Rule, and lets
 * the user create, rename, duplicate, delete and drag-reparent rules. Most user actions are only
 * forwarded to the IRulesViewController, and the tree changes when the controller calls back
 * through the IRulesView methods (AddRule, RenameRule, RemoveRule, ReparentRule). Those callbacks
 * run their work on the UI thread through Invoke. Selection changes raise RuleSelectionChanged,
 * and the default rule is dropped from any multi-selection. A RuleHighlightController decides
 * which rule names are bold and also carries out renames. An UltraTreeDragDropDrawFilter draws the
 * drop lines and is asked which drop positions each node allows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinTree;
using SyveTia.Common.InfragisticsNA.UltraWinTree;
using SyveTia.Common.WinUI;
using SyveTia.Publish.Core;
using SyveTia.Publish.Core.Project;
using SyveTia.Publish.UserInterface.Resources;
using SyveTia.Publish.UserInterface.Controllers;
using Strings = SyveTia.Publish.UserInterface.Resources.Strings;

namespace SyveTia.Publish.UserInterface.Controls {
  /// <summary>
  /// Rules Tree widget.
  /// </summary>
  public class RulesTree : UltraTree, IRulesView {
    /// <summary>
    /// Created once in the constructor, so the RuleHighlightController setter can remove the same
    /// delegate instance that it added.
    /// </summary>
    private EventHandler mUpdateDesignerNodeHandler;
    /// <summary>
    /// Stays null until Rules or SetRules assigns it; RuleType, DefaultNode and AddRuleNode read it
    /// without a null check, so they need a collection assigned first.
    /// </summary>
    private RuleCollection mRuleCollection;
    private IRulesViewController mController;
    private RuleSelectionChangedEventHandler mRuleSelectionChanged;
    private RuleHighlightController mRuleHighlightController;
    /// <summary>
    /// True only while OnAfterSelect is deselecting the default node itself, so the nested
    /// OnAfterSelect that this triggers goes straight to the base class.
    /// </summary>
    private bool mInSelectionFilter;
    /// <summary>
    /// Installed as the tree's DrawFilter in the constructor and shared by the drag handlers, which
    /// set and clear its drop highlight.
    /// </summary>
    private UltraTreeDragDropDrawFilter mDragDropDrawFilter;

    /// <summary>
    /// Rule type this widget belongs to.
    /// </summary>
    public RuleType RuleType {
      get {
        return mRuleCollection.RuleType;
      }
    }

    public RuleHighlightController RuleHighlightController {
      get {
        return this.mRuleHighlightController;
      }
      // Moves the DesignerChangedEvent subscription from the old controller to the new one, so
      // only the current controller triggers UpdateDesignerNode; existing nodes are not
      // re-highlighted here, which UpdateAllRuleHighlights does.
      set {
        if (this.mRuleHighlightController != null) {
          this.mRuleHighlightController.DesignerChangedEvent -= this.mUpdateDesignerNodeHandler;
        }
        this.mRuleHighlightController = value;
        if (this.mRuleHighlightController != null) {
          this.mRuleHighlightController.DesignerChangedEvent += this.mUpdateDesignerNodeHandler;
        }
      }
    }

    /// <summary>
    /// Rule list.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public RuleCollection Rules {
      get { return mRuleCollection; }
      // Assigning rebuilds every node through Initialize, including when the same collection is
      // assigned again.
      set {
        Initialize(value);
      }
    }

    [Browsable(false)]
    public UltraTreeNode DefaultNode {
      get {
        UltraTreeNode node = null;

        // Returns null when the collection has no default rule or when GetNode finds no node whose
        // Rule.Key equals the default rule's name.
        if (mRuleCollection.DefaultRule != null) {
          string name = mRuleCollection.DefaultRule.Name;
          node = GetNode(name);
        }

        return node;
      }
    }

    /// <summary>
    /// List of selected rules.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public Rule[] SelectedRules {
      get {
        // The array follows SelectedNodes order, and a node whose Tag is not a Rule adds a null
        // entry.
        System.Collections.Generic.List<Rule> rules = new System.Collections.Generic.List<Rule>(SelectedNodes.Count);
        using (NodeEnumerator nodeEnumerator = SelectedNodes.GetEnumerator()) {
          while (nodeEnumerator.MoveNext()) {
            UltraTreeNode selectedNode = nodeEnumerator.Current;
            rules.Add(selectedNode.Tag as Rule);
          }
        }
        return rules.ToArray();
      }
    }

    /// <summary>
    /// Node Image property.
    /// </summary>
    [Category("Appearance")]
    [Browsable(true)]
    private Image NodeImage {
      // Sets the image on the tree-wide Override, so every node shows the single icon chosen for
      // the collection's rule type.
      set {
        Override.NodeAppearance.Image = value;
      }
    }

    /// <summary>
    /// The event when the rule selection changed.
    /// </summary>
    [Category("RuleSet")]
    [Browsable(true)]
    public event RuleSelectionChangedEventHandler RuleSelectionChanged {
      add {
        // Kept in a private field so OnAfterSelect can invoke the handlers directly.
        mRuleSelectionChanged += value;
      }
      remove {
        mRuleSelectionChanged -= value;
      }
    }

    public RulesTree() {
      InitializeComponent();
      mUpdateDesignerNodeHandler = new EventHandler(UpdateDesignerNode);
      mInSelectionFilter = false;
      // The draw filter raises Invalidate when it needs a repaint and QueryStateAllowedForNode to
      // ask which drop positions a node accepts; both are answered further down.
      mDragDropDrawFilter = new UltraTreeDragDropDrawFilter();
      DrawFilter = mDragDropDrawFilter;
      this.mDragDropDrawFilter.Invalidate += new EventHandler(this.DragDropDrawFilter_Invalidate);
      this.mDragDropDrawFilter.QueryStateAllowedForNode += new UltraTreeDragDropDrawFilter.QueryStateAllowedForNodeEventHandler(this.DragDropDrawFilter_QueryStateAllowedForNode);
      // Nodes sort by text, except the default rule node, which AddRuleNode repositions to index
      // 0.
      Override.Sort = SortType.Ascending;
      // Extended selection allows multi-selection, which OnAfterSelect, DuplicateRules and
      // drag-and-drop all handle.
      Override.SelectionType = SelectType.Extended;
    }

    /// <summary>
    /// Re-evaluates only the selected rules and, through recursion, their descendants; bold state
    /// on the other nodes stays as it was.
    /// </summary>
    private void UpdateDesignerNode(object sender, EventArgs args) {
      if (this.mRuleHighlightController != null) {
        foreach (Rule rule in this.SelectedRules) {
          this.UpdateRuleNodeHighlight(rule);
        }
      }
    }

    protected override void Dispose(bool disposing) {
      base.Dispose(disposing);
    }


    /// <summary>
    /// Finds the node by Key and sets bold to True or back to Default; if no node is found, the
    /// rule's children are not visited either. The caller must ensure mRuleHighlightController is
    /// not null, as both callers do.
    /// </summary>
    private void UpdateRuleNodeHighlight(Rule paramRule) {
      UltraTreeNode ruleNode = this.GetNode(paramRule.Key);

      if (ruleNode != null) {
        if (this.mRuleHighlightController.EmphasizeRuleName(paramRule.RuleType, paramRule.Name)) {
          ruleNode.Override.NodeAppearance.FontData.Bold = DefaultableBoolean.True;
        }
        else {
          ruleNode.Override.NodeAppearance.FontData.Bold = DefaultableBoolean.Default;
        }

        // since some of these child nodes are invisible, lets just do what we can 
        // to keep them colored correctly so if someone opens them up they are already
        // set up correctly'
        if (paramRule.ChildRules != null && paramRule.ChildRules.Count > 0) {
          foreach (Rule childRule in paramRule.ChildRules) {
            UpdateRuleNodeHighlight(childRule);
          }
        }
      }
    }

    /// <summary>
    /// Walks only the top-level rules of the collection, because UpdateRuleNodeHighlight recurses
    /// into the children; does nothing when there is no highlight controller or no rule collection.
    /// </summary>
    public void UpdateAllRuleHighlights() {
      if (this.mRuleHighlightController != null && Rules != null) {
        foreach (Rule paramRule in this.Rules) {
          UpdateRuleNodeHighlight(paramRule);
        }
      }
    }
    /// <summary>
    /// Assumes the node's Tag is a Rule.
    /// </summary>
    public bool IsDefaultNode(UltraTreeNode node) {
      Rule rule = node.Tag as Rule;

      return rule.IsDefault;
    }

    private void InitializeComponent() {
      ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this)).EndInit();

    }

    /// <summary>
    /// Initialize the RulesTree.
    /// </summary>
    /// <param name="rules">The rules.</param>
    private void Initialize(RuleCollection rules) {

      // Nodes are cleared before the new collection is stored, so a null collection leaves an
      // empty tree and keeps the previous node image.
      Nodes.Clear();
      mRuleCollection = rules;

      if (rules != null) {
        NodeImage = GetNodeIconForType(rules.RuleType);

        // Only top-level rules are passed here, with a null parent; AddRuleNode adds the children.
        foreach (Rule key in mRuleCollection) {
          AddRuleNode(key, null);
        }
      }
    }

    /// <summary>
    /// With addToSelection false, the selection is cleared first, so an unknown key leaves nothing
    /// selected.
    /// </summary>
    public void SelectRule(string ruleKey, bool addToSelection) {
      if (!addToSelection) {
        SelectedNodes.Clear();
      }

      System.Diagnostics.Debug.Assert(ruleKey != null);
      if (ruleKey != null) {
        UltraTreeNode newNode = this.GetNode(ruleKey);
        if (newNode != null) {
          newNode.Selected = true;
          ActiveNode = newNode;
          newNode.BringIntoView();
        }
      }
    }
    public void SelectRule(string ruleKey) {
      this.SelectRule(ruleKey, false);
    }

    /// <summary>
    /// Recursively add rule and child rules to the rule tree.
    /// </summary>
    /// <param name="rule">Rule to add.</param>
    /// <param name="parentNode">The node under which to add the node.</param>
    private UltraTreeNode AddRuleNode(Rule rule, UltraTreeNode parentNode) {      
      UltraTreeNode node;
      if (parentNode != null) {
        node = parentNode.Nodes.Add();
      }
      else {
        node = Nodes.Add();
      }
      node.Text = rule.Name;

      // Only ever sets bold to True, because a newly added node starts with the default font.
      if (this.mRuleHighlightController != null && this.mRuleHighlightController.EmphasizeRuleName(rule.RuleType, rule.Name)) {
        node.Override.NodeAppearance.FontData.Bold = DefaultableBoolean.True;
      }

      // The default rule is moved to index 0 of the root nodes, even if it was added under a
      // parent. It is spaced 8 pixels from the next node and cannot be deleted or label-edited.
      // Its text is replaced by a localized string, so its Text no longer matches rule.Name.
      if (this.mRuleCollection.DefaultRule == rule) {
        node.Reposition(this.Nodes, 0);
        node.Override.NodeSpacingAfter = 8;
        node.Nodes.Override.Sort = SortType.Ascending;
        node.Override.AllowDelete = DefaultableBoolean.False;
        node.Override.ShowExpansionIndicator = ShowExpansionIndicator.CheckOnExpand;
        node.Override.LabelEdit = DefaultableBoolean.False;
        node.Text = SyveTia.Publish.UserInterface.Resources.Strings.DefaultRule;
      }

      // The Tag is set before the children are added; GetNode, the selection handlers and the drag
      // handlers all read the Rule from it.
      node.Tag = rule;
      node.Override.Sort = SortType.Ascending;
      // Recursion depth follows the nesting of ChildRules, with each child added under this node.
      foreach (Rule childRule in rule.ChildRules) {
        AddRuleNode(childRule, node);
      }

      return node;
    }

    /// <summary>
    /// Returns the node corresponding to the rule with the passed key.
    /// </summary>
    /// <param name="ruleKey">The key of the rule to return.</param>
    /// <returns>The rule node with the associated key.</returns>
    public UltraTreeNode GetNodeByKey(string ruleKey) {
      return this.GetNode(ruleKey);
    }    
    public UltraTreeNode GetNode(string ruleKey) {
      return GetNode(this.Nodes, ruleKey);
    }

    /// <summary>
    /// Recursively search all the child nodes to find the node with the rule name
    /// </summary>
    /// <param name="nodes">The basis node to start the search</param>
    /// <param name="ruleKey">The key for the rule we are searching for</param>
    /// <returns>The UltraTreeNode that has the associated rule name or null</returns>
    private UltraTreeNode GetNode(TreeNodesCollection nodes, string ruleKey) {
      // A depth-first, pre-order search in which the first match wins and a node's children are
      // searched only when that node does not match. Every Tag is read as a Rule.
      UltraTreeNode result = null;
      NodeEnumerator nodeIterator = nodes.GetEnumerator();
      try {
        while (nodeIterator.MoveNext()) {
          UltraTreeNode node = nodeIterator.Current;
          if ((node.Tag as Rule).Key == ruleKey) {
            result = node;
            break;
          }
          else if (node.Nodes.Count > 0) {
            result = GetNode(node.Nodes, ruleKey);
            if (result != null) {
              break;
            }
          }
        }
      } finally {
        // Disposing the enumerator in finally releases it even when the loop exits early through
        // break or an exception.
        if (nodeIterator != null) {
          ((IDisposable)nodeIterator).Dispose();
        }
      }
      return result;
    }

    /// <summary>
    /// Creates a new rule and adds it to the rule collection.
    /// </summary>
    public void CreateNewRule() {
      // The controller is expected to add the rule through AddRule before it returns; the node is
      // then found by key, scrolled into view and selected, and label editing starts. If no rule
      // is returned, nothing happens.
      Rule rule = mController.CreateNewRule();

      if (rule != null) {
        UltraTreeNode node = GetNodeByKey(rule.Key);
        if (node != null) {
          node.BringIntoView(true);
          node.Selected = true;
          PerformAction(UltraTreeAction.EnterEditMode, false, false);
        }
      }
    }

    /// <summary>
    /// The controller identifies rules by name, and a null new parent makes the rule top-level.
    /// </summary>
    private void ReparentRule(Rule rule, Rule newParentRule) {

      if (newParentRule != null) {
        this.mController.ReparentRule(rule.Name, newParentRule.Name);
      }
      else {
        this.mController.ReparentRule(rule.Name, null);
      }
    }

    /// <summary>
    /// Each selected rule except the default one is passed to the controller by name; any new nodes
    /// arrive later through AddRule.
    /// </summary>
    public void DuplicateRules() {
      using (NodeEnumerator nodeEnumerator = SelectedNodes.GetEnumerator()) {
        while (nodeEnumerator.MoveNext()) {
          Rule rule = nodeEnumerator.Current.Tag as Rule;
          if (!rule.IsDefault) {
            mController.DuplicateRule(rule.Name);
          }
        }
      }
    }

    /// <summary>
    /// On after selection event function.
    ///  filter out the default rule from multiselect selections
    /// </summary>
    /// <param name="e">
    /// Event arguments
    /// </param>
    protected override void OnAfterSelect(SelectEventArgs e) {
      // This is the nested call made while the default node is being deselected below.
      if (this.mInSelectionFilter) {
        // avoid recursion
        base.OnAfterSelect(e);
        return;
      }

      // The default rule is excluded only when more than one node is newly selected. For example,
      // selecting Default, A and B deselects Default and reports [A, B], while selecting Default
      // alone reports [Default].
      System.Collections.ArrayList nonDefaultSelections = new System.Collections.ArrayList(e.NewSelections.Count);
      UltraTreeNode defaultSelection = null;
      using (NodeEnumerator nodeEnumerator = e.NewSelections.GetEnumerator()) {
          while (nodeEnumerator.MoveNext()) {
            UltraTreeNode selectedNode = nodeEnumerator.Current;
            Rule rule = selectedNode.Tag as Rule;
            if (e.NewSelections.Count > 1 && rule != null && rule.IsDefault) {
              defaultSelection = selectedNode;
            }
            else {
              nonDefaultSelections.Add(selectedNode.Tag);
            }
          }
      }
      // Deselecting the default node fires OnAfterSelect again. The flag makes that call pass
      // straight through, and finally resets the flag even if the deselection throws.
      if (defaultSelection != null) {
        this.mInSelectionFilter = true;
        try {
          defaultSelection.Selected = false;
        }
        finally {
          this.mInSelectionFilter = false;
        }
      }

      if (mRuleSelectionChanged != null) {
        // The event receives a typed array built from the collected Tags, which does not contain
        // the filtered-out default rule.
        this.mRuleSelectionChanged(new RuleSelectionChangedEventArgs((Rule[])nonDefaultSelections.ToArray(typeof(Rule))));
      }
      base.OnAfterSelect(e);
    }

    protected override void OnBeforeDelete(BeforeNodesDeletedEventArgs e) {
      // The tree's own deletion and its prompt are cancelled; nodes are removed only when the
      // controller calls RemoveRule back.
      e.Cancel = true;
      e.DisplayPromptMsg = false;
      foreach (UltraTreeNode node in e.Nodes) {
        Rule rule = node.Tag as Rule;

        if (rule != null) {
          if (mRuleCollection.DefaultRule != rule) {
            mController.DeleteRule(rule.Name);
          }
          else {
            // Trying to delete the default rule shows a message instead of calling the controller.
            MessageBoxUtil.Show(FindForm(), ErrorsAndAlerts.CanNotDeleteDefaultRule, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
          }
        }
      }
    }

    protected override void OnAfterLabelEdit(NodeEventArgs e) {
      Rule rule = e.TreeNode.Tag as Rule;
      String newName = e.TreeNode.Text;
      try {
        // Requires a highlight controller; if ChangeRuleName throws, the node text goes back to
        // rule.Name and the exception message is shown.
        this.mRuleHighlightController.ChangeRuleName(rule, newName);
      }
      catch (Exception ex) {
        e.TreeNode.Text = rule.Name;
        MessageBoxUtil.Show(FindForm(), ex.Message, MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
      base.OnAfterLabelEdit(e);
    }

    /// <summary>
    /// Rule types not listed here return null, so their nodes get no icon.
    /// </summary>
    private static Image GetNodeIconForType(RuleType ruleType) {
      switch (ruleType) {
        case RuleType.Character:
          return SyveTia.Publish.UserInterface.Resources.Icons.CharacterStyle;
        case RuleType.Graphic:
          return SyveTia.Publish.UserInterface.Resources.Icons.GraphicStyle;
        case RuleType.Marker:
          return SyveTia.Publish.UserInterface.Resources.Icons.MarkerStyle;
        case RuleType.Page:
          return SyveTia.Publish.UserInterface.Resources.Icons.PageStyle;
        case RuleType.Paragraph:
          return SyveTia.Publish.UserInterface.Resources.Icons.ParagraphStyle;
        case RuleType.Table:
          return SyveTia.Publish.UserInterface.Resources.Icons.TableStyle;
        default:
          return null;
      }
    }

    protected override void OnLostFocus(EventArgs e) {
      // change color of selected nodes
      Override.SelectedNodeAppearance.BackColor = SystemColors.ControlLight;
      Override.SelectedNodeAppearance.ForeColor = SystemColors.ControlText;
      base.OnLostFocus(e);
    }

    protected override void OnGotFocus(EventArgs e) {
      // change color of selected nodes
      Override.SelectedNodeAppearance.BackColor = SystemColors.Highlight;
      Override.SelectedNodeAppearance.ForeColor = SystemColors.HighlightText;
      base.OnGotFocus(e);
    }

    private void DragDropDrawFilter_Invalidate(object sender, EventArgs e) {
      // Repaints the whole tree when the draw filter asks for it.
      this.Invalidate();
    }

    private void DragDropDrawFilter_QueryStateAllowedForNode(object sender, UltraTreeDragDropDrawFilter.QueryStateAllowedForNodeEventArgs e) {
      Rule rule = e.Node.Tag as Rule;

      // Rules whose ancestor is selected, and the default rule, accept no drop. Child-level nodes
      // accept only On, which makes them the new parent. Root nodes also accept Before and After,
      // which OnDragDrop turns into top-level moves.
      if (e.Node.IsAnyParentSelected() || rule.IsDefault) {
        e.StatesAllowed = DropLinePositionEnum.None;
      }
      else if (e.Node.Level > 0) {
        this.mDragDropDrawFilter.EdgeSensitivity = 1;
        e.StatesAllowed = DropLinePositionEnum.On;
      }
      else {
        this.mDragDropDrawFilter.EdgeSensitivity = 0;
        e.StatesAllowed = DropLinePositionEnum.Before | DropLinePositionEnum.After | DropLinePositionEnum.On;
      }
    }

    protected override void OnDragDrop(DragEventArgs e) {
      if (mDragDropDrawFilter.DropHightLightNode != null) {
        Rule rule = mDragDropDrawFilter.DropHightLightNode.Tag as Rule;

        // The data is the selection collection that OnSelectionDragStart passed to DoDragDrop; any
        // other data ends the drop.
        SelectedNodesCollection nodes = e.Data.GetData(typeof(SelectedNodesCollection)) as SelectedNodesCollection;
        if (nodes == null || rule == null) {
          return;
        }

        Rule newParentRule = null;
        // Only an On drop gives a new parent. Before and After leave it null, so the rules become
        // top-level, and their place among siblings comes from sorting, not from the drop line.
        if (mDragDropDrawFilter.DropLinePosition == DropLinePositionEnum.On) {
          newParentRule = rule;
        }

        using (NodeEnumerator nodeEnumerator = nodes.GetEnumerator()) {
          while (nodeEnumerator.MoveNext()) {
            Rule dragRule = nodeEnumerator.Current.Tag as Rule;
            // The default rule is never reparented, even if it was dragged with others.
            if (!dragRule.IsDefault) {
              this.ReparentRule(dragRule, newParentRule);
            }
          }
        }

        mDragDropDrawFilter.ClearDropHighlight();
        base.OnDragDrop(e);
      }
    }

    protected override void OnDragEnter(DragEventArgs e) {
      // Only drags carrying tree node selections are accepted, and always as moves.
      if (e.Data.GetDataPresent(typeof(SelectedNodesCollection))) {
        e.Effect = DragDropEffects.Move;
      }
      else {
        e.Effect = DragDropEffects.None;
      }
      base.OnDragEnter(e);
    }

    protected override void OnDragLeave(EventArgs e) {
      mDragDropDrawFilter.ClearDropHighlight();
      base.OnDragLeave(e);
    }

    protected override void OnDragOver(DragEventArgs e) {
      // The drag coordinates are screen coordinates, so they are converted before hit-testing.
      Point clientPoint = this.PointToClient(new Point(e.X, e.Y));

      UltraTreeNode node = GetNodeFromPoint(clientPoint);

      Rule rule = node == null ? null : node.Tag as Rule;

      // Dropping on empty space, on the default rule, or onto a dragged node or anything under one
      // is refused, which keeps a rule from being moved into its own subtree.
      if (node == null ||
          (rule != null && rule.IsDefault) ||
          node.IsAnyParentSelected() ||
          node.Selected) {
        e.Effect = DragDropEffects.None;
      }
      else {
        e.Effect = DragDropEffects.Move;
        mDragDropDrawFilter.SetDropHighlightNode(node, clientPoint);
      }

      if (e.Effect == System.Windows.Forms.DragDropEffects.None) {
        mDragDropDrawFilter.ClearDropHighlight();
      }
      base.OnDragOver(e);
    }

    protected override void OnQueryContinueDrag(QueryContinueDragEventArgs e) {
      // Escape cancels the drag and removes the drop highlight that OnDragOver drew.
      switch (e.EscapePressed) {
        case true:
          e.Action = DragAction.Cancel;
          mDragDropDrawFilter.ClearDropHighlight();
          break;
      };
      base.OnQueryContinueDrag(e);
    }

    protected override void OnSelectionDragStart() {
      if (SelectedNodes.Count > 0) {
        // Dragging the default rule on its own does nothing.
        if (SelectedNodes.Count == 1 && SelectedNodes[0] == DefaultNode) {
          return;
        }

        // The selection is ordered by tree position, and a clone of it is dragged rather than the
        // live SelectedNodes collection.
        SelectedNodes.SortByPosition();
        PerformAction(UltraTreeAction.Expand, false, false);

        SelectedNodesCollection nodes = SelectedNodes.Clone() as SelectedNodesCollection;
        
        DoDragDrop(nodes, DragDropEffects.Move);
      }
      base.OnSelectionDragStart();
    }

    #region IRulesView Members

    /// <summary>
    /// Must be set before CreateNewRule, ReparentRule, DuplicateRules, delete or drop are used,
    /// because they call it without a null check.
    /// </summary>
    public IRulesViewController Controller {
      get {
        return mController;
      }
      set {
        mController = value;
      }
    }

    /// <summary>
    /// Same rebuild as the Rules setter.
    /// </summary>
    public void SetRules(RuleCollection rules) {
      this.Initialize(rules);
    }

    public void AddRule(Rule rule) {
      // must invoke because this interface is callable from other threads
      Invoke((MethodInvoker)(() => {
        UltraTreeNode parentNode = null;
        if (rule.ParentRule != null) {
          // If the parent is not found, the rule is added at the top level; the new node is then
          // selected and made active.
          parentNode = GetNode(rule.ParentRule.Name);
        }

        UltraTreeNode node = AddRuleNode(rule, parentNode);
        if (node != null) {
          node.Selected = true;
          this.ActiveNode = node;
        }
      }));
    }

    public void RenameRule(string ruleName, string newName) {

      // must invoke because this interface is callable from other threads
      Invoke((MethodInvoker)(() => {
        // Finds the node by name; an unknown name is ignored.
        UltraTreeNode node = GetNode(ruleName);
        if (node != null) {
          node.Text = newName;
        }
      }));
    }

    public void RemoveRule(String ruleKey) {

      // must invoke because this interface is callable from other threads
      Invoke((MethodInvoker)(() => {
        UltraTreeNode node = GetNode(ruleKey);
        if (node != null) {
          // The node is detached, its Rule reference cleared and the node disposed, so nothing
          // else should keep using it.
          node.Remove();
          node.Tag = null;
          node.Dispose();
        }
      }));
    }

    public void ReparentRule(string rule, Rule newParent) {

      Invoke((MethodInvoker)(() => {
        UltraTreeNode node = GetNode(rule);
        TreeNodesCollection nodes = Nodes;

        if (newParent != null) {
          // If the new parent's node is not found, the rule moves to the root; the node is added
          // at the end of the new collection and then selected.
          UltraTreeNode parentNode = GetNode(newParent.Name);
          if (parentNode != null) {
            nodes = parentNode.Nodes;
          }
        }
        node.Remove();
        nodes.Add(node);
        node.Selected = true;
      }));
    }

    #endregion
  }

  /// <summary>Rule Selection Change event arguments.</summary>
  public class RuleSelectionChangedEventArgs : EventArgs {
    /// <summary>
    /// Holds the array exactly as the caller passed it.
    /// </summary>
    private Rule[] mRules;

    /// <summary>Selected Rules.</summary>
    public Rule[] Rules {
      get { return mRules; }
    }

    public RuleSelectionChangedEventArgs(Rule[] rules) {
      mRules = rules;
    }
  }
}
