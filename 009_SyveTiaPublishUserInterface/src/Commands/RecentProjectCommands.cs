/*
 * Fills the Recent Projects popup menu each time it drops down and opens the project the user
 * picks. The dropdown handler first removes the previous RecentProjectN buttons and their
 * commands, then validates the recent-project list from the service container. It then adds one
 * button for each project, keyed RecentProject0, RecentProject1 and so on, registers each key as a
 * command with this object as invoker, and maps the key to its project. Status and Execute look
 * keys up in that map, so Commands lists none.
 */
using System.Collections.Generic;
using Infragistics.Shared;
using Infragistics.Win.UltraWinToolbars;
using SyveTia.Common;
using SyveTia.Common.CommandManager;
using SyveTia.Common.WinUI;
using SyveTia.Common.WinUI.Util;
using SyveTia.Common.InfragisticsNA.ToolbarManager;
using SyveTia.Common.Util;
using SyveTia.Publish.Core;
using SyveTia.Publish.UserInterface.Dialogs;
using System.IO;

namespace SyveTia.Publish.UserInterface.Commands
{
  internal class RecentProjectCommands : ProjectWindowCommand
  {
    /// <summary>
    /// This prefix plus a zero-based index forms each menu tool key and command key.
    /// </summary>
    internal const string RecentProjectMenuPrefix = "RecentProject";

    /// <summary>
    /// Maps a tool key to its project and is rebuilt on every dropdown; the capacity of 10 is only
    /// an initial size.
    /// </summary>
    private Dictionary<string, RecentProject> m_RecentProjectItems;

    #region Construction

    public RecentProjectCommands(ProjectWindow projectWindow)
      : base(projectWindow)
    {
      m_RecentProjectItems = new Dictionary<string, RecentProject>(10);
      projectWindow.ToolbarManager.BeforeToolDropdown += new BeforeToolDropdownEventHandler(BeforeToolDropDown);
    }

    #endregion
    #region Methods

    private void CleanUpRecentProjectsPopup()
    {
      PopupMenuTool popupMenu = ToolbarManagerUtil.GetTool(ProjectWindow.ToolbarManager, "Recent Projects") as PopupMenuTool;
      if (popupMenu == null)
        return;

      // Tries every key from RecentProject{n} down to RecentProject0, where n is the popup's
      // current tool count. For example, with three tools it looks up RecentProject3 through
      // RecentProject0 and skips keys that do not exist.
      for (int comboLength = popupMenu.Tools.Count; comboLength >= 0; --comboLength)
      {
        ToolBase tool = ToolbarManagerUtil.GetTool(ProjectWindow.ToolbarManager, RecentProjectMenuPrefix + comboLength.ToString());
        if (tool != null)
        {
          ProjectWindow.CommandManager.RemoveCommand(tool.Key);
          ProjectWindow.ToolbarManager.Tools.Remove(tool);
          tool.Dispose();
        }
      }
      m_RecentProjectItems.Clear();
    }


    private void BeforeToolDropDown(object sender, BeforeToolDropdownEventArgs e)
    {
      if (e.Tool.Key == "Recent Projects")
      {
        PopupMenuTool popup = e.Tool as PopupMenuTool;
        // Cleanup runs before rebuilding, so keys from a longer or changed earlier list do not
        // linger.
        CleanUpRecentProjectsPopup();

        int Count = 0;
        RecentProjectList projects = SyveTiaContainerApplication.GetService<RecentProjectList>();
        if (projects != null)
        {
          // Validate runs before the list is enumerated.
          projects.Validate();

          foreach (RecentProject project in projects)
          {
            // The caption is the file name without its extension, and the full path shows as
            // status text.
            string displayName = Path.GetFileNameWithoutExtension(project.Path);
            ButtonTool tool = new ButtonTool(RecentProjectMenuPrefix + Count.ToString());
            tool.SharedProps.Caption = displayName;
            tool.SharedProps.StatusText = project.Path;
            tool.SharedProps.ShowInCustomizer = false;
            tool.SharedProps.AppearancesSmall.Appearance.Image = ImageListManager.GetFileIcon(System.IO.Path.GetExtension(project.Path), IconSize.Small);
            ProjectWindow.ToolbarManager.Tools.Add(tool);
            popup.Tools.Add(tool);
            // An existing command with the same key is removed first, so AddCommand creates a
            // fresh entry with this invoker.
            if (ProjectWindow.CommandManager.Commands.ContainsKey(tool.Key))
            {
              ProjectWindow.CommandManager.RemoveCommand(tool.Key);
            }
            ProjectWindow.CommandManager.AddCommand(tool.Key).AddInvoker(this);

            m_RecentProjectItems.Add(tool.Key, project);
            ++Count;
          }
        }
        
      }
    }

    #endregion

    #region ICommandInvoker Members

    public override string[] Commands
    {
      // Empty because the commands are registered in the dropdown handler instead.
      get { return new string[0]; }
    }


    public override void GetCommandStatus(CommandStatusEventArgs eventArgs)
    {
      eventArgs.Enabled = m_RecentProjectItems.ContainsKey(eventArgs.Key);
    }

    public override void Execute(ICommand command)
    {
      // Keys missing from the map are ignored; a matching key opens the project's path through
      // GuiProjectService.
      if (m_RecentProjectItems.ContainsKey(command.Key))
      {
        RecentProject project = m_RecentProjectItems[command.Key];
        GuiProjectService service = SyveTiaContainerApplication.GetService<GuiProjectService>();
        service.OpenProject(project.Path);
      }
    }

    #endregion
  }
}
