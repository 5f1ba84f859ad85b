/*
 * Shows the jobs of the active workspace in a grid and runs the job commands on the selected rows.
 * The constructor builds the grid, menus and toolbar, subscribes to the job manager, preference
 * and workspace events, then loads the jobs; Dispose removes the same handlers. LoadJobs points
 * the job manager at the active workspace's jobs folder and rebuilds the workspace menu.
 * RefreshJobs rebinds the grid to the manager's job list, restores the selection by job name and
 * updates which commands are enabled. Each command looks the selected names up in the job manager,
 * acts on the jobs found and, when it changes anything, ends with RefreshJobs.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Microsoft.Win32.TaskScheduler;
using SyveTia.Automap.Core;
using SyveTia.Common;
using AutomapAdmin.UI.Wizard;
using Help = AutomapAdmin.Help;

namespace AutomapAdmin.UI
{
	/// <summary>
	/// The Automap Administrator main window: the jobs of the active workspace's jobs folder
	/// in a grid kept current from the job manager, with the job commands on a menu and a
	/// toolbar.
	/// </summary>
	public class JobsForm : BaseWindow
	{
		/// <summary>
		/// Keys of the display-text columns that Grid_InitializeLayout shows and Grid_InitializeRow
		/// fills for each row from the row's JobInfo.
		/// </summary>
		private const string StatusColumn = "Status";
		private const string LastRunColumn = "LastRunText";
		private const string NextRunColumn = "NextRunText";
		private const string ScheduledColumn = "ScheduledText";
		private const string LastResultColumn = "LastResultText";

		private UltraGrid mGrid;
		private StatusStrip mStatusStrip;
		private ToolStripStatusLabel mStatusLabel;
		private ToolStripMenuItem mSuspendMenuItem;
		private ToolStripButton mSuspendButton;
		private ToolStripMenuItem mWorkspaceMenu;
		/// <summary>
		/// Commands that act on selected jobs; UpdateCommands enables them only while at least one
		/// row is selected. Every button made by Button lands here, as do the menu items made with
		/// needsSelection true.
		/// </summary>
		private List<ToolStripItem> mSelectionItems = new List<ToolStripItem>();

		public JobsForm()
		{
			BuildLayout();

			// A change of jobs folder in the preferences and a switch of workspace both reload
			// through the same handler, JobsDirectory_Changed.
			JobManager.Manager.JobInfoChangedEvent += new JobInfoChangedEventHandler(JobManager_JobInfoChanged);
			AutomapUIPrefs.JobsDirectoryChanged += new EventHandler(JobsDirectory_Changed);
			AutomapUIWorkspaces.Changed += new EventHandler(JobsDirectory_Changed);

			LoadJobs();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// New delegates built from the same method and target compare equal to the ones
				// added in the constructor, so these lines detach them and the events stop calling
				// into a disposed form.
				JobManager.Manager.JobInfoChangedEvent -= new JobInfoChangedEventHandler(JobManager_JobInfoChanged);
				AutomapUIPrefs.JobsDirectoryChanged -= new EventHandler(JobsDirectory_Changed);
				AutomapUIWorkspaces.Changed -= new EventHandler(JobsDirectory_Changed);
			}
			base.Dispose(disposing);
		}

		#region Layout

		private void BuildLayout()
		{
			SuspendLayout();

			Name = "JobsForm";
			ClientSize = new Size(860, 420);
			StartPosition = FormStartPosition.CenterScreen;

			mGrid = new UltraGrid();
			mGrid.Name = "mGrid";
			mGrid.Dock = DockStyle.Fill;
			mGrid.InitializeLayout += new InitializeLayoutEventHandler(Grid_InitializeLayout);
			mGrid.InitializeRow += new InitializeRowEventHandler(Grid_InitializeRow);
			// Any change of selection re-enables or disables the selection commands and retitles
			// the suspend command.
			mGrid.AfterSelectChange += new AfterSelectChangeEventHandler(delegate { UpdateCommands(); });
			// EditJob does nothing unless exactly one job is selected, so a double click within a
			// multi-row selection has no effect.
			mGrid.DoubleClickRow += new DoubleClickRowEventHandler(delegate { EditJob(); });

			MenuStrip menu = new MenuStrip();
			ToolStrip toolbar = new ToolStrip();

			ToolStripMenuItem file = new ToolStripMenuItem("&File");
			ToolStripMenuItem newMenu = new ToolStripMenuItem("&New");
			// The third argument false keeps the New items enabled with nothing selected.
			newMenu.DropDownItems.Add(MenuItem("&Project Job...", delegate { NewJob(NewJobType.Project); }, false));
			newMenu.DropDownItems.Add(MenuItem("&Stationery Job...", delegate { NewJob(NewJobType.Stationery); }, false));
			newMenu.DropDownItems.Add(MenuItem("&Composition Job...", delegate { NewJob(NewJobType.Composition); }, false));
			file.DropDownItems.Add(newMenu);
			file.DropDownItems.Add(new ToolStripSeparator());
			file.DropDownItems.Add(MenuItem("&Destinations...", delegate { ShowDestinations(); }, false));
			file.DropDownItems.Add(MenuItem("N&otification Settings...", delegate { ShowDialog(new NotificationForm()); }, false));
			file.DropDownItems.Add(new ToolStripSeparator());
			file.DropDownItems.Add(MenuItem("E&xit", delegate { Close(); }, false));

			mWorkspaceMenu = new ToolStripMenuItem(Resources.Strings.WorkspaceMenu);

			ToolStripMenuItem job = new ToolStripMenuItem("&Job");
			// These items pass true, so they are disabled while no row is selected.
			job.DropDownItems.Add(MenuItem("&Edit...", delegate { EditJob(); }, true));
			job.DropDownItems.Add(MenuItem("&Delete", delegate { DeleteJobs(); }, true));
			job.DropDownItems.Add(MenuItem("Re&name...", delegate { RenameJob(); }, true));
			job.DropDownItems.Add(MenuItem("D&uplicate...", delegate { DuplicateJob(); }, true));
			job.DropDownItems.Add(new ToolStripSeparator());
			job.DropDownItems.Add(MenuItem("&Run", delegate { RunJobs(); }, true));
			job.DropDownItems.Add(MenuItem("S&top", delegate { StopJobs(); }, true));
			job.DropDownItems.Add(MenuItem("&Schedule...", delegate { ScheduleJob(); }, true));
			// The suspend item and button are kept in fields so UpdateCommands can switch their
			// text between suspend and resume.
			mSuspendMenuItem = MenuItem(ResourceHelper.GetString(ResourceHelper.Strings.SuspendJob), delegate { SuspendOrResumeJobs(); }, true);
			job.DropDownItems.Add(mSuspendMenuItem);
			job.DropDownItems.Add(new ToolStripSeparator());
			job.DropDownItems.Add(MenuItem("View &Log", delegate { ViewLog(); }, true));
			job.DropDownItems.Add(MenuItem("&Preview Output", delegate { PreviewOutput(); }, true));

			ToolStripMenuItem help = new ToolStripMenuItem("&Help");
			help.DropDownItems.Add(MenuItem("&Contents", delegate { Help.ContextHelp(Help.Topics.MainWindow); }, false));
			help.DropDownItems.Add(MenuItem("&License...", delegate { ShowDialog(new LicenseForm()); }, false));
			help.DropDownItems.Add(MenuItem("&About...", delegate { ShowDialog(new AboutBox()); }, false));

			menu.Items.Add(file);
			menu.Items.Add(mWorkspaceMenu);
			menu.Items.Add(job);
			menu.Items.Add(help);

			// The New drop-down is added directly rather than through Button, so it is not in
			// mSelectionItems and stays enabled without a selection.
			ToolStripDropDownButton newButton = new ToolStripDropDownButton("New");
			newButton.DropDownItems.Add("Project Job...", null, delegate { NewJob(NewJobType.Project); });
			newButton.DropDownItems.Add("Stationery Job...", null, delegate { NewJob(NewJobType.Stationery); });
			newButton.DropDownItems.Add("Composition Job...", null, delegate { NewJob(NewJobType.Composition); });
			toolbar.Items.Add(newButton);
			toolbar.Items.Add(Button("Edit", delegate { EditJob(); }));
			toolbar.Items.Add(Button("Delete", delegate { DeleteJobs(); }));
			toolbar.Items.Add(new ToolStripSeparator());
			toolbar.Items.Add(Button("Run", delegate { RunJobs(); }));
			toolbar.Items.Add(Button("Stop", delegate { StopJobs(); }));
			toolbar.Items.Add(Button("Schedule", delegate { ScheduleJob(); }));
			mSuspendButton = Button(ResourceHelper.GetString(ResourceHelper.Strings.SuspendJob), delegate { SuspendOrResumeJobs(); });
			toolbar.Items.Add(mSuspendButton);
			toolbar.Items.Add(Button("View Log", delegate { ViewLog(); }));

			mStatusStrip = new StatusStrip();
			mStatusLabel = new ToolStripStatusLabel();
			mStatusStrip.Items.Add(mStatusLabel);

			// WinForms docks the controls added last first, so the status strip takes the bottom,
			// the menu the top, the toolbar the strip below the menu, and the fill-docked grid the
			// space left over.
			Controls.Add(mGrid);
			Controls.Add(toolbar);
			Controls.Add(menu);
			Controls.Add(mStatusStrip);
			MainMenuStrip = menu;

			ResumeLayout(true);
		}

		/// <summary>
		/// Creates a menu item with its click handler; needsSelection true registers it in
		/// mSelectionItems so UpdateCommands ties its Enabled state to the selection.
		/// </summary>
		private ToolStripMenuItem MenuItem(string text, EventHandler click, bool needsSelection)
		{
			ToolStripMenuItem item = new ToolStripMenuItem(text, null, click);
			if (needsSelection)
			{
				mSelectionItems.Add(item);
			}
			return item;
		}

		/// <summary>
		/// Every toolbar button made here counts as a selection command.
		/// </summary>
		private ToolStripButton Button(string text, EventHandler click)
		{
			ToolStripButton button = new ToolStripButton(text, null, click);
			mSelectionItems.Add(button);
			return button;
		}

		#endregion

		#region Jobs grid

		/// <summary>
		/// Loads the jobs of the active workspace's jobs folder.
		/// </summary>
		private void LoadJobs()
		{
			// A non-null error from the workspaces is shown as a warning, and loading goes on with
			// the active workspace afterwards.
			string loadError = AutomapUIWorkspaces.TakeLoadError();
			if (loadError != null)
			{
				MessageBox.Show(this, loadError, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}

			AutomapWorkspace active = AutomapUIWorkspaces.Active;
			// The title combines the workspace's display name with its jobs folder.
			Text = Resources.Strings.WorkspaceWindowTitleFormat(AutomapUIWorkspaces.GetDisplayName(active), active.JobsDirectory);
			// The workspace menu is rebuilt on each load so its items and check mark follow the
			// current workspace list and the active one.
			mWorkspaceMenu.DropDownItems.Clear();
			foreach (AutomapWorkspace workspace in AutomapUIWorkspaces.All)
			{
				// A loop-local copy gives each menu item's delegate its own workspace; in C#
				// versions before 5 all closures over the foreach variable share one variable.
				AutomapWorkspace target = workspace;
				ToolStripMenuItem item = MenuItem(AutomapUIWorkspaces.GetDisplayName(workspace), delegate { AutomapUIWorkspaces.Activate(target); }, false);
				item.Checked = AutomapUIWorkspaces.IsActive(workspace);
				mWorkspaceMenu.DropDownItems.Add(item);
			}
			mWorkspaceMenu.DropDownItems.Add(new ToolStripSeparator());
			mWorkspaceMenu.DropDownItems.Add(MenuItem(Resources.Strings.ManageWorkspacesMenuItem, delegate { ShowDialog(new WorkspacesForm()); }, false));

			// The manager must be pointed at the new folder before RefreshJobs binds the grid to
			// its job list.
			JobManager.Manager.SetJobDirectory(active.JobsDirectory);
			RefreshJobs();
		}

		/// <summary>
		/// Binds the grid to the job manager's jobs again, keeping the selection.
		/// </summary>
		private void RefreshJobs()
		{
			// The selection is saved by job name because rebinding replaces the grid rows; rows
			// whose job name is still listed are selected again afterwards.
			List<string> selected = SelectedJobNames();

			mGrid.SetDataBinding(JobManager.Manager.Jobs, string.Empty);

			foreach (UltraGridRow row in mGrid.Rows)
			{
				JobInfo info = row.ListObject as JobInfo;
				if (info != null && selected.Contains(info.Name))
				{
					row.Selected = true;
				}
			}

			// A count of 1 takes the singular format and any other count, 0 included, the plural
			// one; for 3 jobs the plural format gets 3 as its argument.
			int count = JobManager.Manager.Jobs.Count;
			string format = ResourceHelper.GetString(count == 1
				? ResourceHelper.Strings.JobsGridStatusText
				: ResourceHelper.Strings.JobsGridStatusPluralText);
			mStatusLabel.Text = string.Format(format, count);

			// Runs after the selection is restored, so the enabled commands and suspend text match
			// it.
			UpdateCommands();
		}

		private void Grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
		{
			// Every bound column is hidden first, then only the six keys passed to Util.InitColumn
			// are set up, in positions 0 to 5, and finally all columns are made read-only.
			UltraGridBand band = e.Layout.Bands[0];

			e.Layout.ViewStyle = ViewStyle.SingleBand;
			e.Layout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;
			e.Layout.Override.AllowAddNew = AllowAddNew.No;
			e.Layout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
			e.Layout.Override.CellClickAction = CellClickAction.RowSelect;
			e.Layout.Override.SelectTypeRow = SelectType.Extended;
			e.Layout.Override.HeaderClickAction = HeaderClickAction.SortSingle;

			foreach (UltraGridColumn column in band.Columns)
			{
				column.Hidden = true;
			}

			Util.InitColumn(band, "Name", ResourceHelper.Strings.Name, true, 0);
			Util.InitColumn(band, StatusColumn, ResourceHelper.Strings.Status, true, 1);
			// The date columns hold text such as Never, so they sort with a DateComparer keyed to
			// the LastRun or NextRun property rather than by that text.
			Util.InitColumn(band, LastRunColumn, ResourceHelper.Strings.LastRun, true, 2).SortComparer =
				new DateComparer(JobInfoPropertyID.LastRun);
			Util.InitColumn(band, NextRunColumn, ResourceHelper.Strings.NextRun, true, 3).SortComparer =
				new DateComparer(JobInfoPropertyID.NextRun);
			Util.InitColumn(band, ScheduledColumn, ResourceHelper.Strings.Scheduled, true, 4);
			Util.InitColumn(band, LastResultColumn, ResourceHelper.Strings.LastResult, true, 5);

			foreach (UltraGridColumn column in band.Columns)
			{
				column.CellActivation = Activation.NoEdit;
			}
		}

		private void Grid_InitializeRow(object sender, InitializeRowEventArgs e)
		{
			JobInfo info = e.Row.ListObject as JobInfo;
			if (info == null)
			{
				return;
			}

			// Running takes precedence over Suspended; a job that is neither shows Ready.
			ResourceHelper.Strings status = ResourceHelper.Strings.Ready;
			if (info.Running)
			{
				status = ResourceHelper.Strings.Running;
			}
			else if (info.Suspended)
			{
				status = ResourceHelper.Strings.Suspended;
			}
			e.Row.Cells[StatusColumn].Value = ResourceHelper.GetString(status);
			e.Row.Cells[LastRunColumn].Value = DateText(info.LastRun);
			// An unscheduled job shows Never whatever NextRun holds, and a job whose LastRun is
			// DateTime.MinValue shows an empty last result rather than a status.
			e.Row.Cells[NextRunColumn].Value = info.Scheduled ? DateText(info.NextRun)
				: ResourceHelper.GetString(ResourceHelper.Strings.Never);
			e.Row.Cells[ScheduledColumn].Value = ResourceHelper.GetString(info.Scheduled
				? ResourceHelper.Strings.Yes : ResourceHelper.Strings.No);
			e.Row.Cells[LastResultColumn].Value = info.LastRun == DateTime.MinValue
				? string.Empty : Util.GetStatusDisplayString(info.LastStatusResult);
		}

		/// <summary>
		/// DateTime.MinValue stands for no date and shows Never; any other value is formatted with
		/// DateTime.ToString in the current culture.
		/// </summary>
		private static string DateText(DateTime time)
		{
			return time == DateTime.MinValue
				? ResourceHelper.GetString(ResourceHelper.Strings.Never) : time.ToString();
		}

		/// <summary>
		/// Run-time information comes from the scheduler's watcher thread as well as from
		/// this one, so the grid is refreshed on the window's thread.
		/// </summary>
		private void JobManager_JobInfoChanged(JobInfoChangedEventArgs args)
		{
			// BeginInvoke throws when the window has no handle, so notifications that arrive
			// before the handle exists or after disposal are dropped.
			if (IsDisposed || !IsHandleCreated)
			{
				return;
			}
			// BeginInvoke queues the refresh on the window's thread without blocking the notifying
			// thread; several changes in a row queue several refreshes.
			BeginInvoke(new MethodInvoker(RefreshJobs));
		}

		private void JobsDirectory_Changed(object sender, EventArgs e)
		{
			LoadJobs();
		}

		private List<string> SelectedJobNames()
		{
			List<string> names = new List<string>();
			foreach (UltraGridRow row in mGrid.Selected.Rows)
			{
				JobInfo info = row.ListObject as JobInfo;
				if (info != null)
				{
					names.Add(info.Name);
				}
			}
			return names;
		}

		/// <summary>
		/// Each selected name is looked up in the job manager again and names it no longer has are
		/// skipped, so the commands act on the manager's current JobInfo objects.
		/// </summary>
		private List<JobInfo> SelectedJobs()
		{
			List<JobInfo> jobs = new List<JobInfo>();
			foreach (string name in SelectedJobNames())
			{
				JobInfo info = JobManager.Manager[name];
				if (info != null)
				{
					jobs.Add(info);
				}
			}
			return jobs;
		}

		/// <summary>
		/// Null unless exactly one job is found; with two rows selected, Edit, Rename, Duplicate,
		/// Schedule, View Log and Preview Output return without doing anything.
		/// </summary>
		private JobInfo SelectedJob
		{
			get
			{
				List<JobInfo> jobs = SelectedJobs();
				return jobs.Count == 1 ? jobs[0] : null;
			}
		}

		/// <summary>
		/// Counts each flag separately, so one job can add to Scheduled, Suspended and Running at
		/// once.
		/// </summary>
		private SelectedJobInfo GetSelectedJobInfo()
		{
			SelectedJobInfo selected = new SelectedJobInfo();
			foreach (JobInfo info in SelectedJobs())
			{
				if (info.Scheduled) selected.Scheduled++;
				if (info.Suspended) selected.Suspended++;
				if (info.Running) selected.Running++;
			}
			return selected;
		}

		private void UpdateCommands()
		{
			bool any = mGrid.Selected.Rows.Count > 0;
			foreach (ToolStripItem item in mSelectionItems)
			{
				item.Enabled = any;
			}

			// When every selected job is suspended the command resumes them.
			SelectedJobInfo selected = GetSelectedJobInfo();
			// For example, three selected rows with three suspended jobs shows resume; three rows
			// with two suspended shows suspend, as does an empty selection.
			string text = ResourceHelper.GetString(any && selected.Suspended == mGrid.Selected.Rows.Count
				? ResourceHelper.Strings.ResumeJob : ResourceHelper.Strings.SuspendJob);
			mSuspendMenuItem.Text = text;
			mSuspendButton.Text = text;
		}

		#endregion

		protected override bool DisplayHelp()
		{
			Help.ContextHelp(Help.Topics.MainWindow);
			return true;
		}

		#region Commands

		private void NewJob(NewJobType type)
		{
			// A composition job gets its own folder named after it in the jobs folder, for a name
			// Report the path jobs folder, Report, then Report plus CompositionJob.FileExtension,
			// and that folder is created before the editor opens.
			if (type == NewJobType.Composition)
			{
				string name = AskName(ResourceHelper.GetString(ResourceHelper.Strings.Name), UntitledName());
				if (name == null)
				{
					return;
				}
				CompositionJob compositionJob = new CompositionJob();
				compositionJob.Name = name;
				compositionJob.Path = Path.Combine(Path.Combine(JobManager.Manager.JobsDirectory, name),
					name + CompositionJob.FileExtension);
				LongPathIO.CreateDirectory(Path.GetDirectoryName(compositionJob.Path));
				using (CompositionJobEditorForm form = new CompositionJobEditorForm(compositionJob))
				{
					// The editor saves the job on OK.
					if (form.ShowDialog(this) == DialogResult.OK)
					{
						// Loading the saved file into the manager is what makes the new job appear
						// once RefreshJobs rebinds the grid.
						JobManager.Manager.LoadJob(compositionJob.Path);
					}
				}
				RefreshJobs();
				return;
			}

			// Project and stationery jobs start with the first free untitled name and are set up
			// by a wizard.
			Job job = new Job();
			job.Name = UntitledName();
			Form wizard;
			if (type == NewJobType.Stationery)
			{
				// The wizard's pages follow the stationery the job is based on, so it is chosen first.
				using (OpenFileDialog dialog = new OpenFileDialog())
				{
					dialog.Title = ResourceHelper.GetString(ResourceHelper.Strings.ChooseStationery);
					dialog.Filter = string.Format(ResourceHelper.GetString(ResourceHelper.Strings.PublisherStationeryOrProjectFilter),
						SyveTia.Publish.Core.Project.Project.StandaloneStationeryExtension,
						SyveTia.Publish.Core.Project.Project.ProjectFileExtension,
						SyveTia.Publish.Core.Project.Project.ExpressProjectExtension);
					dialog.InitialDirectory = AutomapUIPrefs.LastStationeryBrowsePath;
					// Cancelling the file dialog abandons the new job and returns without
					// refreshing the grid.
					if (dialog.ShowDialog(this) != DialogResult.OK)
					{
						return;
					}
					AutomapUIPrefs.LastStationeryBrowsePath = Path.GetDirectoryName(dialog.FileName);
					job.ProjectPath = dialog.FileName;
					// A project chosen here serves as the stationery; the targets come from the file.
					job.Info.UseAsStationery = job.Info.BasedOnProject;
					try
					{
						// A failed sync only warns; the stationery wizard still opens for the
						// chosen file.
						job.SyncWithProject();
					}
					catch (Exception exception)
					{
						MessageBox.Show(this, SyveTia.Automap.Core.Resources.Errors.UnableToOpenProjectSyncFormat(exception.Message),
							Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					}
				}
				wizard = new StationeryWizard(job);
			}
			else
			{
				wizard = new ProjectWizard(job);
			}

			// The wizard's dialog result is not checked; the grid is refreshed either way.
			using (wizard)
			{
				wizard.ShowDialog(this);
			}
			RefreshJobs();
		}

		/// <summary>
		/// Tries 1, 2, 3 and so on in the untitled format until the job manager has no job of that
		/// name; with the names for 1 and 2 taken it returns the one for 3.
		/// </summary>
		private string UntitledName()
		{
			string format = ResourceHelper.GetString(ResourceHelper.Strings.UntitledProjectNum);
			for (int number = 1; ; number++)
			{
				string name = string.Format(format, number);
				if (JobManager.Manager[name] == null)
				{
					return name;
				}
			}
		}

		private void EditJob()
		{
			JobInfo info = SelectedJob;
			if (info == null)
			{
				return;
			}

			// Composition jobs open in their own editor from the job file; other jobs are opened
			// as a Job, edited, then closed with job.Close.
			if (info.IsComposition)
			{
				using (CompositionJobEditorForm form = new CompositionJobEditorForm(new CompositionJob(info.Path)))
				{
					form.ShowDialog(this);
				}
			}
			else
			{
				Job job = new Job(info.Path);
				using (JobEditorForm form = new JobEditorForm(job))
				{
					form.ShowDialog(this);
				}
				job.Close();
			}
			// The job's scheduler task is refreshed after either editor closes, whatever the
			// dialog returned.
			TaskSchedulerManager.Manager.RefreshJob(info);
			RefreshJobs();
		}

		private void DeleteJobs()
		{
			List<JobInfo> jobs = SelectedJobs();
			// Nothing happens with no selection or when the confirmation is declined; one
			// confirmation covers every selected job.
			if (jobs.Count == 0 || !Util.ConfirmDialog(ResourceHelper.ErrorsAndAlerts.DeleteJobsConfirm, this))
			{
				return;
			}
			foreach (JobInfo info in jobs)
			{
				JobManager.Manager.DeleteJob(info);
			}
			RefreshJobs();
		}

		private void RenameJob()
		{
			JobInfo info = SelectedJob;
			if (info == null)
			{
				return;
			}
			string name = AskName(ResourceHelper.GetString(ResourceHelper.Strings.Name), info.Name);
			if (name == null || name == info.Name)
			{
				return;
			}
			// A false result from the manager shows the rename error with the old name; the grid
			// is refreshed in both cases.
			if (!JobManager.Manager.RenameJob(info.Name, name))
			{
				ShowError(ResourceHelper.ErrorsAndAlerts.RenameFailed, info.Name);
			}
			RefreshJobs();
		}

		private void DuplicateJob()
		{
			JobInfo info = SelectedJob;
			if (info == null)
			{
				return;
			}
			// The suggested name appends " 2" to the original, so Weekly is offered as Weekly 2;
			// NameDialog refuses it while another job has that name.
			string name = AskName(ResourceHelper.GetString(ResourceHelper.Strings.Name), info.Name + " 2");
			if (name == null)
			{
				return;
			}
			if (!JobManager.Manager.DuplicateJob(info.Name, name))
			{
				ShowError(ResourceHelper.ErrorsAndAlerts.DuplicateFailed, info.Name);
			}
			RefreshJobs();
		}

		/// <summary>
		/// Runs each selected job through its scheduled task; a job without one gets a task
		/// with no triggers first.
		/// </summary>
		private void RunJobs()
		{
			TaskSchedulerManager scheduler = TaskSchedulerManager.Manager;
			foreach (JobInfo info in SelectedJobs())
			{
				// Cancelled skips this job and goes on with the next; NoTask registers a new
				// definition under the job's task name in the scheduler's root folder; the job is
				// then run by name.
				TaskSchedulerManager.RunPreparation preparation = scheduler.PrepareTaskForRun(info);
				if (preparation == TaskSchedulerManager.RunPreparation.Cancelled)
				{
					continue;
				}
				if (preparation == TaskSchedulerManager.RunPreparation.NoTask)
				{
					TaskService.Instance.RootFolder.RegisterTaskDefinition(scheduler.GetTaskNameForJob(info.Name),
						scheduler.CreateTaskDefinition(info.Name, info.Path));
				}
				JobManager.Manager.RunJob(info.Name);
			}
			RefreshJobs();
		}

		private void StopJobs()
		{
			foreach (JobInfo info in SelectedJobs())
			{
				// Each selected job is stopped through its scheduled task.
				TaskSchedulerManager.Manager.StopTask(info);
			}
			RefreshJobs();
		}

		private void ScheduleJob()
		{
			JobInfo info = SelectedJob;
			if (info != null)
			{
				// The schedule editor is opened by job name for the single selected job.
				Util.EditJobSchedule(info.Name);
				RefreshJobs();
			}
		}

		private void SuspendOrResumeJobs()
		{
			List<JobInfo> jobs = SelectedJobs();
			// The choice is made once for the whole selection: resume only when every selected job
			// is suspended, otherwise suspend all, so two suspended and one active job are all
			// suspended.
			bool resume = jobs.Count > 0 && GetSelectedJobInfo().Suspended == jobs.Count;
			foreach (JobInfo info in jobs)
			{
				if (resume)
				{
					TaskSchedulerManager.Manager.ResumeTask(info);
				}
				else
				{
					TaskSchedulerManager.Manager.SuspendTask(info);
				}
			}
			RefreshJobs();
		}

		private void ViewLog()
		{
			JobInfo info = SelectedJob;
			if (info == null)
			{
				return;
			}
			// A missing log file is reported with its path instead of being opened.
			if (!LongPathIO.FileExists(info.LogFile))
			{
				ShowError(ResourceHelper.ErrorsAndAlerts.NoLogFile, info.LogFile);
				return;
			}
			OpenDocument(info.LogFile);
		}

		private void PreviewOutput()
		{
			JobInfo info = SelectedJob;
			if (info == null)
			{
				return;
			}
			string outputDir = info.OutputDir;
			// A null, empty or nonexistent output folder is reported with that value instead of
			// being opened.
			if (string.IsNullOrEmpty(outputDir) || !LongPathIO.DirectoryExists(outputDir))
			{
				ShowError(ResourceHelper.ErrorsAndAlerts.PreviewFolderNotFound, outputDir);
				return;
			}
			OpenDocument(outputDir);
		}

		private void ShowDestinations()
		{
			using (DeployDestinationsForm form = new DeployDestinationsForm(AutomapUIWorkspaces.Active, null))
			{
				form.ShowDialog(this);
			}
		}

		/// <summary>
		/// The form passed in is disposed once its dialog closes, so each call needs a new form.
		/// </summary>
		private void ShowDialog(Form form)
		{
			using (form)
			{
				form.ShowDialog(this);
			}
		}

		/// <summary>
		/// Any exception from the shell open becomes an error message naming the path.
		/// </summary>
		private void OpenDocument(string path)
		{
			try
			{
				SyveTia.Common.Windows.ShellOpen.Start(path);
			}
			catch (Exception)
			{
				ShowError(ResourceHelper.ErrorsAndAlerts.ErrorLaunchingAssocDocApp, path);
			}
		}

		/// <summary>
		/// The error resource is a format string whose placeholder takes the argument.
		/// </summary>
		private void ShowError(ResourceHelper.ErrorsAndAlerts key, string argument)
		{
			MessageBox.Show(this, string.Format(ResourceHelper.GetErrorAlert(key), argument),
				Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		/// <summary>
		/// Asks for a job name; returns null when cancelled. An empty name or one another job
		/// already has is refused.
		/// </summary>
		private string AskName(string caption, string initial)
		{
			// Returns the trimmed name from JobName when OK is pressed.
			using (NameDialog dialog = new NameDialog(caption, initial))
			{
				return dialog.ShowDialog(this) == DialogResult.OK ? dialog.JobName : null;
			}
		}

		/// <summary>
		/// A single text box on a BaseDialog; ValidateData shows its message through the error
		/// provider, and an empty message clears it.
		/// </summary>
		private class NameDialog : BaseDialog
		{
			private TextBox mNameBox;
			private ErrorProvider mErrorProvider = new ErrorProvider();

			public NameDialog(string caption, string initial)
			{
				Text = caption;
				mNameBox = new TextBox();
				mNameBox.Name = "mNameBox";
				mNameBox.Text = initial;
				mNameBox.Location = new Point(12, 12);
				mNameBox.Width = ClientSize.Width - 40;
				mNameBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
				Controls.Add(mNameBox);
				// The height is the box's bottom plus a 12-pixel gap plus the space BaseDialog
				// keeps from the OK button to its bottom; with the box ending at 32, the OK button
				// at 70 and a height of 100, the new height is 32 + 12 + 30 = 74.
				ClientSize = new Size(ClientSize.Width, mNameBox.Bottom + 12 + (ClientSize.Height - mOkButton.Top));
			}

			public string JobName
			{
				// Leading and trailing spaces are removed, so "  Daily  " is read as "Daily".
				get { return mNameBox.Text.Trim(); }
			}

			protected override bool ValidateData()
			{
				string error = string.Empty;
				// Both checks use the trimmed name, so a name of only spaces counts as empty.
				if (JobName.Length == 0)
				{
					error = ResourceHelper.GetErrorAlert(ResourceHelper.ErrorsAndAlerts.EmptyJobName);
				}
				else if (JobManager.Manager[JobName] != null)
				{
					error = ResourceHelper.GetErrorAlert(ResourceHelper.ErrorsAndAlerts.DuplicateJob);
				}
				mErrorProvider.SetError(mNameBox, error);
				// Valid only when no error text was set.
				return error.Length == 0;
			}
		}

		#endregion
	}
}
