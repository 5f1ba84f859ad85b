using Microsoft.Win32.TaskScheduler;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security.Principal;
using System.Windows.Forms;
using SyveTia.Common;
using SyveTia.Common.Collections;
using SyveTia.Common.Resources;
using SyveTia.Common.Util;
using SyveTia.Publish.Core;

namespace SyveTia.Automap.Core
{
    /// <summary>
    /// Singleton front end over the Windows Task Scheduler for job tasks. A job maps to a task
    /// named with the "waj " prefix, but a task only counts as the job's own when one of its exec
    /// actions names the job file.
    /// </summary>
    public class TaskSchedulerManager
    {
        /// <summary>
        /// Outcome of PrepareTaskForRun: no usable task, a task now aimed at this job, or the user
        /// or a running task stopped the run.
        /// </summary>
        public enum RunPreparation { NoTask, Ready, Cancelled }

        private static readonly object SyncObject = new object();

        private const string SCHEDULED_TASK_PREFIX = "waj ";
        private const string ROOT_FOLDER_PATH = "\\";
        private const string DIAGNOSTIC_LOG_FILENAME = "TaskScheduler.log";
        /// <summary>
        /// 1048576 bytes is 1024 * 1024. Past this size the log is deleted and started over, not
        /// trimmed.
        /// </summary>
        private const long DIAGNOSTIC_LOG_SIZE_LIMIT = 1048576L;   //  1 MB
        private string WPubExe;
        private TaskService mTaskService;
        private TaskEventLog mTaskEventLog;
        private TaskEventWatcher mTaskEventWatcher;

        //  Published as a single immutable snapshot and swapped atomically - table queries enumerate
        //  the library concurrently with watcher events, so an invalidation (or the lazy rebuild) must
        //  never replace a dictionary a reader is still enumerating.
        private readonly object mSubfolderTaskPathsLock = new object();
        /// <summary>
        /// Null means no scan yet, or the last scan was forgotten. Readers copy the reference once
        /// and keep using that copy.
        /// </summary>
        private volatile Dictionary<string, string> mSubfolderTaskPaths;

        private TaskSchedulerManager()
        {
            string execDir = SyveTia.Common.FileUtil.GetDirectoryName(
                System.Reflection.Assembly.GetExecutingAssembly().Location);
            // Resolved once per process. RetargetJobActions and UpdateTask compare task actions to
            // this file name.
            WPubExe = AppConfig.GetSettingPath("wpjob", "SyveTia.Automap.exe", execDir);

            //  instantiate the task service
            mTaskService = TaskService.Instance;

            //  configure the task event log - requires admin rights; live task events
            //  are not delivered without it
            try {
                // A null machine name opens the local machine's task event log.
                mTaskEventLog = mTaskService.GetEventLog(null);

                mTaskEventLog.Enabled = true;
                // Read back after setting, because without admin rights the assignment can leave
                // the log disabled without throwing.
                if (mTaskEventLog.Enabled == false) {
                    LogDiagnostic("Task Scheduler history is disabled and could not be enabled without administrator rights; live task events will not be delivered.");
                }
            }
            catch (Exception ex) {
                LogDiagnostic(string.Format("Unable to enable Task Scheduler history; live task events will not be delivered. {0}", ex.Message));
            }

            //  configure the event watcher
            try {
                // The "*" here is narrowed by Filter.TaskName below, so only prefixed tasks raise
                // events.
                mTaskEventWatcher = new TaskEventWatcher(mTaskService.RootFolder, "*", false);
                mTaskEventWatcher.IncludeSubfolders = true;
                mTaskEventWatcher.Filter.EventLevels = new int[] { 0, 4 };
                // Task_Changed removes this same prefix to find the job name, so both must stay
                // the same.
                mTaskEventWatcher.Filter.TaskName = SCHEDULED_TASK_PREFIX + "*";
                mTaskEventWatcher.EventRecorded += new EventHandler<TaskEventArgs>(Task_Changed);
                mTaskEventWatcher.Enabled = true;
                if (mTaskEventWatcher.Enabled == false) {
                    LogDiagnostic("The task event watcher did not start; live task events will not be delivered.");
                }
            }
            catch (Exception ex) {
                LogDiagnostic(string.Format("Unable to start the task event watcher; live task events will not be delivered. {0}", ex.Message));
            }
        }

        private static void LogDiagnostic(string message)
        {
            //  Best effort - diagnostics must never break task scheduler calls. Appends to
            //  TaskScheduler.log in the user preferences directory, starting over past 1 MB.
            try {
                string preferencesDir = SyveTiaContainerApplication.GetService<PublisherPreferences>().ApplicationPreferencesDirectory;
                if (LongPathIO.DirectoryExists(preferencesDir) == false) {
                    LongPathIO.CreateDirectory(preferencesDir);
                }

                string logPath = Path.Combine(preferencesDir, DIAGNOSTIC_LOG_FILENAME);
                // Size is checked before the append, so the file can grow past the limit by one
                // line before the next write resets it.
                if (LongPathIO.FileExists(logPath) && (new FileInfo(logPath).Length > DIAGNOSTIC_LOG_SIZE_LIMIT)) {
                    LongPathIO.DeleteFile(logPath);
                }

                using (StreamWriter writer = new StreamWriter(logPath, true)) {
                    writer.WriteLine("{0:yyyy-MM-dd HH:mm:ss} {1}", DateTime.Now, message);
                }
            }
            catch {
                //  Swallow - logging must never throw into task scheduling code.
            }
        }

        private static TaskSchedulerManager smTaskSchedulerManager;
        public static TaskSchedulerManager Manager {
            get {
                // Double-checked creation. The barrier makes sure construction finishes before
                // other threads can see the instance through the unlocked read.
                if (smTaskSchedulerManager == null)
                {
                    lock (TaskSchedulerManager.SyncObject)
                    {
                        if (smTaskSchedulerManager == null)
                        {
                            TaskSchedulerManager holder = new TaskSchedulerManager();
                            System.Threading.Thread.MemoryBarrier();
                            smTaskSchedulerManager = holder;
                        }
                    }
                }

                return smTaskSchedulerManager;
            }
        }

        public bool TaskExists(JobInfo job)
        {
            bool result = false;

            // GetTaskForJob returns null for a task that has the job's name but points at another
            // job file, so this reports only tasks the job owns.
            using (Task task = GetTaskForJob(job))
            {
                result = (task != null);
            }

            return result;
        }

        public string GetTaskNameForJob(string jobName)
        {
            return string.Format("{0}{1}", SCHEDULED_TASK_PREFIX, jobName);
        }

        public TaskDefinition GetTaskDefinitionForJob(JobInfo job, bool create)
        {
            TaskDefinition taskDefinition = null;

            Task task = GetTaskForJob(job);
            if (task != null) {
                // Failures inside CreateTaskDefinition are swallowed and give null, so callers
                // must handle a null result even when create is set.
                taskDefinition = task.Definition;
            }
            else if ((task == null) && create) {
                //  return a new definition with the task name in jobInfo
                try {
                    taskDefinition = this.CreateTaskDefinition(job.Name, job.Path);
                }
                catch {}
            }

            return taskDefinition;
        }

        public Task GetTaskForJob(JobInfo job)
        {
            Task task = null;

            string taskname = GetTaskNameForJob(job.Name);
            task = FindTaskByName(taskname);

            //  A task with the same registered name may actually target a different job,
            //  so confirm the task targets this job and, if not, treat it as unmanaged.
            if ((task != null) && (TaskTargetsJobFile(task, job.Path) == false)) {
                task.Dispose();
                task = null;
            }

            return task;
        }

        /// <summary>
        /// Looks up a task by exact registered name. The Task Scheduler's own lookup
        /// ("\Name") only matches tasks registered in the root folder, so tasks stored in
        /// subfolders are located through the cached library scan.
        /// </summary>
        private Task FindTaskByName(string taskName)
        {
            Task task = mTaskService.GetTask(ROOT_FOLDER_PATH + taskName);
            string folderPath;
            // Checked only after a root lookup misses, so a root task always wins over a subfolder
            // task with the same name.
            if ((task == null) && GetSubfolderTaskPaths().TryGetValue(taskName, out folderPath)) {
                task = mTaskService.GetTask(folderPath);
            }
            return task;
        }

        /// <summary>
        /// Paths of our own tasks (waj prefix) registered outside the Task Scheduler root folder,
        /// keyed by task name. Found by a lazy one-time scan of the whole library; the returned
        /// dictionary is never changed once published, so enumerating it is safe while other
        /// threads query tasks. A failed scan yields an empty snapshot and is logged.
        /// </summary>
        private Dictionary<string, string> GetSubfolderTaskPaths()
        {
            Dictionary<string, string> paths = mSubfolderTaskPaths;
            if (paths == null) {
                lock (mSubfolderTaskPathsLock) {
                    paths = mSubfolderTaskPaths;
                    if (paths == null) {
                        // Case-insensitive keys, matching how the Task Scheduler compares task
                        // names.
                        paths = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                        try {
                            System.Text.RegularExpressions.Regex ourTasks = new System.Text.RegularExpressions.Regex("^" + System.Text.RegularExpressions.Regex.Escape(SCHEDULED_TASK_PREFIX), System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                            foreach (Task candidate in mTaskService.FindAllTasks(ourTasks, true)) {
                                using (candidate) {
                                    string candidatePath = candidate.Path;
                                    // Root tasks are skipped because the direct lookup finds them.
                                    // When the same name exists in several subfolders, the first
                                    // one the scan finds is kept.
                                    if ((string.Equals(candidatePath, ROOT_FOLDER_PATH + candidate.Name, StringComparison.OrdinalIgnoreCase) == false)
                                        && (paths.ContainsKey(candidate.Name) == false)) {
                                        paths.Add(candidate.Name, candidatePath);
                                    }
                                }
                            }
                        }
                        catch (Exception ex) {
                            LogDiagnostic(string.Format("Unable to search the Task Scheduler library for AutoMap tasks outside the root folder; some of those tasks may not be found until the jobs list is reloaded. {0}", ex.Message));
                        }
                        // Published even when the scan fails. The empty snapshot then stands until
                        // ForgetSubfolderTasks clears it.
                        mSubfolderTaskPaths = paths;
                    }
                }
            }
            return paths;
        }

        /// <summary>
        /// Drops the cached library scan so the next lookup re-scans. Nothing is destroyed -
        /// a reader still holding the old snapshot keeps enumerating it safely.
        /// </summary>
        public void ForgetSubfolderTasks()
        {
            // Taken so a reset cannot slip in between the double-checked read and the publish in
            // GetSubfolderTaskPaths.
            lock (mSubfolderTaskPathsLock) {
                mSubfolderTaskPaths = null;
            }
        }

        private static bool IsRootFolderPath(string folderPath)
        {
            // Ordinal and exact, so only the literal "\" counts as the root.
            return string.Equals(folderPath, ROOT_FOLDER_PATH, StringComparison.Ordinal);
        }

        /// <summary>
        /// The Task Scheduler folder containing the task ("\" for immediate children of the root).
        /// </summary>
        private static string GetFolderPath(Task task)
        {
            using (TaskFolder folder = task.Folder) {
                return folder.Path;
            }
        }

        private string GetTaskFolderPathForJob(JobInfo job)
        {
            using (Task task = GetTaskForJob(job)) {
                return (task != null) ? GetFolderPath(task) : null;
            }
        }

        private static string GetRegistrationFolderPath(Task existingTask, string newTaskFolderPath)
        {
            if (existingTask != null) {
                return GetFolderPath(existingTask);
            }
            // When there is no existing task and no folder path, the task goes to the root folder.
            return newTaskFolderPath ?? ROOT_FOLDER_PATH;
        }

        /// <summary>
        /// Determines whether the task is one of our own: the arguments of one of its
        /// exec actions name this job file.
        /// </summary>
        private bool TaskTargetsJobFile(Task task, string jobFile)
        {
            bool result = false;

            if ((task != null) && string.IsNullOrEmpty(jobFile) == false) {
                // Matches either the quoted path inside longer arguments, or arguments that are
                // only the path once spaces and quotes are trimmed. For example, both
                // "\"C:\\a.job\" -x" and "C:\\a.job" match C:\a.job.
                string quotedJobFile = string.Format("\"{0}\"", jobFile);
                foreach (Microsoft.Win32.TaskScheduler.Action taskAction in task.Definition.Actions) {
                    ExecAction execAction = taskAction as ExecAction;
                    if (execAction != null) {
                        string arguments = execAction.Arguments ?? string.Empty;
                        if (arguments.IndexOf(quotedJobFile, StringComparison.OrdinalIgnoreCase) >= 0
                            || (string.Compare(arguments.Trim().Trim('"'), jobFile, StringComparison.OrdinalIgnoreCase) == 0)) {
                            result = true;
                            break;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// What the task's first exec action runs: the quoted job file its arguments start
        /// with, else its unquoted arguments, else the program it launches. Empty when
        /// there is no exec action.
        /// </summary>
        private static string GetTaskActionTarget(Task task)
        {
            string result = string.Empty;

            foreach (Microsoft.Win32.TaskScheduler.Action taskAction in task.Definition.Actions) {
                ExecAction execAction = taskAction as ExecAction;
                if (execAction != null) {
                    string jobFile;
                    string remainder;
                    // Only the first exec action is looked at. Later actions are ignored, even
                    // when this one yields nothing.
                    result = TrySplitJobFileArgument(execAction.Arguments, out jobFile, out remainder)
                        ? jobFile : (execAction.Arguments ?? string.Empty).Trim().Trim('"');
                    if (result.Length == 0) {
                        result = execAction.Path;
                    }
                    break;
                }
            }

            return result;
        }

        public TaskDefinition CreateTaskDefinition(string jobName, string jobFile)
        {
            string taskName = GetTaskNameForJob(jobName);
            string automapExePath = WPubExe;
            // Quoted so paths with spaces stay one argument. TaskTargetsJobFile and
            // TrySplitJobFileArgument expect this quoted form.
            string jobFilePath = string.Format("\"{0}\"", jobFile);
            string taskDescription = "This task was created by {0} version {1} ({2}-bit)";
            string productName = Application.ProductName;
            string productVersion = Application.ProductVersion;
            string bitness = Environment.Is64BitProcess ? "64" : "32";
            taskDescription = string.Format(taskDescription, productName, productVersion, bitness);

            TaskDefinition taskDefinition = mTaskService.NewTask();

            taskDefinition.Actions.Add(automapExePath, jobFilePath, null);
            taskDefinition.Settings.Hidden = false;
            taskDefinition.RegistrationInfo.Description = taskDescription;

            return taskDefinition;
        }

        public DialogResult ShowTaskSchedulerDialog(JobInfo jobInfo)
        {
            DialogResult result = DialogResult.Cancel;

            TaskDefinition taskDefinition = GetTaskDefinitionForJob(jobInfo, true);
            if (taskDefinition != null) {
                string taskName = this.GetTaskNameForJob(jobInfo.Name);
                string taskFolderPath;
                // An existing task with this name keeps its folder, even when it targets another
                // job. Otherwise the task is created in the root folder.
                using (Microsoft.Win32.TaskScheduler.Task existingTask = FindTaskByName(taskName)) {
                    taskFolderPath = GetRegistrationFolderPath(existingTask, null);
                }

                TaskEditDialog taskEditDialog = new TaskEditDialog(mTaskService, taskDefinition, true, false, taskName, taskFolderPath);
                taskEditDialog.AvailableTabs = AvailableTaskTabs.General | AvailableTaskTabs.Triggers |
                    AvailableTaskTabs.Actions | AvailableTaskTabs.Conditions | AvailableTaskTabs.Settings |
                    AvailableTaskTabs.RegInfo | AvailableTaskTabs.History;
                taskEditDialog.TaskNameIsEditable = false;

                result = taskEditDialog.ShowDialog();
                if (result == DialogResult.OK) {
                    // A null registration means the user declined a collision or the password
                    // prompt, so the dialog result becomes Cancel.
                    if (RegisterTaskDefinition(jobInfo.Name, jobInfo.Path, taskDefinition) == null) {
                        result = DialogResult.Cancel;
                    }
                    else {
                        //  update jobinfo with new schedule information
                        this.RefreshJob(jobInfo);
                    }
                }
            }

            return result;
        }

        private Task RegisterTaskDefinition(string jobName, string jobFile, TaskDefinition taskDefinition)
        {
            return RegisterTaskDefinition(jobName, jobFile, taskDefinition, true, null);
        }

        /// <summary>
        /// Registers the task under the job's managed name. When confirmCollision is set and
        /// a task of that name targets a different job, the user may be asked first whether
        /// to replace it. The task's folder is taken from the existing task, else
        /// newTaskFolderPath, else the root folder.
        /// </summary>
        private Task RegisterTaskDefinition(string jobName, string jobFile, TaskDefinition taskDefinition, bool confirmCollision, string newTaskFolderPath)
        {
            Task registeredTask = null;

            if (taskDefinition != null) {
                string taskName = GetTaskNameForJob(jobName);

                string targetFolderPath;
                bool isUpdate;
                bool proceed;
                using (Microsoft.Win32.TaskScheduler.Task existingTask = FindTaskByName(taskName)) {
                    targetFolderPath = GetRegistrationFolderPath(existingTask, newTaskFolderPath);
                    isUpdate = (existingTask != null);
                    // The collision prompt runs while the existing task is still open, and the
                    // task is disposed before registering.
                    proceed = (confirmCollision == false) || ConfirmReplaceCollidingTask(existingTask, taskName, jobFile);
                }

                if (proceed) {
                    registeredTask = RegisterTaskDefinitionInFolder(targetFolderPath, taskName, taskDefinition);
                    //  A task newly created in a subfolder makes it known; updates and root-level
                    //  registrations change nothing the cache relies on.
                    if ((registeredTask != null) && (isUpdate == false) && (IsRootFolderPath(targetFolderPath) == false)) {
                        ForgetSubfolderTasks();
                    }
                }
            }

            return registeredTask;
        }

        private Task RegisterTaskDefinitionInFolder(string folderPath, string taskName, TaskDefinition taskDefinition)
        {
            Task registeredTask = null;

            // An unknown folder path falls back to the root folder instead of failing.
            using (TaskFolder folder = (mTaskService.GetFolder(folderPath) ?? mTaskService.RootFolder)) {
                if (taskDefinition.Principal.RequiresPassword()) {
                    string account = taskDefinition.Principal.Account;
                    string password = "";
                    CredentialsDialog credentials = new CredentialsDialog(taskName, Strings.PleaseProvidePassword, account);
                    credentials.ValidatePassword = true;

                    // If the user cancels, or no password is given, the task is not registered and
                    // the method returns null.
                    if ((credentials.ShowDialog() == DialogResult.OK) == false || credentials.Password == null) {
                        MessageBox.Show(Strings.TaskRequiresPassword, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return registeredTask;
                    }
                    password = credentials.Password;
                    registeredTask = folder.RegisterTaskDefinition(taskName, taskDefinition, TaskCreation.CreateOrUpdate, account, password, taskDefinition.Principal.LogonType, null);
                }
                else {
                    registeredTask = folder.RegisterTaskDefinition(taskName, taskDefinition);
                }
            }

            return registeredTask;
        }

        /// <summary>
        /// When the registered name is already used by a task targeting a different job
        /// that has triggers or runs under another account, warns that registering replaces
        /// that task and returns whether the user wants the replacement.
        /// </summary>
        private bool ConfirmReplaceCollidingTask(Task existingTask, string taskName, string jobFile)
        {
            bool proceed = true;

            if ((existingTask != null) && (TaskTargetsJobFile(existingTask, jobFile) == false)) {
                // A task with no triggers that runs as the current user is replaced without
                // asking, because the user loses no schedule and no other account's setup.
                if (HasTriggers(existingTask) || !RunsAsCurrentUser(existingTask)) {
                    proceed = MessageBox.Show(Strings.TaskCollisionWarningFormat(taskName, GetTaskActionTarget(existingTask), jobFile),
                        Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Warning,
                        MessageBoxDefaultButton.Button2) == DialogResult.Yes;
                }
            }

            return proceed;
        }

        /// <summary>
        /// Prepares a job run through the Task Scheduler. A task registered under the job's
        /// managed name (including tasks in subfolders) that targets a different job is
        /// repointed at this job's path: a running task refuses, a task running under a
        /// different account or without a repointable action is not used, and a task with
        /// triggers is only repointed with the user's permission.
        /// </summary>
        public RunPreparation PrepareTaskForRun(JobInfo job)
        {
            string taskName = GetTaskNameForJob(job.Name);
            using (Task task = FindTaskByName(taskName)) {
                if (task == null) {
                    return RunPreparation.NoTask;
                }
                if (TaskTargetsJobFile(task, job.Path)) {
                    return RunPreparation.Ready;
                }

                string taskTarget = GetTaskActionTarget(task);

                if (task.State == TaskState.Running) {
                    // Retargeting a task while it runs could change what the current run is doing,
                    // so the run is refused.
                    MessageBox.Show(Strings.TaskBusyWithOtherJobFormat(GetTaskNameForJob(job.Name), taskTarget),
                        Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return RunPreparation.Cancelled;
                }

                TaskDefinition taskDefinition = task.Definition;
                // RetargetJobActions edits taskDefinition in place. Nothing is saved until
                // registration below, so the early returns leave the stored task as it was.
                if ((RunsAsCurrentUser(task) == false) || (RetargetJobActions(taskDefinition, job.Path) == false)) {
                    return RunPreparation.NoTask;
                }

                if (HasTriggers(task)
                    && (MessageBox.Show(Strings.TaskScheduleMoveWarningFormat(taskName, taskTarget, job.Path),
                         Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Warning,
                         MessageBoxDefaultButton.Button2) != DialogResult.Yes)) {
                    return RunPreparation.Cancelled;
                }

                // confirmCollision is false here because the triggers prompt above has already
                // asked the user.
                using (Task moved = RegisterTaskDefinition(job.Name, job.Path, taskDefinition, false, null)) {
                    if (moved == null) {
                        //  Could not replace the task (e.g. missing rights or password)
                        return RunPreparation.Cancelled;
                    }
                }

                //  record the retarget
                LogDiagnostic(string.Format("Task '{0}' now runs '{1}' (was '{2}').", taskName, job.Path, taskTarget));

                return RunPreparation.Ready;
            }
        }

        private static bool HasTriggers(Task task)
        {
            return (task.Definition.Triggers.Count > 0);
        }

        private static bool RunsAsCurrentUser(Task task)
        {
            TaskPrincipal principal = task.Definition.Principal;
            string userId = principal.UserId;

            if (string.IsNullOrEmpty(userId)) {
                // With no user ID, the task counts as the current user's only when there is no
                // group principal either.
                return string.IsNullOrEmpty(principal.GroupId);
            }

            try {
                using (WindowsIdentity identity = WindowsIdentity.GetCurrent()) {
                    // Compared as SID string, as account name, and finally as the SID that userId
                    // translates to. Any failure to translate counts as a different user.
                    return (string.Equals(userId, identity.User.Value, StringComparison.OrdinalIgnoreCase)
                            || string.Equals(userId, identity.Name, StringComparison.OrdinalIgnoreCase)
                            || new NTAccount(userId).Translate(typeof(SecurityIdentifier)).Equals(identity.User));
                }
            }
            catch (Exception) {
                return false;
            }
        }

        /// <summary>
        /// Repoints every action that runs the AutoMap program at <paramref name="jobFile"/>,
        /// keeping the arguments after the job file and replacing a program path that no
        /// longer exists. Fails when such an action does not start with a quoted job file
        /// or when there is no such action.
        /// </summary>
        private bool RetargetJobActions(TaskDefinition taskDefinition, string jobFile)
        {
            // Actions are matched by program file name only, so an action whose AutoMap executable
            // has moved is still found.
            string programName = Path.GetFileName(WPubExe);
            string quotedJobFile = string.Format("\"{0}\"", jobFile);

            List<ExecAction> retargetable = new List<ExecAction>();
            List<string> remainders = new List<string>();
            foreach (Microsoft.Win32.TaskScheduler.Action taskAction in taskDefinition.Actions) {
                ExecAction execAction = taskAction as ExecAction;
                if ((execAction != null) && string.Equals(Path.GetFileName(execAction.Path), programName, StringComparison.OrdinalIgnoreCase)) {
                    string existingJobFile;
                    string remainder;
                    if (TrySplitJobFileArgument(execAction.Arguments, out existingJobFile, out remainder) == false) {
                        //  malformed/unquoted argument must surface as a registration failure, not a silent skip
                        return false;
                    }
                    retargetable.Add(execAction);
                    remainders.Add(remainder);
                }
            }

            // Nothing is changed until every matching action has parsed, so a failure never leaves
            // actions half retargeted.
            for (int index = 0; index < retargetable.Count; index++) {
                ExecAction execAction = retargetable[index];
                // The remainder keeps its leading whitespace. For example, "\"old.job\" -q"
                // becomes "\"new.job\" -q".
                execAction.Arguments = quotedJobFile + remainders[index];
                if (LongPathIO.FileExists(execAction.Path) == false) {
                    execAction.Path = WPubExe;
                }
            }

            return (retargetable.Count > 0);
        }

        private static bool TrySplitJobFileArgument(string arguments, out string jobFile, out string remainder)
        {
            jobFile = string.Empty;
            remainder = string.Empty;

            string trimmed = (arguments ?? string.Empty).TrimStart();
            if (trimmed.StartsWith("\"") == false) {
                return false;
            }

            // The first quote after the opening one closes the path, so a path cannot contain a
            // quote.
            int closingQuote = trimmed.IndexOf('"', 1);
            if (closingQuote < 0) {
                return false;
            }

            string candidate = trimmed.Substring(1, closingQuote - 1);
            string extension = Path.GetExtension(candidate);
            // Only job or composition-job file extensions count. A quoted path with any other
            // extension is rejected.
            if (!(string.Equals(extension, Job.FileExtension, StringComparison.OrdinalIgnoreCase)
                  || string.Equals(extension, CompositionJob.FileExtension, StringComparison.OrdinalIgnoreCase))) {
                return false;
            }

            jobFile = candidate;
            remainder = trimmed.Substring(closingQuote + 1);
            return true;
        }

        public bool UpdateTask(JobInfo job)
        {
            bool result = false;

            bool targetsJob;
            using (Task task = FindNamedTask(job, out targetsJob)) {
                if (targetsJob) {
                    string newAutomapExePath = this.WPubExe;
                    string newAutomapExeName = Path.GetFileName(newAutomapExePath);
                    string newJobFilePath = string.Format("\"{0}\"", job.Path);

                    //  update the job info settings
                    foreach (Microsoft.Win32.TaskScheduler.Action action in task.Definition.Actions) {
                        ExecAction taskAction = action as ExecAction;
                        //  check if old registered exe still exists; change to current path if not
                        if ((taskAction != null) && (Path.GetFileName(taskAction.Path) == newAutomapExeName) &&
                          (LongPathIO.FileExists(taskAction.Path) == false)) {
                            int indexOfAction = task.Definition.Actions.IndexOf(taskAction);
                            ExecAction newExecAction = new ExecAction(newAutomapExePath, newJobFilePath, null);
                            task.Definition.Actions.Remove(taskAction);
                            task.Definition.Actions.Insert(indexOfAction, newExecAction);
                            // The definition is registered again for each replaced action. The
                            // collection changes during enumeration, but the loop still goes on.
                            this.RegisterTaskDefinition(job.Name, job.Path, task.Definition);
                        }
                    }

                    result = job.Update(task);
                }
                else {
                    // The name matches a task for another job, or matches none. The job still gets
                    // updated with that task's target, or with null.
                    result = UpdateJobWithoutTask(job, task);
                }
            }

            return result;
        }

        /// <summary>
        /// The task the job's managed name refers to, plus whether it actually targets
        /// this job (the name alone can refer to a different job's task).
        /// </summary>
        private Task FindNamedTask(JobInfo job, out bool targetsJob)
        {
            Task task = FindTaskByName(GetTaskNameForJob(job.Name));
            targetsJob = (task != null) && TaskTargetsJobFile(task, job.Path);
            return task;
        }

        private bool UpdateJobWithoutTask(JobInfo job, Task namedTask)
        {
            string taskTarget = (namedTask != null) ? GetTaskActionTarget(namedTask) : null;
            return job.UpdateWithoutTask(GetTaskNameForJob(job.Name), taskTarget);
        }

        public void RenameTask(JobInfo oldJobInfo, JobInfo newJobInfo)
        {
            // Read before the old task is deleted, so the renamed task stays in the same folder.
            string folderPath = GetTaskFolderPathForJob(oldJobInfo);

            TaskDefinition taskDefinition = GetTaskDefinitionForJob(oldJobInfo, false);
            if (taskDefinition != null) {
                //  update job file path argument
                string newAutomapExePath = WPubExe;
                string newAutomapExeName = Path.GetFileName(newAutomapExePath);
                string newJobFilePath = String.Format("\"{0}\"", newJobInfo.Path);

                foreach (Microsoft.Win32.TaskScheduler.Action action in taskDefinition.Actions) {
                    ExecAction taskAction = action as ExecAction;
                    // Every action for the AutoMap program is rebuilt with only the new job file.
                    // Any other arguments and the action's working directory are lost.
                    if ((taskAction != null) && (Path.GetFileName(taskAction.Path) == newAutomapExeName)) {
                        int indexOfAction = taskDefinition.Actions.IndexOf(taskAction);
                        ExecAction newExecAction = new ExecAction(newAutomapExePath, newJobFilePath, null);
                        taskDefinition.Actions.Remove(taskAction);
                        taskDefinition.Actions.Insert(indexOfAction, newExecAction);
                    }
                }
            }
            else {
                //  couldn't find existing task; create new one
                taskDefinition = GetTaskDefinitionForJob(newJobInfo, true);
            }

            //  register a new task in the old task's folder, then delete the existing registration
            using (Task registeredTask = RegisterTaskDefinition(newJobInfo.Name, newJobInfo.Path, taskDefinition, true, folderPath)) {
                if ((registeredTask != null)
                    && (string.Equals(GetTaskNameForJob(oldJobInfo.Name), registeredTask.Name, StringComparison.OrdinalIgnoreCase) == false)) {
                    DeleteTask(oldJobInfo);
                }
            }
        }

        public void DuplicateTask(JobInfo originalJobInfo, JobInfo newJobInfo)
        {
            string folderPath = GetTaskFolderPathForJob(originalJobInfo);

            TaskDefinition taskDefinition = GetTaskDefinitionForJob(originalJobInfo, false);
            if (taskDefinition != null) {
                //  update job file path argument
                string newAutomapExePath = WPubExe;
                string newAutomapExeName = Path.GetFileName(newAutomapExePath);
                string newJobFilePath = String.Format("\"{0}\"", newJobInfo.Path);

                foreach (Microsoft.Win32.TaskScheduler.Action action in taskDefinition.Actions) {
                    ExecAction taskAction = action as ExecAction;
                    if ((taskAction != null) && (Path.GetFileName(taskAction.Path) == newAutomapExeName)) {
                        int indexOfAction = taskDefinition.Actions.IndexOf(taskAction);
                        ExecAction newExecAction = new ExecAction(newAutomapExePath, newJobFilePath, null);
                        taskDefinition.Actions.Remove(taskAction);
                        taskDefinition.Actions.Insert(indexOfAction, newExecAction);
                    }
                }
            }
            else {
                //  couldn't find existing task; create new one
                taskDefinition = GetTaskDefinitionForJob(newJobInfo, true);
            }

            // The copy goes in the original's folder. With no original task, it gets a fresh
            // definition in the root folder.
            RegisterTaskDefinition(newJobInfo.Name, newJobInfo.Path, taskDefinition, true, folderPath);
        }

        public void DeleteTask(JobInfo jobInfo)
        {
            using (Task task = GetTaskForJob(jobInfo)) {
                if (task != null) {
                    DeleteTask(task);
                }
            }
        }

        private void DeleteTask(Task task)
        {
            string taskName = task.Name;
            bool isInFolder;
            using (TaskFolder taskFolder = task.Folder) {
                //  the cached folder listing is now stale (no-op for root-level tasks)
                isInFolder = IsRootFolderPath(taskFolder.Path) == false;
                // A subfolder task leaves the cache out of date, so the folder is recorded before
                // deleting.
                taskFolder.DeleteTask(taskName, false);
            }
            if (isInFolder) {
                ForgetSubfolderTasks();
            }
        }

        public bool RunTask(JobInfo job)
        {
            bool result = false;

            using (Task task = GetTaskForJob(job)) {
                if (task != null) {
                    // Runs only a task this job owns. A task with the same name aimed at another
                    // job is left alone and false is returned.
                    task.Run();
                    result = true;
                }
            }

            if (result) {
                this.RefreshJob(job);
            }

            return result;
        }

        public void StopTask(JobInfo jobInfo)
        {
            bool changed = false;

            using (Task task = GetTaskForJob(jobInfo)) {
                if ((task != null) && task.State == TaskState.Running) {
                    task.Stop();
                    changed = true;
                }
            }

            if (changed) {
                this.RefreshJob(jobInfo);
            }
        }

        public void SuspendTask(JobInfo jobInfo)
        {
            bool changed = false;

            using (Task task = GetTaskForJob(jobInfo)) {
                if (task != null) {
                    task.Enabled = false;
                    changed = true;
                }
            }

            if (changed) {
                this.RefreshJob(jobInfo);
            }
        }

        public void ResumeTask(JobInfo jobInfo)
        {
            bool changed = false;

            using (Task task = GetTaskForJob(jobInfo)) {
                if (task != null) {
                    task.Enabled = true;
                    changed = true;
                }
            }

            if (changed) {
                this.RefreshJob(jobInfo);
            }
        }

        public bool RefreshJob(JobInfo jobInfo)
        {
            bool result = false;

            // Serializes refreshes from UI calls and watcher-event threads. The change
            // notification fires outside the lock.
            lock (this) {
                //  get last run time and other settings
                bool targetsJob;
                using (Task task = FindNamedTask(jobInfo, out targetsJob)) {
                    if (targetsJob) {
                        result = jobInfo.Update(task);
                    }
                    else {
                        result = UpdateJobWithoutTask(jobInfo, task);
                    }
                }
            }

            //  notify container application of new run-time information
            if (result == true) {
                JobManager.Manager.FireJobInfoChanged(jobInfo);
            }

            return result;
        }

        private void Task_Changed(object sender, TaskEventArgs e)
        {
            string taskName = e.TaskName;
            // Replace removes the prefix anywhere in the name, not only at the start. Events for
            // unknown jobs are ignored.
            taskName = taskName.Replace(SCHEDULED_TASK_PREFIX, string.Empty);

            JobInfo jobInfo = ((KeyedObjectCollectionBase<JobInfo>)JobManager.Manager.Jobs)[taskName];
            if (jobInfo == null) {
                return;
            }

            this.RefreshJob(jobInfo);
        }
    }
}
