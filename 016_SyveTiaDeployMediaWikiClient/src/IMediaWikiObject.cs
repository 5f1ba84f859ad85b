namespace SyveTia.Deploy.MediaWiki.Client
{
	/// <summary>
	/// Common type of the objects a page list hands out for a title: Page, Image or Category.
	/// </summary>
	public interface IMediaWikiObject
	{
	}
}
