using System.Windows.Forms;
using System.ComponentModel;
using Infragistics.Win.Misc;
using System.Drawing;
using Infragistics.Win.UltraWinToolTip;
using Infragistics.Win;
using SyveTia.Publish.UserInterface.Panels.Controls;

namespace SyveTia.Publish.UserInterface.Panels.Table
{
	[PropertyPanel("table-head")] 
	public class TableHeaderPanel : PanelBase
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
		private BorderControl borderControl1;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		protected override bool InInitialize
		{
			get { return base.InInitialize; }
			set
			{
				this.borderControl1.InInitialize = value;
				base.InInitialize = value;
			}
		}

        public TableHeaderPanel()
        {
            InitializeComponent();
        }

        #region Dispose

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TableHeaderPanel));
			Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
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
			this.mAlignmentGroup.BorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.RoundedRaised;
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
			this.choiceSelector1.PropertyName = "thead-vertical-align";
			// 
			// ultraLabel9
			// 
			appearance9.TextVAlign = Infragistics.Win.VAlign.Middle;
			this.ultraLabel9.Appearance = appearance9;
			resources.ApplyResources(this.ultraLabel9, "ultraLabel9");
			this.ultraLabel9.Name = "ultraLabel9";
			// 
			// ultraGroupBox1
			// 
			this.ultraGroupBox1.BorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.RoundedRaised;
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
			this.mPaddingLeft.PropertyName = "thead-padding-left";
			// 
			// mPaddingTop
			// 
			resources.ApplyResources(this.mPaddingTop, "mPaddingTop");
			this.mPaddingTop.Name = "mPaddingTop";
			this.mPaddingTop.PropertyName = "thead-padding-top";
			// 
			// mPaddingRight
			// 
			resources.ApplyResources(this.mPaddingRight, "mPaddingRight");
			this.mPaddingRight.Name = "mPaddingRight";
			this.mPaddingRight.PropertyName = "thead-padding-right";
			// 
			// mPaddingBottom
			// 
			resources.ApplyResources(this.mPaddingBottom, "mPaddingBottom");
			this.mPaddingBottom.Name = "mPaddingBottom";
			this.mPaddingBottom.PropertyName = "thead-padding-bottom";
			// 
			// ultraLabel1
			// 
			appearance1.TextVAlign = Infragistics.Win.VAlign.Middle;
			this.ultraLabel1.Appearance = appearance1;
			resources.ApplyResources(this.ultraLabel1, "ultraLabel1");
			this.ultraLabel1.Name = "ultraLabel1";
			// 
			// ultraLabel2
			// 
			appearance2.TextVAlign = Infragistics.Win.VAlign.Middle;
			this.ultraLabel2.Appearance = appearance2;
			resources.ApplyResources(this.ultraLabel2, "ultraLabel2");
			this.ultraLabel2.Name = "ultraLabel2";
			// 
			// ultraLabel3
			// 
			appearance3.TextVAlign = Infragistics.Win.VAlign.Middle;
			this.ultraLabel3.Appearance = appearance3;
			resources.ApplyResources(this.ultraLabel3, "ultraLabel3");
			this.ultraLabel3.Name = "ultraLabel3";
			// 
			// ultraLabel4
			// 
			appearance4.TextVAlign = Infragistics.Win.VAlign.Middle;
			this.ultraLabel4.Appearance = appearance4;
			resources.ApplyResources(this.ultraLabel4, "ultraLabel4");
			this.ultraLabel4.Name = "ultraLabel4";
			// 
			// ultraGroupBox3
			// 
			this.ultraGroupBox3.BorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.RoundedRaised;
			this.ultraGroupBox3.Controls.Add(this.borderControl1);
			resources.ApplyResources(this.ultraGroupBox3, "ultraGroupBox3");
			this.ultraGroupBox3.Name = "ultraGroupBox3";
			this.ultraGroupBox3.SupportThemes = false;
			// 
			// borderControl1
			// 
			resources.ApplyResources(this.borderControl1, "borderControl1");
			this.borderControl1.Name = "borderControl1";
			this.borderControl1.PropertyPrefix = "thead";
			// 
			// TableHeaderPanel
			// 
			this.Controls.Add(this.ultraGroupBox1);
			this.Controls.Add(this.mAlignmentGroup);
			this.Controls.Add(this.ultraGroupBox3);
			resources.ApplyResources(this, "$this");
			this.Name = "TableHeaderPanel";
			((System.ComponentModel.ISupportInitialize)(this.mAlignmentGroup)).EndInit();
			this.mAlignmentGroup.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).EndInit();
			this.ultraGroupBox1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox3)).EndInit();
			this.ultraGroupBox3.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.borderControl1)).EndInit();
			this.ResumeLayout(false);

        }
        #endregion


	}

	[PropertyPanel("Cell")]
	public class CellPanel : TablePanel
	{
		public CellPanel()
		{
		}
	}
}
