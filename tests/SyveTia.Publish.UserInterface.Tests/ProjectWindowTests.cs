/*
 * Tests of the project window, run in the "Window" collection. Its fixture makes folders and runs
 * delegates through Run, handing back their results, and all window and control work goes through
 * it. Most tests start from OpenSampleProject. It saves and closes a project with one target and a
 * group of two documents, then reopens it through GuiProjectService so the window is the one the
 * program would make. The tests drive commands through the menu helpers imported from
 * ProjectWindowMenus (ClickMenu, MenuItem, CloseMenus, AllControls), which hand back the forms a
 * command opened. They then check toolbars, dock panes, dialogs and the project model. Files the
 * window should find are written before Run is entered.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinTree;
using SyveTia.Publish.Core;
using SyveTia.Publish.Core.Format;
using SyveTia.Publish.Core.Project;
using SyveTia.Publish.Core.Project.Documents;
using SyveTia.Publish.UserInterface.Controls;
using SyveTia.Publish.UserInterface.Controls.Reports;
using SyveTia.Publish.UserInterface.Dialogs;
using Xunit;
using static SyveTia.Designer.Tests.ProjectWindowMenus;
using CoreProject = SyveTia.Publish.Core.Project.Project;

namespace SyveTia.Publish.UserInterface.Tests
{
  [Collection("Window")]
  public class ProjectWindowTests
  {
    /// <summary>
    /// The format each sample target is created with.
    /// </summary>
    const string FormatName = "SyveTia Reverb";

    /// <summary>
    /// Gives folders and runs window work; Application is the application the windows belong to.
    /// </summary>
    readonly WindowFixture mFixture;

    public ProjectWindowTests(WindowFixture fixture)
    {
      mFixture = fixture;
    }

    // A saved project with one target and a group holding two documents, opened the way the
    // program opens one (GuiProjectService), in the window it gets.
    ProjectWindow OpenSampleProject(string name, out string groupName, out string[] documents)
    {
      string dir = mFixture.NewDir(name);
      // Two real files on disk, so that the group holds two documents.
      documents = new string[] { Path.Combine(dir, "one.docx"), Path.Combine(dir, "two.docx") };
      foreach (string document in documents)
        File.WriteAllText(document, "text of " + Path.GetFileName(document));
      string path = Path.Combine(dir, name + ".wep");
      // Out parameters cannot be used inside an anonymous method, so the documents and the group
      // name pass through locals, and group is copied out after Run returns.
      string[] files = documents;
      string group = null;
      ProjectWindow window = mFixture.Run(delegate
      {
        // The project is saved and closed first, so the GUI service opens it from disk as a fresh
        // project.
        CoreProject created = ProjectManager.Instance.NewProject(path);
        created.TargetManager.AddTarget("Web", new FormatInfo(FormatName, FormatType.Application));
        Group newGroup = created.GroupManager.NewGroup(created.GroupManager.Nodes, "Manuals");
        newGroup.AddFiles(files);
        // The name is read back from the group rather than taken from the string passed to
        // NewGroup.
        group = newGroup.Name;
        created.Save();
        created.Close();

        SyveTiaContainerApplicationOpen(path);
        // The window is looked up by the project's path; "as" yields null for any other kind of
        // window, which the next assertion rejects.
        ProjectWindow opened = ProjectWindowList.Instance.GetWindowForPath(path) as ProjectWindow;
        Assert.NotNull(opened);
        // Lets the window's queued messages run before the window is handed back to the test.
        Application.DoEvents();
        return opened;
      });
      groupName = group;
      return window;
    }

    /// <summary>
    /// Opens a project the way the program does, through the GuiProjectService registered with the
    /// container application.
    /// </summary>
    static void SyveTiaContainerApplicationOpen(string path)
    {
      SyveTia.Common.SyveTiaContainerApplication.GetService<GuiProjectService>().OpenProject(path);
    }

    /// <summary>
    /// Depth-first, parent before children, over every level of the tree: a group node comes before
    /// its document nodes.
    /// </summary>
    static IEnumerable<UltraTreeNode> AllNodes(TreeNodesCollection nodes)
    {
      foreach (UltraTreeNode node in nodes)
      {
        yield return node;
        foreach (UltraTreeNode child in AllNodes(node.Nodes))
          yield return child;
      }
    }

    [Fact]
    public void OpenedProject_FileManagerShowsItsGroupAndDocuments()
    {
      string group;
      string[] documents;
      ProjectWindow window = OpenSampleProject("open", out group, out documents);
      List<string> texts = mFixture.Run(delegate
      {
        // The window's document selection manager is the file manager tree, so its nodes can be
        // walked.
        UltraTree tree = (UltraTree)window.DocumentSelectionManager;
        return AllNodes(tree.Nodes).Select(node => node.Text).ToList();
      });
      // The group must appear with its exact name. A document only needs a node whose text
      // contains its file name without extension.
      Assert.Contains(group, texts);
      foreach (string document in documents)
        Assert.Contains(texts, text => text.Contains(Path.GetFileNameWithoutExtension(document)));
    }

    // The window saves its dock layout as it closes, and the next window of the project reads it:
    // a pane closed with its X stays closed, and the left area keeps the width it had on screen.
    [Fact]
    public void DockLayout_SavedAsTheWindowCloses_ComesBackInTheNextWindow()
    {
      string group;
      string[] documents;
      ProjectWindow window = OpenSampleProject("layout", out group, out documents);
      // Both values are read while the window is still open; the preferences folder is needed
      // afterwards for cleanup.
      string path = mFixture.Run(() => window.Project.Path);
      string preferences = mFixture.Run(() => SyveTia.Common.SyveTiaContainerApplication.GetService<PublisherPreferences>().ApplicationPreferencesDirectory);
      // Single throws unless exactly one dock area has the key LeftDockAreaPane.
      Func<ProjectWindow, DockAreaPane> leftArea = w => w.DockManager.DockAreas.Cast<DockAreaPane>().Single(area => area.Key == "LeftDockAreaPane");
      try
      {
        int width = mFixture.Run(delegate
        {
          // Closing the pane this way matches closing it with its X.
          window.DockManager.ControlPanes["Document Rule Editor"].Closed = true;
          // The width is taken before Close, because the window is gone afterwards.
          int shown = leftArea(window).Size.Width;
          window.Close();
          return shown;
        });
        mFixture.Run(delegate
        {
          SyveTiaContainerApplicationOpen(path);
          Application.DoEvents();
          ProjectWindow reopened = (ProjectWindow)ProjectWindowList.Instance.GetWindowForPath(path);
          // The reopened project must get a new window, so the layout can only come from the saved
          // preferences.
          Assert.NotSame(window, reopened);
          Assert.True(reopened.DockManager.ControlPanes["Document Rule Editor"].Closed);
          Assert.Equal(width, leftArea(reopened).Size.Width);
        });
      }
      finally
      {
        // The saved layout files of .wep windows are removed, so that later windows start from the
        // default layout.
        File.Delete(Path.Combine(preferences, "dockstate-wep.pref"));
        File.Delete(Path.Combine(preferences, "toolbar-wep.pref"));
      }
    }

    [Fact]
    public void MenuBar_HoldsTheMenusAndReachesEveryCommand()
    {
      string group;
      string[] documents;
      ProjectWindow window = OpenSampleProject("menus", out group, out documents);
      mFixture.Run(delegate
      {
        UltraToolbar menuBar = window.ToolbarManager.Toolbars.Cast<UltraToolbar>().Single(toolbar => toolbar.IsMainMenuBar);
        // The top-level menus, checked by key and in order.
        Assert.Equal(new[] { "File", "Edit", "View", "Project Menu", "Format Menu", "Tools", "Help" },
                     menuBar.Tools.Cast<ToolBase>().Select(tool => tool.Key).ToArray());

        // Every command the window installs is a tool in the main menu, in a submenu of it or in
        // the document manager's or inspector's context menu.
        HashSet<string> reachable = new HashSet<string>();
        // Breadth-first walk from the top-level menus and the two context menus. Only
        // PopupMenuTool entries add their tools to the queue.
        Queue<string> menus = new Queue<string>(menuBar.Tools.Cast<ToolBase>().Select(tool => tool.Key));
        menus.Enqueue("DocumentManagerContextMenu");
        menus.Enqueue("InspectorContextMenu");
        while (menus.Count > 0)
        {
          string key = menus.Dequeue();
          // Add returns false for a key already seen, so a menu that appears in several places is
          // walked once, and cycles end.
          if (!reachable.Add(key))
            continue;
          PopupMenuTool menu = window.ToolbarManager.Tools[key] as PopupMenuTool;
          if (menu != null)
            foreach (ToolBase tool in menu.Tools)
              menus.Enqueue(tool.Key);
        }
        // Any installed command key not reached by the walk fails the test.
        string[] unreachable = window.CommandManager.Commands.Keys.Where(key => !reachable.Contains(key)).ToArray();
        Assert.Empty(unreachable);
      });
    }

    [Fact]
    public void NewGroupMenu_AddsAGroupToTheProject()
    {
      string group;
      string[] documents;
      ProjectWindow window = OpenSampleProject("group", out group, out documents);
      mFixture.Run(delegate
      {
        // Top-level nodes are counted before and after, so the new group has to be added at the
        // top level.
        int groups = window.Project.GroupManager.Nodes.Count;
        ClickMenu(window, "New Group");
        Assert.Equal(groups + 1, window.Project.GroupManager.Nodes.Count);
      });
    }

    [Fact]
    public void Generate_IsDisabledWithoutALicence()
    {
      string group;
      string[] documents;
      ProjectWindow window = OpenSampleProject("licence", out group, out documents);
      mFixture.Run(delegate
      {
        // The fixture's application has no licence.
        Assert.False(mFixture.Application.Licensed);
        // Enabled states are refreshed before they are read.
        window.CommandManager.UpdateCommands();
        foreach (string key in new[] { "Generate All", "Generate", "Regenerate" })
        {
          Assert.False(window.ToolbarManager.Tools[key].SharedProps.Enabled, key);
          Assert.False(MenuItem(window, key).Enabled, key);
          // Runs after each key, so the next MenuItem lookup starts with no menu open.
          CloseMenus(window);
        }
      });
    }

    [Fact]
    public void EditFormatTargets_OpensTheTargetsDialogOnTheProjectsTargets()
    {
      string group;
      string[] documents;
      ProjectWindow window = OpenSampleProject("targets", out group, out documents);
      mFixture.Run(delegate
      {
        // ClickMenu returns the forms the command opened; exactly one dialog is expected.
        List<Form> dialogs = ClickMenu(window, "Edit Format Targets");
        Assert.IsType<EditTargetsDialog>(Assert.Single(dialogs));
        // Opening the dialog and closing it again leaves the project's single target as it was.
        Assert.Equal(1, window.Project.TargetManager.FormatTargets.Count);
      });
    }

    [Fact]
    public void Variables_AddedInTheEditorAndConfirmed_AreWrittenToTheActiveTarget()
    {
      string group;
      string[] documents;
      ProjectWindow window = OpenSampleProject("variables", out group, out documents);
      mFixture.Run(delegate
      {
        // The variables of the active target, counted before the editor runs.
        VariableCollection variables = ((Target)window.ActiveTarget).Configuration.Variables;
        int count = variables.Count;
        // ClickMenu passes the opened form to this callback. It finds the editor's Add entry by
        // the tool key stored in each item's Tag, then confirms with the OK button.
        List<Form> dialogs = ClickMenu(window, "Variables", delegate (Form form)
        {
          VariablesEditor editor = AllControls(form).OfType<VariablesEditor>().Single();
          ToolStripItem add = ToolStrips(editor).SelectMany(strip => MenuItems(strip.Items))
            .First(item => item.Tag is ToolBase && ((ToolBase)item.Tag).Key == "Add");
          add.PerformClick();
          Button ok = AllControls(form).OfType<Button>().Single(button => button.Name == "mOKButton");
          ok.PerformClick();
        });
        Assert.IsType<VariablesEditorForm>(Assert.Single(dialogs));
        Assert.Equal(count + 1, ((Target)window.ActiveTarget).Configuration.Variables.Count);
      });
    }

    // Renaming a condition in the Conditions dialog changes its name only.
    [Fact]
    public void Conditions_RenamedInTheEditorAndConfirmed_KeepTheirVisibility()
    {
      string group;
      string[] documents;
      ProjectWindow window = OpenSampleProject("conditions", out group, out documents);
      mFixture.Run(delegate
      {
        ConditionCollection conditions = ((Target)window.ActiveTarget).Configuration.Conditions;
        // The condition is added to the target's configuration before the dialog opens, so the
        // editor lists it.
        conditions.Add(new Condition("Draft", true, false, false));
        ClickMenu(window, "Conditions", delegate (Form form)
        {
          // AllControls is applied twice, so only the grid inside ConditionsEditor is taken.
          UltraGrid grid = AllControls(AllControls(form).OfType<ConditionsEditor>().Single()).OfType<UltraGrid>().Single();
          grid.Rows[0].Cells["Name"].Value = "Review";
          AllControls(form).OfType<Button>().Single(button => button.Name == "mOKButton").PerformClick();
        });
        // The condition is looked up by its new name. Its flags must still match those it was
        // created with.
        Condition renamed = conditions["Review"];
        Assert.NotNull(renamed);
        Assert.True(renamed.Visible);
        Assert.False(renamed.UseDocumentValue);
      });
    }

    // Documents the file manager selects in one go become its selection, and the inspector shows
    // the one selected document (not its hidden merge node) as the active node.
    [Fact]
    public void DocumentsSelectedInTheFileManager_AreTheSelectionTheInspectorShows()
    {
      string group;
      string[] documents;
      ProjectWindow window = OpenSampleProject("selection", out group, out documents);
      mFixture.Run(delegate
      {
        Document document = window.Project.GroupManager.GetDocumentByPath(documents[1]);
        InspectorTree inspector = AllControls(window).OfType<InspectorTree>().Single();
        ((FileManagerTree)window.DocumentSelectionManager).SelectNodes(new Node[] { document }, false);
        Assert.Equal(new INode[] { document }, window.DocumentSelectionManager.CurrentSelection.Cast<INode>().ToArray());

        // The selection is announced after a short pause, on this thread.
        string name = Path.GetFileNameWithoutExtension(documents[1]);
        // Requires a visible active node whose text names the document, which rules out a hidden
        // node standing for the same document.
        Func<bool> shown = () => inspector.ActiveNode != null && inspector.ActiveNode.Visible && inspector.ActiveNode.Text.Contains(name);
        // Polls for up to 5 seconds, pumping messages every 20 ms, so the delayed notice can
        // arrive.
        DateTime end = DateTime.Now.AddSeconds(5);
        while (!shown() && DateTime.Now < end)
        {
          Application.DoEvents();
          System.Threading.Thread.Sleep(20);
        }
        Assert.True(shown(), "the inspector does not show " + name);
      });
    }

    // A project without a format target has no active target; the View menu's folder commands
    // that need one then do nothing.
    [Fact]
    public void TargetFolderCommands_WithoutAnActiveTarget_DoNothing()
    {
      // A project saved with no target at all, so the window has no active target.
      string path = Path.Combine(mFixture.NewDir("notarget"), "notarget.wep");
      mFixture.Run(delegate
      {
        CoreProject created = ProjectManager.Instance.NewProject(path);
        created.Save();
        created.Close();
        SyveTiaContainerApplicationOpen(path);
        ProjectWindow window = (ProjectWindow)ProjectWindowList.Instance.GetWindowForPath(path);
        Application.DoEvents();
        Assert.Null(window.ActiveTarget);
        // Each of these commands runs with no active target and must open no form.
        foreach (string key in new[] { "FormatOverrideDirectory", "TargetOverrideDirectory", "LogDirectory", "DataDirectory" })
          Assert.Empty(ClickMenu(window, key));
      });
    }

    [Fact]
    public void EachDialogACommandOpens_ComesUpAndCloses()
    {
      string group;
      string[] documents;
      ProjectWindow window = OpenSampleProject("dialogs", out group, out documents);
      mFixture.Run(delegate
      {
        // Each command mapped to the type of dialog it brings up first.
        Dictionary<string, Type> expected = new Dictionary<string, Type>
        {
          { "Edit Format Targets", typeof(EditTargetsDialog) },
          { "Project Settings", typeof(ProjectSettingsDialog) },
          { "Format Settings", typeof(FormatSettingsForm) },
          { "Variables", typeof(VariablesEditorForm) },
          { "Conditions", typeof(ConditionsEditorForm) },
          { "Merge Settings", typeof(MergeSettingsForm) },
          { "Cross Reference Rules", typeof(XRefFormatEditorForm) },
          { "Local Deploy Targets", typeof(DeployEditorForm) },
          { "License Keys", typeof(LicenseForm) },
        };
        foreach (KeyValuePair<string, Type> pair in expected)
        {
          List<Form> dialogs = ClickMenu(window, pair.Key);
          Assert.True(dialogs.Count > 0, pair.Key + " opened no dialog");
          // Only the first form is type-checked; a command may open further forms after it.
          Assert.IsType(pair.Value, dialogs[0]);
          // Once ClickMenu returns, no form it opened may still be on screen.
          Assert.All(dialogs, dialog => Assert.False(dialog.Visible, pair.Key + ": " + dialog.GetType().Name + " still shown"));
        }
      });
    }

    [Fact]
    public void LinksReport_OpensInItsReportWindowListingTheLink()
    {
      string group;
      string[] documents;
      ProjectWindow window = OpenSampleProject("report", out group, out documents);
      // The report the Links task writes for one.docx, where it writes it.
      string report = Path.Combine(window.ActiveTarget.ReportsDirectoryPath, group, "one.xml");
      Directory.CreateDirectory(Path.GetDirectoryName(report));
      // One link entry whose navigation data points at the first sample document.
      File.WriteAllText(report, "<wwrprt:Report version='1.0' xmlns:wwrprt='urn:SyveTia-Reports-Schema'><wwrprt:Entry type='link' severity='Info'>" +
        "<wwrprt:Description>http://example.com/one</wwrprt:Description><wwrprt:Navigation context='source'><wwrprt:Link protocol='file'>" +
        "<wwrprt:Data key='Path' value='" + documents[0] + "'/></wwrprt:Link></wwrprt:Navigation></wwrprt:Entry></wwrprt:Report>");
      mFixture.Run(delegate
      {
        // As a double click on the report in the Output Explorer opens it.
        ReportForm form = new ReportForm(report, window.Project) { Text = "Links", MdiParent = window };
        form.Show();
        ReportsGrid grid = AllControls(form).OfType<ReportsGrid>().Single();
        // The grid starts with the report's single entry selected.
        Assert.Equal("http://example.com/one", Assert.Single(grid.SelectedItems).Description);
        // Detached and attached again, the grid lists the report once more.
        IReportPresenter presenter = grid.Presenter;
        // Setting the presenter to null and back must fill the grid again, with one row.
        grid.Presenter = null;
        grid.Presenter = presenter;
        Assert.Equal(1, grid.Rows.Count);
        form.Close();
      });
    }

    // File > New Project from Stationery: Back returns to the first page, a name typed with the
    // extension gets it once, and Finish writes the project with a group named after it.
    [Fact]
    public void NewProjectFromStationery_GoesBackAndWritesTheProjectWithItsGroup()
    {
      string group;
      string[] documents;
      ProjectWindow window = OpenSampleProject("stationery", out group, out documents);
      string location = mFixture.NewDir("fromstationery");
      // The project is expected in a folder named after it: location/Manual/Manual plus the
      // extension.
      string path = Path.Combine(location, "Manual", "Manual" + CoreProject.ExpressProjectExtension);
      mFixture.Run(delegate
      {
        NewProjectFromStationeryForm form = new NewProjectFromStationeryForm(window, window.Project.Path);
        form.Show(window);
        Func<string, Button> button = name => AllControls(form).OfType<Button>().Single(b => b.Name == name);
        // A name typed with the extension gets the extension once on the file name, though the
        // folder keeps it too: location/Manual.ext/Manual.ext.
        form.FilePath = Path.Combine(location, "Manual" + CoreProject.ExpressProjectExtension);
        Assert.Equal(Path.Combine(location, "Manual" + CoreProject.ExpressProjectExtension, "Manual" + CoreProject.ExpressProjectExtension), form.FilePath);

        // The name without the extension is the one the wizard goes on with.
        form.FilePath = Path.Combine(location, "Manual");
        // Next from the first page enables Back, and Back returns to the first page, where Back is
        // disabled again.
        button("mNextButton").PerformClick();
        Assert.True(button("mBackButton").Enabled);
        button("mBackButton").PerformClick();
        Assert.False(button("mBackButton").Enabled);

        // From the first page, two presses of Next reach the end and finish the wizard.
        button("mNextButton").PerformClick();
        button("mNextButton").PerformClick();
        Application.DoEvents();
        Assert.True(form.IsDisposed || !form.Visible);
      });
      // Checked after Run: the file exists, and it holds the quoted group name "Manual".
      Assert.True(File.Exists(path), path);
      Assert.Contains("\"Manual\"", File.ReadAllText(path));
    }

    // Display Preview on a group previews nothing and opens no other window.
    [Fact]
    public void DisplayPreview_OnAGroup_OpensNoStyleDesigner()
    {
      string group;
      string[] documents;
      ProjectWindow window = OpenSampleProject("nopreview", out group, out documents);
      mFixture.Run(delegate
      {
        ((FileManagerTree)window.DocumentSelectionManager).SelectNodes(new Node[] { window.Project.GroupManager.Nodes[0] as Node }, false);
        // The command is executed directly, with the group as the only selection.
        window.CommandManager.Commands["Display Preview"].Execute();
        Application.DoEvents();
        // No dock area with the key Style Designer may appear.
        Assert.DoesNotContain(window.DockManager.DockAreas.Cast<DockAreaPane>(), area => area.Key == "Style Designer");
      });
    }

    [Fact]
    public void FormatHelpers_ReturnTheirMessages()
    {
      // Exact text for Heading; the second formatter is only checked for the part that holds its
      // two arguments.
      Assert.Equal("Heading.Inherit* (Rule: )", SyveTia.Publish.UserInterface.Resources.Strings.InheritRuleTargetPropertyFormat("Heading"));
      Assert.Contains("requires 2026 engine version 9.1, but", SyveTia.Publish.UserInterface.Resources.Strings.SafeUpgradeRequiredVersionUnavailableFormat("2026", "9.1"));
    }

    [Fact]
    public void Preview_OpensForTheSelectedDocumentShowingItsPath()
    {
      string group;
      string[] documents;
      ProjectWindow window = OpenSampleProject("preview", out group, out documents);
      mFixture.Run(delegate
      {
        // As View > Preview makes the window for the selected document.
        Document document = window.Project.GroupManager.GetDocumentByPath(documents[0]);
        // Built from the document's preview for the active target and the window's preview format
        // target.
        PreviewControl preview = new PreviewControl(document.GetPreviewDocument(window.ActiveTarget, window.PreviewFormatTarget), window);
        preview.MdiParent = window;
        preview.Show();
        // Some visible control must show the document's full path as its text.
        Assert.Contains(AllControls(preview), control => control.Visible && control.Text == documents[0]);
        preview.Close();
      });
    }
  }
}
