/*
 * Work run by a progress dialog, given the IProgress to report through.
 */
using SyveTia.Common.Logging;

namespace SyveTia.Publish.UserInterface.Dialogs
{
	public delegate void Callback( IProgress progress );
}
