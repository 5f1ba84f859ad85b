namespace SyveTia.Publish.Express.UserInterface.Dialogs
{
  using System;
  using System.ComponentModel;
  using System.Drawing;
  using System.Drawing.Drawing2D;
  using System.Security.Permissions;
  using System.Text;
  using System.Windows.Forms;
  using SyveTia.Common.Util;
  using SyveTia.Common.Windows;
  using SyveTia.Common.WinUI;
  using SyveTia.Publish.UserInterface.Dialogs;
  using Infragistics.Win.Misc;
  using Infragistics.Win.UltraWinEditors;
  using Strings = SyveTia.Publish.UserInterface.Resources.Strings;

  public class AboutBox : BaseWindow
  {
    private const int CS_DROPSHADOW = 0x00020000;
    private const int WM_MOUSEACTIVATE = 0x0021;

    private bool mAllowClickClose;
    private bool mAutoHide;
    protected internal UltraPictureBox ultraPictureBox1;
    protected internal UltraLabel mBuildLabel;
    protected internal UltraLabel mCopyrightLabel;
    protected internal Timer mTimer;
    protected internal UltraLabel mStatusLabel;
    private System.ComponentModel.IContainer components;

    /// <summary>
    /// Determines whether or not the about box should
    /// automatically hide after a certain amount of time
    /// Defaults to false
    /// </summary>
    [DefaultValue(false)]
    public bool AutoHide
    {
      get { return mAutoHide; }
      set { mAutoHide = value; }
    }

    [DefaultValue(false)]
    public bool AllowClickClose
    {
      get { return mAllowClickClose; }
      set { mAllowClickClose = value; }
    }

    public string Status
    {
      get
      {
        return mStatus;
      }
      set
      {
        mStatus = value;
        SetStatus();
      }
    }

    private string mStatus = string.Empty;

    public AboutBox()
    {
      InitializeComponent();

      // Make these labels children of the ultraPictureBox1 so they show up transparently
      mBuildLabel.Parent = ultraPictureBox1;
      mCopyrightLabel.Parent = ultraPictureBox1;
      mStatusLabel.Parent = ultraPictureBox1;

      // Off Windows no WM_MOUSEACTIVATE reaches the window (see WndProc), so a click on the
      // picture or its labels closes it there. Mono also scales the auto-sized picture with the
      // form's DPI scaling, which leaves the labels outside it; filled, it keeps the picture's size.
      if (Environment.OSVersion.Platform == PlatformID.Unix)
      {
        ultraPictureBox1.Dock = DockStyle.Fill;
        foreach (Control control in new Control[] { ultraPictureBox1, mBuildLabel, mCopyrightLabel, mStatusLabel })
        {
          control.MouseDown += delegate { if (mAllowClickClose) Close(); };
        }
      }
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      // components is the container mTimer was created with, so disposing it also disposes the
      // timer.
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
      Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
      Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
      Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AboutBox));
      this.mBuildLabel = new Infragistics.Win.Misc.UltraLabel();
      this.mCopyrightLabel = new Infragistics.Win.Misc.UltraLabel();
      this.mTimer = new System.Windows.Forms.Timer(this.components);
      this.mStatusLabel = new Infragistics.Win.Misc.UltraLabel();
      this.ultraPictureBox1 = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
      this.SuspendLayout();
      
      // mBuildLabel
      appearance1.FontData.BoldAsString = "True";
      appearance1.FontData.Name = "Arial";
      appearance1.ForeColor = System.Drawing.Color.Black;
      appearance1.TextHAlignAsString = "Left";
      appearance1.TextVAlignAsString = "Top";
      this.mBuildLabel.Appearance = appearance1;
      this.mBuildLabel.BackColorInternal = System.Drawing.Color.Transparent;
      this.mBuildLabel.Location = new System.Drawing.Point(30, 638);
      this.mBuildLabel.Margin = new System.Windows.Forms.Padding(6);
      this.mBuildLabel.Name = "mBuildLabel";
      this.mBuildLabel.Size = new System.Drawing.Size(496, 32);
      this.mBuildLabel.TabIndex = 1;
      this.mBuildLabel.Text = "Build 1970";
      
      // mCopyrightLabel
      appearance2.FontData.BoldAsString = "True";
      appearance2.FontData.Name = "Arial";
      appearance2.ForeColor = System.Drawing.Color.Black;
      appearance2.TextHAlignAsString = "Left";
      appearance2.TextVAlignAsString = "Top";
      this.mCopyrightLabel.Appearance = appearance2;
      this.mCopyrightLabel.BackColorInternal = System.Drawing.Color.Transparent;
      this.mCopyrightLabel.Location = new System.Drawing.Point(30, 670);
      this.mCopyrightLabel.Margin = new System.Windows.Forms.Padding(6);
      this.mCopyrightLabel.Name = "mCopyrightLabel";
      this.mCopyrightLabel.Size = new System.Drawing.Size(496, 32);
      this.mCopyrightLabel.TabIndex = 1;
      this.mCopyrightLabel.Text = "Copyright 2008";
      
      // mTimer
      this.mTimer.Interval = 2000;
      this.mTimer.Tick += new System.EventHandler(this.Timer_Tick);
      
      // mStatusLabel
      appearance3.FontData.BoldAsString = "True";
      appearance3.FontData.Name = "Arial";
      appearance3.ForeColor = System.Drawing.Color.Black;
      appearance3.TextHAlignAsString = "Left";
      appearance3.TextTrimming = Infragistics.Win.TextTrimming.Word;
      appearance3.TextVAlignAsString = "Top";
      this.mStatusLabel.Appearance = appearance3;
      this.mStatusLabel.BackColorInternal = System.Drawing.Color.Transparent;
      this.mStatusLabel.Location = new System.Drawing.Point(30, 606);
      this.mStatusLabel.Margin = new System.Windows.Forms.Padding(6);
      this.mStatusLabel.Name = "mStatusLabel";
      this.mStatusLabel.Size = new System.Drawing.Size(496, 32);
      this.mStatusLabel.TabIndex = 2;
      this.mStatusLabel.WrapText = false;
      
      // ultraPictureBox1
      this.ultraPictureBox1.AlphaBlendMode = Infragistics.Win.AlphaBlendMode.Disabled;
      appearance4.ForeColor = System.Drawing.Color.CornflowerBlue;
      this.ultraPictureBox1.Appearance = appearance4;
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
      
      // AboutBox
      this.AutoScaleDimensions = new System.Drawing.SizeF(192F, 192F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.ClientSize = new System.Drawing.Size(1000, 740);
      this.ControlBox = false;
      this.Controls.Add(this.mStatusLabel);
      this.Controls.Add(this.mCopyrightLabel);
      this.Controls.Add(this.mBuildLabel);
      this.Controls.Add(this.ultraPictureBox1);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
      this.Margin = new System.Windows.Forms.Padding(6);
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "AboutBox";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.ResumeLayout(false);
      this.PerformLayout();
    }
    #endregion

    protected override void OnLoad(EventArgs e)
    {
      // Application.ProductVersion must parse as a Version, or this throws. Example: "3.2.1970" in
      // a 64-bit process gives the build label Strings.Build followed by " 1970 (64-bit)". A
      // two-part version leaves Build at -1.
      Version version = new Version(Application.ProductVersion);
      StringBuilder sb = new StringBuilder();

      sb.Append(Strings.Version);
      sb.Append(" ");
      sb.AppendFormat("{0}.{1}", version.Major, version.Minor);

      sb.Length = 0;
      sb.Append(Strings.Build);
      sb.Append(" ");
      sb.Append(version.Build);

      if ( Environment.Is64BitProcess )
      {
        sb.Append(" (64-bit)");
      }
      else
      {
        sb.Append(" (32-bit)");
      }

      mBuildLabel.Text = sb.ToString();
      mCopyrightLabel.Text = Strings.Copyright;

      GradientPainter gp = new GradientPainter();

      gp.Corners = Corners.Left | Corners.Top | Corners.Right | Corners.Bottom;
      gp.DrawRectangle = ClientRectangle;
      gp.CornerWidth = 1.0f;
      gp.DrawBorders = true;

      // Clips the window to the painter's outline of the client rectangle, with all four corners
      // shaped. The window keeps the region and paints through it, so it is not disposed here.
      using (GraphicsPath path = gp.GetDrawingPath())
      {
        Region = new Region(path);
      }

      // The designer sets the interval to 2000 ms, so with AutoHide the window closes about two
      // seconds after loading.
      if ( mAutoHide )
      {
        mTimer.Enabled = true;
      }

      base.OnLoad(e);
    }

    protected override void WndProc(ref Message m)
    {
      // With click-closing on, the mouse-activation message closes the window and is not handed to
      // the base class.
      if ( mAllowClickClose && WM_MOUSEACTIVATE == m.Msg )
      {
        this.Close();
        return;
      }

      base.WndProc (ref m);
    }


    private void Timer_Tick (object sender, EventArgs e)
    {
      // Disabling the timer first stops a later tick from calling Close again.
      mTimer.Enabled = false;
      this.Close();
    }

    static public bool DropShadowSupported
    {
      get
      {
        return SystemUtil.IsWindowsXPOrAbove;
      }
    }

    protected override CreateParams CreateParams
    {
      [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode=true)]
      get 
      {
        // CreateParams is read when the window handle is created, so the shadow is decided at that
        // point.
        CreateParams cp = base.CreateParams;

        if (DropShadowSupported)
        {
          cp.ClassStyle |= CS_DROPSHADOW;
        }

        return cp;
      }
    }

    public void SetStatus()
    {
      // Off the UI thread, this queues itself on the window's thread and returns at once. The
      // queued call reads mStatus when it runs, so after several quick Status sets the label shows
      // the latest one.
      if ( InvokeRequired )
      {
        BeginInvoke(new MethodInvoker(this.SetStatus));
        return;
      }

      mStatusLabel.Text = mStatus;
    }
  }
}
