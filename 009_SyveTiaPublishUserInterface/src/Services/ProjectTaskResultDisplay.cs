/*
 * Offers to open the main output file after a successful generate task. Construction subscribes to
 * project events. Each opened or created project gets a TaskStarted handler, and each generate
 * task that starts gets a Completed handler. On success the entry-point file is resolved. For a
 * generate-all task it comes from the format target; otherwise it comes from the single node
 * selected in that project's window. If the file exists, DisplayFile is handed to the dispatch
 * service, and it asks the user before opening the file with the shell.
 */
using System;
using System.Windows.Forms;

using SyveTia.Common;
using SyveTia.Common.WinUI;
using SyveTia.Common.WinUI.MessageBoxEx;
using SyveTia.Publish.Core;
using SyveTia.Publish.Core.Project;
using SyveTia.Publish.Core.Project.Documents;
using SyveTia.Publish.Core.Services;
using SyveTia.Publish.Core.Tasks;
using SyveTia.Publish.UserInterface.Dialogs;
using SyveTia.Publish.UserInterface.Resources;

namespace SyveTia.Publish.UserInterface.Services
{
    public sealed class ProjectTaskResultDisplay : Singleton<ProjectTaskResultDisplay>
    {
        /// <summary>
        /// The callback is held as a delegate because IDispatchService takes a Delegate and invokes
        /// it with the file path as its one argument.
        /// </summary>
        private delegate void DisplayFileDelegate(string file);
        private DisplayFileDelegate mDisplayFileCallback;

        public ProjectTaskResultDisplay()
        {
            // Construction needs the ProjectManager service, and the subscription lasts as long as
            // the singleton.
            SyveTiaContainerApplication.GetService<ProjectManager>().ProjectEvent += new EventHandler<ProjectManagerEventArgs>(ProjectManager_Event);
            mDisplayFileCallback = new DisplayFileDelegate(DisplayFile);
        }

        private void ProjectManager_Event(object sender, ProjectManagerEventArgs e)
        {
            if (e.Action == ProjectAction.Opened || e.Action == ProjectAction.Created)
            {
                // A Created after an Opened on the same project adds a second
                // handler, so the prompt can show twice.
                e.Project.TaskQueue.TaskStarted += new ProjectTaskEventHandler(ProjectTask_Started);
            }
        }

        private void ProjectTask_Started(ProjectTaskEventArgs eventArgs)
        {
            // Only generate tasks get a completion handler; every other task is ignored.
            if (eventArgs.Task is GenerateTask)
            {
                eventArgs.Task.Completed += new ProjectTaskCompletedEventHandler(ProjectTask_Completed);
            }
        }

        private void ProjectTask_Completed(ProjectTaskCompletedEventArgs eventArgs)
        {
            // Any status other than Successful leaves nothing shown.
            if (eventArgs.Task is GenerateTask &&
                eventArgs.TaskStatus == ProjectTaskStatus.Successful)
            {
                GenerateTask task = eventArgs.Task as GenerateTask;
                HandleGenerate(task);
            }
        }

        private void HandleGenerate(GenerateTask task)
        {
            FormatTarget target = task.Target;
            string filePath = string.Empty;

            // A generate-all task takes its file from the target. Other types depend on the
            // window's selection, and anything but exactly one selected node yields no file.
            if (task.Type == GenerateTaskType.All)
            {
                filePath = target.GetEntryPoint();
            }
            else
            {
                INodeCollection selection = GetSelection(task.Project);
                if (selection != null && selection.Count == 1)
                {
                    INode node = selection[0];
                    filePath = GetEntryPoint(task, node);
                }
            }
            
            // The prompt is handed to the dispatch service rather than shown on the completing
            // task's thread. With no dispatch service registered, nothing is shown.
            if (!string.IsNullOrEmpty(filePath) && LongPathIO.FileExists(filePath))
            {
                IDispatchService service = SyveTiaContainerApplication.GetService<IDispatchService>();
                if (service != null)
                {
                    service.Dispatch(mDisplayFileCallback, filePath);
                }
            }
        }

        /// <summary>
        /// Nodes that are neither groups nor documents give an empty string.
        /// </summary>
        private static string GetEntryPoint(GenerateTask task, INode node)
        {
            string retval = string.Empty;
            if (node is IGroup)
            {
                retval = GetEntryPoint(task, node as IGroup);
            }
            else if (node is IDocument)
            {
                retval = GetEntryPoint(task, node as IDocument);
            }

            return retval;
        }

        private static string GetEntryPoint(GenerateTask task, IDocument document)
        {
            string retval = string.Empty;
            // A container document has no file of its own, so the task's first document stands in
            // for it.
            if (document.IsContainer)
            {
                retval = GetEntryPoint(task);
            }
            else
            {
                Document doc = document as Document;
                if (doc != null)
                {
                    retval = doc.GetEntryPoint(task.Target);
                }
            }
            return retval;
        }

        private static string GetEntryPoint(GenerateTask task)
        {
            string retval = string.Empty;
            if (task.Documents.Count > 0)
            {
                Document doc = task.Documents[0] as Document;
                if (doc != null)
                {
                    retval = doc.GetEntryPoint(task.Target);
                }
            }
            return retval;
        }

        /// <summary>
        /// Falls back to the task's first document when the node is not a Group or its entry point
        /// is empty.
        /// </summary>
        private static string GetEntryPoint(GenerateTask task, IGroup node)
        {
            string retval = string.Empty;
            Group group = node as Group;
            if (group != null)
            {
                retval = group.GetEntryPoint(task.Target);
            }

            if (string.IsNullOrEmpty(retval) &&
                task.Documents.Count > 0)
            {
                retval = GetEntryPoint(task, task.Documents[0]);
            }
            return retval;
        }

        /// <summary>
        /// Returns null when any step is missing: no window list, no window for this project, or no
        /// selection manager.
        /// </summary>
        private INodeCollection GetSelection(Project project)
        {
            INodeCollection retval = null;

            ProjectWindowList projectWindows = SyveTiaContainerApplication.GetService<ProjectWindowList>();

            if (projectWindows != null)
            {
                IProjectWindow projectWindow = projectWindows[project];
                if (projectWindow != null)
                {
                    IDocumentSelectionManager selectionManager = (IDocumentSelectionManager)projectWindow.GetService(typeof(IDocumentSelectionManager));
                    if (selectionManager != null)
                    {
                        retval = selectionManager.CurrentSelection;
                    }
                }
            }

            return retval;
        }

        private void DisplayFile(string file)
        {
            PublisherMessageBoxService service = SyveTiaContainerApplication.GetService<PublisherMessageBoxService>();
            
            if (service == null)
            {
                return;
            }

            // The key identifies this prompt, and AllowSaveResponse lets the user keep an answer
            // for it.
            SyveTia.Common.WinUI.MessageBoxEx.MessageBox msgBox = service.CreateMessageBox("DisplayGenerateAllEntryPoint");
            msgBox.AllowSaveResponse = true;
            msgBox.Icon = MessageBoxExIcon.Question;
            msgBox.Text = Strings.DisplayGenerateAllEntryPoint;
            msgBox.AddButton(MessageBoxExButtons.Yes);
            msgBox.AddButton(MessageBoxExButtons.No);
            
            // Show returns the chosen button's text. Failures while opening the file in its
            // default program are swallowed.
            if (msgBox.Show(ProjectWindow.ActiveProjectWindow) == "Yes")
            {
                try
                {
                    SyveTia.Common.Windows.ShellOpen.Start(file);
                }
                catch { }
            }
        }
    }
}
