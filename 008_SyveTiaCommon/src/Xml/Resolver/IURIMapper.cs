using System;
using System.Collections.Generic;

namespace SyveTia.Common.Xml.Resolver {
    /// <summary>
    /// Maps produced addresses back to the source addresses they came from.
    /// </summary>
    public interface IUriMapper {
        /// <summary>
        /// Given a complete uri (uriToMapAsString), return all possible source uri's from which it could have been produced.
        /// </summary>
        /// <param name="uriToMapAsString">A string that represents a complete maps to URL.</param>
        List<Uri> PossibleMappedUris(string uriToMapAsString);

        /// <summary>
        /// Given a complete uri (uriToMapAsString), return the appropriate source uri from which it was produced.  
        /// This mapping could be associated with file names on local systems as well as external http:// style url's.
        /// </summary>
        /// <param name="uriToMapAsString">A string that represents a complete maps to URL.</param>
        Uri MapUri(string uriToMapAsString);
    }

    /// <summary>
    /// Called after a relative reference is resolved against its base address.
    /// </summary>
    public delegate void ResolvedUriHandler(Uri baseUri, string uriToResolveAsString, Uri resolvedUri);
}
