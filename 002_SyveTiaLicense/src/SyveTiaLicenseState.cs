#pragma warning disable CS1591

namespace SyveTia.License
{
    /// <summary>
    /// Declaration order sets the values: Licensed is 0 and NotLicensed is 3.
    /// </summary>
    public enum SyveTiaLicenseState
    {
        Licensed,                    // authorized user of full version
        LicensedEvaluation,          // authorized user of evaluation version
        NotLicensedForVersion,       // the license is for a different version
        NotLicensed,                 // not authorized user of full version,
        // or some error in reading the license keys
    }
}
