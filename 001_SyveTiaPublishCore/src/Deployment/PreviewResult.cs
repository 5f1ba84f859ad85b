using System.Collections.Generic;

namespace SyveTia.Publish.Core.Deployment
{
    /// <summary>
    /// Result of resolving a preview location.
    /// </summary>
    public sealed class PreviewResult
    {
        /// <summary>
        /// The list is created once and exposed directly. Callers add failures through Failures,
        /// and the reference is never replaced.
        /// </summary>
        private readonly List<PreviewFailure> mFailures = new List<PreviewFailure>();

        public PreviewResult()
        {
        }

        /// <summary>
        /// The resolved preview location, or <c>null</c> when none was found.
        /// </summary>
        public string Location { get; set; }

        /// <summary>
        /// Every failed attempt. Non-<c>null</c>.
        /// </summary>
        public IList<PreviewFailure> Failures
        {
            get { return mFailures; }
        }

        /// <summary>
        /// True when <see cref="Location"/> is non-empty.
        /// </summary>
        public bool Succeeded
        {
            // An empty location counts as failure, just like null. Success does not depend on
            // whether Failures is empty, so a successful result can still list failed attempts.
            get { return !string.IsNullOrEmpty(Location); }
        }
    }
}
