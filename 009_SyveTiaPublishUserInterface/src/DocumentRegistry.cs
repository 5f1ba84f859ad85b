/*
 * Keeps the open document views of one project window in an ordered list and exposes them both by
 * key and through IList. Every member that changes the list updates m_Documents first and then
 * raises DocumentAdded or DocumentRemoved, so handlers already see the new contents. Clear never
 * edits the list itself. It only asks documents to close, first the ordinary ones and then the
 * OverridesPanel ones, so whether they leave the list depends on what their Close does.
 */
using System;
using System.Collections.Generic;
using SyveTia.Publish.UserInterface.Dialogs;

namespace SyveTia.Publish.UserInterface
{
    public class DocumentRegistry : IDocumentRegistry, IList<IDocumentUI>
    {
        /// <summary>
        /// Backing list that every member delegates to. It keeps insertion order and does not
        /// reject duplicates or nulls.
        /// </summary>
        private List<IDocumentUI> m_Documents = null;
        private IProjectWindow m_ProjectWindow = null;
        /// <summary>
        /// Only the starting capacity; the list grows past ten as needed.
        /// </summary>
        private const int DefaultCapacity = 10;

        /// <summary>
        /// Backing delegates for the public events; the add and remove accessors below forward
        /// subscriptions to them.
        /// </summary>
        private event DocumentRegistryEventHandler mDocumentAdded;
        private event DocumentRegistryEventHandler mDocumentRemoved;

        #region IDocumentRegistry Members

        public IProjectWindow ProjectWindow
        {
            get { return m_ProjectWindow; }
        }

        /// <summary>
        /// Linear scan returning the first document whose Key matches exactly, case-sensitively
        /// under the current culture, or null when none matches. Two null strings compare equal, so
        /// a null docKey finds a document whose Key is null.
        /// </summary>
        public IDocumentUI this[string docKey]
        {
            get 
            {
                foreach (IDocumentUI doc in m_Documents)
                {
                    if (String.Compare(doc.Key, docKey) == 0)
                        return doc;
                }

                return null;
            }
        }

        public event DocumentRegistryEventHandler DocumentAdded
        {
            add
            {
                mDocumentAdded += value;
            }
            remove
            {
                mDocumentAdded -= value;
            }
        }

        public event DocumentRegistryEventHandler DocumentRemoved
        {
            add
            {
                mDocumentRemoved += value;
            }
            remove
            {
                mDocumentRemoved -= value;
            }
        }

        #endregion

        internal DocumentRegistry(IProjectWindow projectWindow)
        {
            // The window is stored only for callers to read back through ProjectWindow.
            m_ProjectWindow = projectWindow;
            m_Documents = new List<IDocumentUI>(DefaultCapacity);
        }

        /// <summary>
        /// The action runs against the live list, in order.
        /// </summary>
        public void ForEach(Action<IDocumentUI> action)
        {
            m_Documents.ForEach(action);
        }

        public IDocumentUI Find(Predicate<IDocumentUI> match)
        {
            return m_Documents.Find(match);
        }
        
        /// <summary>
        /// Determines if a document with <paramref name="documentID"/>is contained in this collection
        /// </summary>
        /// <param name="documentID"></param>
        /// <returns>True if a document with matching ID is contained; otherwise false</returns>
        public bool ContainsKey(string documentID)
        {
            // Uses the same comparison as the string indexer and stops at the first match; an
            // empty registry returns false.
            bool containsKey = false;
            foreach (IDocumentUI document in m_Documents)
            {               
                containsKey = (String.Compare(document.Key, documentID) == 0);
                if (containsKey)
                    break;
            }
            return containsKey;
        }

        /// <summary>
        /// Closes every document except OverridesPanel instances.
        /// </summary>
        public bool CloseAllDocuments()
        {
            // Iterates a snapshot copy, because closing a document may remove it from m_Documents
            // and would invalidate enumeration of the live list.
            foreach (IDocumentUI doc in new List<IDocumentUI>(m_Documents))
            {
                // The first document whose Close returns false stops the loop, and later documents
                // are left open.
                if (!(doc is Controls.OverridesPanel) && !doc.Close())
                    break;
            }

            // True only when the list is empty, so an OverridesPanel that is still open makes this
            // false even if every other document closed.
            return (m_Documents.Count == 0);

        }

        /// <summary>
        /// Counterpart of CloseAllDocuments that closes only OverridesPanel documents. It iterates
        /// a copy and stops at the first refusal in the same way.
        /// </summary>
        public bool CloseCustomizationWindows()
        {
             foreach (IDocumentUI doc in new List<IDocumentUI>(m_Documents))
                {
                    if (doc is Controls.OverridesPanel && !doc.Close())
                        break;
                }

                // Also tests the whole list, so any ordinary document still open makes this false.
                return (m_Documents.Count == 0);
        }
        /// <summary>
        /// Raised synchronously on the caller's thread; the null check skips the call when nothing
        /// is subscribed.
        /// </summary>
        protected void OnDocumentAdded(IDocumentUI document)
        {
            if (mDocumentAdded != null)
                mDocumentAdded(new DocumentRegistryEventArgs(document));
        }

        protected void OnDocumentRemoved(IDocumentUI document)
        {
            if (mDocumentRemoved != null)
                mDocumentRemoved(new DocumentRegistryEventArgs(document));
        }
        #region IList<IDocumentUI> Members

        public int IndexOf(IDocumentUI item)
        {
            return m_Documents.IndexOf(item);
        }

        public void Insert(int index, IDocumentUI item)
        {
            m_Documents.Insert(index, item);
            OnDocumentAdded(item);
        }

        public void RemoveAt(int index)
        {
            // The document is captured before removal so the event can report it; an out-of-range
            // index throws before any event fires.
            IDocumentUI doc = m_Documents[index];
            m_Documents.RemoveAt(index);
            OnDocumentRemoved(doc);
        }

        public IDocumentUI this[int index]
        {
            get
            {
                return m_Documents[index];
            }
            set
            {
                // A replacement is reported as a removal followed by an addition. For example,
                // setting slot 0 from A to B fires Removed(A) then Added(B), even when A and B are
                // the same object.
                IDocumentUI doc = m_Documents[index];
                m_Documents[index] = value;
                OnDocumentRemoved(doc);
                OnDocumentAdded(value);
            }
        }

        #endregion

        #region ICollection<IDocumentUI> Members

        public void Add(IDocumentUI item)
        {
            m_Documents.Add(item);
            OnDocumentAdded(item);
        }

        public void Clear()
        {
            // Ordinary documents are closed before customization windows. Both results are
            // ignored, so Count can still be above zero afterwards.
            CloseAllDocuments();
            CloseCustomizationWindows();
        }

        public bool Contains(IDocumentUI item)
        {
            return m_Documents.Contains(item);
        }

        public void CopyTo(IDocumentUI[] array, int arrayIndex)
        {
            m_Documents.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return m_Documents.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public bool Remove(IDocumentUI item)
        {
            // Removes only the first occurrence, and the event fires only if something was
            // actually removed.
            bool removed = m_Documents.Remove(item);
            if (removed)
                this.OnDocumentRemoved(item);

            return removed;
        }

        #endregion

        #region IEnumerable<IDocumentUI> Members

        /// <summary>
        /// Yields from the live list, so changing the registry during enumeration makes the
        /// underlying List enumerator throw.
        /// </summary>
        public IEnumerator<IDocumentUI> GetEnumerator()
        {
            foreach (IDocumentUI doc in m_Documents)
            {
                yield return doc;
            }
        }

        #endregion

        #region IEnumerable Members

        /// <summary>
        /// The non-generic enumerator forwards to the generic one.
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        #endregion
    }
}
