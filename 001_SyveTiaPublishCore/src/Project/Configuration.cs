/*
 * Holds one configuration's rule collections (paragraph, table, graphic, character, page and
 * marker) together with its conditions, variables, cross-reference formats, settings and node
 * configurations, and keeps a change ID and a dirty flag in step with the owning project. The
 * constructor creates each collection with this configuration as owner, and HookCollection routes
 * rule-collection events into the OnRule handlers. Those handlers advance the change ID, raise the
 * public events unless events are suspended, and mark the configuration dirty. Load fills the
 * collections from an XPath node in a fixed order, Serialize writes back only non-empty
 * collections, and the copy constructor builds a duplicate with no target. The static ProcessRule
 * fills in options on marker rules from a fixed key table.
 */
using System;
using System.ComponentModel;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using System.Xml.XPath;
using SyveTia.Common;
using SyveTia.Publish.Core.Project.Xml;


using SyveTia.Publish.Core.Project.Synchronization;
using System.Diagnostics.CodeAnalysis;
namespace SyveTia.Publish.Core.Project
{
    /// <summary>
    ///  Contains all of the rules that are used during one published result.
    /// </summary>
    public abstract class Configuration : ICloneable
    {
        // property members
        private bool mEventsSuspended;
        /// <summary>
        /// Local dirty flag, changed through the Dirty property. Project_DirtyChanged clears it
        /// directly, without raising an event, when the project becomes clean.
        /// </summary>
        private bool mDirty;
        /// <summary>
        /// Empty until Load reads the change-ID attribute or IncrementChangeID assigns a freshly
        /// generated ID.
        /// </summary>
        private string mChangeID;
        /// <summary>
        /// Readonly, so a configuration keeps the target it was constructed with. The copy
        /// constructor leaves it null, which makes Project null as well.
        /// </summary>
        private readonly Target mTarget;

        // dynamic members
        private ConditionCollection mConditions;
        private VariableCollection mVariables;
        private XRefFormatSet mXRefFormats;
        private ConfigurationSettingCollection mConfigurationSettings;

        // persistent members  
        private RuleCollection mCharacterRules;
        private RuleCollection mGraphicRules;
        private RuleCollection mMarkerRules;
        private RuleCollection mPageRules;
        private RuleCollection mParagraphRules;
        private RuleCollection mTableRules;
        /// <summary>
        /// Not copied from a source configuration; the copy constructor creates a new empty
        /// instance.
        /// </summary>
        private NodeConfigurations mNodeConfigurations;

        // keep a mapping of the marker rule types used in kplus to our marker rule types in WW
        private static Hashtable smMarkerRuleTypes;

        public abstract string ID
        {
            get;
        }

        public abstract Target Target
        {
            get;
        }

        /// <summary>
        /// Abstract; the internal copy constructor below builds a duplicate that has no target.
        /// </summary>
        public abstract object Clone();

        // events
        private event EventHandler mDirtyChanged;
        /// <summary>
        /// Backing delegates for the public events. Each is invoked only from its matching On
        /// handler and only while events are not suspended.
        /// </summary>
        private event RuleEventHandler mRuleAdded;
        private event RuleRemovedEventHandler mRuleRemoved;
        private event RuleReparentedEventHandler mRuleReparented;
        private event KeyChangedEventHandler mRuleKeyChanged;

        /// <summary>
        /// Chooses one of four values from two tests: whether the target is the project's global
        /// target, and whether this object is a DocumentConfiguration. For example, a
        /// DocumentConfiguration on a non-global target gives TargetDocument. The getter reads
        /// Project.TargetManager, so it needs a configuration that has a target and a project.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification = "Don't want to include potential fix in this particular copy of branded KV.")]
        public ConfigurationType ConfigurationType
        {
            get
            {
                ConfigurationType retValue;
                if (this.mTarget == this.Project.TargetManager.GlobalTarget)
                {
                    if (this is DocumentConfiguration)
                    {
                        retValue = ConfigurationType.GlobalDocument;
                    }
                    else
                    {
                        retValue = ConfigurationType.Global;
                    }
                }
                else if (this is DocumentConfiguration)
                {
                    retValue = ConfigurationType.TargetDocument;
                }
                else
                {
                    retValue = ConfigurationType.Target;
                }
                return retValue;
            }
        }

        public ConditionCollection Conditions
        {
            get { return this.mConditions; }
        }

        public VariableCollection Variables
        {
            get { return this.mVariables; }
        }

        public XRefFormatSet XRefFormats
        {
            get { return this.mXRefFormats; }
        }

        public ConfigurationSettingCollection Settings
        {
            get { return this.mConfigurationSettings; }
        }

        public NodeConfigurations NodeConfigurations
        {
            get { return this.mNodeConfigurations; }
        }

        public Project Project
        {
            // Resolved through the target on every read, and null for a configuration without a
            // target. EventsSuspended, Dirty and IncrementChangeID all check for that null.
            get { return this.mTarget == null ? null : this.mTarget.TargetManager.Project; }
        }

        public string ChangeID
        {
            get { return this.mChangeID; }
        }

        /// <summary>
        /// Are events suspended through out the project.
        /// </summary>
        internal bool EventsSuspended
        {
            // Suspension is either local or inherited: the local flag alone suspends, otherwise
            // the project's flag decides, and without a project the result is false. The setter
            // changes only the local flag, so it cannot lift a project-wide suspension.
            get
            {
                bool retValue = false;
                if (this.mEventsSuspended)
                {
                    retValue = true;
                }
                else if (this.Project != null)
                {
                    retValue = this.Project.EventsSuspended;
                }
                return retValue;
            }
            set
            {
                this.mEventsSuspended = value;
            }
        }

        internal bool Dirty
        {
            get { return this.mDirty; }
            set
            {
                // must call the set dirty flag method, or it will lock up
                if (this.Project != null)
                {
                    this.Project.SetDirtyFlag(value);
                }

                // must occur after SetDirtyFlag, or Dirty will be set to false
                // before the even fires.
                if (this.mDirty != value)
                {
                    // OnDirtyChanged runs only on a real change. Setting true twice raises
                    // DirtyChanged once, and it is not raised at all while events are suspended.
                    this.mDirty = value;
                    this.OnDirtyChanged();
                }
            }
        }

        public event RuleRemovedEventHandler RuleRemoved
        {
            add { this.mRuleRemoved += value; }
            remove { this.mRuleRemoved -= value; }
        }

        public event RuleEventHandler RuleAdded
        {
            add { this.mRuleAdded += value; }
            remove { this.mRuleAdded -= value; }
        }
        public event RuleReparentedEventHandler RuleReparented
        {
            add { this.mRuleReparented += value; }
            remove { this.mRuleReparented -= value; }
        }

        public event KeyChangedEventHandler RuleKeyChanged
        {
            add { this.mRuleKeyChanged += value; }
            remove { this.mRuleKeyChanged -= value; }
        }

        public event EventHandler DirtyChanged
        {
            add { this.mDirtyChanged += value; }
            remove { this.mDirtyChanged -= value; }
        }

        /// <summary>
        /// Subscribes to the project's DirtyChanged only when the target leads to a project. All
        /// six rule collections are hooked here so that their add, remove, reparent and key-change
        /// events reach the handlers below.
        /// </summary>
        internal Configuration(Target target)
        {
            this.mTarget = target;
            this.mChangeID = String.Empty;

            if (this.Project != null)
            {
                this.Project.DirtyChanged += this.Project_DirtyChanged;
            }

            this.mConditions = new ConditionCollection(this);
            this.mVariables = new VariableCollection(this);
            this.mXRefFormats = new XRefFormatSet(this);
            // Changes to the settings list, or to a property of one setting, only advance the
            // change ID through the two handlers; they never set Dirty.
            this.mConfigurationSettings = new ConfigurationSettingCollection();
            this.mConfigurationSettings.SubObjectPropertyChanged += new SyveTia.Common.SubObjectPropertyChangedEventHandler(ConfigurationSettings_SubObjectPropertyChanged);
            this.mConfigurationSettings.ListChanged += new ListChangedEventHandler(this.ConfigurationSettings_ListChanged);

            this.mParagraphRules = new RuleCollection(RuleType.Paragraph, this);
            this.HookCollection(this.mParagraphRules);

            this.mTableRules = new RuleCollection(RuleType.Table, this);
            this.HookCollection(this.mTableRules);

            this.mGraphicRules = new RuleCollection(RuleType.Graphic, this);
            this.HookCollection(this.mGraphicRules);

            this.mCharacterRules = new RuleCollection(RuleType.Character, this);
            this.HookCollection(this.mCharacterRules);

            this.mPageRules = new RuleCollection(RuleType.Page, this);
            this.HookCollection(this.mPageRules);

            this.mMarkerRules = new RuleCollection(RuleType.Marker, this);
            this.HookCollection(this.mMarkerRules);

            this.mNodeConfigurations = new NodeConfigurations(this);
        }

        /// <summary>
        /// Builds a duplicate whose conditions, variables, cross-reference formats and rules come
        /// from the source's collections. The settings list is filled by AddRange from the source
        /// collection rather than through its Copy method. No project DirtyChanged subscription is
        /// made, because without a target there is no project.
        /// </summary>
        internal Configuration(Configuration configuration)
        {
            this.mChangeID = String.Empty;
            this.mTarget = configuration.mTarget;

            // no target set on Clone
            this.mTarget = null;
            this.mConditions = new ConditionCollection(configuration.mConditions);
            this.mVariables = new VariableCollection(configuration.mVariables);
            this.mXRefFormats = new XRefFormatSet(configuration.mXRefFormats);
            // A new settings collection is created, presized to the source count, so both event
            // hooks must be attached again for settings changes to advance this configuration's
            // change ID.
            this.mConfigurationSettings = new ConfigurationSettingCollection(configuration.mConfigurationSettings.Count);
            this.mConfigurationSettings.AddRange(configuration.mConfigurationSettings);
            this.mConfigurationSettings.SubObjectPropertyChanged += new SyveTia.Common.SubObjectPropertyChangedEventHandler(ConfigurationSettings_SubObjectPropertyChanged);
            this.mConfigurationSettings.ListChanged += new ListChangedEventHandler(this.ConfigurationSettings_ListChanged);

            // Copy is given this configuration as the new owner. Each copied rule collection must
            // be hooked again, or its events would not reach this configuration's handlers.
            this.mParagraphRules = configuration.mParagraphRules.Copy(this, null);
            this.HookCollection(this.mParagraphRules);

            this.mTableRules = configuration.mTableRules.Copy(this, null);
            this.HookCollection(this.mTableRules);

            this.mGraphicRules = configuration.mGraphicRules.Copy(this, null);
            this.HookCollection(this.mGraphicRules);

            this.mCharacterRules = configuration.mCharacterRules.Copy(this, null);
            this.HookCollection(this.mCharacterRules);

            this.mPageRules = configuration.mPageRules.Copy(this, null);
            this.HookCollection(this.mPageRules);

            this.mMarkerRules = configuration.mMarkerRules.Copy(this, null);
            this.HookCollection(this.mMarkerRules);

            // cannot be shared between configurations
            this.mNodeConfigurations = new NodeConfigurations(this);
        }

        /// <summary>
        /// Reads the change-ID attribute first; XPathNavigator.GetAttribute gives an empty string
        /// if it is absent. Each dynamic section is then loaded from the first node its expression
        /// matches and skipped when nothing matches. The cross-reference formats receive up to two
        /// Load calls, one from the relative-expression match and one from a direct XRefFormatSet
        /// child. Rules load after settings and before node configurations.
        /// </summary>
        internal virtual void Load(XPathNavigator nodeNavigator)
        {
            this.mChangeID = nodeNavigator.GetAttribute(ProjectElements.ChangeID, String.Empty);

            this.LoadConditions(nodeNavigator);
            this.LoadVariables(nodeNavigator);
            this.LoadXRefFormats(nodeNavigator);
            this.LoadConfigurationSettings(nodeNavigator);
            this.LoadRules(nodeNavigator);
            this.LoadXRefs(nodeNavigator);
            this.LoadNodeConfigurations(nodeNavigator);
        }

        /// <summary>
        /// Passes the same configuration node to all six rule collections, in the order character,
        /// graphic, marker, page, paragraph, table.
        /// </summary>
        private void LoadRules(XPathNavigator nodeNavigator)
        {
            this.mCharacterRules.Load(nodeNavigator);
            this.mGraphicRules.Load(nodeNavigator);
            this.mMarkerRules.Load(nodeNavigator);
            this.mPageRules.Load(nodeNavigator);
            this.mParagraphRules.Load(nodeNavigator);
            this.mTableRules.Load(nodeNavigator);
        }

        private void LoadConditions(XPathNavigator nodeNavigator)
        {
            // The shared static expression is cloned before SetContext, so setting the namespace
            // context here does not alter the static instance.
            XPathExpression conditionsExpression = Expressions.sConditionsRelative.Clone();
            conditionsExpression.SetContext(ProjectElements.DynamicContext);
            XPathNodeIterator conditionsIterator = nodeNavigator.Select(conditionsExpression);
            // Only the first match is loaded. A missing conditions element leaves the collection
            // as it was.
            if (conditionsIterator.MoveNext())
                this.mConditions.Load(conditionsIterator.Current);
        }

        private void LoadXRefs(XPathNavigator nodeNavigator)
        {
            // Unlike the other loaders, this one matches a direct child by element name and
            // namespace instead of evaluating a relative expression.
            XPathNodeIterator xrefsIterator = nodeNavigator.SelectChildren(ProjectElements.XRefFormatSet, ProjectElements.Namespace);
            if (xrefsIterator.MoveNext())
                this.mXRefFormats.Load(xrefsIterator.Current);
        }

        private void LoadVariables(XPathNavigator nodeNavigator)
        {
            XPathExpression variablesExpression = Expressions.sVariablesRelative.Clone();
            variablesExpression.SetContext(ProjectElements.DynamicContext);
            XPathNodeIterator variablesIterator = nodeNavigator.Select(variablesExpression);
            if (variablesIterator.MoveNext())
                this.mVariables.Load(variablesIterator.Current);
        }

        private void LoadXRefFormats(XPathNavigator nodeNavigator)
        {
            XPathExpression xrefFormatsExpression = Expressions.sXRefFormatsRelative.Clone();
            xrefFormatsExpression.SetContext(ProjectElements.DynamicContext);
            XPathNodeIterator xrefFormatsIterator = nodeNavigator.Select(xrefFormatsExpression);
            if (xrefFormatsIterator.MoveNext())
                this.mXRefFormats.Load(xrefFormatsIterator.Current);
        }

        private void LoadConfigurationSettings(XPathNavigator nodeNavigator)
        {
            XPathExpression configurationSettingsExpression = Expressions.sConfigurationSettingsRelative.Clone();
            configurationSettingsExpression.SetContext(ProjectElements.DynamicContext);

            XPathNodeIterator configurationSettingsIterator = nodeNavigator.Select(configurationSettingsExpression);

            if (configurationSettingsIterator.MoveNext())
                this.mConfigurationSettings.Load(configurationSettingsIterator.Current);
        }

        private void LoadNodeConfigurations(XPathNavigator nodeNavigator)
        {
            XPathExpression nodeConfigurationsExpression = Expressions.sNodeConfigurationsRelative.Clone();
            nodeConfigurationsExpression.SetContext(ProjectElements.DynamicContext);

            XPathNodeIterator nodeConfigurationsIterator = nodeNavigator.Select(nodeConfigurationsExpression);

            if (nodeConfigurationsIterator.MoveNext())
                this.mNodeConfigurations.Load(nodeConfigurationsIterator.Current);
        }

        /// <summary>
        /// Writes sections in a fixed order: rules first (paragraph, character, marker, graphic,
        /// table, page), then conditions, variables, cross-reference formats, settings and node
        /// configurations. An empty collection writes nothing at all. Node configurations are
        /// tested through Entries.Count rather than a Count of their own. The change ID is not
        /// written by this method.
        /// </summary>
        internal virtual void Serialize(XmlWriter writer, SaveSettings settings)
        {
            if (this.mParagraphRules.Count > 0)
                this.mParagraphRules.Serialize(writer, settings);

            if (this.mCharacterRules.Count > 0)
                this.mCharacterRules.Serialize(writer, settings);

            if (this.mMarkerRules.Count > 0)
                this.mMarkerRules.Serialize(writer, settings);

            if (this.mGraphicRules.Count > 0)
                this.mGraphicRules.Serialize(writer, settings);

            if (this.mTableRules.Count > 0)
                this.mTableRules.Serialize(writer, settings);

            if (this.mPageRules.Count > 0)
                this.mPageRules.Serialize(writer, settings);

            if (this.mConditions.Count > 0)
                this.mConditions.Serialize(writer);

            if (this.mVariables.Count > 0)
                this.mVariables.Serialize(writer);

            if (this.mXRefFormats.Count > 0)
                this.mXRefFormats.Serialize(writer);

            if (this.mConfigurationSettings.Count > 0)
                this.mConfigurationSettings.Serialize(writer);

            if (this.mNodeConfigurations.Entries.Count > 0)
                this.mNodeConfigurations.Serialize(writer);
        }

        /// <summary>
        /// Empties only the six rule collections. Conditions, variables, cross-reference formats,
        /// settings and node configurations are left intact.
        /// </summary>
        public void Clear()
        {
            this.mParagraphRules.Clear();
            this.mTableRules.Clear();
            this.mGraphicRules.Clear();
            this.mCharacterRules.Clear();
            this.mPageRules.Clear();
            this.mMarkerRules.Clear();
        }

        /// <summary>
        /// Pulls the project's cached conditions into this configuration. It dereferences Project
        /// directly, so it requires a configuration with a target; the two methods below share that
        /// requirement.
        /// </summary>
        public virtual void SyncConditionsWithCache(SynchronizationSettings settings)
        {
            ConditionCollection cachedConditions = this.Project.Cache.Conditions;
            this.mConditions.Sync(cachedConditions, settings);
        }

        public virtual void SyncVariablesWithCache(SynchronizationSettings settings)
        {
            VariableCollection cachedVariables = this.Project.Cache.Variables;
            this.mVariables.Sync(cachedVariables, settings);
        }

        public virtual void SyncXRefFormatsWithCache(SynchronizationSettings settings)
        {
            XRefFormatSet cachedXRefFormats = this.Project.Cache.XRefFormatsSt;
            this.mXRefFormats.Sync(cachedXRefFormats, settings);
        }

        /// <summary>
        /// Maps a rule type to its collection. Any RuleType value other than the six handled
        /// returns null, and InitializeDefaultRules depends on that null to skip the value.
        /// </summary>
        public RuleCollection GetRuleCollection(RuleType type)
        {
            RuleCollection coll = null;
            switch (type)
            {
                case RuleType.Character:
                    coll = this.mCharacterRules;
                    break;

                case RuleType.Graphic:
                    coll = this.mGraphicRules;
                    break;

                case RuleType.Marker:
                    coll = this.mMarkerRules;
                    break;

                case RuleType.Page:
                    coll = this.mPageRules;
                    break;

                case RuleType.Paragraph:
                    coll = this.mParagraphRules;
                    break;

                case RuleType.Table:
                    coll = this.mTableRules;
                    break;
            }
            return coll;
        }
        /// <summary>
        /// Attaches the four collection events to this configuration's protected handlers and
        /// returns the same collection.
        /// </summary>
        private RuleCollection HookCollection(RuleCollection collection)
        {
            collection.RuleAdded += this.OnRuleAdded;
            collection.RuleRemoved += this.OnRuleRemoved;
            collection.RuleReparented += this.OnRuleReparented;
            collection.KeyChanged += this.OnRuleKeyChanged;
            return collection;
        }

        internal void InitializeDefaultRules(FormatTarget formatTarget)
        {
            // Walks every defined RuleType value and skips those that have no collection here.
            foreach (RuleType type in Enum.GetValues(typeof(RuleType)))
            {
                RuleCollection coll = this.GetRuleCollection(type);
                if (coll != null)
                {
                    this.InitializeDefaultRule(coll, formatTarget);
                }
            }
        }

        /// <summary>
        /// Ensures the collection has a default rule. If none is set, an existing rule under
        /// Rule.DefaultRuleKey is promoted; otherwise a new rule with that key and the collection's
        /// type is added first. A collection that already has a default rule is left unchanged, so
        /// repeated calls add nothing.
        /// </summary>
        private void InitializeDefaultRule(RuleCollection collection, FormatTarget formatTarget)
        {
            if (collection == null)
            {
                throw new ArgumentNullException("collection", "Collection can not be null.");
            }

            if (formatTarget == null)
            {
                throw new ArgumentNullException("formatTarget", "FormatTarget can not be null.");
            }

            RuleType type = collection.RuleType;
            if (collection.DefaultRule == null)
            {
                Rule defaultRule;
                if (collection.ContainsKey(Rule.DefaultRuleKey))
                {
                    defaultRule = collection[Rule.DefaultRuleKey];
                }
                else
                {
                    defaultRule = new Rule(Rule.DefaultRuleKey, type);
                    collection.Add(defaultRule);
                }

                collection.SetDefaultRule(defaultRule);
            }
        }

        /// <summary>
        /// Raised with this configuration as sender, and suppressed entirely while events are
        /// suspended, either locally or project-wide.
        /// </summary>
        protected virtual void OnDirtyChanged()
        {
            if (!EventsSuspended)
            {
                if (this.mDirtyChanged != null)
                {
                    this.mDirtyChanged(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// The special case tests the added rule's own Configuration, not this object. The change
        /// ID advances even while events are suspended, provided the project is not loading; only
        /// the event and Dirty depend on suspension, and Dirty is set after the handlers run.
        /// Example: a rule with no properties and no options whose Configuration is a
        /// DocumentConfiguration raises RuleAdded but leaves ChangeID and Dirty untouched, while
        /// the same rule in any other configuration type changes both.
        /// </summary>
        protected virtual void OnRuleAdded(object sender, RuleEventArgs args)
        {
            bool incrementCounters = true;
            // Special case for the DocumentConfiguration/Stylesheet configuration.
            // If a rule is added to the DocumentCondition or Stylesheet, and the
            // rule doesn't have any properties or options then we don't need to
            // 1) increment the change id, nor 2) set the dirty flag.
            if ((args.Rule.Configuration is FormatConfiguration) || (args.Rule.Configuration is DocumentConfiguration))
            {
                if (args.Rule.Properties.Count == 0 && args.Rule.Options.Count == 0)
                {
                    incrementCounters = false;
                }
            }

            if (incrementCounters)
            {
                this.IncrementChangeID();
            }

            if (!this.EventsSuspended)
            {
                if (this.mRuleAdded != null)
                {
                    this.mRuleAdded(sender, args);
                }

                if (incrementCounters)
                {
                    this.Dirty = true;
                }
            }
        }

        /// <summary>
        /// Key changes have no special case. They always request a new change ID and, unless events
        /// are suspended, raise the event and set Dirty; OnRuleReparented below follows the same
        /// pattern.
        /// </summary>
        protected virtual void OnRuleKeyChanged(object sender, KeyChangedEventArgs args)
        {
            this.IncrementChangeID();

            if (!this.EventsSuspended)
            {
                if (this.mRuleKeyChanged != null)
                {
                    this.mRuleKeyChanged(sender, args);
                }

                this.Dirty = true;
            }
        }

        protected virtual void OnRuleReparented(object sender, RuleParentChangedEventArgs args)
        {
            this.IncrementChangeID();

            if (!this.EventsSuspended)
            {
                if (this.mRuleReparented != null)
                {
                    this.mRuleReparented(sender, args);
                }

                this.Dirty = true;
            }
        }

        /// <summary>
        /// Mirrors OnRuleAdded. It tests the removed rule's Configuration, properties and options
        /// before deciding whether to advance the change ID and set Dirty.
        /// </summary>
        protected virtual void OnRuleRemoved(object sender, RuleRemovedEventArgs args)
        {
            bool incrementCounters = true;
            // Special case for the DocumentConfiguration/Stylesheet configuration.
            // If a rule is removed from the DocumentCondition or Stylesheet, and the
            // rule doesn't have any properties or options then we don't need to
            // 1) increment the change id, nor 2) set the dirty flag.
            if ((args.Rule.Configuration is FormatConfiguration) || (args.Rule.Configuration is DocumentConfiguration))
            {
                if (args.Rule.Properties.Count == 0 && args.Rule.Options.Count == 0)
                {
                    incrementCounters = false;
                }
            }


            if (incrementCounters)
            {
                this.IncrementChangeID();
            }

            if (!this.EventsSuspended)
            {
                if (this.mRuleRemoved != null)
                {
                    this.mRuleRemoved(sender, args);
                }

                if (incrementCounters)
                {
                    this.Dirty = true;
                }
            }
        }

        /// <summary>
        /// Follows the project only when it becomes clean, writing false into the local field so
        /// that no DirtyChanged fires here. The project becoming dirty does not mark this
        /// configuration dirty.
        /// </summary>
        private void Project_DirtyChanged(ProjectEventArgs args)
        {
            if (!args.Project.Dirty)
            {
                this.mDirty = args.Project.Dirty;
            }
        }

        /// <summary>
        /// Without a project, or while the project is loading, nothing changes, so edits made
        /// during loading keep the current ID. Otherwise a new ID is generated and the project's
        /// own change counter is advanced as well.
        /// </summary>
        internal void IncrementChangeID()
        {
            if (this.Project != null && !this.Project.IsLoading)
            {
                this.mChangeID = Utilities.GenerateID();
                this.Project.IncrementChangeID();
            }
        }

        private void ConfigurationSettings_SubObjectPropertyChanged(SyveTia.Common.PropertyChangeInfo changeInfo)
        {
            this.IncrementChangeID();
        }

        private void ConfigurationSettings_ListChanged(object sender, ListChangedEventArgs e)
        {
            this.IncrementChangeID();
        }

        // Format rules always target a specific output type (marker-type). Because old K+ rules
        // sometimes did not specify an output type, we have to do it for them here.
        internal static void ProcessRule(Rule rule)
        {
            // The table is built on the first call and reused by all later calls. Hashtable's
            // default key comparison for strings is case-sensitive, so only the exact key spelling
            // matches.
            if (smMarkerRuleTypes == null)
            {
                // We have to map KPlus rule name to the target.properties.format-rule values.
                smMarkerRuleTypes = new Hashtable();
                smMarkerRuleTypes["Filename"] = "filename";
                smMarkerRuleTypes["TopicAlias"] = "topic";
                smMarkerRuleTypes["TopicDescription"] = "topic-description";
                smMarkerRuleTypes["DropDownEnd"] = "dropdown-end";
                smMarkerRuleTypes["ImageAltText"] = "image-alt-text";
                smMarkerRuleTypes["ImageAreaAltText"] = "image-area-alt-text";
                smMarkerRuleTypes["ImageLongDescNotReq"] = "image-long-description-not-required";
                smMarkerRuleTypes["ImageLongDescText"] = "image-long-description-text";
                smMarkerRuleTypes["ImageLongDescByRef"] = "image-long-description-by-reference";
                smMarkerRuleTypes["GraphicScale"] = "image-scale";
                smMarkerRuleTypes["TableSummary"] = "table-summary";
                smMarkerRuleTypes["TableSummaryNotReq"] = "table-summary-not-required";
                smMarkerRuleTypes["AbbreviationTitle"] = "abbreviation";
                smMarkerRuleTypes["AcronymTitle"] = "acronym";
                smMarkerRuleTypes["Citation"] = "citation";
                smMarkerRuleTypes["ContextPlugin"] = "context-plugin";
                smMarkerRuleTypes["TOCIconHTMLHelp"] = "toc-icon-html-help";
                smMarkerRuleTypes["TOCIconJavaHelp"] = "toc-icon-java-help";
                smMarkerRuleTypes["TOCIconOracleHelp"] = "toc-icon-oracle-help";
                smMarkerRuleTypes["TOCIconValraZo"] = "toc-icon-syvetia-help";
                smMarkerRuleTypes["PassThrough"] = "pass-through";
                smMarkerRuleTypes["Popup"] = "popup-start";
                smMarkerRuleTypes["PopupEnd"] = "popup-end";
                smMarkerRuleTypes["PopupOnly"] = "popup-start-no-output";
                smMarkerRuleTypes["Keywords"] = "keywords";
                smMarkerRuleTypes["Description"] = "description";
                smMarkerRuleTypes["SeeAlsoKeyword"] = "alink-keywords";
                smMarkerRuleTypes["SeeAlsoLink"] = "alink-link-keywords";
                smMarkerRuleTypes["SeeAlsoLinkDisplayType"] = "alink-link-display-type";
                smMarkerRuleTypes["SeeAlsoLinkWindowType"] = "alink-link-window-type";
                smMarkerRuleTypes["ValraZoSortOrder"] = "valrazo-merge-order";
                smMarkerRuleTypes["ValraZoGroup"] = "valrazo-merge-group";
                smMarkerRuleTypes["WhatIsThisID"] = "whatis-this-id";
                smMarkerRuleTypes["WikiCategory"] = "wiki-category";
                smMarkerRuleTypes["WindowType"] = "window-type";
            }

            // Only marker rules are changed. A key found in the table sets an explicit marker-type
            // option, replacing any existing one; for example, key Popup gets marker-type
            // popup-start. Key Keywords gets marker-type keywords plus a search-relevance-weight
            // option of 50.
            if (rule.RuleType == RuleType.Marker)
            {
                if (smMarkerRuleTypes.ContainsKey(rule.Key))
                {
                    String strMarkerType = smMarkerRuleTypes[rule.Key] as String;
                    Option typeOption = new Option("marker-type", strMarkerType, ValueSource.Explicit);
                    rule.Options["marker-type"] = typeOption;
                    if (strMarkerType == "keywords")
                    {
                        Option weightOption = new Option("search-relevance-weight", "50", ValueSource.Explicit);
                        rule.Options["search-relevance-weight"] = weightOption;
                    }
                }
                // Checked apart from the table and case-insensitively, so NavigationTitle,
                // navigationtitle and Navigation Title all get alternate-toc-title set to true.
                // These keys are not in the table, so they get no marker-type.
                if (String.Compare(rule.Key, "NavigationTitle", StringComparison.OrdinalIgnoreCase) == 0
                    || String.Compare(rule.Key, "Navigation Title", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    Option optionAltTOC = new Option("alternate-toc-title", "true", ValueSource.Explicit);
                    rule.Options["alternate-toc-title"] = optionAltTOC;
                }
            }
        }
    }
}
