/*
 * Tests whether a WebDAV server can be reached and shows the outcome in a small dialog. Showing
 * the form starts a worker thread that builds a WebDAV client and fetches the server page. The
 * client's completion callback is marshalled back to the UI thread, where the dialog shows the
 * result and the button becomes OK. The stop event, the client field and the completion flag are
 * shared between the UI and worker threads, and they decide whether a late result is ignored and
 * which DialogResult Cancel sets.
 */
using System;
using System.Threading;
using System.Drawing;
using System.Windows.Forms;
using SyveTia.Common.Net;

namespace SyveTia.Common.WinUI
{
	/// <summary>
	/// Summary description for WebDAVTestForm.
	/// </summary>
	public class WebDAVTestForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// mComplete is set only by Update once a result is shown; Cancel uses it to choose between
		/// OK and Abort.
		/// </summary>
		private bool mSuccess, mComplete;
		private string mUser, mPass, mServer;
		private WebDAV mDAVClient;
		private Thread mConnThread;
		System.Threading.ManualResetEvent mEventStop = new ManualResetEvent(false);

		private System.Windows.Forms.Button mCancelButton;
		private System.Windows.Forms.Label mConnectionLabel;
		private System.Windows.Forms.PictureBox mPictureBox;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public bool Success { get { return mSuccess; } }

		public WebDAVTestForm(string server, string user, string pass)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			
			mServer = server;
			mUser = user;
			mPass = pass;
			mConnectionLabel.Text = string.Format("Testing connection to:\n{0}",server);
			mPictureBox.Image = SystemIcons.Error.ToBitmap();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(WebDAVTestForm));
			this.mCancelButton = new System.Windows.Forms.Button();
			this.mConnectionLabel = new System.Windows.Forms.Label();
			this.mPictureBox = new System.Windows.Forms.PictureBox();
			this.SuspendLayout();
			// 
			// mCancelButton
			// 
			this.mCancelButton.AccessibleDescription = resources.GetString("mCancelButton.AccessibleDescription");
			this.mCancelButton.AccessibleName = resources.GetString("mCancelButton.AccessibleName");
			this.mCancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("mCancelButton.Anchor")));
			this.mCancelButton.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("mCancelButton.BackgroundImage")));
			this.mCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.mCancelButton.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("mCancelButton.Dock")));
			this.mCancelButton.Enabled = ((bool)(resources.GetObject("mCancelButton.Enabled")));
			this.mCancelButton.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("mCancelButton.FlatStyle")));
			this.mCancelButton.Font = ((System.Drawing.Font)(resources.GetObject("mCancelButton.Font")));
			this.mCancelButton.Image = ((System.Drawing.Image)(resources.GetObject("mCancelButton.Image")));
			this.mCancelButton.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("mCancelButton.ImageAlign")));
			this.mCancelButton.ImageIndex = ((int)(resources.GetObject("mCancelButton.ImageIndex")));
			this.mCancelButton.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("mCancelButton.ImeMode")));
			this.mCancelButton.Location = ((System.Drawing.Point)(resources.GetObject("mCancelButton.Location")));
			this.mCancelButton.Name = "mCancelButton";
			this.mCancelButton.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("mCancelButton.RightToLeft")));
			this.mCancelButton.Size = ((System.Drawing.Size)(resources.GetObject("mCancelButton.Size")));
			this.mCancelButton.TabIndex = ((int)(resources.GetObject("mCancelButton.TabIndex")));
			this.mCancelButton.Text = resources.GetString("mCancelButton.Text");
			this.mCancelButton.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("mCancelButton.TextAlign")));
			this.mCancelButton.Visible = ((bool)(resources.GetObject("mCancelButton.Visible")));
			this.mCancelButton.Click += new System.EventHandler(this.Cancel_Click);
			// 
			// mConnectionLabel
			// 
			this.mConnectionLabel.AccessibleDescription = resources.GetString("mConnectionLabel.AccessibleDescription");
			this.mConnectionLabel.AccessibleName = resources.GetString("mConnectionLabel.AccessibleName");
			this.mConnectionLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("mConnectionLabel.Anchor")));
			this.mConnectionLabel.AutoSize = ((bool)(resources.GetObject("mConnectionLabel.AutoSize")));
			this.mConnectionLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("mConnectionLabel.Dock")));
			this.mConnectionLabel.Enabled = ((bool)(resources.GetObject("mConnectionLabel.Enabled")));
			this.mConnectionLabel.Font = ((System.Drawing.Font)(resources.GetObject("mConnectionLabel.Font")));
			this.mConnectionLabel.Image = ((System.Drawing.Image)(resources.GetObject("mConnectionLabel.Image")));
			this.mConnectionLabel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("mConnectionLabel.ImageAlign")));
			this.mConnectionLabel.ImageIndex = ((int)(resources.GetObject("mConnectionLabel.ImageIndex")));
			this.mConnectionLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("mConnectionLabel.ImeMode")));
			this.mConnectionLabel.Location = ((System.Drawing.Point)(resources.GetObject("mConnectionLabel.Location")));
			this.mConnectionLabel.Name = "mConnectionLabel";
			this.mConnectionLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("mConnectionLabel.RightToLeft")));
			this.mConnectionLabel.Size = ((System.Drawing.Size)(resources.GetObject("mConnectionLabel.Size")));
			this.mConnectionLabel.TabIndex = ((int)(resources.GetObject("mConnectionLabel.TabIndex")));
			this.mConnectionLabel.Text = resources.GetString("mConnectionLabel.Text");
			this.mConnectionLabel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("mConnectionLabel.TextAlign")));
			this.mConnectionLabel.Visible = ((bool)(resources.GetObject("mConnectionLabel.Visible")));
			// 
			// mPictureBox
			// 
			this.mPictureBox.AccessibleDescription = resources.GetString("mPictureBox.AccessibleDescription");
			this.mPictureBox.AccessibleName = resources.GetString("mPictureBox.AccessibleName");
			this.mPictureBox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("mPictureBox.Anchor")));
			this.mPictureBox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("mPictureBox.BackgroundImage")));
			this.mPictureBox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("mPictureBox.Dock")));
			this.mPictureBox.Enabled = ((bool)(resources.GetObject("mPictureBox.Enabled")));
			this.mPictureBox.Font = ((System.Drawing.Font)(resources.GetObject("mPictureBox.Font")));
			this.mPictureBox.Image = ((System.Drawing.Image)(resources.GetObject("mPictureBox.Image")));
			this.mPictureBox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("mPictureBox.ImeMode")));
			this.mPictureBox.Location = ((System.Drawing.Point)(resources.GetObject("mPictureBox.Location")));
			this.mPictureBox.Name = "mPictureBox";
			this.mPictureBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("mPictureBox.RightToLeft")));
			this.mPictureBox.Size = ((System.Drawing.Size)(resources.GetObject("mPictureBox.Size")));
			this.mPictureBox.SizeMode = ((System.Windows.Forms.PictureBoxSizeMode)(resources.GetObject("mPictureBox.SizeMode")));
			this.mPictureBox.TabIndex = ((int)(resources.GetObject("mPictureBox.TabIndex")));
			this.mPictureBox.TabStop = false;
			this.mPictureBox.Text = resources.GetString("mPictureBox.Text");
			this.mPictureBox.Visible = ((bool)(resources.GetObject("mPictureBox.Visible")));
			this.mPictureBox.VisibleChanged += new System.EventHandler(this.PictureBox_VisibleChanged);
			// 
			// WebDAVTestForm
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.CancelButton = this.mCancelButton;
			this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
			this.Controls.Add(this.mPictureBox);
			this.Controls.Add(this.mConnectionLabel);
			this.Controls.Add(this.mCancelButton);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.MaximizeBox = false;
			this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
			this.MinimizeBox = false;
			this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
			this.Name = "WebDAVTestForm";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.ShowInTaskbar = false;
			this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
			this.Text = resources.GetString("$this.Text");
			this.VisibleChanged += new System.EventHandler(this.Form_VisibleChanged);
			this.ResumeLayout(false);

		}
		#endregion

		private void Cancel()
		{
			// A zero timeout tests the event without blocking, so a second Cancel returns at once.
			if(mEventStop.WaitOne(0,true)) 
			{
				return;
			}
			mEventStop.Set();
			if(!mComplete && mDAVClient != null)
			{
				mDAVClient.Abort();
				while(mConnThread.IsAlive)
				{
					Thread.Sleep(100);
					// Pumping messages lets the worker's blocking Invoke of Update run, so the
					// worker can finish instead of waiting forever on this thread.
					System.Windows.Forms.Application.DoEvents();
				}
				DialogResult = DialogResult.Abort;
			}
			else if(mComplete)
			{
				DialogResult = DialogResult.OK;
			}
		}

		#region Form and Control Events
		private void Cancel_Click(object sender, System.EventArgs e)
		{
			Cancel();
		}

		private void Form_VisibleChanged(object sender, System.EventArgs e)
		{
			// Only starts a test when no client is active; Reset clears a stop left by an earlier
			// cancel.
			if(Visible && mDAVClient == null)
			{
				mEventStop.Reset();
				mComplete = false;
				mConnThread = new Thread(new ThreadStart(Connect));
				mConnThread.Start();
			}
		}
		#endregion

		//
		// Called in new thread
		//
		private void Connect()
		{
			mDAVClient = new SyveTia.Common.Net.WebDAV(mServer,mUser,mPass);
			mDAVClient.Complete = new WebDAV.DelegateComplete(Complete);
			string sRel;
			mDAVClient.GetPage(out sRel);
		}

		/// <summary>
		/// Cuts the text after the last colon, then after the last parenthesis, and trims it. For
		/// example, "error: (401) Unauthorized." gives " (401) Unauthorized.", then
		/// "Unauthorized.".
		/// </summary>
		private string ParseResultMessage(string msg)
		{
			string sRet;
			int idx = msg.LastIndexOf(":");
			if(idx < 0 || idx + 1 >= msg.Length)
			{
				return msg;
			}
			sRet = msg.Substring(idx + 1);
			idx = sRet.LastIndexOf(")");
			if(idx < 0 || idx + 1 >= sRet.Length)
			{
				return sRet;
			}
			sRet = sRet.Substring(idx + 1);
			return sRet.Trim();
		}

		private delegate void DelegateUpdate(bool result, string msg);
		private void Update(bool result, string msg)
		{
			// Once cancel has set the stop event, a late result leaves the dialog untouched; the
			// client is still cleared so showing the form again starts a new test.
			if(mEventStop.WaitOne(0,true)) 
			{
				mDAVClient = null;
				return;
			}
			mSuccess = result;
			mComplete = true;
			if(result)
			{
				mConnectionLabel.Text = "Connection was Successfull";
				mPictureBox.Image = SystemIcons.Information.ToBitmap();
			}
			else
			{
				mConnectionLabel.Text = string.Format("There was an error connecting to the server.\n\n{0}",ParseResultMessage(msg));
				mConnectionLabel.TextAlign = ContentAlignment.MiddleLeft;
			}
			mPictureBox.Visible = true;
			mCancelButton.Text = "OK";
			mDAVClient = null;
		}

		private void Complete(bool result, string msg)
		{
			DelegateUpdate delUpdate = new DelegateUpdate(Update);
			// Runs on the worker thread and blocks it until Update has finished on the UI thread.
			Invoke(delUpdate,new object[]{result,msg});
		}

		private void PictureBox_VisibleChanged(object sender, System.EventArgs e)
		{
			Point pt;
			pt = mConnectionLabel.Location;
			if(mPictureBox.Visible)
			{
				// Shrinks the label and shifts it right by the icon width plus 5 pixels, and
				// hiding reverses this exactly, so repeated toggles keep the layout balanced.
				mConnectionLabel.Width -= mPictureBox.Width + 5;
				pt.Offset(mPictureBox.Width + 5, 0);
				mConnectionLabel.Location = pt;	
			}
			else
			{	
				mConnectionLabel.Width += mPictureBox.Width + 5;
				pt.Offset(-(mPictureBox.Width + 5), 0);
				mConnectionLabel.Location = pt;	
			}
		}
	}
}
