/*
 * Contract for a licensed application: its ID, version and name, plugin name lookup, licensed,
 * evaluation and exec status, the license server URI, and its license and capability collections,
 * which can be reloaded from a key file.
 */
#pragma warning disable CS1591

namespace SyveTia.License
{
    using System;
    using SyveTia.Common.Logging;

    public interface ISyveTiaLicensedApplication
    {
        int ID { get; }
        int Version { get; }
        string ApplicationName { get; }
        string GetPluginName(int pluginID);

        bool Licensed { get; }

        bool EvaluationOnly();
        bool ExecAllowed();
        void DumpKeys();
        Uri LicenseServerUri { get; }
        ISyveTiaLicenseCollection GetCapabilitiesCollection();
        ISyveTiaLicenseCollection GetLicenseCollection();
        void UpdateLicenseCollection(string keyFilePath);
        void UpdateLicensed();
    }
}
