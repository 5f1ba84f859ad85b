namespace SyveTia.Publish.Core
{
	/// <summary>
	/// Encapsulates a method that renders an RSS feed.
	/// </summary>
	public delegate void FeedRenderer();
}
