/*
 * Shows a progress dialog while a document scan for a job runs on a background worker, and keeps
 * the scan's boolean outcome. Scan passes the shared status delegate to the scan helper, and
 * SetStatus moves each progress update onto the UI thread. OnWorkCompleted stores the outcome in
 * Result and sets DialogResult to OK. Cancel_Click asks the helper to stop and sets DialogResult
 * to Cancel.
 */
using System;
using System.Drawing;
using Infragistics.Win.Misc;
using System.ComponentModel;
using System.Windows.Forms;
using System.Linq;
using SyveTia.Automap.Core;
using SyveTia.Common.WinUI;
using SyveTia.Tools;

namespace AutomapAdmin.UI
{
	/// <summary>
	/// Summary description for MappingsWorkerForm.
	/// </summary>
	public class MappingsWorkerForm : WorkerDialog
	{
		#region mResult

		/// <summary>
		/// Stays false until OnWorkCompleted copies the worker's result into it.
		/// </summary>
		private bool mResult;

		#endregion

		#region mScanHelper

		private ScanDocumentsHelper mScanHelper;

		#endregion

		#region mSetStatusDelegate

		/// <summary>
		/// One delegate instance is shared: Scan hands it to the helper, and SetStatus passes it to
		/// Invoke to re-enter itself on the UI thread.
		/// </summary>
		private UpdateStatusEventHandler mSetStatusDelegate;

		#endregion

		#region Controls

		private Infragistics.Win.Misc.UltraButton mCancel;
		private Infragistics.Win.UltraWinProgressBar.UltraProgressBar mProgressBar;
		private Infragistics.Win.Misc.UltraLabel mStatusLabel1;
		private Infragistics.Win.Misc.UltraLabel mStatusLabel2;
		private System.ComponentModel.IContainer components;

		#endregion

        #region MappingsWorkerForm

        public MappingsWorkerForm(Job job)
		{
			InitializeComponent();

			mResult = false;

            this.mSetStatusDelegate = new UpdateStatusEventHandler(SetStatus);

            this.mScanHelper = new ScanDocumentsHelper(job);

			System.ComponentModel.BackgroundWorker worker = new System.ComponentModel.BackgroundWorker();
			worker.DoWork += new DoWorkEventHandler(this.Scan);
			this.Worker = worker;
		}

		#endregion

        #region Result

        public bool Result
		{
			get
			{
				return this.mResult;
			}
		}

		#endregion

		#region AutomapAdmin.UI.MappingsWorkerForm.Dispose()

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
		}

		#endregion

		#region MappingsWorkerForm.OnWorkCompleted

		protected override void OnWorkCompleted(System.ComponentModel.RunWorkerCompletedEventArgs result)
		{
			// The cast relies on Scan always storing a bool, because every exception there becomes
			// false.
			this.mResult = (bool)result.Result;

			base.OnWorkCompleted (result);
			// Result is set to OK even when the scan returned false, so callers must read Result
			// as well as the dialog result.
			base.DialogResult = System.Windows.Forms.DialogResult.OK;
		}

		#endregion

		#region AutomapAdmin.UI.MappingsWorkerForm.InitializeComponent

		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MappingsWorkerForm));
			Infragistics.Win.Appearance wAppr = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance aAppr = new Infragistics.Win.Appearance();
			this.mCancel = new Infragistics.Win.Misc.UltraButton();
			this.mProgressBar = new Infragistics.Win.UltraWinProgressBar.UltraProgressBar();
			this.mStatusLabel1 = new Infragistics.Win.Misc.UltraLabel();
			this.mStatusLabel2 = new Infragistics.Win.Misc.UltraLabel();
			this.SuspendLayout();
			// 
			// mCancel
			// 
			this.mCancel.AccessibleDescription = resources.GetString("mCancel.AccessibleDescription");
			this.mCancel.AccessibleName = resources.GetString("mCancel.AccessibleName");
			this.mCancel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("mCancel.Anchor")));
			this.mCancel.AutoSize = ((bool)(resources.GetObject("mCancel.AutoSize")));
			this.mCancel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("mCancel.BackgroundImage")));
			this.mCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.mCancel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("mCancel.Dock")));
			this.mCancel.Enabled = ((bool)(resources.GetObject("mCancel.Enabled")));
			this.mCancel.Font = ((System.Drawing.Font)(resources.GetObject("mCancel.Font")));
			this.mCancel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("mCancel.ImeMode")));
			this.mCancel.Location = ((System.Drawing.Point)(resources.GetObject("mCancel.Location")));
			this.mCancel.Name = "mCancel";
			this.mCancel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("mCancel.RightToLeft")));
			this.mCancel.Size = ((System.Drawing.Size)(resources.GetObject("mCancel.Size")));
			this.mCancel.TabIndex = ((int)(resources.GetObject("mCancel.TabIndex")));
			this.mCancel.Text = resources.GetString("mCancel.Text");
			this.mCancel.Visible = ((bool)(resources.GetObject("mCancel.Visible")));
			this.mCancel.Click += new System.EventHandler(this.Cancel_Click);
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
			this.mProgressBar.TextVisible = false;
			this.mProgressBar.Visible = ((bool)(resources.GetObject("mProgressBar.Visible")));
			// 
			// mStatusLabel1
			// 
			this.mStatusLabel1.AccessibleDescription = resources.GetString("mStatusLabel1.AccessibleDescription");
			this.mStatusLabel1.AccessibleName = resources.GetString("mStatusLabel1.AccessibleName");
			this.mStatusLabel1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("mStatusLabel1.Anchor")));
			wAppr.TextHAlign = Infragistics.Win.HAlign.Left;
			wAppr.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
			wAppr.TextVAlign = Infragistics.Win.VAlign.Middle;
			this.mStatusLabel1.Appearance = wAppr;
			this.mStatusLabel1.AutoSize = ((bool)(resources.GetObject("mStatusLabel1.AutoSize")));
			this.mStatusLabel1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("mStatusLabel1.BackgroundImage")));
			this.mStatusLabel1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("mStatusLabel1.Dock")));
			this.mStatusLabel1.Enabled = ((bool)(resources.GetObject("mStatusLabel1.Enabled")));
			this.mStatusLabel1.Font = ((System.Drawing.Font)(resources.GetObject("mStatusLabel1.Font")));
			this.mStatusLabel1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("mStatusLabel1.ImeMode")));
			this.mStatusLabel1.Location = ((System.Drawing.Point)(resources.GetObject("mStatusLabel1.Location")));
			this.mStatusLabel1.Name = "mStatusLabel1";
			this.mStatusLabel1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("mStatusLabel1.RightToLeft")));
			this.mStatusLabel1.Size = ((System.Drawing.Size)(resources.GetObject("mStatusLabel1.Size")));
			this.mStatusLabel1.TabIndex = ((int)(resources.GetObject("mStatusLabel1.TabIndex")));
			this.mStatusLabel1.Text = resources.GetString("mStatusLabel1.Text");
			this.mStatusLabel1.Visible = ((bool)(resources.GetObject("mStatusLabel1.Visible")));
			this.mStatusLabel1.WrapText = false;
			// 
			// mStatusLabel2
			// 
			this.mStatusLabel2.AccessibleDescription = resources.GetString("mStatusLabel2.AccessibleDescription");
			this.mStatusLabel2.AccessibleName = resources.GetString("mStatusLabel2.AccessibleName");
			this.mStatusLabel2.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("mStatusLabel2.Anchor")));
			aAppr.TextHAlign = Infragistics.Win.HAlign.Left;
			aAppr.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
			aAppr.TextVAlign = Infragistics.Win.VAlign.Middle;
			this.mStatusLabel2.Appearance = aAppr;
			this.mStatusLabel2.AutoSize = ((bool)(resources.GetObject("mStatusLabel2.AutoSize")));
			this.mStatusLabel2.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("mStatusLabel2.BackgroundImage")));
			this.mStatusLabel2.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("mStatusLabel2.Dock")));
			this.mStatusLabel2.Enabled = ((bool)(resources.GetObject("mStatusLabel2.Enabled")));
			this.mStatusLabel2.Font = ((System.Drawing.Font)(resources.GetObject("mStatusLabel2.Font")));
			this.mStatusLabel2.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("mStatusLabel2.ImeMode")));
			this.mStatusLabel2.Location = ((System.Drawing.Point)(resources.GetObject("mStatusLabel2.Location")));
			this.mStatusLabel2.Name = "mStatusLabel2";
			this.mStatusLabel2.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("mStatusLabel2.RightToLeft")));
			this.mStatusLabel2.Size = ((System.Drawing.Size)(resources.GetObject("mStatusLabel2.Size")));
			this.mStatusLabel2.TabIndex = ((int)(resources.GetObject("mStatusLabel2.TabIndex")));
			this.mStatusLabel2.Text = resources.GetString("mStatusLabel2.Text");
			this.mStatusLabel2.Visible = ((bool)(resources.GetObject("mStatusLabel2.Visible")));
			this.mStatusLabel2.WrapText = false;
			// 
			// MappingsWorkerForm
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.CancelButton = this.mCancel;
			this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
			this.Controls.Add(this.mStatusLabel1);
			this.Controls.Add(this.mProgressBar);
			this.Controls.Add(this.mCancel);
			this.Controls.Add(this.mStatusLabel2);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
			this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
			this.Name = "MappingsWorkerForm";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.ShowInTaskbar = false;
			this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
			this.Text = resources.GetString("$this.Text");
			this.ResumeLayout(false);

		}

		#endregion

		#region AutomapAdmin.UI.MappingsWorkerForm.SetStatus

		public void SetStatus(StatusUpdateArgs args)
		{
			// When called from the worker thread, Invoke blocks until the UI thread has run
			// SetStatus with the same args.
			if (this.InvokeRequired)
			{
				this.Invoke(this.mSetStatusDelegate, new object[]{args});
				return;
			}

            // Maximum is updated before Value so a Current above the old maximum is accepted, for
            // example Max 200 and Current 150 when the old Maximum is 100.
            if (this.mProgressBar.Maximum != args.Max)
            {
                this.mProgressBar.Maximum = args.Max;
            }
            this.mProgressBar.Value = args.Current;

			if (args.Messages != null && args.Messages.Length > 0)
			{
				// A single message clears the upper label and goes to the lower one. With two or
				// more messages, a null entry leaves that label unchanged and entries after the
				// second are ignored.
				if (args.Messages.Length == 1)
				{
				    this.mStatusLabel1.Text = string.Empty;
                    this.mStatusLabel2.Text = args.Messages[0];
                    return;
                }

                if (args.Messages.Length >= 2)
                {
                    if (args.Messages[0] != null)
                    {
                        this.mStatusLabel1.Text = args.Messages[0];
                    }
                    
                    if (args.Messages[1] != null)
                    {
                        this.mStatusLabel2.Text = args.Messages[1];
                    }
                }
			}
		}

		#endregion
		
		#region Cancel_Click()

		private void Cancel_Click(object sender, EventArgs e)
		{
			// Disabled so repeated clicks don't call Cancel again.
			this.mCancel.Enabled = false;

			this.mScanHelper.Cancel();
			this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		}

		#endregion

		#region Scan

		private void Scan(object sender, DoWorkEventArgs e)
		{
			try
			{
                e.Result = this.mScanHelper.Scan(this.mSetStatusDelegate);
            }
			catch (Exception)
			{
				// A failed scan is reported as a false result, not as a worker error.
				e.Result = false;
			}
		}

		#endregion
    }
}
