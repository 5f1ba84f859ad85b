/*
 * Mediates between a rule collection and a view that shows it. It listens for the collection's
 * add, remove and reparent events and forwards each to the view, passing rule keys for removals
 * and moves. The view calls back into the create, duplicate, reparent and delete methods, which
 * change only the collection; the view learns of the result through those same events. The command
 * methods need Rules to be set.
 */
using System;
using SyveTia.Publish.Core.Project;
using SyveTia.Publish.UserInterface.Resources;
using SyveTia.Publish.UserInterface.Controllers;

namespace SyveTia.Publish.UserInterface.Controls
{
    public class RulesViewController : IRulesViewController
    {
        private IRulesView m_View;
        private RuleCollection m_Rules;
        private RuleHighlightController mRuleHighlightController = null;

        public RulesViewController()
        {
        }

        #region IRulesViewController Members

        public IRulesView View
        {
            get
            {
                return m_View;
            }
            set
            {
                m_View = value;

                if (m_View != null)
                {
                    // Registers this object as the view's controller and then fills the view with
                    // the current rules, which may be null.
                    m_View.Controller = this;
                    m_View.SetRules(m_Rules);
                }
            }
        }

        public RuleHighlightController RuleHighlightController
        {
            get
            {
                return mRuleHighlightController;
            }
            set
            {
                mRuleHighlightController = value;
            }
        }

        public RuleCollection Rules
        {
            get
            {
                return m_Rules;
            }
            set
            {
                // Assigning the same collection again does nothing, so the view is not refilled or
                // given a new highlight controller.
                if (m_Rules != value)
                {
                    if (m_Rules != null)
                    {
                        // Detaching from the old collection first keeps its later changes from
                        // reaching the view.
                        m_Rules.RuleAdded -= RuleAdded;
                        m_Rules.RuleRemoved -= RuleRemoved;
                        m_Rules.RuleReparented -= RuleReparented;
                    }

                    m_Rules = value;

                    if (value != null)
                    {
                        m_Rules.RuleAdded += RuleAdded;
                        m_Rules.RuleRemoved += RuleRemoved;
                        m_Rules.RuleReparented += RuleReparented;
                    }

                    if (m_View != null)
                    {
                        // The highlight controller is handed over before SetRules, so the view has
                        // it while it builds the tree.
                        m_View.RuleHighlightController = mRuleHighlightController;
                        m_View.SetRules(m_Rules);
                    }
                }
            }
        }

        private void RuleReparented(Object sender, RuleParentChangedEventArgs args)
        {
            m_View.ReparentRule(args.Rule.Key, args.NewParent);
        }

        private void RuleRemoved(Object sender, RuleRemovedEventArgs args)
        {
            m_View.RemoveRule(args.Rule.Key);
        }

        private void RuleAdded(object sender, RuleEventArgs args)
        {
            m_View.AddRule(args.Rule);
        }

        public Rule CreateNewRule()
        {
            // Derives a unique name from the localized Untitled string; the collection's RuleAdded
            // event then adds the node to the view.
            string name = m_Rules.GetUniqueName(Strings.Untitled);
            return m_Rules.Add(name);
        }

        public void DuplicateRule(string ruleName)
        {
            Rule rule = m_Rules.GetRule(ruleName);
            if (rule != null)
            {
                // For example, a rule named "A" yields a name built from the CopyOf format around
                // "A", then made unique, and the shallow clone joins the original's own sibling
                // collection so it appears at the same level. Unknown names are ignored.
                string name = string.Format(Strings.CopyOf, rule.Name);
                name = m_Rules.GetUniqueName(name);

                Rule newRule = rule.ShallowClone(name);
                rule.SiblingRules.Add(newRule);
            }
        }

        public void ReparentRule(string ruleName, string newParentName)
        {
            Rule rule = m_Rules.GetRule(ruleName);
            if (rule != null)
            {
                // A null parent name moves the rule to the root collection reached through its
                // siblings; otherwise it becomes a child of the named rule.
                if (newParentName != null)
                {
                    Rule parentRule = m_Rules.GetRule(newParentName);
                    rule.Reposition(parentRule.ChildRules);
                }
                else
                {
                    rule.Reposition(rule.SiblingRules.RootCollection);
                }
            }
        }

        public void DeleteRule(string ruleName)
        {
            Rule rule = m_Rules.GetRule(ruleName);
            if (rule != null)
            {
                // The view is not touched here; it changes only through the collection's
                // RuleRemoved event.
                rule.Delete();
            }
        }

        #endregion
    }
}
