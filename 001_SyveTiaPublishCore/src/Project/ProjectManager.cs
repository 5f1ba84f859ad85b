/*
 * Keeps one shared list of open projects and hands out its instance through a singleton accessor.
 * Opening, creating and closing all pass through here: each project added is subscribed for its
 * ProjectClosing event so that it drops out of the list when it closes, and ProjectEvent is raised
 * with Created, Opened or Closed. List access is guarded by SyncObject, and the private helpers
 * take that same lock again, which Monitor allows on the same thread.
 */
namespace SyveTia.Publish.Core.Project
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.IO;
	using SyveTia.Common;
	using SyveTia.Common.Logging;

	public sealed class ProjectManager : IEnumerable<Project>
	{
		private object SyncObject = new object();
		private List<Project> m_ProjectList = new List<Project>();

		public event EventHandler<ProjectManagerEventArgs> ProjectEvent;

		public int Count
		{
			get { return m_ProjectList.Count; }
		}

		public static ProjectManager Instance
		{
			get { return Singleton<ProjectManager>.Instance; }
		}

		#region IEnumerable<Project> Members

		public IEnumerator<Project> GetEnumerator()
		{
			return m_ProjectList.GetEnumerator();
		}

		#endregion

		/// <summary>
		/// Returns null when no file exists at path. A project already in the list under the same
		/// path is returned as is, with no second Opened event; otherwise the file is loaded and
		/// added, and it is announced after the lock is released when notify is true.
		/// </summary>
		public Project OpenProject(string path, bool notify)
		{
			Project project = null;

			lock (SyncObject)
			{
				if (LongPathIO.FileExists(path))
				{
					project = CheckForProject(path);
					if (project != null)
						return project;

					project = Project.Load(path, true);
					if (project != null)
						AddProject(project);
				}
			}
			if (project != null && notify)
				OnProjectOpened(project);

			return project;
		}

		public Project NewProject(string projectFilePath, SyveTia.Publish.Core.Format.TargetInfo targetInfo)
		{
			Project project = Project.NewProject(projectFilePath, targetInfo);
			if (project != null)
			{
				AddProject(project);
				OnProjectCreated(project);
			}

			return project;
		}

		public Project NewProject(string projectFilePath)
		{
			SyveTia.Publish.Core.Format.TargetInfo targetInfo = null;
			return NewProject(projectFilePath, targetInfo);
		}

		public Project NewProject(string stationeryFilePath, string projectFilePath, IProgress progress)
		{
			return NewProject(stationeryFilePath, projectFilePath, progress, true);
		}

		public Project NewProject(string stationeryFilePath, string projectFilePath, IProgress progress, bool notify)
		{
			Project project = Project.NewProjectFromStationery(stationeryFilePath, projectFilePath, progress);
			if (project != null)
			{
				AddProject(project);
				if (notify)
					OnProjectCreated(project);
			}

			return project;
		}

		public List<Project> FindProjectsWithDocument(string path)
		{
			List<Project> theList = new List<Project>();

			lock (SyncObject)
			{
				foreach (Project manProject in m_ProjectList)
				{
					// A project matches when its group manager resolves a document for this path,
					// so the result may hold several projects or none.
					if (manProject.GroupManager.GetDocumentByPath(path) != null)
						theList.Add(manProject);
				}
			}

			return theList;
		}

		public Project FindFirst(Predicate<Project> action)
		{
			lock (SyncObject)
			{
				return m_ProjectList.Find(action);
			}
		}

		public List<Project> FindAll(Predicate<Project> action)
		{
			lock (SyncObject)
			{
				return m_ProjectList.FindAll(action);
			}
		}

		public void ForEach(Action<Project> action)
		{
			lock (SyncObject)
			{
				m_ProjectList.ForEach(action);
			}
		}

		/// <summary>
		/// Runs when a managed project closes: it removes the project and raises the Closed
		/// notification while still holding the lock, so listeners run under SyncObject.
		/// </summary>
		private void Project_Closing(ProjectEventArgs args)
		{
			lock (SyncObject)
			{
				m_ProjectList.Remove(args.Project);
				OnProjectClosing(args.Project);
			}
		}

		private Project CheckForProject(string path)
		{
			Project checkProject = null;

			lock (SyncObject)
			{
				foreach (Project project in m_ProjectList)
				{
					// Only projects saved to disk can match, and paths are compared with plain
					// string equality, so a difference in case or separators counts as a different
					// file.
					if (project.IsOnDisk && project.Path == path)
					{
						checkProject = project;
						break;
					}
				}
			}

			return checkProject;
		}

		private void AddProject(Project project)
		{
			lock (SyncObject)
			{
				// This subscription is what lets Project_Closing remove the project later; both
				// OpenProject and the NewProject overloads add projects through this method.
				project.ProjectClosing += new ProjectEventHandler(Project_Closing);
				m_ProjectList.Add(project);
			}
		}

		#region IEnumerable Members

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		#endregion

		#region Event Methods

		private void OnProjectCreated(Project project)
		{
			if (ProjectEvent != null)
			{
				ProjectEvent(this, new ProjectManagerEventArgs(project, ProjectAction.Created));
			}
		}

		private void OnProjectOpened(Project project)
		{
			if (ProjectEvent != null)
			{
				ProjectEvent(this, new ProjectManagerEventArgs(project, ProjectAction.Opened));
			}
		}

		private void OnProjectClosing(Project project)
		{
			if (ProjectEvent != null)
			{
				ProjectEvent(this, new ProjectManagerEventArgs(project, ProjectAction.Closed));
			}
		}

		#endregion
	}
}
