/*
 * Shares one process-wide abort flag between threads. Reads and writes are guarded by a lock, and
 * AbortChanged is raised whenever the value flips.
 */
using System;

namespace SyveTia.Automap.Core
{
    public class Globals
    {

        #region Member Variables
        private static bool mAbort = false;
        private static object mSyncObject = new object();
        #endregion

        #region Class Properties
        public static bool Abort
        {
            get
            {
                bool retVal;

                lock (mSyncObject)
                {
                    retVal = mAbort;
                }
                return retVal;
            }
            // The event is raised outside the lock, only on a real change, and with a null sender;
            // handlers run on the thread that set the value.
            set
            {
                bool isChanged = false;
                lock (mSyncObject)
                {
                    if (mAbort != value)
                    {
                        mAbort = value;
                        isChanged = true;
                    }
                }
                if (isChanged && AbortChanged != null)
                {
                    AbortChanged(null, System.EventArgs.Empty);
                }
            }
        }
        #endregion

        #region Events
        public static event System.EventHandler AbortChanged;
        #endregion
	}
}
