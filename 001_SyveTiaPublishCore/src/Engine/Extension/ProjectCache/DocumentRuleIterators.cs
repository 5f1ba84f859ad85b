/*
 * Caches XPath node iterators under three keys, rule type, document ID and unique ID, held in
 * nested dictionaries. Set creates any missing inner level before storing. Contains and Get walk
 * the levels in the same order and stop at the first missing key.
 */
using System;
using System.Xml.XPath;
using System.Collections.Generic;
using SyveTia.Publish.Core.Project;

namespace SyveTia.Publish.Core.Engine.Extension.ProjectCache
{
    internal class DocumentRuleIterators
    {
        public DocumentRuleIterators()
        {
            mDocumentRuleIterators = new Dictionary<RuleType, Dictionary<string, Dictionary<string, XPathNodeIterator>>>();
        }

        /// <summary>
        /// True only when all three keys are present, even if the iterator stored there is null.
        /// </summary>
        public bool Contains(RuleType ruleType, string documentID, string uniqueID)
        {
            bool result = false;

            if (mDocumentRuleIterators.ContainsKey(ruleType) == true)
            {
                Dictionary<string, Dictionary<string, XPathNodeIterator>> documentRules = mDocumentRuleIterators[ruleType];

                if (documentRules.ContainsKey(documentID) == true)
                {
                    result = documentRules[documentID].ContainsKey(uniqueID);
                }
            }

            return result;
        }

        /// <summary>
        /// Returns null when any level is missing, so a null result cannot tell a missing entry
        /// from a stored null; use Contains for that. The stored instance is handed back as is, not
        /// cloned, so its position is shared with other callers.
        /// </summary>
        public XPathNodeIterator Get(RuleType ruleType, string documentID, string uniqueID)
        {
            XPathNodeIterator result = null;

            if (mDocumentRuleIterators.ContainsKey(ruleType) == true)
            {
                Dictionary<string, Dictionary<string, XPathNodeIterator>> documentRules = mDocumentRuleIterators[ruleType];

                if (documentRules.ContainsKey(documentID) == true)
                {
                    Dictionary<string, XPathNodeIterator> uniqueIdRuleIterators = documentRules[documentID];
                    
                    if (uniqueIdRuleIterators.ContainsKey(uniqueID) == true)
                    {
                        result = uniqueIdRuleIterators[uniqueID];
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Overwrites any iterator already stored under the same three keys. Document and unique
        /// IDs compare ordinally, so "Doc1" and "doc1" are separate entries, and a null ID throws
        /// from the dictionary.
        /// </summary>
        public void Set(RuleType ruleType, string documentID, string uniqueID, XPathNodeIterator ruleIterator)
        {
            Dictionary<string, Dictionary<string, XPathNodeIterator>> documentRules;

            if (mDocumentRuleIterators.ContainsKey(ruleType) == true)
            {
                documentRules = mDocumentRuleIterators[ruleType];
            }
            else
            {
                documentRules = new Dictionary<string, Dictionary<string, XPathNodeIterator>>(StringComparer.Ordinal);
                mDocumentRuleIterators[ruleType] = documentRules;
            }

            Dictionary<string, XPathNodeIterator> uniqueIdRuleIterators;

            if (documentRules.ContainsKey(documentID) == true)
            {
                uniqueIdRuleIterators = documentRules[documentID];
            }
            else
            {
                uniqueIdRuleIterators = new Dictionary<string, XPathNodeIterator>(System.StringComparer.Ordinal);
                documentRules[documentID] = uniqueIdRuleIterators;
            }

            uniqueIdRuleIterators[uniqueID] = ruleIterator;
        }

        private Dictionary<RuleType, Dictionary<string, Dictionary<string, XPathNodeIterator>>> mDocumentRuleIterators;
    }
}
