using System;
using System.Windows.Forms;
using SyveTia.Automap.Core;
using SyveTia.Common.InfragisticsNA.Controls;
using AutomapAdmin.UI.Controls;

namespace AutomapAdmin.UI.Wizard.Panel
{
	/// <summary>
	/// Wizard and editor page that lists the job's targets, with their format and whether
	/// each is built when the job runs. The build flag is edited in place in the grid.
	/// </summary>
	public class TargetsWizardPage : WizardPageBase
	{
		private Job mJob;
		private TargetPanel mTargetPanel;

		public TargetsWizardPage(Job job)
		{
			mJob = job;

			mTargetPanel = new TargetPanel();
			mTargetPanel.Dock = DockStyle.Fill;
			mTargetPanel.Name = "mTargetPanel";
			this.Controls.Add(mTargetPanel);
			this.Name = "TargetsWizardPage";

			mTargetPanel.Job = mJob;
		}

		public override string Title
		{
			get
			{
				return ResourceHelper.GetString(ResourceHelper.Strings.TargetSelection);
			}
		}

		/// <summary>
		/// The targets follow the project chosen on the job page, so the grid is bound
		/// again each time the page is shown.
		/// </summary>
		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			if (this.Visible)
			{
				mTargetPanel.Job = mJob;
			}
		}
	}
}
