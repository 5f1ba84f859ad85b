/*
 * A user control that edits one document's style rules and which project style each rule inherits
 * from. The caller sets TargetDocConfiguration, then assigns Context, an array of RuleIDTypePair.
 * Assigning Context refills the rule-type combo and selects its last entry.
 * RuleTypeCombo_ValueChanged then finds or creates the matching rule in the document
 * configuration. It passes that rule to the property panel and the options grid controller, fills
 * the parent-style combo from the project's global target configuration, and picks the trait set
 * for the rule type from the active target. Project-window events keep the enabled state and trait
 * info in step with the current project and active target.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTabControl;
using SyveTia.Publish.Core.FormatTraitInfo;
using SyveTia.Publish.Core.Project;
using SyveTia.Publish.UserInterface.Controllers;
using SyveTia.Publish.UserInterface.Dialogs;

namespace SyveTia.Publish.UserInterface.Controls
{
	public class DocumentStyleDesigner : UserControl
	{
		#region Properties

		#region Public Properties

		#region TargetDocConfiguration
		/// <summary>
		/// The setter only stores the configuration and refreshes nothing. A new configuration is
		/// first used the next time a rule type is selected, through a Context assignment or a
		/// combo change.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DocumentConfiguration TargetDocConfiguration
		{
			get { return mTargetDocConfiguration; }
			set 
			{
				if (!object.Equals(mTargetDocConfiguration, value))
				{
					mTargetDocConfiguration = value;
				}
			} 
		}
		#endregion

		#region ProjectGlobalConfiguration
		/// <summary>
		/// Returns null while no document configuration is set. Otherwise it follows Project,
		/// TargetManager and GlobalTarget to the global configuration, which supplies the
		/// parent-style choices and is used to check that a parent key still exists.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		private Configuration ProjectGlobalConfiguration
		{
			get
			{
				Configuration targetConfig = null;
				if (mTargetDocConfiguration != null)
				{
					targetConfig = mTargetDocConfiguration.Project.TargetManager.GlobalTarget.Configuration;
				}

				return targetConfig;
			}
		}
		#endregion

		#region TraitInfo
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		private IFormatTraitInfo TraitInfo
		{
			get { return mTraitInfo; }
			set 
			{
				// Only a different reference reapplies the trait set, and it uses the last rule
				// type picked in the combo.
				if (!object.Equals(mTraitInfo, value))
				{
					mTraitInfo = value;
					DisplayGroupsForRuleType(mCurrentRuleType);
				}
			}
		}
		#endregion

		#region Context
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public RuleIDTypePair[] Context
		{
			get { return mContext; }
			set
			{
                // Arrays compare by reference here, so assigning the same array instance again is
                // ignored. A new array with equal contents still refills the combo.
                if (object.Equals(mContext, value))
                {
                    return;
                }

                // Reads mProjectWindow, which only the IProjectWindow constructor sets. Unlike
                // UpdateProject, this check does not look at mTargetDocConfiguration.
                if (mProjectWindow.Project != null)
				{
					Enabled = mProjectWindow.Project.UpdateUniqueIDs;
				}
                else
				{
					Enabled = false;
				}
				mContext = value;
				PopulateCombo();
			}
		}
		#endregion

		#region RuleType

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public RuleType RuleType
		{
			// Write-only property. It selects the first combo item whose pair has this RuleType,
			// and leaves the selection as it is when no item matches.
			set	{SetRuleType(value);}
		}

		#endregion

		#region PreviewControlRegistry
		public PreviewControlRegistry PreviewControlRegistry
		{
			get { return mPreviewControlRegistry; }
		}
		#endregion

		#endregion

		#endregion

		#region Construction
		public DocumentStyleDesigner()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The options controller and mProjectWindow must exist before UpdateProject runs, because
		/// UpdateProject hands the window to the controller.
		/// </summary>
		public DocumentStyleDesigner(IProjectWindow window) : this()
		{
			if (window == null) {throw new ArgumentNullException("window");}

			mTargetOptionsController = new OptionsGridController(mTargetOptionsGrid);

			mTargetPropertyEditorPanel.EnableInheritance = true;

			// Create the preview control registry
			mPreviewControlRegistry = new PreviewControlRegistry(this, window.Documents);
			mProjectWindow = window;
			// Both project events call UpdateProject. It compares the window's project against
			// mCurrentProject, so the second call for the same project does nothing.
			mProjectWindow.ProjectChanging  += new EventHandler(ProjectChanging);
			mProjectWindow.ProjectChanged	+= new System.EventHandler(ProjectChanged);
			mProjectWindow.ActiveTargetChanged += new TargetEventHandler(ActiveTargetChanged);

			// Setup the project
			UpdateProject();
		}
		#endregion

		#region Destruction
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
				// Null-checked because the parameterless constructor leaves the controller null.
				if(mTargetOptionsController != null)
				{
					mTargetOptionsController.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DocumentStyleDesigner));
			Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
			Infragistics.Win.UltraWinTabControl.UltraTab ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
			Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
			this.ultraTabPageControl3 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
			this.mTargetPropertyEditorPanel = new SyveTia.Publish.UserInterface.Controls.RulePropertyEditorPanel();
			this.ultraTabPageControl4 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
			this.mTargetOptionsGrid = new Infragistics.Win.UltraWinGrid.UltraGrid();
			this.mRuleTypesCombo = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
			this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
			this.ultraTabControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
			this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
			this.ultraLabel2 = new Infragistics.Win.Misc.UltraLabel();
			this.mRulesCombo = new SyveTia.Publish.UserInterface.Controls.RulesCombo();
			this.mRevertStyleButton = new Infragistics.Win.Misc.UltraButton();
			this.mToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.ultraTabPageControl3.SuspendLayout();
			this.ultraTabPageControl4.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.mTargetOptionsGrid)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.mRuleTypesCombo)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ultraTabControl1)).BeginInit();
			this.ultraTabControl1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.mRulesCombo)).BeginInit();
			this.SuspendLayout();
			// 
			// ultraTabPageControl3
			// 
			this.ultraTabPageControl3.Controls.Add(this.mTargetPropertyEditorPanel);
			resources.ApplyResources(this.ultraTabPageControl3, "ultraTabPageControl3");
			this.ultraTabPageControl3.Name = "ultraTabPageControl3";
			// 
			// mTargetPropertyEditorPanel
			// 
			resources.ApplyResources(this.mTargetPropertyEditorPanel, "mTargetPropertyEditorPanel");
			this.mTargetPropertyEditorPanel.CategoryDock = System.Windows.Forms.DockStyle.Top;
			this.mTargetPropertyEditorPanel.CategorySize = new System.Drawing.Size(284, 80);
			this.mTargetPropertyEditorPanel.Name = "mTargetPropertyEditorPanel";
			// 
			// ultraTabPageControl4
			// 
			this.ultraTabPageControl4.Controls.Add(this.mTargetOptionsGrid);
			resources.ApplyResources(this.ultraTabPageControl4, "ultraTabPageControl4");
			this.ultraTabPageControl4.Name = "ultraTabPageControl4";
			// 
			// mTargetOptionsGrid
			// 
			resources.ApplyResources(this.mTargetOptionsGrid, "mTargetOptionsGrid");
			this.mTargetOptionsGrid.DataMember = "TargetOptions";
			appearance3.BackColor = System.Drawing.Color.White;
			this.mTargetOptionsGrid.DisplayLayout.Appearance = appearance3;
			this.mTargetOptionsGrid.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
			this.mTargetOptionsGrid.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Dotted;
			this.mTargetOptionsGrid.DisplayLayout.MaxRowScrollRegions = 1;
			this.mTargetOptionsGrid.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
			this.mTargetOptionsGrid.DisplayLayout.Override.AllowColMoving = Infragistics.Win.UltraWinGrid.AllowColMoving.NotAllowed;
			this.mTargetOptionsGrid.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
			this.mTargetOptionsGrid.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
			this.mTargetOptionsGrid.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.None;
			this.mTargetOptionsGrid.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.None;
			appearance4.TextVAlign = Infragistics.Win.VAlign.Middle;
			this.mTargetOptionsGrid.DisplayLayout.Override.CellAppearance = appearance4;
			this.mTargetOptionsGrid.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
			appearance6.BackColor = System.Drawing.Color.WhiteSmoke;
			this.mTargetOptionsGrid.DisplayLayout.Override.RowAlternateAppearance = appearance6;
			this.mTargetOptionsGrid.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
			this.mTargetOptionsGrid.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.Single;
			this.mTargetOptionsGrid.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
			this.mTargetOptionsGrid.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Single;
			this.mTargetOptionsGrid.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToLastItem;
			this.mTargetOptionsGrid.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
			this.mTargetOptionsGrid.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
			this.mTargetOptionsGrid.Name = "mTargetOptionsGrid";
			this.mTargetOptionsGrid.UpdateMode = Infragistics.Win.UltraWinGrid.UpdateMode.OnRowChange;
			// 
			// mRuleTypesCombo
			// 
			this.mRuleTypesCombo.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
			resources.ApplyResources(this.mRuleTypesCombo, "mRuleTypesCombo");
			this.mRuleTypesCombo.Name = "mRuleTypesCombo";
			this.mRuleTypesCombo.ValueChanged += new System.EventHandler(this.RuleTypeCombo_ValueChanged);
			// 
			// ultraLabel1
			// 
			appearance10.TextHAlign = Infragistics.Win.HAlign.Right;
			appearance10.TextVAlign = Infragistics.Win.VAlign.Middle;
			this.ultraLabel1.Appearance = appearance10;
			resources.ApplyResources(this.ultraLabel1, "ultraLabel1");
			this.ultraLabel1.Name = "ultraLabel1";
			// 
			// ultraTabControl1
			// 
			resources.ApplyResources(this.ultraTabControl1, "ultraTabControl1");
			this.ultraTabControl1.Controls.Add(this.ultraTabSharedControlsPage1);
			this.ultraTabControl1.Controls.Add(this.ultraTabPageControl3);
			this.ultraTabControl1.Controls.Add(this.ultraTabPageControl4);
			this.ultraTabControl1.Name = "ultraTabControl1";
			this.ultraTabControl1.SharedControlsPage = this.ultraTabSharedControlsPage1;
			ultraTab1.Key = "Target Properties";
			ultraTab1.TabPage = this.ultraTabPageControl3;
			resources.ApplyResources(ultraTab1, "ultraTab1");
			ultraTab2.Key = "Target Options";
			ultraTab2.TabPage = this.ultraTabPageControl4;
			resources.ApplyResources(ultraTab2, "ultraTab2");
			this.ultraTabControl1.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab1,
            ultraTab2});
			// 
			// ultraTabSharedControlsPage1
			// 
			resources.ApplyResources(this.ultraTabSharedControlsPage1, "ultraTabSharedControlsPage1");
			this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
			// 
			// ultraLabel2
			// 
			appearance7.TextHAlign = Infragistics.Win.HAlign.Right;
			appearance7.TextVAlign = Infragistics.Win.VAlign.Middle;
			this.ultraLabel2.Appearance = appearance7;
			resources.ApplyResources(this.ultraLabel2, "ultraLabel2");
			this.ultraLabel2.Name = "ultraLabel2";
			// 
			// mRulesCombo
			// 
			this.mRulesCombo.AlwaysInEditMode = true;
			appearance9.BackColor = System.Drawing.Color.White;
			this.mRulesCombo.Appearance = appearance9;
			resources.ApplyResources(this.mRulesCombo, "mRulesCombo");
			this.mRulesCombo.Name = "mRulesCombo";
			this.mRulesCombo.ReadOnly = true;
			this.mRulesCombo.ValueChanged += new System.EventHandler(this.RulesCombo_ValueChanged);
			// 
			// mRevertStyleButton
			// 
			appearance14.Image = ((object)(resources.GetObject("appearance7.Image")));
			appearance14.ImageHAlign = Infragistics.Win.HAlign.Center;
			appearance14.ImageVAlign = Infragistics.Win.VAlign.Middle;
			this.mRevertStyleButton.Appearance = appearance14;
			resources.ApplyResources(this.mRevertStyleButton, "mRevertStyleButton");
			this.mRevertStyleButton.Name = "mRevertStyleButton";
			this.mToolTip.SetToolTip(this.mRevertStyleButton, resources.GetString("mRevertStyleButton.ToolTip"));
			this.mRevertStyleButton.Click += new System.EventHandler(this.RevertStyle_Click);
			// 
			// DocumentStyleDesigner
			// 
			this.Controls.Add(this.mRevertStyleButton);
			this.Controls.Add(this.mRulesCombo);
			this.Controls.Add(this.ultraTabControl1);
			this.Controls.Add(this.ultraLabel1);
			this.Controls.Add(this.mRuleTypesCombo);
			this.Controls.Add(this.ultraLabel2);
			this.Name = "DocumentStyleDesigner";
			resources.ApplyResources(this, "$this");
			this.ultraTabPageControl3.ResumeLayout(false);
			this.ultraTabPageControl4.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.mTargetOptionsGrid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.mRuleTypesCombo)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ultraTabControl1)).EndInit();
			this.ultraTabControl1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.mRulesCombo)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		#region Event Handling

		#region ProjectChanging
		private void ProjectChanging(object sender, System.EventArgs args)
		{
			UpdateProject();
		}
		#endregion

		#region ProjectChanged
		private void ProjectChanged(object sender, System.EventArgs args)
		{
			UpdateProject();
		}
		#endregion

		#region UpdateProject
		/// <summary>
		/// Works only when the window's project differs from mCurrentProject, which starts as null.
		/// A window with no project at construction therefore leaves the control's initial state
		/// untouched. A new project enables the control only if UpdateUniqueIDs is true and a
		/// document configuration is set. Losing the project closes all previews, detaches both
		/// editors and disables the control.
		/// </summary>
		private void UpdateProject()
		{
			if (!object.Equals(mProjectWindow.Project, mCurrentProject))
			{
				if (mProjectWindow.Project != null)
				{
					if (mProjectWindow.Project.UpdateUniqueIDs && mTargetDocConfiguration != null)
					{
						Enabled = true;
					}
                    else
					{
						Enabled = false;
					}

					mTargetPropertyEditorPanel.ProjectWindow = mProjectWindow;
					mTargetOptionsController.ProjectWindow = mProjectWindow;
					// With no active target the previous trait info is kept.
					if (mProjectWindow.ActiveTarget != null)
					{
						TraitInfo = mProjectWindow.ActiveTarget.FormatTraitInfo;
					}
				}
				else
				{
					mPreviewControlRegistry.CloseAll();
					mTargetPropertyEditorPanel.ProjectWindow = null;
					mTargetOptionsController.ProjectWindow = null;
					Enabled = false;
				}
				mCurrentProject = mProjectWindow.Project;
			}
		}
		#endregion

		#region SetRuleType
		private void SetRuleType(RuleType type)
		{
			foreach (ValueListItem item in this.mRuleTypesCombo.Items)
			{
				// Only PopulateCombo adds items in this class, and it always stores a
				// RuleIDTypePair as the data value.
				if ((item.DataValue as RuleIDTypePair).RuleType == type)
				{
					this.mRuleTypesCombo.SelectedItem = item;
					return;
				}
			}
		}
		#endregion

		#region DisplayGroupsForRuleType
		private void DisplayGroupsForRuleType(RuleType ruleType)
		{
			if (mTraitInfo != null)
			{
				try
				{
					// Trait sets are keyed by the rule type's name. A NotSupportedException from
					// the lookup is treated like a missing set and clears both editors.
					IRuleTraitSet traitSet = mTraitInfo.RuleTraitSets[ruleType.ToString()];
					mTargetPropertyEditorPanel.RuleTraitSet	= traitSet;
					mTargetOptionsController.RuleTraits = (traitSet != null) ? traitSet.Options : null;
				}
				catch(NotSupportedException)
				{
					mTargetPropertyEditorPanel.RuleTraitSet	= null;
					mTargetOptionsController.RuleTraits = null;
				}		
			}
			else
			{
				mTargetPropertyEditorPanel.RuleTraitSet	= null;
				mTargetOptionsController.RuleTraits = null;
			}
		}
		#endregion

		#region RuleTypeCombo_ValueChanged
		private void RuleTypeCombo_ValueChanged(object sender, EventArgs e)
		{
			// Prevent when in Populate
			if (mInPopulateCombo)
			{
				// Clearing and refilling the combo can raise this event for intermediate states.
				// PopulateCombo chooses the final selection itself after clearing the flag.
				return;
			}

			// Get new type and display appropriate groups
			RuleIDTypePair idTypePair = this.mRuleTypesCombo.Value as RuleIDTypePair;
			if (idTypePair != null)
			{
				// mCurrentRuleType is stored so later TraitInfo changes show groups for this type.
				// mCurrentRule is set before UpdateRulesCombo assigns the combo value, so any
				// RulesCombo_ValueChanged raised by that assignment sees the new rule.
				mCurrentRuleType = idTypePair.RuleType;
				mCurrentRule = LocateTargetDocumentRule(idTypePair);
				UpdateRulesCombo(mCurrentRule);
				mTargetPropertyEditorPanel.Rule = mCurrentRule;
				mTargetOptionsController.Rule = mCurrentRule;
				DisplayGroupsForRuleType(idTypePair.RuleType);
			}
		    else
		    {
		        // With nothing selected the rule is detached and the style combo disabled. The
		        // trait groups already shown are left in place.
		        mCurrentRule = null;
		        mTargetPropertyEditorPanel.Rule	= null;
		        mTargetOptionsController.Rule = null;
		        UpdateRulesCombo(null);
		    }
		}
		#endregion

		#region PopulateCombo
		/// <summary>
		/// For a context of three pairs, three items labelled with their RuleType names are added
		/// and index 2 is selected. A null or empty context calls the handler directly instead,
		/// because no selection change would occur to clear the current rule.
		/// </summary>
		private void PopulateCombo()
		{
			mInPopulateCombo = true;

			// Clear the combo
			this.mRuleTypesCombo.Clear();
			mRuleTypesCombo.Items.Clear();

			if (mContext != null)
			{
				foreach (RuleIDTypePair idTypePair in mContext)
				{
					mRuleTypesCombo.Items.Add(idTypePair, idTypePair.RuleType.ToString());
				}
			}

			mInPopulateCombo = false;

			if (this.mRuleTypesCombo.Items.Count > 0)
			{
				//Default to the last item - places the focus at the last item of the combo.
				this.mRuleTypesCombo.SelectedIndex = this.mRuleTypesCombo.Items.Count-1;
			}
			else
			{
				RuleTypeCombo_ValueChanged(mRuleTypesCombo, EventArgs.Empty);
			}

		}
		#endregion

		#region Default Style Name
		/// <summary>
		/// Gives the selected pair's StyleName, or an empty string when nothing is selected.
		/// </summary>
		private string DefaultStyleName()
		{
			string defaultStyleName = String.Empty;
			RuleIDTypePair idTypePair = this.mRuleTypesCombo.Value as RuleIDTypePair;
			if (idTypePair != null)
			{
				defaultStyleName = idTypePair.StyleName;
			}
			return defaultStyleName;
		}
		#endregion
		
		#region UpdateRulesCombo
		/// <summary>
		/// Called when the document rule has changed 
		/// </summary>
		private void UpdateRulesCombo(Rule rule)
		{
			// enable or disable the rule combo
			mRulesCombo.Enabled = (rule != null);
			// The revert button is usable exactly when the rules combo is.
			mRevertStyleButton.Enabled = mRulesCombo.Enabled;
			if (rule == null)
			{
				return;
			}

			// populate combo
			mRulesCombo.RuleCollection = ProjectGlobalConfiguration != null ? ProjectGlobalConfiguration.GetRuleCollection(rule.RuleType) : null;
			// set combo value
			if (String.IsNullOrEmpty(rule.ParentRuleKey))
			{
				mRulesCombo.Value = DefaultStyleName();
			}
			else
			{
				mRulesCombo.Value = rule.ParentRuleKey;
			}
		}
		#endregion

		#region RulesCombo_ValueChanged
		/// <summary>
		/// Maps the combo text back to ParentRuleKey, treating the default style name as an empty
		/// key. For example, with default "Body" and an empty key, choosing "Heading" stores
		/// "Heading". Choosing "Body" again stores an empty key. Text equal to what the key already
		/// means changes nothing. Each change reinitializes both editors so they show the values
		/// inherited from the new parent.
		/// </summary>
		private void RulesCombo_ValueChanged(object sender, EventArgs e)
		{
			if (mCurrentRule != null)
			{
				string defaultStyleName = DefaultStyleName();
				// compare combo text to current rule's parent key
				if (String.IsNullOrEmpty(mCurrentRule.ParentRuleKey))
				{
					// store selected string in rule's parent key
					if (string.Compare(defaultStyleName, mRulesCombo.Text, StringComparison.Ordinal) != 0)
					{
						mCurrentRule.ParentRuleKey = mRulesCombo.Text;
						mTargetPropertyEditorPanel.InitializeValues();
						mTargetOptionsController.InitializeValues();
					}
				}
				else
				{
					if (string.Compare(mCurrentRule.ParentRuleKey, mRulesCombo.Text, StringComparison.Ordinal) != 0)
					{
						// set selected string to current rule
						// clear rule's parent key if the selected string is the default style name.
						if (string.Compare(defaultStyleName, mRulesCombo.Text, StringComparison.Ordinal) != 0)
						{
							mCurrentRule.ParentRuleKey = mRulesCombo.Text;
						}
						else
						{
							mCurrentRule.ParentRuleKey = String.Empty;
						}
						mTargetPropertyEditorPanel.InitializeValues();
						mTargetOptionsController.InitializeValues();
					}
				}
			}
		}
		#endregion

		#region RevertStyle_Click
		private void RevertStyle_Click(object sender, EventArgs e)
		{
			if (mCurrentRule != null)
			{
				RuleIDTypePair idTypePair = this.mRuleTypesCombo.Value as RuleIDTypePair;
				if (idTypePair != null)
				{
					// Puts the default style name back into the rules combo.
					// RulesCombo_ValueChanged maps that text to an empty ParentRuleKey.
					mRulesCombo.Text = idTypePair.StyleName;
				}
			}
		}
		#endregion

		#region ActiveTargetChanged
		private void ActiveTargetChanged(object sender, TargetEventArgs args)
		{
			// If project has been set...
			if (mProjectWindow != null && mProjectWindow.Project != null)
			{
				// Handle updating the target view
				if (mProjectWindow.ActiveTarget != null)
				{
					TraitInfo = mProjectWindow.ActiveTarget.FormatTraitInfo;
				}
				else
				{
					TraitInfo = null;
				}
			}
		}
		#endregion

		#region LocateTargetDocumentRule
		/// <summary>
		/// Expects mTargetDocConfiguration to be set, because it is read without a check;
		/// TargetDocConfiguration must therefore be assigned before a non-empty Context. A missing
		/// RuleID is added to the document's collection, so selecting a rule type creates its rule.
		/// </summary>
		private Rule LocateTargetDocumentRule(RuleIDTypePair idTypePair)
		{
			RuleCollection docRuleCol = mTargetDocConfiguration.GetRuleCollection(idTypePair.RuleType);
			Rule docRule = docRuleCol[idTypePair.RuleID];
			if (docRule == null)
			{
				docRule = docRuleCol.Add(idTypePair.RuleID);
			}
			// Refreshed on every lookup from the selected pair's style name.
			docRule.DefaultParentRuleKey = DefaultStyleName();

			// check to see if the targets parent rule exists in the project configuration.  this can only happen with legacy projects for frame size rules
			if (!String.IsNullOrEmpty(docRule.ParentRuleKey) && ProjectGlobalConfiguration.GetRuleCollection(docRule.RuleType).GetRule(docRule.ParentRuleKey) == null)
			{
				// Clearing the key makes the rule fall back to the default style instead of
				// pointing at a rule that does not exist in the global configuration.
				docRule.ParentRuleKey = String.Empty;
			}
			return docRule;
		}
		#endregion

		#endregion

		#region Fields
		private IProjectWindow mProjectWindow	= null;
		/// <summary>
		/// The project UpdateProject last handled. It is used to skip repeated notifications for
		/// the same project.
		/// </summary>
		private Project mCurrentProject			= null;
		private IFormatTraitInfo mTraitInfo		= null;

		private DocumentConfiguration mTargetDocConfiguration;
		/// <summary>
		/// Holds the enum's default value until a pair is first selected.
		/// </summary>
		private RuleType mCurrentRuleType;
		private RuleIDTypePair[] mContext		= null;

		private OptionsGridController mTargetOptionsController;
		
		private PreviewControlRegistry mPreviewControlRegistry;
		private Rule mCurrentRule;
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// True only while PopulateCombo clears and refills the rule-type combo.
		/// </summary>
		private bool mInPopulateCombo = false;
		private Infragistics.Win.Misc.UltraLabel ultraLabel1;
		private Infragistics.Win.UltraWinTabControl.UltraTabControl ultraTabControl1;
		private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
		private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl3;
		private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl4;
		private Infragistics.Win.UltraWinGrid.UltraGrid mTargetOptionsGrid;
		private SyveTia.Publish.UserInterface.Controls.RulePropertyEditorPanel mTargetPropertyEditorPanel;
		private Infragistics.Win.UltraWinEditors.UltraComboEditor mRuleTypesCombo;
		private Infragistics.Win.Misc.UltraLabel ultraLabel2;
		private Infragistics.Win.Misc.UltraButton mRevertStyleButton;
		private RulesCombo mRulesCombo;
        private ToolTip mToolTip;

		#endregion 

	}

	/// <summary>
	/// An immutable triple, set only by the constructor. RuleID keys the rule inside the document's
	/// collection. StyleName is the default parent style. RuleType selects the rule collection and
	/// the trait set, and labels the combo item.
	/// </summary>
	public class RuleIDTypePair
	{
		private string mRuleID;
		/// <summary>
		/// Item indentification
		/// </summary>
		public string RuleID
		{
			get{return mRuleID;}
		}

		private string mStyleName;
		/// <summary>
		/// Returns the store name to use as well as the value of the TraitKey
		/// to retrieve in the Format Traits file.
		/// </summary>
		public string StyleName
		{
			get{return mStyleName;}
		}

		private RuleType mRuleType;
		public RuleType RuleType
		{
			get{return mRuleType;}
		}

		public RuleIDTypePair(string ruleID, string styleName, RuleType type)
		{
			mRuleID = ruleID;
			mStyleName = styleName;
			mRuleType = type;
		}
	}
}
