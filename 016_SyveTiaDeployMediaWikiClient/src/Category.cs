/*
 * Category type for the wiki API whose constructor keeps none of its arguments.
 */
using System.Xml;

namespace SyveTia.Deploy.MediaWiki.Client
{
	class Category : IMediaWikiObject
	{
		public Category(Site site, string title, XmlNode info){}

	}
}
