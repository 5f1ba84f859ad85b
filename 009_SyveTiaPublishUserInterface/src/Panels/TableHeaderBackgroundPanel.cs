/*
 * Builds a Windows Forms panel for editing table header background settings. Its editors cover a
 * color, an image with repeat, attachment and horizontal/vertical position, a period, and an
 * "alternate" set with its own color, image options, period and context. InitializeComponent
 * creates Infragistics group boxes and labels, nests the editors inside them, and gives each
 * editor a PropertyName string. Layout and label text come from the resource file through
 * ApplyResources.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using SyveTia.Publish.UserInterface.Panels.Controls;
using Infragistics.Win.Misc;

namespace SyveTia.Publish.UserInterface.Panels
{
	[PropertyPanel( "thead-background" )]
	public class TableHeaderBackgroundPanel : PanelBase
	{
		public override string Category
		{
			get
			{
				return "Background";
			}
		}

		public TableHeaderBackgroundPanel()
		{
			// Every child control and its PropertyName is created here, so this call must finish
			// before the panel is used.
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Each group box's layout is suspended before its children are added and resumed at the
		/// end, so the positions applied from resources are not recalculated for every added
		/// control.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TableHeaderBackgroundPanel));
            Infragistics.Win.Appearance appearance78 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance79 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance84 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance80 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance98 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance115 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance85 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance93 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance116 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance95 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance96 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance97 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance99 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance102 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance100 = new Infragistics.Win.Appearance();
            this.ultraGroupBox1 = new Infragistics.Win.Misc.UltraGroupBox();
            this.colorEditor1 = new SyveTia.Publish.UserInterface.Panels.Controls.ColorEditor();
            this.ultraLabel6 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraGroupBox2 = new Infragistics.Win.Misc.UltraGroupBox();
            this.fileSelector1 = new SyveTia.Publish.UserInterface.Panels.Controls.FileSelector();
            this.ultraGroupBox3 = new Infragistics.Win.Misc.UltraGroupBox();
            this.choiceUnitControl1 = new SyveTia.Publish.UserInterface.Panels.Controls.ChoiceUnitControl();
            this.ultraLabel4 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel5 = new Infragistics.Win.Misc.UltraLabel();
            this.choiceUnitControl3 = new SyveTia.Publish.UserInterface.Panels.Controls.ChoiceUnitControl();
            this.choiceSelector2 = new SyveTia.Publish.UserInterface.Panels.Controls.ChoiceSelector();
            this.choiceSelector1 = new SyveTia.Publish.UserInterface.Panels.Controls.ChoiceSelector();
            this.ultraLabel2 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel3 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel13 = new Infragistics.Win.Misc.UltraLabel();
            this.numberEditor1 = new SyveTia.Publish.UserInterface.Panels.Controls.NumberEditor();
            this.choiceUnitControl2 = new SyveTia.Publish.UserInterface.Panels.Controls.ChoiceUnitControl();
            this.ultraLabel7 = new Infragistics.Win.Misc.UltraLabel();
            this.colorEditor2 = new SyveTia.Publish.UserInterface.Panels.Controls.ColorEditor();
            this.ultraGroupBox4 = new Infragistics.Win.Misc.UltraGroupBox();
            this.fileSelector2 = new SyveTia.Publish.UserInterface.Panels.Controls.FileSelector();
            this.ultraGroupBox5 = new Infragistics.Win.Misc.UltraGroupBox();
            this.choiceUnitControl4 = new SyveTia.Publish.UserInterface.Panels.Controls.ChoiceUnitControl();
            this.ultraLabel8 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel9 = new Infragistics.Win.Misc.UltraLabel();
            this.choiceUnitControl5 = new SyveTia.Publish.UserInterface.Panels.Controls.ChoiceUnitControl();
            this.choiceSelector3 = new SyveTia.Publish.UserInterface.Panels.Controls.ChoiceSelector();
            this.choiceSelector4 = new SyveTia.Publish.UserInterface.Panels.Controls.ChoiceSelector();
            this.ultraLabel10 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel11 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel12 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel15 = new Infragistics.Win.Misc.UltraLabel();
            this.numberEditor2 = new SyveTia.Publish.UserInterface.Panels.Controls.NumberEditor();
            this.ultraGroupBox6 = new Infragistics.Win.Misc.UltraGroupBox();
            this.ultraGroupBox7 = new Infragistics.Win.Misc.UltraGroupBox();
            this.ultraLabel14 = new Infragistics.Win.Misc.UltraLabel();
            this.choiceSelector5 = new SyveTia.Publish.UserInterface.Panels.Controls.ChoiceSelector();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).BeginInit();
            this.ultraGroupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox2)).BeginInit();
            this.ultraGroupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox3)).BeginInit();
            this.ultraGroupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox4)).BeginInit();
            this.ultraGroupBox4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox5)).BeginInit();
            this.ultraGroupBox5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox6)).BeginInit();
            this.ultraGroupBox6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox7)).BeginInit();
            this.ultraGroupBox7.SuspendLayout();
            this.SuspendLayout();
            // 
            // ultraGroupBox1
            // 
            this.ultraGroupBox1.BorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.Etched;
            this.ultraGroupBox1.Controls.Add(this.colorEditor1);
            this.ultraGroupBox1.Controls.Add(this.ultraLabel6);
            resources.ApplyResources(this.ultraGroupBox1, "ultraGroupBox1");
            this.ultraGroupBox1.Name = "ultraGroupBox1";
            this.ultraGroupBox1.SupportThemes = false;
            // 
            // colorEditor1
            // 
            this.colorEditor1.BackColor = Color.Transparent;
            resources.ApplyResources(this.colorEditor1, "colorEditor1");
            this.colorEditor1.Name = "colorEditor1";
            this.colorEditor1.PropertyName = "thead-background-color";
            // 
            // ultraLabel6
            // 
            appearance78.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.ultraLabel6.Appearance = appearance78;
            resources.ApplyResources(this.ultraLabel6, "ultraLabel6");
            this.ultraLabel6.Name = "ultraLabel6";
            // 
            // ultraGroupBox2
            // 
            this.ultraGroupBox2.BorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.Etched;
            this.ultraGroupBox2.Controls.Add(this.fileSelector1);
            this.ultraGroupBox2.Controls.Add(this.ultraGroupBox3);
            this.ultraGroupBox2.Controls.Add(this.choiceSelector2);
            this.ultraGroupBox2.Controls.Add(this.choiceSelector1);
            this.ultraGroupBox2.Controls.Add(this.ultraLabel2);
            this.ultraGroupBox2.Controls.Add(this.ultraLabel1);
            this.ultraGroupBox2.Controls.Add(this.ultraLabel3);
            resources.ApplyResources(this.ultraGroupBox2, "ultraGroupBox2");
            this.ultraGroupBox2.Name = "ultraGroupBox2";
            this.ultraGroupBox2.SupportThemes = false;
            // 
            // fileSelector1
            // 
            this.fileSelector1.BackColor = Color.Transparent;
            resources.ApplyResources(this.fileSelector1, "fileSelector1");
            this.fileSelector1.Name = "fileSelector1";
            this.fileSelector1.PropertyName = "thead-background-image";
            // 
            // ultraGroupBox3
            // 
            this.ultraGroupBox3.BorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.Top;
            this.ultraGroupBox3.Controls.Add(this.choiceUnitControl1);
            this.ultraGroupBox3.Controls.Add(this.ultraLabel4);
            this.ultraGroupBox3.Controls.Add(this.ultraLabel5);
            this.ultraGroupBox3.Controls.Add(this.choiceUnitControl3);
            resources.ApplyResources(this.ultraGroupBox3, "ultraGroupBox3");
            this.ultraGroupBox3.Name = "ultraGroupBox3";
            this.ultraGroupBox3.SupportThemes = false;
            // 
            // choiceUnitControl1
            // 
            this.choiceUnitControl1.BackColor = Color.Transparent;
            resources.ApplyResources(this.choiceUnitControl1, "choiceUnitControl1");
            this.choiceUnitControl1.Name = "choiceUnitControl1";
            this.choiceUnitControl1.PropertyName = "thead-background-position-horizontal";
            // 
            // ultraLabel4
            // 
            appearance79.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.ultraLabel4.Appearance = appearance79;
            resources.ApplyResources(this.ultraLabel4, "ultraLabel4");
            this.ultraLabel4.Name = "ultraLabel4";
            // 
            // ultraLabel5
            // 
            appearance84.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.ultraLabel5.Appearance = appearance84;
            resources.ApplyResources(this.ultraLabel5, "ultraLabel5");
            this.ultraLabel5.Name = "ultraLabel5";
            // 
            // choiceUnitControl3
            // 
            this.choiceUnitControl3.BackColor = Color.Transparent;
            resources.ApplyResources(this.choiceUnitControl3, "choiceUnitControl3");
            this.choiceUnitControl3.Name = "choiceUnitControl3";
            this.choiceUnitControl3.PropertyName = "thead-background-position-vertical";
            // 
            // choiceSelector2
            // 
            this.choiceSelector2.BackColor = Color.Transparent;
            resources.ApplyResources(this.choiceSelector2, "choiceSelector2");
            this.choiceSelector2.Name = "choiceSelector2";
            this.choiceSelector2.PropertyName = "thead-background-attachment";
            // 
            // choiceSelector1
            // 
            this.choiceSelector1.BackColor = Color.Transparent;
            resources.ApplyResources(this.choiceSelector1, "choiceSelector1");
            this.choiceSelector1.Name = "choiceSelector1";
            this.choiceSelector1.PropertyName = "thead-background-repeat";
            // 
            // ultraLabel2
            // 
            appearance80.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.ultraLabel2.Appearance = appearance80;
            resources.ApplyResources(this.ultraLabel2, "ultraLabel2");
            this.ultraLabel2.Name = "ultraLabel2";
            // 
            // ultraLabel1
            // 
            appearance98.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.ultraLabel1.Appearance = appearance98;
            resources.ApplyResources(this.ultraLabel1, "ultraLabel1");
            this.ultraLabel1.Name = "ultraLabel1";
            // 
            // ultraLabel3
            // 
            appearance115.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.ultraLabel3.Appearance = appearance115;
            resources.ApplyResources(this.ultraLabel3, "ultraLabel3");
            this.ultraLabel3.Name = "ultraLabel3";
            // 
            // ultraLabel13
            // 
            appearance85.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.ultraLabel13.Appearance = appearance85;
            resources.ApplyResources(this.ultraLabel13, "ultraLabel13");
            this.ultraLabel13.Name = "ultraLabel13";
            // 
            // numberEditor1
            // 
            resources.ApplyResources(this.numberEditor1, "numberEditor1");
            this.numberEditor1.Name = "numberEditor1";
            this.numberEditor1.PropertyName = "thead-background-period";
            // 
            // choiceUnitControl2
            // 
            this.choiceUnitControl2.BackColor = Color.Transparent;
            resources.ApplyResources(this.choiceUnitControl2, "choiceUnitControl2");
            this.choiceUnitControl2.Name = "choiceUnitControl2";
            // 
            // ultraLabel7
            // 
            appearance93.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.ultraLabel7.Appearance = appearance93;
            resources.ApplyResources(this.ultraLabel7, "ultraLabel7");
            this.ultraLabel7.Name = "ultraLabel7";
            // 
            // colorEditor2
            // 
            this.colorEditor2.BackColor = Color.Transparent;
            resources.ApplyResources(this.colorEditor2, "colorEditor2");
            this.colorEditor2.Name = "colorEditor2";
            this.colorEditor2.PropertyName = "thead-alternate-background-color";
            // 
            // ultraGroupBox4
            // 
            this.ultraGroupBox4.BorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.Etched;
            this.ultraGroupBox4.Controls.Add(this.ultraGroupBox5);
            this.ultraGroupBox4.Controls.Add(this.fileSelector2);
            this.ultraGroupBox4.Controls.Add(this.choiceSelector3);
            this.ultraGroupBox4.Controls.Add(this.choiceSelector4);
            this.ultraGroupBox4.Controls.Add(this.ultraLabel10);
            this.ultraGroupBox4.Controls.Add(this.ultraLabel11);
            this.ultraGroupBox4.Controls.Add(this.ultraLabel12);
            resources.ApplyResources(this.ultraGroupBox4, "ultraGroupBox4");
            this.ultraGroupBox4.Name = "ultraGroupBox4";
            this.ultraGroupBox4.SupportThemes = false;
            // 
            // fileSelector2
            // 
            this.fileSelector2.BackColor = Color.Transparent;
            resources.ApplyResources(this.fileSelector2, "fileSelector2");
            this.fileSelector2.Name = "fileSelector2";
            this.fileSelector2.PropertyName = "thead-alternate-background-image";
            // 
            // ultraGroupBox5
            // 
            this.ultraGroupBox5.BorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.Top;
            this.ultraGroupBox5.Controls.Add(this.choiceUnitControl4);
            this.ultraGroupBox5.Controls.Add(this.ultraLabel8);
            this.ultraGroupBox5.Controls.Add(this.ultraLabel9);
            this.ultraGroupBox5.Controls.Add(this.choiceUnitControl5);
            resources.ApplyResources(this.ultraGroupBox5, "ultraGroupBox5");
            this.ultraGroupBox5.Name = "ultraGroupBox5";
            this.ultraGroupBox5.SupportThemes = false;
            // 
            // choiceUnitControl4
            // 
            this.choiceUnitControl4.BackColor = Color.Transparent;
            resources.ApplyResources(this.choiceUnitControl4, "choiceUnitControl4");
            this.choiceUnitControl4.Name = "choiceUnitControl4";
            this.choiceUnitControl4.PropertyName = "thead-alternate-background-position-horizontal";
            // 
            // ultraLabel8
            // 
            appearance95.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.ultraLabel8.Appearance = appearance95;
            resources.ApplyResources(this.ultraLabel8, "ultraLabel8");
            this.ultraLabel8.Name = "ultraLabel8";
            // 
            // ultraLabel9
            // 
            appearance96.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.ultraLabel9.Appearance = appearance96;
            resources.ApplyResources(this.ultraLabel9, "ultraLabel9");
            this.ultraLabel9.Name = "ultraLabel9";
            // 
            // choiceUnitControl5
            // 
            this.choiceUnitControl5.BackColor = Color.Transparent;
            resources.ApplyResources(this.choiceUnitControl5, "choiceUnitControl5");
            this.choiceUnitControl5.Name = "choiceUnitControl5";
            this.choiceUnitControl5.PropertyName = "thead-alternate-background-position-vertical";
            // 
            // choiceSelector3
            // 
            this.choiceSelector3.BackColor = Color.Transparent;
            resources.ApplyResources(this.choiceSelector3, "choiceSelector3");
            this.choiceSelector3.Name = "choiceSelector3";
            this.choiceSelector3.PropertyName = "thead-alternate-background-attachment";
            // 
            // choiceSelector4
            // 
            this.choiceSelector4.BackColor = Color.Transparent;
            resources.ApplyResources(this.choiceSelector4, "choiceSelector4");
            this.choiceSelector4.Name = "choiceSelector4";
            this.choiceSelector4.PropertyName = "thead-alternate-background-repeat";
            // 
            // ultraLabel10
            // 
            appearance97.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.ultraLabel10.Appearance = appearance97;
            resources.ApplyResources(this.ultraLabel10, "ultraLabel10");
            this.ultraLabel10.Name = "ultraLabel10";
            // 
            // ultraLabel11
            // 
            appearance99.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.ultraLabel11.Appearance = appearance99;
            resources.ApplyResources(this.ultraLabel11, "ultraLabel11");
            this.ultraLabel11.Name = "ultraLabel11";
            // 
            // ultraLabel12
            // 
            appearance102.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.ultraLabel12.Appearance = appearance102;
            resources.ApplyResources(this.ultraLabel12, "ultraLabel12");
            this.ultraLabel12.Name = "ultraLabel12";
            // 
            // ultraLabel15
            // 
            appearance100.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.ultraLabel15.Appearance = appearance100;
            resources.ApplyResources(this.ultraLabel15, "ultraLabel15");
            this.ultraLabel15.Name = "ultraLabel15";
            // 
            // numberEditor2
            // 
            resources.ApplyResources(this.numberEditor2, "numberEditor2");
            this.numberEditor2.Name = "numberEditor2";
            this.numberEditor2.PropertyName = "thead-alternate-background-period";
            // 
            // ultraGroupBox6
            // 
            this.ultraGroupBox6.Controls.Add(this.ultraGroupBox7);
            this.ultraGroupBox6.Controls.Add(this.ultraGroupBox4);
            this.ultraGroupBox6.Controls.Add(this.ultraLabel14);
            this.ultraGroupBox6.Controls.Add(this.choiceSelector5);
            this.ultraGroupBox6.Controls.Add(this.ultraLabel13);
            this.ultraGroupBox6.Controls.Add(this.numberEditor1);
            this.ultraGroupBox6.Controls.Add(this.ultraLabel15);
            this.ultraGroupBox6.Controls.Add(this.numberEditor2);
            resources.ApplyResources(this.ultraGroupBox6, "ultraGroupBox6");
            this.ultraGroupBox6.Name = "ultraGroupBox6";
            this.ultraGroupBox6.SupportThemes = false;
            // 
            // ultraGroupBox7
            // 
            this.ultraGroupBox7.BorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.Etched;
            this.ultraGroupBox7.Controls.Add(this.ultraLabel7);
            this.ultraGroupBox7.Controls.Add(this.colorEditor2);
            resources.ApplyResources(this.ultraGroupBox7, "ultraGroupBox7");
            this.ultraGroupBox7.Name = "ultraGroupBox7";
            this.ultraGroupBox7.SupportThemes = false;
            // 
            // ultraLabel14
            // 
            appearance116.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.ultraLabel14.Appearance = appearance116;
            resources.ApplyResources(this.ultraLabel14, "ultraLabel14");
            this.ultraLabel14.Name = "ultraLabel14";
            // 
            // choiceSelector5
            // 
            this.choiceSelector5.BackColor = Color.Transparent;
            resources.ApplyResources(this.choiceSelector5, "choiceSelector5");
            this.choiceSelector5.Name = "choiceSelector5";
            this.choiceSelector5.PropertyName = "thead-alternate-background-context";
            // 
            // TableHeaderBackgroundPanel
            // 
            this.Controls.Add(this.ultraGroupBox6);
            this.Controls.Add(this.ultraGroupBox2);
            this.Controls.Add(this.ultraGroupBox1);
            resources.ApplyResources(this, "$this");
            this.Name = "TableHeaderBackgroundPanel";
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).EndInit();
            this.ultraGroupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox2)).EndInit();
            this.ultraGroupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox3)).EndInit();
            this.ultraGroupBox3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox4)).EndInit();
            this.ultraGroupBox4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox5)).EndInit();
            this.ultraGroupBox5.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox6)).EndInit();
            this.ultraGroupBox6.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox7)).EndInit();
            this.ultraGroupBox7.ResumeLayout(false);
            this.ResumeLayout(false);
		}
		#endregion

        /// <summary>
        /// These fields are assigned only in InitializeComponent. Renaming one also means renaming
        /// its resource entries, because ApplyResources looks them up by the name string passed to
        /// it.
        /// </summary>
        private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox1;
        private ColorEditor colorEditor1;
        private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox2;
        private Infragistics.Win.Misc.UltraLabel ultraLabel1;
        private ChoiceSelector choiceSelector1;
        private ChoiceSelector choiceSelector2;
        private Infragistics.Win.Misc.UltraLabel ultraLabel3;
        private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox3;
        private Infragistics.Win.Misc.UltraLabel ultraLabel4;
        private Infragistics.Win.Misc.UltraLabel ultraLabel5;
        private Infragistics.Win.Misc.UltraLabel ultraLabel6;
        private ChoiceUnitControl choiceUnitControl1;
        private ChoiceUnitControl choiceUnitControl2;
        private ChoiceUnitControl choiceUnitControl3;
        private Infragistics.Win.Misc.UltraLabel ultraLabel7;
        private ColorEditor colorEditor2;
        private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox4;
        private FileSelector fileSelector2;
        private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox5;
        private ChoiceUnitControl choiceUnitControl4;
        private Infragistics.Win.Misc.UltraLabel ultraLabel8;
        private Infragistics.Win.Misc.UltraLabel ultraLabel9;
        private ChoiceUnitControl choiceUnitControl5;
        private ChoiceSelector choiceSelector3;
        private ChoiceSelector choiceSelector4;
        private Infragistics.Win.Misc.UltraLabel ultraLabel10;
        private Infragistics.Win.Misc.UltraLabel ultraLabel11;
        private Infragistics.Win.Misc.UltraLabel ultraLabel12;
        private Infragistics.Win.Misc.UltraLabel ultraLabel13;
        private NumberEditor numberEditor1;
        private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox6;
        private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox7;
        private Infragistics.Win.Misc.UltraLabel ultraLabel14;
        private ChoiceSelector choiceSelector5;
        private Infragistics.Win.Misc.UltraLabel ultraLabel15;
        private NumberEditor numberEditor2;
        private FileSelector fileSelector1;
        private Infragistics.Win.Misc.UltraLabel ultraLabel2;
	}
}
