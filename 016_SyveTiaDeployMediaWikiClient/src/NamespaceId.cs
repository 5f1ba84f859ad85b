namespace SyveTia.Deploy.MediaWiki.Client
{
	/// <summary>
	/// MediaWiki namespace numbers, the same as the keys of Site.DEFAULT_NAMESPACES.
	/// </summary>
	public enum NamespaceId
	{
		Image = 6,
		Category = 14
	}
}
