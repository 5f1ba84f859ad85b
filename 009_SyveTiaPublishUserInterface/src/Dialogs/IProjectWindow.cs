/*
 * Describes a window hosting one Project, with its active format target, command manager and open
 * documents. It has events for project changes, target changes and closing, and service lookup
 * through IServiceProvider.
 */
using System;

using SyveTia.Publish.Core.Project;
using SyveTia.Common.CommandManager;

namespace SyveTia.Publish.UserInterface.Dialogs
{	
	public interface IProjectWindow : IServiceProvider
	{
		Project Project { get; }
		FormatTarget ActiveTarget { get; set; }
		SyveTia.Common.CommandManager.ICommandManager CommandManager { get; }		
		DocumentRegistry Documents { get; }
		String Text { get; }
		
		event EventHandler ProjectChanging;
		event EventHandler ProjectChanged;
		event TargetEventHandler ActiveTargetChanged;
		event EventHandler Closed;

		bool CanHost( Project project );
		void Activate();
		void Close();
		void HandleFormatVersion();
	}
}
