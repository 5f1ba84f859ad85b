/*
 * Collects the fields of an Amazon S3 deployment setting in a fixed-size dialog whose controls are
 * built and placed in code, with each caption read from the class's resources or a built-in
 * default. The three-argument constructor fills the fields from an existing setting for editing,
 * and callers read the values back through the properties. When OK is clicked, IsValid marks each
 * bad field on the error provider: the name must be non-blank and not already in the settings
 * collection unless it is unchanged, and the bucket must pass IsBucketUriValid.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using SyveTia.Publish.Core.Deployment;
using SyveTia.Publish.UserInterface.Resources;

namespace SyveTia.Publish.UserInterface.Dialogs
{
    /// <summary>
    /// Dialog for capturing the properties of an Amazon S3 deployment setting, laid out in code.
    /// </summary>
    public class S3DeployEditorDialog : BaseDialog
    {
        /// <summary>
        /// Collection checked for duplicate names; stays null when the parameterless constructor is
        /// used, and then the duplicate check is skipped.
        /// </summary>
        private readonly DeploySettingCollection mSettings;
        /// <summary>
        /// Name the setting had when the dialog opened, or empty for a new one, so that saving
        /// under the same name is not reported as a duplicate.
        /// </summary>
        private string mOrigName;
        private System.Windows.Forms.Label mNameLabel;
        private System.Windows.Forms.TextBox mNameTextBox;
        private System.Windows.Forms.Label mBucketLabel;
        private System.Windows.Forms.TextBox mBucketTextBox;
        private System.Windows.Forms.Label mRegionLabel;
        private System.Windows.Forms.TextBox mRegionTextBox;
        private System.Windows.Forms.Label mProfileLabel;
        private System.Windows.Forms.TextBox mProfileTextBox;
        private System.Windows.Forms.Label mDistributionLabel;
        private System.Windows.Forms.TextBox mDistributionTextBox;
        private System.Windows.Forms.CheckBox mDryRunCheckBox;
        private System.Windows.Forms.ErrorProvider mErrorProvider;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Not trimmed, unlike the other text properties, so the duplicate check and callers see
        /// the name exactly as typed.
        /// </summary>
        public string DeployName { get { return mNameTextBox.Text; } }

        public string BucketUri { get { return mBucketTextBox.Text.Trim(); } }

        public string RegionName { get { return mRegionTextBox.Text.Trim(); } }

        public string ProfileName { get { return mProfileTextBox.Text.Trim(); } }

        public string DistributionId { get { return mDistributionTextBox.Text.Trim(); } }

        public bool DryRun
        {
            get { return mDryRunCheckBox.Checked; }
            set { mDryRunCheckBox.Checked = value; }
        }

        public S3DeployEditorDialog()
        {
            InitializeComponent();
            mOrigName = string.Empty;
        }

        public S3DeployEditorDialog(DeploySettingCollection settings)
            : this()
        {
            mSettings = settings;
        }

        /// <summary>
        /// Chains through the settings constructor to InitializeComponent, so the text boxes exist
        /// before they are filled; a null setting leaves every field but the name blank.
        /// </summary>
        public S3DeployEditorDialog(string deployName, S3DeploySetting setting, DeploySettingCollection settings)
            : this(settings)
        {
            mOrigName = deployName;
            mNameTextBox.Text = deployName;
            if (setting != null)
            {
                mBucketTextBox.Text = setting.BucketUri;
                mRegionTextBox.Text = setting.Region;
                mProfileTextBox.Text = setting.ProfileName;
                mDistributionTextBox.Text = setting.DistributionId;
                mDryRunCheckBox.Checked = setting.DryRun;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(S3DeployEditorDialog));

            this.mErrorProvider = new System.Windows.Forms.ErrorProvider();
            this.mErrorProvider.ContainerControl = this;
            this.mNameLabel = new System.Windows.Forms.Label();
            this.mNameTextBox = new System.Windows.Forms.TextBox();
            this.mBucketLabel = new System.Windows.Forms.Label();
            this.mBucketTextBox = new System.Windows.Forms.TextBox();
            this.mRegionLabel = new System.Windows.Forms.Label();
            this.mRegionTextBox = new System.Windows.Forms.TextBox();
            this.mProfileLabel = new System.Windows.Forms.Label();
            this.mProfileTextBox = new System.Windows.Forms.TextBox();
            this.mDistributionLabel = new System.Windows.Forms.Label();
            this.mDistributionTextBox = new System.Windows.Forms.TextBox();
            this.mDryRunCheckBox = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();

            const int labelX = 12;
            const int inputX = 140;
            const int inputWidth = 300;
            const int rowHeight = 28;
            int rowY = 16;

            ConfigureLabel(mNameLabel, labelX, rowY, GetString(resources, "DeployNameLabel", "Deploy name:"));
            ConfigureTextBox(mNameTextBox, inputX, rowY, inputWidth);
            rowY += rowHeight;

            ConfigureLabel(mBucketLabel, labelX, rowY, GetString(resources, "BucketLabel", "Bucket URI:"));
            ConfigureTextBox(mBucketTextBox, inputX, rowY, inputWidth);
            rowY += rowHeight;

            ConfigureLabel(mRegionLabel, labelX, rowY, GetString(resources, "RegionLabel", "Region:"));
            ConfigureTextBox(mRegionTextBox, inputX, rowY, inputWidth);
            rowY += rowHeight;

            ConfigureLabel(mProfileLabel, labelX, rowY, GetString(resources, "ProfileLabel", "Credential profile:"));
            ConfigureTextBox(mProfileTextBox, inputX, rowY, inputWidth);
            rowY += rowHeight;

            ConfigureLabel(mDistributionLabel, labelX, rowY, GetString(resources, "DistributionLabel", "CloudFront distribution:"));
            ConfigureTextBox(mDistributionTextBox, inputX, rowY, inputWidth);
            rowY += rowHeight;

            this.mDryRunCheckBox.AutoSize = true;
            this.mDryRunCheckBox.Location = new System.Drawing.Point(inputX, rowY + 2);
            this.mDryRunCheckBox.Text = GetString(resources, "DryRunLabel", "Dry run (print operations; make no AWS call)");
            this.mDryRunCheckBox.UseVisualStyleBackColor = true;
            rowY += rowHeight;

            int buttonY = rowY + 12;
            this.mOKButton.Location = new System.Drawing.Point(inputX + inputWidth - 170, buttonY);
            this.mOKButton.Size = new System.Drawing.Size(80, 24);
            this.mCancelButton.Location = new System.Drawing.Point(inputX + inputWidth - 84, buttonY);
            this.mCancelButton.Size = new System.Drawing.Size(80, 24);
            this.mHelpButton.Visible = false;

            this.Controls.Add(this.mNameLabel);
            this.Controls.Add(this.mNameTextBox);
            this.Controls.Add(this.mBucketLabel);
            this.Controls.Add(this.mBucketTextBox);
            this.Controls.Add(this.mRegionLabel);
            this.Controls.Add(this.mRegionTextBox);
            this.Controls.Add(this.mProfileLabel);
            this.Controls.Add(this.mProfileTextBox);
            this.Controls.Add(this.mDistributionLabel);
            this.Controls.Add(this.mDistributionTextBox);
            this.Controls.Add(this.mDryRunCheckBox);

            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ClientSize = new System.Drawing.Size(inputX + inputWidth + 16, buttonY + 40);
            this.Text = GetString(resources, "$this.Title", "Amazon S3 Destination");
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Labels are placed 3 pixels below the row top used by the matching text box.
        /// </summary>
        private static void ConfigureLabel(System.Windows.Forms.Label label, int x, int y, string text)
        {
            label.AutoSize = true;
            label.Location = new System.Drawing.Point(x, y + 3);
            label.Text = text;
        }

        private static void ConfigureTextBox(System.Windows.Forms.TextBox textBox, int x, int y, int width)
        {
            textBox.Location = new System.Drawing.Point(x, y);
            textBox.Size = new System.Drawing.Size(width, 20);
        }

        /// <summary>
        /// Returns the fallback when the key is absent, when its value is empty, or when the
        /// resource manifest cannot be found, so the dialog always has a caption.
        /// </summary>
        private static string GetString(System.Resources.ResourceManager resources, string key, string fallback)
        {
            try
            {
                string value = resources.GetString(key);
                return string.IsNullOrEmpty(value) ? fallback : value;
            }
            catch (System.Resources.MissingManifestResourceException)
            {
                return fallback;
            }
        }

        private bool IsValid()
        {
            bool result = true;
            // A whitespace-only name fails here; a name with surrounding spaces passes and is
            // checked for duplicates with those spaces kept.
            if (mNameTextBox.Text.Trim().Length == 0)
            {
                mErrorProvider.SetError(mNameTextBox, global::SyveTia.Publish.UserInterface.Resources.ErrorsAndAlerts.InvalidDeploySettingName);
                result = false;
            }
            else if (mNameTextBox.Text != mOrigName && mSettings != null && mSettings.ContainsKey(mNameTextBox.Text))
            {
                mErrorProvider.SetError(mNameTextBox, global::SyveTia.Publish.UserInterface.Resources.ErrorsAndAlerts.DuplicateDeploySettingName);
                result = false;
            }
            else
            {
                mErrorProvider.SetError(mNameTextBox, string.Empty);
            }

            // BucketUri is the one required content field; it names the destination bucket and
            // optional key prefix. CloudFront and the named profile are optional.
            if (!IsBucketUriValid(mBucketTextBox.Text.Trim()))
            {
                // Builds a new ResourceManager on each failing check; the message falls back to
                // the built-in text if the key is not present.
                mErrorProvider.SetError(mBucketTextBox, GetString(new System.Resources.ResourceManager(typeof(S3DeployEditorDialog)), "InvalidBucketUri", "Enter a bucket URI of the form s3://bucket or s3://bucket/prefix."));
                result = false;
            }
            else
            {
                mErrorProvider.SetError(mBucketTextBox, string.Empty);
            }

            return result;
        }

        /// <summary>
        /// Returns the combined result of both checks, so one bad field is enough to refuse OK
        /// while still marking the other.
        /// </summary>
        protected override bool OnOKClicked()
        {
            return IsValid();
        }

        /// <summary>
        /// A destination must name an s3:// bucket (an optional key prefix may follow the
        /// bucket). A userinfo segment in the bucket part is rejected.
        /// </summary>
        private static bool IsBucketUriValid(string bucketUri)
        {
            if (string.IsNullOrEmpty(bucketUri))
            {
                return false;
            }
            if (!bucketUri.StartsWith("s3://", StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }
            string rest = bucketUri.Substring("s3://".Length).Trim('/');
            if (rest.Length == 0)
            {
                return false;
            }
            string authority = rest.Split('/')[0];
            return authority.Length > 0 && authority.IndexOf('@') < 0;
        }
    }
}
