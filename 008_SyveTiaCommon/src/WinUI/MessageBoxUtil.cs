using System.Windows.Forms;

namespace SyveTia.Common.WinUI
{
	/// <summary>
	/// Shows message boxes captioned with the product name.
	/// </summary>
	public static class MessageBoxUtil
	{
		public static DialogResult Show(string text)
		{
			return Show(null, text, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
		}

		public static DialogResult Show(string text, MessageBoxButtons buttons)
		{
			return Show(null, text, buttons, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
		}

		public static DialogResult Show(string text, MessageBoxButtons buttons, MessageBoxIcon icon)
		{
			return Show(null, text, buttons, icon, MessageBoxDefaultButton.Button1);
		}

		public static DialogResult Show(string text, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
		{
			return Show(null, text, buttons, icon, defaultButton);
		}

		public static DialogResult Show(IWin32Window owner, string text)
		{
			return Show(owner, text, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
		}

		public static DialogResult Show(IWin32Window owner, string text, MessageBoxButtons buttons, MessageBoxIcon icon)
		{
			return Show(owner, text, buttons, icon, MessageBoxDefaultButton.Button1);
		}

		public static DialogResult Show(IWin32Window owner, string text, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
		{
			return System.Windows.Forms.MessageBox.Show(owner, text, Application.ProductName, buttons, icon, defaultButton);
		}
	}
}
