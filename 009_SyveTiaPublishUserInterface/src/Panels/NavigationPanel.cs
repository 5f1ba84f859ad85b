/*
 * Builds a Windows Forms settings panel that groups five ChoiceSelector controls, each tied by its
 * PropertyName string to one navigation or breadcrumbs setting. Text, sizes and positions come
 * from the panel's resources through ComponentResourceManager, so the designer code sets only
 * structure, borders and bindings. One group box holds the navigation top and bottom alignment
 * selectors, while the other holds the breadcrumbs separator selector plus a nested box with the
 * breadcrumbs top and bottom alignment selectors.
 */
namespace SyveTia.Publish.UserInterface.Panels {
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;
    using Infragistics.Win;
    using Infragistics.Win.Misc;
    using SyveTia.Publish.UserInterface.Panels.Controls;
    
    
    [PropertyPanel("Navigation")]
    public class NavigationPanel : PanelBase {
        /// <summary>
        /// Holds choiceSelector5 and choiceSelector6 with their labels.
        /// </summary>
        private UltraGroupBox ultraGroupBox1;
        private SyveTia.Publish.UserInterface.Panels.Controls.ChoiceSelector choiceSelector5;
        private UltraLabel ultraLabel10;
        private SyveTia.Publish.UserInterface.Panels.Controls.ChoiceSelector choiceSelector6;
        private UltraLabel ultraLabel11;
        /// <summary>
        /// Holds choiceSelector1, ultraLabel3 and the nested ultraGroupBox3.
        /// </summary>
        private UltraGroupBox ultraGroupBox2;
        private SyveTia.Publish.UserInterface.Panels.Controls.ChoiceSelector choiceSelector1;
        private UltraGroupBox ultraGroupBox3;
        private SyveTia.Publish.UserInterface.Panels.Controls.ChoiceSelector choiceSelector2;
        private UltraLabel ultraLabel1;
        private SyveTia.Publish.UserInterface.Panels.Controls.ChoiceSelector choiceSelector3;
        private UltraLabel ultraLabel2;
        private UltraLabel ultraLabel3;
        
        /// <summary>
        /// InitializeComponent never assigns this, so it stays null and Dispose skips it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        
        public NavigationPanel() {
            // Every child control and its PropertyName binding exists only after this call.
            this.InitializeComponent();
        }
        
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (((disposing == true) 
                        && (this.components != null))) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NavigationPanel));
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            this.ultraGroupBox1 = new Infragistics.Win.Misc.UltraGroupBox();
            this.choiceSelector5 = new SyveTia.Publish.UserInterface.Panels.Controls.ChoiceSelector();
            this.ultraLabel10 = new Infragistics.Win.Misc.UltraLabel();
            this.choiceSelector6 = new SyveTia.Publish.UserInterface.Panels.Controls.ChoiceSelector();
            this.ultraLabel11 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraGroupBox2 = new Infragistics.Win.Misc.UltraGroupBox();
            this.choiceSelector1 = new SyveTia.Publish.UserInterface.Panels.Controls.ChoiceSelector();
            this.ultraGroupBox3 = new Infragistics.Win.Misc.UltraGroupBox();
            this.choiceSelector2 = new SyveTia.Publish.UserInterface.Panels.Controls.ChoiceSelector();
            this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
            this.choiceSelector3 = new SyveTia.Publish.UserInterface.Panels.Controls.ChoiceSelector();
            this.ultraLabel2 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel3 = new Infragistics.Win.Misc.UltraLabel();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).BeginInit();
            this.ultraGroupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox2)).BeginInit();
            this.ultraGroupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox3)).BeginInit();
            this.ultraGroupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // ultraGroupBox1
            // 
            resources.ApplyResources(this.ultraGroupBox1, "ultraGroupBox1");
            this.ultraGroupBox1.BorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.RoundedSolid;
            this.ultraGroupBox1.Controls.Add(this.choiceSelector5);
            this.ultraGroupBox1.Controls.Add(this.ultraLabel10);
            this.ultraGroupBox1.Controls.Add(this.choiceSelector6);
            this.ultraGroupBox1.Controls.Add(this.ultraLabel11);
            this.ultraGroupBox1.Name = "ultraGroupBox1";
            this.ultraGroupBox1.SupportThemes = false;
            // 
            // choiceSelector5
            // 
            resources.ApplyResources(this.choiceSelector5, "choiceSelector5");
            this.choiceSelector5.Name = "choiceSelector5";
            this.choiceSelector5.PropertyName = "navigation-bottom-alignment";
            // 
            // ultraLabel10
            // 
            appearance1.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.ultraLabel10.Appearance = appearance1;
            resources.ApplyResources(this.ultraLabel10, "ultraLabel10");
            this.ultraLabel10.Name = "ultraLabel10";
            // 
            // choiceSelector6
            // 
            resources.ApplyResources(this.choiceSelector6, "choiceSelector6");
            this.choiceSelector6.Name = "choiceSelector6";
            this.choiceSelector6.PropertyName = "navigation-top-alignment";
            // 
            // ultraLabel11
            // 
            appearance3.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.ultraLabel11.Appearance = appearance3;
            resources.ApplyResources(this.ultraLabel11, "ultraLabel11");
            this.ultraLabel11.Name = "ultraLabel11";
            // 
            // ultraGroupBox2
            // 
            resources.ApplyResources(this.ultraGroupBox2, "ultraGroupBox2");
            this.ultraGroupBox2.Controls.Add(this.choiceSelector1);
            this.ultraGroupBox2.Controls.Add(this.ultraGroupBox3);
            this.ultraGroupBox2.Controls.Add(this.ultraLabel3);
            this.ultraGroupBox2.Name = "ultraGroupBox2";
            this.ultraGroupBox2.SupportThemes = false;
            // 
            // choiceSelector1
            // 
            resources.ApplyResources(this.choiceSelector1, "choiceSelector1");
            this.choiceSelector1.Name = "choiceSelector1";
            this.choiceSelector1.PropertyName = "breadcrumbs-separator";
            // 
            // ultraGroupBox3
            // 
            resources.ApplyResources(this.ultraGroupBox3, "ultraGroupBox3");
            this.ultraGroupBox3.BorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.RoundedSolid;
            this.ultraGroupBox3.Controls.Add(this.choiceSelector2);
            this.ultraGroupBox3.Controls.Add(this.ultraLabel1);
            this.ultraGroupBox3.Controls.Add(this.choiceSelector3);
            this.ultraGroupBox3.Controls.Add(this.ultraLabel2);
            this.ultraGroupBox3.Name = "ultraGroupBox3";
            this.ultraGroupBox3.SupportThemes = false;
            // 
            // choiceSelector2
            // 
            resources.ApplyResources(this.choiceSelector2, "choiceSelector2");
            this.choiceSelector2.Name = "choiceSelector2";
            this.choiceSelector2.PropertyName = "breadcrumbs-bottom-alignment";
            // 
            // ultraLabel1
            // 
            appearance2.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.ultraLabel1.Appearance = appearance2;
            resources.ApplyResources(this.ultraLabel1, "ultraLabel1");
            this.ultraLabel1.Name = "ultraLabel1";
            // 
            // choiceSelector3
            // 
            resources.ApplyResources(this.choiceSelector3, "choiceSelector3");
            this.choiceSelector3.Name = "choiceSelector3";
            this.choiceSelector3.PropertyName = "breadcrumbs-top-alignment";
            // 
            // ultraLabel2
            // 
            appearance4.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.ultraLabel2.Appearance = appearance4;
            resources.ApplyResources(this.ultraLabel2, "ultraLabel2");
            this.ultraLabel2.Name = "ultraLabel2";
            // 
            // ultraLabel3
            // 
            appearance5.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.ultraLabel3.Appearance = appearance5;
            resources.ApplyResources(this.ultraLabel3, "ultraLabel3");
            this.ultraLabel3.Name = "ultraLabel3";
            // 
            // NavigationPanel
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.ultraGroupBox2);
            this.Controls.Add(this.ultraGroupBox1);
            this.Name = "NavigationPanel";
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).EndInit();
            this.ultraGroupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox2)).EndInit();
            this.ultraGroupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox3)).EndInit();
            this.ultraGroupBox3.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
