namespace SyveTia.Publish.Core.Format
{
	/// <summary>
	/// Represents a Capability object with IEnumerable information.
	/// </summary>
	public interface ICapability
	{
		/// <summary>
		/// A single named capability value of a format.
		/// </summary>
		string Name {get;}
		string Value {get;}
	}
}
