/*
 * Lets the user name a deployment setting and define its configuration string, refusing a name
 * that is blank or already used in the settings collection. The constructors chain: the
 * parameterless one builds the controls, fetches the FormatTarget service and wires the handlers;
 * the settings constructor starts with an empty name and a null configuration; the three-argument
 * one then overwrites both with the values being edited. The Edit button alone changes the
 * configuration, through CustomDeploySetting.Configure. On OK, ValidateChildren runs both
 * Validating handlers, and only if they pass is the text box copied into DeployName.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using SyveTia.Common.WinUI;
using SyveTia.Publish.Core.Deployment;
using SyveTia.Publish.Core.Project;
using SyveTia.Publish.UserInterface.Resources;
using SyveTia.Common;

namespace SyveTia.Publish.UserInterface.Dialogs
{
	public partial class CustomDeployEditorDialog : BaseDialog
	{
		private readonly FormatTarget mFormatTarget;
		private readonly DeploySettingCollection mSettings;
		private string mDeployName;
		private string mConfiguration;

		#region constructors
		public CustomDeployEditorDialog()
		{
			InitializeComponent();

			// In the designer the service lookup is skipped and mFormatTarget stays null.
			if (!this.DesignMode)
			{
				mFormatTarget = SyveTiaContainerApplication.GetService<FormatTarget>();
			}

			FormClosing += new System.Windows.Forms.FormClosingEventHandler(CustomDeployEditorDialog_FormClosing);

			mDeployNameTextEdit.Validating += new System.ComponentModel.CancelEventHandler(DeployNameTextEdit_Validating);
			mEditConfiguration.Validating += new System.ComponentModel.CancelEventHandler(EditConfiguration_Validating);
			mEditConfiguration.Click += new System.EventHandler(EditConfiguration_Click);
		}

		public CustomDeployEditorDialog(DeploySettingCollection settings) 
			: this()
		{
			mSettings = settings;
			// Empty name with null configuration is the new-setting state, so OK fails until the
			// user both types a name and runs Edit.
			mDeployName = string.Empty;
			mConfiguration = null; //this means it's undefined
			mDeployNameTextEdit.Text = mDeployName;

		}

		public CustomDeployEditorDialog(string deployName, string configuration, DeploySettingCollection settings)
			: this (settings)
		{
			// Runs after the settings constructor, so these values replace its empty defaults.
			mDeployName = deployName;
			mConfiguration = configuration;
			mDeployNameTextEdit.Text = mDeployName;
		}
		#endregion

		#region public members
		public string DeployName
		{
			get { return mDeployName; }
		}
		public string Configuration
		{
			get { return mConfiguration; }
		}
		#endregion

		#region event handling
		private void DeployNameTextEdit_Validating(object sender, CancelEventArgs e)
		{
			bool valid;
			string msg;
			if (mDeployNameTextEdit.Text.Trim().Length > 0)
			{
				// Comparing with mDeployName lets an edited setting keep its own name: editing
				// "Nightly" and leaving it as "Nightly" passes, but renaming it to an existing
				// "Weekly" fails. With null settings there is no duplicate check. The blank check
				// trims, but this lookup uses the untrimmed text.
				if (mDeployNameTextEdit.Text != mDeployName && object.ReferenceEquals(mSettings, null) == false && mSettings.ContainsKey(mDeployNameTextEdit.Text))
				{
					valid = false;
					msg = ErrorsAndAlerts.DuplicateDeploySettingName;
				}
				else
				{
					valid = true;
					msg = string.Empty;
				}
			}
			else
			{
				valid = false;
				msg = ErrorsAndAlerts.InvalidDeploySettingName;
			}
			if(false == valid)
				e.Cancel=true;

			// An empty message clears the icon, so this one call both shows and removes the error.
			mErrorProvider.SetError(mDeployNameTextEdit, msg);
		}

		private void EditConfiguration_Validating(object sender, CancelEventArgs e)
		{
			bool valid;
			string msg;
			// Only null counts as undefined; any string returned by Configure, even an empty one,
			// passes.
			if (null != mConfiguration)
			{
				valid = true;
				msg = string.Empty;
			}
			else
			{
				valid = false;
				msg = ErrorsAndAlerts.UndefinedDeploymentConfiguration;
			}
			if (false == valid)
			{
				e.Cancel = true;
			}

			mErrorProvider.SetError(mEditConfiguration, msg);
		}

		private void CustomDeployEditorDialog_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			// Forces the close through even when a Validating handler has cancelled, so the dialog
			// can still be dismissed with invalid input.
			e.Cancel = false;
		}

		private void EditConfiguration_Click(object sender, EventArgs e)
		{
			string updatedConfiguration;
			// The current configuration, possibly null, is handed in; on false mConfiguration
			// keeps its old value and any error stays.
			if (CustomDeploySetting.Configure(mFormatTarget, mConfiguration, out updatedConfiguration))
			{
				mConfiguration = updatedConfiguration;
				mErrorProvider.SetError(mEditConfiguration, String.Empty);
			}
		}

		protected override bool OnOKClicked()
		{
			var result = false;
			// Clearing first removes messages left from an earlier attempt before the handlers set
			// fresh ones.
			mErrorProvider.Clear();
			if (ValidateChildren())
			{
				// DeployName changes only here, after validation, and keeps the untrimmed text.
				mDeployName = mDeployNameTextEdit.Text;
				result = true;
			}
			return result;
		}
		#endregion
	}
}
