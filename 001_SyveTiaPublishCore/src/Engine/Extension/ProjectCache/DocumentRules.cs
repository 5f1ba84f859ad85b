/*
 * Caches Rule objects under rule type, then document ID, then unique ID, using nested dictionaries
 * with the same layout as the iterator cache. Set builds the inner levels on demand. Contains and
 * Get return false or null as soon as a key is missing at any level.
 */
using System.Collections.Generic;
using SyveTia.Publish.Core.Project;

namespace SyveTia.Publish.Core.Engine.Extension.ProjectCache
{
    internal class DocumentRules
    {
        public DocumentRules()
        {
            mDocumentRules = new Dictionary<RuleType, Dictionary<string, Dictionary<string, Rule>>>();
        }

        /// <summary>
        /// Checks each level in order; a rule type or document that was never Set gives false
        /// without creating anything.
        /// </summary>
        public bool Contains(RuleType ruleType, string documentID, string uniqueID)
        {
            bool result = false;

            if(mDocumentRules.ContainsKey(ruleType) == true)
            {
                Dictionary<string, Dictionary<string, Rule>> documentRules = mDocumentRules[ruleType];
                
                if(documentRules.ContainsKey(documentID) == true)
                {
                    result = documentRules[documentID].ContainsKey(uniqueID);
                }
            }

            return result;
        }

        /// <summary>
        /// Yields null for a missing key at any level, and also for a rule stored as null.
        /// </summary>
        public Rule Get(RuleType ruleType, string documentID, string uniqueID)
        {
            Rule result = null;

            if (mDocumentRules.ContainsKey(ruleType) == true)
            {
                Dictionary<string, Dictionary<string, Rule>> documentRules = mDocumentRules[ruleType];

                if (documentRules.ContainsKey(documentID) == true)
                {
                    Dictionary<string, Rule> uniqueIdRules = documentRules[documentID];

                    if (uniqueIdRules.ContainsKey(uniqueID) == true)
                    {
                        result = uniqueIdRules[uniqueID];
                    }
                }
            }

            return result; 
        }

        /// <summary>
        /// Replaces any earlier rule under the same keys. For example, Set(t, "A", "x", r1) then
        /// Set(t, "A", "x", r2) leaves Get(t, "A", "x") returning r2, while Get(t, "a", "x")
        /// returns null because IDs compare ordinally.
        /// </summary>
        public void Set(RuleType ruleType, string documentID, string uniqueID, Rule rule)
        {
            Dictionary<string, Dictionary<string, Rule>> documentRules;

            if (mDocumentRules.ContainsKey(ruleType) == true)
            {
                documentRules = mDocumentRules[ruleType];
            }
            else
            {
                documentRules = new Dictionary<string, Dictionary<string, Rule>>(System.StringComparer.Ordinal);
                mDocumentRules[ruleType] = documentRules;
            }

            Dictionary<string, Rule> uniqueIdRules;

            if(documentRules.ContainsKey(documentID) == true)
            {
                uniqueIdRules = documentRules[documentID];
            }
            else
            {
                uniqueIdRules = new Dictionary<string, Rule>(System.StringComparer.Ordinal); 
                documentRules[documentID] = uniqueIdRules;
            }

            uniqueIdRules[uniqueID] = rule;
        }

        private Dictionary<RuleType, Dictionary<string, Dictionary<string, Rule>>> mDocumentRules;
    }
}
