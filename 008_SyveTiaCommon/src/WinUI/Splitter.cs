namespace SyveTia.Common.WinUI
{
	/// <summary>
	/// The splitter the wizard pages place between their panes.
	/// </summary>
	public class Splitter : System.Windows.Forms.Splitter
	{
		// The pages give it a transparent background.
		public Splitter()
		{
			SetStyle(System.Windows.Forms.ControlStyles.SupportsTransparentBackColor, true);
		}
	}
}
