/*
 * Caches XPath node iterators for a project in two independent maps: one default iterator per rule
 * type, and for each rule type a map of iterators by rule name. The one-argument Contains, Get and
 * Set overloads touch only the default map, and the two-argument overloads touch only the named
 * map. Storing a default therefore never makes a named lookup succeed.
 */
using System.Collections.Generic;
using System.Xml.XPath;
using SyveTia.Publish.Core.Project;
using SyveTia.Publish.Core.Project.Xml;

namespace SyveTia.Publish.Core.Engine.Extension.ProjectCache
{
    internal class ProjectRuleIterators
    {
        public ProjectRuleIterators()
        {
            mDefaultRuleIterators = new Dictionary<RuleType, XPathNodeIterator>();
            mRuleIterators = new Dictionary<RuleType, Dictionary<string, XPathNodeIterator>>();
        }

        public bool Contains(RuleType ruleType)
        {
            return mDefaultRuleIterators.ContainsKey(ruleType);
        }

        public bool Contains(RuleType ruleType, string ruleName)
        {
            bool result = false;

            if (mRuleIterators.ContainsKey(ruleType) == true)
            {
                Dictionary<string, XPathNodeIterator> ruleByName = mRuleIterators[ruleType];
                result = ruleByName.ContainsKey(ruleName);
            }

            return result;
        }

        public XPathNodeIterator Get(RuleType ruleType)
        {
            XPathNodeIterator result = null;

            if (mDefaultRuleIterators.ContainsKey(ruleType) == true)
            {
                result = mDefaultRuleIterators[ruleType];
            }

            return result;
        }

        /// <summary>
        /// Returns null when the type or name is absent; every call returns the same stored
        /// instance.
        /// </summary>
        public XPathNodeIterator Get(RuleType ruleType, string ruleName)
        {
            XPathNodeIterator result = null;
           
            if (mRuleIterators.ContainsKey(ruleType) == true)
            {
                Dictionary<string, XPathNodeIterator> ruleByName = mRuleIterators[ruleType];

                if (ruleByName.ContainsKey(ruleName) == true)
                {
                    result = ruleByName[ruleName];
                }
            }

            return result;
        }

        /// <summary>
        /// Replaces any default iterator already stored for this type.
        /// </summary>
        public void Set(RuleType ruleType, XPathNodeIterator ruleIterator)
        {
            mDefaultRuleIterators[ruleType] = ruleIterator;
        }

        /// <summary>
        /// Rule names compare with StringComparer.CurrentCulture, which is case-sensitive, so
        /// "Body" and "body" are separate entries. An existing entry under the same name is
        /// replaced.
        /// </summary>
        public void Set(RuleType ruleType, string ruleName, XPathNodeIterator ruleIterator)
        {
            Dictionary<string, XPathNodeIterator> ruleByName;

            if (mRuleIterators.ContainsKey(ruleType) == true)
            {
                ruleByName = mRuleIterators[ruleType];
            }
            else
            {
                ruleByName = new Dictionary<string, XPathNodeIterator>(System.StringComparer.CurrentCulture);
                mRuleIterators[ruleType] = ruleByName;
            }

            ruleByName[ruleName] = ruleIterator;
        }

        private Dictionary<RuleType, XPathNodeIterator> mDefaultRuleIterators;
        private Dictionary<RuleType, Dictionary<string, XPathNodeIterator>> mRuleIterators;        
    }
}
