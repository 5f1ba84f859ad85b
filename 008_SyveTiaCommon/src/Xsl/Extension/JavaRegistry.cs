using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Win32;

namespace SyveTia.Common.Xsl.Extension
{
	/// <summary>
	/// One installed Java: its version, home folder and whether it is a 32 or 64 bit build.
	/// </summary>
	public class JavaRegistryEntry
	{
		private readonly string mVersion;
		private readonly string mHome;
		private readonly string mBits;

		public JavaRegistryEntry(string version, string home, string bits)
		{
			mVersion = version;
			mHome = home;
			mBits = bits;
		}

		public string Version { get { return mVersion; } }
		public string Home { get { return mHome; } }
		public string Bits { get { return mBits; } }
	}

	/// <summary>
	/// Finds the installed Javas of one kind. On Windows they are read from the JavaSoft registry
	/// keys (the 64 bit and the 32 bit view) and the latest is the registry's CurrentVersion.
	/// Elsewhere the one Java is the one JAVA_HOME names, or else the java found on the PATH; its
	/// version comes from the release file of its home folder.
	/// </summary>
	public abstract class JavaRegistry
	{
		private JavaRegistryEntry mLatestVersion;
		private List<JavaRegistryEntry> mVersions = new List<JavaRegistryEntry>();

		public JavaRegistryEntry LatestVersion
		{
			get { return mLatestVersion; }
		}

		public List<JavaRegistryEntry> Versions
		{
			get { return mVersions; }
		}

		/// <param name="subKey">registry key below HKLM\SOFTWARE\JavaSoft</param>
		/// <param name="toolName">the program only this kind has in its bin folder</param>
		protected JavaRegistry(string subKey, string toolName)
		{
			if (Path.DirectorySeparatorChar == '\\')
			{
				LoadRegistry(subKey, RegistryView.Registry64, "64");
				LoadRegistry(subKey, RegistryView.Registry32, "32");
			}
			else
			{
				LoadInstalled(toolName);
			}
		}

		private void LoadRegistry(string subKey, RegistryView view, string bits)
		{
			using (RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, view))
			using (RegistryKey javaKey = baseKey.OpenSubKey(@"SOFTWARE\JavaSoft\" + subKey))
			{
				if (javaKey == null)
				{
					return;
				}

				string currentVersion = javaKey.GetValue("CurrentVersion") as string;
				foreach (string versionName in javaKey.GetSubKeyNames())
				{
					using (RegistryKey versionKey = javaKey.OpenSubKey(versionName))
					{
						string home = (versionKey == null) ? null : versionKey.GetValue("JavaHome") as string;
						if (home == null)
						{
							continue;
						}

						JavaRegistryEntry entry = new JavaRegistryEntry(versionName, home, bits);
						mVersions.Add(entry);
						if (mLatestVersion == null && versionName == currentVersion)
						{
							mLatestVersion = entry;
						}
					}
				}
			}
		}

		private void LoadInstalled(string toolName)
		{
			string home = System.Environment.GetEnvironmentVariable("JAVA_HOME");
			if (string.IsNullOrEmpty(home))
			{
				string java = FindOnPath("java");
				if (java == null)
				{
					return;
				}
				// bin/java, usually a chain of links, lives in the home folder
				home = Path.GetDirectoryName(Path.GetDirectoryName(ResolveLinks(java)));
			}

			if (!System.IO.File.Exists(Path.Combine(Path.Combine(home, "bin"), toolName)))
			{
				return;
			}

			string version = null;
			string releasePath = Path.Combine(home, "release");
			if (System.IO.File.Exists(releasePath))
			{
				foreach (string line in System.IO.File.ReadAllLines(releasePath))
				{
					if (line.StartsWith("JAVA_VERSION="))
					{
						version = line.Substring("JAVA_VERSION=".Length).Trim('"');
					}
				}
			}

			mLatestVersion = new JavaRegistryEntry(version ?? string.Empty, home, System.Environment.Is64BitOperatingSystem ? "64" : "32");
			mVersions.Add(mLatestVersion);
		}

		private static string FindOnPath(string program)
		{
			string path = System.Environment.GetEnvironmentVariable("PATH") ?? string.Empty;
			foreach (string directory in path.Split(Path.PathSeparator))
			{
				if (directory.Length > 0 && System.IO.File.Exists(Path.Combine(directory, program)))
				{
					return Path.Combine(directory, program);
				}
			}
			return null;
		}

		private static string ResolveLinks(string path)
		{
			for (int i = 0; i < 32; ++i)
			{
				string target = ReadLink(path);
				if (target == null)
				{
					break;
				}
				path = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(path), target));
			}
			return path;
		}

		private static string ReadLink(string linkPath)
		{
			byte[] buffer = new byte[4096];
			int length = readlink(linkPath, buffer, buffer.Length);
			return (length > 0) ? System.Text.Encoding.UTF8.GetString(buffer, 0, length) : null;
		}

		[System.Runtime.InteropServices.DllImport("libc", SetLastError = true)]
		private static extern int readlink(string path, byte[] buffer, int bufferSize);
	}

	/// <summary>
	/// The installed Java Runtime Environments.
	/// </summary>
	public class JRERegistry : JavaRegistry
	{
		public JRERegistry() : base("Java Runtime Environment", "java") { }
	}

	/// <summary>
	/// The installed Java Development Kits.
	/// </summary>
	public class JDKRegistry : JavaRegistry
	{
		public JDKRegistry() : base("Java Development Kit", "javac") { }
	}
}
