/*
 * Exposes a loaded format: its info, URI mapper, capabilities, task groups and pipelines. It also
 * provides messages gathered while loading, the generate task, and a way to copy the format into a
 * stationery directory while skipping the given directory paths.
 */
using System;
using System.Collections.Generic;
using SyveTia.Common.Logging;
using SyveTia.Common.Xml.Resolver;

namespace SyveTia.Publish.Core.Format
{
	/// <summary>
	/// Interface defining a format.ini file used by the publisher.
	/// </summary>
	public interface IFormat
	{
		FormatInfo Info { get; }
		IUriMapper UriMapper{get;}
		ICapabilities Capabilities{get;}
		IFormatTaskGroupList TaskGroups{get;}
		IPipelines Pipelines{get;}
        List<string> LoadExceptionMessage { get; }
		IFormatTask GetGenerateTask();
		void CopyFormatToStationery(IProgress progress, string stationeryFormatDirectoryPath, params string[] ignoreDirectoryPaths);
	}
}
