/*
 * Shows a dialog for editing a MediaWiki deployment configuration held in a caller-supplied update
 * container. The constructor fills the controls from the container's Original values and hooks a
 * Validating handler to each text box except the domain box. Each handler runs one static check on
 * Configuration and shows its message through the shared error provider. Test and OK both clear
 * the errors, run ValidateChildren, and build a fresh Configuration from the controls. Test then
 * runs a connection test, while OK stores the result in the container's Update and closes the
 * form.
 */
using System.Windows.Forms;
using ComponentModel = System.ComponentModel;

namespace SyveTia.Deploy.MediaWiki.UI
{
  /// <summary>
  /// Deployment output configuration form.
  /// </summary>
  public class ConfigurationForm : Form
  {
    /// <summary>
    /// Shared with the caller: Original is only read to fill the controls, and Update is assigned
    /// only by a successful OK, so Cancel leaves Update untouched.
    /// </summary>
    private Configuration.ConfigurationUpdate mConfigurationUpdate;

    /// <summary>
    /// Owns the error provider, which is built with this container, so Dispose releases it through
    /// this field.
    /// </summary>
    private ComponentModel.IContainer components;
    private System.Windows.Forms.Button mOKButton;
    private System.Windows.Forms.Button mCancelButton;
    /// <summary>
    /// One provider serves every text box and the Test button, so Clear at the start of Test and OK
    /// removes every marker at once.
    /// </summary>
    private System.Windows.Forms.ErrorProvider mErrorProvider;
    private System.Windows.Forms.Label mWikiLocationLabel;
    private System.Windows.Forms.GroupBox mAuthenticationGroup;
    private System.Windows.Forms.CheckBox mUseNameAndPasswordCheckbox;
    private System.Windows.Forms.Label mUserPasswordLabel;
    private System.Windows.Forms.Label mUserNameLabel;
    private System.Windows.Forms.TextBox mWikiLocationTextBox;
    private System.Windows.Forms.TextBox mUserPasswordTextBox;
    private System.Windows.Forms.TextBox mUserNameTextBox;
    private System.Windows.Forms.Button mTestButton;
    private System.Windows.Forms.TextBox mSiteApiTextBox;
    private System.Windows.Forms.TextBox mSiteIndexTextBox;
    private System.Windows.Forms.Label mSiteApiLabel;
    private System.Windows.Forms.Label mSiteIndexLabel;
    private System.Windows.Forms.TextBox mUserDomainTextBox;
    private System.Windows.Forms.Label mUserDomainLabel;
    
    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="configurationUpdate"></param>
    public ConfigurationForm(Configuration.ConfigurationUpdate configurationUpdate)
    {
      // Stored before the controls are filled because the lines below read Original from it.
      this.mConfigurationUpdate = configurationUpdate;

      // this call is required by the designer
      InitializeComponent();

      // allow the form to be closed
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(Configuration_FormClosing);

      // set up initial display for configuration values
      this.mWikiLocationTextBox.Text = this.mConfigurationUpdate.Original.WikiLocation;
      this.mSiteIndexTextBox.Text = this.mConfigurationUpdate.Original.SiteIndex;
      this.mSiteApiTextBox.Text = this.mConfigurationUpdate.Original.SiteApi;
      // Setting Checked before the name and password are loaded matters: a change to true raises
      // CheckedChanged, which enables the boxes and clears their text, and the next lines then
      // refill them. If Original is false, no event fires and the designer's disabled state stays.
      this.mUseNameAndPasswordCheckbox.Checked = this.mConfigurationUpdate.Original.UseNameAndPassword;
      this.mUserNameTextBox.Text = this.mConfigurationUpdate.Original.UserName;
      this.mUserPasswordTextBox.Text = this.mConfigurationUpdate.Original.UserPassword;
      this.mUserDomainTextBox.Text = this.mConfigurationUpdate.Original.UserDomain;

      // attach control validations
      this.mWikiLocationTextBox.Validating += new ComponentModel.CancelEventHandler(WikiLocationTextBox_Validating);
      // The domain box gets no Validating handler, so any domain text is accepted.
      this.mSiteIndexTextBox.Validating += new ComponentModel.CancelEventHandler(SiteIndexTextBox_Validating);
      this.mSiteApiTextBox.Validating += new ComponentModel.CancelEventHandler(SiteApiTextBox_Validating);
      // The credential checks also receive the checkbox state, so their rule can depend on whether
      // name and password are in use.
      this.mUserNameTextBox.Validating += new ComponentModel.CancelEventHandler(UserNameTextBox_Validating);
      this.mUserPasswordTextBox.Validating += new ComponentModel.CancelEventHandler(UserPasswordTextBox_Validating);
    }

    /// <summary>
    /// Create a configuration from the form.
    /// </summary>
    /// <returns></returns>
    private Configuration.Configuration ToConfiguration()
    {
      // create a configuration object from the current form data
      var configuration =
        new Configuration.Configuration(
          this.mWikiLocationTextBox.Text,
          this.mSiteIndexTextBox.Text,
          this.mSiteApiTextBox.Text,
          this.mUseNameAndPasswordCheckbox.Checked,
          this.mUserNameTextBox.Text,
          this.mUserPasswordTextBox.Text,
          this.mUserDomainTextBox.Text);

      // Reads the controls as they are now, including disabled boxes, so the values are whatever
      // text those boxes still hold.
      return configuration;
    }

    /// <summary>
    /// Validate the WikiLocation text box.
    /// </summary>
    /// <param name="sender"><see cref="System.ComponentModel.CancelEventHandler"/></param>
    /// <param name="e">event args</param>
    private void WikiLocationTextBox_Validating(object sender, ComponentModel.CancelEventArgs e)
    {
      string errorMessage;
      // The validator returns pass or fail and hands back its message through the out parameter.
      bool valid = Configuration.Configuration.ValidateWikiLocation(this.mWikiLocationTextBox.Text, out errorMessage);
      if (!valid)
      {
        // Cancelling marks the control as invalid, which makes ValidateChildren return false for
        // Test and OK.
        e.Cancel = true;
      }
      // Called on pass and fail alike, so an earlier marker is replaced by whatever message the
      // validator now returns.
      this.mErrorProvider.SetError(this.mWikiLocationTextBox, errorMessage);
    }

    /// <summary>
    /// Validate the SiteIndex text box.
    /// </summary>
    /// <param name="sender"><see cref="System.ComponentModel.CancelEventHandler"/></param>
    /// <param name="e">event args</param>
    private void SiteIndexTextBox_Validating(object sender, ComponentModel.CancelEventArgs e)
    {
      string errorMessage;
      bool valid = Configuration.Configuration.ValidateSiteIndex(this.mSiteIndexTextBox.Text, out errorMessage);
      if (!valid)
      {
        e.Cancel = true;
      }
      this.mErrorProvider.SetError(this.mSiteIndexTextBox, errorMessage);
    }

    /// <summary>
    /// Validate the SiteApi text box.
    /// </summary>
    /// <param name="sender"><see cref="System.ComponentModel.CancelEventHandler"/></param>
    /// <param name="e">event args</param>
    private void SiteApiTextBox_Validating(object sender, ComponentModel.CancelEventArgs e)
    {
      string errorMessage;
      bool valid = Configuration.Configuration.ValidateSiteApi(this.mSiteApiTextBox.Text, out errorMessage);
      if (!valid)
      {
        e.Cancel = true;
      }
      this.mErrorProvider.SetError(this.mSiteApiTextBox, errorMessage);
    }

    /// <summary>
    /// Validate the UserName text box.
    /// </summary>
    /// <param name="sender"><see cref="System.ComponentModel.CancelEventHandler"/></param>
    /// <param name="e">event args</param>
    private void UserNameTextBox_Validating(object sender, ComponentModel.CancelEventArgs e)
    {
      string errorMessage;
      // Same pattern as the other handlers, with the checkbox state passed in alongside the text.
      bool valid = Configuration.Configuration.ValidateUserName(this.mUseNameAndPasswordCheckbox.Checked, this.mUserNameTextBox.Text, out errorMessage);
      if (!valid)
      {
        e.Cancel = true;
      }
      this.mErrorProvider.SetError(this.mUserNameTextBox, errorMessage);
    }

    /// <summary>
    /// Validate the UserPassword text box.
    /// </summary>
    /// <param name="sender"><see cref="System.ComponentModel.CancelEventHandler"/></param>
    /// <param name="e">event args</param>
    private void UserPasswordTextBox_Validating(object sender, ComponentModel.CancelEventArgs e)
    {
      string errorMessage;
      bool valid = Configuration.Configuration.ValidateUserPassword(this.mUseNameAndPasswordCheckbox.Checked, this.mUserPasswordTextBox.Text, out errorMessage);
      if (!valid)
      {
        e.Cancel = true;
      }
      this.mErrorProvider.SetError(this.mUserPasswordTextBox, errorMessage);
    }

    /// <summary>
    /// Allow close of form.
    /// </summary>
    /// <param name="sender"><see cref="FormClosingEventHandler"/></param>
    /// <param name="e">event args</param>
    private void Configuration_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
    {
      // allow form to be closed by other conditions
      e.Cancel = false;
    }

    /// <summary>
    /// Enable/disable user name and password text boxes.
    /// </summary>
    /// <param name="sender"><see cref="System.EventHandler"/></param>
    /// <param name="e">event args</param>
    private void UseNameAndPasswordCheckbox_CheckedChanged(object sender, System.EventArgs e)
    {
      // set user name and password text box enabled states
      // to identical values as the checkbox
      this.mUserNameTextBox.Enabled = this.mUseNameAndPasswordCheckbox.Checked;
      this.mUserPasswordTextBox.Enabled = this.mUseNameAndPasswordCheckbox.Checked;
      // The domain box follows the checkbox like the other two, but its text is left in place
      // below.
      this.mUserDomainTextBox.Enabled = this.mUseNameAndPasswordCheckbox.Checked;
      // clear the values in text box
      this.mUserNameTextBox.Text = string.Empty;
      this.mUserPasswordTextBox.Text = string.Empty;
    }

    /// <summary>
    /// Handle the Test button click.
    /// </summary>
    /// <param name="sender"><see cref="System.EventHandler"/></param>
    /// <param name="e">event args</param>
    private void TestButton_Click(object sender, System.EventArgs e)
    {
      // Starts as failure so that both the invalid-form path and the failed-test path reach the
      // error marker on the Test button.
      bool success = false;
      string message = string.Empty;

      // clear any errors
      this.mErrorProvider.Clear();

      // validate that the form is correct
      if (ValidateChildren() == true)
      {
        // create a configuration object from the current form data
        var configuration = ToConfiguration();

        // create an action to test the configuration object
        var testAction = new Actions.TestAction(configuration);

        // perform the test action
        success = testAction.Execute();
        // Only a successful Execute skips the marker; the form's state and the container are not
        // changed in either case.
        if (success)
        {
          // display success message
          System.Windows.Forms.MessageBox.Show(this, Properties.Resources.ConnectionResultSuccess, Properties.Resources.ConnectionResultDialogTitle);
        }
        else
        {
          // set error message for test button
          message = testAction.ExecuteMessage;
          // The action's message is shown in a box here and is also kept in message for the Test
          // button marker.
          MessageBox.Show(this, message, Properties.Resources.ConnectionResultDialogTitle);
        }
      }
      else
      {
        // set generic error message for test button
        message = Properties.Resources.InvalidConfiguration;
      }

      // For example, if a field is invalid, message holds InvalidConfiguration and no dialog
      // appears, so this marker is the only sign of failure beside the field markers.
      if (!success)
      {
        // set error message for test button
        this.mErrorProvider.SetError(mTestButton, message);
      }
    }

    /// <summary>
    /// Handle the OK button click.
    /// </summary>
    /// <param name="sender"><see cref="System.EventHandler"/></param>
    /// <param name="e">event args</param>
    private void OKButton_Click(object sender, System.EventArgs e)
    {
      // clear any errors
      this.mErrorProvider.Clear();

      // validate that the form is correct
      if (ValidateChildren() == true)
      {
        // create a configuration object from the current form data
        var configuration = ToConfiguration();

        // update the update container
        this.mConfigurationUpdate.Update = configuration;

        // close the form
        this.Close();
      }
      else
      {
        // keep the dialog open until the input passes validation
        this.DialogResult = System.Windows.Forms.DialogResult.None;
      }
    }

    /// <summary>
    /// Cancel the form.
    /// </summary>
    /// <param name="sender"><see cref="System.EventHandler"/></param>
    /// <param name="e">event args</param>
    private void CancelButton_Click(object sender, System.EventArgs e)
    {
      // The button's DialogResult is Cancel, so the caller sees Cancel and Update is never
      // assigned.
      this.Close();
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing"><c>true</c> if disposing; otherwise <c>false</c></param>
    protected override void Dispose(bool disposing)
    {
      // Components exists only after InitializeComponent, hence the null check.
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code
    /// <summary>
    /// AcceptButton makes Enter run OKButton_Click, and the OK button's DialogResult of OK would
    /// end a modal dialog unless the click handler resets it to None. EnableAllowFocusChange lets
    /// focus leave an invalid box while its Validating handler still runs and shows the marker.
    /// Both credential boxes and the domain box start disabled until the checkbox is ticked.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new ComponentModel.Container();
      this.mOKButton = new System.Windows.Forms.Button();
      this.mCancelButton = new System.Windows.Forms.Button();
      this.mErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
      this.mWikiLocationLabel = new System.Windows.Forms.Label();
      this.mUserNameLabel = new System.Windows.Forms.Label();
      this.mUserPasswordLabel = new System.Windows.Forms.Label();
      this.mUseNameAndPasswordCheckbox = new System.Windows.Forms.CheckBox();
      this.mAuthenticationGroup = new System.Windows.Forms.GroupBox();
      this.mUserPasswordTextBox = new System.Windows.Forms.TextBox();
      this.mUserNameTextBox = new System.Windows.Forms.TextBox();
      this.mWikiLocationTextBox = new System.Windows.Forms.TextBox();
      this.mTestButton = new System.Windows.Forms.Button();
      this.mSiteIndexLabel = new System.Windows.Forms.Label();
      this.mSiteApiLabel = new System.Windows.Forms.Label();
      this.mSiteIndexTextBox = new System.Windows.Forms.TextBox();
      this.mSiteApiTextBox = new System.Windows.Forms.TextBox();
      this.mUserDomainTextBox = new System.Windows.Forms.TextBox();
      this.mUserDomainLabel = new System.Windows.Forms.Label();
      ((ComponentModel.ISupportInitialize)(this.mErrorProvider)).BeginInit();
      this.mAuthenticationGroup.SuspendLayout();
      this.SuspendLayout();
      // 
      // mOKButton
      // 
      this.mOKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.mOKButton.Location = new System.Drawing.Point(185, 256);
      this.mOKButton.Name = "mOKButton";
      this.mOKButton.Size = new System.Drawing.Size(75, 23);
      this.mOKButton.TabIndex = 6;
      this.mOKButton.Text = "OK";
      this.mOKButton.UseVisualStyleBackColor = true;
      this.mOKButton.Click += new System.EventHandler(this.OKButton_Click);
      // 
      // mCancelButton
      // 
      this.mCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.mCancelButton.Location = new System.Drawing.Point(266, 256);
      this.mCancelButton.Name = "mCancelButton";
      this.mCancelButton.Size = new System.Drawing.Size(75, 23);
      this.mCancelButton.TabIndex = 7;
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
      // mUseNameAndPasswordCheckbox
      // 
      this.mUseNameAndPasswordCheckbox.AutoSize = true;
      this.mUseNameAndPasswordCheckbox.Location = new System.Drawing.Point(10, 19);
      this.mUseNameAndPasswordCheckbox.Name = "mUseNameAndPasswordCheckbox";
      this.mUseNameAndPasswordCheckbox.Size = new System.Drawing.Size(143, 17);
      this.mUseNameAndPasswordCheckbox.TabIndex = 3;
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
      this.mAuthenticationGroup.Location = new System.Drawing.Point(12, 111);
      this.mAuthenticationGroup.Name = "mAuthenticationGroup";
      this.mAuthenticationGroup.Size = new System.Drawing.Size(330, 126);
      this.mAuthenticationGroup.TabIndex = 2;
      this.mAuthenticationGroup.TabStop = false;
      this.mAuthenticationGroup.Text = "Authentication";
      // 
      // mUserPasswordTextBox
      // 
      this.mUserPasswordTextBox.Enabled = false;
      this.mUserPasswordTextBox.Location = new System.Drawing.Point(74, 68);
      this.mUserPasswordTextBox.Name = "mUserPasswordTextBox";
      this.mUserPasswordTextBox.Size = new System.Drawing.Size(236, 20);
      this.mUserPasswordTextBox.TabIndex = 5;
      this.mUserPasswordTextBox.UseSystemPasswordChar = true;
      // 
      // mUserNameTextBox
      // 
      this.mUserNameTextBox.Enabled = false;
      this.mUserNameTextBox.Location = new System.Drawing.Point(74, 42);
      this.mUserNameTextBox.Name = "mUserNameTextBox";
      this.mUserNameTextBox.Size = new System.Drawing.Size(236, 20);
      this.mUserNameTextBox.TabIndex = 4;
      // 
      // mWikiLocationTextBox
      // 
      this.mWikiLocationTextBox.Location = new System.Drawing.Point(12, 25);
      this.mWikiLocationTextBox.Name = "mWikiLocationTextBox";
      this.mWikiLocationTextBox.Size = new System.Drawing.Size(329, 20);
      this.mWikiLocationTextBox.TabIndex = 0;
      // 
      // mTestButton
      // 
      this.mTestButton.Location = new System.Drawing.Point(12, 256);
      this.mTestButton.Name = "mTestButton";
      this.mTestButton.Size = new System.Drawing.Size(75, 23);
      this.mTestButton.TabIndex = 8;
      this.mTestButton.Text = "Test";
      this.mTestButton.UseVisualStyleBackColor = true;
      this.mTestButton.Click += new System.EventHandler(this.TestButton_Click);
      // 
      // mSiteIndexLabel
      // 
      this.mSiteIndexLabel.Location = new System.Drawing.Point(26, 54);
      this.mSiteIndexLabel.Name = "mSiteIndexLabel";
      this.mSiteIndexLabel.Size = new System.Drawing.Size(139, 13);
      this.mSiteIndexLabel.TabIndex = 9;
      this.mSiteIndexLabel.Text = "Site Index File";
      this.mSiteIndexLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // mSiteApiLabel
      // 
      this.mSiteApiLabel.Location = new System.Drawing.Point(26, 81);
      this.mSiteApiLabel.Name = "mSiteApiLabel";
      this.mSiteApiLabel.Size = new System.Drawing.Size(139, 13);
      this.mSiteApiLabel.TabIndex = 10;
      this.mSiteApiLabel.Text = "Site API File";
      this.mSiteApiLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // mSiteIndexTextBox
      // 
      this.mSiteIndexTextBox.Location = new System.Drawing.Point(171, 51);
      this.mSiteIndexTextBox.Name = "mSiteIndexTextBox";
      this.mSiteIndexTextBox.Size = new System.Drawing.Size(151, 20);
      this.mSiteIndexTextBox.TabIndex = 11;
      // 
      // mSiteApiTextBox
      // 
      this.mSiteApiTextBox.Location = new System.Drawing.Point(171, 78);
      this.mSiteApiTextBox.Name = "mSiteApiTextBox";
      this.mSiteApiTextBox.Size = new System.Drawing.Size(151, 20);
      this.mSiteApiTextBox.TabIndex = 12;
      // 
      // mUserDomainTextBox
      // 
      this.mUserDomainTextBox.Enabled = false;
      this.mUserDomainTextBox.Location = new System.Drawing.Point(86, 205);
      this.mUserDomainTextBox.Name = "mUserDomainTextBox";
      this.mUserDomainTextBox.Size = new System.Drawing.Size(236, 20);
      this.mUserDomainTextBox.TabIndex = 7;
      // 
      // mUserDomainLabel
      // 
      this.mUserDomainLabel.AutoSize = true;
      this.mUserDomainLabel.Location = new System.Drawing.Point(23, 208);
      this.mUserDomainLabel.Name = "mUserDomainLabel";
      this.mUserDomainLabel.Size = new System.Drawing.Size(43, 13);
      this.mUserDomainLabel.TabIndex = 6;
      this.mUserDomainLabel.Text = "Domain";
      // 
      // ConfigurationForm
      // 
      this.AcceptButton = this.mOKButton;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
      this.ClientSize = new System.Drawing.Size(355, 298);
      this.Controls.Add(this.mUserDomainTextBox);
      this.Controls.Add(this.mUserDomainLabel);
      this.Controls.Add(this.mSiteApiTextBox);
      this.Controls.Add(this.mSiteIndexTextBox);
      this.Controls.Add(this.mSiteApiLabel);
      this.Controls.Add(this.mSiteIndexLabel);
      this.Controls.Add(this.mTestButton);
      this.Controls.Add(this.mWikiLocationTextBox);
      this.Controls.Add(this.mAuthenticationGroup);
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
      ((ComponentModel.ISupportInitialize)(this.mErrorProvider)).EndInit();
      this.mAuthenticationGroup.ResumeLayout(false);
      this.mAuthenticationGroup.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion
  }
}
