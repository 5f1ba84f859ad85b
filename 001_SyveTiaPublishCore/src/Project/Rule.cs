using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Xml;
using System.Xml.XPath;

using SyveTia.Common;
using SyveTia.Common.Collections;
using SyveTia.Common.Xml.XPath;
using SyveTia.Publish.Core.Project.Xml;

namespace SyveTia.Publish.Core.Project
{
	/// <summary>
	/// The Rule class contains a collection of Topic rule settings that control the 
	/// way that source topics are mapped into output topics.  Rules may inherit values
	/// from parent rules.  Rules may be inherited multiple levels deep.  Essentially
	/// each top level rule is a variation on the target, allowing topics to have 
	/// different attributes based on a condition, user defined style or topic type.
	/// </summary>
	[System.Diagnostics.DebuggerDisplay("Key = {Key}")]
	public class Rule : KeyedObject, System.ICloneable
	{
		#region Attributes
		private const string DefaultKey = "{WWDefaultRule}";

		private string mKey;
		private string mDefaultParentRuleKey;
		private string mParentRuleKey;
		private string mChangeID;
		private RuleType mRuleType;
		private OptionCollection mOptions;
		private PropertyCollection mProperties;
		private RuleCollection mChildRules;
        #endregion

		#region Public Properties
		/// <summary>
		/// The reserved rule key used for the DefaultRule
		/// </summary>
		public static string DefaultRuleKey { get { return DefaultKey; } }

		/// <summary>
		/// The key used to access this rule in the Package rule collection
		/// </summary>
		public override string Key
		{
			// Key and Name share the same backing field; setting either goes through validation
			// and key change notification.
			get { return Name; }
			set { Name = value; }
		}

		public string DefaultParentRuleKey
		{
			get { return this.mDefaultParentRuleKey; }
			set { this.mDefaultParentRuleKey = value; }
		}

		/// <summary>
		/// The name of the parent rule. 
		/// Can be set to empty to ensure no inheritance.
		/// </summary>
		public string ParentRuleKey
		{
			get
			{
				// If this is a sub-rule return its parent
                if (this.ParentRule != null)
                {
                    return this.ParentRule.Key;
                }
				// Otherwise return our value
                else
                {
                    return this.mParentRuleKey;
                }
			}
			// Sub-rules have their parent fixed by where they sit, so the setter silently ignores
			// them, as well as rules in any configuration other than a document one. Unchanged
			// values also cause no notification or change ID.
			set
			{
                // Only detached rules and rules of a document configuration may set their parent
                if (this.Configuration == null || this.Configuration is DocumentConfiguration)
                {
                    // Top level rules are able to set their parent
                    // Sub rules are not allowed to set their parent as it is controlled by their location
                    if (this.ParentRule == null && mParentRuleKey != value)
                    {
                        mParentRuleKey = value;
                        // notify property change with special override value
                        this.NotifyPropertyChanged( RulePropertyID.ParentRuleKey );

                        IncrementChangeID();
                    }
                }
			}
		}

		internal string ChangeID
		{
			get
			{
				return mChangeID;
			}
		}

		/// <summary>
		/// The topic type rule controlled by this collection of settings
		/// </summary>
		public RuleType RuleType
		{
			get { return this.mRuleType; }
		}

		/// <summary>
		/// Returns the collection of option settings controlling the
		/// way the Target is applied.
		/// </summary>
		public OptionCollection Options
		{
			get { return this.mOptions; }
		}

		/// <summary>
		/// Returns the collection of properties exported by this rule
		/// </summary>
		public PropertyCollection Properties
		{
			get { return this.mProperties; }
		}

		public Configuration Configuration
		{
			get
			{
				if (this.SiblingRules == null) { return null; }
				return this.SiblingRules.Configuration;
			}
		}

		public Rule ParentRule
		{
			get
			{
				if (this.SiblingRules == null) { return null; }
				return this.SiblingRules.ParentRule;
			}
		}

		public RuleCollection SiblingRules
		{
			get { return (RuleCollection)this.mKeyedCollectionBase; }
		}

		public RuleCollection ChildRules
		{
			get { return this.mChildRules; }
		}

		public bool IsDefault
		{
			get
			{
				if (this.SiblingRules == null) { return false; }
				return object.Equals( this.SiblingRules.DefaultRule, this );
			}
		}

        public Project Project
        {
            get
            {
                if (Configuration == null) { return null; }
                return Configuration.Project;
            }
        }
		#endregion

		#region Constructors
		public Rule( RuleType type )
		{
			this.mChangeID = string.Empty;
			this.mDefaultParentRuleKey = string.Empty;
			this.mParentRuleKey = string.Empty;
			this.mRuleType = type;
			this.mOptions = new OptionCollection();
			this.mProperties = new PropertyCollection();

			// Create a placeholder child rules collection, we will
			// fill it after everything else is done.
			this.mChildRules = new RuleCollection( type, this );
			// Subscribing to the option and property collections turns any change in them into a
			// change ID bump and a notification on this rule.
			this.SinkCollections();
		}

		public Rule( string key, RuleType type )
            : this(type)
		{
			this.mKey = key;
		}

		/// <summary>
		/// Allows to duplicate a rule
		/// </summary>
		/// <param name="srcRule">The rule to be duplicated</param>
		/// <param name="copyPropsOptions">Do we copy the properties and options</param>
		/// <param name="copyChildRules">Do we copy the child rules</param>
		public Rule( Rule srcRule, bool copyPropsOptions, bool copyChildRules )
		{
			// A copy starts with empty parent keys and change ID, so it inherits nothing until
			// placed and configured.
			this.mKey = srcRule.mKey;
			this.mChangeID = string.Empty;
			this.mRuleType = srcRule.mRuleType;
			this.mDefaultParentRuleKey = string.Empty;
			this.mParentRuleKey = string.Empty;
			if (copyPropsOptions)
			{
				this.mOptions = srcRule.Options.Copy();
				this.mProperties = srcRule.Properties.Copy();
			}
			else
			{
				this.mOptions = new OptionCollection();
				this.mProperties = new PropertyCollection();
			}
			if (copyChildRules)
			{
				// Child rules are copied with no configuration; it is assigned in
				// OnAddedToCollection once this rule joins a collection.
				this.mChildRules = srcRule.mChildRules.Copy( null, this ); // The configuration is set once the rule is added to a collection
			}
			else
			{
				this.mChildRules = new RuleCollection( mRuleType, this );
			}
			this.SinkCollections();
		}
		#endregion
		#region Persistence

		internal void Load( XPathNavigator navigator )
		{
			DynamicContext context = ProjectElements.DynamicContext;

			this.mKey = navigator.GetAttribute( ProjectElements.RuleKey, string.Empty );
			this.mParentRuleKey = navigator.GetAttribute( ProjectElements.RuleParentRule, string.Empty );
			this.mChangeID = navigator.GetAttribute( ProjectElements.ChangeID, string.Empty );

			// Add all the RuleOptions.
			// The rule options are directly attached to this rule
			XPathExpression optionsExp = Expressions.sRuleOptionsRelative.Clone();
			optionsExp.SetContext( context );
			XPathNodeIterator optionIter = navigator.Select( optionsExp );
			while ( optionIter.MoveNext() )
			{
				string key = optionIter.Current.GetAttribute( ProjectElements.OptionName, string.Empty );
				string val = optionIter.Current.GetAttribute( ProjectElements.OptionValue, string.Empty );
				string srcVal = optionIter.Current.GetAttribute( ProjectElements.OptionSource, string.Empty );
				// An option with a missing or unrecognised source throws here and aborts the load;
				// properties below tolerate the same case.
				ValueSource src = ( (ValueSource)Enum.Parse( typeof( ValueSource ), srcVal, true ) );
				Option ruleOpt = new Option( key, val, src );
				this.Options.Add( ruleOpt );
			}

			// Add all the rule properties
			XPathExpression propsExp = Expressions.sRulePropertiesRelative.Clone();
			propsExp.SetContext( context );
			XPathNodeIterator propIter = navigator.Select( propsExp );
			while ( propIter.MoveNext() )
			{
				string key = propIter.Current.GetAttribute( ProjectElements.PropertyName, string.Empty );
				string val = propIter.Current.GetAttribute( ProjectElements.PropertyValue, string.Empty );
				// property source is a new attribute
				string srcVal = propIter.Current.GetAttribute( ProjectElements.PropertySource, string.Empty );

				// default the property source to be from the paragraph
				// e.g. if this is an old project then the property may not have a source
				ValueSource src = ValueSource.Paragraph; 
				try 
				{
					// Property values with no source attribute, or one that fails to parse, fall
					// back to Paragraph.
					if (!string.IsNullOrEmpty(srcVal))
					{
						src = ((ValueSource)Enum.Parse(typeof(ValueSource), srcVal, true));
					}
				}
				catch 
				{
					// Do nothing
				}

				Property ruleProp = new Property( key, val, src );
				this.Properties.Add( ruleProp );
			}
		}

		internal void Serialize( XmlWriter writer, bool asStationery )
		{
			// do we need to write this rule
			// when it isn't doing anything
			bool doWrite;
			// Global rules are always written; any other rule with no parent key, properties or
			// options carries nothing, and is skipped along with its child rules.
			if ((this.Configuration != null) && (this.Configuration.ConfigurationType == ConfigurationType.Global))
			{
				// this is a rule in the global SSL, so always write it out
				doWrite = true;
			}
			// if this rule has no parent, properties or options
			else if ((mParentRuleKey == string.Empty) && (mProperties.Count == 0) && (mOptions.Count == 0))
			{
				doWrite = false;
			}
			else
			{
				doWrite = true;
			}

			if (doWrite)
			{
				// Write the parent rule attribute if we have one
				string parentRuleKey = (this.ParentRule != null)? this.ParentRule.Key: string.Empty;
				writer.WriteStartElement( ProjectElements.Rule, ProjectElements.Namespace );
				writer.WriteAttributeString( ProjectElements.RuleKey, mKey );
				if ( ( parentRuleKey != null ) && ( parentRuleKey.Trim().Length > 0 ) )
				{
					writer.WriteAttributeString( ProjectElements.RuleParentRule, parentRuleKey );
				}
				else if ( this.mParentRuleKey != string.Empty )
				{
					writer.WriteAttributeString( ProjectElements.RuleParentRule, this.mParentRuleKey );
				}
				// do we want the change ID
				if ( ( !asStationery ) && ( !string.IsNullOrEmpty( this.mChangeID ) ) )
				{
					writer.WriteAttributeString( ProjectElements.ChangeID, mChangeID.ToString() );
				}

				// Write the target options this target contains
				this.mOptions.Serialize( writer );

				// Write the properties this target contains
				this.mProperties.Serialize( writer );

				writer.WriteEndElement();

				// Serialize our child rules
				string[] keys = new string[this.mChildRules.Count];
				int currentIndex = 0;
				foreach ( Rule childRule in this.mChildRules )
				{
					keys[currentIndex] = childRule.Name;
					currentIndex++;
				}
				// Alphabetize the key set so we always write out with the exact same order
				Array.Sort( keys );
				for ( int i = 0; i < keys.Length; i++ )
				{
					this.mChildRules[keys[i]].Serialize( writer, asStationery );
				}
			}
		}
		#endregion
		#region Utility Methods
		private void SinkCollections()
		{
			this.mOptions.SubObjectPropertyChanged +=
				new SyveTia.Common.SubObjectPropertyChangedEventHandler( SubObject_PropertyChanged );
			this.mProperties.SubObjectPropertyChanged +=
				new SyveTia.Common.SubObjectPropertyChangedEventHandler( SubObject_PropertyChanged );
		}
		#endregion
		#region KeyedObject Overrides

		protected override bool OnAddedToCollection( IKeyedObjectCollection collection )
		{
			bool added = base.OnAddedToCollection( collection );
			if ( added )
			{
				// get the configuration that this rule will belong to
				Configuration configuration = ( this.SiblingRules != null )? this.SiblingRules.Configuration: null;
				this.mChildRules.SetConfiguration( configuration );
			}
			return added;
		}
		protected override bool OnRemovedFromCollection( IKeyedObjectCollection collection )
		{
			bool removed = base.OnRemovedFromCollection( collection );
			if ( removed )
			{
				// A detached rule forgets its parent keys and detaches its child rules from the
				// configuration, so it cannot resolve through the old tree.
				this.mDefaultParentRuleKey = string.Empty;
				this.mParentRuleKey = string.Empty;
				this.mChildRules.SetConfiguration( null );
			}
			return removed;
		}

		/// <summary>
		/// Moves the rule from it's current collection to a new one
		/// </summary>
		public void Reposition( RuleCollection newCollection )
		{
			// Adopt on the target collection moves the rule; this method adds nothing to that.
			newCollection.Adopt( this );
		}

		/// <summary>
		/// Deletes this rule from it's collection
		/// </summary>
		public void Delete()
		{
			if ( this.SiblingRules != null )
			{
				this.SiblingRules.Remove( this.Key );
			}
		}

		/// <summary>
		/// Keys are checked against sibling rules when attached, otherwise against this rule's own
		/// child collection.
		/// </summary>
		protected override void VerifyKey( string key )
		{
			if ( this.SiblingRules != null ) 
			{
				this.SiblingRules.ValidateKey( key );
			}
			else 
			{
				this.mChildRules.ValidateKey( key );
			}
		}

		#endregion
		#region Change Methods

        /// <summary>
        /// The change ID is regenerated only for a rule attached to a project that is not loading,
        /// so reading the XML does not mark the rule as changed. The configuration's change ID is
        /// bumped along with it.
        /// </summary>
        private void IncrementChangeID()
        {
			if ((Project != null) && (!Project.IsLoading))
            {
				mChangeID = Utilities.GenerateID();

				if (Configuration != null) { this.Configuration.IncrementChangeID(); }
            }
        }

        private void SubObject_PropertyChanged(PropertyChangeInfo changeInfo)
        {
            this.IncrementChangeID();
			this.NotifyPropertyChanged(changeInfo);
        }

        #endregion
		#region ICloneable Members

		public object Clone()
		{
			// Make a full deep copy of the rule
			return new Rule( this, true, true );
		}

		/// <summary>
		/// This makes a create-time copy of the rule.
		/// It simply copies the properties and options, not child rules.
		/// </summary>
		/// <param name="name">The name of the new rule</param>
		/// <returns>The new create-time rule</returns>
		public Rule ShallowClone( string name )
		{
			Rule clone = new Rule( this, true, false );
			// The new name is written straight to the field, skipping validation and key change
			// notification, because the clone belongs to no collection yet.
			clone.mKey = name;
			return clone;
		}

		#endregion
		#region Flattening

		/// <summary>
		/// Flatten our inheritance chain for the options
		/// </summary>
		public Rule Flatten(FormatTarget formatTarget)
		{
			Rule flattenRule = new Rule(this.mKey, this.mRuleType);
		
			// Flatten the Options
			for (Rule baseRule = this; baseRule != null; baseRule = baseRule.ResolveInheritedRule(formatTarget))
			{
				foreach (Option baseOption in baseRule.mOptions)
				{
					if (!flattenRule.Options.ContainsKey(baseOption.Key) && (baseOption.Source != ValueSource.Inherit))
					{
						flattenRule.Options.Add(baseOption);
					}
				}
			}

			// Flatten the Properties
			for (Rule baseRule = this; baseRule != null; baseRule = baseRule.ResolveInheritedRule(formatTarget))
			{
				foreach (Property baseProperty in baseRule.Properties)
				{
					if (!flattenRule.Properties.ContainsKey(baseProperty.Name) && (baseProperty.Source != ValueSource.Inherit))
					{
						flattenRule.Properties.Add(baseProperty);
					}
				}
			}

			return flattenRule;
		}

		#endregion
		#region Inheritance Methods

		
		/// <summary>
		/// Walks one step up the inheritance chain for a rule of the given name and type, choosing
		/// the source by the kind of configuration the rule lives in. Any exception, such as a
		/// missing project, target or collection, is swallowed and yields null, so callers treat
		/// "cannot resolve" the same as "no parent".
		/// </summary>
		private Rule ResolveInheritedRule(ConfigurationType configurationType, string ruleName, RuleType ruleType, FormatTarget formatTarget)
		{
			Rule inheritedRule;
			try
			{
				switch (configurationType)
				{
					case ConfigurationType.Global:
						{
							
							// Global rules inherit from their explicit parent, otherwise from the
							// global default rule; the default rule itself ends the chain. A
							// format target may replace either of these with a same-named rule in
							// its own configuration.
							RuleCollection globalRuleCol = this.Project.TargetManager.GlobalTarget.GlobalConfiguration.GetRuleCollection(ruleType);

							Rule rule = globalRuleCol.GetRule(ruleName);
							if (rule != null)
							{
								// If the rule has an explicitly defined parent then use it
								if (rule.ParentRule != null)
								{
									inheritedRule = rule.ParentRule;

									if ((inheritedRule != null) && (formatTarget != null))
									{
										// see if we have an overriden parent for the target
										if (!string.IsNullOrEmpty(this.ParentRuleKey))
										{
											// The override is looked up by this rule's
											// ParentRuleKey, not by the parent found in the global
											// collection, so a target can redirect the parent to a
											// different rule.
											Rule parentFormatRule = formatTarget.Configuration.GetRuleCollection(ruleType)[this.ParentRuleKey];
											if (parentFormatRule != null)
											{
												inheritedRule = parentFormatRule;
											}
										}
									}
								}
									// If we are the global default rule, then return null
								else if (rule.IsDefault)
								{
									inheritedRule = null;
								}
									// Otherwise inherit from the default rule
								else
								{
									inheritedRule = globalRuleCol.DefaultRule;

									// see if we have an overriden default rule for the target
									if ((inheritedRule != null) && (formatTarget != null) && (!string.IsNullOrEmpty(inheritedRule.Name)))
									{
										Rule parentDefaultRule = formatTarget.Configuration.GetRuleCollection(ruleType)[inheritedRule.Name];
										if (parentDefaultRule != null)
										{
											inheritedRule = parentDefaultRule;
										}
									}

								}
							}
								// Anything else, return null
							else
							{
								inheritedRule = null;
							}
							break;
						}
					case ConfigurationType.GlobalDocument:
						{
							// get the corresponding configuration and rule for the target
							inheritedRule = this.ResolveInheritedRule(ConfigurationType.TargetDocument, ruleName, ruleType, formatTarget);
						}
						break;
					case ConfigurationType.Target:
						{
							// A target rule's only parent is the global rule with the same name;
							// null if the global collection has no such rule.
							RuleCollection ruleCol = this.Project.TargetManager.GlobalTarget.GlobalConfiguration.GetRuleCollection(ruleType);
							if (ruleCol != null)
							{
								inheritedRule = ruleCol.GetRule(ruleName);
							}
							else
							{
								inheritedRule = null;
							}
							break;
						}
					case ConfigurationType.TargetDocument:
						{
							// Search order for a target document rule: the format target's
							// collection by ParentRuleKey, then by the rule's own name, then the
							// global collection by ParentRuleKey, then by name. The first hit
							// wins.
							inheritedRule = null;
							// get our configuration and get the corresponding rule from it
							if (this.Project.TargetManager.FormatTargets.ContainsKey(this.Configuration.Target.TargetID))
							{
								// see if we have an overriden rule in the target first
								RuleCollection ruleCol = this.Project.TargetManager.FormatTargets[this.Configuration.Target.TargetID].Configuration.GetRuleCollection(ruleType);
								if (!string.IsNullOrEmpty(this.ParentRuleKey))
								{
									inheritedRule = ruleCol.GetRule(this.ParentRuleKey);
								}
								if (inheritedRule == null)
								{
									inheritedRule = ruleCol.GetRule(ruleName);
								}
							}
							if (inheritedRule == null)
							{
								RuleCollection ruleCol = this.Project.TargetManager.GlobalTarget.GlobalConfiguration.GetRuleCollection(ruleType);
								if (!string.IsNullOrEmpty(this.ParentRuleKey))
								{
									inheritedRule = ruleCol.GetRule(this.ParentRuleKey);
								}
								if (inheritedRule == null)
								{
									inheritedRule = ruleCol.GetRule(ruleName);
								}
							}
						}
						break;
					default:
						{
							inheritedRule = null;
						}
						break;
				}
			}
			catch
			{
				inheritedRule = null;
			}

			return inheritedRule;
		}
		public Rule ResolveInheritedRule(FormatTarget formatTarget)
		{
			Rule inheritedRule = null;

			if ( this.Configuration != null ) 
			{
				inheritedRule = ResolveInheritedRule( this.Configuration.ConfigurationType, this.Name, this.RuleType, formatTarget);
			}

			return inheritedRule;
		}
		/// <summary>
		/// Only Explicit properties on an ancestor produce a value; DoNotEmit and any other source
		/// on the first ancestor that holds the property give null rather than continuing upward.
		/// Ancestors without the property are skipped by recursing. Any exception gives null.
		/// </summary>
		public string ResolveInheritedPropertyValue( string propertyName, FormatTarget formatTarget )
		{
			string resolvedValue;
			try
			{
				string resolveRuleKey = this.Name;
				Rule inheritedRule = null;
				// For a target document rule, ParentRuleKey is tried first; if it resolves to
				// nothing, DefaultParentRuleKey is used in its place. The call after this block
				// repeats the lookup with whichever key was left.
				if (this.Configuration.ConfigurationType == ConfigurationType.TargetDocument)
				{
					if (!string.IsNullOrEmpty(this.ParentRuleKey))
					{
						resolveRuleKey = this.ParentRuleKey;
						inheritedRule = this.ResolveInheritedRule(this.Configuration.ConfigurationType, resolveRuleKey, this.RuleType, formatTarget);
					}
					if (inheritedRule == null)
					{
						resolveRuleKey = this.DefaultParentRuleKey;
					}
				}
				inheritedRule = this.ResolveInheritedRule(this.Configuration.ConfigurationType, resolveRuleKey, this.RuleType, formatTarget);
				if (inheritedRule != null)
				{
					if ( inheritedRule.Properties.ContainsKey( propertyName ) ) 
					{
						Property inheritedProp = inheritedRule.Properties[ propertyName ];
						if ( inheritedProp.Source == ValueSource.DoNotEmit ) 
						{
							resolvedValue = null;
						}
						else if ( inheritedProp.Source == ValueSource.Explicit ) 
						{
							resolvedValue = inheritedProp.Value;
						}
						else
						{
							resolvedValue = null;
						}
					}
					else
					{
						resolvedValue = inheritedRule.ResolveInheritedPropertyValue( propertyName, formatTarget );
					}
				}
				else 
				{
					resolvedValue = null;
				}
			}
			catch 
			{
				resolvedValue = null;
			}

			return resolvedValue;
		}

		/// <summary>
		/// Effective value of a property: DoNotEmit here suppresses it, Explicit here wins,
		/// anything else or absence defers to the inheritance chain.
		/// </summary>
		public string ResolvePropertyValue( string propertyName, FormatTarget formatTarget )
		{
			string resolvedValue;
			if ( this.Properties.ContainsKey( propertyName ) ) 
			{
				Property prop = this.Properties[ propertyName ];
				// If we aren't supposed to emit this one then return null
				// Otherwise see if we are overwriting the inherited value
				if ( prop.Source == ValueSource.DoNotEmit ) 
				{
					resolvedValue = null;
				}
				else if ( prop.Source == ValueSource.Explicit )
				{
					resolvedValue = prop.Value;
				}
				// Otherwise see if we have an inherited value
				else
				{
					resolvedValue = this.ResolveInheritedPropertyValue( propertyName, formatTarget );
				}
			}
			else
			{
				resolvedValue = this.ResolveInheritedPropertyValue( propertyName, formatTarget );
			}
			return resolvedValue;
		}

		/// <summary>
		/// Unlike properties, a non-Explicit option on an ancestor does not stop the search;
		/// resolution keeps climbing until an Explicit value or the end of the chain. Detached and
		/// global rules have nothing to inherit and return null.
		/// </summary>
		public string ResolveInheritedOptionValue( string optionName, FormatTarget formatTarget )
		{
			try
			{
				// Return null if the configuration is null.
				// This happens when we are trying to resolve inherited rule values,
				// but the rule isn't attached to a configuration tree.
				if (this.Configuration == null)
				{
					return null;
				}

				// if this option is in the global configuration then return null
				if (this.Configuration.ConfigurationType == ConfigurationType.Global)
				{
					return null;
				}

				string resolveRuleKey = this.Name;
				Rule inheritedRule = null;
				if (this.Configuration.ConfigurationType == ConfigurationType.TargetDocument)
				{
					if (!string.IsNullOrEmpty(this.ParentRuleKey))
					{
						resolveRuleKey = this.ParentRuleKey;
						inheritedRule = this.ResolveInheritedRule(this.Configuration.ConfigurationType, resolveRuleKey, this.RuleType, formatTarget);
					}
					if (inheritedRule == null)
					{
						resolveRuleKey = this.DefaultParentRuleKey;
					}
				}
				inheritedRule = this.ResolveInheritedRule(this.Configuration.ConfigurationType, resolveRuleKey, this.RuleType, formatTarget);
				if (inheritedRule != null)
				{
					if (inheritedRule.Options.ContainsKey(optionName))
					{
						if (inheritedRule.Options[optionName].Source == ValueSource.Explicit)
						{
							return inheritedRule.Options[optionName].Value;
						}
						else
						{
							return inheritedRule.ResolveInheritedOptionValue(optionName, formatTarget);
						}
					}
					else
					{
						return inheritedRule.ResolveInheritedOptionValue(optionName, formatTarget);
					}
				}
				else
				{
					return null;
				}
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// Effective value of an option: Explicit here wins, otherwise the inherited value, which
		/// may be null.
		/// </summary>
		public string ResolveOptionValue( string optionName, FormatTarget formatTarget )
		{
			string resolvedValue;
			if ( this.Options.ContainsKey( optionName ) ) 
			{
				// If the current option is set explicitly, 
				// return it
				if ( this.Options[ optionName ].Source == ValueSource.Explicit )
				{
					resolvedValue = this.Options[ optionName ].Value;
				}
				// Otherwise see if we have an inherited value
				else
				{
					resolvedValue = this.ResolveInheritedOptionValue( optionName, formatTarget );
				}
			}
			else
			{
				resolvedValue = this.ResolveInheritedOptionValue( optionName, formatTarget );
			}
			return resolvedValue;
		}
		#endregion
	#region Property Accessors
		public string Name
		{
			get
			{
				return this.mKey;
			}
			set
			{
				// The comparison is ordinal, so a change in case alone still counts as a rename,
				// is validated and raises notifications.
				if ( string.CompareOrdinal( mKey, value ) != 0 )
				{
					VerifyKey( value );
					string oldKey = this.mKey;
					this.mKey = value;
					OnKeyChanged( oldKey );
					this.NotifyPropertyChanged( RulePropertyID.Name );
				}
			}
		}
	#endregion
	}
}
