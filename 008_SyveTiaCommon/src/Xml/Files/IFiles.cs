/*
 * Defines a file catalog whose IFile entries are addressed by path string. It can be loaded from
 * and saved to text, exposed as an XPathDocument for XPath queries, and combined with another
 * catalog. SyncRoot gives callers an object to lock on when a catalog is shared between threads.
 */
using System;
using System.Collections.Generic;
using System.Xml.XPath;

namespace SyveTia.Common.Xml.Files {
    public interface IFiles : System.Collections.Generic.IEnumerable<IFile> {
        object SyncRoot { get; }

        Version Version { get; }

        #region Properties: Count
        int Count { get; }
        #endregion

        #region Accessors: this[index]
        /// <summary>
        /// Looks entries up by path, not by numeric position as the region name suggests.
        /// </summary>
        IFile this[string path] { get; }
        #endregion

        void Read(System.IO.TextReader reader);

        void Write(System.IO.TextWriter writer);

        XPathDocument SerializeToXPathDocument();

        #region Methods: Clear
        void Clear();
        #endregion

        #region Methods: Contains
        bool Contains(string path);
        #endregion

        #region Methods: AddFile
        /// <summary>
        /// Parameters follow the order of IFile's string properties; dependencies are not passed
        /// here but go through the entry's IDependencies.
        /// </summary>
        void AddFile(string path,
            string displayName,
            string type,
            string checksum,
            string projectchecksum,
            string groupID,
            string documentID,
            string pipeline,
            string actionchecksum,
            string category,
            string use,
            string deploy);
        #endregion

        #region Methods: RemoveFile
        void RemoveFile(string path);
        #endregion

        /// <summary>
        /// Takes the concrete Files class rather than any IFiles.
        /// </summary>
        void Merge(Files files);
    }
}
