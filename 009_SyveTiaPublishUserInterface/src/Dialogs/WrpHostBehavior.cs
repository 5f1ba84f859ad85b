/*
 * Variant of the ".wrp" behavior that keeps everything from WrpBehavior, adds the express
 * application icon and a new-project-from-stationery tool after each toolbar load or reset, and
 * uses an open command filtered to project file extensions.
 */
using SyveTia.Publish.UserInterface.Commands;
using SyveTia.Publish.UserInterface.Resources;
using SyveTia.Publish.Core.Project;
using SyveTia.Publish.Core;

namespace SyveTia.Publish.UserInterface.Dialogs
{
   [ProjectWindowBehavior(".wrp")]
   public class WrpHostBehavior : WrpBehavior
   {
      //------------------------------------------------------------------------
      public override void Initialize(ProjectWindow projectWindow)
      {
         base.Initialize(projectWindow);
         projectWindow.Icon = Icons.ExpressApplication;
      }

      protected override void InitializeHostedTools()
      {
         InitializeNewProjectFromStationeryTool();
      }

      protected override OpenCommand CreateOpenCommand(ProjectWindow window)
      {
         // ProjectFileExtension is the default extension. The filter text is produced by
         // formatting Strings.ProjectFilesFilter with both the project and the express project
         // extensions.
         return new OpenCommand(window, Project.ProjectFileExtension,
                                string.Format(Strings.ProjectFilesFilter, Project.ProjectFileExtension,
                                              Project.ExpressProjectExtension));
      }
   }
}
