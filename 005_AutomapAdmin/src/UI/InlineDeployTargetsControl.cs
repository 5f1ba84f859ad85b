/*
 * Edits the name and transport settings of one destination that a job file defines inline. A combo
 * box chooses between the folder and S3 transports. Their fields sit on two panels at the same
 * spot; only the chosen one is visible, and the notes are moved beneath it. LoadFrom fills the
 * fields from a job's definitions, CreateSetting turns the current fields back into a setting, and
 * ValidateInput marks bad fields through an error provider. Every edit compares the entered
 * definition with the local destination of the same name and shows a warning when they differ.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using SyveTia.Common;
using SyveTia.Common.InfragisticsNA.Controls;
using SyveTia.Publish.Core;
using SyveTia.Publish.Core.Deployment;
using SyveTia.Publish.UserInterface;

using AutomapAdmin.Resources;
using ResourceUtil = AutomapAdmin.Resources.ResourceUtil;

namespace AutomapAdmin.UI
{
	/// <summary>
	/// Edits one inline (job-file) deploy destination. The editor is transport specific: folder and
	/// S3 destinations have different settings, so the two transports live on sibling panels and
	/// only the selected one is shown.
	/// </summary>
	public class InlineDeployTargetsControl : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label mNameLabel;
		private System.Windows.Forms.TextBox mNameTextBox;
		private System.Windows.Forms.Label mTransportLabel;
		private UltraComboEditor mTransportCombo;

		/// <summary>
		/// Shares its location with mS3Panel, and UpdateTransportPanels makes exactly one of the
		/// two visible.
		/// </summary>
		private System.Windows.Forms.Panel mFolderPanel;
		private System.Windows.Forms.Label mFolderPathLabel;
		private PathEditControl mFolderPathControl;

		private System.Windows.Forms.Panel mS3Panel;
		private System.Windows.Forms.Label mBucketLabel;
		private System.Windows.Forms.TextBox mBucketTextBox;
		private System.Windows.Forms.Label mRegionLabel;
		private System.Windows.Forms.TextBox mRegionTextBox;
		private System.Windows.Forms.Label mProfileLabel;
		private System.Windows.Forms.TextBox mProfileTextBox;
		private System.Windows.Forms.Label mDistributionLabel;
		private System.Windows.Forms.TextBox mDistributionTextBox;
		private System.Windows.Forms.CheckBox mDryRunCheckBox;

		private System.Windows.Forms.Label mNoSecretsNote;
		private System.Windows.Forms.Label mDriftNote;
		private System.Windows.Forms.ErrorProvider mErrorProvider;

		private System.ComponentModel.IContainer components;

		/// <summary>Top of the transport-specific panels.</summary>
		private int mPanelTop;

		public string TargetName
		{
			// Trimmed, so a name made only of spaces counts as empty for both validation and the
			// drift check.
			get { return mNameTextBox.Text.Trim(); }
		}

		private bool IsS3Selected
		{
			// Any combo value other than the S3 action, including null, counts as the folder
			// transport.
			get { return S3DeploySetting.ACTION.Equals((mTransportCombo.Value as string)); }
		}

		public InlineDeployTargetsControl()
		{
			InitializeComponent();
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
		/// Builds the layout in code on 26 px rows: the name and transport rows first, then both
		/// transport panels at one top (kept in mPanelTop), then the drift and no-secrets notes.
		/// Folder is selected at the end, and UpdateTransportPanels runs so that the first display
		/// already hides the S3 panel and sizes the control.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(InlineDeployTargetsControl));

			this.mErrorProvider = new System.Windows.Forms.ErrorProvider();
			this.mErrorProvider.ContainerControl = this;

			this.mNameLabel = new System.Windows.Forms.Label();
			this.mNameTextBox = new System.Windows.Forms.TextBox();
			this.mTransportLabel = new System.Windows.Forms.Label();
			this.mTransportCombo = new UltraComboEditor();
			this.mFolderPanel = new System.Windows.Forms.Panel();
			this.mFolderPathLabel = new System.Windows.Forms.Label();
			this.mFolderPathControl = new PathEditControl();
			this.mS3Panel = new System.Windows.Forms.Panel();
			this.mBucketLabel = new System.Windows.Forms.Label();
			this.mBucketTextBox = new System.Windows.Forms.TextBox();
			this.mRegionLabel = new System.Windows.Forms.Label();
			this.mRegionTextBox = new System.Windows.Forms.TextBox();
			this.mProfileLabel = new System.Windows.Forms.Label();
			this.mProfileTextBox = new System.Windows.Forms.TextBox();
			this.mDistributionLabel = new System.Windows.Forms.Label();
			this.mDistributionTextBox = new System.Windows.Forms.TextBox();
			this.mDryRunCheckBox = new System.Windows.Forms.CheckBox();
			this.mNoSecretsNote = new System.Windows.Forms.Label();
			this.mDriftNote = new System.Windows.Forms.Label();
			this.SuspendLayout();

			const int kLeft = 0;
			const int kFieldLeft = 140;
			const int kFieldWidth = 360;
			const int kRowHeight = 26;

			int y = 4;

			ConfigureLabel(mNameLabel, kLeft, y, GetString(resources, "TargetNameLabel", "Destination name:"));
			ConfigureTextBox(mNameTextBox, kFieldLeft, y, kFieldWidth);
			mNameTextBox.TextChanged += new EventHandler(Field_Changed);
			y += kRowHeight;

			ConfigureLabel(mTransportLabel, kLeft, y, GetString(resources, "TransportLabel", "Deployment type:"));
			mTransportCombo.DropDownStyle = DropDownStyle.DropDown;
			mTransportCombo.Location = new Point(kFieldLeft, y);
			mTransportCombo.Size = new Size(180, 21);
			mTransportCombo.Items.Add(FolderDeploySetting.ACTION, ResourceUtil.GetActionDisplayString(FolderDeploySetting.ACTION)).Appearance.Image = Properties.Resources.FolderSmall;
			mTransportCombo.Items.Add(S3DeploySetting.ACTION, ResourceUtil.GetActionDisplayString(S3DeploySetting.ACTION)).Appearance.Image = Properties.Resources.S3Deploy;
			mTransportCombo.ValueChanged += new EventHandler(TransportCombo_SelectedIndexChanged);
			y += kRowHeight;

			int panelTop = y;
			mPanelTop = panelTop;
			const int kPanelHeight = kRowHeight + 2;
			const int kS3PanelHeight = kRowHeight * 5 + 4;

			ConfigureLabel(mFolderPathLabel, kLeft, 0, GetString(resources, "FolderPathLabel", "Folder:"));
			mFolderPathControl.AllowFiles = false;
			mFolderPathControl.BrowseButtonStyle = UIElementButtonStyle.DropDownComboButton;
			mFolderPathControl.Location = new Point(kFieldLeft, 0);
			mFolderPathControl.Size = new Size(kFieldWidth, 22);
			mFolderPathControl.PathChanged += new EventHandler(Field_Changed);

			mFolderPanel.Controls.Add(mFolderPathLabel);
			mFolderPanel.Controls.Add(mFolderPathControl);
			mFolderPanel.Location = new Point(kLeft, panelTop);
			mFolderPanel.Size = new Size(kFieldLeft + kFieldWidth + 4, kPanelHeight);

			int innerY = 0;

			ConfigureLabel(mBucketLabel, kLeft, innerY, GetString(resources, "BucketLabel", "Bucket URI:"));
			ConfigureTextBox(mBucketTextBox, kFieldLeft, innerY, kFieldWidth);
			mBucketTextBox.TextChanged += new EventHandler(Field_Changed);
			innerY += kRowHeight;

			ConfigureLabel(mRegionLabel, kLeft, innerY, GetString(resources, "RegionLabel", "Region:"));
			ConfigureTextBox(mRegionTextBox, kFieldLeft, innerY, kFieldWidth);
			mRegionTextBox.TextChanged += new EventHandler(Field_Changed);
			innerY += kRowHeight;

			ConfigureLabel(mProfileLabel, kLeft, innerY, GetString(resources, "ProfileLabel", "Credential profile:"));
			ConfigureTextBox(mProfileTextBox, kFieldLeft, innerY, kFieldWidth);
			mProfileTextBox.TextChanged += new EventHandler(Field_Changed);
			innerY += kRowHeight;

			ConfigureLabel(mDistributionLabel, kLeft, innerY, GetString(resources, "DistributionLabel", "CloudFront distribution:"));
			ConfigureTextBox(mDistributionTextBox, kFieldLeft, innerY, kFieldWidth);
			mDistributionTextBox.TextChanged += new EventHandler(Field_Changed);
			innerY += kRowHeight;

			mDryRunCheckBox.AutoSize = true;
			mDryRunCheckBox.Location = new Point(kFieldLeft, innerY + 2);
			mDryRunCheckBox.Text = GetString(resources, "DryRunLabel", "Dry run (print operations; make no AWS call)");
			mDryRunCheckBox.UseVisualStyleBackColor = true;

			mS3Panel.Controls.Add(mBucketLabel);
			mS3Panel.Controls.Add(mBucketTextBox);
			mS3Panel.Controls.Add(mRegionLabel);
			mS3Panel.Controls.Add(mRegionTextBox);
			mS3Panel.Controls.Add(mProfileLabel);
			mS3Panel.Controls.Add(mProfileTextBox);
			mS3Panel.Controls.Add(mDistributionLabel);
			mS3Panel.Controls.Add(mDistributionTextBox);
			mS3Panel.Controls.Add(mDryRunCheckBox);
			mS3Panel.Location = new Point(kLeft, panelTop);
			mS3Panel.Size = new Size(kFieldLeft + kFieldWidth + 4, kS3PanelHeight);

			y = panelTop + kS3PanelHeight + 4;

			mDriftNote.Location = new System.Drawing.Point(kLeft, y);
			mDriftNote.Size = new Size(kFieldLeft + kFieldWidth, 28);
			mDriftNote.ForeColor = System.Drawing.SystemColors.GrayText;
			mDriftNote.Text = GetString(resources, "DriftNote",
				"A local destination of this name differs from this definition; the job's inline definition wins when the job runs.");
			mDriftNote.Visible = false;
			y += 28;

			mNoSecretsNote.Location = new System.Drawing.Point(kLeft, y);
			mNoSecretsNote.Size = new Size(kFieldLeft + kFieldWidth, 28);
			mNoSecretsNote.ForeColor = System.Drawing.SystemColors.GrayText;
			mNoSecretsNote.Text = GetString(resources, "NoSecretsNote",
				"Credentials come from the AWS profile on the machine that runs the job; nothing secret is stored in the job file.");
			y += 28;

			this.Controls.Add(mNameLabel);
			this.Controls.Add(mNameTextBox);
			this.Controls.Add(mTransportLabel);
			this.Controls.Add(mTransportCombo);
			this.Controls.Add(mFolderPanel);
			this.Controls.Add(mS3Panel);
			this.Controls.Add(mDriftNote);
			this.Controls.Add(mNoSecretsNote);

			this.Size = new Size(kFieldLeft + kFieldWidth + 20, y);

			mTransportCombo.Value = FolderDeploySetting.ACTION;
			UpdateTransportPanels();

			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private static void ConfigureLabel(System.Windows.Forms.Label label, int x, int y, string text)
		{
			label.AutoSize = true;
			// Places the label 3 px below the row top, beside a field that sits at the row top.
			label.Location = new System.Drawing.Point(x, y + 3);
			label.Text = text;
		}

		private static void ConfigureTextBox(System.Windows.Forms.TextBox textBox, int x, int y, int width)
		{
			textBox.Location = new System.Drawing.Point(x, y);
			textBox.Size = new Size(width, 20);
		}

		/// <summary>
		/// Falls back to the English text when the key is missing or empty, or when no resource set
		/// exists for this control.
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

		/// <summary>
		/// Loads <paramref name="targetName"/>'s value from <paramref name="inlineSettings"/> if the
		/// job defines it inline; otherwise the folder transport is selected.
		/// </summary>
		/// <param name="targetName">The destination name.</param>
		/// <param name="inlineSettings">The job's inline definitions; may be null.</param>
		public void LoadFrom(string targetName, DeploySettingCollection inlineSettings)
		{
			mNameTextBox.Text = targetName ?? string.Empty;

			IDeploySetting existing = null;
			// With no definitions or no name there is nothing to look up, and the control opens on
			// the folder transport.
			if (inlineSettings != null && !string.IsNullOrEmpty(targetName))
			{
				existing = inlineSettings[targetName];
			}

			S3DeploySetting s3 = existing as S3DeploySetting;
			FolderDeploySetting folder = existing as FolderDeploySetting;

			if (s3 != null)
			{
				mTransportCombo.Value = S3DeploySetting.ACTION;
				mBucketTextBox.Text = s3.BucketUri;
				mRegionTextBox.Text = s3.Region;
				mProfileTextBox.Text = s3.ProfileName;
				mDistributionTextBox.Text = s3.DistributionId;
				mDryRunCheckBox.Checked = s3.DryRun;
			}
			else
			{
				// An inline folder entry, or a new target: both land on the folder transport.
				mTransportCombo.Value = FolderDeploySetting.ACTION;
				if (folder != null)
				{
					mFolderPathControl.Path = folder.Path;
				}
			}

			// Setting the combo value above may already have run these updates, but before the S3
			// fields were filled. They run again here so they use the final values.
			UpdateTransportPanels();
			UpdateDriftNote();
		}

		/// <summary>
		/// Builds the setting the user has entered for the selected transport.
		/// </summary>
		public IDeploySetting CreateSetting()
		{
			if (IsS3Selected)
			{
				return new S3DeploySetting
				{
					BucketUri = mBucketTextBox.Text.Trim(),
					Region = mRegionTextBox.Text.Trim(),
					ProfileName = mProfileTextBox.Text.Trim(),
					DistributionId = mDistributionTextBox.Text.Trim(),
					DryRun = mDryRunCheckBox.Checked
				};
			}

			return new FolderDeploySetting
			{
				Configuration = mFolderPathControl.Path
			};
		}

		/// <summary>
		/// Validates the name and the fields of the selected transport. Only the selected transport's
		/// fields count: a blank folder path must not fail validation on an S3 destination.
		/// </summary>
		public bool ValidateInput()
		{
			// Every check runs even after one has failed, so each invalid field gets its own error
			// mark at once.
			bool valid = true;

			if (TargetName.Length == 0)
			{
				mErrorProvider.SetError(mNameTextBox, ResourceHelper.GetErrorAlert(ResourceHelper.ErrorsAndAlerts.InvalidDeploySettingName));
				valid = false;
			}
			else
			{
				mErrorProvider.SetError(mNameTextBox, string.Empty);
			}

			if (IsS3Selected)
			{
				if (!IsBucketUriValid(mBucketTextBox.Text.Trim()))
				{
					mErrorProvider.SetError(mBucketTextBox, GetString(new System.Resources.ResourceManager(typeof(InlineDeployTargetsControl)), "InvalidBucketUri",
						"Enter a bucket URI of the form s3://bucket or s3://bucket/prefix."));
					valid = false;
				}
				else
				{
					mErrorProvider.SetError(mBucketTextBox, string.Empty);
				}
			}
			else if (!FileUtil.IsPathValid(mFolderPathControl.Path))
			{
				mErrorProvider.SetError(mFolderPathControl, ResourceHelper.GetErrorAlert(ResourceHelper.ErrorsAndAlerts.InvalidPath));
				valid = false;
			}
			else
			{
				mErrorProvider.SetError(mFolderPathControl, string.Empty);
			}

			return valid;
		}

		private static bool IsBucketUriValid(string bucketUri)
		{
			if (string.IsNullOrEmpty(bucketUri))
			{
				return false;
			}

			Uri uri;
			if (!Uri.TryCreate(bucketUri, UriKind.Absolute, out uri))
			{
				return false;
			}

			// The scheme is compared case-insensitively.
			return string.Equals(uri.Scheme, "s3", StringComparison.OrdinalIgnoreCase)
				&& !string.IsNullOrEmpty(uri.Host)
				&& string.IsNullOrEmpty(uri.UserInfo);
		}

		private void TransportCombo_SelectedIndexChanged(object sender, EventArgs e)
		{
			UpdateTransportPanels();
			UpdateDriftNote();
		}

		/// <summary>
		/// Wired to the name, folder path and S3 text fields, so the drift warning follows each of
		/// those edits.
		/// </summary>
		private void Field_Changed(object sender, EventArgs e)
		{
			UpdateDriftNote();
		}

		/// <summary>Shows the panel for the selected transport and lays out the notes under it.</summary>
		private void UpdateTransportPanels()
		{
			bool showS3 = IsS3Selected;

			mS3Panel.Visible = showS3;
			mFolderPanel.Visible = !showS3;

			// The notes sit below whichever panel is shown and follow its height.
			int notesTop = mPanelTop + (showS3 ? mS3Panel.Height : mFolderPanel.Height) + 4;
			mDriftNote.Top = notesTop;
			mNoSecretsNote.Top = notesTop + 28;

			this.Height = mNoSecretsNote.Top + mNoSecretsNote.Height + 2;
		}

		/// <summary>
		/// Warns when a local destination of the same name exists and has a different definition:
		/// the inline one is what the job uses. Ignored when this definition has no name yet.
		/// </summary>
		private void UpdateDriftNote()
		{
			bool drifted = false;
			try
			{
				string name = TargetName;
				if (name.Length > 0)
				{
					// Compares the unsaved fields, built by CreateSetting, against the local
					// preferences entry of the same name. A missing preferences service or a null
					// entry leaves the warning hidden.
					PublisherPreferences prefs = SyveTiaContainerApplication.GetService<PublisherPreferences>();
					IDeploySetting local = (prefs != null) ? prefs.DeploySettings[name] : null;
					if (local != null)
					{
						drifted = InlineDeploySettings.ContentDiffers(CreateSetting(), local);
					}
				}
			}
			catch
			{
				// Advisory only; an unreadable local store must not stop the job from being edited.
			}

			// Any exception above leaves drifted false, so a failure hides the warning instead of
			// showing it.
			mDriftNote.Visible = drifted;
		}
	}
}
