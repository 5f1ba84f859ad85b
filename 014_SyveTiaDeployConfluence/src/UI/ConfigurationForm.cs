/*
 * Edits a wiki deployment configuration in a modal Windows Forms dialog. The constructor fills the
 * fields from the caller's ConfigurationUpdate.Original. Each text box's Validating handler calls
 * a static Configuration validator and shows its message through the shared mErrorProvider. Test
 * and OK both clear old errors and run ValidateChildren. Test then builds a Configuration and runs
 * TestAction against it, while OK stores that Configuration in ConfigurationUpdate.Update and
 * closes with DialogResult.OK.
 */
using SyveTia.Deploy.Confluence.Configuration;
using System;
using System.Windows.Forms;
using SyveTia.Deploy.Confluence.Actions;
using SyveTia.Deploy.Confluence.Properties;

namespace SyveTia.Deploy.Confluence.UI
{
    public class ConfigurationForm : Form
    {
        /// <summary>
        /// Shared with the caller, which reads Update after the dialog closes. Original is only
        /// read here, and Update is assigned only after OK passes validation.
        /// </summary>
        private ConfigurationUpdate mConfigurationUpdate;

        public ConfigurationForm(ConfigurationUpdate configurationUpdate)
        {
            mConfigurationUpdate = configurationUpdate;

            // The controls are created here, so every assignment to them below must come after
            // this call.
            InitializeComponent();

            FormClosing += Configuration_FormClosing;

            mWikiLocationTextBox.Text = mConfigurationUpdate.Original.WikiLocation;
            mSpaceKeyTextBox.Text = mConfigurationUpdate.Original.SpaceKey;
            mParentPageTextBox.Text = mConfigurationUpdate.Original.ParentPage;
            // Checking the box here raises CheckedChanged, which enables the credential boxes and
            // calls ValidateChildren. The Validating handlers are attached only below, so that
            // early pass runs none of these validators.
            mUseNameAndPasswordCheckbox.Checked = mConfigurationUpdate.Original.UseNameAndPassword;
            mUserNameTextBox.Text = mConfigurationUpdate.Original.UserName;
            mUserPasswordTextBox.Text = mConfigurationUpdate.Original.UserPassword;

            mWikiLocationTextBox.Validating += WikiLocationTextBox_Validating;
            mSpaceKeyTextBox.Validating += SpaceKeyTextBox_Validating;
            mParentPageTextBox.Validating += ParentPageTextBox_Validating;
            mUserNameTextBox.Validating += UserNameTextBox_Validating;
            mUserPasswordTextBox.Validating += UserPasswordTextBox_Validating;
        }

        /// <summary>
        /// Builds a new Configuration from whatever the controls hold now. The user name and
        /// password are passed even when the checkbox is cleared.
        /// </summary>
        private Configuration.Configuration ToConfiguration()
        {
            return new Configuration.Configuration(mWikiLocationTextBox.Text,
                mSpaceKeyTextBox.Text,
                mParentPageTextBox.Text,
                mUseNameAndPasswordCheckbox.Checked,
                mUserNameTextBox.Text,
                mUserPasswordTextBox.Text
            );
        }

        /// <summary>
        /// SetError runs on both outcomes, so the validator's returned text replaces any earlier
        /// message on this box. Setting e.Cancel makes ValidateChildren return false, which blocks
        /// both Test and OK.
        /// </summary>
        private void WikiLocationTextBox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!Configuration.Configuration.ValidateWikiLocation(mWikiLocationTextBox.Text, out string error))
            {
                e.Cancel = true;
            }

            mErrorProvider.SetError(mWikiLocationTextBox, error);
        }

        private void SpaceKeyTextBox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!Configuration.Configuration.ValidateSpaceKey(mSpaceKeyTextBox.Text, out string error))
            {
                e.Cancel = true;
            }

            mErrorProvider.SetError(mSpaceKeyTextBox, error);
        }

        private void ParentPageTextBox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!Configuration.Configuration.ValidateParentPage(mParentPageTextBox.Text, out string error))
            {
                e.Cancel = true;
            }

            mErrorProvider.SetError(mParentPageTextBox, error);
        }

        private void UserNameTextBox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Name and password validation also takes the checkbox state, so the same text can
            // pass or fail depending on whether credentials are in use.
            if (!Configuration.Configuration.ValidateUserName(mUseNameAndPasswordCheckbox.Checked, mUserNameTextBox.Text, out string error))
            {
                e.Cancel = true;
            }

            mErrorProvider.SetError(mUserNameTextBox, error);
        }

        private void UserPasswordTextBox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!Configuration.Configuration.ValidateUserPassword(mUseNameAndPasswordCheckbox.Checked, mUserPasswordTextBox.Text, out string error))
            {
                e.Cancel = true;
            }

            mErrorProvider.SetError(mUserPasswordTextBox, error);
        }

        private void Configuration_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Override Windows default behavior when user clicks close window button 'X' in the top
            // right corner of the window frame. This behavior displays Windows error sound because
            // the button is disabled - if validation doesn't pass - and no validation error is
            // displayed. Workaround: do not cancel the close action, but exit this method immediately
            // to skip the validation.
            e.Cancel = false;
        }

        /// <summary>
        /// Toggling credentials changes what the name and password validators accept. All errors
        /// are therefore cleared and every field is validated again, so stale icons do not stay on
        /// the disabled boxes.
        /// </summary>
        private void UseNameAndPasswordCheckbox_CheckedChanged(object sender, EventArgs e)
        {
            mUserNameTextBox.Enabled = mUseNameAndPasswordCheckbox.Checked;
            mUserPasswordTextBox.Enabled = mUseNameAndPasswordCheckbox.Checked;

            // Reset validation errors and trigger revalidation.
            mErrorProvider.Clear();
            ValidateChildren();
        }

        /// <summary>
        /// result starts false, so both a validation failure and a failed TestAction reach the
        /// error step at the end. For example, if one field is invalid, message becomes
        /// InvalidConfiguration and the icon appears next to the Test button.
        /// </summary>
        private void TestButton_Click(object sender, EventArgs e)
        {
            var result = false;
            var message = string.Empty;
            mErrorProvider.Clear();

            if (ValidateChildren())
            {
                // Validation: pass.
                var action = new TestAction(ToConfiguration());
                result = action.Execute();

                if (result)
                {
                    // Authentication: pass.
                    MessageBox.Show(this, string.Format(Resources.ConnectionResultSuccess, mWikiLocationTextBox.Text), Resources.ConnectionResultDialogTitle);
                }
                else
                {
                    // Authentication: fail.
                    message = string.Format(Resources.ConnectionOrAuthenticationFailure, mWikiLocationTextBox.Text);
                }
            }
            else
            {
                // Validation: fail.
                message = Resources.InvalidConfiguration;
            }

            // On success no error is set; the Clear above has already removed any earlier one.
            if (!result)
            {
                mErrorProvider.SetError(mTestButton, message);
            }
        }

        /// <summary>
        /// mOKButton has DialogResult None, so the form does not close by itself. It closes only
        /// here, after every field validates, and any failing field keeps its error icon while the
        /// dialog stays open.
        /// </summary>
        private void OKButton_Click(object sender, EventArgs e)
        {
            mErrorProvider.Clear();

            if (ValidateChildren())
            {
                var configuration = ToConfiguration();

                mConfigurationUpdate.Update = configuration;

                this.DialogResult = DialogResult.OK;
                Close();
            }
        }

        /// <summary>
        /// mCancelButton carries DialogResult.Cancel, so closing here leaves
        /// mConfigurationUpdate.Update untouched.
        /// </summary>
        private void CancelButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        #region Component Designer generated code

        /// <summary>
        /// components owns mErrorProvider, which was created with this container, so disposing it
        /// releases the error provider as well.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.mOKButton = new System.Windows.Forms.Button();
            this.mCancelButton = new System.Windows.Forms.Button();
            this.mErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.mWikiLocationLabel = new System.Windows.Forms.Label();
            this.mUserNameLabel = new System.Windows.Forms.Label();
            this.mUserPasswordLabel = new System.Windows.Forms.Label();
            this.mSpaceKeyLabel = new System.Windows.Forms.Label();
            this.mUseNameAndPasswordCheckbox = new System.Windows.Forms.CheckBox();
            this.mAuthenticationGroup = new System.Windows.Forms.GroupBox();
            this.mUserPasswordTextBox = new System.Windows.Forms.TextBox();
            this.mUserNameTextBox = new System.Windows.Forms.TextBox();
            this.mWikiLocationTextBox = new System.Windows.Forms.TextBox();
            this.mSpaceKeyTextBox = new System.Windows.Forms.TextBox();
            this.mTestButton = new System.Windows.Forms.Button();
            this.mParentPageTextBox = new System.Windows.Forms.TextBox();
            this.mParentPageLabel = new System.Windows.Forms.Label();

            ((System.ComponentModel.ISupportInitialize)(this.mErrorProvider)).BeginInit();
            this.mAuthenticationGroup.SuspendLayout();

            this.SuspendLayout();

            //
            // mOKButton
            //
            this.mOKButton.DialogResult = System.Windows.Forms.DialogResult.None;
            this.mOKButton.Location = new System.Drawing.Point(186, 242);
            this.mOKButton.Name = "mOKButton";
            this.mOKButton.Size = new System.Drawing.Size(75, 23);
            this.mOKButton.TabIndex = 8;
            this.mOKButton.Text = "OK";
            this.mOKButton.UseVisualStyleBackColor = true;
            this.mOKButton.Click += new System.EventHandler(this.OKButton_Click);
            //
            // mCancelButton
            //
            this.mCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.mCancelButton.Location = new System.Drawing.Point(264, 242);
            this.mCancelButton.Name = "mCancelButton";
            this.mCancelButton.Size = new System.Drawing.Size(75, 23);
            this.mCancelButton.TabIndex = 9;
            this.mCancelButton.Text = "Cancel";
            this.mCancelButton.UseVisualStyleBackColor = true;
            this.mCancelButton.Click += new System.EventHandler(this.CancelButton_Click);
            //
            // mErrorProvider
            //
            this.mErrorProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.mErrorProvider.ContainerControl = this;
            //
            // mWikiLocationLabel
            //
            this.mWikiLocationLabel.AutoSize = true;
            this.mWikiLocationLabel.Location = new System.Drawing.Point(12, 9);
            this.mWikiLocationLabel.Name = "mWikiLocationLabel";
            this.mWikiLocationLabel.Size = new System.Drawing.Size(72, 13);
            this.mWikiLocationLabel.TabIndex = 2;
            this.mWikiLocationLabel.Text = "Wiki Location";
            //
            // mUserNameLabel
            //
            this.mUserNameLabel.AutoSize = true;
            this.mUserNameLabel.Location = new System.Drawing.Point(11, 45);
            this.mUserNameLabel.Name = "mUserNameLabel";
            this.mUserNameLabel.Size = new System.Drawing.Size(35, 13);
            this.mUserNameLabel.TabIndex = 3;
            this.mUserNameLabel.Text = "Name";
            //
            // mUserPasswordLabel
            //
            this.mUserPasswordLabel.AutoSize = true;
            this.mUserPasswordLabel.Location = new System.Drawing.Point(11, 71);
            this.mUserPasswordLabel.Name = "mUserPasswordLabel";
            this.mUserPasswordLabel.Size = new System.Drawing.Size(53, 13);
            this.mUserPasswordLabel.TabIndex = 4;
            this.mUserPasswordLabel.Text = "Password";
            //
            // mSpaceKeyLabel
            //
            this.mSpaceKeyLabel.AutoSize = true;
            this.mSpaceKeyLabel.Location = new System.Drawing.Point(12, 48);
            this.mSpaceKeyLabel.Name = "mSpaceKeyLabel";
            this.mSpaceKeyLabel.Size = new System.Drawing.Size(58, 13);
            this.mSpaceKeyLabel.TabIndex = 5;
            this.mSpaceKeyLabel.Text = "Space key";
            //
            // mUseNameAndPasswordCheckbox
            //
            this.mUseNameAndPasswordCheckbox.AutoSize = true;
            this.mUseNameAndPasswordCheckbox.Location = new System.Drawing.Point(10, 19);
            this.mUseNameAndPasswordCheckbox.Name = "mUseNameAndPasswordCheckbox";
            this.mUseNameAndPasswordCheckbox.Size = new System.Drawing.Size(143, 17);
            this.mUseNameAndPasswordCheckbox.TabIndex = 4;
            this.mUseNameAndPasswordCheckbox.Text = "Use name and password";
            this.mUseNameAndPasswordCheckbox.UseVisualStyleBackColor = true;
            this.mUseNameAndPasswordCheckbox.CheckedChanged += new System.EventHandler(this.UseNameAndPasswordCheckbox_CheckedChanged);
            //
            // mAuthenticationGroup
            //
            this.mAuthenticationGroup.Controls.Add(this.mUserPasswordTextBox);
            this.mAuthenticationGroup.Controls.Add(this.mUserNameTextBox);
            this.mAuthenticationGroup.Controls.Add(this.mUseNameAndPasswordCheckbox);
            this.mAuthenticationGroup.Controls.Add(this.mUserNameLabel);
            this.mAuthenticationGroup.Controls.Add(this.mUserPasswordLabel);
            this.mAuthenticationGroup.Location = new System.Drawing.Point(9, 136);
            this.mAuthenticationGroup.Name = "mAuthenticationGroup";
            this.mAuthenticationGroup.Size = new System.Drawing.Size(330, 100);
            this.mAuthenticationGroup.TabIndex = 3;
            this.mAuthenticationGroup.TabStop = false;
            this.mAuthenticationGroup.Text = "Authentication";
            //
            // mUserPasswordTextBox
            //
            this.mUserPasswordTextBox.Enabled = false;
            this.mUserPasswordTextBox.Location = new System.Drawing.Point(74, 68);
            this.mUserPasswordTextBox.Name = "mUserPasswordTextBox";
            this.mUserPasswordTextBox.Size = new System.Drawing.Size(236, 20);
            this.mUserPasswordTextBox.TabIndex = 6;
            this.mUserPasswordTextBox.UseSystemPasswordChar = true;
            //
            // mUserNameTextBox
            //
            this.mUserNameTextBox.Enabled = false;
            this.mUserNameTextBox.Location = new System.Drawing.Point(74, 42);
            this.mUserNameTextBox.Name = "mUserNameTextBox";
            this.mUserNameTextBox.Size = new System.Drawing.Size(236, 20);
            this.mUserNameTextBox.TabIndex = 5;
            //
            // mWikiLocationTextBox
            //
            this.mWikiLocationTextBox.Location = new System.Drawing.Point(12, 25);
            this.mWikiLocationTextBox.Name = "mWikiLocationTextBox";
            this.mWikiLocationTextBox.Size = new System.Drawing.Size(320, 20);
            this.mWikiLocationTextBox.TabIndex = 0;
            //
            // mSpaceKeyTextBox
            //
            this.mSpaceKeyTextBox.Location = new System.Drawing.Point(12, 64);
            this.mSpaceKeyTextBox.Name = "mSpaceKeyTextBox";
            this.mSpaceKeyTextBox.Size = new System.Drawing.Size(320, 20);
            this.mSpaceKeyTextBox.TabIndex = 1;
            //
            // mTestButton
            //
            this.mTestButton.Location = new System.Drawing.Point(9, 242);
            this.mTestButton.Name = "mTestButton";
            this.mTestButton.Size = new System.Drawing.Size(75, 23);
            this.mTestButton.TabIndex = 7;
            this.mTestButton.Text = "Test";
            this.mTestButton.UseVisualStyleBackColor = true;
            this.mTestButton.Click += new System.EventHandler(this.TestButton_Click);
            //
            // mParentPageTextBox
            //
            this.mParentPageTextBox.Location = new System.Drawing.Point(12, 110);
            this.mParentPageTextBox.Name = "mParentPageTextBox";
            this.mParentPageTextBox.Size = new System.Drawing.Size(320, 20);
            this.mParentPageTextBox.TabIndex = 2;
            //
            // mParentPageLabel
            //
            this.mParentPageLabel.AutoSize = true;
            this.mParentPageLabel.Location = new System.Drawing.Point(12, 94);
            this.mParentPageLabel.Name = "mParentPageLabel";
            this.mParentPageLabel.Size = new System.Drawing.Size(65, 13);
            this.mParentPageLabel.TabIndex = 10;
            this.mParentPageLabel.Text = "Parent page";
            //
            // ConfigurationForm
            //
            this.AcceptButton = this.mOKButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
            this.ClientSize = new System.Drawing.Size(354, 278);
            this.Controls.Add(this.mParentPageLabel);
            this.Controls.Add(this.mParentPageTextBox);
            this.Controls.Add(this.mTestButton);
            this.Controls.Add(this.mSpaceKeyTextBox);
            this.Controls.Add(this.mWikiLocationTextBox);
            this.Controls.Add(this.mAuthenticationGroup);
            this.Controls.Add(this.mSpaceKeyLabel);
            this.Controls.Add(this.mWikiLocationLabel);
            this.Controls.Add(this.mCancelButton);
            this.Controls.Add(this.mOKButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConfigurationForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Deployment Configuration";
            this.TopMost = true;

            ((System.ComponentModel.ISupportInitialize)(this.mErrorProvider)).EndInit();
            this.mAuthenticationGroup.ResumeLayout(false);
            this.mAuthenticationGroup.PerformLayout();

            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Button mOKButton;
        private System.Windows.Forms.Button mCancelButton;
        private System.Windows.Forms.ErrorProvider mErrorProvider;
        private System.Windows.Forms.Label mWikiLocationLabel;
        private System.Windows.Forms.GroupBox mAuthenticationGroup;
        private System.Windows.Forms.CheckBox mUseNameAndPasswordCheckbox;
        private System.Windows.Forms.Label mSpaceKeyLabel;
        private System.Windows.Forms.Label mUserPasswordLabel;
        private System.Windows.Forms.Label mUserNameLabel;
        private System.Windows.Forms.TextBox mSpaceKeyTextBox;
        private System.Windows.Forms.TextBox mWikiLocationTextBox;
        private System.Windows.Forms.TextBox mUserPasswordTextBox;
        private System.Windows.Forms.TextBox mUserNameTextBox;
        private System.Windows.Forms.Button mTestButton;
        private System.Windows.Forms.Label mParentPageLabel;
        private System.Windows.Forms.TextBox mParentPageTextBox;

        #endregion Component Designer generated code
    }
}
