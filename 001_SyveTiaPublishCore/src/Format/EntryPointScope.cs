namespace SyveTia.Publish.Core.Format
{
  /// <summary>
  /// Describes the scope of a format task entry point.
  /// </summary>
	public enum EntryPointScope
	{
	  /// <summary>
	  /// No entry point type is set.
	  /// </summary>
		None=0,
	  /// <summary>
	  /// The entry point is for individual document(s).
	  /// </summary>
		Document=1,
	  /// <summary>
	  /// The entry point is for a group of document(s).
	  /// </summary>
		Group=2,
	  /// <summary>
	  /// The entry point is for an entire publishing project.
	  /// </summary>
		Project=3
	}
}
