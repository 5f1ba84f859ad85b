/*
 * Window behavior for ".wrp" projects. It builds three docked panes: a file manager tree, an
 * inspector tree that follows its selection, and a log. It also registers the window's commands
 * and keeps those panes bound to the current project. LoadCommands passes the pane controls to
 * several commands, so it depends on LoadDockLayout having created them through AddControls first.
 * On a project change the trees are detached, then attached to the new project's group manager,
 * and a pending stationery synchronization is offered once the window is visible. While a generate
 * or report task runs, the log pane receives the project's logger, and a completion with logged
 * errors is turned into a failure carrying an error summary.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SyveTia.Common;
using SyveTia.Common.InfragisticsNA;
using SyveTia.Common.InfragisticsNA.DockManager;
using SyveTia.Common.CommandManager;

using Infragistics.Win;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinToolbars;

using SyveTia.Publish.UserInterface.Controls;
using SyveTia.Publish.UserInterface.Resources;
using SyveTia.Publish.UserInterface.Commands;
using SyveTia.Publish.Core;
using SyveTia.Publish.Core.Project;
using SyveTia.Publish.Core.Tasks;

namespace SyveTia.Publish.UserInterface.Dialogs
{
   [ProjectWindowBehavior(".wrp")]
   public class WrpBehavior : ProjectWindowBehavior
   {
      //-----------------------------------------------------------------------
      private SyveTia.Publish.UserInterface.Controls.FileManagerExplorer m_FileManager;
      private SyveTia.Publish.UserInterface.Controls.LogControl m_LogControl;
      private SyveTia.Publish.UserInterface.Controls.InspectorTree m_FileInspector;
      /// <summary>
      /// Pane keys used both when the panes are created and by the display command. They are not
      /// what users see, because LocalizeDockPanes replaces the captions with strings from Strings.
      /// </summary>
      private readonly string FileManager = "File Manager";
      private readonly string OutputExplorer = "Selection Inspector";
      private static System.Version m_ToolbarPrefVersion = new System.Version(1, 5);
      private static System.Version m_DockPrefVersion = new System.Version(1, 2);
      /// <summary>
      /// Null until LoadCommands runs. Kept as a field so CheckProjectNeedsSync can hand the same
      /// configured command to the sync dialog.
      /// </summary>
      private SynchronizeCommand m_SyncCommand;

      //-----------------------------------------------------------------------
      protected override string ToolbarPrefFile
      {
         get
         {
            return "toolbar-wrp.pref";
         }
      }

      protected override Version ToolbarPrefVersion
      {
         get { return m_ToolbarPrefVersion; }
      }

      protected override string DefaultToolbarPrefFile
      {
         // The default layout file has the same name as ToolbarPrefFile but lives in the shared
         // DefaultSettingsFolder from PublisherPreferences.
         get { return System.IO.Path.Combine(SyveTiaContainerApplication.GetService<PublisherPreferences>().DefaultSettingsFolder, "toolbar-wrp.pref"); }
      }

      protected override string DockPrefFile
      {
         get { return "dockstate-wrp.pref"; }
      }

      protected override Version DockPrefVersion
      {
         get { return m_DockPrefVersion; }
      }

      protected override string DefaultDockPrefFile
      {
         get { return System.IO.Path.Combine(SyveTiaContainerApplication.GetService<PublisherPreferences>().DefaultSettingsFolder, "dockstate-wrp.pref"); }
      }

      public override IDocumentSelectionManager DocumentSelectionManager
      {
         // The file manager tree is the window's selection source; the inspector tree is wired to
         // the same object in AddControls.
         get { return m_FileManager; }
      }


      //-----------------------------------------------------------------------
      public override void Initialize(ProjectWindow projectWindow)
      {
         base.Initialize(projectWindow);
         // Subclasses call this first and then apply their own settings, as WrpHostBehavior does
         // with the icon.
         projectWindow.WindowKey = "WrpWindow";
      }

      protected override void ProjectChanging(object sender, EventArgs args)
      {
         // The trees are detached before the base call so they stop referring to the outgoing
         // project's group manager. The log is also emptied and its caption returned to the plain
         // label.
         m_FileManager.GroupManager = null;
         m_FileInspector.GroupManager = null;
         m_LogControl.Reset();
         DockManagerUtils.SetDockablePainCaption(DockManager, LogWindow, Strings.Log);
         base.ProjectChanging(sender, args);
      }

      protected override void ProjectChanged(object sender, EventArgs args)
      {
         // The base call comes first so Project refers to the new project. Project is null when
         // none is open, and in that case the panes stay detached.
         base.ProjectChanged(sender, args);
         if (Project != null)
         {
            m_FileManager.GroupManager = Project.GroupManager;
            m_FileInspector.GroupManager = Project.GroupManager;
            DockManagerUtils.SetDockablePainCaption(DockManager, LogWindow,
               string.Format(Strings.LogFor, Project.Name));
            // The sync dialog is shown with the window as its owner, so the check waits for the
            // Shown event when the window is not visible yet.
            if (ProjectWindow.Visible)
            {
               CheckProjectNeedsSync(); 
            }
            else
            {
               ProjectWindow.Shown += delegate
               {
                  CheckProjectNeedsSync();
               };
            }
            // The recent-project list is optional; the path is recorded only when that service is
            // registered.
            RecentProjectList recentProjectList = SyveTiaContainerApplication.GetService<RecentProjectList>();
            if (recentProjectList != null)
            {
               recentProjectList.Add(Project.Path);
            }
         }
      }
      //-----------------------------------------------------------------------

      public override void LoadDockLayout()
      {
         // The controls must exist before the base call loads the layout, since the panes need
         // them. Captions are set afterwards so they come from Strings whatever the loaded layout
         // held.
         AddControls();
         base.LoadDockLayout();
         LocalizeDockPanes();
      }

      public override void ResetDockLayout()
      {
         base.ResetDockLayout();
         LocalizeDockPanes();
      }

      //-----------------------------------------------------------------------
      public override void LoadToolbar()
      {
         // The extra tools are added after the base call and before LocalizeMenu, so the captions
         // of those added tools are translated too. ResetToolbar repeats the same sequence.
         base.LoadToolbar();
         InitializeLocalDeployTargetsTool();
         InitializeHostedTools();
         LocalizeMenu();
      }

      public override void ResetToolbar()
      {
         base.ResetToolbar();
         InitializeLocalDeployTargetsTool();
         InitializeHostedTools();
         LocalizeMenu();
      }

      /// <summary>
      /// Hook run after every toolbar load or reset; WrpHostBehavior uses it to add its stationery
      /// tool.
      /// </summary>
      protected virtual void InitializeHostedTools()
      {
         // Intentionally blank, override in other behavior
      }

      /// <summary>
      /// The default open command has no default extension and offers the project filter plus an
      /// all-files filter. WrpHostBehavior replaces it with one built from the project extensions.
      /// </summary>
      protected virtual OpenCommand CreateOpenCommand(ProjectWindow window)
      {
         return new OpenCommand(window, string.Empty,
            Strings.RedstoneProjectFilter,
            Strings.AllFilesFilter);
      }

      public override void LoadCommands()
      {
         ICommandManager commandManager = ProjectWindow.CommandManager;
         ProjectWindow projectWindow = ProjectWindow;
         commandManager.AddInvoker(new SyveTia.Publish.UserInterface.Commands.ProjectCommands(projectWindow));
         commandManager.AddInvoker(new SyveTia.Publish.UserInterface.Commands.FileManagerCommands(projectWindow, m_FileManager));
         commandManager.AddInvoker(new SyveTia.Publish.UserInterface.Commands.ViewCommands(projectWindow));
         commandManager.AddInvoker(new SyveTia.Publish.UserInterface.Commands.HelpMenuCommands(projectWindow));
         commandManager.AddInvoker(new SyveTia.Publish.UserInterface.Commands.FormatCommands(projectWindow));
         commandManager.AddInvoker(new SyveTia.Publish.UserInterface.Commands.DeployCommand(projectWindow));
         commandManager.AddInvoker(new SyveTia.Publish.UserInterface.Commands.LocalDeployTargetsCommand());
         commandManager.AddInvoker(CreateOpenCommand(projectWindow));
         commandManager.AddInvoker(new SyveTia.Publish.UserInterface.Commands.CloseProjectCommand(projectWindow));
         commandManager.AddInvoker(new SyveTia.Publish.UserInterface.Commands.CloseCommand(projectWindow));
         commandManager.AddInvoker(new SyveTia.Publish.UserInterface.Commands.RecentProjectCommands(projectWindow));
         commandManager.AddInvoker(new SyveTia.Publish.UserInterface.Commands.ReportCommands(projectWindow));
         commandManager.AddInvoker(new SyveTia.Publish.UserInterface.Commands.ExploreCommand(m_FileManager));
         commandManager.AddInvoker(new SyveTia.Publish.UserInterface.Commands.ExploreCommand(m_FileInspector));
         // The sync command writes to the log pane and keeps the stationery filter; the same
         // instance is later given to AskSynchronizeDialog.
         m_SyncCommand = new SyveTia.Publish.UserInterface.Commands.SynchronizeCommand(projectWindow);
         m_SyncCommand.StationeryFilter = Strings.StationeryOrProjectFilter;
         m_SyncCommand.LoggerView = m_LogControl;
         commandManager.AddInvoker(m_SyncCommand);
         // For this project type, conditions, variables and cross references are scanned, but
         // styles are not.
         ScanCommands scanCommands = new ScanCommands(projectWindow);
         scanCommands.ScanConditions = true;
         scanCommands.ScanStyles = false;
         scanCommands.ScanVariables = true;
         scanCommands.ScanXrefs = true;
         commandManager.AddInvoker(scanCommands);
         AddDisplayCommands();
         // This runs last because the Start Page command is looked up by name among the commands
         // already registered.
         if (GuiPreferences.DisplayStartPage)
         {
            CommandManager.Commands["Start Page"].Execute();
         }
      }

      protected override void OnProjectTaskCompleted(ProjectTaskCompletedEventArgs eventArgs)
      {
         ProjectTaskCompletedEventArgs args = eventArgs;
         // Only generate and report tasks are rewritten; every other task's arguments pass to the
         // base unchanged.
         if (eventArgs.Task is GenerateTask || eventArgs.Task is ReportTask)
         {
            // Example: with 3 logged errors, the message is ErrorReportFormat(3), followed by a
            // blank line and the task result text when that text is non-empty. The status is
            // forced to Failure whatever the task reported.
            if (m_LogControl.ErrorCount > 0)
            {
               string mainMessage = Publish.Core.Resources.Strings.ErrorReportFormat(m_LogControl.ErrorCount);
               // The null check and the text both come from Task.Result.
               string extraDetails = eventArgs.Task.Result != null ? eventArgs.Task.Result.ToString() : string.Empty;
               string messageToDisplay = string.IsNullOrEmpty(extraDetails)
                  ? mainMessage
                  : mainMessage + System.Environment.NewLine + System.Environment.NewLine + extraDetails;
               args = new ProjectTaskCompletedEventArgs(eventArgs.Task, ProjectTaskStatus.Failure, messageToDisplay);
            }
            // The logger is cleared whether or not errors were found; OnProjectTaskStarted
            // attaches it again for the next generate or report task.
            m_LogControl.Logger = null;
         }
         base.OnProjectTaskCompleted(args);
      }

      protected override void OnProjectTaskStarted(ProjectTaskEventArgs eventArgs)
      {
         if (eventArgs.Task is GenerateTask || eventArgs.Task is ReportTask)
         {
            // BeginInvoke queues this work on the window's thread, so the log reset, logger hookup
            // and pane display happen after this method and the base call return.
            ProjectWindow.BeginInvoke(new MethodInvoker(delegate
            {
               m_LogControl.Reset();
               m_LogControl.Logger = Project.Logger;
               DockManagerUtils.DisplayDockedPane(ProjectWindow.DockManager, LogWindow);
            }));
         }
         base.OnProjectTaskStarted(eventArgs);
      }

      /// <summary>
      /// Creates new controls and dock areas on every call. Only LoadDockLayout calls it, before
      /// the base layout load.
      /// </summary>
      protected void AddControls()
      {
         ProjectWindow projectWindow = ProjectWindow;

         m_FileManager = new FileManagerExplorer(projectWindow);
         m_FileManager.Name = "m_FileManager";
         m_FileManager.AllowDrop = false;
         m_FileManager.HideSelection = false;
         m_FileManager.Override.AllowDelete = DefaultableBoolean.True;
         m_FileManager.Override.LabelEdit = DefaultableBoolean.True;
         m_FileManager.Override.NodeSpacingBefore = 1;
         m_FileManager.Override.NodeSpacingAfter = 1;
         // Extended selection allows several nodes to be selected at once. Editing labels and
         // deleting nodes are enabled on the file manager only.
         m_FileManager.Override.SelectionType = SelectType.Extended;
         projectWindow.ToolbarManager.SetContextMenuUltra(m_FileManager, "DocumentManagerContextMenu");
         projectWindow.AddStatusReporter(m_FileManager, m_FileManager);

         m_FileInspector = new InspectorTree(projectWindow);
         m_FileInspector.Name = "m_FileInspector";
         m_FileInspector.HideSelection = false;
         m_FileInspector.Override.NodeSpacingBefore = 1;
         m_FileInspector.Override.NodeSpacingAfter = 1;
         m_FileInspector.Override.SelectionType = SelectType.Extended;
         // Linking the inspector to the file manager makes it show details for the file manager's
         // selection.
         m_FileInspector.SelectionManager = m_FileManager;
         projectWindow.ToolbarManager.SetContextMenuUltra(m_FileInspector, "InspectorContextMenu");
         projectWindow.AddStatusReporter(m_FileInspector, m_FileInspector);

         m_LogControl = new SyveTia.Publish.UserInterface.Controls.LogControl();
         // The log has no logger until a generate or report task starts.
         m_LogControl.Logger = null;
         m_LogControl.Name = "m_LogControl";

         //
         // Left dock area
         //
         DockAreaPane leftArea = new DockAreaPane(DockedLocation.DockedLeft, "LeftDockAreaPane");
         DockableControlPane projectManagerPane = new DockableControlPane(FileManager);

         projectManagerPane.Text = Strings.DocumentManager;
         projectManagerPane.Settings.Appearance.Image = Icons.Group;
         projectManagerPane.Control = m_FileManager;
         projectManagerPane.OriginalControlBounds = new Rectangle(98, 12, 121, 97);
         projectManagerPane.Size = new Size(100, 100);

         DockableControlPane outputExplorerPane = new DockableControlPane(OutputExplorer);

         outputExplorerPane.Text = Strings.OutputExplorer;
         outputExplorerPane.Settings.Appearance.Image = Icons.OutputExplorer;
         outputExplorerPane.Control = m_FileInspector;
         outputExplorerPane.OriginalControlBounds = new Rectangle(98, 115, 121, 97);
         outputExplorerPane.Size = new Size(100, 100);

         // Bottom dock area
         DockAreaPane bottomArea = new DockAreaPane(DockedLocation.DockedBottom, "BottomDockAreaPane");
         // The log pane uses the base class's LogWindow key, which the caption and display helpers
         // in this class also use.
         DockableControlPane logWindow = new DockableControlPane(ProjectWindowBehavior.LogWindow);

         logWindow.Text = Strings.Log;
         logWindow.Settings.Appearance.Image = Icons.LogWindow;

         leftArea.Panes.AddRange(new DockablePaneBase[] { projectManagerPane, outputExplorerPane });
         leftArea.Size = new System.Drawing.Size(95, 232);
         projectWindow.DockManager.DockAreas.AddRange(new DockAreaPane[] { leftArea, bottomArea });

         // The bottom area shows its panes as tabs; the log is its only pane here.
         bottomArea.ChildPaneStyle = ChildPaneStyle.TabGroup;
         logWindow.Control = m_LogControl;
         logWindow.OriginalControlBounds = new Rectangle(221, 76, 248, 80);
         bottomArea.Panes.AddRange(new DockablePaneBase[] { logWindow });
      }


      private void AddDisplayCommands()
      {
         ProjectWindow projectWindow = ProjectWindow;
         ICommandManager commandManager = projectWindow.CommandManager;
         DisplayDockedPaneCommand display = new DisplayDockedPaneCommand(projectWindow);
         // This controls the fly-out menu, so it always has English labels.
         display.AddCommand("File Manager", FileManager);
         display.AddCommand("Selection Inspector", OutputExplorer);
         display.AddCommand("Log Window", LogWindow);
         commandManager.AddInvoker(display);
      }


      private void LocalizeDockPanes()
      {
         DockManagerUtils.SetDockablePainCaption(ProjectWindow.DockManager, FileManager, Strings.DocumentManager);
         DockManagerUtils.SetDockablePainCaption(ProjectWindow.DockManager, OutputExplorer, Strings.OutputExplorer);
         DockManagerUtils.SetDockablePainCaption(ProjectWindow.DockManager, LogWindow, Strings.Log);
      }


      private void LocalizeMenu()
      {
         // Captions are looked up in this assembly's Menubar resources, using each tool's key as
         // the resource name.
         System.Resources.ResourceManager resource
            = new System.Resources.ResourceManager
                 ("SyveTia.Publish.UserInterface.Resources.Menubar", System.Reflection.Assembly.GetExecutingAssembly());
         foreach (ToolBase tool in ProjectWindow.ToolbarManager.Tools)
         {
            String key = tool.Key;
            try
            {
               string caption = resource.GetString(key);
               // A missing or empty entry leaves the tool's current caption unchanged.
               if (!string.IsNullOrEmpty(caption))
               {
                  tool.SharedProps.Caption = caption;
               }
            }
            catch (Exception)
            {
               // Ignore, just leave it in English
            }
         }
         // Frees the resource sets the lookup loaded once every tool has been processed.
         resource.ReleaseAllResources();
      }


      /// <summary>
      /// Determines if project needs to be synchronized and asks if user would like to synchronize project. 
      /// </summary>
      private void CheckProjectNeedsSync()
      {
         try
         {
            // The window is left as it is when the project reports no need to synchronize.
            if (!Project.NeedsSynchronization)
            {
               return;
            }
            AskSynchronizeDialog dialog = new AskSynchronizeDialog(ProjectWindow, m_SyncCommand);
            dialog.Description = string.Format(Publish.Core.Resources.Strings.StationeryModified, Project.Origin.File);
            // The stationery path stored in the project is resolved against the project's own path
            // before it is given to the dialog.
            dialog.StationeryFile = FileUtil.GetAbsoluteFrom(Project.Origin.File, Project.Path, System.IO.FileAttributes.Normal);
            dialog.Filter = Strings.StationeryOrProjectFilter;
            // Show does not block, so the toolbar is disabled after it returns while the dialog
            // stays open.
            dialog.Show(ProjectWindow);
            ProjectWindow.ToolbarManager.Enabled = false;

         }
         catch (UnauthorizedAccessException)
         {
         }
         catch (System.IO.IOException)
         {
         } 
      }

      /// <summary>
      /// The inspector is tested first. A topic is chosen only when the help point falls over a
      /// control that also contains focus. The base handler is called even after Handled is set.
      /// </summary>
      public override void HandleHelp(ISyveTiaHelp help, HelpEventArgs hevent)
      {
         Point controlPosition = hevent.MousePos;
         string helpKey = string.Empty;
         if (m_FileInspector.Bounds.Contains(m_FileInspector.PointToClient(controlPosition)) && m_FileInspector.ContainsFocus)
         {
            helpKey = HelpTopics.OutputExplorer;
         }
         else if (m_FileManager.Bounds.Contains(m_FileManager.PointToClient(controlPosition)) && m_FileManager.ContainsFocus)
         {
            helpKey = HelpTopics.DocumentManager;
         }

         if (!string.IsNullOrEmpty(helpKey))
         {
            hevent.Handled = true;
            ResourceUtil.DisplayDockableHelp(ProjectWindow, help, helpKey);
         }
         base.HandleHelp(help, hevent);
      }

   }
}
