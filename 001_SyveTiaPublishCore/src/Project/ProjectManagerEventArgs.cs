/*
 * Extends project event data with the action the manager reports: Created, Opened or Closed.
 */
namespace SyveTia.Publish.Core.Project
{
	using System;

	public class ProjectManagerEventArgs : ProjectEventArgs
	{
		private ProjectAction m_Action;

		public ProjectAction Action
		{
			get { return m_Action; }
		}

		internal ProjectManagerEventArgs(Project project, ProjectAction action)
			: base(project)
		{
			m_Action = action;
		}
	}
}
