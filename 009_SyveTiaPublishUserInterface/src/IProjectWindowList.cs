/*
 * An enumerable list of project windows that can be looked up by position, by path string or by
 * the Project they host.
 */
using System.Collections.Generic;

using SyveTia.Publish.UserInterface.Dialogs;

namespace SyveTia.Publish.UserInterface
{
	public interface IProjectWindowList : IEnumerable<IProjectWindow>
	{
		int Count { get; }
		IProjectWindow this[ int index ] { get; }
		IProjectWindow this[ string path ] { get; }
		IProjectWindow this[ SyveTia.Publish.Core.Project.Project project ] { get; }
	}
}
