/*
 * Caches Rule objects for a project: one default rule per rule type, plus for each rule type a map
 * from rule name to rule. The default and named maps are separate, so Set(type, rule) affects only
 * Get(type) and Contains(type), never the name-based overloads.
 */
using System.Collections.Generic;
using SyveTia.Publish.Core.Project;
using SyveTia.Publish.Core.Project.Xml;

namespace SyveTia.Publish.Core.Engine.Extension.ProjectCache
{
    internal class ProjectRules
    {
        public ProjectRules()
        {
            mDefaultRules = new Dictionary<RuleType, Rule>();
            mRules = new Dictionary<RuleType, Dictionary<string, Rule>>();
        }

        public bool Contains(RuleType ruleType)
        {
            return mDefaultRules.ContainsKey(ruleType);
        }

        public bool Contains(RuleType ruleType, string ruleName)
        {
            bool result = false;

            if(mRules.ContainsKey(ruleType) == true)
            {
                Dictionary<string, Rule> rulesByName = mRules[ruleType];
                result = rulesByName.ContainsKey(ruleName);
            }

            return result;
        }

        public Rule Get(RuleType ruleType)
        {
            Rule result = null;

            if(mDefaultRules.ContainsKey(ruleType) == true)
            {
                result = mDefaultRules[ruleType];
            }

            return result;
        }

        /// <summary>
        /// Returns null when either the type or the name is missing, or when null was stored;
        /// Contains tells those cases apart.
        /// </summary>
        public Rule Get(RuleType ruleType, string ruleName)
        {
            Rule result = null;

            if(mRules.ContainsKey(ruleType) == true)
            {
                Dictionary<string, Rule> rulesByName = mRules[ruleType];

                if(rulesByName.ContainsKey(ruleName) == true)
                {
                    result = rulesByName[ruleName];
                }
            }

            return result;
        }

        public void Set(RuleType ruleType, Rule rule)
        {
            mDefaultRules[ruleType] = rule;
        }

        /// <summary>
        /// The name map for a type is created on first use with case-sensitive current-culture
        /// comparison. A later Set with the same name replaces the earlier rule, and a null name
        /// throws.
        /// </summary>
        public void Set(RuleType ruleType, string ruleName, Rule rule)
        {
            Dictionary<string, Rule> ruleByName;

            if(mRules.ContainsKey(ruleType) == true)
            {
                ruleByName = mRules[ruleType];
            }
            else
            {
                ruleByName = new Dictionary<string, Rule>(System.StringComparer.CurrentCulture);
                mRules[ruleType] = ruleByName;
            }

            ruleByName[ruleName] = rule;
        }

        private Dictionary<RuleType, Rule> mDefaultRules;        
        private Dictionary<RuleType, Dictionary<string, Rule>> mRules;
    }
}
