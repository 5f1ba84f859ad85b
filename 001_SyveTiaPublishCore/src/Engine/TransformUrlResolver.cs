/*
 * Extends the mapping resolver with two special references. "wwtransform:self" is registered as a
 * replacement for the transform's own file. "wwtransform:super" finds the next existing file after
 * the current one in the ordered candidate list for the same raw reference. A reverse map from
 * resolved file URI back to the raw reference makes this possible; it is seeded with the transform
 * itself and filled by the resolution event.
 */
using System;
using System.Collections.Generic;

using SyveTia.Common;
using SyveTia.Common.Xml.Resolver;

namespace SyveTia.Publish.Core.Engine
{
    public class TransformUrlResolver : MappingUrlResolver
    {
        #region Fields

        private Uri mDefaultUri;
        private string mTransformUriAsString;
        private Uri mTransformUri;
        //Dictionary keyed off of adaptor modified resolved path (e.g. file:///C:/Program%20Files/Microsoft%20Office/Office12/xlintl.dll)
        //value is the raw unchanged reference (e.g. res://xlintl.dll/core.xsl)
        private Dictionary<Uri, string> mReverseResolutionMap;

        #endregion

        #region Initialization and Termination

        /// <summary>
        /// Wraps the mapper in a UriReplaceMapper so "wwtransform:self" can be registered on it
        /// below.
        /// </summary>
        public TransformUrlResolver(IUriMapper uriMapper, Uri defaultUri, string transformUriAsString, Uri transformUri) : this(new UriReplaceMapper(uriMapper), defaultUri, transformUriAsString, transformUri)
        {
        }

        private TransformUrlResolver(UriReplaceMapper uriReplaceMapper, Uri defaultUri, string transformUriAsString, Uri transformUri) : base(uriReplaceMapper, defaultUri, transformUri)
        {
            mDefaultUri = defaultUri;
            mTransformUriAsString = transformUriAsString;
            mTransformUri = transformUri;
            mReverseResolutionMap = new Dictionary<Uri, string>();
            // Seeds the reverse map with the transform's own URI; Transform.Load calls Reset again
            // before each recompile.
            Reset();
            uriReplaceMapper.RegisterReplacementUri("wwtransform:self", transformUri);
            base.ResolvedUri += new ResolvedUriHandler(ResolvedUriHandler);
        }

        #endregion

        #region Methods

        #region Private Methods

        private void ResolvedUriHandler(Uri baseUri, string uriToResolveAsString, Uri resolvedUri)
        {
            if ((resolvedUri != null) && resolvedUri.IsFile)
            {
                try
                {
                    Uri uriToResolve = new Uri(uriToResolveAsString);
                    // Records only absolute references that resolved to a different URI, such as a
                    // reference the mapper redirected to a file. Relative strings throw
                    // UriFormatException in the Uri constructor and are skipped by the empty
                    // catch.
                    if ((uriToResolve.IsAbsoluteUri) && (String.Compare(resolvedUri.AbsoluteUri, uriToResolve.AbsoluteUri, StringComparison.Ordinal) != 0))
                    {
                        mReverseResolutionMap[resolvedUri] = uriToResolveAsString;
                    }
                }
                catch (UriFormatException) { }
            }
        }

        #endregion

        #region Public Methods

        public void Reset()
        {
            mReverseResolutionMap.Clear();
            mReverseResolutionMap[mTransformUri] = mTransformUriAsString;
        }

        public override Uri ResolveUri(Uri baseUri, string uriToResolveAsString)
        {
            Uri resolvedUri = null;

            if (String.Compare(uriToResolveAsString, "wwtransform:super", StringComparison.Ordinal) == 0)
            {
                if (mReverseResolutionMap.ContainsKey(baseUri))
                {
                    string baseUriAsString = mReverseResolutionMap[baseUri];
                    List<Uri> possibleList = PossibleResolvedUris(baseUri, baseUriAsString);
                    int pIndex = 0;
                    // The index starts past the end, so no candidate qualifies until the base's
                    // own position is found. For example, with candidates [A, B, C] and base A, B
                    // is tested and then C, and the first that exists wins. If the base is C or
                    // absent, nothing is found.
                    int index = possibleList.Count;
                    foreach (Uri resolvedUriTest in possibleList)
                    {
                        if (String.Compare(resolvedUriTest.AbsoluteUri, baseUri.AbsoluteUri, StringComparison.Ordinal) == 0)
                        {
                            index = pIndex;
                        }
                        if (pIndex > index)
                        {
                            if (LongPathIO.FileExists(resolvedUriTest.LocalPath))
                            {
                                resolvedUri = resolvedUriTest;
                                break;
                            }
                        }
                        pIndex++;
                    }

                }
                if ((resolvedUri != null) && (mResolvedUri != null))
                {
                    // Raises the resolution event so listeners such as Transform's dependency
                    // tracking also record the file chosen for "wwtransform:super".
                    mResolvedUri(baseUri, uriToResolveAsString, resolvedUri);
                }

                // Must never return a null Uri -- that would cause an error to be returned and the transform would halt.
                if (resolvedUri == null)
                {
                    resolvedUri = mDefaultUri;
                }
            }
            else
            {
                // All other references use the base class's mapping resolution.
                resolvedUri = base.ResolveUri(baseUri, uriToResolveAsString);
            }
                     
            return resolvedUri;
        } 
        #endregion
        #endregion
    }
}
