/*
 * Exposes project, target, rule, group and document information to XSLT stylesheets as an
 * extension object, answering each call from data prepared once in the constructor. The
 * constructor flattens the global target's rules into per-type project rules and serialized rule
 * iterators, merges global and format-target document rule overrides into one table, and walks the
 * group tree to build lookups between document IDs, paths, data directories and group paths.
 * Context and override iterators for document-level rules are built only when first asked for,
 * then cached by rule type, document ID and unique ID. Every iterator handed out is a clone of a
 * cached one, so stylesheet callers never move the shared iterator's position.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using SyveTia.Common;
using SyveTia.Publish.Core.Project.Documents;
using SyveTia.Publish.Core.FormatTraitInfo;
using SyveTia.Publish.Core.Project;
using Group = SyveTia.Publish.Core.Project.Documents.Group;


namespace SyveTia.Publish.Core.Engine.Extension
{
    // used in: Xslt
    //  N.B.:  All of the methods are maintained for back compat and all are cached.
    //          This is accomplished in two stages, all output to xml is cached for
    //          performance and all output to the xsl:transform engine comes as
    //          an XPathNodeIterator that is cloned from a cached XPathNodeIterator.
    public class Project
    {
        #region Declarations
        /// <summary>
        /// Public static identifier for this extension; nothing in this class reads it.
        /// </summary>
        public static readonly string NameSpace = "urn:SyveTia-XSLT-Extension-Project";
        #endregion

        #region Constructors
        /// <summary>
        /// Stores the inputs, allocates every cache and lookup, then fills them in three passes, so
        /// all public lookups work as soon as construction returns.
        /// </summary>
        public Project(
            SyveTia.Publish.Core.Project.Project project,
            IEngineTarget engineTarget,
            long projectDocumentsCount,
            string documentsToGenerateChecksum
            )
        {
            mProject = project;
            mEngineTarget = engineTarget;
            mProjectDocumentsCount = projectDocumentsCount;
            mDocumentsToGenerateChecksum = documentsToGenerateChecksum;

            mProjectRules = new ProjectCache.ProjectRules();
            mProjectRuleIterators = new ProjectCache.ProjectRuleIterators();
            mProjectOverrideRuleIterators = new ProjectCache.ProjectRuleIterators();

            mDocumentRules = new ProjectCache.DocumentRules();
            mDocumentOverrideRuleIteratorCache = new ProjectCache.DocumentRuleIterators();
            mContextRuleIteratorCache = new ProjectCache.DocumentRuleIterators();

            // Group and document ID keys compare case-sensitively under the current culture.
            mGroupNamesByID = new Dictionary<string,string>(StringComparer.CurrentCulture);
            mGroupIDsToGroupDataDirectoryPaths = new Dictionary<string,string>(StringComparer.CurrentCulture);

            mDocumentIDsToDocumentPaths = new Dictionary<string,string>(StringComparer.CurrentCulture);
            mDocumentIDsToDocumentDataDirectoryPaths = new Dictionary<string,string>(StringComparer.CurrentCulture);
            mDocumentIDsToDocumentGroupPaths = new Dictionary<string,string>(StringComparer.CurrentCulture);
            // The outer key is a document path compared without case, so paths that differ only in
            // letter case share one entry; the inner group-ID map is case-sensitive.
            mDocumentPathsToGroupIDsToDocumentIDs = new Dictionary<string,Dictionary<string,string>>(StringComparer.CurrentCultureIgnoreCase);

            FormatTarget formatTarget = mEngineTarget.FormatTarget;

            // For a preview target the active format target replaces the plain one in all three
            // passes below; the public getters still read mEngineTarget.FormatTarget directly.
            EngineTargetPreview engineTargetPreview = mEngineTarget as EngineTargetPreview;
            if (engineTargetPreview != null)
            {
                formatTarget = engineTargetPreview.ActiveFormatTarget;
            }

            // These passes fill only the project rule tables, the document rule table and the
            // group and document maps; the context and override document iterators are built
            // later, on demand, from what these passes store.
            this.InitializeProjectRules(formatTarget);
            this.InitializeDocumentRules(formatTarget);
            this.InitializeGroupAndDocumentInfo(formatTarget);
        }

        #endregion

        #region Destructor
        #endregion

        #region Methods
        #region private

        #region ProjectRules
        /// <summary>
        /// Serializes a rule to XML, parses it into a read-only XPathDocument and selects its
        /// document element. If serialization writes nothing, the shared empty iterator is returned
        /// instead, and it holds one element named Empty, not zero nodes.
        /// </summary>
        private XPathNodeIterator GetRuleNodeIterator(Rule rule)
        {
            XPathNodeIterator iterator;

            StringBuilder buffer = GetRuleNodeIteratorBuffer();
            // The buffer belongs to the thread and is reused, so leftover text from the previous
            // rule must be cleared first.
            buffer.Length = 0;
            using (StringWriter stringWriter = new StringWriter(buffer))
            using (XmlTextWriter textWriter = new XmlTextWriter(stringWriter))
            {
                rule.Serialize(textWriter, false);
                // Closing flushes the XML writer so the buffer holds the whole serialized text
                // before its length is tested.
                textWriter.Close();
            }

            if (buffer.Length > 0)
            {
                XPathDocument doc;
                using (StringReader stringReader = new StringReader(buffer.ToString()))
                {
                    doc = new XPathDocument(stringReader);
                }
                // The returned iterator is cached by callers and must only be handed out through
                // Clone.
                iterator = doc.CreateNavigator().Select("/*");
            }
            else
            {
                iterator = smEmptyXPathNodeIterator;
            }

            // Called only after the text has been parsed, because a buffer that grew past 8192
            // characters is dropped here.
            ReleaseRuleNodeIteratorBuffer();

            return iterator;
        }

        /// <summary>
        /// Starts from a shallow clone of the document rule, keeping its key and parent key, then
        /// adds any project option or property the document rule lacks. Options are matched by name
        /// and properties by key. Catalog properties always come in as DoNotEmit; DoNotEmit and
        /// Paragraph properties come in unchanged; Explicit properties are kept only when the
        /// document rule extends a parent rule. Example: a project Explicit property with a
        /// document rule whose ParentRuleKey is empty is added as a DoNotEmit property with the
        /// same name and value.
        /// </summary>
        private Rule ConstructOverrideRule(Rule projectRule, Rule documentRule)
        {
            Rule overrideRule = documentRule.ShallowClone(documentRule.Key);
            overrideRule.ParentRuleKey = documentRule.ParentRuleKey;

            // Targets don't currently inherit options but it costs little to
            // support it and might in the future, so look by name.
            foreach (Option option in projectRule.Options)
            {
                if (!overrideRule.Options.ContainsKey(option.Name))
                {
                    overrideRule.Options.Add(option);
                }
            }

            // A non-empty ParentRuleKey marks the document rule as extending a named project rule.
            bool isExtended = (documentRule.ParentRuleKey.Length > 0);
            foreach (Property property in projectRule.Properties)
            {
                if (!overrideRule.Properties.ContainsKey(property.Key))
                {
                    // Properties whose source is not one of the four cases below are not copied
                    // into the override.
                    switch (property.Source)
                    {
                        case ValueSource.Catalog:
                            {
                                Property doNotEmitProperty = new Property(property.Name, property.Value, ValueSource.DoNotEmit);
                                overrideRule.Properties.Add(doNotEmitProperty);
                                break;
                            }
                        case ValueSource.DoNotEmit:
                            {
                                overrideRule.Properties.Add(property);
                                break;
                            }
                        case ValueSource.Paragraph:
                            {
                                overrideRule.Properties.Add(property);
                                break;
                            }
                        case ValueSource.Explicit:
                            {
                                if (isExtended)
                                {
                                    overrideRule.Properties.Add(property);
                                }
                                else
                                {
                                    Property doNotEmitProperty = new Property(property.Name, property.Value, ValueSource.DoNotEmit);
                                    overrideRule.Properties.Add(doNotEmitProperty);
                                }
                                break;
                            }
                    }
                }
            }

            return overrideRule;
        }

        /// <summary>
        /// Walks one rule collection and, recursively, each rule's child rules under the same rule
        /// type. For each rule it flattens a default rule for the format target and adds any trait
        /// options it lacks. It then stores the default rule, its iterator and an override
        /// iterator. A null collection returns at once, which also ends the recursion at rules
        /// without children.
        /// </summary>
        private void InitializeProjectRuleCollection(FormatTarget formatTarget, RuleType ruleType, RuleCollection ruleCollection)
        {
            if (ruleCollection == null)
            {
                return;
            }

            // A blank rule with an empty name serves as the document side of
            // ConstructOverrideRule, so the override iterator carries the project values filtered
            // by their source.
            Rule defaultProjectRule = new Rule("", ruleType);

            RuleCollection definingConfigurationRuleCollection = formatTarget.Configuration.GetRuleCollection(ruleType);

            foreach (Rule rule in ruleCollection)
            {
                Rule defaultRule;
                // When the format target's configuration defines a rule with the same name, its
                // flattened form replaces the global rule; the result is still stored under the
                // global rule's key.
                if ((definingConfigurationRuleCollection != null) && definingConfigurationRuleCollection.ContainsKey(rule.Name))
                {
                    defaultRule = definingConfigurationRuleCollection[rule.Name].Flatten(formatTarget);
                }
                else
                {
                    defaultRule = rule.Flatten(formatTarget);
                }

                //
                // Some targets may have new options that did not exist before for this rule, which need to show as
                // defaulted on the targets where they were added, and then take on the project value when the target gets
                // overridden.
                //
                IRuleTraitSet defaultTraits = mEngineTarget.GetDefaultRuleTraits(RuleTypeTranslater.Translate(rule.RuleType));
                // Trait options missing from the flattened rule are added with the Inherit source
                // and their trait default value; existing options are left as they are.
                if (defaultTraits != null)
                {
                    foreach (NameRuleTraitPair pair in defaultTraits.Options)
                    {
                        if (!defaultRule.Options.ContainsKey(pair.Key))
                        {
                            Option newOption = new Option(pair.Key, pair.Value.DefaultValue, ValueSource.Inherit);
                            defaultRule.Options.Add(newOption);
                        }
                    }
                }

                // Both iterators are built eagerly here, so project-level lookups later never
                // serialize anything.
                XPathNodeIterator defaultRuleIterator = GetRuleNodeIterator(defaultRule);

                Rule overrideRule = this.ConstructOverrideRule(defaultRule, defaultProjectRule);
                XPathNodeIterator overrideRuleIterator = GetRuleNodeIterator(overrideRule);

                // A default rule is stored under its rule type alone and becomes the fallback when
                // a named lookup misses; other rules are stored under type and key.
                if (rule.IsDefault)
                {
                    mProjectRules.Set(ruleType, defaultRule);
                    mProjectRuleIterators.Set(ruleType, defaultRuleIterator);

                    mProjectOverrideRuleIterators.Set(ruleType, overrideRuleIterator);
                }
                else
                {
                    mProjectRules.Set(ruleType, rule.Key, defaultRule);
                    mProjectRuleIterators.Set(ruleType, rule.Key, defaultRuleIterator);

                    mProjectOverrideRuleIterators.Set(ruleType, rule.Key, overrideRuleIterator);
                }

                this.InitializeProjectRuleCollection(formatTarget, ruleType, rule.ChildRules);
            }
        }

        /// <summary>
        /// Visits every RuleType value, reading rule collections from the global target's
        /// configuration.
        /// </summary>
        private void InitializeProjectRules(FormatTarget formatTarget)
        {
            foreach (RuleType ruleType in Enum.GetValues(typeof(RuleType)))
            {
                RuleCollection ruleCollection = mProject.TargetManager.GlobalTarget.Configuration.GetRuleCollection(ruleType);

                this.InitializeProjectRuleCollection(formatTarget, ruleType, ruleCollection);
            }
        }

        /// <summary>
        /// Tries the named rule, then the default rule for the type, then builds a new empty rule
        /// with the requested name, so it never returns null. Header rules skip the lookup and
        /// always get the new empty rule.
        /// </summary>
        private Rule GetProjectRule(RuleType ruleType, string ruleName)
        {
            Rule rule = null;

            if (ruleType != RuleType.Header)
            {
                rule = mProjectRules.Get(ruleType, ruleName);
                if (rule == null)
                {
                    rule = mProjectRules.Get(ruleType);
                }
            }

            if (rule == null)
            {
                rule = new Rule(ruleName, ruleType);
            }

            return rule;
        }

        /// <summary>
        /// Same fallback as GetProjectRule, but the last resort is the shared empty iterator;
        /// Header always yields it.
        /// </summary>
        private XPathNodeIterator GetProjectRuleIterator(RuleType ruleType, string ruleName)
        {
            XPathNodeIterator iterator = smEmptyXPathNodeIterator;

            if (ruleType != RuleType.Header)
            {
                iterator = mProjectRuleIterators.Get(ruleType, ruleName);
                if (iterator == null)
                {
                    iterator = mProjectRuleIterators.Get(ruleType);
                }
                if (iterator == null)
                {
                    iterator = smEmptyXPathNodeIterator;
                }
            }

            return iterator;
        }

        /// <summary>
        /// Same fallback order as GetProjectRuleIterator, over the override iterators built with
        /// the blank document rule.
        /// </summary>
        private XPathNodeIterator GetProjectOverrideRuleIterator(RuleType ruleType, string ruleName)
        {
            XPathNodeIterator iterator = smEmptyXPathNodeIterator;

            if (ruleType != RuleType.Header)
            {
                iterator = mProjectOverrideRuleIterators.Get(ruleType, ruleName);
                if (iterator == null)
                {
                    iterator = mProjectOverrideRuleIterators.Get(ruleType);
                }
                if (iterator == null)
                {
                    iterator = smEmptyXPathNodeIterator;
                }
            }

            return iterator;
        }
        #endregion

        #region DocumentRules
        /// <summary>
        /// Builds the document rule table in two passes, keyed by rule type, document configuration
        /// ID and rule key. The first pass copies shallow clones from the global target's document
        /// configurations. The second pass applies the format target's document configurations over
        /// them, so a target value wins over a global one.
        /// </summary>
        private void InitializeDocumentRules(FormatTarget formatTarget)
        {
            foreach (DocumentConfiguration documentConfiguration in mProject.TargetManager.GlobalTarget.DocumentConfigurations)
            {
                foreach (RuleType ruleType in Enum.GetValues(typeof(RuleType)))
                {
                    RuleCollection ruleCollection = documentConfiguration.GetRuleCollection(ruleType);
                    if (ruleCollection != null)
                    {
                        foreach (Rule rule in ruleCollection)
                        {
                            Rule defaultRule = rule.ShallowClone(rule.Key);
                            defaultRule.ParentRuleKey = rule.ParentRuleKey;

                            // Each stored rule is a clone, and the second pass and
                            // GetContextRuleIterator change the stored rule in place.
                            mDocumentRules.Set(
                                ruleType,
                                documentConfiguration.ID,
                                rule.Key,
                                defaultRule
                                );
                        }
                    }
                }
            }

            foreach (DocumentConfiguration documentConfiguration in formatTarget.DocumentConfigurations)
            {
                foreach (RuleType ruleType in Enum.GetValues(typeof(RuleType)))
                {
                    RuleCollection ruleCollection = documentConfiguration.GetRuleCollection(ruleType);
                    if (ruleCollection != null)
                    {
                        foreach (Rule rule in ruleCollection)
                        {
                            Rule overrideRule;
                            // When the key already exists from the global pass, the target rule's
                            // parent key, options and properties are written over the stored rule.
                            if (mDocumentRules.Contains(ruleType, documentConfiguration.ID, rule.Key))
                            {
                                overrideRule = mDocumentRules.Get(ruleType, documentConfiguration.ID, rule.Key);
                                overrideRule.ParentRuleKey = rule.ParentRuleKey;
                                foreach (Option option in rule.Options)
                                {
                                    // Remove then Add, so a target option replaces a global option
                                    // with the same key rather than failing as a duplicate.
                                    if (overrideRule.Options.ContainsKey(option.Key))
                                    {
                                        overrideRule.Options.Remove(option.Key);
                                    }
                                    overrideRule.Options.Add(option);
                                }
                                foreach (Property property in rule.Properties)
                                {
                                    if (overrideRule.Properties.ContainsKey(property.Key))
                                    {
                                        overrideRule.Properties.Remove(property.Key);
                                    }
                                    overrideRule.Properties.Add(property);
                                }
                            }
                            else
                            {
                                // A rule that exists only on the format target is cloned and added
                                // as a new entry.
                                overrideRule = rule.ShallowClone(rule.Key);
                                overrideRule.ParentRuleKey = rule.ParentRuleKey;

                                mDocumentRules.Set(
                                    ruleType,
                                    documentConfiguration.ID,
                                    rule.Key,
                                    overrideRule
                                    );
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region DocumentAndGroupInfo
        /// <summary>
        /// Records each group's name and target data directory by group ID, then indexes the
        /// documents beneath it. A repeated group ID overwrites the earlier entry.
        /// </summary>
        private void InitializeGroupAndDocumentInfo(FormatTarget formatTarget)
        {
            foreach (Group group in mProject.GroupManager.Nodes)
            {
                mGroupNamesByID[group.GroupID] = group.Name;
                mGroupIDsToGroupDataDirectoryPaths[group.GroupID] = group.DataDirectoryForTarget(formatTarget);

                this.InitializeDocumentInfo(formatTarget, group.Nodes);
            }
        }

        /// <summary>
        /// Recurses through the node tree, including nodes under documents. For each document it
        /// climbs through parent groups and through the groups of parent documents, collecting
        /// group names from innermost to outermost. It then records the document's path, data
        /// directory and backslash-joined group path, and maps the path plus group ID to the
        /// document ID.
        /// </summary>
        private void InitializeDocumentInfo(FormatTarget formatTarget, NodeCollection nodes)
        {
            // Allocated once per call and cleared for each document, so deep trees reuse the same
            // list and builder.
            List<string> stack = new List<string>();
            StringBuilder buffer = new StringBuilder();
            foreach (Node node in nodes)
            {
                Document doc = node as Document;
                if (doc != null)
                {
                    stack.Clear();
                    Group group = doc.Group;
                    string directGroupID = string.Empty;
                    while (group != null)
                    {
                        stack.Add(group.Name);
                        // Overwritten on every step up, so it ends holding the ID of the outermost
                        // group reached.
                        directGroupID = group.GroupID;
                        if (group.ParentNode is Group)
                        {
                            group = group.ParentNode as Group;
                        }
                        else if (group.ParentNode is Document)
                        {
                            group = (group.ParentNode as Document).Group;
                        }
                        else
                        {
                            group = null;
                        }
                    }

                    buffer.Length = 0;
                    // Reads the names in reverse to build the path from the outermost group down.
                    // Example: a stack of "Chapter", "Book" becomes "Book\Chapter".
                    for (int i = stack.Count-1; i >= 0; --i)
                    {
                        if (i != stack.Count - 1)
                        {
                            buffer.Append("\\");
                        }
                        buffer.Append(stack[i]);
                    }

                    // Each document ID maps to one entry per table; a repeated ID overwrites the
                    // earlier values.
                    mDocumentIDsToDocumentPaths[doc.DocumentID] = doc.Path;
                    mDocumentIDsToDocumentDataDirectoryPaths[doc.DocumentID] = doc.DataDirectoryForTarget(formatTarget);
                    mDocumentIDsToDocumentGroupPaths[doc.DocumentID] = buffer.ToString();

                    Dictionary<string,string> groupsAndDocIDs;
                    if (mDocumentPathsToGroupIDsToDocumentIDs.ContainsKey(doc.Path))
                    {
                        groupsAndDocIDs = mDocumentPathsToGroupIDsToDocumentIDs[doc.Path];
                    }
                    else
                    {
                        groupsAndDocIDs = new Dictionary<string,string>(StringComparer.CurrentCulture);
                        mDocumentPathsToGroupIDsToDocumentIDs[doc.Path] = groupsAndDocIDs;
                    }
                    // Two documents with the same path under the same outermost group share one
                    // slot, and the later one wins.
                    groupsAndDocIDs[directGroupID] = doc.DocumentID;
                }
                // Runs for every node, not only documents, so documents nested anywhere in the
                // subtree are indexed.
                this.InitializeDocumentInfo(formatTarget, node.Nodes);
            }
        }
        #endregion

        #region Context and Override Rules
        /// <summary>
        /// When a document rule exists for this key, it is filled with the missing options and
        /// properties of its project rule on first use. The project rule is chosen by the parent
        /// key, or by ruleName when there is none. The rule is then serialized and cached. Without
        /// a document rule, the project rule iterator is returned.
        /// </summary>
        private XPathNodeIterator GetContextRuleIterator(RuleType ruleType, string ruleName, string documentID, string uniqueID)
        {
            XPathNodeIterator iterator;

            Rule documentRule = mDocumentRules.Get(ruleType, documentID, uniqueID);
            if (documentRule != null)
            {
                XPathNodeIterator documentRuleIterator = mContextRuleIteratorCache.Get(ruleType, documentID, uniqueID);
                if (documentRuleIterator == null)
                {
                    // A document rule that extends a parent inherits from that parent's project
                    // rule instead of the one named by ruleName.
                    string extendedRule;
                    if (documentRule.ParentRuleKey.Length > 0)
                    {
                        extendedRule = documentRule.ParentRuleKey;
                    }
                    else
                    {
                        extendedRule = ruleName;
                    }
                    Rule projectRule = this.GetProjectRule(ruleType, extendedRule);
                    if (projectRule != null)
                    {
                        // Writes into the cached document rule itself, so an override iterator
                        // built after this for the same key sees these project values as document
                        // values and copies them unchanged.
                        foreach (Option option in projectRule.Options)
                        {
                            if (!documentRule.Options.ContainsKey(option.Key))
                            {
                                documentRule.Options.Add(option);
                            }
                        }
                        foreach (Property property in projectRule.Properties)
                        {
                            if (!documentRule.Properties.ContainsKey(property.Key))
                            {
                                documentRule.Properties.Add(property);
                            }
                        }
                    }

                    documentRuleIterator = GetRuleNodeIterator(documentRule);

                    mContextRuleIteratorCache.Set(ruleType, documentID, uniqueID, documentRuleIterator);
                }

                iterator = documentRuleIterator;
            }
            else
            {
                iterator = GetProjectRuleIterator(ruleType, ruleName);
            }

            return iterator;
        }

        /// <summary>
        /// Like GetContextRuleIterator, but it merges through ConstructOverrideRule into a new
        /// rule, leaves the stored document rule as it is, and caches the result separately.
        /// Without a document rule it falls back to the project override iterator.
        /// </summary>
        private XPathNodeIterator GetOverrideRuleIterator(RuleType ruleType, string ruleName, string documentID, string uniqueID)
        {
            XPathNodeIterator iterator;

            Rule documentRule = mDocumentRules.Get(ruleType, documentID, uniqueID);
            if (documentRule != null)
            {
                XPathNodeIterator documentRuleIterator = mDocumentOverrideRuleIteratorCache.Get(ruleType, documentID, uniqueID);
                if (documentRuleIterator == null)
                {
                    string extendedRule;
                    if (documentRule.ParentRuleKey.Length > 0)
                    {
                        extendedRule = documentRule.ParentRuleKey;
                    }
                    else
                    {
                        extendedRule = ruleName;
                    }
                    Rule projectRule = this.GetProjectRule(ruleType, extendedRule);

                    Rule overrideRule = this.ConstructOverrideRule(projectRule, documentRule);

                    documentRuleIterator = GetRuleNodeIterator(overrideRule);

                    mDocumentOverrideRuleIteratorCache.Set(ruleType, documentID, uniqueID, documentRuleIterator);
                }

                iterator = documentRuleIterator;
            }
            else
            {
                iterator = GetProjectOverrideRuleIterator(ruleType, ruleName);
            }

            return iterator;
        }
        #endregion

        #region Variables
        private SyveTia.Publish.Core.Project.Project mProject;
        private IEngineTarget mEngineTarget;
        private long mProjectDocumentsCount;
        private string mDocumentsToGenerateChecksum;

        /// <summary>
        /// Keyed by rule type, with an optional rule key; an entry without a key holds the type's
        /// default.
        /// </summary>
        private ProjectCache.ProjectRules mProjectRules;
        private ProjectCache.ProjectRuleIterators mProjectRuleIterators;
        private ProjectCache.ProjectRuleIterators mProjectOverrideRuleIterators;

        /// <summary>
        /// Keyed by rule type, document configuration ID and rule key, and filled in the
        /// constructor.
        /// </summary>
        private ProjectCache.DocumentRules mDocumentRules;
        /// <summary>
        /// These two caches start empty and are filled lazily by the private iterator getters.
        /// </summary>
        private ProjectCache.DocumentRuleIterators mDocumentOverrideRuleIteratorCache;
        private ProjectCache.DocumentRuleIterators mContextRuleIteratorCache;

        private Dictionary<string,string> mGroupNamesByID;
        private Dictionary<string,string> mGroupIDsToGroupDataDirectoryPaths;

        private Dictionary<string,string> mDocumentIDsToDocumentPaths;
        private Dictionary<string,string> mDocumentIDsToDocumentDataDirectoryPaths;
        private Dictionary<string,string> mDocumentIDsToDocumentGroupPaths;

        private Dictionary<string,Dictionary<string,string>> mDocumentPathsToGroupIDsToDocumentIDs;
        #endregion

        #region XPath
        /// <summary>
        /// Parsed once per process; the single Empty element gives empty lookups a node to return.
        /// </summary>
        private static readonly StringReader smEmptyStringReader = new StringReader("<?xml version=\"1.0\" encoding=\"utf-8\" ?><Empty />");
        private static readonly XPathDocument smEmptyXPathDocument = new XPathDocument(smEmptyStringReader);
        /// <summary>
        /// Shared by all instances and threads; public methods hand out clones so its position is
        /// never moved.
        /// </summary>
        private static readonly XPathNodeIterator smEmptyXPathNodeIterator = smEmptyXPathDocument.CreateNavigator().Select("/*");

        /// <summary>
        /// ThreadStatic field initializers run on only one thread, so the field starts null and
        /// each thread creates its buffer on first use.
        /// </summary>
        [ThreadStatic] private static StringBuilder smRuleNodeIteratorBuffer = null;
        private static StringBuilder GetRuleNodeIteratorBuffer()
        {
            if (smRuleNodeIteratorBuffer == null)
            {
                smRuleNodeIteratorBuffer = new StringBuilder(8192);
            }

            return smRuleNodeIteratorBuffer;
        }
        private static void ReleaseRuleNodeIteratorBuffer()
        {
            if (smRuleNodeIteratorBuffer != null)
            {
                // A buffer that grew past its starting 8192 characters is dropped, so one large
                // rule does not keep a large buffer alive for the thread.
                if (smRuleNodeIteratorBuffer.Capacity > 8192)
                {
                    smRuleNodeIteratorBuffer = null;
                }
            }
        }
        #endregion
        #endregion

        #region public
        public string GetProjectName()
        {
            return mProject.Name;
        }

        public long GetProjectDocumentsCount()
        {
            return mProjectDocumentsCount;
        }

        public string GetDocumentsToGenerateChecksum()
        {
            return mDocumentsToGenerateChecksum;
        }

        public string GetProjectDirectoryPath()
        {
            return mProject.Directory;
        }

        public string GetProjectReportsDirectoryPath()
        {
            return mProject.ReportsDirectory;
        }

        public string GetProjectDataDirectoryPath()
        {
            return mProject.DataDirectory;
        }

        public string GetProjectFilesDirectoryPath()
        {
            return mEngineTarget.ProjectFilesDirectoryPath;
        }

        public string GetProjectFormatDirectoryPath()
        {
            return mEngineTarget.ProjectFormatDirectoryPath;
        }

        /// <summary>
        /// When the project's format version equals the current format constant, ignoring case, the
        /// runtime version is returned; otherwise the stored format version is returned.
        /// </summary>
        public string GetProjectBaseFormatVersion()
        {
            string baseFormatVersion;

            if (String.Compare(mProject.FormatVersion, SyveTia.Publish.Core.Project.Project.FormatVersionValueCurrent, StringComparison.OrdinalIgnoreCase) == 0)
            {
                baseFormatVersion = mProject.RuntimeVersion;
            }
            else
            {
                baseFormatVersion = mProject.FormatVersion;
            }

            return baseFormatVersion;
        }

        public string GetProjectTargetName()
        {
            return mEngineTarget.FormatTarget.Name;
        }

        public string GetProjectTargetOverrideDirectoryPath()
        {
            return mEngineTarget.ProjectTargetOverrideDirectoryPath;
        }

        public string GetTargetReportsDirectoryPath()
        {
            return mEngineTarget.ReportsDirectoryPath;
        }

        public string GetTargetDataDirectoryPath()
        {
            return mEngineTarget.DataDirectoryPath;
        }

        public string GetTargetOutputDirectoryPath()
        {
            return mEngineTarget.OutputDirectoryPath;
        }

        public string GetTargetLogDirectoryPath()
        {
            return mEngineTarget.ProjectTargetLogDirectoryPath;
        }

        public string GetConfigurationChangeID()
        {
            return mEngineTarget.ConfigurationChangeID;
        }

        /// <summary>
        /// Parses the string into a TargetID and looks it up in the format target's collection; an
        /// unknown ID returns the path of Engine.EmptyUri.
        /// </summary>
        public string GetTargetFilesInfoPath(string targetIDAsString)
        {
            string filesInfoPath = Engine.EmptyUri.AbsolutePath;

            TargetID targetID = new TargetID(targetIDAsString);
            if (mEngineTarget.FormatTarget.TargetCollection.ContainsKey(targetID))
            {
                filesInfoPath = mEngineTarget.FormatTarget.TargetCollection[targetID].FilesInfoPath;
            }

            return filesInfoPath;
        }

        /// <summary>
        /// Header types return a clone of the empty iterator; other types use the
        /// named-then-default project lookup.
        /// </summary>
        public XPathNodeIterator GetRule(string ruleTypeAsString, string ruleName)
        {
            XPathNodeIterator iterator;

            RuleType ruleType = RuleTypeTranslater.Translate(ruleTypeAsString);
            if (ruleType != RuleType.Header)
            {
                iterator = GetProjectRuleIterator(ruleType, ruleName);
            }
            else
            {
                iterator = smEmptyXPathNodeIterator;
            }

            // Cloning gives the caller its own position over the cached nodes, so repeated calls
            // see the same data.
            return iterator.Clone();
        }

        /// <summary>
        /// documentID and uniqueID select the document rule; when none exists, the result matches
        /// GetRule for the same type and name.
        /// </summary>
        public XPathNodeIterator GetContextRule(string ruleTypeAsString, string ruleName, string documentID, string uniqueID)
        {
            XPathNodeIterator iterator;

            RuleType ruleType = RuleTypeTranslater.Translate(ruleTypeAsString);
            if (ruleType != RuleType.Header)
            {
                iterator = GetContextRuleIterator(ruleType, ruleName, documentID, uniqueID);
            }
            else
            {
                iterator = smEmptyXPathNodeIterator;
            }

            return iterator.Clone();
        }

        /// <summary>
        /// Returns the override form, in which project-only properties are filtered by source; see
        /// ConstructOverrideRule.
        /// </summary>
        public XPathNodeIterator GetOverrideRule(string ruleTypeAsString, string ruleName, string documentID, string uniqueID)
        {
            XPathNodeIterator iterator;

            RuleType ruleType = RuleTypeTranslater.Translate(ruleTypeAsString);
            if (ruleType != RuleType.Header)
            {
                iterator = GetOverrideRuleIterator(ruleType, ruleName, documentID, uniqueID);
            }
            else
            {
                iterator = smEmptyXPathNodeIterator;
            }

            return iterator.Clone();
        }

        public string GetFormatName()
        {
            return mEngineTarget.ConfigurationName;
        }

        public string GetFormatID()
        {
            return mEngineTarget.ConfigurationID;
        }

        /// <summary>
        /// Reads the active setting, and a missing setting yields an empty string.
        /// </summary>
        public string GetFormatSetting(string name)
        {
            string setting = String.Empty;
            if (mEngineTarget != null)
            {
                string value = mEngineTarget.FormatTarget.GetActiveFormatSetting(name);
                if (value != null)
                {
                    setting = value;
                }
            }

            return setting;
        }

        /// <summary>
        /// Unlike the one-argument overload, this reads GetFormatSetting rather than
        /// GetActiveFormatSetting, and returns defaultValue when the setting is missing.
        /// </summary>
        public string GetFormatSetting(string name, string defaultValue)
        {
            string setting = defaultValue;
            if (mEngineTarget != null)
            {
                string value = mEngineTarget.FormatTarget.GetFormatSetting(name);
                if (value != null)
                {
                    setting = value;
                }
            }

            return setting;
        }
        public bool GetConditionIsPassThrough(string conditionName)
        {
            return mEngineTarget.GetConfigurationConditionIsPassThrough(conditionName);
        }

        /// <summary>
        /// Unknown group IDs yield an empty string; the remaining lookups below follow the same
        /// rule.
        /// </summary>
        public string GetGroupName(string groupID)
        {
            string groupName = String.Empty;
            if (mGroupNamesByID.ContainsKey(groupID))
            {
                groupName = mGroupNamesByID[groupID];
            }

            return groupName;
        }

        public string GetGroupDataDirectoryPath(string groupID)
        {
            string groupDataDirectoryPath = String.Empty;
            if (mGroupIDsToGroupDataDirectoryPaths.ContainsKey(groupID))
            {
                groupDataDirectoryPath = mGroupIDsToGroupDataDirectoryPaths[groupID];
            }

            return groupDataDirectoryPath;
        }

        public string GetDocumentPath(string documentID)
        {
            string documentPath = String.Empty;
            if (mDocumentIDsToDocumentPaths.ContainsKey(documentID))
            {
                documentPath = mDocumentIDsToDocumentPaths[documentID];
            }

            return documentPath;
        }

        /// <summary>
        /// Path matching ignores case. When the path is mapped under several outermost groups, the
        /// ID returned is the first one the inner dictionary enumerates.
        /// </summary>
        public string GetDocumentID(string documentPath)
        {
            string documentID = String.Empty;
            if (mDocumentPathsToGroupIDsToDocumentIDs.ContainsKey(documentPath))
            {
                foreach (KeyValuePair<string,string> pair in mDocumentPathsToGroupIDsToDocumentIDs[documentPath])
                {
                    documentID = pair.Value;
                    break;
                }
            }

            return documentID;
        }

        /// <summary>
        /// groupID must be the outermost group's ID recorded during indexing, not the document's
        /// immediate group.
        /// </summary>
        public string GetDocumentID(string documentPath, string groupID)
        {
            string documentID = String.Empty;
            if (mDocumentPathsToGroupIDsToDocumentIDs.ContainsKey(documentPath))
            {
                Dictionary<string,string> groupsAndDocIDs = mDocumentPathsToGroupIDsToDocumentIDs[documentPath];
                if (groupsAndDocIDs.ContainsKey(groupID))
                {
                    documentID = groupsAndDocIDs[groupID];
                }
            }

            return documentID;
        }

        public string GetDocumentDataDirectoryPath(string documentID)
        {
            string documentDataDirectoryPath = String.Empty;
            if (mDocumentIDsToDocumentDataDirectoryPaths.ContainsKey(documentID))
            {
                documentDataDirectoryPath = mDocumentIDsToDocumentDataDirectoryPaths[documentID];
            }

            return documentDataDirectoryPath;
        }

        /// <summary>
        /// Returns the backslash-joined group names built in InitializeDocumentInfo.
        /// </summary>
        public string GetDocumentGroupPath(string documentID)
        {
            string documentGroupDataDirectoryPath = String.Empty;
            if (mDocumentIDsToDocumentGroupPaths.ContainsKey(documentID))
            {
                documentGroupDataDirectoryPath = mDocumentIDsToDocumentGroupPaths[documentID];
            }

            return documentGroupDataDirectoryPath;
        }

        /// <summary>
        /// Determines whether a file is a document based on file extension.
        /// Supports maintaining lists in project file mapping.
        /// </summary>
        /// <param name="extension">File extension to test</param>
        /// <returns>True for document,  false for non-document file</returns>
        public bool DocumentExtension(string extension)
        {
            bool isDoc = false;

            // A non-empty tool adapter name for the extension is what marks it as a document.
            if (mProject.FileMappingManager.GetToolAdapterName(extension).Length > 0)
            {
                isDoc = true;
            }
            return isDoc;

        }

        #endregion
        #endregion
    };
};
