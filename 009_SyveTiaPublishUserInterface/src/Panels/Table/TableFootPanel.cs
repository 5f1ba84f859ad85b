/*
 * Builds the table-foot property panel with the same layout as the table-body panel: a
 * vertical-alignment selector, four padding editors and a border editor in rounded group boxes,
 * bound by name to "tfoot-" properties or the prefix "tfoot". The InInitialize flag is passed on
 * to the border editor.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SyveTia.Publish.UserInterface.Panels.Controls;

namespace SyveTia.Publish.UserInterface.Panels.Table
{
    /// <summary>
    /// Registers the panel under the key "table-foot".
    /// </summary>
    [PropertyPanel("table-foot")]
    public class TableFootPanel : PanelBase
	{
        private Infragistics.Win.Misc.UltraGroupBox mAlignmentGroup;
    	private SyveTia.Publish.UserInterface.Panels.Controls.ChoiceSelector choiceSelector1;
    	private Infragistics.Win.Misc.UltraLabel ultraLabel9;
    	private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox1;
    	private SyveTia.Publish.UserInterface.Panels.Controls.ChoiceUnitControl mPaddingLeft;
    	private SyveTia.Publish.UserInterface.Panels.Controls.ChoiceUnitControl mPaddingTop;
    	private SyveTia.Publish.UserInterface.Panels.Controls.ChoiceUnitControl mPaddingRight;
    	private SyveTia.Publish.UserInterface.Panels.Controls.ChoiceUnitControl mPaddingBottom;
    	private Infragistics.Win.Misc.UltraLabel ultraLabel1;
    	private Infragistics.Win.Misc.UltraLabel ultraLabel2;
    	private Infragistics.Win.Misc.UltraLabel ultraLabel3;
    	private Infragistics.Win.Misc.UltraLabel ultraLabel4;
    	private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox3;
    	private SyveTia.Publish.UserInterface.Panels.BorderControl borderControl1;
        private IContainer components;
		protected override bool InInitialize
		{
			get
			{
				return base.InInitialize;
			}
			set
			{
				// Reads borderControl1, so this setter is only usable after InitializeComponent
				// has created it.
				borderControl1.InInitialize = value;
				base.InInitialize = value;
			}
		}

		public TableFootPanel()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

        /// <summary>
        /// Only property bindings and label alignment are set in code; layout and text are taken
        /// from resources.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SyveTia.Publish.UserInterface.Panels.Table.TableFootPanel));
            Infragistics.Win.Appearance ultraLabel9_Appearance = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance mpaddingLeft_Label_Appearance = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance mpaddingTop_Label_Appearance = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance mpaddingRight_Label_Appearance = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance mpaddingBottom_Label_Appearance = new Infragistics.Win.Appearance();
            this.mAlignmentGroup = new Infragistics.Win.Misc.UltraGroupBox();
            this.choiceSelector1 = new SyveTia.Publish.UserInterface.Panels.Controls.ChoiceSelector();
            this.ultraLabel9 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraGroupBox1 = new Infragistics.Win.Misc.UltraGroupBox();
            this.mPaddingLeft = new SyveTia.Publish.UserInterface.Panels.Controls.ChoiceUnitControl();
            this.mPaddingTop = new SyveTia.Publish.UserInterface.Panels.Controls.ChoiceUnitControl();
            this.mPaddingRight = new SyveTia.Publish.UserInterface.Panels.Controls.ChoiceUnitControl();
            this.mPaddingBottom = new SyveTia.Publish.UserInterface.Panels.Controls.ChoiceUnitControl();
            this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel2 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel3 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel4 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraGroupBox3 = new Infragistics.Win.Misc.UltraGroupBox();
            this.borderControl1 = new SyveTia.Publish.UserInterface.Panels.BorderControl();
            ((System.ComponentModel.ISupportInitialize)(this.mAlignmentGroup)).BeginInit();
            this.mAlignmentGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).BeginInit();
            this.ultraGroupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox3)).BeginInit();
            this.ultraGroupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.borderControl1)).BeginInit();
            this.SuspendLayout();
            // 
            // mAlignmentGroup
            // 
            this.mAlignmentGroup.BorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.Rounded1;
            this.mAlignmentGroup.Controls.Add(this.choiceSelector1);
            this.mAlignmentGroup.Controls.Add(this.ultraLabel9);
            resources.ApplyResources(this.mAlignmentGroup, "mAlignmentGroup");
            this.mAlignmentGroup.Name = "mAlignmentGroup";
            this.mAlignmentGroup.SupportThemes = false;
            // 
            // choiceSelector1
            // 
            this.choiceSelector1.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.choiceSelector1, "choiceSelector1");
            this.choiceSelector1.Name = "choiceSelector1";
            this.choiceSelector1.PropertyName = "tfoot-vertical-align";
            // 
            // ultraLabel9
            // 
            ultraLabel9_Appearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.ultraLabel9.Appearance = ultraLabel9_Appearance;
            resources.ApplyResources(this.ultraLabel9, "ultraLabel9");
            this.ultraLabel9.Name = "ultraLabel9";
            // 
            // ultraGroupBox1
            // 
            this.ultraGroupBox1.BorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.Rounded1;
            this.ultraGroupBox1.Controls.Add(this.mPaddingLeft);
            this.ultraGroupBox1.Controls.Add(this.mPaddingTop);
            this.ultraGroupBox1.Controls.Add(this.mPaddingRight);
            this.ultraGroupBox1.Controls.Add(this.mPaddingBottom);
            this.ultraGroupBox1.Controls.Add(this.ultraLabel1);
            this.ultraGroupBox1.Controls.Add(this.ultraLabel2);
            this.ultraGroupBox1.Controls.Add(this.ultraLabel3);
            this.ultraGroupBox1.Controls.Add(this.ultraLabel4);
            resources.ApplyResources(this.ultraGroupBox1, "ultraGroupBox1");
            this.ultraGroupBox1.Name = "ultraGroupBox1";
            this.ultraGroupBox1.SupportThemes = false;
            // 
            // mPaddingLeft
            // 
            resources.ApplyResources(this.mPaddingLeft, "mPaddingLeft");
            this.mPaddingLeft.Name = "mPaddingLeft";
            this.mPaddingLeft.PropertyName = "tfoot-padding-left";
            // 
            // mPaddingTop
            // 
            resources.ApplyResources(this.mPaddingTop, "mPaddingTop");
            this.mPaddingTop.Name = "mPaddingTop";
            this.mPaddingTop.PropertyName = "tfoot-padding-top";
            // 
            // mPaddingRight
            // 
            resources.ApplyResources(this.mPaddingRight, "mPaddingRight");
            this.mPaddingRight.Name = "mPaddingRight";
            this.mPaddingRight.PropertyName = "tfoot-padding-right";
            // 
            // mPaddingBottom
            // 
            resources.ApplyResources(this.mPaddingBottom, "mPaddingBottom");
            this.mPaddingBottom.Name = "mPaddingBottom";
            this.mPaddingBottom.PropertyName = "tfoot-padding-bottom";
            // 
            // ultraLabel1
            // 
            mpaddingLeft_Label_Appearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.ultraLabel1.Appearance = mpaddingLeft_Label_Appearance;
            resources.ApplyResources(this.ultraLabel1, "ultraLabel1");
            this.ultraLabel1.Name = "ultraLabel1";
            // 
            // ultraLabel2
            // 
            mpaddingTop_Label_Appearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.ultraLabel2.Appearance = mpaddingTop_Label_Appearance;
            resources.ApplyResources(this.ultraLabel2, "ultraLabel2");
            this.ultraLabel2.Name = "ultraLabel2";
            // 
            // ultraLabel3
            // 
            mpaddingRight_Label_Appearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.ultraLabel3.Appearance = mpaddingRight_Label_Appearance;
            resources.ApplyResources(this.ultraLabel3, "ultraLabel3");
            this.ultraLabel3.Name = "ultraLabel3";
            // 
            // ultraLabel4
            // 
            mpaddingBottom_Label_Appearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.ultraLabel4.Appearance = mpaddingBottom_Label_Appearance;
            resources.ApplyResources(this.ultraLabel4, "ultraLabel4");
            this.ultraLabel4.Name = "ultraLabel4";
            // 
            // ultraGroupBox3
            // 
            this.ultraGroupBox3.BorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.Rounded1;
            this.ultraGroupBox3.Controls.Add(this.borderControl1);
            resources.ApplyResources(this.ultraGroupBox3, "ultraGroupBox3");
            this.ultraGroupBox3.Name = "ultraGroupBox3";
            this.ultraGroupBox3.SupportThemes = false;
            // 
            // borderControl1
            // 
            resources.ApplyResources(this.borderControl1, "borderControl1");
            this.borderControl1.Name = "borderControl1";
            this.borderControl1.PropertyPrefix = "tfoot";
            // 
            // TableFootPanel
            // 
            this.Controls.Add(this.ultraGroupBox1);
            this.Controls.Add(this.mAlignmentGroup);
            this.Controls.Add(this.ultraGroupBox3);
            resources.ApplyResources(this, "$this");
            this.Name = "TableFootPanel";
            ((System.ComponentModel.ISupportInitialize)(this.mAlignmentGroup)).EndInit();
            this.mAlignmentGroup.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).EndInit();
            this.ultraGroupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox3)).EndInit();
            this.ultraGroupBox3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.borderControl1)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
