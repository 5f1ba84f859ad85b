/*
 * Holds the create, update and delete flags, all true by default. These serve as the base for
 * style and target settings, and as standalone settings for conditions, variables and
 * cross-references.
 */
namespace SyveTia.Publish.Core.Project.Synchronization
{
    public class SynchronizationSettings
    {
        private bool m_Create;
        private bool m_Update;
        private bool m_Delete;

        public SynchronizationSettings()
        {
            m_Create = true;
            m_Update = true;
            m_Delete = true;
        }

        public bool Update
        {
            get { return m_Update; }
            set { m_Update = value; }
        }

        public bool Delete
        {
            get { return m_Delete; }
            set { m_Delete = value; }
        }

        public bool Create
        {
            get { return m_Create; }
            set { m_Create = value; }
        }
    }
}
