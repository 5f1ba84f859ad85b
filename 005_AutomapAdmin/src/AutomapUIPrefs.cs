/*
 * Keeps the Automap administrator's user-level UI preferences in one store file, AdminUI.prefs,
 * inside the application preferences directory, and raises an event when the jobs folder changes.
 * The store is created on the first read of Prefs, and every static property reads and writes
 * through it. Each property reads its key with a fallback default and writes the new value back,
 * but nothing is persisted until Flush is called. Setting JobDir compares the old and new values
 * and notifies JobsDirectoryChanged subscribers only on a real change.
 */
using System;
using System.IO;

using SyveTia.Common;
using SyveTia.Automap.Core;
using SyveTia.Publish.Core;

namespace AutomapAdmin
{
	#region Events
	public class JobsDirectoryChangedEventArgs : EventArgs
	{
		private string mJobsDirectory;
		
		public JobsDirectoryChangedEventArgs(string path)
		{
			mJobsDirectory = path;
		}
		
		public string JobsDirectory
		{
			get { return mJobsDirectory; }
		}
	}
	#endregion

	/// <summary>
	/// UI preferences for all projects; user-level.
	/// </summary>
	public sealed class AutomapUIPrefs
	{
		#region Instance Variables
		
		private static LocalAppDataPathStore sPrefs;
		
		#region Events
		
		private static event EventHandler mJobsDirChangedEventHandler;
		#endregion
		
		#endregion
		
		public static Preferences Prefs
		{
			get
			{
				// The store is created on first access, so the AutomapPreferences service must
				// already be registered by then.
				if (sPrefs == null)
				{
					sPrefs = new LocalAppDataPathStore(Path.Combine(
						SyveTiaContainerApplication.GetService<AutomapPreferences>().ApplicationPreferencesDirectoryPath,
						"AdminUI.prefs"));
				}
				return sPrefs;
			}
		}
		
		public static string LastStationeryBrowsePath
		{
			// While the key is unset, the user's Personal (Documents) folder is returned.
			get { return Prefs.GetProperty("LastStationeryBrowsePath", Environment.GetFolderPath(Environment.SpecialFolder.Personal)); }
			set { Prefs.SetProperty("LastStationeryBrowsePath", value);}
		}
		
		public static string LastDocumentBrowsePath
		{
			get { return Prefs.GetProperty("LastDocumentBrowsePath", Environment.GetFolderPath(Environment.SpecialFolder.Personal)); }
			set { Prefs.SetProperty("LastDocumentBrowsePath", value); }
		}
		
		public static string LastProjectBrowsePath
		{
			get { return Prefs.GetProperty("LastProjectBrowsePath", Environment.GetFolderPath(Environment.SpecialFolder.Personal)); }
			set { Prefs.SetProperty("LastProjectBrowsePath", value); }
		}
		
		public static int LastSelectedFilter
		{
			get { return Prefs.GetProperty("LastSelectedFilter", 1); }
			set { Prefs.SetProperty("LastSelectedFilter", value); }
		}
		
		public static bool AutoScanDocs
		{
			get { return Prefs.GetProperty("AutoScanDocs", false); }
			set { Prefs.SetProperty("AutoScanDocs", value); }
		}
		
		/// <summary>
		/// The folder that new Stationery Jobs are written to, and the folder that
		/// new Projects and Compositions are read from.
		/// </summary>
		public static string JobDir
		{
			get
			{
				var automapPreferences = SyveTiaContainerApplication.GetService<AutomapPreferences>();
				return Prefs.GetProperty("JobsDirectory", automapPreferences.DefaultJobsDirectory);
			}
			set
			{
				// The current value comes from the getter, so an unset key compares against
				// DefaultJobsDirectory. The comparison ignores case, so changing "C:\Jobs" to
				// "c:\jobs" saves the new spelling but raises no event.
				bool changed = string.Compare(JobDir, value, true) != 0;
				Prefs.SetProperty("JobsDirectory", value);
				if (changed) OnJobsDirectoryChanged();
			}
		}
		
		/// <summary>
		/// The name of the workspace used for new jobs; the empty string means
		/// the Default workspace (built from JobDir and the staging directory).
		/// </summary>
		public static string ActiveWorkspace
		{
			get
			{
				return Prefs.GetProperty("ActiveWorkspace", string.Empty);
			}
			set
			{
				// Null is stored as the empty string, which ActiveWorkspace treats as the Default
				// workspace.
				Prefs.SetProperty("ActiveWorkspace", value ?? string.Empty);
			}
		}

		#region Events
		
		public static event EventHandler JobsDirectoryChanged
		{
			add { AutomapUIPrefs.mJobsDirChangedEventHandler += value; }
			remove { AutomapUIPrefs.mJobsDirChangedEventHandler -= value; }
		}
		
		#endregion
		
		public static void Flush()
		{
			// If no property has been touched, the store was never created and there is nothing to
			// save.
			if (sPrefs != null) sPrefs.Flush();
		}
		
		private static void OnJobsDirectoryChanged()
		{
			if (mJobsDirChangedEventHandler != null)
			{
				// The store itself is passed as the sender. It is already created here because the
				// JobDir setter read JobDir first.
				mJobsDirChangedEventHandler(sPrefs, EventArgs.Empty);
			}
		}
	}
}
