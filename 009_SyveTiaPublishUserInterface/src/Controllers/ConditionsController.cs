/*
 * Edits a condition collection through a copy. Setting Collection keeps the original and stores
 * Copy() as the working data. The view is always handed that copy together with the current
 * expression list. ApplyData syncs the copy back into the original, and ReloadData throws away the
 * edits. Because SetData passes m_Expressions as it stands at that moment, Expressions should be
 * set before Collection or View.
 */
namespace SyveTia.Publish.UserInterface.Controllers
{
    ////////////////////////////////////////////////////////////////////////////////////////////
    #region Using Directives

    using System.Collections.Generic;
    using SyveTia.Publish.Core.Project;
    using SyveTia.Publish.Core.Project.Synchronization;
    using SyveTia.Publish.UserInterface.Controls;

    #endregion

    ////////////////////////////////////////////////////////////////////////////////////////////
    public class ConditionsController
    {
        #region Fields

        private ConditionCollection m_Collection;
        /// <summary>
        /// The same copy instance stays in place across ReloadData and a null Collection, so the
        /// view keeps one object.
        /// </summary>
        private ConditionCollection m_CollectionCopy;
        private List<string> m_Expressions;
        private IConditionsView m_View;

        #endregion

        public ConditionCollection Collection
        {
            set { Init(value); }
        }

        public List<string> Expressions
        {
            set { m_Expressions = value; }
        }

        public IConditionsView View
        {
            get { return m_View; }
            set
            {
                // A view attached after Collection is set still gets the data at once.
                m_View = value;
                if (m_CollectionCopy != null)
                {
                    m_View.SetData(m_CollectionCopy, m_Expressions);
                }
            }
        }

        public ConditionsController()
        {
        }

        private void Init(ConditionCollection collection)
        {
            if (collection != null)
            {
                m_Collection = collection;
                m_CollectionCopy = collection.Copy();
            }
            else
            {
                // A null collection empties the existing copy instead of replacing it, so the view
                // shows an empty list.
                m_Collection = null;
                if (m_CollectionCopy != null)
                {
                    m_CollectionCopy.Clear();
                }
            }
            if (m_View != null)
            {
                m_View.SetData(m_CollectionCopy, m_Expressions);
            }
        }

        /// <summary>
        /// This reloads the data from the original collection into the copy
        /// </summary>
        public void ReloadData()
        {
            // Clear followed by AddRange refills the copy the view already holds. This needs a
            // non-null Collection set earlier.
            m_CollectionCopy.Clear();
            m_CollectionCopy.AddRange(m_Collection.Copy());
            if (m_View != null)
            {
                m_View.SetData(m_CollectionCopy, m_Expressions);
            }
        }

        public void ApplyData()
        {
            // Apply all changes to data object.
            m_Collection.Sync(m_CollectionCopy, new SynchronizationSettings());
        }
    }
}
