using System.IO;
using SyveTia.Automap.Core;

namespace SyveTia.Automap.Administrator
{
	/// <summary>
	/// One row of the composition job editor's members grid: a member job and how the
	/// composition uses it. The grid binds to the public properties; Member is what the
	/// row shows, Path is kept hidden and shown as the row's tooltip.
	/// </summary>
	public class CompositionMemberRow
	{
		private string mPath;
		private CompositionRole mRole;
		private bool mBuild;
		private string mTargetName;

		public CompositionMemberRow(string path, CompositionRole role, bool build, string targetName)
		{
			mPath = path;
			mRole = role;
			mBuild = build;
			mTargetName = targetName;
		}

		/// <summary>The member job's file name, without folder or extension.</summary>
		public string Member
		{
			get { return System.IO.Path.GetFileNameWithoutExtension(mPath); }
		}

		public string Path
		{
			get { return mPath; }
			set { mPath = value; }
		}

		public CompositionRole Role
		{
			get { return mRole; }
			set { mRole = value; }
		}

		public string TargetName
		{
			get { return mTargetName; }
			set { mTargetName = value; }
		}

		public bool Build
		{
			get { return mBuild; }
			set { mBuild = value; }
		}
	}
}
