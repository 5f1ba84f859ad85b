/*
 * Keeps an original variable collection and a copy of it: the view edits only the copy, and
 * ApplyData syncs the copy back into the original, so edits are discarded unless ApplyData is
 * called.
 */
namespace SyveTia.Publish.UserInterface.Controllers
{
    ////////////////////////////////////////////////////////////////////////////////////////////
    #region Using Directives

    using SyveTia.Publish.Core.Project;
    using SyveTia.Publish.Core.Project.Synchronization;
    using SyveTia.Publish.UserInterface.Controls;

    #endregion

    ////////////////////////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// Edits a working copy of a variable collection in its view; ApplyData writes the copy back.
    /// </summary>
    public class VariablesController
    {
        #region Fields

        private VariableCollection m_Collection;
        private VariableCollection m_CollectionCopy;
        private IVariablesView m_View;

        #endregion

        public VariableCollection Collection
        {
            set { Init(value); }
        }

        public IVariablesView View
        {
            get { return m_View; }
            // Assigning a view after the collection hands it the existing copy at once, so the two
            // can be set in either order.
            set
            {
                m_View = value;
                if (m_CollectionCopy != null)
                {
                    m_View.SetData(m_CollectionCopy);
                }
            }
        }

        public VariablesController()
        {
        }

        private void Init(VariableCollection collection)
        {
            if (collection != null)
            {
                m_Collection = collection;
                m_CollectionCopy = collection.Copy();
            }
            else
            {
                m_Collection = null;
                // Null empties the old copy in place instead of dropping it, so a view still
                // holding it sees an empty collection.
                if (m_CollectionCopy != null)
                {
                    m_CollectionCopy.Clear();
                }
            }
            if (m_View != null)
            {
                m_View.SetData(m_CollectionCopy);
            }
        }

        public void ApplyData()
        {
            // Needs a non-null Collection set first; otherwise m_Collection is null.
            m_Collection.Sync(m_CollectionCopy, new SynchronizationSettings());
        }
    }
}
