/*
 * Adds toolbar, docking and task-progress behavior to a ProjectWindow, and Initialize must run
 * first because nearly every member reaches the window through m_ProjectWindow. When the window's
 * project is swapped, the handlers unhook the old project's task-queue and target-manager events
 * and save its active target, then hook the new project and restore its saved target. Adding a
 * task opens a progress dialog, and once that dialog is shown a BackgroundWorker runs the whole
 * task queue off the UI thread. The started and completed events are sent back to the UI thread,
 * where they disable and re-enable the toolbar and report errors and results. Toolbar and dock
 * layouts are read from and written to versioned preference files, with fallback to defaults, and
 * mSyncRoot serializes these operations with the task and help handling.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;

using Infragistics.Win;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinTabs;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinTabbedMdi;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinStatusBar;

using SyveTia.Publish.UserInterface.Controls;
using SyveTia.Publish.Core;
using SyveTia.Publish.Core.Project;
using SyveTia.Publish.Core.Tasks;
using SyveTia.Common;
using SyveTia.Common.CommandManager;
using SyveTia.Common.WinUI;

namespace SyveTia.Publish.UserInterface.Dialogs
{
   /// <summary>
   /// Subclasses supply the preference file names and versions, the selection manager and command
   /// loading, and the base class wires everything else to the window given to Initialize.
   /// </summary>
   public abstract class ProjectWindowBehavior
   {
      #region NonPublic Fields
      internal static readonly string LogWindow = "Log Window";
      #endregion

      //-------------------------------------

      #region NonPublic & Private Fields
      private ProjectWindow m_ProjectWindow;
      /// <summary>
      /// The MDI child that was active when a task batch began; it is reactivated after a
      /// successful completion that arrived off the UI thread.
      /// </summary>
      internal Form m_PrevForm = null;
      // our progress bar was not getting de-activated quickly to the error dialog, what about using a background worker
      private BackgroundWorker m_Worker;
      /// <summary>
      /// Non-null while a task batch is in progress, which lets OnProjectTaskAdded create only one
      /// dialog per batch; OnProjectTaskCompleted sets it back to null.
      /// </summary>
      private ProjectProgressDialog mProgressDialog = null;
      /// <summary>
      /// Lock shared by Initialize, task-added and task-completed handling, result display, layout
      /// load/save/reset and help handling.
      /// </summary>
      private object mSyncRoot = new object();

      #endregion

      //-------------------------------------

      #region Properties

      // abstracts
      abstract protected string DefaultToolbarPrefFile { get; }
      /// <summary>
      /// Combined with the application preferences directory to form the user layout path; a null
      /// or empty value turns off both loading and saving of the user toolbar layout.
      /// </summary>
      abstract protected string ToolbarPrefFile { get; }
      /// <summary>
      /// A saved toolbar file is used only when its stored version equals this value exactly, so
      /// changing it makes older saved layouts fall back to the defaults.
      /// </summary>
      abstract protected Version ToolbarPrefVersion { get; }

      /// <summary>
      /// Unlike the user file, the default path is checked and loaded as given, without the
      /// preferences directory in front of it.
      /// </summary>
      abstract protected string DefaultDockPrefFile { get; }
      /// <summary>
      /// Null or empty turns off loading and saving of the user dock layout.
      /// </summary>
      abstract protected string DockPrefFile { get; }
      /// <summary>
      /// A saved dock file whose version differs from this value is ignored and the default dock
      /// layout is loaded instead.
      /// </summary>
      abstract protected Version DockPrefVersion { get; }
      /// <summary>
      /// Gets the <see cref="IDocumentSelectionManager"/> that is
      /// the way for us to communicate with the main window.  For
      /// example, the project window subclass may implement a
      /// tree for selecting topics, in which case it would implement
      /// the <see cref="IDocumentSelectionManager"/> interface.
      /// </summary>
      abstract public IDocumentSelectionManager DocumentSelectionManager { get; }
      abstract public void LoadCommands();

      /// <summary>
      /// Reads the "ActiveTarget" entry from the project's preferences and, if that ID names one of
      /// the project's format targets, makes it the window's active target. A null window, null
      /// project, empty ID or unmatched ID leaves the active target unchanged.
      /// </summary>
      static public void LoadProjectSettings(IProjectWindow projectWindow)
      {
         if (projectWindow != null)
         {
            SyveTia.Publish.Core.Project.Project project = projectWindow.Project;
            if (project != null)
            {
               Preferences projectPreferences = SyveTiaContainerApplication.GetService<PublisherPreferences>().GetProjectPrefs(project);
               string activeTargetID = projectPreferences.GetProperty("ActiveTarget", string.Empty);

               // only set it if it's not empty
               if (!string.IsNullOrEmpty(activeTargetID))
               {
                  Target target = projectWindow.Project.TargetManager.FormatTargets[new TargetID(activeTargetID)];

                  // set it only if it's a valid active target in the current project
                  // (accounts for if they get the xml deleted out of the targets folder
                  // or just in case someone is trying to open a project that doesn't have
                  // the active target in it's targets
                  if (target != null)
                  {
                     projectWindow.ActiveTarget = (FormatTarget)target;
                  }
               }
            }
         }
      }

      /// <summary>
      /// Writes the active target's ID as a string under the same "ActiveTarget" key that
      /// LoadProjectSettings reads. When there is no active target, the stored value is left as it
      /// was.
      /// </summary>
      static public void SaveProjectSettings(IProjectWindow projectWindow)
      {
         if (projectWindow != null)
         {
            SyveTia.Publish.Core.Project.Project project = projectWindow.Project;
            if (project != null)
            {
               Preferences projectPreferences = SyveTiaContainerApplication.GetService<PublisherPreferences>().GetProjectPrefs(project);
               if (projectWindow.ActiveTarget != null)
               {
                  projectPreferences.SetProperty("ActiveTarget", ((Target)projectWindow.ActiveTarget).TargetID.ToString());
               }
            }
         }
      }

      protected ProjectWindow ProjectWindow
      {
         get
         {
            return m_ProjectWindow;
         }
      }

      /// <summary>
      /// Like the other forwarding properties, this dereferences m_ProjectWindow, so it throws
      /// NullReferenceException if used before Initialize.
      /// </summary>
      protected UltraToolbarsManager ToolbarManager
      {
         get
         {
            return m_ProjectWindow.ToolbarManager;
         }
      }

      protected UltraDockManager DockManager
      {
         get
         {
            return m_ProjectWindow.DockManager;
         }
      }

      protected ICommandManager CommandManager
      {
         get
         {
            return m_ProjectWindow.CommandManager;
         }
      }

      public SyveTia.Publish.Core.Project.Project Project
      {
         get
         {
            return m_ProjectWindow.Project;
         }
      }
      #endregion

      //-------------------------------------

      #region Event Handler Implementations

      public virtual void Initialize(ProjectWindow projectWindow)
      {
         // Handlers are added and not replaced, so each further call to Initialize subscribes a
         // second set and creates a new worker.
         lock (mSyncRoot)
         {
            m_ProjectWindow = projectWindow;
            m_ProjectWindow.ProjectChanging += new EventHandler(this.ProjectChanging);
            m_ProjectWindow.ProjectChanged += new EventHandler(this.ProjectChanged);
            m_ProjectWindow.ActiveTargetChanged += new TargetEventHandler(this.ActiveTargetChangedHandler);
            m_ProjectWindow.Move += new EventHandler(MoveHandler);
            m_ProjectWindow.Resize += new EventHandler(ResizeHandler);
            // Used to rebuild the window list each time the "View" menu opens.
            ToolbarManager.BeforeToolDropdown += new BeforeToolDropdownEventHandler(BeforeToolDropDown);

            // The worker's only job is RunTask, and DialogShown starts it once the progress dialog
            // is on screen.
            m_Worker = new BackgroundWorker();
            m_Worker.DoWork += new DoWorkEventHandler(RunTask);
         }
      }

      /// <summary>
      /// Raised before the project is replaced, so Project still returns the outgoing project here.
      /// Removing the same delegates that ProjectChanged added stops the old project's queue and
      /// targets from driving this window.
      /// </summary>
      protected virtual void ProjectChanging(object sender, EventArgs args)
      {
         SyveTia.Publish.Core.Project.Project project = Project;

         if (project != null)
         {
            project.TaskQueue.TaskAdded -= new ProjectTaskEventHandler(OnProjectTaskAdded);
            project.TaskQueue.TaskCompleted -= new ProjectTaskCompletedEventHandler(OnProjectTaskCompleted);
            project.TaskQueue.TaskStarted -= new ProjectTaskEventHandler(OnProjectTaskStarted);
            project.TargetManager.SubObjectPropertyChanged -= new SubObjectPropertyChangedEventHandler(TargetManager_SubObjectPropertyChanged);
            // Saved while Project is still the outgoing one, so the target is recorded in that
            // project's preferences.
            SaveProjectSettings(this.ProjectWindow);

            CloseAllDocuments();
            CloseCustomizationWindows();
         }
      }

      /// <summary>
      /// Runs for a null project too: the target combo is then cleared and disabled, and the title
      /// shows only the product name.
      /// </summary>
      protected virtual void ProjectChanged(object sender, EventArgs args)
      {
         SyveTia.Publish.Core.Project.Project project = Project;

         PopulateTargetsCombo();
         SetWindowTitle(project);

         if (project != null)
         {
            project.TargetManager.SubObjectPropertyChanged += new SubObjectPropertyChangedEventHandler(TargetManager_SubObjectPropertyChanged);
            // Restores the saved active target before task events are hooked, so a task from the
            // new project can't open a dialog before the target is set.
            LoadProjectSettings(this.ProjectWindow);
            project.TaskQueue.TaskAdded += new ProjectTaskEventHandler(OnProjectTaskAdded);
            project.TaskQueue.TaskCompleted += new ProjectTaskCompletedEventHandler(OnProjectTaskCompleted);
            project.TaskQueue.TaskStarted += new ProjectTaskEventHandler(OnProjectTaskStarted);
            // A failure updating the recent documents list is swallowed so that switching projects
            // still completes.
            try
            {
               SyveTia.Common.Windows.RecentDocuments.Add(project.Path);
            }
            catch { }
         }
      }

      /// <summary>
      /// Title example: a non-stationery project at ...\Guide.proj gives "Guide - " followed by the
      /// product name; a stationery project adds the resource text in parentheses after "Guide".
      /// </summary>
      private void SetWindowTitle(SyveTia.Publish.Core.Project.Project project)
      {
         if (project != null)
         {
            StringBuilder text = new StringBuilder();
            text.Append(Path.GetFileNameWithoutExtension(project.Path));
            if (project.IsStationery)
            {
               text.AppendFormat(" ({0})", Resources.Strings.Stationery);
            }
            text.AppendFormat(" - {0}", Application.ProductName);
            m_ProjectWindow.Text = text.ToString();
         }
         else
         {
            m_ProjectWindow.Text = Application.ProductName;
         }
      }

      protected void CloseAllDocuments()
      {
         m_ProjectWindow.Documents.CloseAllDocuments();
      }

      public void CloseCustomizationWindows()
      {
         m_ProjectWindow.Documents.CloseCustomizationWindows();
      }

      /// <summary>
      /// Runs on the worker thread, so the queue's started and completed events can be raised off
      /// the UI thread; that is why those handlers check InvokeRequired.
      /// </summary>
      private void RunTask(object sender, DoWorkEventArgs e)
      {
         if (Project != null)
         {
            Project.TaskQueue.RunAll();
         }
      }

      /// <summary>
      /// Lets DisplayTaskResult call itself again on the UI thread through Control.Invoke.
      /// </summary>
      private delegate void DisplayTaskResultDelegate(ProjectTaskCompletedEventArgs eventArgs);

      /// <summary>
      /// Only the first task added while no dialog exists creates one; later additions return early
      /// and reuse the running batch. Showing is posted with BeginInvoke, and the worker starts
      /// only from the dialog's Shown event.
      /// </summary>
      protected virtual void OnProjectTaskAdded(ProjectTaskEventArgs eventArgs)
      {
         lock (mSyncRoot)
         {
            if (mProgressDialog != null)
            {
               return;
            }
            // Null when the window has no active MDI child, in which case nothing is reactivated
            // after completion.
            m_PrevForm = this.ProjectWindow.ActiveMdiChild as Form;

            mProgressDialog = new ProjectProgressDialog(m_ProjectWindow, Project.TaskQueue);
            mProgressDialog.Shown += new EventHandler(DialogShown);
            // we can not take a risk of showing and running a command before showing our progress dialog...can do weird things to our threads
            m_ProjectWindow.BeginInvoke(new MethodInvoker(() =>
            {
               mProgressDialog.Show(m_ProjectWindow);
            }));
         }
      }

      /// <summary>
      /// Starting the worker here guarantees the dialog is visible before any task runs.
      /// </summary>
      private void DialogShown(object sender, EventArgs e)
      {
         // now we're safe to run the command, by running it in the worker
         m_Worker.RunWorkerAsync();
      }

      /// <summary>
      /// Does nothing when Result is null. Off the UI thread it re-runs itself through a blocking
      /// Invoke. On the UI thread it shows the result text only when that text is non-empty, with
      /// an exclamation icon for Success and a stop icon for any other status.
      /// </summary>
      private void DisplayTaskResult(ProjectTaskCompletedEventArgs eventArgs)
      {
         if (eventArgs.Result != null)
         {
            if (ProjectWindow.InvokeRequired)
            {
               DisplayTaskResultDelegate d = new DisplayTaskResultDelegate(DisplayTaskResult);
               ProjectWindow.Invoke(d, new object[] { eventArgs });
               return;
            }

            lock (mSyncRoot)
            {
               string taskMessage = eventArgs.Result.ToString();
               if (taskMessage.Length > 0)
               {
                  MessageBoxUtil.Show(this.ProjectWindow,
                     taskMessage,
                     MessageBoxButtons.OK,
                     (eventArgs.TaskStatus == ProjectTaskStatus.Success ? MessageBoxIcon.Exclamation : MessageBoxIcon.Stop),
                     MessageBoxDefaultButton.Button1);
               }
            }
         }
      }

      /// <summary>
      /// Off the UI thread, it posts itself back with BeginInvoke and returns; the re-entered call
      /// does the work, and then, for a successful task, reactivates the MDI child remembered at
      /// the start of the batch. On the UI thread it reads the dialog's error and last status,
      /// clears the dialog so the next added task opens a new one, reports failure and result, and
      /// re-enables the toolbar.
      /// </summary>
      protected virtual void OnProjectTaskCompleted(ProjectTaskCompletedEventArgs eventArgs)
      {
         if (ProjectWindow.InvokeRequired)
         {
            // the completed event may be raised from a worker thread,
            // so we treat it as an action and keep invoking it
            m_ProjectWindow.BeginInvoke(new MethodInvoker(() =>
            {
               OnProjectTaskCompleted(eventArgs);
               if (eventArgs.TaskStatus == ProjectTaskStatus.Success && m_PrevForm != null)
               {
                  m_PrevForm.Activate();
               }
            }));
            return;
         }
         Exception exception = null;
         ProjectTaskStatus status = ProjectTaskStatus.Success;
         lock (mSyncRoot)
         {
            try
            {
               // If mProgressDialog is already null, this throws and the catch swallows it,
               // leaving exception null and status Success, so no error box appears for that
               // completion.
               exception = (Exception)mProgressDialog.Error;
               status = mProgressDialog.LastStatus;
            }
            catch
            {
               // ignore any backwards compatibility issues here
            }
            finally
            {
               // Cleared in finally so a failure reading the dialog still lets the next TaskAdded
               // create a fresh dialog.
               mProgressDialog = null;
            }
         }
         try
         {
            // display the exception of a failed task
            if (exception != null && status != ProjectTaskStatus.Success)
            {
               MessageBoxUtil.Show(m_ProjectWindow, exception.ToString(), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
         }
         catch { }

         try
         {
            DisplayTaskResult(eventArgs);
         }
         catch { }

         // Reached even when a message box fails, because each display step swallows its own
         // exceptions; this undoes the disable done in OnProjectTaskStarted.
         ToolbarManager.Enabled = true;
      }

      protected virtual void OnProjectTaskStarted(ProjectTaskEventArgs eventArgs)
      {
         // BeginInvoke posts the call without waiting, so the worker is not blocked while the
         // toolbar is disabled.
         if (ProjectWindow.InvokeRequired)
         {
            m_ProjectWindow.BeginInvoke(new MethodInvoker(() =>
            {
               OnProjectTaskStarted(eventArgs);
            }));
            return;
         }
         ToolbarManager.Enabled = false;
      }
      #endregion

      //-------------------------------------

      #region Command  & Tool Implementations
      protected void UpdateWindowList()
      {
         // Rebuilt from ProjectWindowList.Instance each time, leaving out this window; every
         // item's Value holds its window so the click handler can bring it to front.
         ListTool listTool = m_ProjectWindow.ToolbarManager.Tools["Window List"] as ListTool;
         if (listTool != null)
         {
            listTool.ListToolItems.Clear();

            foreach (IProjectWindow window in ProjectWindowList.Instance)
            {
               if (!object.Equals(window, m_ProjectWindow))
               {
                  listTool.ListToolItems.Add("", window.Text).Value = window;
               }
            }
         }
      }

      /// <summary>
      /// Clears and refills the "ActiveTarget" combo, with each item's data value set to the
      /// TargetID and its display text set to the target Name, sorted ascending.
      /// ActiveTargetTool_ToolValueChanged relies on that data value being a TargetID. With no
      /// project, the combo is left empty and disabled; without the tool, nothing happens.
      /// </summary>
      private void PopulateTargetsCombo()
      {
         ComboBoxTool tool = GetActiveTargetMenuTool();
         if (tool != null)
         {
            tool.ValueList.ValueListItems.Clear();
            tool.ValueList.SortStyle = ValueListSortStyle.Ascending;
            tool.SharedProps.Enabled = (Project != null);
            if (Project != null)
            {
               foreach (FormatTarget target in Project.TargetManager.FormatTargets)
               {
                  tool.ValueList.ValueListItems.Add(target.TargetID, target.Name);
               }
               if (this.ProjectWindow.ActiveTarget != null)
               {
                  tool.Value = ((Target)this.ProjectWindow.ActiveTarget).TargetID;
               }
            }
         }
      }

      /// <summary>
      /// Fills the combo before hooking its value-changed event; LoadToolbar calls this after every
      /// layout load.
      /// </summary>
      private void InitializeActivateTargetTool()
      {
         PopulateTargetsCombo();

         ComboBoxTool tool = GetActiveTargetMenuTool();
         if (tool != null)
         {
            tool.ToolValueChanged += new ToolEventHandler(ActiveTargetTool_ToolValueChanged);
         }
      }

      /// <summary>
      /// Returns the ActiveTarget ComboBoxTool in the window's 
      /// toolbar.
      /// </summary>
      /// <returns></returns>
      private ComboBoxTool GetActiveTargetMenuTool()
      {
         int index;
         ComboBoxTool tool = null;

         // Returns null when the current layout has no "ActiveTarget" tool or that tool isn't a
         // combo box, and every caller treats null as nothing to update.
         index = ToolbarManager.Tools.IndexOf("ActiveTarget");
         if (index >= 0)
         {
            tool = ToolbarManager.Tools[index] as ComboBoxTool;
         }

         return tool;
      }

      /// <summary>
      /// Casts the selected value back to the TargetID stored by PopulateTargetsCombo and makes the
      /// matching format target active. No project, no selection or an unmatched ID changes
      /// nothing.
      /// </summary>
      private void ActiveTargetTool_ToolValueChanged(object sender, ToolEventArgs e)
      {
         if (Project != null)
         {
            ComboBoxTool tool = e.Tool as ComboBoxTool;
            if ((tool != null) && (tool.Value != null))
            {
               TargetID id = (TargetID)tool.Value;
               FormatTarget target = Project.TargetManager.FormatTargets[id];
               if (target != null)
               {
                  this.ProjectWindow.ActiveTarget = target;
               }
            }
         }
      }

      private void BeforeToolDropDown(object sender, BeforeToolDropdownEventArgs e)
      {
         // Only the "View" menu needs work before opening; all other dropdowns pass through
         // untouched.
         switch ((string)e.Tool.Key)
         {
            case "View":
               UpdateWindowList();
               break;
            default:
               break;
         }
      }

      /// <summary>
      /// Initializes the Windows toolbar and menubar tool.
      /// </summary>
      private void InitializeWindowListTool()
      {
         // Nothing to do if the window list is not included in the toolbar layout.
         if (ToolbarManager.Tools.IndexOf("Window List") < 0)
         {
            return;
         }
         // Clicking an entry brings the window held in its Value to front; a value that isn't a
         // ProjectWindow is ignored through the null-conditional.
         ListTool tool = m_ProjectWindow.ToolbarManager.Tools["Window List"] as ListTool;
         if (tool != null)
         {
            tool.ToolClick += (sender, e) =>
            {
               if (e.ListToolItem.Value != this)
               {
                  (e.ListToolItem.Value as ProjectWindow)?.BringToFront();
               }
            };
         }
      }
      /// <summary>
      /// Each step checks first, so repeated calls after loading a saved layout add no duplicates.
      /// The button is created only if the Tools collection lacks it, and it is added to the "Edit"
      /// menu and to the "Toolbar" toolbar only where missing, each time starting a new group.
      /// ShowInCustomizer is false, so the button is hidden from the customizer.
      /// </summary>
      protected void InitializeLocalDeployTargetsTool()
      {
         ButtonTool localDeployTargetsTool;
         if (ToolbarManager.Tools.IndexOf("Local Deploy Targets") < 0)
         {
            localDeployTargetsTool = new ButtonTool("Local Deploy Targets");
            localDeployTargetsTool.SharedProps.Caption = "Deploy &Destinations...";
            localDeployTargetsTool.SharedProps.AppearancesSmall.Appearance.Image = SyveTia.Publish.UserInterface.Properties.Resources.Deploy;
            localDeployTargetsTool.SharedProps.ShowInCustomizer = false;
            ToolbarManager.Tools.Add(localDeployTargetsTool);
         }

         if (ToolbarManager.Tools.IndexOf("Edit")>= 0)
         {
            PopupMenuTool editMenu = ToolbarManager.Tools["Edit"] as PopupMenuTool;
            if (editMenu != null && !ContainsToolKey(editMenu.Tools, "Local Deploy Targets"))
            {
               editMenu.Tools.AddTool("Local Deploy Targets").InstanceProps.IsFirstInGroup = true;
            }
         }
         foreach(UltraToolbar toolbar in ToolbarManager.Toolbars)
         {
            // Only the first toolbar keyed "Toolbar" receives the button, since the loop breaks
            // after it.
            if (toolbar.Key == "Toolbar")
            {
               if (ContainsToolKey(toolbar.Tools, "Local Deploy Targets") == false)
               {
                  toolbar.Tools.AddTool("Local Deploy Targets").InstanceProps.IsFirstInGroup = true;
               }
               break;
            }
         }
      }


      /// <summary>
      /// Follows the same check-before-add pattern. In the "File" menu the entry goes right after
      /// "New Project", or at the end if that entry is missing; for example, with "New Project" at
      /// index 2 it is inserted at index 3.
      /// </summary>
      protected void InitializeNewProjectFromStationeryTool()
      {
         ButtonTool localDeployTargetsTool;
         if (ToolbarManager.Tools.IndexOf("New Project From Stationery") < 0)
         {
            localDeployTargetsTool = new ButtonTool("New Project From Stationery");
            localDeployTargetsTool.SharedProps.Caption = "New Project from &Stationery...";
            localDeployTargetsTool.SharedProps.ShowInCustomizer = false;
            ToolbarManager.Tools.Add(localDeployTargetsTool);
         }

         if (ToolbarManager.Tools.IndexOf("File") >= 0)
         {
            PopupMenuTool fileMenu = ToolbarManager.Tools["File"] as PopupMenuTool;
            if ((fileMenu != null) && (ContainsToolKey(fileMenu.Tools, "New Project From Stationery") == false))
            {
               int newProjectIndex = fileMenu.Tools.IndexOf("New Project");
               if (newProjectIndex >= 0)
               {
                  fileMenu.Tools.InsertTool(newProjectIndex + 1, "New Project From Stationery");
               }
               else
               {
                  fileMenu.Tools.AddTool("New Project From Stationery");
               }
            }
         }
      }

      /// <summary>
      /// Same pattern again, placing the entry directly after "Save as Stationery" in the "File"
      /// menu, or appending it when that entry is absent.
      /// </summary>
      protected void InitializeSaveAsExpressProjectTool()
      {
         ButtonTool localDeployTargetsTool;
         if (ToolbarManager.Tools.IndexOf("Save as Express Project") < 0)
         {
            localDeployTargetsTool = new ButtonTool("Save as Express Project");
            localDeployTargetsTool.SharedProps.Caption = "Save as Express Project...";
            localDeployTargetsTool.SharedProps.ShowInCustomizer = false;
            ToolbarManager.Tools.Add(localDeployTargetsTool);
         }

         if (ToolbarManager.Tools.IndexOf("File") >= 0)
         {
            PopupMenuTool fileMenu = ToolbarManager.Tools["File"] as PopupMenuTool;
            if (fileMenu != null && !ContainsToolKey(fileMenu.Tools, "Save as Express Project"))
            {
               int saveAsStationeryIndex = fileMenu.Tools.IndexOf("Save as Stationery");
               if (saveAsStationeryIndex >= 0)
               {
                  fileMenu.Tools.InsertTool(saveAsStationeryIndex + 1, "Save as Express Project");
               }
               else
               {
                  fileMenu.Tools.AddTool("Save as Express Project");
               }
            }
         }
      }

      /// <summary>
      /// Linear scan comparing each tool key with ==, which is an ordinal, case-sensitive match, so
      /// "edit" does not match "Edit".
      /// </summary>
      private static bool ContainsToolKey(ToolsCollectionBase tools, string key)
      {
         foreach (ToolBase tool in tools)
         {
            if ((string)tool.Key == key)
               return true;
         }
         return false;
      }

      #endregion

      //-------------------------------------

      #region ProjectWindow Event Handlers
      private void ActiveTargetChangedHandler(object send, TargetEventArgs args)
      {
         // Uses a blocking Invoke, so the raising thread waits until the combo and documents are
         // updated on the UI thread.
         if (this.ProjectWindow.InvokeRequired)
         {
            this.ProjectWindow.Invoke(new TargetEventHandler(ActiveTargetChangedHandler), send, args);
            return;
         }

         ComboBoxTool tool = GetActiveTargetMenuTool();
         // With a combo and an active target, only the selection changes; if either is missing,
         // the combo is rebuilt instead, which also handles a cleared target.
         if ((tool != null) && (this.ProjectWindow.ActiveTarget != null))
         {
            tool.Value = ((Target)this.ProjectWindow.ActiveTarget).TargetID;
         }
         else
         {
            PopulateTargetsCombo();
         }
         // Open documents and customization windows are closed on every target switch, and a
         // FileManagerTree selection manager then refreshes its nodes.
         CloseAllDocuments();
         CloseCustomizationWindows();
         if (this.DocumentSelectionManager is FileManagerTree)
         {
            (this.DocumentSelectionManager as FileManagerTree).UpdateNodes();
         }
      }
      #endregion

      /// <summary>
      /// Keeps an open progress dialog positioned with the window; with no batch running it does
      /// nothing.
      /// </summary>
      private void MoveHandler(object sender, EventArgs e)
      {
         if (mProgressDialog != null)
         {
            mProgressDialog.UpdatePosition();
         }
      }

      private void ResizeHandler(object sender, EventArgs e)
      {
         if (mProgressDialog != null)
         {
            mProgressDialog.UpdatePosition();
         }
      }

      /// <summary>
      /// Lets the property-change handler call itself again on the UI thread.
      /// </summary>
      private delegate void SubObjectPropertyChangedDelegate(PropertyChangeInfo changeInfo);

      /// <summary>
      /// Marshals to the UI thread with a blocking Invoke. The combo is rebuilt only when a
      /// target's Name changes, because that is its display text, or when the manager's Targets
      /// collection changes; every other property change is ignored.
      /// </summary>
      private void TargetManager_SubObjectPropertyChanged(PropertyChangeInfo changeInfo)
      {
         if (this.ProjectWindow.InvokeRequired)
         {
            SubObjectPropertyChangedDelegate d = new SubObjectPropertyChangedDelegate(TargetManager_SubObjectPropertyChanged);
            this.ProjectWindow.Invoke(d, new object[] { changeInfo });
            return;
         }

         if (changeInfo.PropertyID is TargetPropertyID)
         {
            if ((TargetPropertyID)changeInfo.PropertyID == TargetPropertyID.Name)
            {
               PopulateTargetsCombo();
            }
         }
         else if (changeInfo.PropertyID is TargetManagerPropertyID)
         {
            if ((TargetManagerPropertyID)changeInfo.PropertyID == TargetManagerPropertyID.Targets)
            {
               PopulateTargetsCombo();
            }
         }
      }

      #region Toolbar Helper Methods
      /// <summary>
      /// A saved layout is used only if the file exists, parses and carries a version equal to
      /// ToolbarPrefVersion; any exception while reading is swallowed. In every other case
      /// ResetToolbar runs, for example when the saved version differs. Then transient tools are
      /// stripped, the background color is set and the target combo and window list are hooked.
      /// </summary>
      public virtual void LoadToolbar()
      {
         lock (mSyncRoot)
         {
            bool layoutLoaded = false;

            string toolbarprefFile = this.ToolbarPrefFile;

            if (!string.IsNullOrEmpty(toolbarprefFile))
            {
               string filename = Path.Combine(SyveTiaContainerApplication.GetService<PublisherPreferences>().ApplicationPreferencesDirectory, toolbarprefFile);

               if (LongPathIO.FileExists(filename))
               {
                  try
                  {
                     DataDocument doc = new DataDocument(filename);

                     if (doc.Version.Equals(this.ToolbarPrefVersion))
                     {
                        this.ProjectWindow.ToolbarManager.LoadFromXml(doc.Stream);
                        layoutLoaded = true;
                     }
                  }
                  catch
                  {
                     //ignore - we'll just use the default layout
                  }
               }
            }

            if (!layoutLoaded)
            {
               ResetToolbar();
            }

            // Removes report and recent-project tools from whatever layout was loaded; SaveToolbar
            // does the same before writing, so such tools are never kept between sessions.
            RemoveTransientTools();

            ToolbarManager.Appearance.BackColor = System.Drawing.SystemColors.Control;

            InitializeActivateTargetTool();
            InitializeWindowListTool();
         }
      }

      /// <summary>
      /// Removes transient tools from the live toolbar, serializes the layout to a unique temp
      /// file, copies it into a versioned file in the preferences directory and deletes the temp
      /// file. Any error is ignored.
      /// </summary>
      public virtual void SaveToolbar()
      {
         lock (mSyncRoot)
         {
            string toolbarprefFile = this.ToolbarPrefFile;
            if (!string.IsNullOrEmpty(toolbarprefFile))
            {
               try
               {
                  string tempFile = SyveTia.Common.IO.Path.Unique.GetUniqueTempFilePath();

                  RemoveTransientTools();

                  using (FileStream output = LongPathIO.OpenFile(tempFile, FileMode.Create))
                  {
                     this.ProjectWindow.ToolbarManager.SaveAsXml(output, true);
                     // Rewinds so WriteData reads the XML from its beginning and not from the end
                     // just written.
                     output.Position = 0;
                     DataDocument.WriteData(Path.Combine(SyveTiaContainerApplication.GetService<PublisherPreferences>().ApplicationPreferencesDirectory, toolbarprefFile), output, this.ToolbarPrefVersion);
                     output.Close();
                  }

                  LongPathIO.DeleteFile(tempFile);
               }
               catch
               {
                  //ignore and carry on - losing the preferences isn't a fatal error
               }
            }
         }
      }

      /// <summary>
      /// Tools are gathered in a separate list first so the Tools collection is not changed while
      /// it is being enumerated; each removed tool is then disposed.
      /// </summary>
      private void RemoveTransientTools()
      {
         List<ToolBase> transientTools = new List<ToolBase>();
         foreach (ToolBase tool in ToolbarManager.Tools)
         {
            if (IsTransientToolKey(tool.Key))
            {
               transientTools.Add(tool);
            }
         }

         foreach (ToolBase tool in transientTools)
         {
            ToolbarManager.Tools.Remove(tool);
            tool.Dispose();
         }
      }

      /// <summary>
      /// Examples, all ordinal and case-sensitive: "AllReports" and "report:Summary" are transient,
      /// "report:" alone is not because nothing follows the prefix, and null or empty keys are
      /// never transient.
      /// </summary>
      private static bool IsTransientToolKey(string key)
      {
         if (string.IsNullOrEmpty(key))
            return false;
         if (string.CompareOrdinal(key, "AllReports") == 0)
            return true;
         if (key.StartsWith("report:", StringComparison.Ordinal) && key.Length > "report:".Length)
            return true;

         return IsRecentProjectToolKey(key);
      }

      /// <summary>
      /// "RecentProject12" matches, while "RecentProject" (no suffix) and "RecentProjectA" (a
      /// non-digit) do not; char.IsDigit also accepts non-ASCII decimal digits.
      /// </summary>
      private static bool IsRecentProjectToolKey(string key)
      {
         if (!key.StartsWith("RecentProject", StringComparison.Ordinal))
            return false;

         string suffix = key.Substring("RecentProject".Length);
         if (suffix.Length == 0)
            return false;

         foreach (char ch in suffix)
         {
            if (!char.IsDigit(ch))
               return false;
         }

         return true;
      }

      /// <summary>
      /// With a null or empty default path, nothing happens and the current layout stays. An
      /// existing file is loaded, and a load error is ignored. A missing file resets the manager to
      /// its built-in state.
      /// </summary>
      public virtual void ResetToolbar()
      {
         lock (mSyncRoot)
         {
            string defaultToolbarPrefFile = this.DefaultToolbarPrefFile;
            if ((defaultToolbarPrefFile != null) && (defaultToolbarPrefFile != string.Empty))
            {
               if (LongPathIO.FileExists(defaultToolbarPrefFile))
               {
                  try
                  {
                     this.ToolbarManager.LoadFromXml(defaultToolbarPrefFile);
                  }
                  catch
                  {
                     //ignore - we'll use the programmatical default
                  }
               }
               else
               {
                  this.ToolbarManager.ResetState();
               }
            }
         }
      }
      #endregion

      //-------------------------------------

      #region Dock Pane Handlers
      private void LockdownPanes()
      {
         for (int i = 0; i < DockManager.DockAreas.Count; i++)
         {
            DockAreaPane dockArea = DockManager.DockAreas[i];

            for (int j = 0; j < dockArea.Panes.Count; j++)
            {
               DockablePaneBase dockablePane = dockArea.Panes[j];

               dockablePane.Settings.DoubleClickAction = PaneDoubleClickAction.AutoHide;
               if (dockArea.Key == "LeftDockAreaPane")
               {
                  dockablePane.Settings.AllowClose = DefaultableBoolean.False;
                  dockablePane.Settings.AllowFloating = DefaultableBoolean.False;
                  dockablePane.Settings.AllowPin = DefaultableBoolean.False;
               }
            }
         }
      }

      /// <summary>
      /// Follows the same rules as LoadToolbar: the saved dock file is used only if it exists,
      /// reads without error and matches DockPrefVersion; otherwise ResetDockLayout runs.
      /// </summary>
      public virtual void LoadDockLayout()
      {
         lock (mSyncRoot)
         {
            bool layoutLoaded = false;
            string dockPrefFile = this.DockPrefFile;

            if (!string.IsNullOrEmpty(dockPrefFile))
            {
               string filename = Path.Combine(SyveTiaContainerApplication.GetService<PublisherPreferences>().ApplicationPreferencesDirectory, dockPrefFile);

               if (LongPathIO.FileExists(filename))
               {
                  try
                  {
                     DataDocument doc = new DataDocument(filename);

                     if (doc.Version.Equals(this.DockPrefVersion))
                     {
                        this.DockManager.LoadFromXML(doc.Stream);
                        LockdownPanes();
                        layoutLoaded = true;
                     }
                  }
                  catch
                  {
                     //ignore - we'll just re-layout the defaults
                  }
               }
            }

            if (!layoutLoaded)
            {
               ResetDockLayout();
            }
         }
      }

      /// <summary>
      /// Serializes the dock layout into a unique temp file, rewinds it and copies it into a
      /// versioned file in the preferences directory; any failure is ignored.
      /// </summary>
      public virtual void SaveDockLayout()
      {
         lock (mSyncRoot)
         {
            string dockPrefFile = this.DockPrefFile;
            if (!string.IsNullOrEmpty(dockPrefFile))
            {
               try
               {
                  using (FileStream output = LongPathIO.OpenFile(SyveTia.Common.IO.Path.Unique.GetUniqueTempFilePath(), FileMode.Create))
                  {
                     this.DockManager.SaveAsXML(output);
                     output.Position = 0;
                     DataDocument.WriteData(Path.Combine(SyveTiaContainerApplication.GetService<PublisherPreferences>().ApplicationPreferencesDirectory, dockPrefFile), output, this.DockPrefVersion);
                  }
               }
               catch
               {
                  //ignore - losing the layout isn't a fatal error
               }
            }
         }
      }

      /// <summary>
      /// Acts only when the default path is set and the file exists; unlike ResetToolbar, it
      /// otherwise leaves the current dock layout unchanged, and a load error is swallowed.
      /// </summary>
      public virtual void ResetDockLayout()
      {
         lock (mSyncRoot)
         {
            string defaultDockPrefFile = this.DefaultDockPrefFile;
            if ((defaultDockPrefFile != null) && (defaultDockPrefFile != string.Empty) && LongPathIO.FileExists(defaultDockPrefFile))
            {
               try
               {
                  DockManager.LoadFromXML(defaultDockPrefFile);
                  LockdownPanes();
               }
               catch
               {
                  //ignore - this will be handled by main window layout
               }
            }
         }
      }
      #endregion

      //-------------------------------------

      #region Miscellaneous
      public virtual void HandleHelp(ISyveTiaHelp help, HelpEventArgs hevent)
      {
         // Events already marked handled are left alone. When the active MDI child implements
         // IDocumentUI, the method returns without marking the event handled, so the child can
         // show its own help; otherwise it shows the project window help topic and marks the event
         // handled.
         lock (mSyncRoot)
         {
            if (!hevent.Handled)
            {
               // If the active window is document UI, let it handle its own help
               if (m_ProjectWindow.ActiveMdiChild is IDocumentUI)
               {
                  return;
               }

               ResourceUtil.DisplayDockableHelp(m_ProjectWindow, help, HelpTopics.ProjectWindow);
               hevent.Handled = true;
            }
         }
      }
      #endregion
   }
}
