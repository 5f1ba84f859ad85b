/*
 * Answers the Scan All and Scan Selected menu commands for a project window. GetCommandStatus
 * enables each key from the project, task queue and selection state, and Execute sends both keys
 * to ScanDocuments. ScanDocuments collects either every document or the current selection. It
 * copies the four scan flags onto a new ScanDocumentsTask and queues that task on the project's
 * task queue, so it returns before any scanning happens. When the task completes, the file manager
 * tree is refreshed on the window's thread.
 */
using System.Windows.Forms;
using SyveTia.Publish.UserInterface.Dialogs;
using SyveTia.Common.CommandManager;
using SyveTia.Publish.UserInterface.Controls;

namespace SyveTia.Publish.UserInterface.Commands
{
	internal class ScanCommands : ProjectWindowCommand
	{
		/// <summary>
		/// All four flags default to true and are copied onto the task when it is queued, so
		/// changing one affects only scans started afterwards.
		/// </summary>
		public bool ScanVariables { get { return mScanVariables; } set { mScanVariables = value; } }
		public bool ScanConditions { get { return mScanConditions; } set { mScanConditions = value; } }
		public bool ScanXrefs { get { return mScanXrefs; } set { mScanXrefs = value; } }
		public bool ScanStyles { get { return mScanStyles; } set { mScanStyles = value; } }
		bool mScanVariables = true;
		bool mScanConditions = true;
		bool mScanXrefs = true;
		bool mScanStyles = true;

		public ScanCommands( ProjectWindow projectWindow ) : base( projectWindow )
		{
		}	

		private void UpdateFileManagerTree()
		{
			// A selection manager that is not a FileManagerTree gets no node update after a scan.
			if ( ProjectWindow.DocumentSelectionManager is FileManagerTree )
			{
				( ProjectWindow.DocumentSelectionManager as FileManagerTree ).UpdateNodes();
			}
		}

		private void ScanDocuments( bool scanAll )
		{
			SyveTia.Publish.Core.Project.Documents.INodeCollection docs;

			SyveTia.Publish.Core.Project.Project project = Project;

			if ( scanAll )
			{
				docs = project.GroupManager.GetAllDocuments( false );
			}
			else
			{
				docs = ProjectWindow.DocumentSelectionManager.SelectedDocuments;
			}

			// The completion handler can run off the window's thread, so it routes the refresh
			// through Invoke, which blocks the calling thread until the tree has updated.
			SyveTia.Publish.Core.Tasks.ProjectTaskCompletedEventHandler completed = delegate( SyveTia.Publish.Core.Tasks.ProjectTaskCompletedEventArgs eventArgs )
			{
				if ( ProjectWindow.InvokeRequired )
				{
					UpdateFileManagerTreeDelegate updateFileManagerTreeDelegate = new UpdateFileManagerTreeDelegate( UpdateFileManagerTree );
					ProjectWindow.Invoke( updateFileManagerTreeDelegate );
				}
				else
				{
					UpdateFileManagerTree();
				}
			};

			// The task is bound to the active target read at this moment, so a later target change
			// does not affect it. SyncList is switched off for every scan started here.
			SyveTia.Publish.Core.Tasks.ScanDocumentsTask scanTask = new SyveTia.Publish.Core.Tasks.ScanDocumentsTask( project, ProjectWindow.ActiveTarget, docs, false );
			scanTask.SyncList = false;
			scanTask.ScanConditions = mScanConditions;
			scanTask.ScanStyles = mScanStyles;
			scanTask.ScanVariables = mScanVariables;
			scanTask.ScanXrefs = mScanXrefs;
			scanTask.Completed += completed;
			project.TaskQueue.QueueTask( scanTask );
		}
		#region ProjectWindow overrides

		public override string[] Commands 
		{
			get { return m_Commands; }
		}

		public override void GetCommandStatus( CommandStatusEventArgs eventArgs )
		{
			bool projectValid = ( Project != null );
			// The && short-circuit keeps TaskQueue from being read when there is no project.
			bool taskQueueBusy = ( projectValid && Project.TaskQueue.Busy );
			SyveTia.Publish.Core.Project.Target activeTarget = ( projectValid ? ProjectWindow.ActiveTarget : null );

			switch ( eventArgs.Key ) 
			{				
				case MenuItemKeys.ScanAll:
					// Scan All needs a loaded project, an idle task queue and an active target.
					eventArgs.Enabled = ( projectValid && !taskQueueBusy && activeTarget != null );
					return;
				case MenuItemKeys.ScanSelected:
				{
					bool enable = ( projectValid && !taskQueueBusy );

					if ( enable )
					{
						SyveTia.Publish.Core.Project.Documents.INodeCollection selectedDocuments = ProjectWindow.DocumentSelectionManager.SelectedDocuments;

						// Starts false, so an empty selection, or one with nothing scannable,
						// leaves the command disabled. It turns true at the first selected node
						// that is included in the active target and is either a group, or a
						// non-container document whose Process returns true for a non-null target.
						// For example, the selection [excluded document, included group] enables
						// it at the group.
						enable = false;

						foreach ( SyveTia.Publish.Core.Project.Documents.Node node in selectedDocuments )
						{
							if ( node.IsIncluded( ProjectWindow.ActiveTarget ) )
							{
								if ( node is SyveTia.Publish.Core.Project.Documents.Group )
								{
									enable = true;
									break;
								}
								else if ( node is SyveTia.Publish.Core.Project.Documents.Document && 
									!( node as SyveTia.Publish.Core.Project.Documents.Document).IsContainer &&
									ProjectWindow.ActiveTarget != null &&
									( node as SyveTia.Publish.Core.Project.Documents.Document).Process( ProjectWindow.ActiveTarget ) )
								{
									enable = true;
									break;
								}
							}
						}
					}

					eventArgs.Enabled = enable;
					return;
				}
			}
		}

		public override void Execute( ICommand command )
		{
			// Keys other than the two scan keys are ignored.
			switch ( command.Key )
			{			
				case MenuItemKeys.ScanAll:
					ScanDocuments( true );
					return;
				case MenuItemKeys.ScanSelected:
					ScanDocuments( false );
					return;
			}
		}
		#endregion

		/// <summary>
		/// Shared by all instances; these are the only keys this command reports status for and
		/// dispatches.
		/// </summary>
		private static string[] m_Commands = new string[] { MenuItemKeys.ScanAll, MenuItemKeys.ScanSelected };

		/// <summary>
		/// Lets UpdateFileManagerTree be passed to Control.Invoke.
		/// </summary>
		private delegate void UpdateFileManagerTreeDelegate();
	}
}
