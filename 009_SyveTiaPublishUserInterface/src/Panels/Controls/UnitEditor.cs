/*
 * Property editor for a length, split between a numeric text box and a unit combo. SetValue parses
 * a stored string such as "12.5in" into its two parts, and GetValue joins them back with px as the
 * default unit. A key filter keeps the text numeric, and picking a unit switches AllowDecimal,
 * which trims any fraction when decimals are turned off. Changes outside initialization notify
 * subscribers and save.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using SyveTia.Common.Windows;

namespace SyveTia.Publish.UserInterface.Panels.Controls
{
	/// <summary>
	/// Summary description for UnitEditor.
	/// </summary>
	public class UnitEditor : InheritedPropertyControl
	{
		protected UltraTextEditor mEditControl;
		protected UltraComboEditor mUnitCombo;
		private bool mAllowDecimal = false;  // do not allow decimals in edit control by default

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		[DefaultValue(false)]
		public bool AllowDecimal
		{
			get { return this.mAllowDecimal; }
			set
			{
				if (this.mAllowDecimal != value)
				{
					this.mAllowDecimal = value;
					// This runs only on a real change, so turning decimals off truncates the text
					// once; a fraction typed or set while the flag is already false stays.
					OnAllowDecimalChanged();
				}
			}
		}


		public override string PropertyValue
		{
			get { return GetValue(); }
			set { this.SetValue(value); }
		}

		public UnitEditor()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			mInnerControls.Add(mUnitCombo);
			mInnerControls.Add(mEditControl);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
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
			Infragistics.Win.ValueListItem valueListItem1 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem2 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem3 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem4 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem5 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem6 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem7 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem8 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem9 = new Infragistics.Win.ValueListItem();
			this.mEditControl = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			this.mUnitCombo = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
			((System.ComponentModel.ISupportInitialize)(this.mEditControl)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.mUnitCombo)).BeginInit();
			this.SuspendLayout();
			// 
			// mEditControl
			// 
			this.mEditControl.AlwaysInEditMode = true;
			this.mEditControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.mEditControl.Location = new System.Drawing.Point(0, 0);
			this.mEditControl.Name = "mEditControl";
			this.mEditControl.Size = new System.Drawing.Size(87, 22);
			this.mEditControl.TabIndex = 0;
			this.mEditControl.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.EditControl_KeyPress);
			this.mEditControl.ValueChanged += new System.EventHandler(this.EditControl_ValueChanged);
			// 
			// mUnitCombo
			// 
			this.mUnitCombo.Dock = System.Windows.Forms.DockStyle.Right;
			this.mUnitCombo.DropDownStyle = Infragistics.Win.DropDownStyle.DropDown;
			valueListItem1.DataValue = "%";
			valueListItem1.DisplayText = "%";
			valueListItem2.DataValue = "cm";
			valueListItem2.DisplayText = "cm";
			valueListItem3.DataValue = "em";
			valueListItem3.DisplayText = "em";
			valueListItem4.DataValue = "ex";
			valueListItem4.DisplayText = "ex";
			valueListItem5.DataValue = "in";
			valueListItem5.DisplayText = "in";
			valueListItem6.DataValue = "mm";
			valueListItem6.DisplayText = "mm";
			valueListItem7.DataValue = "pc";
			valueListItem7.DisplayText = "pc";
			valueListItem8.DataValue = "pt";
			valueListItem8.DisplayText = "pt";
			valueListItem9.DataValue = "px";
			valueListItem9.DisplayText = "px";
			this.mUnitCombo.Items.AddRange(new Infragistics.Win.ValueListItem[] {
																					valueListItem1,
																					valueListItem2,
																					valueListItem3,
																					valueListItem4,
																					valueListItem5,
																					valueListItem6,
																					valueListItem7,
																					valueListItem8,
																					valueListItem9});
			this.mUnitCombo.Location = new System.Drawing.Point(87, 0);
			this.mUnitCombo.Name = "mUnitCombo";
			this.mUnitCombo.Size = new System.Drawing.Size(49, 22);
			this.mUnitCombo.SortStyle = Infragistics.Win.ValueListSortStyle.Ascending;
			this.mUnitCombo.TabIndex = 1;
			this.mUnitCombo.ValueChanged += new System.EventHandler(this.UnitCombo_ValueChanged);
			// 
			// UnitEditor
			// 
			this.Controls.Add(this.mEditControl);
			this.Controls.Add(this.mUnitCombo);
			this.Name = "UnitEditor";
			((System.ComponentModel.ISupportInitialize)(this.mEditControl)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.mUnitCombo)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		public override bool Initialize(IDictionary values)
		{
			base.Initialize(values);

			string value = string.Empty;
			if (values.Contains(PropertyKeys.Value))
			{
				value = values[PropertyKeys.Value].ToString();
			}

			SetValue(value);
			return true;
		}

		private void EditControl_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Digits, Enter, Tab and Backspace always pass; any other key is swallowed with an
			// error beep unless one of the two exceptions below applies.
			if (!char.IsDigit(e.KeyChar) &&
				e.KeyChar != (char)13 /*enter*/ &&
				e.KeyChar != (char)9 /*tab*/ &&
				e.KeyChar != (char)8 /*backspace*/)
			{
				// A point passes only when decimals are allowed, the text has no point yet and the
				// caret is after any minus sign, e.g. in "-5" the point can go at position 1 or
				// later but not at 0.
				if (e.KeyChar == '.' && this.ShouldAllowDecimal() && this.mEditControl.Focused &&
					this.CanPlaceDecimalAtPos(this.mEditControl.SelectionStart)) 
					return;
            
				if (e.KeyChar == '-' && this.mEditControl.Focused
					&& this.mEditControl.SelectionStart == 0) 
					return;

				e.Handled = true;
				Sound.MessageBeep(Sound.MessageBeepType.MB_ICONERROR);
			}
		}

		protected virtual bool SetValue(string value)
		{
			bool b = false;
			// Null leaves both parts untouched and returns false; an empty string clears both and
			// returns true.
			if (value == null)
			{
				return b;
			}

			if (value == string.Empty)
			{
				mEditControl.Value = value;
				mUnitCombo.Value = value;
				b = true;
				return b;
			}

			StringBuilder num = new StringBuilder();
			int i=0;
			// The leading run of digits, points and minus signs becomes the number, e.g. for
			// "12.5in" the loop stops with i at 4, so "12.5" is the number and "in" is the unit.
			for (i=0; i<value.Length; i++)
			{
				char c = value[i];
				if (!char.IsDigit(c) && c != '.' && c != '-')
				{
					break;
				}
				num.Append(c);
			}
			mEditControl.Value = num.ToString();

			// set combo
			if (num.Length > 0)
			{
				string s = value.Substring(i, value.Length - i);
				if (s == null || s == string.Empty)
				{
					// A bare number such as "12" gets the px unit.
					s = "px";
				}
				mUnitCombo.Value = s;
				b = true;
			}
				
			else
			{
				// With no leading number, as in "auto", the text box is cleared and the combo
				// emptied, and the method returns false.
				mUnitCombo.Value = null;
			}
			return b;
		}

		protected virtual string GetValue()
		{
			// outputs a string of the editControl text and the ComboBox Value i.e., "72in"

			if (mEditControl.Text.Trim().Length > 0)
			{
				// Blank text gives an empty string; otherwise a missing unit falls back to px,
				// e.g. "72" with no unit gives "72px".
				string unit = (mUnitCombo.Value != null) ? mUnitCombo.Value.ToString() : "px";
				return string.Format("{0}{1}", mEditControl.Text, unit);
			}
			return string.Empty;
		}

		private void EditControl_ValueChanged(object sender, System.EventArgs e)
		{
			if (!this.InInitialize)
			{
				this.NotifyValueChanged();
				this.Save();
			}
		}

		private void UnitCombo_ValueChanged(object sender, System.EventArgs e)
		{
			if (mUnitCombo.Value != null)
            {
                // Only in, cm and em turn decimals on, and a cleared combo keeps the current
                // setting. Because SetValue fills the number before the unit, a whole-number unit
                // chosen here can trim the fraction just written when decimals were on, e.g.
                // "12.5px" becomes "12".
                AllowDecimal = AllowsDecimal(mUnitCombo.Value.ToString());
            }
			if (!this.InInitialize)
			{
				this.NotifyValueChanged();
				this.Save();
			}
		}

		private bool AllowsDecimal(string s)
		{
			return (s == "in" || s == "cm" || s == "em");
		}

		private void OnAllowDecimalChanged()
		{
			if (this.mAllowDecimal == false)
			{
				string newNum = this.mEditControl.Text;

				int decimalPos = newNum.IndexOf('.');
				if (decimalPos >= 0)
				{
					newNum = newNum.Substring(0, decimalPos);
					this.mEditControl.Text = newNum;
				}
			}
		}

		private bool ShouldAllowDecimal()
		{
			return ((this.mAllowDecimal == true) && (this.mEditControl.Text.IndexOf(".") < 0));
		}

		private bool CanPlaceDecimalAtPos(int decPos)
		{
			int negPos  = this.mEditControl.Text.IndexOf('-');
			// IndexOf gives -1 when there is no minus sign, so any caret position qualifies then.
			return ((this.mEditControl.Text.IndexOf('.') < 0) && (decPos > negPos));
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			if ((this.mEditControl != null) && (this.Height != this.mEditControl.Height))
			{
				this.Height = this.mEditControl.Height;
			}
			base.OnSizeChanged(e);
		}
	}
}
