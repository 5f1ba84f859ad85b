/*
 * Handles project-level commands: license keys, save, editing targets, project settings, the three
 * generate commands and exit. GetCommandStatus gates each key on an open project, the Dirty flag,
 * the license and whether the project's task queue is busy. Execute opens modeless dialogs, saves,
 * or queues a GenerateTask for the active target. Each modeless dialog is followed by disabling
 * the toolbar manager, and nothing in this class turns it back on.
 */
using System;
using System.Windows.Forms;
using SyveTia.Common;
using SyveTia.Common.CommandManager;
using SyveTia.License;
using SyveTia.Common.WinUI;
using SyveTia.Publish.Core;
using SyveTia.Publish.Core.Project;
using SyveTia.Publish.Core.Project.Documents;
using SyveTia.Publish.Core.Tasks;
using SyveTia.Publish.UserInterface.Dialogs;

namespace SyveTia.Publish.UserInterface.Commands
{
  internal class ProjectCommands : ProjectWindowCommand
  {
    public ProjectCommands(ProjectWindow projectWindow)
      : base(projectWindow)
    {
    }

    #region ControlPanel_Project

    /// <summary>
    /// Returns true only when a project exists and Save returns without throwing. A failure shows
    /// the exception message in a message box with the Hand icon and returns false; Execute ignores
    /// the result.
    /// </summary>
    private bool SaveProject()
    {
      bool tmp = false;
      try
      {
        if (ProjectWindow.Project != null)
        {          
          ProjectWindow.Project.Save();
          tmp = true;
        }
      }
      catch (Exception exc)
      {
        MessageBoxUtil.Show(ProjectWindow, exc.Message, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
      }
      return tmp;
    }

    #endregion

    #region ControlPanel_Views

    /// <summary>
    /// This queues a generate task for the active target.
    /// </summary>
    /// <returns>A dialog result, either Cancel or OK</returns>
    private DialogResult Generate(bool generateAll, bool performClean)
    {
      // Never reassigned, so the method returns Cancel in every case; the task is queued and not
      // awaited.
      DialogResult result = DialogResult.Cancel;

      // If we are only in evaluation mode, then always generate all documents  regardless 
      // of their generate flags or preview state.
      if (SyveTiaContainerApplication.GetService<ISyveTiaLicensedApplication>().EvaluationOnly())
      {
        generateAll = true;
      }

      GenerateTask task;

      // When generateAll is set, the task covers the active target as a whole. Otherwise it is
      // built from the documents currently selected in the document selection manager, which
      // GetCommandStatus requires to be non-empty for Generate.
      if (generateAll)
      {
        task = new GenerateTask(ProjectWindow.ActiveTarget);
      }
      else
      {
        INodeCollection documents = ProjectWindow.DocumentSelectionManager.SelectedDocuments;
        task = new GenerateTask(ProjectWindow.ActiveTarget, documents);
      }
      // This can only be true when called via Regenerate, which should by definition perform a clean before generating.
      task.PerformClean = performClean;
      // While the queue reports Busy, GetCommandStatus disables all three generate commands.
      Project.TaskQueue.QueueTask(task);

      return result;
    }
    #endregion

    private void EditTargets()
    {
      if(Project != null)
      {
        EditTargetsDialog dialog = new EditTargetsDialog(ProjectWindow);
        dialog.Show(ProjectWindow);
        // The dialog is modeless, so Show returns at once and the toolbar is disabled right after
        // it opens.
        ProjectWindow.ToolbarManager.Enabled = false;
      }
    }

    private void DisplayProjectSettings()
    {
      ProjectSettingsDialog dialog = new ProjectSettingsDialog(ProjectWindow);
      dialog.Show(ProjectWindow);
      ProjectWindow.ToolbarManager.Enabled = false;
    }

    private void Exit()
    {
      // Closes every project window through the shared list, not only this one.
      ProjectWindowList.Instance.CloseAll();
    }


    public override string[] Commands
    {
      get { return m_Commands; }
    }


    public override void GetCommandStatus(CommandStatusEventArgs eventArgs)
    {
      bool projectEnabled = (Project != null);
      // Evaluated only when a project exists, so Project.TaskQueue is never read on a null
      // project.
      bool taskRunning = projectEnabled && Project.TaskQueue.Busy;
      Target target = projectEnabled ? ProjectWindow.ActiveTarget : null;

      switch (eventArgs.Key)
      {
        case "License Keys":
        case "Exit":
          eventArgs.Enabled = true; // These can always run.
          break;
        case "Edit Format Targets":
        case "Project Settings":
          eventArgs.Enabled = projectEnabled;
          break;
        case "Save":
          eventArgs.Enabled = projectEnabled && Project.Dirty;
          break;
        // Generate All and Regenerate need a licensed application, an open project, an idle queue
        // and an active target. Generate adds one more test, run last: at least one selected
        // document.
        case "Generate All":
        case "Regenerate":
          ISyveTiaLicensedApplication license = SyveTiaContainerApplication.GetService<ISyveTiaLicensedApplication>();
          eventArgs.Enabled = license.Licensed && projectEnabled && !taskRunning && (target != null);
          break;
        case "Generate":
          bool enabled = SyveTiaContainerApplication.GetService<ISyveTiaLicensedApplication>().Licensed && projectEnabled && !taskRunning && (target != null);
          if (enabled)
          {
            enabled = ProjectWindow.DocumentSelectionManager.SelectedDocuments.Count > 0;
          }
          eventArgs.Enabled = enabled;
          break;
      }
    }

    public override void Execute(ICommand command)
    {
      switch (command.Key)
      {
        case "License Keys":
          LicenseForm licenseDialog = new LicenseForm(ProjectWindow);
          licenseDialog.Show(ProjectWindow);
          ProjectWindow.ToolbarManager.Enabled = false;
          break;
        case "Save":
          SaveProject();
          break;
        case "Edit Format Targets": EditTargets();
          break;
        case "Project Settings":
          DisplayProjectSettings();
          break;
        case "Generate":
          Generate(false, false);
          break;
        case "Generate All":
          Generate(true, false);
          break;
        case "Regenerate":
          // Regenerate is Generate All with PerformClean set.
          Generate(true, true);
          break;
        case "Exit":
          Exit();
          break;
        default:
          break;
      }
    }

    #region Commands array declaration

    private static string[] m_Commands =
      new string[]{
                    "License Keys",
                    "Exit",
                    "Save",
                    "Generate All",
                    "Generate",
                    "Regenerate",
                    "Edit Format Targets",
                    "Project Settings" };
    #endregion
  }
}
