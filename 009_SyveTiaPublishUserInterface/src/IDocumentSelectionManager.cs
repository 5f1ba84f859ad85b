/*
 * Tracks which document tree nodes are selected, with add, remove and clear calls and a
 * SelectionChanged event. ScanCommands reads SelectedDocuments both to enable Scan Selected and to
 * choose what to scan.
 */
namespace SyveTia.Publish.UserInterface
{
    public interface IDocumentSelectionManager
    {
        SyveTia.Publish.Core.Project.Documents.INodeCollection CurrentSelection { get; }

        SyveTia.Publish.Core.Project.Documents.INodeCollection SelectedDocuments { get; }

        void Add(SyveTia.Publish.Core.Project.Documents.Node node);
        void Add(SyveTia.Publish.Core.Project.Documents.Node[] node);

        void Remove(SyveTia.Publish.Core.Project.Documents.Node node);

        event DocumentSelectionChangedEventHandler SelectionChanged;

        void Clear();
    }

    public delegate void DocumentSelectionChangedEventHandler(object sender, DocumentSelectionChangedEventArgs args);
}
