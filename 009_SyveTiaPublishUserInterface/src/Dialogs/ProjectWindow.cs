/*
 * A Windows Forms MDI window that hosts one Project at a time and hands most of its user interface
 * to a ProjectWindowBehavior. The constructor picks the behavior type by file extension, creates
 * it, and has it load the dock layout, toolbar and commands. Assigning Project runs SetProject,
 * which raises ProjectChanging, clears the active target, builds a preview target, selects the
 * first format target and raises ProjectChanged. The active target is published as container-wide
 * FormatTarget and IUriMapper services and republished on every activation. Child controls are
 * sited on the window, so their service requests reach its GetService override. Closing saves the
 * layout, closes the project and documents, and clears the static active-window reference.
 */
namespace SyveTia.Publish.UserInterface.Dialogs
{
   using System;
   using System.ComponentModel;
   using System.ComponentModel.Design;
   using System.Data;
   using System.Drawing;
   using System.Windows.Forms;
   using SyveTia.Common;
   using SyveTia.Common.CommandManager;
   using SyveTia.Common.InfragisticsNA.Components;
   using SyveTia.Common.Logging;
   using SyveTia.Common.WinUI;
   using SyveTia.Common.WinUI.MessageBoxEx;
   using SyveTia.Common.Xml.Resolver;
   using SyveTia.Publish.Core;
   using SyveTia.Publish.Core.Format;
   using SyveTia.Publish.Core.Project;
   using SyveTia.Publish.UserInterface.Controls;
   using StatusChangedHandler = SyveTia.Publish.UserInterface.Controls.StatusChangedHandler;
   using SyveTia.Publish.UserInterface.Resources;
   using SyveTia.Publish.UserInterface.Services;
   using Infragistics.Win.UltraWinToolbars;
   using Infragistics.Win.UltraWinTabbedMdi;
   using Infragistics.Win.UltraWinStatusBar;
   using Infragistics.Win;
   using Infragistics.Win.UltraWinDock;

   /// <summary>
   /// Displays a project.
   /// </summary>
   public class ProjectWindow
      : BaseWindow
      , System.ComponentModel.ISite
      , System.IServiceProvider
      , IProjectWindow
      , IDocumentUI
      ,IStatusDisplay
   {
      /// <summary>
      /// The open project, or null. Changes go through SetProject, except in OnClosing, which
      /// clears the field directly before resetting the target.
      /// </summary>
      private Project m_Project;
      /// <summary>
      /// The selected publish target. The ActiveTarget setter stores it only when it is in the
      /// current project's FormatTargets. While it is set, it is also registered as the
      /// FormatTarget service.
      /// </summary>
      private FormatTarget mActiveTarget;
      /// <summary>
      /// Built from the first preview format for pro projects. It is cleared when the project
      /// becomes null or the window closes; other projects leave it unchanged.
      /// </summary>
      private FormatTarget m_PreviewFormatTarget;

      /// <summary>
      /// Wraps the toolbars manager, so InitializeComponent must run first. It is set to null when
      /// the window closes, which is what stops Application_Idle from refreshing commands.
      /// </summary>
      private UltraToolbarCommandManager m_CommandManager;
      // The thread that made the window, whose Idle refreshes its commands.
      private readonly System.Threading.Thread m_Thread = System.Threading.Thread.CurrentThread;
      /// <summary>
      /// Tracks the documents opened inside this window. GetService hands it out as
      /// IDocumentRegistry, and OnClosing closes every document it holds.
      /// </summary>
      private DocumentRegistry m_DocumentRegistry;
      /// <summary>
      /// The behavior chosen by file extension. Layout, toolbar, help, selection and customization
      /// requests are passed to it.
      /// </summary>
      private ProjectWindowBehavior m_Behavior;
      /// <summary>
      /// Shared by all project windows. It holds the window most recently activated and is cleared
      /// only when that same window closes.
      /// </summary>
      private static ProjectWindow s_ActiveProjectWindow;

      #region Constructors
      /// <summary>
      /// Initializes a new instance of the <see cref="ProjectWindow"/> class.
      /// </summary>
      /// <param name="extension">The extension of the project being displayed.</param>
      public ProjectWindow(string extension) : base()
      {
         //add it to the container so that it can be cleaned up on exit if the user forgets to close the project window before exiting the app.
         PublisherApplication.Application.Add(this);
         // Logging happens before InitializeComponent, so the message appears before any control
         // is built.
         Log.User.Info(UserInterface.Resources.Strings.LoadingGUI);
         // Must run before the next line, because it creates m_ToolbarsManager, which the command
         // manager wraps.
         this.InitializeComponent();
         m_CommandManager = new UltraToolbarCommandManager(m_ToolbarsManager);
         m_DocumentRegistry = new DocumentRegistry(this);
         // Returns null when no behavior is registered for the extension. The constructor then
         // throws instead of building a window without a behavior.
         Type displayType = ProjectWindowBehaviorRegistry.Instance.Find(extension);

         if (displayType == null)
         {
            throw new ArgumentNullException();
         }
         try
         {
            // The `as` cast gives null when the registered type is not a ProjectWindowBehavior.
            // Any exception thrown while creating the instance is replaced by the
            // ArgumentException below.
            m_Behavior = Activator.CreateInstance(displayType) as ProjectWindowBehavior;
         }
         catch (Exception /*ex*/)
         {
            throw new ArgumentException("Unable to create a display for file type.");
         }
         // Initialize receives the window before the load calls run, so the behavior can reach the
         // managers. The load order is dock layout, then toolbar, then commands.
         m_Behavior.Initialize(this);
         m_Behavior.LoadDockLayout();
         m_Behavior.LoadToolbar();
         m_Behavior.LoadCommands();
         // Application_Idle is removed again in Dispose. Until then, every idle pass may refresh
         // the commands.
         System.Windows.Forms.Application.Idle += new EventHandler(Application_Idle);
      }
      #endregion

      #region Dispose
      protected override void Dispose(bool disposing)
      {
         if (disposing)
         {
            // Removal works with a new delegate instance because delegates compare equal by target
            // and method.
            System.Windows.Forms.Application.Idle -= new EventHandler(Application_Idle);
            // Matches the Add in the constructor, so the application container no longer holds
            // this window.
            PublisherApplication.Application.Remove(this);
            if (components != null) components.Dispose();
            // Clearing these fields makes later idle callbacks do nothing, because
            // Application_Idle checks m_CommandManager.
            m_CommandManager = null;
            m_DocumentRegistry = null;
            m_Behavior = null;
         }
         base.Dispose(disposing);
      }
      #endregion

      #region Properties
      /// <summary>
      /// Gets the current project open in this project window.
      /// </summary>
      /// <value>The current project.</value>
      [Browsable(false)]
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      public Project Project
      {
         get
         {
            return m_Project;
         }
         set
         {
            // SetProject does nothing when the same reference is assigned, so setting the current
            // project again raises no events.
            SetProject(value);
         }
      }

      public FormatTarget PreviewFormatTarget { get { return m_PreviewFormatTarget; } }

      /// <summary>
      /// Gets the currently active format publish target configured for the project.
      /// </summary>
      /// <value>The active target.</value>
      public FormatTarget ActiveTarget
      {
         get
         {
            FormatTarget target = null;

            // Returns null whenever no project is open, even if mActiveTarget still holds a value.
            if ((m_Project != null) && (mActiveTarget != null))
            {
               target = mActiveTarget;
            }
            return target;
         }
         set
         {
            //remove the existing service.
            SyveTiaContainerApplication.RemoveService<FormatTarget>();
            SyveTiaContainerApplication.RemoveService<IUriMapper>();

            // There are three cases. Null clears the target and resets the project's targets, but
            // only if a target was active. A target in the project's list becomes active and is
            // published. Anything else clears the target without resetting targets or publishing
            // services.
            if (value == null)
            {
               if (mActiveTarget != null)
               {
                  SyveTiaContainerApplication.RemoveService<FormatTarget>();
                  SyveTiaContainerApplication.RemoveService<IUriMapper>();
                  m_Project.TargetManager.ResetTargets();
                  mActiveTarget = null;
                  RaiseActiveTargetChangedEvent(null);
               }
            }
            else if ((m_Project != null) && m_Project.TargetManager.FormatTargets.Contains(value))
            {
               // The order is store, reset targets, publish services, raise the event. Handlers of
               // ActiveTargetChanged can therefore already resolve the new FormatTarget and
               // IUriMapper from the container.
               mActiveTarget = value;
               m_Project.TargetManager.ResetTargets();

               SyveTiaContainerApplication.AddService<FormatTarget>(mActiveTarget);
               // The URI mapper comes from the target's engine transform manager, so it changes
               // whenever the target changes.
               SyveTiaContainerApplication.AddService<IUriMapper>(mActiveTarget.EngineTarget.TransformManager.UriMapper);

               RaiseActiveTargetChangedEvent(mActiveTarget);
            }
            else if (mActiveTarget != null)
            {
               // Reached when the value is not one of the project's targets, or when no project is
               // open. Only the field and the event are cleared.
               mActiveTarget = null;
               RaiseActiveTargetChangedEvent(null);
            }
         }
      }

      /// <summary>
      /// Gets the toolbar manager.
      /// </summary>
      /// <value>The toolbar manager.</value>
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      public UltraToolbarsManager ToolbarManager
      {
         get
         {
            return m_ToolbarsManager;
         }
      }

      internal UltraTabbedMdiManager MdiManager
      {
         get
         {
            return m_TabbedMdiManager;
         }
      }

      /// <summary>
      /// Gets the dock manager.
      /// </summary>
      /// <value>The dock manager.</value>
      [Browsable(true)]
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      public UltraDockManager DockManager
      {
         get
         {
            return m_DockManager;
         }
      }

      public IDocumentSelectionManager DocumentSelectionManager
      {
         get
         {
            // Passes the request to the behavior. m_Behavior is null after Dispose.
            return m_Behavior.DocumentSelectionManager;
         }
      }
      #endregion

      #region Public static methods
      /// <summary>
      /// Gets the active project window.
      /// </summary>
      /// <value>The active project window.</value>
      public static ProjectWindow ActiveProjectWindow
      {
         get
         {
            // Static, so it is shared by every project window in the process.
            return s_ActiveProjectWindow;
         }
      }
      #endregion

      #region Public methods
      #region Events

      /// <summary>
      /// Backing delegate for ProjectChanged. OnProjectChanged invokes it after the new project is
      /// stored.
      /// </summary>
      private event EventHandler m_ProjectChangedEvent;
      /// <summary>
      /// Event occurs when the project changes.
      /// </summary>
      public event EventHandler ProjectChanging
      {
         add
         {
            // ProjectChanging is raised by OnProjectChanging while m_Project still holds the old
            // project.
            m_ProjectChangingEvent += value;
         }
         remove
         {
            m_ProjectChangingEvent -= value;
         }
      }
      /// <summary>
      /// Event occurs when the project changes.
      /// </summary>
      public event EventHandler ProjectChanged
      {
         add
         {
            m_ProjectChangedEvent += value;
         }
         remove
         {
            m_ProjectChangedEvent -= value;
         }
      }
      /// <summary>
      /// Backing delegate for ProjectChanging.
      /// </summary>
      private event EventHandler m_ProjectChangingEvent;

      /// <summary>
      /// Raised with a null target when the target is cleared, and with the new target when one is
      /// selected.
      /// </summary>
      public event TargetEventHandler ActiveTargetChanged
      {
         add
         {
            mActiveTargetChangedEvent += value;
         }
         remove
         {
            mActiveTargetChangedEvent -= value;
         }
      }
      private event TargetEventHandler mActiveTargetChangedEvent;
      #endregion
      #endregion

      #region Protected methods
      /// <summary>
      /// Sets the project.
      /// </summary>
      /// <param name="project">The project.</param>
      private void SetProject(Project project)
      {
         // The comparison is by reference. Example: assigning the open project again skips every
         // step, including both events.
         if (m_Project != project)
         {
            // Raised before m_Project changes, so handlers still see the old project. This call
            // also unhooks ProjectClosing from the old project.
            OnProjectChanging(project);
            // Clears the target and its services while the old project is still stored, so
            // ResetTargets runs on the project that owns the target.
            ActiveTarget = null;

            m_Project = project;

            if (m_Project == null)
            {
               m_PreviewFormatTarget = null;
            }
            else if (m_Project.IsProProject)
            {
               // Only the first FormatInfo is used, because the loop breaks after it. If the
               // collection is empty, m_PreviewFormatTarget keeps its previous value.
               foreach (FormatInfo info in SyveTiaContainerApplication.GetService<PreviewFormatFactory>().GetFormatInfoCollection())
               {
                  m_PreviewFormatTarget = new FormatTarget("Preview", info, m_Project.TargetManager);
                  break;
               }
            }

            // Example: a new project with targets [A, B] gets A as its active target, which also
            // publishes A's services.
            if ((m_Project != null) && (ActiveTarget == null) && (Project.TargetManager.FormatTargets.Count > 0))
            {
               ActiveTarget = Project.TargetManager.FormatTargets[0];
            }
            // Subscribes to the new project's ProjectClosing, then raises ProjectChanged.
            OnProjectChanged();
         }
      }

      /// <summary>
      /// Called when a control is added to the collection.
      /// </summary>
      /// <param name="e">An <see cref="T:System.Windows.Forms.ControlEventArgs"/> that contains the event data.</param>
      protected override void OnControlAdded(ControlEventArgs e)
      {
         // Siting each child on the window sends its GetService calls through the ISite
         // implementation below to this window's GetService override.
         e.Control.Site = this;
         base.OnControlAdded(e);
      }

      /// <summary>
      /// Called when a control is removed from the collection.
      /// </summary>
      /// <param name="e">An <see cref="T:System.Windows.Forms.ControlEventArgs"/> that contains the event data.</param>
      protected override void OnControlRemoved(ControlEventArgs e)
      {
         // Detaches the removed control so it no longer resolves services through this window.
         e.Control.Site = null;
         base.OnControlRemoved(e);
      }

      /// <summary>
      /// Handles the Idle event of the Application control.
      /// </summary>
      /// <param name="sender">The source of the event.</param>
      /// <param name="e">The <see cref="T:System.EventArgs"/> instance containing the event data.</param>
      private void Application_Idle(object sender, EventArgs e)
      {
         // m_CommandManager is null once the window has closed, but Idle may still fire before
         // Dispose unsubscribes. Mono raises Idle for every thread's message loop (the splash
         // screen's too); the commands are refreshed on the window's own thread only.
         if (m_CommandManager != null && System.Threading.Thread.CurrentThread == m_Thread)
         {
            // Command states are left as they are while a project is busy. They are still
            // refreshed when no project is open.
            if ((m_Project == null) || (m_Project.Busy == false))
            {
               m_CommandManager.UpdateCommands();
            }
         }
      }

      /// <summary>
      /// Called when the project is changing.
      /// </summary>
      /// <param name="project">The project.</param>
      protected virtual void OnProjectChanging(Project project)
      {
         // Invoked before the project reference changes.
         if (m_ProjectChangingEvent != null)
         {
            m_ProjectChangingEvent(this, EventArgs.Empty);
         }
         // m_Project still holds the old project here. Unhooking the handler stops a project that
         // is later closed from clearing this window.
         if (m_Project != null)
         {
            m_Project.ProjectClosing -= ProjectClosing;
         }
      }

      /// <summary>
      /// Called when the project has changed.
      /// </summary>
      protected virtual void OnProjectChanged()
      {
         // The subscription always follows the current project, because the matching removal
         // happens in OnProjectChanging.
         if (m_Project != null)
         {
            m_Project.ProjectClosing += ProjectClosing;
         }
         if (m_ProjectChangedEvent != null)
         {
            m_ProjectChangedEvent(this, EventArgs.Empty);
         }
      }

      private void RaiseActiveTargetChangedEvent(FormatTarget target)
      {
         if (mActiveTargetChangedEvent != null)
         {
            // A null target tells handlers that no target is active.
            mActiveTargetChangedEvent(this, new TargetEventArgs(target));
         }
      }

      protected ToolBase GetTool(string toolKey)
      {
         ToolBase tool = null;
         // Checking the index first makes an unknown key return null instead of going to the
         // indexer.
         if (m_ToolbarsManager.Tools.IndexOf(toolKey) >= 0)
         {
            tool = m_ToolbarsManager.Tools[toolKey];
         }
         return tool;
      }

      /// <summary>
      /// Gets the root tool in the event this tool is from a popup menu.
      /// </summary>
      /// <param name="tool">The tool.</param>
      /// <returns>The root tool</returns>
      protected ToolBase GetRootTool(ToolBase tool)
      {
         // Looks up the tool by its key in its own manager's Tools collection, which returns the
         // root tool for a tool shown on a toolbar or popup menu.
         if (tool == null)
         {
            return null;
         }
         return tool.ToolbarsManager.Tools[tool.Key];
      }

      private void Reporter_StatusChanged(Component sender, StatusChangedEventArgs args)
      {
         // Status text is kept per sending component, so each reporter has its own entry.
         mStatusBar.SetStatusBarText(sender, args.Status);
      }

      /// <summary>
      /// Resets the Dockable windows to their default state.
      /// </summary>
      public void ResetDockState()
      {
         // The behavior owns the default dock layout.
         m_Behavior.ResetDockLayout();
      }

      /// <summary>
      /// Resets the Toolbars to their default state.
      /// </summary>
      public void ResetToolbar()
      {
         // The behavior owns the default toolbar layout.
         m_Behavior.ResetToolbar();
      }

      protected override void HandleHelp(ISyveTiaHelp help, HelpEventArgs hevent)
      {
         // Help requests are answered by the behavior for the hosted file type.
         m_Behavior.HandleHelp(help, hevent);
      }

      public void ResetCustomizationWindows()
      {
         // Only customization windows are closed here. Documents stay open.
         m_Behavior.CloseCustomizationWindows();
      }

      private void ProjectClosing(ProjectEventArgs args)
      {
         // Goes through the property, so the full SetProject sequence runs. That sequence also
         // unhooks this handler from the closing project.
         Project = null;
      }
      #endregion

      #region Internal methods
      public DocumentRegistry Documents
      {
         get
         {
            // Same registry that GetService returns for IDocumentRegistry.
            return m_DocumentRegistry;
         }
      }
      public ICommandManager CommandManager
      {
         get
         {
            // Null once the window has closed.
            return m_CommandManager;
         }
      }
      public bool CanHost(Project project)
      {
         // Compares behavior types exactly. If no behavior is registered for the extension, Find
         // gives null and the result is false.
         string ext = System.IO.Path.GetExtension(project.Path);

         return m_Behavior.GetType().Equals(ProjectWindowBehaviorRegistry.Instance.Find(ext));
      }

      /// <summary>
      /// Does nothing when the project's RuntimeVersion already matches the running version
      /// directory (ignoring case). Otherwise it may show a message or a SafeFormatVersionDialog,
      /// and it disables the toolbar for unsupported versions. It then stamps the running version
      /// and applies compatibility updates chosen from the original version values.
      /// </summary>
      public void HandleFormatVersion()
      {
         //displays the form version dialog if needed.
         if (string.Compare(Project.RuntimeVersion, PublisherApplication.Application.VersionDirectoryName, StringComparison.OrdinalIgnoreCase) != 0)
         {
            // Both values are captured first, because RuntimeVersion is overwritten below and
            // FormatVersion may be. The compatibility checks at the end need the values from
            // before those changes.
            string initialRuntimeVersion = Project.RuntimeVersion;
            string initialFormatVersion = Project.FormatVersion;

            // This branch handles a FormatVersion pinned to a value other than the current marker.
            if (string.Compare(Project.FormatVersion, Project.FormatVersionValueCurrent, StringComparison.OrdinalIgnoreCase) != 0)
            {
               // the setting for FormatVersion is a specific format version component that is now not available
               if (PublisherApplication.Application.LegacyFormatLibraryDirectoryPaths.ContainsKey(Project.FormatVersion))
               {
                  // ->configured to a specific version
                  if (PublisherApplication.Application.SupportedFormatLibrary(Project.FormatVersion))
                  {
                     // the required format version is at least the minimum required to be the running version.
                     PublisherMessageBoxService messageService = SyveTiaContainerApplication.GetService<PublisherMessageBoxService>();
                     // Informational only. The project is left unchanged, and nothing is shown if
                     // the message service is not registered.
                     if (messageService != null)
                     {
                        SyveTia.Common.WinUI.MessageBoxEx.MessageBox messageBox = messageService.CreateMessageBox("OverridesRequireSpecificVersion");
                        messageBox.Icon = MessageBoxExIcon.Information;
                        messageBox.Text = Strings.ProjectConfiguredToFormatVersionFormat(Project.FormatVersion);
                        messageBox.AddButton(MessageBoxExButtons.OK);
                        messageBox.Show(this);
                     }
                  }
                  else
                  {
                     // the running version is lower than the last supported version
                     SafeFormatVersionDialog safeFormatVersionDialog = new SafeFormatVersionDialog(Project, Strings.SafeUpgradeVersionUnsupportedFormat(Project.FormatVersion), this);
                     // Show returns at once, so the method carries on. Disabling the toolbar stops
                     // commands from running while the dialog is open.
                     safeFormatVersionDialog.Show(this);
                     ToolbarManager.Enabled = false;
                  }
               }
               else
               {
                  // project is configured to a specific version that isn't available for some reason
                  SafeFormatVersionDialog safeFormatVersionDialog = new SafeFormatVersionDialog(Project, Strings.SafeUpgradeRequiredVersionUnavailableFormat(PublisherApplication.Application.VersionDirectoryName, Project.FormatVersion), this);
                  // Same handling as above, used when the pinned version has no known library
                  // directory.
                  safeFormatVersionDialog.Show(this);
                  ToolbarManager.Enabled = false;
               }
            }
            else if (!(Project.OverridesAreCompatible()))
            {
               // project is set to auto detect, verify with all overrides if available
               if (string.Compare(Project.RuntimeVersion, Project.RuntimeVersionValueUnknown, StringComparison.OrdinalIgnoreCase) != 0)
               {
                  // we know the required version based on which overrides exist
                  if (PublisherApplication.Application.LegacyFormatLibraryDirectoryPaths.ContainsKey(Project.RuntimeVersion))
                  {
                     // The required version has a known library directory. Whether that library is
                     // supported decides between a notice and the upgrade dialog.
                     if (PublisherApplication.Application.SupportedFormatLibrary(Project.RuntimeVersion))
                     {
                        // the required format version is an available lower engine that should work
                        PublisherMessageBoxService messageService = SyveTiaContainerApplication.GetService<PublisherMessageBoxService>();
                        // After the notice, FormatVersion is set to the detected RuntimeVersion in
                        // memory. The project is not saved here.
                        if (messageService != null)
                        {
                           SyveTia.Common.WinUI.MessageBoxEx.MessageBox messageBox = messageService.CreateMessageBox("OverridesRequireSpecificVersion");
                           messageBox.Icon = MessageBoxExIcon.Information;
                           messageBox.Text = Strings.SafeUpgradeVersionAutomaticallySelectedFormat(PublisherApplication.Application.VersionDirectoryName, Project.RuntimeVersion);
                           messageBox.AddButton(MessageBoxExButtons.OK);
                           messageBox.Show(this);
                        }
                        // set the to the version required in memory, project will saved in memory later
                        Project.FormatVersion = Project.RuntimeVersion;
                     }
                     else
                     {
                        // the required format version is a lower engine that is not supported
                        // determine which version is responsible to producing the lower engine error
                        string versionToUpgradeTo = (Project.FormatVersion != Project.FormatVersionValueCurrent) ? Project.FormatVersion : Project.RuntimeVersion;
                        // The message names FormatVersion when it differs from the current marker,
                        // and RuntimeVersion otherwise.
                        SafeFormatVersionDialog safeFormatVersionDialog = new SafeFormatVersionDialog(Project, Strings.SafeUpgradeVersionUnsupportedFormat(versionToUpgradeTo), this);
                        safeFormatVersionDialog.Show(this);
                        ToolbarManager.Enabled = false;
                     }
                  }
                  else
                  {
                     // the required version is an unknown lower version
                     SafeFormatVersionDialog safeFormatVersionDialog = new SafeFormatVersionDialog(Project, Strings.SafeUpgradeCustomCodeRequiredVersionUnavailableFormat(PublisherApplication.Application.VersionDirectoryName, Project.RuntimeVersion), this);
                     // The required version has no known library directory, so only the upgrade
                     // dialog is left.
                     safeFormatVersionDialog.Show(this);
                     ToolbarManager.Enabled = false;
                  }
               }
               else
               {
                  // we don't know the required version, fallback to the user interface settings
                  SafeFormatVersionDialog safeFormatVersionDialog = new SafeFormatVersionDialog(Project, Strings.SafeUpgradeCustomCodeUnknownVersionFormat(PublisherApplication.Application.VersionDirectoryName), this);
                  // With RuntimeVersion unknown, the message can name only the running version.
                  safeFormatVersionDialog.Show(this);
                  ToolbarManager.Enabled = false;
               }
            }
            // Stamped after the checks above, so the next call with the same application version
            // skips the whole method.
            Project.RuntimeVersion = PublisherApplication.Application.VersionDirectoryName;

            // The condition holds when the original RuntimeVersion was unknown or sorts below
            // "2011.3" as ordinal text. The original FormatVersion must also be the current
            // marker, or sort below "2011.3" while the resulting FormatVersion is the current
            // marker or at or above "2011.3". Example: a project with an unknown runtime and the
            // current format marker gets both updates below.
            if (
                  ((string.Compare(initialRuntimeVersion, Project.RuntimeVersionValueUnknown, StringComparison.OrdinalIgnoreCase) == 0) || (string.Compare(initialRuntimeVersion, "2011.3", StringComparison.OrdinalIgnoreCase) < 0))
                  && (
                     (string.Compare(initialFormatVersion, Project.FormatVersionValueCurrent, StringComparison.OrdinalIgnoreCase) == 0) ||
                     ((string.Compare(initialFormatVersion, "2011.3", StringComparison.OrdinalIgnoreCase) < 0) &&
                     ((string.Compare(Project.FormatVersion, Project.FormatVersionValueCurrent, StringComparison.OrdinalIgnoreCase) == 0) || (string.Compare(Project.FormatVersion, "2011.3", StringComparison.OrdinalIgnoreCase) >= 0)))
                  )
               )
            {
               Project.Compatibility_TOCAutoDetect();
               Project.Compatibility_SplitPriorityUseTOCLevel();
            }

            // The same test with "2011.4" as the threshold. A project that passes both tests
            // receives all three compatibility updates.
            if (
                  ((string.Compare(initialRuntimeVersion, Project.RuntimeVersionValueUnknown, StringComparison.OrdinalIgnoreCase) == 0) || (string.Compare(initialRuntimeVersion, "2011.4", StringComparison.OrdinalIgnoreCase) < 0))
                  && (
                     (string.Compare(initialFormatVersion, Project.FormatVersionValueCurrent, StringComparison.OrdinalIgnoreCase) == 0) ||
                     ((string.Compare(initialFormatVersion, "2011.4", StringComparison.OrdinalIgnoreCase) < 0) &&
                     ((string.Compare(Project.FormatVersion, Project.FormatVersionValueCurrent, StringComparison.OrdinalIgnoreCase) == 0) || (string.Compare(Project.FormatVersion, "2011.4", StringComparison.OrdinalIgnoreCase) >= 0)))
                  )
               )
            {
               Project.Compatibility_ReverbSearch();
            }

            // Runs for every project that reaches this point, whatever its versions.
            Project.Compatibility_Plugins();
         }
      }
      #endregion
      #region IDocumentUI
      #region Properties
      string IDocumentUI.Text
      {
         get
         {
            return Text;
         }
      }
      string IDocumentUI.Path
      {
         get
         {
            // Empty rather than null when no project is open.
            if (m_Project != null)
            {
               return m_Project.Path;
            }
            else
            {
               return string.Empty;
            }
         }
      }
      string IDocumentUI.Key
      {
         get
         {
            // Uses the project's ID, so the registry key follows the loaded project.
            if (m_Project != null)
            {
               return m_Project.ProjectID;
            }
            return string.Empty;
         }
      }
      Control IDocumentUI.Control
      {
         get
         {
            return this;
         }
      }
      void IDocumentUI.Focus()
      {
         Focus();
      }
      #endregion
      #region Methods
      void IDocumentUI.Activate()
      {
         Activate();
      }
      bool IDocumentUI.Close()
      {
         Close();
         // OnClosing clears m_Project only when closing is not cancelled, so a remaining project
         // means the close was cancelled. The result is also true when no project was open.
         return m_Project == null; //they didn't cancel closing the document.
      }
      #endregion
      #endregion
      #region IProjectWindow - IDocumentUI
      event EventHandler IProjectWindow.Closed
      {
         // Passes the subscription to the form's own Closed event.
         add { this.Closed += value; }
         remove { this.Closed -= value; }
      }
      void IProjectWindow.Activate()
      {
         Activate();
      }
      void IProjectWindow.Close()
      {
         Close();
      }
      #endregion
      #region IServiceProvider Members
      object System.IServiceProvider.GetService(Type serviceType)
      {
         // ISite inherits IServiceProvider, so sited child controls reach the protected override
         // below through this method.
         return GetService(serviceType);
      }
      #endregion
      #region IStatusDisplay
      /// <summary>
      /// Assigned in InitializeComponent. Its status text is set per component by the reporter
      /// methods.
      /// </summary>
      private UltraStatusBar mStatusBar;
      public void AddStatusReporter(IStatusReporter reporter, Component component)
      {
         // Subscribing the same reporter twice makes each status change arrive twice. Each remove
         // call undoes one subscription.
         reporter.StatusChanged += new StatusChangedHandler(Reporter_StatusChanged);
         // Gives the component a single-space entry. RemoveStatusReporter resets it to empty.
         mStatusBar.SetStatusBarText(component, " ");
      }

      public void RemoveStatusReporter(IStatusReporter reporter, Component component)
      {
         reporter.StatusChanged -= new StatusChangedHandler(Reporter_StatusChanged);
         mStatusBar.SetStatusBarText(component, string.Empty);
      }
      #endregion
      #region ISite Members
      IComponent System.ComponentModel.ISite.Component
      {
         // The window is its own sited component, as well as the site for its children.
         get { return this; }
      }

      IContainer System.ComponentModel.ISite.Container
      {
         // No container is reported through this site.
         get { return null; }
      }

      bool System.ComponentModel.ISite.DesignMode
      {
         // Reports the form's own design-mode state to sited controls.
         get { return this.DesignMode; }
      }

      string System.ComponentModel.ISite.Name
      {
         get { return this.Name; }
         set { this.Name = value; }
      }

      #endregion
      #region Event Handlers
      protected override void OnDragDrop(DragEventArgs dragEventArgs)
      {
         base.OnDragDrop(dragEventArgs);

         // Acts only when the drop effect is Copy, which OnDragOver sets when a file has a
         // registered extension.
         if (dragEventArgs.Effect == DragDropEffects.Copy)
         {
            // Any exception while reading the drop data or opening a file is swallowed, and the
            // loop stops at that point.
            try
            {
               if (dragEventArgs.Data.GetDataPresent(DataFormats.FileDrop))
               {
                  String[] files = (string[])dragEventArgs.Data.GetData(DataFormats.FileDrop);

                  if (files != null)
                  {
                     // Each file whose extension has a registered behavior is opened through the
                     // project manager. Other files are skipped.
                     ProjectManager projectManager = GetService(typeof(ProjectManager)) as ProjectManager;

                     foreach (string filePath in files)
                     {
                        string extension = System.IO.Path.GetExtension(filePath);

                        if (ProjectWindowBehaviorRegistry.Instance.BehaviorExists(extension))
                        {
                           //this is a project we can host.
                           projectManager.OpenProject(filePath, true);
                        }
                     }
                  }
               }
            }
            catch { }
         }
      }

      protected override void OnDragOver(DragEventArgs dragEventArgs)
      {
         base.OnDragOver(dragEventArgs);

         // Checks the files only when the base handler left the effect at None.
         if (dragEventArgs.Effect == DragDropEffects.None)
         {
            try
            {
               if (dragEventArgs.Data.GetDataPresent(DataFormats.FileDrop))
               {
                  String[] files = (string[])dragEventArgs.Data.GetData(DataFormats.FileDrop);

                  if (files != null)
                  {
                     foreach (string sFile in files)
                     {
                        string sExtension = System.IO.Path.GetExtension(sFile);

                        // One match is enough. Example: dropping a text file together with a file
                        // of a registered type gives Copy.
                        if (ProjectWindowBehaviorRegistry.Instance.BehaviorExists(sExtension))
                        {
                           dragEventArgs.Effect = DragDropEffects.Copy;
                           break;
                        }
                     }
                  }
               }
            }
            catch { }
         }
      }
      #endregion
      #region ISite Members

      /// <summary>
      /// Gets the service object of the specified type (as defined by
      /// <see cref="M:System.IServiceProvider.GetService(System.Type)"/>.
      /// </summary>
      /// <param name="serviceType">An object that specifies the type of service object to get.</param>
      /// <returns>
      /// A service object of type <paramref name="serviceType"/>.
      /// -or-
      /// null if there is no service object of type <paramref name="serviceType"/>.
      /// </returns>
      protected override object GetService(Type serviceType)
      {
         // When no project is open, a request for Project falls through to the base class.
         if (serviceType == typeof(Project) && (m_Project != null))
         {
            return m_Project;
         }
         else if (serviceType == typeof(IDocumentRegistry))
         {
            return m_DocumentRegistry;
         }
         else if (serviceType == typeof(IDocumentSelectionManager))
         {
            // Gets the selection manager from the behavior, so it changes with the file type.
            return m_Behavior.DocumentSelectionManager;
         }
         else if (serviceType == typeof(ICommandManager))
         {
            return m_CommandManager;
         }
         else if (serviceType == typeof(IStatusDisplay))
         {
            // The window itself collects status reporters.
            return this;
         }
         // All other service types are left to the base class.
         return base.GetService(serviceType);
      }
      #endregion
      #region Overrides
      protected override void OnLoad(EventArgs e)
      {
         base.OnLoad(e);

         ProjectWindowList list = ProjectWindowList.Instance;

         // Cascades a new window. Example: an active window at (100, 100) and a new window at the
         // same spot moves the new one to (120, 120). Maximized windows are not moved.
         if ((WindowState != FormWindowState.Maximized) &&
             (s_ActiveProjectWindow != null) &&
             (this.Location == s_ActiveProjectWindow.Location))
         {
            Point location = s_ActiveProjectWindow.Location;
            location.Offset(20, 20);
            this.Location = location;
         }

         // The window joins the list only after its position is settled.
         list.Add(this);
      }

      protected override void OnActivated(EventArgs e)
      {
         // The most recently activated window becomes the shared active window.
         s_ActiveProjectWindow = this;

         // Container-wide services follow the focused window. Both are replaced with this window's
         // target, or left removed when it has none.
         SyveTiaContainerApplication.RemoveService<FormatTarget>();
         if (mActiveTarget != null)
         {
            SyveTiaContainerApplication.AddService<FormatTarget>(mActiveTarget);
         }

         SyveTiaContainerApplication.RemoveService<IUriMapper>();

         if (mActiveTarget != null)
         {
            SyveTiaContainerApplication.AddService<IUriMapper>(mActiveTarget.EngineTarget.TransformManager.UriMapper);
         }
         base.OnActivated(e);
      }

      protected override void OnClosing(CancelEventArgs e)
      {
         // The base class runs first, so its handlers can cancel before anything is saved or
         // closed.
         base.OnClosing(e);

         if (e.Cancel == false)
         {
            // The layout is saved while the behavior and the controls still exist.
            m_Behavior.SaveToolbar();
            m_Behavior.SaveDockLayout();
            if (m_Project != null)
            {
               // The project is closed and its references are dropped, including the active and
               // preview targets.
               m_Project.Close();
               m_Project = null;
               ActiveTarget = null;
               m_PreviewFormatTarget = null;
            }
            // Cleared before the documents close, so idle callbacks stop refreshing commands
            // during teardown.
            m_CommandManager = null;
            m_DocumentRegistry.CloseAllDocuments();
            m_DocumentRegistry.CloseCustomizationWindows();
            // The static reference is cleared only if it points at this window. Another active
            // window keeps its entry.
            if (s_ActiveProjectWindow == this)
            {
               s_ActiveProjectWindow = null;
            }
         }
      }
      #endregion
      /// <summary>
      /// Toolbar dock areas for the four edges, all bound to m_ToolbarsManager in
      /// InitializeComponent.
      /// </summary>
      private UltraToolbarsDockArea _BaseWindow_Toolbars_Dock_Area_Left;
      private UltraToolbarsDockArea _BaseWindow_Toolbars_Dock_Area_Right;
      private UltraToolbarsDockArea _BaseWindow_Toolbars_Dock_Area_Top;
      private UltraToolbarsDockArea _BaseWindow_Toolbars_Dock_Area_Bottom;
      /// <summary>
      /// Makes the window the MDI parent, with child documents shown as tabs.
      /// </summary>
      private UltraTabbedMdiManager m_TabbedMdiManager;
      private UltraToolbarsManager m_ToolbarsManager;
      /// <summary>
      /// Auto-hide and unpinned tab areas, all owned by m_DockManager.
      /// </summary>
      private AutoHideControl _BaseWindowAutoHideControl;
      private UltraDockManager m_DockManager;
      private UnpinnedTabArea _BaseWindowUnpinnedTabAreaLeft;
      private UnpinnedTabArea _BaseWindowUnpinnedTabAreaTop;
      private UnpinnedTabArea _BaseWindowUnpinnedTabAreaBottom;
      private UnpinnedTabArea _BaseWindowUnpinnedTabAreaRight;
      /// <summary>
      /// Holds the managers created with it. Dispose disposes it.
      /// </summary>
      private System.ComponentModel.IContainer components;
      /// <summary>
      /// Builds the toolbar, tabbed MDI, status bar and dock managers. ISupportInitialize brackets
      /// their setup, and layout is suspended while the controls are added. The status bar gets a
      /// stretching auto-text panel and a hidden resize-handle panel. AllowDrop enables the drag
      /// handlers above, and IsMdiContainer lets the tabbed MDI manager host documents.
      /// </summary>
      private void InitializeComponent()
      {
         this.components = new System.ComponentModel.Container();
         Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
         Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
         Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
         Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
         Infragistics.Win.UltraWinStatusBar.UltraStatusPanel ultraStatusPanel1 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
         Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
         Infragistics.Win.UltraWinStatusBar.UltraStatusPanel ultraStatusPanel2 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
         Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
         Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
         Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProjectWindow));
         this.m_ToolbarsManager = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
         this._BaseWindow_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
         this._BaseWindow_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
         this._BaseWindow_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
         this._BaseWindow_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
         this.m_TabbedMdiManager = new Infragistics.Win.UltraWinTabbedMdi.UltraTabbedMdiManager(this.components);
         this.mStatusBar = new Infragistics.Win.UltraWinStatusBar.UltraStatusBar();
         this.m_DockManager = new Infragistics.Win.UltraWinDock.UltraDockManager(this.components);
         this._BaseWindowUnpinnedTabAreaLeft = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
         this._BaseWindowUnpinnedTabAreaRight = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
         this._BaseWindowUnpinnedTabAreaTop = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
         this._BaseWindowUnpinnedTabAreaBottom = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
         this._BaseWindowAutoHideControl = new Infragistics.Win.UltraWinDock.AutoHideControl();
         ((System.ComponentModel.ISupportInitialize)(this.m_ToolbarsManager)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.m_TabbedMdiManager)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.mStatusBar)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.m_DockManager)).BeginInit();
         this.SuspendLayout();
         // 
         // m_ToolbarsManager
         // 
         this.m_ToolbarsManager.DesignerFlags = 1;
         this.m_ToolbarsManager.DockWithinContainer = this;
         this.m_ToolbarsManager.DockWithinContainerBaseType = typeof(SyveTia.Publish.UserInterface.Dialogs.BaseWindow);
         // 
         // _BaseWindow_Toolbars_Dock_Area_Left
         // 
         this._BaseWindow_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
         this._BaseWindow_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
         this._BaseWindow_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
         this._BaseWindow_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
         resources.ApplyResources(this._BaseWindow_Toolbars_Dock_Area_Left, "_BaseWindow_Toolbars_Dock_Area_Left");
         this._BaseWindow_Toolbars_Dock_Area_Left.Name = "_BaseWindow_Toolbars_Dock_Area_Left";
         this._BaseWindow_Toolbars_Dock_Area_Left.ToolbarsManager = this.m_ToolbarsManager;
         // 
         // _BaseWindow_Toolbars_Dock_Area_Right
         // 
         this._BaseWindow_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
         this._BaseWindow_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
         this._BaseWindow_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
         this._BaseWindow_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
         resources.ApplyResources(this._BaseWindow_Toolbars_Dock_Area_Right, "_BaseWindow_Toolbars_Dock_Area_Right");
         this._BaseWindow_Toolbars_Dock_Area_Right.Name = "_BaseWindow_Toolbars_Dock_Area_Right";
         this._BaseWindow_Toolbars_Dock_Area_Right.ToolbarsManager = this.m_ToolbarsManager;
         // 
         // _BaseWindow_Toolbars_Dock_Area_Top
         // 
         this._BaseWindow_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
         this._BaseWindow_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
         this._BaseWindow_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
         this._BaseWindow_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
         resources.ApplyResources(this._BaseWindow_Toolbars_Dock_Area_Top, "_BaseWindow_Toolbars_Dock_Area_Top");
         this._BaseWindow_Toolbars_Dock_Area_Top.Name = "_BaseWindow_Toolbars_Dock_Area_Top";
         this._BaseWindow_Toolbars_Dock_Area_Top.ToolbarsManager = this.m_ToolbarsManager;
         // 
         // _BaseWindow_Toolbars_Dock_Area_Bottom
         // 
         this._BaseWindow_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
         this._BaseWindow_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
         this._BaseWindow_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
         this._BaseWindow_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
         resources.ApplyResources(this._BaseWindow_Toolbars_Dock_Area_Bottom, "_BaseWindow_Toolbars_Dock_Area_Bottom");
         this._BaseWindow_Toolbars_Dock_Area_Bottom.Name = "_BaseWindow_Toolbars_Dock_Area_Bottom";
         this._BaseWindow_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.m_ToolbarsManager;
         // 
         // m_TabbedMdiManager
         // 
         appearance1.BackColor = System.Drawing.SystemColors.Control;
         this.m_TabbedMdiManager.Appearance = appearance1;
         this.m_TabbedMdiManager.MdiParent = this;
         this.m_TabbedMdiManager.TabGroupSettings.MaxTabWidth = 256;
         appearance2.BackColor = System.Drawing.SystemColors.Control;
         this.m_TabbedMdiManager.TabGroupSettings.TabAreaAppearance = appearance2;
         this.m_TabbedMdiManager.TabGroupSettings.TabStyle = Infragistics.Win.UltraWinTabs.TabStyle.Standard;
         appearance3.BackColor = System.Drawing.SystemColors.ControlLightLight;
         appearance3.BackGradientStyle = Infragistics.Win.GradientStyle.None;
         this.m_TabbedMdiManager.TabSettings.ActiveTabAppearance = appearance3;
         appearance4.BackColor = System.Drawing.SystemColors.Control;
         appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.None;
         appearance4.BorderColor = System.Drawing.SystemColors.ActiveBorder;
         appearance4.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
         this.m_TabbedMdiManager.TabSettings.TabAppearance = appearance4;
         this.m_TabbedMdiManager.ViewStyle = Infragistics.Win.UltraWinTabbedMdi.ViewStyle.Standard;
         // 
         // mStatusBar
         // 
         resources.ApplyResources(this.mStatusBar, "mStatusBar");
         this.mStatusBar.Name = "mStatusBar";
         appearance5.TextTrimming = Infragistics.Win.TextTrimming.EllipsisWord;
         ultraStatusPanel1.Appearance = appearance5;
         ultraStatusPanel1.Key = "AutoStatusText";
         ultraStatusPanel1.SizingMode = Infragistics.Win.UltraWinStatusBar.PanelSizingMode.Spring;
         ultraStatusPanel1.Style = Infragistics.Win.UltraWinStatusBar.PanelStyle.AutoStatusText;
         ultraStatusPanel1.WrapText = Infragistics.Win.DefaultableBoolean.False;
         ultraStatusPanel2.Key = "StatusBar";
         ultraStatusPanel2.Style = Infragistics.Win.UltraWinStatusBar.PanelStyle.ResizeHandle;
         ultraStatusPanel2.Visible = false;
         this.mStatusBar.Panels.AddRange(new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel[] {
            ultraStatusPanel1,
            ultraStatusPanel2});
         // 
         // m_DockManager
         // 
         appearance6.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(180)))), ((int)(((byte)(97)))));
         appearance6.BackGradientStyle = Infragistics.Win.GradientStyle.None;
         this.m_DockManager.DefaultPaneSettings.ActiveCaptionAppearance = appearance6;
         appearance7.BackGradientStyle = Infragistics.Win.GradientStyle.None;
         this.m_DockManager.DefaultPaneSettings.ActivePaneAppearance = appearance7;
         appearance8.Image = global::SyveTia.Publish.UserInterface.Properties.Resources.ReportsGroupSmall;
         this.m_DockManager.DefaultPaneSettings.Appearance = appearance8;
         this.m_DockManager.DragWindowColor = System.Drawing.Color.Empty;
         this.m_DockManager.DragWindowStyle = Infragistics.Win.UltraWinDock.DragWindowStyle.Invisible;
         this.m_DockManager.HostControl = this;
         this.m_DockManager.ShowDisabledButtons = false;
         this.m_DockManager.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
         // 
         // _BaseWindowUnpinnedTabAreaLeft
         // 
         resources.ApplyResources(this._BaseWindowUnpinnedTabAreaLeft, "_BaseWindowUnpinnedTabAreaLeft");
         this._BaseWindowUnpinnedTabAreaLeft.Name = "_BaseWindowUnpinnedTabAreaLeft";
         this._BaseWindowUnpinnedTabAreaLeft.Owner = this.m_DockManager;
         // 
         // _BaseWindowUnpinnedTabAreaRight
         // 
         resources.ApplyResources(this._BaseWindowUnpinnedTabAreaRight, "_BaseWindowUnpinnedTabAreaRight");
         this._BaseWindowUnpinnedTabAreaRight.Name = "_BaseWindowUnpinnedTabAreaRight";
         this._BaseWindowUnpinnedTabAreaRight.Owner = this.m_DockManager;
         // 
         // _BaseWindowUnpinnedTabAreaTop
         // 
         resources.ApplyResources(this._BaseWindowUnpinnedTabAreaTop, "_BaseWindowUnpinnedTabAreaTop");
         this._BaseWindowUnpinnedTabAreaTop.Name = "_BaseWindowUnpinnedTabAreaTop";
         this._BaseWindowUnpinnedTabAreaTop.Owner = this.m_DockManager;
         // 
         // _BaseWindowUnpinnedTabAreaBottom
         // 
         resources.ApplyResources(this._BaseWindowUnpinnedTabAreaBottom, "_BaseWindowUnpinnedTabAreaBottom");
         this._BaseWindowUnpinnedTabAreaBottom.Name = "_BaseWindowUnpinnedTabAreaBottom";
         this._BaseWindowUnpinnedTabAreaBottom.Owner = this.m_DockManager;
         // 
         // _BaseWindowAutoHideControl
         // 
         resources.ApplyResources(this._BaseWindowAutoHideControl, "_BaseWindowAutoHideControl");
         this._BaseWindowAutoHideControl.Name = "_BaseWindowAutoHideControl";
         this._BaseWindowAutoHideControl.Owner = this.m_DockManager;
         // 
         // ProjectWindow
         // 
         this.AllowDrop = true;
         resources.ApplyResources(this, "$this");
         this.Controls.Add(this._BaseWindowAutoHideControl);
         this.Controls.Add(this._BaseWindowUnpinnedTabAreaTop);
         this.Controls.Add(this._BaseWindowUnpinnedTabAreaBottom);
         this.Controls.Add(this._BaseWindowUnpinnedTabAreaLeft);
         this.Controls.Add(this._BaseWindowUnpinnedTabAreaRight);
         this.Controls.Add(this._BaseWindow_Toolbars_Dock_Area_Left);
         this.Controls.Add(this._BaseWindow_Toolbars_Dock_Area_Right);
         this.Controls.Add(this._BaseWindow_Toolbars_Dock_Area_Bottom);
         this.Controls.Add(this.mStatusBar);
         this.Controls.Add(this._BaseWindow_Toolbars_Dock_Area_Top);
         this.IsMdiContainer = true;
         this.Name = "ProjectWindow";
         ((System.ComponentModel.ISupportInitialize)(this.m_ToolbarsManager)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.m_TabbedMdiManager)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.mStatusBar)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.m_DockManager)).EndInit();
         this.ResumeLayout(false);

      }
   }
}
