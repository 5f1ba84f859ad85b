/*
 * A user control that pairs a rule tree with a toolbar and wires both to a rules view controller.
 * The constructor builds the designer layout, adjusts the tree's editing and selection settings,
 * and hands the tree to a new controller as its view. Initialize then gives the controller a rule
 * collection, and toolbar clicks are routed to actions on the tree.
 */
using System.ComponentModel;
using System.Windows.Forms;
using SyveTia.Publish.Core.Project;
using SyveTia.Publish.UserInterface.Controllers;

namespace SyveTia.Publish.UserInterface.Controls
{
    public partial class RulesTreeControl : UserControl
    {
        /// <summary>
        /// Handlers are attached to and detached from the inner tree directly, so the sender they
        /// see is the tree, not this control.
        /// </summary>
        [Category("RuleSet")]
        [Browsable(true)]
        public event RuleSelectionChangedEventHandler RuleSelectionChanged
        {
            add { mRuleTree.RuleSelectionChanged += value; }
            remove { mRuleTree.RuleSelectionChanged -= value; }
        }

        public Rule[] SelectedRules
        {
            get { return mRuleTree.SelectedRules; }
        }

        public RulesTree RulesTree
        {
            get { return mRuleTree; }
        }

        private RulesViewController mController;
        private RuleHighlightController mRuleHighlightController = null;

        public RulesTreeControl()
        {
            InitializeComponent();

            mRuleTree.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.True;
            mRuleTree.Override.LabelEdit = Infragistics.Win.DefaultableBoolean.True;
            mRuleTree.Override.NodeSpacingAfter = 2;
            // Overrides the Extended selection type that InitializeComponent set on the same
            // Override object.
            mRuleTree.Override.SelectionType = Infragistics.Win.UltraWinTree.SelectType.SingleAutoDrag;
            mRuleTree.SelectionBehavior = Infragistics.Win.UltraWinTree.SelectionBehavior.RowSelect;

            // Assigning the view sets the tree's Controller to this controller and at once pushes
            // its Rules, which are still null here.
            mController = new RulesViewController();
            mController.View = mRuleTree;
        }

        public RuleHighlightController RuleHighlightController
        {
            get { return mRuleHighlightController; }
            set
            {
                mRuleHighlightController = value;

                if (mController != null)
                {
                    // The controller passes this value on to the view only when its Rules next
                    // change, so set it before calling Initialize.
                    mController.RuleHighlightController = value;
                }
            }
        }

        public void Initialize(RuleCollection collection)
        {
            mController.Rules = collection;
            // A null collection disables the whole control, toolbar included.
            this.Enabled = (collection != null);
        }

        #region Toolbar Events

        private void ToolbarManager_ToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            // Keys match the designer's ButtonTool keys; any other key does nothing.
            switch (e.Tool.Key)
            {
                case "New Rule":
                    mRuleTree.CreateNewRule();
                    break;
                case "Delete Rule":
                    mRuleTree.PerformAction(Infragistics.Win.UltraWinTree.UltraTreeAction.DeleteSelectedNodes, false, false);
                    break;
                case "Duplicate Rule":
                    mRuleTree.DuplicateRules();
                    break;
                case "Rename Rule":
                    // Relies on LabelEdit being enabled in the constructor.
                    mRuleTree.PerformAction(Infragistics.Win.UltraWinTree.UltraTreeAction.EnterEditMode, false, false);
                    break;
            }
        } 

        #endregion
    }
}
