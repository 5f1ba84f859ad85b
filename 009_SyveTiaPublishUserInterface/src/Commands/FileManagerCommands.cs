/*
 * Routes six file-manager commands between the command manager and a FileManagerTree passed in at
 * construction. GetCommandStatus decides, for each command key, whether the command is enabled,
 * based on whether a project is open and what the tree has selected. Execute maps the same keys to
 * private wrappers, and each wrapper calls one tree method. The keys in the Commands array must
 * match the case labels in both switches, or a command is never enabled or never runs.
 */
using System.Windows.Forms;
using SyveTia.Common.CommandManager;
using SyveTia.Publish.Core.Project;
using SyveTia.Publish.Core.Project.Documents;
using SyveTia.Publish.UserInterface.Controls;
using SyveTia.Publish.UserInterface.Dialogs;
using Infragistics.Win.UltraWinTree;

namespace SyveTia.Publish.UserInterface.Commands
{
  public class FileManagerCommands : ProjectWindowCommand
  {
    public FileManagerCommands(ProjectWindow window, FileManagerTree fileManager)
      : base(window)
    {
      // The tree is kept for the life of this object, and every status check and action reads it,
      // so a null tree throws on the first query.
      m_FileManager = fileManager;
    }

    private void BrowseForDocuments()
    {
      m_FileManager.BrowseForFile();
    }

    private void RemoveSelected()
    {
      m_FileManager.RemoveSelected();
    }

    private void SetDocumentValue()
    {
      m_FileManager.SetDocumentValue();
    }

    private void SetInclude()
    {
      m_FileManager.SetInclude();
    }

    private void SetExclude()
    {
      m_FileManager.SetExclude();
    }

    private void CreateNewGroup()
    {
      m_FileManager.CreateNewGroup();
    }

    /// <summary>
    /// Removal is allowed only when the tree has focus, at least one node is selected and no
    /// selected item is a sub-component. For example, three selected items where the second has
    /// IsSubComponent set give false, and the loop stops at the second. Without focus the result is
    /// false whatever is selected.
    /// </summary>
    private bool GetRemoveStatus()
    {
      bool  status = false;
      if (m_FileManager.Focused)
      {

        status =  (m_FileManager.SelectedNodes.Count > 0) ? true : false;
        if (status == true)
        {
          int len = m_FileManager.SelectedItems.Count;

          for (int i = 0; i < len; i++)
          {
            if (m_FileManager.SelectedItems[i].IsSubComponent)
            {
              status = false;
              break;
            }
          }
        }
      }

      return status;

    }


    #region Command Members

    public override string[] Commands
    {
      get { return m_Commands; }
    }


    public override void GetCommandStatus(CommandStatusEventArgs eventArgs)
    {
      // NOTE: In this method we need to enable the buttons for when the focus is or is not 
      // the tree control, and therefore, we need the enabled status for both ControlPanel and File Manager.

      bool projectEnabled = (Project != null);
 
      // A key that matches no case leaves eventArgs.Enabled untouched.
      switch (eventArgs.Key)
      {
        case "Add Document":
          // Adding a document needs exactly one selected node that GetGroupForActiveNode resolves
          // to a group. With two nodes selected the command is disabled even if both are groups.
          eventArgs.Enabled = projectEnabled && m_FileManager.SelectedNodes.Count == 1 && m_FileManager.GetGroupForActiveNode() != null; ;
          break;

        case "New Group":
          eventArgs.Enabled = projectEnabled;
          break;

        case "Remove Selected":
          eventArgs.Enabled = projectEnabled && GetRemoveStatus(); // this needs to look at the File Manager tab page, and the Content Tree tab page, since the ControlPanel takes over for both of these views.
          break;

        // The three include/exclude keys share one test: an open project and any selection at all.
        case "IncludeExcludeDocumentValue":
          eventArgs.Enabled =  projectEnabled && m_FileManager.SelectedNodes.Count > 0;
          break;

        case "IncludeExcludeInclude":
          eventArgs.Enabled = projectEnabled && m_FileManager.SelectedNodes.Count > 0; 
          break;

        case "IncludeExcludeExclude":
          eventArgs.Enabled = projectEnabled && m_FileManager.SelectedNodes.Count > 0;
          break;
      }
    }
    #endregion

    #region Execute Command
    /// <summary>
    /// Status is not checked again here, so each wrapper runs against whatever the tree currently
    /// has selected.
    /// </summary>
    public override void Execute(ICommand command)
    {
      switch (command.Key)
      {
        case "Add Document":
          BrowseForDocuments();
          break;

        case "New Group":
          CreateNewGroup();
          break;

        case "Remove Selected":
          RemoveSelected();
          break;

        case "IncludeExcludeDocumentValue":
          SetDocumentValue();
          break;

        case "IncludeExcludeInclude":
          SetInclude();
          break;

        case "IncludeExcludeExclude":
          SetExclude();
          break;
      }
    }

    public void Execute(ICommand command, Node[] args)
    {
    }
    #endregion

    #region Commands array declaration

    /// <summary>
    /// Static and shared by every instance; Commands returns this same array object, so a change
    /// made through it affects every instance.
    /// </summary>
    private static string[] m_Commands = new string[]
                                       {
                                         "Add Document",
                                         "New Group",
                                         "Remove Selected",
                                         "IncludeExcludeDocumentValue",
                                         "IncludeExcludeInclude",
                                         "IncludeExcludeExclude"                                         
                                       };
    #endregion

    private FileManagerTree m_FileManager;
  }
}
