/*
 * Declares one member, the integer ProductCode a license generator exposes.
 */
#pragma warning disable CS1591

namespace SyveTia.License
{
    using SyveTia.Common.Logging;

    public interface ISyveTiaLicenseGenerator
    {
        int ProductCode { get; }

    }
}
