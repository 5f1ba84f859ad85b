/*
 * Describes one catalogued file: path, display name, type, several checksums, IDs, pipeline and
 * deployment fields, its dependency list, and the IFiles collection that owns it.
 */
namespace SyveTia.Common.Xml.Files {
    public interface IFile {
        IFiles Parent { get; }

        string Path { get; }

        string DisplayName { get; }

        string Type { get; }

        string Checksum { get; }
        string ProjectChecksum { get; }

        string GroupID { get; }

        string DocumentID { get; }

        string Pipeline { get; }

        string ActionChecksum { get; }

        string Category { get; }

        string Use { get; }
        string Deploy { get; }

        IDependencies Dependencies { get; }

        /// <summary>
        /// The caller passes its project checksum, group ID, document ID and action checksum; the
        /// file's own Checksum is not a parameter.
        /// </summary>
        bool UpToDate(string projectchecksum, string groupID, string documentID, string actionchecksum);

        void SetTo(File file);
    }
}
