/*
 * Exposes a target's report tasks as toolbar commands and as two drop-down menus built on demand,
 * and queues report runs on the project's task queue. The constructor subscribes to the toolbar
 * manager's BeforeToolDropdown event. Each time the Reports or SelectedDocumentReports tool drops
 * down, the old buttons are removed and disposed, then one button per task in the active target's
 * "reports" task group is recreated, plus an All button when there are tasks. Each task button
 * carries its FormatTask in SharedProps.Tag. A click walks the button's menu chain to decide
 * whether it came from the selected-documents menu, then runs that one task, or all tasks, against
 * either the selected documents or the whole target.
 */
using System.Collections.Generic;
using Infragistics.Win.UltraWinToolbars;
using SyveTia.Common;
using SyveTia.Common.CommandManager;
using SyveTia.License;
using SyveTia.Publish.Core.Format;
using SyveTia.Publish.Core.Project;
using SyveTia.Publish.Core.Project.Documents;
using SyveTia.Publish.Core.Tasks;
using SyveTia.Publish.UserInterface.Dialogs;
using SyveTia.Publish.UserInterface.Resources;

namespace SyveTia.Publish.UserInterface.Commands
{
    public class ReportCommands : ProjectWindowCommand
    {
        private static string[] m_Commands = new string[] { "Reports", SelectedDocumentReportsKey, };

        /// <summary>
        /// The name of the task group looked up in the target's format by both the run and the
        /// menu-building code; it is distinct from the "Reports" command key.
        /// </summary>
        private const string ReportsKey = "reports";
        private const string SelectedDocumentReportsKey = "SelectedDocumentReports";

        /// <summary>
        /// Each task button's key is this prefix plus the task name, e.g. a task named "Links"
        /// becomes "report:Links".
        /// </summary>
        internal const string ReportToolKeyPrefix = "report:";
        internal const string AllReportsKey = "AllReports";

        public ReportCommands(ProjectWindow window)
            : base(window)
        {
            window.ToolbarManager.BeforeToolDropdown += new BeforeToolDropdownEventHandler(BeforeToolDropdown);
        }

        /// <summary>
        /// Runs every task in the reports group, and returns without doing anything when the window
        /// has no active target.
        /// </summary>
        private void RunAllReports(bool useSelectedDocuments)
        {
            FormatTarget target = ProjectWindow.ActiveTarget;
            if (target == null)
            {
                return;
            }

            IFormatTaskGroup reports = target.Format.TaskGroups[ReportsKey];
            RunReports(target, reports.Tasks, useSelectedDocuments);
        }

        private void RunReport(FormatTask task, bool useSelectedDocuments)
        {
            FormatTarget target = ProjectWindow.ActiveTarget;
            if (target == null)
            {
                return;
            }

            // Wrapping the single task in a new list lets RunReports use the same ReportTask
            // constructors for one report as for all of them.
            FormatTaskList taskList = new FormatTaskList();
            taskList.Add(task);

            RunReports(target, taskList, useSelectedDocuments);
        }

        private void RunReports(FormatTarget activeTarget, IFormatTaskList tasks, bool useSelectedDocuments)
        {

            // An evaluation-only license drops the request for selected documents, so the report
            // covers the whole target instead.
            if (SyveTiaContainerApplication.GetService<ISyveTiaLicensedApplication>().EvaluationOnly())
            {
                useSelectedDocuments = false;
            }

            ReportTask reportTask;
            if (useSelectedDocuments)
            {
                // The selection is read at the moment the report is queued.
                INodeCollection selectedDocuments = ProjectWindow.DocumentSelectionManager.SelectedDocuments;
                reportTask = new ReportTask(activeTarget, selectedDocuments, tasks);
            }
            else
            {
                reportTask = new ReportTask(activeTarget, tasks);
            }
            
            activeTarget.Project.TaskQueue.QueueTask(reportTask);
        }

        private void BeforeToolDropdown(object sender, BeforeToolDropdownEventArgs e)
        {
            if (e.Tool.Key == "Reports" || e.Tool.Key == SelectedDocumentReportsKey)
            {
                // Clearing before populating stops each opening from adding a second copy of every
                // button, and lets the list follow task changes and target switches.
                ClearReportsMenu();
                PopulateReportsMenu();
            }
        }

        private PopupMenuTool GetReportsMenu()
        {
            UltraToolbarsManager toolbarsManager = ProjectWindow.ToolbarManager;
            // IndexOf is checked first, so a missing Reports tool gives null instead of an indexer
            // lookup on a missing key; the as-cast also gives null if the tool is not a popup
            // menu.
            int reportsToolIndex = toolbarsManager.Tools.IndexOf("Reports");

            return reportsToolIndex >= 0 ? toolbarsManager.Tools[reportsToolIndex] as PopupMenuTool : null;
        }

        private void ClearReportsMenu()
        {
            UltraToolbarsManager toolbarsManager = ProjectWindow.ToolbarManager;
            PopupMenuTool reportsMenu = GetReportsMenu();

            if (reportsMenu == null)
            {
                return;
            }

            // The menu's tools are copied into an array first, so the loop does not enumerate a
            // collection that the removals below may change.
            ToolBase[] reportTools = new ToolBase[reportsMenu.Tools.Count];
            reportsMenu.Tools.CopyTo(reportTools, 0);

            foreach (ToolBase tool in reportTools)
            {
                // The menu entry is an instance; the lookup by key reaches the root tool
                // registered in the manager, and that root tool is the one removed, unhooked and
                // disposed.
                ToolBase otherTool = toolbarsManager.Tools[tool.Key];

                toolbarsManager.Tools.RemoveAt(otherTool.Index);

                otherTool.ToolClick -= new ToolClickEventHandler(ReportButtonClick);
                otherTool.SharedProps.Tag = null;
                otherTool.Dispose();
            }
        }


        private void PopulateReportsMenu()
        {
            // Building the menus needs a project, an active target and a format. Without any of
            // them, or without a Reports menu or a reports group, the menus stay empty after
            // ClearReportsMenu.
            bool isProjectValid = Project != null;
            if (isProjectValid)
            {
                isProjectValid = ProjectWindow.ActiveTarget != null;
            }

            bool taskGroupIsValid = isProjectValid && ProjectWindow.ActiveTarget.Format != null;


            PopupMenuTool reportsMenu = GetReportsMenu();

            if (!taskGroupIsValid || reportsMenu == null)
            {
                return;
            }
            IFormatTaskGroup reports = ProjectWindow.ActiveTarget.Format.TaskGroups[ReportsKey];

            if (reports == null)
            {
                return;
            }

            UltraToolbarsManager toolbarManager = ProjectWindow.ToolbarManager;
            PopupMenuTool selectedDocumentReportsMenu = null;

            if (toolbarManager.Tools.IndexOf(SelectedDocumentReportsKey) >= 0)
            {
                selectedDocumentReportsMenu = toolbarManager.Tools[SelectedDocumentReportsKey] as PopupMenuTool;
            }

            // All is added only when there is at least one task, so an empty reports group leaves
            // both menus empty.
            if (reports.Tasks.Count > 0)
            {
                // All Reports
                ButtonTool all = new ButtonTool(AllReportsKey);
                all.SharedProps.Caption = Strings.All;
                all.SharedProps.ShowInCustomizer = false;
                all.ToolClick += AllReports;
                toolbarManager.Tools.Add(all);
                reportsMenu.Tools.AddTool(all.Key);

                if (selectedDocumentReportsMenu != null)
                {
                    selectedDocumentReportsMenu.Tools.AddTool(all.Key);
                }
            }

            foreach (FormatTask task in reports.Tasks)
            {
                ButtonTool button = new ButtonTool(ReportToolKeyPrefix + task.Name);
                button.SharedProps.Caption = task.Name;
                button.SharedProps.ShowInCustomizer = false;
                button.SharedProps.Tag = task;
                button.ToolClick += ReportButtonClick;
                
                toolbarManager.Tools.Add(button);
                ToolBase tool = reportsMenu.Tools.AddTool(button.Key);

                // All sits at index 0, so the first task button lands at index 1 and gets a
                // separator above it, setting All apart from the single reports; later buttons at
                // 2, 3 and on get none.
                if (tool.Index == 1)
                {
                    tool.InstanceProps.IsFirstInGroup = true;
                }

                if (selectedDocumentReportsMenu != null)
                {
                    // The selected-documents menu reuses the same button key, so one root tool and
                    // its Tag serve both menus; IsFromFileManager tells them apart at click time.
                    tool = selectedDocumentReportsMenu.Tools.AddTool(button.Key);

                    if (tool.Index == 1)
                    {
                        tool.InstanceProps.IsFirstInGroup = true;
                    }
                }
            }
        }

        private void AllReports(object sender, ToolClickEventArgs e)
        {
            bool useSelectedDocuments = IsFromFileManager(e.Tool);
            RunAllReports(useSelectedDocuments);
        }

        /// <summary>
        /// Walks up through OwningMenu, so a button nested at any depth under
        /// SelectedDocumentReports still counts; a button under Reports reaches a null owner and
        /// returns false.
        /// </summary>
        private bool IsFromFileManager(ToolBase tool)
        {
            for (PopupMenuTool menu = tool.OwningMenu; menu != null; menu = menu.OwningMenu)
            {
                if (menu.Key == SelectedDocumentReportsKey)
                {
                    return true;
                }
            }

            return false;
        }

        private void ReportButtonClick(object sender, ToolClickEventArgs e)
        {
            if (e.Tool.SharedProps.Tag != null && e.Tool.SharedProps.Tag is FormatTask)
            {
                bool useSelectedDocuments = IsFromFileManager(e.Tool);
                RunReport(e.Tool.SharedProps.Tag as FormatTask, useSelectedDocuments);
            }
        }

        #region ICommandInvoker Members

        public override string[] Commands
        {
            get { return m_Commands; }
        }

        public override void GetCommandStatus(CommandStatusEventArgs eventArgs)
        {
            Project project = Project;
            // True only when there is a project, an active target and a format whose task groups
            // contain "reports"; otherwise both keys are disabled and hidden.
            bool isProjectValid = project != null && ProjectWindow.ActiveTarget != null && ProjectWindow.ActiveTarget.Format != null ? ProjectWindow.ActiveTarget.Format.TaskGroups.ContainsKey(ReportsKey) : false;

            if (!isProjectValid)
            {
                eventArgs.Enabled = isProjectValid;
                eventArgs.Visible = isProjectValid;
                return;
            }

            switch (eventArgs.Key)
            {
                case "Reports":
                    eventArgs.Enabled = isProjectValid;
                    eventArgs.Visible = isProjectValid;
                    break;

                case SelectedDocumentReportsKey:
                    // SelectedDocumentReports keeps the Visible value it arrived with and is
                    // enabled only while at least one document is selected.
                    INodeCollection selectedDocuments = ProjectWindow.DocumentSelectionManager.SelectedDocuments;
                    eventArgs.Enabled = selectedDocuments.Count > 0;

                    break;
            }
        }

        public override void Execute(ICommand command)
        {
            // The toolbar commands themselves run every report: Reports against the whole target,
            // and SelectedDocumentReports against the selection unless the license is
            // evaluation-only.
            switch (command.Key)
            {
                case "Reports":
                    RunAllReports(false);
                    break;
                case SelectedDocumentReportsKey:
                    RunAllReports(true);
                    break;
            }
        }

        #endregion
    }
}
