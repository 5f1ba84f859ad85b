/*
 * Registers a project's formats directory with the base FormatFactory as a Project-type format
 * library, and does so again on each ProjectLoaded event. mProjectLibraryPath remembers the last
 * registered path, so that path is unregistered before the current directory is registered.
 */
using System;
using SyveTia.Publish.Core.Project;

namespace SyveTia.Publish.Core.Format
{
    internal class ProjectFormatFactory : FormatFactory
    {
        public ProjectFormatFactory(Project.Project project) : base(new ProjectApplicationFormatFactory(project))
        {
            mProject = project;
            mProjectLibraryPath = null;

            // Nothing is registered until the first load event, since the path starts null.
            project.ProjectLoaded += new ProjectEventHandler(Project_Loaded);
        } // ProjectFormatFactory()

        private void Project_Loaded(ProjectEventArgs args)
        {
            UpdateProjectLibraryPath();
        } // Project_Loaded()

        private void UpdateProjectLibraryPath()
        {
            if (!String.IsNullOrEmpty(mProjectLibraryPath))
            {
                UnregisterLibrary(FormatType.Project, mProjectLibraryPath);
            }

            if (!String.IsNullOrEmpty(mProject.ProjectFormatsDirectory))
            {
                RegisterLibrary(FormatType.Project, mProject.ProjectFormatsDirectory);
                // Recorded only after registration, so the next update unregisters exactly this
                // path.
                mProjectLibraryPath = mProject.ProjectFormatsDirectory;
            }
        } // UpdateProjectLibraryPath()

        private Project.Project mProject;
        private string mProjectLibraryPath;
    } // ProjectFormatFactory
}
