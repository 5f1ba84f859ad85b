/*
 * Keeps a single Application format library registered to match the project's format version. It
 * does this by recomputing the path whenever the project fires ProjectLoaded or
 * FormatVersionChanged. Nothing is registered until the first of those events fires.
 */
using System;

using SyveTia.Publish.Core.Project;

namespace SyveTia.Publish.Core.Format
{
	class ProjectApplicationFormatFactory : FormatFactory
	{
		private Project.Project mProject;
		private String mApplicationLibraryPath;

		public ProjectApplicationFormatFactory( Project.Project project )
		{
			// register callbacks to manage library access based on format version
			mProject = project;
			// A null path means no library is registered yet, so the first update has nothing to
			// unregister.
			mApplicationLibraryPath = null;
			project.ProjectLoaded += new ProjectEventHandler( Project_Loaded );
			project.FormatVersionChanged += new ProjectEventHandler( Project_ApplicationLibraryPathChanged );

		}

		private void Project_Loaded( ProjectEventArgs args )
		{
			this.UpdateApplicationLibraryPath();
		}

		private void Project_ApplicationLibraryPathChanged( ProjectEventArgs args )
		{
			this.UpdateApplicationLibraryPath();
		}

		private void UpdateApplicationLibraryPath()
		{
			// remove previous path
			if( mApplicationLibraryPath != null ) {
				// The previous library is removed before the new one is chosen, so the factory
				// never holds two Application libraries from this class at once.
				this.UnregisterLibrary( FormatType.Application, mApplicationLibraryPath );
				mApplicationLibraryPath = null;
			}

			// get library path based on project format version
			if( String.Compare( this.mProject.FormatVersion, Project.Project.FormatVersionValueCurrent, StringComparison.OrdinalIgnoreCase ) != 0 &&
				PublisherApplication.Application.LegacyFormatLibraryDirectoryPaths.ContainsKey( this.mProject.FormatVersion ) ) {
				// Example: a FormatVersion of "1.0" that differs from the current value and has an
				// entry in LegacyFormatLibraryDirectoryPaths registers that legacy directory. The
				// comparison ignores case. The current version, or a version with no entry, falls
				// through to the default path below.
				mApplicationLibraryPath = PublisherApplication.Application.LegacyFormatLibraryDirectoryPaths[mProject.FormatVersion];
				this.RegisterLibrary( FormatType.Application, mApplicationLibraryPath );
			}

			// use default path if path has not been set
			if( mApplicationLibraryPath == null ) {
				mApplicationLibraryPath = PublisherApplication.Application.DefaultApplicationFormatsPath;
				this.RegisterLibrary( FormatType.Application, mApplicationLibraryPath );
			}
		}
	}
}
