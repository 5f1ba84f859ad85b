/*
 * Property editor backed by a single text editor. Initialize copies the stored value into it, and
 * edits made outside initialization raise ValueChanged and save through the inherited Save. The
 * editor is registered as an inner control so that InnerControlsEnabled toggles it, and the
 * control's height follows the editor's.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Infragistics.Win.UltraWinEditors;

namespace SyveTia.Publish.UserInterface.Panels.Controls
{
	/// <summary>
	/// Summary description for TextControl.
	/// </summary>
	public class TextControl : InheritedPropertyControl
	{
		#region  Component Designer generated code

		private Infragistics.Win.UltraWinEditors.UltraTextEditor mTextEditor;
		private System.ComponentModel.IContainer components;

		#endregion

		#region IPropertyControl Members

		public override string PropertyValue
		{
			get { return this.mTextEditor.Text; }
			set { this.mTextEditor.Value = value; }
		}

		#endregion

		public TextControl()
		{
			// This call is required by the Designer.
			InitializeComponent();

			mInnerControls.Add(mTextEditor);
			SetStyle(ControlStyles.ContainerControl, false);
		}

		/// <summary>
		/// Dispose of unmanaged resources.
		/// </summary>
		/// <param name="disposing"></param>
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
			this.mTextEditor = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			((System.ComponentModel.ISupportInitialize)(this.mTextEditor)).BeginInit();
			this.SuspendLayout();
			// 
			// mTextEditor
			// 
			this.mTextEditor.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right);
			this.mTextEditor.Location = new System.Drawing.Point(0, 0);
			this.mTextEditor.Name = "mTextEditor";
			this.mTextEditor.Size = new System.Drawing.Size(200, 22);
			this.mTextEditor.TabIndex = 0;
			this.mTextEditor.ValueChanged += new System.EventHandler(this.TextEditor_ValueChanged);
			// 
			// TextControl
			// 
			this.Controls.Add(this.mTextEditor);
			this.Name = "TextControl";
			this.Size = new System.Drawing.Size(200, 22);
			((System.ComponentModel.ISupportInitialize)(this.mTextEditor)).EndInit();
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
			// This writes Text directly after base.Initialize has already assigned the same string
			// through PropertyValue. Any change event it raises is kept from saving only if the
			// caller has called BeginInitialize.
			this.mTextEditor.Text = value;
			return true;
		}

		private void TextEditor_ValueChanged(object sender, System.EventArgs e)
		{
			if (!this.InInitialize)
			{
				this.NotifyValueChanged();
				this.Save();
			}
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			// Setting Height fires OnSizeChanged again, which finds the heights equal and stops.
			if ((this.mTextEditor != null) && (this.Height != this.mTextEditor.Height))
			{
				this.Height = this.mTextEditor.Height;
			}
			base.OnSizeChanged(e);
		}
	}
}
