// Replacement for the Task Scheduler library's task editor and credentials prompt: plain Windows Forms
// dialogs. TaskEditDialog edits the task's triggers (once, daily or weekly from a start time), its
// enabled flag and description, and shows its actions; OK writes them back into the definition.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Microsoft.Win32.TaskScheduler
{
    /// <summary>
    /// A single plain form stands in for the library's tabbed task editor, so AvailableTabs is only
    /// stored and shows nothing. On closing with OK, the form copies the description, the enabled
    /// flag and the trigger list into the definition it was given.
    /// </summary>
    [Flags]
    public enum AvailableTaskTabs
    {
        General = 1, Triggers = 2, Actions = 4, Conditions = 8, Settings = 16, RegInfo = 32, History = 64, Properties = 128,
        Default = General | Triggers | Actions | Conditions | Settings,
        All = 255
    }

    public class TaskEditDialog : Form
    {
        private readonly TaskDefinition mDefinition;
        private readonly TextBox mNameBox = new TextBox();
        private readonly TextBox mDescriptionBox = new TextBox();
        private readonly CheckBox mEnabledBox = new CheckBox();
        private readonly ListBox mActionsList = new ListBox();
        private readonly ListBox mTriggersList = new ListBox();
        private readonly ComboBox mKindBox = new ComboBox();
        private readonly DateTimePicker mStartPicker = new DateTimePicker();

        /// <summary>
        /// The service, registerOnAccept and taskFolder arguments are ignored, so OK never
        /// registers the task, unlike the library's editor, which can register it on OK.
        /// </summary>
        public TaskEditDialog(TaskService service, TaskDefinition definition, bool editable, bool registerOnAccept, string taskName, string taskFolder)
        {
            mDefinition = definition;
            Text = taskName;
            ClientSize = new Size(460, 380);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;

            AddLabel("Name:", 12);
            mNameBox.Text = taskName;
            mNameBox.SetBounds(110, 10, 338, 20);
            AddLabel("Description:", 40);
            mDescriptionBox.Text = definition.RegistrationInfo.Description;
            mDescriptionBox.SetBounds(110, 38, 338, 20);
            mEnabledBox.Text = "Enabled";
            mEnabledBox.Checked = definition.Settings.Enabled;
            mEnabledBox.SetBounds(110, 64, 200, 20);
            AddLabel("Actions:", 92);
            mActionsList.SetBounds(110, 90, 338, 44);
            foreach (Action action in definition.Actions) {
                mActionsList.Items.Add(action.ToString());
            }
            AddLabel("Triggers:", 144);
            mTriggersList.SetBounds(110, 142, 338, 110);
            foreach (Trigger trigger in definition.Triggers) {
                mTriggersList.Items.Add(trigger);
            }
            mKindBox.DropDownStyle = ComboBoxStyle.DropDownList;
            mKindBox.Items.AddRange(new object[] { TriggerKind.Once, TriggerKind.Daily, TriggerKind.Weekly });
            mKindBox.SelectedIndex = 1;
            mKindBox.SetBounds(110, 262, 90, 20);
            mStartPicker.Format = DateTimePickerFormat.Custom;
            mStartPicker.CustomFormat = "yyyy-MM-dd HH:mm";
            mStartPicker.SetBounds(206, 262, 140, 20);
            Button addButton = new Button();
            addButton.Text = "Add";
            addButton.SetBounds(352, 260, 46, 24);
            addButton.Click += delegate { mTriggersList.Items.Add(new Trigger((TriggerKind)mKindBox.SelectedItem, mStartPicker.Value)); };
            Button removeButton = new Button();
            removeButton.Text = "Remove";
            removeButton.SetBounds(400, 260, 48, 24);
            removeButton.Click += delegate {
                if (mTriggersList.SelectedIndex >= 0) {
                    mTriggersList.Items.RemoveAt(mTriggersList.SelectedIndex);
                }
            };

            Button okButton = new Button();
            okButton.Text = "OK";
            okButton.DialogResult = DialogResult.OK;
            okButton.SetBounds(292, 340, 75, 26);
            okButton.Enabled = editable;
            Button cancelButton = new Button();
            cancelButton.Text = "Cancel";
            cancelButton.DialogResult = DialogResult.Cancel;
            cancelButton.SetBounds(373, 340, 75, 26);
            AcceptButton = okButton;
            CancelButton = cancelButton;

            Controls.AddRange(new Control[] { mNameBox, mDescriptionBox, mEnabledBox, mActionsList, mTriggersList,
                mKindBox, mStartPicker, addButton, removeButton, okButton, cancelButton });
            TaskNameIsEditable = true;
        }

        public AvailableTaskTabs AvailableTabs { get; set; }

        public bool TaskNameIsEditable
        {
            get { return !mNameBox.ReadOnly; }
            set { mNameBox.ReadOnly = !value; }
        }

        public TaskDefinition TaskDefinition
        {
            get { return mDefinition; }
        }

        private void AddLabel(string text, int top)
        {
            Label label = new Label();
            label.Text = text;
            label.SetBounds(12, top, 95, 20);
            Controls.Add(label);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (DialogResult == DialogResult.OK) {
                mDefinition.RegistrationInfo.Description = mDescriptionBox.Text;
                mDefinition.Settings.Enabled = mEnabledBox.Checked;
                mDefinition.Triggers.Clear();
                foreach (Trigger trigger in mTriggersList.Items) {
                    mDefinition.Triggers.Add(trigger);
                }
            }
            base.OnFormClosing(e);
        }
    }

    /// <summary>
    /// A plain form stands in for the library's wrapper of the Windows credentials prompt: the
    /// caller fixes the user name, which is only shown, and only a password is typed.
    /// </summary>
    public class CredentialsDialog : Form
    {
        private readonly TextBox mPasswordBox = new TextBox();

        public CredentialsDialog(string caption, string message, string userName)
        {
            Text = caption;
            ClientSize = new Size(360, 130);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            UserName = userName;

            Label messageLabel = new Label();
            messageLabel.Text = message;
            messageLabel.SetBounds(12, 10, 336, 34);
            Label userLabel = new Label();
            userLabel.Text = "User: " + userName;
            userLabel.SetBounds(12, 46, 336, 20);
            mPasswordBox.UseSystemPasswordChar = true;
            mPasswordBox.SetBounds(12, 68, 336, 20);
            Button okButton = new Button();
            okButton.Text = "OK";
            okButton.DialogResult = DialogResult.OK;
            okButton.SetBounds(192, 96, 75, 26);
            Button cancelButton = new Button();
            cancelButton.Text = "Cancel";
            cancelButton.DialogResult = DialogResult.Cancel;
            cancelButton.SetBounds(273, 96, 75, 26);
            AcceptButton = okButton;
            CancelButton = cancelButton;
            Controls.AddRange(new Control[] { messageLabel, userLabel, mPasswordBox, okButton, cancelButton });
        }

        public string UserName { get; private set; }

        /// <summary>When set, OK is refused while the password is empty.</summary>
        public bool ValidatePassword { get; set; }

        public string Password
        {
            get { return (DialogResult == DialogResult.OK) ? mPasswordBox.Text : null; }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if ((DialogResult == DialogResult.OK) && ValidatePassword && (mPasswordBox.Text.Length == 0)) {
                e.Cancel = true;
            }
            base.OnFormClosing(e);
        }
    }
}
