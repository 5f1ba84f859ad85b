/*
 * A panel that edits one category of rule properties in a three-column grid of name, value and
 * source. It creates a PropertiesGridController bound to the grid and forwards the rule, extra
 * rules, project window, traits and change event to it. Property writes go to the main rule and
 * then to each additional rule. A value whose source would only restate what the panel reports for
 * a missing entry is removed rather than stored, so the get and set methods agree on what an
 * absent property means.
 */
namespace SyveTia.Publish.UserInterface.Panels
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;

	using SyveTia.Publish.Core.Project;
	using SyveTia.Publish.Core.FormatTraitInfo;
	using SyveTia.Publish.UserInterface.Controllers;

	using Infragistics.Win;
	using Infragistics.Win.UltraWinGrid;
	using Infragistics.Win.UltraWinListView;
	using SyveTia.Publish.UserInterface.Dialogs;
	using SyveTia.Publish.UserInterface.Controls;

	/// <summary>
	/// Property Grid panel used to edit a category of properties.
	/// </summary>
	[PropertyPanel("Grid")]
	public class PropertyGridPanel : System.Windows.Forms.UserControl, IPropertyPanel
	{
		private System.ComponentModel.IContainer components;
		private PropertiesGridController mController;
		private Infragistics.Win.UltraWinGrid.UltraGrid mPropertiesGrid;
		private string mCategory;

		public PropertyGridPanel(string category, bool inheritable)
		{
			//
			// Required for Win Form Designer support
			//
			InitializeComponent();

			mCategory = category;
			// InitializeComponent must run first, because it creates mPropertiesGrid and the
			// designer band that holds the "Source" column.
			mController = new PropertiesGridController(this, mPropertiesGrid, category, inheritable);
			if (!inheritable)
			{
				// Without inheritance every value is local, so the column that shows where a value
				// comes from is hidden.
				mPropertiesGrid.DisplayLayout.Bands[0].Columns["Source"].Hidden = true;
			}
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// The controller is disposed here, before the designer components, because it is
				// created in the constructor and is not held in the components container.
				mController.Dispose();
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PropertyGridPanel));
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand1 = new Infragistics.Win.UltraWinGrid.UltraGridBand("Band 0", -1);
			Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn1 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Name", -1, null, 0, Infragistics.Win.UltraWinGrid.SortIndicator.Ascending, false);
			Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn2 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Value", 0);
			Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn3 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Source", 1);
			Infragistics.Win.Appearance headerAppearance2 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			this.mPropertiesGrid = new Infragistics.Win.UltraWinGrid.UltraGrid();
			((System.ComponentModel.ISupportInitialize)(this.mPropertiesGrid)).BeginInit();
			this.SuspendLayout();
			// 
			// mPropertiesGrid
			// 
			resources.ApplyResources(this.mPropertiesGrid, "mPropertiesGrid");
			appearance1.BackColor = System.Drawing.Color.White;
			this.mPropertiesGrid.DisplayLayout.Appearance = appearance1;
			this.mPropertiesGrid.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
			ultraGridColumn1.Header.VisiblePosition = 0;
			ultraGridColumn1.Width = 77;
			ultraGridColumn2.Header.VisiblePosition = 1;
			ultraGridColumn2.Width = 90;
			ultraGridColumn3.Header.VisiblePosition = 2;
			ultraGridColumn3.Width = 92;
			ultraGridBand1.Columns.AddRange(new object[] {
            ultraGridColumn1,
            ultraGridColumn2,
            ultraGridColumn3});
			this.mPropertiesGrid.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
			this.mPropertiesGrid.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.WindowsVista;
			this.mPropertiesGrid.DisplayLayout.MaxRowScrollRegions = 1;
			this.mPropertiesGrid.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
			this.mPropertiesGrid.DisplayLayout.Override.AllowColMoving = Infragistics.Win.UltraWinGrid.AllowColMoving.NotAllowed;
			this.mPropertiesGrid.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
			this.mPropertiesGrid.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
			this.mPropertiesGrid.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.None;
			this.mPropertiesGrid.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.None;
			appearance2.TextVAlign = Infragistics.Win.VAlign.Middle;
			this.mPropertiesGrid.DisplayLayout.Override.CellAppearance = appearance2;
			this.mPropertiesGrid.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
			headerAppearance2.BackColor = System.Drawing.Color.WhiteSmoke;
			this.mPropertiesGrid.DisplayLayout.Override.RowAlternateAppearance = headerAppearance2;
			this.mPropertiesGrid.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
			this.mPropertiesGrid.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.Single;
			this.mPropertiesGrid.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
			this.mPropertiesGrid.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Single;
			this.mPropertiesGrid.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToLastItem;
			this.mPropertiesGrid.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
			this.mPropertiesGrid.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
			this.mPropertiesGrid.Name = "mPropertiesGrid";
			this.mPropertiesGrid.UpdateMode = Infragistics.Win.UltraWinGrid.UpdateMode.OnRowChange;
			this.Controls.Add(this.mPropertiesGrid);
			// 
			// PropertyGridPanel
			// 
			resources.ApplyResources(this, "$this");
			this.Name = "PropertyGridPanel";
			((System.ComponentModel.ISupportInitialize)(this.mPropertiesGrid)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		#region Properties
		/// <summary>
		/// Returns the category of the property(s) being edited
		/// </summary>
		public string Category
		{
			get 
			{
				return mCategory;
			}
		}

		/// <summary>
		/// Reference to the property grid controller
		/// </summary>
		public PropertiesGridController PropertiesGridController
		{
			get
			{
				return mController;
			}
		}

		/// <summary>
		/// Sets the Rule that this control is editing
		/// </summary>
		public SyveTia.Publish.Core.Project.Rule Rule 
		{
			set 
			{
				// Assigning a rule reloads the grid at once. The AdditionalRules, ProjectWindow
				// and Traits setters do not reload, so values set after Rule need an explicit
				// InitializeValues call.
				mController.Rule = value;
				mController.InitializeValues();
			}
			get
			{
				return mController.Rule;
			}
		}

		public SyveTia.Publish.Core.Project.Rule[] AdditionalRules 
		{
			set 
			{
				mController.AdditionalRules = value;
			}
			get
			{
				return mController.AdditionalRules;
			}
		}

		public IProjectWindow ProjectWindow
		{
			set 
			{
				mController.ProjectWindow = value;
			}
			get
			{
				return mController.ProjectWindow;
			}
		}

		public IRuleTraitDictionary Traits
		{
			set 
			{
				mController.RuleTraits = value;
			}
			get
			{
				return mController.RuleTraits;
			}
		}
		#endregion

		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public event EventHandler PropertyChangedEvent
		{
			// Handlers attach straight to the controller's event, so the sender they receive is
			// whatever the controller passes.
			add    { mController.PropertyChangedEvent += value; }
			remove { mController.PropertyChangedEvent -= value; }
		}
		#region IPropertyPanel implementation
		/// <summary>
		/// Save has nothing to do here.
		/// </summary>
		public void Save()
		{}

		public void RemoveProperty(string propertyName)
		{
			// The main rule is handled first, then each additional rule. A null rule is skipped.
			DoRemoveProperty(mController.Rule, propertyName);
			// Remove from any additional rules
			foreach (Rule rule in mController.AdditionalRules)
			{
				DoRemoveProperty(rule, propertyName);
			}
		}
		
		private void DoRemoveProperty(Rule rule, string propertyName)
		{
			if (rule != null)
			{
				if (rule.Properties.ContainsKey(propertyName))
				{
					rule.Properties.Remove(propertyName);
				}
			}
		}

		public void SetProperty(string propertyName, string value, ValueSource source)
		{
			DoSetProperty(mController.Rule, propertyName, value, source);
			// Set any additional values
			foreach (Rule rule in mController.AdditionalRules)
			{
				DoSetProperty(rule, propertyName, value, source);
			}
		}

		private void DoSetProperty(Rule rule, string propertyName, string value, ValueSource source)
		{
			if (rule != null)
			{
				// Override and Project sources are never stored, so a value set with either source
				// drops any existing entry. For example, setting "Width" with ValueSource.Project
				// removes "Width" from the rule.
				bool bAddProperty = true;
				if (source == ValueSource.Override)
				{
					bAddProperty = false;
				}
				else if (source == ValueSource.Project)
				{
					bAddProperty = false;
				}
				else if (source == ValueSource.User && rule.Key == Rule.DefaultRuleKey && mController.TabKey == RuleEditorPanel.PropertiesTabKey)
				{
					// property can't be "User" for properties dialog, it can only be for rules
					bAddProperty = false;
				}

				// The indexer yields null for a name the rule lacks. That null decides between
				// adding a new entry and updating an existing one.
				Property property = rule.Properties[propertyName];
				
				if (bAddProperty)
				{
					if (property == null)
					{
						property = new Property(propertyName, value, source);
						rule.Properties.Add(property);
					}
					else
					{
						property.Value = value; 
						property.Source = source;
					}
				}
				else if (property != null)
				{
					rule.Properties.Remove(property);
				}
			}
		}

		public string GetPropertyValue(string propertyName)
		{
			// When there is no rule or no such property, the result is an empty string, not null.
			string value = string.Empty;

			if (Rule != null)
			{
				Property property = mController.Rule.Properties[propertyName];

				if (property != null)
				{
					value = property.Value;
				}
			}

			return value;
		}

		public ValueSource GetPropertySource(string propertyName)
		{
			ValueSource source;

			Property property = mController.Rule.Properties[propertyName];

			if (property != null)
			{
				source = property.Source;
			}
			else
			{
				// A missing property reports the same sources that DoSetProperty declines to
				// store. That is User for the default rule on the properties tab, and Project for
				// everything else.
				source = ValueSource.Project;

				if (mController.Rule.Key == Rule.DefaultRuleKey && mController.TabKey == RuleEditorPanel.PropertiesTabKey)
				{
					source = ValueSource.User;
				}
			}

			return source;
		}

		public void InitializeValues()
		{
			mController.InitializeValues();
		}

		#endregion
	}
}
