/*
 * Immutable pair of display text and link URI, set once in the constructor and read through
 * getters; the feed reader stores String.Empty here for its summary and fallback lines.
 */
namespace SyveTia.Publish.Core
{
    public class FeedItem
    {
        // For the Link
        private string mText;
        public string Text
        {
            get
            {
                return mText;
            }
        }

        private string mLinkUri;
        public string LinkUri
        {
            get
            {
                return mLinkUri;
            }
        }

        public FeedItem(string text, string linkUri)
        {
            this.mText = text;
            this.mLinkUri = linkUri;
        }
    }// class FeedItem
}// namespace SyveTia.Publish.Core
