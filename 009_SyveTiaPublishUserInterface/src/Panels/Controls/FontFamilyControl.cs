using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Infragistics.Win.UltraWinEditors;

namespace SyveTia.Publish.UserInterface.Panels.Controls
{
	/// <summary>
	/// A property control for entering a font family, with a button that opens a font family picker
	/// </summary>
	public class FontFamilyControl : SyveTia.Publish.UserInterface.Panels.Controls.InheritedPropertyControl
	{
		#region Controls

		private Infragistics.Win.UltraWinEditors.UltraTextEditor mTextEdit;

		#endregion Controls

		#region Member Variables

		private System.ComponentModel.IContainer components = null;

		#endregion Member Variables

		#region Properties

		/// <summary>
		/// Overridden; Gets or sets the property value
		/// </summary>
		public override string PropertyValue
		{
			get
			{
				// Reading returns the displayed text while writing sets the editor value, so a
				// value that has not been committed yet is still what Save stores.
				return mTextEdit.Text;
			}
			set
			{
				mTextEdit.Value = value;
			}
		}

		#endregion Properties

		#region Methods

		#region Constructor

		/// <summary>
		/// Initializes an instance of <see cref="FontFamilyControl" />
		/// </summary>
		public FontFamilyControl()
		{
			InitializeComponent();

			//Register child controls of this control here
			mInnerControls.Add(mTextEdit);
			// Clears the container style inherited from the user control base, so this control is
			// not treated as a container of its own.
			this.SetStyle(ControlStyles.ContainerControl, false);
		}

		#endregion Constructor

		#region Overrides

		/// <summary>
		/// Overridden. Performs clean-up before disposal.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && (components != null) )
			{
				components.Dispose();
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
			Infragistics.Win.UltraWinEditors.EditorButton editorButton1 = new Infragistics.Win.UltraWinEditors.EditorButton();
			this.mTextEdit = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			((System.ComponentModel.ISupportInitialize)(this.mTextEdit)).BeginInit();
			this.SuspendLayout();
			// 
			// mTextEdit
			// 
			this.mTextEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			editorButton1.Text = "...";
			this.mTextEdit.ButtonsRight.Add(editorButton1);
			this.mTextEdit.Location = new System.Drawing.Point(0, 0);
			this.mTextEdit.Name = "mTextEdit";
			this.mTextEdit.Size = new System.Drawing.Size(184, 22);
			this.mTextEdit.TabIndex = 0;
			this.mTextEdit.EditorButtonClick += new Infragistics.Win.UltraWinEditors.EditorButtonEventHandler(this.Button_Click);
			this.mTextEdit.ValueChanged += new System.EventHandler(this.TextEdit_ValueChanged);
			// 
			// FontFamilyControl
			// 
			this.Controls.Add(this.mTextEdit);
			this.Name = "FontFamilyControl";
			this.Size = new System.Drawing.Size(184, 22);
			((System.ComponentModel.ISupportInitialize)(this.mTextEdit)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion Designer Methods

		#endregion Methods

		#region Event Handlers

		/// <summary>
		/// Opens the font family picker and applies the chosen font family
		/// </summary>
		private void Button_Click(object sender, Infragistics.Win.UltraWinEditors.EditorButtonEventArgs e)
		{
			using(FontFamilyPickerForm picker = new FontFamilyPickerForm())
			{
				picker.Value = mTextEdit.Text;
				// Any result other than Cancel applies the pick. Assigning Value raises
				// ValueChanged, which notifies listeners and saves to the rule.
				if(picker.ShowDialog(this.FindForm()) != DialogResult.Cancel)
				{
					mTextEdit.Value = picker.Value;
				}
			}
		}

		private void TextEdit_ValueChanged(object sender, System.EventArgs e)
		{
			// Values loaded during initialization are not echoed back to the rule.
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
			// The control's height is locked to the text editor's height. The inequality check
			// stops the height assignment from re-entering this handler without end.
			if(mTextEdit != null && this.Height != mTextEdit.Height)
			{
				this.Height = mTextEdit.Height;
			}
			base.OnSizeChanged (e);
		}
		#endregion Event Handlers
	}
}
