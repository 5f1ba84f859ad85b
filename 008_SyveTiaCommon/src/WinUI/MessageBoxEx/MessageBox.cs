/*
 * Show works in two steps. When AllowSaveResponse is set and mService.Settings holds a non-empty
 * answer under Name, that answer comes back and no form is built. Otherwise Show builds a modal
 * form: the icon, the wrapped text, an optional "don't ask again" check box, and one button per
 * added value. A clicked button's name is returned, and it is also stored when the box was ticked.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace SyveTia.Common.WinUI.MessageBoxEx
{
	public enum MessageBoxExIcon
	{
		None,
		Information,
		Question,
		Warning,
		Error
	}

	/// <summary>
	/// The buttons a MessageBox can show; Show returns the name of the one clicked.
	/// </summary>
	public enum MessageBoxExButtons
	{
		OK,
		Cancel,
		Yes,
		No
	}

	/// <summary>
	/// A message box whose answer the user may ask to be remembered. A remembered answer is kept in
	/// the service's Settings under the box's Name, and Show then returns it without asking.
	/// </summary>
	public class MessageBox
	{
		private MessageBoxService mService;
		/// <summary>
		/// Kept in the order added; mButtons[0] becomes the form's accept button. When the list is
		/// empty, Show adds OK to it, and OK stays for later calls.
		/// </summary>
		private List<MessageBoxExButtons> mButtons = new List<MessageBoxExButtons>();

		public MessageBox(MessageBoxService service)
		{
			mService = service;
			Icon = MessageBoxExIcon.None;
		}

		public string Name { get; set; }

		public string Caption { get; set; }

		public string Text { get; set; }

		public MessageBoxExIcon Icon { get; set; }

		public bool AllowSaveResponse { get; set; }

		public void AddButton(MessageBoxExButtons button)
		{
			mButtons.Add(button);
		}

		public string Show(IWin32Window owner)
		{
			// An empty stored answer counts as none, so the form is shown.
			string savedResponse = AllowSaveResponse ? mService.Settings[Name] : null;
			if (!string.IsNullOrEmpty(savedResponse))
			{
				return savedResponse;
			}

			if (mButtons.Count == 0)
			{
				mButtons.Add(MessageBoxExButtons.OK);
			}

			// Stays null when the form is closed without a button click, for example from its
			// title bar; then null is returned and nothing is stored.
			string response = null;
			using (Form form = new Form())
			{
				form.Text = Caption ?? Application.ProductName;
				form.FormBorderStyle = FormBorderStyle.FixedDialog;
				form.MinimizeBox = false;
				form.MaximizeBox = false;
				form.ShowInTaskbar = false;
				form.StartPosition = (owner != null) ? FormStartPosition.CenterParent : FormStartPosition.CenterScreen;
				form.AutoSize = true;
				form.AutoSizeMode = AutoSizeMode.GrowAndShrink;
				form.Padding = new Padding(12);

				TableLayoutPanel layout = new TableLayoutPanel();
				layout.AutoSize = true;
				layout.ColumnCount = 2;
				layout.Dock = DockStyle.Fill;

				Image iconImage = GetIconImage(Icon);
				if (iconImage != null)
				{
					PictureBox picture = new PictureBox();
					picture.Image = iconImage;
					picture.SizeMode = PictureBoxSizeMode.AutoSize;
					layout.Controls.Add(picture, 0, 0);
				}

				Label message = new Label();
				message.AutoSize = true;
				// A height of 0 leaves the height unbounded, so the text wraps at 400 pixels and
				// grows downward.
				message.MaximumSize = new Size(400, 0);
				message.Text = Text;
				layout.Controls.Add(message, 1, 0);

				CheckBox saveResponse = null;
				if (AllowSaveResponse)
				{
					saveResponse = new CheckBox();
					saveResponse.AutoSize = true;
					saveResponse.Text = mService.GetLocalizedString("DontAskAgain");
					layout.Controls.Add(saveResponse, 1, 1);
				}

				FlowLayoutPanel buttons = new FlowLayoutPanel();
				buttons.AutoSize = true;
				buttons.FlowDirection = FlowDirection.RightToLeft;
				buttons.Dock = DockStyle.Right;
				// The panel flows right to left, so adding in reverse keeps the added order on
				// screen: for OK then Cancel, Cancel goes in first at the right edge and OK sits
				// to its left.
				for (int i = mButtons.Count - 1; i >= 0; --i)
				{
					// Declared inside the loop, so each click handler captures its own value
					// rather than a shared one.
					MessageBoxExButtons value = mButtons[i];
					Button button = new Button();
					// Labels are looked up by the enum name, and the name itself is used when the
					// service returns null.
					button.Text = mService.GetLocalizedString(value.ToString()) ?? value.ToString();
					button.Click += delegate
					{
						response = value.ToString();
						form.DialogResult = DialogResult.OK;
					};
					buttons.Controls.Add(button);
					if (i == 0)
					{
						form.AcceptButton = button;
					}
				}
				layout.Controls.Add(buttons, 1, 2);

				form.Controls.Add(layout);
				form.ShowDialog(owner);
				// Only an answer from a real click is stored.
				if (saveResponse != null && saveResponse.Checked && response != null)
				{
					mService.Settings[Name] = response;
				}
			}

			return response;
		}

		private static Image GetIconImage(MessageBoxExIcon icon)
		{
			switch (icon)
			{
				case MessageBoxExIcon.Information:
					return SystemIcons.Information.ToBitmap();
				case MessageBoxExIcon.Question:
					return SystemIcons.Question.ToBitmap();
				case MessageBoxExIcon.Warning:
					return SystemIcons.Warning.ToBitmap();
				case MessageBoxExIcon.Error:
					return SystemIcons.Error.ToBitmap();
				default:
					return null;
			}
		}
	}
}
