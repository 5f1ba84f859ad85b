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
    public class PdfMergeLinkResolver : IPdfLinkResolver
    {
        /// <summary>
        /// List of reference paths
        /// </summary>
        private List<string> mReferencePaths;

        /// <summary>
        /// The table containing the mapping of filename to internal page markup.
        /// </summary>
        private Dictionary<string, string> mPrefixMap;

        /// <summary>
        /// The table containing the mapping of absolute source file path to absolute output file path.
        /// </summary>
        private Dictionary<string, string> mBaggageMap;

        /// <summary>
        /// The output path
        /// </summary>
        private string mOutputPath;

        /// <summary>
        /// Only the file name portion of the output path.
        /// </summary>
        private string mOutputFileName;

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="referencePaths">List of reference paths</param>
        /// <param name="prefixMap"> The table containing the mapping of filename to internal page markup.</param>
        /// <param name="baggageMap"> The table containing the mapping of absolute source file path to absolute output file path.</param>
        /// <param name="outputPath">output path</param>
        public PdfMergeLinkResolver(List<string> referencePaths, Dictionary<string, string> prefixMap, Dictionary<string, string> baggageMap, string outputPath)
        {
            this.mReferencePaths = referencePaths;
            this.mPrefixMap = prefixMap;
            this.mBaggageMap = baggageMap;
            this.mOutputPath = outputPath;
            // Only the bare file name is kept, because merged-book links are written as remote
            // page jumps into the output file by name.
            this.mOutputFileName = Path.GetFileName(outputPath);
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
            // If there's no originalPath, assume the link is to the last part of the book.
            if (string.IsNullOrEmpty(originalPath))
            {
                if (this.mReferencePaths.Count > 0)
                {
                    fileAbsPath1 = this.mReferencePaths[this.mReferencePaths.Count-1];
                }
            }
            else
            {
                // References are tried from last to first, so the most recent reference wins when
                // several resolve the same relative path.
                for (int i = this.mReferencePaths.Count - 1; i >= 0; i--) // walk through references
                {
                    string refPath = this.mReferencePaths[i];

                    fileAbsPath1 = FileUtil.GetAbsoluteFrom(originalPath, refPath, System.IO.FileAttributes.Normal);
                    // File found or not bing sourced from a file at all (partbooking)
                    // this.mPrefixMap could be empty if we were just performing a ReplaceDests of a single file
                    // so we'll keep checking to see if the file exists
                    if (this.mPrefixMap == null || this.mPrefixMap.Count <= 0 || mPrefixMap.ContainsKey(fileAbsPath1))
                    {
                        break;
                    }
                    // It's possible the mapping extension isn't correct but the file has an
                    // altered extension to keep it from showing up as a deliverable
                    try
                    {
                        // The candidate takes the reference path's extension; a path
                        // Path.ChangeExtension rejects throws and is skipped.
                        fileAbsPath1 = Path.ChangeExtension(fileAbsPath1, Path.GetExtension(refPath));
                        if (this.mPrefixMap.ContainsKey(fileAbsPath1))
                        {
                            break;
                        }
                    }
                    catch
                    {
                        // this is ok no extension
                    }
                }
            }
            if (null == action)
            {
                if (this.mPrefixMap != null && mPrefixMap.Count > 0 && mPrefixMap.ContainsKey(fileAbsPath1))
                {
                    // The destination is the file's page prefix followed by the destination name,
                    // so a prefix "p3_" and a name "intro" give "p3_intro".
                    string destination = this.mPrefixMap[fileAbsPath1] + destName;
                    action = PdfAction.GotoRemotePage(mOutputFileName, destination, true, false);
                }
            }

            if (null == action)
            {
                // BAGGAGE mapping
                if (this.mBaggageMap != null && mBaggageMap.Count > 0)
                {
                    // The baggage lookup runs again over every reference without the extension
                    // retry, so it uses only the raw resolved path.
                    for (int i = this.mReferencePaths.Count - 1; i >= 0; i--) // walk through references
                    {
                        string refPath = this.mReferencePaths[i];

                        // This is the same work as above:  Create from the original path and the refPath
                        // a full path to use in our lookup.
                        fileAbsPath1 = FileUtil.GetAbsoluteFrom(originalPath, refPath, System.IO.FileAttributes.Normal);
                        if (this.mBaggageMap.ContainsKey(fileAbsPath1))
                        {
                            Uri currentPath = new Uri(mOutputPath);
                            Uri targetPath = new Uri(mBaggageMap[fileAbsPath1]);
                            // A relative URI keeps the link valid when the output folder moves
                            // along with its baggage files.
                            action = new PdfAction(currentPath.MakeRelativeUri(targetPath).ToString());
                            break;
                        }
                    }
                }
            }

            // Null means nothing matched; the caller counts and logs the link as unresolved.
            return action;
        }
    }
}
