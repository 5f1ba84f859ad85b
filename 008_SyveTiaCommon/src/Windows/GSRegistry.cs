/*
 * Finds Ghostscript installations by reading the local machine registry under three vendor key
 * names. It keeps one entry for each distinct version whose GS_DLL value names an existing file.
 * The constructor scans the vendor keys in a fixed order and passes each subkey name and DLL
 * folder to AddEntry, which skips repeated versions and tracks the highest one. GSRegistryEntry
 * orders entries by parsed version rather than by text.
 */
using System;
using System.IO;
using System.Collections.Generic;

using Microsoft.Win32;

namespace SyveTia.Common.Windows
{
    public class GSRegistryEntry : IComparable
    {
        private string mGSPath;
        private string mVersionStr;
        private Version mVersion;

        public string GSPath 
        { 
            get { return mGSPath;} 
        }
        
        public string Version 
        { 
            get { return mVersionStr; } 
        }

        public GSRegistryEntry(string paramVersion, string paramGSPath)
        {
            mGSPath = paramGSPath;
            mVersionStr = paramVersion;
            // Parsing makes comparisons numeric: "9.52" ranks above "9.6", though as text it would
            // sort below.
            mVersion = new Version(paramVersion);
        }

        public int CompareTo(object obj)
        {
            int result = 0;
            if (obj is GSRegistryEntry)
            {
                GSRegistryEntry reg = (GSRegistryEntry)obj;
                // Only versions are compared, so two entries with different paths but the same
                // version count as equal.
                result = mVersion.CompareTo(reg.mVersion);
            }
            else
            {
                throw new ArgumentException("object is not a GSRegistryEntry");
            }
            return result;
        }
    }

	public class GSRegistry
	{
        private GSRegistryEntry mLatestVersion;
        private List<GSRegistryEntry> mVersions;

        public GSRegistryEntry LatestVersion 
        {
            get { return mLatestVersion; }
        }

        public List<GSRegistryEntry> Versions 
        {
            get { return mVersions; }
        }

		public GSRegistry()
		{
            mVersions = new List<GSRegistryEntry>();
            mLatestVersion = null;

            // When two vendor keys list the same version, the key scanned first supplies the entry
            // that is kept.
            LoadGSDLLKeys(@"SOFTWARE\GPL Ghostscript");
            LoadGSDLLKeys(@"SOFTWARE\AFPL Ghostscript");
            LoadGSDLLKeys(@"SOFTWARE\Artifex Ghostscript");
		}

        private void LoadGSDLLKeys(string paramSubKey)
        {
            RegistryKey baseKey = null;
            // Opens the registry view matching the process bitness, so a 32-bit process reads the
            // 32-bit keys and a 64-bit process the 64-bit keys.
            if (Environment.Is64BitProcess)
            {
                baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
            }
            else
            {
                baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
            }

            using (RegistryKey currentUser = baseKey.OpenSubKey(paramSubKey))
            {
                // An absent vendor key adds nothing.
                if (currentUser == null)
                {
                    return;
                }

                // Iterate thru the subkeys of the parent key
                foreach (String sKeyName in currentUser.GetSubKeyNames())
                {
                    using (RegistryKey grsParent = currentUser.OpenSubKey(sKeyName))
                    {
                        if (grsParent == null)
                        {
                            continue;
                        }

                        string sDLLPath = string.Empty;
                        // A missing GS_DLL value yields the empty default, and that subkey is
                        // skipped; otherwise the DLL's folder, not the DLL itself, is stored.
                        sDLLPath = (string)grsParent.GetValue("GS_DLL", string.Empty);
                        if (sDLLPath != string.Empty && LongPathIO.FileExists(sDLLPath))
                        {
                            string sGSDirectory = Path.GetDirectoryName(sDLLPath);
                            AddEntry(sKeyName, sGSDirectory);
                        }
                    }
                }
            }

        }

        private void AddEntry(string version, string GSPath)
        {
            GSRegistryEntry entry = new GSRegistryEntry(version, GSPath);

            // only add new versions
            if (mVersions.Exists(existing => existing.CompareTo(entry) == 0) == false)
            {
                if (mLatestVersion == null)
                {
                    mLatestVersion = entry;
                }
                else if (entry.CompareTo(mLatestVersion) > 0)
                {
                    mLatestVersion = entry;
                }

                mVersions.Add(entry);
            }
        }
	}
}
