using System;
using System.Collections.Generic;

namespace SyveTia.Common.Xml.Resolver
{
	/// <summary>
	/// Summary description for UriReplaceMapper.
	/// </summary>
	public class UriReplaceMapper : IUriMapper
	{
		private IUriMapper mBaseUriMapper;
		private Dictionary<string, Uri> mReplacementUris;

		/// <summary>
		/// Constructor. Use to create a Uri replacement map resolver that maps explicated uri files possibly to the
		/// filename specified in the catalog or another file. The code will iteratively try to map the uri files
		/// until no more mapping can be performed.
		/// </summary>
		/// <param name="baseUriMapper">
		/// base resolver to fall back to for those schemes not handled by this component
		/// </param>
		public UriReplaceMapper(IUriMapper baseUriMapper)
		{
			mBaseUriMapper = baseUriMapper;
			// Keys are matched ordinally on the exact original string, so differently escaped or
			// cased forms of one URI are separate entries.
			mReplacementUris = new Dictionary<string, Uri>(StringComparer.Ordinal);
		}

		/// <summary>
		/// Empty keys and null targets are ignored silently; registering an existing key replaces
		/// its target.
		/// </summary>
		public void RegisterReplacementUri(string uriAsString, Uri replacmentUri)
		{
			if ((uriAsString != null && uriAsString.Length > 0) &&
				replacmentUri != null)
			{
				mReplacementUris[uriAsString] = replacmentUri;
			}
		}

		public void UnregisterReplacementUri(string uriAsString)
		{
			if (mReplacementUris.ContainsKey(uriAsString))
			{
				mReplacementUris.Remove(uriAsString);
			}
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
			List<Uri> mappedUris = new List<Uri>();
			if (mReplacementUris.ContainsKey(uriToMapAsString))
			{
				Uri mappedUri = mReplacementUris[uriToMapAsString];

				//
				// at this stage, notify the base uri mapper of the mapped
				// uri
				//
				if (mBaseUriMapper != null)
				{
					// The replacement target is resolved through the base mapper; only when it
					// yields nothing is the raw replacement returned.
					List<Uri> possibleUris = mBaseUriMapper.PossibleMappedUris(mappedUri.OriginalString);
					if (possibleUris.Count > 0)
					{
						mappedUris.AddRange(possibleUris);
					}
					else
					{
						// The base mapper yields nothing for the replacement, so the raw
						// replacement is returned, as MapUri does.
						mappedUris.Add(mappedUri);
					}
				}
				else
				{
					mappedUris.Add(mappedUri);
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
						if (!mappedUris.Contains(possibleBaseUri))
						{
							mappedUris.Add(possibleBaseUri);
						}
					}
				}
			}

			return mappedUris;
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
			return MapUri(uriToMapAsString, new HashSet<string>(StringComparer.Ordinal));
		}

		private Uri MapUri(string uriToMapAsString, HashSet<string> visited)
		{
			Uri mappedUri = null;
			if (visited.Add(uriToMapAsString) && mReplacementUris.ContainsKey(uriToMapAsString))
			{
				Uri newMappedUri = mReplacementUris[uriToMapAsString];
				// Recursion lets a replacement itself be replaced, chaining until no entry
				// matches. A string already seen in the chain is not replaced again.
				Uri baseMappedUri = MapUri(newMappedUri.OriginalString, visited);
				if (baseMappedUri != null)
				{
					mappedUri = baseMappedUri;
				}
				else
				{
					mappedUri = newMappedUri;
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
