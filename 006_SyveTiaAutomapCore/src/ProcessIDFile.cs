using System;
using System.IO;
using System.Diagnostics;
using SyveTia.Common;
using SyveTia.Common.Logging;

namespace SyveTia.Automap.Core
{
	/// <summary>
	///	Encapsulates a PID file.
	///	The PID file is used to keep track of the current process id, process start time, and process name for jobs and composition jobs.
	///	
	///	The format of the PID file is:
	///	--------------------------------------------------------------------------
	///	Process ID \n
	///	Process Start Time (Universal Time in ticks) \n
	///	Process Name
	///	--------------------------------------------------------------------------
	///	Older files may not have a start time or a process name.
	/// </summary>
	public class ProcessIDFile
	{
		private string mPath;

		#region Properties
		public string Path
		{
			get
			{
				return mPath;
			}
		}

		public bool Exists
		{
			get
			{
				return LongPathIO.FileExists(mPath);
			}
		}

		#endregion // Properties

		#region Constructors
		public ProcessIDFile(Job job)
		{
			mPath = GePidFileForJob(job.Path);
		}

		public ProcessIDFile(CompositionJob compositionJob)
		{
			mPath = GePidFileForJob(compositionJob.Path);
		}
		#endregion

		/// <summary>
		/// Given a job path, return the path to the associated PID file.
		/// </summary>
		protected static string GePidFileForJob(string pathToJob)
		{
			return System.IO.Path.ChangeExtension(pathToJob, ".pid");
		}

		/// <summary>
		/// Given a job path, return the associated Process ID.
		/// If no PID file exists or if the PID file does not have a valid pid than return -1.
		/// </summary>
		public static int GetProcessID(string pathToJob)
		{
			int processID;
			long startTimeTicks;
			string processName;
			ReadLockInfo(GePidFileForJob(pathToJob), out processID, out startTimeTicks, out processName);
			return processID;
		}

		/// <summary>
		/// Delete the current PID file.
		/// </summary>
		public void Clean()
		{
			try
			{
				if (LongPathIO.FileExists(mPath))
				{
					LongPathIO.DeleteFile(mPath);
				}
			}
			catch
			{
				// ignore cleanup failures
			}
		}

		/// <summary>
		/// Try to acquire a lock on the job file.
		/// On success return true and create the pid file with appropriate ID, start time, and process name in it.
		/// On failure do nothing and return false.
		/// If a stale lock is found (no matching process is running), the lock file is
		/// replaced and <paramref name="replacedStaleLock"/> is set to true.
		/// </summary>
		public bool TryAcquire(out bool replacedStaleLock)
		{
			replacedStaleLock = false;
			for (int attempt = 0; attempt < 3; attempt++)
			{
				try
				{
					// FileMode.CreateNew makes the create itself the lock test: it fails if any
					// PID file already exists, so two processes can never both write one.
					// FileShare.Read lets other processes read the lock while it is being written.
					using (FileStream file = LongPathIO.OpenFile(mPath, FileMode.CreateNew, FileAccess.Write, FileShare.Read))
					{
						using (StreamWriter streamWriter = new StreamWriter(file))
						{
							using (Process proc = System.Diagnostics.Process.GetCurrentProcess())
							{
								streamWriter.WriteLine(proc.Id);
								// Start time is stored in UTC ticks so a later process that reuses
								// the same ID can be told apart from the owner, whatever the local
								// time zone.
								streamWriter.WriteLine(proc.StartTime.ToUniversalTime().Ticks);
								streamWriter.WriteLine(proc.ProcessName);
							}
						}
					}
					return true;
				}
				catch (Exception)
				{
					// The create failed but no file is there, so the failure was not caused by a
					// lock; the method reports success without writing a PID file.
					if (!LongPathIO.FileExists(mPath))
					{
						// Don't know why we can't create the file; give up.
						return true;
					}
					// A PID file that can't be read or names no live matching process counts as
					// stale and is replaced below.
					if (CheckProcessRunning())
					{
						// Active lock from another process; give up.
						return false;
					}
					// Stale lock: previous process exited without cleanup. Replace it and retry.
					Clean();
					replacedStaleLock = true;
					continue;
				}
			}
			return false;
		}

		/// <summary>
		/// Check to see if any process is still running with the given process ID, start time, and process name.
		/// This will return false if there is no PID file or if there is no process running that matches the recorded info.
		/// </summary>
		public bool CheckProcessRunning()
		{
			bool running = false;

			int processID;
			long startTimeTicks;
			string processName;
			if (ReadLockInfo(mPath, out processID, out startTimeTicks, out processName))
			{
				try
				{
					// GetProcessById throws when no process has that ID, and the catch below turns
					// that into "not running".
					using (Process proc = Process.GetProcessById(processID))
					{
						running = IsLockOwner(proc, startTimeTicks, processName);
					}
				}
				catch
				{
					// process isn't running
				}
			}
			return running;
		}

		/// <summary>
		/// Verify that a running process matches the lock file info. Matching rules:
		/// <list type="bullet">
		///   <item>Process ID and process name must both match.</item>
		///   <item>If a start time was recorded, the process's start time must match it within
		///         tick precision; if no start time was recorded (older locks or a stale read),
		///         the process name alone is used.</item>
		/// </list>
		/// </summary>
		private static bool IsLockOwner(Process proc, long startTimeTicks, string processName)
		{
			string expectedName = processName;
			// Files with no name line are matched against this process's own name, on the
			// assumption that the same program wrote them.
			if (expectedName == null)
			{
				using (Process self = System.Diagnostics.Process.GetCurrentProcess())
				{
					expectedName = self.ProcessName;
				}
			}

			// Name match is case-insensitive and ordinal, so culture settings don't change the
			// result.
			if (!string.Equals(proc.ProcessName, expectedName, StringComparison.OrdinalIgnoreCase))
			{
				return false;
			}

			// -1 means no start time could be read; only the name check then applies.
			if (startTimeTicks != -1)
			{
				try
				{
					// Reading StartTime can throw for processes this user cannot inspect; the
					// catch keeps the name-only match in that case.
					long actualTicks = proc.StartTime.ToUniversalTime().Ticks;
					if (actualTicks != startTimeTicks)
					{
						return false;
					}
				}
				catch
				{
					// Ignore the tick check if the process start time cannot be read; rely on the name match above.
				}
			}

			return true;
		}

		/// <summary>
		///		Given a path to a PID file, return the process ID, start time, and process name in the file.
		///		It's expected that the PID file format is:
		///		PID (int)		\n
		///		Start Time (long)	\n (optional)
		///		Process Name         \n (optional)
		///		
		///		If no valid ID is found, then ID will be -1.
		///		If no valid Start Time is found, then startTimeTicks will be -1.  The invalid start time is ignored in that it will cause no false positives/negatives when IsLockOwner is called.
		///		If no valid Process Name is found, then processName will be null.  IsLockOwner falls back to comparing against the current process name in that case.
		///		
		///		The return value is false if no valid process ID could be read.
		/// </summary>
		protected static bool ReadLockInfo(string path, out int processID, out long startTimeTicks, out string processName)
		{
			processID = -1;
			startTimeTicks = -1;
			processName = null;

			try
			{
				if (LongPathIO.FileExists(path))
				{
					// Each line is parsed on its own, so a bad ID line still lets the start time
					// and name be read, and a missing line leaves its default.
					using (StreamReader streamReader = new StreamReader(path))
					{
						string idString = streamReader.ReadLine();
						if (idString != null)
						{
							try
							{
								processID = Int32.Parse(idString.Trim());
							}
							catch
							{
								// Leave processID at -1.
							}
						}
						// Older PID files may not have a start time line.
						string startTimeString = streamReader.ReadLine();
						if (startTimeString != null)
						{
							try
							{
								startTimeTicks = Int64.Parse(startTimeString.Trim());
							}
							catch
							{
								// Leave startTimeTicks at -1.
							}
						}
						// Older PID files may not have a process name line.
						string processNameString = streamReader.ReadLine();
						if (processNameString != null && processNameString.Trim().Length > 0)
						{
							processName = processNameString.Trim();
						}
					}
				}
			}
			catch
			{
				// Leave original param values.
			}

			// A file that exists but has no parseable ID reads the same as no file at all.
			return (processID != -1);
		}

	} // End ProcessIDFile
}
