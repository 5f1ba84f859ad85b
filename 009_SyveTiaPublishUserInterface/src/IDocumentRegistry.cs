/*
 * Describes an enumerable registry of open document UIs, keyed by string and tied to a project
 * window. Its add and remove events use a handler that takes only the event args. The close
 * methods and Remove return a bool.
 */
using System.Collections;

using SyveTia.Publish.UserInterface.Dialogs;
using SyveTia.Publish.Core;
using SyveTia.Publish.Core.Project;
using SyveTia.Common;
using System.Collections.Generic;

namespace SyveTia.Publish.UserInterface
{
	public delegate void DocumentRegistryEventHandler( DocumentRegistryEventArgs args );

	public interface IDocumentRegistry : System.Collections.Generic.IEnumerable<IDocumentUI>
	{
		IProjectWindow ProjectWindow { get; }
		IDocumentUI this[ string docKey ] { get; }

		event DocumentRegistryEventHandler DocumentAdded;
		event DocumentRegistryEventHandler DocumentRemoved;

		bool ContainsKey( string documentID );
		bool CloseAllDocuments();
		bool CloseCustomizationWindows();

		void Add( IDocumentUI item );

		bool Contains( IDocumentUI item );

		int Count { get; }

		bool Remove( IDocumentUI item );
	}
}
