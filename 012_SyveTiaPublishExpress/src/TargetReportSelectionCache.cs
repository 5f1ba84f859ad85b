/*
 * Remembers, per format target, the names of the reports the user last confirmed, and rebuilds a
 * task list from those names against the target's current reports group. Because names are stored
 * instead of task objects, a name no longer found in the group is dropped when the list is
 * rebuilt.
 */
using System;
using System.Collections.Generic;
using SyveTia.Publish.Core.Project;
using SyveTia.Publish.Core.Format;

namespace SyveTia.Publish.Express
{
    class TargetReportSelectionCache
    {
        Dictionary<TargetID, List<string>> m_Hash = new Dictionary<TargetID, List<string>>(20);

        internal TargetReportSelectionCache()
        {
        }

        public IFormatTaskList GetTaskList(FormatTarget target)
        {
            IFormatTaskList currentTasks = null;
            if (target != null && target.Format != null)
            {
                IFormatTaskGroup allTasks = target.Format.TaskGroups["reports"];
                
                // A target that was never cached gets the group's complete task list.
                if (m_Hash.ContainsKey(target.TargetID))
                {
                    FormatTaskList tasks = new FormatTaskList(allTasks.Tasks.Count);
                    foreach (string task in m_Hash[target.TargetID])
                    {
                        FormatTask ft = allTasks.Tasks[task];
                        if (null != ft)
                        {
                            tasks.Add(ft);
                        }
                    }
                    currentTasks = tasks;
                }
                else
                {
                    currentTasks = allTasks.Tasks;
                }
            }
            return currentTasks;
        }

        public void CacheTaskList(FormatTarget target, IFormatTaskList taskList)
        {
            List<string> tasks;
            if (m_Hash.ContainsKey(target.TargetID))
            {
                tasks = m_Hash[target.TargetID];
            }
            else
            {
                tasks = new List<string>(10);
                m_Hash[target.TargetID] = tasks;
            }
            // The stored list is cleared and refilled, so the latest selection replaces the old
            // one. An empty selection stores an empty list, which later rebuilds as empty, not as
            // all reports.
            tasks.Clear();
            foreach (FormatTask ft in taskList)
            {
                tasks.Add(ft.Name);
            }
        }
    }
}
