using System.ComponentModel;
using System.Windows.Forms;
using SyveTia.Publish.Core;
using SyveTia.Publish.Core.FormatTraitInfo;
using Infragistics.Win;


namespace SyveTia.Publish.UserInterface.Panels.Controls
{
    /// <summary>
    /// A UserControl that implements a ChoiceSelector control. A ChoiceSelector control is a combobox editor that contains one of the following:
    /// 1) a list of keywords
    /// 2) a list of IClassItems
    /// </summary>
	public class ChoiceSelector : InheritedPropertyControl
	{
		#region Data Members
		/// <summary>
		/// This combo editor holds the list of keywords or classitems.
		/// </summary>
		private Infragistics.Win.UltraWinEditors.UltraComboEditor mComboEditor;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		#endregion

		#region Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="ChoiceSelector"/> class.
		/// </summary>
		public ChoiceSelector()
		{
			InitializeComponent();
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
				string value = (string)mComboEditor.Value;
				if (value == null) value = string.Empty;				
				return value;
			}
			set 
			{
				mComboEditor.Value = value;
			}
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Defines a collection of items that will be displayed in the authoring widget.
		/// </summary>
		[Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), System.ComponentModel.Category("Publisher")]
		public ValueListItemsCollection Items
		{
			get
			{
				return this.mComboEditor.Items;
			}
		}
		#endregion

		#region Dispose

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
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
			((System.ComponentModel.ISupportInitialize)(this.mComboEditor)).BeginInit();
			this.SuspendLayout();
			// 
			// mComboEditor
			// 
			this.mComboEditor.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.mComboEditor.Location = new System.Drawing.Point(0, 0);
			this.mComboEditor.Name = "mComboEditor";
			this.mComboEditor.Size = new System.Drawing.Size(168, 22);
			this.mComboEditor.TabIndex = 0;
			this.mComboEditor.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ComboEditor_KeyDown);
			this.mComboEditor.ValueChanged += new System.EventHandler(this.Combo_ValueChanged);
			this.mComboEditor.SizeChanged += new System.EventHandler(this.ComboEditor_SizeChanged);
			// 
			// ChoiceSelector
			// 
			this.Controls.Add(this.mComboEditor);
			this.Name = "ChoiceSelector";
			this.Size = new System.Drawing.Size(168, 22);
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
		public override bool Initialize(System.Collections.IDictionary values)
		{
			base.Initialize(values);

			// Change the value of the combo box to hold the values from the current format trait
			mComboEditor.Items.Clear();
			IRuleTrait formatTrait = values[PropertyKeys.FormatTrait] as IRuleTrait;
			if (formatTrait != null)
			{
				foreach (IFormatTraitClass traitClass in formatTrait.Classes.Values)
				{
					foreach (IClassCommonValue commonValue in traitClass.CommonValues)
					{
						mComboEditor.Items.Add(commonValue.Value,	commonValue.DisplayName);
					}

					foreach (IClassItem classItem in traitClass.ClassItems)
					{
						mComboEditor.Items.Add(classItem.Name, classItem.DisplayName);
					}
				}

				mComboEditor.DropDownStyle = (formatTrait.AllowsInput ? DropDownStyle.DropDown : DropDownStyle.DropDownList);
			}
			
			string propVal = string.Empty;
			if (values.Contains(PropertyKeys.Value)) propVal = values[PropertyKeys.Value].ToString(); 
			mComboEditor.Value = propVal;
			return true;
		}

		/// <summary>
		/// The value of the property control has been changed, notify the forms that something happened.
		/// </summary>
		/// <param name="sender">
		/// Specifies the object that sent the event
		/// </param>
		/// <param name="e">
		/// Specifies the arguments of the event
		/// </param>
		private void Combo_ValueChanged(object sender, System.EventArgs e)
		{
			if (!this.InInitialize)
			{
				//Notify the forms that a value has changed
				NotifyValueChanged();
				Save();
			}
		}

		/// <summary>
		/// If the Delete key or the Back key is pressed and the item is not editable, delete the value.
		/// </summary>
		/// <param name="sender">
		/// Specifies the object that sent the event
		/// </param>
		/// <param name="e">
		/// Specifies the event arguments
		/// </param>
		private void ComboEditor_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (mComboEditor.DropDownStyle == DropDownStyle.DropDownList)
			{
				//Back: KeyEventArgs.KeyCode = 0x00000008
				//Delete: 0x0000002E
				if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
				{
					mComboEditor.Value = string.Empty;
				}
			}
		}

		/// <summary>
		/// Make the control size only as large as the combo editor
		/// </summary>
		/// <param name="sender">
		/// Specifies the object that sent the event
		/// </param>
		/// <param name="e">
		/// Specifies the event arguments
		/// </param>
		private void ComboEditor_SizeChanged(object sender, System.EventArgs e)
		{
			this.Size = this.mComboEditor.Size;
		}

		/// <summary>
		/// Causes the property editor to reset its own value and the underlying property value.
		/// </summary>
		public override void Reset()
		{
			//Clear the value
			mComboEditor.Value = string.Empty;

			base.Reset ();
		}

		/// <summary>
		/// Raises the SizeChanged event.
		/// </summary>
		/// <param name="e">
		/// An EventArgs that contains the event data
		/// </param>
		protected override void OnSizeChanged(System.EventArgs e)
		{
			if (this.mComboEditor != null)
			{
				this.mComboEditor.Size = this.Size;
			}

			base.OnSizeChanged (e);
		}
		#endregion
	}
}
