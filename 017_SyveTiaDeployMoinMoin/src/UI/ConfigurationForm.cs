using System;
using System.Windows.Forms;
using SyveTia.Deploy.MoinMoin.Actions;
using SyveTia.Deploy.MoinMoin.Configuration;
using SyveTia.Deploy.MoinMoin.Properties;

namespace SyveTia.Deploy.MoinMoin.UI
{
    /// <summary>
    /// A form for editing the configuration properties of the deployment plugin.
    /// </summary>
    public partial class ConfigurationForm : Form
    {

        /// <summary>
        /// The configuration update being edited.
        /// </summary>
        private ConfigurationUpdate mConfigurationUpdate;



        /// <summary>
        /// Creates a new configuration form that is connected to the given configuration update.
        /// </summary>
        /// <param name="configurationUpdate">The configuration update to associate with the form.</param>
        public ConfigurationForm( ConfigurationUpdate configurationUpdate )
        {
            mConfigurationUpdate = configurationUpdate;

            // The controls exist only after InitializeComponent, so the fields are filled after
            // this call.
            InitializeComponent();

            // Overrides a cancel left by failed validation, so Cancel and the title bar can still
            // close the dialog while a field is invalid.
            FormClosing += Configuration_FormClosing;

            mWikiLocationTextBox.Text         = mConfigurationUpdate.Original.WikiLocation;
            mParentPageTextBox.Text           = mConfigurationUpdate.Original.ParentPage;
            // Setting this may raise CheckedChanged, which enables the name and password boxes.
            // Its ValidateChildren call runs before the Validating handlers are attached below, so
            // the dialog opens without error icons.
            mUseNameAndPasswordCheckbox.Checked = mConfigurationUpdate.Original.UseNameAndPassword;
            mUserNameTextBox.Text             = mConfigurationUpdate.Original.UserName;
            mUserPasswordTextBox.Text         = mConfigurationUpdate.Original.UserPassword;

            // Attached last so that filling the fields from the original configuration raises no
            // validation errors.
            mWikiLocationTextBox.Validating += WikiLocationTextBox_Validating;
            mParentPageTextBox.Validating   += ParentPageTextBox_Validating;
            mUserNameTextBox.Validating     += UserNameTextBox_Validating;
            mUserPasswordTextBox.Validating += UserPasswordTextBox_Validating;
        }



        /// <summary>
        /// Returns the values of the form as a new configuration instance.
        /// </summary>
        private Configuration.Configuration ToConfiguration()
        {
            return new Configuration.Configuration( mWikiLocationTextBox.Text,
                                                    mParentPageTextBox.Text,
                                                    mUseNameAndPasswordCheckbox.Checked,
                                                    mUserNameTextBox.Text,
                                                    mUserPasswordTextBox.Text );
        }



        /// <summary>
        /// Validates the Wiki location text box.
        /// </summary>
        private void WikiLocationTextBox_Validating( object sender, System.ComponentModel.CancelEventArgs e )
        {
            string message;

            if( !Configuration.Configuration.ValidateWikiLocation( mWikiLocationTextBox.Text, out message ) )
            {
                e.Cancel = true;
            }

            // Called on both outcomes, so the icon always shows the result of the latest check.
            mErrorProvider.SetError( mWikiLocationTextBox, message );
        }



        /// <summary>
        /// Validates the parent page text box.
        /// </summary>
        private void ParentPageTextBox_Validating( object sender, System.ComponentModel.CancelEventArgs e )
        {
            string message;

            if( !Configuration.Configuration.ValidateParentPage( mParentPageTextBox.Text, out message ) )
            {
                e.Cancel = true;
            }

            mErrorProvider.SetError( mParentPageTextBox, message );
        }



        /// <summary>
        /// Validates the user name text box.
        /// </summary>
        private void UserNameTextBox_Validating( object sender, System.ComponentModel.CancelEventArgs e )
        {
            string message;

            // The result depends on the checkbox, so toggling it rechecks the fields (see
            // UseNameAndPasswordCheckbox_CheckedChanged).
            if( !Configuration.Configuration.ValidateUserName( mUseNameAndPasswordCheckbox.Checked, mUserNameTextBox.Text, out message ) )
            {
                e.Cancel = true;
            }

            mErrorProvider.SetError( mUserNameTextBox, message );
        }



        /// <summary>
        /// Validates the user password text box.
        /// </summary>
        private void UserPasswordTextBox_Validating( object sender, System.ComponentModel.CancelEventArgs e )
        {
            string message;

            if( !Configuration.Configuration.ValidateUserPassword( mUseNameAndPasswordCheckbox.Checked, mUserPasswordTextBox.Text, out message ) )
            {
                e.Cancel = true;
            }

            mErrorProvider.SetError( mUserPasswordTextBox, message );
        }



        /// <summary>
        /// Event handler to tell the form to close unconditionally.
        /// </summary>
        private void Configuration_FormClosing( object sender, FormClosingEventArgs e )
        {
            e.Cancel = false;
        }



        /// <summary>
        /// Event handler that will update the username and password controls when the authentication
        /// checkbox is checked and clear any errors.
        /// </summary>
        private void UseNameAndPasswordCheckbox_CheckedChanged( object sender, EventArgs e )
        {
            mUserNameTextBox.Enabled = mUseNameAndPasswordCheckbox.Checked;
            mUserPasswordTextBox.Enabled = mUseNameAndPasswordCheckbox.Checked;

            // ValidateChildren skips disabled controls. Without this clear, an error on a box that
            // was just disabled would stay visible.
            mErrorProvider.Clear();

            ValidateChildren();
        }



        /// <summary>
        /// Event handler that will tell the connection testing object to run with the contents of the
        /// form.
        /// </summary>
        private void TestButton_Click( object sender, EventArgs e )
        {
            bool success = false;
            string error = string.Empty;

            mErrorProvider.Clear();

            // Returns false if any Validating handler cancelled, so the connection is tried only
            // with valid input.
            if( ValidateChildren() )
            {
                TestAction test = new TestAction( ToConfiguration() );
                success = test.Execute();

                if( success )
                {
                    MessageBox.Show( this,
                                     Resources.ConnectionResultSuccess,
                                     Resources.ConnectionResultDialogTitle );
                }
                else
                {
                    error = Resources.ConnectionOrAuthenticationFailure;
                }
            }
            else
            {
                error = Resources.InvalidConfiguration;
            }
                        
            // All failures report on the test button. Success shows a message box instead.
            if( !success )
            {
                mErrorProvider.SetError( mTestButton, error );
            }
        }



        /// <summary>
        /// Event handler that updates the configuration and let the controlling part
        /// destroy the dialog.
        /// </summary>
        private void OKButton_Click( object sender, EventArgs e )
        {
            mErrorProvider.Clear();

            // The update is assigned only when every field passes, so an invalid configuration is
            // never handed back.
            if( ValidateChildren() )
            {
                Configuration.Configuration config = ToConfiguration();
                mConfigurationUpdate.Update = config;
                Close();
            }
            else
            {
                // The dialog stays open until every field passes.
                DialogResult = DialogResult.None;
            }
        }



        /// <summary>
        /// Event handler that cancels any changes and let the controlling part
        /// destroy the dialog.
        /// </summary>
        private void CancelButton_Click( object sender, EventArgs e )
        {
            // Leaves mConfigurationUpdate.Update unset, so the caller sees no change.
            Close();
        }
    }
}
