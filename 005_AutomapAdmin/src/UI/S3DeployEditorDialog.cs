/*
 * Provides a modal editor for a named Amazon S3 deployment destination: bucket URI, region,
 * credential profile, CloudFront distribution identifier and a dry-run flag. The constructors
 * chain in a fixed order. The form is built first, then the collection of existing destinations is
 * stored, and then an existing setting's values are copied into the fields. Callers read the
 * entered values back through the read-only properties, most of which trim the text. ValidateData
 * marks bad fields through an error provider. It also rejects a name that already exists in the
 * collection, unless it is still the name the dialog was opened with.
 */
using System;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using AutomapAdmin.Resources;
using SyveTia.Publish.Core.Deployment;

namespace AutomapAdmin.UI
{
    public class S3DeployEditorDialog : BaseDialog
    {
        /// <summary>
        /// Existing destinations, used to reject duplicate names. It is null after the
        /// parameterless constructor, and then no duplicate check happens.
        /// </summary>
        private readonly DeploySettingCollection mSettings;
        /// <summary>
        /// Name the dialog was opened with, so a destination that keeps its own name is not
        /// reported as a duplicate of itself. It is empty for a new destination.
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

        /// <summary>Gets the name entered for the destination.</summary>
        public string DeployName
        {
            // Returned untrimmed, the same text ValidateData compares against the original name
            // and the collection.
            get { return this.mNameTextBox.Text; }
        }

        /// <summary>Gets the bucket URI entered for the destination.</summary>
        public string BucketUri
        {
            get { return this.mBucketTextBox.Text.Trim(); }
        }

        /// <summary>Gets the region entered for the destination.</summary>
        public string RegionName
        {
            get { return this.mRegionTextBox.Text.Trim(); }
        }

        /// <summary>Gets the named AWS credential profile entered for the destination.</summary>
        public string ProfileName
        {
            get { return this.mProfileTextBox.Text.Trim(); }
        }

        /// <summary>Gets the CloudFront distribution identifier entered for the destination.</summary>
        public string DistributionId
        {
            get { return this.mDistributionTextBox.Text.Trim(); }
        }

        /// <summary>Gets or sets whether the deployment runs as a dry run by default.</summary>
        public bool DryRun
        {
            get { return this.mDryRunCheckBox.Checked; }
            set { this.mDryRunCheckBox.Checked = value; }
        }

        public S3DeployEditorDialog()
        {
            InitializeComponent();
            this.mOrigName = string.Empty;
        }

        /// <summary>
        /// Chains to the parameterless constructor so the controls exist before any field is set.
        /// </summary>
        public S3DeployEditorDialog(DeploySettingCollection settings)
            : this()
        {
            this.mSettings = settings;
        }

        /// <summary>
        /// Opens the dialog on an existing destination. A null setting leaves the fields empty but
        /// still records the name for the duplicate check.
        /// </summary>
        public S3DeployEditorDialog(string deployName, S3DeploySetting setting,
            DeploySettingCollection settings)
            : this(settings)
        {
            this.mOrigName = deployName;
            this.mNameTextBox.Text = deployName;
            if (setting != null)
            {
                this.mBucketTextBox.Text = setting.BucketUri;
                this.mRegionTextBox.Text = setting.Region;
                this.mProfileTextBox.Text = setting.ProfileName;
                this.mDistributionTextBox.Text = setting.DistributionId;
                this.mDryRunCheckBox.Checked = setting.DryRun;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out rows 28 pixels apart starting at y = 16: name 16, bucket 44, region 72, profile
        /// 100, distribution 128, check box 158. The buttons sit at 196, OK at x = 270 and Cancel
        /// at x = 356, which makes the client area 456 by 236.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            ResourceManager resources = new ResourceManager(typeof(S3DeployEditorDialog));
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
            //
            // layout
            //
            int labelX = 12;
            int fieldX = 140;
            int fieldWidth = 300;
            int rowHeight = 28;
            int y = 16;
            ConfigureLabel(this.mNameLabel, labelX, y, GetString(resources, "DeployNameLabel", "Deploy name:"));
            ConfigureTextBox(this.mNameTextBox, fieldX, y, fieldWidth);
            y += rowHeight;
            ConfigureLabel(this.mBucketLabel, labelX, y, GetString(resources, "BucketLabel", "Bucket URI:"));
            ConfigureTextBox(this.mBucketTextBox, fieldX, y, fieldWidth);
            y += rowHeight;
            ConfigureLabel(this.mRegionLabel, labelX, y, GetString(resources, "RegionLabel", "Region:"));
            ConfigureTextBox(this.mRegionTextBox, fieldX, y, fieldWidth);
            y += rowHeight;
            ConfigureLabel(this.mProfileLabel, labelX, y, GetString(resources, "ProfileLabel", "Credential profile:"));
            ConfigureTextBox(this.mProfileTextBox, fieldX, y, fieldWidth);
            y += rowHeight;
            ConfigureLabel(this.mDistributionLabel, labelX, y, GetString(resources, "DistributionLabel", "CloudFront distribution:"));
            ConfigureTextBox(this.mDistributionTextBox, fieldX, y, fieldWidth);
            y += rowHeight;
            this.mDryRunCheckBox.AutoSize = true;
            this.mDryRunCheckBox.Location = new System.Drawing.Point(fieldX, y + 2);
            this.mDryRunCheckBox.Text = GetString(resources, "DryRunLabel", "Dry run (print operations; make no AWS call)");
            this.mDryRunCheckBox.UseVisualStyleBackColor = true;
            y += rowHeight;
            int buttonY = y + 12;
            this.mOkButton.Location = new System.Drawing.Point(fieldX + fieldWidth - 170, buttonY);
            this.mOkButton.Size = new System.Drawing.Size(80, 24);
            this.mCancelButton.Location = new System.Drawing.Point(fieldX + fieldWidth - 84, buttonY);
            this.mCancelButton.Size = new System.Drawing.Size(80, 24);
            //
            // dialog
            //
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
            this.ClientSize = new System.Drawing.Size(fieldX + fieldWidth + 16, buttonY + 40);
            this.Text = GetString(resources, "$this.Title", "Amazon S3 Destination");
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private static void ConfigureLabel(System.Windows.Forms.Label label, int x, int y,
            string text)
        {
            label.AutoSize = true;
            // Moved down 3 pixels so the label text lines up with the 20-pixel-high text box on
            // its row.
            label.Location = new System.Drawing.Point(x, y + 3);
            label.Text = text;
        }

        private static void ConfigureTextBox(System.Windows.Forms.TextBox textBox, int x, int y,
            int width)
        {
            textBox.Location = new System.Drawing.Point(x, y);
            textBox.Size = new System.Drawing.Size(width, 20);
        }

        /// <summary>
        /// Returns the fallback text when the key is missing or empty, or when the dialog's
        /// resource set cannot be found.
        /// </summary>
        private static string GetString(ResourceManager resources, string key, string fallback)
        {
            try
            {
                string value = resources.GetString(key);
                return string.IsNullOrEmpty(value) ? fallback : value;
            }
            catch (MissingManifestResourceException)
            {
                return fallback;
            }
        }

        /// <summary>
        /// Sets or clears an error on each field, so old messages go away once the field is
        /// corrected. Both fields are checked even after the first fails, so every error shows at
        /// once.
        /// </summary>
        protected override bool ValidateData()
        {
            bool valid = true;
            // A blank or whitespace-only name is rejected before any duplicate lookup.
            if (this.mNameTextBox.Text.Trim().Length == 0)
            {
                this.mErrorProvider.SetError(this.mNameTextBox,
                    ResourceHelper.GetErrorAlert(ResourceHelper.ErrorsAndAlerts.InvalidDeploySettingName));
                valid = false;
            }
            else if (this.mNameTextBox.Text != this.mOrigName &&
                this.mSettings != null && this.mSettings.ContainsKey(this.mNameTextBox.Text))
            {
                // The lookup uses the untrimmed text. It is skipped when the name is unchanged or
                // no collection was supplied.
                this.mErrorProvider.SetError(this.mNameTextBox,
                    ResourceHelper.GetErrorAlert(ResourceHelper.ErrorsAndAlerts.DuplicateDeploySettingName));
                valid = false;
            }
            else
            {
                // An empty message removes the field's error icon.
                this.mErrorProvider.SetError(this.mNameTextBox, string.Empty);
            }

            string bucketUri = this.mBucketTextBox.Text.Trim();
            if (!IsBucketUriValid(bucketUri))
            {
                // The message comes from a new ResourceManager for this dialog, with built-in text
                // as the fallback.
                this.mErrorProvider.SetError(this.mBucketTextBox,
                    GetString(new ResourceManager(typeof(S3DeployEditorDialog)), "InvalidBucketUri",
                        "Enter a bucket URI of the form s3://bucket or s3://bucket/prefix."));
                valid = false;
            }
            else
            {
                this.mErrorProvider.SetError(this.mBucketTextBox, string.Empty);
            }

            return valid;
        }

        /// <summary>
        /// A minimal check that the URI names a bucket.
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
            string remainder = bucketUri.Substring("s3://".Length).Trim('/');
            if (remainder.Length == 0)
            {
                return false;
            }
            string bucket = remainder.Split('/')[0];
            return bucket.Length > 0 && bucket.IndexOf('@') < 0;
        }
    }
}
