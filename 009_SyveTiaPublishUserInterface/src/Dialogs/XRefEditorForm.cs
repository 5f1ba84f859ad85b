/*
 * Edits one key/value pair in a dialog whose layout, captions and most control settings come from
 * the form's resource file. The owner sets AllowKeyEdit, XrefKey and XrefValue before showing it
 * and reads the two texts back afterwards. OK is accepted only when ValidateData finds a key,
 * flagging the key box otherwise; the value is never checked.
 */
using System.ComponentModel;

using System.Drawing;

using System.Windows.Forms;

using SyveTia.Publish.UserInterface.Resources;

namespace SyveTia.Publish.UserInterface.Dialogs
{
    public class XRefEditorForm : BaseDialog
    {
        #region Windows Form Designer generated code

        private Infragistics.Win.Misc.UltraLabel ultraLabel1;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor mXrefKey;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor mXrefValue;
        private Infragistics.Win.Misc.UltraLabel ultraLabel2;
        private System.Windows.Forms.ErrorProvider mErrorProvider;
        private System.ComponentModel.IContainer components;
        #endregion

        /// <summary>
        /// Gets or sets whether or not the key is editable.
        /// </summary>
        public bool AllowKeyEdit
        {
            // Inverts ReadOnly, so setting this to false locks the key box while leaving the value
            // box editable.
            get { return !mXrefKey.ReadOnly; }
            set { mXrefKey.ReadOnly = !value; }
        }

        /// <summary>
        /// Gets or sets the name of the key
        /// </summary>
        public string XrefKey
        {
            get { return mXrefKey.Text; }
            set { mXrefKey.Text = value; }
        }

        /// <summary>
        /// Gets or sets the actual value of the key
        /// </summary>
        public string XrefValue
        {
            get { return mXrefValue.Text; }
            set { mXrefValue.Text = value; }
        }

        public XRefEditorForm()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

        }

        #region Clean up any resources being used.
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
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(XRefEditorForm));
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
            this.mXrefKey = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.mXrefValue = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.ultraLabel2 = new Infragistics.Win.Misc.UltraLabel();
            this.mErrorProvider = new System.Windows.Forms.ErrorProvider();
            ((System.ComponentModel.ISupportInitialize)(this.mXrefKey)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mXrefValue)).BeginInit();
            this.SuspendLayout();
            // 
            // mCancelButton
            // 
            this.mCancelButton.Location = ((System.Drawing.Point)(resources.GetObject("mCancelButton.Location")));
            this.mCancelButton.Name = "mCancelButton";
            this.mCancelButton.TabIndex = ((int)(resources.GetObject("mCancelButton.TabIndex")));
            // 
            // mOKButton
            // 
            this.mOKButton.Location = ((System.Drawing.Point)(resources.GetObject("mOKButton.Location")));
            this.mOKButton.Name = "mOKButton";
            this.mOKButton.TabIndex = ((int)(resources.GetObject("mOKButton.TabIndex")));
            // 
            // mHelpButton
            // 
            this.mHelpButton.Location = ((System.Drawing.Point)(resources.GetObject("mHelpButton.Location")));
            this.mHelpButton.Name = "mHelpButton";
            this.mHelpButton.Visible = ((bool)(resources.GetObject("mHelpButton.Visible")));
            // 
            // ultraLabel1
            // 
            this.ultraLabel1.AccessibleDescription = resources.GetString("ultraLabel1.AccessibleDescription");
            this.ultraLabel1.AccessibleName = resources.GetString("ultraLabel1.AccessibleName");
            this.ultraLabel1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("ultraLabel1.Anchor")));
            appearance1.TextVAlign = Infragistics.Win.VAlign.Bottom;
            this.ultraLabel1.Appearance = appearance1;
            this.ultraLabel1.AutoSize = ((bool)(resources.GetObject("ultraLabel1.AutoSize")));
            this.ultraLabel1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("ultraLabel1.BackgroundImage")));
            this.ultraLabel1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("ultraLabel1.Dock")));
            this.ultraLabel1.Enabled = ((bool)(resources.GetObject("ultraLabel1.Enabled")));
            this.mErrorProvider.SetError(this.ultraLabel1, resources.GetString("ultraLabel1.Error"));
            this.ultraLabel1.Font = ((System.Drawing.Font)(resources.GetObject("ultraLabel1.Font")));
            this.mErrorProvider.SetIconAlignment(this.ultraLabel1, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("ultraLabel1.IconAlignment"))));
            this.mErrorProvider.SetIconPadding(this.ultraLabel1, ((int)(resources.GetObject("ultraLabel1.IconPadding"))));
            this.ultraLabel1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("ultraLabel1.ImeMode")));
            this.ultraLabel1.Location = ((System.Drawing.Point)(resources.GetObject("ultraLabel1.Location")));
            this.ultraLabel1.Name = "ultraLabel1";
            this.ultraLabel1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("ultraLabel1.RightToLeft")));
            this.ultraLabel1.Size = ((System.Drawing.Size)(resources.GetObject("ultraLabel1.Size")));
            this.ultraLabel1.TabIndex = ((int)(resources.GetObject("ultraLabel1.TabIndex")));
            this.ultraLabel1.Text = resources.GetString("ultraLabel1.Text");
            this.ultraLabel1.Visible = ((bool)(resources.GetObject("ultraLabel1.Visible")));
            // 
            // mXrefKey
            // 
            this.mXrefKey.AccessibleDescription = resources.GetString("mXrefKey.AccessibleDescription");
            this.mXrefKey.AccessibleName = resources.GetString("mXrefKey.AccessibleName");
            this.mXrefKey.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("mXrefKey.Anchor")));
            this.mXrefKey.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("mXrefKey.BackgroundImage")));
            this.mXrefKey.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("mXrefKey.Dock")));
            this.mXrefKey.Enabled = ((bool)(resources.GetObject("mXrefKey.Enabled")));
            this.mErrorProvider.SetError(this.mXrefKey, resources.GetString("mXrefKey.Error"));
            this.mXrefKey.Font = ((System.Drawing.Font)(resources.GetObject("mXrefKey.Font")));
            this.mErrorProvider.SetIconAlignment(this.mXrefKey, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("mXrefKey.IconAlignment"))));
            this.mErrorProvider.SetIconPadding(this.mXrefKey, ((int)(resources.GetObject("mXrefKey.IconPadding"))));
            this.mXrefKey.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("mXrefKey.ImeMode")));
            this.mXrefKey.Location = ((System.Drawing.Point)(resources.GetObject("mXrefKey.Location")));
            this.mXrefKey.Name = "mXrefKey";
            this.mXrefKey.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("mXrefKey.RightToLeft")));
            this.mXrefKey.Size = ((System.Drawing.Size)(resources.GetObject("mXrefKey.Size")));
            this.mXrefKey.TabIndex = ((int)(resources.GetObject("mXrefKey.TabIndex")));
            this.mXrefKey.Text = resources.GetString("mXrefKey.Text");
            this.mXrefKey.Visible = ((bool)(resources.GetObject("mXrefKey.Visible")));
            // 
            // mXrefValue
            // 
            this.mXrefValue.AccessibleDescription = resources.GetString("mXrefValue.AccessibleDescription");
            this.mXrefValue.AccessibleName = resources.GetString("mXrefValue.AccessibleName");
            this.mXrefValue.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("mXrefValue.Anchor")));
            this.mXrefValue.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("mXrefValue.BackgroundImage")));
            this.mXrefValue.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("mXrefValue.Dock")));
            this.mXrefValue.Enabled = ((bool)(resources.GetObject("mXrefValue.Enabled")));
            this.mErrorProvider.SetError(this.mXrefValue, resources.GetString("mXrefValue.Error"));
            this.mXrefValue.Font = ((System.Drawing.Font)(resources.GetObject("mXrefValue.Font")));
            this.mErrorProvider.SetIconAlignment(this.mXrefValue, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("mXrefValue.IconAlignment"))));
            this.mErrorProvider.SetIconPadding(this.mXrefValue, ((int)(resources.GetObject("mXrefValue.IconPadding"))));
            this.mXrefValue.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("mXrefValue.ImeMode")));
            this.mXrefValue.Location = ((System.Drawing.Point)(resources.GetObject("mXrefValue.Location")));
            this.mXrefValue.Name = "mXrefValue";
            this.mXrefValue.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("mXrefValue.RightToLeft")));
            this.mXrefValue.Size = ((System.Drawing.Size)(resources.GetObject("mXrefValue.Size")));
            this.mXrefValue.TabIndex = ((int)(resources.GetObject("mXrefValue.TabIndex")));
            this.mXrefValue.Text = resources.GetString("mXrefValue.Text");
            this.mXrefValue.Visible = ((bool)(resources.GetObject("mXrefValue.Visible")));
            // 
            // ultraLabel2
            // 
            this.ultraLabel2.AccessibleDescription = resources.GetString("ultraLabel2.AccessibleDescription");
            this.ultraLabel2.AccessibleName = resources.GetString("ultraLabel2.AccessibleName");
            this.ultraLabel2.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("ultraLabel2.Anchor")));
            appearance2.TextVAlign = Infragistics.Win.VAlign.Bottom;
            this.ultraLabel2.Appearance = appearance2;
            this.ultraLabel2.AutoSize = ((bool)(resources.GetObject("ultraLabel2.AutoSize")));
            this.ultraLabel2.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("ultraLabel2.BackgroundImage")));
            this.ultraLabel2.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("ultraLabel2.Dock")));
            this.ultraLabel2.Enabled = ((bool)(resources.GetObject("ultraLabel2.Enabled")));
            this.mErrorProvider.SetError(this.ultraLabel2, resources.GetString("ultraLabel2.Error"));
            this.ultraLabel2.Font = ((System.Drawing.Font)(resources.GetObject("ultraLabel2.Font")));
            this.mErrorProvider.SetIconAlignment(this.ultraLabel2, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("ultraLabel2.IconAlignment"))));
            this.mErrorProvider.SetIconPadding(this.ultraLabel2, ((int)(resources.GetObject("ultraLabel2.IconPadding"))));
            this.ultraLabel2.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("ultraLabel2.ImeMode")));
            this.ultraLabel2.Location = ((System.Drawing.Point)(resources.GetObject("ultraLabel2.Location")));
            this.ultraLabel2.Name = "ultraLabel2";
            this.ultraLabel2.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("ultraLabel2.RightToLeft")));
            this.ultraLabel2.Size = ((System.Drawing.Size)(resources.GetObject("ultraLabel2.Size")));
            this.ultraLabel2.TabIndex = ((int)(resources.GetObject("ultraLabel2.TabIndex")));
            this.ultraLabel2.Text = resources.GetString("ultraLabel2.Text");
            this.ultraLabel2.Visible = ((bool)(resources.GetObject("ultraLabel2.Visible")));
            // 
            // mErrorProvider
            // 
            this.mErrorProvider.ContainerControl = this;
            this.mErrorProvider.Icon = ((System.Drawing.Icon)(resources.GetObject("mErrorProvider.Icon")));
            // 
            // XRefEditorForm
            // 
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
            this.Controls.Add(this.mXrefKey);
            this.Controls.Add(this.ultraLabel1);
            this.Controls.Add(this.mXrefValue);
            this.Controls.Add(this.ultraLabel2);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.MaximizeBox = false;
            this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
            this.MinimizeBox = false;
            this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
            this.Name = "XRefEditorForm";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
            this.Text = resources.GetString("$this.Text");
            this.Controls.SetChildIndex(this.mHelpButton, 0);
            this.Controls.SetChildIndex(this.ultraLabel2, 0);
            this.Controls.SetChildIndex(this.mXrefValue, 0);
            this.Controls.SetChildIndex(this.ultraLabel1, 0);
            this.Controls.SetChildIndex(this.mXrefKey, 0);
            this.Controls.SetChildIndex(this.mOKButton, 0);
            this.Controls.SetChildIndex(this.mCancelButton, 0);
            ((System.ComponentModel.ISupportInitialize)(this.mXrefKey)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mXrefValue)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
        
        private bool ValidateData()
        {
            bool isValid = true;

            // An exact comparison with the empty string: a key of only spaces counts as present
            // and clears the error icon.
            if (mXrefKey.Text == string.Empty)
            {
                mErrorProvider.SetError(mXrefKey, ErrorsAndAlerts.XrefKeyEmpty);
                isValid = false;
            }
            else
                mErrorProvider.SetError(mXrefKey, string.Empty);


            return isValid;
        }

        /// <summary>
        /// Gives the result of ValidateData back to the base dialog, so a missing key refuses OK
        /// and leaves the error icon beside the key box.
        /// </summary>
        protected override bool OnOKClicked()
        {
            return ValidateData();
        }
    }
}
