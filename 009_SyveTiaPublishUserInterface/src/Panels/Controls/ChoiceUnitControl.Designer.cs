using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using SyveTia.Publish.Core;
using SyveTia.Publish.Core.FormatTraitInfo;
using SyveTia.Publish.UserInterface.Panels.Controls;
using SyveTia.Publish.UserInterface.Resources;
using EditorValidationEventArgs=Infragistics.Win.EditorValidationEventArgs;

namespace SyveTia.Publish.UserInterface.Panels.Controls
{
    /// <summary>
    /// A UserControl that implements the ChoiceUnit control. There are two separate entities used in this control: the combo box
    /// and the combo editor. The combo box holds units (such as pixels, inches, etc) and the combo editor holds keywords, like
    /// "center", "left", etc. 
    /// </summary>
	public class ChoiceUnitControl : UnitEditor
	{
		#region Data Members
        
        /// <summary>
        /// This is where the name of the unit class is stored. Usually it is "units". If you do not want this control
        /// to contain any units in the combo box, you can set this value to be some nonsensical string.
        /// </summary>
        private string mUnitKey = "%custom%";
		/// <summary>
		/// This combo editor is where the keywords, such as "left", "right", etc are stored.
		/// </summary>		
		private Infragistics.Win.UltraWinEditors.UltraComboEditor mComboEditor;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		#endregion

        #region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="ChoiceUnitControl"/> class.
		/// </summary>
		public ChoiceUnitControl() 
			: base()
		{
			InitializeComponent();
			mComboEditor.EnabledChanged += new System.EventHandler(ComboEditor_EnabledChanged);
			mInnerControls.Add(mComboEditor);
		}
        #endregion
        
        #region Override Methods
		/// <summary>
		/// Gets or sets the value of the property. Overriding properties need to set and return
		/// the appropriate value for the property they are editing.
		/// </summary>
		/// <value></value>
		public override string PropertyValue
		{
			get
			{
				string retVal = GetValue(); //this base call gets the value out of the edit box and combo box
				return retVal;			
			}
			set
			{
				SetValue(value); //this base call sets the value of the edit box and combo box
			}
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Gets or sets the combo editor value that stands for a custom unit value.
		/// </summary>
		[DefaultValue("%custom%"), System.ComponentModel.Category("Publisher")]
		public string UnitKey
		{
			get { return mUnitKey; }
			set
			{
				UpdateUnitControl(mComboEditor.Enabled);
				mUnitKey = value;
			}
		}

		/// <summary>
		/// Gets the value of the combo editor, which contains values such as "left", "right", etc.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string SelectedComboItem
		{
			get
			{
				return (string) mComboEditor.Value; 
			}
		}

		/// <summary>
		/// Used for conditioning the input in the value of InnerControlsEnabled.
		/// </summary>
		[System.ComponentModel.Category("Publisher")]
		public override bool InnerControlsEnabled
		{
			get	{ return base.InnerControlsEnabled;	}
			set 
			{
				base.InnerControlsEnabled = value;
				UpdateUnitControl(value);
			}
		}

		/// <summary>
		/// Gets or sets the width of the combo editor.
		/// </summary>
		/// <value>
		/// The width of the combo editor.
		/// </value>
		[System.ComponentModel.Category("Publisher"), System.ComponentModel.Localizable(true)]
		public int ComboEditorWidth
		{
			get { return mComboEditor.Width; }
			set { mComboEditor.Width = value; }
		}
        #endregion

		#region Dispose

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
        protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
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
			this.mComboEditor = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
			((System.ComponentModel.ISupportInitialize)(this.mEditControl)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.mUnitCombo)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.mComboEditor)).BeginInit();
			this.SuspendLayout();
			// 
			// mEditControl
			// 
			this.mEditControl.Location = new System.Drawing.Point(88, 0);
			this.mEditControl.Name = "mEditControl";
			this.mEditControl.Size = new System.Drawing.Size(0, 25);
			this.mEditControl.TabIndex = 1;
			// 
			// mUnitCombo
			// 
			this.mUnitCombo.Location = new System.Drawing.Point(-48, 0);
			this.mUnitCombo.Name = "mUnitCombo";
			this.mUnitCombo.Size = new System.Drawing.Size(48, 25);
			this.mUnitCombo.TabIndex = 2;
			// 
			// mComboEditor
			// 
			this.mComboEditor.Dock = System.Windows.Forms.DockStyle.Left;
			this.mComboEditor.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
			this.mComboEditor.Location = new System.Drawing.Point(0, 0);
			this.mComboEditor.Name = "mComboEditor";
			this.mComboEditor.Size = new System.Drawing.Size(88, 25);
			this.mComboEditor.TabIndex = 0;
			this.mComboEditor.ValueChanged += new System.EventHandler(this.Combo_ValueChanged);
			// 
			// ChoiceUnitControl
			// 
			this.Controls.Add(this.mComboEditor);
			this.Name = "ChoiceUnitControl";
			this.Size = new System.Drawing.Size(0, 25);
			this.Controls.SetChildIndex(this.mComboEditor, 0);
			this.Controls.SetChildIndex(this.mUnitCombo, 0);
			this.Controls.SetChildIndex(this.mEditControl, 0);
			((System.ComponentModel.ISupportInitialize)(this.mEditControl)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.mUnitCombo)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.mComboEditor)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#region Override Methods
		/// <summary>
		/// Called to initialize the property control when it is selected.
		/// </summary>
		/// <param name="values">An <see cref="T:System.Collections.IDictionary"/> of key/value pairs In this dictionary is everything the property panel will need to initialize. Check the description of PropertyKeys to see what it will have.</param>
		/// <returns>
		/// True if initialization was successful, false if it was not.
		/// </returns>
		public override bool Initialize(IDictionary values)
		{
			base.Initialize(values);
			IRuleTrait formatTrait = values[PropertyKeys.FormatTrait] as IRuleTrait;
		    
            //Populate the mComboEditor (the combo responsible for things like "Left", "Center", "Right", etc)
			if(formatTrait != null)
			{
				this.mComboEditor.Items.Clear();
				this.mComboEditor.Items.Add("%custom%", SyveTia.Publish.UserInterface.Resources.Strings.Custom);
				foreach (IFormatTraitClass traitClass in formatTrait.Classes.Values)
				{
					if (traitClass.Name != "units")
					{
						foreach (IClassItem classItem in traitClass.ClassItems)
						{
							this.mComboEditor.Items.Add(classItem.Name, classItem.DisplayName);
						}
				}
			}
			}

			string propVal = string.Empty;
			if (values.Contains(PropertyKeys.Value)) propVal = values[PropertyKeys.Value].ToString(); 
			SetValue(propVal);

			UpdateUnitControl(mComboEditor.Enabled);

			return true;
		}

		/// <summary>
		/// This method takes a string (e.g. "10px") and extracts the numeric value as well as the unit type ("px") and initializes the
		/// editing box to the numeric value (10) and configures the combo box to hold value indicating the unit type ("px").
		/// </summary>
		/// <param name="value">
		/// The value to be save in the value edit box.
		/// </param>
		/// <returns>
		/// If the value is shown, true is returned. If not false is returned.
		/// </returns>
		protected override bool SetValue(string value)
		{
			bool retVal = base.SetValue(value);
            if (retVal)
            {
                mComboEditor.Value = mUnitKey;
            }
            else
            {
                foreach (Infragistics.Win.ValueListItem item in mComboEditor.Items)
				    {
					    if (item.DataValue.ToString() == value)
					    {
						    mComboEditor.SelectedItem = item;
						    retVal = true;
						    break;
					    }
				    }
            }
            if (mEditControl.Focused)
                mEditControl.SelectionStart = mEditControl.Text.Length;

			return retVal;
		}

		/// <summary>
		/// This method extracts the user-entered number from the mEditControl control, figures the units from the combo box
		/// and returns a value like "10px".
		/// </summary>
		/// <returns>
		/// A value like "10px".
		/// </returns>
		protected override string GetValue()
		{
			string val = string.Empty;
			if (mComboEditor.Value != null && (string) mComboEditor.Value != mUnitKey)
			{
				val = (string) mComboEditor.Value;
			}
            else
            {
				val = base.GetValue ();
            }
			return val;
		}

		/// <summary>
		/// Causes the property editor to reset its own value and the underlying property value.
		/// </summary>
		public override void Reset()
		{
			base.Reset ();
            SetValue(string.Empty);
		}
		#endregion
                

		/// <summary>
		/// Updates the enabled state of the unit combo box.
		/// </summary>
		/// <param name="enable">True if the unit combo box should be enabled</param>
		private void UpdateUnitControl(bool enable)
		{
			mUnitCombo.Enabled = enable && ((string) mComboEditor.Value == mUnitKey);
            mEditControl.Enabled = mUnitCombo.Enabled;
		}

		/// <summary>
		/// Called when a value has been changed in the combo editor.
		/// </summary>
		/// <param name="sender">unused</param>
		/// <param name="e">unused</param>
		private void Combo_ValueChanged(object sender, System.EventArgs e)
		{
			UpdateUnitControl(mComboEditor.Enabled);
			if (!this.InInitialize)
			{
				//Notify the forms that a value has changed
				NotifyValueChanged();
				Save();
			}
		}

		/// <summary>
		/// Called when the enabled state of the combo box editor has changed.
		/// </summary>
		/// <param name="sender">unused</param>
		/// <param name="e">unused</param>
		private void ComboEditor_EnabledChanged(object sender, EventArgs e)
		{
			UpdateUnitControl(mComboEditor.Enabled);
		}
    }
}
