/*
 * Handler signature for an element click in a web browser, taking a sender and the event args.
 */
namespace SyveTia.Publish.UserInterface.WebBrowser
{
	public delegate void ElementClickedEventHandler( object sender, ElementClickedEventArgs args );
}
