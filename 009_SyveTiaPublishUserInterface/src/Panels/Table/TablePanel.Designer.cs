namespace SyveTia.Publish.UserInterface.Panels.Table
{
    partial class TablePanel
    {
        /// <summary>
        ///  Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        ///  Clean up any resources being used.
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
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TablePanel));
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
            this.ultraGroupBox1 = new Infragistics.Win.Misc.UltraGroupBox();
            this.mPaddingLeft = new SyveTia.Publish.UserInterface.Panels.Controls.ChoiceUnitControl();
            this.mPaddingTop = new SyveTia.Publish.UserInterface.Panels.Controls.ChoiceUnitControl();
            this.mPaddingRight = new SyveTia.Publish.UserInterface.Panels.Controls.ChoiceUnitControl();
            this.mPaddingBottom = new SyveTia.Publish.UserInterface.Panels.Controls.ChoiceUnitControl();
            this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel2 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel3 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel4 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraGroupBox2 = new Infragistics.Win.Misc.UltraGroupBox();
            this.ultraLabel13 = new Infragistics.Win.Misc.UltraLabel();
            this.numberEditor2 = new SyveTia.Publish.UserInterface.Panels.Controls.NumberEditor();
            this.numberEditor3 = new SyveTia.Publish.UserInterface.Panels.Controls.NumberEditor();
            this.ultraLabel5 = new Infragistics.Win.Misc.UltraLabel();
            this.numberEditor1 = new SyveTia.Publish.UserInterface.Panels.Controls.NumberEditor();
            this.ultraLabel6 = new Infragistics.Win.Misc.UltraLabel();
            this.mAlignmentGroup = new Infragistics.Win.Misc.UltraGroupBox();
            this.choiceSelector1 = new SyveTia.Publish.UserInterface.Panels.Controls.ChoiceSelector();
            this.ultraLabel9 = new Infragistics.Win.Misc.UltraLabel();
            this.choiceSelector6 = new SyveTia.Publish.UserInterface.Panels.Controls.ChoiceSelector();
            this.ultraLabel14 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraGroupBox3 = new Infragistics.Win.Misc.UltraGroupBox();
            this.unitEditor1 = new SyveTia.Publish.UserInterface.Panels.Controls.UnitEditor();
            this.ultraLabel8 = new Infragistics.Win.Misc.UltraLabel();
            this.choiceSelector5 = new SyveTia.Publish.UserInterface.Panels.Controls.ChoiceSelector();
            this.ultraLabel12 = new Infragistics.Win.Misc.UltraLabel();
            this.choiceSelector4 = new SyveTia.Publish.UserInterface.Panels.Controls.ChoiceSelector();
            this.ultraLabel11 = new Infragistics.Win.Misc.UltraLabel();
            this.choiceSelector3 = new SyveTia.Publish.UserInterface.Panels.Controls.ChoiceSelector();
            this.ultraLabel10 = new Infragistics.Win.Misc.UltraLabel();
            this.choiceSelector2 = new SyveTia.Publish.UserInterface.Panels.Controls.ChoiceSelector();
            this.ultraLabel7 = new Infragistics.Win.Misc.UltraLabel();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).BeginInit();
            this.ultraGroupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox2)).BeginInit();
            this.ultraGroupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mAlignmentGroup)).BeginInit();
            this.mAlignmentGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox3)).BeginInit();
            this.ultraGroupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // ultraGroupBox1
            // 
            this.ultraGroupBox1.BorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.RoundedSolid;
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
            this.mPaddingLeft.PropertyName = "padding-left";
            // 
            // mPaddingTop
            // 
            resources.ApplyResources(this.mPaddingTop, "mPaddingTop");
            this.mPaddingTop.Name = "mPaddingTop";
            this.mPaddingTop.PropertyName = "padding-top";
            // 
            // mPaddingRight
            // 
            resources.ApplyResources(this.mPaddingRight, "mPaddingRight");
            this.mPaddingRight.Name = "mPaddingRight";
            this.mPaddingRight.PropertyName = "padding-right";
            // 
            // mPaddingBottom
            // 
            resources.ApplyResources(this.mPaddingBottom, "mPaddingBottom");
            this.mPaddingBottom.Name = "mPaddingBottom";
            this.mPaddingBottom.PropertyName = "padding-bottom";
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
            // ultraGroupBox2
            // 
            this.ultraGroupBox2.BorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.RoundedSolid;
            this.ultraGroupBox2.Controls.Add(this.ultraLabel13);
            this.ultraGroupBox2.Controls.Add(this.numberEditor2);
            this.ultraGroupBox2.Controls.Add(this.numberEditor3);
            this.ultraGroupBox2.Controls.Add(this.ultraLabel5);
            this.ultraGroupBox2.Controls.Add(this.numberEditor1);
            this.ultraGroupBox2.Controls.Add(this.ultraLabel6);
            resources.ApplyResources(this.ultraGroupBox2, "ultraGroupBox2");
            this.ultraGroupBox2.Name = "ultraGroupBox2";
            this.ultraGroupBox2.SupportThemes = false;
            // 
            // ultraLabel13
            // 
            appearance5.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.ultraLabel13.Appearance = appearance5;
            resources.ApplyResources(this.ultraLabel13, "ultraLabel13");
            this.ultraLabel13.Name = "ultraLabel13";
            // 
            // numberEditor2
            // 
            resources.ApplyResources(this.numberEditor2, "numberEditor2");
            this.numberEditor2.Name = "numberEditor2";
            this.numberEditor2.PropertyName = "cell-padding";
            // 
            // numberEditor3
            // 
            resources.ApplyResources(this.numberEditor3, "numberEditor3");
            this.numberEditor3.Name = "numberEditor3";
            this.numberEditor3.PropertyName = "border";
            // 
            // ultraLabel5
            // 
            appearance6.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.ultraLabel5.Appearance = appearance6;
            resources.ApplyResources(this.ultraLabel5, "ultraLabel5");
            this.ultraLabel5.Name = "ultraLabel5";
            // 
            // numberEditor1
            // 
            resources.ApplyResources(this.numberEditor1, "numberEditor1");
            this.numberEditor1.Name = "numberEditor1";
            this.numberEditor1.PropertyName = "cell-spacing";
            // 
            // ultraLabel6
            // 
            appearance7.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.ultraLabel6.Appearance = appearance7;
            resources.ApplyResources(this.ultraLabel6, "ultraLabel6");
            this.ultraLabel6.Name = "ultraLabel6";
            // 
            // mAlignmentGroup
            // 
            this.mAlignmentGroup.BorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.RoundedSolid;
            this.mAlignmentGroup.Controls.Add(this.choiceSelector1);
            this.mAlignmentGroup.Controls.Add(this.ultraLabel9);
            this.mAlignmentGroup.Controls.Add(this.choiceSelector6);
            this.mAlignmentGroup.Controls.Add(this.ultraLabel14);
            resources.ApplyResources(this.mAlignmentGroup, "mAlignmentGroup");
            this.mAlignmentGroup.Name = "mAlignmentGroup";
            this.mAlignmentGroup.SupportThemes = false;
            // 
            // choiceSelector1
            // 
            this.choiceSelector1.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.choiceSelector1, "choiceSelector1");
            this.choiceSelector1.Name = "choiceSelector1";
            this.choiceSelector1.PropertyName = "vertical-align";
            // 
            // ultraLabel9
            // 
            appearance8.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.ultraLabel9.Appearance = appearance8;
            resources.ApplyResources(this.ultraLabel9, "ultraLabel9");
            this.ultraLabel9.Name = "ultraLabel9";
            // 
            // choiceSelector6
            // 
            this.choiceSelector6.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.choiceSelector6, "choiceSelector6");
            this.choiceSelector6.Name = "choiceSelector6";
            this.choiceSelector6.PropertyName = "text-align";
            // 
            // ultraLabel14
            // 
            appearance9.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.ultraLabel14.Appearance = appearance9;
            resources.ApplyResources(this.ultraLabel14, "ultraLabel14");
            this.ultraLabel14.Name = "ultraLabel14";
            // 
            // ultraGroupBox3
            // 
            this.ultraGroupBox3.BorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.RoundedSolid;
            this.ultraGroupBox3.Controls.Add(this.unitEditor1);
            this.ultraGroupBox3.Controls.Add(this.ultraLabel8);
            this.ultraGroupBox3.Controls.Add(this.choiceSelector5);
            this.ultraGroupBox3.Controls.Add(this.ultraLabel12);
            this.ultraGroupBox3.Controls.Add(this.choiceSelector4);
            this.ultraGroupBox3.Controls.Add(this.ultraLabel11);
            this.ultraGroupBox3.Controls.Add(this.choiceSelector3);
            this.ultraGroupBox3.Controls.Add(this.ultraLabel10);
            this.ultraGroupBox3.Controls.Add(this.choiceSelector2);
            this.ultraGroupBox3.Controls.Add(this.ultraLabel7);
            resources.ApplyResources(this.ultraGroupBox3, "ultraGroupBox3");
            this.ultraGroupBox3.Name = "ultraGroupBox3";
            this.ultraGroupBox3.SupportThemes = false;
            // 
            // unitEditor1
            // 
            resources.ApplyResources(this.unitEditor1, "unitEditor1");
            this.unitEditor1.Name = "unitEditor1";
            this.unitEditor1.PropertyName = "border-spacing";
            // 
            // ultraLabel8
            // 
            appearance10.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.ultraLabel8.Appearance = appearance10;
            resources.ApplyResources(this.ultraLabel8, "ultraLabel8");
            this.ultraLabel8.Name = "ultraLabel8";
            // 
            // choiceSelector5
            // 
            this.choiceSelector5.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.choiceSelector5, "choiceSelector5");
            this.choiceSelector5.Name = "choiceSelector5";
            this.choiceSelector5.PropertyName = "table-layout";
            // 
            // ultraLabel12
            // 
            appearance11.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.ultraLabel12.Appearance = appearance11;
            resources.ApplyResources(this.ultraLabel12, "ultraLabel12");
            this.ultraLabel12.Name = "ultraLabel12";
            // 
            // choiceSelector4
            // 
            this.choiceSelector4.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.choiceSelector4, "choiceSelector4");
            this.choiceSelector4.Name = "choiceSelector4";
            this.choiceSelector4.PropertyName = "empty-cells";
            // 
            // ultraLabel11
            // 
            appearance12.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.ultraLabel11.Appearance = appearance12;
            resources.ApplyResources(this.ultraLabel11, "ultraLabel11");
            this.ultraLabel11.Name = "ultraLabel11";
            // 
            // choiceSelector3
            // 
            this.choiceSelector3.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.choiceSelector3, "choiceSelector3");
            this.choiceSelector3.Name = "choiceSelector3";
            this.choiceSelector3.PropertyName = "caption-side";
            // 
            // ultraLabel10
            // 
            appearance13.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.ultraLabel10.Appearance = appearance13;
            resources.ApplyResources(this.ultraLabel10, "ultraLabel10");
            this.ultraLabel10.Name = "ultraLabel10";
            // 
            // choiceSelector2
            // 
            this.choiceSelector2.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.choiceSelector2, "choiceSelector2");
            this.choiceSelector2.Name = "choiceSelector2";
            this.choiceSelector2.PropertyName = "border-collapse";
            // 
            // ultraLabel7
            // 
            appearance14.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.ultraLabel7.Appearance = appearance14;
            resources.ApplyResources(this.ultraLabel7, "ultraLabel7");
            this.ultraLabel7.Name = "ultraLabel7";
            // 
            // TablePanel
            // 
            this.Controls.Add(this.ultraGroupBox1);
            this.Controls.Add(this.ultraGroupBox3);
            this.Controls.Add(this.ultraGroupBox2);
            this.Controls.Add(this.mAlignmentGroup);
            resources.ApplyResources(this, "$this");
            this.Name = "TablePanel";
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).EndInit();
            this.ultraGroupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox2)).EndInit();
            this.ultraGroupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.mAlignmentGroup)).EndInit();
            this.mAlignmentGroup.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox3)).EndInit();
            this.ultraGroupBox3.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox1;
        private SyveTia.Publish.UserInterface.Panels.Controls.ChoiceUnitControl mPaddingLeft;
        private SyveTia.Publish.UserInterface.Panels.Controls.ChoiceUnitControl mPaddingTop;
        private SyveTia.Publish.UserInterface.Panels.Controls.ChoiceUnitControl mPaddingRight;
        private SyveTia.Publish.UserInterface.Panels.Controls.ChoiceUnitControl mPaddingBottom;
        private Infragistics.Win.Misc.UltraLabel ultraLabel1;
        private Infragistics.Win.Misc.UltraLabel ultraLabel2;
        private Infragistics.Win.Misc.UltraLabel ultraLabel3;
        private Infragistics.Win.Misc.UltraLabel ultraLabel4;
        private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox2;
        private Infragistics.Win.Misc.UltraLabel ultraLabel6;
        private Infragistics.Win.Misc.UltraGroupBox mAlignmentGroup;
        private SyveTia.Publish.UserInterface.Panels.Controls.ChoiceSelector choiceSelector1;
        private Infragistics.Win.Misc.UltraLabel ultraLabel9;
        private SyveTia.Publish.UserInterface.Panels.Controls.NumberEditor numberEditor1;
        private SyveTia.Publish.UserInterface.Panels.Controls.NumberEditor numberEditor2;
        private Infragistics.Win.Misc.UltraLabel ultraLabel5;
        private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox3;
        private SyveTia.Publish.UserInterface.Panels.Controls.ChoiceSelector choiceSelector2;
        private Infragistics.Win.Misc.UltraLabel ultraLabel7;
        private SyveTia.Publish.UserInterface.Panels.Controls.NumberEditor numberEditor3;
        private Infragistics.Win.Misc.UltraLabel ultraLabel8;
        private SyveTia.Publish.UserInterface.Panels.Controls.ChoiceSelector choiceSelector3;
        private Infragistics.Win.Misc.UltraLabel ultraLabel10;
        private SyveTia.Publish.UserInterface.Panels.Controls.ChoiceSelector choiceSelector5;
        private Infragistics.Win.Misc.UltraLabel ultraLabel12;
        private SyveTia.Publish.UserInterface.Panels.Controls.ChoiceSelector choiceSelector4;
        private Infragistics.Win.Misc.UltraLabel ultraLabel11;
        private SyveTia.Publish.UserInterface.Panels.Controls.UnitEditor unitEditor1;
        private Infragistics.Win.Misc.UltraLabel ultraLabel13;
        private SyveTia.Publish.UserInterface.Panels.Controls.ChoiceSelector choiceSelector6;
        private Infragistics.Win.Misc.UltraLabel ultraLabel14;
    }
}
