/*
 * Immutable pair of a target name and a format name, set only by the constructor; a default value
 * has both names null.
 */
namespace SyveTia.Publish.Core.Project
{
    public struct TargetFormatPair
    {
        private string m_TargetName;
        private string m_FormatName;

        
        public string TargetName
        {
            get
            {
                return m_TargetName;
            }
        }

        public string FormatName
        {
            get
            {
                return m_FormatName;
            }
        }

        public TargetFormatPair(string targetName, string formatName)
        {
            m_TargetName = targetName;
            m_FormatName = formatName;
        }
    }
}
