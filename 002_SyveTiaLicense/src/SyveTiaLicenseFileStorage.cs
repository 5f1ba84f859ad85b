namespace SyveTia.License
{
    /// <summary>
    /// This class implements an ISyveTiaLicenseStorage that is based
    /// upon reading and writing to a file path.
    /// </summary>
    internal class SyveTiaLicenseFileStorage : ISyveTiaLicenseStorage
    {
        private string mFilePath = null;

        public SyveTiaLicenseFileStorage(string filePath)
        {
            mFilePath = filePath;
        }

        /// <summary>
        /// Each call opens a new session on the same path. The flag is true for reading and false
        /// for writing.
        /// </summary>
        public ISyveTiaLicenseSession ReadSession()
        {
            return new SyveTiaLicenseFileSession(true, mFilePath);
        }

        public ISyveTiaLicenseSession WriteSession()
        {
            return new SyveTiaLicenseFileSession(false, mFilePath);
        }
    }
}
