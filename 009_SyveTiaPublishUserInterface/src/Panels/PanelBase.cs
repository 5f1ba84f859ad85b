using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using SyveTia.Publish.UserInterface.Dialogs;
using SyveTia.Publish.UserInterface.Controls;
using SyveTia.Publish.Core.Project;
using SyveTia.Publish.Core.FormatTraitInfo;

namespace SyveTia.Publish.UserInterface.Panels
{
    /// <summary>
    /// Base for property panels. It loads effective values from a rule into IPropertyControl
    /// children, writes them back, and reports changes through PropertyChangedEvent.
    /// </summary>
    public class PanelBase : UserControl, IPropertyPanel
    {

        public string TabKey
        {
            get
            {
                // Resolved lazily because the ancestor tab exists only once the panel is parented.
                // A null result is not cached and is looked up again on the next read.
                if (mTabKey == null)
                    mTabKey = RuleEditorPanel.GetAncestorTabKey(this);
                return mTabKey;
            }
        }

        public PanelBase() : base()
        {
            InitializeComponent();

            mInInitialize = false;

            // Prevent the panel from drawing its background, allowing the parent background to
            // "shine" through.  This fixes drawing issues in the Layout sheet.
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            //
            // PanelBase
            //
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "PanelBase";
            this.Size = new System.Drawing.Size(272, 232);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Gets category name. Category name is normally a language string name and is used to group related panels together.
        /// </summary>
        public virtual string Category
        {
            // An empty category by default. Derived panels override it to be grouped.
            get { return String.Empty; }
        }

        /// <summary>
        /// Rule property used to display and store property values.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Rule Rule
        {
            get
            {
                return mRule;
            }
            set
            {
                mRule = value;
                // Setting the rule immediately reinitializes every control. Traits, ProjectWindow
                // and AdditionalRules are read during that pass, so set them before Rule.
                InitializeValues();
            }
        }

        /// <summary>
        /// Additional rules designated to be updated with this rule. This property overrides the normal
        /// behavior of not using null to determine whether or not to save a property. Only the form rule
        /// supports this at this time.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Rule[] AdditionalRules
        {
            get
            {
                return mAdditionalRules;
            }
            set
            {
                // Null is stored as an empty array so the loops over additional rules need no null
                // check.
                mAdditionalRules = ( value != null ) ? value : new Rule[0];
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IProjectWindow ProjectWindow
        {
            get
            {
                return mProjectWindow;
            }
            set
            {
                mProjectWindow = value;
            }
        }

        /// <summary>
        /// Specifies the traits (properties) supported by this panel and their attributes.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IRuleTraitDictionary Traits
        {
            get
            {
                return mTraitProperties;
            }
            set
            {
                mTraitProperties = value;
                // Only the enabled state is refreshed here. Values are reloaded when Rule is set.
                IterateChildren(Controls, UpdateControlState);
            }
        }

        /// <summary>
        /// This event must be fired anytime the Rule and the Panel go out of sync.
        /// Causes an OnModified event to run a RuleSetChanged event.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public event EventHandler PropertyChangedEvent
        {
            add
            {
                mPropertyChangedEvent += value;
            }
            remove
            {
                mPropertyChangedEvent -= value;
            }
        }

        /// <summary>
        /// Trigger <see cref="PropertyChangedEvent"/> for any listeners.
        /// </summary>
        private void OnPropertyChanged()
        {
            if (mPropertyChangedEvent != null)
                BeginInvoke(new MethodInvoker(delegate
                {
                    // The event is queued on the control's message loop, so listeners run after
                    // the current call returns. Any exception they throw is discarded.
                    try { mPropertyChangedEvent(this, EventArgs.Empty); } catch { }; // Prevent AV debugger entry in Managed Direct X
                }));
        }

        /// <summary>
        /// Removes a property from the rule. This can be used for any clean up that is needed.
        /// </summary>
        /// <param name="propertyName">Name of the property to remove.</param>
        public void RemoveProperty(string propertyName)
        {
            bool modified = DoRemoveProperty(mRule, propertyName);

            // Every additional rule is processed even after one reports a change, so the property
            // is removed from all of them.
            foreach (Rule rule in mAdditionalRules)
            {
                if (DoRemoveProperty(rule, propertyName))
                {
                    modified = true;
                }
            }

            // Unlike SetProperty, this raises the event even during initialization.
            if (modified)
                OnPropertyChanged();
        }

        /// <summary>
        /// Helper method which actually removes the property from the specified rule and
        /// returns true if the document was modified.
        /// </summary>
        /// <param name="rule">Rule to remove property from.</param>
        /// <param name="propertyName">Name of the property to remove.</param>
        /// <returns>True if the rule was modified.</returns>
        private bool DoRemoveProperty( Rule rule, string propertyName )
        {
            bool modified = false;

            if (rule != null && rule.Properties.ContainsKey(propertyName))
            {
                rule.Properties.Remove(propertyName);
                modified = true;
            }

            return modified;
        }

        /// <summary>
        /// Sets the value of the specified property. Adds new property if it is not already present in the rule.
        /// </summary>
        /// <param name="propertyName">Name of property to set.</param>
        /// <param name="value">String value of the property to set.</param>
        public void SetProperty(string propertyName, string value, ValueSource source)
        {
            bool modified = DoSetProperty( mRule, propertyName, value, source );

            // Each additional rule receives the same value and source as the main rule.
            foreach (Rule rule in mAdditionalRules)
            {
                if (DoSetProperty(rule, propertyName, value, source ))
                {
                    modified = true;
                }
            }

            // Changes made while InitializeValues runs, for example by controls reacting to
            // Initialize, are written to the rules but raise no event.
            if (modified && !InInitialize)
                OnPropertyChanged();
            
        }

        private bool DoSetProperty( Rule rule, string propertyName, string value, ValueSource source )
        {
            if (rule == null)
                return false;

            bool saveProperty = true;

            // NotSpecified and None always remove the property from the rule. DefaultValue also
            // removes it on the default rule in the Properties tab, because GetPropertySource
            // reports DefaultValue there for a missing property, so nothing needs storing.
            if (source == ValueSource.NotSpecified)
                saveProperty = false;
            else if (source == ValueSource.None)
                saveProperty = false;
            else if (source == ValueSource.DefaultValue && rule.Key == Rule.DefaultRuleKey && TabKey == RuleEditorPanel.PropertiesTabKey)
                saveProperty = false;;

            Property property = rule.Properties[propertyName];
            if (saveProperty)
            {
                if (property != null)
                {
                    property.Value = value;
                    property.Source = source;
                }
                else
                {
                    property = new Property(propertyName, value, source);
                    rule.Properties.Add(property);
                }
            }
            else if (property != null)
            {
                rule.Properties.Remove(property);
            }
            return true;
        }

        /// <summary>
        /// Gets a property value.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <returns>Current value of the property.</returns>
        public string GetPropertyValue(string propertyName)
        {
            // Reads only the main rule, never the additional rules. Returns an empty string when
            // there is no rule or no such property.
            string value = String.Empty;
            if (mRule != null)
            {
                Property property = mRule.Properties[propertyName];
                if (property != null)
                    value = property.Value;
            }
            return value;
        }

        /// <summary>
        /// Gets the source of a property.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <returns>Source of the property.</returns>
        public ValueSource GetPropertySource(string propertyName)
        {
            ValueSource source;
            // Requires Rule to be set. A missing property reports None, or DefaultValue on the
            // default rule in the Properties tab.
            Property property = mRule.Properties[propertyName];
            if (property != null)
            {
                source = property.Source;
            }
            else
            {
                source = ValueSource.None;
                // Properties tab, default rule indicates default value is in effect
                if (mRule.Key == Rule.DefaultRuleKey && TabKey == RuleEditorPanel.PropertiesTabKey)
                    source = ValueSource.DefaultValue;
            }
            return source;
        }

        /// <summary>
        /// Iterate all control in the collection invoking the supplied visit delegate for each control.
        /// </summary>
        /// <remarks>
        /// The child controls for each control will also be visited. The delegate will only be invoked for
        /// controls that implement the IPropertyControl interface.
        /// </remarks>
        /// <param name="controls">Collection of controls to visit.</param>
        /// <param name="visitDelegate">Delegate to invoke for each control.</param>
        private void IterateChildren(Control.ControlCollection controls, Action<IPropertyControl> visitDelegate)
        {
            foreach (Control control in controls)
            {
                if (control is IPropertyControl)
                {
                    IPropertyControl propertyControl = control as IPropertyControl;
                    visitDelegate(propertyControl);
                }
                // Children are visited after their parent, including children of property
                // controls, so nested property controls are reached at any depth.
                IterateChildren(control.Controls, visitDelegate);
            }
        }

        /// <summary>
        /// Save the specified property control to the rule.
        /// </summary>
        /// <remarks>
        /// If the control source is inherited, the property is removed from the rule.
        /// </remarks>
        /// <param name="control">Property control to save.</param>
        private void SaveProperty(IPropertyControl control)
        {
            if (!control.PersistValue)
                return;

            ValueSource source = ValueSource.DefaultValue;
            IInheritedPropertyControl ipc = control as IInheritedPropertyControl;
            if (ipc != null)
                source = ipc.PropertySource;

            // Only a Panel source stores the control's text. Any other source stores an empty
            // value. A control without inherited-source support is saved as DefaultValue, which
            // DoSetProperty removes on the default rule in the Properties tab.
            SetProperty(control.PropertyName, 
                source == ValueSource.Panel ? control.PropertyValue : String.Empty,
                source );
        }

        /// <summary>
        /// Return the effective property value and source for the specified rule and control. If the rule
        /// does not specify a value for a specified property, the effective value from
        /// the configuration will be used. Lastly, if the rule specifies the attribute, it may
        /// be removed by IPropertyControl.PersistValue in which case the display value is the default
        /// value.
        /// </summary>
        /// <param name="rule">Rule containing the values.</param>
        /// <param name="control">Control whose display value is being resolved.</param>
        /// <param name="propertyValue">Return parameter containing the property value to display.</param>
        /// <param name="propertyValueSource">Return parameter containing the source of the property value to display.</param>
        private void ResolveDisplayValue(Rule rule, IPropertyControl control, out string propertyValue, out ValueSource propertyValueSource)
        {
            propertyValue = String.Empty;
            propertyValueSource = ValueSource.None;
            if (rule != null)
            {
                // The inherited value is the starting point. A value stored on the rule replaces
                // it only when the control persists its value. When rule is non-null,
                // control.Panel.ProjectWindow must already be set.
                string configPropertyValue = rule.ResolveInheritedPropertyValue(control.PropertyName, control.Panel.ProjectWindow.ActiveTarget);
                if (!String.IsNullOrEmpty(configPropertyValue))
                    propertyValue = configPropertyValue;


                // On the default rule of a General configuration the source reads DefaultValue,
                // even when the value came from inheritance. A property stored on the rule
                // overrides this below.
                if (rule.IsDefault && rule.Configuration.ConfigurationType == ConfigurationType.General)
                    propertyValueSource = ValueSource.DefaultValue;

                Property ruleProperty = rule.Properties[control.PropertyName];
                if (ruleProperty != null && control.PersistValue)
                {
                    propertyValue = ruleProperty.Value;
                    propertyValueSource = ruleProperty.Source;
                }
            }
        }

        /// <summary>
        /// Update the specified control initializing the effective property value and source.
        /// </summary>
        /// <remarks>
        /// Multiple rules are taken into account when initializing the control. If different rules
        /// would set the control to different values, the control is left empty.
        /// </remarks>
        /// <param name="control">Control to update.</param>
        protected virtual void UpdateControlValue(IPropertyControl control)
        {
            try
            {
                control.BeginInitialize();

                IRuleTrait ruleTrait = (mTraitProperties != null) ? mTraitProperties[control.PropertyName] : null;
                // The shared dictionary is cleared before filling and again right after
                // Initialize, so a control must copy anything it needs from it rather than keep
                // the reference.
                mTempDictionary.Clear();

                // Without a project window and project, the control is initialized with an empty
                // dictionary.
                if (mProjectWindow != null && mProjectWindow.Project != null)
                {
                    mTempDictionary[PropertyKeys.Project] = mProjectWindow.Project;

                    string displayValue;
                    ValueSource displaySource;

                    ResolveDisplayValue(mRule, control, out displayValue, out displaySource);

                    bool ambiguousDisplay = false;
                    foreach (Rule rule in mAdditionalRules)
                    {
                        string additionalDisplayValue;
                        ValueSource additionalDisplaySource;
                        ResolveDisplayValue(rule, control, out additionalDisplayValue, out additionalDisplaySource );

                        // Only values are compared, not sources, and the source shown always comes
                        // from the main rule. For example, if the main rule resolves "4px" and one
                        // additional rule resolves "6px", the field shows empty. With no
                        // additional rules the display is never ambiguous.
                        if (additionalDisplayValue != displayValue)
                            ambiguousDisplay = true;
                    }

                    if (ambiguousDisplay)
                        displayValue = String.Empty;

                    mTempDictionary[PropertyKeys.Value] = displayValue;
                    mTempDictionary[PropertyKeys.ValueSource] = displaySource;

                    // Any time the value is empty, we want to see the default value of the
                    // property. We get this from the trait.
                    if (ruleTrait != null)
                    {
                        // Get the alt default value
                        IRuleTrait altDefaultRuleTrait = ruleTrait;
                        if (mRule != null)
                        {
                            // A value inherited for this property becomes the trait's default, so
                            // an empty field shows the inherited value rather than the trait's own
                            // default.
                            string altDefaultValue = mRule.ResolveInheritedPropertyValue(ruleTrait.Name, control.Panel.ProjectWindow.ActiveTarget);
                            if (!String.IsNullOrEmpty(altDefaultValue))
                                altDefaultRuleTrait = new RuleTraitAltDefaultValue(ruleTrait, altDefaultValue);
                        }

                        mTempDictionary[PropertyKeys.FormatTrait] = altDefaultRuleTrait;
                    }
                }

                control.Initialize(mTempDictionary);
            }
            finally
            {
                mTempDictionary.Clear();
                // Running EndInitialize in the finally block keeps it paired with BeginInitialize
                // even when Initialize throws.
                control.EndInitialize();
            }
        }

        /// <summary>
        /// Updates the state of a property control, enabling it only if it is supported by the rule.
        /// </summary>
        /// <param name="control">The control to update.</param>
        protected virtual void UpdateControlState(IPropertyControl control)
        {
            // If a panel does not specify traits, automatically treat it as if it
            // contains all traits. This simplifies creation of simple panels.
            if (mTraitProperties == null)
                return;

            // We may have labels which aren't used for editing propertys, so
            // those don't have associated traits.
            if (control.PropertyName != String.Empty)
                control.Enabled = mTraitProperties.Contains(control.PropertyName);
        }

        /// <summary>
        /// Initializes the panel so that all controls have an effective value and source.
        /// </summary>
        public void InitializeValues()
        {
            // While the flag is set, SetProperty calls made by the controls raise no change event.
            InInitialize = true;
            IterateChildren( Controls, UpdateControlValue );
            InInitialize = false;
        }

        /// <summary>
        /// Save all the control values to the rule.
        /// </summary>
        public void Save()
        {
            // Controls that do not persist their value are skipped, so their properties stay as
            // they are in the rule.
            IterateChildren(Controls, SaveProperty);
        }

        protected virtual bool InInitialize
        {
            get { return mInInitialize; }
            set { mInInitialize = value; }
        }

        #region Private Fields

        private IProjectWindow mProjectWindow;
        private string mTabKey;
        private Rule mRule;
        private Rule[] mAdditionalRules = new Rule[0];
        private bool mInInitialize;
        private IRuleTraitDictionary mTraitProperties;
        private Hashtable mTempDictionary = new Hashtable();
        private System.ComponentModel.Container components = null;
        private event EventHandler mPropertyChangedEvent;

        #endregion

    }
}
