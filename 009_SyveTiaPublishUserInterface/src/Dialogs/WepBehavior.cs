using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Infragistics.Win;
using SyveTia.Common;
using SyveTia.Common.CommandManager;
using SyveTia.Common.InfragisticsNA.DockManager;
using SyveTia.Publish.Core;
using SyveTia.Publish.Core.Project;
using SyveTia.Publish.Core.Tasks;
using SyveTia.Publish.UserInterface.Commands;
using SyveTia.Publish.UserInterface.Controls;
using SyveTia.Publish.UserInterface.Resources;

namespace SyveTia.Publish.UserInterface.Dialogs
{
    /// <summary>
    /// Project window behavior for layout (.wep) projects.
    /// </summary>
    [ProjectWindowBehaviorAttribute(".wep")]
    public class WepBehavior : ProjectWindowBehavior
    {
        #region Data
        // New versions for this behavior
        private static Version m_ToolbarPrefVersion = new Version("1.5");
        /// <summary>
        /// Reported to the base class through the ToolbarPrefVersion and DockPrefVersion overrides.
        /// Only the version objects are held here; the preference files are named in the properties
        /// below.
        /// </summary>
        private static Version m_DockPrefVersion = new Version("1.2");

        // Dockable names
        private static readonly string FileManager = "File Manager";
        /// <summary>
        /// These strings are pane keys, used when the panes are built in AddControls, in
        /// AddDisplayCommands and in LocalizeDockPanes. The visible captions come from Strings
        /// instead, which is why a key can differ from the caption shown.
        /// </summary>
        private static readonly string OutputExplorer = "Selection Inspector";
        private static readonly string DocumentRuleEditor = "Document Rule Editor";

        // Dockable controls
        private FileManagerExplorer m_FileManager;
        /// <summary>
        /// All four controls are null until AddControls runs from LoadDockLayout. ProjectChanging,
        /// LoadCommands and HandleHelp dereference them, so the dock layout must be loaded first.
        /// </summary>
        private LogControl m_LogControl;
        private InspectorTree m_FileInspector;
        private DocumentStyleDesigner m_DocumentRuleEditor;
        #endregion

        #region Properties
        /// <summary>
        /// Gets the toolbar preference file name
        /// </summary>
        protected override string ToolbarPrefFile
        {
            get { return "toolbar-wep.pref"; }
        }

        /// <summary>
        /// Gets the version of the toolbar preferences
        /// </summary>
        protected override Version ToolbarPrefVersion
        {
            get { return m_ToolbarPrefVersion; }
        }

        /// <summary>
        /// Stays null when DefaultSettingsFolder is null; see the static constructor.
        /// </summary>
        protected static string mDefaultToolbarPrefFile;
        /// <summary>
        /// Gets the default toolbar preference file
        /// </summary>
        protected override string DefaultToolbarPrefFile
        {
            get { return mDefaultToolbarPrefFile; }
        }

        /// <summary>
        /// Gets the dock layout preference file name
        /// </summary>
        protected override string DockPrefFile
        {
            get { return "dockstate-wep.pref"; }
        }
        protected static string mDefaultDockPrefFile;
        /// <summary>
        /// Gets the default dock layout preference file
        /// </summary>
        protected override string DefaultDockPrefFile
        {
            get { return mDefaultDockPrefFile; }
        }

        /// <summary>
        /// Gets the version of the dock preferences
        /// </summary>
        protected override Version DockPrefVersion
        {
            get { return m_DockPrefVersion; }
        }

        /// <summary>
        /// Gets the document selection manager of this window
        /// </summary>
        public override IDocumentSelectionManager DocumentSelectionManager
        {
            get { return m_FileManager; }
        }

        #endregion

        #region Constructor
        /// <summary>
        /// The PublisherPreferences service must be registered before this type is first used,
        /// because the result is dereferenced without a null check. When DefaultSettingsFolder is
        /// null, both default file paths remain null.
        /// </summary>
        static WepBehavior()
        {
            PublisherPreferences publisherPreferences = SyveTiaContainerApplication.GetService<PublisherPreferences>();
            if (publisherPreferences.DefaultSettingsFolder != null)
            {
                // These use the same file names as ToolbarPrefFile and DockPrefFile, resolved in
                // the default settings folder.
                mDefaultToolbarPrefFile = Path.Combine(publisherPreferences.DefaultSettingsFolder, "toolbar-wep.pref");
                mDefaultDockPrefFile = Path.Combine(publisherPreferences.DefaultSettingsFolder, "dockstate-wep.pref");
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="WepBehavior" /> class.
        /// </summary>
        public WepBehavior()
        {
        }
        #endregion

        #region Methods
        #region IProjectWindow Overrides
        public override void Initialize(ProjectWindow projectWindow)
        {
            // The base call comes first so that the shorter key set below replaces any key the
            // base assigns.
            base.Initialize(projectWindow);
            projectWindow.WindowKey = "WepWindow"; // this is to overwrite the original key since it is too big for the Registry hive
        }
        #endregion

        #region ProjectWindowBehavior Overrides
        #region Project Changed Handling
        /// <summary>
        /// Handles the before change event. 
        /// </summary>
        /// <param name="sender">source of the call back</param>
        /// <param name="args">arguments</param>
        protected override void ProjectChanging(object sender, EventArgs args)
        {
            // The controls are detached from the old project's group manager before the base
            // handles the change. The log caption drops the old project name.
            m_FileManager.GroupManager = null;
            m_FileInspector.GroupManager = null;
            m_LogControl.Reset();
            DockManagerUtils.SetDockablePainCaption(DockManager, LogWindow, Strings.Log);
            base.ProjectChanging(sender, args);
        }

        /// <summary>
        /// Handles the after change event. 
        /// </summary>
        /// <param name="sender">source of the call back</param>
        /// <param name="args">arguments</param>
        protected override void ProjectChanged(object sender, EventArgs args)
        {
            // The base runs first so that Project refers to the new project. Project is null when
            // no project is open, and then nothing is attached.
            base.ProjectChanged(sender, args);
            if (Project != null)
            {
                m_FileManager.GroupManager = Project.GroupManager;
                m_FileInspector.GroupManager = Project.GroupManager;
                DockManagerUtils.SetDockablePainCaption(DockManager, LogWindow, Strings.LogForFormat(Project.Name));

                // Register this project with the MRU list
                RecentProjectList recentProjectList = SyveTiaContainerApplication.GetService<RecentProjectList>();
                if (recentProjectList != null)
                {
                    recentProjectList.Add(Project.Path);
                }

                // Check if this project was created with the current version.
                if (string.Compare(Project.RuntimeVersion, PublisherApplication.Application.VersionDirectoryName, System.StringComparison.OrdinalIgnoreCase) != 0)
                {
                    ProjectWindow.BeginInvoke(new MethodInvoker(ProjectWindow.HandleFormatVersion));
                }
            }
        }
        #endregion

        /// <summary>
        /// Loads the dock layout.
        /// </summary>
        public override void LoadDockLayout()
        {
            // Add child controls to the dock panes
            AddControls();
            base.LoadDockLayout();
            LocalizeDockPanes();
        }

        /// <summary>
        /// Resets the dock layout.
        /// </summary>
        public override void ResetDockLayout()
        {
            base.ResetDockLayout();
            LocalizeDockPanes();
        }

        /// <summary>
        /// Loads the toolbar.
        /// </summary>
        public override void LoadToolbar()
        {
            // The tool initializers run only after the base has loaded or reset the toolbar.
            // LocalizeMenu runs last so it also covers the tools they touch. ResetToolbar repeats
            // the same order.
            base.LoadToolbar();
            InitializeLocalDeployTargetsTool();
            InitializeNewProjectFromStationeryTool();
            InitializeSaveAsExpressProjectTool();
            LocalizeMenu();
        }

        /// <summary>
        /// Resets the toolbar.
        /// </summary>
        public override void ResetToolbar()
        {
            base.ResetToolbar();
            InitializeLocalDeployTargetsTool();
            InitializeNewProjectFromStationeryTool();
            InitializeSaveAsExpressProjectTool();
            LocalizeMenu();
        }

        /// <summary>
        /// Loads the commands.
        /// </summary>
        public override void LoadCommands()
        {
            // Add invokers to the command manager
            ICommandManager commandManager = ProjectWindow.CommandManager;
            commandManager.AddInvoker(new PreviewInvoker(ProjectWindow, m_FileManager));
            commandManager.AddInvoker(new StyleDesignerCommands(ProjectWindow, m_DocumentRuleEditor.PreviewControlRegistry));
            commandManager.AddInvoker(new ProjectCommands(ProjectWindow));
            commandManager.AddInvoker(new FileManagerCommands(ProjectWindow, m_FileManager));
            commandManager.AddInvoker(new ViewCommands(ProjectWindow));
            commandManager.AddInvoker(new OverridesMenuCommands(ProjectWindow));
            commandManager.AddInvoker(new HelpMenuCommands(ProjectWindow));
            commandManager.AddInvoker(new SaveAsStationeryCommand(ProjectWindow));
            commandManager.AddInvoker(new SaveAsExpressProjectCommand(ProjectWindow));
            commandManager.AddInvoker(new FormatCommands(ProjectWindow));
            commandManager.AddInvoker(new DeployCommand(ProjectWindow));
            commandManager.AddInvoker(new LocalDeployTargetsCommand());
            commandManager.AddInvoker(new DocumentDesignerCommands(ProjectWindow, m_DocumentRuleEditor, m_FileManager));
            commandManager.AddInvoker(new OpenCommand(ProjectWindow, Project.ProjectFileExtension, new string[] { string.Format(Strings.ProjectFilesFilter, Project.ProjectFileExtension, Project.ExpressProjectExtension) }));
            commandManager.AddInvoker(new RecentProjectCommands(ProjectWindow));
            commandManager.AddInvoker(new CloseCommand(ProjectWindow));
            commandManager.AddInvoker(new CloseProjectCommand(ProjectWindow));
            commandManager.AddInvoker(new ScanCommands(ProjectWindow));
            commandManager.AddInvoker(new ReportCommands(ProjectWindow));
            commandManager.AddInvoker(new ExploreCommand(m_FileInspector));
            commandManager.AddInvoker(new ExploreCommand(m_FileManager));

            // The "Start Page" command is looked up by name. It must already be registered by one
            // of the invokers added above.
            AddDisplayCommands();

            // if the legacy preference to display the start page is on, bring it up
            if (GuiPreferences.DisplayStartPage)
            {
                CommandManager.Commands["Start Page"].Execute();
            }
        }

        #region Publisher Task Display and Execution
        /// <summary>
        /// Override to change tasks before they complete in the UI
        /// </summary>
        /// <param name="eventArgs">Event data</param>
        protected override void OnProjectTaskCompleted(ProjectTaskCompletedEventArgs eventArgs)
        {
            // Check for error count
            ProjectTaskCompletedEventArgs args = eventArgs;
            // Only generate and report tasks drive the log control. With 3 logged errors and a
            // task result of "done", the status becomes Error and the text is the formatted
            // message, a blank line, then "done". An empty result gives the message alone. The
            // logger is detached whether or not errors occurred.
            if ((eventArgs.Task is GenerateTask) || (eventArgs.Task is ReportTask))
            {
                if (m_LogControl.ErrorCount > 0)
                {
                    // Figure out the string
                    string message = SyveTia.Publish.Core.Resources.Strings.ErrorReportFormat(m_LogControl.ErrorCount);
                    string taskResult;
                    if (eventArgs.Task.Result != null)
                    {
                        taskResult = eventArgs.Task.Result.ToString();
                    }
                    else
                    {
                        taskResult = String.Empty;
                    }
                    string result;
                    if (!String.IsNullOrEmpty(taskResult))
                    {
                        result = message + Environment.NewLine + Environment.NewLine + taskResult;
                    }
                    else
                    {
                        result = message;
                    }
                    // Only the args passed on to the base are replaced; the incoming eventArgs is
                    // left unchanged.
                    args = new ProjectTaskCompletedEventArgs(eventArgs.Task, ProjectTaskStatus.Error, result);
                }
                // don't hold a reference to the task logger
                m_LogControl.Logger = null;
            }
            base.OnProjectTaskCompleted(args);
        }

        /// <summary>
        /// Override to change tasks before they start execution in the UI
        /// </summary>
        /// <param name="eventArgs">Event data</param>
        protected override void OnProjectTaskStarted(ProjectTaskEventArgs eventArgs)
        {
            if (eventArgs.Task is GenerateTask ||
                    eventArgs.Task is ReportTask)
            {
                // The log reset, logger hookup and pane display are queued to the window's thread.
                // They may therefore run after the base handler below.
                ProjectWindow.BeginInvoke(new MethodInvoker(() =>
                {
                    // Reset the log control
                    m_LogControl.Reset();
                    // Wire up the log control to this project logger
                    m_LogControl.Logger = Project.Logger;
                    // show the log window
                    DockManagerUtils.DisplayDockedPane(ProjectWindow.DockManager, LogWindow);
                }));
            }
            base.OnProjectTaskStarted(eventArgs);
        }
        #endregion

        #region Initialization
        /// <summary>
        /// Obtains a reference to the required controls for this behavior.
        /// </summary>
        protected void AddControls()
        {
            ProjectWindow projectWindow = ProjectWindow;
            // This is the initial size, set before the layout loads. LoadWindowPosition may
            // replace it when the window loads.
            projectWindow.Width = 945;
            projectWindow.Height = 483;

            // Create the document manager (and related controls and events)
            m_FileManager = new FileManagerExplorer(projectWindow);
            m_FileManager.Name = "m_FileManager";
            m_FileManager.AllowDrop = false;
            m_FileManager.HideSelection = false;
            m_FileManager.Override.AllowDelete = DefaultableBoolean.True;
            m_FileManager.Override.LabelEdit = DefaultableBoolean.True;
            m_FileManager.Override.NodeSpacingBefore = 1;
            m_FileManager.Override.NodeSpacingAfter = 1;
            m_FileManager.Override.SelectionType = Infragistics.Win.UltraWinTree.SelectType.Extended;

            // Add a ultra context menu to the ultra control
            projectWindow.ToolbarManager.SetContextMenuUltra(m_FileManager, "DocumentManagerContextMenu");
            projectWindow.AddStatusReporter(m_FileManager, m_FileManager);

            // Create the file inspector
            m_FileInspector = new InspectorTree(projectWindow);
            m_FileInspector.Name = "m_FileInspector";
            m_FileInspector.HideSelection = false;
            m_FileInspector.Override.NodeSpacingBefore = 1;
            m_FileInspector.Override.NodeSpacingAfter = 1;
            m_FileInspector.Override.SelectionType = Infragistics.Win.UltraWinTree.SelectType.Extended;
            // The inspector follows the selection of the file manager.
            m_FileInspector.SelectionManager = m_FileManager;

            projectWindow.ToolbarManager.SetContextMenuUltra(m_FileInspector, "InspectorContextMenu");
            projectWindow.AddStatusReporter(m_FileInspector, m_FileInspector);

            // Create the log control
            m_LogControl = new LogControl();
            // Stays null until a generate or report task starts, and is set back to null when that
            // task completes.
            m_LogControl.Logger = null;
            m_LogControl.Name = "m_LogControl";

            // Create the document rule editor
            m_DocumentRuleEditor = new DocumentStyleDesigner(projectWindow);
            m_DocumentRuleEditor.Name = "m_DocumentDesigner";

            // Create dockable panes and add the controls
            Infragistics.Win.UltraWinDock.DockableControlPane dcpDocumentManager = new Infragistics.Win.UltraWinDock.DockableControlPane(FileManager);
            dcpDocumentManager.Text = Strings.DocumentManager;
            dcpDocumentManager.Settings.Appearance.Image = Icons.Group;
            dcpDocumentManager.Control = m_FileManager;
            dcpDocumentManager.OriginalControlBounds = new System.Drawing.Rectangle(98, 12, 121, 97);
            dcpDocumentManager.Size = new System.Drawing.Size(100, 100);

            Infragistics.Win.UltraWinDock.DockableControlPane dcpPropertyWindow = new Infragistics.Win.UltraWinDock.DockableControlPane(OutputExplorer);
            dcpPropertyWindow.Text = Strings.OutputExplorer;
            dcpPropertyWindow.Settings.Appearance.Image = Icons.OutputExplorer;
            dcpPropertyWindow.Control = m_FileInspector;
            dcpPropertyWindow.OriginalControlBounds = new System.Drawing.Rectangle(98, 115, 121, 97);
            dcpPropertyWindow.Size = new System.Drawing.Size(100, 100);

            Infragistics.Win.UltraWinDock.DockableControlPane dcpDocumentRuleEditor = new Infragistics.Win.UltraWinDock.DockableControlPane(DocumentRuleEditor);
            dcpDocumentRuleEditor.Text = Strings.DocumentDesigner;
            dcpDocumentRuleEditor.Settings.Appearance.Image = Icons.DocumentStyleDesigner;
            dcpDocumentRuleEditor.Control = m_DocumentRuleEditor;
            dcpDocumentRuleEditor.OriginalControlBounds = new System.Drawing.Rectangle(98, 12, 121, 97);
            dcpDocumentRuleEditor.Size = new System.Drawing.Size(100, 100);

            Infragistics.Win.UltraWinDock.DockableControlPane dckPanLog = new Infragistics.Win.UltraWinDock.DockableControlPane(LogWindow);
            dckPanLog.Text = Strings.Log;
            dckPanLog.Control = m_LogControl;
            dckPanLog.OriginalControlBounds = new System.Drawing.Rectangle(221, 76, 248, 80);
            dckPanLog.Settings.Appearance.Image = Icons.LogWindow;


            // Create dock areas and add dockable panes
            Infragistics.Win.UltraWinDock.DockAreaPane dkpLeftDockArea = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.DockedLeft, "LeftDockAreaPane");
            // The left area stacks the file manager above the inspector. The bottom area is a tab
            // group that holds only the log.
            dkpLeftDockArea.Panes.AddRange(new Infragistics.Win.UltraWinDock.DockablePaneBase[] { dcpDocumentManager, dcpPropertyWindow });
            dkpLeftDockArea.Size = new System.Drawing.Size(120, 232);

            Infragistics.Win.UltraWinDock.DockAreaPane dkpRightDockArea = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.DockedRight, "RightDockAreaPane");
            dkpRightDockArea.Size = new System.Drawing.Size(300, 400);
            dkpRightDockArea.Panes.AddRange(new Infragistics.Win.UltraWinDock.DockablePaneBase[] { dcpDocumentRuleEditor });

            Infragistics.Win.UltraWinDock.DockAreaPane dkpBottomDockArea = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.DockedBottom, "BottomDockAreaPane");
            dkpBottomDockArea.ChildPaneStyle = Infragistics.Win.UltraWinDock.ChildPaneStyle.TabGroup;
            dkpBottomDockArea.Panes.AddRange(new Infragistics.Win.UltraWinDock.DockablePaneBase[] { dckPanLog });

            projectWindow.DockManager.DockAreas.AddRange(new Infragistics.Win.UltraWinDock.DockAreaPane[] { dkpLeftDockArea, dkpRightDockArea, dkpBottomDockArea });
        }

        /// <summary>
        /// The first argument is the command name and the second is the pane key it shows.
        /// </summary>
        private void AddDisplayCommands()
        {
            ProjectWindow window = ProjectWindow;

            ICommandManager commands = window.CommandManager;
            DisplayDockedPaneCommand displayTool = new DisplayDockedPaneCommand(window);
            // Add pre defined dockable controls
            displayTool.AddCommand("File Manager", FileManager);
            displayTool.AddCommand("Selection Inspector", OutputExplorer);
            displayTool.AddCommand("Document Rule Editor", DocumentRuleEditor);
            displayTool.AddCommand("Log Window", LogWindow);
            commands.AddInvoker(displayTool);
        }
        #endregion

        #region UI Helpers
        /// <summary>
        /// Localize the DockPanes
        /// </summary>
        private void LocalizeDockPanes()
        {
            DockManagerUtils.SetDockablePainCaption(ProjectWindow.DockManager, FileManager, Strings.DocumentManager);
            DockManagerUtils.SetDockablePainCaption(ProjectWindow.DockManager, OutputExplorer, Strings.OutputExplorer);
            DockManagerUtils.SetDockablePainCaption(ProjectWindow.DockManager, LogWindow, Strings.Log);
        }

        private void LocalizeMenu()
        {
            // Tool keys double as resource names in the embedded Menubar resources. A tool with no
            // entry, an empty entry or a failed lookup keeps its current caption.
            System.Resources.ResourceManager rm = new System.Resources.ResourceManager("SyveTia.Publish.UserInterface.Resources.Menubar", System.Reflection.Assembly.GetExecutingAssembly());

            foreach (Infragistics.Win.UltraWinToolbars.ToolBase tool in ProjectWindow.ToolbarManager.Tools)
            {
                // This is the Key of the tool in the toolsmanager
                string key = tool.Key;
                try
                {
                    // The resource Manager looks up the value that has this key
                    string localizedString = rm.GetString(key);
                    if (!String.IsNullOrEmpty(localizedString))
                    {
                        tool.SharedProps.Caption = localizedString;
                    }
                }
                catch (Exception) { }
            }

            rm.ReleaseAllResources();
        }
        #endregion

        #region IHelpHandler Methods
        /// <summary>
        /// Handles help on the controls hosted in this window. Controls documentation is
        /// shown only when a corresponding control with focus and the mouse are both 
        /// inside the window.
        /// </summary>
        /// <param name="help">the help object which will display the topic</param>
        /// <param name="hevent">information from the controls mouse and help calls</param>
        public override void HandleHelp(ISyveTiaHelp help, HelpEventArgs hevent)
        {
            // The panes are checked in the order rule editor, inspector, file manager, and the
            // first match wins. Each one also needs the focus, not just the pointer. The base is
            // called even after Handled is set.
            Point p = hevent.MousePos;
            string topic = string.Empty;

            if (m_DocumentRuleEditor.Bounds.Contains(m_DocumentRuleEditor.PointToClient(p))
                && m_DocumentRuleEditor.ContainsFocus)
            {
                topic = HelpTopics.DocumentDesigner;
            }
            else if (m_FileInspector.Bounds.Contains(m_FileInspector.PointToClient(p))
                && m_FileInspector.ContainsFocus)
            {
                topic = HelpTopics.OutputExplorer;
            }
            else if (m_FileManager.Bounds.Contains(m_FileManager.PointToClient(p))
                && m_FileManager.ContainsFocus)
            {
                topic = HelpTopics.DocumentManager;
            }

            if (!string.IsNullOrEmpty(topic))
            {
                hevent.Handled = true;
                ResourceUtil.DisplayDockableHelp(ProjectWindow, help, topic);
            }
            base.HandleHelp(help, hevent);
        }
        #endregion
        #endregion
        #endregion
    }
}
