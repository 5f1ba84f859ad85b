using System;
using System.IO;
using System.Text;
using SyveTia.Common;
using SyveTia.Common.Windows;

namespace SyveTia.License
{
	/// <summary>
	/// Base class for a <see cref="ISyveTiaLicenseSession"/>.
	/// </summary>
	internal class SyveTiaLicenseFileSession : DisposableBase, ISyveTiaLicenseSession
	{
		#region Members

		private string mFilePath;
		private string mTempFilePath;
		private bool mClosed;
		private FileLockClass mFileLock;
		private FileStream mFileStream;
		private TextReader mTextReader;
		private TextWriter mTextWriter;

		#endregion

		public SyveTiaLicenseFileSession(bool openForReading, string filePath)
		{
			mFilePath = filePath;
			mTempFilePath = null;
			mClosed = false;
			mFileStream = null;
			mTextReader = null;
			mTextWriter = null;

			// A separate file with ".lock" appended is held for the whole session and released in
			// OnDispose.
			mFileLock = new FileLockClass(filePath + ".lock");
			try
			{
				if (openForReading)
				{
					OpenForRead();
				}
				else
				{
					OpenForWrite();
				}
			}
			catch
			{
				// The caller never receives the instance when opening fails, so everything opened
				// so far, the lock included, is released here before rethrowing.
				AbortSession();
				mFileLock.Dispose();
				mFileLock = null;

				throw;
			}
		}

		protected override void OnDispose(bool disposing)
		{
			if (disposing)
			{
				// Disposing without Close aborts the session, so a write session's temp file is
				// deleted and the original file stays unchanged.
				if (!mClosed)
				{
					AbortSession();
				}

				try
				{
					if (mTextReader != null)
					{
						mTextReader.Dispose();
						mTextReader = null;
					}
				}
				catch
				{
					// ignore exceptions here, Close() should have already thrown one if it occured
				}

				try
				{
					if (mTextWriter != null)
					{
						mTextWriter.Dispose();
						mTextWriter = null;
					}
				}
				catch
				{
					// ignore exceptions here, Close() should have already thrown one if it occured
				}

				try
				{
					if (mFileStream != null)
					{
						mFileStream.Dispose();
						mFileStream = null;
					}
				}
				catch
				{
					// ignore exceptions here, Close() should have already thrown one if it occured
				}

				if (mFileLock != null)
				{
					mFileLock.Dispose();
					mFileLock = null;
				}
			}
		}

		#region ISyveTiaLicenseSession Members

		public TextReader Reader
		{
			get { return mTextReader; }
		}

		public TextWriter Writer
		{
			get { return mTextWriter; }
		}

		private void OpenForRead()
		{
			mTextReader = null;
			// When the file does not exist, Reader stays null, and callers must handle that.
			if (LongPathIO.FileExists(mFilePath))
			{
				mFileStream = new FileStream(mFilePath, FileMode.Open, FileAccess.Read, FileShare.Read);
				mTextReader = new StreamReader(mFileStream, Encoding.UTF8);
			}
		}

		private void OpenForWrite()
		{
			// Writes go to a ".tmp" file beside the original, which is only replaced when Close
			// succeeds.
			mTempFilePath = mFilePath + ".tmp";
			mFileStream = new FileStream(mTempFilePath, FileMode.Create, FileAccess.Write, FileShare.None, 1024, FileOptions.None);
			mTextWriter = new StreamWriter(mFileStream, Encoding.UTF8);
		}

		public void Close()
		{
			if (mClosed)
			{
				return;
			}
			// The session is marked closed first, so a Close that throws is neither repeated nor
			// followed by an abort in OnDispose.
			mClosed = true;

			if (mTextWriter != null)
			{
				try
				{
					// Closing the writer also closes the file stream, which releases the temp file
					// before it is moved over the original.
					mTextWriter.Close();
				}
				catch
				{
					// If there was an error cleaning up, attempt to delete the temp file
					DeleteTempFile();
					throw;
				}
				// If there were no errors performing the update, rename the temp file to overwrite the original
				CommitTempFile();
			}
			else
			{
				// clean up if RO
				try
				{
					if (mTextReader != null)
					{
						mTextReader.Close();
					}
				}
				catch
				{
				}

				try
				{
					if (mFileStream != null)
					{
						mFileStream.Close();
					}
				}
				catch
				{
				}
			}
		}

		private void CommitTempFile()
		{
			if (mTempFilePath != null)
			{
				try
				{
					// Overwrite the original file with the temp file
					// Retry a couple of times since the file may be locked by virus detection
					int count = 0;
					// There are up to five attempts 100 ms apart, at most 400 ms of waiting, and
					// only IOException is retried.
					while (true)
					{
						count++;
						try
						{
							if (File.Exists(mFilePath))
							{
								// No backup of the original file is kept.
								File.Replace(mTempFilePath, mFilePath, null, true);
							}
							else
							{
								// Use Move for creation since Replace doesn't create the dest
								File.Move(mTempFilePath, mFilePath);
							}
							// The path is cleared once committed, so a later DeleteTempFile has
							// nothing to remove.
							mTempFilePath = null;
							break;
						}
						catch (IOException)
						{
							if (count >= 5)
							{
								throw;
							}
							System.Threading.Thread.Sleep(100);
						}
					}
				}
				catch
				{
					// delete the temp file on an error
					// The temp has already been commited, no point in trying to delete it
					DeleteTempFile();
					throw;
				}
			}
		}

		private void DeleteTempFile()
		{
			if (mTempFilePath != null)
			{
				try
				{
					if (File.Exists(mTempFilePath))
					{
						File.Delete(mTempFilePath);
					}
				}
				catch
				{
				}
				mTempFilePath = null;
			}
		}

		private void AbortSession()
		{
			mClosed = true;
			try
			{
				if (mTextReader != null)
				{
					mTextReader.Close();
				}
			}
			catch
			{
			}

			try
			{
				if (mTextWriter != null)
				{
					mTextWriter.Close();
				}
			}
			catch
			{
			}

			try
			{
				if (mFileStream != null)
				{
					mFileStream.Close();
				}
			}
			catch
			{
			}

			DeleteTempFile();
		}

		#endregion
	}
}
