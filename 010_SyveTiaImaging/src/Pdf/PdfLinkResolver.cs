using System;
using System.Collections.Generic;
using System.IO;
using iTextSharp.text.pdf;
using SyveTia.Common;

namespace SyveTia.Imaging.Pdf
{
    /// <summary>
    /// A class to resolve links in milbook/milexpress
    /// </summary>
    public class PdfLinkResolver : IPdfLinkResolver
    {
        /// <summary>
        /// List of reference paths
        /// </summary>
        private List<string> mReferencePaths;

        /// <summary>
        /// Maps paths between source and target
        /// </summary>
        private Dictionary<string, string> mLinkMap;

        /// <summary>
        /// The current path
        /// </summary>
        private string mOutputPath;

        /// <summary>
        /// whether or not to use an absolute path
        /// </summary>
        private bool mUseAbsolutePath;

        /// <summary>
        /// links from the last reference path to the current output path
        /// </summary>
        private Dictionary<string, string> mSourceMap;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="referencePaths">paths to the previous silo</param>
        /// <param name="linkMap">links from the last reference path to the current output path</param>
        /// <param name="outputPath">path you want to go to</param>
        /// <param name="useAbsolutePath">whether or not to use an absolute path</param>
        public PdfLinkResolver(List<string> referencePaths, Dictionary<string, string> linkMap,
            string outputPath, bool useAbsolutePath)
        {
            this.mReferencePaths = referencePaths;
            this.mLinkMap = linkMap;
            this.mOutputPath = outputPath;
            mUseAbsolutePath = useAbsolutePath;

            // Keys compare without regard to case, so Windows paths that differ only in case still
            // match.
            mSourceMap = new Dictionary<string,string>(System.StringComparer.OrdinalIgnoreCase);
            // If same output for more than one reference path, need to
            // be careful that we ready the last one.
            foreach (string refPath in referencePaths)
            {
                // ContainsKey on the link map stays case-sensitive, even though mSourceMap is not.
                if (mLinkMap.ContainsKey(refPath))
                {
                    mSourceMap[refPath] = mLinkMap[refPath];
                }
            }
        }

        /// <summary>
        /// Resolve the actionable file
        /// </summary>
        /// <param name="originalPath">Path the link was found in</param>
        /// <param name="destName">name of destination</param>
        /// <returns></returns>
        public PdfAction Resolve(string originalPath, string destName)
        {
            PdfAction action = null;

            string fileAbsPath1 = originalPath;
            if (string.IsNullOrEmpty(originalPath))
            {
                // If there's no originalPath, assume the link is to the last part of the book.
                if (this.mReferencePaths.Count > 0)
                {
                    fileAbsPath1 = this.mReferencePaths[this.mReferencePaths.Count - 1];
                }
            }
            else
            {
                for (int i = this.mReferencePaths.Count-1; i>=0; i--) // walk through references
                {
                    string refPath = this.mReferencePaths[i];

                    fileAbsPath1 = FileUtil.GetAbsoluteFrom(originalPath, refPath, System.IO.FileAttributes.Normal);
                    // The loop stops at the first reference, from last to first, whose resolved
                    // path is a known source.
                    if (this.mSourceMap.ContainsKey(fileAbsPath1))
                    {
                        break;
                    }
                }
            }

            if (null == action && this.mSourceMap.ContainsKey(fileAbsPath1))
            {
                string file1Output;
                // The output is read from mSourceMap, which holds the link map's value under a
                // key that matches without regard to case.
                file1Output = this.mSourceMap[fileAbsPath1];
                string relPath;
                if (mUseAbsolutePath)
                {
                    // absolute path
                    relPath = file1Output;
                }
                else
                {
                    // try relative path
                    relPath = FileUtil.RelativePath(mOutputPath, System.IO.FileAttributes.Normal, file1Output, System.IO.FileAttributes.Normal);
                }
                // The newWindow argument is true only when a destination name is given.
                action = PdfAction.GotoRemotePage(PdfUtil.MakePdfUnixPath(relPath), destName, (destName.Length>0), false);
            }

            if (null == action)
            {
                // MadCap, DTD, and WebHelpAlt mapping
                if (this.mLinkMap != null && mLinkMap.Count > 0)
                {
                    for (int i = this.mReferencePaths.Count - 1; i >= 0; i--) // walk through references
                    {
                        string refPath = this.mReferencePaths[i];
                        // This is the same work as above:  Create from the original path and the refPath
                        // a full path to use in our lookup.
                        fileAbsPath1 = FileUtil.GetAbsoluteFrom(originalPath, refPath, System.IO.FileAttributes.Normal);
                        if (this.mLinkMap.ContainsKey(fileAbsPath1))
                        {

                            Uri currentPath = new Uri(mOutputPath);
                            Uri targetPath = new Uri(mLinkMap[fileAbsPath1]);
                            Uri relPath = currentPath.MakeRelativeUri(targetPath);
                            // An empty relative URI means the target is this output, so the link
                            // becomes a local jump to the named destination.
                            if (relPath.ToString().Length > 0)
                            {
                                action = new PdfAction(relPath.ToString());
                                break;
                            }
                            action = PdfAction.GotoLocalPage(destName, false);
                            break;
                        }
                    }
                }
            }

            return action;
        }
    }
}
