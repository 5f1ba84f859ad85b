using System;
using System.IO;
using System.Xml;

namespace SyveTia.Common.Xml.Resolver
{
	/// <summary>
	/// A resolver that serves only the source document and answers every other reference with a
	/// one-space stream.
	/// </summary>
	public class EmptyUrlResolver : XmlUrlResolver
	{
		private Uri mEmptyUri;
		private string mSourceUriAsString;
		private Uri mSourceUri;

		public EmptyUrlResolver(Uri emptyUri, string sourceUriAsString, Uri sourceUriResolved)
			: base()
		{
			mEmptyUri = emptyUri;
			mSourceUriAsString = sourceUriAsString;
			// An empty source string makes the source Uri the empty Uri, so every request then
			// gets the empty resource. A null source string throws here.
			if (mSourceUriAsString.Length > 0)
			{
				mSourceUri = sourceUriResolved;
			}
			else
			{
				mSourceUri = mEmptyUri;
			}
		}

		public override object GetEntity(Uri absoluteUri, string role, System.Type ofObjectToReturn)
		{
			object returnObject;
			if (ofObjectToReturn.FullName == "System.IO.Stream")
			{
				// Determine if the Uri is equal as a string
				bool isEmptyUri;
				if (absoluteUri.AbsoluteUri == mEmptyUri.AbsoluteUri)
				{ // the Uri is for the empty Uri
					isEmptyUri = true;
				}
				else if (absoluteUri.AbsoluteUri == mSourceUri.AbsoluteUri)
				{ // the Uri is for the source Uri
					isEmptyUri = false;
				}
				else
				{ // the Uri is not known (and is therefore considered to be the empty Uri)
					isEmptyUri = true;
				}

				// Handle the Uri
				if (isEmptyUri)
				{ // return the empty Uri
					// A single space rather than zero bytes, so readers get some content instead
					// of an empty stream.
					returnObject = new MemoryStream(new byte[] { 0x20 }, false);
				}
				else
				{ // return the source Uri
					returnObject = base.GetEntity(absoluteUri, role, ofObjectToReturn);
				}
			}
			else
			{
				returnObject = base.GetEntity(absoluteUri, role, ofObjectToReturn);
			}
			return returnObject;
		}

		public override Uri ResolveUri(Uri baseUri, string uriToResolveAsString)
		{ // try to return either the Empty Uri or the Source Uri
			Uri resolvedUri;
			// Matches the raw string or the resolved Uri, either exactly or after unescaping. For
			// example, "a%20b.xml" matches "a b.xml".
			if (uriToResolveAsString == mSourceUriAsString ||
				uriToResolveAsString == mSourceUri.AbsoluteUri ||
				System.Uri.UnescapeDataString(uriToResolveAsString) == System.Uri.UnescapeDataString(mSourceUriAsString) ||
				System.Uri.UnescapeDataString(uriToResolveAsString) == System.Uri.UnescapeDataString(mSourceUri.AbsoluteUri))
			{ // return the source Uri
				resolvedUri = mSourceUri;
			}
			else
			{ // return the empty Uri
				resolvedUri = mEmptyUri;
			}
			return resolvedUri;
		}

		/// <summary>
		/// Resolves the specified Uri with no base Uri.
		/// <para/>Uses either the Empty Uri or the SourceUri.
		/// </summary>
		/// <param name="uriToResolveAsString">A string (such as urn or file system path) to resolve.</param>
		/// <returns>A Uri</returns>
		public Uri ResolveAbsoluteUri(string uriToResolveAsString)
		{ // try to return either the Empty Uri or the Source Uri
			return this.ResolveUri(null, uriToResolveAsString);
		}
	}
}
