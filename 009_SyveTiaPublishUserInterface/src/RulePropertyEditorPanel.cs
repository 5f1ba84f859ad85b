/*
 * Pairs a CategoryControl docked on the left with a scrolling container that hosts at most one
 * property panel at a time. When the category control raises CategoryChanged, the hosted panel is
 * kept if its Tag matches the category; otherwise it is disposed and replaced by one from
 * PanelRegistry. The panel then receives traits, project window, additional rules and rule. Rule,
 * AdditionalRules and SetRules all go through DoSetRules, which updates the live panel. The
 * inheritance flag is applied by walking the panel's control tree, and property changes from the
 * hosted panel are re-raised as PropertyChangedEvent.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using SyveTia.Publish.Core.Project;
using SyveTia.Common.WinUI;
using SyveTia.Publish.Core.FormatTraitInfo;
using SyveTia.Publish.UserInterface.Controls;
using SyveTia.Publish.UserInterface.Dialogs;
using System.Collections.Generic;

namespace SyveTia.Publish.UserInterface.Controls
{
	/// <summary>
	/// UserControl responsible in displaying the category side dock panel with all supported properties for
	/// the given rule specified.
	/// </summary>
	public class RulePropertyEditorPanel : System.Windows.Forms.UserControl
	{

        #region Member Data

		/// <summary>
		/// The single hosted panel; its Tag holds the category it was created for. The code casts
		/// it to IPropertyPanel when pushing values.
		/// </summary>
		private System.Windows.Forms.Control mCurrentPanel = null;
		private CategoryControl mCategoryControl;
		private Rule mRule = null;
		private IProjectWindow mProjectWindow = null;
		private InheritControlProvider mInheritProvider;
		private System.ComponentModel.IContainer components;
		private GradientPanel mPanelContainer;
		private bool mEnableInheritance;

		[Category("Publisher")]
		public System.Drawing.Size CategorySize
		{
			get { return this.mCategoryControl.Size; }
			set { this.mCategoryControl.Size = value; }
		}
		[Category("Publisher")]
		public DockStyle CategoryDock
		{
			get { return this.mCategoryControl.Dock; }
			set
			{
				this.mCategoryControl.Dock = value;
				if (value == DockStyle.Top || value == DockStyle.Bottom)
				{
					// The designer sizes the category control 112 by 200 for left docking. Docking
					// top or bottom would otherwise leave it 200 pixels tall.
					this.mCategoryControl.Height = 110;
				}
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public String SelectedCategory
		{
			get { return this.mCategoryControl.SelectedCategory; }
			set { this.mCategoryControl.SelectedCategory = value; /* all the work is taken care of by event */}
		}
		[Category("Publisher")]
		[DefaultValue(false)]
		public bool EnableInheritance
		{
			get { return this.mEnableInheritance; }
			set
			{
				this.mEnableInheritance = value;
				if (this.mCurrentPanel != null)
				{
					// Applies the flag to the panel already shown. Panels created later get it in
					// CreatePanel.
					this.SetInheritanceControl(this.mCurrentPanel, this.mEnableInheritance);
				}
			}
		}

		/// <summary>
		/// The window to which the category editor panel belong.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IProjectWindow ProjectWindow
		{
			get { return this.mProjectWindow; }
			set
			{
				this.mProjectWindow = value;
				//clear current panel if there is no document selected anymore
				if (this.mProjectWindow == null || this.mProjectWindow.Project == null)
				{
					// Without a window or project there is nothing to edit, so the panel is
					// disposed.
					this.RemoveCurrentPanel();
				}
				// The panel may have just been removed above. When it survives, it gets the new
				// window.
				if (this.mCurrentPanel != null)
				{
                    ((IPropertyPanel)this.mCurrentPanel).ProjectWindow = value;
				}
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Rule Rule
		{
			get { return mRule; }
			// Keeps the current additional rules and changes only the owner rule.
			set { this.DoSetRules(value, mAdditionalRules); }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Rule[] AdditionalRules
		{
			get { return this.mAdditionalRules; }
			// Keeps the current owner rule and changes only the additional rules.
			set { this.DoSetRules(this.mRule, value); }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IRuleTraitSet RuleTraitSet
		{
			get { return this.mCategoryControl.RuleTrait; }
			set
			{
				this.mCategoryControl.RuleTrait = value;
				if (this.mCurrentPanel != null)
				{
                    IPropertyPanel panel = this.mCurrentPanel as IPropertyPanel;
					// Only a non-null trait set reaches the panel. Setting null leaves the panel's
					// previous traits in place.
					if (value != null)
						panel.Traits = value.Properties;
				}
			}
		}


		#endregion

		#region Public Functions

		/// <summary>
		/// Event triggered when the user selects a new category to display
		/// </summary>
        [Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public event CategoryChangedEventHandler OnCategoryChanged
        {
            // Subscriptions go straight to the category control, so handlers get its own event
            // arguments.
            add { mCategoryControl.CategoryChanged += value; }
            remove { mCategoryControl.CategoryChanged -= value; }
        }

		/// <summary>
		/// event fire when a property in the current panel has changed
		/// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public event System.EventHandler PropertyChangedEvent
		{
			add { mPropertyChangedEvent += value; }
			remove { mPropertyChangedEvent -= value; }
		}
		/// <summary>
		/// Backing delegate, invoked only from OnPropertyChanged.
		/// </summary>
		private event System.EventHandler mPropertyChangedEvent;
        #endregion

        #region Constructor
        /// <summary>
        /// Default Constructor
        /// </summary>
		public RulePropertyEditorPanel()
		{
			InitializeComponent();
			// Double-buffered user painting, with transparent backgrounds allowed.
			SetStyle(
				ControlStyles.UserPaint |
				ControlStyles.SupportsTransparentBackColor |
				ControlStyles.AllPaintingInWmPaint |
				ControlStyles.DoubleBuffer,
				true);
        }

		#endregion Constructor

		#region Clean up

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))            
				components.Dispose();			
			base.Dispose(disposing);
		}

		#endregion Clean up

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			Infragistics.Win.UltraWinTree.Override appearance1 = new Infragistics.Win.UltraWinTree.Override();
			this.mPanelContainer = new SyveTia.Common.WinUI.GradientPanel();
			this.mCategoryControl = new SyveTia.Publish.UserInterface.Controls.CategoryControl();
			this.mInheritProvider = new InheritControlProvider(this.components);
			((System.ComponentModel.ISupportInitialize)(this.mCategoryControl)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.mInheritProvider)).BeginInit();
			this.SuspendLayout();
			// 
			// mPanelContainer
			// 
			this.mPanelContainer.AutoScroll = true;
			this.mPanelContainer.BackColor = System.Drawing.Color.Transparent;
			this.mPanelContainer.Colors = new System.Drawing.Color[] {
        System.Drawing.SystemColors.Control,
        System.Drawing.SystemColors.Control};
			this.mPanelContainer.CornerWidth = 1F;
			this.mPanelContainer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.mPanelContainer.GradientBumpScale = 1F;
			this.mPanelContainer.Location = new System.Drawing.Point(112, 0);
			this.mPanelContainer.Name = "mPanelContainer";
			this.mPanelContainer.Size = new System.Drawing.Size(288, 200);
			this.mPanelContainer.TabIndex = 1;
			// 
            // mCategoryControl
            // 
            this.mCategoryControl.Dock = System.Windows.Forms.DockStyle.Left;
            this.mCategoryControl.HideSelection = false;
            this.mCategoryControl.Location = new System.Drawing.Point(0, 0);
            this.mCategoryControl.Name = "mCategoryControl";
            this.mCategoryControl.NodeConnectorStyle = Infragistics.Win.UltraWinTree.NodeConnectorStyle.None;
            appearance1.ShowExpansionIndicator = Infragistics.Win.UltraWinTree.ShowExpansionIndicator.CheckOnDisplay;
            appearance1.Sort = Infragistics.Win.UltraWinTree.SortType.Ascending;
            this.mCategoryControl.Override = appearance1;
            this.mCategoryControl.ShowLines = false;
            this.mCategoryControl.ShowRootLines = false;
            this.mCategoryControl.Size = new System.Drawing.Size(112, 200);
            this.mCategoryControl.TabIndex = 0;
            this.mCategoryControl.CategoryChanged += new SyveTia.Publish.UserInterface.Controls.CategoryChangedEventHandler(this.CategoryChanged);
            // 
            // RulePropertyEditorPanel
            // 
            this.AutoScroll = true;
            this.Controls.Add(this.mPanelContainer);
            this.Controls.Add(this.mCategoryControl);
            this.Name = "RulePropertyEditorPanel";
            this.Size = new System.Drawing.Size(400, 200);
            ((System.ComponentModel.ISupportInitialize)(this.mCategoryControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mInheritProvider)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion Component Designer generated code

		#region Public Functions
		/// <summary>
		/// Set the rule and rules to be edited.
		/// If all rules are not valid for editing then the control will be disabled
		/// </summary>
		/// <param name="rule">Owner rule</param>
		/// <param name="additionalRules">Any additional rules that must be enabled for this to be displayed</param>
		public void SetRules(Rule rule, Rule[] additionalRules)
		{
			this.DoSetRules(rule, additionalRules);			
		}
		#endregion Public Functions

		#region Private Functions
		/// <summary>
		/// Never null: it starts empty, and DoSetRules turns a null argument into an empty array.
		/// SameRules relies on that.
		/// </summary>
		private Rule[] mAdditionalRules = new Rule[0];

		/// <summary>
		/// Set the rule and rules to be edited.
		/// If all rules are not valid for editing then the control will be disabled
		/// </summary>
		/// <param name="rule">Owner rule</param>
		/// <param name="additionalRules">Any additional rules that must be enabled for this to be displayed</param>
		private void DoSetRules(Rule rule, Rule[] additionalRules)
		{
			Rule[] newRules = additionalRules != null ? additionalRules : new Rule[0];

			// The panel is updated when the rule reference differs or the additional rules differ
			// element by element. A rule whose configuration is a FormatConfiguration is pushed
			// again even when nothing changed. For example, resetting the same rule with a fresh
			// array [a, b] against the stored [a, b] skips the update unless that configuration
			// applies.
			if (this.mRule != rule || !RulePropertyEditorPanel.SameRules(this.mAdditionalRules, newRules) || (this.mRule != null && this.mRule.Configuration is FormatConfiguration))
			{
                mRule = rule;
				mAdditionalRules = newRules;
				if (this.mCurrentPanel != null)
				{
					// The panel is editable only with a rule and at least one selected category
					// node.
					this.mCurrentPanel.Enabled = (this.mRule != null && this.mCategoryControl.SelectedNodes.Count > 0);
					// update rule
                    ((IPropertyPanel)this.mCurrentPanel).AdditionalRules = this.mAdditionalRules;
                    ((IPropertyPanel)this.mCurrentPanel).Rule = this.mRule;
				}
			}

			// Runs whether or not anything changed: the whole control is disabled while there is
			// no rule.
			this.Enabled = (this.mRule != null);
		}

		/// <summary>
		/// Compares lengths, then references pair by pair in order, so [a, b] and [b, a] differ.
		/// Both arrays must be non-null.
		/// </summary>
		private static bool SameRules(Rule[] rules, Rule[] otherRules)
		{
			if (rules.Length != otherRules.Length)
				return false;

			for (int i=0; i<rules.Length; ++i)
			{
				if (rules[i] != otherRules[i])
					return false;
			}

			return true;
		}

		private void CategoryChanged(CategoryChangedEventArgs args)
		{
			// A non-empty category reuses a matching panel or replaces it. An empty category
			// either disables the panel or, if the tree has no nodes left, removes it.
			if (args.Category != String.Empty)
			{
				if (this.mCurrentPanel != null)
				{
					if ((string)this.mCurrentPanel.Tag != args.Category)
					{
						RemoveCurrentPanel();						
					}
					else
					{
						this.mCurrentPanel.Enabled = true;
					}
				}

				if (this.mCurrentPanel == null)
				{
					CreatePanel(args.Category);
				}
			    // Covers both a reused panel and a new one. It stays null when the registry has no
			    // panel for the category.
			    if (this.mCurrentPanel != null)
			    {
			        IPropertyPanel panel = this.mCurrentPanel as IPropertyPanel;
			        // The category control's RuleTrait must be set by now, since its Properties
			        // are read without a null check.
			        panel.Traits = this.mCategoryControl.RuleTrait.Properties;
                    panel.ProjectWindow = this.mProjectWindow;
			        panel.AdditionalRules = this.mAdditionalRules;
			        panel.Rule = this.mRule;
			    }
			}
			else if (this.mCurrentPanel != null)
			{
				if (this.mCategoryControl.Nodes.Count > 0)
				{
					this.mCurrentPanel.Enabled = false;
				}
				else
				{
					RemoveCurrentPanel();
				}
			}
		}

		private void OnPropertyChanged(object sender, EventArgs eventArgs)
		{
			if(this.mPropertyChangedEvent != null)
			{
				// Only events from the hosted panel are forwarded. Exceptions thrown by
				// subscribers are swallowed here.
				if (sender == this.mCurrentPanel)
				{
					try
					{
						this.mPropertyChangedEvent(sender, eventArgs);
					}
					catch
					{}
				}
			}
		}

		private void CreatePanel(string category)
		{
			// The registry may return null for a category, and then no panel is shown.
			this.mCurrentPanel = PanelRegistry.GetPanel(category, this.mEnableInheritance);
			if (this.mCurrentPanel != null)
			{
				// Stored so CategoryChanged can tell whether the next category needs a new panel.
				this.mCurrentPanel.Tag = category;
				this.PositionPanel(this.mCurrentPanel);
				if (this.mEnableInheritance)
				{
					this.SetInheritanceControl(this.mCurrentPanel, this.mEnableInheritance);
				}

				if (this.mCurrentPanel is IPropertyPanel)
				{
                    (this.mCurrentPanel as IPropertyPanel).PropertyChangedEvent += new System.EventHandler(this.OnPropertyChanged);
				}
			}
		}

		/// <summary>
		/// Depth-first walk: every descendant the provider can extend gets the flag, at any nesting
		/// level.
		/// </summary>
		private void SetInheritanceControl(Control control, bool enable)
		{
			foreach (Control c in control.Controls)
			{
				if (this.mInheritProvider.CanExtend(c) )
				{
					this.mInheritProvider.SetExtendPropertyControl(c, enable);
				}
				if (c.Controls.Count > 0)
				{
					this.SetInheritanceControl(c, enable);
				}
			}
		}

		private void PositionPanel(Control panel)
		{
			panel.SuspendLayout();
			// The panel is hidden while it is added, moved to the front of the z-order at index 0
			// and placed at (2, 2), then shown.
			panel.Visible = false;
			this.mPanelContainer.Controls.Add(panel);
			this.mPanelContainer.Controls.SetChildIndex(panel, 0);
			panel.Location = new Point(2,2);
			panel.Visible = true;
			panel.ResumeLayout();
		}

		private void RemoveCurrentPanel()
		{
			if (this.mCurrentPanel != null)
			{
				if (this.mCurrentPanel is IPropertyPanel)
				{
                    (this.mCurrentPanel as IPropertyPanel).PropertyChangedEvent -= new System.EventHandler(this.OnPropertyChanged);
				}
				// The panel is unsubscribed, detached and disposed, because a later category
				// change always creates a new one.
				this.mPanelContainer.Controls.Remove(this.mCurrentPanel);
				this.mCurrentPanel.Dispose();
				this.mCurrentPanel = null;
			}
		}

		/// <summary>
		/// Initialize all the values
		/// </summary>
		public void InitializeValues()
		{
			if (this.mCurrentPanel != null)
			{
				((IPropertyPanel)this.mCurrentPanel).InitializeValues();
			}
		}

		#endregion Private Functions

        /// <summary>
        /// Passes the dictionary straight to the category control.
        /// </summary>
        internal void DecorateCategories(Dictionary<string, bool> categories)
        {
            this.mCategoryControl.DecorateCategories(categories);
        }
	}
}
