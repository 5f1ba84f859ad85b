/*
 * A user control that puts a rule set tree and a rule editor panel on either side of a splitter
 * and keeps them in step with the project window and with preview clicks. Setting ProjectWindow
 * runs Initialize, which moves the ActiveTargetChanged subscription, loads the global and active
 * target configurations, and refreshes trait info and highlighting. Selection events from the rule
 * set control feed the editor panel. One RuleHighlightController, built in the constructor, is
 * shared by both children. Dispose saves the tree state, detaches from the project window and
 * leaves the preview registry.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Text;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinTabbedMdi;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.Misc;
using Infragistics.Win;
using SyveTia.Publish.Core.Project;
using SyveTia.Publish.UserInterface.Dialogs;
using SyveTia.Publish.UserInterface.Controllers;

namespace SyveTia.Publish.UserInterface.Controls
{
	public class RuleSetDesigner : System.Windows.Forms.UserControl
	{
		[Browsable(false)]
		[DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
		public Configuration Configuration
		{
			// The value lives in mRuleSetControl, and Initialize overwrites it with the global
			// target's configuration or with null.
			get { return mRuleSetControl.Configuration; }
			set { mRuleSetControl.Configuration = value; }
		}

		private IProjectWindow mProjectWindow = null;

		[Browsable(false)]
		[DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
		public IProjectWindow ProjectWindow
		{
			get { return mProjectWindow; }
			// The setter goes through Initialize so the event subscription moves. Setting the same
			// window again reloads the configurations without subscribing twice.
			set { Initialize(value); }
		}
		/// <summary>
		/// The same delegate instance is added to and removed from each project window's
		/// ActiveTargetChanged.
		/// </summary>
		private TargetEventHandler mActiveTargetChangedHandler;

		private RuleSetControl mRuleSetControl;
		private System.Windows.Forms.Splitter splitter1;
		private RuleEditorPanel mEditorPanel;
		private PreviewControlRegistry mPreviewControlRegistry = null;
		private PreviewContextChangedEventHandler mPreviewChangedEventHandler = null;
		private RuleHighlightController mRuleHighlightController = null;
		private System.ComponentModel.Container components = null;

		#region Constructor and destructor
		public RuleSetDesigner(PreviewControlRegistry previewControlRegistry)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Created before any ProjectWindow can be set, because Initialize subscribes it.
			mActiveTargetChangedHandler = new TargetEventHandler(TargetManager_ActiveTargetChanged);

			mPreviewControlRegistry = previewControlRegistry;
			mPreviewChangedEventHandler = new PreviewContextChangedEventHandler(PreviewTwitched);
			// previewControlRegistry is dereferenced here, so it must not be null. The
			// subscription lasts until Dispose.
			mPreviewControlRegistry.PreviewTwitched += mPreviewChangedEventHandler;

			// A single controller is shared by the tree and the editor panel so both read the same
			// highlight state.
			mRuleHighlightController = new RuleHighlightController(mRuleSetControl);
			mRuleSetControl.RuleHighlightController = mRuleHighlightController;
			mEditorPanel.HighlightController = mRuleHighlightController;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing) 
			{
				if (components != null) 
				{
					components.Dispose();
				}
				// Runs before Initialize(null) clears the configurations and unsubscribes from the
				// project window.
				mRuleSetControl.SaveState();
				this.Initialize(null);
				mPreviewControlRegistry.PreviewTwitched -= mPreviewChangedEventHandler;
			}

			base.Dispose( disposing );
		}
		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(RuleSetDesigner));
			this.mRuleSetControl = new RuleSetControl();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.mEditorPanel = new Controls.RuleEditorPanel();
			this.SuspendLayout();
			// 
			// mRuleSetControl
			// 
			this.mRuleSetControl.AccessibleDescription = resources.GetString("mRuleSetControl.AccessibleDescription");
			this.mRuleSetControl.AccessibleName = resources.GetString("mRuleSetControl.AccessibleName");
			this.mRuleSetControl.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("mRuleSetControl.Anchor")));
			this.mRuleSetControl.AutoScroll = ((bool)(resources.GetObject("mRuleSetControl.AutoScroll")));
			this.mRuleSetControl.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("mRuleSetControl.AutoScrollMargin")));
			this.mRuleSetControl.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("mRuleSetControl.AutoScrollMinSize")));
			this.mRuleSetControl.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("mRuleSetControl.BackgroundImage")));
			this.mRuleSetControl.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("mRuleSetControl.Dock")));
			this.mRuleSetControl.Enabled = ((bool)(resources.GetObject("mRuleSetControl.Enabled")));
			this.mRuleSetControl.Font = ((System.Drawing.Font)(resources.GetObject("mRuleSetControl.Font")));
			this.mRuleSetControl.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("mRuleSetControl.ImeMode")));
			this.mRuleSetControl.Location = ((System.Drawing.Point)(resources.GetObject("mRuleSetControl.Location")));
			this.mRuleSetControl.Name = "mRuleSetControl";
			this.mRuleSetControl.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("mRuleSetControl.RightToLeft")));
			this.mRuleSetControl.Size = ((System.Drawing.Size)(resources.GetObject("mRuleSetControl.Size")));
			this.mRuleSetControl.TabIndex = ((int)(resources.GetObject("mRuleSetControl.TabIndex")));
			this.mRuleSetControl.Visible = ((bool)(resources.GetObject("mRuleSetControl.Visible")));
			this.mRuleSetControl.RuleTypeSelectionChanged += new SyveTia.Publish.UserInterface.Controls.RuleTypeSelectionChangedEventHandler(this.RuleSetControl_RuleTypeSelectionChanged);
			this.mRuleSetControl.RuleSelectionChanged += new SyveTia.Publish.UserInterface.Controls.RuleSelectionChangedEventHandler(this.RuleSetControl_RuleSelectionChanged);
			// 
			// splitter1
			// 
			this.splitter1.AccessibleDescription = resources.GetString("splitter1.AccessibleDescription");
			this.splitter1.AccessibleName = resources.GetString("splitter1.AccessibleName");
			this.splitter1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("splitter1.Anchor")));
			this.splitter1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("splitter1.BackgroundImage")));
			this.splitter1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("splitter1.Dock")));
			this.splitter1.Enabled = ((bool)(resources.GetObject("splitter1.Enabled")));
			this.splitter1.Font = ((System.Drawing.Font)(resources.GetObject("splitter1.Font")));
			this.splitter1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("splitter1.ImeMode")));
			this.splitter1.Location = ((System.Drawing.Point)(resources.GetObject("splitter1.Location")));
			this.splitter1.MinExtra = ((int)(resources.GetObject("splitter1.MinExtra")));
			this.splitter1.MinSize = ((int)(resources.GetObject("splitter1.MinSize")));
			this.splitter1.Name = "splitter1";
			this.splitter1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("splitter1.RightToLeft")));
			this.splitter1.Size = ((System.Drawing.Size)(resources.GetObject("splitter1.Size")));
			this.splitter1.TabIndex = ((int)(resources.GetObject("splitter1.TabIndex")));
			this.splitter1.TabStop = false;
			this.splitter1.Visible = ((bool)(resources.GetObject("splitter1.Visible")));
			// 
			// mEditorPanel
			// 
			this.mEditorPanel.AccessibleDescription = resources.GetString("mEditorPanel.AccessibleDescription");
			this.mEditorPanel.AccessibleName = resources.GetString("mEditorPanel.AccessibleName");
			this.mEditorPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("mEditorPanel.Anchor")));
			this.mEditorPanel.AutoScroll = ((bool)(resources.GetObject("mEditorPanel.AutoScroll")));
			this.mEditorPanel.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("mEditorPanel.AutoScrollMargin")));
			this.mEditorPanel.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("mEditorPanel.AutoScrollMinSize")));
			this.mEditorPanel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("mEditorPanel.BackgroundImage")));
			this.mEditorPanel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("mEditorPanel.Dock")));
			this.mEditorPanel.DockPadding.All = 4;
			this.mEditorPanel.Enabled = ((bool)(resources.GetObject("mEditorPanel.Enabled")));
			this.mEditorPanel.Font = ((System.Drawing.Font)(resources.GetObject("mEditorPanel.Font")));
			this.mEditorPanel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("mEditorPanel.ImeMode")));
			this.mEditorPanel.Location = ((System.Drawing.Point)(resources.GetObject("mEditorPanel.Location")));
			this.mEditorPanel.Name = "mEditorPanel";
			this.mEditorPanel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("mEditorPanel.RightToLeft")));
			this.mEditorPanel.Size = ((System.Drawing.Size)(resources.GetObject("mEditorPanel.Size")));
			this.mEditorPanel.TabIndex = ((int)(resources.GetObject("mEditorPanel.TabIndex")));
			this.mEditorPanel.Visible = ((bool)(resources.GetObject("mEditorPanel.Visible")));
			// 
			// RuleSetDesigner
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Controls.Add(this.mEditorPanel);
			this.Controls.Add(this.splitter1);
			this.Controls.Add(this.mRuleSetControl);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "RuleSetDesigner";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
			this.ResumeLayout(false);

		}
		#endregion

		#region Event handling methods

		#region Event setting methods

		private void UpdateEditorPanelTraitInfo(FormatTarget formatTarget)
		{
			if (formatTarget != null)
			{
				mEditorPanel.TraitInfo = formatTarget.FormatTraitInfo;
			}
			else
			{
				mEditorPanel.TraitInfo = null;
			}
		}

		private void UpdateRulesHighlighting()
		{
			// Only the tree for the editor panel's current rule type is refreshed. A null result
			// means no tree exists for that type, and nothing happens.
			RulesTreeControl rulesTreeControl = mRuleSetControl.DoGetControl(mEditorPanel.RuleType);
			if (rulesTreeControl != null)
			{
				rulesTreeControl.RulesTree.UpdateAllRuleHighlights();
			}
		}

		private void Initialize(IProjectWindow projectWindow)
		{
			// The handler moves only when the window actually changes, so passing the same window
			// twice never subscribes it twice.
			if (projectWindow != mProjectWindow)
			{
				if (mProjectWindow != null)
				{
					// remove event handler
					mProjectWindow.ActiveTargetChanged -= mActiveTargetChangedHandler;
				}
				if (projectWindow != null)
				{
					// add event handler
					projectWindow.ActiveTargetChanged += mActiveTargetChangedHandler;
				}
			}
			mProjectWindow = projectWindow;
			mEditorPanel.ProjectWindow = mProjectWindow;
			mEditorPanel.RuleType = mRuleSetControl.RuleType;

			// A project and an active target are both required. Otherwise both configurations and
			// the trait info are cleared.
			if ((mProjectWindow != null) && (mProjectWindow.Project != null) && (mProjectWindow.ActiveTarget != null))
			{
				mRuleSetControl.Configuration = ((Target)mProjectWindow.Project.TargetManager.GlobalTarget).Configuration;
				mRuleSetControl.TargetConfiguration = ((Target)mProjectWindow.ActiveTarget).Configuration;
				UpdateEditorPanelTraitInfo(mProjectWindow.ActiveTarget);
			}
			else
			{
				mRuleSetControl.Configuration = null;
				mRuleSetControl.TargetConfiguration = null;
				UpdateEditorPanelTraitInfo(null);
			}
			// The controller is updated before the tree highlights are redrawn, so the redraw uses
			// the new window.
			mRuleHighlightController.Initialize(mProjectWindow);
			UpdateRulesHighlighting();
		}

		#endregion

		#region Event handlers
		private void RuleSetControl_RuleSelectionChanged(RuleSelectionChangedEventArgs args)
		{
			mEditorPanel.Rules = args.Rules;
		}

		private void RuleSetControl_RuleTypeSelectionChanged(RuleTypeSelectionChanged args)
		{
			mEditorPanel.RuleType = args.RuleType;
			UpdateRulesHighlighting();
			// After a type switch, the rules come from the tree now shown rather than from the
			// event.
			mEditorPanel.Rules = mRuleSetControl.GetSelectedRules();
			mRuleHighlightController.UpdateActiveRule();
		}

		private void TargetManager_ActiveTargetChanged(object sender, TargetEventArgs args)
		{
			// The target is looked up by TargetId. Without a project, targetInfo is null: only the
			// trait info is cleared, and the configurations stay as they were.
			FormatTarget targetInfo =
				mProjectWindow != null && mProjectWindow.Project != null ?
				mProjectWindow.Project.TargetManager.FormatTargets[args.TargetId] :
				null;
			UpdateEditorPanelTraitInfo(targetInfo);
			if (targetInfo != null)
			{
				mRuleSetControl.TargetConfiguration = ((Target)targetInfo).Configuration;
				mRuleHighlightController.Update();
				UpdateRulesHighlighting();
				// Assigning the list to itself re-runs the Rules setter so the panel reloads the
				// current rules under the new target.
				mEditorPanel.Rules = mEditorPanel.Rules;
				mRuleHighlightController.UpdateActiveRule();
			}
		}

		/// <summary>
		/// Switches the rule set control to the previewed rule's type and selects that rule by
		/// style name. Any exception is swallowed, so a failed lookup leaves the designer as far as
		/// it got.
		/// </summary>
		public void PreviewTwitched(PreviewContextChangedEventArgs args)
		{
				try
				{
					RulesTreeControl rulesTreeControl = mRuleSetControl.DoGetControl(args.RulePair.RuleType);
					if (rulesTreeControl != null)
					{
						mRuleSetControl.RuleType = args.RulePair.RuleType;
						rulesTreeControl.RulesTree.SelectRule(args.RulePair.StyleName);
					}
				}
				catch
				{
					//if there is no rule for this, do nothing
				}

		}

		#endregion
		#endregion

	}
}
