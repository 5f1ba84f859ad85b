/*
 * Holds the rules of one RuleType as a tree: each Rule owns a ChildRules collection of the same
 * type whose parent rule points back to it. Lookups (GetRule, recursive ContainsKey, ForEach,
 * GetRules) walk depth-first from this level down, while name checks start from the
 * configuration's collection or the tree's root collection. RuleAdded, RuleRemoved and
 * RuleReparented are raised where a change happens, and HookObject subscribes each collection to
 * its rules' child collections so these events are re-raised at every level above with the
 * original sender. Load rebuilds the tree from a flat list of rule elements linked by parent keys;
 * RuleEnumerator walks from a rule up through its ancestors.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SyveTia.Common;
using SyveTia.Common.Collections;
using SyveTia.Common.Exceptions;
using SyveTia.Publish.Core.Resources;

namespace SyveTia.Publish.Core.Project
{
    public class RuleCollection
        : KeyedObjectCollection<Rule>, ICloneable
    {
        private RuleType mRuleType = RuleType.None;
        private string mChangeID = String.Empty;
        /// <summary>
        /// When set through SetDefaultRule it must be a rule held at this level; InternalRemove
        /// clears it when a rule with its key is removed.
        /// </summary>
        private Rule mDefaultRule;
        private Configuration mConfiguration = null;
        /// <summary>
        /// Null for a top-level collection; for a rule's child collection it is that rule, and
        /// RootCollection and Root climb from it.
        /// </summary>
        private Rule mParentRule = null;
        
        /// <summary>
        /// Kept private behind explicit accessors; the On* methods and the forwarding handlers
        /// raise them.
        /// </summary>
        private event RuleEventHandler mRuleAdded;
        private event RuleRemovedEventHandler mRuleRemoved;
        private event RuleReparentedEventHandler mRuleReparented;
        private event RuleEventHandler mRuleProcessed;

        public RuleCollection()
        {
            // new collection are created
            Initialize(null); ;
        }
        
        internal RuleCollection(RuleType rulesType, Rule parentRule)
        {
            mParentRule = parentRule;
            mRuleType = rulesType;
            mChangeID = String.Empty;
            Initialize(null);
        }

        internal RuleCollection(RuleType rulesType)
        {
            mRuleType = rulesType;
            mChangeID = String.Empty;
            mParentRule = null;
            Initialize(null);
        }

        internal RuleCollection(RuleType rulesType, Configuration configuration)
        {
            mRuleType = rulesType;
            mChangeID = String.Empty;
            mParentRule = null;
            Initialize(configuration);
        }

        internal RuleCollection(RuleType type, int capacity)
            : base(capacity)
        {
            mRuleType = type;
            mChangeID = String.Empty;
            mParentRule = null;
            Initialize(null);
        }
        
        /// <summary>
        /// Shallow copy used by Clone: the same Rule objects are added through Add, while the
        /// parent rule and configuration are not copied and the change ID starts empty.
        /// </summary>
        internal RuleCollection(RuleCollection src)
            : base(src.Count)
        {
            mRuleType = src.mRuleType;
            mChangeID = String.Empty;
            Initialize(null);
            foreach (Rule curRule in src)
            {
                Add(curRule);
            }
        }

       
        public event RuleEventHandler RuleAdded
        {
            add
            {
                mRuleAdded += value;
            }
            remove
            {
                mRuleAdded -= value;
            }
        }

        public event RuleRemovedEventHandler RuleRemoved
        {
            add
            {
                mRuleRemoved += value;
            }
            remove
            {
                mRuleRemoved -= value;
            }
        }

        public event RuleReparentedEventHandler RuleReparented
        {
            add
            {
                mRuleReparented += value;
            }
            remove
            {
                mRuleReparented -= value;
            }
        }

        public event RuleEventHandler RuleProcessed
        {
            add
            {
                mRuleProcessed += value;
            }
            remove
            {
                mRuleProcessed -= value;
            }
        }

        /// <summary>
        /// Climbs parent rules, taking the collection that holds each. Example: this is
        /// B.ChildRules, B sits in A.ChildRules and A in top collection T; the loop visits B
        /// (result A.ChildRules), then A (result T), and returns T. A top-level collection returns
        /// itself.
        /// </summary>
        public RuleCollection RootCollection
        {
            get
            {
                RuleCollection RootCollection = this;

                Rule curRule = mParentRule;

                while (curRule != null)
                {
                    RootCollection = curRule.SiblingRules;
                    curRule = curRule.ParentRule;
                }
                return RootCollection;
            }
        }

        /// <summary>
        /// The topmost ancestor rule; in the RootCollection example it is A. Null for a top-level
        /// collection.
        /// </summary>
        public Rule Root
        {
            get
            {
                Rule RootRule = null;

                Rule curRule = mParentRule;

                while (curRule != null)
                {
                    RootRule = curRule;
                    curRule = curRule.ParentRule;
                }
                return RootRule;
            }
        }

        public virtual Rule DefaultRule 
        {
            get 
            {
                return mDefaultRule;
            }   
        }


        
        public RuleType RuleType 
        {
            get 
            {
                return mRuleType;
            }   
        }

        internal string ChangeID
        {
            get
            {
                return mChangeID;
            }
        }

        public Rule ParentRule
        {
            get
            {
                return mParentRule;
            }
        }

        public Configuration Configuration
        {
            get
            {
                return mConfiguration;
            }
        }

        /// <summary>
        /// Checks this level first, then each rule's children depth-first in enumeration order,
        /// returning the first match; a null key gives null.
        /// </summary>
        public virtual Rule GetRule(string ruleKey)
        {
            Rule rule = null;

            if (ruleKey != null)
            {
                rule = this[ruleKey];

                if (rule == null)
                {
                    foreach (Rule curRule in this)
                    {
                        rule = curRule.ChildRules.GetRule(ruleKey);
                        if (rule != null)
                        {
                            break;
                        }
                    }
                }
            }
            return rule;

        }

        /// <summary>
        /// With a configuration, the search covers the configuration's whole collection for this
        /// rule type, not only this subtree; a null collection from the configuration gives false.
        /// </summary>
        public bool RuleExists(string key)
        {
            bool result = false;
            if (mConfiguration != null)
            {
                // We have a config collection let it figure out if we 
                // contain the given rule namd.
                RuleCollection configCollection = mConfiguration.GetRuleCollection(RuleType);
                if (configCollection != null)
                {
                    result = configCollection.GetRule(key) != null;
                }
            }
            else
            {
                result = GetRule(key) != null;
            }
            return result;
        }


        public Rule Add(string ruleKey)
        {
            Rule r = new Rule(ruleKey, mRuleType);
            
            // Don't do any validation (i.e. Don't call Add())! If we do then
            // the rule name may change and break code that is expecting the 
            // given name to be added to the collection.
            
            // Call InternalAdd which doesn't call Add.
            InternalAdd(r);

            // RuleAdded is still raised even though validation was skipped.
            OnRuleAdded(r);

            return r;
        }


        public override void Add(Rule rule)
        {
            base.Add(rule);

            OnRuleAdded(rule);
        }

        /// <summary>
        /// The rule is fetched before removal so the event can carry it; the parent passed is this
        /// collection's parent rule, null at top level.
        /// </summary>
        public override void Remove(string key)
        {
            Rule rule = this[key];

            base.Remove(key);
            
            OnRuleRemoved(rule, ParentRule);
        }

        /// <summary>
        /// Shallow: the clone holds the same Rule objects, whereas Copy clones each rule.
        /// </summary>
        public virtual object Clone()
        {
            return new RuleCollection(this);
        }
        
        public RuleCollection Copy()
        {
            return PerformDeepCopy(null, null);
        }
        
        internal virtual RuleCollection Copy(Configuration configuration, Rule parentRule)
        {
            return PerformDeepCopy(configuration, parentRule);
        }

        /// <summary>
        /// Rules are cloned and added before the configuration is set. Initialize then reaches
        /// SetConfiguration, which returns at once for a null configuration because the new
        /// collection starts with none.
        /// </summary>
        private RuleCollection PerformDeepCopy(Configuration configuration, Rule parentRule)
        {
            RuleCollection resultCollection = new RuleCollection(RuleType, Count);
            resultCollection.mParentRule = parentRule;
            foreach (Rule curRule in this)
            {
                resultCollection.Add((Rule)curRule.Clone());
            }
            resultCollection.Initialize(configuration);
            return resultCollection;
        }

        /// <summary>
        /// Flattens the tree into the dictionary in pre-order, each rule before its children. Every
        /// recursive call has its own try, so a KeyExistsException skips only the remaining rules
        /// of the level where it was thrown; other exception types pass through.
        /// </summary>
        public void GetRules(IDictionary<string, Rule> collection)
        {
            try
            {
                foreach (Rule curRule in this)
                {
                    collection.Add(curRule.Key, curRule);
                    curRule.ChildRules.GetRules(collection);
                }
            }
            catch (KeyExistsException)
            {
                // Handled error...duplicate rule
                // continue in process
            }
        }

        /// <summary>
        /// Tries baseName, then baseName plus a space and a counter, against the whole tree from
        /// the root collection. Example: with Heading and Heading 1 taken, the loop tests Heading,
        /// Heading 1, Heading 2 and returns Heading 2.
        /// </summary>
        public string GetUniqueName(string baseName)
        {
            RuleCollection rules = RootCollection;
            int i = 0;

            string returnValue = baseName;
            while (true)
            {
                if (i > 0)
                {
                    returnValue = baseName + " " + i;
                }

                if (rules.GetRule(returnValue) == null) //up in this tree
                {
                    break;
                }
                ++i;
            }
            return returnValue;

        }

        /// <summary>
        /// The dictionary maps each rule name to its parent name, empty or null for a top-level
        /// rule, and names already in the tree are skipped. A new rule is built by CreateRule,
        /// passed to Configuration.ProcessRule, so a configuration must be set, and then announced
        /// through RuleProcessed. A parent created on the way by CreateRule is found by GetRule
        /// when its own entry comes up later, so it is skipped then.
        /// </summary>
        public void Merge(IDictionary ruleDictionary)
        {
            foreach (DictionaryEntry curRuleName in ruleDictionary)
            {
                string ruleName = curRuleName.Key.ToString();

                if ((ruleName != null) && (ruleName != string.Empty))
                {
                    // get any existing rule with the given name
                    Rule r = GetRule(ruleName);
                    if (r == null)
                    {
                        // create a new rule
                        r = CreateRule(ruleName, ruleDictionary);
                        Configuration.ProcessRule(r);
                        if (mRuleProcessed != null)
                        {
                            mRuleProcessed(this, new RuleEventArgs(r));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Missing parents are created first by recursion, and a rule with an empty parent name is
        /// added to this collection. Example with {B: A, A: empty}: creating B finds no A, creates
        /// A and adds it here, then adds B to A.ChildRules. Parent names must not form a cycle,
        /// since each missing parent is created before anything is added.
        /// </summary>
        private Rule CreateRule(string ruleName, IDictionary ruleDictionary)
        {
            Rule newRule = new Rule(ruleName, mRuleType);
            string parentName = (string)ruleDictionary[ruleName];
            if (parentName != null && parentName != string.Empty)
            {
                Rule parentRule = GetRule(parentName);
                if (parentRule == null)
                {
                    // if we couldn't find it create it
                    parentRule = CreateRule(parentName, ruleDictionary);
                }
                parentRule.ChildRules.Add(newRule);
            }
            else
            {
                this.Add(newRule);
            }
            return newRule;
        }

        /// <summary>
        /// Looks at this level, then, when recursive, at each rule's children depth-first until a
        /// hit. The non-short-circuit &amp; gives the same result as &amp;&amp; here because both
        /// operands are plain bools.
        /// </summary>
        public bool ContainsKey(string key, bool recursive)
        {
            bool fFound = base.ContainsKey(key);
            if (!fFound & recursive)
            {
                foreach (Rule curRule in this)
                {
                    fFound = curRule.ChildRules.ContainsKey(key, recursive);
                    if (fFound)
                    {
                        break;
                    }
                }
            }
            return fFound;
        }

        /// <summary>
        /// Pre-order: the action runs on a rule before its descendants.
        /// </summary>
        public void ForEach(Action<Rule> action, bool recursive)
        {
            foreach (Rule curRule in this)
            {
                action(curRule);
                if (recursive)
                {
                    curRule.ChildRules.ForEach(action, recursive);
                }
            }
        }

        #region Private methods
        private void Initialize(Configuration configuration)
        {
            

            SetConfiguration(configuration);
        }

        private void OnRuleAdded(Rule rule)
        {
            if (mRuleAdded != null)
            {
                mRuleAdded(this, new RuleEventArgs(rule));
            }
        }

        private void OnRuleReparented(Rule rule, Rule oldParentRule)
        {
            if (mRuleReparented != null)
            {
                mRuleReparented(this, new RuleParentChangedEventArgs(rule, oldParentRule));
            }        
        }

        private void OnRuleRemoved(Rule rule, Rule parentRule)
        {
            if (mRuleRemoved != null)
            {
                mRuleRemoved(this, new RuleRemovedEventArgs(rule, parentRule, this));
            }
        }
        #endregion

        #region Event handlers
        /// <summary>
        /// The sender is passed on unchanged, so handlers at any ancestor level see the collection
        /// where the change happened.
        /// </summary>
        private void Collection_RuleAdded(object sender, RuleEventArgs args)
        {
            if (mRuleAdded != null)
            {
                mRuleAdded(sender, args);
            }
        }

        private void Collection_RuleRemoved(object sender, RuleRemovedEventArgs args)
        {
            if (mRuleRemoved != null)
            {                    
                mRuleRemoved(sender, args);                    
            }
        }

        private void Collection_RuleReparented(object sender, RuleParentChangedEventArgs args)
        {
            if (mRuleReparented != null)
            {
                mRuleReparented(sender, args);
            }
        }

        private void Collection_RuleKeyChanged(object sender, SyveTia.Common.KeyChangedEventArgs keyedObj)
        {
            RaiseKeyChangedEvent(sender, keyedObj);
        }

        #endregion

        #region Protected/Internal methods
        /// <summary>
        /// Moves a rule into this collection. InternalRemove and InternalAdd are used so a move
        /// raises one RuleReparented event instead of a removal and an addition; a rule held by no
        /// collection raises RuleAdded, and a rule already here raises nothing. The old parent is
        /// read before the removal.
        /// </summary>
        internal void Adopt(Rule rule)
        {
            if (Equals(rule.SiblingRules, this))
            {
                return;
            }
            
            bool reparented = false;
            Rule oldParent = rule.ParentRule;
            RuleCollection origCollection = rule.SiblingRules;
            if (origCollection != null)
            {
                origCollection.InternalRemove(rule.Key);
                reparented = true;
            }
            
            InternalAdd(rule);
            
            if (reparented)
            {
                OnRuleReparented(rule, oldParent);
            }
            else
            {
                OnRuleAdded(rule);
            }
        }

        /// <summary>
        /// Called through HookObject for each rule, so events from any depth rise level by level to
        /// the top collection.
        /// </summary>
        private void HookRuleCollection(RuleCollection collection)
        {
            collection.RuleAdded += new RuleEventHandler(Collection_RuleAdded);
            collection.RuleRemoved += new RuleRemovedEventHandler(Collection_RuleRemoved);
            collection.RuleReparented += new RuleReparentedEventHandler(Collection_RuleReparented);
            collection.KeyChanged += new SyveTia.Common.KeyChangedEventHandler(Collection_RuleKeyChanged);
        }

        /// <summary>
        /// Removing freshly created delegates works because delegate equality compares target and
        /// method.
        /// </summary>
        private void UnHookRuleCollection(RuleCollection collection)
        {
            collection.RuleAdded -= new RuleEventHandler(Collection_RuleAdded);
            collection.RuleRemoved -= new RuleRemovedEventHandler(Collection_RuleRemoved);
            collection.RuleReparented -= new RuleReparentedEventHandler(Collection_RuleReparented);
            collection.KeyChanged -= new SyveTia.Common.KeyChangedEventHandler(Collection_RuleKeyChanged);
        }

        /// <summary>
        /// Pushes the configuration into every descendant collection. The early return on an equal
        /// value also stops the walk, so descendants are visited only when this level changes.
        /// </summary>
        internal void SetConfiguration(Configuration configuration)
        {
            if (Equals(mConfiguration, configuration))
            {
                return;
            }

            mConfiguration = configuration;

            foreach (Rule curRule in this)
            {
                curRule.ChildRules.SetConfiguration(configuration);
            }   
        }

        /// <summary>
        /// Accepted only if this level holds this rule under its key; otherwise the call is ignored
        /// without error.
        /// </summary>
        internal void SetDefaultRule(Rule rule)
        {
            if (rule.Equals(GetItem(rule.Key)))
            {
                mDefaultRule = rule;
            }           
        }
        #endregion

        #region KeyedObjectCollection Overrides
        /// <summary>
        /// The rule is looked up before the base removal; the default is cleared by comparing keys.
        /// </summary>
        protected override bool InternalRemove(string key)
        {
            Rule removedRule = this[key];

            bool ret = base.InternalRemove(key);
            
            if (mDefaultRule != null && mDefaultRule.Key == removedRule.Key)
            {
                // clear out default
                mDefaultRule = null;
            }
            
            return ret;
        }

        /// <summary>
        /// Child collection subscriptions follow the rule: added here and removed in UnHookObject.
        /// </summary>
        protected override void HookObject(Rule value)
        {
            base.HookObject(value);

            HookRuleCollection(value.ChildRules);
        }

        protected override void UnHookObject(Rule value)
        {
            base.UnHookObject(value);

            UnHookRuleCollection(value.ChildRules);
        }

        /// <summary>
        /// A null or empty name throws first. The name is then searched recursively in the
        /// configuration's collection for this type and, when not found there or with no
        /// configuration, in the tree from RootCollection; a hit anywhere throws.
        /// </summary>
        public override void ValidateKey(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                throw new ArgumentException(ErrorStrings.InvalidStyleName);
            }

            // Make sure this key does not exist somewhere else in the rule heirarchy.
            bool fFound = false;

            // Start with the configuration's rule collection
            Configuration ruleConfiguration = Configuration;

            if (ruleConfiguration != null && ruleConfiguration.GetRuleCollection(mRuleType).ContainsKey(key, true))
            {
                fFound = true;
            }
            else
            {
                // Otherwise work against the collection
                RuleCollection rootCollection = RootCollection;
                if (rootCollection != null)
                {
                    fFound = rootCollection.ContainsKey(key, true);
                }
                else
                {
                    // Else it's a default rule collection.
                    Rule rootRule = Root;
                    if (rootRule != null)
                    {
                        fFound = String.CompareOrdinal(rootRule.Key, key) == 0;     //Root/Default Rules are case sensitive
                        if (!fFound)
                        {
                            fFound = rootRule.ChildRules.ContainsKey(key);
                        }
                    }
                }
            }

            if (fFound)
            {
                throw new ArgumentException(ErrorStrings.StyleNameExistsFormat(key));
            }
        }
        #endregion

        #region Serialization
        /// <summary>
        /// An empty collection writes nothing, not even the default or change ID. Rules at this
        /// level are written in sorted name order, using the default culture-sensitive string
        /// comparison of Array.Sort, so output does not depend on insertion order; the change ID
        /// attribute is written even when empty.
        /// </summary>
        public void Serialize(System.Xml.XmlWriter writer, SaveSettings settings)
        {
            if (Count > 0)
            {
                writer.WriteStartElement(Xml.ProjectElements.Rules);
                writer.WriteAttributeString(Xml.ProjectElements.RulesType, mRuleType.ToString());              

                if (mDefaultRule != null)
                {
                    writer.WriteAttributeString(Xml.ProjectElements.RulesDefault, mDefaultRule.Key);
                }

                writer.WriteAttributeString(Xml.ProjectElements.ChangeID, mChangeID.ToString());

                String[] ruleNames = new string[Count];
                int i = 0;
                foreach (Rule curRule in this)
                {
                    ruleNames[i] = curRule.Name;
                    ++i;
                }
                Array.Sort(ruleNames);
                for (i = 0; i < ruleNames.Length; ++i)
                {
                    this[ruleNames[i]].Serialize(writer, settings.SaveAsStationery);
                }
                writer.WriteEndElement();
            }
        }
        #endregion

        #region Loading
        /// <summary>
        /// The rule type goes into the XPath context as a variable; the first matching rules
        /// element supplies the default rule name and change ID, then each rule element is read in
        /// document order.
        /// </summary>
        internal void Load(System.Xml.XPath.XPathNavigator nodeNavigator)
        {
           
            String defaultRuleName=String.Empty;
            System.Xml.XPath.XPathExpression sRules;
            System.Xml.XPath.XPathExpression sRuleListType;
            SyveTia.Common.Xml.XPath.DynamicContext dynContext = null;
            dynContext = Xml.ProjectElements.DynamicContext;
            dynContext.AddVariable(Xml.Expressions.VarRuleType, mRuleType.ToString());
            sRules = Xml.Expressions.sRulesRuleRelative.Clone();
            sRules.SetContext(dynContext);
            System.Xml.XPath.XPathNodeIterator rulesIterator = nodeNavigator.Select(sRules);
            if (rulesIterator.MoveNext())
            {
                defaultRuleName = rulesIterator.Current.GetAttribute(Xml.ProjectElements.RulesDefault, String.Empty);
                mChangeID = rulesIterator.Current.GetAttribute(Xml.ProjectElements.ChangeID, String.Empty);
            }
            sRuleListType = Xml.Expressions.sRuleListTypeRelative.Clone();
            sRuleListType.SetContext(dynContext);
            System.Xml.XPath.XPathNodeIterator ruleListIterator = nodeNavigator.Select(sRuleListType);            
            Hashtable parents = new Hashtable();
            Hashtable ruleNames = new Hashtable();
            Rule prevRule = null;
            Rule prevParentRule = null;           
            // Nesting is rebuilt from parent keys: prevRule is the rule last added, prevParentRule
            // the rule the current run of siblings goes into, and parents remembers rules that
            // have served as parents. Example A (no parent), B (A), C (B), D (A): A goes to the
            // top; B finds its parent in prevRule A; C finds prevRule B and A is remembered; D's
            // parent is neither C nor B, so A is taken from parents.
            while (ruleListIterator.MoveNext())
            {
                System.Xml.XPath.XPathNavigator nav = ruleListIterator.Current;
                Rule curRule = new Rule(mRuleType);
                curRule.Load(nav);
                string ruleParentKey= curRule.ParentRuleKey;
                // A key already read is skipped, so the first element with a given key wins.
                if (!ruleNames.ContainsKey(curRule.Key))
                {
                    if (ruleParentKey.Trim().Length == 0)
                    {
                        // we are processing root ele.                        
                        prevParentRule = null;
                    }
                    else
                    {
                        //looking for rule with same parent, we maintain queue .. if it is not there we developed whole chain to root
                        //if it is same or higher in hirarchi we ignore                        
                        if (prevParentRule != prevRule)
                        {
                            if (prevParentRule != null && !parents.ContainsKey(prevParentRule.Key))
                            {
                                parents.Add(prevParentRule.Key, prevParentRule);
                            }
                            // if it is child then set prev parent
                            if (prevRule.Key == ruleParentKey)
                            {
                                prevParentRule = prevRule;
                            }
                            // else lookup hirarchi
                            else
                            if ((prevParentRule != null) && prevParentRule.Key != ruleParentKey)
                            {
                                // Hashtable returns null for a key it does not hold, so such a
                                // rule is added at the top level.
                                prevParentRule = parents[ruleParentKey] as Rule;
                            }
                            //else prev rule just same or less in hierarchi, better luck next better luck 
                        }
                    }
                    // InternalAdd is used rather than Add, so loading raises no RuleAdded events.
                    if (prevParentRule != null)
                    {
                        prevParentRule.ChildRules.InternalAdd(curRule);
                    }
                    else
                    {
                        InternalAdd(curRule);
                    }
                    ruleNames.Add(curRule.Key, curRule);
                    // check if this needs to be default rule
                    if (curRule.Key == defaultRuleName)
                    {
                        // This match covers rules at any depth, whereas SetDefaultRule accepts
                        // only this level.
                        mDefaultRule = curRule;
                    }
                    prevRule = curRule;
                }
            }
        }
        #endregion
    }

    public class RuleEventArgs : EventArgs
    {
        private Rule mRule;
        
        public Rule Rule
        {
            get
            {
                return mRule;
            }   
        }

        internal RuleEventArgs(Rule rule)
        {
            mRule = rule;
        }
    }

    /// <summary>
    /// Carries the collection the rule left and its parent rule, so a handler reached through
    /// forwarding can tell where the removal happened.
    /// </summary>
    public class RuleRemovedEventArgs : RuleEventArgs
    {
        private Rule mParentRule;
        private RuleCollection mCollection;

        public Rule ParentRule
        {
            get
            {
                // This returns null if it is a root level rule
                return mParentRule;
            }
        }

        public RuleCollection RuleCollection
        {
            get
            {
                return mCollection;
            }
        }

        public RuleRemovedEventArgs(Rule rule, Rule parentRule, RuleCollection collection)
            :base(rule)
        {
            mParentRule = parentRule;
            mCollection = collection;
        }
    }

    public class RuleParentChangedEventArgs : RuleEventArgs
    {
        private Rule mOldParent;

        public Rule OldParent
        {
            get
            {
                // This returns null if it is a root level rule
                return mOldParent;
            }
        }

        /// <summary>
        /// Read from the rule when asked, so it reflects the rule's parent at that moment.
        /// </summary>
        public Rule NewParent
        {
            get
            {
                return this.Rule.ParentRule;
            }
        }     

        internal RuleParentChangedEventArgs(Rule rule, Rule oldParentRule)
            : base(rule)
        {
            mOldParent = oldParentRule;
        }
    }

    /// <summary>
    /// Walks a rule's inheritance chain: the start rule, then each parent. Outside document
    /// configurations, a rule with no parent that is not a default continues to the default rule of
    /// its configuration's collection, and a default rule with no parent ends the walk. Example: C
    /// in B.ChildRules, B top-level, collection default D top-level: the sequence is C, B, D.
    /// </summary>
    public class RuleEnumerator : IEnumerator
    {
        private bool mStarted;      // bool to indicate if it has been utilized once
        private readonly Rule mStartRule;   // start rule
        private readonly Configuration mConfiguration;
        private Rule mCurrentRule;


        public RuleEnumerator(Rule rule, Configuration configuration)
        {
            mStartRule = rule;
            mConfiguration = configuration;
            mCurrentRule = null;
        }

        #region IEnumerator Members

        // move to next rule
        public bool MoveNext()
        {
            // The first call yields the start rule, so a null start gives false at once; once
            // null, later calls stay false until Reset.
            if ( !mStarted ) //first use
            {
                mCurrentRule = mStartRule;
                mStarted = true;
            }
            else
            {
                // if the rule we have is it null then we just return null
                // else locate the parent rule
                mCurrentRule = (mCurrentRule != null) ? GetParentRule(mCurrentRule) : null;
            }

            return ( mCurrentRule != null );
        }

        private Rule GetParentRule(Rule childRule)
        {
            Rule retVal = null;

            // For a document configuration only the parent key is used, looked up in the
            // configuration given to the enumerator, with no fallback to a default rule; an empty
            // key ends the walk.
            if ( childRule.Configuration is DocumentConfiguration )
            {
                // if the configuration is a document configuration then only get the Parent Rule Key..
                // and.. retrieving it from the given configuration
                string parentRuleKey = childRule.ParentRuleKey;
                if ( ( parentRuleKey != null ) && (parentRuleKey != String.Empty ) )
                {
                    retVal = mConfiguration.GetRuleCollection(childRule.RuleType).GetRule(parentRuleKey);
                }
            }
            else
            {
                // get the parent rule
                retVal = childRule.ParentRule;
                if ( retVal == null && !childRule.IsDefault )
                {
                    // if the parent rule comes back as null get the appropriate sub-collection from the 
                    // configuration that is hosting the child rule
                    retVal = childRule.Configuration.GetRuleCollection(childRule.RuleType).DefaultRule;
                }   
            }           

            return retVal;
            
        }

        public void Reset()
        {
            mStarted = false;
            mCurrentRule = null;
        }

        /// <summary>
        /// Null before the first MoveNext and after the walk ends.
        /// </summary>
        public object Current
        {
            get
            {
                return mCurrentRule;
            }
        }

        #endregion
    }
}
