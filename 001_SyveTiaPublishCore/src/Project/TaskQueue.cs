using System;
using System.Collections.Generic;

using SyveTia.Publish.Core.Tasks;

namespace SyveTia.Publish.Core.Project
{
	/// <summary>
	/// Queue to handle project tasks.
	/// </summary>
	public class TaskQueue
	{
		Project m_Project;
		/// <summary>
		/// Non-null exactly while RunAll is running a task; Busy reads it.
		/// </summary>
		IProjectTask m_CurrentTask = null;
		Queue<IProjectTask> m_TaskQueue;
		bool m_LastRunOK = true;
		object m_QueueLock;

		#region Events
		/// <summary>
		/// Called when an individual task is queued.
		/// </summary>
		public event ProjectTaskEventHandler TaskAdded
		{
			add
			{
				// Handler lists change under the queue lock, the same lock that guards the queue
				// and current task.
				lock (m_QueueLock)
				{
					m_TaskAdded += value;
				}
			}
			remove
			{
				lock (m_QueueLock)
				{
					m_TaskAdded -= value;
				}
			}
		}
		private event ProjectTaskEventHandler m_TaskAdded;

		/// <summary>
		/// Called when an individual task is started.
		/// </summary>
		public event ProjectTaskEventHandler TaskStarted
		{
			add
			{
				lock (m_QueueLock)
				{
					m_TaskStarted += value;
				}
			}
			remove
			{
				lock (m_QueueLock)
				{
					m_TaskStarted -= value;
				}
			}
		}
		private event ProjectTaskEventHandler m_TaskStarted;

		/// <summary>
		/// Called when an individual task is completed.
		/// </summary>
		public event ProjectTaskCompletedEventHandler TaskCompleted
		{
			add
			{
				lock (m_QueueLock)
				{
					m_TaskCompleted += value;
				}
			}
			remove
			{
				lock (m_QueueLock)
				{
					m_TaskCompleted -= value;
				}
			}
		}
		private event ProjectTaskCompletedEventHandler m_TaskCompleted;

		#endregion

		#region Properties

		/// <summary>
		/// The number of tasks currently queued.
		/// </summary>
		public int Count
		{
			get { lock (m_QueueLock) { return m_TaskQueue.Count; } }
		}

		/// <summary>
		/// True if the queue is running tasks, false if it is currently idle.
		/// </summary>
		public bool Busy
		{
			get
			{
				lock (m_QueueLock)
				{
					return m_CurrentTask != null;
				}
			}
		}

		#endregion

		#region Constructor

		internal TaskQueue(Project project)
		{
			m_Project = project;
			m_TaskQueue = new Queue<IProjectTask>();
			m_QueueLock = new Object();
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Queues an array of tasks.
		/// </summary>
		/// <param name="tasks">Array of tasks.</param>
		public void QueueTasks(IProjectTask[] tasks)
		{
			if (tasks == null)
			{
				throw new ArgumentNullException("tasks");
			}

			if (tasks.Length == 0)
			{
				return;
			}

			lock (m_QueueLock)
			{
				foreach (IProjectTask task in tasks)
				{
					InternalQueueTask(task);
				}
			}
		}

		/// <summary>
		/// Queues an individual task.
		/// </summary>
		/// <param name="task">The task to queue.</param>
		public void QueueTask(IProjectTask task)
		{
			if (task == null)
			{
				throw new ArgumentNullException("task");
			}

			lock (m_QueueLock)
			{
				InternalQueueTask(task);                
			}
		}

		private void InternalQueueTask(IProjectTask task)
		{
			// A task already queued, or one from another project, is ignored silently; it is not
			// hooked and raises no TaskAdded.
			if (m_TaskQueue.Contains(task))
			{
				return;
			}

			if (!object.Equals(m_Project, task.Project))
			{
				return;
			}

			HookTask(task);
			m_TaskQueue.Enqueue(task);
			OnTaskQueued(task);
		}

		/// <summary>
		/// Calls Cancel() on the current task, and then prevents the queue from running any outstanding tasks.
		/// </summary>
		public void Cancel()
		{
			// Pending tasks are disposed and dropped; the running task is only asked to cancel,
			// and RunAll disposes it when Run returns.
			lock (m_QueueLock)
			{
				foreach (IProjectTask task in m_TaskQueue)
				{
					task.Dispose();
				}
				m_TaskQueue.Clear();
				if (m_CurrentTask != null)
				{
					m_CurrentTask.Cancel();
				}
			}
		}

		/// <summary>
		/// Executes all queued tasks.
		/// </summary>
		public void RunAll()
		{
			IProjectTask task = null;

			// determine next task...
			lock (m_QueueLock)
			{
				// Only one caller runs the queue. A second RunAll while a task runs returns at
				// once, and tasks it queued are picked up by the running loop.
				if (m_CurrentTask != null)
				{
					// no-op if there is already a task is busy...
					return;
				}
				if (m_TaskQueue.Count > 0)
				{
					m_CurrentTask = m_TaskQueue.Dequeue();
					task = m_CurrentTask;
				}
			}
			while (task != null)
			{
				try
				{
					// The event is raised with no null check, and the catch swallows any
					// exception, including the one thrown when no handler is attached, so a
					// handler cannot stop a task from running.
					m_TaskStarted(new ProjectTaskEventArgs(task));
				}
				catch
				{
				}
				bool ran = false;
				try
				{
					task.Run();                    
					ran = true;
				}
				finally
				{
					// Disposal, clearing the current task and taking the next one happen under one
					// lock, so Busy and Count never see a gap between tasks. An exception from Run
					// reaches the caller with the remaining tasks left queued for a later RunAll.
					lock (m_QueueLock)
					{
						try
						{
							task.Dispose();
						}
						catch
						{
						}
						finally
						{
							m_CurrentTask = null;
							task = null;
						}
						if (ran && m_TaskQueue.Count > 0)
						{
							m_CurrentTask = m_TaskQueue.Dequeue();
							task = m_CurrentTask;
						}
					}
				}
			}
		}

		#endregion

		#region Private Methods

		private void OnTaskQueued(IProjectTask task)
		{
			if (m_TaskAdded != null)
			{
				try
				{
					m_TaskAdded(new ProjectTaskEventArgs(task));
				}
				catch
				{
				}
			}
		}

		private void HookTask(IProjectTask task)
		{
			task.Completed += OnTaskCompleted;
		}

		private void UnHookTask(IProjectTask task)
		{
			task.Completed -= OnTaskCompleted;
		}

		/// <summary>
		/// A task that does not succeed cancels everything still queued. m_LastRunOK is then reset,
		/// so later runs start clean.
		/// </summary>
		private void OnTaskCompleted(ProjectTaskCompletedEventArgs eventArgs)
		{
			if (m_TaskCompleted != null)
			{
				try
				{
					m_TaskCompleted(eventArgs);
				}
				catch 
				{
				}
			}
			// Unhooked here, so a task raises Completed into this queue at most once.
			UnHookTask(eventArgs.Task);
			m_LastRunOK = (eventArgs.TaskStatus == ProjectTaskStatus.Success);
			if (!m_LastRunOK)
			{
				Cancel();
				m_LastRunOK = true;
			}
		}               
		#endregion
	}
}
