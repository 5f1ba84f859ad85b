using System;
using System.Xml;
using System.Collections.Generic;
using SyveTia.Common.Util;

namespace SyveTia.Common.Xml.Resolver
{
	/// <summary>
	/// Maps identifiers through the IUriMapper first, then falls back to normal URL resolution, and
	/// then to the default Uri.
	/// </summary>
	public class MappingUrlResolver : ExtendedUrlResolver
	{
		private IUriMapper mUriMapper;
		private Uri mDefaultUri;

		public MappingUrlResolver(IUriMapper uriMapper, Uri defaultUri)
			: base()
		{
			this.mUriMapper = uriMapper;
			this.mDefaultUri = defaultUri;
		}

		public MappingUrlResolver(IUriMapper uriMapper, Uri defaultUri, Uri baseUri)
			: base(baseUri)
		{
			this.mUriMapper = uriMapper;
			this.mDefaultUri = defaultUri;
		}

		/// <summary>
		/// Returns zero or more possible resolved Uris, using the specified Uri and the specified string (either a URN or Url).
		/// </summary>
		/// <param name="baseUri">Base Uri or null</param>
		/// <param name="uriToResolveAsString">A string (usually a URN or Url) to resolve, null is not accepted</param>
		/// <returns>Zero or more possible resolved Uris</returns>
		public override List<Uri> PossibleResolvedUris(Uri baseUri, string uriToResolveAsString)
		{
			List<Uri> mappedUris = new List<Uri>();
			// The list made above is replaced by the mapper's list, so the candidates are only
			// what the mapper returned.
			mappedUris = this.mUriMapper.PossibleMappedUris(uriToResolveAsString);
			if (mappedUris.Count == 0)
			{ // not found, try to map it another way (ie, we haven't implemented <a href="urn:fileName#fragment"></a> type resolution)
				// Used only when the mapper returns no candidates. The result then holds a single
				// base-resolved Uri.
				Uri resolvedUri = base.ResolveUri(baseUri, uriToResolveAsString);
				if (!mappedUris.Contains(resolvedUri))
				{
					mappedUris.Add(resolvedUri);
				}
			}
			return mappedUris;
		}

		/// <summary>
		/// Maps a URN (such as "urn:library:title")- the default case - to a URI.
		/// <para/>If the URN can't be found, the base ResolveUri is called (which may still return a non-null value if, say, a file system antecedant exists).
		/// <para/>If nothing is resolved, the default Uri is returned.
		/// </summary>
		/// <param name="baseUri">Base Uri used when the string can't be mapped</param>
		/// <param name="uriToResolveAsString">The String (usually a urn) to return the Uri for</param>
		/// <returns>The Uri of the resource</returns>
		public override Uri ResolveUri(Uri baseUri, string uriToResolveAsString)
		{
			Uri resolveUri = null;
			resolveUri = this.mUriMapper.MapUri(uriToResolveAsString);
			if (resolveUri == null)
			{ // not found, try to map it another way (ie, we haven't implemented <a href="urn:fileName#fragment"></a> type resolution)
				resolveUri = base.ResolveUri(baseUri, uriToResolveAsString);
			}
			// ResolvedUri is raised only for mapped or base-resolved results, never when the
			// default Uri is used.
			if (resolveUri != null && this.mResolvedUri != null)
				this.mResolvedUri(baseUri, uriToResolveAsString, resolveUri);
			// The default is used only when both mapping and base resolution give null. If the
			// default is null too, null is returned.
			if (resolveUri == null && this.mDefaultUri != null)
				resolveUri = this.mDefaultUri;
			return resolveUri;
		}
	}
}
