using System;
using System.Windows.Forms;
using SyveTia.Common;
using SyveTia.Common.IO;
using SyveTia.Common.Windows;
using SyveTia.Common.WinUI;
using SyveTia.Publish.UserInterface.Dialogs;
using SyveTia.Publish.Core.Project;
using SyveTia.Publish.Core.Tasks;
using SyveTia.Publish.Core.Services;
using SyveTia.Publish.Core;

namespace SyveTia.Publish.UserInterface
{
   /// <summary>
   /// Opens projects and stationery and makes sure each opened project is shown in a project
   /// window.
   /// </summary>
   public sealed class GuiProjectService : Singleton<GuiProjectService>
   {
      private delegate void DisplayProjectDelegate(Project project);

      /// <summary>
      /// Delegate that corresponds to the associated method that displays an opened project.
      /// </summary>
      private DisplayProjectDelegate m_DisplayProject;

      /// <summary>
      /// Stationery selected by the user before Publisher has a window ready to host the dialog.
      /// Cleared once the dialog has been shown or if another stationery path is provided before that happens.
      /// </summary>
      private string mPendingStationeryPath;

      /// <summary>
      /// Default constructor
      /// </summary>
      public GuiProjectService()
      {
         ProjectManager projectManager = SyveTiaContainerApplication.GetService<ProjectManager>();
         // The manager raises project events that may come from other threads. ProjectEvent hands
         // them to DisplayProject through the dispatch service.
         projectManager.ProjectEvent += ProjectEvent;

         m_DisplayProject = DisplayProject;
      }

      /// <summary>
      /// Returns the last active <see cref="ProjectWindow"/>.
      /// </summary>
      public ProjectWindow ActiveProjectWindow
      {
         get
         {
            return ProjectWindow.ActiveProjectWindow;
         }
      }

      /// <summary>
      /// Opens the <see cref="Project"/> at the given path.
      /// </summary>
      /// <param name="path">The file system path of the project to open.</param>
      /// <returns>The opened project.</returns>
      public Project OpenProject(string path)
      {
         // A standalone stationery file starts the new-project dialog instead. It returns null
         // because no project is open yet.
         if (Project.IsStandaloneStationeryFile(path))
         {
            NewProjectFromStationery(path);
            return null;
         }

         IProjectWindow window = SyveTiaContainerApplication.GetService<ProjectWindowList>().GetWindowForPath(path);
         if (window != null)
         {
            window.Activate();
            // Only a ProjectWindow has a native handle to bring to the front.
            if (window != null && window is ProjectWindow)
            {
               User32.SetForegroundWindow((window as ProjectWindow).Handle);
            }

            return window.Project;
         }


         try
         {
            return SyveTiaContainerApplication.GetService<ProjectManager>().OpenProject(path, true);
         }
         catch (ProjectConversionException)
         {
            // do nothing
         }
         catch (Exception exc)
         {
            // Display a dialog to the user indicating an error occurred while opening the project,
            // and do not rethrow as we would like the user to be able to open other projects.
            string message = Resources.ErrorsAndAlerts.ErrorOpeningProject + "\n\n" + exc.Message;
            MessageBoxUtil.Show(null, message, MessageBoxButtons.OK, MessageBoxIcon.Error);
         }

         return null;
      }

      #region Private Implementation

      private void NewProjectFromStationery(string stationeryPath)
      {
         ProjectWindow owner = FindOwnerWindow();
         if (owner != null)
         {
            ShowNewProjectFromStationery(owner, stationeryPath);
         }
         else
         {
            // No project window currently exists (e.g. we're coming straight from shell to standalone stationery).
            // Create one, but we can't show dialog until its handle exists, so store the path until then.
            mPendingStationeryPath = stationeryPath;
            // The handler removes itself on the first window added, so only one pending path is
            // ever served.
            ProjectWindowList.Instance.WindowAdded += PendingStationeryWindowAdded;
         }
      }

      private void PendingStationeryWindowAdded(object sender, ProjectWindowEventArgs e)
      {
         ProjectWindowList.Instance.WindowAdded -= PendingStationeryWindowAdded;

         string stationeryPath = mPendingStationeryPath;
         mPendingStationeryPath = null;

         // "this" window handle exists here, so can now post the task.
         ProjectWindow window = e.Window as ProjectWindow;
         if (window == null || String.IsNullOrEmpty(stationeryPath))
            return;
         // BeginInvoke posts the dialog to run after the window finishes being added, when its
         // handle can be used.
         window.BeginInvoke(new MethodInvoker(delegate()
         {
            ShowNewProjectFromStationery(window, stationeryPath);
         }));
      }

      private void ShowNewProjectFromStationery(ProjectWindow window, string stationeryPath)
      {
         // The form must be created on the window's UI thread, so calls from other threads are
         // marshalled there and wait to complete.
         if (window.InvokeRequired)
         {
            window.Invoke(new MethodInvoker(delegate()
                             {
                                ShowNewProjectFromStationery(window, stationeryPath);
                             }));
            return;
         }
               
         NewProjectFromStationeryForm newProjectForm = new NewProjectFromStationeryForm(window, stationeryPath);
         newProjectForm.Show(window);

         // The toolbar is disabled while the new-project form is open.
         window.ToolbarManager.Enabled = false;
         User32.SetForegroundWindow(window.Handle);
      }

      private ProjectWindow FindOwnerWindow()
      {
         // Falls back to the first ProjectWindow in the list when no window is active. Returns
         // null when there is none.
         ProjectWindow owner = ProjectWindow.ActiveProjectWindow;
         if (owner == null)
         {
            ProjectWindowList windowList = ProjectWindowList.Instance;

            int i = 0;
            while (i < windowList.Count && owner == null)
            {
               owner = windowList[i] as ProjectWindow;
               i++;
            }
         }

         return owner;
      }

      private void ProjectEvent(object sender, ProjectManagerEventArgs e)
      {
         if (e.Action == ProjectAction.Opened || e.Action == ProjectAction.Created)
         {
            SyveTiaContainerApplication.GetService<IDispatchService>().DispatchSync(m_DisplayProject, new object[] { e.Project });
         }
      }

      private void DisplayProject(Project project)
      {
         ProjectWindow window = FindAvailableWindow(project);
         try
         {
            if (window != null)
            {
               // A window that already holds this project is activated only. An empty window takes
               // the project.
               if (window.Project == null)
               {
                  window.Project = project;
               }
               window.Activate();
               return;
            }

            // The window is shown before the project is assigned.
            window = CreateWindow(project);
            window.Show();
            window.Project = project;
         }
         catch (System.IO.PathTooLongException)
         {
            // this occurs when the project is recovered from an autosave and the project path is the same as the recovery path
            MessageBoxUtil.Show(window, SyveTia.Publish.Core.Resources.ErrorStrings.PathTooLong, MessageBoxButtons.OK, MessageBoxIcon.Warning);
         }
      }

      /// <summary>
      /// Ideally, given a project, this method should return a ProjectWindow
      /// that can host it.
      /// </summary>
      /// <param name="project"></param>
      /// <returns></returns>
      private ProjectWindow FindAvailableWindow(Project project)
      {
         foreach (ProjectWindow window in ProjectWindowList.Instance)
         {
            // The && binds before the ||. The test matches an empty window that can host the
            // project, or the window already showing it.
            if (window.Project == null && window.CanHost(project) || project == window.Project)
            {
               return window;
            }
         }
         return null;
      }

      /// <summary>
      /// Creates a project window and sets up conection between UI and Core objects
      /// </summary>
      /// <param name="project"></param>
      /// <returns></returns>
      private ProjectWindow CreateWindow(Project project)
      {
         // The window type is chosen by the project file's extension.
         return new ProjectWindow(System.IO.Path.GetExtension(project.Path));
      }
      #endregion
   }
}
