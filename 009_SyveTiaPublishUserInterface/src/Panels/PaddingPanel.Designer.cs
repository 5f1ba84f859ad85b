namespace SyveTia.Publish.UserInterface.Panels
{
    partial class PaddingPanel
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PaddingPanel));
            Infragistics.Win.Appearance ultraLabel1Appearance = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance ultraLabel2Appearance = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance ultraLabel3Appearance = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance ultraLabel4Appearance = new Infragistics.Win.Appearance();
            this.ultraGroupBox1 = new Infragistics.Win.Misc.UltraGroupBox();
            this.mPaddingLeft = new SyveTia.Publish.UserInterface.Panels.Controls.ChoiceUnitControl();
            this.mPaddingTop = new SyveTia.Publish.UserInterface.Panels.Controls.ChoiceUnitControl();
            this.mPaddingRight = new SyveTia.Publish.UserInterface.Panels.Controls.ChoiceUnitControl();
            this.mPaddingBottom = new SyveTia.Publish.UserInterface.Panels.Controls.ChoiceUnitControl();
            this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel2 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel3 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel4 = new Infragistics.Win.Misc.UltraLabel();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).BeginInit();
            this.ultraGroupBox1.SuspendLayout();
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
            ultraLabel1Appearance.TextVAlign = Infragistics.Win.VAlign.Top;
            this.ultraLabel1.Appearance = ultraLabel1Appearance;
            resources.ApplyResources(this.ultraLabel1, "ultraLabel1");
            this.ultraLabel1.Name = "ultraLabel1";
            // 
            // ultraLabel2
            // 
            ultraLabel2Appearance.TextVAlign = Infragistics.Win.VAlign.Top;
            this.ultraLabel2.Appearance = ultraLabel2Appearance;
            resources.ApplyResources(this.ultraLabel2, "ultraLabel2");
            this.ultraLabel2.Name = "ultraLabel2";
            // 
            // ultraLabel3
            // 
            ultraLabel3Appearance.TextVAlign = Infragistics.Win.VAlign.Top;
            this.ultraLabel3.Appearance = ultraLabel3Appearance;
            resources.ApplyResources(this.ultraLabel3, "ultraLabel3");
            this.ultraLabel3.Name = "ultraLabel3";
            // 
            // ultraLabel4
            // 
            ultraLabel4Appearance.TextVAlign = Infragistics.Win.VAlign.Top;
            this.ultraLabel4.Appearance = ultraLabel4Appearance;
            resources.ApplyResources(this.ultraLabel4, "ultraLabel4");
            this.ultraLabel4.Name = "ultraLabel4";
            // 
            // PaddingPanel
            // 
            this.Controls.Add(this.ultraGroupBox1);
            resources.ApplyResources(this, "$this");
            this.Name = "PaddingPanel";
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).EndInit();
            this.ultraGroupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox1;
        private Infragistics.Win.Misc.UltraLabel ultraLabel1;
        private Infragistics.Win.Misc.UltraLabel ultraLabel2;
        private Infragistics.Win.Misc.UltraLabel ultraLabel3;
        private Infragistics.Win.Misc.UltraLabel ultraLabel4;
        private Controls.ChoiceUnitControl mPaddingLeft;
        private Controls.ChoiceUnitControl mPaddingTop;
        private Controls.ChoiceUnitControl mPaddingRight;
        private Controls.ChoiceUnitControl mPaddingBottom;
    }
}
