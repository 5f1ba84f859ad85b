/*
 * Turns the command line into the window the program starts with. The constructor builds eight
 * options, keeps them in the array that Options hands to the parser, and registers itself as the
 * parser's listener. ParseArguments runs the parser and reports whether the arguments ask for
 * work. ProcessOptions then reads the same matched options and takes one of three paths: queue
 * generation or reports for a file given with the file switch, open a single project or stationery
 * file, or fall back to the trial project or the project selector. Report choices made in the
 * selection dialog are kept per target in a cache that lasts as long as this handler.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Linq;

using SyveTia.Tools;

using SyveTia.Common;
using SyveTia.Common.Command;
using SyveTia.Common.Windows;
using SyveTia.Common.IO.Path;

using SyveTia.Publish.Core;
using SyveTia.Publish.Core.Project;
using SyveTia.Publish.Core.Project.Documents;
using SyveTia.Publish.Core.Tasks;
using SyveTia.Publish.Core.Format;

using SyveTia.Publish.UserInterface;
using SyveTia.Publish.UserInterface.Dialogs;

using SyveTia.Publish.Express.UserInterface;
using SyveTia.Publish.Express.UserInterface.Wizard;
using SyveTia.Publish.Express;

namespace SyveTia.Publish.Express
{
    internal class CommandLineHandler : ICommandListener
    {
        private CommandParser          m_CommandParser;
        /// <summary>
        /// Arguments to this option are split on ';', so an argument of a.doc;b.doc gives two
        /// entries; GenerateContent acts only when exactly one entry results.
        /// </summary>
        private DelimitedCommandOption m_FilesOption;
        private CommandOption          m_GenerateOption;
        private CommandOption          m_ReportOption;
        private CommandOption          m_RegisterOption;
        private CommandOption          m_SilentOption;
        private CommandOption          m_UpdateOption;
        private CommandOption          m_Stationery;

        private CommandOption          m_DumpKeysOption;

        /// <summary>
        /// The parser sees only the options listed here, through the Options property of
        /// ICommandListener.
        /// </summary>
        private CommandOption[]                    mOptions;

        /// <summary>
        /// Created on first use through Cache and never replaced, so report selections persist
        /// across calls on the same handler.
        /// </summary>
        private TargetReportSelectionCache         m_TargetReportCache;

        // ----------------------------------------------------------------
        public bool Generate
        {
            get
            {
                return m_GenerateOption.Matched;
            }
        }

        // ----------------------------------------------------------------
        public IList Files
        {
            get
            {
                return m_FilesOption.GetArgs();
            }
        }

        // ----------------------------------------------------------------
        public bool Register
        {
            get
            {
                return m_RegisterOption.Matched;
            }
        }

        // ----------------------------------------------------------------
        public bool Silent
        {
            get
            {
                return m_SilentOption.Matched;
            }
        }

        // ----------------------------------------------------------------
        public bool Update
        {
            get
            {
                return m_UpdateOption.Matched;
            }
        }

        // ----------------------------------------------------------------
        public string Stationery
        {
            get
            {
                // When the switch is absent, the result is the empty string, not null, so callers
                // can test its Length.
                string stationery = string.Empty;
                if (m_Stationery.Matched)
                {
                    stationery = m_Stationery.Arg;
                }
                return stationery;
            }
        }

        // ----------------------------------------------------------------
        public bool DumpKeys
        {
            get
            {
                return m_DumpKeysOption.Matched;
            }
        }


        private TargetReportSelectionCache Cache
        {
            get
            {
                if (m_TargetReportCache == null)
                {
                    m_TargetReportCache = new TargetReportSelectionCache();
                }
                return m_TargetReportCache;
            }
        }


        // ----------------------------------------------------------------
        public CommandLineHandler()
        {
            m_CommandParser = new CommandParser(global::SyveTia.Publish.Core.PublisherApplication.Application.ApplicationName);
            m_FilesOption    = new DelimitedCommandOption("file",  'f', "file1;file2", String.Empty, true, null, ";");
            m_GenerateOption = new CommandOption("generate",  'g', false,  String.Empty, Publish.UserInterface.Resources.Strings.GenerateSwitchDescription);
            m_ReportOption   = new CommandOption("reports",   'r', false,  String.Empty, Publish.UserInterface.Resources.Strings.ReportsSwitchDescription);
            // Register, silent, update and dmpkys have no short letter and no description;
            // ProcessOptions never reads them, and they are exposed only through their properties.
            m_RegisterOption = new CommandOption("register",  '\0', false, String.Empty, String.Empty);
            m_SilentOption   = new CommandOption("silent",    '\0', false, String.Empty, String.Empty);
            m_UpdateOption   = new CommandOption("update",    '\0', false, String.Empty, String.Empty);
            // The stationery switch takes an argument; its placeholder text is the word stationery
            // with the standalone stationery extension.
            m_Stationery     = new CommandOption("stationery", 's', true, "stationery" + Project.StandaloneStationeryExtension, Publish.UserInterface.Resources.Strings.StationerySwitchDescription);
            m_DumpKeysOption = new CommandOption("dmpkys",    '\0', false, String.Empty, String.Empty);

            mOptions = new CommandOption[]  {   m_FilesOption,
                                                m_GenerateOption,
                                                m_ReportOption,
                                                m_RegisterOption,
                                                m_SilentOption,
                                                m_UpdateOption,
                                                m_Stationery,
                                                m_DumpKeysOption,
                                            };

            // OptionMatched does nothing, so every result is read after parsing from each option's
            // Matched flag and arguments.
            m_CommandParser.AddCommandListener(this);
        }

        /// <summary>
        /// True only when the file exists and its extension equals the project extension, ignoring
        /// case. An ArgumentException from the path checks gives false instead of propagating.
        /// </summary>
        bool IsProjectFile(string file)
        {
            bool result = false;

            try
            {
                if (LongPathIO.FileExists(file))
                {
                    result = System.String.Compare(System.IO.Path.GetExtension(file), Project.ExpressProjectExtension, StringComparison.OrdinalIgnoreCase) == 0;
                }
            }
            catch (System.ArgumentException)
            {
            }

            return result;
        }

        /// <summary>
        /// Same guard as IsProjectFile, but the content test is left to
        /// Project.IsStandaloneStationeryFile.
        /// </summary>
        bool IsStationeryFile(string file)
        {
            bool result = false;

            try
            {
                if (LongPathIO.FileExists(file))
                {
                    result = Project.IsStandaloneStationeryFile(file);
                }
            }
            catch (System.ArgumentException)
            {
            }

            return result;
        }

        // ----------------------------------------------------------------
        public bool ParseArguments(string[] args)
        {
            // Stays false in several cases: the file switch without generate or reports, zero or
            // several loose arguments, or one loose argument that is neither an existing project
            // file nor a stationery file.
            bool handleCommand = false;

			
			m_CommandParser.Parse(args);

            // If the first arg matches the files switch...
            if (m_FilesOption.Matched)
            {
                // The file switch alone is not enough; it must come with generate or reports, the
                // same pairing ProcessOptions tests.
                handleCommand = m_GenerateOption.Matched ||
                                m_ReportOption.Matched;
            }
            else if (m_CommandParser.UnhandledArguments.Length == 1)
            {
                string file = m_CommandParser.UnhandledArguments[0];
                handleCommand = IsProjectFile(file) || IsStationeryFile(file);
            }
			
            return handleCommand;
        }


        // ----------------------------------------------------------------
        public Form ProcessOptions()
        {            
            // If any open project's task queue is busy, nothing is opened or queued and the caller
            // gets null.
            if (AreProjectsBusy())
            {
                return null;
            }
            Form window;
            // When both switches match, reports win, because GenerateContent is passed the reports
            // flag.
            if (m_FilesOption.Matched && (m_GenerateOption.Matched || m_ReportOption.Matched)) // Generate or generate reports
            {
                window = GenerateContent(m_ReportOption.Matched);
            }
            else if (m_CommandParser.UnhandledArguments.Length == 1)
            {
                string file = m_CommandParser.UnhandledArguments[0];
                window = OpenProjectAndGetWindow(file);
                if(window == null && Project.IsStandaloneStationeryFile(file))
                {
                    //MRU doesn't use project extension, so, if we got here, we need to open standalone project properly
                    window = new ProjectWindow (Project.ExpressProjectExtension);
                }
                if (window != null)
                {
                    // A window that opened is brought to the foreground.
                    User32.SetForegroundWindow(window.Handle);
                }
            }
            else
            {

                // Reached when the arguments form no recognized command.
                var mru = SyveTiaContainerApplication.GetService<global::SyveTia.Publish.Core.RecentProjectList>();
                mru.Validate(); // Check to see if any projects in the MRU no longer exist (i.e. trial project deleted), and remove them from the list.

				// user starts eXpress for the first time. And since MRU is empty, startup up trial project
                string trialPath = GetTrialProjectPath();
				// Two cases open the trial project. In the first, the recent list is empty and a
				// trial .wrp was found on disk. In the second, the list holds one entry with the
				// trial project name and a non-empty path; that path overwrites trialPath inside
				// the condition. The overwrite only runs when the count and name tests pass. Any
				// other list gets the selector.
				if ((mru.Count == 0 && trialPath != "") ||
                    (mru.Count == 1 && mru[0].Name == "ePublisher Express Trial Project" && (trialPath = mru[0].Path) != ""))  // trial project is still in the MRU, in case it does not exist anymore
                {
					// open trial project
                    string[] version = System.Windows.Forms.Application.ProductVersion.Split('.');
                    // A product version of the form a.b.c.d gives a.b, which is used in the
                    // guide's address.
                    string epubver = string.Join(".", version.Take(2)); // take first two
                    // The project opens before the guide is launched, so a failed launch does not
                    // stop the project from opening.
                    window = OpenProjectAndGetWindow (trialPath);
                    try
                    {
                        SyveTia.Common.Windows.ShellOpen.Start("http://static.docs.example/docs/epublisher/" + epubver + "/express/trial/");
                    }
                    catch (Exception)
                    {
                        // Ignore this, as the Designer does: with no browser to hand the guide
                        // to, the trial project stays open without it.
                    }
                }
                else
                {
					// show custom project selector, which is returned if no project is open
                    window = new ProjectWindow (Project.ExpressProjectExtension);
                }
            }
            return window;
        }

        /// <summary>
        /// Looks for the trial .wrp inside the trial folder under the default project location.
        /// Returns the first match, or "" when there is none or when listing throws, for example
        /// because the folder is missing.
        /// </summary>
        private static string GetTrialProjectPath()
        {
            string trialPath = System.IO.Path.Combine(SyveTiaContainerApplication.GetService<PublisherPreferences>().DefaultProjectLocation, "ePublisher Express Trial Project");
            try
            {
                string[] wrps = LongPathIO.GetFiles(trialPath, "ePublisher Express Trial Project.wrp");
                if (wrps.Length == 0)
                {
                    return "";
                }
                else
                {
                    return wrps[0];
                }
            }
            catch (Exception)
            {
				// directory doesn't exist in the support path
            }
			return "";
        }

        /// <summary>
        /// Returns null when the project service is missing, when opening fails, or when the
        /// project's window is not a ProjectWindow.
        /// </summary>
        private Form OpenProjectAndGetWindow(string file)
        {
            ProjectWindow projectWindow = null;

            GuiProjectService projectService = SyveTiaContainerApplication.GetService<GuiProjectService>();

            if (projectService != null)
            {
                // Open the project
                Project project = projectService.OpenProject(file);

                if (project != null)
                {
                    projectWindow = SyveTiaContainerApplication.GetService<ProjectWindowList>().GetWindowForProject(project) as ProjectWindow;
                }
            }
            return projectWindow;
        }

        /// <summary>
        /// Scans every open project and collects each document whose path matches. The same file
        /// imported into two projects gives two entries, which GetDocument resolves by asking the
        /// user.
        /// </summary>
        private List<Document> FindDocuments(string path)
        {
            List<Document> documents = new List<Document>();
            SyveTiaContainerApplication.GetService<ProjectManager>().ForEach(
                delegate(Project project)
                {
                    Document document = project.GroupManager.GetDocumentByPath(path);
                    if (null != document)
                    {
                        documents.Add(document);
                    }
                });
            return documents;
        }

        /// <summary>
        /// Never returns null: a missing target, format or reports group gives an empty list, so
        /// the dialog always has a list.
        /// </summary>
        private IFormatTaskList GetReports(FormatTarget target)
        {
            IFormatTaskList allReports = null;
            if (target != null && target.Format != null)
            {
                IFormatTaskGroup group = target.Format.TaskGroups["reports"];
                if (group != null)
                {
                    allReports = group.Tasks;
                }
            }
            if (allReports == null)
            {
                allReports = new FormatTaskList();
            }
            return allReports;
        }

		// if false, user cancelled without selecting reports
        private bool GetUserSelectedReports(FormatTarget target, out IFormatTaskList taskList)
        {
            // get all reports
            IFormatTaskList allReports = GetReports(target);

            taskList = null;

            DialogResult result;
            using (FormatTaskSelectionDialog dialog = new FormatTaskSelectionDialog())
            {
                // associated the reports with the dialog
                dialog.TaskList = allReports;

                // get the previously selected reports
                dialog.SelectedTasks = Cache.GetTaskList(target);

                // associate a parent with the dialog
                ProjectWindow parent = SyveTiaContainerApplication.GetService<ProjectWindowList>().GetWindowForProject(target.Project) as ProjectWindow;
                // With no ProjectWindow for the project, parent is null and the dialog is shown
                // without an owner.
                if (parent != null)
                {
                    User32.SetForegroundWindow(parent.Handle);
                }

                // show the dialog modally
                result = dialog.ShowDialog(parent);
                if (result == DialogResult.OK)
                {
                    // record which reports were selected
                    taskList = dialog.SelectedTasks;
                    // Only a confirmed selection is stored, so cancelling keeps the earlier choice
                    // for this target.
                    Cache.CacheTaskList(target, taskList);
                }
            }

            return (result == DialogResult.OK);
        }

        // ----------------------------------------------------------------
        private Form GenerateContent(bool doReports)
        {
            Form window = null;

            IList files = m_FilesOption.GetArgs();
            // Zero files or several files (for example a;b) stop here with null.
            if (files.Count != 1)
            {
                return null;
            }

            string file = files[0] as string;
			
            Document document;
            // False only when the user cancels the project chooser.
            if (!GetDocument(file, out document))
            {
                return null;
            }

			// if document was already imported into a project, then just run it
            if (document != null)
            {
                IProjectWindow projectWindow;

                FormatTarget target = null;

                projectWindow = SyveTiaContainerApplication.GetService<ProjectWindowList>().GetWindowForProject(document.Project);
                if (projectWindow != null)
                {
                    if (projectWindow is ProjectWindow)
                    {
                        User32.SetForegroundWindow((projectWindow as ProjectWindow).Handle);
                    }
                    // The window's active target is used; with no window or no active target,
                    // nothing runs.
                    target = projectWindow.ActiveTarget;
                }
                if (target == null)
                {
                    return null;
                }

                // If the user cancels the report dialog, window stays null.
                if (doReports)
                {
                    IFormatTaskList taskList;
                    if (GetUserSelectedReports(target, out taskList))
                    {
                        window = CreateReportTaskAndRun(target, document, taskList);
                    }
                }
                else
                {
                    window = CreateGenerateTaskAndRun(target, document);
                }
            }
            else // document has not been imported into a project (first-time)
            {
                StationerySelectionWizard wizard;
                // The stationery argument is used only when it is non-empty and names an existing
                // file; otherwise the wizard starts with no stationery preset.
                if (m_Stationery.Matched && 
                    m_Stationery.Arg.Length > 0 && 
                    LongPathIO.FileExists(m_Stationery.Arg))
                {
                    wizard = new StationerySelectionWizard(m_Stationery.Arg);
                }
                else
                {
                    wizard = new StationerySelectionWizard();
                }
                wizard.ShowReports = doReports;
                wizard.Data.Document = file;
                // Form_Shown activates the wizard and brings it to the foreground once it appears.
                wizard.Shown += new EventHandler(Form_Shown);
                if (wizard.ShowDialog() == DialogResult.OK)
                {
                    window = CreateProject(wizard.Data);
                }
            }

            return window;
        }
        
		// if false, then the user cancelled during the project selection.
        private bool GetDocument(string file, out Document document)
        {
            bool success = true;

            List<Document> documents = FindDocuments(file);

            document = null;
            // If we only found 1 document, then use it
            if (documents.Count == 1)
            {
                document = documents[0];
            }
            // Otherwise, let the user choose which project their document is part of
            else if (documents.Count > 1)
            {
                ProjectSelectionForm form = new ProjectSelectionForm();

                form.StartPosition = FormStartPosition.CenterScreen;
                form.Shown += new EventHandler(Form_Shown);

                foreach (Document doc in documents)
                {
                    form.AddProject(doc.Project);
                }

                if (form.ShowDialog() == DialogResult.OK)
                {
                    // The first selected project is used, and the document is looked up again by
                    // path in that project.
                    Project project = form.SelectedProjects[0];
                    document = project.GroupManager.GetDocumentByPath(file);
                }
                else
                {
                    success = false;
                }
            }
            return success;
        }

        /// <summary>
        /// Wraps the single document in a NodeCollection and queues a report task on the project's
        /// queue without waiting for it. Returns the project's window from ProjectWindowList, or
        /// null if that entry is not a Form.
        /// </summary>
        private static Form CreateReportTaskAndRun(FormatTarget formatTarget, Document document, IFormatTaskList taskList)
        {
            NodeCollection documentList = new NodeCollection();
            documentList.Add(document);

            Project project = document.Project;
            ReportTask reportTask = new ReportTask(formatTarget, documentList, taskList);
            project.TaskQueue.QueueTask(reportTask);

            return SyveTiaContainerApplication.GetService<ProjectWindowList>()[project] as Form;
        }

        /// <summary>
        /// Same as CreateReportTaskAndRun but queues a generate task, which takes no report list.
        /// </summary>
        private static Form CreateGenerateTaskAndRun(FormatTarget formatTarget, Document document)
        {
            NodeCollection documentList = new NodeCollection();
            documentList.Add(document);

            Project project = document.Project;
            GenerateTask generateTask = new GenerateTask(formatTarget, documentList);
            project.TaskQueue.QueueTask(generateTask);
            
            return SyveTiaContainerApplication.GetService<ProjectWindowList>()[project] as Form;
        }

        /// <summary>
        /// Runs in order: create the project from the chosen stationery in a temp folder, detect
        /// the document type, add a group holding the document, scan books for topic ids, make the
        /// wizard's target active, then queue reports or generation. A cancel or null project at
        /// either progress dialog returns null.
        /// </summary>
        private static ProjectWindow CreateProject(StationerySelectionWizardData data)
        {
            string tempPath = GetPathForTemporaryProject(data);

            ProjectManager projectManager = SyveTiaContainerApplication.GetService<ProjectManager>();

            // create the project from the stationery
            Project project = null;
            using (ProgressDialog dialog = new ProgressDialog())
            {
                User32.SetForegroundWindow(dialog.Handle);

                dialog.Text = Publish.Core.Resources.Strings.CreatingProjectFromStationery;
                dialog.Callback += new Callback(delegate(SyveTia.Common.Logging.IProgress progress)
                    {
                        // The project is created inside the dialog's callback and captured through
                        // the closure, so it stays null if the callback never finishes.
                        project = projectManager.NewProject(data.Stationery, tempPath, progress);
                    });
                dialog.StartPosition = FormStartPosition.CenterScreen;

                if (dialog.ShowDialog() != DialogResult.OK || project == null)
                {
                    return null;
                }
            }

            // create a group
            Group group = new Group(project.Name, "normal", true);

            // create a document
            string documentDocumentType = "normal";
            using (ProgressDialog dialog = new ProgressDialog())
            {
                User32.SetForegroundWindow(dialog.Handle);

                dialog.Text = Publish.Core.Resources.Strings.CreatingProjectFromStationery;
                dialog.Callback += new Callback(delegate(SyveTia.Common.Logging.IProgress progress)
                    {
                        string extension = System.IO.Path.GetExtension(data.Document);
                        // The document's extension is mapped to a tool adapter name through the
                        // project's file mappings; the adapter then reports the document type,
                        // which is converted to the project's type string.
                        string toolName = project.FileMappingManager.GetToolAdapterName(extension);
                        
                        if (ToolFactory.Instance.ContainsTool(toolName))
                        {
                            using (IToolAdapter toolAdapter = ToolFactory.Instance.Create(toolName, project.AdapterConfigurations.GetToolAdapterConfiguration(toolName), true))
                            {
                                if (toolAdapter != null)
                                {
                                    DocumentEntry.DocumentType type = toolAdapter.GetDocumentType(progress, data.Document);
                                    documentDocumentType = ScanDocumentsTask.ConvertDocumentEntryTypeToDocumentType(type);
                                }
                            }
                        }
                    });
                dialog.StartPosition = FormStartPosition.CenterScreen;

                if (dialog.ShowDialog() != DialogResult.OK || project == null)
                {
                    return null;
                }
            }


            Document document = new Document(data.Document, documentDocumentType, true);
            group.Nodes.Add(document);

            // add document to project
            project.GroupManager.Nodes.Add(group);

            // if it's a book, we need to build the topicIds because we don't want to redo on copy
            if (document.Type == "book")
            {
                try
                {
                    // Every scan except topic id building is turned off, and the first format
                    // target is used. Any exception makes CreateProject return null even though
                    // the project and group already exist.
                    NodeCollection documents = project.GroupManager.GetAllDocuments(false);
                    using (ScanDocumentsTask scanDocumentsTask = new ScanDocumentsTask(project, project.TargetManager.FormatTargets[0], documents, false))
                    {
                        scanDocumentsTask.SyncList = false;
                        scanDocumentsTask.ScanConditions = false;
                        scanDocumentsTask.ScanStyles = false;
                        scanDocumentsTask.ScanVariables = false;
                        scanDocumentsTask.ScanXrefs = false;
                        scanDocumentsTask.Run();
                    }
                }
                catch
                {
                    return null;
                }
            }

            // select the output target chosen in the wizard
            FormatTarget target = project.TargetManager.FormatTargets[data.Target];

            IProjectWindow projectWindow = SyveTiaContainerApplication.GetService<ProjectWindowList>().GetWindowForProject(project);
            if (projectWindow != null && projectWindow is ProjectWindow)
            {
                User32.SetForegroundWindow((projectWindow as ProjectWindow).Handle);
            }
            projectWindow.ActiveTarget = target;

            // add the document to the selection
            IDocumentSelectionManager manager = projectWindow.GetService(typeof(IDocumentSelectionManager)) as IDocumentSelectionManager;
            // Puts the new document into the project window's document selection.
            manager.Add(document);

            // start up the task queue for the project
            ProjectTask task;
            // If the wizard has reports chosen, a report task with those reports is queued;
            // otherwise a generate task is queued.
            if (data.Reports.Count > 0)
            {
                task = new ReportTask(target, data.Reports);
            }
            else
            {
                task = new GenerateTask(target);
            }
            project.TaskQueue.QueueTask(task);

            return projectWindow as ProjectWindow;
        }

        /// <summary>
        /// For example, a document C:\Docs\guide.doc gives a unique temp path, then guide, then the
        /// temp project extension.
        /// </summary>
        private static string GetPathForTemporaryProject(StationerySelectionWizardData data)
        {
            return System.IO.Path.Combine(SyveTia.Common.IO.Path.Unique.GetUniqueTempFilePath(), System.IO.Path.GetFileNameWithoutExtension(data.Document) + Project.ExpressTempProjectExtension);
        }

        /// <summary>
        /// Shared by the wizard and the project chooser. It assumes sender is a Form, activates it
        /// and forces it to the foreground.
        /// </summary>
        private static void Form_Shown(object sender, EventArgs e)
        {
            Form dialog = sender as Form;
            dialog.Activate();
            User32.SetForegroundWindow(dialog.Handle);
        }

        public bool AreProjectsBusy()
        {
            // FindFirst returns the first project whose queue is Busy, so a non-null result means
            // at least one project is working.
            return (SyveTiaContainerApplication.GetService<ProjectManager>().FindFirst(
                delegate(Project project)
                {
                    return project.TaskQueue.Busy;
                }) != null);
        }

        #region ICommandListener Members

        // ----------------------------------------------------------------
        public string Description
        {
            get
            {
                return "SyveTia ePublisher Express Command Handler";
            }
        }

        // ----------------------------------------------------------------
        public CommandOption[] Options
        {
            get
            {
                return mOptions;
            }
        }

        // ----------------------------------------------------------------
        public void OptionMatched(CommandOption opt, string arg)
        {
        }

        #endregion
    }
}
