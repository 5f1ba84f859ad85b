/*
 * An open document shown in a Control and identified by Key; Close returns a bool.
 */
namespace SyveTia.Publish.UserInterface
{
    public interface IDocumentUI
    {
        string Text { get; }
        string Path { get; }
        string Key { get; }
        System.Windows.Forms.Control Control { get; }
        void Focus();
        void Activate();

        bool Close();
    }
}
