/*
 * Asks for a name and folder for the Express project and checks them before accepting. The
 * constructor fills the labels from resource strings and presets the name and folder from the
 * current project's path. For example, C:\Docs\Manual.wrp gives the name "Manual" and the folder
 * C:\Docs. ProjectPath and IncludeDocuments are read by the caller; ProjectPath joins the folder,
 * the trimmed name and Project.ExpressProjectExtension.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using SyveTia.Common;
using SyveTia.Common.InfragisticsNA.Controls;
using SyveTia.Common.WinUI;
using SyveTia.Publish.Core.Project;
using SyveTia.Publish.UserInterface.Resources;

namespace SyveTia.Publish.UserInterface.Dialogs
{
	/// <summary>
	/// Asks for the name and folder of the Express project a project is saved as, and whether the
	/// shared documents are copied beside it.
	/// </summary>
	public class SaveAsExpressProjectDialog : BaseDialog
	{
		private UltraLabel mDescriptionLabel;
		private UltraLabel mLinkedToLabel;
		private UltraLabel mNameLabel;
		private UltraTextEditor mNameEditor;
		private UltraLabel mLocationLabel;
		private PathEditControl mLocationEditor;
		private UltraCheckEditor mIncludeDocumentsCheck;

		public SaveAsExpressProjectDialog(Project project)
		{
			InitializeComponent();

			this.Text = Strings.SaveAsExpressProjectTitle;
			mDescriptionLabel.Text = Strings.SaveAsExpressProjectDescription;
			mLinkedToLabel.Text = string.Format(Strings.SaveAsExpressProjectLinkedTo, project.Path);
			mNameLabel.Text = Strings.SaveAsExpressProjectName;
			mLocationLabel.Text = Strings.SaveAsExpressProjectLocation;
			mIncludeDocumentsCheck.Text = Strings.SaveAsExpressProjectIncludeDocuments;

			mNameEditor.Text = Path.GetFileNameWithoutExtension(project.Path);
			mLocationEditor.Path = Path.GetDirectoryName(project.Path);
		}

		/// <summary>
		/// The path of the Express project to create: the folder, the name and the Express extension.
		/// </summary>
		public string ProjectPath
		{
			// Example: the name "  Guide " in folder C:\Out gives C:\Out\Guide plus the Express
			// extension; the trim matches the one OnOKClicked validates.
			get { return Path.Combine(mLocationEditor.Path, mNameEditor.Text.Trim() + Project.ExpressProjectExtension); }
		}

		public bool IncludeDocuments
		{
			get { return mIncludeDocumentsCheck.Checked; }
		}

		/// <summary>
		/// Runs three checks in order: name, then folder, then an existing file. Each failure shows
		/// an error and returns false at once, so only the first problem is reported; the method
		/// returns true only when all three pass.
		/// </summary>
		protected override bool OnOKClicked()
		{
			string name = mNameEditor.Text.Trim();
			// An empty or whitespace-only name fails here, since it was trimmed to length zero.
			if (name.Length == 0 || !FileUtil.IsValidFileName(name))
			{
				MessageBoxUtil.Show(this, string.Format(ErrorsAndAlerts.InvalidProjectName, name), MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
			if (string.IsNullOrEmpty(mLocationEditor.Path) || !Directory.Exists(mLocationEditor.Path))
			{
				MessageBoxUtil.Show(this, ErrorsAndAlerts.InvalidProjectDirectory, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
			// Checked last, because ProjectPath is only meaningful once the name and folder have
			// passed; it is the same path callers read afterwards.
			if (File.Exists(ProjectPath))
			{
				MessageBoxUtil.Show(this, ErrorsAndAlerts.ProjectAlreadyExists, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
			return true;
		}

		private void InitializeComponent()
		{
			this.mDescriptionLabel = new UltraLabel();
			this.mLinkedToLabel = new UltraLabel();
			this.mNameLabel = new UltraLabel();
			this.mNameEditor = new UltraTextEditor();
			this.mLocationLabel = new UltraLabel();
			this.mLocationEditor = new PathEditControl();
			this.mIncludeDocumentsCheck = new UltraCheckEditor();
			this.SuspendLayout();

			this.mDescriptionLabel.Location = new System.Drawing.Point(12, 12);
			this.mDescriptionLabel.Size = new System.Drawing.Size(456, 48);
			this.mDescriptionLabel.Name = "mDescriptionLabel";

			this.mLinkedToLabel.Location = new System.Drawing.Point(12, 64);
			this.mLinkedToLabel.Size = new System.Drawing.Size(456, 20);
			this.mLinkedToLabel.Name = "mLinkedToLabel";

			this.mNameLabel.Location = new System.Drawing.Point(12, 96);
			this.mNameLabel.Size = new System.Drawing.Size(456, 18);
			this.mNameLabel.Name = "mNameLabel";

			this.mNameEditor.Location = new System.Drawing.Point(12, 116);
			this.mNameEditor.Size = new System.Drawing.Size(456, 21);
			this.mNameEditor.Name = "mNameEditor";

			this.mLocationLabel.Location = new System.Drawing.Point(12, 146);
			this.mLocationLabel.Size = new System.Drawing.Size(456, 18);
			this.mLocationLabel.Name = "mLocationLabel";

			this.mLocationEditor.Location = new System.Drawing.Point(12, 166);
			this.mLocationEditor.Size = new System.Drawing.Size(456, 22);
			this.mLocationEditor.Name = "mLocationEditor";

			this.mIncludeDocumentsCheck.Location = new System.Drawing.Point(12, 198);
			this.mIncludeDocumentsCheck.Size = new System.Drawing.Size(456, 20);
			this.mIncludeDocumentsCheck.Name = "mIncludeDocumentsCheck";

			this.ClientSize = new System.Drawing.Size(480, 268);
			this.Controls.Add(this.mDescriptionLabel);
			this.Controls.Add(this.mLinkedToLabel);
			this.Controls.Add(this.mNameLabel);
			this.Controls.Add(this.mNameEditor);
			this.Controls.Add(this.mLocationLabel);
			this.Controls.Add(this.mLocationEditor);
			this.Controls.Add(this.mIncludeDocumentsCheck);
			this.Name = "SaveAsExpressProjectDialog";
			this.ResumeLayout(false);
		}
	}
}
