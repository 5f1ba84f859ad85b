namespace SyveTia.Deploy.MoinMoin.UI
{
    partial class ConfigurationForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing )
        {
            if( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.mOKButton = new System.Windows.Forms.Button();
            this.mCancelButton = new System.Windows.Forms.Button();
            this.mErrorProvider = new System.Windows.Forms.ErrorProvider( this.components );
            this.mWikiLocationLabel = new System.Windows.Forms.Label();
            this.mUserNameLabel = new System.Windows.Forms.Label();
            this.mUserPasswordLabel = new System.Windows.Forms.Label();
            this.mParentPageLabel = new System.Windows.Forms.Label();
            this.mUseNameAndPasswordCheckbox = new System.Windows.Forms.CheckBox();
            this.mAuthenticationGroup = new System.Windows.Forms.GroupBox();
            this.mUserPasswordTextBox = new System.Windows.Forms.TextBox();
            this.mUserNameTextBox = new System.Windows.Forms.TextBox();
            this.mWikiLocationTextBox = new System.Windows.Forms.TextBox();
            this.mParentPageTextBox = new System.Windows.Forms.TextBox();
            this.mTestButton = new System.Windows.Forms.Button();
            ( (System.ComponentModel.ISupportInitialize)( this.mErrorProvider ) ).BeginInit();
            this.mAuthenticationGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // mOKButton
            // 
            this.mOKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.mOKButton.Location = new System.Drawing.Point( 186, 210 );
            this.mOKButton.Name = "mOKButton";
            this.mOKButton.Size = new System.Drawing.Size( 75, 23 );
            this.mOKButton.TabIndex = 7;
            this.mOKButton.Text = "OK";
            this.mOKButton.UseVisualStyleBackColor = true;
            this.mOKButton.Click += new System.EventHandler( this.OKButton_Click );
            // 
            // mCancelButton
            // 
            this.mCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.mCancelButton.Location = new System.Drawing.Point( 267, 210 );
            this.mCancelButton.Name = "mCancelButton";
            this.mCancelButton.Size = new System.Drawing.Size( 75, 23 );
            this.mCancelButton.TabIndex = 8;
            this.mCancelButton.Text = "Cancel";
            this.mCancelButton.UseVisualStyleBackColor = true;
            this.mCancelButton.Click += new System.EventHandler( this.CancelButton_Click );
            // 
            // mErrorProvider
            // 
            this.mErrorProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.mErrorProvider.ContainerControl = this;
            // 
            // mWikiLocationLabel
            // 
            this.mWikiLocationLabel.AutoSize = true;
            this.mWikiLocationLabel.Location = new System.Drawing.Point( 12, 9 );
            this.mWikiLocationLabel.Name = "mWikiLocationLabel";
            this.mWikiLocationLabel.Size = new System.Drawing.Size( 72, 13 );
            this.mWikiLocationLabel.TabIndex = 2;
            this.mWikiLocationLabel.Text = "Wiki Location";
            // 
            // mUserNameLabel
            // 
            this.mUserNameLabel.AutoSize = true;
            this.mUserNameLabel.Location = new System.Drawing.Point( 11, 45 );
            this.mUserNameLabel.Name = "mUserNameLabel";
            this.mUserNameLabel.Size = new System.Drawing.Size( 35, 13 );
            this.mUserNameLabel.TabIndex = 3;
            this.mUserNameLabel.Text = "Name";
            // 
            // mUserPasswordLabel
            // 
            this.mUserPasswordLabel.AutoSize = true;
            this.mUserPasswordLabel.Location = new System.Drawing.Point( 11, 71 );
            this.mUserPasswordLabel.Name = "mUserPasswordLabel";
            this.mUserPasswordLabel.Size = new System.Drawing.Size( 53, 13 );
            this.mUserPasswordLabel.TabIndex = 4;
            this.mUserPasswordLabel.Text = "Password";
            // 
            // mParentPageLabel
            // 
            this.mParentPageLabel.AutoSize = true;
            this.mParentPageLabel.Location = new System.Drawing.Point( 12, 48 );
            this.mParentPageLabel.Name = "mParentPageLabel";
            this.mParentPageLabel.Size = new System.Drawing.Size( 65, 13 );
            this.mParentPageLabel.TabIndex = 5;
            this.mParentPageLabel.Text = "Parent page";
            // 
            // mUseNameAndPasswordCheckbox
            // 
            this.mUseNameAndPasswordCheckbox.AutoSize = true;
            this.mUseNameAndPasswordCheckbox.Location = new System.Drawing.Point( 10, 19 );
            this.mUseNameAndPasswordCheckbox.Name = "mUseNameAndPasswordCheckbox";
            this.mUseNameAndPasswordCheckbox.Size = new System.Drawing.Size( 143, 17 );
            this.mUseNameAndPasswordCheckbox.TabIndex = 3;
            this.mUseNameAndPasswordCheckbox.Text = "Use name and password";
            this.mUseNameAndPasswordCheckbox.UseVisualStyleBackColor = true;
            this.mUseNameAndPasswordCheckbox.CheckedChanged += new System.EventHandler( this.UseNameAndPasswordCheckbox_CheckedChanged );
            // 
            // mAuthenticationGroup
            // 
            this.mAuthenticationGroup.Controls.Add( this.mUserPasswordTextBox );
            this.mAuthenticationGroup.Controls.Add( this.mUserNameTextBox );
            this.mAuthenticationGroup.Controls.Add( this.mUseNameAndPasswordCheckbox );
            this.mAuthenticationGroup.Controls.Add( this.mUserNameLabel );
            this.mAuthenticationGroup.Controls.Add( this.mUserPasswordLabel );
            this.mAuthenticationGroup.Location = new System.Drawing.Point( 12, 95 );
            this.mAuthenticationGroup.Name = "mAuthenticationGroup";
            this.mAuthenticationGroup.Size = new System.Drawing.Size( 330, 100 );
            this.mAuthenticationGroup.TabIndex = 2;
            this.mAuthenticationGroup.TabStop = false;
            this.mAuthenticationGroup.Text = "Authentication";
            // 
            // mUserPasswordTextBox
            // 
            this.mUserPasswordTextBox.Enabled = false;
            this.mUserPasswordTextBox.Location = new System.Drawing.Point( 74, 68 );
            this.mUserPasswordTextBox.Name = "mUserPasswordTextBox";
            this.mUserPasswordTextBox.Size = new System.Drawing.Size( 236, 20 );
            this.mUserPasswordTextBox.TabIndex = 5;
            this.mUserPasswordTextBox.UseSystemPasswordChar = true;
            // 
            // mUserNameTextBox
            // 
            this.mUserNameTextBox.Enabled = false;
            this.mUserNameTextBox.Location = new System.Drawing.Point( 74, 42 );
            this.mUserNameTextBox.Name = "mUserNameTextBox";
            this.mUserNameTextBox.Size = new System.Drawing.Size( 236, 20 );
            this.mUserNameTextBox.TabIndex = 4;
            // 
            // mWikiLocationTextBox
            // 
            this.mWikiLocationTextBox.Location = new System.Drawing.Point( 12, 25 );
            this.mWikiLocationTextBox.Name = "mWikiLocationTextBox";
            this.mWikiLocationTextBox.Size = new System.Drawing.Size( 320, 20 );
            this.mWikiLocationTextBox.TabIndex = 0;
            // 
            // mParentPageTextBox
            // 
            this.mParentPageTextBox.Location = new System.Drawing.Point( 12, 64 );
            this.mParentPageTextBox.Name = "mParentPageTextBox";
            this.mParentPageTextBox.Size = new System.Drawing.Size( 320, 20 );
            this.mParentPageTextBox.TabIndex = 1;
            // 
            // mTestButton
            // 
            this.mTestButton.Location = new System.Drawing.Point( 12, 210 );
            this.mTestButton.Name = "mTestButton";
            this.mTestButton.Size = new System.Drawing.Size( 75, 23 );
            this.mTestButton.TabIndex = 6;
            this.mTestButton.Text = "Test";
            this.mTestButton.UseVisualStyleBackColor = true;
            this.mTestButton.Click += new System.EventHandler( this.TestButton_Click );
            // 
            // ConfigurationForm
            // 
            this.AcceptButton = this.mOKButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
            this.ClientSize = new System.Drawing.Size( 354, 245 );
            this.Controls.Add( this.mTestButton );
            this.Controls.Add( this.mParentPageTextBox );
            this.Controls.Add( this.mWikiLocationTextBox );
            this.Controls.Add( this.mAuthenticationGroup );
            this.Controls.Add( this.mParentPageLabel );
            this.Controls.Add( this.mWikiLocationLabel );
            this.Controls.Add( this.mCancelButton );
            this.Controls.Add( this.mOKButton );
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConfigurationForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Deployment Configuration";
            this.TopMost = true;
            ( (System.ComponentModel.ISupportInitialize)( this.mErrorProvider ) ).EndInit();
            this.mAuthenticationGroup.ResumeLayout( false );
            this.mAuthenticationGroup.PerformLayout();
            this.ResumeLayout( false );
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Button mOKButton;
        private System.Windows.Forms.Button mCancelButton;
        private System.Windows.Forms.ErrorProvider mErrorProvider;
        private System.Windows.Forms.Label mWikiLocationLabel;
        private System.Windows.Forms.GroupBox mAuthenticationGroup;
        private System.Windows.Forms.CheckBox mUseNameAndPasswordCheckbox;
        private System.Windows.Forms.Label mParentPageLabel;
        private System.Windows.Forms.Label mUserPasswordLabel;
        private System.Windows.Forms.Label mUserNameLabel;
        private System.Windows.Forms.TextBox mParentPageTextBox;
        private System.Windows.Forms.TextBox mWikiLocationTextBox;
        private System.Windows.Forms.TextBox mUserPasswordTextBox;
        private System.Windows.Forms.TextBox mUserNameTextBox;
        private System.Windows.Forms.Button mTestButton;
    }
}
