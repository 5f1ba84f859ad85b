using System;
using System.Collections;
using System.Text;

namespace SyveTia.Common.Logging
{
	/// <summary>
	/// Tracks a chain of nested steps below a root step and turns it into a percentage, a status
	/// list and abort state, raising an event when each changes.
	/// </summary>
	public class Progress : DisposableBase, IProgress
	{
		/// <summary>
		/// Per-thread buffer reused by AlertsAsString so repeated calls do not reallocate it.
		/// </summary>
		[ThreadStatic]
		private static StringBuilder smBuffer;

		private ProgressStep		mRootStep;
		private ProgressStep		mLastStep;
		private volatile bool		mAbort;
		private volatile AbortReasonEnum mAbortReason;
		private double				mPercentage;
		private ArrayList			mStatus;
		private ArrayList			mAlerts;

		private static StringBuilder GetBuffer()
		{
			if (smBuffer == null)
			{
				smBuffer = new StringBuilder(8192);		// Note: a value of 4KB runs the risk of not being enough
			}

			return smBuffer;
		}
		
		public Progress()
		{
			// The root step counts as one step and is never reported; progress comes from its
			// chain of child steps.
			mRootStep = new ProgressStep(this, (ProgressStep)null,1);			// First step

			mLastStep = mRootStep;
			mAbort = false;
			mPercentage = 0;
			mStatus = new ArrayList();
			mAlerts = new ArrayList();
		}
				
		private event AbortChangedHandler mAbortChanged;
		private event PercentageChangedHandler mPercentageChanged;
		private event StatusChangedHandler mStatusChanged;

		// Used to sync this object
		private readonly object mSyncRoot = new object();
		private readonly object mAbortChangedHandlerSyncRoot = new object();
		private readonly object mPercentageChangedHandlerSyncRoot = new object();
		private readonly object mStatusChangedHandlerSyncRoot = new object();

		protected override void OnDispose(bool disposing)
		{
			if (disposing)
			{
				lock (mSyncRoot)
				{
					lock (mAbortChangedHandlerSyncRoot)
					{
						lock (mPercentageChangedHandlerSyncRoot)
						{
							lock (mStatusChangedHandlerSyncRoot)
							{
								if (mRootStep != null)
								{
									mRootStep.Dispose();
									mRootStep = null;
								}
							}
						}
					}
				}
			}

			// Cleared even when not disposing, so later calls find a null root and do nothing.
			mRootStep = null;
			mLastStep = null;
			mStatus = null;
			mAlerts = null;
		}

		internal ProgressStep LastStep
		{
			get
			{
				return mLastStep;
			}
			set
			{
				mLastStep = value;
			}
		}

		public bool Abort
		{
			get
			{
				return mAbort;
			}
		}

		public AbortReasonEnum AbortReason
		{
			get
			{
				return mAbortReason;
			}
		}

		public double Percentage
		{
			get
			{
				lock(mSyncRoot)
				{
					return mPercentage;
				}
			}
		}

		public IList Status
		{
			get
			{
				lock (mSyncRoot)
				{
					// Returns the live list, not a copy; callers read it outside the lock.
					return mStatus;
				}
			}
		}

		public IList Alerts
		{
			get
			{
				lock(mSyncRoot)
				{
					return mAlerts;
				}
			}
		}

		public string AlertsAsString
		{
			get
			{
				lock(mSyncRoot)
				{
					StringBuilder builder = GetBuffer();
					builder.Length = 0;

					foreach (object error in mAlerts)
					{
						if (builder.Length > 0)
						{
							builder.AppendLine();
						}

						builder.Append(error.ToString());
					}

					// Alerts are joined one per line with no trailing newline; none gives an empty
					// string.
					return builder.ToString();
				}
			}
		}

		public event AbortChangedHandler AbortChanged
		{
			add
			{
				lock (mAbortChangedHandlerSyncRoot)
				{
					mAbortChanged += value;
				}
			}
			remove
			{
				lock (mAbortChangedHandlerSyncRoot)
				{
					mAbortChanged -= value;
				}
			}
		}

		public event PercentageChangedHandler PercentageChanged
		{
			add
			{
				lock (mPercentageChangedHandlerSyncRoot)
				{
					mPercentageChanged += value;
				}
			}
			remove
			{
				lock (mPercentageChangedHandlerSyncRoot)
				{
					mPercentageChanged -= value;
				}
			}
		}

		public event StatusChangedHandler StatusChanged
		{
			add
			{
				lock (mStatusChangedHandlerSyncRoot)
				{
					mStatusChanged += value;
				}
			}
			remove
			{
				lock (mStatusChangedHandlerSyncRoot)
				{
					mStatusChanged -= value;
				}
			}
		}

		public void SetAbort(bool abort)
		{
			// Clearing abort also resets the reason to None.
			SetAbort(abort, abort ? AbortReasonEnum.UserAbort : AbortReasonEnum.None);
		}

		public void SetAbort(bool abort, AbortReasonEnum reason)
		{
			bool fireEvent = false;
			bool currentAbort = false;
			lock(mSyncRoot)
			{
				if (mRootStep != null)
				{
					if (mAbort != abort)
					{
						if (abort)
						{
							mAbort = abort;
							mAbortReason = reason;
							fireEvent = true;
						}
						// This is a scenario where cancel has previously been called, and could now be switched off
						// only if there isn't a child step...by calling setting cancel(false) on the parent step of a subtask
						else if (mRootStep.ChildStep == null)
						{
							mAbort = abort;
							mAbortReason = reason;
							fireEvent = true;
						}
					}

					currentAbort = mAbort;
				}
			}
			
			// Handlers run after mSyncRoot is released, so a handler may read Progress without
			// deadlocking.
			if (fireEvent)
			{
				lock(mAbortChangedHandlerSyncRoot)
				{
					if (mAbortChanged != null)
					{
						mAbortChanged.Invoke(currentAbort);
					}				
				}
			}
		}

		internal void UpdatePercentage()
		{
			bool fireEvent = false;
			double percentage = 0;
			lock(mSyncRoot)
			{
				// Once aborted, the percentage stays frozen.
				if (!Abort)
				{
					double weight = 100;
					if (mRootStep != null)
					{
						// Looping through every leaf node on the tree
						ProgressStep currentStep = mRootStep.ChildStep;
						while (currentStep != null)
						{
							// this may happen e.g. when indexer offliner increments a step from 7 to 9 who
							// have not yet been initialized. when they eventually get initialized the step
							// registers that it's been completed before initialization is done - and 
							// thereby "overshoots" the max number of steps...
							if (currentStep.TotalSubSteps <= 0)
							{
								break;
							}

							// Each level splits the share of the level above; for example 4 top
							// steps with 2 done, then 5 substeps with 1 done, gives 25*2 + 5*1 =
							// 55.
							weight = weight / currentStep.TotalSubSteps;
							percentage += weight * currentStep.CompletedSteps;

							// Bail out if we're done
							if (currentStep.CompletedSteps == currentStep.TotalSubSteps)
								break;

							currentStep = currentStep.ChildStep;
						}

						// Note: don't go beyond 100 or below the current value
						if (percentage > mPercentage &&	percentage <= 100 && Convert.ToInt16(mPercentage) != Convert.ToInt16(percentage))	// Ignore trivial updates
						{
							mPercentage = percentage;
							fireEvent = true;
						}
					}
				}
			}

			if (fireEvent)
			{
				lock(mPercentageChangedHandlerSyncRoot)
				{
					if (mPercentageChanged != null)
					{
						mPercentageChanged.Invoke(percentage);			// Raise PercentageChangedHandler event		
					}
				}
			}
		}

		internal void UpdateStatus()
		{
			// Note: We have change this to only store more than one status value if the sub-task is on a new line.
			bool fireEvent = false;
			IList status = null;
			lock(mSyncRoot)
			{
				int index = 0;
				if (mRootStep != null)
				{
					// Looping through every leaf node on the tree...
					ProgressStep currentStep = mRootStep.ChildStep;
					while(currentStep != null)
					{
						// this may happen e.g. when indexer offliner increments a step from 7 to 9 who
						// have not yet been initialized. when they eventually get initialized the step
						// registers that it's been completed before initialization is done - and 
						// thereby "overshoots" the max number of steps...
						if (currentStep.TotalSubSteps <= 0)
						{
							break;
						}

						if (currentStep.Status != null)
						{
							// A step with null status takes no slot, so the list index differs
							// from the step depth.
							if (mStatus.Count == index)
							{
								mStatus.Add(currentStep.Status);
								fireEvent = true;
							}
							else if (mStatus[index].Equals(currentStep.Status) == false)
							{
								mStatus[index] = currentStep.Status;
								fireEvent = true;
							}
							index++;
						}							
						
						// Bail out if we're done
						if (currentStep.CompletedSteps == currentStep.TotalSubSteps)
							break;

						currentStep = currentStep.ChildStep;
					}

					// Statuses left over from deeper steps that ended are removed.
					if (mStatus.Count > index)
					{
						mStatus.RemoveRange(index, mStatus.Count - index);
						fireEvent = true;
					}

					if (fireEvent)
					{
						// Handlers get a copy of the list, so a later update does not change it
						// while they use it.
						status = new ArrayList(mStatus);
					}
				}
			}
			
			if (fireEvent)
			{
				lock(mStatusChangedHandlerSyncRoot)
				{
					if (mStatusChanged != null)
					{
						mStatusChanged.Invoke(status);				// Raise StatusChangedHandler event				
					}
				}
			}
		}

		public IProgressStep CreateStep(int totalSubSteps)
		{
			IProgressStep step;
			bool fireEvent = false;
			double percentage = 0.0;
			lock(mSyncRoot)
			{
				// A first step under the root reports the current percentage once so listeners
				// start with a known value.
				if (mLastStep == mRootStep)
				{
					percentage = this.Percentage;	// We changed progress without raising OnPercentageChanged
					fireEvent = true;
				}

				// The new step attaches below the current last step, which makes it nested.
				step = new ProgressStep(this, this.LastStep, totalSubSteps);
			}
			
			if (fireEvent)
			{
				lock(mPercentageChangedHandlerSyncRoot)
				{
					if (mPercentageChanged != null)
					{
						mPercentageChanged.Invoke(percentage);			// Raise OnPercentageChanged event
					}
				}
			}
			return step;
		}

		public void QueueAlert(object alertObject)
		{
			lock(mSyncRoot)
			{
				// Duplicates are detected with Equals, so an alert already queued is ignored.
				if (mAlerts.Contains(alertObject) == false)
				{
					mAlerts.Add(alertObject);
				}
			}
		}
	}
}
