/*
 * Shows a modal progress window that runs one caller-supplied callback on a BackgroundWorker as
 * soon as the window appears, and closes itself when the work ends. The callback receives a shared
 * Progress object. Its percentage and status events are marshalled back to the UI thread to drive
 * the bar and the two message labels. The Cancel button only sets that object's abort flag and
 * does not stop the worker itself. Subscribe to Callback and set SupportsCancelling before showing
 * the dialog. When the worker finishes, a thrown exception lands in Error and any other result in
 * Result, and DialogResult becomes Cancel if an abort was requested, otherwise OK.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinProgressBar;

using SyveTia.Common.Logging;
using SyveTia.Common.Windows;
using SyveTia.Publish.UserInterface.Resources;

namespace SyveTia.Publish.UserInterface.Dialogs
{
    public class ProgressDialog : BaseWindow
    {
        public object Result
        {
            get { return m_Result; }
        }

        public object Error
        {
            get { return m_Error; }
        }

        public bool Cancelled
        {
            // True once the Cancel button has requested an abort through the shared Progress
            // object.
            get { return mProgress.Abort; }
        }

        public event Callback Callback
        {
            add { mCallback += value; }
            remove { mCallback -= value; }
        }

        /// <summary>
        /// This also decides whether the Cancel button is visible, but that is read only in
        /// OnShown, so set it before showing the dialog.
        /// </summary>
        public bool SupportsCancelling
        {
            get { return mBackgroundWorker.WorkerSupportsCancellation; }
            set { mBackgroundWorker.WorkerSupportsCancellation = value; }
        }

        private Progress mProgress;
        private UltraButton mCancelButton;
        private UltraGroupBox ultraGroupBox1;
        private UltraProgressBar mProgressBar;
        private IContainer components = null;
        private UltraLabel mMessageLabel;
        private UltraLabel mMessageLabel2;
        private object m_Error;
        private object m_Result;
        private BackgroundWorker mBackgroundWorker;
        private event Callback mCallback;

        public ProgressDialog()
        {
            InitializeComponent();
            // Reading Handle here creates the window handle during construction, and greys out the
            // system-menu Close item so the window cannot be closed that way.
            DisableCloseButton();

            mProgress = new Progress();
            mProgress.PercentageChanged += new PercentageChangedHandler(Progress_PercentChanged);
            mProgress.StatusChanged += new StatusChangedHandler(Progress_StatusChanged);

            // We support cancellation by default.
            mBackgroundWorker.WorkerSupportsCancellation = true;

            m_Error = null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }

                mProgress.Dispose();

                Cursor.Current = Cursors.Default;
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProgressDialog));
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            this.mCancelButton = new Infragistics.Win.Misc.UltraButton();
            this.mProgressBar = new Infragistics.Win.UltraWinProgressBar.UltraProgressBar();
            this.ultraGroupBox1 = new Infragistics.Win.Misc.UltraGroupBox();
            this.mMessageLabel = new Infragistics.Win.Misc.UltraLabel();
            this.mMessageLabel2 = new Infragistics.Win.Misc.UltraLabel();
            this.mBackgroundWorker = new System.ComponentModel.BackgroundWorker();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).BeginInit();
            this.ultraGroupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // mCancelButton
            // 
            resources.ApplyResources(this.mCancelButton, "mCancelButton");
            this.mCancelButton.Name = "mCancelButton";
            this.mCancelButton.Click += new System.EventHandler(this.Button_Click);
            // 
            // mProgressBar
            // 
            resources.ApplyResources(this.mProgressBar, "mProgressBar");
            this.mProgressBar.Name = "mProgressBar";
            // 
            // ultraGroupBox1
            // 
            appearance1.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance1.BackColor2 = System.Drawing.SystemColors.Control;
            this.ultraGroupBox1.Appearance = appearance1;
            this.ultraGroupBox1.BorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.None;
            this.ultraGroupBox1.Controls.Add(this.mMessageLabel);
            this.ultraGroupBox1.Controls.Add(this.mProgressBar);
            this.ultraGroupBox1.Controls.Add(this.mCancelButton);
            this.ultraGroupBox1.Controls.Add(this.mMessageLabel2);
            resources.ApplyResources(this.ultraGroupBox1, "ultraGroupBox1");
            this.ultraGroupBox1.Name = "ultraGroupBox1";
            this.ultraGroupBox1.SupportThemes = false;
            // 
            // mMessageLabel
            // 
            appearance2.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance2.BackColor2 = System.Drawing.SystemColors.Control;
            appearance2.TextVAlign = Infragistics.Win.VAlign.Top;
            this.mMessageLabel.Appearance = appearance2;
            resources.ApplyResources(this.mMessageLabel, "mMessageLabel");
            this.mMessageLabel.Name = "mMessageLabel";
            this.mMessageLabel.WrapText = false;
            // 
            // mMessageLabel2
            // 
            appearance3.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance3.BackColor2 = System.Drawing.SystemColors.Control;
            appearance3.TextVAlign = Infragistics.Win.VAlign.Top;
            this.mMessageLabel2.Appearance = appearance3;
            resources.ApplyResources(this.mMessageLabel2, "mMessageLabel2");
            this.mMessageLabel2.Name = "mMessageLabel2";
            this.mMessageLabel2.WrapText = false;
            // 
            // mBackgroundWorker
            // 
            this.mBackgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.BackgroundWorker_DoWork);
            this.mBackgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.BackgroundWorker_Completed);
            // 
            // ProgressDialog
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.ultraGroupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ProgressDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).EndInit();
            this.ultraGroupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        protected override void OnShown(EventArgs e)
        {
            mCancelButton.Visible = mBackgroundWorker.WorkerSupportsCancellation;
            // The work starts only after the window is visible, and the Cancel button's visibility
            // is fixed from SupportsCancelling at this point.
            mBackgroundWorker.RunWorkerAsync();

            base.OnShown(e);
        }

        protected void DisableCloseButton()
        {
            User32.EnableMenuItem(User32.GetSystemMenu(Handle, false), User32.SC_CLOSE, User32.MF_GRAYED);
        }

        private void Button_Click(object sender, EventArgs e)
        {
            if (sender == mCancelButton)
            {
                mCancelButton.Text = Strings.Cancelling;
                // Disabling the button prevents repeated abort requests, and its text shows the
                // request is pending until the worker finishes.
                mCancelButton.Enabled = false;

                // Cancel the operation.
                mProgress.SetAbort(true);
            }
        }

        private void Progress_PercentChanged(double percentage)
        {
            // Convert.ToInt32 rounds to the nearest integer with ties to even, so 42.5 gives 42
            // and 43.5 gives 44.
            int value = Convert.ToInt32(percentage);

            if (IsHandleCreated == true)
            {
                // The bar must be updated on the UI thread. Invoke blocks the worker until the
                // update is done, and an ObjectDisposedException from a form disposed in the
                // meantime just drops the update.
                try
                {
                    if (this.InvokeRequired == true)
                    {
                        this.Invoke(new MethodInvoker(delegate
                        {
                            mProgressBar.Value = value;
                        }));
                    }
                    else
                    {
                        mProgressBar.Value = value;
                    }
                }
                catch (ObjectDisposedException)
                {
                }
            }
        }

        private void Progress_StatusChanged(IList status)
        {
            string topMessage    = string.Empty;
            string bottomMessage = string.Empty;

            // Bottom to top
            for (int i = status.Count; --i >= 0;)
            {
                string message = status[i].ToString();

                if (message.Length > 0)
                {
                    if (bottomMessage.Length == 0)
                    {
                        bottomMessage = message;
                    }
                    else
                    {
                        topMessage = message;
                        break;
                    }
                }
            }
            if (IsHandleCreated == true)
            {
                try
                {
                    if (InvokeRequired == true)
                    {
						// BeginInvoke queues the label update without blocking the worker, unlike
						// the synchronous Invoke in the percentage path.
						this.BeginInvoke(new MethodInvoker(delegate
						{
                            mMessageLabel2.Text = topMessage;
                            mMessageLabel.Text = bottomMessage;
                        }));
                    }
                    else
                    {
                        mMessageLabel2.Text = topMessage;
                        mMessageLabel.Text = bottomMessage;
                    }
                }
                catch (ObjectDisposedException)
                {
                }
            }
        }

        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Exceptions are caught here, so they reach the completion handler as e.Result rather
            // than as e.Error.
            try
            {
                if (mCallback != null)
                {
                    // The callback runs inside one progress step that is disposed when the
                    // callback returns or throws. With no subscriber nothing runs, and the worker
                    // completes at once.
                    using (mProgress.CreateStep(1))
                    {
                        mCallback(mProgress);
                    }
                }
            }
            catch (Exception ex)
            {
                // On exception, return the exception.
                e.Result = ex;
            }
        }

        private void BackgroundWorker_Completed(object sender, RunWorkerCompletedEventArgs e)
        {
            // RunWorkerCompleted is raised on the UI thread that started the worker, so setting
            // DialogResult below closes the modal dialog.
            if ((e.Result != null) &&
                (e.Result is Exception))
            {
                // Store it so the form owner can display it.
                m_Error = e.Result;
            }
            else
            {
                // The result.
                m_Result = e.Result;
            }

            // Return the correct result based on if the user cancelled the operation or not.
            DialogResult = mProgress.Abort ? DialogResult.Cancel : DialogResult.OK;
        }
    }
}
