/*
 * Event data that carries the project concerned, set once at construction.
 */
namespace SyveTia.Publish.Core.Project
{
	using System;

	public class ProjectEventArgs : EventArgs
	{
		private Project mProject;

		public Project Project
		{
			get { return mProject; }
		}

		public ProjectEventArgs(Project project)
		{
			mProject = project;
		}
	}
}
