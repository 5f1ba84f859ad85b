/*
 * Adds two flags to the base synchronization settings, one for formats and one for format
 * versions. The constructor turns both on, so a caller has to clear them to opt out.
 */
namespace SyveTia.Publish.Core.Project.Synchronization
{
	public class FormatSynchronizationSettings : SynchronizationSettings
	{
		public FormatSynchronizationSettings()
		{
            m_SynchronizeFormats = true;
            m_SynchronizeFormatVersions = true;
		}

        public bool SynchronizeFormats
        {
            get { return m_SynchronizeFormats; }
            set { m_SynchronizeFormats = value; }
        }

        public bool SynchronizeFormatVersions
        {
            get { return m_SynchronizeFormatVersions; }
            set { m_SynchronizeFormatVersions = value; }
        }

        private bool m_SynchronizeFormats;
        private bool m_SynchronizeFormatVersions;
	}

}
