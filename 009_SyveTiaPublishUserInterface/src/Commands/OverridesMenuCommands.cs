/*
 * Opens and tracks the format and target customization panels and routes their commands.
 * DisplayCustomizationWindow reuses a panel of the requested type already in the project window's
 * document registry, or builds one, registers it and makes it an MDI child. mActivePanel follows
 * each panel's Activated, Deactivate and FormClosed events, and most status checks and actions
 * work on it. As a result, those commands are enabled only while a panel is the active form.
 * mPanelDictionary keeps one panel for each type, so the close commands can reach a panel that is
 * not active.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using Infragistics.Win.UltraWinTree;
using SyveTia.Common.CommandManager;
using SyveTia.Publish.Core.Project.Documents;
using SyveTia.Publish.UserInterface.Dialogs;
using SyveTia.Publish.UserInterface.Controls;
using SyveTia.Publish.UserInterface.Resources;
using System.Drawing;
using SyveTia.Common;
using SyveTia.Common.Xml.Resolver;

namespace SyveTia.Publish.UserInterface.Commands
{
  internal class OverridesMenuCommands : ProjectWindowCommand
  {
    public OverridesMenuCommands(ProjectWindow projectWindow)
      : base(projectWindow)
    {
      mPanelDictionary = new Dictionary<OverrideType, OverridesPanel>();
    }

    /// <summary>
    /// Set by DisplayCustomizationWindow and by activation, and cleared on deactivation or close.
    /// The action cases in Execute call it without a null check, while GetCommandStatus enables
    /// them only when it is set.
    /// </summary>
    private OverridesPanel mActivePanel = null;
    /// <summary>
    /// Holds at most one panel for each OverrideType. An entry is overwritten each time a panel is
    /// shown and removed when that panel closes.
    /// </summary>
    private Dictionary<OverrideType, OverridesPanel> mPanelDictionary;
    private void DisplayCustomizationWindow(OverrideType type)
    {
      DocumentRegistry docRegistry = ProjectWindow.Documents;
      // Matches an OverridesPanel whose Type equals the requested type. An exception while reading
      // a panel counts as no match.
      OverridesPanel panel = docRegistry.Find(delegate(IDocumentUI docUI)
                              {
                                bool tmp = false;
                                try
                                {
                                  if (docUI is OverridesPanel)
                                    tmp = ((docUI as OverridesPanel).Type == type);
                                }
                                catch
                                {
                                }
                                return tmp;
                              }) as OverridesPanel;
      if (panel == null)
      {
        // Builds the resolver from the active target's URI mapper, reading
        // ProjectWindow.ActiveTarget without a check, so creating a panel needs an active target.
        MappingUrlResolver urlResolver = new MappingUrlResolver(ProjectWindow.ActiveTarget.EngineTarget.TransformManager.UriMapper, null);
        panel = new OverridesPanel(ProjectWindow, Project, urlResolver, type);
        // The handlers are attached only when the panel is created, so a reused panel is never
        // subscribed twice.
        panel.Activated += new EventHandler(OverridesPanel_Activated);
        panel.Deactivate += new EventHandler(OverridesPanel_Deactivate);
        panel.FormClosed += new FormClosedEventHandler(OverridesPanel_FormClosed);
        docRegistry.Add(panel);
        panel.MdiParent = ProjectWindow;
        // Mono keeps MDI children maximized; a Fill-docked child there resizes without end.
        if (Environment.OSVersion.Platform != PlatformID.Unix)
          panel.Dock = DockStyle.Fill;
        // Any type other than Format gets the target title.
        if (type == OverrideType.Format)
          panel.Text = Strings.FormatCustomizationPanelTitle;
        else
          panel.Text = Strings.TargetCustomizationPanelTitle;
      }
      // The panel becomes active at once, before its own Activated event arrives.
      mActivePanel = panel;
      mPanelDictionary[type] = panel;
      panel.Show();
      panel.Focus();
    }

    public override string[] Commands
    {
      get { return m_Commands; }
    }


    public override void GetCommandStatus(CommandStatusEventArgs eventArgs)
    {
      switch (eventArgs.Key)
      {
        case "ManageFormatCustomizations":
        case "ManageTargetCustomizations":
        case "CloseFormatOverridesPanel":
        case "CloseTargetOverridesPanel":
          // The close commands are enabled whenever a project is open, even if no panel of that
          // type exists; in that case Execute does nothing.
          eventArgs.Enabled = (Project != null);
          break;
        case "ExploreToCustomization":
          eventArgs.Enabled = (Project != null) && (mActivePanel != null) && (mActivePanel.SelectedNode != null);
          break;
        case "EditCustomizationFile":
          eventArgs.Enabled = (Project != null) && (mActivePanel != null) && (mActivePanel.SelectedNode != null) && LongPathIO.FileExists(mActivePanel.OverridePath);
          break;
        case "ViewFileDifferences":
          // Viewing differences and removal are enabled by the selected node's appearance: a bold
          // font or a blue foreground colour, either one being enough.
          eventArgs.Enabled = (Project != null) && (mActivePanel != null) && (mActivePanel.SelectedNode != null) && ((mActivePanel.SelectedNode.Override.NodeAppearance.FontData.Bold == Infragistics.Win.DefaultableBoolean.True) || (mActivePanel.SelectedNode.Override.NodeAppearance.ForeColor == Color.Blue));
          break;
        case "RemoveCustomization":
          eventArgs.Enabled = (Project != null) && (mActivePanel != null) && (mActivePanel.SelectedNode != null) && ((mActivePanel.SelectedNode.Override.NodeAppearance.FontData.Bold == Infragistics.Win.DefaultableBoolean.True) || (mActivePanel.SelectedNode.Override.NodeAppearance.ForeColor == Color.Blue));
          break;
        case "CreateCustomization":
          // Creating needs a node that is not bold and whose expansion indicator is CheckOnExpand.
          // A super-customization instead needs a node that is not bold and whose path has the
          // extension .xsl. That comparison is case-sensitive, so a path ending in ".XSL" is
          // rejected.
          eventArgs.Enabled = (Project != null) && (mActivePanel != null) && (mActivePanel.SelectedNode != null) && (mActivePanel.SelectedNode.Override.NodeAppearance.FontData.Bold == Infragistics.Win.DefaultableBoolean.False) &&
              (mActivePanel.SelectedNode.Override.ShowExpansionIndicator == ShowExpansionIndicator.CheckOnExpand);
          break;
        case "CreateSuperCustomization":
          eventArgs.Enabled = (Project != null) && (mActivePanel != null) && (mActivePanel.SelectedNode != null) && (mActivePanel.SelectedNode.Override.NodeAppearance.FontData.Bold == Infragistics.Win.DefaultableBoolean.False) &&
              (System.IO.Path.GetExtension(mActivePanel.SelectedNode.FullPath) == ".xsl");    //only allow creation of supercustomizations for .xsl files
          break;
      }
    }

    public override void Execute(ICommand command)
    {
      switch (command.Key)
      {
        case "ManageFormatCustomizations":
          DisplayCustomizationWindow(OverrideType.Format);
          break;
        case "ManageTargetCustomizations":
          DisplayCustomizationWindow(OverrideType.Target);
          break;
        case "ExploreToCustomization":
          mActivePanel.ExploreTo();
          break;
        case "EditCustomizationFile":
          mActivePanel.EditFile();
          break;
        case "ViewFileDifferences":
          mActivePanel.ViewFileDifferences();
          break;
        case "CreateCustomization":
          mActivePanel.CreateCustomization();
          break;
        case "CreateSuperCustomization":
          mActivePanel.CreateSuperCustomization();
          break;
        case "RemoveCustomization":
          mActivePanel.RemoveCustomization();
          break;
        // Closing goes through the dictionary, so a panel that is not active can still be closed.
        // Its FormClosed handler then removes the entry.
        case "CloseFormatOverridesPanel":
          if (mPanelDictionary.ContainsKey(OverrideType.Format))
            mPanelDictionary[OverrideType.Format].Close();
          break;
        case "CloseTargetOverridesPanel":
          if (mPanelDictionary.ContainsKey(OverrideType.Target))
            mPanelDictionary[OverrideType.Target].Close();
          break;
      }
    }

    /// <summary>
    /// Removes the closed panel from the registry and the dictionary, and clears mActivePanel
    /// whichever panel it pointed to.
    /// </summary>
    private void OverridesPanel_FormClosed(object sender, FormClosedEventArgs e)
    {
      OverridesPanel panel = sender as OverridesPanel;
      if (panel != null)
      {        
        ProjectWindow.Documents.Remove(panel);
        mPanelDictionary.Remove(panel.Type);
        mActivePanel = null;
      }
    }

    private void OverridesPanel_Activated(object sender, EventArgs e)
    {
      OverridesPanel panel = sender as OverridesPanel;
      if (panel != null)
        mActivePanel = panel;
    }

    /// <summary>
    /// Any OverridesPanel losing activation clears the active reference, so commands that need
    /// mActivePanel are disabled while focus is elsewhere.
    /// </summary>
    private void OverridesPanel_Deactivate(object sender, EventArgs e)
    {
      if (sender is OverridesPanel)
        mActivePanel = null;
    }

    #region Commands array declaration

    private static string[] m_Commands =
      new string[]{
                    "ManageFormatCustomizations",
                    "ManageTargetCustomizations",
                    "ExploreToCustomization",
                    "EditCustomizationFile",
                    "ViewFileDifferences",
                    "CreateCustomization",
                    "CreateSuperCustomization",
                    "RemoveCustomization",
                    "CloseFormatOverridesPanel",
                    "CloseTargetOverridesPanel"
                  };

    #endregion
  }
}
