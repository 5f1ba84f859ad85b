/*
 * Represents one level in a chain of nested progress steps. Each step links to its parent and to
 * at most one child, and the owning Progress tracks the innermost step as LastStep. Disposing a
 * step first disposes its child, then counts one completed sub-step on the parent, capped at the
 * parent's total. It then makes the parent LastStep and asks Progress to refresh percentage and
 * status. A status change also triggers a status refresh.
 */
using System;
using System.Diagnostics;

namespace SyveTia.Common.Logging
{
	[DebuggerDisplay ("TotalSubSteps = {TotalSubSteps}, CompletedSteps = {CompletedSteps}")]
	sealed class ProgressStep : DisposableBase, IProgressStep
	{
		#region Fields
		Progress mProgress;
		ProgressStep mParentStep;
		ProgressStep mChildStep;
		int mTotalSubSteps;
		int mCompletedSteps;
		string mStatus;
		readonly object mSyncRoot = new object();
		#endregion

		#region Constructors
		/// <summary>
		/// Becomes the parent's only child, replacing any earlier child reference without disposing
		/// it, and becomes the Progress's LastStep.
		/// </summary>
		public ProgressStep (Progress progress, ProgressStep parentStep, int totalSubSteps)
		{
			mProgress		= progress;
			mParentStep		= parentStep;
			mChildStep		= null;
			mTotalSubSteps	= totalSubSteps;
			mCompletedSteps	= 0;
			mStatus			= null;

			if (mParentStep != null) {
				lock (mParentStep.mSyncRoot) {
					mParentStep.mChildStep = this;
				}
			}

			mProgress.LastStep	= this;
		}
		#endregion

		#region Destructors
		protected override void OnDispose (bool disposing)
		{
			if (disposing) {
				// The child is disposed first, so its own accounting credits this step and sets
				// LastStep to this step before this step hands LastStep to its parent.
				if (mChildStep != null) {
					mChildStep.Dispose ();
				}

				bool completedStep = false;

				lock (mSyncRoot) {
					if (mParentStep != null) {
						lock (mParentStep.mSyncRoot) {
							mParentStep.mChildStep = null;

							// The count is capped at the total. A parent with 3 sub-steps stays at
							// 3 however many more children are disposed.
							if (mParentStep.mCompletedSteps < mParentStep.mTotalSubSteps) {
								++mParentStep.mCompletedSteps;
								completedStep = true;
							}

							mParentStep.mChildStep = null;
						}
					}
				}

				// For a top-level step the parent is null, so LastStep becomes null.
				mProgress.LastStep	= mParentStep;

				// A refresh happens only when a completed count actually changed.
				if (completedStep) {
					if (mProgress != null) {
						mProgress.UpdatePercentage ();
					}
					if (mProgress != null) {
						mProgress.UpdateStatus ();
					}
				}

				mParentStep = null;
			}

			// These references are cleared whether or not disposal came from Dispose.
			mProgress		= null;
			mParentStep		= null;
			mChildStep		= null;
			mStatus			= null;
		}
		#endregion

		#region Public Methods
		internal ProgressStep ChildStep {
			get {
				return mChildStep;
			}
		}

		public int TotalSubSteps {
			get {
				lock (mSyncRoot) {
					return mTotalSubSteps;
				}
			}
		}

		public int CompletedSteps {
			get {
				lock (mSyncRoot) {
					return mCompletedSteps;
				}
			}
		}
		
		public string Status {
			get {
				lock (mSyncRoot) {
					return mStatus;
				}
			}
			// An equal value changes nothing. UpdateStatus runs only after a real change, and only
			// once the lock is released.
			set {
				bool statusChanged = false;
				lock (mSyncRoot) {
					if (mStatus != value) {
						mStatus = value;
						statusChanged = true;
					}
				}
				if (statusChanged) {
					mProgress.UpdateStatus ();
				}
			}
		}
		#endregion
	}
}
