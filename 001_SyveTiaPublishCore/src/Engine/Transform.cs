/*
 * Wraps one XSLT stylesheet file. It compiles the file only when needed and recompiles it when the
 * file, or any file resolved while compiling it, changes. Load listens to the resolver's
 * ResolvedUri event only while XslCompiledTransform.Load runs, and records each file-based
 * resolution as a TransformDependency with a checksum. UpToDate first checks the main file's
 * checksum, then re-resolves each dependency. Execute holds the instance lock and calls Update
 * first. It sends xsl:message output to the user log as warnings, and on failure logs XSLT
 * positions or a parsed stack trace before rethrowing.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Xsl;

using SyveTia.Common;
using SyveTia.Common.Logging;
using SyveTia.Common.Util;
using SyveTia.Common.Xml.Resolver;
using SyveTia.Publish.Core.Resources;

namespace SyveTia.Publish.Core.Engine
{
    public class Transform : ITransform
    {
        #region Fields

        /// <summary>
        /// Read once per process from app config, defaulting to false, and passed to the
        /// XslCompiledTransform constructor in Load.
        /// </summary>
        private static readonly bool smDebugXSLTransforms =
            AppConfig.Get("DebugXSLTransforms", false);

        private TransformUrlResolver mTransformUrlResolver;
        private string mURI;
        private string mPath;
        private string mAbsolutePath;
        private string mChecksum;
        private ArrayList mDependencies;
        private XslCompiledTransform mXslTransform;
        private readonly object mSyncRoot = new object();
        /// <summary>
        /// Matches the first three "at" frames of a stack trace. It captures the first frame's text
        /// and the file and line of the next two. Used only when an XsltException carries no line
        /// number.
        /// </summary>
        private static Regex smStackTraceExpression =
            new Regex("^\\s+at (?<line1Message>.*?)\\r\\n(\\s+at (.*?) in ?)(?<line2File>(.*?)):line (?<line2Number>[0-9]+)\\r\\n(\\s+at (.*?) in ?)(?<line3File>(.*?)):line (?<line3Number>[0-9]+)\\r\\n");

        #endregion

        #region Constructors

        internal Transform(IUriMapper uriMapper, string uriAsString, string absolutePath)
        {
            mTransformUrlResolver = new TransformUrlResolver(uriMapper, Engine.EmptyUri, uriAsString, new Uri(absolutePath));

            mURI = uriAsString;
            // Display form of the URI, used in log messages and exposed through Path; for example
            // "a/b/page.xsl" becomes "a\b\page.xsl".
            mPath = mURI.Replace('/', '\\');
            mAbsolutePath = absolutePath;
            mChecksum = string.Empty;
            mDependencies = new ArrayList();
            // A null compiled transform makes the first Update call Load whatever the checksum
            // holds.
            mXslTransform = null;
        }

        #endregion

        #region Accessors

        /// <summary>
        /// The same lock that Update and Execute take, so a caller can hold it across several calls
        /// on this transform.
        /// </summary>
        public object SyncRoot
        {
            get
            {
                return mSyncRoot;
            }
        }

        public TransformUrlResolver Resolver
        {
            get
            {
                return mTransformUrlResolver;
            }
        }

        public string Path
        {
            get
            {
                return mPath;
            }
        }

        public string AbsolutePath
        {
            get
            {
                return mAbsolutePath;
            }
        }

        #endregion

        #region Methods

        #region Private Methods

        private void ResolvedUriHandler(Uri baseUri, string uriToResolveAsString, Uri resolvedUri)
        {
            // Only file URIs are recorded, because dependency checks need a local file to
            // checksum.
            if ((resolvedUri != null) && resolvedUri.IsFile)
            {
                TransformDependency transformDependency = new TransformDependency(baseUri, uriToResolveAsString, resolvedUri);
                mDependencies.Add(transformDependency);
            }
        }

        private void Load()
        {
            // If the file is missing, only an error is logged; any earlier compiled transform and
            // dependency list stay as they were.
            if (LongPathIO.FileExists(mAbsolutePath))
            {
                Boolean debugXslt = false;
                if (smDebugXSLTransforms == true)
                {
                    debugXslt = true;
                }
                mXslTransform = new XslCompiledTransform(debugXslt);
                // Clears the resolver's reverse map and the old dependencies before recompiling,
                // so stale entries cannot force needless reloads. The handler is attached only for
                // this Load, so resolutions made later during Execute are not tracked.
                mTransformUrlResolver.Reset();
                ResolvedUriHandler resolvedUriHandler = new ResolvedUriHandler(ResolvedUriHandler);
                mDependencies.Clear();
                mTransformUrlResolver.ResolvedUri += resolvedUriHandler;
                try
                {
                    // TrustedXslt enables script and document() in the stylesheet. The checksum is
                    // stored only after compilation succeeds.
                    mXslTransform.Load(LongPathIO.AddPrefixIfNeeded(mAbsolutePath), XsltSettings.TrustedXslt, mTransformUrlResolver);
                    mChecksum = FileUtil.GetChecksum(mAbsolutePath);
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // If there is an exception processing the transform, then clear out any
                    // cached in-memory version of the transform so that the next time the 
                    // transform is used the file will be re-parsed, then log the error.
                    mXslTransform = null;
                    Log.User.Error(Messages.TransformReadFailedFormat(mPath, mAbsolutePath));
                    // Walks the whole InnerException chain and logs every message, adding line and
                    // position for each XsltException.
                    for (Exception exLoop = ex; exLoop != null; exLoop = exLoop.InnerException)
                    {
                        if (exLoop is XsltException)
                        {
                            XsltException xsltEx = exLoop as XsltException;
                            Log.User.Error(SyveTia.Common.Resources.Messages.ErrorAtLinePositionSourceUriFormat(xsltEx.LineNumber, xsltEx.LinePosition, xsltEx.SourceUri));
                        }

                        Log.User.Error(exLoop.Message);
                    }
                    // Rethrows after clearing mXslTransform, so the next Update tries Load again.
                    throw;
                }
                finally
                {
                    mTransformUrlResolver.ResolvedUri -= resolvedUriHandler;
                }
            }
            else
            {
                Log.User.Error(Messages.TransformFileNotFoundFormat(mPath, mAbsolutePath));
            }
        }

        private bool UpToDate()
        {
            bool upToDate = FileUtil.ChecksumUpToDate(mAbsolutePath, mChecksum);

            if (upToDate)
            {
                int dependencyCount = mDependencies.Count;
                // Stops at the first stale dependency; one change anywhere is enough to trigger a
                // full reload.
                for (int dependencyLoop = 0; dependencyLoop < dependencyCount; dependencyLoop++)
                {
                    upToDate = (mDependencies[dependencyLoop] as TransformDependency).UpToDate(mTransformUrlResolver);
                    if (!upToDate)
                    {
                        break;
                    }
                }
            }

            return upToDate;
        }

        /// <summary>
        /// Snapshot of one resolution made during Load: the base URI, the raw reference and the
        /// file it reached, with that file's checksum.
        /// </summary>
        private class TransformDependency
        {
            private Uri mBaseUri;
            private string mUriToResolveAsString;
            private Uri mResolvedUri;
            private string mChecksum;

            public TransformDependency(Uri baseUri, string uriToResolveAsString, Uri resolvedUri)
            {
                if  (baseUri == null)
                {
                    mBaseUri = null;
                }
                else
                {
                    mBaseUri = new Uri(baseUri.AbsoluteUri);
                }
                mUriToResolveAsString = uriToResolveAsString;
                mResolvedUri = new Uri(resolvedUri.AbsoluteUri);
                mChecksum = FileUtil.GetChecksum(mResolvedUri.LocalPath);
            }

            public bool UpToDate(TransformUrlResolver transformUrlResolver)
            {
                bool upToDate = false;

                // Resolves the same reference again against the same base. If it now reaches a
                // different file (path compared case-insensitively) or a non-file URI, the
                // dependency counts as stale even when the old file is unchanged. Adding an
                // overriding file therefore also causes a recompile.
                Uri resolvedAgainUri = transformUrlResolver.ResolveUri(mBaseUri, mUriToResolveAsString);
                if ((resolvedAgainUri != null) && resolvedAgainUri.IsFile && (string.Compare(resolvedAgainUri.LocalPath, mResolvedUri.LocalPath, true) == 0))
                {
                    upToDate = FileUtil.ChecksumUpToDate(mResolvedUri.LocalPath, mChecksum);
                }

                return upToDate;
            }
        }

        #endregion

        #region Public Methods

        public void Update()
        {
            lock(mSyncRoot)
            {
                // Recompiles when nothing has been compiled yet, or when any recorded checksum or
                // resolution has changed.
                if ((mXslTransform == null) || !UpToDate())
                {
                    Load();
                }
            }
        }

        private void Transform_XsltMessageEncountered(object sender, XsltMessageEncounteredEventArgs messageEvent)
        {
            Log.User.Warn(messageEvent.Message);
        }

        public void Execute(XmlTextReader input, XsltArgumentList xsltArgumentList, TextWriter writer)
        {
            lock(mSyncRoot)
            {
                // Update takes mSyncRoot again. C# lock is reentrant, so this nested lock does not
                // block.
                Update();

                XsltMessageEncounteredEventHandler xsltMessageEncountered = new XsltMessageEncounteredEventHandler(Transform_XsltMessageEncountered);
                // The handler is added to the caller's argument list for this call only. It is
                // removed in finally, so reusing the list does not log each message twice.
                xsltArgumentList.XsltMessageEncountered += xsltMessageEncountered;
                try
                {
                    mXslTransform.Transform(input, xsltArgumentList, writer);
                }
                catch (Exception ex)
                {
                    for (Exception exLoop = ex; exLoop != null; exLoop = exLoop.InnerException)
                    {
                        if (exLoop is XsltException)
                        {
                            XsltException xsltEx = exLoop as XsltException;
                            // A usable line number is logged directly. Otherwise the stack trace
                            // regex extracts file and line. Exceptions in the chain that are not
                            // XsltException add nothing to the log.
                            if (xsltEx.LineNumber > 0)
                            {
                                Log.User.Error(SyveTia.Common.Resources.Messages.ErrorAtLinePositionSourceUriFormat(xsltEx.LineNumber, xsltEx.LinePosition, xsltEx.SourceUri));
                            }
                            else if (exLoop.StackTrace != null)
                            {
                                Match matchIterator = smStackTraceExpression.Match(exLoop.StackTrace);
                                if  (matchIterator.Success)
                                {
                                    // Just get the .xslt file and line
                                    string line1Message = matchIterator.Groups["line1Message"].Value;
                                    string line2File = matchIterator.Groups["line2File"].Value;
                                    string line2Number = matchIterator.Groups["line2Number"].Value;
                                    string line3File = matchIterator.Groups["line3File"].Value;
                                    string line3Number = matchIterator.Groups["line3Number"].Value;
                                    Log.User.Error(SyveTia.Common.Resources.Messages.ErrorStackTraceCascadeFormat(line1Message, line2File, line2Number, line3File, line3Number));
                                }
                            }
                        }
                    }
                    // Rethrows the original exception after logging.
                    throw;
                }
                finally
                {
                    xsltArgumentList.XsltMessageEncountered -= xsltMessageEncountered;
                }
            }
        }

        #endregion
        #endregion
    }
}
