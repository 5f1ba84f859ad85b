/*
 * A dialog that adds or edits a workspace's name, jobs folder and staging folder, and hosts a
 * WorkspaceDestinationsEditor for the destinations stored with the jobs folder. The destinations
 * list is pointed at the normalized jobs folder when the form opens, when the user leaves the jobs
 * field, after a successful browse and again on OK. On OK the fields are checked, missing folders
 * are created, the destinations are saved and only then is the workspace stored. Any failure shows
 * a message and keeps the dialog open.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using AutomapAdmin.Resources;
using SyveTia.Automap.Core;
using SyveTia.Common;

namespace AutomapAdmin.UI
{
	/// <summary>
	/// Adds or edits a publishing workspace: a named pair of jobs and staging folders.
	/// </summary>
	public class WorkspaceEditForm : BaseWindow
	{
		/// <summary>
		/// Null for a new workspace. Validate and Store receive it so that an edited workspace is
		/// matched to the name it had when the dialog opened.
		/// </summary>
		private readonly string mOriginalName;
		/// <summary>
		/// The default workspace keeps its name: the field shows its display name read-only, and OK
		/// passes an empty name for it.
		/// </summary>
		private readonly bool mIsDefault;
		private TextBox mNameText;
		private TextBox mJobsText;
		private TextBox mStagingText;
		private WorkspaceDestinationsEditor mDestinations;

		public WorkspaceEditForm(AutomapWorkspace workspace, bool isNew)
		{
			mOriginalName = isNew ? null : workspace.Name;
			mIsDefault = !isNew && workspace.IsDefault;
			BuildLayout();

			mNameText.Text = mIsDefault ? workspace.DisplayName : workspace.Name;
			mNameText.ReadOnly = mIsDefault;
			mJobsText.Text = workspace.JobsDirectory;
			mStagingText.Text = workspace.StagingDirectory;
			ShowDestinationsForJobsFolder();
		}

		#region Layout

		private void BuildLayout()
		{
			SuspendLayout();

			Text = Strings.WorkspaceTitle;
			Font = new Font("Tahoma", 8.25f);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowIcon = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			AutoSize = true;
			AutoSizeMode = AutoSizeMode.GrowAndShrink;

			TableLayoutPanel table = new TableLayoutPanel();
			table.AutoSize = true;
			table.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			table.ColumnCount = 3;
			table.Padding = new Padding(10);
			table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
			// The middle column is fixed at 420 pixels. The columns on either side size to their
			// label or browse button.
			table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 420));
			table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));

			mNameText = AddRow(table, Strings.WorkspaceNameLabel, null);
			mJobsText = AddRow(table, Strings.WorkspaceJobsFolderLabel, BrowseJobsFolder);
			mStagingText = AddRow(table, Strings.WorkspaceStagingFolderLabel, BrowseStagingFolder);

			// The list follows the jobs folder once the user leaves the field.
			mJobsText.Leave += delegate { ShowDestinationsForJobsFolder(); };

			// The destinations table.
			Label destinationsLabel = new Label();
			destinationsLabel.Text = Strings.WorkspaceDestinationsLabel;
			destinationsLabel.AutoSize = true;
			destinationsLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left;
			destinationsLabel.Margin = new Padding(3, 10, 3, 3);
			Label destinationsHelp = new Label();
			destinationsHelp.Text = Strings.WorkspaceDestinationsHelp;
			destinationsHelp.AutoSize = true;
			destinationsHelp.MaximumSize = new Size(520, 0);
			destinationsHelp.Margin = new Padding(3, 10, 3, 3);
			// RowCount serves as the index of the next free row, so every row is added at RowCount
			// and then RowCount is incremented to keep later rows below it.
			table.Controls.Add(destinationsLabel, 0, table.RowCount);
			table.Controls.Add(destinationsHelp, 1, table.RowCount);
			table.SetColumnSpan(destinationsHelp, 2);
			table.RowCount++;

			mDestinations = new WorkspaceDestinationsEditor();
			UI.Wizard.Panel.DeployTargetsWizardPage destinations = mDestinations.List;
			destinations.Size = new Size(520, 200);
			destinations.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			table.Controls.Add(destinations, 1, table.RowCount);
			table.SetColumnSpan(destinations, 2);
			table.RowCount++;

			Label destinationsNote = mDestinations.Note;
			destinationsNote.AutoSize = true;
			destinationsNote.MaximumSize = new Size(520, 0);
			destinationsNote.Margin = new Padding(3, 0, 3, 8);
			table.Controls.Add(destinationsNote, 1, table.RowCount);
			table.SetColumnSpan(destinationsNote, 2);
			table.RowCount++;

			FlowLayoutPanel buttons = new FlowLayoutPanel();
			buttons.AutoSize = true;
			buttons.FlowDirection = FlowDirection.RightToLeft;
			buttons.Dock = DockStyle.Fill;
			buttons.Margin = new Padding(0, 6, 0, 0);

			Button cancelButton = new Button();
			cancelButton.Text = Strings.Cancel;
			cancelButton.DialogResult = DialogResult.Cancel;
			Button okButton = new Button();
			okButton.Text = Strings.OK;
			okButton.Click += new EventHandler(OkButton_Click);

			buttons.Controls.Add(cancelButton);
			buttons.Controls.Add(okButton);
			table.Controls.Add(buttons, 0, table.RowCount);
			table.SetColumnSpan(buttons, 3);
			table.RowCount++;

			Controls.Add(table);
			AcceptButton = okButton;
			CancelButton = cancelButton;

			ResumeLayout(true);
		}

		/// <summary>
		/// Puts the label in column 0 and the text box in column 1. A browse button goes in column
		/// 2 only when a handler is given, as for the two folder rows but not the name row.
		/// </summary>
		internal static TextBox AddRow(TableLayoutPanel table, string labelText, EventHandler browse)
		{
			int row = table.RowCount;
			Label label = new Label();
			label.Text = labelText;
			label.AutoSize = true;
			label.Anchor = AnchorStyles.Left;

			TextBox text = new TextBox();
			text.Dock = DockStyle.Fill;

			table.Controls.Add(label, 0, row);
			table.Controls.Add(text, 1, row);
			if (browse != null)
			{
				Button button = new Button();
				button.Text = Strings.WorkspaceBrowse;
				button.AutoSize = true;
				button.Click += browse;
				table.Controls.Add(button, 2, row);
			}
			table.RowCount = row + 1;
			return text;
		}

		#endregion

		/// <summary>
		/// The editor receives this normalized form both when showing and when saving. Its
		/// ShowJobsFolder call returns early for the folder it already shows (compared ignoring
		/// case), so repeated calls do not reload the list.
		/// </summary>
		private string JobsFolder
		{
			get { return AutomapWorkspace.NormalizeDirectory(mJobsText.Text); }
		}

		private void ShowDestinationsForJobsFolder()
		{
			mDestinations.ShowJobsFolder(JobsFolder);
		}

		#region Event handlers

		private void BrowseJobsFolder(object sender, EventArgs e)
		{
			// The list is refreshed only when the user picked a folder. A cancelled dialog leaves
			// the text unchanged.
			if (BrowseFolder(mJobsText, ResourceHelper.GetString(ResourceHelper.Strings.JobsDirSelect)))
			{
				ShowDestinationsForJobsFolder();
			}
		}

		private void BrowseStagingFolder(object sender, EventArgs e)
		{
			BrowseFolder(mStagingText, ResourceHelper.GetString(ResourceHelper.Strings.StageDirSelect));
		}

		private bool BrowseFolder(TextBox textBox, string description)
		{
			using (FolderBrowserDialog dialog = new FolderBrowserDialog())
			{
				dialog.ShowNewFolderButton = true;
				dialog.Description = description;
				// The dialog starts at the current text only when that directory exists.
				if (LongPathIO.DirectoryExists(textBox.Text))
				{
					dialog.SelectedPath = textBox.Text;
				}
				if (dialog.ShowDialog(this) == DialogResult.OK)
				{
					textBox.Text = dialog.SelectedPath;
					return true;
				}
				return false;
			}
		}

		private void OkButton_Click(object sender, EventArgs e)
		{
			// Make sure the destinations list reflects the jobs folder being saved.
			ShowDestinationsForJobsFolder();

			string name = mIsDefault ? string.Empty : mNameText.Text.Trim();
			// The trimmed text is what is validated, created and stored. The destinations are
			// saved under the normalized JobsFolder instead.
			string jobsFolder = mJobsText.Text.Trim();
			string stagingFolder = mStagingText.Text.Trim();

			if (!mIsDefault && name.Length == 0)
			{
				Fail(ErrorsAndAlert.WorkspaceNameEmpty, mNameText);
				return;
			}
			if (jobsFolder.Length == 0 || stagingFolder.Length == 0)
			{
				Fail(ErrorsAndAlert.EmptyPath, jobsFolder.Length == 0 ? mJobsText : mStagingText);
				return;
			}

			AutomapWorkspace candidate = new AutomapWorkspace(name, jobsFolder, stagingFolder);
			string problem = AutomapUIWorkspaces.Validate(candidate, mOriginalName);
			if (problem != null)
			{
				Fail(problem, null);
				return;
			}

			try
			{
				// The manifest is written into the jobs folder, so both folders must exist before
				// the destinations are saved.
				foreach (string folder in new string[] { jobsFolder, stagingFolder })
				{
					if (!LongPathIO.DirectoryExists(folder))
					{
						LongPathIO.CreateDirectory(folder);
					}
				}
			}
			catch (Exception ex)
			{
				Fail(ErrorsAndAlert.UnableToCreateDirectory + Environment.NewLine + Environment.NewLine + ex.Message, null);
				return;
			}

			try
			{
				// False means the user declined one of the editor's prompts or a job file was not
				// writable. The dialog then stays open and the workspace is not stored. Store runs
				// only after the manifest write, so backing out changes neither.
				if (!mDestinations.Save(this, JobsFolder))
				{
					return;
				}
				AutomapUIWorkspaces.Store(mOriginalName, candidate);
			}
			catch (Exception ex)
			{
				// An unwritable or corrupt manifest should be reported, not crash the
				// form and leave the settings unsaved.
				Fail(ErrorsAndAlert.WorkspaceSaveFailedFormat(ex.Message), null);
				return;
			}

			// Only reached when validation, folder creation, the destinations save and Store have
			// all succeeded.
			DialogResult = DialogResult.OK;
			Close();
		}

		/// <summary>
		/// Focus moves to the offending field when one is given. Messages about the workspace as a
		/// whole pass null.
		/// </summary>
		private void Fail(string message, Control focus)
		{
			MessageBox.Show(this, message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			if (focus != null)
			{
				focus.Focus();
			}
		}

		#endregion
	}
}
