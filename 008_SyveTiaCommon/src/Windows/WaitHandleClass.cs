using System;
using System.IO;
using System.Threading;

namespace SyveTia.Common.Windows
{
	/// <summary>
	/// Holds a system-wide lock of the given name until disposed. On Windows it is a named mutex;
	/// elsewhere, where named mutexes do not reach other processes, it is a FileLockClass on a file
	/// of that name in the temporary folder. With a timeout the constructor throws
	/// TimeoutException when the lock is not had in time.
	/// </summary>
	public class WaitHandleClass : IDisposable
	{
		/// <summary>
		/// How long the bounded constructor waits by default.
		/// </summary>
		public static readonly TimeSpan DefaultBoundedWait = TimeSpan.FromMinutes(2);

		private Mutex mMutex;
		private FileLockClass mFileLock;

		public WaitHandleClass(string name)
			: this(name, Timeout.InfiniteTimeSpan)
		{
		}

		public WaitHandleClass(string name, TimeSpan timeout)
		{
			if (Platform.IsWindows)
			{
				Mutex mutex = new Mutex(false, name.Replace('\\', '.'));
				bool owned;
				try
				{
					owned = mutex.WaitOne(timeout);
				}
				catch (AbandonedMutexException)
				{
					owned = true;
				}
				if (!owned)
				{
					mutex.Dispose();
					throw new TimeoutException(string.Format("Timed out waiting for '{0}'.", name));
				}
				mMutex = mutex;
			}
			else
			{
				mFileLock = new FileLockClass(LockFilePath(name), timeout);
			}
		}

		private static string LockFilePath(string name)
		{
			foreach (char invalid in System.IO.Path.GetInvalidFileNameChars())
			{
				name = name.Replace(invalid, '.');
			}
			return System.IO.Path.Combine(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "SyveTia.locks"), name + ".lock");
		}

		public void Dispose()
		{
			if (mMutex != null)
			{
				mMutex.ReleaseMutex();
				mMutex.Dispose();
				mMutex = null;
			}
			if (mFileLock != null)
			{
				mFileLock.Dispose();
				mFileLock = null;
			}
		}

		/// <summary>
		/// Creates a named event that marks, while it exists, that its owner is running.
		/// </summary>
		public static EventWaitHandle CreateWaitHandle(string name)
		{
			return new EventWaitHandle(false, EventResetMode.ManualReset, name);
		}

		public static void CloseWaitHandle(EventWaitHandle waitHandle)
		{
			if (waitHandle != null)
			{
				waitHandle.Close();
			}
		}
	}
}
