using System.ComponentModel;
using System.Windows.Forms;

namespace SyveTia.Common.WinUI
{
	/// <summary>
	/// A dialog that runs its Worker as soon as it is shown and hears of the end through
	/// OnWorkCompleted. Closing the dialog while the work runs asks the worker to cancel.
	/// </summary>
	public class WorkerDialog : Form
	{
		private BackgroundWorker mWorker;

		public BackgroundWorker Worker
		{
			get { return mWorker; }
			set
			{
				if (mWorker != null)
				{
					mWorker.RunWorkerCompleted -= Worker_RunWorkerCompleted;
				}
				mWorker = value;
				if (mWorker != null)
				{
					mWorker.WorkerSupportsCancellation = true;
					mWorker.RunWorkerCompleted += Worker_RunWorkerCompleted;
				}
			}
		}

		protected override void OnShown(System.EventArgs e)
		{
			base.OnShown(e);
			if (mWorker != null && !mWorker.IsBusy)
			{
				mWorker.RunWorkerAsync();
			}
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			if (mWorker != null && mWorker.IsBusy)
			{
				mWorker.CancelAsync();
			}
			base.OnFormClosing(e);
		}

		protected virtual void OnWorkCompleted(RunWorkerCompletedEventArgs result)
		{
		}

		private void Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			OnWorkCompleted(e);
		}
	}
}
