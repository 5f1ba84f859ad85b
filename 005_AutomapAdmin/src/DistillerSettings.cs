using System;
using System.Collections;
using Microsoft.Win32;

namespace AutomapAdmin
{
	public class DistillerSettings
	{
		static string KEY_DISTILLER = @"Software\Adobe\Acrobat Distiller";		
		static string KEYNAME_INSTALL_PATH = "InstallPath";
		static string KEYNAME_JOBOPTIONS = "JobOptionsFolder";
		static string SETTINGS_FOLDER_NAME = "Settings";

		/// <summary>
		/// Returns the full path to the Distiller settings key.
		/// </summary>
		public static string GetDistillerKey()
		{
			string distillerKey = null;
			using (RegistryKey hk = Registry.LocalMachine.OpenSubKey(DistillerSettings.KEY_DISTILLER))
			{
				// Iterate over all subkeys, if they contain the installation information
				// and if Distiller really exits on that point, then return this path.
				if (hk != null)
				{
					string[] subKeys = hk.GetSubKeyNames();
					// Does not stop at the first match; the last installed subkey in enumeration
					// order wins.
					foreach (string subKey in subKeys)
					{
						if (DistillerSettings.IsDistillerInstalled(subKey))
						{
							distillerKey = KEY_DISTILLER + "\\" + subKey;
						}
					}
				}
			}
			return distillerKey;
		}

		/// <summary>
		/// Returns a list of Distiller setting names.
		/// </summary>
		public static string[] GetDistillerSettings()
		{
			string[] jobOptions = new string[0];
			string distillerKey = GetDistillerKey();
			if (distillerKey != null)
			{
				jobOptions = GetDistillerSettings(distillerKey);
			}
			return jobOptions;
		}

		/// <summary>
		/// Returns a list of Distiller setting names for a given Distiller key.
		/// </summary>
		/// <param name="distillerKeyPath">The full path to the key in HKLM where Distiller is listed.</param>
		public static string[] GetDistillerSettings(string distillerKeyPath)
		{
			ArrayList jobOptions = new ArrayList();
			
			using (RegistryKey hk = Registry.LocalMachine.OpenSubKey(distillerKeyPath))
			{
				if (hk != null)
				{
					string jobOptionsFolder = hk.GetValue(DistillerSettings.KEYNAME_JOBOPTIONS) as string;
					// An empty or whitespace JobOptionsFolder falls back to the Settings folder
					// under the install path.
					if (jobOptionsFolder == null || jobOptionsFolder.Trim().Length == 0)
					{
						string installFolder = hk.GetValue(DistillerSettings.KEYNAME_INSTALL_PATH) as string;
						if (installFolder != null)
						{
							jobOptionsFolder = System.IO.Path.Combine(installFolder, DistillerSettings.SETTINGS_FOLDER_NAME);
						}
					}
					// If neither value is present the folder stays null and is passed on as is.
					jobOptions.AddRange(DistillerSettings.GetJobOptions(jobOptionsFolder));
				}
			}
		
			return (string[])jobOptions.ToArray(typeof(string));
		}

		/// <summary>
		/// Returns a list of job options from a given folder where Distiller resides.
		/// </summary>
		private static string[] GetJobOptions(string path)
		{
			ArrayList files = new ArrayList();
			string[] joboptions = SyveTia.Common.LongPathIO.GetFiles(path, "*.joboptions");
			foreach (string file in joboptions)
			{
				// Names are returned without the .joboptions extension.
				files.Add(System.IO.Path.GetFileNameWithoutExtension(file));
			}
			return (string[])files.ToArray(typeof(string));
		}

		/// <summary>
		/// Returns whether Distiller is really installed on a given path.
		/// It checks whether the folder really excists and whether there's
		/// an EXE file in it.
		/// </summary>
		/// <param name="version">The subkey under the Distiller key where the InstallPath entry is stored.</param>
		private static bool IsDistillerInstalled(string version)
		{
			bool bFound = false;
			
			using (RegistryKey hk = Registry.LocalMachine.OpenSubKey(DistillerSettings.KEY_DISTILLER + "\\" + version))
			{
				if (hk != null)
				{
					string installPath = hk.GetValue(DistillerSettings.KEYNAME_INSTALL_PATH) as string;
					if (installPath != null)
					{
						// A registry entry alone is not enough; the folder must exist and hold at
						// least one executable.
						bFound = SyveTia.Common.LongPathIO.DirectoryExists(installPath)
							&& SyveTia.Common.LongPathIO.GetFiles(installPath, "*.exe").Length > 0;
					}
				}
			}
			
			return bFound;
		}
	}
}
