/*
 * Read-only view of one license key: its name and value, expiry, temporary and validity flags, the
 * application and plugin IDs and versions it covers, a license count, platform and feature flags,
 * plus GenerateKey returning a key string.
 */
#pragma warning disable CS1591

namespace SyveTia.License
{
    using System;

    public interface ISyveTiaLicense
    {
        string KeyName { get; }
        string KeyValue { get; }
        DateTime ExpirationDate { get; }
        bool IsTemporary { get; }
        bool IsExpired { get; }
        bool IsValid { get; }
        int ApplicationID { get; }
        int PluginID { get; }
        int ApplicationVersionNumber { get; }
        int PluginVersionNumber { get; }
        bool IsSingleUser { get; }
        bool IsEvaluationKey { get; }
        bool IsExecAllowed { get; }
        bool IsUnlimitedKey { get; }
        int LicenseCount { get; }
        int Platform { get; }

        string GenerateKey();
    }
}
