using SyveTia.Common.Logging;

namespace SyveTia.Publish.Core.Deployment
{
  /// <summary>
  /// Base interface for the various deployment targets.
  /// </summary>
	public interface IDeployTarget
	{
		/// <summary>
		/// Clean the target location.
		/// </summary>
		/// <param name="progress">Used to provide feedback to the logger.</param>
		/// <param name="formatTarget">The format type.</param>
		bool Clean(IProgress progress, Project.FormatTarget formatTarget);
	  /// <summary>
	  /// Deploy to the target location.
	  /// </summary>
	  /// <param name="progress">Used to provide feedback to the logger.</param>
		/// <param name="formatTarget">The format type.</param>
		bool Deploy(IProgress progress, Project.FormatTarget formatTarget);
	}
}
