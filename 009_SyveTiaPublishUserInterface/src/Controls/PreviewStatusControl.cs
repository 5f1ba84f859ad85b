/*
 * Shows a status line, a progress bar and a cancel button that a background task can drive from
 * any thread. Setting Text, a progress callback and Reset each check InvokeRequired and re-enter
 * themselves on the control's UI thread through a synchronous Invoke before touching the child
 * controls.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using SyveTia.Common.Logging;

namespace SyveTia.Publish.UserInterface.Controls
{
   public class PreviewStatusControl : System.Windows.Forms.UserControl
   {
      private delegate void SetTextDelegate(string text);
      /// <summary>
      /// Built once in the constructor, so PercentageChangedHandler always hands out this same
      /// delegate, and Progress_PercentageChanged reuses it to marshal itself.
      /// </summary>
      private PercentageChangedHandler mPercentChangedHandler;

      [Browsable(false)] 
      public PercentageChangedHandler PercentageChangedHandler
      {
         get { return mPercentChangedHandler; }
      }

      /// <summary>
      /// The accessors attach handlers straight to the button's Click, so subscribers receive the
      /// button as sender.
      /// </summary>
      [Category("Actions")]
      public event System.EventHandler CancelClicked
      {
         add { mCancelButton.Click += value; }
         remove { mCancelButton.Click -= value; }
      }

      /// <summary>
      /// Only the setter is marshalled; the getter reads the label on the caller's thread.
      /// </summary>
      public override string Text
      {
         get { return mStatusLabel.Text; }
         set { SetText(value); }
      }

      public PreviewStatusControl()
      {
         InitializeComponent();

         mPercentChangedHandler = new PercentageChangedHandler(Progress_PercentageChanged);
      }

      protected override void Dispose(bool disposing)
      {
         if( disposing )
         {
            if( components != null )
            {
               components.Dispose();
            }
         }
         base.Dispose(disposing);
      }

      private void InitializeComponent()
      {
         System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(PreviewStatusControl));
         Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
         Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
         this.mProgressBar = new Infragistics.Win.UltraWinProgressBar.UltraProgressBar();
         this.mStatusLabel = new Infragistics.Win.Misc.UltraLabel();
         this.mCancelButton = new Infragistics.Win.Misc.UltraButton();
         this.SuspendLayout();
         // 
         // mProgressBar
         // 
         this.mProgressBar.AccessibleDescription = resources.GetString("mProgressBar.AccessibleDescription");
         this.mProgressBar.AccessibleName = resources.GetString("mProgressBar.AccessibleName");
         this.mProgressBar.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("mProgressBar.Anchor")));
         this.mProgressBar.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("mProgressBar.BackgroundImage")));
         this.mProgressBar.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("mProgressBar.Dock")));
         this.mProgressBar.Enabled = ((bool)(resources.GetObject("mProgressBar.Enabled")));
         this.mProgressBar.Font = ((System.Drawing.Font)(resources.GetObject("mProgressBar.Font")));
         this.mProgressBar.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("mProgressBar.ImeMode")));
         this.mProgressBar.Location = ((System.Drawing.Point)(resources.GetObject("mProgressBar.Location")));
         this.mProgressBar.Name = "mProgressBar";
         this.mProgressBar.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("mProgressBar.RightToLeft")));
         this.mProgressBar.Size = ((System.Drawing.Size)(resources.GetObject("mProgressBar.Size")));
         this.mProgressBar.TabIndex = ((int)(resources.GetObject("mProgressBar.TabIndex")));
         this.mProgressBar.Text = resources.GetString("mProgressBar.Text");
         this.mProgressBar.Value = 50;
         this.mProgressBar.Visible = ((bool)(resources.GetObject("mProgressBar.Visible")));
         // 
         // mStatusLabel
         // 
         this.mStatusLabel.AccessibleDescription = resources.GetString("mStatusLabel.AccessibleDescription");
         this.mStatusLabel.AccessibleName = resources.GetString("mStatusLabel.AccessibleName");
         this.mStatusLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("mStatusLabel.Anchor")));
         appearance1.ForeColor = System.Drawing.Color.Gray;
         appearance1.TextHAlign = Infragistics.Win.HAlign.Center;
         appearance1.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
         appearance1.TextVAlign = Infragistics.Win.VAlign.Middle;
         this.mStatusLabel.Appearance = appearance1;
         this.mStatusLabel.AutoSize = ((bool)(resources.GetObject("mStatusLabel.AutoSize")));
         this.mStatusLabel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("mStatusLabel.BackgroundImage")));
         this.mStatusLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("mStatusLabel.Dock")));
         this.mStatusLabel.Enabled = ((bool)(resources.GetObject("mStatusLabel.Enabled")));
         this.mStatusLabel.Font = ((System.Drawing.Font)(resources.GetObject("mStatusLabel.Font")));
         this.mStatusLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("mStatusLabel.ImeMode")));
         this.mStatusLabel.Location = ((System.Drawing.Point)(resources.GetObject("mStatusLabel.Location")));
         this.mStatusLabel.Name = "mStatusLabel";
         this.mStatusLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("mStatusLabel.RightToLeft")));
         this.mStatusLabel.Size = ((System.Drawing.Size)(resources.GetObject("mStatusLabel.Size")));
         this.mStatusLabel.TabIndex = ((int)(resources.GetObject("mStatusLabel.TabIndex")));
         this.mStatusLabel.Text = resources.GetString("mStatusLabel.Text");
         this.mStatusLabel.Visible = ((bool)(resources.GetObject("mStatusLabel.Visible")));
         // 
         // mCancelButton
         // 
         this.mCancelButton.AccessibleDescription = resources.GetString("mCancelButton.AccessibleDescription");
         this.mCancelButton.AccessibleName = resources.GetString("mCancelButton.AccessibleName");
         this.mCancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("mCancelButton.Anchor")));
         appearance2.BorderColor = System.Drawing.Color.DarkGray;
         this.mCancelButton.Appearance = appearance2;
         this.mCancelButton.AutoSize = ((bool)(resources.GetObject("mCancelButton.AutoSize")));
         this.mCancelButton.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("mCancelButton.BackgroundImage")));
         this.mCancelButton.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Borderless;
         this.mCancelButton.Cursor = System.Windows.Forms.Cursors.Hand;
         this.mCancelButton.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("mCancelButton.Dock")));
         this.mCancelButton.Enabled = ((bool)(resources.GetObject("mCancelButton.Enabled")));
         this.mCancelButton.Font = ((System.Drawing.Font)(resources.GetObject("mCancelButton.Font")));
         this.mCancelButton.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("mCancelButton.ImeMode")));
         this.mCancelButton.Location = ((System.Drawing.Point)(resources.GetObject("mCancelButton.Location")));
         this.mCancelButton.Name = "mCancelButton";
         this.mCancelButton.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("mCancelButton.RightToLeft")));
         this.mCancelButton.Size = ((System.Drawing.Size)(resources.GetObject("mCancelButton.Size")));
         this.mCancelButton.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
         this.mCancelButton.TabIndex = ((int)(resources.GetObject("mCancelButton.TabIndex")));
         this.mCancelButton.Text = resources.GetString("mCancelButton.Text");
         this.mCancelButton.Visible = ((bool)(resources.GetObject("mCancelButton.Visible")));
         // 
         // PreviewStatusControl
         // 
         this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
         this.AccessibleName = resources.GetString("$this.AccessibleName");
         this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
         this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
         this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
         this.BackColor = System.Drawing.Color.White;
         this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
         this.Controls.Add(this.mCancelButton);
         this.Controls.Add(this.mStatusLabel);
         this.Controls.Add(this.mProgressBar);
         this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
         this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
         this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
         this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
         this.Name = "PreviewStatusControl";
         this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
         this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
         this.ResumeLayout(false);
      }

      private void Progress_PercentageChanged(double percentage)
      {
         if (InvokeRequired)
         {
            // Invoke blocks the calling thread until the UI thread has applied the value.
            Invoke(mPercentChangedHandler, new object[]{percentage});
            return;
         }

         // Convert.ToInt32 rounds half to even, so 42.5 becomes 42 and 43.5 becomes 44.
         mProgressBar.Value = System.Convert.ToInt32(percentage);
      }

      private void SetText(string text)
      {
         if (InvokeRequired)
         {
            Invoke(new SetTextDelegate(SetText), new object[]{text});
            return;
         }

         mStatusLabel.Text = text;
      }

      public void Reset()
      {
         if (InvokeRequired)
         {
            Invoke(new MethodInvoker(Reset));
            return;
         }

         mProgressBar.Value = 0;
      }
      private Infragistics.Win.Misc.UltraLabel mStatusLabel;
      private Infragistics.Win.UltraWinProgressBar.UltraProgressBar mProgressBar;
      private Infragistics.Win.Misc.UltraButton mCancelButton;
      private System.ComponentModel.Container components;
   }
}
