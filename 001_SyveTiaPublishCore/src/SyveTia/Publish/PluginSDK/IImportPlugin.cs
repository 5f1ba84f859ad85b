/*
 * Import plugin contract: a MenuText label, Initialize with an IServiceProvider, ShowSettings,
 * ShowHelp and Import; all but ShowHelp return a bool.
 */
using System;
using SyveTia.Common.Logging;
using SyveTia.Publish.Core;
using SyveTia.Publish.Core.Project;
using SyveTia.Publish.Core.Services;

namespace SyveTia.Publish.PluginSDK
{
	public interface IImportPlugin : IDisposable
	{
		string MenuText { get; }

		bool Initialize(IServiceProvider provider);
		bool ShowSettings();
		void ShowHelp();
		bool Import();
	}
}
