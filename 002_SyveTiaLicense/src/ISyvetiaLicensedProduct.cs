/*
 * Contract for a licensed product: its owning application, two names, plugin ID and version, and
 * Validate, which returns whether the product passes.
 */
#pragma warning disable CS1591

namespace SyveTia.License
{
    using SyveTia.License;
    using SyveTia.Common.Windows;
    using SyveTia.Common.Util;
    using SyveTia.License.Resources;
    using SyveTia.Common.Logging;
    using LicenseClient = SyveTia.License.Client.Client;
    using LicenseProtocol = SyveTia.License.Client.Protocol;

    public interface ISyveTiaLicensedProduct
    {
        ISyveTiaLicensedApplication Application { get; }
        string Name { get; }
        string ProductName { get; }
        int PluginID { get; }
        int PluginVersion { get; }
        bool Validate();
    }
}
