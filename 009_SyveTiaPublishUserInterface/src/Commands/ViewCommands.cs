/*
 * Handles the view commands of the project window: the start page and a set of folders opened in
 * the shell. The start page is a single MDI form created on demand, moved to the front of the
 * first tab group once shown, and forgotten when closed. Its visibility at window close is stored
 * in GuiPreferences. Folder commands build a path from the project file's directory or the active
 * target, create the folder where needed, and open it with ShellOpen.Start.
 */
using Infragistics.Win.UltraWinTabbedMdi;
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using SyveTia.Common;
using SyveTia.Common.CommandManager;
using SyveTia.Publish.Core.Common;
using SyveTia.Publish.UserInterface.Controls;
using SyveTia.Publish.UserInterface.Dialogs;
using SyveTia.Publish.Core;
using SyveTia.Publish.UserInterface.Resources;

namespace SyveTia.Publish.UserInterface.Commands
{
	internal class ViewCommands : ProjectWindowCommand
	{
		private static string[] m_Commands = new string []
		{
			"Start Page",
			"Baggage Files",
			"View Output Directory",
			"ProjectDirectory",
			"LogDirectory",
			"DataDirectory",
			"FormatOverrideDirectory",
			"TargetOverrideDirectory"
		};
		

		private Form m_StartPageForm = null;

		#region Constructor

		public ViewCommands(ProjectWindow projectWindow) : base(projectWindow)
		{
			// Subscribed so the start page's visibility is recorded as a preference when the
			// window closes.
			projectWindow.Closing += new CancelEventHandler(ProjectWindowClosing);			
		}

		private void StartPageForm_Shown(object sender, EventArgs e)
		{
			try
			{
				// Looks only at the first tab group; with a single tab there is nothing to
				// reorder.
				MdiTabsCollection tabs = ProjectWindow.MdiManager.TabGroups[0].Tabs;
				if (tabs.Count > 1)
				{
					MdiTab startPageTab = null;
					foreach (MdiTab tab in tabs)
					{
						if (tab.Form == m_StartPageForm)
							startPageTab = tab;
					}
					// The start page tab is placed before whatever tab is currently first, so it
					// ends up at index 0.
					if (startPageTab != null && startPageTab.Index != 0)
					{
						MdiTab firstDocumentTab = tabs[0];
						startPageTab.Reposition(firstDocumentTab, MdiTabPosition.Before);
					}
				}
			       }
            catch
            {
                // No harm done here, just leave the StartPageTab where it is
            }
            // Unsubscribing makes the reorder a one-time step for this form; a new delegate for
            // the same method and target removes the existing one.
            m_StartPageForm.Shown -= new EventHandler(StartPageForm_Shown);
		}

		#endregion

		#region Start page commands

		private void DisplayStartPage()
		{
			// Only one start page form exists at a time; a second request just activates it.
			if (m_StartPageForm == null)
			{
				StartPagePanel startPagePanel = new StartPagePanel(ProjectWindow);

				m_StartPageForm = new Form();
				m_StartPageForm.Closed += new EventHandler(StartPageForm_Closed);
				m_StartPageForm.MdiParent = ProjectWindow;
				m_StartPageForm.Controls.Add(startPagePanel);
				m_StartPageForm.Site = ProjectWindow;
				startPagePanel.Dock = DockStyle.Fill;
				m_StartPageForm.Text = startPagePanel.DisplayText;
				// Subscribed before Show so that the reorder handler runs on the first Shown
				// event.
				m_StartPageForm.Shown += new EventHandler(StartPageForm_Shown);
                m_StartPageForm.Show();
			}
			else
			{
				m_StartPageForm.Activate();
			}
		}

		private void ProjectWindowClosing(object sender, System.EventArgs e)
		{
			GuiPreferences.DisplayStartPage = m_StartPageForm!=null && m_StartPageForm.Visible;
		}

		private void StartPageForm_Closed(object sender, System.EventArgs e)
		{
			// Clearing the field lets the next Start Page command build a new form, and makes the
			// preference recorded at window close false.
			m_StartPageForm = null;
		}
		#endregion

		#region ViewTargetOutputDirectory

		private bool OutputDirectoryExists
		{
			get 
			{
				bool outputDirExists = false;

				if (Project != null)
				{
					var formatTarget = ProjectWindow.ActiveTarget;
					if (formatTarget != null)
					{
                        // Checked on every status query, so the command is enabled only while the
                        // active target's output folder exists on disk.
                        outputDirExists = LongPathIO.DirectoryExists(formatTarget.OutputPath);
					}
				}
				return outputDirExists;
			}
		}

		private void ViewTargetOutputDirectory()
		{
			// Unlike the override, log and data folders, the output and user files folders are
			// never created here; if the folder is missing, nothing opens.
			if (OutputDirectoryExists)
			{
				SyveTia.Common.Windows.ShellOpen.Start(ProjectWindow.ActiveTarget.OutputPath);
			}
		}
		#endregion

		#region ViewUserFiles
		
		private bool UserFilesExist
		{
			get 
			{
				return (Project != null) &&
					   LongPathIO.DirectoryExists(Project.UserFilesDirectory);								
			}
		}
		private void DisplayUserFiles()
		{
			if (UserFilesExist)
			{
				SyveTia.Common.Windows.ShellOpen.Start(Project.UserFilesDirectory);
			}
		}

		#endregion

		#region ViewFormatOverrideDirectory

		private void DisplayFormatOverrideDirectory()
		{
			if (ProjectWindow.ActiveTarget == null)
				return;
			// The path is the project file's directory, then the formats folder name, then the
			// active target's format name, so all targets sharing a format share this folder.
			string path = System.IO.Path.Combine(System.IO.Path.Combine(
						  FileUtil.GetDirectoryName(Project.Path),
						  Globals.FormatsFolderName),
					  	  ProjectWindow.ActiveTarget.Format.Info.Name);

			if (!LongPathIO.DirectoryExists(path))
			{
				LongPathIO.CreateDirectory(path);
			}
			SyveTia.Common.Windows.ShellOpen.Start(path);
		}
		#endregion
		#region ViewTargetOverrideDirectory

		private void DisplayTargetOverrideDirectory()
		{
			if (ProjectWindow.ActiveTarget == null)
				return;
			// Same layout as the format folder, but keyed by the active target's name under the
			// targets folder, so each target gets its own folder.
			string path = System.IO.Path.Combine(System.IO.Path.Combine(
						  FileUtil.GetDirectoryName(Project.Path),
						  Globals.TargetsFolderName),
						  ProjectWindow.ActiveTarget.Name);

			if (!LongPathIO.DirectoryExists(path))
			{
				LongPathIO.CreateDirectory(path);
			}
			SyveTia.Common.Windows.ShellOpen.Start(path);
		}
		#endregion
		#region ViewProjectDirectory

		private void DisplayProjectDirectory()
		{
			// Needs a loaded project, which the ProjectDirectory status requires; unlike the other
			// folders, this one is not created if missing.
			string path = FileUtil.GetDirectoryName(Project.Path);
			if (LongPathIO.DirectoryExists(path))
			{
				SyveTia.Common.Windows.ShellOpen.Start(path);
			}
		}

		#endregion
		#region ViewTargetLogDirectory
		private void ViewTargetLogDirectory()
		{
			if (ProjectWindow.ActiveTarget == null)
				return;
			// A log folder for each target sits beside the project file, under the logs folder,
			// and is named after the active target.
			string path = System.IO.Path.Combine(	
									System.IO.Path.Combine (
										FileUtil.GetDirectoryName(Project.Path),
										Globals.LogsFolderName),
									  ProjectWindow.ActiveTarget.Name);

			if (!LongPathIO.DirectoryExists(path))
			{
				LongPathIO.CreateDirectory(path);
			}
			SyveTia.Common.Windows.ShellOpen.Start(path);
		}

		#endregion
		#region ViewDataDirectory
		private void DisplayDataDirectory()
		{
			if (ProjectWindow.ActiveTarget == null)
				return;
			// Uses the target's own DataDirectory as it stands, not a path built from the project
			// file.
			string path = ProjectWindow.ActiveTarget.DataDirectory;
			if (!LongPathIO.DirectoryExists(path))
			{
				LongPathIO.CreateDirectory(path);
			}
			SyveTia.Common.Windows.ShellOpen.Start(path);
		}
		#endregion
		#region ICommandInvoker Implementation

		public override string[] Commands
		{
			get
			{				
				return m_Commands;
			}
		}

		public override void GetCommandStatus(CommandStatusEventArgs eventArgs)
		{
			switch (eventArgs.Key)
			{
				case "Start Page":
					eventArgs.Enabled = true;
					break;
				case "Baggage Files":
					eventArgs.Enabled = UserFilesExist;
					break;
				case "View Output Directory":
					eventArgs.Enabled = OutputDirectoryExists;
					break;
				// These commands need only a loaded project, not an active target; with no target,
				// their handlers return without doing anything.
				case "FormatOverrideDirectory":
					eventArgs.Enabled = (Project != null);
					break;
				case "TargetOverrideDirectory":
					eventArgs.Enabled = (Project != null);
					break;
				case "ProjectDirectory":
					eventArgs.Enabled = (Project != null);
					break;
				case "LogDirectory":
					eventArgs.Enabled = (Project != null);
					break;
				case "DataDirectory":
					eventArgs.Enabled = (Project != null);
					break;
				// Keys this invoker does not own leave Enabled unchanged.
				default:
					break;
			}
		}

		public override void Execute(ICommand command)
		{
			switch (command.Key)
			{
				case "Start Page":
					DisplayStartPage();
					break;
				case "Baggage Files":
					DisplayUserFiles();
					break;
				case "View Output Directory":
					ViewTargetOutputDirectory();
					break;
				case "FormatOverrideDirectory":
					DisplayFormatOverrideDirectory();
					break;
				case "TargetOverrideDirectory":
					DisplayTargetOverrideDirectory();
					break;
				case "ProjectDirectory":
					DisplayProjectDirectory();
					break;
				case "LogDirectory":
					ViewTargetLogDirectory();
					break;
				case "DataDirectory":
					DisplayDataDirectory();
					break;
				default:
					break;
			}
		}

		#endregion
	}
}
