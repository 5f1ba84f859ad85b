/*
 * A modal login dialog that collects a username and a masked password. On load it fills the
 * username from the saved "LastUsedUsername" preference, or from the current Windows account name
 * if none is saved. On OK it saves the entered username back to that preference and closes with
 * DialogResult.OK. Callers read Username and Password after the dialog returns, and can set
 * Message to show text in the info label.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace AutomapAdmin.UI
{
	/// <summary>
	/// Summary description for UserInfoForm.
	/// </summary>
	public class UserInfoForm : System.Windows.Forms.Form
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private Infragistics.Win.Misc.UltraButton mOKButton;
		private Infragistics.Win.Misc.UltraLabel mUsernameLabel;
		private Infragistics.Win.Misc.UltraLabel ultraLabel1;
		private Infragistics.Win.Misc.UltraButton mCancelButton;
		private Infragistics.Win.UltraWinEditors.UltraPictureBox mPictureBox;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor mUsernameTextEdit;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor mPasswordTextEdit;
		private Infragistics.Win.Misc.UltraLabel mInfoLabel;
		private System.ComponentModel.Container components = null;

		public string Username
		{
			get{ return mUsernameTextEdit.Text; }
			set{ mUsernameTextEdit.Text = value; }
		}

		public string Password
		{
			get{ return mPasswordTextEdit.Text; }
			set{ mPasswordTextEdit.Text = value; }
		}

		public string Message
		{
			// Write-only: the text can be set, but nothing reads it back through this property.
			set{ mInfoLabel.Text = value; }
		}

		public UserInfoForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			mPictureBox.Paint += new PaintEventHandler(this.PictureBox_Paint);
			// This runs after InitializeComponent, so it replaces the '*' mask set there; moving
			// it earlier would let the designer value win.
			mPasswordTextEdit.PasswordChar = '●';
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(UserInfoForm));
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
			this.mCancelButton = new Infragistics.Win.Misc.UltraButton();
			this.mOKButton = new Infragistics.Win.Misc.UltraButton();
			this.mUsernameLabel = new Infragistics.Win.Misc.UltraLabel();
			this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
			this.mUsernameTextEdit = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			this.mPasswordTextEdit = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			this.mPictureBox = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
			this.mInfoLabel = new Infragistics.Win.Misc.UltraLabel();
			((System.ComponentModel.ISupportInitialize)(this.mUsernameTextEdit)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.mPasswordTextEdit)).BeginInit();
			this.SuspendLayout();
			// 
			// mCancelButton
			// 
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
			// 
			// mOKButton
			// 
			this.mOKButton.AccessibleDescription = resources.GetString("mOKButton.AccessibleDescription");
			this.mOKButton.AccessibleName = resources.GetString("mOKButton.AccessibleName");
			this.mOKButton.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("mOKButton.Anchor")));
			this.mOKButton.AutoSize = ((bool)(resources.GetObject("mOKButton.AutoSize")));
			this.mOKButton.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("mOKButton.BackgroundImage")));
			this.mOKButton.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("mOKButton.Dock")));
			this.mOKButton.Enabled = ((bool)(resources.GetObject("mOKButton.Enabled")));
			this.mOKButton.Font = ((System.Drawing.Font)(resources.GetObject("mOKButton.Font")));
			this.mOKButton.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("mOKButton.ImeMode")));
			this.mOKButton.Location = ((System.Drawing.Point)(resources.GetObject("mOKButton.Location")));
			this.mOKButton.Name = "mOKButton";
			this.mOKButton.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("mOKButton.RightToLeft")));
			this.mOKButton.Size = ((System.Drawing.Size)(resources.GetObject("mOKButton.Size")));
			this.mOKButton.TabIndex = ((int)(resources.GetObject("mOKButton.TabIndex")));
			this.mOKButton.Text = resources.GetString("mOKButton.Text");
			this.mOKButton.Visible = ((bool)(resources.GetObject("mOKButton.Visible")));
			this.mOKButton.Click += new System.EventHandler(this.OK_Click);
			// 
			// mUsernameLabel
			// 
			this.mUsernameLabel.AccessibleDescription = resources.GetString("mUsernameLabel.AccessibleDescription");
			this.mUsernameLabel.AccessibleName = resources.GetString("mUsernameLabel.AccessibleName");
			this.mUsernameLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("mUsernameLabel.Anchor")));
			appearance1.TextHAlign = Infragistics.Win.HAlign.Right;
			appearance1.TextVAlign = Infragistics.Win.VAlign.Middle;
			this.mUsernameLabel.Appearance = appearance1;
			this.mUsernameLabel.AutoSize = ((bool)(resources.GetObject("mUsernameLabel.AutoSize")));
			this.mUsernameLabel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("mUsernameLabel.BackgroundImage")));
			this.mUsernameLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("mUsernameLabel.Dock")));
			this.mUsernameLabel.Enabled = ((bool)(resources.GetObject("mUsernameLabel.Enabled")));
			this.mUsernameLabel.Font = ((System.Drawing.Font)(resources.GetObject("mUsernameLabel.Font")));
			this.mUsernameLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("mUsernameLabel.ImeMode")));
			this.mUsernameLabel.Location = ((System.Drawing.Point)(resources.GetObject("mUsernameLabel.Location")));
			this.mUsernameLabel.Name = "mUsernameLabel";
			this.mUsernameLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("mUsernameLabel.RightToLeft")));
			this.mUsernameLabel.Size = ((System.Drawing.Size)(resources.GetObject("mUsernameLabel.Size")));
			this.mUsernameLabel.TabIndex = ((int)(resources.GetObject("mUsernameLabel.TabIndex")));
			this.mUsernameLabel.Text = resources.GetString("mUsernameLabel.Text");
			this.mUsernameLabel.Visible = ((bool)(resources.GetObject("mUsernameLabel.Visible")));
			// 
			// ultraLabel1
			// 
			this.ultraLabel1.AccessibleDescription = resources.GetString("ultraLabel1.AccessibleDescription");
			this.ultraLabel1.AccessibleName = resources.GetString("ultraLabel1.AccessibleName");
			this.ultraLabel1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("ultraLabel1.Anchor")));
			appearance2.TextHAlign = Infragistics.Win.HAlign.Right;
			appearance2.TextVAlign = Infragistics.Win.VAlign.Middle;
			this.ultraLabel1.Appearance = appearance2;
			this.ultraLabel1.AutoSize = ((bool)(resources.GetObject("ultraLabel1.AutoSize")));
			this.ultraLabel1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("ultraLabel1.BackgroundImage")));
			this.ultraLabel1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("ultraLabel1.Dock")));
			this.ultraLabel1.Enabled = ((bool)(resources.GetObject("ultraLabel1.Enabled")));
			this.ultraLabel1.Font = ((System.Drawing.Font)(resources.GetObject("ultraLabel1.Font")));
			this.ultraLabel1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("ultraLabel1.ImeMode")));
			this.ultraLabel1.Location = ((System.Drawing.Point)(resources.GetObject("ultraLabel1.Location")));
			this.ultraLabel1.Name = "ultraLabel1";
			this.ultraLabel1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("ultraLabel1.RightToLeft")));
			this.ultraLabel1.Size = ((System.Drawing.Size)(resources.GetObject("ultraLabel1.Size")));
			this.ultraLabel1.TabIndex = ((int)(resources.GetObject("ultraLabel1.TabIndex")));
			this.ultraLabel1.Text = resources.GetString("ultraLabel1.Text");
			this.ultraLabel1.Visible = ((bool)(resources.GetObject("ultraLabel1.Visible")));
			// 
			// mUsernameTextEdit
			// 
			this.mUsernameTextEdit.AccessibleDescription = resources.GetString("mUsernameTextEdit.AccessibleDescription");
			this.mUsernameTextEdit.AccessibleName = resources.GetString("mUsernameTextEdit.AccessibleName");
			this.mUsernameTextEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("mUsernameTextEdit.Anchor")));
			this.mUsernameTextEdit.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("mUsernameTextEdit.BackgroundImage")));
			this.mUsernameTextEdit.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("mUsernameTextEdit.Dock")));
			this.mUsernameTextEdit.Enabled = ((bool)(resources.GetObject("mUsernameTextEdit.Enabled")));
			this.mUsernameTextEdit.Font = ((System.Drawing.Font)(resources.GetObject("mUsernameTextEdit.Font")));
			this.mUsernameTextEdit.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("mUsernameTextEdit.ImeMode")));
			this.mUsernameTextEdit.Location = ((System.Drawing.Point)(resources.GetObject("mUsernameTextEdit.Location")));
			this.mUsernameTextEdit.Name = "mUsernameTextEdit";
			this.mUsernameTextEdit.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("mUsernameTextEdit.RightToLeft")));
			this.mUsernameTextEdit.Size = ((System.Drawing.Size)(resources.GetObject("mUsernameTextEdit.Size")));
			this.mUsernameTextEdit.TabIndex = ((int)(resources.GetObject("mUsernameTextEdit.TabIndex")));
			this.mUsernameTextEdit.Text = resources.GetString("mUsernameTextEdit.Text");
			this.mUsernameTextEdit.Visible = ((bool)(resources.GetObject("mUsernameTextEdit.Visible")));
			// 
			// mPasswordTextEdit
			// 
			this.mPasswordTextEdit.AccessibleDescription = resources.GetString("mPasswordTextEdit.AccessibleDescription");
			this.mPasswordTextEdit.AccessibleName = resources.GetString("mPasswordTextEdit.AccessibleName");
			this.mPasswordTextEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("mPasswordTextEdit.Anchor")));
			this.mPasswordTextEdit.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("mPasswordTextEdit.BackgroundImage")));
			this.mPasswordTextEdit.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("mPasswordTextEdit.Dock")));
			this.mPasswordTextEdit.Enabled = ((bool)(resources.GetObject("mPasswordTextEdit.Enabled")));
			this.mPasswordTextEdit.Font = ((System.Drawing.Font)(resources.GetObject("mPasswordTextEdit.Font")));
			this.mPasswordTextEdit.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("mPasswordTextEdit.ImeMode")));
			this.mPasswordTextEdit.Location = ((System.Drawing.Point)(resources.GetObject("mPasswordTextEdit.Location")));
			this.mPasswordTextEdit.Name = "mPasswordTextEdit";
			this.mPasswordTextEdit.PasswordChar = '*';
			this.mPasswordTextEdit.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("mPasswordTextEdit.RightToLeft")));
			this.mPasswordTextEdit.Size = ((System.Drawing.Size)(resources.GetObject("mPasswordTextEdit.Size")));
			this.mPasswordTextEdit.TabIndex = ((int)(resources.GetObject("mPasswordTextEdit.TabIndex")));
			this.mPasswordTextEdit.Text = resources.GetString("mPasswordTextEdit.Text");
			this.mPasswordTextEdit.Visible = ((bool)(resources.GetObject("mPasswordTextEdit.Visible")));
			// 
			// mPictureBox
			// 
			this.mPictureBox.AccessibleDescription = resources.GetString("mPictureBox.AccessibleDescription");
			this.mPictureBox.AccessibleName = resources.GetString("mPictureBox.AccessibleName");
			this.mPictureBox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("mPictureBox.Anchor")));
			appearance3.ImageHAlign = Infragistics.Win.HAlign.Center;
			appearance3.ImageVAlign = Infragistics.Win.VAlign.Middle;
			this.mPictureBox.Appearance = appearance3;
			this.mPictureBox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("mPictureBox.BackgroundImage")));
			this.mPictureBox.BorderShadowColor = System.Drawing.Color.Empty;
			this.mPictureBox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("mPictureBox.Dock")));
			this.mPictureBox.Enabled = ((bool)(resources.GetObject("mPictureBox.Enabled")));
			this.mPictureBox.Font = ((System.Drawing.Font)(resources.GetObject("mPictureBox.Font")));
			this.mPictureBox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("mPictureBox.ImeMode")));
			this.mPictureBox.Location = ((System.Drawing.Point)(resources.GetObject("mPictureBox.Location")));
			this.mPictureBox.Name = "mPictureBox";
			this.mPictureBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("mPictureBox.RightToLeft")));
			this.mPictureBox.ScaleImage = Infragistics.Win.ScaleImage.Never;
			this.mPictureBox.Size = ((System.Drawing.Size)(resources.GetObject("mPictureBox.Size")));
			this.mPictureBox.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.mPictureBox.TabIndex = ((int)(resources.GetObject("mPictureBox.TabIndex")));
			this.mPictureBox.Text = resources.GetString("mPictureBox.Text");
			this.mPictureBox.Visible = ((bool)(resources.GetObject("mPictureBox.Visible")));
			// 
			// mInfoLabel
			// 
			this.mInfoLabel.AccessibleDescription = resources.GetString("mInfoLabel.AccessibleDescription");
			this.mInfoLabel.AccessibleName = resources.GetString("mInfoLabel.AccessibleName");
			this.mInfoLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("mInfoLabel.Anchor")));
			this.mInfoLabel.AutoSize = ((bool)(resources.GetObject("mInfoLabel.AutoSize")));
			this.mInfoLabel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("mInfoLabel.BackgroundImage")));
			this.mInfoLabel.CausesValidation = false;
			this.mInfoLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("mInfoLabel.Dock")));
			this.mInfoLabel.Enabled = ((bool)(resources.GetObject("mInfoLabel.Enabled")));
			this.mInfoLabel.Font = ((System.Drawing.Font)(resources.GetObject("mInfoLabel.Font")));
			this.mInfoLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("mInfoLabel.ImeMode")));
			this.mInfoLabel.Location = ((System.Drawing.Point)(resources.GetObject("mInfoLabel.Location")));
			this.mInfoLabel.Name = "mInfoLabel";
			this.mInfoLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("mInfoLabel.RightToLeft")));
			this.mInfoLabel.Size = ((System.Drawing.Size)(resources.GetObject("mInfoLabel.Size")));
			this.mInfoLabel.TabIndex = ((int)(resources.GetObject("mInfoLabel.TabIndex")));
			this.mInfoLabel.Text = resources.GetString("mInfoLabel.Text");
			this.mInfoLabel.Visible = ((bool)(resources.GetObject("mInfoLabel.Visible")));
			// 
			// UserInfoForm
			// 
			this.AcceptButton = this.mOKButton;
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.CancelButton = this.mCancelButton;
			this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
			this.ControlBox = false;
			this.Controls.Add(this.mInfoLabel);
			this.Controls.Add(this.mPictureBox);
			this.Controls.Add(this.mUsernameTextEdit);
			this.Controls.Add(this.mUsernameLabel);
			this.Controls.Add(this.mCancelButton);
			this.Controls.Add(this.mOKButton);
			this.Controls.Add(this.ultraLabel1);
			this.Controls.Add(this.mPasswordTextEdit);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
			this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
			this.Name = "UserInfoForm";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.ShowInTaskbar = false;
			this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
			this.Text = resources.GetString("$this.Text");
			this.Load += new System.EventHandler(this.UserInfoForm_Load);
			((System.ComponentModel.ISupportInitialize)(this.mUsernameTextEdit)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.mPasswordTextEdit)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void UserInfoForm_Load(object sender, System.EventArgs e)
		{
			// pull last username from the prefs and set it in our user-name box.

			try
			{
				string lastUsedUsername;
				
				// An absent preference comes back as the empty-string default passed here.
				lastUsedUsername = AutomapUIPrefs.Prefs.GetUserNode("Automap Admin/").GetProperty("LastUsedUsername", String.Empty);

				// A saved value that is empty counts the same as a missing one, so either case
				// falls back to the Windows identity name.
				if (lastUsedUsername != String.Empty)
					this.Username = lastUsedUsername;
				else
					this.Username = System.Security.Principal.WindowsIdentity.GetCurrent().Name;
			}
			catch
			{
				// this is not important and the catch is in place to prevent any errors from belching
				// and frightening the johnny user in the event of exception
			}
		}

		private void PictureBox_Paint(object sender, PaintEventArgs e)
		{
			// draw a question mark icon in here.

			int centerX;
			int centerY;

			centerY = this.mPictureBox.Height/2;
			centerX = this.mPictureBox.Width/2;

			Size iconSize = System.Drawing.SystemIcons.Question.Size;

			// Shifting by half the icon size centres it. For example, a 64x64 box with a 32x32
			// icon gives 32 - 16 = 16 on both axes.
			centerX -= iconSize.Width/2;
			centerY -= iconSize.Height/2;
			
			e.Graphics.DrawIcon(System.Drawing.SystemIcons.Question, centerX, centerY);
		}

		private void OK_Click(object sender, System.EventArgs e)
		{
			// store the supplied username in the prefs, so next time this dialog comes up
			// the supplied username field is pre-populated.
			
			AutomapUIPrefs.Prefs.GetUserNode("Automap Admin/").SetProperty("LastUsedUsername", Username);

			// The OK button sets no DialogResult in the designer, so this line is what closes the
			// dialog. If SetProperty throws, the exception skips this line and the dialog stays
			// open.
			this.DialogResult = DialogResult.OK;
		}
	}
}
