using System;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;

namespace AutomapAdmin.UI
{
	/// <summary>
	/// BaseWindow is the base class for all windows in the application. It provides common services,
	/// such as custom HelpEvent handling, application icons.
	/// </summary>
	public class BaseWindow : System.Windows.Forms.Form
	{
		public BaseWindow()
		{
			InitializeComponent();

			if (!DesignMode)
			{
				// The icon is extracted once per process and shared by every window through this
				// static field.
				if (null == s_AppIcon)
				{
					s_AppIcon = Icon.ExtractAssociatedIcon(Assembly.GetEntryAssembly().Location);
				}
				
				Icon = s_AppIcon;
			}
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(BaseWindow));
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(328, 158);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "BaseWindow";
			this.Text = "BaseWindow";
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.Help_Requested);
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Method used by derived instances to display context-sensitive help.
		/// </summary>
		/// <returns>True if context sensitive help was displayed</returns>
		protected virtual bool DisplayHelp()
		{
			return true;
		}
		
		/// <summary>
		/// Event handler for context-sensitive help. Calls virtual function DisplayHelp to
		/// display the help if it's not handled by, and when none of the children handle...
		/// </summary>
		/// 
		/// <param name="sender">Object which sent the event</param>
		/// <param name="hlpevent"> Help Event Arguments</param>
		private void Help_Requested(object sender, HelpEventArgs hlpevent)
		{
			// The default DisplayHelp returns true, so help requests are marked handled even
			// though nothing is shown.
			hlpevent.Handled = DisplayHelp();
		}

		// Has this application's icon been loaded?
		private static Icon s_AppIcon;

		private System.ComponentModel.Container components;
	}
}
