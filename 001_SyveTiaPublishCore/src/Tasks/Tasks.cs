/*
 * Describes a project task: IProjectTask works on a Project, is started by Run, can be asked to
 * stop by Cancel, and reports through StatusChanged, ProgressChanged and Completed events. It
 * exposes an object Result and a ProjectTaskStatus.
 */
using System;
using SyveTia.Common.Logging;
using SyveTia.Publish.Core.Project;

namespace SyveTia.Publish.Core.Tasks
{
	#region Interfaces
	public interface IProjectTask : IDisposable
	{
		object Result { get; }
		Project.Project Project { get; }
		bool SupportsCancel { get; }
		ProjectTaskStatus TaskStatus { get; }
		string TaskTitle { get; }

		event StatusChangedHandler StatusChanged;
		event PercentageChangedHandler ProgressChanged;
		event ProjectTaskCompletedEventHandler Completed;

		void Run();
		void Cancel();
	}
	#endregion

	#region Event Delegates
	public delegate void ProjectTaskBeforeStartEventHandler(IProjectTask task, ProjecTaskRunEventArgs workEventArgs);
	public delegate void ProjectTaskCompletedEventHandler(ProjectTaskCompletedEventArgs eventArgs);
	public delegate void ProjectTaskEventHandler(ProjectTaskEventArgs eventArgs);
	public delegate void ProjectTaskRunEventHandler(ProjecTaskRunEventArgs workEventArgs);
	#endregion

	#region Enumerations
	public enum GenerateTaskType
	{
		All,
		Documents
	}

	/// <summary>
	/// Only three distinct values exist: Success 0, Failure 1 and Cancel 2. Every other name is an
	/// alias, for example Cancelled == Canceled == Cancel, so a switch may use only one name of
	/// each group as a case label.
	/// </summary>
	public enum ProjectTaskStatus
	{
		Success,
		Failure,
		Cancel,
		Successful = Success,
		Complete = Success,
		Failed = Failure,
		Error = Failure,
		Canceled = Cancel,
		Cancelled = Cancel
	}
	#endregion
}
