using System;
using System.Collections.Generic;
using System.Text;

using SyveTia.Common.IO.Path;
using SyveTia.Common.Util;

namespace SyveTia.Common.Xml.Resolver
{
	/// <summary>
	/// Summary description for UriSchemeMapper.
	/// </summary>
	public class UriSchemeMapper : IUriMapper
	{
		[ThreadStatic]
		private static StringBuilder smBuffer;

		private IUriMapper mBaseUriMapper;
		private Dictionary<string, List<Uri>> mSchemeToBaseUris;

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
		/// Constructor. Use to create a Uri map resolver that maps schemes to different filenames.
		/// </summary>
		/// <param name="baseUriMapper">
		/// base resolver to fall back to for those schemes not handled by this mapper
		/// </param>
		public UriSchemeMapper(IUriMapper baseUriMapper)
		{
			mBaseUriMapper = baseUriMapper;
			// Schemes compare case-insensitively here, unlike the ordinal replace mappers.
			mSchemeToBaseUris = new Dictionary<string, List<Uri>>(StringComparer.OrdinalIgnoreCase);
		}

		public bool Empty
		{
			get
			{
				return mSchemeToBaseUris.Count == 0;
			}
		}

		public void RegisterSchemeBaseUris(string scheme, List<Uri> baseUris)
		{
			if ((scheme != null && scheme.Length > 0) &&
				baseUris != null)
			{
				// A copy is stored so later changes to the caller's list do not alter the
				// registration.
				mSchemeToBaseUris[scheme] = new List<Uri>(baseUris);
			}
		}

		public void UnregisterSchemeBaseUris(string scheme)
		{
			if (mSchemeToBaseUris.ContainsKey(scheme))
			{
				mSchemeToBaseUris.Remove(scheme);
			}
		}

		/// <summary>
		/// Same rewrite as the replace-scheme mapper: host is folded into the path and a leading
		/// slash gets "." so combining with a base URI keeps the base directory.
		/// </summary>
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
			List<Uri> mappedUris = new List<Uri>();
			if (UriInfo.UriSchemeExpression.IsMatch(uriToMapAsString))
			{
				try
				{
					Uri testUri = new Uri(uriToMapAsString);

					string possibleMappedPath = GetPathAndQuery(testUri);

					//
					// check if possible mappings need to take place
					//
					if (mSchemeToBaseUris.ContainsKey(testUri.Scheme))
					{
						//
						// any of these will work and will be attempted in a loop
						// to see if anyone of them will work
						//
						foreach (Uri baseUri in mSchemeToBaseUris[testUri.Scheme])
						{
							// Every base URI is listed whether or not the file exists; existence
							// is checked only by MapUri.
							Uri possibleMappedUri = new Uri(baseUri, possibleMappedPath);
							mappedUris.Add(possibleMappedUri);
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
			Uri mappedUri = null;

			if (UriInfo.UriSchemeExpression.IsMatch(uriToMapAsString))
			{
				try
				{
					Uri testUri = new Uri(uriToMapAsString);

					string possibleMappedPath = GetPathAndQuery(testUri);

					List<Uri> possibleMatchingUris = new List<Uri>();

					//
					// check if possible mappings need to take place
					//
					if (mSchemeToBaseUris.ContainsKey(testUri.Scheme))
					{
						//
						// any of these will work and will be attempted in a loop
						// to see if anyone of them will work
						//
						foreach (Uri baseUri in mSchemeToBaseUris[testUri.Scheme])
						{
							// Bases are tried in registration order; the first existing hit wins.
							Uri possibleMappedUri = new Uri(baseUri, possibleMappedPath);

							// see if the parent directory exists. If the file doesn't exist we 
							// want to return the mapped uri on any URL we can, so that 
							// the caller can give a proper error message
							if (possibleMappedUri.IsFile)
							{
								// Also tried unescaped, for files whose on-disk names contain
								// characters that appear percent-encoded in the URI, such as "%20"
								// for a space.
								Uri decodedMappedUri = new Uri(baseUri, Uri.UnescapeDataString(possibleMappedPath.ToString()));

								// Precedence per base: exact file, decoded file, exact directory,
								// decoded directory; only after these fail is the parent-directory
								// case kept as a fallback candidate.
								if (LongPathIO.FileExists(possibleMappedUri.LocalPath))
								{
									mappedUri = possibleMappedUri;
									break;
								}
								else if (LongPathIO.FileExists(decodedMappedUri.LocalPath))
								{
									mappedUri = decodedMappedUri;
									break;
								}

								else if (LongPathIO.DirectoryExists(possibleMappedUri.LocalPath))
								{
									mappedUri = possibleMappedUri;
									break;
								}
								else if (LongPathIO.DirectoryExists(decodedMappedUri.LocalPath))
								{
									mappedUri = decodedMappedUri;
									break;
								}
								else if (LongPathIO.DirectoryExists(FileUtil.GetDirectoryName(possibleMappedUri.LocalPath)))
								{
									// Parent exists but the target does not; kept so a caller can
									// report a precise missing-file error instead of getting null.
									possibleMatchingUris.Add(possibleMappedUri);
								}
								else if (LongPathIO.DirectoryExists(FileUtil.GetDirectoryName(decodedMappedUri.LocalPath)))
								{
									possibleMatchingUris.Add(decodedMappedUri);
								}
							}
						}
					}

					// The base mapper is consulted before falling back to a non-existent
					// candidate, so a real mapping elsewhere beats a guessed path.
					if ((mappedUri == null) && (mBaseUriMapper != null))
					{
						// ask our base uri mapper and see if they have a possible
						// mapping for this uri
						mappedUri = mBaseUriMapper.MapUri(uriToMapAsString);
					}

					if ((mappedUri == null) &&
						(possibleMatchingUris.Count > 0))
					{
						// First candidate by base order is returned when nothing exists anywhere.
						mappedUri = possibleMatchingUris[0];
					}
				}
				catch (UriFormatException)
				{
					// just ignore it
				}
			}

			// Handles non-URI input and malformed URIs; after a successful try above this repeats
			// an earlier null base lookup.
			if ((mappedUri == null) && (mBaseUriMapper != null))
			{
				mappedUri = mBaseUriMapper.MapUri(uriToMapAsString);
			}

			return mappedUri;
		}

		#endregion // IUriMapper Members
	}
}
