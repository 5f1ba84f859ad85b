/*
 * A dialog for editing one job, with each wizard page shown as a tab. The constructor builds the
 * pages from the job's stationery flag and its inline deploy settings, and stores each page in its
 * tab's Tag. Validation, help and tab-change handling read the page back from that Tag. Leaving a
 * tab validates the page being left. When OK is accepted, the job is renamed if its name changed,
 * then saved. The form closes the job when it is disposed, and it keeps window settings under the
 * key "JobEditorForm".
 */
namespace AutomapAdmin.UI
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using Infragistics.Win;
	using Infragistics.Win.UltraWinTabControl;
	using SyveTia.Automap.Core;
	using SyveTia.Common.InfragisticsNA.Controls;
	using AutomapAdmin.UI.Wizard.Panel;
	using SyveTia.Common;
	using SyveTia.Common.WinUI;
	using Help = AutomapAdmin.Help;

	/// <summary>
	/// A Tabbed Editor for configuring a job using a wizard interface
	/// </summary>
	public class JobEditorForm : AutomapAdmin.UI.BaseDialog
	{
		#region Design Properties

		private SyveTia.Automap.Core.Job mJob;
		/// <summary>
		/// Name the job had when opened, or after the last successful rename. OK compares it with
		/// mJob.Name to detect a rename, and it is the key used for the JobManager lookup.
		/// </summary>
		private string mOrigJobName;
		private Infragistics.Win.UltraWinTabControl.UltraTabControl mTabControl;
		private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
		private System.Windows.Forms.ErrorProvider mErrorProvider;
		private Infragistics.Win.Misc.UltraButton mHelpButton;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		#endregion
		/// <summary>
		/// Default constructor required for Designer to work
		/// </summary>
		public JobEditorForm()
		{
			// With no job there are no pages and mJob stays null, so Dispose skips closing it.
			InitializeComponent();
		}

		/// <summary>
		/// constructor called to create a job editor
		/// </summary>
		/// <param name="job"></param>
		public JobEditorForm( SyveTia.Automap.Core.Job job )
		{
			InitializeComponent();
			mJob = job;
			// Captured before any page can edit job.Name.
			mOrigJobName = job.Name;

			//add a page to the tab control
			WizardPageBase page = new JobInfoWizardPage( job );
			AddPage( page );
			//add a page to the tab control
			page = new TargetsWizardPage( job );
			AddPage( page );
			// The files and target configuration pages exist only for stationery-based jobs.
			if( mJob.Info.IsStationeryBased )
			{
				page = new FilesWizardPage(job);
				AddPage(page);
				page = new TargetConfigurationPage(job);
				AddPage(page);
			}
			// The null check runs first so that Count is never read on a null collection.
			if( ( job.InlineDeploySettings != null ) &&
				( job.InlineDeploySettings.Count > 0 ) )
			{
				page = new DeployTargetsWizardPage(job);
				AddPage(page);
			}

			mTabControl.SelectedTabChanged += new SelectedTabChangedEventHandler(TabControl_SelectedTabChanged);

			string title = ResourceHelper.GetString(ResourceHelper.Strings.EditJobTitle);
			// The title resource is a format string that receives the job name as its first
			// argument.
			this.Text = String.Format(title, job.Name);

		}

		private void TabControl_SelectedTabChanged(object sender, SelectedTabChangedEventArgs e)
		{
			// Refreshes the deploy targets each time the target configuration tab becomes
			// selected, so it shows edits made on other tabs.
			TargetConfigurationPage targetConfigPage = (e.Tab != null) ? e.Tab.Tag as TargetConfigurationPage : null;
			if(targetConfigPage != null)
			{
				targetConfigPage.RefreshDeployTargets();
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}

				// The form closes the job it was given. Nulling the field stops a second Dispose
				// from closing it again.
				if( mJob != null )
				{
					mJob.Close();
					mJob = null;
				}
			}
			base.Dispose( disposing );
		}

		#region Design Methods

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(JobEditorForm));
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			this.mTabControl = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
			this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
			this.mErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			this.mHelpButton = new Infragistics.Win.Misc.UltraButton();
			((System.ComponentModel.ISupportInitialize)(this.mTabControl)).BeginInit();
			this.mTabControl.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.mErrorProvider)).BeginInit();
			this.SuspendLayout();
			// 
			// mCancelButton
			// 
			this.mCancelButton.CausesValidation = false;
			resources.ApplyResources(this.mCancelButton, "mCancelButton");
			// 
			// mOkButton
			// 
			resources.ApplyResources(this.mOkButton, "mOkButton");
			// 
			// mTabControl
			// 
			resources.ApplyResources(this.mTabControl, "mTabControl");
			this.mTabControl.Controls.Add(this.ultraTabSharedControlsPage1);
			this.mTabControl.Name = "mTabControl";
			this.mTabControl.SharedControlsPage = this.ultraTabSharedControlsPage1;
			this.mTabControl.SelectedTabChanging += new Infragistics.Win.UltraWinTabControl.SelectedTabChangingEventHandler(this.TabControl_SelectedTabChanging);
			// 
			// ultraTabSharedControlsPage1
			// 
			resources.ApplyResources(this.ultraTabSharedControlsPage1, "ultraTabSharedControlsPage1");
			this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
			// 
			// mErrorProvider
			// 
			this.mErrorProvider.ContainerControl = this;
			resources.ApplyResources(this.mErrorProvider, "mErrorProvider");
			// 
			// mHelpButton
			// 
			resources.ApplyResources(this.mHelpButton, "mHelpButton");
			appearance1.Image = resources.GetObject("appearance1.Image");
			appearance1.ImageHAlign = Infragistics.Win.HAlign.Center;
			appearance1.ImageVAlign = Infragistics.Win.VAlign.Middle;
			this.mHelpButton.Appearance = appearance1;
			this.mHelpButton.CausesValidation = false;
			this.mHelpButton.Name = "mHelpButton";
			this.mHelpButton.Click += new System.EventHandler(this.HelpButton_Click);
			// 
			// JobEditorForm
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.mHelpButton);
			this.Controls.Add(this.mTabControl);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "JobEditorForm";
			this.ShowIcon = true;
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.Help_Requested);
			this.Controls.SetChildIndex(this.mTabControl, 0);
			this.Controls.SetChildIndex(this.mOkButton, 0);
			this.Controls.SetChildIndex(this.mCancelButton, 0);
			this.Controls.SetChildIndex(this.mHelpButton, 0);
			((System.ComponentModel.ISupportInitialize)(this.mTabControl)).EndInit();
			this.mTabControl.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.mErrorProvider)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#region Method Overrides

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
						
			Util.LoadWindowSettings( this, "JobEditorForm" );

			// Selects the first visible tab and focuses its page. If the Tag is not a wizard page,
			// the tab page itself gets focus.
			if( mTabControl.VisibleTabs.Count > 0 )
			{
				mTabControl.VisibleTabs[0].Selected = true;
				WizardPageBase page = mTabControl.VisibleTabs[0].Tag as WizardPageBase;
				if( page != null )
				{
					page.Select();
				}
				else
				{
					mTabControl.VisibleTabs[0].TabPage.Select();
				}

			}
		}

		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			// Runs before base.OnClosing, so settings are saved even if closing is later
			// cancelled.
			Util.SaveWindowSettings( this, "JobEditorForm" );

			base.OnClosing(e);
		}
		#endregion

		#region Methods

		/// <summary>
		/// Add a page to the tabbed editor
		/// </summary>
		/// <param name="page"></param>
		public void AddPage( WizardPageBase page )
		{
			UltraTab tab = mTabControl.Tabs.Add();
			tab.Text = page.Title;
			tab.Tag = page;
			tab.TabPage.Controls.Add( page );
			tab.TabPage.TabIndex = 0;
			// The page sits at (2,2) and is 2 pixels smaller in each dimension than the tab page,
			// so a 400x300 tab page gives a 398x298 page. The four-sided anchor then stretches it
			// with the tab.
			page.Location = new Point( 2, 2 );
			page.Size = new Size( tab.TabPage.Size.Width - 2, tab.TabPage.Size.Height - 2 );
			page.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Top);
			page.BackColor = System.Drawing.Color.Transparent;
			page.TabIndex = 0;
		}

		#region Rename File Support
		private void RenameJob( string newName )
		{
			SyveTia.Automap.Core.JobManager manager = SyveTia.Automap.Core.JobManager.Manager;
			// The old entry is looked up under the original name before renaming, and its Path is
			// copied to the job only if the manager reports success.
			SyveTia.Automap.Core.JobInfo oldInfo = manager[mOrigJobName];
			if( manager.RenameJob( mOrigJobName, newName ) )
			{
				// A false result leaves mOrigJobName unchanged and throws nothing, so OK still
				// saves the job.
				mOrigJobName = newName;
				mJob.Path = oldInfo.Path;
			}
		}

		#endregion
		/// <summary>
		/// Override to perform data validation with user feedback.
		/// </summary>
		/// <returns>true if data is valid.</returns>
		protected override bool ValidateData()
		{
			// Only the selected page is validated. The result stays false when no tab is selected
			// or its Tag is not a wizard page.
			bool valid = false;

			// pass the event onto the current tab for validation
			UltraTab tab = mTabControl.SelectedTab;
			if( tab != null )
			{
				WizardPageBase page = tab.Tag as WizardPageBase;
				if( page != null )
				{
					valid = page.Validate( mErrorProvider );
				}
			}
			return valid;
		}


		/// <summary>
		/// Called when the user clicks ok
		/// </summary>
		/// <returns>true if the changes were accepted</returns>
		protected override bool OnOKClicked()
		{
			bool retVal = false;

			if( base.OnOKClicked() )
			{
				// if the user changed the job name
				// write the new name
				if( mOrigJobName != mJob.Name )
				{
					// The rename happens before the save. If it throws, an error message is shown
					// and false is returned without saving.
					try
					{
						RenameJob( mJob.Name );
					}
					catch( Exception exc )
					{
						string message = String.Format( "{0}\r\n{1}",
							ResourceHelper.GetErrorAlert( ResourceHelper.ErrorsAndAlerts.RenameFailed ), exc.Message );
						MessageBoxUtil.Show( this, message,
							MessageBoxButtons.OK, MessageBoxIcon.Error );
						return false;
					}
				}

				//save the job data
				mJob.Save();
				retVal = true;
			}

			return retVal;
		}

		/// <summary>
		/// Called when the user wants to close the form without changes
		/// </summary>
		/// <returns>true if the form should close</returns>
		protected override bool OnCancelClicked()
		{
			return base.OnCancelClicked();
		}

		private void TabControl_SelectedTabChanging(object sender, SelectedTabChangingEventArgs e)
		{
			// do nothing if jumping to the distribution tab
			if( ( e.Tab != null ) && ( e.Tab.Tag is DeployTargetsWizardPage ) )
			{
				return;
			}

			// else validate the current page
			UltraTab tab = mTabControl.SelectedTab;
			if( tab != null )
			{
				WizardPageBase page = tab.Tag as WizardPageBase;
				if( page != null )
				{
					// An invalid page cancels the tab switch and keeps the user on it, with errors
					// reported through mErrorProvider.
					e.Cancel = !page.Validate( mErrorProvider );
				}
			}
		}

		/// <summary>
		/// Display help for the selected topic
		/// </summary>
		/// <returns></returns>
		protected override bool DisplayHelp()
		{
			UltraTab t = mTabControl.SelectedTab;
			if( t == null || t.Tag == null )
				return false;
			WizardPageBase page = t.Tag as WizardPageBase;
			if( page == null )
				return false;

			// An unmatched page or inner tab leaves the topic empty, so no help opens, yet the
			// method still returns true. It returns false only when there is no selected page.
			string helptopic = string.Empty;
			if( page is JobInfoWizardPage )
			{
				if( mJob.Info.IsStationeryBased )
					helptopic = Help.Topics.StationeryInfo;
				else
					helptopic = Help.Topics.ProjectInfo;
			}
			else if( page is TargetsWizardPage )
			{
				if( mJob.Info.IsStationeryBased )
					helptopic = Help.Topics.StationeryTarget;
				else
					helptopic = Help.Topics.ProjectTarget;
			}
			else if( page is FilesWizardPage )
			{
				helptopic = Help.Topics.StationeryDocs;
			}
			else if( page is DeployTargetsWizardPage )
			{
				helptopic = Help.Topics.JobDeployTargets;
			}
			else if( page is TargetConfigurationPage )
			{
				// The target configuration page's selected inner tab name, matched exactly, picks
				// the topic.
				switch( ( ( TargetConfigurationPage )page ).SelectedTab )
				{
				case "Info":
					helptopic = Help.Topics.TargetConfigInfo;
					break;
				case "Conditions":
					helptopic = Help.Topics.TargetConfigConditions;
					break;
				case "Variables":
					helptopic = Help.Topics.TargetConfigVariables;
					break;
				case "Format Settings":
					helptopic = Help.Topics.TargetConfigSettings;
					break;
				case "Merge Settings":
					helptopic = Help.Topics.TargetConfigMerge;
					break;
				default:
					break;
				}
			}

			if( helptopic != string.Empty )
			{
				Help.ContextHelp( helptopic );
			}

			return true;
		}


		#region Event Handlers
		private void Help_Requested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
		{
			// Marking the event handled stops it from being passed on to parent controls.
			hlpevent.Handled = true;
			DisplayHelp();
		}

		#endregion
		#endregion

		private void HelpButton_Click(object sender, EventArgs e)
		{
			this.DisplayHelp();
		}
	}
}
