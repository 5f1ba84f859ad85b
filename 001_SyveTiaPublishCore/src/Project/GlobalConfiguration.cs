/*
 * The single configuration for a GlobalTarget, with an empty ID and its own collection of document
 * configurations. Load and Serialize handle the base data and then the optional DocumentConfigs
 * child; stationery saves leave out ChangeID. When a rule key changes, the rules under every
 * document configuration that point at the old key are moved to the new key before the base class
 * handles the event. A clone keeps the ID and target but starts with an empty document
 * configuration collection.
 */
using System.Xml.XPath;
using System.Xml;

using SyveTia.Publish.Core.Project.Xml;
using SyveTia.Common;

namespace SyveTia.Publish.Core.Project
{
    public class GlobalConfiguration : Configuration
    {
        // Fields

        private string mID;
	    private readonly GlobalTarget mTarget;
        private DocumentConfigurationCollection mDocConfigs;

        // Properties
        public override string ID
        {
            get { return mID; }
        }   

        public DocumentConfigurationCollection DocumentConfigurations
        {
            get { return mDocConfigs; }
        }

        public override Target Target
        {
            get { return mTarget; }
        }

        public GlobalTarget GlobalTarget
        {
            get { return mTarget; }
        }
        
        // Constructors

        internal GlobalConfiguration( GlobalTarget target) : base( target)
        {
            mTarget = target;
            
            mID = ""; // There is only one!
            // The collection is owned by this object, so loaded document configurations take their
            // Target from the global target.
            mDocConfigs = new DocumentConfigurationCollection( (Configuration) this );
        }

        /// <summary>
        /// The copy keeps the ID and the target; its document configuration collection starts
        /// empty.
        /// </summary>
        internal GlobalConfiguration(GlobalConfiguration config) : base(config)
        {
            mID = config.mID;
            mTarget = config.mTarget;
            mDocConfigs = new DocumentConfigurationCollection( (Configuration) this );
        }

        // Methods

        internal override void Load(XPathNavigator xPathNav)
        {
            // No ID attribute is read, so ID stays empty after loading.
            base.Load(xPathNav);
            XPathNodeIterator configs = 
                xPathNav.SelectChildren(ProjectElements.DocumentConfigs, 
                                        ProjectElements.Namespace );
            if (configs.MoveNext())
            {
                this.mDocConfigs.Load( configs.Current);                
            }
        }

        
        internal override void Serialize(XmlWriter writer, SaveSettings settings)
        {
            writer.WriteStartElement(ProjectElements.GlobalConfig);
            if( !settings.SaveAsStationery )
                writer.WriteAttributeString( ProjectElements.ChangeID, 
                    this.ChangeID.ToString() );
            base.Serialize(writer, settings);
			mDocConfigs.Serialize( writer, settings);
            writer.WriteEndElement();
        }

        protected override void OnRuleKeyChanged(object sender, KeyChangedEventArgs args)
        {
            // GlobalConfigurations don't actually have rules - but most 
            // of their DocumentConfigurations do.  They keep track of
            // this object's key value.  If this value changes,
            // the DocumentConfiguration will update itself - and we
            // want to make sure that happens.

            foreach (DocumentConfiguration docConfig in mDocConfigs)
            {
                // Expects sender to be a Rule; its RuleType picks which rule collection to search
                // in each document configuration.
                Rule r = sender as Rule;
                RuleCollection rule = docConfig.GetRuleCollection(r.RuleType);
                // Document configurations with no rules of that type return null and are skipped.
                if (rule != null)
                {
                    foreach (Rule siblingRule in rule)
                    {
                        // Example: if the key changes from K1 to K2, every sibling rule whose
                        // ParentRuleKey is K1 gets K2, and rules pointing elsewhere are left
                        // untouched.
                        if (siblingRule.ParentRuleKey == args.OldKey)
                        {
                            siblingRule.ParentRuleKey = args.Key;
                        }
                    }
                }
            }
            
            // The base handler runs only after the document configurations have been updated.
            base.OnRuleKeyChanged(sender, args);
        }

        public override object Clone() { return new GlobalConfiguration( this ); }
    }
}
