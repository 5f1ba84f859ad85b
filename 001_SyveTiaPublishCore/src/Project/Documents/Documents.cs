/*
 * Declares IDocument, a project-tree node that adds a file Path and Type, a DocumentID, an IGroup
 * from this namespace and a per-FormatTarget entry point to INode. It also defines the numeric IDs
 * 0 to 2 for its Path, Group and Feature properties.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using SyveTia.Common;
using SyveTia.Common.Logging;
using SyveTia.Publish.Core.Reports;
using SyveTia.Publish.Core.Services;
using SyveTia.Publish.Core.Tasks;

namespace SyveTia.Publish.Core.Project.Documents
{
	#region Interfaces
	public interface IDocument : INode
	{
		// Properties
		bool Exists { get; }
		bool IsContainer { get; }
		string Path { get; set; }
		string Type { get; set; }
		string DocumentID { get; }
		bool IsGenerating { get; }
		IGroup Group { get; }

		// Methods
		void ClearOverrides();
		string GetEntryPoint(FormatTarget formatTarget);
	}
	#endregion

	#region Enumerations
	public enum DocumentPropertyID
	{
		Path = 0,
		Group = 1,
		Feature = 2,
	}
	#endregion
}
