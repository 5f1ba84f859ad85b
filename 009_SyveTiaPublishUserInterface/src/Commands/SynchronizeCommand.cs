/*
 * Synchronizes a project window's project with a stationery file. Execute opens a file dialog
 * filtered by StationeryFilter and passes the chosen file to SynchronizeProject.
 * SynchronizeProject shows a progress dialog that cannot be cancelled; its callback synchronizes
 * the project and then restores the active target. LoggerView gets the project's logger only while
 * the dialog is shown, and any Exception the dialog reports appears in an error box.
 */
using System;
using System.Text;
using System.Windows.Forms;

using SyveTia.Publish.Core.Project;
using SyveTia.Common.Logging;
using SyveTia.Common.CommandManager;
using SyveTia.Common.WinUI;

using SyveTia.Publish.UserInterface.Controls;
using SyveTia.Publish.UserInterface.Dialogs;
using SyveTia.Publish.Core.Project.Synchronization;
using SyveTia.Publish.Core.Resources;


namespace SyveTia.Publish.UserInterface.Commands
{
	public class SynchronizeCommand : ProjectWindowCommand
	{
		ILoggerView m_LogView;

		/// <summary>
		/// SynchronizeProject calls Reset and sets Logger on this view with no null check, so it
		/// must be assigned before synchronizing.
		/// </summary>
		public ILoggerView LoggerView
		{
			get
			{
				return m_LogView;
			}
			set
			{
				m_LogView = value;
			}
		}

		string m_Filter = string.Empty;
		/// <summary>
		/// Assigned to OpenFileDialog.Filter, so it must use the description|pattern pairs that
		/// dialog expects; FilterIndex 1 selects the first pair.
		/// </summary>
		public string StationeryFilter
		{
			get
			{
				return m_Filter;
			}
			set
			{
				m_Filter = value;
			}
		}

		public SynchronizeCommand( ProjectWindow window ) : base( window )
		{
		}

		private string[] m_Commands = new string[] { MenuItemKeys.SyncStationery };

		void Sync()
		{
			using( OpenFileDialog dlg = new OpenFileDialog() ) 
			{
				dlg.Filter = m_Filter;
				dlg.FilterIndex = 1;

				// Cancelling the file dialog leaves the project untouched.
				if ( dlg.ShowDialog() == DialogResult.OK ) 
				{
					string stationeryFile = dlg.FileName;
					SynchronizeProject( stationeryFile );
				}
			}
		}

		public void SynchronizeProject( string stationeryFile )
		{
			using ( ProgressDialog dlg = new ProgressDialog() ) 
			{
				m_LogView.Reset();
				m_LogView.Logger = Project.Logger;
				dlg.SupportsCancelling = false;
				dlg.Callback += new Callback( delegate( IProgress progress ) 
					{
						SyveTia.Publish.Core.Project.TargetID tid;

						// The active target's ID is captured before synchronizing so the same
						// target can be chosen again afterwards; with no active target, an ID
						// built from an empty string is used.
						if ( ProjectWindow.ActiveTarget != null )
							tid = ( ProjectWindow.ActiveTarget as Target ).TargetID;
						else
							tid = new SyveTia.Publish.Core.Project.TargetID( String.Empty );

						ProjectWindow.Project.Synchronize( stationeryFile, new ProjectSynchronizationSettings(), progress );

						// ActiveTarget is cleared first, then set to the target with the saved ID
						// if it still exists, otherwise to the first format target, otherwise left
						// null. For example, if target A was removed and B and C remain, B becomes
						// active.
						ProjectWindow.ActiveTarget = null;

						if ( !ProjectWindow.Project.TargetManager.FormatTargets.ContainsKey( tid ) )
						{
							if ( ProjectWindow.Project.TargetManager.FormatTargets.Count > 0 )
								ProjectWindow.ActiveTarget = ProjectWindow.Project.TargetManager.FormatTargets[ 0 ];
						}
						else
							ProjectWindow.ActiveTarget = ProjectWindow.Project.TargetManager.FormatTargets[ tid ];
					} 
				);

				dlg.ShowDialog();

				// The logger stays attached only for the dialog's lifetime.
				m_LogView.Logger = null;

				// The message shows the SynchronizationFailed text, a blank line, then the
				// exception's message.
				if ( dlg.Error != null && dlg.Error is Exception ) 
				{
					Exception exception = dlg.Error as Exception;
					StringBuilder msg = new StringBuilder();
					msg.Append( ErrorStrings.SynchronizationFailed );
					msg.Append( Environment.NewLine );
					msg.Append( Environment.NewLine );
					msg.Append( exception.Message );
					MessageBoxUtil.Show( msg.ToString(), MessageBoxButtons.OK, MessageBoxIcon.Error );
				}
			}
		}

		public override string[] Commands 
		{
			get { return m_Commands; }
		}

		public override void GetCommandStatus( CommandStatusEventArgs eventArgs )
		{
			switch ( eventArgs.Key ) 
			{
				case MenuItemKeys.SyncStationery:
					// Enabled whenever a project is loaded, whatever the state of the task queue.
					eventArgs.Enabled = ( this.Project != null );
					return;
			}
		}
		// Syncronize the project's stationery files.
		public override void Execute( ICommand command )
		{
			switch ( command.Key ) 
			{			
				case MenuItemKeys.SyncStationery:
					Sync();
					return;
			}
		}
	}
}
