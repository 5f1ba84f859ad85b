using System;
using SyveTia.Common;
using SyveTia.Common.Collections;
using SyveTia.Publish.Core.FormatTraitInfo;
using SyveTia.Publish.Core.Preview;
using SyveTia.Publish.Core.Project.Documents;

namespace SyveTia.Publish.Core.Services
{
	public interface IMessageService
	{
		bool Ask(string msg);
		/// <summary>
		/// Options are passed in and the chosen one comes back. Each option is its own flag, so they combine.
		/// </summary>
		MessageOption Ask(string msg, MessageOption options);
		void ShowError(string msg);
		void ShowWarning(string msg);
	}

	public interface IProjectConversionService
	{
		/// <summary>
		/// Called for a project that needs converting. Returns true to convert.
		/// </summary>
		bool AskConvert(string projectFile);
	}

	public interface IWorkspaceManager
	{
		/// <summary>
		/// Workspace path is derived from both the project path and its ID.
		/// </summary>
		string GetWorkspaceDirectoryPath(string projectPath, string projectID);
	}

	[Flags]
	public enum MessageOption
	{
		Yes = 1,
		No = 2,
		Cancel = 4,
		Retry = 8
	}

}
