/*
 * Edits the mail notification preferences in a two-column table and writes them back on OK. The
 * constructor builds the rows, sizes the dialog to the table, then loads EmailPrefs and copies
 * each value into its control. OnOKClicked validates the fields, copies them back into the same
 * EmailPrefs object and returns what Save returns.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SyveTia.Automap.Core.Notification;
using AutomapAdmin.Resources;
using Help = AutomapAdmin.Help;

namespace AutomapAdmin.UI
{
	/// <summary>
	/// The settings the command line mails a job's result with (<see cref="EmailPrefs"/>):
	/// notification on or off, the SMTP server, sender, recipient, login and password, and
	/// whether the job log is attached.
	/// </summary>
	public class NotificationForm : BaseDialog
	{
		/// <summary>
		/// One instance is loaded in the constructor and saved from OnOKClicked.
		/// </summary>
		private EmailPrefs mPrefs = new EmailPrefs();
		private TableLayoutPanel mTable;
		private CheckBox mNotifyCheck;
		private TextBox mServerText;
		private TextBox mFromText;
		private TextBox mToText;
		private TextBox mLoginText;
		private TextBox mPasswordText;
		private CheckBox mAttachLogCheck;

		public NotificationForm()
		{
			Text = Strings.NotificationTitle;
			Name = "NotificationForm";

			mTable = new TableLayoutPanel();
			mTable.ColumnCount = 2;
			mTable.Dock = DockStyle.Top;
			mTable.AutoSize = true;
			mTable.Padding = new Padding(8);
			mTable.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
			mTable.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
			mNotifyCheck = AddCheck("&Mail the result of each job");
			mServerText = WorkspaceEditForm.AddRow(mTable, "SMTP &server:", null);
			mFromText = WorkspaceEditForm.AddRow(mTable, "&From:", null);
			mToText = WorkspaceEditForm.AddRow(mTable, "&To:", null);
			mLoginText = WorkspaceEditForm.AddRow(mTable, "&Login:", null);
			mPasswordText = WorkspaceEditForm.AddRow(mTable, "&Password:", null);
			mPasswordText.UseSystemPasswordChar = true;
			mAttachLogCheck = AddCheck("&Attach the job log");
			Controls.Add(mTable);
			// The height is the table's preferred height plus the space BaseDialog keeps below the
			// top of the OK button, so the buttons sit under the table.
			ClientSize = new Size(ClientSize.Width, mTable.PreferredSize.Height + (ClientSize.Height - mOkButton.Top));

			mPrefs.Load();
			mNotifyCheck.Checked = mPrefs.EnableNotificaton;
			mServerText.Text = mPrefs.SmtpServer;
			mFromText.Text = mPrefs.FromEmail;
			mToText.Text = mPrefs.ToEmail;
			mLoginText.Text = mPrefs.Username;
			mPasswordText.Text = mPrefs.Password;
			mAttachLogCheck.Checked = mPrefs.AttachLog;
		}

		private CheckBox AddCheck(string text)
		{
			CheckBox check = new CheckBox();
			check.Text = text;
			check.AutoSize = true;
			// RowCount++ uses the current count as the row index and then grows it, so the first
			// call places its check in row 0 and sets RowCount to 1.
			mTable.Controls.Add(check, 1, mTable.RowCount++);
			return check;
		}

		/// <summary>
		/// With notification on, the sender and recipient must be mail addresses, and a login
		/// goes with a password.
		/// </summary>
		protected override bool ValidateData()
		{
			// With notification off nothing is checked, so any field values are accepted.
			if (!mNotifyCheck.Checked)
			{
				return true;
			}
			string from = mFromText.Text.Trim();
			string to = mToText.Text.Trim();
			// The checks run in order, empty sender, empty recipient, invalid sender, invalid
			// recipient, then login and password; the first failure warns, focuses its field and
			// stops.
			if (from.Length == 0)
			{
				return Fail(ResourceHelper.ErrorsAndAlerts.FromEmailAddressEmpty, mFromText);
			}
			if (to.Length == 0)
			{
				return Fail(ResourceHelper.ErrorsAndAlerts.ToEmailAddressEmpty, mToText);
			}
			if (!SyveTia.Common.Net.Util.ValidateEmail(from))
			{
				return Fail(ResourceHelper.ErrorsAndAlerts.InvalidEmailAddress, mFromText);
			}
			if (!SyveTia.Common.Net.Util.ValidateEmail(to))
			{
				return Fail(ResourceHelper.ErrorsAndAlerts.InvalidEmailAddress, mToText);
			}
			// Login and password must be both empty or both set; these two fields are not trimmed,
			// unlike the addresses.
			if (mLoginText.Text.Length == 0 && mPasswordText.Text.Length > 0)
			{
				return Fail(ResourceHelper.ErrorsAndAlerts.EmptyUserName, mLoginText);
			}
			if (mLoginText.Text.Length > 0 && mPasswordText.Text.Length == 0)
			{
				return Fail(ResourceHelper.ErrorsAndAlerts.EmptyPassword, mPasswordText);
			}
			return true;
		}

		private bool Fail(ResourceHelper.ErrorsAndAlerts problem, Control field)
		{
			MessageBox.Show(this, ResourceHelper.GetErrorAlert(problem), Application.ProductName,
				MessageBoxButtons.OK, MessageBoxIcon.Warning);
			field.Focus();
			return false;
		}

		protected override bool OnOKClicked()
		{
			// ValidateData runs again here, so OK never saves values that fail it.
			if (!ValidateData())
			{
				return false;
			}
			mPrefs.EnableNotificaton = mNotifyCheck.Checked;
			mPrefs.SmtpServer = mServerText.Text.Trim();
			mPrefs.FromEmail = mFromText.Text.Trim();
			mPrefs.ToEmail = mToText.Text.Trim();
			// The password is kept encrypted under the login, so the login is set first.
			mPrefs.Username = mLoginText.Text;
			mPrefs.Password = mPasswordText.Text;
			mPrefs.AttachLog = mAttachLogCheck.Checked;
			// Returns Save's result to BaseDialog, so a failed save reports false.
			return mPrefs.Save();
		}

		protected override bool DisplayHelp()
		{
			Help.ContextHelp(Help.Topics.NotificationPrefs);
			return true;
		}
	}
}
