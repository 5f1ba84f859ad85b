using System.Collections.Generic;

namespace SyveTia.Publish.Core.Deployment
{
  /// <summary>
  /// Extended interface for deployment targets that can perform cache invalidation after a successful
  /// publish.
  /// </summary>
  public interface IInvalidatingDeployTarget
  {
    /// <summary>
    /// Invalidates the cache(s) configured on the target after a successful publish.
    /// </summary>
    /// <param name="changedRelativePaths">
    /// Project-relative paths of files added, changed, or deleted by the publish.
    /// </param>
    /// <returns>True when every configured invalidation completes successfully; otherwise false.</returns>
    bool Invalidate(IEnumerable<string> changedRelativePaths);
  }
}
