/*
 * Merges one rule collection into another. Sync builds a single-use instance, flattens both
 * collections into dictionaries through GetRules, then runs UpdateStyles before PurgeStyles and
 * drops its references. UpdateStyles updates existing rules and copies missing ones. Each copied
 * rule is placed under its source parent through AddRule and GetParent, which create absent
 * ancestors along the way. Every rule created this way is recorded in m_NewRules.
 */
using System;
using System.Collections.Generic;

namespace SyveTia.Publish.Core.Project.Synchronization
{
    internal sealed class RuleSynchronization
    {
        private RuleCollection m_SourceCollection;
        private RuleCollection m_DestinationCollection;
        /// <summary>
        /// Rules created during this run, by key; UpdateStyles skips a source rule whose key is
        /// already here, such as an ancestor that GetParent created earlier.
        /// </summary>
        private Dictionary<string, Rule> m_NewRules;
        private Dictionary<string, Rule> m_FlatSourceCollection;
        private Dictionary<string, Rule> m_FlatDestinationCollection;
        private StyleSynchronizationSettings m_Settings;

        private RuleSynchronization(RuleCollection sourceCollection, RuleCollection destintationCollection)
        {
            m_SourceCollection = sourceCollection;
            m_DestinationCollection = destintationCollection;
            m_FlatSourceCollection = new Dictionary<string, Rule>(50);
            m_FlatDestinationCollection = new Dictionary<string, Rule>(50);
            m_NewRules = new Dictionary<string, Rule>();
        }

        internal static void Sync(RuleCollection sourceCollection, RuleCollection destintationCollection, StyleSynchronizationSettings settings)
        {
            RuleSynchronization sync = new RuleSynchronization(sourceCollection, destintationCollection);
            sync.Run(settings);
        }

        private void Run(StyleSynchronizationSettings settings)
        {
            m_Settings = settings;
            m_SourceCollection.GetRules(m_FlatSourceCollection);
            m_DestinationCollection.GetRules(m_FlatDestinationCollection);

            this.UpdateStyles();
            this.PurgeStyles();

            m_FlatSourceCollection = null;
            m_FlatDestinationCollection = null;
            m_SourceCollection = null;
            m_DestinationCollection = null;
            m_NewRules = null;
        }

        private void PurgeStyles()
        {
            if (m_Settings.Delete)
            {
                // Values are copied to an array first because removing from a Dictionary while
                // enumerating it throws. Matching here is by Name, while UpdateStyles looks rules
                // up by Key.
                Rule[] destRules = new Rule[m_FlatDestinationCollection.Count];
                m_FlatDestinationCollection.Values.CopyTo(destRules, 0);
                foreach (Rule currRule in destRules)
                {
                    if (!m_FlatSourceCollection.ContainsKey(currRule.Name))
                    {
                        m_FlatDestinationCollection.Remove(currRule.Name);
                        currRule.Delete();
                    }
                }
            }
        }

        private void UpdateStyles()
        {
            foreach (Rule currSourceRule in m_FlatSourceCollection.Values)
            {
                if (!m_NewRules.ContainsKey(currSourceRule.Key))
                {
                    Rule currDestRule;

                    m_FlatDestinationCollection.TryGetValue(currSourceRule.Key, out currDestRule);

                    if (currDestRule != null)
                    {
                        if (m_Settings.Update)
                        {
                            currDestRule.Options.Sync(currSourceRule.Options);
                            currDestRule.Properties.Update(currSourceRule.Properties);
                        }

                        // When the parents differ by name, ignoring case, the existing rule is
                        // moved under the matching destination parent. Two root rules compare
                        // equal and stay where they are.
                        if (m_Settings.UpdateStyleHierarchy && !this.RulesAreEqual(currSourceRule.ParentRule, currDestRule.ParentRule))
                            this.AddRule(currDestRule, currSourceRule);
                    }
                    else
                    {
                        // A missing rule is copied, placed by AddRule and recorded by key in
                        // m_NewRules.
                        Rule newDestRule = new Rule(currSourceRule, true, false);
                        this.AddRule(newDestRule, currSourceRule);
                        m_NewRules.Add(newDestRule.Key, newDestRule);
                    }
                }
            }
        }

        private void AddRule(Rule destRule, Rule sourceRule)
        {
            // A source rule without a parent goes to the top level of the destination collection.
            if (sourceRule.ParentRule == null)
            {
                destRule.Reposition(m_DestinationCollection);
                return;
            }

            Rule possibleParent = this.GetParent(sourceRule.ParentRule);

            if (possibleParent != null) destRule.Reposition(possibleParent.ChildRules);
        }

        /// <summary>
        /// Finds a destination rule by the source rule's name, or creates it, recursively ensuring
        /// its own ancestors. Example: for a source chain A &gt; B &gt; C with none in the
        /// destination, placing C calls GetParent(B). That calls GetParent(A), which adds A at the
        /// top level, and B is then moved under A's children. A and B are both recorded as new.
        /// </summary>
        private Rule GetParent(Rule sourceRule)
        {
            Rule returnRule;
            Rule foundRule = m_DestinationCollection.GetRule(sourceRule.Name);

            if (foundRule == null)
            {
                Rule newParent = new Rule(sourceRule, true, false);
                if (sourceRule.ParentRule == null)
                {
                    m_DestinationCollection.Add(newParent);
                }
                else
                {
                    Rule theParent = this.GetParent(sourceRule.ParentRule);
                    newParent.Reposition(theParent.ChildRules);
                }
                returnRule = newParent;
                m_NewRules.Add(newParent.Key, newParent);
            }
            else
            {
                returnRule = foundRule;
            }

            return returnRule;
        }

        private bool RulesAreEqual(Rule rule1, Rule rule2)
        {
            // Two nulls are equal, a single null is not, and otherwise names are compared
            // ordinally ignoring case; for example "Heading" and "heading" match.
            if ((rule1 == null && rule2 != null) || (rule1 != null && rule2 == null))
            {
                return false;
            }
            else
            {
                if (rule1 == null && rule2 == null) return true;

                return (string.Compare(rule1.Name, rule2.Name, StringComparison.OrdinalIgnoreCase) == 0);
            }
        }
    }
}
