using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace SyveTia.Common.Windows
{
	/// <summary>
	/// Holds a lock on a lock file until disposed, so that one thread of all processes works with
	/// the files it guards at a time. The lock is a byte-range lock on the file, which other
	/// processes see on Windows and on Unix alike; threads of this process are kept apart by the
	/// set of paths it holds. The constructor waits for the lock and throws TimeoutException when
	/// the timeout passes first.
	/// </summary>
	public class FileLockClass : IDisposable
	{
		private static readonly HashSet<string> smHeldPaths = new HashSet<string>();

		private string mFullPath;
		private FileStream mStream;

		public FileLockClass(string lockFilePath)
			: this(lockFilePath, Timeout.InfiniteTimeSpan)
		{
		}

		public FileLockClass(string lockFilePath, TimeSpan timeout)
		{
			mFullPath = System.IO.Path.GetFullPath(lockFilePath);
			DateTime deadline = (timeout == Timeout.InfiniteTimeSpan) ? DateTime.MaxValue : DateTime.UtcNow + timeout;

			lock (smHeldPaths)
			{
				while (smHeldPaths.Contains(mFullPath))
				{
					if (!WaitUntil(deadline))
					{
						throw new TimeoutException(string.Format("Timed out waiting for the lock file '{0}'.", mFullPath));
					}
				}
				smHeldPaths.Add(mFullPath);
			}

			try
			{
				string directory = System.IO.Path.GetDirectoryName(mFullPath);
				if (!Directory.Exists(directory))
				{
					Directory.CreateDirectory(directory);
				}

				while (mStream == null)
				{
					FileStream stream = null;
					try
					{
						stream = new FileStream(mFullPath, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite | FileShare.Delete);
						stream.Lock(0, 1);
						mStream = stream;
					}
					catch (IOException)
					{
						if (stream != null)
						{
							stream.Dispose();
						}
						if (DateTime.UtcNow >= deadline)
						{
							throw new TimeoutException(string.Format("Timed out waiting for the lock file '{0}'.", mFullPath));
						}
						Thread.Sleep(50);
					}
				}
			}
			catch
			{
				Release();
				throw;
			}
		}

		// Waits on the set for another thread to release a path; false once the deadline passed.
		private static bool WaitUntil(DateTime deadline)
		{
			if (deadline == DateTime.MaxValue)
			{
				Monitor.Wait(smHeldPaths);
				return true;
			}
			TimeSpan left = deadline - DateTime.UtcNow;
			return left > TimeSpan.Zero && (Monitor.Wait(smHeldPaths, left) || DateTime.UtcNow < deadline);
		}

		private void Release()
		{
			if (mStream != null)
			{
				try
				{
					mStream.Unlock(0, 1);
				}
				catch (IOException)
				{
				}
				mStream.Dispose();
				mStream = null;
			}

			lock (smHeldPaths)
			{
				if (mFullPath != null && smHeldPaths.Remove(mFullPath))
				{
					Monitor.PulseAll(smHeldPaths);
				}
			}
			mFullPath = null;
		}

		public void Dispose()
		{
			Release();
		}
	}
}
