// Replacement for the Task Scheduler library's TaskService, TaskFolder and Task: a file-backed task
// store. Each registered task is one XML file <store>/<folder path>/<task name>.xml; the store is the
// folder named by the TASKSCHEDULER_STORE environment variable, else <LocalApplicationData>/TaskScheduler.
// Task.Run starts the task's exec actions (a .exe through mono off Windows) and keeps the process id in
// the task file, so State, Stop and LastRunTime work across processes; LastTaskResult is the exit
// code of the last run that ended (0 before any). Triggers are kept and shown;
// NextRunTime is worked out from them, but nothing here starts a task at that time.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml;

namespace Microsoft.Win32.TaskScheduler
{
    /// <summary>
    /// State answers only Disabled, Ready or Running. All the types below work from each task's XML
    /// file rather than from the Windows Task Scheduler service. The pid, lastRun and lastResult
    /// attributes are reread from that file on each read, so runs started by another process show
    /// at once, while Definition is cached per Task object.
    /// </summary>
    public enum TaskState { Unknown, Disabled, Queued, Ready, Running }

    public enum TaskCreation { Create = 2, Update = 4, CreateOrUpdate = 6 }

    public enum TaskLogonType { None, Password, S4U, InteractiveToken, Group, ServiceAccount, InteractiveTokenOrPassword }

    public class TaskService
    {
        private static TaskService smInstance;
        private readonly string mStoreDirectory;

        public TaskService(string storeDirectory)
        {
            mStoreDirectory = storeDirectory;
            Directory.CreateDirectory(mStoreDirectory);
        }

        public static TaskService Instance
        {
            get {
                if (smInstance == null) {
                    string store = Environment.GetEnvironmentVariable("TASKSCHEDULER_STORE");
                    if (string.IsNullOrEmpty(store)) {
                        store = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "TaskScheduler");
                    }
                    smInstance = new TaskService(store);
                }
                return smInstance;
            }
        }

        internal string StoreDirectory
        {
            get { return mStoreDirectory; }
        }

        public TaskFolder RootFolder
        {
            get { return new TaskFolder(this, "\\"); }
        }

        /// <summary>
        /// machineName is ignored, and this log only stores Enabled, unlike the library's, which
        /// switches the scheduler's history log.
        /// </summary>
        public TaskEventLog GetEventLog(string machineName)
        {
            return new TaskEventLog();
        }

        public TaskDefinition NewTask()
        {
            return new TaskDefinition();
        }

        /// <summary>The folder at the path ("\" or "\A\B"), or null when it does not exist.</summary>
        public TaskFolder GetFolder(string folderPath)
        {
            TaskFolder folder = new TaskFolder(this, folderPath);
            return Directory.Exists(folder.StorePath) ? folder : null;
        }

        /// <summary>The task at the path ("\name" or "\A\name"), or null when none is registered there.</summary>
        public Task GetTask(string taskPath)
        {
            int slash = taskPath.LastIndexOf('\\');
            string folderPath = (slash <= 0) ? "\\" : taskPath.Substring(0, slash);
            string name = taskPath.Substring(slash + 1);
            TaskFolder folder = new TaskFolder(this, folderPath);
            string file = folder.TaskFile(name);
            return File.Exists(file) ? new Task(folder, name) : null;
        }

        /// <summary>
        /// searchHidden is ignored, so hidden tasks are found too, unlike the library, which skips
        /// them when it is false.
        /// </summary>
        public Task[] FindAllTasks(Regex name, bool searchHidden)
        {
            List<Task> tasks = new List<Task>();
            FindTasks(RootFolder, name, tasks);
            return tasks.ToArray();
        }

        private void FindTasks(TaskFolder folder, Regex name, List<Task> tasks)
        {
            if (Directory.Exists(folder.StorePath) == false) {
                return;
            }
            foreach (string file in Directory.GetFiles(folder.StorePath, "*.xml")) {
                string taskName = Path.GetFileNameWithoutExtension(file);
                if (name.IsMatch(taskName)) {
                    tasks.Add(new Task(folder, taskName));
                }
            }
            foreach (string directory in Directory.GetDirectories(folder.StorePath)) {
                FindTasks(new TaskFolder(this, folder.Combine(Path.GetFileName(directory))), name, tasks);
            }
        }
    }

    public class TaskEventLog
    {
        public bool Enabled { get; set; }
    }

    public class TaskFolder : IDisposable
    {
        private readonly TaskService mService;
        private readonly string mPath;

        internal TaskFolder(TaskService service, string path)
        {
            mService = service;
            mPath = string.IsNullOrEmpty(path) ? "\\" : path;
        }

        public string Path
        {
            get { return mPath; }
        }

        internal TaskService Service
        {
            get { return mService; }
        }

        internal string StorePath
        {
            get {
                string relative = mPath.Trim('\\').Replace('\\', System.IO.Path.DirectorySeparatorChar);
                return (relative.Length == 0) ? mService.StoreDirectory : System.IO.Path.Combine(mService.StoreDirectory, relative);
            }
        }

        internal string Combine(string name)
        {
            return (mPath == "\\") ? "\\" + name : mPath + "\\" + name;
        }

        internal string TaskFile(string name)
        {
            return System.IO.Path.Combine(StorePath, name + ".xml");
        }

        public void DeleteTask(string name, bool exceptionOnNotExists)
        {
            string file = TaskFile(name);
            if (File.Exists(file)) {
                File.Delete(file);
            }
            else if (exceptionOnNotExists) {
                throw new FileNotFoundException("No task is registered under this name.", name);
            }
        }

        public Task RegisterTaskDefinition(string path, TaskDefinition definition)
        {
            return RegisterTaskDefinition(path, definition, TaskCreation.CreateOrUpdate, null, null, definition.Principal.LogonType, null);
        }

        /// <summary>
        /// createType, password and sddl are ignored: Create overwrites an existing task, Update
        /// creates a missing one and no account is checked, where the library's registration fails
        /// in those cases.
        /// </summary>
        public Task RegisterTaskDefinition(string path, TaskDefinition definition, TaskCreation createType, string userId, string password, TaskLogonType logonType, string sddl)
        {
            Directory.CreateDirectory(StorePath);
            if (userId != null) {
                definition.Principal.UserId = userId;
            }
            definition.Principal.LogonType = logonType;
            Task task = new Task(this, path);
            task.Write(definition);
            return task;
        }

        public void Dispose()
        {
        }
    }

    public class Task : IDisposable
    {
        //  The exit of a started process is recorded from another thread, and the scheduler's watcher
        //  reads task files from its own; every read and rewrite of a task file is made under this lock.
        private static readonly object sFileLock = new object();
        private readonly TaskFolder mFolder;
        private readonly string mName;
        private TaskDefinition mDefinition;

        internal Task(TaskFolder folder, string name)
        {
            mFolder = folder;
            mName = name;
        }

        public string Name
        {
            get { return mName; }
        }

        public string Path
        {
            get { return mFolder.Combine(mName); }
        }

        public TaskFolder Folder
        {
            get { return new TaskFolder(mFolder.Service, mFolder.Path); }
        }

        private string FilePath
        {
            get { return mFolder.TaskFile(mName); }
        }

        public TaskDefinition Definition
        {
            get {
                if (mDefinition == null) {
                    mDefinition = TaskDefinition.Read(Load().DocumentElement);
                }
                return mDefinition;
            }
        }

        public bool Enabled
        {
            get { return Definition.Settings.Enabled; }
            set {
                TaskDefinition definition = Definition;
                definition.Settings.Enabled = value;
                Write(definition);
            }
        }

        public TaskState State
        {
            get {
                if (Definition.Settings.Enabled == false) {
                    return TaskState.Disabled;
                }
                return (RunningProcess() != null) ? TaskState.Running : TaskState.Ready;
            }
        }

        public DateTime LastRunTime
        {
            get { return ReadDate("lastRun"); }
        }

        /// <summary>
        /// Reads 0 before any run, where the library reports the scheduler's own not-yet-run code.
        /// </summary>
        public int LastTaskResult
        {
            get {
                string value = Load().DocumentElement.GetAttribute("lastResult");
                return (value.Length == 0) ? 0 : int.Parse(value, CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Worked out here instead of asked of the service. For example, a daily trigger starting
        /// 08:00 on day 1, read at 10:00 on day 3, gives floor(2.08) + 1 = 3 periods, so the result
        /// is 08:00 on day 4. A past one-time trigger adds nothing.
        /// </summary>
        public DateTime NextRunTime
        {
            get {
                if (Definition.Settings.Enabled == false) {
                    return DateTime.MinValue;
                }
                DateTime next = DateTime.MinValue;
                foreach (Trigger trigger in Definition.Triggers) {
                    DateTime time = trigger.NextAfter(DateTime.Now);
                    if ((time != DateTime.MinValue) && ((next == DateTime.MinValue) || (time < next))) {
                        next = time;
                    }
                }
                return next;
            }
        }

        /// <summary>Starts each exec action; the last started process is the task's running instance.</summary>
        public void Run()
        {
            // The library's Run has the service start the task under its principal and returns the
            // running instance. Here each exec action is started as a child of the calling
            // process, in that process's account.
            foreach (Action action in Definition.Actions) {
                ExecAction exec = action as ExecAction;
                if (exec == null) {
                    continue;
                }
                ProcessStartInfo info = new ProcessStartInfo();
                bool managedExe = string.Equals(System.IO.Path.GetExtension(exec.Path), ".exe", StringComparison.OrdinalIgnoreCase);
                if (managedExe && (Environment.OSVersion.Platform == PlatformID.Unix)) {
                    info.FileName = "mono";
                    info.Arguments = "\"" + exec.Path + "\" " + exec.Arguments;
                }
                else {
                    info.FileName = exec.Path;
                    info.Arguments = exec.Arguments ?? string.Empty;
                }
                info.WorkingDirectory = string.IsNullOrEmpty(exec.WorkingDirectory) ? System.IO.Path.GetDirectoryName(exec.Path) : exec.WorkingDirectory;
                info.UseShellExecute = false;
                lock (sFileLock) {
                    Process process = Process.Start(info);
                    XmlDocument doc = Load();
                    doc.DocumentElement.SetAttribute("pid", process.Id.ToString(CultureInfo.InvariantCulture));
                    doc.DocumentElement.SetAttribute("lastRun", DateTime.Now.ToString("o", CultureInfo.InvariantCulture));
                    doc.Save(FilePath);
                    string file = FilePath;
                    int id = process.Id;
                    process.EnableRaisingEvents = true;
                    process.Exited += delegate { RecordExit(file, id, process.ExitCode); };
                }
            }
        }

        private static void RecordExit(string file, int id, int exitCode)
        {
            lock (sFileLock) {
                if (File.Exists(file) == false) {
                    return;
                }
                XmlDocument doc = new XmlDocument();
                doc.Load(file);
                if (doc.DocumentElement.GetAttribute("pid") == id.ToString(CultureInfo.InvariantCulture)) {
                    doc.DocumentElement.RemoveAttribute("pid");
                    doc.DocumentElement.SetAttribute("lastResult", exitCode.ToString(CultureInfo.InvariantCulture));
                    doc.Save(file);
                }
            }
        }

        /// <summary>
        /// Kills the process itself and stores the exit code the kill leaves, where the library has
        /// the service stop the task.
        /// </summary>
        public void Stop()
        {
            lock (sFileLock) {
                Process process = RunningProcess();
                if (process != null) {
                    process.Kill();
                    process.WaitForExit();
                    XmlDocument doc = Load();
                    doc.DocumentElement.RemoveAttribute("pid");
                    doc.DocumentElement.SetAttribute("lastResult", process.ExitCode.ToString(CultureInfo.InvariantCulture));
                    doc.Save(FilePath);
                }
            }
        }

        private Process RunningProcess()
        {
            string pid = Load().DocumentElement.GetAttribute("pid");
            if (pid.Length == 0) {
                return null;
            }
            try {
                Process process = Process.GetProcessById(int.Parse(pid, CultureInfo.InvariantCulture));
                return process.HasExited ? null : process;
            }
            catch (ArgumentException) {
                return null;
            }
        }

        private DateTime ReadDate(string attribute)
        {
            string value = Load().DocumentElement.GetAttribute(attribute);
            return (value.Length == 0) ? DateTime.MinValue : DateTime.Parse(value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
        }

        private XmlDocument Load()
        {
            XmlDocument doc = new XmlDocument();
            lock (sFileLock) {
                doc.Load(FilePath);
            }
            return doc;
        }

        internal void Write(TaskDefinition definition)
        {
            lock (sFileLock) {
                WriteFile(definition);
            }
        }

        private void WriteFile(TaskDefinition definition)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("Task");
            doc.AppendChild(root);
            if (File.Exists(FilePath)) {
                XmlElement old = Load().DocumentElement;
                foreach (string attribute in new string[] { "pid", "lastRun", "lastResult" }) {
                    if (old.HasAttribute(attribute)) {
                        root.SetAttribute(attribute, old.GetAttribute(attribute));
                    }
                }
            }
            definition.WriteTo(root);
            doc.Save(FilePath);
            mDefinition = definition;
        }

        public void Dispose()
        {
        }
    }
}
