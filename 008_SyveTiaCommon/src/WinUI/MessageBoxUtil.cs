using System;
using System.Drawing;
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
			return System.Windows.Forms.MessageBox.Show(owner, FitScreen(text), Application.ProductName, buttons, icon, defaultButton);
		}

		/// <summary>
		/// Mono's message box grows with its text past the bottom of the screen, taking its buttons
		/// with it: a text taller than half the screen keeps the lines that fit, then "...".
		/// </summary>
		private static string FitScreen(string text)
		{
			Rectangle screen = Screen.PrimaryScreen.WorkingArea;
			string fitted = text ?? string.Empty;
			int end;
			while (TextRenderer.MeasureText(fitted, Control.DefaultFont, new Size(Math.Min(screen.Width / 2, 400), 0), TextFormatFlags.WordBreak).Height > screen.Height / 2 &&
				(end = fitted.LastIndexOf('\n')) > 0)
			{
				fitted = fitted.Substring(0, end);
			}
			return fitted.Length < (text ?? string.Empty).Length ? fitted.TrimEnd() + "\n..." : text;
		}
	}
}
