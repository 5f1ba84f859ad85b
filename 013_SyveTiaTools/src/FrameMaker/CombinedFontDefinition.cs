/*
 * Plain data holder for a combined font; in CharacterSet only WesternFamily is read, as the font
 * for the FrameRoman fallback during decoding and encoding.
 */
namespace SyveTia.Tools.FrameMaker
{
    class CombinedFontDefinition
    {
        private string mName;
        private string mBaseFamily;
        private string mWesternFamily;
        private FrameEncoding mBaseEncoding;

        public CombinedFontDefinition() { }

        public string Name
        {
            get { return mName; }
            set { mName = value; }
        }

        public string BaseFamily
        {
            get { return mBaseFamily; }
            set { mBaseFamily = value; }
        }

        /// <summary>
        /// Null until set. CharacterSet reads its Length, so it needs a value, possibly an empty
        /// string, before multibyte decoding.
        /// </summary>
        public string WesternFamily
        {
            get { return mWesternFamily; }
            set { mWesternFamily = value; }
        }

        public FrameEncoding BaseEncoding
        {
            get { return mBaseEncoding; }
            set { mBaseEncoding = value; }
        }

    }
}
