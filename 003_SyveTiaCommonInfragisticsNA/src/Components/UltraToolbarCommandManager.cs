/*
 * Connects toolbar tools to the commands held by the base CommandManager, matching each tool key
 * to a command key. When a tool is clicked, a registered manager's ToolClick event runs the
 * matching command. When a command's status changes, UpdateCommand copies its enabled, visible and
 * caption state to every tool with that key in each registered manager.
 */
using System;
using System.Collections.Generic;
using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;
using SyveTia.Common.CommandManager;

namespace SyveTia.Common.InfragisticsNA.Components
{
    public class UltraToolbarCommandManager : SyveTia.Common.CommandManager.CommandManager
    {
        /// <summary>
        /// Managers whose ToolClick events are subscribed; UpdateCommand searches each of them for
        /// tools to update.
        /// </summary>
        private List<UltraToolbarsManager> m_ToolBars;

        public UltraToolbarCommandManager(UltraToolbarsManager manager)
        {
            m_ToolBars = new List<UltraToolbarsManager>();
            AddToolbar(manager);
        }

        private void AddToolbar(UltraToolbarsManager toolbarManager)
        {
            // The Contains check stops a manager from being subscribed twice, which would run a
            // command twice per click.
            if (!m_ToolBars.Contains(toolbarManager))
            {
                m_ToolBars.Add(toolbarManager);
                toolbarManager.ToolClick += new ToolClickEventHandler(ToolClick);
            }
        }

        private void RemoveToolbar(UltraToolbarsManager toolbarManager)
        {
            if (m_ToolBars.Contains(toolbarManager))
            {
                // A new delegate for the same instance method is equal to the one added, so this
                // unsubscribes the handler that AddToolbar attached.
                toolbarManager.ToolClick -= new ToolClickEventHandler(ToolClick);
                m_ToolBars.Remove(toolbarManager);
            }
        }

        private void ToolClick(object sender, ToolClickEventArgs e)
        {
            // Clicks on tools with no registered command are ignored.
            if (Commands.ContainsKey(e.Tool.Key))
            {
                Commands[e.Tool.Key].Execute();
            }
        }

        protected override void UpdateCommand(ICommand command, CommandStatusEventArgs args)
        {
            foreach (UltraToolbarsManager manager in m_ToolBars)
            {
                int index = manager.Tools.IndexOf(command.Key);
                if (-1 != index)
                {
                    ToolBase tool = manager.Tools[index];
                    tool.SharedProps.Enabled = args.Enabled;
                    tool.SharedProps.Visible = args.Visible;
                    // A null or empty caption leaves the tool's existing caption as it is.
                    if (!string.IsNullOrEmpty(args.Caption))
                    {
                        tool.SharedProps.Caption = args.Caption;
                    }
                }
            }
        }
    }
}
