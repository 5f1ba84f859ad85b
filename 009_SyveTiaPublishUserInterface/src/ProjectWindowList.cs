using System;
using System.Collections.Generic;
using SyveTia.Publish.Core.Project;
using SyveTia.Publish.UserInterface.Dialogs;
using SyveTia.Common;

namespace SyveTia.Publish.UserInterface
{
    /// <summary>
    /// Class responsible for managing a list of ProjectWindows for a desired application
    /// </summary>
    public sealed class ProjectWindowList : IProjectWindowList
    {
        #region Member Data
        private List<IProjectWindow> mWindowList = new List<IProjectWindow>();
        #endregion

        #region Impl
        /// <summary>
        /// Singleton Instance
        /// </summary>
        public static ProjectWindowList Instance
        {
            get
            {
                // Only one list exists per process, and every caller shares this instance.
                return Singleton<ProjectWindowList>.Instance;
            }
        }
        #endregion

        #region Events
        /// <summary>
        /// Event sent whenever a new Window is created
        /// </summary>
        public System.EventHandler<ProjectWindowEventArgs> WindowAdded = null;

        /// <summary>
        /// Event sent whenever a Window is Removed
        /// </summary>
        public System.EventHandler<ProjectWindowEventArgs> WindowRemoved = null;
        #endregion

        #region Functions
        internal void Add(IProjectWindow window)
        {
            InternalAdd(window);
        }

        internal bool CloseAll()
        {
            // Iterates backwards because each Close raises Closed, which removes that window from
            // the list while the loop is running; a forward index would skip entries.
            for (int i = mWindowList.Count - 1; i >= 0; --i)
                mWindowList[i].Close();

            // A window that cancels its close stays in the list, so false means at least one
            // window refused to close.
            return mWindowList.Count == 0;
        }

        private void InternalAdd(IProjectWindow window)
        {
            // The same window object may be registered once only, because a second add would
            // subscribe to its Closed event twice.
            if (mWindowList.Contains(window))
                throw (new ArgumentException("Window already exists"));

            mWindowList.Add(window);

            OnWindowAdded(window);
        }

        private void Remove(IProjectWindow window)
        {
            mWindowList.Remove(window);

            OnWindowRemoved(window);
        }

        private void OnWindowAdded(IProjectWindow window)
        {
            // Removal is driven entirely by this handler, so the list never shrinks except when a
            // registered window raises Closed.
            window.Closed += new EventHandler(WindowClosed);

            if (WindowAdded != null)
                WindowAdded(this, new ProjectWindowEventArgs(window));
        }

        private void OnWindowRemoved(IProjectWindow window)
        {
            if (WindowRemoved != null)
                WindowRemoved(this, new ProjectWindowEventArgs(window));
        }

        private void WindowClosed(object sender, EventArgs e)
        {
            // A sender that is not an IProjectWindow arrives here as null, and List.Remove then
            // removes nothing but WindowRemoved still fires.
            Remove(sender as IProjectWindow);
        }

        /// <summary>
        /// Searches within the collection for the specified <see cref="Project"/> object.
        /// </summary>
        /// <param name="project">The <see cref="Project"/> object to search within the collection.</param>
        /// <returns>Returns the <see cref="IProjectWindow"/> reference matching the specified <see cref="Project"/>.</returns>
        public IProjectWindow GetWindowForProject(Project project)
        {
            // Matches by reference, so the result is the first window holding this exact Project
            // object, or null when there is none.
            IProjectWindow ret = null;

            foreach (IProjectWindow projectWindow in mWindowList)
            {
                if (projectWindow.Project == project)
                {
                    ret = projectWindow;
                    break;
                }
            }

            return ret;
        }

        /// <summary>
        /// Searches within the collection for the specified path.
        /// </summary>
        /// <param name="path">The <see cref="Project"/> path reference to search for.</param>
        /// <returns>Returns the <see cref="IProjectWindow"/> reference matching the specified <see cref="Project"/> path.</returns>
        public IProjectWindow GetWindowForPath(string path)
        {
            IProjectWindow ret = null;

            foreach (IProjectWindow projectWindow in mWindowList)
            {
                // Paths are compared case-insensitively, and windows with no project are skipped
                // so a null Project never throws here.
                if (projectWindow.Project != null && String.Compare(projectWindow.Project.Path, path, true) == 0)
                {
                    ret = projectWindow;
                    break;
                }
            }

            return ret;
        }
        #endregion

        #region Accessors
        /// <summary>
        /// Returns a count of all <see cref="IProjectWindow"/> objects within the collection.
        /// </summary>
        public Int32 Count
        {
            get { return mWindowList.Count; }
        }

        /// <summary>
        /// The <see cref="IProjectWindow"/> referenced at the specified <i>index</i> within the collection.
        /// </summary>
        public IProjectWindow this[Int32 index]
        {
            get { return mWindowList[index]; }
        }

        /// <summary>
        /// The <see cref="IProjectWindow"/> referenced by the specified <i>path</i> within the collection.
        /// </summary>
        public IProjectWindow this[string path]
        {
            get { return GetWindowForPath(path); }
        }

        /// <summary>
        /// The <see cref="IProjectWindow"/> referenced by the specified <see cref="Project"/> path within the collection.
        /// </summary>
        public IProjectWindow this[Project project]
        {
            get { return GetWindowForProject(project); }
        }


        #endregion

        #region IEnumerable Members

        /// <summary>
        /// Enumerates and returns all <see cref="IProjectWindow"/> objects within the collection.
        /// </summary>
        public IEnumerator<IProjectWindow> GetEnumerator()
        {
            return mWindowList.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return mWindowList.GetEnumerator();
        }
        #endregion
    }
}
