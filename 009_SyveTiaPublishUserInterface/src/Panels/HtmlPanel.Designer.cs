using Infragistics.Win;
using Infragistics.Win.Misc;
namespace SyveTia.Publish.UserInterface.Panels
{
    partial class HtmlPanel 
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof (HtmlPanel));
            this.ultraLabel1 = new UltraLabel();
            this.textControl1 = new Controls.TextControl();
            this.ultraLabel2 = new UltraLabel();
            this.choiceSelector1 = new Controls.ChoiceSelector();
            this.ultraLabel3 = new UltraLabel();
            this.choiceSelector2 = new Controls.ChoiceSelector();
            this.ultraLabel4 = new UltraLabel();
            this.choiceSelector3 = new Controls.ChoiceSelector();
            this.choiceSelector4 = new Controls.ChoiceSelector();
            this.ultraLabel5 = new UltraLabel();
            this.ultraLabel6 = new UltraLabel();
            this.unitEditor1 = new Controls.UnitEditor();
            this.ultraLabel7 = new UltraLabel();
            this.unitEditor2 = new Controls.UnitEditor();
            this.ultraLabel8 = new UltraLabel();
            this.unitEditor3 = new Controls.UnitEditor();
            this.ultraLabel9 = new UltraLabel();
            this.unitEditor4 = new Controls.UnitEditor();
            this.ultraGroupBox1 = new UltraGroupBox();
            this.ultraLabel10 = new UltraLabel();
            this.textControl2 = new Controls.TextControl();
            this.ultraLabel11 = new UltraLabel();
            this.ultraLabel12 = new UltraLabel();
            this.ultraLabel13 = new UltraLabel();
            this.choiceUnitControl1 = new Controls.ChoiceUnitControl();
            this.choiceUnitControl2 = new Controls.ChoiceUnitControl();
            this.choiceUnitControl3 = new Controls.ChoiceUnitControl();
            this.choiceUnitControl4 = new Controls.ChoiceUnitControl();
            this.ultraLabel14 = new UltraLabel();
            this.ultraLabel15 = new UltraLabel();
            this.choiceSelector5 = new Controls.ChoiceSelector();
            this.ultraGroupBox2 = new UltraGroupBox();
            this.ultraGroupBox3 = new UltraGroupBox();
            this.ultraGroupBox4 = new UltraGroupBox();
            this.ultraLabel16 = new UltraLabel();
            this.choiceSelector6 = new Controls.ChoiceSelector();
            this.ultraLabel17 = new UltraLabel();
            this.choiceSelector7 = new Controls.ChoiceSelector();
            this.ultraGroupBox5 = new UltraGroupBox();
            this.ultraLabel18 = new UltraLabel();
            this.ultraLabel19 = new UltraLabel();
            this.unitEditor5 = new Controls.UnitEditor();
            this.unitEditor6 = new Controls.UnitEditor();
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
            this.SuspendLayout();
            // 
            // ultraLabel1
            // 
            this.ultraLabel1.Appearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            resources.ApplyResources(this.ultraLabel1, "ultraLabel1");
            this.ultraLabel1.Name = "ultraLabel1";
            // 
            // textControl1
            // 
            resources.ApplyResources(this.textControl1, "textControl1");
            this.textControl1.Name = "textControl1";
            this.textControl1.PropertyName = "tag";
            // 
            // ultraLabel2
            // 
            this.ultraLabel2.Appearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            resources.ApplyResources(this.ultraLabel2, "ultraLabel2");
            this.ultraLabel2.Name = "ultraLabel2";
            // 
            // choiceSelector1
            // 
            resources.ApplyResources(this.choiceSelector1, "choiceSelector1");
            this.choiceSelector1.Name = "choiceSelector1";
            this.choiceSelector1.PropertyName = "display";
            // 
            // ultraLabel3
            // 
            this.ultraLabel3.Appearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            resources.ApplyResources(this.ultraLabel3, "ultraLabel3");
            this.ultraLabel3.Name = "ultraLabel3";
            // 
            // choiceSelector2
            // 
            resources.ApplyResources(this.choiceSelector2, "choiceSelector2");
            this.choiceSelector2.Name = "choiceSelector2";
            this.choiceSelector2.PropertyName = "float";
            // 
            // ultraLabel4
            // 
            this.ultraLabel4.Appearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            resources.ApplyResources(this.ultraLabel4, "ultraLabel4");
            this.ultraLabel4.Name = "ultraLabel4";
            // 
            // choiceSelector3
            // 
            resources.ApplyResources(this.choiceSelector3, "choiceSelector3");
            this.choiceSelector3.Name = "choiceSelector3";
            this.choiceSelector3.PropertyName = "clear";
            // 
            // choiceSelector4
            // 
            resources.ApplyResources(this.choiceSelector4, "choiceSelector4");
            this.choiceSelector4.Name = "choiceSelector4";
            this.choiceSelector4.PropertyName = "position";
            // 
            // ultraLabel5
            // 
            this.ultraLabel5.Appearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            resources.ApplyResources(this.ultraLabel5, "ultraLabel5");
            this.ultraLabel5.Name = "ultraLabel5";
            // 
            // ultraLabel6
            // 
            this.ultraLabel6.Appearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            resources.ApplyResources(this.ultraLabel6, "ultraLabel6");
            this.ultraLabel6.Name = "ultraLabel6";
            // 
            // unitEditor1
            // 
            resources.ApplyResources(this.unitEditor1, "unitEditor1");
            this.unitEditor1.Name = "unitEditor1";
            this.unitEditor1.PropertyName = "left";
            // 
            // ultraLabel7
            // 
            this.ultraLabel7.Appearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            resources.ApplyResources(this.ultraLabel7, "ultraLabel7");
            this.ultraLabel7.Name = "ultraLabel7";
            // 
            // unitEditor2
            // 
            resources.ApplyResources(this.unitEditor2, "unitEditor2");
            this.unitEditor2.Name = "unitEditor2";
            this.unitEditor2.PropertyName = "right";
            // 
            // ultraLabel8
            // 
            this.ultraLabel8.Appearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            resources.ApplyResources(this.ultraLabel8, "ultraLabel8");
            this.ultraLabel8.Name = "ultraLabel8";
            // 
            // unitEditor3
            // 
            resources.ApplyResources(this.unitEditor3, "unitEditor3");
            this.unitEditor3.Name = "unitEditor3";
            this.unitEditor3.PropertyName = "top";
            // 
            // ultraLabel9
            // 
            this.ultraLabel9.Appearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            resources.ApplyResources(this.ultraLabel9, "ultraLabel9");
            this.ultraLabel9.Name = "ultraLabel9";
            // 
            // unitEditor4
            // 
            resources.ApplyResources(this.unitEditor4, "unitEditor4");
            this.unitEditor4.Name = "unitEditor4";
            this.unitEditor4.PropertyName = "bottom";
            // 
            // ultraGroupBox1
            // 
            this.ultraGroupBox1.BorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.Rectangular3D;
            this.ultraGroupBox1.Controls.Add(this.choiceSelector4);
            this.ultraGroupBox1.Controls.Add(this.ultraLabel5);
            this.ultraGroupBox1.Controls.Add(this.unitEditor4);
            this.ultraGroupBox1.Controls.Add(this.unitEditor2);
            this.ultraGroupBox1.Controls.Add(this.ultraLabel10);
            this.ultraGroupBox1.Controls.Add(this.ultraLabel11);
            this.ultraGroupBox1.Controls.Add(this.ultraLabel12);
            this.ultraGroupBox1.Controls.Add(this.ultraLabel13);
            this.ultraGroupBox1.Controls.Add(this.ultraLabel14);
            this.ultraGroupBox1.Controls.Add(this.textControl2);
            this.ultraGroupBox1.Controls.Add(this.ultraLabel3);
            this.ultraGroupBox1.Controls.Add(this.choiceSelector2);
            this.ultraGroupBox1.Controls.Add(this.ultraLabel4);
            this.ultraGroupBox1.Controls.Add(this.choiceSelector3);
            this.ultraGroupBox1.Controls.Add(this.ultraLabel2);
            this.ultraGroupBox1.Controls.Add(this.choiceSelector1);
            this.ultraGroupBox1.Controls.Add(this.unitEditor3);
            this.ultraGroupBox1.Controls.Add(this.unitEditor1);
            resources.ApplyResources(this.ultraGroupBox1, "ultraGroupBox1");
            this.ultraGroupBox1.Name = "ultraGroupBox1";
            this.ultraGroupBox1.SupportThemes = false;
            // 
            // ultraLabel10
            // 
            this.ultraLabel10.Appearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            resources.ApplyResources(this.ultraLabel10, "ultraLabel10");
            this.ultraLabel10.Name = "ultraLabel10";
            // 
            // ultraLabel11
            // 
            this.ultraLabel11.Appearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            resources.ApplyResources(this.ultraLabel11, "ultraLabel11");
            this.ultraLabel11.Name = "ultraLabel11";
            // 
            // ultraLabel12
            // 
            this.ultraLabel12.Appearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            resources.ApplyResources(this.ultraLabel12, "ultraLabel12");
            this.ultraLabel12.Name = "ultraLabel12";
            // 
            // ultraLabel13
            // 
            this.ultraLabel13.Appearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            resources.ApplyResources(this.ultraLabel13, "ultraLabel13");
            this.ultraLabel13.Name = "ultraLabel13";
            // 
            // ultraLabel14
            // 
            this.ultraLabel14.Appearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            resources.ApplyResources(this.ultraLabel14, "ultraLabel14");
            this.ultraLabel14.Name = "ultraLabel14";
            // 
            // textControl2
            // 
            resources.ApplyResources(this.textControl2, "textControl2");
            this.textControl2.Name = "textControl2";
            this.textControl2.PropertyName = "z-index";
            // 
            // ultraGroupBox2
            // 
            this.ultraGroupBox2.BorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.Rectangular3D;
            this.ultraGroupBox2.Controls.Add(this.choiceUnitControl1);
            this.ultraGroupBox2.Controls.Add(this.ultraLabel7);
            this.ultraGroupBox2.Controls.Add(this.ultraLabel8);
            this.ultraGroupBox2.Controls.Add(this.ultraLabel9);
            this.ultraGroupBox2.Controls.Add(this.ultraLabel6);
            this.ultraGroupBox2.Controls.Add(this.choiceUnitControl2);
            this.ultraGroupBox2.Controls.Add(this.choiceUnitControl3);
            this.ultraGroupBox2.Controls.Add(this.choiceUnitControl4);
            resources.ApplyResources(this.ultraGroupBox2, "ultraGroupBox2");
            this.ultraGroupBox2.Name = "ultraGroupBox2";
            this.ultraGroupBox2.SupportThemes = false;
            // 
            // choiceUnitControl1
            // 
            resources.ApplyResources(this.choiceUnitControl1, "choiceUnitControl1");
            this.choiceUnitControl1.Name = "choiceUnitControl1";
            this.choiceUnitControl1.PropertyName = "clip-left";
            // 
            // choiceUnitControl2
            // 
            resources.ApplyResources(this.choiceUnitControl2, "choiceUnitControl2");
            this.choiceUnitControl2.Name = "choiceUnitControl2";
            this.choiceUnitControl2.PropertyName = "clip-top";
            // 
            // choiceUnitControl3
            // 
            resources.ApplyResources(this.choiceUnitControl3, "choiceUnitControl3");
            this.choiceUnitControl3.Name = "choiceUnitControl3";
            this.choiceUnitControl3.PropertyName = "clip-right";
            // 
            // choiceUnitControl4
            // 
            resources.ApplyResources(this.choiceUnitControl4, "choiceUnitControl4");
            this.choiceUnitControl4.Name = "choiceUnitControl4";
            this.choiceUnitControl4.PropertyName = "clip-bottom";
            // 
            // ultraLabel15
            // 
            this.ultraLabel15.Appearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            resources.ApplyResources(this.ultraLabel15, "ultraLabel15");
            this.ultraLabel15.Name = "ultraLabel15";
            // 
            // choiceSelector5
            // 
            resources.ApplyResources(this.choiceSelector5, "choiceSelector5");
            this.choiceSelector5.Name = "choiceSelector5";
            this.choiceSelector5.PropertyName = "visibility";
            // 
            // ultraGroupBox3
            // 
            this.ultraGroupBox3.BorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.Rectangular3D;
            this.ultraGroupBox3.Controls.Add(this.ultraLabel15);
            this.ultraGroupBox3.Controls.Add(this.choiceSelector5);
            this.ultraGroupBox3.Controls.Add(this.ultraLabel1);
            this.ultraGroupBox3.Controls.Add(this.textControl1);
            resources.ApplyResources(this.ultraGroupBox3, "ultraGroupBox3");
            this.ultraGroupBox3.Name = "ultraGroupBox3";
            this.ultraGroupBox3.SupportThemes = false;
            // 
            // ultraGroupBox4
            // 
            this.ultraGroupBox4.BorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.Rectangular3D;
            this.ultraGroupBox4.Controls.Add(this.ultraLabel16);
            this.ultraGroupBox4.Controls.Add(this.choiceSelector6);
            this.ultraGroupBox4.Controls.Add(this.ultraLabel17);
            this.ultraGroupBox4.Controls.Add(this.choiceSelector7);
            resources.ApplyResources(this.ultraGroupBox4, "ultraGroupBox4");
            this.ultraGroupBox4.Name = "ultraGroupBox4";
            this.ultraGroupBox4.SupportThemes = false;
            // 
            // ultraLabel16
            // 
            this.ultraLabel16.Appearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            resources.ApplyResources(this.ultraLabel16, "ultraLabel16");
            this.ultraLabel16.Name = "ultraLabel16";
            // 
            // choiceSelector6
            // 
            resources.ApplyResources(this.choiceSelector6, "choiceSelector6");
            this.choiceSelector6.Name = "choiceSelector6";
            this.choiceSelector6.PropertyName = "cursor";
            // 
            // ultraLabel17
            // 
            this.ultraLabel17.Appearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            resources.ApplyResources(this.ultraLabel17, "ultraLabel17");
            this.ultraLabel17.Name = "ultraLabel17";
            // 
            // choiceSelector7
            // 
            resources.ApplyResources(this.choiceSelector7, "choiceSelector7");
            this.choiceSelector7.Name = "choiceSelector7";
            this.choiceSelector7.PropertyName = "overflow";
            // 
            // ultraGroupBox5
            // 
            this.ultraGroupBox5.BorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.Rectangular3D;
            this.ultraGroupBox5.Controls.Add(this.ultraLabel18);
            this.ultraGroupBox5.Controls.Add(this.ultraLabel19);
            this.ultraGroupBox5.Controls.Add(this.unitEditor5);
            this.ultraGroupBox5.Controls.Add(this.unitEditor6);
            resources.ApplyResources(this.ultraGroupBox5, "ultraGroupBox5");
            this.ultraGroupBox5.Name = "ultraGroupBox5";
            this.ultraGroupBox5.SupportThemes = false;
            // 
            // ultraLabel18
            // 
            this.ultraLabel18.Appearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            resources.ApplyResources(this.ultraLabel18, "ultraLabel18");
            this.ultraLabel18.Name = "ultraLabel18";
            // 
            // ultraLabel19
            // 
            this.ultraLabel19.Appearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            resources.ApplyResources(this.ultraLabel19, "ultraLabel19");
            this.ultraLabel19.Name = "ultraLabel19";
            // 
            // unitEditor5
            // 
            resources.ApplyResources(this.unitEditor5, "unitEditor5");
            this.unitEditor5.Name = "unitEditor5";
            this.unitEditor5.PropertyName = "height";
            // 
            // unitEditor6
            // 
            resources.ApplyResources(this.unitEditor6, "unitEditor6");
            this.unitEditor6.Name = "unitEditor6";
            this.unitEditor6.PropertyName = "width";
            // 
            // HtmlPanel
            // 
            this.Controls.Add(this.ultraGroupBox3);
            this.Controls.Add(this.ultraGroupBox2);
            this.Controls.Add(this.ultraGroupBox1);
            this.Controls.Add(this.ultraGroupBox4);
            this.Controls.Add(this.ultraGroupBox5);
            resources.ApplyResources(this, "$this");
            this.Name = "HtmlPanel";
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
            this.ResumeLayout(false);
        }

        #endregion

        private UltraLabel ultraLabel1;
        private Controls.TextControl textControl1;
        private UltraLabel ultraLabel2;
        private Controls.ChoiceSelector choiceSelector1;
        private UltraLabel ultraLabel3;
        private Controls.ChoiceSelector choiceSelector2;
        private UltraLabel ultraLabel4;
        private Controls.ChoiceSelector choiceSelector3;
        private Controls.ChoiceSelector choiceSelector4;
        private UltraLabel ultraLabel5;
        private UltraLabel ultraLabel6;
        private Controls.UnitEditor unitEditor1;
        private UltraLabel ultraLabel7;
        private Controls.UnitEditor unitEditor2;
        private UltraLabel ultraLabel8;
        private Controls.UnitEditor unitEditor3;
        private UltraLabel ultraLabel9;
        private Controls.UnitEditor unitEditor4;
        private UltraGroupBox ultraGroupBox1;
        private UltraGroupBox ultraGroupBox2;
        private UltraLabel ultraLabel10;
        private UltraLabel ultraLabel11;
        private UltraLabel ultraLabel12;
        private UltraLabel ultraLabel13;
        private Controls.ChoiceUnitControl choiceUnitControl1;
        private Controls.ChoiceUnitControl choiceUnitControl2;
        private Controls.ChoiceUnitControl choiceUnitControl3;
        private Controls.ChoiceUnitControl choiceUnitControl4;
        private UltraLabel ultraLabel14;
        private Controls.TextControl textControl2;
        private UltraLabel ultraLabel15;
        private Controls.ChoiceSelector choiceSelector5;
        private UltraGroupBox ultraGroupBox3;
        private UltraGroupBox ultraGroupBox4;
        private UltraLabel ultraLabel16;
        private Controls.ChoiceSelector choiceSelector6;
        private UltraLabel ultraLabel17;
        private Controls.ChoiceSelector choiceSelector7;
        private UltraGroupBox ultraGroupBox5;
        private UltraLabel ultraLabel18;
        private UltraLabel ultraLabel19;
        private Controls.UnitEditor unitEditor5;
        private Controls.UnitEditor unitEditor6;
    }
}
