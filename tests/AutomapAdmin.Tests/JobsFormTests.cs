/*
 * These xUnit tests drive the admin program's jobs window through its menus and dialogs, then
 * check the grid columns, the job files, the logs and the mail that result. Most tests first open
 * the form once only to get a fresh jobs folder, write a project and jobs into it, and reopen the
 * form so it lists them. Each dialog action is registered with Admin.When before the menu command
 * that shows that dialog, so the action is waiting when the dialog opens. A few tests instead host
 * a single editor control in a bare form and work on its collections directly.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using AutomapAdmin.Resources;
using AutomapAdmin.UI;
using AutomapAdmin.UI.Controls;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinTree;
using Microsoft.Win32;
using Microsoft.Win32.TaskScheduler;
using SyveTia.Automap.Core;
using SyveTia.Automap.Core.Collections;
using SyveTia.Automap.Core.Notification;
using SyveTia.Automap.Tests;
using Xunit;

namespace AutomapAdmin.Tests
{
  /// <summary>
  /// xUnit makes one AdminSession for the whole class and shares it across these tests.
  /// </summary>
  public class JobsFormTests : IClassFixture<AdminSession>
  {
    /// <summary>
    /// The current user's registry key for the notification settings; the mail test saves and
    /// restores it, and flushes it before a job runs.
    /// </summary>
    private const string NotificationKey = @"Software\Quaterix\SyveTia ePublisher AutoMap\Notification";

    [Fact]
    public void ListsTheJobsOfTheJobsFolder()
    {
      string folder;
      using (JobsForm form = Admin.Open(out folder)) { }
      string project = Admin.WriteProject(folder, "site", "Guide");
      Admin.WriteJob(folder, "alpha", project);
      Admin.WriteJob(folder, "beta", project);

      using (JobsForm form = Admin.Open(folder))
      {
        // Grid order is not asserted, so the names are sorted; the other columns need no sorting
        // because both rows hold the same value.
        Assert.Equal(new[] { "alpha", "beta" }, Admin.Column(form, "Name").OrderBy(n => n));
        Assert.Equal(new[] { "Ready", "Ready" }, Admin.Column(form, "Status"));
        Assert.Equal(new[] { "No", "No" }, Admin.Column(form, "ScheduledText"));
        Assert.Equal(new[] { "Never", "Never" }, Admin.Column(form, "LastRunText"));
      }
    }

    [Fact]
    public void EditingATargetWritesTheJobFile()
    {
      string folder;
      using (JobsForm form = Admin.Open(out folder)) { }
      string project = Admin.WriteProject(folder, "site", "Guide");
      string jobFile = Admin.WriteJob(folder, "alpha", project);
      using (JobsForm form = Admin.Open(folder))
      {
        Admin.Select(form, "alpha");
        Admin.When<JobEditorForm>(editor =>
        {
          // The editor has several grids, so the targets grid is the one with a Build column and
          // exactly the single target of this job.
          UltraGrid targets = Admin.All(editor).OfType<UltraGrid>().First(g => g.Rows.Count == 1 && g.DisplayLayout.Bands[0].Columns.Exists("Build"));
          targets.Rows[0].Cells["Build"].Value = false;
          Admin.Press(editor, "OK");
        });
        Admin.Menu(form, "&Job", "&Edit...");
      }
      // Lower-casing the text lets the check pass whichever casing the writer uses for the
      // boolean.
      Assert.Contains("build=\"false\"", File.ReadAllText(jobFile).Replace("False", "false"));
    }

    [Fact]
    public void RunningAJobShowsItsStatusAndLog()
    {
      string folder;
      using (JobsForm form = Admin.Open(out folder)) { }
      string project = Admin.WriteProject(folder, "site", "Guide");
      Admin.WriteJob(folder, "alpha", project);
      using (JobsForm form = Admin.Open(folder))
      {
        Admin.Select(form, "alpha");
        Admin.Menu(form, "&Job", "&Run");

        // JobManager hands back the job's info by name; the loop below refreshes it from the
        // scheduler.
        JobInfo info = JobManager.Manager["alpha"];
        // A job that has not started also reads as not running, so a LastRun other than MinValue
        // is what shows the run actually finished.
        Assert.True(Admin.Wait(delegate
        {
          TaskSchedulerManager.Manager.RefreshJob(info);
          return !info.Running && info.LastRun != DateTime.MinValue;
        }, 120), "the job did not finish");
        // The grid row updates apart from the job info, so this waits again for the row to show
        // the run; on failure the message lists the statuses seen.
        Assert.True(Admin.Wait(() => Admin.Column(form, "LastRunText")[0] != "Never"
          && Admin.Column(form, "Status")[0] == "Ready", 10), string.Join(",", Admin.Column(form, "Status")));
        Assert.NotEqual(string.Empty, Admin.Column(form, "LastResultText")[0]);
        Assert.True(File.Exists(info.LogFile), info.LogFile);
        Assert.Contains("alpha", File.ReadAllText(info.LogFile));
      }
    }

    [Fact]
    public void ScheduleAndUnschedule()
    {
      string folder;
      using (JobsForm form = Admin.Open(out folder)) { }
      string project = Admin.WriteProject(folder, "site", "Guide");
      Admin.WriteJob(folder, "alpha", project);
      using (JobsForm form = Admin.Open(folder))
      {
        Admin.Select(form, "alpha");
        // Add then OK gives the job one trigger, which makes it scheduled and gives it a next run
        // time.
        Admin.When<TaskEditDialog>(dialog =>
        {
          Admin.Press(dialog, "Add");
          Admin.Press(dialog, "OK");
        });
        Admin.Menu(form, "&Job", "&Schedule...");
        Assert.Equal("Yes", Admin.Column(form, "ScheduledText")[0]);
        Assert.NotEqual("Never", Admin.Column(form, "NextRunText")[0]);

        Admin.Select(form, "alpha");
        Admin.When<TaskEditDialog>(dialog =>
        {
          // The trigger list is the list box with one item that is not a plain string, which tells
          // it apart from list boxes of text.
          ListBox triggers = Admin.All(dialog).OfType<ListBox>().First(l => l.Items.Count == 1 && !(l.Items[0] is string));
          triggers.SelectedIndex = 0;
          Admin.Press(dialog, "Remove");
          Admin.Press(dialog, "OK");
        });
        Admin.Menu(form, "&Job", "&Schedule...");
        // With its only trigger removed, the job has no next run left.
        Assert.Equal("Never", Admin.Column(form, "NextRunText")[0]);
      }
    }

    [Fact]
    public void LicenceFormRefusesAMadeUpKey()
    {
      string folder;
      StringBuilder messages = new StringBuilder();
      bool stayedOpen = false;
      using (JobsForm form = Admin.Open(out folder))
      {
        // The action reads stayedOpen before Close, because closing changes the form's visibility.
        Admin.When<LicenseForm>(licence =>
        {
          Admin.Find<Control>(licence, "mTextEdit").Text = "AAAA-BBBB-CCCC-DDDD";
          // The message capture is set up before the click, so any message box the click raises is
          // recorded in messages.
          Admin.WhenMessage(messages);
          ((IButtonControl)Admin.Find<Control>(licence, "mOKButton")).PerformClick();
          stayedOpen = licence.Visible && licence.DialogResult != DialogResult.OK;
          licence.Close();
        });
        Admin.Menu(form, "&Help", "&License...");
      }
      Assert.NotEqual(0, messages.Length);
      Assert.True(stayedOpen);
      // A refused key must leave the application unlicensed.
      Assert.False(SyveTia.Publish.Core.PublisherApplication.Application.Licensed);
    }

    [Fact]
    public void ProjectJobMadeThroughTheWizardIsSavedAndListed()
    {
      string folder;
      using (JobsForm form = Admin.Open(out folder)) { }
      string project = Admin.WriteProject(folder, "site", "Guide");
      using (JobsForm form = Admin.Open(folder))
      {
        Admin.When<AutomapAdmin.UI.Wizard.ProjectWizard>(wizard =>
        {
          Admin.Find<SyveTia.Common.InfragisticsNA.Controls.PathEditControl>(wizard, "mProjectPathEdit").Path = project;
          // Cancelling the schedule dialog the wizard opens means the job is saved without a
          // schedule.
          Admin.When<TaskEditDialog>(dialog => Admin.Press(dialog, "Cancel"));
          IButtonControl next = (IButtonControl)Admin.Find<Control>(wizard, "mNextButton");
          next.PerformClick();
          next.PerformClick();
        });
        Admin.Menu(form, "&File", "&New", "&Project Job...");
        // A job made in the wizard gets the default name "Untitled 1", and it is the only row.
        Assert.Equal(new[] { "Untitled 1" }, Admin.Column(form, "Name"));
      }
      // The job is saved in a subfolder of its own name, and it carries the target that came from
      // the project.
      Assert.Contains("<Target name=\"Web\"", File.ReadAllText(Path.Combine(folder, "Untitled 1", "Untitled 1.waj")));
    }

    [Fact]
    public void SwitchingTheWorkspaceListsItsJobs()
    {
      string folder;
      using (JobsForm form = Admin.Open(out folder)) { }
      string project = Admin.WriteProject(folder, "site", "Guide");
      Admin.WriteJob(folder, "alpha", project);
      // The second workspace sits in a random folder under Admin.Root, with its own jobs and
      // staging folders.
      string other = Path.Combine(Admin.Root, Path.GetRandomFileName());
      Admin.WriteJob(Path.Combine(other, "jobs"), "beta", project);
      // Store records the second workspace so the Workspace menu offers it by name.
      AutomapUIWorkspaces.Store(null, new AutomapWorkspace(Path.GetFileName(other), Path.Combine(other, "jobs"), Path.Combine(other, "staging")));
      try
      {
        using (JobsForm form = Admin.Open(folder))
        {
          Assert.Equal(new[] { "alpha" }, Admin.Column(form, "Name"));
          // The menu item is the workspace's folder name; choosing it makes the grid list that
          // workspace's jobs instead.
          Admin.Menu(form, Strings.WorkspaceMenu, Path.GetFileName(other));
          Assert.Equal(new[] { "beta" }, Admin.Column(form, "Name"));
          // The window title names the active workspace.
          Assert.Contains(Path.GetFileName(other), form.Text);
        }
      }
      finally
      {
        // The workspace list is machine-wide; removing the active workspace makes Default active again.
        AutomapUIWorkspaces.Remove(AutomapUIWorkspaces.All.Single(w => w.Name == Path.GetFileName(other)));
      }
    }

    [Fact]
    public void NotificationSettingsSavedInTheDialogMailTheResultOfARun()
    {
      string folder;
      using (JobsForm form = Admin.Open(out folder)) { }
      string project = Admin.WriteProject(folder, "site", "Guide");
      Admin.WriteJob(folder, "mailed", project);
      string mail = Path.Combine(folder, "mail");
      // The SMTP sink from the product's bin folder listens on a fixed port and writes each
      // message it receives into the mail folder.
      ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + Path.Combine(Admin.ProductBin, "SmtpSink.exe") + "\" --port 2525 --dir \"" + mail + "\"")
      { UseShellExecute = false, RedirectStandardOutput = true };
      // The notification settings are the user's own: the test starts without them, and they are
      // put back afterwards.
      using (new SavedRegistryKey(NotificationKey))
      using (Process sink = Process.Start(info))
      using (JobsForm form = Admin.Open(folder))
      {
        try
        {
          // The sink's first output line is read before anything else, so no job sends mail before
          // the sink is ready.
          sink.StandardOutput.ReadLine();
          Admin.When<NotificationForm>(dialog =>
          {
            // In the dialog the first check box turns notification on, and the text boxes in order
            // are the server, the sender and the recipient.
            Admin.All(dialog).OfType<CheckBox>().First().Checked = true;
            TextBox[] texts = Admin.All(dialog).OfType<TextBox>().ToArray();
            texts[0].Text = "127.0.0.1";
            texts[1].Text = "automap@example.org";
            texts[2].Text = "author@example.org";
            Admin.Press(dialog, "OK");
          });
          Admin.Menu(form, "&File", "N&otification Settings...");
          // Loading a new EmailPrefs reads back what the dialog saved, which shows the settings
          // were stored and not only shown.
          EmailPrefs prefs = new EmailPrefs();
          Assert.True(prefs.Load());
          Assert.True(prefs.EnableNotificaton);
          Assert.Equal("author@example.org", prefs.ToEmail);
          // Mono keeps registry values in memory for a moment; the job's own process reads them from disk.
          using (RegistryKey key = Registry.CurrentUser.OpenSubKey(NotificationKey, true))
            key.Flush();

          Admin.Select(form, "mailed");
          Admin.Menu(form, "&Job", "&Run");
          // The run is counted as mailed once any .eml file appears in the mail folder.
          Assert.True(Admin.Wait(() => Directory.GetFiles(mail, "*.eml").Length > 0, 120), "no mail arrived");
          Assert.Contains("Subject: AutoMap job mailed:", File.ReadAllText(Directory.GetFiles(mail, "*.eml")[0]));
        }
        finally
        {
          // The sink is killed in finally so it cannot outlive the test and keep its port when an
          // assertion fails.
          sink.Kill();
        }
      }
    }

    [Fact]
    public void TwoJobsRunAtOnce()
    {
      string folder;
      using (JobsForm form = Admin.Open(out folder)) { }
      string project = Admin.WriteProject(folder, "site", "Guide");
      string first = Admin.WriteJob(folder, "first", project);
      // A PreBuild step is inserted before the closing Job tag, so the first job's log must show
      // that script's output.
      File.WriteAllText(first, File.ReadAllText(first).Replace("</Job>", " <PreBuild script=\"echo prebuild\" />\n</Job>"));
      Admin.WriteJob(folder, "second", project);
      using (JobsForm form = Admin.Open(folder))
      {
        // All rows are selected, so the one Run command starts both jobs.
        foreach (UltraGridRow row in Admin.Grid(form).Rows)
          row.Selected = true;
        Admin.Menu(form, "&Job", "&Run");

        JobInfo[] jobs = { JobManager.Manager["first"], JobManager.Manager["second"] };
        Assert.True(Admin.Wait(() => jobs.All(info =>
        {
          TaskSchedulerManager.Manager.RefreshJob(info);
          return !info.Running && info.LastRun != DateTime.MinValue;
        }), 120), "the jobs did not finish");
        Assert.Contains("prebuild", File.ReadAllText(jobs[0].LogFile));
        Assert.Contains("second", File.ReadAllText(jobs[1].LogFile));
        // The form must still be shown after both runs end.
        Assert.True(form.Visible);
      }
    }

    [Fact]
    public void StationeryJobKeepsARenamedGroup()
    {
      string folder;
      using (JobsForm form = Admin.Open(out folder)) { }
      string project = Admin.WriteProject(folder, "site", "Guide");
      using (JobsForm form = Admin.Open(folder))
      {
        // The stationery chooser is matched by its title; its one editable combo box takes the
        // project path.
        Admin.When<Form>(dialog => dialog.Text == Strings.ChooseStationery, dialog =>
        {
          Admin.All(dialog).OfType<ComboBox>().Single(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = project;
          dialog.AcceptButton.PerformClick();
        });
        Admin.When<AutomapAdmin.UI.Wizard.StationeryWizard>(wizard =>
        {
          IButtonControl next = (IButtonControl)Admin.Find<Control>(wizard, "mNextButton");
          next.PerformClick();
          // The tool labelled New Group adds a group, which the next steps rename to Handbook by
          // editing the first tree node.
          Admin.All(wizard).OfType<ToolStrip>().SelectMany(s => s.Items.Cast<ToolStripItem>()).First(i => i.Text == "New Group").PerformClick();
          FileManagerTree tree = Admin.All(wizard).OfType<FileManagerTree>().Single();
          tree.ActiveNode = tree.Nodes[0];
          tree.PerformAction(UltraTreeAction.EnterEditMode, false, false);
          Admin.All(tree).OfType<TextBox>().Single().Text = "Handbook";
          tree.PerformAction(UltraTreeAction.ExitEditMode, false, false);
          next.PerformClick();
          // Turning off Build on the first target of the visible grid is done before the schedule
          // dialog, which is then cancelled.
          Admin.All(wizard).OfType<UltraGrid>().First(g => g.Visible && g.DisplayLayout.Bands[0].Columns.Exists("Build")).Rows[0].Cells["Build"].Value = false;
          Admin.When<TaskEditDialog>(dialog => Admin.Press(dialog, "Cancel"));
          next.PerformClick();
          next.PerformClick();
        });
        Admin.Menu(form, "&File", "&New", "&Stationery Job...");
      }
      string job = File.ReadAllText(Path.Combine(folder, "Untitled 1", "Untitled 1.waj"));
      // The saved job holds the renamed group, and the default group name is gone from it.
      Assert.Contains("name=\"Handbook\"", job);
      Assert.DoesNotContain("Group Name", job);
    }

    [Fact]
    public void RenamingAConditionKeepsItsValueAndAddingGivesUnusedNames()
    {
      ConditionCollection conditions = new ConditionCollection();
      conditions.Add(new Condition("Draft", true, false));
      // Because this name already has suffix 1, Add must skip to suffix 2.
      conditions.Add(new Condition(Strings.Condition + "1", false, true));
      using (Form host = new Form())
      using (ConditionsEditor editor = new ConditionsEditor())
      {
        host.Controls.Add(editor);
        host.Show();
        editor.SetData(conditions, null);
        UltraGrid grid = Admin.All(editor).OfType<UltraGrid>().Single();

        // The row is found by its bound object; editing its Name cell writes through to the
        // condition and leaves its other flags as they were.
        grid.Rows.Cast<UltraGridRow>().Single(r => r.ListObject == conditions[0]).Cells["Name"].Value = "Final";
        Assert.Equal("Final", conditions[0].Name);
        Assert.True(conditions[0].Visible);
        Assert.False(conditions[0].UseDocumentValue);

        PressTool(editor, "Add");
        Assert.Equal(3, conditions.Count);
        Assert.Equal(Strings.Condition + "2", conditions[2].Name);
      }

      VariableCollection variables = new VariableCollection();
      variables.Add(new Variable(Strings.Variable + "1", "x", false));
      using (Form host = new Form())
      using (VariablesEditor editor = new VariablesEditor())
      {
        host.Controls.Add(editor);
        host.Show();
        editor.SetData(variables);
        // With suffix 1 taken, the new variable gets suffix 2.
        PressTool(editor, "Add");
        Assert.Equal(2, variables.Count);
        Assert.Equal(Strings.Variable + "2", variables[1].Name);
      }
    }

    [Fact]
    public void FilteredTargetsStayFilteredWhenTheFilterIsSetAgain()
    {
      Job job = new Job();
      job.Targets.Add(new Target("Web", "SyveTia Reverb", SyveTia.Publish.Core.Format.FormatType.Application, true));
      job.Targets.Add(new Target("Print", "SyveTia Reverb", SyveTia.Publish.Core.Format.FormatType.Application, false));
      using (Form host = new Form())
      using (TargetPanel panel = new TargetPanel())
      {
        host.Controls.Add(panel);
        host.Show();
        // FilterRows is set before and after the job is assigned; either way only the target made
        // with true stays visible, so the count is 1.
        panel.FilterRows = true;
        panel.Job = job;
        panel.FilterRows = true;
        Assert.Equal(1, Admin.All(panel).OfType<UltraGrid>().Single().Rows.VisibleRowCount);
      }
    }

    [Fact]
    public void TheLocalDestinationTextNamesTheComputerAndTheDestination()
    {
      // The computer's name goes in parentheses after Local, and the destination follows the
      // colon.
      Assert.Equal("Local (host): site", Strings.DestinationLocalFormat("host", "site"));
    }

    /// <summary>
    /// Finds the tool strip item whose Tag is the ToolBase with the given key, so a tool is pressed
    /// by its key and not by its display text.
    /// </summary>
    private static void PressTool(Control editor, string key)
    {
      Admin.All(editor).OfType<ToolStrip>().SelectMany(t => t.Items.Cast<ToolStripItem>())
        .First(i => i.Tag is ToolBase && ((ToolBase)i.Tag).Key == key).PerformClick();
    }

    [Fact]
    public void AddingAWorkspaceListsIt()
    {
      string folder;
      string other = Path.Combine(Admin.Root, Path.GetRandomFileName());
      // The list is kept outside the handler, so it can be checked after the form has closed.
      ListView list = null;
      using (JobsForm form = Admin.Open(out folder))
      {
        Admin.When<WorkspacesForm>(workspaces =>
        {
          list = Admin.All(workspaces).OfType<ListView>().Single();
          Admin.When<WorkspaceEditForm>(editor =>
          {
            // In the edit form the text boxes in order are the name, the jobs folder and the
            // staging folder.
            TextBox[] texts = Admin.All(editor).OfType<TextBox>().ToArray();
            texts[0].Text = Path.GetFileName(other);
            texts[1].Text = Path.Combine(other, "jobs");
            texts[2].Text = Path.Combine(other, "staging");
            Admin.Press(editor, Strings.OK);
          });
          Admin.Press(workspaces, Strings.WorkspaceAdd);
          Admin.Press(workspaces, Strings.Close);
        });
        Admin.Menu(form, Strings.WorkspaceMenu, Strings.ManageWorkspacesMenuItem);
      }
      try
      {
        Assert.Contains(Path.GetFileName(other), list.Items.Cast<ListViewItem>().Select(i => i.Text));
        // Adding a workspace creates its jobs folder.
        Assert.True(Directory.Exists(Path.Combine(other, "jobs")));
      }
      finally
      {
        // The workspace list is machine-wide, so the one added here is taken out again.
        foreach (AutomapWorkspace added in AutomapUIWorkspaces.All.Where(w => w.Name == Path.GetFileName(other)).ToList())
          AutomapUIWorkspaces.Remove(added);
        // Loading the registry again shows the removal was saved, not only applied to the list in
        // memory.
        Assert.DoesNotContain(AutomapWorkspaceRegistry.Load(), w => w.Name == Path.GetFileName(other));
      }
    }
  }
}
