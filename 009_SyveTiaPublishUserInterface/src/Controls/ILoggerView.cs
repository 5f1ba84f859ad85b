/*
 * A view that takes a Logger and can be Reset; SynchronizeCommand attaches the project logger only
 * while synchronizing.
 */
using SyveTia.Common.Logging;

namespace SyveTia.Publish.UserInterface.Controls
{
	public interface ILoggerView
	{
		Logger Logger{ get; set; }

		void Reset();
	}
}
