namespace SyveTia.Publish.Core.Format
{
    /// <summary>
    /// Pairs a target name with the format it uses. Both values are set once and are not checked
    /// for null.
    /// </summary>
    public class TargetInfo
    {
        public TargetInfo(string targetName, FormatInfo formatInfo)
        {
            mTargetName = targetName;
            mFormatInfo = formatInfo;
        }

        /// <summary>
        /// Name of the target ("WebHelp, etc.")
        /// </summary>
        public string TargetName
        {
            get { return mTargetName; }
        }

        /// <summary>
        /// FormatInfo structure describing the target format.
        /// </summary>
        public FormatInfo FormatInfo
        {
            get { return mFormatInfo; }
        }

        private string mTargetName;
        private FormatInfo mFormatInfo;
    } // TargetInfo
}
