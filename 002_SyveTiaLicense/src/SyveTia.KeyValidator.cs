using System;
using System.Security;
using System.Threading;
using System.Management;
using System.ComponentModel;
using Microsoft.Win32;

namespace SyveTia.License
{
    /// <summary>
    /// RuntimeLicense is a class that extends the base License class.
    /// It allows a designer to choose what to do at run-time when the license is not valid.
    /// </summary>
    public class RuntimeLicense : System.ComponentModel.License
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="type">Type</param>
        /// <param name="license">ISyveTiaLicense</param>
        public RuntimeLicense(Type type, ISyveTiaLicense license)
        {
            if (type == null)
            {
                throw new ArgumentNullException("type", "Invalid Type Reference!");
            }
            mType = type;
            mSyveTiaLicense = license;
        }

        /// <summary>
        /// IsEvaluationKey gets the value if the license is evaluation key or not.
        /// </summary>
        public bool IsEvaluationKey
        {
            get
            {
                // Reading this needs a non-null license from the constructor, which checks only
                // type.
                return mSyveTiaLicense.IsEvaluationKey;
            }
        }

        /// <summary>
        /// IsTemporary gets the value if the license is temporary or not.
        /// </summary>
        public bool IsTemporary
        {
            get
            {
                return mSyveTiaLicense.IsTemporary;
            }
        }

        /// <summary>
        /// Creates a string identifier used by the host to
        /// validate the license.
        /// </summary>
        /// <remarks>
        /// The host will match this string identifier to the host-based
        /// and component-based lock keys when deciding whether to
        /// instance the component.
        /// </remarks>
        public override string LicenseKey
        {
            get
            {
                return mType.GUID.ToString();
            }
        }

        /// <summary>
        /// Dispose the run-time license
        /// </summary>
        public override void Dispose()
        {
        }

        private Type mType;
        private ISyveTiaLicense mSyveTiaLicense;
    }

    /// <summary>
    /// SyveTiaCapability
    /// </summary>
    public class SyveTiaCapability
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="appID">The application ID</param>
        /// <param name="appVersion">The application version</param>
        /// <param name="pluginID">The plugin ID</param>
        /// <param name="pluginVersion">The plugin version</param>
        public SyveTiaCapability(int appID, int appVersion, int pluginID, int pluginVersion)
        {
            mAppID = appID;
            mAppVersion = appVersion;
            mPluginID = pluginID;
            mPluginVersion = pluginVersion;
            mKeyValue = string.Empty;
            // Example: appID 7, pluginID 3, appVersion 2, pluginVersion 14 gives
            // "8000-0703-CP00-0000-0000-0000-0000". {0:00} pads to two digits but does not
            // truncate, so IDs of 100 or more lengthen the second group.
            mKeyValue = string.Format("8000-{0:00}{1:00}-{2}{3}00-0000-0000-0000-0000", new object[] { this.mAppID, this.mPluginID, this.IntToAlphaChar1(this.mAppVersion), this.IntToAlphaChar1(this.mPluginVersion) });
        }


        /// <summary>
        /// AppID
        /// </summary>
        public int AppID { get { return mAppID; } }

        /// <summary>
        /// AppVersion
        /// </summary>
        public int AppVersion { get { return mAppVersion; } }


        /// <summary>
        /// PluginID
        /// </summary>
        public int PluginID { get { return mPluginID; } }

        /// <summary>
        /// PluginVersion
        /// </summary>
        public int PluginVersion { get { return mPluginVersion; } }

        /// <summary>
        /// The capability key value
        /// </summary>
        public string KeyValue { get { return mKeyValue; } }

        #region Private Methods

        // converts an int to a uppercase alpha character
        private char IntToAlphaChar1(int intValue)
        {
            // Mapping: 0..13 give 'A'..'N', 14 gives 'P', 15 gives 'Q'. Any value outside 0..15,
            // negatives included, stays 'A', the same as 0.
            char charValue = 'A';
            if ((intValue >= 0) && (intValue <= 15))
            {
                if (intValue >= 14)
                    charValue = (char)(intValue + 66); // skip 'O' so it is not confused with zero
                else
                    charValue = (char)(intValue + 65);
            }
            return charValue;
        }

        #endregion

        private int mAppID;
        private int mAppVersion;
        private int mPluginID;
        private int mPluginVersion;
        private string mKeyValue;
    }

    #region MachineIdentity

    /// <summary>
    /// Supplies a stable, 64-bit-view, per-machine anchor for the machine-bound
    /// license key. Returns null when no anchor can be resolved; the caller decides.
    /// </summary>
    internal static class MachineIdentity
    {
        public const string AnchorNamespace = "SyveTia.MachineID.v2";

        // Up to WmiAttemptCount WMI reads per tier, with a fixed pause between them.
        private const int WmiAttemptCount = 3;
        /// <summary>
        /// The pause runs only between attempts, so one tier that fails every time waits twice: 500
        /// ms plus the query time.
        /// </summary>
        private const int WmiRetryDelayMs = 250;

        /// <summary>
        /// Source the most recent <see cref="GetAnchor"/> call resolved to: the
        /// human-readable name of the first tier that yielded a usable value, or a
        /// diagnostic string when no tier anchored.
        /// </summary>
        internal static string LastAnchorSource = null;

        /// <summary>
        /// Returns the identity anchor: the first usable value from the fallback
        /// chain below, or null when no tier yields one. Records the adopted source
        /// in <see cref="LastAnchorSource"/>.
        /// </summary>
        /// <remarks>
        /// On Linux, which has neither WMI nor a machine registry, the only tier is
        /// the systemd machine ID (/etc/machine-id).
        ///
        /// Fallback chain elsewhere, in order:
        ///
        /// 1. SMBIOS UUID (Win32_ComputerSystemProduct.UUID).
        /// 2. Motherboard baseboard serial (Win32_BaseBoard.SerialNumber).
        /// 3. Cryptography MachineGuid (HKLM\SOFTWARE\Microsoft\Cryptography).
        /// 4. Legacy SyveTia registry GUID (HKLM\SOFTWARE\SyveTia MachineID).
        ///
        /// Failure contract:
        /// - A tier that cannot anchor (value missing or junk) is traversed to the next tier.
        /// - A tier whose read errored is terminal: the method returns null rather than
        ///   falling through to a lesser anchor.
        /// </remarks>
        public static string GetAnchor()
        {
            ReadResult result;
            // Every platform reported as Unix takes this branch, not only Linux.
            if (Environment.OSVersion.Platform == PlatformID.Unix)
            {
                result = ReadFileValue("/etc/machine-id");
                if (result.Status == ReadStatus.Found)
                {
                    LastAnchorSource = "machine-id";
                    return result.Value;
                }
                // Absent and Errored end the same way here, because this path has no second tier
                // to fall through to.
                LastAnchorSource = "unavailable (/etc/machine-id missing or unreadable)";
                return null;
            }

            result = ReadWmiProperty("Win32_ComputerSystemProduct", "UUID");
            if (result.Status == ReadStatus.Found)
            {
                LastAnchorSource = "SMBIOS UUID";
                return result.Value;
            }
            // Only Absent reaches the next tier. Errored stops the chain, so a machine whose WMI
            // is failing is never anchored on a weaker source.
            if (result.Status == ReadStatus.Errored)
            {
                // Terminal fault. Do not traverse to lesser anchors.
                LastAnchorSource = "unavailable (SMBIOS UUID query errored)";
                return null;
            }

            result = ReadWmiProperty("Win32_BaseBoard", "SerialNumber");
            if (result.Status == ReadStatus.Found)
            {
                LastAnchorSource = "baseboard serial";
                return result.Value;
            }
            if (result.Status == ReadStatus.Errored)
            {
                LastAnchorSource = "unavailable (baseboard serial query errored)";
                return null;
            }

            result = ReadRegistryValue(
                @"SOFTWARE\Microsoft\Cryptography", "MachineGuid");
            if (result.Status == ReadStatus.Found)
            {
                LastAnchorSource = "Cryptography MachineGuid";
                return result.Value;
            }
            if (result.Status == ReadStatus.Errored)
            {
                LastAnchorSource = "unavailable (MachineGuid read errored)";
                return null;
            }

            // This is the last tier, so Absent and Errored both end as "none" and the recorded
            // source does not tell them apart.
            result = ReadRegistryValue(@"SOFTWARE\SyveTia", "MachineID");
            if (result.Status == ReadStatus.Found)
            {
                LastAnchorSource = "legacy SyveTia registry GUID";
                return result.Value;
            }

            LastAnchorSource = "none (no usable anchor)";
            return null;
        }

        /// <summary>
        /// Value is non-null only when Status is Found.
        /// </summary>
        private struct ReadResult
        {
            public ReadStatus Status;
            public string     Value;
            public static ReadResult Found(string value) { ReadResult r; r.Status = ReadStatus.Found;   r.Value = value; return r; }
            public static ReadResult Absent  { get { ReadResult r; r.Status = ReadStatus.Absent;  r.Value = null;  return r; } }
            public static ReadResult Errored { get { ReadResult r; r.Status = ReadStatus.Errored; r.Value = null;  return r; } }
        }
        private enum ReadStatus
        {
            Found = 0,   // usable value
            Absent = 1,   // cleanly reported no usable value -> fall through
            Errored = 2,   // errored -> TERMINAL (no fall-through)
        }

        /// <summary>
        /// Reads a WMI property from the named class, returning the first instance's
        /// usable value. Retries up to <see cref="WmiAttemptCount"/> times (with
        /// <see cref="WmiRetryDelayMs"/> between) on any exception.
        /// - Found   : a usable value -> the caller anchors on this tier.
        /// - Absent  : WMI answered cleanly but there is no usable value; fall through
        ///             to the next anchor.
        /// - Errored : every retry threw; the caller stops rather than dropping to a
        ///             lesser anchor.
        /// </summary>
        private static ReadResult ReadWmiProperty(string className, string propertyName)
        {
            // Only an exception starts another attempt. A clean answer with no usable value
            // returns Absent on the first pass.
            for (int attempt = 1; attempt <= WmiAttemptCount; attempt++)
            {
                try
                {
                    using (ManagementClass managementClass = new ManagementClass(className))
                    {
                        using (ManagementObjectCollection instances = managementClass.GetInstances())
                        {
                            // The first instance with a non-null, non-junk value wins, in
                            // enumeration order.
                            foreach (ManagementObject managementObject in instances)
                            {
                                using (managementObject)
                                {
                                    object raw = managementObject[propertyName];
                                    if (raw == null)
                                        continue;

                                    string value = raw.ToString().Trim();
                                    if (!IsJunk(value))
                                        return ReadResult.Found(value);
                                }
                            }
                        }
                    }
                    // Reached when the class has no instances or every instance held null or junk.
                    return ReadResult.Absent;
                }
                catch
                {
                    // No pause after the last attempt, so three attempts give at most two 250 ms
                    // pauses.
                    if (attempt < WmiAttemptCount)
                        Thread.Sleep(WmiRetryDelayMs);

                    continue;
                }
            }
            // The exceptions are swallowed, so the cause of the failure is not kept.
            return ReadResult.Errored;
        }

        /// <summary>
        /// Reads a string value from HKEY_LOCAL_MACHINE\&lt;subKeyPath&gt;\&lt;valueName&gt;
        /// via the 64-bit registry view, returning the first usable value. Any
        /// registry fault is classified Errored (terminal), symmetric with
        /// <see cref="ReadWmiProperty"/>; an absent value is Absent (fall through).
        /// </summary>
        private static ReadResult ReadRegistryValue(string subKeyPath, string valueName)
        {
            try
            {
                // The 64-bit view makes a 32-bit process read the same key as a 64-bit one.
                using (RegistryKey baseKey = RegistryKey.OpenBaseKey(
                    RegistryHive.LocalMachine, RegistryView.Registry64))
                using (RegistryKey subKey = baseKey.OpenSubKey(subKeyPath))
                {
                    if (subKey == null)
                        return ReadResult.Absent; // key not there - fallback path.
                    // A value of a non-string kind, such as a DWORD, becomes null through the cast
                    // and counts as Absent, not Errored.
                    string value = subKey.GetValue(valueName, null) as string;
                    if (value != null)
                    {
                        value = value.Trim();
                        if (!IsJunk(value))
                            return ReadResult.Found(value);
                    }
                    return ReadResult.Absent; // key present, name missing - fallback scenario.
                }
            }
            catch
            {
                // Registry access faulted - machine NOT anchored (terminal classification).
                return ReadResult.Errored;
            }
        }

        /// <summary>
        /// Reads a one-line file, returning its trimmed text when usable. A missing file
        /// is Absent; any read fault is Errored.
        /// </summary>
        private static ReadResult ReadFileValue(string path)
        {
            try
            {
                // If the file disappears between this check and the read, ReadAllText throws and
                // the result is Errored.
                if (!System.IO.File.Exists(path))
                    return ReadResult.Absent;
                // Trim drops the trailing newline the file normally ends with.
                string value = System.IO.File.ReadAllText(path).Trim();
                if (!IsJunk(value))
                    return ReadResult.Found(value);
                return ReadResult.Absent;
            }
            catch
            {
                return ReadResult.Errored;
            }
        }

        /// <summary>
        /// True for values that are absent, empty, or a known OEM/BIOS filler.
        /// Case-insensitive.
        /// </summary>
        private static bool IsJunk(string value)
        {
            if (string.IsNullOrEmpty(value))
                return true;

            foreach (string junk in smJunkValues)
            {
                // A match must be the whole trimmed value, ignoring case. A value that only
                // contains a filler string is still usable.
                if (string.Equals(value, junk, StringComparison.OrdinalIgnoreCase))
                    return true;
            }
            return false;
        }

        // Known OEM / BIOS filler strings a tier must NOT be adopted from.
        private static readonly string[] smJunkValues = new string[]
        {
            "0",
            "none",
            "n/a",
            "na",
            "null",
            "default string",
            "to be filled by o.e.m.",
            "to be filled by o.e.m",
            "system serial number",
            "0000000000",
            "00000000-0000-0000-0000-000000000000",  // all-zero GUID
            "ffffffff-ffff-ffff-ffff-ffffffffffff",  // all-FF GUID
            "03000200-0400-0500-0006-000700080009",
        };
    }

    #endregion
}
