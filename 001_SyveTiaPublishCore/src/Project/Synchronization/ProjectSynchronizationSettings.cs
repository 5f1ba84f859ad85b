/*
 * Groups the style, target and format settings that ProjectSynchronization reads. The three
 * objects are created in the constructor and exposed without setters, so callers adjust their
 * flags in place rather than replacing them.
 */
namespace SyveTia.Publish.Core.Project.Synchronization
{
    public class ProjectSynchronizationSettings
    {
        private StyleSynchronizationSettings m_StyleSettings;
        private TargetSynchronizationSettings m_TargetSettings;
        private FormatSynchronizationSettings m_FormatSettings;

        public ProjectSynchronizationSettings()
        {
            m_StyleSettings = new StyleSynchronizationSettings();
            m_TargetSettings = new TargetSynchronizationSettings();
            m_FormatSettings = new FormatSynchronizationSettings();
        }

        public StyleSynchronizationSettings StyleSettings
        {
            get { return m_StyleSettings; }
        }

        public TargetSynchronizationSettings TargetSettings
        {
            get { return m_TargetSettings; }
        }

        public FormatSynchronizationSettings FormatSettings
        {
            get { return m_FormatSettings; }
        }
    }
}
