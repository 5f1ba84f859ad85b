/*
 * Holds an exclusive lock file for as long as the object lives. The constructor keeps trying to
 * create the file with no sharing allowed, writes the current process id into it, and sleeps a
 * random interval after each failed attempt. Errors that point to a bad path are rethrown instead
 * of retried. Disposing closes the writer and then deletes the file, which lets another waiting
 * instance take the lock.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

using SyveTia.Common;
using SyveTia.Common.Logging;

namespace SyveTia.Publish.Core.Services
{
    public class WorkspaceCollectionLock : SyveTia.Common.DisposableBase
    {
        ///////////////////////////////////////////////////////////////////////////////////////
        //
        // Public Instance Methods/Interface
        //
        ///////////////////////////////////////////////////////////////////////////////////////
        public WorkspaceCollectionLock(string lockPath)
        {
            // The random delay keeps several waiting processes from retrying at the same moment.
            RNGCryptoServiceProvider randomNumber = new RNGCryptoServiceProvider();
            byte[] randomValue = new Byte[1];

            try
            {
                mLockPath = lockPath;
                mLockStream = null;
                // There is no timeout: the constructor blocks until the file opens or a rethrown
                // exception escapes.
                while (mLockStream == null)
                {
                    try
                    {
                        // With FileShare.None, the open fails with an IOException while any other
                        // handle has the file open; FileMode.Create truncates any content already
                        // there.
                        FileStream fs = new FileStream(mLockPath, FileMode.Create, FileAccess.Write, FileShare.None, 256, false);
                        mLockStream = new StreamWriter(fs, Encoding.UTF8);
                        mLockStream.WriteLine(Process.GetCurrentProcess().Id);
                    }
                    catch (IOException ex)   // a sharing error must mean we couldn't obtain a lock...
                    {
                        // These errors come from the path itself, so retrying would never succeed.
                        if (ex is DirectoryNotFoundException || ex is DriveNotFoundException || ex is PathTooLongException || ex is FileNotFoundException)
                            throw;
                        mLockStream = null;
                        int retryInterval = 0;
                        // A drawn byte of 0 gives 0 ms, so the loop draws again; a byte of 37
                        // gives a 370 ms sleep.
                        while (retryInterval < 10)
                        {
                            randomNumber.GetBytes(randomValue);
                            retryInterval = ((int)randomValue[0]) * 10;   // should evenly distribute somewhere between 10 -> 2550ms
                        }
                        Thread.Sleep(retryInterval);
                    }
                }
            }
            catch
            {
                throw;
            }
        }

        ///////////////////////////////////////////////////////////////////////////////////////
        //
        // Private Instance Methods/Interface
        //
        ///////////////////////////////////////////////////////////////////////////////////////
        protected override void OnDispose( bool disposing )
        {
            // Only an instance that opened the file deletes it, and only after closing its own
            // handle.
            if ( disposing && mLockStream != null )
            {
                mLockStream.Close();
                mLockStream = null;
                LongPathIO.DeleteFile(mLockPath);
            }
        }

        ///////////////////////////////////////////////////////////////////////////////////////
        //
        // Private Instance Fields
        //
        ///////////////////////////////////////////////////////////////////////////////////////
        private String mLockPath;
        private StreamWriter mLockStream;
    }
}
