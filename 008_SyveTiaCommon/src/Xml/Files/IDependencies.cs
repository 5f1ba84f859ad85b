/*
 * Contracts for a tracked file's dependency list and its entries; each entry holds a path,
 * checksum, group ID and document ID, points back to its owning list, and that list points back to
 * its owning IFile.
 */
using System.Collections.Generic;

namespace SyveTia.Common.Xml.Files {
    public interface IDependencies : System.Collections.Generic.IEnumerable<IDepends> {
        IFile Parent { get; }

        #region Properties: Count
        int Count { get; }
        #endregion

        #region Methods: Clear
        void Clear();
        #endregion

        #region Methods: AddDependency
        void AddDependency(string path, string checksum, string groupID, string documentID);
        #endregion

        /// <summary>
        /// Accepts any IDependencies implementation, unlike IDepends.SetTo below.
        /// </summary>
        void SetTo(IDependencies dependencies);                                

        bool UpToDate();
    }

    public interface IDepends {
        IDependencies Parent { get; }

        string Path { get; }

        string Checksum { get; }

        string GroupID { get; }

        string DocumentID { get; }

        /// <summary>
        /// Takes the concrete Depends class, so callers need that type rather than any IDepends.
        /// </summary>
        void SetTo(Depends depends);

        bool UpToDate();
    }
}
