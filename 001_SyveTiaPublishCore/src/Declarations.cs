/*
 * Holds one constant, a URN string named as the schema version.
 */
namespace SyveTia.Publish.Core
{
	public struct Declarations
	{
		public const string SchemaVersion = "urn:SyveTia-Publisher-RecentProjects";
	}
}
