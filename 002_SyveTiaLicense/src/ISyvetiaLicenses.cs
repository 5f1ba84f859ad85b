#pragma warning disable CS1591

namespace SyveTia.License
{
    using System;
    using System.IO;
    using SyveTia.Common.Logging;

    /// <summary>
    /// Owns a reader and writer over license storage and must be disposed or closed after use.
    /// </summary>
    internal interface ISyveTiaLicenseSession : IDisposable
    {
        System.IO.TextReader Reader { get; }
        System.IO.TextWriter Writer { get; }

        void Close();
    }

    /// <summary>
    /// NOTE: Once an interface is published, it cannot be changed (unless we are willing to move to a new namespace
    /// name.) 
    /// This is required for discovery of the Licensing DLL via reflection and LoadLibrary().
    /// </summary>
    internal interface ISyveTiaLicenseStorage
    {
        /// <summary>
        /// Each call returns a new session that the caller owns.
        /// </summary>
        ISyveTiaLicenseSession ReadSession();
        ISyveTiaLicenseSession WriteSession();
    }
}
