/*
 * Options for syncing format targets, all enabled by default. SyncTargets reads the inherited
 * Create, Update and Delete flags to add, refresh or remove whole targets. SyncConfigurations
 * reads the part flags, and UpdateFormatSettings also gates the target-ID remapping.
 */
namespace SyveTia.Publish.Core.Project.Synchronization
{
    public class TargetSynchronizationSettings : SynchronizationSettings
    {
        /// <summary>
        /// When false, SyncTargets skips all target work, and SyncConfigurations copies nothing
        /// even with the part flags on.
        /// </summary>
        private bool m_SynchronizeTargets;
        private bool m_SynchronizeConditions;
        private bool m_SynchronizeVariables;
        private bool m_SynchronizeCrossReferences;
        private bool m_UpdateFormatSettings;

        /// <summary>
        /// The three sub-settings are created here and exposed without setters, so they are never
        /// null and are changed in place; each is passed to its collection's Sync call.
        /// </summary>
        private SynchronizationSettings m_ConditionSettings;
        private SynchronizationSettings m_VariableSettings;
        private SynchronizationSettings m_CrossReferenceSettings;

        public TargetSynchronizationSettings()
        {
            m_SynchronizeTargets = true;
            m_SynchronizeConditions = true;
            m_SynchronizeVariables = true;
            m_SynchronizeCrossReferences = true;
            m_UpdateFormatSettings = true;

            m_ConditionSettings = new SynchronizationSettings();
            m_VariableSettings = new SynchronizationSettings();
            m_CrossReferenceSettings = new SynchronizationSettings();
        }

        public bool SynchronizeTargets
        {
            get { return m_SynchronizeTargets; }
            set { m_SynchronizeTargets = value; }
        }

        public bool SynchronizeConditions
        {
            get { return m_SynchronizeConditions; }
            set { m_SynchronizeConditions = value; }
        }

        public bool SynchronizeVariables
        {
            get { return m_SynchronizeVariables; }
            set { m_SynchronizeVariables = value; }
        }

        public bool SynchronizeCrossReferences
        {
            get { return m_SynchronizeCrossReferences; }
            set { m_SynchronizeCrossReferences = value; }
        }

        public bool UpdateFormatSettings
        {
            get { return m_UpdateFormatSettings; }
            set { m_UpdateFormatSettings = value; }
        }

        public SynchronizationSettings ConditionSettings
        {
            get { return m_ConditionSettings; }
        }

        public SynchronizationSettings VariableSettings
        {
            get { return m_VariableSettings; }
        }

        public SynchronizationSettings CrossReferenceSettings
        {
            get { return m_CrossReferenceSettings; }
        }
    }
}
