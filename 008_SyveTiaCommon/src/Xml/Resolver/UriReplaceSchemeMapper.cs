using System;
using System.Collections.Generic;
using System.Text;

using SyveTia.Common.Util;

namespace SyveTia.Common.Xml.Resolver
{
	/// <summary>
	/// Summary description for UriReplaceSchemeMapper.
	/// </summary>
	public class UriReplaceSchemeMapper : IUriMapper
	{
		/// <summary>
		/// Per-thread buffer so concurrent mappers on different threads do not overwrite each
		/// other's path text.
		/// </summary>
		[ThreadStatic]
		private static StringBuilder smBuffer;

		private IUriMapper mBaseUriMapper;
		private Dictionary<string, Uri> mReplacementSchemeUris;

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "buffer")]
		private static StringBuilder GetBuffer()
		{
			if (smBuffer == null)
			{
				smBuffer = new StringBuilder(1024);
			}
			return smBuffer;
		}

		/// <summary>
		/// Constructor. Use to create a Uri replacement map resolver that maps explicated uri files possibly to the
		/// filename specified in the catalog or another file. The code will iteratively try to map the uri files
		/// until no more mapping can be performed.
		/// </summary>
		/// <param name="baseUriMapper">
		/// base resolver to fall back to for those schemes not handled by this component
		/// </param>
		public UriReplaceSchemeMapper(IUriMapper baseUriMapper)
		{
			mBaseUriMapper = baseUriMapper;
			mReplacementSchemeUris = new Dictionary<string, Uri>(StringComparer.Ordinal);
		}

		/// <summary>
		/// Keyed by the scheme name only, compared ordinally, so the scheme must be registered
		/// exactly as Uri.Scheme reports it (lower case).
		/// </summary>
		public void RegisterReplacementSchemeUri(string uriAsString, Uri replacmentSchemeUri)
		{
			if ((uriAsString != null && uriAsString.Length > 0) &&
				replacmentSchemeUri != null)
			{
				mReplacementSchemeUris[uriAsString] = replacmentSchemeUri;
			}
		}

		public void UnregisterReplacementSchemeUri(string uriAsString)
		{
			if (mReplacementSchemeUris.ContainsKey(uriAsString))
			{
				mReplacementSchemeUris.Remove(uriAsString);
			}
		}

		private string GetPathAndQuery(Uri uri)
		{
			StringBuilder buffer = GetBuffer();
			if (uri.Host.Length > 0)
			{
				buffer.Length = 0;
				buffer.Append(uri.Host);
				buffer.Append(uri.PathAndQuery);
			}
			else
			{
				buffer.Length = 0;
				buffer.Append(uri.PathAndQuery);
			}
			// A leading slash would make the relative part rooted and drop the base URI's path;
			// prefixing "." keeps it relative to the base. Example: "/a/b.xml" becomes
			// "./a/b.xml".
			if (buffer.ToString().IndexOf("/") == 0)
			{
				buffer.Insert(0, ".");
			}

			return buffer.ToString();
		}

		#region IUriMapper Members

		/// <summary>
		/// Returns the URI's that match mapping strings passed in. This is used
		/// to get the Uri mapping without creating a XmlReader or XmlResolver
		/// </summary>
		/// <param name="uriToMapAsString">
		/// An uri string to get the possible mapped URIs for
		/// </param>
		/// <returns>
		/// The mapped to Uri if it was mapped, others null. The Uri can
		/// either be an assembly or a file uri for a file on disk.
		/// </returns>
		public List<Uri> PossibleMappedUris(string uriToMapAsString)
		{
			List<Uri> possibleMappedUris = new List<Uri>();
			if (UriInfo.UriSchemeExpression.IsMatch(uriToMapAsString))
			{
				try
				{
					Uri testUri = new Uri(uriToMapAsString);

					string possibleMappedPath = GetPathAndQuery(testUri);

					//
					// check if possible mappings need to take place
					//
					if (mReplacementSchemeUris.ContainsKey(testUri.Scheme))
					{
						Uri changeSchemeUri = new Uri(mReplacementSchemeUris[testUri.Scheme], possibleMappedPath);

						if (mBaseUriMapper != null)
						{
							List<Uri> possibleUris = mBaseUriMapper.PossibleMappedUris(changeSchemeUri.OriginalString);
							if (possibleUris.Count > 0)
							{
								possibleMappedUris.AddRange(possibleUris);
							}
							else
							{
								// When the base mapper has no mappings for it, the rewritten
								// URI itself is added.
								possibleMappedUris.Add(changeSchemeUri);
							}
						}
						else
						{
							possibleMappedUris.Add(changeSchemeUri);
						}
					}
				}
				catch (UriFormatException)
				{
					// just ignore it
				}
			}

			//
			// get all the base uri maps and add them
			//
			if (mBaseUriMapper != null)
			{
				List<Uri> possibleBaseUris = mBaseUriMapper.PossibleMappedUris(uriToMapAsString);
				if (possibleBaseUris.Count > 0)
				{
					foreach (Uri possibleBaseUri in possibleBaseUris)
					{
						if (!possibleMappedUris.Contains(possibleBaseUri))
						{
							possibleMappedUris.Add(possibleBaseUri);
						}
					}
				}
			}

			return possibleMappedUris;
		}

		/// <summary>
		/// Returns the URI that matches mapping strings passed in. This is used
		/// to get the Uri mapping without creating a XmlReader or XmlResolver
		/// </summary>
		/// <param name="uriToMapAsString">
		/// An uri string to get the mapped URI for
		/// </param>
		/// <returns>
		/// The mapped to Uri. The Uri can either be an assembly or a file uri
		/// for a file on disk.
		/// </returns>
		public Uri MapUri(string uriToMapAsString)
		{
			Uri mappedUri = null;

			if (UriInfo.UriSchemeExpression.IsMatch(uriToMapAsString))
			{
				try
				{
					Uri testUri = new Uri(uriToMapAsString);

					string possibleMappedPath = GetPathAndQuery(testUri);

					//
					// check if possible mappings need to take place
					//
					if (mReplacementSchemeUris.ContainsKey(testUri.Scheme))
					{
						Uri changeSchemeUri = new Uri(mReplacementSchemeUris[testUri.Scheme], possibleMappedPath);

						// Recursive call maps the rewritten URI again, so a replacement into
						// another registered scheme is followed; schemes replaced into each other
						// recurse without end.
						Uri baseMappedUri = MapUri(changeSchemeUri.OriginalString);
						if (baseMappedUri != null)
						{
							mappedUri = baseMappedUri;
						}
						else
						{
							mappedUri = changeSchemeUri;
						}
					}
				}
				catch (UriFormatException)
				{
					// just ignore it
				}
			}

			if ((mappedUri == null) && (mBaseUriMapper != null))
			{
				mappedUri = mBaseUriMapper.MapUri(uriToMapAsString);
			}

			return mappedUri;
		}

		#endregion // IUriMapper Members

	}
}
