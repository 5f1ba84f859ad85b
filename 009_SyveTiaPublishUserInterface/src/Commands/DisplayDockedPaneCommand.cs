/*
 * Maps command keys to dock pane keys so that one invoker can show several docked panes. Callers
 * register pairs with AddCommand, and Commands reports the registered keys. Execute hands the
 * mapped pane key to DockManagerUtils.DisplayDockedPane on the project window's dock manager.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SyveTia.Common;
using SyveTia.Common.CommandManager;
using SyveTia.Common.InfragisticsNA.DockManager;
using SyveTia.Publish.Core;
using SyveTia.Publish.UserInterface.Controls;
using SyveTia.Publish.UserInterface.Dialogs;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinTabbedMdi;

namespace SyveTia.Publish.UserInterface.Commands
{
    internal class DisplayDockedPaneCommand : ProjectWindowCommand
    {
        private static Dictionary<string, string> m_CommandMap;

        #region Constructor
        public DisplayDockedPaneCommand(ProjectWindow projectWindow)
            : base (projectWindow)
        {
            // The map is shared by all instances and starts empty on each construction, so pairs
            // must be added after constructing.
            m_CommandMap = new Dictionary<string, string>();
        }
        #endregion

        #region Public Methods
        public void AddCommand(string commandKey, string paneKey)
        {
            // Dictionary.Add throws ArgumentException if commandKey is already registered;
            // RemoveCommand on an unknown key does nothing.
            m_CommandMap.Add(commandKey, paneKey);
        }

        public void RemoveCommand(string commandKey)
        {
            m_CommandMap.Remove(commandKey);
        }
        #endregion

        #region ICommandInvoker Members

        public override string[] Commands
        {
            get
            {
                // Returns a new array copy, so callers cannot alter the map through it.
                string[] keys = new string[m_CommandMap.Keys.Count];
                m_CommandMap.Keys.CopyTo(keys, 0);
                return keys;
            }
        }

        public override void GetCommandStatus(CommandStatusEventArgs eventArgs)
        {
            // Always enabled, if this is registered as a command handler
            eventArgs.Enabled = true;
        }

        public override void Execute(ICommand command)
        {
            if (m_CommandMap.ContainsKey(command.Key))
            {
                // The pane key mapped to the command key is passed to the dock manager.
                DockManagerUtils.DisplayDockedPane(ProjectWindow.DockManager, m_CommandMap[command.Key]);
            }
        }
        #endregion
    }
}
