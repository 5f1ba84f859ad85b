using System;
using System.Collections.Generic;
using System.Xml;
using System.Reflection;
using System.IO;
using SyveTia.Common.Util;

namespace SyveTia.Common.Xml.Resolver
{
	/// <summary>
	/// A URL resolver that can list candidate locations for an identifier and raise ResolvedUri
	/// when it resolves one.
	/// </summary>
	public abstract class ExtendedUrlResolver : XmlUrlResolver
	{
		private Uri mBaseUri;
		protected ResolvedUriHandler mResolvedUri;

		/// <summary>
		/// Returns zero or more possible resolved Uris, using the specified Uri and the specified string (either a URN or Url).
		/// </summary>
		/// <param name="baseUri">Base Uri or null</param>
		/// <param name="uriToResolveAsString">A string (usually a URN or Url) to resolve, null is not accepted</param>
		/// <returns>Zero or more possible resolved Uris</returns>
		public abstract List<Uri> PossibleResolvedUris(Uri baseUri, string uriToResolveAsString);

		public ExtendedUrlResolver()
		{
			// By default, relative paths are resolved against the location of the executing
			// assembly file.
			this.mBaseUri = new Uri(Assembly.GetExecutingAssembly().Location);
		}

		public ExtendedUrlResolver(Uri baseUri)
		{
			this.mBaseUri = baseUri;
		}

		public event ResolvedUriHandler ResolvedUri
		{
			add
			{
				this.mResolvedUri += value;
			}
			remove
			{
				this.mResolvedUri -= value;
			}
		}

		/// <summary>
		/// Returns zero or more possible resolved Uris, using the resolver's base uri and the specified string (either a URN or Url).
		/// </summary>
		/// <param name="uriToResolveAsString">A string (usually a URN or Url) to resolve</param>
		/// <returns>Zero or more possible resolved Uris</returns>
		public virtual List<Uri> PossibleResolvedUris(string uriToResolveAsString)
		{
			return this.PossibleResolvedUris(this.mBaseUri, uriToResolveAsString);
		}

		public override Uri ResolveUri(Uri baseUri, string uriToResolveAsString)
		{
			return base.ResolveUri(baseUri, uriToResolveAsString);
		}

		/// <summary>
		/// Returns null for relative file system paths. Only strings with a scheme, such as "urn:"
		/// or "file:", and rooted paths are resolved against the base Uri.
		/// </summary>
		public virtual Uri ResolveAbsoluteUri(string uriToResolveAsString)
		{
			Uri resolveUri = null;
			if (UriInfo.UriSchemeExpression.IsMatch(uriToResolveAsString) ||
				Path.IsPathRooted(uriToResolveAsString))
			{ // we have a file system path or a URN
				resolveUri = this.ResolveUri(this.mBaseUri, uriToResolveAsString);
			} // else we're a relative file system path, and do nothing
			return resolveUri;
		}
	}
}
