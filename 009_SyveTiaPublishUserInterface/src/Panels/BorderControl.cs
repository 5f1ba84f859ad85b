/*
 * Edits the twelve per-side border properties (width, style and colour for the left, top, right
 * and bottom sides) through a five-tab control whose All tab holds three summary editors that both
 * mirror and drive the four sides. Changing an All editor copies its value or value source onto
 * the four matching side editors. Changing a side editor recomputes the matching summary, which
 * shows the shared value or source when all four sides agree and a reset or Undefined state when
 * they differ. Two reentrancy flags, one for values and one for sources, stop this propagation
 * from feeding back through the change events. EndInit assigns the side editors' property names,
 * optionally under PropertyPrefix, and InInitialize attaches or detaches the side editors'
 * handlers around data loading.
 */
namespace SyveTia.Publish.UserInterface.Panels
{
    using SyveTia.Publish.Core.Project;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using Infragistics.Win;
    using Infragistics.Win.Misc;
    using Infragistics.Win.UltraWinTabControl;
    using System.Windows.Forms;
    using SyveTia.Publish.UserInterface.Panels.Controls;
    using SyveTia.Publish.UserInterface.Resources;

    /// <summary>
    /// User control allowing configuration of the border settings for projects and tagwords.
    /// </summary>
    public class BorderControl : System.Windows.Forms.UserControl, System.ComponentModel.ISupportInitialize
    {
        /// <summary>
        /// Set while this class is itself writing editor values, so the ValueChanged events raised
        /// by those writes return early instead of propagating a second time; saved and restored
        /// around each write so a nested write never clears an outer caller's setting.
        /// </summary>
        private bool mModifyingAllControlValue;
        /// <summary>
        /// Same guard as mModifyingAllControlValue but for value sources, kept separate so that
        /// propagating sources does not block value handling and the other way round.
        /// </summary>
        private bool mModifyingAllControlSource;
        /// <summary>
        /// Records whether the twelve side editors currently have this class's handlers attached,
        /// which makes HookEvents and UnhookEvents idempotent; without it a second hook would
        /// subscribe each handler twice and run it twice per change.
        /// </summary>
        private bool mEventsHooked;

        //
        // State flags
        //

        // Used to prevent control events before the form is ready (i.e. on load)
        private bool mInitialize;

        //
        // Designer stuff
        //

        /// <summary>
        /// Specifies whether the initialization process has started. Set this value to false
        /// to have the control reevaluate changes from the properties.
        /// </summary>
        /// <value>True if the control is initializing its views with project data.</value>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool InInitialize
        {
            get { return mInitialize; }
            set
            {
                //
                // Don't overwrite values when this control is in initialize.
                //
                mInitialize = value;
                // Leaving initialization attaches the side handlers first, then derives the All
                // summaries from the loaded side values and sources, then shows the All tab;
                // entering it detaches the side handlers so loading data raises no cross-updates.
                if (!mInitialize)
                {
                    HookEvents();
                    UpdateAllControlsValue();
                    UpdateAllControlsSource();
                    // The tab is looked up by the key "All" given to it in InitializeComponent.
                    mTabControl.SelectedTab = mTabControl.Tabs["All"];
                }
                else
                {
                    // The All editors stay subscribed from InitializeComponent while initializing;
                    // their events are dropped by the InInitialize check in the handlers.
                    UnhookEvents();
                }
            }
        }

        /// <summary>
        /// Prefix for the side editors' property names, read only in EndInit; the empty default
        /// leaves the names unprefixed, and DefaultValue("") keeps the designer from serializing
        /// that default.
        /// </summary>
        private string mPropertyPrefix = string.Empty;

		[DefaultValue("")]
		public string PropertyPrefix
		{
			get { return mPropertyPrefix; }
			// Setting this after EndInit has run does not rename the editors until EndInit runs
			// again.
			set { mPropertyPrefix = value; }
		}

		private Infragistics.Win.Misc.UltraLabel ultraLabel1;
		private Infragistics.Win.Misc.UltraLabel ultraLabel2;
		private Infragistics.Win.Misc.UltraLabel ultraLabel3;
		private Infragistics.Win.Misc.UltraLabel ultraLabel4;
		private Infragistics.Win.Misc.UltraLabel ultraLabel5;
		private Infragistics.Win.Misc.UltraLabel ultraLabel6;
		private Infragistics.Win.Misc.UltraLabel ultraLabel7;
		private Infragistics.Win.Misc.UltraLabel ultraLabel8;
		private Infragistics.Win.Misc.UltraLabel ultraLabel9;
		private Infragistics.Win.Misc.UltraLabel ultraLabel10;
		private Infragistics.Win.Misc.UltraLabel ultraLabel11;
		private Infragistics.Win.Misc.UltraLabel ultraLabel12;
		private Infragistics.Win.Misc.UltraLabel ultraLabel13;
		private Infragistics.Win.Misc.UltraLabel ultraLabel14;
		private Infragistics.Win.Misc.UltraLabel ultraLabel15;
		/// <summary>
		/// Summary editors on the All tab; the designer gives them PersistValue false, left-side
		/// property names and an Inherited source, and wires their handlers directly instead of
		/// through HookEvents.
		/// </summary>
		private SyveTia.Publish.UserInterface.Panels.Controls.ChoiceUnitControl mAllBorderWidthUnitCombo;
		private SyveTia.Publish.UserInterface.Panels.Controls.ChoiceSelector mAllBorderStyleCombo;
		private SyveTia.Publish.UserInterface.Panels.Controls.ColorEditor mAllBorderColorCombo;
		/// <summary>
		/// Per-side editors; their property names are assigned in EndInit and their change handlers
		/// are attached by HookEvents.
		/// </summary>
		private SyveTia.Publish.UserInterface.Panels.Controls.ChoiceUnitControl mTopBorderWidthUnitCombo;
		private SyveTia.Publish.UserInterface.Panels.Controls.ChoiceUnitControl mRightBorderWidthUnitCombo;
		private SyveTia.Publish.UserInterface.Panels.Controls.ChoiceUnitControl mBottomBorderWidthUnitCombo;
		private SyveTia.Publish.UserInterface.Panels.Controls.ColorEditor mLeftBorderColorCombo;
		private SyveTia.Publish.UserInterface.Panels.Controls.ChoiceSelector mTopBorderStyleCombo;
		private SyveTia.Publish.UserInterface.Panels.Controls.ColorEditor mTopBorderColorCombo;
		private SyveTia.Publish.UserInterface.Panels.Controls.ChoiceSelector mRightBorderStyleCombo;
		private SyveTia.Publish.UserInterface.Panels.Controls.ColorEditor mRightBorderColorCombo;
		private SyveTia.Publish.UserInterface.Panels.Controls.ChoiceSelector mBottomBorderStyleCombo;
		private SyveTia.Publish.UserInterface.Panels.Controls.ColorEditor mBottomBorderColorCombo;
		private SyveTia.Publish.UserInterface.Panels.Controls.ChoiceUnitControl mLeftBorderWidthUnitCombo;
		private SyveTia.Publish.UserInterface.Panels.Controls.ChoiceSelector mLeftBorderStyleCombo;
		private UltraTabSharedControlsPage ultraTabSharedControlsPage1;
		private UltraTabPageControl ultraTabPageControl1;
		private UltraTabPageControl ultraTabPageControl2;
		private UltraTabPageControl ultraTabPageControl3;
		private UltraTabPageControl ultraTabPageControl4;
		private UltraTabPageControl ultraTabPageControl5;
		/// <summary>
		/// Its tabs carry the keys All, Left, Top, Right and Bottom, which the InInitialize setter
		/// and EndInit use to find them.
		/// </summary>
		private UltraTabControl mTabControl;

        
        public BorderControl()
        {
            // mEventsHooked is still false at this point, so this call returns at once; side
            // handlers are attached only when InInitialize is set to false.
            UnhookEvents();

            //
            // This call is required by the Windows UI Designer.
            //
            this.InitializeComponent();

            // Double buffering and painting everything in WM_PAINT reduce flicker, and transparent
            // back colours are allowed, matching the Transparent BackColor the designer gives the
            // child editors and labels.
            this.SetStyle(ControlStyles.DoubleBuffer |
                ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint |
                ControlStyles.SupportsTransparentBackColor, true);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            // The base Control disposal also disposes the child controls added in
            // InitializeComponent.
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        private IContainer components;

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BorderControl));
			Infragistics.Win.Appearance appearance19 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance20 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance21 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance24 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance25 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance26 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance27 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance28 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance29 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance30 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance31 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance32 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance33 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance17 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance18 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
			Infragistics.Win.UltraWinTabControl.UltraTab ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
			Infragistics.Win.UltraWinTabControl.UltraTab ultraTab3 = new Infragistics.Win.UltraWinTabControl.UltraTab();
			Infragistics.Win.UltraWinTabControl.UltraTab ultraTab4 = new Infragistics.Win.UltraWinTabControl.UltraTab();
			Infragistics.Win.UltraWinTabControl.UltraTab ultraTab5 = new Infragistics.Win.UltraWinTabControl.UltraTab();
			this.ultraTabPageControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
			this.mAllBorderWidthUnitCombo = new SyveTia.Publish.UserInterface.Panels.Controls.ChoiceUnitControl();
			this.mAllBorderStyleCombo = new SyveTia.Publish.UserInterface.Panels.Controls.ChoiceSelector();
			this.mAllBorderColorCombo = new SyveTia.Publish.UserInterface.Panels.Controls.ColorEditor();
			this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
			this.ultraLabel2 = new Infragistics.Win.Misc.UltraLabel();
			this.ultraLabel3 = new Infragistics.Win.Misc.UltraLabel();
			this.ultraTabPageControl2 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
			this.mLeftBorderStyleCombo = new SyveTia.Publish.UserInterface.Panels.Controls.ChoiceSelector();
			this.mLeftBorderColorCombo = new SyveTia.Publish.UserInterface.Panels.Controls.ColorEditor();
			this.ultraLabel4 = new Infragistics.Win.Misc.UltraLabel();
			this.ultraLabel5 = new Infragistics.Win.Misc.UltraLabel();
			this.ultraLabel6 = new Infragistics.Win.Misc.UltraLabel();
			this.mLeftBorderWidthUnitCombo = new SyveTia.Publish.UserInterface.Panels.Controls.ChoiceUnitControl();
			this.ultraTabPageControl3 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
			this.mTopBorderWidthUnitCombo = new SyveTia.Publish.UserInterface.Panels.Controls.ChoiceUnitControl();
			this.mTopBorderStyleCombo = new SyveTia.Publish.UserInterface.Panels.Controls.ChoiceSelector();
			this.ultraLabel7 = new Infragistics.Win.Misc.UltraLabel();
			this.mTopBorderColorCombo = new SyveTia.Publish.UserInterface.Panels.Controls.ColorEditor();
			this.ultraLabel9 = new Infragistics.Win.Misc.UltraLabel();
			this.ultraLabel8 = new Infragistics.Win.Misc.UltraLabel();
			this.ultraTabPageControl4 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
			this.mRightBorderColorCombo = new SyveTia.Publish.UserInterface.Panels.Controls.ColorEditor();
			this.ultraLabel10 = new Infragistics.Win.Misc.UltraLabel();
			this.mRightBorderWidthUnitCombo = new SyveTia.Publish.UserInterface.Panels.Controls.ChoiceUnitControl();
			this.ultraLabel11 = new Infragistics.Win.Misc.UltraLabel();
			this.ultraLabel12 = new Infragistics.Win.Misc.UltraLabel();
			this.mRightBorderStyleCombo = new SyveTia.Publish.UserInterface.Panels.Controls.ChoiceSelector();
			this.ultraTabPageControl5 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
			this.ultraLabel14 = new Infragistics.Win.Misc.UltraLabel();
			this.ultraLabel15 = new Infragistics.Win.Misc.UltraLabel();
			this.mBottomBorderWidthUnitCombo = new SyveTia.Publish.UserInterface.Panels.Controls.ChoiceUnitControl();
			this.mBottomBorderStyleCombo = new SyveTia.Publish.UserInterface.Panels.Controls.ChoiceSelector();
			this.mBottomBorderColorCombo = new SyveTia.Publish.UserInterface.Panels.Controls.ColorEditor();
			this.ultraLabel13 = new Infragistics.Win.Misc.UltraLabel();
			this.mTabControl = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
			this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
			this.ultraTabPageControl1.SuspendLayout();
			this.ultraTabPageControl2.SuspendLayout();
			this.ultraTabPageControl3.SuspendLayout();
			this.ultraTabPageControl4.SuspendLayout();
			this.ultraTabPageControl5.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.mTabControl)).BeginInit();
			this.mTabControl.SuspendLayout();
			this.SuspendLayout();
			// 
			// ultraTabPageControl1
			// 
			this.ultraTabPageControl1.Controls.Add(this.mAllBorderWidthUnitCombo);
			this.ultraTabPageControl1.Controls.Add(this.mAllBorderStyleCombo);
			this.ultraTabPageControl1.Controls.Add(this.mAllBorderColorCombo);
			this.ultraTabPageControl1.Controls.Add(this.ultraLabel1);
			this.ultraTabPageControl1.Controls.Add(this.ultraLabel2);
			this.ultraTabPageControl1.Controls.Add(this.ultraLabel3);
			resources.ApplyResources(this.ultraTabPageControl1, "ultraTabPageControl1");
			this.ultraTabPageControl1.Name = "ultraTabPageControl1";
			// 
			// mAllBorderWidthUnitCombo
			// 
			this.mAllBorderWidthUnitCombo.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.mAllBorderWidthUnitCombo, "mAllBorderWidthUnitCombo");
			this.mAllBorderWidthUnitCombo.Name = "mAllBorderWidthUnitCombo";
			this.mAllBorderWidthUnitCombo.PersistValue = false;
			this.mAllBorderWidthUnitCombo.PropertyName = "border-left-width";
			this.mAllBorderWidthUnitCombo.PropertySource = SyveTia.Publish.Core.Project.ValueSource.Inherited;
			this.mAllBorderWidthUnitCombo.ValueChanged += new System.EventHandler(this.Controls_Valuechanged);
			this.mAllBorderWidthUnitCombo.ValueSourceChanged += new System.EventHandler(this.Controls_ValueSourceChanged);
			// 
			// mAllBorderStyleCombo
			// 
			this.mAllBorderStyleCombo.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.mAllBorderStyleCombo, "mAllBorderStyleCombo");
			this.mAllBorderStyleCombo.Name = "mAllBorderStyleCombo";
			this.mAllBorderStyleCombo.PersistValue = false;
			this.mAllBorderStyleCombo.PropertyName = "border-left-style";
			this.mAllBorderStyleCombo.PropertySource = SyveTia.Publish.Core.Project.ValueSource.Inherited;
			this.mAllBorderStyleCombo.ValueChanged += new System.EventHandler(this.Controls_Valuechanged);
			this.mAllBorderStyleCombo.ValueSourceChanged += new System.EventHandler(this.Controls_ValueSourceChanged);
			// 
			// mAllBorderColorCombo
			// 
			this.mAllBorderColorCombo.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.mAllBorderColorCombo, "mAllBorderColorCombo");
			this.mAllBorderColorCombo.Name = "mAllBorderColorCombo";
			this.mAllBorderColorCombo.PersistValue = false;
			this.mAllBorderColorCombo.PropertyName = "border-left-color";
			this.mAllBorderColorCombo.PropertySource = SyveTia.Publish.Core.Project.ValueSource.Inherited;
			this.mAllBorderColorCombo.ValueChanged += new System.EventHandler(this.Controls_Valuechanged);
			this.mAllBorderColorCombo.ValueSourceChanged += new System.EventHandler(this.Controls_ValueSourceChanged);
			// 
			// ultraLabel1
			// 
			appearance19.TextVAlign = Infragistics.Win.VAlign.Middle;
			this.ultraLabel1.Appearance = appearance19;
			this.ultraLabel1.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.ultraLabel1, "ultraLabel1");
			this.ultraLabel1.Name = "ultraLabel1";
			// 
			// ultraLabel2
			// 
			appearance20.TextVAlign = Infragistics.Win.VAlign.Middle;
			this.ultraLabel2.Appearance = appearance20;
			this.ultraLabel2.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.ultraLabel2, "ultraLabel2");
			this.ultraLabel2.Name = "ultraLabel2";
			// 
			// ultraLabel3
			// 
			appearance21.TextVAlign = Infragistics.Win.VAlign.Middle;
			this.ultraLabel3.Appearance = appearance21;
			this.ultraLabel3.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.ultraLabel3, "ultraLabel3");
			this.ultraLabel3.Name = "ultraLabel3";
			// 
			// ultraTabPageControl2
			// 
			this.ultraTabPageControl2.Controls.Add(this.mLeftBorderStyleCombo);
			this.ultraTabPageControl2.Controls.Add(this.mLeftBorderColorCombo);
			this.ultraTabPageControl2.Controls.Add(this.ultraLabel4);
			this.ultraTabPageControl2.Controls.Add(this.ultraLabel5);
			this.ultraTabPageControl2.Controls.Add(this.ultraLabel6);
			this.ultraTabPageControl2.Controls.Add(this.mLeftBorderWidthUnitCombo);
			resources.ApplyResources(this.ultraTabPageControl2, "ultraTabPageControl2");
			this.ultraTabPageControl2.Name = "ultraTabPageControl2";
			// 
			// mLeftBorderStyleCombo
			// 
			this.mLeftBorderStyleCombo.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.mLeftBorderStyleCombo, "mLeftBorderStyleCombo");
			this.mLeftBorderStyleCombo.Name = "mLeftBorderStyleCombo";
			// 
			// mLeftBorderColorCombo
			// 
			this.mLeftBorderColorCombo.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.mLeftBorderColorCombo, "mLeftBorderColorCombo");
			this.mLeftBorderColorCombo.Name = "mLeftBorderColorCombo";
			// 
			// ultraLabel4
			// 
			appearance24.TextVAlign = Infragistics.Win.VAlign.Middle;
			this.ultraLabel4.Appearance = appearance24;
			this.ultraLabel4.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.ultraLabel4, "ultraLabel4");
			this.ultraLabel4.Name = "ultraLabel4";
			// 
			// ultraLabel5
			// 
			appearance25.TextVAlign = Infragistics.Win.VAlign.Middle;
			this.ultraLabel5.Appearance = appearance25;
			this.ultraLabel5.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.ultraLabel5, "ultraLabel5");
			this.ultraLabel5.Name = "ultraLabel5";
			// 
			// ultraLabel6
			// 
			appearance26.TextVAlign = Infragistics.Win.VAlign.Middle;
			this.ultraLabel6.Appearance = appearance26;
			this.ultraLabel6.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.ultraLabel6, "ultraLabel6");
			this.ultraLabel6.Name = "ultraLabel6";
			// 
			// mLeftBorderWidthUnitCombo
			// 
			this.mLeftBorderWidthUnitCombo.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.mLeftBorderWidthUnitCombo, "mLeftBorderWidthUnitCombo");
			this.mLeftBorderWidthUnitCombo.Name = "mLeftBorderWidthUnitCombo";
			// 
			// ultraTabPageControl3
			// 
			this.ultraTabPageControl3.Controls.Add(this.mTopBorderWidthUnitCombo);
			this.ultraTabPageControl3.Controls.Add(this.mTopBorderStyleCombo);
			this.ultraTabPageControl3.Controls.Add(this.ultraLabel7);
			this.ultraTabPageControl3.Controls.Add(this.mTopBorderColorCombo);
			this.ultraTabPageControl3.Controls.Add(this.ultraLabel9);
			this.ultraTabPageControl3.Controls.Add(this.ultraLabel8);
			resources.ApplyResources(this.ultraTabPageControl3, "ultraTabPageControl3");
			this.ultraTabPageControl3.Name = "ultraTabPageControl3";
			// 
			// mTopBorderWidthUnitCombo
			// 
			this.mTopBorderWidthUnitCombo.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.mTopBorderWidthUnitCombo, "mTopBorderWidthUnitCombo");
			this.mTopBorderWidthUnitCombo.Name = "mTopBorderWidthUnitCombo";
			// 
			// mTopBorderStyleCombo
			// 
			this.mTopBorderStyleCombo.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.mTopBorderStyleCombo, "mTopBorderStyleCombo");
			this.mTopBorderStyleCombo.Name = "mTopBorderStyleCombo";
			// 
			// ultraLabel7
			// 
			appearance27.TextVAlign = Infragistics.Win.VAlign.Middle;
			this.ultraLabel7.Appearance = appearance27;
			this.ultraLabel7.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.ultraLabel7, "ultraLabel7");
			this.ultraLabel7.Name = "ultraLabel7";
			// 
			// mTopBorderColorCombo
			// 
			this.mTopBorderColorCombo.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.mTopBorderColorCombo, "mTopBorderColorCombo");
			this.mTopBorderColorCombo.Name = "mTopBorderColorCombo";
			// 
			// ultraLabel9
			// 
			appearance28.TextVAlign = Infragistics.Win.VAlign.Middle;
			this.ultraLabel9.Appearance = appearance28;
			this.ultraLabel9.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.ultraLabel9, "ultraLabel9");
			this.ultraLabel9.Name = "ultraLabel9";
			// 
			// ultraLabel8
			// 
			appearance29.TextVAlign = Infragistics.Win.VAlign.Middle;
			this.ultraLabel8.Appearance = appearance29;
			this.ultraLabel8.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.ultraLabel8, "ultraLabel8");
			this.ultraLabel8.Name = "ultraLabel8";
			// 
			// ultraTabPageControl4
			// 
			this.ultraTabPageControl4.Controls.Add(this.mRightBorderColorCombo);
			this.ultraTabPageControl4.Controls.Add(this.ultraLabel10);
			this.ultraTabPageControl4.Controls.Add(this.mRightBorderWidthUnitCombo);
			this.ultraTabPageControl4.Controls.Add(this.ultraLabel11);
			this.ultraTabPageControl4.Controls.Add(this.ultraLabel12);
			this.ultraTabPageControl4.Controls.Add(this.mRightBorderStyleCombo);
			resources.ApplyResources(this.ultraTabPageControl4, "ultraTabPageControl4");
			this.ultraTabPageControl4.Name = "ultraTabPageControl4";
			// 
			// mRightBorderColorCombo
			// 
			this.mRightBorderColorCombo.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.mRightBorderColorCombo, "mRightBorderColorCombo");
			this.mRightBorderColorCombo.Name = "mRightBorderColorCombo";
			this.mRightBorderColorCombo.PropertySource = SyveTia.Publish.Core.Project.ValueSource.Inherited;
			// 
			// ultraLabel10
			// 
			appearance30.TextVAlign = Infragistics.Win.VAlign.Middle;
			this.ultraLabel10.Appearance = appearance30;
			this.ultraLabel10.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.ultraLabel10, "ultraLabel10");
			this.ultraLabel10.Name = "ultraLabel10";
			// 
			// mRightBorderWidthUnitCombo
			// 
			this.mRightBorderWidthUnitCombo.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.mRightBorderWidthUnitCombo, "mRightBorderWidthUnitCombo");
			this.mRightBorderWidthUnitCombo.Name = "mRightBorderWidthUnitCombo";
			this.mRightBorderWidthUnitCombo.PropertySource = SyveTia.Publish.Core.Project.ValueSource.Inherited;
			// 
			// ultraLabel11
			// 
			appearance31.TextVAlign = Infragistics.Win.VAlign.Middle;
			this.ultraLabel11.Appearance = appearance31;
			this.ultraLabel11.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.ultraLabel11, "ultraLabel11");
			this.ultraLabel11.Name = "ultraLabel11";
			// 
			// ultraLabel12
			// 
			appearance32.TextVAlign = Infragistics.Win.VAlign.Middle;
			this.ultraLabel12.Appearance = appearance32;
			this.ultraLabel12.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.ultraLabel12, "ultraLabel12");
			this.ultraLabel12.Name = "ultraLabel12";
			// 
			// mRightBorderStyleCombo
			// 
			this.mRightBorderStyleCombo.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.mRightBorderStyleCombo, "mRightBorderStyleCombo");
			this.mRightBorderStyleCombo.Name = "mRightBorderStyleCombo";
			this.mRightBorderStyleCombo.PropertySource = SyveTia.Publish.Core.Project.ValueSource.Inherited;
			// 
			// ultraTabPageControl5
			// 
			this.ultraTabPageControl5.Controls.Add(this.ultraLabel14);
			this.ultraTabPageControl5.Controls.Add(this.ultraLabel15);
			this.ultraTabPageControl5.Controls.Add(this.mBottomBorderWidthUnitCombo);
			this.ultraTabPageControl5.Controls.Add(this.mBottomBorderStyleCombo);
			this.ultraTabPageControl5.Controls.Add(this.mBottomBorderColorCombo);
			this.ultraTabPageControl5.Controls.Add(this.ultraLabel13);
			resources.ApplyResources(this.ultraTabPageControl5, "ultraTabPageControl5");
			this.ultraTabPageControl5.Name = "ultraTabPageControl5";
			// 
			// ultraLabel14
			// 
			appearance33.TextVAlign = Infragistics.Win.VAlign.Middle;
			this.ultraLabel14.Appearance = appearance33;
			this.ultraLabel14.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.ultraLabel14, "ultraLabel14");
			this.ultraLabel14.Name = "ultraLabel14";
			// 
			// ultraLabel15
			// 
			appearance17.TextVAlign = Infragistics.Win.VAlign.Middle;
			this.ultraLabel15.Appearance = appearance17;
			this.ultraLabel15.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.ultraLabel15, "ultraLabel15");
			this.ultraLabel15.Name = "ultraLabel15";
			// 
			// mBottomBorderWidthUnitCombo
			// 
			this.mBottomBorderWidthUnitCombo.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.mBottomBorderWidthUnitCombo, "mBottomBorderWidthUnitCombo");
			this.mBottomBorderWidthUnitCombo.Name = "mBottomBorderWidthUnitCombo";
			// 
			// mBottomBorderStyleCombo
			// 
			this.mBottomBorderStyleCombo.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.mBottomBorderStyleCombo, "mBottomBorderStyleCombo");
			this.mBottomBorderStyleCombo.Name = "mBottomBorderStyleCombo";
			// 
			// mBottomBorderColorCombo
			// 
			this.mBottomBorderColorCombo.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.mBottomBorderColorCombo, "mBottomBorderColorCombo");
			this.mBottomBorderColorCombo.Name = "mBottomBorderColorCombo";
			// 
			// ultraLabel13
			// 
			appearance18.TextVAlign = Infragistics.Win.VAlign.Middle;
			this.ultraLabel13.Appearance = appearance18;
			this.ultraLabel13.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.ultraLabel13, "ultraLabel13");
			this.ultraLabel13.Name = "ultraLabel13";
			// 
			// mTabControl
			// 
			resources.ApplyResources(this.mTabControl, "mTabControl");
			this.mTabControl.Controls.Add(this.ultraTabSharedControlsPage1);
			this.mTabControl.Controls.Add(this.ultraTabPageControl1);
			this.mTabControl.Controls.Add(this.ultraTabPageControl2);
			this.mTabControl.Controls.Add(this.ultraTabPageControl3);
			this.mTabControl.Controls.Add(this.ultraTabPageControl4);
			this.mTabControl.Controls.Add(this.ultraTabPageControl5);
			this.mTabControl.Name = "mTabControl";
			this.mTabControl.SharedControlsPage = this.ultraTabSharedControlsPage1;
			this.mTabControl.Style = Infragistics.Win.UltraWinTabControl.UltraTabControlStyle.Standard;
			ultraTab1.Key = "All";
			ultraTab1.TabPage = this.ultraTabPageControl1;
			resources.ApplyResources(ultraTab1, "ultraTab1");
			ultraTab2.Key = "Left";
			ultraTab2.TabPage = this.ultraTabPageControl2;
			resources.ApplyResources(ultraTab2, "ultraTab2");
			ultraTab3.Key = "Top";
			ultraTab3.TabPage = this.ultraTabPageControl3;
			resources.ApplyResources(ultraTab3, "ultraTab3");
			ultraTab4.Key = "Right";
			ultraTab4.TabPage = this.ultraTabPageControl4;
			resources.ApplyResources(ultraTab4, "ultraTab4");
			ultraTab5.Key = "Bottom";
			ultraTab5.TabPage = this.ultraTabPageControl5;
			resources.ApplyResources(ultraTab5, "ultraTab5");
			this.mTabControl.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab1,
            ultraTab2,
            ultraTab3,
            ultraTab4,
            ultraTab5});
			// 
			// ultraTabSharedControlsPage1
			// 
			resources.ApplyResources(this.ultraTabSharedControlsPage1, "ultraTabSharedControlsPage1");
			this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
			// 
			// BorderControl
			// 
			this.Controls.Add(this.mTabControl);
			this.Name = "BorderControl";
			resources.ApplyResources(this, "$this");
			this.ultraTabPageControl1.ResumeLayout(false);
			this.ultraTabPageControl2.ResumeLayout(false);
			this.ultraTabPageControl3.ResumeLayout(false);
			this.ultraTabPageControl4.ResumeLayout(false);
			this.ultraTabPageControl5.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.mTabControl)).EndInit();
			this.mTabControl.ResumeLayout(false);
			this.ResumeLayout(false);

		}
        #endregion

        // 
        // Private helper methods
        //
        private void HookEventsToControls(params InheritedPropertyControl[] controls)
        {
            // One pair of handlers serves every editor; the handlers tell the editors apart by
            // comparing sender against the fields.
            foreach (InheritedPropertyControl control in controls)
            {
                control.ValueChanged += new System.EventHandler(this.Controls_Valuechanged);
                control.ValueSourceChanged += new System.EventHandler(this.Controls_ValueSourceChanged);
            }
        }

        private void HookEvents()
        {
            // Returning here keeps repeated InInitialize = false assignments from stacking
            // duplicate subscriptions.
            if (mEventsHooked)
                return;
            // Only the twelve side editors are listed; keep this list identical to the one in
            // UnhookEvents so every handler attached here is later removed.
            this.HookEventsToControls(new InheritedPropertyControl[]{mLeftBorderColorCombo, mTopBorderColorCombo,
                                      mRightBorderColorCombo, mBottomBorderColorCombo, mLeftBorderStyleCombo,
                                      mTopBorderStyleCombo , mRightBorderStyleCombo, mBottomBorderStyleCombo,
                                      mLeftBorderWidthUnitCombo, mTopBorderWidthUnitCombo, mRightBorderWidthUnitCombo,
                                      mBottomBorderWidthUnitCombo});
            // Set only after all subscriptions succeed.
            mEventsHooked = true;
        }

        private void UnhookEventsToControls(params InheritedPropertyControl[] controls)
        {
            foreach (InheritedPropertyControl control in controls)
            {
                // Removing a newly constructed delegate detaches the one added in
                // HookEventsToControls because delegates compare equal by target and method.
                control.ValueChanged -= new System.EventHandler(this.Controls_Valuechanged);
                control.ValueSourceChanged -= new System.EventHandler(this.Controls_ValueSourceChanged);
            }
        }

        private void UnhookEvents()
        {
            if (!mEventsHooked)
                return;
            this.UnhookEventsToControls(new InheritedPropertyControl[]{mLeftBorderColorCombo, mTopBorderColorCombo,
                                      mRightBorderColorCombo, mBottomBorderColorCombo, mLeftBorderStyleCombo,
                                      mTopBorderStyleCombo, mRightBorderStyleCombo, mBottomBorderStyleCombo,
                                      mLeftBorderWidthUnitCombo, mTopBorderWidthUnitCombo, mRightBorderWidthUnitCombo,
                                      mBottomBorderWidthUnitCombo});
            mEventsHooked = false;
        }

        /// <summary>
        /// Returns true when every editor reports the same PropertyValue as the first, using the !=
        /// operator of the PropertyValue type; zero or one editor counts as common, and the first
        /// editor is also compared with itself, which always matches. Example: left, top and right
        /// equal but bottom different breaks out at bottom and returns false.
        /// </summary>
        private bool HasCommonValues(params InheritedPropertyControl[] controls)
        {
            var allCommon = true;
            if (controls.Length > 1)
            {
                var commonValue = controls[0].PropertyValue;
                foreach (var control in controls)
                {
                    if (commonValue != control.PropertyValue)
                    {
                        allCommon = false;
                        break;
                    }
                }
            }

            return allCommon;
        }

        /// <summary>
        /// Rebuilds the three All summaries from the side editors; the flag set here makes the All
        /// editors' resulting ValueChanged events return early, so the summary is not pushed back
        /// onto the sides.
        /// </summary>
        private void UpdateAllControlsValue()
        {
            var alreadyChanging = mModifyingAllControlValue;
            mModifyingAllControlValue = true;
            try
            {
                //
                // color
                //
                if (HasCommonValues(mLeftBorderColorCombo, mTopBorderColorCombo, mRightBorderColorCombo,
                        mBottomBorderColorCombo))
                {
                    // Reading the left editor is enough because all four sides matched.
                    mAllBorderColorCombo.PropertyValue = mLeftBorderColorCombo.PropertyValue;
                }
                else
                {
                    // When the sides disagree the summary is cleared rather than showing one
                    // side's value.
                    mAllBorderColorCombo.Reset();
                }

                //
                // style
                //
                if (HasCommonValues(mLeftBorderStyleCombo, mTopBorderStyleCombo, mRightBorderStyleCombo,
                        mBottomBorderStyleCombo))
                {
                    mAllBorderStyleCombo.PropertyValue = mLeftBorderStyleCombo.PropertyValue;
                }
                else
                {
                    mAllBorderStyleCombo.Reset();
                }

                //
                // unit
                //
                if (HasCommonValues(mLeftBorderWidthUnitCombo, mTopBorderWidthUnitCombo, mRightBorderWidthUnitCombo,
                        mBottomBorderWidthUnitCombo))
                {
                    mAllBorderWidthUnitCombo.PropertyValue = mLeftBorderWidthUnitCombo.PropertyValue;
                }
                else
                {
                    mAllBorderWidthUnitCombo.Reset();
                }
            }
            finally
            {
                // Restoring the saved value rather than false keeps an enclosing caller's guard in
                // force.
                mModifyingAllControlValue = alreadyChanging;
            }
        }

        /// <summary>
        /// Handles the event triggered when the control's properties have changed.
        /// </summary>
        private void Controls_Valuechanged(object sender, System.EventArgs e)
        {
            // Ignores changes during data loading and changes caused by this class's own
            // propagation.
            if (InInitialize || mModifyingAllControlValue)
                return;

            if (sender == mAllBorderColorCombo)
            {
                var alreadyChanging = mModifyingAllControlValue;
                mModifyingAllControlValue = true;
                try
                {
                    // The value is read once and written to all four sides; each write raises that
                    // side's ValueChanged, which returns at the flag check above instead of
                    // rebuilding the summary.
                    var borderValue = mAllBorderColorCombo.PropertyValue;
                    mLeftBorderColorCombo.PropertyValue = borderValue;
                    mTopBorderColorCombo.PropertyValue = borderValue;
                    mRightBorderColorCombo.PropertyValue = borderValue;
                    mBottomBorderColorCombo.PropertyValue = borderValue;
                }
                finally
                {
                    mModifyingAllControlValue = alreadyChanging;
                }
            }
            else if (sender == mAllBorderStyleCombo)
            {
                var alreadyChanging = mModifyingAllControlValue;
                mModifyingAllControlValue = true;
                try
                {
                    var borderValue = mAllBorderStyleCombo.PropertyValue;
                    mLeftBorderStyleCombo.PropertyValue = borderValue;
                    mTopBorderStyleCombo.PropertyValue = borderValue;
                    mRightBorderStyleCombo.PropertyValue = borderValue;
                    mBottomBorderStyleCombo.PropertyValue = borderValue;
                }
                finally
                {
                    mModifyingAllControlValue = alreadyChanging;
                }
            }
            else if (sender == mAllBorderWidthUnitCombo)
            {
                var alreadyChanging = mModifyingAllControlValue;
                mModifyingAllControlValue = true;
                try
                {
                    // The width editor starts from its selected combo item instead of its full
                    // PropertyValue.
                    string borderValue = mAllBorderWidthUnitCombo.SelectedComboItem;
                    // Only when the selected item is the unit key and the left side already has
                    // that same item selected does the full PropertyValue get copied; in every
                    // other case the bare selected item is written to the four sides.
                    if (borderValue == mAllBorderWidthUnitCombo.UnitKey &&
                        (borderValue == mLeftBorderWidthUnitCombo.SelectedComboItem))
                    {
                        borderValue = mAllBorderWidthUnitCombo.PropertyValue;
                    }
                    mLeftBorderWidthUnitCombo.PropertyValue = borderValue;
                    mTopBorderWidthUnitCombo.PropertyValue = borderValue;
                    mRightBorderWidthUnitCombo.PropertyValue = borderValue;
                    mBottomBorderWidthUnitCombo.PropertyValue = borderValue;
                }
                finally
                {
                    mModifyingAllControlValue = alreadyChanging;
                }
            }
            else
            {
                // A side editor changed, so only the summaries are recomputed; the other sides are
                // left untouched.
                UpdateAllControlsValue();
            }
        }

        /// <summary>
        /// Same test as HasCommonValues but on PropertySource; zero or one editor counts as common.
        /// </summary>
        private bool HasCommonSources(params InheritedPropertyControl[] controls)
        {
            var allCommon = true;
            if (controls.Length > 1)
            {
                var commonSource = controls[0].PropertySource;
                foreach (var control in controls)
                {
                    if (commonSource != control.PropertySource)
                    {
                        allCommon = false;
                        break;
                    }
                }
            }

            return allCommon;
        }

        /// <summary>
        /// Rebuilds the three All sources from the side editors under the source guard, so the All
        /// editors' ValueSourceChanged events do not push the summary back onto the sides.
        /// </summary>
        private void UpdateAllControlsSource()
        {
            var alreadyChanging = mModifyingAllControlSource;
            mModifyingAllControlSource = true;
            try
            {
                //
                // color
                //
                if (HasCommonSources(mLeftBorderColorCombo, mTopBorderColorCombo, mRightBorderColorCombo,
                        mBottomBorderColorCombo))
                {
                    mAllBorderColorCombo.PropertySource = mLeftBorderColorCombo.PropertySource;
                }
                else
                {
                    // Undefined marks a summary whose four sides have mixed sources, e.g. two
                    // Inherited and two set on the item itself.
                    mAllBorderColorCombo.PropertySource = ValueSource.Undefined;
                }

                //
                // style
                //
                if (HasCommonSources(mLeftBorderStyleCombo, mTopBorderStyleCombo, mRightBorderStyleCombo,
                        mBottomBorderStyleCombo))
                {
                    mAllBorderStyleCombo.PropertySource = mLeftBorderStyleCombo.PropertySource;
                }
                else
                {
                    mAllBorderStyleCombo.PropertySource = ValueSource.Undefined;
                }

                //
                // unit
                //
                if (HasCommonSources(mLeftBorderWidthUnitCombo, mTopBorderWidthUnitCombo, mRightBorderWidthUnitCombo,
                        mBottomBorderWidthUnitCombo))
                {
                    mAllBorderWidthUnitCombo.PropertySource = mLeftBorderWidthUnitCombo.PropertySource;
                }
                else
                {
                    mAllBorderWidthUnitCombo.PropertySource = ValueSource.Undefined;
                }
            }
            finally
            {
                // Restores the previous guard so nested source updates keep an outer caller's
                // setting.
                mModifyingAllControlSource = alreadyChanging;
            }
        }

        /// <summary>
        /// Handles the event triggered when the value source for the control has changed.
        /// </summary>
        private void Controls_ValueSourceChanged(object sender, System.EventArgs e)
        {
            // Mirrors the value handler: skipped while initializing or while this class is
            // propagating sources.
            if (InInitialize || mModifyingAllControlSource)
                return;

            if (sender == mAllBorderColorCombo)
            {
                var alreadyChanging = mModifyingAllControlSource;
                mModifyingAllControlSource = true;
                try
                {
                    // Each side write raises that side's ValueSourceChanged, which returns early
                    // because the source flag is set.
                    var borderValue = mAllBorderColorCombo.PropertySource;
                    mLeftBorderColorCombo.PropertySource = borderValue;
                    mTopBorderColorCombo.PropertySource = borderValue;
                    mRightBorderColorCombo.PropertySource = borderValue;
                    mBottomBorderColorCombo.PropertySource = borderValue;
                }
                finally
                {
                    mModifyingAllControlSource = alreadyChanging;
                }
            }
            else if (sender == mAllBorderStyleCombo)
            {
                var alreadyChanging = mModifyingAllControlSource;
                mModifyingAllControlSource = true;
                try
                {
                    var borderValue = mAllBorderStyleCombo.PropertySource;
                    mLeftBorderStyleCombo.PropertySource = borderValue;
                    mTopBorderStyleCombo.PropertySource = borderValue;
                    mRightBorderStyleCombo.PropertySource = borderValue;
                    mBottomBorderStyleCombo.PropertySource = borderValue;
                }
                finally
                {
                    mModifyingAllControlSource = alreadyChanging;
                }
            }
            else if (sender == mAllBorderWidthUnitCombo)
            {
                var alreadyChanging = mModifyingAllControlSource;
                mModifyingAllControlSource = true;
                try
                {
                    // Unlike the value branch, the width source is copied as it stands with no
                    // special handling.
                    var borderValue = mAllBorderWidthUnitCombo.PropertySource;
                    mLeftBorderWidthUnitCombo.PropertySource = borderValue;
                    mTopBorderWidthUnitCombo.PropertySource = borderValue;
                    mRightBorderWidthUnitCombo.PropertySource = borderValue;
                    mBottomBorderWidthUnitCombo.PropertySource = borderValue;
                }
                finally
                {
                    mModifyingAllControlSource = alreadyChanging;
                }
            }
            else
            {
                // A side's source changed, so only the All summaries are refreshed.
                UpdateAllControlsSource();
            }
        }

        //
        //  ISupportInitialize implementation
        //
        #region ISupportInitialize Members

        public void BeginInit()
        {
        }

        /// <summary>
        /// Runs after the designer has set properties such as PropertyPrefix, so the side property
        /// names built here reflect it; the tab captions come from the localized Strings resources.
        /// </summary>
        public void EndInit()
        {
            mTabControl.Tabs["All"].Text = SyveTia.Publish.UserInterface.Resources.Strings.All;
            mTabControl.Tabs["Left"].Text = SyveTia.Publish.UserInterface.Resources.Strings.Left;
            mTabControl.Tabs["Top"].Text = SyveTia.Publish.UserInterface.Resources.Strings.Top;
            mTabControl.Tabs["Right"].Text = SyveTia.Publish.UserInterface.Resources.Strings.Right;
            mTabControl.Tabs["Bottom"].Text = SyveTia.Publish.UserInterface.Resources.Strings.Bottom;
            // The Left tab is selected here; clearing InInitialize later switches the selection to
            // All.
            mTabControl.Tabs["Left"].Selected = true;

            var propPrefix = string.Empty;
			// Example: PropertyPrefix "table" gives "table-" and names like
			// "table-border-left-width"; the empty default gives "border-left-width".
			if (mPropertyPrefix != string.Empty)
			{
				propPrefix = mPropertyPrefix + "-";
			}
			// Only the twelve side editors are renamed; the All editors keep their designer names
			// and PersistValue false, acting purely through the sides.
			mLeftBorderWidthUnitCombo.PropertyName = propPrefix + "border-left-width";
			mTopBorderWidthUnitCombo.PropertyName = propPrefix + "border-top-width";
			mRightBorderWidthUnitCombo.PropertyName = propPrefix + "border-right-width";
			mBottomBorderWidthUnitCombo.PropertyName = propPrefix + "border-bottom-width";
			mLeftBorderColorCombo.PropertyName = propPrefix + "border-left-color";
			mTopBorderColorCombo.PropertyName = propPrefix + "border-top-color";
			mRightBorderColorCombo.PropertyName = propPrefix + "border-right-color";
			mBottomBorderColorCombo.PropertyName = propPrefix + "border-bottom-color";
			mLeftBorderStyleCombo.PropertyName = propPrefix + "border-left-style";
			mTopBorderStyleCombo.PropertyName = propPrefix + "border-top-style";
			mRightBorderStyleCombo.PropertyName = propPrefix + "border-right-style";
			mBottomBorderStyleCombo.PropertyName = propPrefix + "border-bottom-style";
		}

		#endregion

	}

}
