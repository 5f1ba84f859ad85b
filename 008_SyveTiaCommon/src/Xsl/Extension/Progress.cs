/*
 * Exposes an IProgress to XSLT: Start pushes a progress step, End disposes and pops the top one,
 * and SetStatus writes to the current top step. Abort reports the abort flag and on every 129th
 * call checks managed memory. When memory is above the threshold, retry is enabled, the stage info
 * differs from the previous stage and the current stage holds more than one entry, it logs a
 * warning and requests an abort with reason Retry. Disposing ends all steps still open.
 */
using System;
using System.Collections.Generic;

using SyveTia.Common.Logging;
using SyveTia.Common.Util;
using SyveTia.Common.Windows;

namespace SyveTia.Common.Xsl.Extension
{
  public class Progress : DisposableBase
  {
    public static readonly string NameSpace = "urn:SyveTia-XSLT-Extension-Progress";

    /// <summary>
    /// When true, the current stage info is also written to the debug log before a memory retry.
    /// </summary>
    private static readonly bool smDebugXSLTransforms = AppConfig.Get("DebugXslTransforms", false);

    private IProgress mProgress;

    private long mMemoryThreshold;
    private bool mRetryWhenMemoryIsTight;
    private int mCheckMemoryCounter;

    private List<IProgressStep> mSteps;
    private IProgressStep mLastStep;

    private StageInfo mPreviousStageInfo;
    private StageInfo mCurrentStageInfo;

    public Progress(IProgress progress, long memoryThreshold, bool retryWhenMemoryIsTight, StageInfo previousStageInfo, StageInfo currentStageInfo)
    {
      mProgress = progress;

      mMemoryThreshold = memoryThreshold;
      mRetryWhenMemoryIsTight = retryWhenMemoryIsTight;
      mCheckMemoryCounter = 0;

      mSteps = new List<IProgressStep>();
      mLastStep = null;

      mPreviousStageInfo = previousStageInfo;
      mCurrentStageInfo = currentStageInfo;
    }

    protected override void OnDispose(bool disposing)
    {
      if (disposing)
      {
        while (mSteps.Count > 0)
        {
          End();
        }
      }
    }

    /// <summary>
    /// The counter reaches 129 before a check runs and then resets, so the memory test costs little
    /// per call. GC.GetTotalMemory(false) does not force a collection.
    /// </summary>
    private void CheckMemory()
    {
      mCheckMemoryCounter++;

      if (mCheckMemoryCounter > 128)
      {
        mCheckMemoryCounter = 0;

        if (!mProgress.Abort && mRetryWhenMemoryIsTight && GC.GetTotalMemory(false) > mMemoryThreshold)
        {
          // Compares stage contents through StageInfo equality, not references.
          bool change = (mPreviousStageInfo != mCurrentStageInfo);
          bool attempted = (mCurrentStageInfo.Count > 1);

          if (change && attempted)
          {
            if (smDebugXSLTransforms)
            {
              Log.Debug.Info(mCurrentStageInfo.GetLogMessage("Current"));
            }

            Log.User.Warn(Resources.Messages.StageRestartMemoryThresholdExceededFormat(SystemUtil.ApplicationEngineMemoryThreshold()));
            Retry();
          }
        }
      }
    }

    public bool Abort()
    {
      CheckMemory();

      return mProgress.Abort;
    }

    public void Retry()
    {
      mProgress.SetAbort(true, AbortReasonEnum.Retry);
    }

    public void Cancel()
    {
      mProgress.SetAbort(true, AbortReasonEnum.Cancel);
    }

    public void Start(int totalSubSteps)
    {
      mLastStep = mProgress.CreateStep(totalSubSteps);
      mSteps.Add(mLastStep);
    }

    public void SetStatus(string message)
    {
      if (mLastStep != null)
      {
        mLastStep.Status = message;
      }
    }

    /// <summary>
    /// Safe to call with no open step; the previous step, if any, becomes current again.
    /// </summary>
    public void End()
    {
      if (mLastStep != null)
      {
        mLastStep.Dispose();
        mSteps.RemoveAt(mSteps.Count - 1);

        if (mSteps.Count > 0)
        {
          mLastStep = mSteps[mSteps.Count - 1];
        }
        else
        {
          mLastStep = null;
        }
      }
    }

    public void QueueAlert(string message)
    {
      mProgress.QueueAlert(message);
    }
  }
}
