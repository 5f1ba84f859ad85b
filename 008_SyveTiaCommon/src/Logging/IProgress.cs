using System;
using System.Collections;

namespace SyveTia.Common.Logging
{
	public delegate void AbortChangedHandler(bool abort);
	public delegate void PercentageChangedHandler(double percentage);
	public delegate void StatusChangedHandler(IList status);

	/// <summary>
	/// Why a progress was aborted.
	/// </summary>
	public enum AbortReasonEnum
	{
		None,
		Unknown,
		User,
		UserAbort,
		Retry,
		Cancel,
		Exit32BitNeeded
	}

	/// <summary>
	/// One step of a progress tree; disposing it counts it as completed in its parent.
	/// </summary>
	public interface IProgressStep : IDisposable
	{
		int TotalSubSteps { get; }
		int CompletedSteps { get; }
		string Status { get; set; }
	}

	/// <summary>
	/// A tree of nested steps reported as a percentage, a status list, alerts and an abort flag.
	/// </summary>
	public interface IProgress : IDisposable
	{
		bool Abort { get; }
		AbortReasonEnum AbortReason { get; }
		double Percentage { get; }
		IList Status { get; }
		IList Alerts { get; }
		string AlertsAsString { get; }

		event AbortChangedHandler AbortChanged;
		event PercentageChangedHandler PercentageChanged;
		event StatusChangedHandler StatusChanged;

		void SetAbort(bool abort);
		void SetAbort(bool abort, AbortReasonEnum reason);
		IProgressStep CreateStep(int totalSubSteps);
		void QueueAlert(object alertObject);
	}
}
