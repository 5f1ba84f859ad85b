/*
 * Pairs a byte sequence to match with its replacement bytes; the constructor stores both arrays as
 * given, exposed through get-only properties.
 */
namespace SyveTia.Common.Util
{
    public class SearchReplaceBytesEntry
    {
        public SearchReplaceBytesEntry(byte[] match, byte[] replacement)
        {
            mMatch = match;
            mReplacement = replacement;
        }
        public byte[] Match
        {
            get { return mMatch; }
        }
        public byte[] Replacement
        {
            get { return mReplacement; }
        }
        private byte[] mMatch;
        private byte[] mReplacement;
    }
}
