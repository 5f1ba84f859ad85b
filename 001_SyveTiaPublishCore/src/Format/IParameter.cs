
namespace SyveTia.Publish.Core.Format
{
	/// <summary>
	/// Represents a Parameter object with custom IEnumerable information.
	/// </summary>
	public interface IParameter
	{
		/// <summary>
		/// Name and value pair passed to a stage.
		/// </summary>
		string Name { get;}
		string Value { get;}
	}
}
