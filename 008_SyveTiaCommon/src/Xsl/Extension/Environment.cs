using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;

using SyveTia.Common;
using SyveTia.Common.Logging;
using SyveTia.Common.Resources;
using SyveTia.Common.Windows;

namespace SyveTia.Common.Xsl.Extension
{
	/// <summary>
	/// Build environment extension functions
	/// </summary>
	public class Environment
	{
		#region NameSpace
		public static readonly string NameSpace = "urn:SyveTia-XSLT-Extension-Environment";
		#endregion


		#region Construction
		/// <summary>
		/// Default constructor
		/// </summary>
		public Environment()
		{
		}
		#endregion


		#region Public Methods
		/// <summary>
		/// Get the total amount of memory the engine is currently using
		/// </summary>
		/// <param name="forceFullCollection">
		/// Indicates whether or not we should wait for garbage collection to run before getting the count</param>
		/// <returns>The number of bytes the GC is currently using</returns>
		public static long GetTotalMemory(bool forceFullCollection)
		{
			// When forceFullCollection is true the first count is taken only to start a
			// collection; finalizers it queues may release more memory, hence the second count
			// below.
			long bytesUsed = GC.GetTotalMemory(forceFullCollection);
			if(forceFullCollection)
			{
				// wait for pending finalizers to run, then get a fresh count
				GC.WaitForPendingFinalizers();
				bytesUsed = GC.GetTotalMemory(forceFullCollection);
			}
			return bytesUsed;
		}

		/// <summary>
		/// Determine the base help URI for the application
		/// </summary>
		/// <returns>The string representation of the application's base help URI</returns>
		public string ApplicationBaseHelpURI()
		{
			// The cache is static and not thread-static, so the first caller's result is shared by
			// every instance and thread for the life of the process.
			if(smApplicationBaseHelpURI == null)
			{
				// Set to empty before the lookup so a failed or absent service is remembered and
				// not retried on every call.
				smApplicationBaseHelpURI = string.Empty;
				try
				{
					ISyveTiaApplication application = SyveTiaContainerApplication.GetService<ISyveTiaApplication>();
					if(application != null)
					{
						smApplicationBaseHelpURI = application.Help.BaseUrl;
					}
				}
				catch
				{
				}
			}

			return smApplicationBaseHelpURI;
		}

		/// <summary>
		/// Determine the version of the application
		/// </summary>
		/// <returns>The string representation of the application's version</returns>
		public string ApplicationVersion()
		{
			if(smApplicationVersion == null)
			{
				Version version = new Version(Application.ProductVersion);
				smApplicationVersion = version.ToString(3);
			}

			return smApplicationVersion;
		}

		/// <summary>
		/// Determine the major version of the application
		/// </summary>
		/// <returns>The string representation of the application's major version</returns>
		public string ApplicationVersionMajor()
		{
			if(smApplicationVersionMajor == null)
			{
				Version version = new Version(Application.ProductVersion);
				// Invariant culture keeps the digits plain ASCII whatever the UI culture is.
				smApplicationVersionMajor = version.Major.ToString(System.Globalization.CultureInfo.InvariantCulture);
			}

			return smApplicationVersionMajor;
		}
		
		/// <summary>
		/// Determine the minor version of the application
		/// </summary>
		/// <returns>The string representation of the application's minor version</returns>
		public string ApplicationVersionMinor()
		{
			if(smApplicationVersionMinor == null)
			{
				Version version = new Version(Application.ProductVersion);
				smApplicationVersionMinor = version.Minor.ToString(System.Globalization.CultureInfo.InvariantCulture);
			}

			return smApplicationVersionMinor;
		}
		
		/// <summary>
		/// Determine the build version of the application
		/// </summary>
		/// <returns>The string representation of the application's build version</returns>
		public string ApplicationVersionBuild()
		{
			if(smApplicationVersionBuild == null)
			{
				Version version = new Version(Application.ProductVersion);
				// Build is -1 when ProductVersion has only two parts, so this can return "-1".
				smApplicationVersionBuild = version.Build.ToString(System.Globalization.CultureInfo.InvariantCulture);
			}

			return smApplicationVersionBuild;
		}

		#region Java Runtime Environment

		/// <summary>
		/// Determine the Java Runtime Environment of the application
		/// </summary>
		/// <param name="paramLogWarnings">If the JRE registry information can't be found log warning messages(true), otherwise don't log warnings (false)</param>
		/// <returns>The Java Runtime Environment RegistyEntry, otherwise null</returns>
		private JavaRegistryEntry GetJRERegistryEntry(bool paramLogWarnings)
		{
			// A failed lookup leaves the field null, so the registry is read again on every later
			// call.
			if(smJRERegistryEntry == null)
			{
				try
				{
					JRERegistry jreRegistry = new JRERegistry();
					if(jreRegistry.LatestVersion != null)
					{
						smJRERegistryEntry = jreRegistry.LatestVersion;
					}
					jreRegistry = null;
				}
				catch
				{
				}
			}

			// The warning is suppressed when a JDK entry is already cached, because the JRE
			// getters fall back to the JDK. A JDK not yet looked up still counts as missing here.
			if(smJRERegistryEntry == null && smJDKRegistryEntry == null && paramLogWarnings)
			{
				Log.User.Warn(Messages.UnresolvedEnvironmentSettingFormat("JREVersion"));
			}

			return smJRERegistryEntry;
		}

		/// <summary>
		/// Determine the Java Runtime Environment implementation 'bits' of the application
		/// </summary>
		/// <returns>The string representation of the application's implementation 'bits' otherwise an empty string</returns>
		public string JREBits()
		{
			string bits = string.Empty;
			
			JavaRegistryEntry jreRegistryEntry = GetJRERegistryEntry(true);
			if(jreRegistryEntry != null)
			{
				bits = jreRegistryEntry.Bits;
			}
			else
			{
				// With no JRE the JDK value is used; JDKBits logs its own warning if that is
				// missing too.
				bits = this.JDKBits();
			}

			return bits;
		}

		/// <summary>
		/// Determine the Java Runtime Environment of the application
		/// </summary>
		/// <returns>The string representation of the application's Java Runtime Environment otherwise an empty string</returns>
		public string JREVersion()
		{
			string version = string.Empty;

			JavaRegistryEntry jreRegistryEntry = GetJRERegistryEntry(true);
			if(jreRegistryEntry != null)
			{
				version = jreRegistryEntry.Version;
			}
			else
			{
				version = this.JDKVersion();
			}

			return version;
		}

		/// <summary>
		/// Determine the Java Runtime Environment installation path of the application
		/// </summary>
		/// <returns>The string representation of the application's Java Runtime Environment installation path otherwise an empty string</returns>
		public string JREHome()
		{
			string home = string.Empty;

			JavaRegistryEntry jreRegistryEntry = GetJRERegistryEntry(true);
			if(jreRegistryEntry != null)
			{
				home = jreRegistryEntry.Home;
			}
			else
			{
				home = this.JDKHome();
			}

			return home;
		}
		#endregion


		#region Java Development Kit

		/// <summary>
		/// Determine the Java Development Kit of the application
		/// </summary>
		/// <param name="paramLogWarnings">If the JDK registry information can't be found log warning messages(true), otherwise don't log warnings (false)</param>
		/// <returns>The Java Development Kit RegistyEntry, otherwise null</returns>
		private JavaRegistryEntry GetJDKRegistryEntry(bool paramLogWarnings)
		{
			if(smJDKRegistryEntry == null)
			{
				try
				{
					JDKRegistry jdkRegistry = new JDKRegistry();
					if(jdkRegistry.LatestVersion != null)
					{
						smJDKRegistryEntry = jdkRegistry.LatestVersion;
					}
					jdkRegistry = null;
				}
				catch
				{
				}
			}

			// Mirrors the JRE check: no warning if a JRE entry is already cached, since either one
			// satisfies the caller.
			if(smJDKRegistryEntry == null && smJRERegistryEntry == null && paramLogWarnings)
			{
				Log.User.Warn(Messages.UnresolvedEnvironmentSettingFormat("JDKVersion"));
			}

			return smJDKRegistryEntry;
		}

		/// <summary>
		/// Determine the Java Development Kit implementation 'bits' of the application
		/// </summary>
		/// <returns>The string representation of the application's implementation 'bits' otherwise an empty string</returns>
		public string JDKBits()
		{
			string bits = string.Empty;
			
			JavaRegistryEntry jdkRegistryEntry = GetJDKRegistryEntry(true);
			if(jdkRegistryEntry != null)
			{
				bits = jdkRegistryEntry.Bits;
			}

			return bits;
		}

		/// <summary>
		/// Determine the Java Development Kit of the application
		/// </summary>
		/// <returns>The string representation of the application's Java Development Kit otherwise an empty string</returns>
		public string JDKVersion()
		{
			string version = string.Empty;

			JavaRegistryEntry jdkRegistryEntry = GetJDKRegistryEntry(true);
			if(jdkRegistryEntry != null)
			{
				version = jdkRegistryEntry.Version;
			}

			return version;
		}

		/// <summary>
		/// Determine the Java Development Kit installation path of the application
		/// </summary>
		/// <returns>The string representation of the application's Java Development Kit installation path otherwise an empty string</returns>
		public string JDKHome()
		{
			string home = string.Empty;

			JavaRegistryEntry jdkRegistryEntry = GetJDKRegistryEntry(true);
			if(jdkRegistryEntry != null)
			{
				home = jdkRegistryEntry.Home;
			}

			return home;
		}
		#endregion


		#region Java

		/// <summary>
		/// Determine the Java implementation installed on the sytem
		/// </summary>
		/// <param name="paramLogWarnings">If the Java registry information can't be found log warning messages(true), otherwise don't log warnings (false)</param>
		/// <returns>The Java RegistyEntry, otherwise null</returns>
		private JavaRegistryEntry GetJavaRegistryEntry(bool paramLogWarnings)
		{
			if(smJavaRegistryEntry == null)
			{
				// Both lookups pass false so this method logs one pair of warnings itself instead
				// of one per getter.
				JavaRegistryEntry jreRegistryEntry = GetJRERegistryEntry(false);
				JavaRegistryEntry jdkRegistryEntry = GetJDKRegistryEntry(false);

				if(jreRegistryEntry != null)
				{
					smJavaRegistryEntry = jreRegistryEntry;

					// The versions are compared part by part numerically, so "1.10" sorts above
					// "1.9". On a tie the JRE entry is kept.
					if(jdkRegistryEntry != null && CompareJavaVersions(jdkRegistryEntry.Version, smJavaRegistryEntry.Version) > 0)
					{
						smJavaRegistryEntry = jdkRegistryEntry;
					}
				}
				else if(jdkRegistryEntry != null)
				{
					smJavaRegistryEntry = jdkRegistryEntry;
				}

				// This only runs while the entry is unresolved, so the warnings repeat on each
				// call until Java is found.
				if(smJavaRegistryEntry == null && paramLogWarnings)
				{
					Log.User.Warn(Messages.UnresolvedEnvironmentSettingFormat("JREVersion"));
					Log.User.Warn(Messages.UnresolvedEnvironmentSettingFormat("JDKVersion"));
				}
			}
			return smJavaRegistryEntry;
		}

		/// <summary>
		/// Compare two Java version strings part by part, numerically where both parts are numbers
		/// </summary>
		private static int CompareJavaVersions(string left, string right)
		{
			char[] separators = new char[] { '.', '_', '-' };
			string[] a = (left ?? string.Empty).Split(separators);
			string[] b = (right ?? string.Empty).Split(separators);
			for(int i = 0; i < Math.Max(a.Length, b.Length); i++)
			{
				string x = i < a.Length ? a[i] : "0";
				string y = i < b.Length ? b[i] : "0";
				long nx, ny;
				int result = (long.TryParse(x, System.Globalization.NumberStyles.None, System.Globalization.CultureInfo.InvariantCulture, out nx) &&
					long.TryParse(y, System.Globalization.NumberStyles.None, System.Globalization.CultureInfo.InvariantCulture, out ny))
					? nx.CompareTo(ny)
					: string.Compare(x, y, StringComparison.OrdinalIgnoreCase);
				if(result != 0)
				{
					return result;
				}
			}
			return 0;
		}

		/// <summary>
		/// Determine the Java implementation 'bits' of the application
		/// </summary>
		/// <returns>The string representation of the application's implementation 'bits' otherwise an empty string</returns>
		public string JavaBits()
		{
			string bits = string.Empty;
			
			JavaRegistryEntry javaRegistryEntry = GetJavaRegistryEntry(true);
			if(javaRegistryEntry != null)
			{
				bits = javaRegistryEntry.Bits;
			}

			return bits;
		}

		/// <summary>
		/// Determine the Java version of the application
		/// </summary>
		/// <returns>The string representation of the application's Java version otherwise an empty string</returns>
		public string JavaVersion()
		{
			string version = string.Empty;

			JavaRegistryEntry javaRegistryEntry = GetJavaRegistryEntry(true);
			if(javaRegistryEntry != null)
			{
				version = javaRegistryEntry.Version;
			}

			return version;
		}

		/// <summary>
		/// Determine the Java installation path of the application
		/// </summary>
		/// <returns>The string representation of the application's Java installation path otherwise an empty string</returns>
		public string JavaHome()
		{
			string home = string.Empty;

			JavaRegistryEntry javaRegistryEntry = GetJavaRegistryEntry(true);
			if(javaRegistryEntry != null)
			{
				home = javaRegistryEntry.Home;
			}

			return home;
		}
		#endregion

		/// <summary>
		/// Determine the path to the Help Workshop executable
		/// </summary>
		/// <returns>The directory that contains the Help Workshop executable, otherwise empty string.</returns>
		public string HTMLHelpWorkshopPath()
		{
			if (smHTMLHelpWorkshopPath == null)
			{
				// Set to empty first so a missing key or an exception is cached as not found for
				// this thread and the registry is read only once.
				smHTMLHelpWorkshopPath = string.Empty;
				try
				{
					using (RegistryKey helpWorkshopRegKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\hhw.exe"))
					{
						if (helpWorkshopRegKey != null)
						{
							// GetValue returns the default if Path is absent; "as string" gives
							// null for a non-string value, and the check below treats both as not
							// found.
							string pathToHelpWorkshop = helpWorkshopRegKey.GetValue("Path", string.Empty) as string;
                            if (!string.IsNullOrEmpty(pathToHelpWorkshop) && LongPathIO.DirectoryExists(pathToHelpWorkshop))
							{
								smHTMLHelpWorkshopPath = pathToHelpWorkshop;
							}
						}
					}
				}
				catch
				{
				}
			}
			
            // The warning runs outside the cache check, so every call logs again while the path is
            // unresolved, not only the first.
            if (string.IsNullOrEmpty(smHTMLHelpWorkshopPath))
			{
				Log.User.Warn(Messages.UnresolvedEnvironmentSettingFormat("HTMLHelpWorkshopPath"));
			}
			return smHTMLHelpWorkshopPath;
		}

		/// <summary>
		/// Determine the Current User Interface Locale of the application
		/// </summary>
		/// <returns>The string representation of the application's Current User Interface Locale otherwise an empty string</returns>
		public string CurrentUILocale()
		{
            if (smUILocale == null)
            {
				// The culture is read once per thread, so a later change to CurrentUICulture on
				// that thread is not reflected.
				smUILocale = Thread.CurrentThread.CurrentUICulture.Name;
            }
            return smUILocale;
		}
        #endregion


        #region Private Data
        private static string smApplicationBaseHelpURI = null;
        private static string smApplicationVersion = null;
        private static string smApplicationVersionMajor = null;
        private static string smApplicationVersionMinor = null;
        private static string smApplicationVersionBuild = null;
		/// <summary>
		/// The Java, help-workshop and locale caches are per thread and begin null on each new
		/// thread; the application values above are shared across all threads.
		/// </summary>
		[ThreadStatic]
		private static JavaRegistryEntry smJRERegistryEntry = null;
		[ThreadStatic]
		private static JavaRegistryEntry smJDKRegistryEntry = null;
		[ThreadStatic]
		private static JavaRegistryEntry smJavaRegistryEntry = null;
		[ThreadStatic]
        private static string smHTMLHelpWorkshopPath = null;
		[ThreadStatic]
		private static string smUILocale = null;
        #endregion
    }
}
