/*
 * Modal dialog that edits one named deploy setting: a name typed into a text box and a serialized
 * configuration string returned by CustomDeploySetting.Configure. The constructors chain from the
 * default, which wires the handlers, to the settings overload, which starts empty, and then to the
 * edit overload, which fills in existing values. Each input has a Validating handler that sets or
 * clears its ErrorProvider mark. OK runs ValidateChildren, which raises both handlers, and copies
 * the text box into DeployName only if both pass. Configuration changes only through the Edit
 * button.
 */
using System;
using System.ComponentModel;

using SyveTia.Common;
using SyveTia.Publish.Core.Deployment;
using SyveTia.Publish.Core.Project;
using SyveTia.Publish.Core;

namespace AutomapAdmin.UI
{
    /// <summary>
    /// Modal dialog for creating and editing Custom deploy settings
    /// </summary>
    public class CustomDeployEditorDialog : BaseDialog
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public CustomDeployEditorDialog()
        {
            InitializeComponent();

            // The service lookup is skipped in design mode. mFormatTarget is then left null, and
            // only the Edit click reads it.
            if (!DesignMode)
            {
                mFormatTarget = SyveTiaContainerApplication.GetService<FormatTarget>();
            }

            FormClosing += new System.Windows.Forms.FormClosingEventHandler(CustomDeployEditorDialog_FormClosing);
            mDeployNameTextEdit.Validating += new CancelEventHandler(DeployNameTextEdit_Validating);
            mEditConfiguration.Validating += new CancelEventHandler(EditConfiguration_Validating);
            mEditConfiguration.Click += new EventHandler(EditConfiguration_Click);
        }

        /// <summary>
        /// Constructor for creating new deploy settings
        /// </summary>
        /// <param name="settings">Used for comparing names with existing settings</param>
        public CustomDeployEditorDialog(DeploySettingCollection settings)
            : this()
        {
            // A new setting starts with an empty name and a null configuration, so OK fails on the
            // configuration check until Edit succeeds.
            mSettings = settings;
            mDeployName = string.Empty;
            mConfiguration = null;
            mDeployNameTextEdit.Text = mDeployName;
        }

        /// <summary>
        /// Constructor for editing existing deploy settings
        /// </summary>
        /// <param name="deployName"></param>
        /// <param name="configuration"></param>
        /// <param name="settings">Used for comparing names with existing settings</param>
        public CustomDeployEditorDialog(string deployName, string configuration, DeploySettingCollection settings)
            : this(settings)
        {
            // mDeployName keeps the original name so the duplicate check below lets an edited
            // setting keep its own name.
            mDeployName = deployName;
            mConfiguration = configuration;
            mDeployNameTextEdit.Text = mDeployName;
        }

        /// <summary>
        /// Gets the name for the setting
        /// </summary>
        public string DeployName { get { return mDeployName; } }

        /// <summary>
        /// Gets the serialized configuration for the setting
        /// </summary>
        public string Configuration { get { return mConfiguration; } }

        private void DeployNameTextEdit_Validating(object sender, CancelEventArgs e)
        {
            bool isValid;
            string errorMessage;
            // Trim only decides whether the name is blank. The untrimmed text is what gets checked
            // against the settings and saved.
            if (mDeployNameTextEdit.Text.Trim().Length > 0)
            {
                // Example: when editing "Prod", typing "Prod" passes even though the settings
                // contain it, but typing "Test" fails if a "Test" setting exists. When mSettings
                // is null, the duplicate check is skipped.
                if ((mDeployNameTextEdit.Text != mDeployName)
                    && (mSettings != null) && mSettings.ContainsKey(mDeployNameTextEdit.Text))
                {
                    isValid = false;
                    errorMessage = ResourceHelper.GetErrorAlert(ResourceHelper.ErrorsAndAlerts.DuplicateDeploySettingName);
                }
                else
                {
                    isValid = true;
                    errorMessage = string.Empty;
                }
            }
            else
            {
                isValid = false;
                errorMessage = ResourceHelper.GetErrorAlert(ResourceHelper.ErrorsAndAlerts.InvalidDeploySettingName);
            }

            if (!isValid)
            {
                e.Cancel = true;
            }

            // This runs on every path, so a valid name clears an earlier error mark by setting the
            // empty message.
            mErrorProvider.SetError(mDeployNameTextEdit, errorMessage);
        }

        private void EditConfiguration_Validating(object sender, CancelEventArgs e)
        {
            bool isValid;
            string errorMessage;
            // Only null counts as undefined, so a configuration passed in for editing is accepted
            // whatever its content.
            if (mConfiguration != null)
            {
                isValid = true;
                errorMessage = string.Empty;
            }
            else
            {
                isValid = false;
                errorMessage = AutomapAdmin.Resources.Strings.UndefinedDeploymentConfiguration;
            }

            if (!isValid)
            {
                e.Cancel = true;
            }

            mErrorProvider.SetError(mEditConfiguration, errorMessage);
        }

        void CustomDeployEditorDialog_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            // Do this so validation runs for the cancel button and when the closed with the x or keyboard shortcut
            e.Cancel = false;
        }

        void EditConfiguration_Click(object sender, EventArgs e)
        {
            string reconfiguredSetting;
            // Configure receives the current configuration, which is null for a new setting. When
            // it returns false, the stored configuration and the error mark stay as they were.
            if (CustomDeploySetting.Configure(mFormatTarget, mConfiguration, out reconfiguredSetting))
            {
                mConfiguration = reconfiguredSetting;
                // The error mark is cleared right away instead of waiting for the next validation
                // pass.
                mErrorProvider.SetError(mEditConfiguration, string.Empty);
            }
        }

        /// <summary>
        /// Validate the data and close the form.
        /// </summary>
        /// <returns>True if the dialog is to be closed.</returns>
        protected override bool OnOKClicked()
        {
            bool mayClose = false;

            // Remove any error indicators before we decide to close.
            mErrorProvider.Clear();

            // Any Validating handler that cancels makes ValidateChildren return false, so the
            // dialog stays open with the error marks showing.
            if (ValidateChildren())
            {
                // The name is committed only here, so the DeployName property keeps the original
                // value until OK succeeds.
                mDeployName = mDeployNameTextEdit.Text;
                mayClose = true;
            }

            return mayClose;
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Initializes the components.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.mDeployNameTextEdit = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.mEditConfiguration = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.mErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.mErrorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // mCancelButton
            // 
            this.mCancelButton.Location = new System.Drawing.Point(147, 97);
            this.mCancelButton.TabIndex = 3;
            // 
            // mOkButton
            // 
            this.mOkButton.Location = new System.Drawing.Point(66, 97);
            this.mOkButton.TabIndex = 2;
            // 
            // mDeployNameTextEdit
            // 
            this.mDeployNameTextEdit.Location = new System.Drawing.Point(96, 22);
            this.mDeployNameTextEdit.Name = "mDeployNameTextEdit";
            this.mDeployNameTextEdit.Size = new System.Drawing.Size(122, 21);
            this.mDeployNameTextEdit.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 25);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(38, 13);
            this.label1.TabIndex = 4;
            this.label1.Text = "Name:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // mEditConfiguration
            // 
            this.mEditConfiguration.Location = new System.Drawing.Point(143, 49);
            this.mEditConfiguration.Name = "mEditConfiguration";
            this.mEditConfiguration.Size = new System.Drawing.Size(75, 23);
            this.mEditConfiguration.TabIndex = 1;
            this.mEditConfiguration.Text = "Edit...";
            this.mEditConfiguration.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 54);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(76, 13);
            this.label2.TabIndex = 6;
            this.label2.Text = "Configuration:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // mErrorProvider
            // 
            this.mErrorProvider.ContainerControl = this;
            // 
            // CustomDeployEditorDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
            this.ClientSize = new System.Drawing.Size(234, 132);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.mDeployNameTextEdit);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.mEditConfiguration);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "CustomDeployEditorDialog";
            this.Text = "Deployment Configuration";
            this.Controls.SetChildIndex(this.mOkButton, 0);
            this.Controls.SetChildIndex(this.mEditConfiguration, 0);
            this.Controls.SetChildIndex(this.mCancelButton, 0);
            this.Controls.SetChildIndex(this.label1, 0);
            this.Controls.SetChildIndex(this.mDeployNameTextEdit, 0);
            this.Controls.SetChildIndex(this.label2, 0);
            ((System.ComponentModel.ISupportInitialize)(this.mErrorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private readonly FormatTarget mFormatTarget;
        private readonly DeploySettingCollection mSettings;

        /// <summary>
        /// Holds the original name until OK succeeds and the accepted text afterwards.
        /// mConfiguration is null until set by a constructor or by Edit.
        /// </summary>
        private string mDeployName;
        private string mConfiguration;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TextBox mDeployNameTextEdit;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button mEditConfiguration;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ErrorProvider mErrorProvider;
    }
}
