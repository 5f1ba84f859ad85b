namespace SyveTia.Publish.Core
{
    /// <summary>
    /// At A Glance Item class gives access to individual At a Glance Link.
    /// </summary>
    public class AtAGlanceItem
    {
        /// <summary>
        /// Both fields are set only in the constructor, so an item is immutable once created.
        /// </summary>
        string mText;
        string mLinkUri;

        /// <summary>
        /// Link display text
        /// </summary>
        public string Text
        {
            get { return mText; }
        }

        /// <summary>
        /// Link URI
        /// </summary>
        public string LinkUri
        {
            get { return mLinkUri; }
        }

        /// <summary>
        /// Stores text and link as given; no null or format check is made on either.
        /// </summary>
        public AtAGlanceItem(string text, string linkUri)
        {
            mText = text;
            mLinkUri = linkUri;
        }
    }
}
