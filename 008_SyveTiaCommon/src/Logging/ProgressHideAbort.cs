/*
 * Wraps an IProgress and forwards everything except abort state, which it keeps locally. SetAbort
 * changes only this wrapper, while an abort on the wrapped progress still shows through. Events,
 * percentage, status, alerts and steps all go straight to the wrapped object. Disposal releases
 * the wrapped reference.
 */
using System;
using System.Collections.Generic;

namespace SyveTia.Common.Logging
{
	public class ProgressHideAbort : DisposableBase, IProgress
	{
		#region Fields
		IProgress mProgress = null;
		bool mAbort = false;
		AbortReasonEnum mAbortReason = AbortReasonEnum.Unknown;
		readonly object mSyncRoot = new object();
		#endregion

		#region Constructors
		public ProgressHideAbort (IProgress progress)
		{
			mProgress = progress;
			// The local flag starts as a copy of the wrapped abort, but the reason stays Unknown.
			// A wrapper built over an aborted progress therefore cannot be un-aborted, because
			// clearing requires the Retry reason.
			mAbort = progress.Abort;
			mAbortReason = AbortReasonEnum.Unknown;
		}
		#endregion

		#region Destructors
		protected override void OnDispose (bool disposing)
		{
			mProgress = null;
		}
		#endregion

		#region Public Methods
		public object SyncRoot {
			get {
				return mSyncRoot;
			}
		}

		/// <summary>
		/// Reports true when either the local flag or the wrapped progress is aborted.
		/// </summary>
		public bool Abort {
			get {
				lock (mSyncRoot) {
					return mAbort ? true : mProgress.Abort;
				}
			}
		}

		/// <summary>
		/// When the local flag is set, the local reason is returned; otherwise the wrapped
		/// progress's reason is returned.
		/// </summary>
		public AbortReasonEnum AbortReason {
			get {
				lock (mSyncRoot) {
					return mAbort ? mAbortReason : mProgress.AbortReason;
				}
			}
		}
		
		public double Percentage {
			get {
				return mProgress.Percentage;
			}
		}

		public System.Collections.IList Status {
			get {
				return mProgress.Status;
			}
		}

		public System.Collections.IList Alerts {
			get {
				return mProgress.Alerts;
			}
		}

		public string AlertsAsString {
			get {
				return mProgress.AlertsAsString;
			}
		}

		/// <summary>
		/// Handlers attach to the wrapped progress, so they never hear about the local aborts made
		/// by SetAbort.
		/// </summary>
		public event AbortChangedHandler AbortChanged {
			add {
				mProgress.AbortChanged += value;
			}
			remove {
				mProgress.AbortChanged -= value;
			}
		}

		public event PercentageChangedHandler PercentageChanged {
			add {
				mProgress.PercentageChanged += value;
			}
			remove {
				mProgress.PercentageChanged -= value;
			}
		}

		public event StatusChangedHandler StatusChanged {
			add {
				mProgress.StatusChanged += value;
			}
			remove {
				mProgress.StatusChanged -= value;
			}
		}

		/// <summary>
		/// Aborting records the reason User, and clearing passes Unknown.
		/// </summary>
		public void SetAbort (bool abort)
		{
			SetAbort (abort, abort ? AbortReasonEnum.User : AbortReasonEnum.Unknown);
		}

		/// <summary>
		/// The first abort fixes the reason, and repeated aborts are ignored. Clearing works only
		/// when the reason is Retry. For example, SetAbort(true, Retry) followed by SetAbort(false)
		/// clears the flag, but SetAbort(true) followed by SetAbort(false) stays aborted.
		/// </summary>
		public void SetAbort (bool abort, AbortReasonEnum reason)
		{
			lock (mSyncRoot) {
				if (mAbort != abort) {
					if (abort) {
						mAbort = true;
						mAbortReason = reason;
					} else if (mAbortReason == AbortReasonEnum.Retry) {
						mAbort = false;
						mAbortReason = reason;
					}
				}
			}
		}

		public IProgressStep CreateStep (int totalSubSteps)
		{
			return mProgress.CreateStep (totalSubSteps);
		}

		public void QueueAlert (object alertObject)
		{
			mProgress.QueueAlert (alertObject);
		}
		#endregion
	}
}
