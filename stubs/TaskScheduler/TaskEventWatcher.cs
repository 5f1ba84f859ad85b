// Replacement for the Task Scheduler library's TaskEventWatcher: watches the task store's files
// and reports a change to a task whose name matches the filter.
using System;
using System.IO;
using System.Text.RegularExpressions;

namespace Microsoft.Win32.TaskScheduler
{
    /// <summary>
    /// Unlike the library's watcher, which reads the scheduler's event log, this one raises
    /// EventRecorded on each create, change or delete of a task file whose name fits the * and ?
    /// filter. EventLevels is unused.
    /// </summary>
    public class TaskEventArgs : EventArgs
    {
        public TaskEventArgs(string taskName) { TaskName = taskName; }
        public string TaskName { get; private set; }
    }

    public class EventFilter
    {
        public int[] EventLevels { get; set; }
        public string TaskName { get; set; }
    }

    public class TaskEventWatcher : IDisposable
    {
        private readonly TaskFolder mFolder;
        private readonly EventFilter mFilter = new EventFilter();
        private FileSystemWatcher mWatcher;

        public TaskEventWatcher(TaskFolder folder, string taskFilter, bool includeSubfolders)
        {
            mFolder = folder;
            mFilter.TaskName = taskFilter;
            IncludeSubfolders = includeSubfolders;
        }

        public event EventHandler<TaskEventArgs> EventRecorded;

        public bool IncludeSubfolders { get; set; }

        public EventFilter Filter { get { return mFilter; } }

        public bool Enabled
        {
            get { return (mWatcher != null) && mWatcher.EnableRaisingEvents; }
            set {
                if (value && (mWatcher == null)) {
                    Directory.CreateDirectory(mFolder.StorePath);
                    mWatcher = new FileSystemWatcher(mFolder.StorePath, "*.xml");
                    mWatcher.IncludeSubdirectories = IncludeSubfolders;
                    mWatcher.Changed += OnFileEvent;
                    mWatcher.Created += OnFileEvent;
                    mWatcher.Deleted += OnFileEvent;
                }
                if (mWatcher != null) {
                    mWatcher.EnableRaisingEvents = value;
                }
            }
        }

        private void OnFileEvent(object sender, FileSystemEventArgs e)
        {
            string taskName = Path.GetFileNameWithoutExtension(e.Name);
            string pattern = "^" + Regex.Escape(mFilter.TaskName ?? "*").Replace("\\*", ".*").Replace("\\?", ".") + "$";
            if (Regex.IsMatch(taskName, pattern, RegexOptions.IgnoreCase) && (EventRecorded != null)) {
                EventRecorded(this, new TaskEventArgs(taskName));
            }
        }

        public void Dispose()
        {
            if (mWatcher != null) {
                mWatcher.Dispose();
                mWatcher = null;
            }
        }
    }
}
