using System;
using System.Collections;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Infragistics.Win;

using SyveTia.Publish.Core.Project;
using SyveTia.Publish.UserInterface.Controls;

namespace SyveTia.Publish.UserInterface.Panels.Controls
{
	/// <summary>
	/// Default inherited view
	/// </summary>
	public class InheritedPropertyControl : PropertyControlBase, IInheritedPropertyControl, IPropertyControl
	{
		#region Controls

		#endregion Controls

		#region Member Variables

		private event EventHandler mValueSourceChanged;
		private bool mDisplayInheritedControl = true;
		private string mTabKey = null;
		protected ValueSource mValueSource;
		#endregion Member Variables

		#region Properties

		/// <summary>
		/// The ancestor lookup runs once and is cached. A null result is not cached, so the lookup
		/// repeats until it finds a tab.
		/// </summary>
		private string TabKey
		{
			get
			{
				if(mTabKey == null)
				{
					mTabKey = RuleEditorPanel.GetAncestorTabKey(this);
				}
				return mTabKey;
			}
		}
		
		/// <summary>
		/// The source for the property value
		/// </summary>
		[
		Browsable(true),
		Category("Publisher"),
		DefaultValue(ValueSource.Default),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)
		]
		public ValueSource PropertySource
		{
			get
			{
				return mValueSource;
			}
			set
			{
				// Assigning the current source again does nothing: no save, no removal, no event.
				if(mValueSource != value)
				{
					mValueSource = value;
					// The rule is updated before subscribers hear of the change.
					OnValueSourceChanged();
					if(mValueSourceChanged != null)
					{
						mValueSourceChanged(this, System.EventArgs.Empty);
					}
				}
			}
		}
		
		/// <summary>
		/// Indicates whether to display the inherited control UI
		/// </summary>
		[
		Category("Publisher"),
		DefaultValue(true)
		]
		public bool DisplayInheritedControl
		{
			get
			{
				return mDisplayInheritedControl;
			}
			set
			{
				mDisplayInheritedControl = value;
			}
		}

		#endregion Properties

		#region Events

		/// <summary>
		/// Raised when the <see cref="PropertySource" /> value changes
		/// </summary>
		[ Category("Publisher") ]
		public event EventHandler ValueSourceChanged
		{
			add{
				mValueSourceChanged += value;
			}
			remove{
				mValueSourceChanged -= value;
			}
		}

		#endregion Events

		#region Methods
			
		#region Constructors

		/// <summary>
		/// Initializes an instance of <see cref="InheritedPropertyControl" />
		/// </summary>
		public InheritedPropertyControl()
		{
			InitializeComponent();
		}
		#endregion Constructors

		#region Overrides

		/// <summary>
		/// Overridden. Performs clean-up before disposal
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}

		#endregion Overrides

		#region Designer Methods

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			// 
			// InheritedPropertyControl
			// 
			this.Name = "InheritedPropertyControl";
			this.Size = new System.Drawing.Size(136, 22);
		}
		#endregion Designer Methods
			
		#region Event Handlers

		/// <summary>
		/// Handles the value source changed event
		/// </summary>
		protected virtual void OnValueSourceChanged()
		{
			ValueSource defaultSource = ValueSource.Inherited;
			//if we are editing the default rule on the properties tab
			// the only valid value source is value
			if(this.Panel != null && this.Panel.Rule != null
				&& this.Panel.Rule.Key == Rule.DefaultRuleKey 
				&& this.TabKey == RuleEditorPanel.PropertiesTabKey)
				defaultSource = ValueSource.Value;

			// Outside initialization, switching to the default source removes the stored property,
			// so the rule falls back. Any other source saves the current value.
			if( InInitialize == false && Panel != null && this.PropertySource == defaultSource )
			{
				//if we were going from being set to custom
				// rollback to inherited
				Panel.RemoveProperty(mPropertyName);
			}
			else
			{
				Save();
			}
		}

		#endregion Event Handlers

		/// <summary>
		/// Saves the changed property value
		/// </summary>
		protected override void Save()
		{
		    // Nothing is written during initialization or when PersistValue is false.
		    if (InInitialize == false && PersistValue)
			{
				string propertyValue = PropertyValue;
				if(PropertySource == ValueSource.Custom)
				{
					// A Custom source with an empty value removes the property instead of storing
					// an empty string. Without a panel it falls through, and nothing is written.
					if (propertyValue == null ||
						propertyValue == string.Empty)
					{
						if (Panel != null)
						{
							Panel.RemoveProperty (mPropertyName);
							return;
						}
					}
				}

				if (propertyValue != null &&
					propertyValue != string.Empty && 
					PropertySource != ValueSource.Custom)
				{
					// A non-empty value forces Custom. That setter re-enters OnValueSourceChanged,
					// which saves once, and the SetProperty below then writes the same value
					// again.
					PropertySource = ValueSource.Custom;
				}

				if( Panel != null )
				{
					Panel.SetProperty( mPropertyName, propertyValue, mValueSource );
				}
			}
		}

		/// <summary>
		/// Initializes the <see cref="InheritedPropertyControl" />
		/// </summary>
		/// <param name="values">Dictionary of property key and value pairs</param>
		/// <returns><b>true</b>, if initialization is successful; false otherwise.</returns>
		public override bool Initialize(System.Collections.IDictionary values)
		{
			// Initialization is opened before the base loads values, so setting PropertySource
			// here neither removes nor saves properties. values must not be null.
			BeginInitialize();
			base.Initialize(values);

			if (values.Contains(PropertyKeys.ValueSource))
			{
				object valueSource = values[PropertyKeys.ValueSource];
				if (valueSource is ValueSource)
				{
					// Only an entry typed as ValueSource is applied; anything else leaves the
					// current source unchanged.
					PropertySource = (ValueSource) valueSource;
				}
			}
			EndInitialize();

			return true;
		}

		/// <summary>
		/// resets the control to its defaults
		/// </summary>
		public override void Reset ()
		{
			base.Reset ();
		}
		#endregion Methods

		#region IPropertyControl Implementation
		
		bool IPropertyControl.Enabled
		{
			get { return base.Enabled; }
			set { base.Enabled = value; }
		}
		#endregion
	}
}
