using System.Text.RegularExpressions;

namespace SyveTia.Common.Xml.Resolver
{
	/// <summary>
	/// Facts about URI strings shared by the resolvers and mappers.
	/// </summary>
	public static class UriInfo
	{
		/// <summary>
		/// Matches a string that starts with a URI scheme ("file:", "wwassembly:", "urn:"). A scheme
		/// has at least two characters, so a drive letter such as "C:" does not match.
		/// </summary>
		public static readonly Regex UriSchemeExpression = new Regex("^[A-Za-z][A-Za-z0-9+.\\-]+:", RegexOptions.Compiled);
	}
}
