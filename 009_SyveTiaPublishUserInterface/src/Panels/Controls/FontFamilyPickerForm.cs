/*
 * Shows a fixed-size modal dialog that wraps a font editor panel between OK and Cancel buttons,
 * with its layout and text loaded from resources. The caller sets Value before ShowDialog and
 * reads it back afterwards, unless the result is Cancel. Value is stored only in the panel.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Infragistics.Win.Misc;


namespace SyveTia.Publish.UserInterface.Panels.Controls
{
	/// <summary>
	/// A modal dialog for picking a font family
	/// </summary>
	public class FontFamilyPickerForm : System.Windows.Forms.Form
	{
		#region Controls

		private SyveTia.Publish.UserInterface.Panels.Controls.FontEditorPanel mFontEditorPanel;
		private Infragistics.Win.Misc.UltraButton mCancelButton;
		private Infragistics.Win.Misc.UltraButton mOkButton;

		#endregion Controls

		#region Member Variables

		private System.ComponentModel.Container components = null;

		#endregion Member Variables

		#region Properties

		/// <summary>
		/// Gets or sets the font family value
		/// </summary>
		public string Value
		{
			// Reads and writes the panel directly, so setting Value before showing the dialog
			// preselects the current family.
			get { return mFontEditorPanel.Value; }
			set { mFontEditorPanel.Value = value; }
		}

		#endregion Properties

		#region Methods
			
		#region Constructor

		/// <summary>
		/// Initializes an instance of <see cref="FontFamilyPickerForm" />
		/// </summary>
		public FontFamilyPickerForm()
		{
			InitializeComponent();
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(SyveTia.Publish.UserInterface.Panels.Controls.FontFamilyPickerForm));
			this.mFontEditorPanel = new SyveTia.Publish.UserInterface.Panels.Controls.FontEditorPanel();
			this.mCancelButton = new Infragistics.Win.Misc.UltraButton();
			this.mOkButton = new Infragistics.Win.Misc.UltraButton();
			this.SuspendLayout();
			this.mFontEditorPanel.AccessibleDescription = resources.GetString("mFontEditorPanel.AccessibleDescription");
			this.mFontEditorPanel.AccessibleName = resources.GetString("mFontEditorPanel.AccessibleName");
			this.mFontEditorPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("mFontEditorPanel.Anchor")));
			this.mFontEditorPanel.AutoScroll = ((bool)(resources.GetObject("mFontEditorPanel.AutoScroll")));
			this.mFontEditorPanel.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("mFontEditorPanel.AutoScrollMargin")));
			this.mFontEditorPanel.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("mFontEditorPanel.AutoScrollMinSize")));
			this.mFontEditorPanel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("mFontEditorPanel.BackgroundImage")));
			this.mFontEditorPanel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("mFontEditorPanel.Dock")));
			this.mFontEditorPanel.Enabled = ((bool)(resources.GetObject("mFontEditorPanel.Enabled")));
			this.mFontEditorPanel.Font = ((System.Drawing.Font)(resources.GetObject("mFontEditorPanel.Font")));
			this.mFontEditorPanel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("mFontEditorPanel.ImeMode")));
			this.mFontEditorPanel.Location = ((System.Drawing.Point)(resources.GetObject("mFontEditorPanel.Location")));
			this.mFontEditorPanel.Name = "mFontEditorPanel";
			this.mFontEditorPanel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("mFontEditorPanel.RightToLeft")));
			this.mFontEditorPanel.Size = ((System.Drawing.Size)(resources.GetObject("mFontEditorPanel.Size")));
			this.mFontEditorPanel.TabIndex = ((int)(resources.GetObject("mFontEditorPanel.TabIndex")));
			this.mFontEditorPanel.Value = "";
			this.mFontEditorPanel.Visible = ((bool)(resources.GetObject("mFontEditorPanel.Visible")));
			this.mCancelButton.AccessibleDescription = resources.GetString("mCancelButton.AccessibleDescription");
			this.mCancelButton.AccessibleName = resources.GetString("mCancelButton.AccessibleName");
			this.mCancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("mCancelButton.Anchor")));
			this.mCancelButton.AutoSize = ((bool)(resources.GetObject("mCancelButton.AutoSize")));
			this.mCancelButton.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("mCancelButton.BackgroundImage")));
			this.mCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.mCancelButton.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("mCancelButton.Dock")));
			this.mCancelButton.Enabled = ((bool)(resources.GetObject("mCancelButton.Enabled")));
			this.mCancelButton.Font = ((System.Drawing.Font)(resources.GetObject("mCancelButton.Font")));
			this.mCancelButton.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("mCancelButton.ImeMode")));
			this.mCancelButton.Location = ((System.Drawing.Point)(resources.GetObject("mCancelButton.Location")));
			this.mCancelButton.Name = "mCancelButton";
			this.mCancelButton.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("mCancelButton.RightToLeft")));
			this.mCancelButton.Size = ((System.Drawing.Size)(resources.GetObject("mCancelButton.Size")));
			this.mCancelButton.TabIndex = ((int)(resources.GetObject("mCancelButton.TabIndex")));
			this.mCancelButton.Text = resources.GetString("mCancelButton.Text");
			this.mCancelButton.Visible = ((bool)(resources.GetObject("mCancelButton.Visible")));
			this.mCancelButton.Click += new System.EventHandler(this.Button_Click);
			this.mOkButton.AccessibleDescription = resources.GetString("mOkButton.AccessibleDescription");
			this.mOkButton.AccessibleName = resources.GetString("mOkButton.AccessibleName");
			this.mOkButton.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("mOkButton.Anchor")));
			this.mOkButton.AutoSize = ((bool)(resources.GetObject("mOkButton.AutoSize")));
			this.mOkButton.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("mOkButton.BackgroundImage")));
			this.mOkButton.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("mOkButton.Dock")));
			this.mOkButton.Enabled = ((bool)(resources.GetObject("mOkButton.Enabled")));
			this.mOkButton.Font = ((System.Drawing.Font)(resources.GetObject("mOkButton.Font")));
			this.mOkButton.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("mOkButton.ImeMode")));
			this.mOkButton.Location = ((System.Drawing.Point)(resources.GetObject("mOkButton.Location")));
			this.mOkButton.Name = "mOkButton";
			this.mOkButton.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("mOkButton.RightToLeft")));
			this.mOkButton.Size = ((System.Drawing.Size)(resources.GetObject("mOkButton.Size")));
			this.mOkButton.TabIndex = ((int)(resources.GetObject("mOkButton.TabIndex")));
			this.mOkButton.Text = resources.GetString("mOkButton.Text");
			this.mOkButton.Visible = ((bool)(resources.GetObject("mOkButton.Visible")));
			this.mOkButton.Click += new System.EventHandler(this.Button_Click);
			this.AcceptButton = this.mOkButton;
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.CancelButton = this.mCancelButton;
			this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
			this.Controls.Add(this.mOkButton);
			this.Controls.Add(this.mCancelButton);
			this.Controls.Add(this.mFontEditorPanel);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.MaximizeBox = false;
			this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
			this.MinimizeBox = false;
			this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
			this.Name = "FontFamilyPickerForm";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.ShowInTaskbar = false;
			this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
			this.Text = resources.GetString("$this.Text");
			this.ResumeLayout(false);

		}
		#endregion Designer Methods

		#region Event Handlers

		/// <summary>
		/// Both buttons share this handler. Only OK sets DialogResult here, because the Cancel
		/// button already carries DialogResult.Cancel and is the form's CancelButton.
		/// </summary>
		private void Button_Click(object sender, System.EventArgs e)
		{
			if( sender == mOkButton )
				DialogResult = DialogResult.OK;
		}
		#endregion Event Handlers

		#endregion Methods

	}
}
