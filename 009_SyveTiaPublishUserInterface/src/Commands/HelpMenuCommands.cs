/*
 * Handles the help menu. Every listed command is always enabled. Execute either opens the dockable
 * help pane for the project window or passes a fixed web address to the shell. Launch wraps the
 * shell call so that any exception is swallowed and shows up only in its bool result.
 */
using System.Diagnostics;
using System.Windows.Forms;
using SyveTia.Common;
using SyveTia.Common.CommandManager;
using SyveTia.Publish.Core;
using SyveTia.Publish.Core.Project.Documents;
using SyveTia.Publish.UserInterface.Controls;
using SyveTia.Publish.UserInterface.Dialogs;
using SyveTia.Publish.UserInterface.Resources;

namespace SyveTia.Publish.UserInterface.Commands
{
  internal class HelpMenuCommands : ICommandInvoker
  {
    public HelpMenuCommands(ProjectWindow window)
    {
      mProjectWindow = window;
    }

    #region Methods

    /// <summary>
    /// Returns true only when ShellOpen.Start returns without throwing; any exception is caught and
    /// discarded, which gives false. Execute ignores the result, so a failed launch is silent.
    /// </summary>
    private bool Launch(string uri)
    {
      bool success = false;
      try
      {
        SyveTia.Common.Windows.ShellOpen.Start(uri);
        success = true;
      }
      catch
      {
      }
      return success;
    }
    #endregion

    #region ICommandInvoker Members

    public string[] Commands
    {
      get { return m_Commands; }
    }

    public void GetCommandStatus(CommandStatusEventArgs eventArgs)
    {
      // Enabled whatever the key and whether or not a project is open.
      eventArgs.Enabled = true;
    }

    public void Execute(ICommand command)
    {
      switch (command.Key)
      {
        // These three keys open help at its default page. HelpSearch below opens the same help at
        // the ReleaseNotes topic.
        case "HelpContent":
        case "HelpIndex":
        case "ContextHelp":
          ResourceUtil.DisplayDockableHelp(mProjectWindow, PublisherApplication.Application.Help);
          break;
        case "HelpSearch":
          ResourceUtil.DisplayDockableHelp(mProjectWindow, PublisherApplication.Application.Help, HelpTopics.ReleaseNotes);
          break;
        // The four web keys each launch one fixed address through Launch.
        case "Tutorial":
          Launch("https://www.vendor.example/support");
          break;
        case "SyveTia Online":
          Launch("https://www.vendor.example");
          break;
        case "Technical Support":
          Launch("https://www.vendor.example/support-hub");
          break;
        case "Update Center":
          Launch("https://www.vendor.example/products/epublisher/download");
          break;
      }
    }
    #endregion

    #region Commands array declaration

    private static string[] m_Commands = new string[] {
                                                        "HelpContent",                                                       
                                                        "HelpIndex",
                                                        "HelpSearch",
                                                        "ContextHelp",
                                                        "Tutorial",
                                                        "SyveTia Online",
                                                        "Technical Support",
                                                        "Update Center"
                                                      };
    #endregion
    #region Data Members

    /// <summary>
    /// The window the help pane is docked into.
    /// </summary>
    private ProjectWindow mProjectWindow;
    #endregion
  }
}
