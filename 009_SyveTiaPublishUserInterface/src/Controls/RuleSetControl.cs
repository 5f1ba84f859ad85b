/*
 * Shows a project configuration's rules in an explorer bar with one rule tree per rule type group
 * (Paragraph, Character, Table, Page, Graphic, Marker), each tree found by matching the group key
 * to a RuleType name. Assigning Configuration fills every tree from the matching rule collection
 * and subscribes to that collection's RuleRemoved event, so that removing a rule there also
 * deletes the rule with the same key from TargetConfiguration. Selection changes in any tree are
 * forwarded as RuleSelectionChanged, and switching groups updates the current rule type and raises
 * RuleTypeSelectionChanged. SaveState and RestoreState persist the explorer bar layout to a
 * versioned preferences file and the selected rule type to the project preferences.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.ComponentModel.Design;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTree;
using SyveTia.Common;
using SyveTia.Publish.Core;
using SyveTia.Publish.Core.Project;
using SyveTia.Publish.UserInterface.Controllers;

namespace SyveTia.Publish.UserInterface.Controls
{
	/// <summary>
	/// Event data for RuleTypeSelectionChanged, carrying the rule type whose group became selected.
	/// </summary>
	public class RuleTypeSelectionChanged : System.EventArgs
	{
		private RuleType mRuleType;
		public RuleType RuleType { get { return mRuleType; } }
		public RuleTypeSelectionChanged(RuleType ruleType) { mRuleType = ruleType; }
	}

	public class RuleSetControl : System.Windows.Forms.UserControl
	{
		private Configuration mConfiguration ;
		private Configuration mTargetConfiguration ;
		/// <summary>
		/// Current rule type. It is changed only by DisplayRuleType when a matching group exists,
		/// and by SelectedGroupChanged when the user switches groups; GetSelectedRules and the load
		/// and save code read it.
		/// </summary>
		private RuleType mRuleType;
		private Infragistics.Win.UltraWinExplorerBar.UltraExplorerBar mExplorerBar;
		private Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl ultraExplorerBarContainerControl1;
		private Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl ultraExplorerBarContainerControl2;
		private Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl ultraExplorerBarContainerControl3;
		private Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl ultraExplorerBarContainerControl4;
		private Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl ultraExplorerBarContainerControl5;
		private Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl ultraExplorerBarContainerControl6;
		private RuleHighlightController mRuleHighlightController;
		private RulesTreeControl mCharacterRulesTree;
		private RulesTreeControl mGraphicRulesTree;
		private RulesTreeControl mMarkerRulesTree;
		private RulesTreeControl mPageRulesTree;
		private RulesTreeControl mTableRulesTree;
		private RulesTreeControl mParagraphRulesTree;
		private System.ComponentModel.Container components;

		/// <summary>
		/// Backing delegates for the public events below, which expose them through explicit add
		/// and remove accessors.
		/// </summary>
		private event RuleSelectionChangedEventHandler mRuleSelectionChanged;
		private event RuleTypeSelectionChangedEventHandler mRuleTypeSelectionChanged;

		/// <summary>
		/// Gets or sets the <see cref="SyveTia.Publish.Core.Project.RuleType"/> of the control.
		/// </summary>
		[Browsable(true), DefaultValue( RuleType.Table ), Category("Publisher")]
		public RuleType RuleType
		{
			get { return mRuleType; }
			// The setter does not store the value directly: DisplayRuleType updates mRuleType only
			// if a group keyed by the value's name exists, otherwise the getter keeps returning
			// the previous type.
			set { DisplayRuleType(value); }
		}

		/// <summary>
		/// Resolved again on every access from the PublisherPreferences service, so the service
		/// must be registered before state is saved or restored.
		/// </summary>
		string PrefFile => Path.Combine(SyveTiaContainerApplication.GetService<PublisherPreferences>().ApplicationPreferencesDirectory, "StyleDesigner.prefs");

        /// <summary>
		/// Gets or sets the <see cref="SyveTia.Publish.Core.Project.Configuration"/> of the control and
		/// populates the <see cref="RuleSetControl"/> lists with the rules within the <see cref="SyveTia.Publish.Core.Project.Configuration"/>.
        /// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public SyveTia.Publish.Core.Project.Configuration Configuration
		{
			get { return this.mConfiguration ; }
			set {
				// Replaces the configuration and repopulates every tree; passing null leaves the
				// trees initialized with no rule collection.
				this.Initialize(value) ; 
			}
		}

		/// <summary>
		/// Gets or sets the target <see cref="SyveTia.Publish.Core.Project.Configuration"/> of the control and
		/// the configuration that rules of source configuration should be deleted in the 
		/// following of Rule_RuleRemoved event.
		/// </summary>
		public SyveTia.Publish.Core.Project.Configuration TargetConfiguration
		{
			get { return this.mTargetConfiguration ; }
			set { this.mTargetConfiguration = value; }
		}

		/// <summary>
		/// This method is the event handler of RuleRemoved on RuleCollection.RuleRemoved
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="args"></param>
		private void Rules_RuleRemoved(object sender, RuleRemovedEventArgs args)
		{
			// only when TargetConfiguration is set, the rule deletion works. 
			if(this.mTargetConfiguration != null)
			{
				// Looks in the target for the collection of the same rule type as the removed
				// rule, then finds the matching rule by its key.
				RuleCollection rules = this.mTargetConfiguration.GetRuleCollection(args.Rule.RuleType);

				if (rules.Count > 0)
				{
					Rule rule = rules.GetRule(args.Rule.Key);
		
					// A removed rule with no counterpart in the target is ignored.
					if( rule != null )
						rule.Delete();
				}
			}
		}


		/// <summary>
		/// Event that identifies when the selected <see cref="SyveTia.Publish.Core.Project.Rule"/> in the <see cref="RuleSetControl"/> has changed.
		/// </summary>
		[Browsable(true),Category("Publisher")]
		public event RuleSelectionChangedEventHandler RuleSelectionChanged
		{
			add { mRuleSelectionChanged += value; }
			remove { mRuleSelectionChanged -= value; }
		}

		/// <summary>
		/// Event that identified when the selected <see cref="SyveTia.Publish.Core.Project.RuleType"/> in the <see cref="RuleSetControl"/> has changed.
		/// </summary>
		[Browsable(true),Category("Publisher")]
		public event RuleTypeSelectionChangedEventHandler RuleTypeSelectionChanged
		{
			add { mRuleTypeSelectionChanged += value; }
			remove { mRuleTypeSelectionChanged -= value; }
		}

		/// <summary>
		/// Gets or sets the <see cref="SyveTia.Publish.UserInterface.Controllers.RuleHighlightController"/> for the <see cref="RuleSetControl"/>;
		/// </summary>
		public RuleHighlightController RuleHighlightController
		{
			get { return mRuleHighlightController ; }
			set
			{
				mRuleHighlightController = value ;

				// Gives the controller a back-reference to this control; the value must not be
				// null. Set this before Configuration, because Initialize hands the current
				// controller to each tree only at that point.
				mRuleHighlightController.RuleSetControl = this ;
			}
		}

		#region Constructors & Destructors

		public RuleSetControl()
		{
			this.InitializeComponent();

			// Goes through DisplayRuleType, so the Table group is selected and made active as soon
			// as the control is built.
			this.RuleType = RuleType.Table;
		}

		#endregion

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup ultraExplorerBarGroup1 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup();
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup ultraExplorerBarGroup2 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup();
			Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup ultraExplorerBarGroup3 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup();
			Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup ultraExplorerBarGroup4 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup();
			Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup ultraExplorerBarGroup5 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup();
			Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup ultraExplorerBarGroup6 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup();
			Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RuleSetControl));
			this.ultraExplorerBarContainerControl5 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl();
			this.mParagraphRulesTree = new RulesTreeControl();
			this.ultraExplorerBarContainerControl1 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl();
			this.mCharacterRulesTree = new RulesTreeControl();
			this.ultraExplorerBarContainerControl6 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl();
			this.mTableRulesTree = new RulesTreeControl();
			this.ultraExplorerBarContainerControl4 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl();
			this.mPageRulesTree = new RulesTreeControl();
			this.ultraExplorerBarContainerControl2 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl();
			this.mGraphicRulesTree = new RulesTreeControl();
			this.ultraExplorerBarContainerControl3 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl();
			this.mMarkerRulesTree = new RulesTreeControl();
			this.mExplorerBar = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBar();
			this.ultraExplorerBarContainerControl5.SuspendLayout();
			this.ultraExplorerBarContainerControl1.SuspendLayout();
			this.ultraExplorerBarContainerControl6.SuspendLayout();
			this.ultraExplorerBarContainerControl4.SuspendLayout();
			this.ultraExplorerBarContainerControl2.SuspendLayout();
			this.ultraExplorerBarContainerControl3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.mExplorerBar)).BeginInit();
			this.mExplorerBar.SuspendLayout();
			this.SuspendLayout();
			// 
			// ultraExplorerBarContainerControl5
			// 
			this.ultraExplorerBarContainerControl5.Controls.Add(this.mParagraphRulesTree);
			resources.ApplyResources(this.ultraExplorerBarContainerControl5, "ultraExplorerBarContainerControl5");
			this.ultraExplorerBarContainerControl5.Name = "ultraExplorerBarContainerControl5";
			// 
			// mParagraphRulesTree
			// 
			resources.ApplyResources(this.mParagraphRulesTree, "mParagraphRulesTree");
			this.mParagraphRulesTree.Name = "mParagraphRulesTree";
			this.mParagraphRulesTree.RuleHighlightController = null;
			this.mParagraphRulesTree.RuleSelectionChanged += new RuleSelectionChangedEventHandler(Tree_RuleSelectionChanged);
			// 
			// ultraExplorerBarContainerControl1
			// 
			this.ultraExplorerBarContainerControl1.Controls.Add(this.mCharacterRulesTree);
			resources.ApplyResources(this.ultraExplorerBarContainerControl1, "ultraExplorerBarContainerControl1");
			this.ultraExplorerBarContainerControl1.Name = "ultraExplorerBarContainerControl1";
			// 
			// mCharacterRulesTree
			// 
			resources.ApplyResources(this.mCharacterRulesTree, "mCharacterRulesTree");
			this.mCharacterRulesTree.Name = "mCharacterRulesTree";
			this.mCharacterRulesTree.RuleHighlightController = null;
			this.mCharacterRulesTree.RuleSelectionChanged += new RuleSelectionChangedEventHandler(Tree_RuleSelectionChanged);
			// 
			// ultraExplorerBarContainerControl6
			// 
			this.ultraExplorerBarContainerControl6.Controls.Add(this.mTableRulesTree);
			resources.ApplyResources(this.ultraExplorerBarContainerControl6, "ultraExplorerBarContainerControl6");
			this.ultraExplorerBarContainerControl6.Name = "ultraExplorerBarContainerControl6";
			// 
			// mTableRulesTree
			// 
			resources.ApplyResources(this.mTableRulesTree, "mTableRulesTree");
			this.mTableRulesTree.Name = "mTableRulesTree";
			this.mTableRulesTree.RuleHighlightController = null;
			this.mTableRulesTree.RuleSelectionChanged += new RuleSelectionChangedEventHandler(Tree_RuleSelectionChanged);
			// 
			// ultraExplorerBarContainerControl4
			// 
			this.ultraExplorerBarContainerControl4.Controls.Add(this.mPageRulesTree);
			resources.ApplyResources(this.ultraExplorerBarContainerControl4, "ultraExplorerBarContainerControl4");
			this.ultraExplorerBarContainerControl4.Name = "ultraExplorerBarContainerControl4";
			// 
			// mPageRulesTree
			// 
			resources.ApplyResources(this.mPageRulesTree, "mPageRulesTree");
			this.mPageRulesTree.Name = "mPageRulesTree";
			this.mPageRulesTree.RuleHighlightController = null;
			this.mPageRulesTree.RuleSelectionChanged += new RuleSelectionChangedEventHandler(Tree_RuleSelectionChanged);
			// 
			// ultraExplorerBarContainerControl2
			// 
			this.ultraExplorerBarContainerControl2.Controls.Add(this.mGraphicRulesTree);
			resources.ApplyResources(this.ultraExplorerBarContainerControl2, "ultraExplorerBarContainerControl2");
			this.ultraExplorerBarContainerControl2.Name = "ultraExplorerBarContainerControl2";
			// 
			// mGraphicRulesTree
			// 
			resources.ApplyResources(this.mGraphicRulesTree, "mGraphicRulesTree");
			this.mGraphicRulesTree.Name = "mGraphicRulesTree";
			this.mGraphicRulesTree.RuleHighlightController = null;
			this.mGraphicRulesTree.RuleSelectionChanged += new RuleSelectionChangedEventHandler(Tree_RuleSelectionChanged);
			// 
			// ultraExplorerBarContainerControl3
			// 
			this.ultraExplorerBarContainerControl3.Controls.Add(this.mMarkerRulesTree);
			resources.ApplyResources(this.ultraExplorerBarContainerControl3, "ultraExplorerBarContainerControl3");
			this.ultraExplorerBarContainerControl3.Name = "ultraExplorerBarContainerControl3";
			// 
			// mMarkerRulesTree
			// 
			resources.ApplyResources(this.mMarkerRulesTree, "mMarkerRulesTree");
			this.mMarkerRulesTree.Name = "mMarkerRulesTree";
			this.mMarkerRulesTree.RuleHighlightController = null;
			this.mMarkerRulesTree.RuleSelectionChanged += new RuleSelectionChangedEventHandler(Tree_RuleSelectionChanged);

			this.mExplorerBar.ShowDefaultContextMenu = false;

			
			// 
			// mExplorerBar
			// 
			appearance1.BackColor = System.Drawing.SystemColors.ControlLightLight;
			appearance1.BackColor2 = System.Drawing.SystemColors.Control;
			appearance1.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			appearance1.BorderColor = System.Drawing.SystemColors.ActiveBorder;
			appearance1.ForeColor = System.Drawing.SystemColors.MenuText;
			this.mExplorerBar.Appearance = appearance1;
			this.mExplorerBar.Controls.Add(this.ultraExplorerBarContainerControl1);
			this.mExplorerBar.Controls.Add(this.ultraExplorerBarContainerControl2);
			this.mExplorerBar.Controls.Add(this.ultraExplorerBarContainerControl3);
			this.mExplorerBar.Controls.Add(this.ultraExplorerBarContainerControl4);
			this.mExplorerBar.Controls.Add(this.ultraExplorerBarContainerControl5);
			this.mExplorerBar.Controls.Add(this.ultraExplorerBarContainerControl6);
			resources.ApplyResources(this.mExplorerBar, "mExplorerBar");
			ultraExplorerBarGroup1.Container = this.ultraExplorerBarContainerControl5;
			ultraExplorerBarGroup1.Expanded = false;
			ultraExplorerBarGroup1.Key = "Paragraph";
			appearance2.Image = ((object)(resources.GetObject("appearance2.Image")));
			ultraExplorerBarGroup1.Settings.AppearancesSmall.HeaderAppearance = appearance2;
			resources.ApplyResources(ultraExplorerBarGroup1, "ultraExplorerBarGroup1");
			ultraExplorerBarGroup1.ForceApplyResources = "";
			ultraExplorerBarGroup2.Container = this.ultraExplorerBarContainerControl1;
			ultraExplorerBarGroup2.Expanded = false;
			ultraExplorerBarGroup2.Key = "Character";
			appearance3.Image = ((object)(resources.GetObject("appearance3.Image")));
			ultraExplorerBarGroup2.Settings.AppearancesSmall.HeaderAppearance = appearance3;
			ultraExplorerBarGroup2.Settings.HeaderVisible = Infragistics.Win.DefaultableBoolean.True;
			resources.ApplyResources(ultraExplorerBarGroup2, "ultraExplorerBarGroup2");
			ultraExplorerBarGroup2.ForceApplyResources = "";
			ultraExplorerBarGroup3.Container = this.ultraExplorerBarContainerControl6;
			ultraExplorerBarGroup3.Expanded = false;
			ultraExplorerBarGroup3.Key = "Table";
			appearance4.Image = ((object)(resources.GetObject("appearance4.Image")));
			ultraExplorerBarGroup3.Settings.AppearancesSmall.HeaderAppearance = appearance4;
			resources.ApplyResources(ultraExplorerBarGroup3, "ultraExplorerBarGroup3");
			ultraExplorerBarGroup3.ForceApplyResources = "";
			ultraExplorerBarGroup4.Container = this.ultraExplorerBarContainerControl4;
			ultraExplorerBarGroup4.Expanded = false;
			ultraExplorerBarGroup4.Key = "Page";
			appearance5.Image = ((object)(resources.GetObject("appearance5.Image")));
			ultraExplorerBarGroup4.Settings.AppearancesSmall.HeaderAppearance = appearance5;
			resources.ApplyResources(ultraExplorerBarGroup4, "ultraExplorerBarGroup4");
			ultraExplorerBarGroup4.ForceApplyResources = "";
			ultraExplorerBarGroup5.Container = this.ultraExplorerBarContainerControl2;
			ultraExplorerBarGroup5.Expanded = false;
			ultraExplorerBarGroup5.Key = "Graphic";
			appearance6.Image = ((object)(resources.GetObject("appearance6.Image")));
			ultraExplorerBarGroup5.Settings.AppearancesSmall.HeaderAppearance = appearance6;
			resources.ApplyResources(ultraExplorerBarGroup5, "ultraExplorerBarGroup5");
			ultraExplorerBarGroup5.ForceApplyResources = "";
			ultraExplorerBarGroup6.Container = this.ultraExplorerBarContainerControl3;
			ultraExplorerBarGroup6.Expanded = false;
			ultraExplorerBarGroup6.Key = "Marker";
			appearance7.Image = ((object)(resources.GetObject("appearance7.Image")));
			ultraExplorerBarGroup6.Settings.AppearancesSmall.HeaderAppearance = appearance7;
			resources.ApplyResources(ultraExplorerBarGroup6, "ultraExplorerBarGroup6");
			ultraExplorerBarGroup6.ForceApplyResources = "";
			this.mExplorerBar.Groups.AddRange(new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup[] {
            ultraExplorerBarGroup1,
            ultraExplorerBarGroup2,
            ultraExplorerBarGroup3,
            ultraExplorerBarGroup4,
            ultraExplorerBarGroup5,
            ultraExplorerBarGroup6});
			appearance14.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
			this.mExplorerBar.GroupSettings.AppearancesLarge.ActiveAppearance = appearance14;
			appearance9.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(224)))), ((int)(((byte)(192)))));
			this.mExplorerBar.GroupSettings.AppearancesLarge.Appearance = appearance9;
			appearance11.BackColor = System.Drawing.SystemColors.ControlDark;
			appearance11.BackColor2 = System.Drawing.SystemColors.ControlDarkDark;
			appearance11.ForeColor = System.Drawing.SystemColors.HighlightText;
			this.mExplorerBar.GroupSettings.AppearancesSmall.ActiveHeaderAppearance = appearance11;
			this.mExplorerBar.GroupSettings.Style = Infragistics.Win.UltraWinExplorerBar.GroupStyle.ControlContainer;
			this.mExplorerBar.Name = "mExplorerBar";
			appearance13.BackColor = System.Drawing.SystemColors.ControlLightLight;
			appearance13.BackColor2 = System.Drawing.SystemColors.Control;
			appearance13.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			this.mExplorerBar.NavigationOverflowButtonAreaAppearance = appearance13;
			appearance15.BackColor = System.Drawing.SystemColors.ControlDark;
			appearance15.BackGradientStyle = Infragistics.Win.GradientStyle.None;
			appearance15.BorderColor = System.Drawing.SystemColors.ControlDarkDark;
			this.mExplorerBar.NavigationSplitterAppearance = appearance15;
			this.mExplorerBar.Style = Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarStyle.OutlookNavigationPane;
			this.mExplorerBar.UseLargeGroupHeaderImages = Infragistics.Win.DefaultableBoolean.False;
			this.mExplorerBar.ItemClick += new Infragistics.Win.UltraWinExplorerBar.ItemClickEventHandler(this.mExplorerBar_ItemClick);
			this.mExplorerBar.SelectedGroupChanged += new Infragistics.Win.UltraWinExplorerBar.SelectedGroupChangedEventHandler(this.SelectedGroupChanged);
			// 
			// RuleSetControl
			// 
			this.Controls.Add(this.mExplorerBar);
			this.Name = "RuleSetControl";
			resources.ApplyResources(this, "$this");
			this.Load += new System.EventHandler(this.RuleSetControl_Load);
			this.ultraExplorerBarContainerControl5.ResumeLayout(false);
			this.ultraExplorerBarContainerControl1.ResumeLayout(false);
			this.ultraExplorerBarContainerControl6.ResumeLayout(false);
			this.ultraExplorerBarContainerControl4.ResumeLayout(false);
			this.ultraExplorerBarContainerControl2.ResumeLayout(false);
			this.ultraExplorerBarContainerControl3.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.mExplorerBar)).EndInit();
			this.mExplorerBar.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	
		#region Overrides

		/// <summary>
		/// Besides disposing designer components, detaches Rules_RuleRemoved from the current
		/// configuration's collections so those collections no longer hold a delegate pointing at
		/// this disposed control.
		/// </summary>
		protected override void Dispose( bool disposing )
		{	
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}

				this.UnregisterRuleHandlers() ;
			}

			base.Dispose(disposing);
		}

		#endregion

		#region Methods

		/// <summary>
		/// Unregisters event handlers for RuleType collections add and remove.
		/// </summary>
		private void UnregisterRuleHandlers()
		{
			// Uses the same filter as Initialize (only types with a tree control and a non-null
			// collection), so exactly the handlers added there for the current configuration are
			// removed.
			foreach (RuleType type in Enum.GetValues( typeof(RuleType) ))
			{
				RulesTreeControl treeControl = this.GetControl(type.ToString());

				if (treeControl != null)
				{
					// Remove the handlers for the various rules list event handlers.
					RuleCollection rules = null;
			
					if(this.mConfiguration != null) {
						rules = this.mConfiguration.GetRuleCollection( type );

						if(rules != null) {
							// Removal with a new delegate instance works because delegates compare
							// equal when they have the same target and method.
							rules.RuleRemoved -= new RuleRemovedEventHandler( Rules_RuleRemoved );
						}

					}
				
				}
			}
		}

        /// <summary>
        /// At run time, restores the saved layout and rule type first, then makes the first root
        /// node of the current type's tree active and selected and focuses the tree, so a rule is
        /// selected on load when that tree has any nodes.
        /// </summary>
        private void RuleSetControl_Load(object sender, EventArgs e)
        {
            if (!this.DesignMode)
            {
                this.RestoreState();

                RulesTreeControl treeControl = this.GetControl(this.mRuleType.ToString());
                if (treeControl != null && treeControl.RulesTree.Nodes.Count > 0)
                {
                    treeControl.RulesTree.ActiveNode = treeControl.RulesTree.Nodes[0];
                    treeControl.RulesTree.Nodes[0].Selected = true;
                    treeControl.RulesTree.Select();
                }
            }

        }

        /// <summary>
        /// Gets the selected rules from the RuleSetControl.
        /// </summary>
        public Rule[] GetSelectedRules()
		{

			// Reads the selection from the tree of the current rule type only; if no tree exists
			// for it, an empty array is returned instead of null.
			RulesTreeControl treeControl = this.GetControl(this.mRuleType.ToString());

			if( treeControl == null )
				return new Rule[0];
				
			return treeControl.SelectedRules;
		}
		
		/// <summary>
		/// Returns the <see cref="RulesTreeControl"/> for a specified <see cref="SyveTia.Publish.Core.Project.RuleType"/>.
		/// </summary>
		/// <param name="ruleType">The <see cref="SyveTia.Publish.Core.Project.RuleType"/> whose control is returned.</param>
		/// <returns>Returns a <see cref="RulesTreeControl"/> control.</returns>
		public RulesTreeControl DoGetControl( RuleType ruleType )
		{
			return this.GetControl (ruleType.ToString()) ;
		}

		/// <summary>
		/// Returns the <see cref="RulesTreeControl"/> for a specified RuleType.
		/// </summary>
		/// <param name="key">The key of the explorer bar group holding the control.</param>
		/// <returns>Returns a <see cref="RulesTreeControl"/> control.</returns>
		private RulesTreeControl GetControl( string key )
		{
			RulesTreeControl control = null;

			// Linear search of the groups by key, returning the first RulesTreeControl in the
			// matching group's container, or null when no group has the key or its container holds
			// no tree.
			foreach( Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup group in this.mExplorerBar.Groups )
			{
				if( group.Key == key )
				{
					foreach( Control cs in group.Container.Controls )
					{
						control = cs as RulesTreeControl;

						if( control != null ) break;
					}

					if( control != null ) break;
				}
			}

			return control;
		}
		
		/// <summary>
		/// Initializes the control with a <see cref="Configuration"/> object.
		/// </summary>
		/// <param name="configuration">Initializes the <see cref="Configuration"/> object of the <see cref="RuleSetControl"/></param>
		private void Initialize( Configuration configuration )
		{
			this.mConfiguration = configuration ;

			// Each enum value is tried; values without a group of the same name are skipped
			// because GetControl returns null for them.
			RuleType[] types = (RuleType[]) Enum.GetValues( typeof(RuleType) ) ;
		
			foreach( RuleType type in types )
			{
				RulesTreeControl treeControl = this.GetControl( type.ToString() ) ;

				if( treeControl != null )
				{
					RuleCollection rules = null ;
			
					if(this.mConfiguration != null) 
					{
						rules = this.mConfiguration.GetRuleCollection( type ) ;

						if(rules != null) 
						{
							rules.RuleRemoved += new RuleRemovedEventHandler( Rules_RuleRemoved );
						}
					}

					// The controller is copied into each tree here, so assigning
					// RuleHighlightController later does not reach trees that are already
					// initialized.
					treeControl.RuleHighlightController = this.mRuleHighlightController ;

					treeControl.Initialize( rules ) ;

					treeControl.RulesTree.ExpandAll(ExpandAllType.Always);

				}
			}
		}
		
		/// <summary>
		/// Displays the Rule Type specified in the type.
		/// </summary>
		/// <param name="type">The <see cref="RuleType"/> to be displayed.</param>
		private void DisplayRuleType(RuleType type)
		{
			// Group keys are the enum names, so the type's ToString is used as the lookup key.
			Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup searchGroup = mExplorerBar.Groups[type.ToString()];
			
			if( searchGroup != null )
			{
				this.mExplorerBar.SelectedGroup = searchGroup ;
				this.mExplorerBar.ActiveGroup = searchGroup ;
				// Selection, activation and the stored type change together, and only when the
				// group was found.
				this.mRuleType = type ;
			}
		}
		
		/// <summary>
		/// The Tree_RuleSelectionChanged method is the event handler for RuleSelectionChange.
		/// </summary>
		/// <param name="args"></param>
		private void Tree_RuleSelectionChanged( RuleSelectionChangedEventArgs args )
		{
			this.OnRuleSelectionChanged( args.Rules ) ;
		}
		
		/// <summary>
		/// The SelectedGroupChanged method is the event handler for when an ExplorerBar item is changed.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void SelectedGroupChanged(object sender, Infragistics.Win.UltraWinExplorerBar.GroupEventArgs e)
		{
			// Parses the group key case-insensitively as a RuleType name, for example key
			// "Paragraph" gives the member of that name; a key that is not a member name makes
			// Enum.Parse throw.
			RuleType type = (RuleType) Enum.Parse( typeof(RuleType), e.Group.Key, true ) ;
			
			this.mRuleType = type ;

			this.OnRuleTypeSelectionChanged( type ) ;
		}
		
		/// <summary>
		/// Raises the event that identifies when the selected <see cref="SyveTia.Publish.Core.Project.Rule"/> objects in the <see cref="RuleSetControl"/> have changed.
		/// </summary>
		/// <param name="rules">The selected rules.</param>
		private void OnRuleSelectionChanged( SyveTia.Publish.Core.Project.Rule[] rules )
		{
			// Raised synchronously on the caller's thread; nothing happens when no handler is
			// attached.
			if( mRuleSelectionChanged != null )
				mRuleSelectionChanged( new RuleSelectionChangedEventArgs( rules ) ) ;
		}
		
		/// <summary>
		/// Event that identifies when the selected <see cref="SyveTia.Publish.Core.Project.RuleType"/> in the <see cref="RuleSetControl"/> has changed.
		/// </summary>
		/// <param name="ruleType">Any one of the <see cref="RuleType"/> members</param>
		private void OnRuleTypeSelectionChanged( RuleType ruleType )
		{
			if( mRuleTypeSelectionChanged != null )
				mRuleTypeSelectionChanged( new RuleTypeSelectionChanged( ruleType ) ) ;
		}
		
		/// <summary>
		/// Exceptions from writing the layout are swallowed, and the selected rule type is still
		/// written to the project preferences afterwards.
		/// </summary>
		private void SaveSettings() 
		{ 
			try 
			{ 
				// The explorer bar writes its XML into a uniquely named temporary file first,
				// which is then rewound so DataDocument copies it from the start into the
				// preferences file together with PrefVersion.
				using (FileStream stream = LongPathIO.OpenFile( SyveTia.Common.IO.Path.Unique.GetUniqueTempFilePath(), FileMode.Create) )
				{
					// save to the stream using the explorer bar methods 
					this.mExplorerBar.SaveAsXml( stream ) ; 

					// write to the permanent pref file 
					stream.Position = 0 ; 
					DataDocument.WriteData( this.PrefFile, stream, this.PrefVersion ) ;
					stream.Close();
				}
			} 
			catch 
			{ 
			} ;

			// get the project pref instance, set to selected rule type and save 
			if( this.mConfiguration != null )
			{
				// Stores the rule type's name under SelectedStylePrefKey in the preferences of the
				// configuration's project; LoadSettings reads it back.
				GuiPreferences.GetProjectPreferences( this.mConfiguration.Project ).SetProperty( this.SelectedStylePrefKey, this.mRuleType.ToString() ) ; 	
			}
		}
		
		/// <summary>
		/// Does nothing when the preferences file does not exist, so in that case the rule type
		/// saved in the project preferences is not applied either.
		/// </summary>
		private void LoadSettings() 
		{ 
			string prefFile = this.PrefFile ;

			if ( LongPathIO.FileExists(prefFile) ) 
			{ 
				try 
				{ 
					DataDocument doc = new DataDocument( prefFile ) ; 

					// A file written with a different version is skipped and left in place until
					// the next save overwrites it.
					if ( doc.Version.Equals( this.PrefVersion ) ) 
					{ 
						this.mExplorerBar.LoadFromXml( doc.Stream ) ;  
					} 
				} 
				catch 
				{
					// Any failure while reading or applying the layout deletes the preferences
					// file so the next load starts from the designer defaults.
					LongPathIO.DeleteFile(this.PrefFile) ; 
				} 
			
				// set the selected style type
				if( this.mConfiguration != null )
				{
					// Falls back to "Table" when the project has no stored value.
					string ruleType = GuiPreferences.GetProjectPreferences( this.mConfiguration.Project ).GetProperty( this.SelectedStylePrefKey, RuleType.Table.ToString() ) ; 	

					// A stored name that is not a RuleType member makes Enum.Parse throw; the
					// catch ignores it and the current type stays.
					try
					{
						RuleType type = (RuleType) Enum.Parse( typeof( RuleType ), ruleType, true ) ;
						this.DisplayRuleType( type );
					}
					catch {}
				}

			} 

		}

		#endregion

		#region Public API Methods

		/// <summary>
		/// Public entry point; skipped in design mode so the designer never writes preference
		/// files.
		/// </summary>
		public void SaveState()
		{ 
			// don't save state in design mode 
			if( !DesignMode ) 
				this.SaveSettings(); 
		} 
		
		/// <summary>
		/// Public entry point, also called from the Load handler; skipped in design mode.
		/// </summary>
		public void RestoreState() 
		{ 
			// don't load state in design mode 
			if( !DesignMode ) 
				this.LoadSettings() ; 
		} 

		#endregion

		#region Constant Values

		readonly string SelectedStylePrefKey = "StyleSelected" ;
		/// <summary>
		/// Compared for equality in LoadSettings; changing it makes layouts saved under another
		/// version be ignored.
		/// </summary>
		readonly System.Version PrefVersion = new System.Version( "1.0" ) ;
		
		#endregion


		#region Helper methods

		private void mExplorerBar_ItemClick(object sender, Infragistics.Win.UltraWinExplorerBar.ItemEventArgs e)
		{

		}

		#endregion

	}
}
