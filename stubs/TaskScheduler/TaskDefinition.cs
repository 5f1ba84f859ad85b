// Replacement for the Task Scheduler library's task definition: actions, triggers, settings,
// registration info and principal, read from and written to the task store's XML files.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace Microsoft.Win32.TaskScheduler
{
    /// <summary>
    /// Unlike the library, which wraps the Windows Task Scheduler's own definition objects, this
    /// one keeps plain in-memory objects. Read and WriteTo turn them into and out of one flat XML
    /// element. Only exec actions survive that round trip, along with the enabled and hidden flags,
    /// the description, the principal, and one-time, daily or weekly triggers with a start time.
    /// </summary>
    public class TaskDefinition
    {
        private readonly ActionCollection mActions = new ActionCollection();
        private readonly TriggerCollection mTriggers = new TriggerCollection();
        private readonly TaskSettings mSettings = new TaskSettings();
        private readonly TaskRegistrationInfo mRegistrationInfo = new TaskRegistrationInfo();
        private readonly TaskPrincipal mPrincipal = new TaskPrincipal();

        public ActionCollection Actions { get { return mActions; } }
        public TriggerCollection Triggers { get { return mTriggers; } }
        public TaskSettings Settings { get { return mSettings; } }
        public TaskRegistrationInfo RegistrationInfo { get { return mRegistrationInfo; } }
        public TaskPrincipal Principal { get { return mPrincipal; } }

        internal static TaskDefinition Read(XmlElement root)
        {
            TaskDefinition definition = new TaskDefinition();
            definition.Settings.Enabled = root.GetAttribute("enabled") != "false";
            definition.Settings.Hidden = root.GetAttribute("hidden") == "true";
            definition.RegistrationInfo.Description = root.GetAttribute("description");
            definition.Principal.UserId = NullIfEmpty(root.GetAttribute("userId"));
            definition.Principal.GroupId = NullIfEmpty(root.GetAttribute("groupId"));
            string logonType = root.GetAttribute("logonType");
            if (logonType.Length > 0) {
                definition.Principal.LogonType = (TaskLogonType)Enum.Parse(typeof(TaskLogonType), logonType);
            }
            foreach (XmlElement exec in root.SelectNodes("Exec")) {
                definition.Actions.Add(new ExecAction(exec.GetAttribute("path"), exec.GetAttribute("arguments"), NullIfEmpty(exec.GetAttribute("workingDirectory"))));
            }
            foreach (XmlElement trigger in root.SelectNodes("Trigger")) {
                definition.Triggers.Add(new Trigger((TriggerKind)Enum.Parse(typeof(TriggerKind), trigger.GetAttribute("kind")),
                    DateTime.Parse(trigger.GetAttribute("start"), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind)));
            }
            return definition;
        }

        internal void WriteTo(XmlElement root)
        {
            root.SetAttribute("enabled", Settings.Enabled ? "true" : "false");
            root.SetAttribute("hidden", Settings.Hidden ? "true" : "false");
            root.SetAttribute("description", RegistrationInfo.Description ?? string.Empty);
            root.SetAttribute("userId", Principal.UserId ?? string.Empty);
            root.SetAttribute("groupId", Principal.GroupId ?? string.Empty);
            root.SetAttribute("logonType", Principal.LogonType.ToString());
            foreach (Action action in Actions) {
                ExecAction exec = action as ExecAction;
                if (exec != null) {
                    XmlElement element = root.OwnerDocument.CreateElement("Exec");
                    element.SetAttribute("path", exec.Path ?? string.Empty);
                    element.SetAttribute("arguments", exec.Arguments ?? string.Empty);
                    element.SetAttribute("workingDirectory", exec.WorkingDirectory ?? string.Empty);
                    root.AppendChild(element);
                }
            }
            foreach (Trigger trigger in Triggers) {
                XmlElement element = root.OwnerDocument.CreateElement("Trigger");
                element.SetAttribute("kind", trigger.Kind.ToString());
                element.SetAttribute("start", trigger.StartBoundary.ToString("o", CultureInfo.InvariantCulture));
                root.AppendChild(element);
            }
        }

        private static string NullIfEmpty(string value)
        {
            return (value.Length == 0) ? null : value;
        }
    }

    public class TaskSettings
    {
        public TaskSettings() { Enabled = true; }
        public bool Enabled { get; set; }
        public bool Hidden { get; set; }
    }

    public class TaskRegistrationInfo
    {
        public string Description { get; set; }
    }

    public class TaskPrincipal
    {
        public TaskPrincipal() { LogonType = TaskLogonType.InteractiveToken; }
        public string UserId { get; set; }
        public string GroupId { get; set; }
        public TaskLogonType LogonType { get; set; }

        public string Account
        {
            get { return UserId ?? GroupId; }
        }

        /// <summary>Only a task that runs whether or not its user is logged on keeps a password.</summary>
        public bool RequiresPassword()
        {
            return (LogonType == TaskLogonType.Password) || (LogonType == TaskLogonType.InteractiveTokenOrPassword);
        }
    }

    public abstract class Action
    {
    }

    public class ExecAction : Action
    {
        public ExecAction(string path, string arguments, string workingDirectory)
        {
            Path = path;
            Arguments = arguments;
            WorkingDirectory = workingDirectory;
        }

        public string Path { get; set; }
        public string Arguments { get; set; }
        public string WorkingDirectory { get; set; }

        public override string ToString()
        {
            return Path + " " + Arguments;
        }
    }

    public class ActionCollection : IEnumerable<Action>
    {
        private readonly List<Action> mActions = new List<Action>();

        public int Count { get { return mActions.Count; } }

        public ExecAction Add(string path, string arguments, string workingDirectory)
        {
            ExecAction action = new ExecAction(path, arguments, workingDirectory);
            mActions.Add(action);
            return action;
        }

        public void Add(Action action) { mActions.Add(action); }
        public int IndexOf(Action action) { return mActions.IndexOf(action); }
        public bool Remove(Action action) { return mActions.Remove(action); }
        public void Insert(int index, Action action) { mActions.Insert(index, action); }

        //  Enumerates a copy: the callers replace actions while they walk the collection.
        public IEnumerator<Action> GetEnumerator() { return new List<Action>(mActions).GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>
    /// Stands in for the library's separate trigger classes: here one Trigger carries a kind, and
    /// Daily and Weekly repeat every 1 and 7 days from the start, with no interval, weekday or end
    /// settings.
    /// </summary>
    public enum TriggerKind { Once, Daily, Weekly }

    public class Trigger
    {
        public Trigger(TriggerKind kind, DateTime startBoundary)
        {
            Kind = kind;
            StartBoundary = startBoundary;
        }

        public TriggerKind Kind { get; set; }
        public DateTime StartBoundary { get; set; }

        /// <summary>The first start after the given time, or DateTime.MinValue when there is none.</summary>
        internal DateTime NextAfter(DateTime now)
        {
            if (StartBoundary > now) {
                return StartBoundary;
            }
            if (Kind == TriggerKind.Once) {
                return DateTime.MinValue;
            }
            int days = (Kind == TriggerKind.Daily) ? 1 : 7;
            int periods = (int)Math.Floor((now - StartBoundary).TotalDays / days) + 1;
            return StartBoundary.AddDays(periods * days);
        }

        public override string ToString()
        {
            // Gives the kind and a short start date rather than the library's worded description
            // of the schedule.
            return string.Format(CultureInfo.CurrentCulture, "{0} {1:g}", Kind, StartBoundary);
        }
    }

    public class TriggerCollection : IEnumerable<Trigger>
    {
        private readonly List<Trigger> mTriggers = new List<Trigger>();

        public int Count { get { return mTriggers.Count; } }
        public Trigger this[int index] { get { return mTriggers[index]; } }
        public void Add(Trigger trigger) { mTriggers.Add(trigger); }
        public void Clear() { mTriggers.Clear(); }

        public IEnumerator<Trigger> GetEnumerator() { return mTriggers.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
