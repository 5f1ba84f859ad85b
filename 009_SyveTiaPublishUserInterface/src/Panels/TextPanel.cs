/*
 * A Windows Forms panel with the key "Text" that lays out text-style editors in six rounded
 * Infragistics group boxes. Each ColorEditor, ChoiceSelector, ChoiceUnitControl or UnitEditor gets
 * a PropertyName string with a CSS-like property name, such as "color", "line-height" or
 * "text-decoration-underline". Label text, positions and sizes come from the class's resources
 * through ComponentResourceManager.ApplyResources rather than from code, so layout edits belong in
 * the resource file.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Infragistics.Win;
using SyveTia.Publish.UserInterface.Panels.Controls;

namespace SyveTia.Publish.UserInterface.Panels
{
	[PropertyPanel("Text")]
	public class TextPanel : PanelBase
	{
		#region designer member variables declaration
		private Infragistics.Win.Misc.UltraLabel ultraLabel1;
		private SyveTia.Publish.UserInterface.Panels.Controls.ColorEditor colorEditor1;
		private Infragistics.Win.Misc.UltraLabel ultraLabel2;
		private SyveTia.Publish.UserInterface.Panels.Controls.ChoiceSelector choiceSelector1;
		private Infragistics.Win.Misc.UltraLabel ultraLabel3;
		private SyveTia.Publish.UserInterface.Panels.Controls.ChoiceUnitControl choiceUnitControl1;
		private SyveTia.Publish.UserInterface.Panels.Controls.ChoiceUnitControl choiceUnitControl2;
		private Infragistics.Win.Misc.UltraLabel ultraLabel4;
		private SyveTia.Publish.UserInterface.Panels.Controls.ChoiceSelector choiceSelector2;
		private Infragistics.Win.Misc.UltraLabel ultraLabel5;
		private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox1;
		private Infragistics.Win.Misc.UltraLabel ultraLabel6;
		private SyveTia.Publish.UserInterface.Panels.Controls.ColorEditor colorEditor2;
		private SyveTia.Publish.UserInterface.Panels.Controls.ChoiceSelector choiceSelector3;
		private Infragistics.Win.Misc.UltraLabel ultraLabel7;
		private Infragistics.Win.Misc.UltraLabel ultraLabel8;
		private SyveTia.Publish.UserInterface.Panels.Controls.ChoiceSelector choiceSelector4;
		private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox2;
		private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox3;
		private Infragistics.Win.Misc.UltraLabel ultraLabel9;
		private SyveTia.Publish.UserInterface.Panels.Controls.UnitEditor unitEditor1;
		private SyveTia.Publish.UserInterface.Panels.Controls.ChoiceSelector choiceSelector5;
		private Infragistics.Win.Misc.UltraLabel ultraLabel10;
		private SyveTia.Publish.UserInterface.Panels.Controls.ChoiceSelector choiceSelector6;
		private Infragistics.Win.Misc.UltraLabel ultraLabel11;
		private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox4;
		private Infragistics.Win.Misc.UltraLabel ultraLabel12;
		private SyveTia.Publish.UserInterface.Panels.Controls.ChoiceUnitControl choiceUnitControl3;
		private Infragistics.Win.Misc.UltraLabel ultraLabel13;
		private Infragistics.Win.Misc.UltraLabel ultraLabel14;
		private SyveTia.Publish.UserInterface.Panels.Controls.ChoiceSelector choiceSelector8;
		private Infragistics.Win.Misc.UltraLabel ultraLabel15;
		private SyveTia.Publish.UserInterface.Panels.Controls.ChoiceSelector choiceSelector9;
		/// <summary>
		/// Holds the "direction" and "unicode-bidi" selectors with their labels.
		/// </summary>
		private Infragistics.Win.Misc.UltraGroupBox mUnicodeGroup;
		/// <summary>
		/// Edits "text-transform" and sits in ultraGroupBox5 beside the "color" and "white-space"
		/// editors.
		/// </summary>
		private SyveTia.Publish.UserInterface.Panels.Controls.ChoiceSelector mTextTranformCombo;
		private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox5;
		private Infragistics.Win.Misc.UltraLabel ultraLabel16;
		private SyveTia.Publish.UserInterface.Panels.Controls.ChoiceSelector choiceSelector7;
		/// <summary>
		/// Dispose releases this container only when it is non-null.
		/// </summary>
		private System.ComponentModel.IContainer components;

		#endregion

		#region constructors
		/// <summary>
		/// The child controls exist only after InitializeComponent runs, so no member may touch
		/// them before this call.
		/// </summary>
		public TextPanel()
		{
			InitializeComponent();
		}
		#endregion

		#region methods
		/// <summary>
		/// The container is disposed only on explicit disposal, not from a finalizer. The base call
		/// always runs and disposes the child controls.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		/// <summary>
		/// Group boxes and the panel get BeginInit and SuspendLayout before any resources are
		/// applied, then EndInit and ResumeLayout in the same order at the end. Any new container
		/// needs the same pair, or its layout runs halfway through setup.
		/// </summary>
		private void InitializeComponent()
		{
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TextPanel));
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance18 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance19 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance20 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance21 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance22 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance23 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance24 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
			this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
			this.colorEditor1 = new SyveTia.Publish.UserInterface.Panels.Controls.ColorEditor();
			this.ultraLabel2 = new Infragistics.Win.Misc.UltraLabel();
			this.choiceSelector1 = new SyveTia.Publish.UserInterface.Panels.Controls.ChoiceSelector();
			this.ultraLabel3 = new Infragistics.Win.Misc.UltraLabel();
			this.choiceUnitControl1 = new SyveTia.Publish.UserInterface.Panels.Controls.ChoiceUnitControl();
			this.choiceUnitControl2 = new SyveTia.Publish.UserInterface.Panels.Controls.ChoiceUnitControl();
			this.ultraLabel4 = new Infragistics.Win.Misc.UltraLabel();
			this.choiceSelector2 = new SyveTia.Publish.UserInterface.Panels.Controls.ChoiceSelector();
			this.ultraLabel5 = new Infragistics.Win.Misc.UltraLabel();
			this.ultraGroupBox1 = new Infragistics.Win.Misc.UltraGroupBox();
			this.ultraLabel6 = new Infragistics.Win.Misc.UltraLabel();
			this.colorEditor2 = new SyveTia.Publish.UserInterface.Panels.Controls.ColorEditor();
			this.choiceSelector3 = new SyveTia.Publish.UserInterface.Panels.Controls.ChoiceSelector();
			this.ultraLabel7 = new Infragistics.Win.Misc.UltraLabel();
			this.ultraLabel8 = new Infragistics.Win.Misc.UltraLabel();
			this.choiceSelector4 = new SyveTia.Publish.UserInterface.Panels.Controls.ChoiceSelector();
			this.ultraLabel16 = new Infragistics.Win.Misc.UltraLabel();
			this.choiceSelector7 = new SyveTia.Publish.UserInterface.Panels.Controls.ChoiceSelector();
			this.ultraGroupBox2 = new Infragistics.Win.Misc.UltraGroupBox();
			this.ultraLabel12 = new Infragistics.Win.Misc.UltraLabel();
			this.choiceUnitControl3 = new SyveTia.Publish.UserInterface.Panels.Controls.ChoiceUnitControl();
			this.ultraGroupBox3 = new Infragistics.Win.Misc.UltraGroupBox();
			this.choiceSelector5 = new SyveTia.Publish.UserInterface.Panels.Controls.ChoiceSelector();
			this.ultraLabel10 = new Infragistics.Win.Misc.UltraLabel();
			this.choiceSelector6 = new SyveTia.Publish.UserInterface.Panels.Controls.ChoiceSelector();
			this.ultraLabel11 = new Infragistics.Win.Misc.UltraLabel();
			this.unitEditor1 = new SyveTia.Publish.UserInterface.Panels.Controls.UnitEditor();
			this.ultraLabel9 = new Infragistics.Win.Misc.UltraLabel();
			this.ultraGroupBox4 = new Infragistics.Win.Misc.UltraGroupBox();
			this.ultraLabel13 = new Infragistics.Win.Misc.UltraLabel();
			this.mTextTranformCombo = new SyveTia.Publish.UserInterface.Panels.Controls.ChoiceSelector();
			this.ultraLabel14 = new Infragistics.Win.Misc.UltraLabel();
			this.choiceSelector8 = new SyveTia.Publish.UserInterface.Panels.Controls.ChoiceSelector();
			this.ultraLabel15 = new Infragistics.Win.Misc.UltraLabel();
			this.choiceSelector9 = new SyveTia.Publish.UserInterface.Panels.Controls.ChoiceSelector();
			this.mUnicodeGroup = new Infragistics.Win.Misc.UltraGroupBox();
			this.ultraGroupBox5 = new Infragistics.Win.Misc.UltraGroupBox();
			((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).BeginInit();
			this.ultraGroupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox2)).BeginInit();
			this.ultraGroupBox2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox3)).BeginInit();
			this.ultraGroupBox3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox4)).BeginInit();
			this.ultraGroupBox4.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.mUnicodeGroup)).BeginInit();
			this.mUnicodeGroup.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox5)).BeginInit();
			this.ultraGroupBox5.SuspendLayout();
			this.SuspendLayout();
			// 
			// ultraLabel1
			// 
			appearance1.TextVAlign = Infragistics.Win.VAlign.Middle;
			this.ultraLabel1.Appearance = appearance1;
			resources.ApplyResources(this.ultraLabel1, "ultraLabel1");
			this.ultraLabel1.Name = "ultraLabel1";
			// 
			// colorEditor1
			// 
			resources.ApplyResources(this.colorEditor1, "colorEditor1");
			this.colorEditor1.Name = "colorEditor1";
			this.colorEditor1.PropertyName = "color";
			// 
			// ultraLabel2
			// 
			appearance2.TextVAlign = Infragistics.Win.VAlign.Bottom;
			this.ultraLabel2.Appearance = appearance2;
			resources.ApplyResources(this.ultraLabel2, "ultraLabel2");
			this.ultraLabel2.Name = "ultraLabel2";
			// 
			// choiceSelector1
			// 
			resources.ApplyResources(this.choiceSelector1, "choiceSelector1");
			this.choiceSelector1.Name = "choiceSelector1";
			this.choiceSelector1.PropertyName = "direction";
			// 
			// ultraLabel3
			// 
			appearance3.TextVAlign = Infragistics.Win.VAlign.Bottom;
			this.ultraLabel3.Appearance = appearance3;
			resources.ApplyResources(this.ultraLabel3, "ultraLabel3");
			this.ultraLabel3.Name = "ultraLabel3";
			// 
			// choiceUnitControl1
			// 
			resources.ApplyResources(this.choiceUnitControl1, "choiceUnitControl1");
			this.choiceUnitControl1.Name = "choiceUnitControl1";
			this.choiceUnitControl1.PropertyName = "letter-spacing";
			// 
			// choiceUnitControl2
			// 
			resources.ApplyResources(this.choiceUnitControl2, "choiceUnitControl2");
			this.choiceUnitControl2.Name = "choiceUnitControl2";
			this.choiceUnitControl2.PropertyName = "line-height";
			// 
			// ultraLabel4
			// 
			appearance4.TextVAlign = Infragistics.Win.VAlign.Bottom;
			this.ultraLabel4.Appearance = appearance4;
			resources.ApplyResources(this.ultraLabel4, "ultraLabel4");
			this.ultraLabel4.Name = "ultraLabel4";
			// 
			// choiceSelector2
			// 
			resources.ApplyResources(this.choiceSelector2, "choiceSelector2");
			this.choiceSelector2.Name = "choiceSelector2";
			this.choiceSelector2.PropertyName = "text-decoration-underline";
			// 
			// ultraLabel5
			// 
			appearance5.TextVAlign = Infragistics.Win.VAlign.Bottom;
			this.ultraLabel5.Appearance = appearance5;
			resources.ApplyResources(this.ultraLabel5, "ultraLabel5");
			this.ultraLabel5.Name = "ultraLabel5";
			// 
			// ultraGroupBox1
			// 
			this.ultraGroupBox1.BorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.Rounded4;
			this.ultraGroupBox1.Controls.Add(this.choiceSelector2);
			this.ultraGroupBox1.Controls.Add(this.ultraLabel5);
			this.ultraGroupBox1.Controls.Add(this.ultraLabel6);
			this.ultraGroupBox1.Controls.Add(this.colorEditor2);
			this.ultraGroupBox1.Controls.Add(this.choiceSelector3);
			this.ultraGroupBox1.Controls.Add(this.ultraLabel7);
			this.ultraGroupBox1.Controls.Add(this.ultraLabel8);
			this.ultraGroupBox1.Controls.Add(this.choiceSelector4);
			this.ultraGroupBox1.Controls.Add(this.ultraLabel16);
			this.ultraGroupBox1.Controls.Add(this.choiceSelector7);
			resources.ApplyResources(this.ultraGroupBox1, "ultraGroupBox1");
			this.ultraGroupBox1.Name = "ultraGroupBox1";
			this.ultraGroupBox1.SupportThemes = false;
			// 
			// ultraLabel6
			// 
			appearance6.TextVAlign = Infragistics.Win.VAlign.Bottom;
			this.ultraLabel6.Appearance = appearance6;
			resources.ApplyResources(this.ultraLabel6, "ultraLabel6");
			this.ultraLabel6.Name = "ultraLabel6";
			// 
			// colorEditor2
			// 
			resources.ApplyResources(this.colorEditor2, "colorEditor2");
			this.colorEditor2.Name = "colorEditor2";
			this.colorEditor2.PropertyName = "text-decoration-underline-color";
			// 
			// choiceSelector3
			// 
			resources.ApplyResources(this.choiceSelector3, "choiceSelector3");
			this.choiceSelector3.Name = "choiceSelector3";
			this.choiceSelector3.PropertyName = "text-decoration-overline";
			// 
			// ultraLabel7
			// 
			appearance7.TextVAlign = Infragistics.Win.VAlign.Bottom;
			this.ultraLabel7.Appearance = appearance7;
			resources.ApplyResources(this.ultraLabel7, "ultraLabel7");
			this.ultraLabel7.Name = "ultraLabel7";
			// 
			// ultraLabel8
			// 
			appearance18.TextVAlign = Infragistics.Win.VAlign.Bottom;
			this.ultraLabel8.Appearance = appearance18;
			resources.ApplyResources(this.ultraLabel8, "ultraLabel8");
			this.ultraLabel8.Name = "ultraLabel8";
			// 
			// choiceSelector4
			// 
			resources.ApplyResources(this.choiceSelector4, "choiceSelector4");
			this.choiceSelector4.Name = "choiceSelector4";
			this.choiceSelector4.PropertyName = "text-decoration-line-through";
			// 
			// ultraLabel16
			// 
			appearance19.TextVAlign = Infragistics.Win.VAlign.Bottom;
			this.ultraLabel16.Appearance = appearance19;
			resources.ApplyResources(this.ultraLabel16, "ultraLabel16");
			this.ultraLabel16.Name = "ultraLabel16";
			// 
			// choiceSelector7
			// 
			resources.ApplyResources(this.choiceSelector7, "choiceSelector7");
			this.choiceSelector7.Name = "choiceSelector7";
			this.choiceSelector7.PropertyName = "blink";
			// 
			// ultraGroupBox2
			// 
			this.ultraGroupBox2.BorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.Rounded4;
			this.ultraGroupBox2.Controls.Add(this.ultraLabel3);
			this.ultraGroupBox2.Controls.Add(this.choiceUnitControl1);
			this.ultraGroupBox2.Controls.Add(this.choiceUnitControl2);
			this.ultraGroupBox2.Controls.Add(this.ultraLabel4);
			this.ultraGroupBox2.Controls.Add(this.ultraLabel12);
			this.ultraGroupBox2.Controls.Add(this.choiceUnitControl3);
			resources.ApplyResources(this.ultraGroupBox2, "ultraGroupBox2");
			this.ultraGroupBox2.Name = "ultraGroupBox2";
			this.ultraGroupBox2.SupportThemes = false;
			// 
			// ultraLabel12
			// 
			appearance20.TextVAlign = Infragistics.Win.VAlign.Bottom;
			this.ultraLabel12.Appearance = appearance20;
			resources.ApplyResources(this.ultraLabel12, "ultraLabel12");
			this.ultraLabel12.Name = "ultraLabel12";
			// 
			// choiceUnitControl3
			// 
			resources.ApplyResources(this.choiceUnitControl3, "choiceUnitControl3");
			this.choiceUnitControl3.Name = "choiceUnitControl3";
			this.choiceUnitControl3.PropertyName = "word-spacing";
			// 
			// ultraGroupBox3
			// 
			this.ultraGroupBox3.BorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.Rounded4;
			this.ultraGroupBox3.Controls.Add(this.choiceSelector5);
			this.ultraGroupBox3.Controls.Add(this.ultraLabel10);
			this.ultraGroupBox3.Controls.Add(this.choiceSelector6);
			this.ultraGroupBox3.Controls.Add(this.ultraLabel11);
			resources.ApplyResources(this.ultraGroupBox3, "ultraGroupBox3");
			this.ultraGroupBox3.Name = "ultraGroupBox3";
			this.ultraGroupBox3.SupportThemes = false;
			// 
			// choiceSelector5
			// 
			resources.ApplyResources(this.choiceSelector5, "choiceSelector5");
			this.choiceSelector5.Name = "choiceSelector5";
			this.choiceSelector5.PropertyName = "vertical-align";
			// 
			// ultraLabel10
			// 
			appearance21.TextVAlign = Infragistics.Win.VAlign.Middle;
			this.ultraLabel10.Appearance = appearance21;
			resources.ApplyResources(this.ultraLabel10, "ultraLabel10");
			this.ultraLabel10.Name = "ultraLabel10";
			// 
			// choiceSelector6
			// 
			resources.ApplyResources(this.choiceSelector6, "choiceSelector6");
			this.choiceSelector6.Name = "choiceSelector6";
			this.choiceSelector6.PropertyName = "text-align";
			// 
			// ultraLabel11
			// 
			appearance22.TextVAlign = Infragistics.Win.VAlign.Middle;
			this.ultraLabel11.Appearance = appearance22;
			resources.ApplyResources(this.ultraLabel11, "ultraLabel11");
			this.ultraLabel11.Name = "ultraLabel11";
			// 
			// unitEditor1
			// 
			resources.ApplyResources(this.unitEditor1, "unitEditor1");
			this.unitEditor1.Name = "unitEditor1";
			this.unitEditor1.PropertyName = "text-indent";
			// 
			// ultraLabel9
			// 
			appearance23.TextVAlign = Infragistics.Win.VAlign.Middle;
			this.ultraLabel9.Appearance = appearance23;
			resources.ApplyResources(this.ultraLabel9, "ultraLabel9");
			this.ultraLabel9.Name = "ultraLabel9";
			// 
			// ultraGroupBox4
			// 
			this.ultraGroupBox4.BorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.Rounded4;
			this.ultraGroupBox4.Controls.Add(this.unitEditor1);
			this.ultraGroupBox4.Controls.Add(this.ultraLabel9);
			resources.ApplyResources(this.ultraGroupBox4, "ultraGroupBox4");
			this.ultraGroupBox4.Name = "ultraGroupBox4";
			this.ultraGroupBox4.SupportThemes = false;
			// 
			// ultraLabel13
			// 
			appearance24.TextVAlign = Infragistics.Win.VAlign.Middle;
			this.ultraLabel13.Appearance = appearance24;
			resources.ApplyResources(this.ultraLabel13, "ultraLabel13");
			this.ultraLabel13.Name = "ultraLabel13";
			// 
			// mTextTranformCombo
			// 
			resources.ApplyResources(this.mTextTranformCombo, "mTextTranformCombo");
			this.mTextTranformCombo.Name = "mTextTranformCombo";
			this.mTextTranformCombo.PropertyName = "text-transform";
			// 
			// ultraLabel14
			// 
			appearance8.TextVAlign = Infragistics.Win.VAlign.Bottom;
			this.ultraLabel14.Appearance = appearance8;
			resources.ApplyResources(this.ultraLabel14, "ultraLabel14");
			this.ultraLabel14.Name = "ultraLabel14";
			// 
			// choiceSelector8
			// 
			resources.ApplyResources(this.choiceSelector8, "choiceSelector8");
			this.choiceSelector8.Name = "choiceSelector8";
			this.choiceSelector8.PropertyName = "unicode-bidi";
			// 
			// ultraLabel15
			// 
			appearance9.TextVAlign = Infragistics.Win.VAlign.Middle;
			this.ultraLabel15.Appearance = appearance9;
			resources.ApplyResources(this.ultraLabel15, "ultraLabel15");
			this.ultraLabel15.Name = "ultraLabel15";
			// 
			// choiceSelector9
			// 
			resources.ApplyResources(this.choiceSelector9, "choiceSelector9");
			this.choiceSelector9.Name = "choiceSelector9";
			this.choiceSelector9.PropertyName = "white-space";
			// 
			// mUnicodeGroup
			// 
			this.mUnicodeGroup.BorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.Rounded4;
			this.mUnicodeGroup.Controls.Add(this.ultraLabel2);
			this.mUnicodeGroup.Controls.Add(this.ultraLabel14);
			this.mUnicodeGroup.Controls.Add(this.choiceSelector8);
			this.mUnicodeGroup.Controls.Add(this.choiceSelector1);
			resources.ApplyResources(this.mUnicodeGroup, "mUnicodeGroup");
			this.mUnicodeGroup.Name = "mUnicodeGroup";
			this.mUnicodeGroup.SupportThemes = false;
			// 
			// ultraGroupBox5
			// 
			this.ultraGroupBox5.BorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.Rounded4;
			this.ultraGroupBox5.Controls.Add(this.colorEditor1);
			this.ultraGroupBox5.Controls.Add(this.ultraLabel1);
			this.ultraGroupBox5.Controls.Add(this.ultraLabel13);
			this.ultraGroupBox5.Controls.Add(this.mTextTranformCombo);
			this.ultraGroupBox5.Controls.Add(this.ultraLabel15);
			this.ultraGroupBox5.Controls.Add(this.choiceSelector9);
			resources.ApplyResources(this.ultraGroupBox5, "ultraGroupBox5");
			this.ultraGroupBox5.Name = "ultraGroupBox5";
			this.ultraGroupBox5.SupportThemes = false;
			// 
			// TextPanel
			// 
			this.Controls.Add(this.ultraGroupBox3);
			this.Controls.Add(this.ultraGroupBox2);
			this.Controls.Add(this.ultraGroupBox1);
			this.Controls.Add(this.ultraGroupBox4);
			this.Controls.Add(this.mUnicodeGroup);
			this.Controls.Add(this.ultraGroupBox5);
			resources.ApplyResources(this, "$this");
			this.Name = "TextPanel";
			((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).EndInit();
			this.ultraGroupBox1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox2)).EndInit();
			this.ultraGroupBox2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox3)).EndInit();
			this.ultraGroupBox3.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox4)).EndInit();
			this.ultraGroupBox4.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.mUnicodeGroup)).EndInit();
			this.mUnicodeGroup.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox5)).EndInit();
			this.ultraGroupBox5.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion
	}
}
