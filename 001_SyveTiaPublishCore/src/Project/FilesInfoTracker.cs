/*
 * Hands out a FilesInfoSearcher for a format target and reuses it while it is still alive through
 * a weak reference. GenerateCompleted clears that reference, so the first request after a generate
 * builds a new searcher.
 */
using System;
using SyveTia.Publish.Core.Files;

namespace SyveTia.Publish.Core.Project
{
    sealed class FilesInfoTracker
    {
        object SyncObject = new object();
        FormatTarget m_Target;
        /// <summary>
        /// Weak reference so that a searcher no caller still holds can be reclaimed by the garbage
        /// collector and rebuilt on demand.
        /// </summary>
        WeakReference m_Searcher;

        public FilesInfoTracker(FormatTarget target)
        {
            target.GenerateCompleted += new EventHandler(Target_GenerateCompleted);
            m_Target = target;
            m_Searcher = new WeakReference( null );
        }

        public FilesInfoSearcher GetSearcher()
        {
            FilesInfoSearcher searcher;
            lock (SyncObject)
            {
                searcher = m_Searcher.Target as FilesInfoSearcher;
                if (searcher != null)
                    return searcher;
            }
            searcher = new FilesInfoSearcher( m_Target );

            m_Searcher.Target = searcher;
            return searcher;
        }

        private void Target_GenerateCompleted(object sender, EventArgs e)
        {
            lock( SyncObject )
            {
                m_Searcher.Target = null;
            }
        }
    }
}
