namespace SyveTia.License
{
    /// <summary>
    /// Provides access to details of a Server License.
    /// </summary>
    public class SyveTiaServerLicenseInfo : SyveTiaLicenseInfo
    {
        /// <summary>
        /// Adds nothing to SyveTiaLicenseInfo; server licences expose the same details.
        /// </summary>
        public SyveTiaServerLicenseInfo() : base() { }
    }
}
