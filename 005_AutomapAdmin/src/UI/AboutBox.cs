using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

using SyveTia.Common;
using SyveTia.Common.Util;
using SyveTia.Common.WinUI;
using SyveTia.Common.Windows;

using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;

namespace AutomapAdmin.UI
{
	/// <summary>
	/// Class provides an 'about' box for the Map Admin application.
	/// </summary>
	public class AboutBox : BaseWindow
	{
		/// <summary>
		/// This class style only takes effect when the window handle is created through
		/// CreateParams.
		/// </summary>
		private const int CS_DROPSHADOW = 0x00020000;

		// Windows message sent when the window is activated by a mouse click.
		private const int WM_MOUSEACTIVATE = 0x0021;

		/// <summary>
		/// Must be set before the form loads. OnLoad reads it once to start the 2000 ms close
		/// timer.
		/// </summary>
		public bool AutoHide
		{
			get
			{
				return mAutoHide;
			}

			set
			{
				mAutoHide = value;
			}
		}

		// AutoHide - intended for use by the Help menu, so the box appears briefly
		// as a confirmation, but doesn't require the user to dismiss the window.
		private bool mAutoHide = false;

		public AboutBox()
		{
			InitializeComponent();

			// Add the controls to the background image so the backgrounds are transparent
			mBuildLabel.Parent = ultraPictureBox1;
			// Parenting the labels to the picture box makes their transparent background show the
			// image instead of the form.
			mCopyrightLabel.Parent = ultraPictureBox1;
			// Mono does not pass a child's WM_MOUSEACTIVATE up to the form, so a click on the
			// picture closes the box there. Mono also scales the auto-sized picture with the form's
			// DPI scaling, which leaves the labels outside it; filled, it keeps the picture's size.
			if (Environment.OSVersion.Platform == PlatformID.Unix)
			{
				ultraPictureBox1.Dock = DockStyle.Fill;
				ultraPictureBox1.MouseDown += delegate { Close(); };
			}
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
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

		#region Windows Form Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AboutBox));
			this.mBuildLabel = new Infragistics.Win.Misc.UltraLabel();
			this.mCopyrightLabel = new Infragistics.Win.Misc.UltraLabel();
			this.mTimer = new System.Windows.Forms.Timer(this.components);
			this.ultraPictureBox1 = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
			this.SuspendLayout();
			// 
			// mBuildLabel
			// 
			appearance4.FontData.BoldAsString = "True";
			appearance4.FontData.Name = "Arial";
			appearance4.ForeColor = System.Drawing.Color.Black;
			appearance4.TextHAlignAsString = "Left";
			appearance4.TextVAlignAsString = "Top";
			this.mBuildLabel.Appearance = appearance4;
			this.mBuildLabel.BackColorInternal = System.Drawing.Color.Transparent;
			this.mBuildLabel.Location = new System.Drawing.Point(30, 638);
			this.mBuildLabel.Margin = new System.Windows.Forms.Padding(6);
			this.mBuildLabel.Name = "mBuildLabel";
			this.mBuildLabel.Size = new System.Drawing.Size(496, 32);
			this.mBuildLabel.TabIndex = 1;
			this.mBuildLabel.Text = "Build 1970";
			// 
			// mCopyrightLabel
			// 
			appearance1.FontData.BoldAsString = "True";
			appearance1.FontData.Name = "Arial";
			appearance1.ForeColor = System.Drawing.Color.Black;
			appearance1.TextHAlignAsString = "Left";
			appearance1.TextVAlignAsString = "Top";
			this.mCopyrightLabel.Appearance = appearance1;
			this.mCopyrightLabel.BackColorInternal = System.Drawing.Color.Transparent;
			this.mCopyrightLabel.Location = new System.Drawing.Point(30, 670);
			this.mCopyrightLabel.Margin = new System.Windows.Forms.Padding(6);
			this.mCopyrightLabel.Name = "mCopyrightLabel";
			this.mCopyrightLabel.Size = new System.Drawing.Size(496, 32);
			this.mCopyrightLabel.TabIndex = 1;
			this.mCopyrightLabel.Text = "Copyright 2008";
			// 
			// mTimer
			// 
			this.mTimer.Interval = 2000;
			this.mTimer.Tick += new System.EventHandler(this.Timer_Tick);
			// 
			// ultraPictureBox1
			// 
			this.ultraPictureBox1.AlphaBlendMode = Infragistics.Win.AlphaBlendMode.Standard;
			appearance2.ForeColor = System.Drawing.Color.CornflowerBlue;
			this.ultraPictureBox1.Appearance = appearance2;
			this.ultraPictureBox1.AutoSize = true;
			this.ultraPictureBox1.BackColor = System.Drawing.SystemColors.Control;
			this.ultraPictureBox1.BorderShadowColor = System.Drawing.Color.Empty;
			this.ultraPictureBox1.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
			this.ultraPictureBox1.Image = ((object)(resources.GetObject("ultraPictureBox1.Image")));
			this.ultraPictureBox1.Location = new System.Drawing.Point(0, -2);
			this.ultraPictureBox1.Margin = new System.Windows.Forms.Padding(6);
			this.ultraPictureBox1.Name = "ultraPictureBox1";
			this.ultraPictureBox1.ScaleImage = Infragistics.Win.ScaleImage.Never;
			this.ultraPictureBox1.Size = new System.Drawing.Size(500, 370);
			this.ultraPictureBox1.TabIndex = 0;
			// 
			// AboutBox
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(192F, 192F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(1000, 740);
			this.ControlBox = false;
			this.Controls.Add(this.mCopyrightLabel);
			this.Controls.Add(this.mBuildLabel);
			this.Controls.Add(this.ultraPictureBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Margin = new System.Windows.Forms.Padding(6);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AboutBox";
			this.Text = "About";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <param name="e">EventArgs parameter.</param>
		protected override void OnLoad(EventArgs e)
		{
			// ProductVersion must parse as major.minor[.build[.revision]], or this constructor
			// throws.
			Version ver = new Version(Application.ProductVersion);

			// Product version:
			StringBuilder version_text = new StringBuilder();
			version_text.Append(ResourceHelper.GetString(ResourceHelper.Strings.Version));
			version_text.Append(" ");
			version_text.Append(ver.ToString(2));

			version_text.Length = 0;
			version_text.Append(AutomapAdmin.Resources.Strings.Build);
			version_text.Append(" ");
			// For product version 4.7.1970.0 this appends 1970. With only two components Build is
			// -1.
			version_text.Append(ver.Build);
			if (Environment.Is64BitProcess)
				version_text.Append(" (64-bit)");
			else
				version_text.Append(" (32-bit)");
			mBuildLabel.Text = version_text.ToString();

			mCopyrightLabel.Text = AutomapAdmin.Resources.Strings.Copyright;

			// The window is clipped to the path drawn around the client rectangle. Resizing after
			// load does not change the region.
			GradientPainter gp = new GradientPainter();
			gp.Corners = Corners.TopLeft | Corners.TopRight | Corners.BottomRight | Corners.BottomLeft;
			gp.DrawRectangle = this.ClientRectangle;
			gp.CornerWidth = 1;
			gp.DrawBorders = true;
			using (GraphicsPath path = gp.GetDrawingPath())
			using (Region r = new Region(path))
			{
				this.Region = r.Clone();
			}
			if (mAutoHide)
			{
				mTimer.Enabled = true;
			}

			base.OnLoad( e );
		}

		/// <summary>
		/// Overridden so that the box closes when the user clicks on it.
		/// </summary>
		/// <param name="m">Windows Message that will be handled.</param>
		protected override void WndProc( ref Message m )
		{
			// Any mouse activation closes the box. The message is not passed on, so the click
			// never reaches the child controls.
			if (WM_MOUSEACTIVATE == m.Msg)
			{
				Close();
			}
			else
			{
				base.WndProc (ref m);
			}
		}

		/// <summary>
		/// The timer is only used in autohide mode, when the form just needs to display
		/// for a while then go away.
		/// </summary>
		/// 
		/// <param name="sender">Sending object.</param>
		/// <param name="e">EventArgs parameter.</param>
		private void Timer_Tick(object sender, EventArgs e)
		{
			// The timer is stopped before closing so it cannot tick again while the form is
			// closing.
			mTimer.Enabled = false;
			Close();
		}

		/// <summary>
		/// Indicates whether drop shadow is supported for this surface. Applies to XP systems and up.
		/// </summary>
		public static bool DropShadowSupported
		{
			get
			{
				return SystemUtil.IsWindowsXPOrAbove;
			}
		}

		/// <summary>
		/// To create the software Drop Shadow effect
		/// </summary>
		/// <exception cref="System.Security.SecurityException">In a Medium Trust Scenario</exception>
		protected override CreateParams CreateParams
		{
			[System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, UnmanagedCode = true)]
			get
			{
				CreateParams cp = base.CreateParams;

				if (DropShadowSupported)
				{
					cp.ClassStyle = cp.ClassStyle | CS_DROPSHADOW; // XP & Above drop shadow
				}

				return cp;
			}
		}

		// Controls displaying version and copyright
		private UltraLabel mBuildLabel;
		private UltraLabel mCopyrightLabel;

		// Showing, hiding
		private Timer mTimer;

		// needed to make the background gradient look good
		private UltraPictureBox ultraPictureBox1; 

		private System.ComponentModel.IContainer components;
	}
}
