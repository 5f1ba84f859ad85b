/*
 * Shows progress for a queue of project tasks. It subscribes to the queue's TaskStarted event and
 * then to each started task's progress, status and completion events, and marshals every UI update
 * onto the form's thread. The bar only moves forward, the two latest non-empty status messages are
 * shown, and Cancel asks the queue to stop. When a task completes and the queue is empty, the
 * dialog closes with OK, Cancel or Abort according to the final status, and LastStatus and Error
 * report that status to the caller.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;

using SyveTia.Common;
using SyveTia.Common.Logging;
using SyveTia.Publish.Core.Tasks;
using SyveTia.Publish.Core.Project;

namespace SyveTia.Publish.UserInterface.Dialogs
{
	public class ProjectProgressDialog : BaseWindow
	{
		private ProjectWindow m_ProjectWindow;

		private TaskQueue m_TaskQueue;

		private Infragistics.Win.Misc.UltraButton mCancelButton;
		private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox1;
        private Infragistics.Win.UltraWinProgressBar.UltraProgressBar mProgressBar;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

        private Infragistics.Win.Misc.UltraLabel mMessageLabel;
        private Infragistics.Win.Misc.UltraLabel mMessageLabel2;
        
        public ProjectProgressDialog(ProjectWindow projectWindow, TaskQueue queue)
		{
			InitializeComponent();

			m_ProjectWindow = projectWindow;
			m_TaskQueue = queue;

			// Keep a reference to the task queue created by the UI thread so we can properly unbind
			// events before it goes away
			m_TaskQueue.TaskStarted += new ProjectTaskEventHandler(TaskStarted);

			// Until a task completes, callers reading LastStatus see Success and Error reads null.
			m_Error = null;
			m_LastTaskStatus = ProjectTaskStatus.Success;

			// Manual placement keeps the form from overriding the Left and Top computed by
			// UpdatePosition when it is shown.
			StartPosition = FormStartPosition.Manual;
			UpdatePosition();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}

				// Remove our event handler
				m_TaskQueue.TaskStarted -= new ProjectTaskEventHandler(TaskStarted);

				// Reset the cursor to a plain old arrow
				Cursor.Current = Cursors.Default;
			}
			// The queue subscription and cursor reset happen only on the disposing path.
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProjectProgressDialog));
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            this.mCancelButton = new Infragistics.Win.Misc.UltraButton();
            this.mProgressBar = new Infragistics.Win.UltraWinProgressBar.UltraProgressBar();
            this.ultraGroupBox1 = new Infragistics.Win.Misc.UltraGroupBox();
            this.mMessageLabel = new Infragistics.Win.Misc.UltraLabel();
            this.mMessageLabel2 = new Infragistics.Win.Misc.UltraLabel();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).BeginInit();
            this.ultraGroupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // mCancelButton
            // 
            resources.ApplyResources(this.mCancelButton, "mCancelButton");
            this.mCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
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
            appearance9.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance9.BackColor2 = System.Drawing.SystemColors.Control;
            this.ultraGroupBox1.Appearance = appearance9;
            this.ultraGroupBox1.BorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.RoundedSolid;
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
            appearance5.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance5.BackColor2 = System.Drawing.SystemColors.Control;
            appearance5.TextVAlign = Infragistics.Win.VAlign.Top;
            this.mMessageLabel.Appearance = appearance5;
            resources.ApplyResources(this.mMessageLabel, "mMessageLabel");
            this.mMessageLabel.Name = "mMessageLabel";
            this.mMessageLabel.WrapText = false;
            // 
            // mMessageLabel2
            // 
            appearance8.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance8.BackColor2 = System.Drawing.SystemColors.Control;
            appearance8.TextVAlign = Infragistics.Win.VAlign.Top;
            this.mMessageLabel2.Appearance = appearance8;
            resources.ApplyResources(this.mMessageLabel2, "mMessageLabel2");
            this.mMessageLabel2.Name = "mMessageLabel2";
            this.mMessageLabel2.WrapText = false;
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.SystemColors.Control;
			this.CancelButton = mCancelButton;
			this.ControlBox = false;
            this.Controls.Add(this.ultraGroupBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
            this.Name = "ProjectProgressDialog";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).EndInit();
            this.ultraGroupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

		private void TaskStarted(ProjectTaskEventArgs eventArgs)
		{
			// Invoke is synchronous, so the task's handlers are attached before the thread raising
			// TaskStarted continues.
			Invoke(new MethodInvoker(delegate() 
			{ 
				IProjectTask task = eventArgs.Task;

				// Set the window name
				Text = task.TaskTitle;

				// Subscribe to events that the task will raise
				task.ProgressChanged += new PercentageChangedHandler(Task_ProgressChanged);
				task.StatusChanged += new StatusChangedHandler(Task_StatusChanged);
				task.Completed += new ProjectTaskCompletedEventHandler(Task_Completed);
			}));
		}

		// Watch for the Cancel button being clicked
		private void Button_Click(object sender, EventArgs e)
		{
			if (sender == mCancelButton)
			{
				// Notify the task it should cancel at its earliest convenience
                mCancelButton.Text = Resources.Strings.Cancelling;
                // Disabling the button stops repeated cancel requests while the queue winds down.
                mCancelButton.Enabled = false;
				m_TaskQueue.Cancel();
			}
		}

		// Called by the task when the progress changes
		private void Task_ProgressChanged(double percentage)
		{
			// Convert.ToInt32 rounds to even, so 50.5 becomes 50, and a value that is not above
			// the current bar value is never posted.
			int intPercentage = Convert.ToInt32(percentage);
			if (intPercentage > mProgressBar.Value)
			{
				BeginInvoke(new MethodInvoker(delegate() 
				{ 
					mProgressBar.Value = intPercentage;
				}));
			}
		}

		// Called by the task when it's done
		private void Task_Completed(ProjectTaskCompletedEventArgs eventArgs)
		{
			try
			{	
				// Any exception from posting, or from the posted work itself, is swallowed.
				BeginInvoke(new MethodInvoker(delegate() 
				{ 
					try
					{

					
						// OK is kept for any status the switch does not list.
						DialogResult result = DialogResult.OK;

						m_LastTaskStatus = eventArgs.TaskStatus;
						switch (eventArgs.TaskStatus)
						{
							case ProjectTaskStatus.Success:
							{
								result = DialogResult.OK;
							} break;
							case ProjectTaskStatus.Canceled:
							{
								result = DialogResult.Cancel;
							} break;
							case ProjectTaskStatus.Error:
							{
								// Save off the result
								m_Error = eventArgs.Result;
								result = DialogResult.Abort;
							} break;
						}

						// Reset the cursor back to an arrow
						Cursor.Current = Cursors.Default;

						// Remove our event handlers
						eventArgs.Task.ProgressChanged -= new PercentageChangedHandler(Task_ProgressChanged);
						eventArgs.Task.StatusChanged -= new StatusChangedHandler(Task_StatusChanged);
						eventArgs.Task.Completed -= new ProjectTaskCompletedEventHandler(Task_Completed);
						
						// While tasks remain queued, the dialog stays open and only this task's
						// handlers are removed.
						if (m_TaskQueue.Count == 0)
						{
							DialogResult = result;
							// A message box about the task may be up and have disabled this dialog,
							// and Mono ignores Close on a disabled form.
							Enabled = true;
							Close();
						}
					}
					catch{}
				}));
			}
			catch{}
		}

		private void Task_StatusChanged(IList status)
		{
			string top = string.Empty;
			string bottom = string.Empty;

			// Show the two most recent non-empty messages, newest at the bottom
			for (int index = status.Count - 1; index >= 0; index--)
			{
				// For example, messages ["a", "", "b", ""] give bottom "b" and top "a"; with one
				// non-empty message, top stays empty.
				string message = status[index].ToString();
				if (message.Length > 0)
				{
					if (bottom.Length == 0)
					{
						bottom = message;
					}
					else
					{
						top = message;
						break;
					}
				}
			}
			
			// The scan runs on the caller's thread, and only the label assignment is posted to the
			// UI thread.
			BeginInvoke(new MethodInvoker(delegate() 
			{ 
				mMessageLabel2.Text = top;
				mMessageLabel.Text = bottom;
			}));
		}

        // Center our window over the main window, keeping it inside its top left corner
        public void UpdatePosition()
        {
            if (m_ProjectWindow != null)
            {
                // Example: a project window at Left 100 with Width 800 and a dialog Width of 1000
                // gives 100 + 400 - 500 = 0, which is clamped to 100.
                Left = m_ProjectWindow.Left + (m_ProjectWindow.Width / 2) - (Width / 2);
                if (Left < m_ProjectWindow.Left)
                {
                    Left = m_ProjectWindow.Left;
                }

                Top = m_ProjectWindow.Top + (m_ProjectWindow.Height / 2) - (Height / 2);
                if (Top < m_ProjectWindow.Top)
                {
                    Top = m_ProjectWindow.Top;
                }
            }
        }

        /// <summary>
        /// Set only when a task ends with Error status, and kept afterwards.
        /// </summary>
        private Object m_Error;
        public Object Error
        {
            get { return m_Error; }
        }
        private ProjectTaskStatus m_LastTaskStatus;
        public ProjectTaskStatus LastStatus
        {
            get { return m_LastTaskStatus; }
        }

		protected override void WndProc(ref Message message)
		{
			// Disable moving the window
			if (message.Msg == 0x0112)
			{
				// The mask clears the low four bits of WParam before comparing; a matching message
				// returns without reaching base.WndProc, so it gets no default handling.
				if ((message.WParam.ToInt32() & 0xfff0) == 0xf010)
				{
					return;
				}
			}
			
			base.WndProc( ref message );
		}
	}
}
