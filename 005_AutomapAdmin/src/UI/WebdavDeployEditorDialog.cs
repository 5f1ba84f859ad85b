/*
 * Edits one deployment entry made of a name, a server address, a user name, a password and a port.
 * The three-argument constructor splits a stored URI into these fields, and the Uri property joins
 * them back into one http URI. When OK is clicked, IsValid checks the address, port and name,
 * marking each bad field through the error provider. A name must not match another key in the
 * settings collection unless it equals the name the dialog was opened with.
 */
using System;
using System.Data;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SyveTia.Common;
using SyveTia.Common.Windows;
using SyveTia.Publish.Core.Deployment;

namespace AutomapAdmin.UI
{
    /// <summary>
    /// Summary description for WebdavDeployEditorDialog.
    /// </summary>
    public class WebdavDeployEditorDialog : AutomapAdmin.UI.BaseDialog
    {
        /// <summary>
        /// Name the entry had when the dialog opened; empty for a new entry. IsValid uses it so an
        /// unchanged name is not reported as a duplicate of itself.
        /// </summary>
        private string mOrigName;
        /// <summary>
        /// Existing entries, used only for the duplicate-name check; null when the parameterless
        /// constructor is used, which turns that check off.
        /// </summary>
        private readonly DeploySettingCollection mSettings;

        private Infragistics.Win.Misc.UltraLabel ultraLabel1;
        private Infragistics.Win.Misc.UltraLabel ultraLabel2;
        private System.Windows.Forms.ErrorProvider mErrorProvider;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor mDeployNameTextEdit;
        private Infragistics.Win.Misc.UltraLabel ultraLabel3;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor mUserName;
        private Infragistics.Win.Misc.UltraLabel ultraLabel4;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor mPassword;
        private Infragistics.Win.Misc.UltraLabel ultraLabel5;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor mPort;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor mUrlTextEdit;
        private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox1;
        private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox2;
        private Infragistics.Win.Misc.UltraLabel ultraLabel6;

        private System.ComponentModel.IContainer components;

        public WebdavDeployEditorDialog()
        {
            this.InitializeComponent();
            this.mOrigName = string.Empty;

            this.mPassword.PasswordChar = '●';
        }

        public WebdavDeployEditorDialog(DeploySettingCollection settings)
            : this()
        {
            this.mSettings = settings;
        }


        public WebdavDeployEditorDialog(string deployName, string uri, DeploySettingCollection settings)
            : this(settings)
        {
            this.mOrigName = deployName;
            this.mDeployNameTextEdit.Text = deployName;
            System.UriBuilder builder = new System.UriBuilder(uri);
            this.UserName = builder.UserName;
            this.Password = builder.Password;
            this.Port = builder.Port;
            builder.UserName = string.Empty;
            builder.Password = string.Empty;
            builder.Port = 80;
            this.Url = builder.Uri.AbsoluteUri;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Every layout value is read from the form's resources; the only wiring with behaviour is
        /// mPort's KeyPress handler.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(WebdavDeployEditorDialog));
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            this.mDeployNameTextEdit = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel2 = new Infragistics.Win.Misc.UltraLabel();
            this.mErrorProvider = new System.Windows.Forms.ErrorProvider();
            this.ultraLabel3 = new Infragistics.Win.Misc.UltraLabel();
            this.mUserName = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.ultraLabel4 = new Infragistics.Win.Misc.UltraLabel();
            this.mPassword = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.ultraLabel5 = new Infragistics.Win.Misc.UltraLabel();
            this.mPort = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.mUrlTextEdit = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.ultraGroupBox1 = new Infragistics.Win.Misc.UltraGroupBox();
            this.ultraLabel6 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraGroupBox2 = new Infragistics.Win.Misc.UltraGroupBox();
            ((System.ComponentModel.ISupportInitialize)(this.mDeployNameTextEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mUserName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mPassword)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mPort)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mUrlTextEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).BeginInit();
            this.ultraGroupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox2)).BeginInit();
            this.ultraGroupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // mCancelButton
            // 
            this.mCancelButton.Location = ((System.Drawing.Point)(resources.GetObject("mCancelButton.Location")));
            this.mCancelButton.Name = "mCancelButton";
            this.mCancelButton.TabIndex = ((int)(resources.GetObject("mCancelButton.TabIndex")));
            // 
            // mOkButton
            // 
            this.mOkButton.Location = ((System.Drawing.Point)(resources.GetObject("mOkButton.Location")));
            this.mOkButton.Name = "mOkButton";
            this.mOkButton.TabIndex = ((int)(resources.GetObject("mOkButton.TabIndex")));
            // 
            // mDeployNameTextEdit
            // 
            this.mDeployNameTextEdit.AccessibleDescription = ((string)(resources.GetObject("mDeployNameTextEdit.AccessibleDescription")));
            this.mDeployNameTextEdit.AccessibleName = ((string)(resources.GetObject("mDeployNameTextEdit.AccessibleName")));
            this.mDeployNameTextEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("mDeployNameTextEdit.Anchor")));
            this.mDeployNameTextEdit.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("mDeployNameTextEdit.BackgroundImage")));
            this.mDeployNameTextEdit.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("mDeployNameTextEdit.Dock")));
            this.mDeployNameTextEdit.Enabled = ((bool)(resources.GetObject("mDeployNameTextEdit.Enabled")));
            this.mErrorProvider.SetError(this.mDeployNameTextEdit, resources.GetString("mDeployNameTextEdit.Error"));
            this.mDeployNameTextEdit.Font = ((System.Drawing.Font)(resources.GetObject("mDeployNameTextEdit.Font")));
            this.mErrorProvider.SetIconAlignment(this.mDeployNameTextEdit, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("mDeployNameTextEdit.IconAlignment"))));
            this.mErrorProvider.SetIconPadding(this.mDeployNameTextEdit, ((int)(resources.GetObject("mDeployNameTextEdit.IconPadding"))));
            this.mDeployNameTextEdit.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("mDeployNameTextEdit.ImeMode")));
            this.mDeployNameTextEdit.Location = ((System.Drawing.Point)(resources.GetObject("mDeployNameTextEdit.Location")));
            this.mDeployNameTextEdit.Name = "mDeployNameTextEdit";
            this.mDeployNameTextEdit.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("mDeployNameTextEdit.RightToLeft")));
            this.mDeployNameTextEdit.Size = ((System.Drawing.Size)(resources.GetObject("mDeployNameTextEdit.Size")));
            this.mDeployNameTextEdit.TabIndex = ((int)(resources.GetObject("mDeployNameTextEdit.TabIndex")));
            this.mDeployNameTextEdit.Text = resources.GetString("mDeployNameTextEdit.Text");
            this.mDeployNameTextEdit.Visible = ((bool)(resources.GetObject("mDeployNameTextEdit.Visible")));
            // 
            // ultraLabel1
            // 
            this.ultraLabel1.AccessibleDescription = ((string)(resources.GetObject("ultraLabel1.AccessibleDescription")));
            this.ultraLabel1.AccessibleName = ((string)(resources.GetObject("ultraLabel1.AccessibleName")));
            this.ultraLabel1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("ultraLabel1.Anchor")));
            appearance1.TextVAlign = Infragistics.Win.VAlign.Middle;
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
            // ultraLabel2
            // 
            this.ultraLabel2.AccessibleDescription = ((string)(resources.GetObject("ultraLabel2.AccessibleDescription")));
            this.ultraLabel2.AccessibleName = ((string)(resources.GetObject("ultraLabel2.AccessibleName")));
            this.ultraLabel2.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("ultraLabel2.Anchor")));
            appearance2.TextVAlign = Infragistics.Win.VAlign.Middle;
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
            // ultraLabel3
            // 
            this.ultraLabel3.AccessibleDescription = ((string)(resources.GetObject("ultraLabel3.AccessibleDescription")));
            this.ultraLabel3.AccessibleName = ((string)(resources.GetObject("ultraLabel3.AccessibleName")));
            this.ultraLabel3.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("ultraLabel3.Anchor")));
            appearance3.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.ultraLabel3.Appearance = appearance3;
            this.ultraLabel3.AutoSize = ((bool)(resources.GetObject("ultraLabel3.AutoSize")));
            this.ultraLabel3.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("ultraLabel3.BackgroundImage")));
            this.ultraLabel3.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("ultraLabel3.Dock")));
            this.ultraLabel3.Enabled = ((bool)(resources.GetObject("ultraLabel3.Enabled")));
            this.mErrorProvider.SetError(this.ultraLabel3, resources.GetString("ultraLabel3.Error"));
            this.ultraLabel3.Font = ((System.Drawing.Font)(resources.GetObject("ultraLabel3.Font")));
            this.mErrorProvider.SetIconAlignment(this.ultraLabel3, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("ultraLabel3.IconAlignment"))));
            this.mErrorProvider.SetIconPadding(this.ultraLabel3, ((int)(resources.GetObject("ultraLabel3.IconPadding"))));
            this.ultraLabel3.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("ultraLabel3.ImeMode")));
            this.ultraLabel3.Location = ((System.Drawing.Point)(resources.GetObject("ultraLabel3.Location")));
            this.ultraLabel3.Name = "ultraLabel3";
            this.ultraLabel3.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("ultraLabel3.RightToLeft")));
            this.ultraLabel3.Size = ((System.Drawing.Size)(resources.GetObject("ultraLabel3.Size")));
            this.ultraLabel3.TabIndex = ((int)(resources.GetObject("ultraLabel3.TabIndex")));
            this.ultraLabel3.Text = resources.GetString("ultraLabel3.Text");
            this.ultraLabel3.Visible = ((bool)(resources.GetObject("ultraLabel3.Visible")));
            // 
            // mUserName
            // 
            this.mUserName.AccessibleDescription = ((string)(resources.GetObject("mUserName.AccessibleDescription")));
            this.mUserName.AccessibleName = ((string)(resources.GetObject("mUserName.AccessibleName")));
            this.mUserName.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("mUserName.Anchor")));
            this.mUserName.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("mUserName.BackgroundImage")));
            this.mUserName.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("mUserName.Dock")));
            this.mUserName.Enabled = ((bool)(resources.GetObject("mUserName.Enabled")));
            this.mErrorProvider.SetError(this.mUserName, resources.GetString("mUserName.Error"));
            this.mUserName.Font = ((System.Drawing.Font)(resources.GetObject("mUserName.Font")));
            this.mErrorProvider.SetIconAlignment(this.mUserName, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("mUserName.IconAlignment"))));
            this.mErrorProvider.SetIconPadding(this.mUserName, ((int)(resources.GetObject("mUserName.IconPadding"))));
            this.mUserName.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("mUserName.ImeMode")));
            this.mUserName.Location = ((System.Drawing.Point)(resources.GetObject("mUserName.Location")));
            this.mUserName.Name = "mUserName";
            this.mUserName.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("mUserName.RightToLeft")));
            this.mUserName.Size = ((System.Drawing.Size)(resources.GetObject("mUserName.Size")));
            this.mUserName.TabIndex = ((int)(resources.GetObject("mUserName.TabIndex")));
            this.mUserName.Text = resources.GetString("mUserName.Text");
            this.mUserName.Visible = ((bool)(resources.GetObject("mUserName.Visible")));
            // 
            // ultraLabel4
            // 
            this.ultraLabel4.AccessibleDescription = ((string)(resources.GetObject("ultraLabel4.AccessibleDescription")));
            this.ultraLabel4.AccessibleName = ((string)(resources.GetObject("ultraLabel4.AccessibleName")));
            this.ultraLabel4.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("ultraLabel4.Anchor")));
            appearance4.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.ultraLabel4.Appearance = appearance4;
            this.ultraLabel4.AutoSize = ((bool)(resources.GetObject("ultraLabel4.AutoSize")));
            this.ultraLabel4.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("ultraLabel4.BackgroundImage")));
            this.ultraLabel4.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("ultraLabel4.Dock")));
            this.ultraLabel4.Enabled = ((bool)(resources.GetObject("ultraLabel4.Enabled")));
            this.mErrorProvider.SetError(this.ultraLabel4, resources.GetString("ultraLabel4.Error"));
            this.ultraLabel4.Font = ((System.Drawing.Font)(resources.GetObject("ultraLabel4.Font")));
            this.mErrorProvider.SetIconAlignment(this.ultraLabel4, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("ultraLabel4.IconAlignment"))));
            this.mErrorProvider.SetIconPadding(this.ultraLabel4, ((int)(resources.GetObject("ultraLabel4.IconPadding"))));
            this.ultraLabel4.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("ultraLabel4.ImeMode")));
            this.ultraLabel4.Location = ((System.Drawing.Point)(resources.GetObject("ultraLabel4.Location")));
            this.ultraLabel4.Name = "ultraLabel4";
            this.ultraLabel4.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("ultraLabel4.RightToLeft")));
            this.ultraLabel4.Size = ((System.Drawing.Size)(resources.GetObject("ultraLabel4.Size")));
            this.ultraLabel4.TabIndex = ((int)(resources.GetObject("ultraLabel4.TabIndex")));
            this.ultraLabel4.Text = resources.GetString("ultraLabel4.Text");
            this.ultraLabel4.Visible = ((bool)(resources.GetObject("ultraLabel4.Visible")));
            // 
            // mPassword
            // 
            this.mPassword.AccessibleDescription = ((string)(resources.GetObject("mPassword.AccessibleDescription")));
            this.mPassword.AccessibleName = ((string)(resources.GetObject("mPassword.AccessibleName")));
            this.mPassword.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("mPassword.Anchor")));
            this.mPassword.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("mPassword.BackgroundImage")));
            this.mPassword.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("mPassword.Dock")));
            this.mPassword.Enabled = ((bool)(resources.GetObject("mPassword.Enabled")));
            this.mErrorProvider.SetError(this.mPassword, resources.GetString("mPassword.Error"));
            this.mPassword.Font = ((System.Drawing.Font)(resources.GetObject("mPassword.Font")));
            this.mErrorProvider.SetIconAlignment(this.mPassword, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("mPassword.IconAlignment"))));
            this.mErrorProvider.SetIconPadding(this.mPassword, ((int)(resources.GetObject("mPassword.IconPadding"))));
            this.mPassword.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("mPassword.ImeMode")));
            this.mPassword.Location = ((System.Drawing.Point)(resources.GetObject("mPassword.Location")));
            this.mPassword.Name = "mPassword";
            this.mPassword.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("mPassword.RightToLeft")));
            this.mPassword.Size = ((System.Drawing.Size)(resources.GetObject("mPassword.Size")));
            this.mPassword.TabIndex = ((int)(resources.GetObject("mPassword.TabIndex")));
            this.mPassword.Text = resources.GetString("mPassword.Text");
            this.mPassword.Visible = ((bool)(resources.GetObject("mPassword.Visible")));
            // 
            // ultraLabel5
            // 
            this.ultraLabel5.AccessibleDescription = ((string)(resources.GetObject("ultraLabel5.AccessibleDescription")));
            this.ultraLabel5.AccessibleName = ((string)(resources.GetObject("ultraLabel5.AccessibleName")));
            this.ultraLabel5.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("ultraLabel5.Anchor")));
            appearance5.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.ultraLabel5.Appearance = appearance5;
            this.ultraLabel5.AutoSize = ((bool)(resources.GetObject("ultraLabel5.AutoSize")));
            this.ultraLabel5.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("ultraLabel5.BackgroundImage")));
            this.ultraLabel5.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("ultraLabel5.Dock")));
            this.ultraLabel5.Enabled = ((bool)(resources.GetObject("ultraLabel5.Enabled")));
            this.mErrorProvider.SetError(this.ultraLabel5, resources.GetString("ultraLabel5.Error"));
            this.ultraLabel5.Font = ((System.Drawing.Font)(resources.GetObject("ultraLabel5.Font")));
            this.mErrorProvider.SetIconAlignment(this.ultraLabel5, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("ultraLabel5.IconAlignment"))));
            this.mErrorProvider.SetIconPadding(this.ultraLabel5, ((int)(resources.GetObject("ultraLabel5.IconPadding"))));
            this.ultraLabel5.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("ultraLabel5.ImeMode")));
            this.ultraLabel5.Location = ((System.Drawing.Point)(resources.GetObject("ultraLabel5.Location")));
            this.ultraLabel5.Name = "ultraLabel5";
            this.ultraLabel5.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("ultraLabel5.RightToLeft")));
            this.ultraLabel5.Size = ((System.Drawing.Size)(resources.GetObject("ultraLabel5.Size")));
            this.ultraLabel5.TabIndex = ((int)(resources.GetObject("ultraLabel5.TabIndex")));
            this.ultraLabel5.Text = resources.GetString("ultraLabel5.Text");
            this.ultraLabel5.Visible = ((bool)(resources.GetObject("ultraLabel5.Visible")));
            // 
            // mPort
            // 
            this.mPort.AccessibleDescription = ((string)(resources.GetObject("mPort.AccessibleDescription")));
            this.mPort.AccessibleName = ((string)(resources.GetObject("mPort.AccessibleName")));
            this.mPort.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("mPort.Anchor")));
            this.mPort.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("mPort.BackgroundImage")));
            this.mPort.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("mPort.Dock")));
            this.mPort.Enabled = ((bool)(resources.GetObject("mPort.Enabled")));
            this.mErrorProvider.SetError(this.mPort, resources.GetString("mPort.Error"));
            this.mPort.Font = ((System.Drawing.Font)(resources.GetObject("mPort.Font")));
            this.mErrorProvider.SetIconAlignment(this.mPort, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("mPort.IconAlignment"))));
            this.mErrorProvider.SetIconPadding(this.mPort, ((int)(resources.GetObject("mPort.IconPadding"))));
            this.mPort.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("mPort.ImeMode")));
            this.mPort.Location = ((System.Drawing.Point)(resources.GetObject("mPort.Location")));
            this.mPort.Name = "mPort";
            this.mPort.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("mPort.RightToLeft")));
            this.mPort.Size = ((System.Drawing.Size)(resources.GetObject("mPort.Size")));
            this.mPort.TabIndex = ((int)(resources.GetObject("mPort.TabIndex")));
            this.mPort.Text = resources.GetString("mPort.Text");
            this.mPort.Visible = ((bool)(resources.GetObject("mPort.Visible")));
            this.mPort.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Port_KeyPress);
            // 
            // mUrlTextEdit
            // 
            this.mUrlTextEdit.AccessibleDescription = ((string)(resources.GetObject("mUrlTextEdit.AccessibleDescription")));
            this.mUrlTextEdit.AccessibleName = ((string)(resources.GetObject("mUrlTextEdit.AccessibleName")));
            this.mUrlTextEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("mUrlTextEdit.Anchor")));
            this.mUrlTextEdit.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("mUrlTextEdit.BackgroundImage")));
            this.mUrlTextEdit.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("mUrlTextEdit.Dock")));
            this.mUrlTextEdit.Enabled = ((bool)(resources.GetObject("mUrlTextEdit.Enabled")));
            this.mErrorProvider.SetError(this.mUrlTextEdit, resources.GetString("mUrlTextEdit.Error"));
            this.mUrlTextEdit.Font = ((System.Drawing.Font)(resources.GetObject("mUrlTextEdit.Font")));
            this.mErrorProvider.SetIconAlignment(this.mUrlTextEdit, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("mUrlTextEdit.IconAlignment"))));
            this.mErrorProvider.SetIconPadding(this.mUrlTextEdit, ((int)(resources.GetObject("mUrlTextEdit.IconPadding"))));
            this.mUrlTextEdit.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("mUrlTextEdit.ImeMode")));
            this.mUrlTextEdit.Location = ((System.Drawing.Point)(resources.GetObject("mUrlTextEdit.Location")));
            this.mUrlTextEdit.Name = "mUrlTextEdit";
            this.mUrlTextEdit.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("mUrlTextEdit.RightToLeft")));
            this.mUrlTextEdit.Size = ((System.Drawing.Size)(resources.GetObject("mUrlTextEdit.Size")));
            this.mUrlTextEdit.TabIndex = ((int)(resources.GetObject("mUrlTextEdit.TabIndex")));
            this.mUrlTextEdit.Text = resources.GetString("mUrlTextEdit.Text");
            this.mUrlTextEdit.Visible = ((bool)(resources.GetObject("mUrlTextEdit.Visible")));
            // 
            // ultraGroupBox1
            // 
            this.ultraGroupBox1.AccessibleDescription = ((string)(resources.GetObject("ultraGroupBox1.AccessibleDescription")));
            this.ultraGroupBox1.AccessibleName = ((string)(resources.GetObject("ultraGroupBox1.AccessibleName")));
            this.ultraGroupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("ultraGroupBox1.Anchor")));
            this.ultraGroupBox1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("ultraGroupBox1.BackgroundImage")));
            this.ultraGroupBox1.BorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.RoundedSolid;
            this.ultraGroupBox1.Controls.Add(this.ultraLabel4);
            this.ultraGroupBox1.Controls.Add(this.mPassword);
            this.ultraGroupBox1.Controls.Add(this.ultraLabel3);
            this.ultraGroupBox1.Controls.Add(this.mUserName);
            this.ultraGroupBox1.Controls.Add(this.ultraLabel6);
            this.ultraGroupBox1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("ultraGroupBox1.Dock")));
            this.ultraGroupBox1.Enabled = ((bool)(resources.GetObject("ultraGroupBox1.Enabled")));
            this.mErrorProvider.SetError(this.ultraGroupBox1, resources.GetString("ultraGroupBox1.Error"));
            this.ultraGroupBox1.Font = ((System.Drawing.Font)(resources.GetObject("ultraGroupBox1.Font")));
            this.mErrorProvider.SetIconAlignment(this.ultraGroupBox1, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("ultraGroupBox1.IconAlignment"))));
            this.mErrorProvider.SetIconPadding(this.ultraGroupBox1, ((int)(resources.GetObject("ultraGroupBox1.IconPadding"))));
            this.ultraGroupBox1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("ultraGroupBox1.ImeMode")));
            this.ultraGroupBox1.Location = ((System.Drawing.Point)(resources.GetObject("ultraGroupBox1.Location")));
            this.ultraGroupBox1.Name = "ultraGroupBox1";
            this.ultraGroupBox1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("ultraGroupBox1.RightToLeft")));
            this.ultraGroupBox1.Size = ((System.Drawing.Size)(resources.GetObject("ultraGroupBox1.Size")));
            this.ultraGroupBox1.SupportThemes = false;
            this.ultraGroupBox1.TabIndex = ((int)(resources.GetObject("ultraGroupBox1.TabIndex")));
            this.ultraGroupBox1.Text = resources.GetString("ultraGroupBox1.Text");
            this.ultraGroupBox1.Visible = ((bool)(resources.GetObject("ultraGroupBox1.Visible")));
            // 
            // ultraLabel6
            // 
            this.ultraLabel6.AccessibleDescription = ((string)(resources.GetObject("ultraLabel6.AccessibleDescription")));
            this.ultraLabel6.AccessibleName = ((string)(resources.GetObject("ultraLabel6.AccessibleName")));
            this.ultraLabel6.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("ultraLabel6.Anchor")));
            this.ultraLabel6.AutoSize = ((bool)(resources.GetObject("ultraLabel6.AutoSize")));
            this.ultraLabel6.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("ultraLabel6.BackgroundImage")));
            this.ultraLabel6.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("ultraLabel6.Dock")));
            this.ultraLabel6.Enabled = ((bool)(resources.GetObject("ultraLabel6.Enabled")));
            this.mErrorProvider.SetError(this.ultraLabel6, resources.GetString("ultraLabel6.Error"));
            this.ultraLabel6.Font = ((System.Drawing.Font)(resources.GetObject("ultraLabel6.Font")));
            this.mErrorProvider.SetIconAlignment(this.ultraLabel6, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("ultraLabel6.IconAlignment"))));
            this.mErrorProvider.SetIconPadding(this.ultraLabel6, ((int)(resources.GetObject("ultraLabel6.IconPadding"))));
            this.ultraLabel6.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("ultraLabel6.ImeMode")));
            this.ultraLabel6.Location = ((System.Drawing.Point)(resources.GetObject("ultraLabel6.Location")));
            this.ultraLabel6.Name = "ultraLabel6";
            this.ultraLabel6.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("ultraLabel6.RightToLeft")));
            this.ultraLabel6.Size = ((System.Drawing.Size)(resources.GetObject("ultraLabel6.Size")));
            this.ultraLabel6.TabIndex = ((int)(resources.GetObject("ultraLabel6.TabIndex")));
            this.ultraLabel6.Text = resources.GetString("ultraLabel6.Text");
            this.ultraLabel6.Visible = ((bool)(resources.GetObject("ultraLabel6.Visible")));
            // 
            // ultraGroupBox2
            // 
            this.ultraGroupBox2.AccessibleDescription = ((string)(resources.GetObject("ultraGroupBox2.AccessibleDescription")));
            this.ultraGroupBox2.AccessibleName = ((string)(resources.GetObject("ultraGroupBox2.AccessibleName")));
            this.ultraGroupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("ultraGroupBox2.Anchor")));
            this.ultraGroupBox2.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("ultraGroupBox2.BackgroundImage")));
            this.ultraGroupBox2.BorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.RoundedSolid;
            this.ultraGroupBox2.Controls.Add(this.ultraLabel5);
            this.ultraGroupBox2.Controls.Add(this.ultraLabel2);
            this.ultraGroupBox2.Controls.Add(this.mPort);
            this.ultraGroupBox2.Controls.Add(this.mUrlTextEdit);
            this.ultraGroupBox2.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("ultraGroupBox2.Dock")));
            this.ultraGroupBox2.Enabled = ((bool)(resources.GetObject("ultraGroupBox2.Enabled")));
            this.mErrorProvider.SetError(this.ultraGroupBox2, resources.GetString("ultraGroupBox2.Error"));
            this.ultraGroupBox2.Font = ((System.Drawing.Font)(resources.GetObject("ultraGroupBox2.Font")));
            this.mErrorProvider.SetIconAlignment(this.ultraGroupBox2, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("ultraGroupBox2.IconAlignment"))));
            this.mErrorProvider.SetIconPadding(this.ultraGroupBox2, ((int)(resources.GetObject("ultraGroupBox2.IconPadding"))));
            this.ultraGroupBox2.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("ultraGroupBox2.ImeMode")));
            this.ultraGroupBox2.Location = ((System.Drawing.Point)(resources.GetObject("ultraGroupBox2.Location")));
            this.ultraGroupBox2.Name = "ultraGroupBox2";
            this.ultraGroupBox2.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("ultraGroupBox2.RightToLeft")));
            this.ultraGroupBox2.Size = ((System.Drawing.Size)(resources.GetObject("ultraGroupBox2.Size")));
            this.ultraGroupBox2.SupportThemes = false;
            this.ultraGroupBox2.TabIndex = ((int)(resources.GetObject("ultraGroupBox2.TabIndex")));
            this.ultraGroupBox2.Text = resources.GetString("ultraGroupBox2.Text");
            this.ultraGroupBox2.Visible = ((bool)(resources.GetObject("ultraGroupBox2.Visible")));
            // 
            // WebdavDeployEditorDialog
            // 
            this.AccessibleDescription = ((string)(resources.GetObject("$this.AccessibleDescription")));
            this.AccessibleName = ((string)(resources.GetObject("$this.AccessibleName")));
            this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
            this.Controls.Add(this.ultraGroupBox2);
            this.Controls.Add(this.ultraGroupBox1);
            this.Controls.Add(this.ultraLabel1);
            this.Controls.Add(this.mDeployNameTextEdit);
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
            this.Name = "WebdavDeployEditorDialog";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
            this.Text = resources.GetString("$this.Text");
            this.Controls.SetChildIndex(this.mOkButton, 0);
            this.Controls.SetChildIndex(this.mDeployNameTextEdit, 0);
            this.Controls.SetChildIndex(this.ultraLabel1, 0);
            this.Controls.SetChildIndex(this.ultraGroupBox1, 0);
            this.Controls.SetChildIndex(this.ultraGroupBox2, 0);
            this.Controls.SetChildIndex(this.mCancelButton, 0);
            ((System.ComponentModel.ISupportInitialize)(this.mDeployNameTextEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mUserName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mPassword)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mPort)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mUrlTextEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).EndInit();
            this.ultraGroupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox2)).EndInit();
            this.ultraGroupBox2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Every check runs even after an earlier one fails, so every field's error icon is set or
        /// cleared on each OK click; the result is true only if all three pass.
        /// </summary>
        private bool IsValid()
        {
            bool valid = true;

            if (!SyveTia.Common.Util.Web.IsUrlValid(this.mUrlTextEdit.Text))
            {
                this.mErrorProvider.SetError(this.mUrlTextEdit, ResourceHelper.GetErrorAlert(ResourceHelper.ErrorsAndAlerts.InvalidPath));
                valid = false;
            }
            else
            {
                this.mErrorProvider.SetError(this.mUrlTextEdit, string.Empty);
            }

            // GetPort can throw from Convert.ToInt32 when the text is not a number or is too
            // large, so those exceptions count as an invalid port rather than escaping the click.
            bool portValid;
            try
            {
                int port = this.GetPort();
                portValid = port >= 0 && port <= 65535;
            }
            catch (FormatException)
            {
                portValid = false;
            }
            catch (OverflowException)
            {
                portValid = false;
            }
            catch (InvalidCastException)
            {
                portValid = false;
            }

            if (!portValid)
            {
                this.mErrorProvider.SetError(this.mPort, ResourceHelper.GetErrorAlert(ResourceHelper.ErrorsAndAlerts.InvalidPath));
                valid = false;
            }
            else
            {
                this.mErrorProvider.SetError(this.mPort, string.Empty);
            }

            if (this.mDeployNameTextEdit.Text.Trim().Length == 0)
            {
                this.mErrorProvider.SetError(this.mDeployNameTextEdit, ResourceHelper.GetErrorAlert(ResourceHelper.ErrorsAndAlerts.InvalidDeploySettingName));
                valid = false;
            }
            else if ((this.mDeployNameTextEdit.Text != this.mOrigName) && mSettings != null && mSettings.ContainsKey(this.mDeployNameTextEdit.Text))
            {
                this.mErrorProvider.SetError(this.mDeployNameTextEdit, ResourceHelper.GetErrorAlert(ResourceHelper.ErrorsAndAlerts.DuplicateDeploySettingName));
                valid = false;
            }
            else
            {
                this.mErrorProvider.SetError(this.mDeployNameTextEdit, string.Empty);
            }

            return valid;
        }

        /// <summary>
        /// An empty box or a null Value gives 80; otherwise the converted value is returned without
        /// a range check, which IsValid does.
        /// </summary>
        public int GetPort()
        {
            int port = 80;

            if (this.mPort.Value != null && this.mPort.Text.Length > 0)
            {
                port = System.Convert.ToInt32(this.mPort.Value);
            }

            return port;
        }

        public string DeployName
        {
            get
            {
                return this.mDeployNameTextEdit.Text;
            }
        }
        public string Url
        {
            get
            {
                return this.mUrlTextEdit.Text;
            }
            set
            {
                this.mUrlTextEdit.Text = value;
            }
        }

        public string UserName
        {
            get
            {
                return this.mUserName.Text;
            }
            set
            {
                this.mUserName.Text = value;
            }
        }

        public string Password
        {
            get
            {
                return this.mPassword.Text;
            }
            set
            {
                this.mPassword.Text = value;
            }
        }

        /// <summary>
        /// The setter writes text only; reading it back goes through GetPort, so a cleared box
        /// reads as 80.
        /// </summary>
        public int Port
        {
            get
            {
                return this.GetPort();
            }
            set
            {
                this.mPort.Text = System.Convert.ToString(value);
            }
        }

        /// <summary>
        /// Always forces the http scheme, so whatever scheme the typed URL had is replaced; new Uri
        /// throws if Url is not an absolute URI.
        /// </summary>
        public System.Uri Uri
        {
            get
            {
                System.UriBuilder builder = new System.UriBuilder(new System.Uri(this.Url));
                builder.Scheme = System.Uri.UriSchemeHttp;
                builder.Port = this.Port;
                builder.UserName = this.UserName;
                builder.Password = this.Password;
                return builder.Uri;
            }
        }

        /// <summary>
        /// Validation alone decides the OK result; nothing is saved here.
        /// </summary>
        protected override bool OnOKClicked()
        {
            return IsValid();
        }

        private void Port_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // Control characters such as backspace pass, so editing keys still work; any other
            // non-digit is swallowed and a beep is played.
            if (!Char.IsDigit(e.KeyChar) && !Char.IsControl(e.KeyChar))
            {
                e.Handled = true;
                Sound.MessageBeep(Sound.MessageBeepType.Error);
            }
        }
    }
}
