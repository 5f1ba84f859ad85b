/*
 * A predicate that decides whether the XML node at the navigator's position matches.
 */
using System.Xml.XPath;

namespace SyveTia.Publish.Core.Files
{
	public interface IFilesInfoSearchCriteria
	{
		bool Match(XPathNavigator navigator);
	}
}
