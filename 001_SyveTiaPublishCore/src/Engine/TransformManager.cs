/*
 * Caches one Transform per mapped local file path, guarded by a single lock. GetTransform maps the
 * URI string through the IUriMapper. A cached entry is returned without checking the file again.
 * Otherwise a Transform is created and cached only if the file exists; if not, an error is logged
 * and null is returned. A URI that fails to map returns null with nothing logged. Two URI strings
 * that map to the same path share one Transform, which keeps the first string it was given.
 */
using System;
using System.Collections.Generic;

using SyveTia.Common;
using SyveTia.Common.Logging;
using SyveTia.Common.Xml.Resolver;
using SyveTia.Publish.Core.Resources;

namespace SyveTia.Publish.Core.Engine
{
    public class TransformManager : ITransformManager
    {
        #region Fields

        private IUriMapper mUriMapper;
        // A map fromm an absolute system path to a transform object
        private Dictionary<string, ITransform> mCache;
        private readonly object mSyncRoot = new object();

        #endregion

        #region Constructors

        public TransformManager(IUriMapper uriMapper)
        {
            mUriMapper = uriMapper;
            // Case-insensitive keys, so paths that differ only in letter case share one cached
            // transform.
            mCache = new Dictionary<string, ITransform>(StringComparer.OrdinalIgnoreCase);
        }

        #endregion

        #region Accessors

        public object SyncRoot
        {
            get
            {
                return mSyncRoot;
            }
        }

        public IUriMapper UriMapper
        {
            get
            {
                return mUriMapper;
            }
        }

        #endregion

        #region Methods

        public ITransform GetTransform(string transformUriAsString)
        {
            lock(mSyncRoot)
            {
                ITransform transform = null;
                Uri transformUri = mUriMapper.MapUri(transformUriAsString);
                if (transformUri != null)
                {
                    string transformAbsolutePath = transformUri.LocalPath;
                    // A cached hit skips the file existence check; detecting a changed or missing
                    // file is left to Transform.Update and Load.
                    if (mCache.ContainsKey(transformAbsolutePath))
                    {
                        transform = mCache[transformAbsolutePath];
                    }
                    else if (LongPathIO.FileExists(transformUri.LocalPath))
                    {
                        transform = new Transform(mUriMapper, transformUriAsString, transformUri.LocalPath);
                        mCache[transformAbsolutePath] = transform;
                    }
                    else
                    {
                        string message = Messages.TransformFileNotFoundFormat(transformUri.ToString(), transformUri.LocalPath);
                        Log.User.Error(message);
                    }
                }

                return transform;
            }
        }

        #endregion
    }
}
