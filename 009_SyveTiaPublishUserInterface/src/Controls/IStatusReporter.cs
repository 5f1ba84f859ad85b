/*
 * Reporters raise StatusChanged, passing the changed Component as the sender.
 */
using System.ComponentModel;
namespace SyveTia.Publish.UserInterface.Controls
{
	public delegate void StatusChangedHandler( Component sender, StatusChangedEventArgs args );

	public interface IStatusReporter
	{
		event StatusChangedHandler StatusChanged;
	}
}
