using SyveTia.Common;

namespace SyveTia.Tools.FrameMaker
{
	/// <summary>
	/// One installed Frame application: its product name, executable, home folder and version.
	/// </summary>
	public class FrameAppInfo
	{
		public FrameAppInfo(string name, string exeFile, string fmHome, ModuleVersion version)
		{
			mName = name;
			mExeFile = exeFile;
			mFMHome = fmHome;
			mVersion = version;
		}

		public string Name { get { return mName; } }

		public string ExeFile { get { return mExeFile; } }

		public string FMHome { get { return mFMHome; } }

		public ModuleVersion Version { get { return mVersion; } }

		/// <summary>
		/// Two entries are equal when they name the same executable.
		/// </summary>
		public override bool Equals(object obj)
		{
			FrameAppInfo other = obj as FrameAppInfo;
			return other != null && string.Compare(mExeFile, other.mExeFile, true) == 0;
		}

		public override int GetHashCode()
		{
			return (mExeFile == null) ? 0 : mExeFile.ToLowerInvariant().GetHashCode();
		}

		private string mName;
		private string mExeFile;
		private string mFMHome;
		private ModuleVersion mVersion;
	}
}
