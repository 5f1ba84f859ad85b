/*
 * Hosts a four-tab editor for a set of rules, with primary Properties and Options tabs and
 * matching tabs for the same-named rules in the project's active target. SetRules copies the
 * incoming rules, gives the first to each editor as its primary rule and the rest as additional
 * rules, and resolves target rules through the project window. Edits on the primary tabs only
 * raise flags, and the target tabs are reloaded from those flags when the user switches to them.
 * Category selection is mirrored between the two property editors, and the trait set shown follows
 * TraitInfo and RuleType.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTabControl;

using SyveTia.Publish.Core.FormatTraitInfo;
using SyveTia.Publish.Core.Project;
using SyveTia.Publish.UserInterface.Controllers;
using SyveTia.Publish.UserInterface.Dialogs;

namespace SyveTia.Publish.UserInterface.Controls
{
  public class RuleEditorPanel : UserControl
  {
    /// <summary>
    /// Walks up from the control itself through its parents until it finds an UltraTabPageControl,
    /// then returns that page's tab key; returns an empty string if no ancestor is a tab page, for
    /// example a control not placed on any tab.
    /// </summary>
    public static string GetAncestorTabKey( Control paramControl )
    {
      String tabKey = String.Empty;

      Control control = paramControl;
      UltraTabPageControl tabControl = control as UltraTabPageControl;
      while (tabControl == null && control != null)
      {
        control = control.Parent;
        tabControl = control as UltraTabPageControl;
      }
      if (tabControl != null)
      {
        tabKey = tabControl.Tab.Key;
      }
      return tabKey;
    }

    /// <summary>
    /// These keys must match the Key values given to tab1 through tab4 in InitializeComponent,
    /// because the tab-change handler compares against them to decide which target editor to
    /// refresh.
    /// </summary>
    public static readonly string PropertiesTabKey = "Properties";
    public static readonly string OptionsTabKey = "Options";
    public static readonly string TargetPropertiesTabKey = "Target Properties";
    public static readonly string TargetOptionsTabKey = "Target Options";


    public RuleEditorPanel()
    {
      InitializeComponent();
      mRuleType = RuleType.Custom;

      mOptionsController = new OptionsGridController( mOptionsGrid );
      mTargetOptionsController = new OptionsGridController( mTargetOptionsGrid );

      mSyncInProgress = false;

      mPropertyEditorPanel.OnCategoryChanged += SyncPropertiesSelection;
      mTargetPropertyEditorPanel.OnCategoryChanged += SyncTargetPropertiesSelection;

      mPropertyEditorPanel.PropertyChangedEvent += PropertyEditorPanel_PropertyChanged;
      mOptionsController.OptionChangedEvent += OptionsController_OptionChanged;

      // This prevents the panel from showing all grayed out until
      // some rules has been set on it which results in it being re-enabled.
      Enabled = false;

      // Add an event handler that allow us to properly highlight the target
      // panel if an edit was made to the primary panel. This handler will
      // also notify the editor panel that some UI changes were made which
      // allow the properties to show in the proper color at that time if
      // the target panel is not visible.
      mTabControl.ActiveTabChanged += mTabControl_ActiveTabChanged;
    }

    /// <summary>
    /// Receives a notification when the primary tab changes so that the target
    /// tab can be updated if an edit has been made to the primary tab.
    /// </summary>
    /// <param name="sender">parameter not used</param>
    /// <param name="paramEvent"> event instance containing event data</param>
    private void mTabControl_ActiveTabChanged(object sender, ActiveTabChangedEventArgs paramEvent)
    {
      // Target editors are refreshed lazily, only when their tab becomes active and only after a
      // primary edit has set the matching flag.
      if ( paramEvent.Tab.Key == TargetPropertiesTabKey )
      {
        if ( mUpdateTargetPropertiesRule )
        {
          // Target rules are resolved again here rather than cached, so the rules found match the
          // project's active target at the moment the tab is opened.
          Rule[] targetRules = LocateTargetRules( mRules );
          mTargetPropertyEditorPanel.SetRules( PrimaryRule( targetRules ), AdditionalRules( targetRules ) );
          mUpdateTargetPropertiesRule = false;
        }
      }
      else if ( paramEvent.Tab.Key == TargetOptionsTabKey )
      {
        if ( mUpdateTargetOptionsRule )
        {
          Rule[] targetRules = LocateTargetRules( mRules );
          mTargetOptionsController.AdditionalRules = AdditionalRules( targetRules );
          mTargetOptionsController.Rule = PrimaryRule( targetRules );
          mUpdateTargetOptionsRule = false;
        }
      }
    }

    protected override void Dispose( bool disposing )
    {
      if ( disposing )
      {
        // The options controllers are not held in components, so they are disposed explicitly.
        mOptionsController.Dispose();
        mTargetOptionsController.Dispose();

        if( components != null )
          components.Dispose();
      }
      base.Dispose( disposing );
    }

    [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
    [Browsable( false )]
    public IFormatTraitInfo TraitInfo
    {
      get { return mTraitInfo; }
      set
      {
        mTraitInfo = value;
        // Reapplies the trait set for the current rule type, so setting TraitInfo before or after
        // RuleType gives the same result.
        DisplayGroupsForRuleType( mRuleType );        
      }
    }

    public IProjectWindow ProjectWindow
    {
      get { return mPropertyEditorPanel.ProjectWindow; }
      set
      {
        // All four editors share one project window, which LocateTargetRule later uses to reach
        // the active target.
        mPropertyEditorPanel.ProjectWindow = value;
        mOptionsController.ProjectWindow = value;
        mTargetPropertyEditorPanel.ProjectWindow = value;
        mTargetOptionsController.ProjectWindow = value;
      }
    }

    /// <summary>
    /// Private copy of the rules last passed to SetRules, never null; element 0 is the primary rule
    /// and the rest are additional rules.
    /// </summary>
    private Rule[] mRules = new Rule[0];

    [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
    [Browsable( false )]
    public Rule Rule
    {
      get
      {
        // Reads the rule back from the primary property editor, which received element 0 of
        // mRules.
        return mPropertyEditorPanel.Rule;
      }
      
      set 
      {
        // A null rule becomes an empty array, which leaves the editors with no primary rule and
        // disables the panel.
        Rule[] rules = (value != null) ? new Rule[]{ value } : new Rule[]{ };
        SetRules( rules );
      }
    }

    [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
    [Browsable( false )]
    public Rule[] Rules
    {
      get { return mRules; }
      set { SetRules( value ); }
    }

    [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
    public RuleType RuleType
    {
      get { return mRuleType; }
      set 
      { 
        mRuleType = value;
        DisplayGroupsForRuleType( value );
      }
    }

    public RuleHighlightController HighlightController
    {
      get { return mRuleHighlightController; }
      set
      {
        // Set the controls to be highlighted
        mRuleHighlightController = value;
        // Hands the controller both property editors, both options controllers and the tab
        // control, so it can highlight across primary and target tabs.
        mRuleHighlightController.PropertyEditorPanel = mPropertyEditorPanel;
        mRuleHighlightController.TargetPropertyEditorPanel = mTargetPropertyEditorPanel;
        mRuleHighlightController.OptionsController = mOptionsController;
        mRuleHighlightController.TargetOptionsController = mTargetOptionsController;
        mRuleHighlightController.TabControl = mTabControl;

      }
    }

    /// <summary>
    /// Builds the tab layout; the two grids bind the data members Options and TargetOptions, and
    /// the tabs are keyed Properties, Options, Target Properties and Target Options.
    /// </summary>
    private void InitializeComponent()
    {
      Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
      Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand1 = new Infragistics.Win.UltraWinGrid.UltraGridBand( "Options", -1 );
      Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn1 = new Infragistics.Win.UltraWinGrid.UltraGridColumn( "Name" );
      Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn2 = new Infragistics.Win.UltraWinGrid.UltraGridColumn( "Value" );
      Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
      Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
      Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
      Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
      Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
      Infragistics.Win.UltraWinTabControl.UltraTab tab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
      Infragistics.Win.UltraWinTabControl.UltraTab tab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
      Infragistics.Win.UltraWinTabControl.UltraTab tab3 = new Infragistics.Win.UltraWinTabControl.UltraTab();
      Infragistics.Win.UltraWinTabControl.UltraTab tab4 = new Infragistics.Win.UltraWinTabControl.UltraTab();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( RuleEditorPanel ) );
      this.mPropertiesPage = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
      this.ultraTabPageControl2 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
      this.mOptionsGrid = new Infragistics.Win.UltraWinGrid.UltraGrid();
      this.ultraTabPageControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
      this.ultraTabPageControl3 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
      this.mTargetOptionsGrid = new Infragistics.Win.UltraWinGrid.UltraGrid();
      this.mTabControl = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
      this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
      this.mPropertyEditorPanel = new SyveTia.Publish.UserInterface.Controls.RulePropertyEditorPanel();
      this.mTargetPropertyEditorPanel = new SyveTia.Publish.UserInterface.Controls.RulePropertyEditorPanel();
      this.mPropertiesPage.SuspendLayout();
      this.ultraTabPageControl2.SuspendLayout();
      ( (System.ComponentModel.ISupportInitialize)( this.mOptionsGrid ) ).BeginInit();
      this.ultraTabPageControl1.SuspendLayout();
      this.ultraTabPageControl3.SuspendLayout();
      ( (System.ComponentModel.ISupportInitialize)( this.mTargetOptionsGrid ) ).BeginInit();
      ( (System.ComponentModel.ISupportInitialize)( this.mTabControl ) ).BeginInit();
      this.mTabControl.SuspendLayout();
      this.SuspendLayout();
      // 
      // mPropertiesPage
      // 
      this.mPropertiesPage.Controls.Add( this.mPropertyEditorPanel );
      resources.ApplyResources( this.mPropertiesPage, "mPropertiesPage" );
      this.mPropertiesPage.Name = "mPropertiesPage";
      // 
      // ultraTabPageControl2
      // 
      this.ultraTabPageControl2.Controls.Add( this.mOptionsGrid );
      resources.ApplyResources( this.ultraTabPageControl2, "ultraTabPageControl2" );
      this.ultraTabPageControl2.Name = "ultraTabPageControl2";
      // 
      // mOptionsGrid
      // 
      resources.ApplyResources( this.mOptionsGrid, "mOptionsGrid" );
      this.mOptionsGrid.DataMember = "Options";
      appearance2.BackColor = Color.White;
      this.mOptionsGrid.DisplayLayout.Appearance = appearance2;
      this.mOptionsGrid.DisplayLayout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;
      ultraGridColumn1.Header.VisiblePosition = 0;
      ultraGridColumn1.Width = 262;
      ultraGridColumn2.Header.VisiblePosition = 1;
      ultraGridColumn2.Width = 262;
      ultraGridBand1.Columns.AddRange( new object[] {
                                                      ultraGridColumn1,
                                                      ultraGridColumn2} );
      this.mOptionsGrid.DisplayLayout.BandsSerializer.Add( ultraGridBand1 );
      this.mOptionsGrid.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Etched;
      this.mOptionsGrid.DisplayLayout.MaxRowScrollRegions = 1;
      this.mOptionsGrid.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
      this.mOptionsGrid.DisplayLayout.Override.AllowColMoving = Infragistics.Win.UltraWinGrid.AllowColMoving.NotAllowed;
      this.mOptionsGrid.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
      this.mOptionsGrid.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
      this.mOptionsGrid.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.None;
      this.mOptionsGrid.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.None;
      resources.ApplyResources( appearance3, "appearance2" );
      this.mOptionsGrid.DisplayLayout.Override.CellAppearance = appearance3;
      this.mOptionsGrid.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
      appearance1.BackColor = Color.WhiteSmoke;
      this.mOptionsGrid.DisplayLayout.Override.RowAlternateAppearance = appearance1;
      this.mOptionsGrid.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
      this.mOptionsGrid.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.Single;
      this.mOptionsGrid.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
      this.mOptionsGrid.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Single;
      this.mOptionsGrid.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
      this.mOptionsGrid.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
      this.mOptionsGrid.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
      this.mOptionsGrid.Name = "mOptionsGrid";
      this.mOptionsGrid.UpdateMode = Infragistics.Win.UltraWinGrid.UpdateMode.OnUpdate;
      // 
      // ultraTabPageControl1
      // 
      this.ultraTabPageControl1.Controls.Add( this.mTargetPropertyEditorPanel );
      resources.ApplyResources( this.ultraTabPageControl1, "ultraTabPageControl1" );
      this.ultraTabPageControl1.Name = "ultraTabPageControl1";
      // 
      // ultraTabPageControl3
      // 
      this.ultraTabPageControl3.Controls.Add( this.mTargetOptionsGrid );
      resources.ApplyResources( this.ultraTabPageControl3, "ultraTabPageControl3" );
      this.ultraTabPageControl3.Name = "ultraTabPageControl3";
      // 
      // mTargetOptionsGrid
      // 
      resources.ApplyResources( this.mTargetOptionsGrid, "mTargetOptionsGrid" );
      this.mTargetOptionsGrid.DataMember = "TargetOptions";
      appearance5.BackColor = Color.White;
      this.mTargetOptionsGrid.DisplayLayout.Appearance = appearance5;
      this.mTargetOptionsGrid.DisplayLayout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;
      this.mTargetOptionsGrid.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Etched;
      this.mTargetOptionsGrid.DisplayLayout.MaxRowScrollRegions = 1;
      this.mTargetOptionsGrid.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
      this.mTargetOptionsGrid.DisplayLayout.Override.AllowColMoving = Infragistics.Win.UltraWinGrid.AllowColMoving.NotAllowed;
      this.mTargetOptionsGrid.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
      this.mTargetOptionsGrid.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
      this.mTargetOptionsGrid.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.None;
      this.mTargetOptionsGrid.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.None;
      resources.ApplyResources( appearance4, "appearance5" );
      this.mTargetOptionsGrid.DisplayLayout.Override.CellAppearance = appearance4;
      this.mTargetOptionsGrid.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
      appearance6.BackColor = Color.WhiteSmoke;
      this.mTargetOptionsGrid.DisplayLayout.Override.RowAlternateAppearance = appearance6;
      this.mTargetOptionsGrid.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
      this.mTargetOptionsGrid.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.Single;
      this.mTargetOptionsGrid.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
      this.mTargetOptionsGrid.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Single;
      this.mTargetOptionsGrid.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
      this.mTargetOptionsGrid.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
      this.mTargetOptionsGrid.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
      this.mTargetOptionsGrid.Name = "mTargetOptionsGrid";
      this.mTargetOptionsGrid.UpdateMode = Infragistics.Win.UltraWinGrid.UpdateMode.OnUpdate;
      // 
      // mTabControl
      // 
      this.mTabControl.Controls.Add( this.ultraTabSharedControlsPage1 );
      this.mTabControl.Controls.Add( this.mPropertiesPage );
      this.mTabControl.Controls.Add( this.ultraTabPageControl2 );
      this.mTabControl.Controls.Add( this.ultraTabPageControl1 );
      this.mTabControl.Controls.Add( this.ultraTabPageControl3 );
      resources.ApplyResources( this.mTabControl, "mTabControl" );
      this.mTabControl.Name = "mTabControl";
      this.mTabControl.SharedControlsPage = this.ultraTabSharedControlsPage1;
      this.mTabControl.TabLayoutStyle = Infragistics.Win.UltraWinTabs.TabLayoutStyle.SingleRowSizeToFit;
      this.mTabControl.TabPadding = new System.Drawing.Size( 10, 1 );
      tab1.Key = "Properties";
      tab1.TabPage = this.mPropertiesPage;
      resources.ApplyResources( tab1, "ultraTab1" );
      tab1.ForceApplyResources = "";
      tab2.Key = "Options";
      tab2.TabPage = this.ultraTabPageControl2;
      resources.ApplyResources( tab2, "ultraTab2" );
      tab2.ForceApplyResources = "";
      tab3.Key = "Target Properties";
      tab3.TabPage = this.ultraTabPageControl1;
      resources.ApplyResources( tab3, "ultraTab3" );
      tab3.ForceApplyResources = "";
      tab4.Key = "Target Options";
      tab4.TabPage = this.ultraTabPageControl3;
      resources.ApplyResources( tab4, "ultraTab4" );
      tab4.ForceApplyResources = "";
      this.mTabControl.Tabs.AddRange( new Infragistics.Win.UltraWinTabControl.UltraTab[] {
                                                                                           tab1,
                                                                                           tab2,
                                                                                           tab3,
                                                                                           tab4} );
      // 
      // ultraTabSharedControlsPage1
      // 
      resources.ApplyResources( this.ultraTabSharedControlsPage1, "ultraTabSharedControlsPage1" );
      this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
      // 
      // mPropertyEditorPanel
      // 
      resources.ApplyResources( this.mPropertyEditorPanel, "mPropertyEditorPanel" );
      this.mPropertyEditorPanel.BackColor = Color.White;
      this.mPropertyEditorPanel.CategoryDock = System.Windows.Forms.DockStyle.Left;
      this.mPropertyEditorPanel.CategorySize = new System.Drawing.Size( 120, 370 );
      this.mPropertyEditorPanel.EnableInheritance = true;
      this.mPropertyEditorPanel.Name = "mPropertyEditorPanel";
      // 
      // mTargetPropertyEditorPanel
      // 
      resources.ApplyResources( this.mTargetPropertyEditorPanel, "mTargetPropertyEditorPanel" );
      this.mTargetPropertyEditorPanel.BackColor = Color.White;
      this.mTargetPropertyEditorPanel.CategoryDock = System.Windows.Forms.DockStyle.Left;
      this.mTargetPropertyEditorPanel.CategorySize = new System.Drawing.Size( 120, 370 );
      this.mTargetPropertyEditorPanel.EnableInheritance = true;
      this.mTargetPropertyEditorPanel.Name = "mTargetPropertyEditorPanel";
      // 
      // RuleEditorPanel
      // 
      this.Controls.Add( this.mTabControl );
      this.Name = "RuleEditorPanel";
      resources.ApplyResources( this, "$this" );
      this.mPropertiesPage.ResumeLayout( false );
      this.ultraTabPageControl2.ResumeLayout( false );
      ( (System.ComponentModel.ISupportInitialize)( this.mOptionsGrid ) ).EndInit();
      this.ultraTabPageControl1.ResumeLayout( false );
      this.ultraTabPageControl3.ResumeLayout( false );
      ( (System.ComponentModel.ISupportInitialize)( this.mTargetOptionsGrid ) ).EndInit();
      ( (System.ComponentModel.ISupportInitialize)( this.mTabControl ) ).EndInit();
      this.mTabControl.ResumeLayout( false );
      this.ResumeLayout( false );
    }

    private void SyncPropertiesSelection( CategoryChangedEventArgs args )
    {
      // The flag stops the two sync handlers from calling each other in a loop if setting
      // SelectedCategory raises OnCategoryChanged on the other panel.
      if ( !mSyncInProgress )
      {
        mSyncInProgress = true;
        mTargetPropertyEditorPanel.SelectedCategory = mPropertyEditorPanel.SelectedCategory;
        mSyncInProgress = false;
      }
    }
    private void SyncTargetPropertiesSelection( CategoryChangedEventArgs args )
    {
      if ( !mSyncInProgress )
      {
        mSyncInProgress = true;
        mPropertyEditorPanel.SelectedCategory = mTargetPropertyEditorPanel.SelectedCategory;
        mSyncInProgress = false;
      }
    }

    private bool mSyncInProgress;
    
    private RuleType mRuleType;
    private IFormatTraitInfo mTraitInfo;

    private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
    private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl2;
    private Infragistics.Win.UltraWinTabControl.UltraTabPageControl mPropertiesPage;

    private RulePropertyEditorPanel mPropertyEditorPanel;
    private Infragistics.Win.UltraWinGrid.UltraGrid mOptionsGrid;

    private OptionsGridController mOptionsController;
    private OptionsGridController mTargetOptionsController;
    /// <summary>
    /// Set by a primary options edit and cleared once the target options grid is reloaded, either
    /// on tab activation or in SetRules.
    /// </summary>
    private bool mUpdateTargetOptionsRule;

    private UltraTabControl mTabControl;
    private UltraTabPageControl ultraTabPageControl1;
    private UltraTabPageControl ultraTabPageControl3;
    private RulePropertyEditorPanel mTargetPropertyEditorPanel;
    /// <summary>
    /// Set by a primary property edit and cleared once the target property editor is reloaded.
    /// </summary>
    private bool mUpdateTargetPropertiesRule;
    private UltraGrid mTargetOptionsGrid;
    private RuleHighlightController mRuleHighlightController;
    private System.ComponentModel.Container components;

    /// <summary>
    /// Distributes the rules to the primary and target editors
    /// </summary>
    /// <param name="paramRules">rules to edit; may be null</param>
    private void SetRules( Rule[] paramRules )
    {
      if (paramRules == null)
      {
        mRules = new Rule[ 0 ];
      }
      else
      {
        // The array is cloned, so later changes the caller makes to its own array do not alter
        // mRules; the Rule objects themselves are shared.
        mRules = (Rule[])paramRules.Clone();
      }
      Rule primaryRule = PrimaryRule( mRules );
      Rule[] additionalRules = AdditionalRules( mRules );
      // AdditionalRules is assigned before Rule on the options controller, here and for the target
      // controller, matching the order used in the tab-change handler.
      mPropertyEditorPanel.SetRules( primaryRule, additionalRules );
      mOptionsController.AdditionalRules = additionalRules;
      mOptionsController.Rule = primaryRule;

      Rule[] targetRules = LocateTargetRules( mRules );
      mTargetPropertyEditorPanel.SetRules( PrimaryRule( targetRules ), AdditionalRules( targetRules ) );
      // Both target editors are loaded fresh here, so any pending refresh flags are cleared.
      mUpdateTargetPropertiesRule = false;
      mTargetOptionsController.AdditionalRules = AdditionalRules( targetRules );
      mTargetOptionsController.Rule = PrimaryRule( targetRules );
      mUpdateTargetOptionsRule = false;

      // The panel, disabled in the constructor, becomes usable only once at least one rule is
      // present.
      Enabled = primaryRule != null;
    }

    private static Rule PrimaryRule( Rule[] rules )
    {
      if (rules.Length == 0)
      {
        return null;
      }
      return rules[ 0 ];
    }

    private static Rule[] AdditionalRules( Rule[] rules )
    {
      Rule[] additionalRules;
      // With fewer than two rules there are no additional rules; for three rules, the two at
      // indexes 1 and 2 are copied into a new array of length 2.
      if (rules.Length < 2)
      {
        additionalRules = new Rule[ 0 ];
      }
      else
      {
        additionalRules = new Rule[ rules.Length - 1 ];
        Array.Copy( rules, 1, additionalRules, 0, additionalRules.Length );
      }
      return additionalRules;
    }

    private Rule[] LocateTargetRules( Rule[] rules )
    {
      // All or nothing: if any rule has no target rule, the loop stops and an empty array is
      // returned, so the target editors never show a partial set. For example, with three rules
      // where the second fails, index stops at 1, which is not 3, so the result is empty.
      Rule[] targetRules = new Rule[ rules.Length ];
      Int32 index = 0;
      foreach (Rule r in rules)
      {
        Rule targetRule = LocateTargetRule( r );
        if (targetRule == null)
        {
          break;
        }
        targetRules[ index ] = targetRule;
        index += 1;
      }
      if (index != rules.Length)
      {
        targetRules = new Rule[ 0 ];
      }
      return targetRules;
    }

    private Rule LocateTargetRule( Rule rule )
    {
      Rule targetRule = null;
      try
      {
        // Looks up the rule collection of the same rule type in the active target's configuration;
        // without an active target the result is null.
        if (rule != null && ProjectWindow.ActiveTarget != null)
        {
          RuleCollection targetRules = ProjectWindow.ActiveTarget.Configuration.GetRuleCollection( rule.RuleType );
          if (targetRules.ContainsKey( rule.Name ))
          {
            targetRule = targetRules[ rule.Name ];
          }
          else
          {
            // A rule name missing from the target is added to the target's collection, so
            // resolving a rule can change the target's configuration.
            targetRule = targetRules.Add( rule.Name );
          }
        }
      }
      catch
      {
        // Any exception during lookup or creation is treated as no target rule, which makes
        // LocateTargetRules return an empty set.
        targetRule = null;
      }
      return targetRule;
    }

    private void PropertyEditorPanel_PropertyChanged( Object sender, EventArgs eventArgs )
    {
      mUpdateTargetPropertiesRule = true;
    }

    private void OptionsController_OptionChanged( Object sender, EventArgs eventArgs )
    {
      mUpdateTargetOptionsRule = true;
    }

    private void DisplayGroupsForRuleType( RuleType ruleType )
    {
      if( mTraitInfo != null )
      {
        try
        {
          // The trait set is looked up by the rule type's name, and the same set is applied to
          // both primary and target editors; a null set also clears the options traits.
          IRuleTraitSet traits = mTraitInfo.RuleTraitSets[ ruleType.ToString() ];
          mPropertyEditorPanel.RuleTraitSet = traits;
          mOptionsController.RuleTraits = traits == null ? null : traits.Options;
          mTargetPropertyEditorPanel.RuleTraitSet = traits;
          mTargetOptionsController.RuleTraits = traits == null ? null : traits.Options;
        }
        catch ( NotSupportedException )
        {
          // A NotSupportedException from the lookup clears traits on all four editors instead of
          // propagating.
          mPropertyEditorPanel.RuleTraitSet = null;
          mOptionsController.RuleTraits = null;
          mTargetPropertyEditorPanel.RuleTraitSet = null;
          mTargetOptionsController.RuleTraits = null;
        }
      }
      else
      {
        mPropertyEditorPanel.RuleTraitSet = null;
        mOptionsController.RuleTraits = null;
        mTargetPropertyEditorPanel.RuleTraitSet = null;
        mTargetOptionsController.RuleTraits = null;
      }
    }
  }
}
