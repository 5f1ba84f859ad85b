using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinMaskedEdit;


namespace SyveTia.Publish.UserInterface.Panels.Controls
{
	/// <summary>
	/// A control used for editing numbers
	/// </summary>
	public class NumberEditor : SyveTia.Publish.UserInterface.Panels.Controls.InheritedPropertyControl
	{
		#region Controls

		private Infragistics.Win.UltraWinEditors.UltraNumericEditor mNumericEditor;

		#endregion Controls

		#region Member Variables

		private System.ComponentModel.Container components = null;

		#endregion Member Variables

		#region Properties

		/// <summary>
		/// Overridden; Gets or sets the property values
		/// </summary>
		public override string PropertyValue
		{
			get
			{
				// An empty editor, allowed because the editor is nullable, yields an empty string,
				// which Save treats as no value. The mask "nnnn" with MinValue 0 limits input to
				// whole numbers 0 to 9999.
				string propValue = string.Empty;
				if(mNumericEditor.Value != null)
				{
					// Convert.ToString formats with the current culture.
					propValue = Convert.ToString(mNumericEditor.Value);
				}
				return propValue;
			}
			set
			{
			    // Setting Text parses the string through the mask. An empty string leaves the
			    // editor without a value.
			    mNumericEditor.Text = value;
			}
		}
		#endregion Properties

		#region Methods
		
		#region Constructor

		/// <summary>
		/// Initializes an instance of <see cref="NumberEditor" />
		/// </summary>
		public NumberEditor()
		{
			InitializeComponent();

			//Register child controls of this control here
			mInnerControls.Add(mNumericEditor);
		}

		#endregion Constructor

		#region Overrides

		/// <summary>
		/// Overridden. Performs clean-up before disposal.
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

		#endregion Overrides

		#region Designer Methods
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.mNumericEditor = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
			((System.ComponentModel.ISupportInitialize)(this.mNumericEditor)).BeginInit();
			this.SuspendLayout();
			// 
			// mNumericEditor
			// 
			this.mNumericEditor.AlwaysInEditMode = true;
			this.mNumericEditor.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.mNumericEditor.Location = new System.Drawing.Point(0, 0);
			this.mNumericEditor.MaskDisplayMode = Infragistics.Win.UltraWinMaskedEdit.MaskMode.IncludePromptChars;
			this.mNumericEditor.MaskInput = "nnnn";
			this.mNumericEditor.MinValue = 0;
			this.mNumericEditor.Name = "mNumericEditor";
			this.mNumericEditor.Nullable = true;
			this.mNumericEditor.PromptChar = ' ';
			this.mNumericEditor.Size = new System.Drawing.Size(96, 22);
			this.mNumericEditor.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.OnMouseEnter;
			this.mNumericEditor.TabIndex = 1;
			this.mNumericEditor.TabNavigation = Infragistics.Win.UltraWinMaskedEdit.MaskedEditTabNavigation.NextControl;
			this.mNumericEditor.Value = null;
			this.mNumericEditor.ValueChanged += new System.EventHandler(this.EditControl_ValueChanged);
			// 
			// NumberEditor
			// 
			this.Controls.Add(this.mNumericEditor);
			this.Name = "NumberEditor";
			this.Size = new System.Drawing.Size(96, 22);
			((System.ComponentModel.ISupportInitialize)(this.mNumericEditor)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion Designer Methods

		#region Initialize

		/// <summary>
		/// Initializes the editor control with the values.
		/// </summary>
		/// <param name="values">values</param>
		/// <returns>true or false</returns>
		public override bool Initialize(IDictionary values)
		{
			base.Initialize(values);

			//Get the value and update the control
			string propValue = string.Empty;
			if(values.Contains(PropertyKeys.Value))
			{
				// Any stored value is passed on as its ToString text. A missing key clears the
				// editor.
				propValue = values[PropertyKeys.Value].ToString();
			}
			PropertyValue = propValue;

			return true;
		}
		#endregion Initialize
		#endregion Methods

		#region Event Handlers
		private void EditControl_ValueChanged(object sender, System.EventArgs e) 
		{
			// Loading values must not save them back to the rule.
			if( InInitialize == false )
			{
				NotifyValueChanged();
				Save();
			}
		}

		/// <summary>
		/// Ensure we're sized to our child controls
		/// </summary>
		protected override void OnSizeChanged(EventArgs e)
		{
			// The control's height is locked to the numeric editor's height. The check stops the
			// assignment from re-entering this handler.
			if(mNumericEditor != null && this.Height != mNumericEditor.Height)
			{
				this.Height = mNumericEditor.Height;
			}
			base.OnSizeChanged (e);
		}
		#endregion
	}
}
