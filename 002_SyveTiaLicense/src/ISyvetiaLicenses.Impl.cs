/*
 * Enumerable set of licenses. Licenses and capabilities are added per application from a key name
 * and value, and removed one at a time by value or all at once. GetLicense looks one up by
 * application and plugin ID and version. Licensed, EvaluationOnly and ExecAllowed are queried per
 * application ID and version, and Licensed also takes a capabilities collection.
 */
#pragma warning disable CS1591

namespace SyveTia.License
{
    using System.Collections.Generic;
    using SyveTia.Common.Logging;
    using SyveTia.Common.Util;
    using SyveTia.License.Resources;

    public interface ISyveTiaLicenseCollection : IEnumerable<ISyveTiaLicense>
    {
        int Count { get; }
        void RemoveAll();
        void AddLicense(ISyveTiaLicensedApplication application, string keyName, string keyValue);
        void AddCapability(ISyveTiaLicensedApplication application, string keyName, string keyValue);
        void RemoveLicense(string keyValue);
        ISyveTiaLicense GetLicense(int applicationID, int applicationVersion, int pluginID, int pluginVersion);
        bool Licensed(int applicationID, int applicationVersion, ISyveTiaLicenseCollection capabilities);
        bool EvaluationOnly(int applicationID, int applicationVersion);
        bool ExecAllowed(int applicationID, int applicationVersion);
    }
}
