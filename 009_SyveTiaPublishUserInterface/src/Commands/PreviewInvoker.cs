/*
 * Shows a preview of the single document selected in the file manager. GetCommandStatus enables
 * Display Preview only when the application is licensed, a target is active, and the selection is
 * one non-container document that Process accepts for that target. Execute looks in the window's
 * document registry for an existing PreviewControl for that document. If none exists, it builds
 * one on the UI thread, registers it as an MDI child, gives its tab the document's icon and moves
 * it into the first tab group; either way, the preview is then refreshed. PreviewClosed removes a
 * control from the registry when it closes.
 */
using System;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTabbedMdi;
using SyveTia.Common;
using SyveTia.Common.CommandManager;
using SyveTia.License;
using SyveTia.Publish.Core.Project;
using SyveTia.Publish.Core.Project.Documents;
using SyveTia.Publish.UserInterface.Controls;
using SyveTia.Publish.UserInterface.Dialogs;

namespace SyveTia.Publish.UserInterface.Commands
{
  internal class PreviewInvoker : ProjectWindowCommand
  {
    public PreviewInvoker(ProjectWindow projectWindow, FileManagerTree fileManager)
      : base(projectWindow)
    {
      m_FileManager = fileManager;
    }

    /// <summary>
    /// Matches with object.Equals between the control's PreviewDocument.Document and doc. Controls
    /// with no preview document never match, and an exception counts as no match, so null comes
    /// back when nothing fits.
    /// </summary>
    private PreviewControl FindPreview(Document doc)
    {
      return ProjectWindow.Documents.Find(delegate(IDocumentUI docUI)
                              {
                                bool tmp = false;
                                try
                                {
                                  if (docUI is PreviewControl)
                                  {
                                    PreviewControl control = docUI as PreviewControl;
                                    if (control.PreviewDocument != null)
                                    {
                                      tmp = object.Equals(control.PreviewDocument.Document, doc);
                                    }
                                  }
                                }
                                catch
                                {
                                }
                                return tmp;
                              }) as PreviewControl;
    }

    /// <summary>
    /// Passes the sender on as an IDocumentUI; a sender of any other type arrives as null.
    /// </summary>
    private void PreviewClosed(object sender, EventArgs args)
    {
      ProjectWindow.Documents.Remove(sender as IDocumentUI);
    }


    #region Command Members

    public override string[] Commands
    {
      get { return m_Commands; }
    }


    public override void GetCommandStatus(CommandStatusEventArgs eventArgs)
    {
      // Starts disabled, so any failed check below leaves the command off.
      eventArgs.Enabled = false;
      if (SyveTiaContainerApplication.GetService<ISyveTiaLicensedApplication>().Licensed)
      { 
        if((ProjectWindow.ActiveTarget != null) && (m_FileManager != null))
        {
          INodeCollection nodes = m_FileManager.SelectedItems;
          if(nodes.Count == 1)
          {
            INode node = nodes[0];
            if((node is Document) &&
              (!(node as Document).IsContainer) && // Can't display preview for a folder
                                                   // or a container document.
              (ProjectWindow.ActiveTarget != null) &&
              ((node as Document).Process(ProjectWindow.ActiveTarget)))
            {
              eventArgs.Enabled = true;
            }
          }
        }
      }
    }

    /// <summary>
    /// Checks only for a single selected Document; the container, target and Process tests happen
    /// in Execute(Document).
    /// </summary>
    public override void Execute(ICommand command)
    {    
      INodeCollection nodes = m_FileManager.SelectedItems;
      if ((nodes.Count == 1) && (nodes[0] is Document))
      {
        Document document = nodes[0] as Document;
        Execute(document);
      }
    }

    /// <summary>
    /// Does nothing for a container document, when no target is active, or when Process returns
    /// false for the active target.
    /// </summary>
    public void Execute(Document document)
    {
      if (!document.IsContainer && // Can't do preview of a container
                                   // document, must do preview on one
                                   // of the contained children.
        (ProjectWindow.ActiveTarget != null) &&
        document.Process(ProjectWindow.ActiveTarget))
      {
        PreviewControl preview = FindPreview(document);
        if (preview != null)
        {
          // A preview that is still generating is only brought forward and not refreshed. An idle
          // existing preview, or no preview at all, goes on to DisplayPreview.
          if (preview.Generating)  
          {
            preview.Activate();
            return;
          }
        }

        DisplayPreview(document, preview);
      }
    }

    private void DisplayPreview(Document document, PreviewControl preview )
    {
      // Invoke runs the delegate on the window's UI thread and waits for it. Every exception
      // inside it, including failures building the preview document, is swallowed.
      ProjectWindow.Invoke(
        new MethodInvoker(
          delegate()
            {
              try
              {
                if (preview == null)
                {

                  preview = new PreviewControl(document.GetPreviewDocument(ProjectWindow.ActiveTarget, ProjectWindow.PreviewFormatTarget), ProjectWindow);
                  preview.Closed += new EventHandler(PreviewClosed);
                  ProjectWindow.Documents.Add(preview);
                  preview.MdiParent = ProjectWindow;
                  preview.Show();                  
                  // Searches every tab group for the new preview's tab. The break leaves only the
                  // inner loop, so the outer loop still walks the remaining groups after a match.
                  using (MdiTabGroupsCollection.MdiTabGroupEnumerator tabGroupEnumerator = ProjectWindow.MdiManager.TabGroups.GetEnumerator())
                  {
                      while (tabGroupEnumerator.MoveNext())
                      {
                          using (MdiTabsBaseCollection.MdiTabEnumerator tabEnumerator = tabGroupEnumerator.Current.Tabs.GetEnumerator())
                          {
                              while (tabEnumerator.MoveNext())
                              {
                                  MdiTab tab = tabEnumerator.Current;
                                  if (tab.Form == preview)
                                  {
                                      System.Drawing.Image image = ResourceUtil.GetFileIcon(preview.PreviewDocument.Document.Path, SyveTia.Common.WinUI.Util.IconSize.Small);
                                      tab.Settings.TabAppearance.Image = image;
                                      // Moves the tab into group 0, so new previews gather in the
                                      // first tab group.
                                      tab.MoveToGroup(ProjectWindow.MdiManager.TabGroups[0]);
                                      break;//Only one MDI tab can have preview as its form...
                                  }
                              }
                          }
                      }
                  }
                }
                else
                {
                  preview.Activate();
                }
                // Runs for both new and reused previews.
                preview.RefreshPreview();
              }
              catch
              {
              }
            }));
    }
    #endregion


    #region Commands array declaration

    private static string[] m_Commands = new string[]
                                       {
                                          "Display Preview"
                                       };
    #endregion

    #region Data members

    private FileManagerTree m_FileManager;
    #endregion
  }
}
