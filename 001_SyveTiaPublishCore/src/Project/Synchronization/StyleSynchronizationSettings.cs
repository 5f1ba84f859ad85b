/*
 * Adds two flags to the create/update/delete trio, both true by default: SynchronizeStyles gates
 * ProjectSynchronization.SyncStyles, and UpdateStyleHierarchy lets RuleSynchronization move
 * existing rules when their parent differs.
 */
namespace SyveTia.Publish.Core.Project.Synchronization
{
    public class StyleSynchronizationSettings : SynchronizationSettings
    {
        private bool m_UpateStyleHierarchy;
        private bool m_SynchronizeStyles;
        
        public StyleSynchronizationSettings()
            : base()
        {
            m_SynchronizeStyles = true;
            m_UpateStyleHierarchy = true;
        }

        public bool SynchronizeStyles
        {
            get { return m_SynchronizeStyles; }
            set { m_SynchronizeStyles = value; }
        }

        public bool UpdateStyleHierarchy
        {
            get { return m_UpateStyleHierarchy; }
            set { m_UpateStyleHierarchy = value; }
        }      
    }
}
