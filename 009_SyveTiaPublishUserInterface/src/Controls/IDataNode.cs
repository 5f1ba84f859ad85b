/*
 * A node whose data is refreshed either by itself or from a FilesInfoSearcher.
 */
using SyveTia.Publish.Core.Files;

namespace SyveTia.Publish.UserInterface.Controls
{
	interface IDataNode
	{
		void UpdateData( FilesInfoSearcher searcher );

		void UpdateData();
	}
}
