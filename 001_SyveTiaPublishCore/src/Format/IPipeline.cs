namespace SyveTia.Publish.Core.Format
{
	/// <summary>
	/// Represents a Pipeline object with its dependencies and stages.
	/// </summary>
	public interface IPipeline
	{
		/// <summary>
		/// Named pipeline with dependencies and stages.
		/// </summary>
		string Name { get;}
		IDependencies Dependencies { get;}
		IStages Stages { get;}
	}
}
